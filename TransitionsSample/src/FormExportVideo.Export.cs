/*
 * Turns the dialog's settings into a video in three timer-driven steps that pass their results to
 * each other through the fields below. Clicking Create checks the folder, reads the combos and
 * starts step 1. Step 1 loads the titles and animations into the main window's slideshow and
 * records it on a worker thread as numbered PNG frames in a new temporary folder. Its check timer
 * polls that thread and then starts step 2, where FFmpeg encodes the frames with the music track,
 * or goes straight to step 3 on cancel, error or no frames. Step 3 deletes the frames, reports the
 * outcome and restores the buttons.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace TransitionsSample
{
    /// <summary>
    /// The export in three steps, each started and followed by the designer's timers: step 1
    /// records the main window's slideshow frame by frame, step 2 has FFmpeg encode the frames
    /// with the music track, step 3 tidies up and reports.
    /// </summary>
    public partial class FormExportVideo
    {
        /// <summary>
        /// Worker that runs the slideshow's Record; FormClosing joins it before deleting the frames
        /// folder.
        /// </summary>
        private Thread recordThread;
        /// <summary>
        /// Message of an exception thrown while recording; when it is set, the flow skips encoding
        /// and step 3 shows it.
        /// </summary>
        private string recordError;
        /// <summary>
        /// Frames saved so far. Only the record thread writes it and the UI timers read it, and its
        /// value also names the next PNG file.
        /// </summary>
        private volatile int recordedFrames;
        /// <summary>
        /// Estimated from the slides' durations and used only to scale step 1's share of the
        /// progress bar.
        /// </summary>
        private int expectedFrames;
        /// <summary>
        /// A per-export temporary folder that step 3 or FormClosing deletes with everything in it.
        /// </summary>
        private string framesFolder;
        private string outputPath;
        /// <summary>
        /// Null until step 2 starts FFmpeg, and set back to null at the end of step 3, so step 3
        /// takes null to mean the recording failed.
        /// </summary>
        private Process ffmpeg;
        /// <summary>
        /// Last frame number that FFmpeg reported on its progress output; the process's output
        /// event writes it.
        /// </summary>
        private volatile int encodedFrames;
        /// <summary>
        /// FFmpeg's standard error, kept for the failure message in step 3.
        /// </summary>
        private StringBuilder ffmpegLog;

        /// <summary>
        /// Create Slide Show: refuses an empty or missing output folder, then starts step 1.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            // The video goes straight into this folder as Slideshow plus the format's extension,
            // so the folder must exist before anything is recorded.
            if (textOutputFolder.Text.Length == 0 || !Directory.Exists(textOutputFolder.Text))
            {
                MessageBox.Show(this, "Choose an existing folder for the video.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The user may have changed the combos after picking a preset, so the fields are read
            // again before FrameSize, FramesPerSecond and FFmpegArguments use them.
            ReadSettings();
            b_User_Canceled = false;
            // Swapping Create for Cancel also marks the export as running, which FormClosing tests
            // through button1.Visible.
            button1.Visible = false;
            btnCancel.Visible = true;
            label20.Text = "";
            progressBar1.Value = 0;
            timerStartSlideshowCreation.Start();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            b_User_Canceled = true;
            frmMain.ucTransitions1.Stop();
            // The field is copied to a local once, so the null check, the exit check and Kill all
            // act on the same process. A killed FFmpeg exits, and its check timer then moves on to
            // step 3, which finds b_User_Canceled set.
            Process encoder = ffmpeg;
            if (encoder != null && !encoder.HasExited)
            {
                encoder.Kill();
            }
        }

        /// <summary>
        /// Closing in the middle of an export cancels it, and its frames go with it.
        /// </summary>
        private void FormExportVideo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // button1 stays hidden from Create until step 3 ends, so a hidden button means an
            // export is in progress.
            if (!button1.Visible)
            {
                btnCancel_Click(sender, e);
                if (recordThread != null)
                {
                    // Waits for the recorder, so that no frame is still being saved while its
                    // folder is deleted.
                    recordThread.Join();
                }
                if (framesFolder != null && Directory.Exists(framesFolder))
                {
                    Directory.Delete(framesFolder, true);
                }
            }
        }

        /// <summary>
        /// Step 1: hands the titles and animations to the main window's slideshow and records it
        /// at the chosen size and frame rate into a folder of numbered frames.
        /// </summary>
        private void timerStartSlideshowCreation_Tick(object sender, EventArgs e)
        {
            // Each start timer stops itself on its first tick, so every step runs once.
            timerStartSlideshowCreation.Stop();
            // Cleared so that a cancel before step 2 finds no output path and step 3 deletes no
            // earlier video.
            outputPath = null;
            ucTransitions show = frmMain.ucTransitions1;
            // The slideshow's title and animation lists are emptied and refilled from this dialog,
            // so the recording shows what is set here.
            show.Stop();
            show.EmptyListTextTitles();
            foreach (TextTitleUnit4 tu in List_Text_Titles)
            {
                show.AddLast(tu.i_start_in_seconds, tu.i_duration_in_seconds, tu.stext, tu.bPaintBG, tu.colorText, tu.iposoftext,
                    tu.fontName, tu.ifontSize, tu.i_x_start_in_image, tu.i_x_end_in_image, tu.colorTextBG);
            }
            show.EmptyListAnimationTitles();
            foreach (AnimationUnit au in List_Animation_Titles)
            {
                show.AddLastAnimation(au.i_start_in_seconds, au.i_duration_in_seconds, au.i_x_start_in_image, au.i_x_end_in_image,
                    au.i_type, au.i_quantity, au.i_size, au.b_Loaded_For_Animation_to_Play, au.List_Animation_Images);
            }

            System.Drawing.Size size = FrameSize();
            double fps = FramesPerSecond();
            int milliseconds = 0;
            // Each image adds its transition time and its slide time in milliseconds. For example,
            // 10 images of 1000 + 5000 ms make 60000 ms, which gives 1500 expected frames at 25
            // fps.
            foreach (ImageEntry entry in show.Images)
            {
                milliseconds += entry.DurationOfTransition + entry.DurationOfSlide;
            }
            // At least 1, so the progress division in step 1 never divides by zero.
            expectedFrames = Math.Max(1, (int)(milliseconds * fps / 1000));
            recordedFrames = 0;
            recordError = null;
            ffmpeg = null;
            framesFolder = Path.Combine(Path.GetTempPath(), "slideshow-frames-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(framesFolder);
            recordThread = new Thread(() =>
            {
                try
                {
                    // The callback runs on the record thread once per frame. It names each file
                    // from the count before raising it, so the files are 000000.png, 000001.png
                    // and so on, which matches the %06d pattern step 2 gives FFmpeg.
                    show.Record(size.Width, size.Height, fps, frame =>
                    {
                        frame.Save(Path.Combine(framesFolder, recordedFrames.ToString("D6") + ".png"), ImageFormat.Png);
                        recordedFrames++;
                    });
                }
                catch (Exception ex)
                {
                    // Only the message is kept; the thread then ends normally, and the step 1
                    // check routes the failure to step 3.
                    recordError = ex.Message;
                }
            });
            recordThread.Start();
            timerCheckOnCreationStep1.Start();
        }

        private void timerCheckOnCreationStep1_Tick(object sender, EventArgs e)
        {
            // Recording fills the first half of the bar: 750 of 1500 frames shows 25. Min holds it
            // at 50 if more frames arrive than estimated.
            progressBar1.Value = Math.Min(50, recordedFrames * 50 / expectedFrames);
            if (recordThread.IsAlive)
            {
                return;
            }
            timerCheckOnCreationStep1.Stop();
            // A cancel, an error or no frames at all skip encoding; ffmpeg then stays null, which
            // step 3 reads as a failed recording.
            if (b_User_Canceled || recordedFrames == 0 || recordError != null)
            {
                timerStartStep3.Start();
            }
            else
            {
                timerStartStep2.Start();
            }
        }

        /// <summary>
        /// Step 2: FFmpeg encodes the frames, and the music track if there is one.
        /// </summary>
        private void timerStartStep2_Tick(object sender, EventArgs e)
        {
            timerStartStep2.Stop();
            string audio = frmMain.s_Music_Track_Path;
            // A missing or unset track leaves audio null, and FFmpegArguments then writes -an for
            // a silent video.
            if (String.IsNullOrEmpty(audio) || !File.Exists(audio))
            {
                audio = null;
            }
            // The name is fixed, so a later export of the same format into the same folder
            // replaces this file, which -y allows.
            outputPath = Path.Combine(textOutputFolder.Text, "Slideshow." + Extension());
            encodedFrames = 0;
            ffmpegLog = new StringBuilder();
            ProcessStartInfo start = new ProcessStartInfo("ffmpeg",
                FFmpegArguments(Path.Combine(framesFolder, "%06d.png"), recordedFrames / FramesPerSecond(), audio, outputPath));
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            // Both streams are redirected and read asynchronously below, so FFmpeg is not held up
            // by a full pipe.
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            ffmpeg = new Process();
            ffmpeg.StartInfo = start;
            ffmpeg.OutputDataReceived += (s, a) =>
            {
                int frame;
                // -progress pipe:1 writes key=value lines to standard output. Only frame= lines
                // are used, so frame=750 sets encodedFrames to 750.
                if (a.Data != null && a.Data.StartsWith("frame=") && Int32.TryParse(a.Data.Substring(6), out frame))
                {
                    encodedFrames = frame;
                }
            };
            ffmpeg.ErrorDataReceived += (s, a) =>
            {
                // The error event arrives on a thread-pool thread, so appends are locked. A null
                // Data at the end of the stream adds an empty line.
                lock (ffmpegLog)
                {
                    ffmpegLog.AppendLine(a.Data);
                }
            };
            ffmpeg.Start();
            ffmpeg.BeginOutputReadLine();
            ffmpeg.BeginErrorReadLine();
            timerCheckOnCreationStep2.Start();
        }

        private void timerCheckOnCreationStep2_Tick(object sender, EventArgs e)
        {
            // The second half of the bar is 50 plus the encoded share of the recorded frames: 750
            // of 1500 gives 75.
            progressBar1.Value = 50 + Math.Min(50, encodedFrames * 50 / Math.Max(1, recordedFrames));
            if (!ffmpeg.HasExited)
            {
                return;
            }
            // After HasExited, the parameterless WaitForExit also waits until the redirected
            // streams have been read to the end, so the last progress and log lines are in before
            // step 3 reads them.
            ffmpeg.WaitForExit();
            timerCheckOnCreationStep2.Stop();
            timerStartStep3.Start();
        }

        /// <summary>
        /// Step 3: removes the frames and says how the export ended.
        /// </summary>
        private void timerStartStep3_Tick(object sender, EventArgs e)
        {
            timerStartStep3.Stop();
            // The frames are removed whatever the outcome.
            Directory.Delete(framesFolder, true);
            if (b_User_Canceled)
            {
                // A cancel during step 2 can leave a partly written video, which is removed here;
                // outputPath is still null if the cancel came during step 1.
                if (outputPath != null && File.Exists(outputPath))
                {
                    File.Delete(outputPath);
                }
                label20.Text = "Canceled.";
            }
            else if (ffmpeg == null)
            {
                // ffmpeg is null only when step 2 never ran, so the message is the recorder's
                // exception or, with none, the empty recording.
                label20.Text = "Recording failed: " + (recordError ?? "no frames");
            }
            else if (ffmpeg.ExitCode == 0)
            {
                progressBar1.Value = 100;
                label20.Text = "Saved " + outputPath;
            }
            else
            {
                // Takes the last log line containing "rror", which matches both "Error" and
                // "error", or else the last line of the log.
                string[] log = ffmpegLog.ToString().Trim().Split('\n');
                label20.Text = "FFmpeg failed: " + (log.LastOrDefault(line => line.Contains("rror")) ?? log.Last());
            }
            ffmpeg = null;
            btnCancel.Visible = false;
            button1.Visible = true;
            // The result stays on the bar for three seconds before timerSetProgressBarZero clears
            // it.
            timerSetProgressBarZero.Interval = 3000;
            timerSetProgressBarZero.Start();
        }

        private void timerSetProgressBarZero_Tick(object sender, EventArgs e)
        {
            timerSetProgressBarZero.Stop();
            progressBar1.Value = 0;
        }

        /// <summary>
        /// The frame size: the chosen resolution, the norm's size for DVD, VCD and DV, and the
        /// preview's size (made even) when the resolution is kept.
        /// </summary>
        private System.Drawing.Size FrameSize()
        {
            // The disc and DV formats take the norm's fixed size whatever the resolution combo
            // says; any norm other than NTSC gets the PAL height.
            bool ntsc = m_video_norm == VideoNorm.vnNTSC;
            if (m_video_format == VideoFormat.vfVCD)
            {
                return new System.Drawing.Size(352, ntsc ? 240 : 288);
            }
            if (m_video_format == VideoFormat.vfDVD || m_video_format == VideoFormat.vfDV)
            {
                return new System.Drawing.Size(720, ntsc ? 480 : 576);
            }
            if (m_video_resolution == VideoResolution.vrKeepOriginal)
            {
                System.Drawing.Size preview = frmMain.ucTransitions1.ClientSize;
                // & ~1 clears the lowest bit, which rounds an odd size down to even: 641x481
                // becomes 640x480.
                return new System.Drawing.Size(preview.Width & ~1, preview.Height & ~1);
            }
            // Every other resolution member reads as width x height: vr1280x720 splits into 1280
            // and 720.
            string[] size = Readable(m_video_resolution).Split('x');
            return new System.Drawing.Size(Int32.Parse(size[0]), Int32.Parse(size[1]));
        }

        private double FramesPerSecond()
        {
            switch (m_video_framerate)
            {
                // Keep original has no rate of its own here, so the frames are recorded and
                // encoded at 25 fps.
                case VideoFrameRate.vfrKeepOriginal:
                    return 25;
                // The NTSC rates are given as exact fractions. Readable would give 23.97 and
                // 29.97, which Int32.Parse rejects.
                case VideoFrameRate.vfr23x97:
                    return 24000 / 1001.0;
                case VideoFrameRate.vfr29x97:
                    return 30000 / 1001.0;
                // The remaining members read as whole numbers: vfr25 gives 25.
                default:
                    return Int32.Parse(Readable(m_video_framerate));
            }
        }

        private string Extension()
        {
            // The array is indexed by the format's value, so its order must match VideoFormat's.
            string[] extensions = { "avi", "mpg", "mp4", "wmv", "mkv", "mov", "rm", "3gp", "3g2", "flv", "swf", "mpg", "vob", "dv", "ts" };
            return extensions[(int)m_video_format];
        }

        /// <summary>
        /// FFmpeg's own preset for DVD, VCD and DV, which sets their codecs, size and rates.
        /// </summary>
        private string Target()
        {
            // Any norm but NTSC, Auto included, selects the pal- preset.
            string norm = m_video_norm == VideoNorm.vnNTSC ? "ntsc-" : "pal-";
            switch (m_video_format)
            {
                case VideoFormat.vfVCD:
                    return norm + "vcd";
                case VideoFormat.vfDVD:
                    return norm + "dvd";
                case VideoFormat.vfDV:
                    return norm + "dv";
                default:
                    return null;
            }
        }

        private string VideoCodec()
        {
            // An encoder chosen here wins; Auto and any encoder not listed fall through to the
            // format's own codec below.
            switch (m_video_encoder)
            {
                case VideoEncoder.veDivX:
                    return "mpeg4";
                case VideoEncoder.veXviD:
                    return "libxvid";
                case VideoEncoder.veH264:
                    return "libx264";
                case VideoEncoder.veMPEG4:
                    return "mpeg4";
                case VideoEncoder.veH263:
                    return "h263";
                case VideoEncoder.veSorensonH263:
                    return "flv";
                case VideoEncoder.veMPEG2:
                    return "mpeg2video";
            }
            // With no listed encoder, the format decides: for example, WMV gets wmv2 and FLV gets
            // flv, and AVI, 3GP and the other unlisted formats get mpeg4.
            switch (m_video_format)
            {
                case VideoFormat.vfMPG:
                    return "mpeg2video";
                case VideoFormat.vfWMV:
                    return "wmv2";
                case VideoFormat.vfRM:
                    return "rv20";
                case VideoFormat.vfFLV:
                case VideoFormat.vfSWF:
                    return "flv";
                case VideoFormat.vfMP4:
                case VideoFormat.vfMKV:
                case VideoFormat.vfMOV:
                case VideoFormat.vfTS:
                    return "libx264";
                default:
                    return "mpeg4";
            }
        }

        private string AudioCodec()
        {
            switch (m_audio_encoder)
            {
                case AudioEncoder.aeAAC:
                    return "aac";
                case AudioEncoder.aeAC3:
                    return "ac3";
                case AudioEncoder.aeFLAC:
                    return "flac";
                case AudioEncoder.aeMP3:
                    return "libmp3lame";
            }
            // With the audio encoder on Auto, the format decides: mp2 for MPG, wmav2 for WMV, MP3
            // for AVI, FLV and SWF, and AAC otherwise.
            switch (m_video_format)
            {
                case VideoFormat.vfMPG:
                    return "mp2";
                case VideoFormat.vfWMV:
                    return "wmav2";
                case VideoFormat.vfRM:
                    return "ac3";
                case VideoFormat.vfAVI:
                case VideoFormat.vfFLV:
                case VideoFormat.vfSWF:
                    return "libmp3lame";
                default:
                    return "aac";
            }
        }

        /// <summary>
        /// FFmpeg's arguments for the chosen settings: frames at the chosen rate, the music track
        /// cut to the video's length, and the output file.
        /// </summary>
        private string FFmpegArguments(string frames, double seconds, string audio, string output)
        {
            StringBuilder a = new StringBuilder();
            // -y overwrites an existing file, -nostdin stops FFmpeg reading the console, and
            // -progress pipe:1 feeds the frame= lines to the output handler. The invariant culture
            // writes a rate such as 30000/1001 with a decimal point in any locale.
            a.AppendFormat(CultureInfo.InvariantCulture, "-y -nostdin -nostats -progress pipe:1 -framerate {0} -i \"{1}\"", FramesPerSecond(), frames);
            if (audio != null)
            {
                // The frames are input 0 and the track is input 1; the two maps take video only
                // from the first and audio only from the second.
                a.AppendFormat(" -i \"{0}\" -map 0:v -map 1:a", audio);
            }
            string target = Target();
            if (target != null)
            {
                // The target preset sets the codecs, size and rates itself, so no -c:v, -pix_fmt,
                // video bitrate or quality option is added.
                a.Append(" -target ").Append(target);
            }
            else
            {
                // yuv420p halves the chroma in both directions, which needs even frame sizes, and
                // FrameSize keeps sizes even for Keep original.
                a.Append(" -c:v ").Append(VideoCodec()).Append(" -pix_fmt yuv420p");
                if (m_video_format == VideoFormat.vfAVI && (m_video_encoder == VideoEncoder.veDivX || m_video_encoder == VideoEncoder.veXviD))
                {
                    // Sets the FourCC written into the AVI; the video codec itself stays the one
                    // VideoCodec chose.
                    a.Append(m_video_encoder == VideoEncoder.veDivX ? " -vtag DIVX" : " -vtag XVID");
                }
                if (m_video_bitrate != VideoBitRate.vbrKeepOriginal)
                {
                    // For example, vbr2000 gives -b:v 2000k.
                    a.Append(" -b:v ").Append(Readable(m_video_bitrate)).Append('k');
                }
                if (m_video_quality != VideoQuality.vqAuto)
                {
                    // x264's speed preset, or for the other encoders how hard each macroblock is decided.
                    a.Append(VideoCodec() == "libx264" ? " -preset " + Readable(m_video_quality).ToLower() : " -mbd " + ((int)m_video_quality - 1));
                }
            }
            // A display aspect is written from the member name: var16x9 gives -aspect 16:9.
            if (m_video_aspectratio != VideoAspectRatio.varAuto)
            {
                a.Append(" -aspect ").Append(Readable(m_video_aspectratio));
            }
            if (audio == null)
            {
                a.Append(" -an");
            }
            else
            {
                // With a target preset and Auto audio, the preset's own audio codec stays in
                // force.
                if (target == null || m_audio_encoder != AudioEncoder.aeAuto)
                {
                    a.Append(" -c:a ").Append(AudioCodec());
                }
                if (m_audio_bitrate != AudioBitrate.abrAuto)
                {
                    a.Append(" -b:a ").Append(Readable(m_audio_bitrate)).Append('k');
                }
                if (m_audio_samplerate != AudioSamplerate.asrKeepOriginal)
                {
                    a.Append(" -ar ").Append(Readable(m_audio_samplerate));
                }
                if (m_audio_channels != AudioChannel.acKeepOriginal)
                {
                    // 5.1 means six channels; the other members are written as their numeric
                    // value.
                    a.Append(" -ac ").Append(m_audio_channels == AudioChannel.ac5x1 ? 6 : (int)m_audio_channels);
                }
                if (m_audio_volume != AudioVolume.avKeepOriginal)
                {
                    // The member's number is treated as a percentage: a member that reads 150
                    // gives volume=1.5.
                    a.AppendFormat(CultureInfo.InvariantCulture, " -filter:a volume={0}", Int32.Parse(Readable(m_audio_volume)) / 100.0);
                }
            }
            // The length is written with up to three decimals, so 60 seconds becomes "60" and a
            // fraction such as 59.9616 becomes "59.962".
            a.AppendFormat(CultureInfo.InvariantCulture, " -t {0:0.###} \"{1}\"", seconds, output);
            return a.ToString();
        }
    }
}

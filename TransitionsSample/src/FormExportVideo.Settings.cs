/*
 * Keeps the export settings in two places, the m_ fields that the export reads and the combos the
 * user sees, and copies between them. On load each combo is filled from its enum in member order,
 * so an item's index equals the member's value, and the MP4 H.264 target is applied as the
 * starting choice. Picking a target from contextMenuStripVideoTarget calls SetPreset, which writes
 * the fields and then the combos. ReadSettings copies the combos back into the fields just before
 * an export, so edits made after a preset count. The remaining handlers choose and open the output
 * folder and close the dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace TransitionsSample
{
    /// <summary>
    /// The export dialog's settings: its combos, the target presets of contextMenuStripVideoTarget
    /// and the output folder.
    /// </summary>
    public partial class FormExportVideo
    {
        private void FormExportVideo_Load(object sender, EventArgs e)
        {
            // Only formats below vfEND are offered, so vfEND itself and any member after it never
            // appear in the list.
            Fill(m_cmb_Output_Format, typeof(VideoFormat), (int)VideoFormat.vfEND);
            Fill(m_cmb_Resolution, typeof(VideoResolution));
            Fill(m_cmb_Video_Bitrate, typeof(VideoBitRate));
            Fill(m_cmb_Video_Encoder, typeof(VideoEncoder));
            Fill(m_cmb_Video_Quality, typeof(VideoQuality));
            Fill(m_cmb_Video_Norm, typeof(VideoNorm));
            Fill(m_cmb_Aspect_Ratio, typeof(VideoAspectRatio));
            Fill(m_cmb_Video_Framerate, typeof(VideoFrameRate));
            Fill(m_cmb_Audio_Channels, typeof(AudioChannel));
            Fill(m_cmb_Audio_Bitrate, typeof(AudioBitrate));
            Fill(m_cmb_Audio_Encoder, typeof(AudioEncoder));
            Fill(m_cmb_Audio_Samplerate, typeof(AudioSamplerate));
            Fill(m_cmb_Audio_Volume, typeof(AudioVolume));

            // The default folder is the user's Videos folder if it exists, and the Documents
            // folder otherwise.
            string videos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
            textOutputFolder.Text = Directory.Exists(videos) ? videos : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // Applies the MP4 H.264 preset as if it were chosen from the menu, so every combo has
            // a selection before the user touches one; the menu item is passed as sender so its
            // text shows as the target.
            mP4H264AVCVideomp4ToolStripMenuItem_Click(mP4H264AVCVideomp4ToolStripMenuItem, EventArgs.Empty);
            // Mono raises no MouseClick on a drop-down list, only MouseUp.
            if (Type.GetType("Mono.Runtime") != null)
            {
                m_cmb_Format_Output.MouseUp += comboBoxTargetFormat_MouseClick;
            }
            SetLang();
        }

        /// <summary>
        /// One item per enum member, in the members' order, so an item's index is its value.
        /// </summary>
        private static void Fill(ComboBox combo, Type settings, int count = -1)
        {
            // Cleared first, so filling a combo again does not add its items twice.
            combo.Items.Clear();
            foreach (Enum value in Enum.GetValues(settings))
            {
                // The default count of -1 keeps every member.
                if (count < 0 || Convert.ToInt32(value) < count)
                {
                    // The combo shows the readable name, but the item's index is what ReadSettings
                    // turns back into the member.
                    combo.Items.Add(Readable(value));
                }
            }
        }

        /// <summary>
        /// A member's name as the user reads it: vr1280x720 is "1280x720", vfr29x97 "29.97",
        /// var16x9 "16:9", ac5x1 "5.1", acKeepOriginal "Keep original".
        /// </summary>
        private static string Readable(Enum value)
        {
            // Strips the lowercase prefix up to the first capital or digit: vfr29x97 leaves 29x97
            // and vrKeepOriginal leaves KeepOriginal.
            string name = value.ToString().TrimStart("abcdefghijklmnopqrstuvwxyz".ToCharArray());
            if (name == "KeepOriginal")
            {
                return "Keep original";
            }
            // Frame rates and channels use x for a decimal point: 29x97 becomes 29.97 and 5x1
            // becomes 5.1.
            if (value is VideoFrameRate || value is AudioChannel)
            {
                return name.Replace('x', '.');
            }
            if (value is VideoAspectRatio)
            {
                return name.Replace('x', ':');
            }
            return name;
        }

        /// <summary>
        /// Sets the video and audio settings to a target's and shows them in the combos, with the
        /// target's name in m_cmb_Format_Output. The frame rate follows the norm: NTSC 29.97,
        /// otherwise 25.
        /// </summary>
        private void SetPreset(object sender, VideoFormat format, VideoEncoder encoder, VideoResolution resolution,
            VideoBitRate bitrate, AudioEncoder audioEncoder, AudioBitrate audioBitrate,
            VideoAspectRatio aspectRatio = VideoAspectRatio.varAuto, VideoNorm norm = VideoNorm.vnAuto)
        {
            m_video_format = format;
            m_video_encoder = encoder;
            m_video_resolution = resolution;
            m_video_bitrate = bitrate;
            m_video_aspectratio = aspectRatio;
            m_video_norm = norm;
            // Any norm other than NTSC, Auto included, gets 25 fps.
            m_video_framerate = norm == VideoNorm.vnNTSC ? VideoFrameRate.vfr29x97 : VideoFrameRate.vfr25;
            // Quality, sample rate, channels and volume are reset to Auto or Keep original by
            // every preset, so manual changes to them do not carry over to a new target.
            m_video_quality = VideoQuality.vqAuto;
            m_audio_encoder = audioEncoder;
            m_audio_bitrate = audioBitrate;
            m_audio_samplerate = AudioSamplerate.asrKeepOriginal;
            m_audio_channels = AudioChannel.acKeepOriginal;
            m_audio_volume = AudioVolume.avKeepOriginal;

            // Each index is the member's value. This holds because Fill adds one item per member
            // in order, and for the output format the value must be below vfEND.
            m_cmb_Output_Format.SelectedIndex = (int)m_video_format;
            m_cmb_Video_Encoder.SelectedIndex = (int)m_video_encoder;
            m_cmb_Resolution.SelectedIndex = (int)m_video_resolution;
            m_cmb_Video_Bitrate.SelectedIndex = (int)m_video_bitrate;
            m_cmb_Aspect_Ratio.SelectedIndex = (int)m_video_aspectratio;
            m_cmb_Video_Norm.SelectedIndex = (int)m_video_norm;
            m_cmb_Video_Framerate.SelectedIndex = (int)m_video_framerate;
            m_cmb_Video_Quality.SelectedIndex = (int)m_video_quality;
            m_cmb_Audio_Encoder.SelectedIndex = (int)m_audio_encoder;
            m_cmb_Audio_Bitrate.SelectedIndex = (int)m_audio_bitrate;
            m_cmb_Audio_Samplerate.SelectedIndex = (int)m_audio_samplerate;
            m_cmb_Audio_Channels.SelectedIndex = (int)m_audio_channels;
            m_cmb_Audio_Volume.SelectedIndex = (int)m_audio_volume;

            // This combo holds only the chosen target's name; clicking it opens the target menu
            // instead of a list.
            m_cmb_Format_Output.Items.Clear();
            // sender must be a ToolStripItem: either the menu item that was clicked or the one
            // Load passes in.
            m_cmb_Format_Output.Items.Add(((ToolStripItem)sender).Text);
            m_cmb_Format_Output.SelectedIndex = 0;
        }

        /// <summary>
        /// Takes the settings from the combos, where the user may have changed a target's.
        /// </summary>
        private void ReadSettings()
        {
            // The reverse of SetPreset's combo writes: each selected index becomes the member with
            // that value.
            m_video_format = (VideoFormat)m_cmb_Output_Format.SelectedIndex;
            m_video_encoder = (VideoEncoder)m_cmb_Video_Encoder.SelectedIndex;
            m_video_resolution = (VideoResolution)m_cmb_Resolution.SelectedIndex;
            m_video_bitrate = (VideoBitRate)m_cmb_Video_Bitrate.SelectedIndex;
            m_video_aspectratio = (VideoAspectRatio)m_cmb_Aspect_Ratio.SelectedIndex;
            m_video_norm = (VideoNorm)m_cmb_Video_Norm.SelectedIndex;
            m_video_framerate = (VideoFrameRate)m_cmb_Video_Framerate.SelectedIndex;
            m_video_quality = (VideoQuality)m_cmb_Video_Quality.SelectedIndex;
            m_audio_encoder = (AudioEncoder)m_cmb_Audio_Encoder.SelectedIndex;
            m_audio_bitrate = (AudioBitrate)m_cmb_Audio_Bitrate.SelectedIndex;
            m_audio_samplerate = (AudioSamplerate)m_cmb_Audio_Samplerate.SelectedIndex;
            m_audio_channels = (AudioChannel)m_cmb_Audio_Channels.SelectedIndex;
            m_audio_volume = (AudioVolume)m_cmb_Audio_Volume.SelectedIndex;
        }

        private void comboBoxTargetFormat_MouseClick(object sender, MouseEventArgs e)
        {
            // The list is closed at once so that only the target menu shows, placed just below the
            // combo.
            m_cmb_Format_Output.DroppedDown = false;
            contextMenuStripVideoTarget.Show(m_cmb_Format_Output, 0, m_cmb_Format_Output.Height);
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // The browser opens at the current folder; cancelling it leaves the text unchanged.
            folderBrowserDialog1.SelectedPath = textOutputFolder.Text;
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                textOutputFolder.Text = folderBrowserDialog1.SelectedPath;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Starting a folder path opens it in the shell's file browser; any failure is
                // shown as the exception's message instead.
                Process.Start(textOutputFolder.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void label14_Click(object sender, EventArgs e)
        {
        }

        private void test1_Click(object sender, EventArgs e)
        {
            // AVI with the mpeg4 codec and no FourCC tag, because -vtag is added only for DivX and
            // XviD; 2000k video with 128k MP3 at the preview's size.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veMPEG4, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void mP4MPEG4Videomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with the mpeg4 codec rather than libx264, and AAC at 128k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void wMVWindowsMediaVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV with both encoders on Auto, so VideoCodec and AudioCodec fall back to wmv2 and
            // wmav2.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAuto, AudioBitrate.abr128);
        }

        private void mKVMatroskaVideomkvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Matroska with libx264 and AAC at the preview's size, made even.
            SetPreset(sender, VideoFormat.vfMKV, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void mOVQuickTimeMoviemovToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MOV with libx264 and AAC; like every preset without a norm, it records at 25 fps.
            SetPreset(sender, VideoFormat.vfMOV, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void mPEG2VideompgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MPEG-2 at 4000k; audio on Auto gives mp2 at 192k.
            SetPreset(sender, VideoFormat.vfMPG, VideoEncoder.veMPEG2, VideoResolution.vrKeepOriginal, VideoBitRate.vbr4000, AudioEncoder.aeAuto, AudioBitrate.abr192);
        }

        private void gPPVideo3gpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 3GP with h263 at 176x144, 256k video and 64k AAC.
            SetPreset(sender, VideoFormat.vf3GP, VideoEncoder.veH263, VideoResolution.vr176x144, VideoBitRate.vbr256, AudioEncoder.aeAAC, AudioBitrate.abr64);
        }

        private void gPP2Video3g2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same settings written to a .3g2 file, the extension for vf3G2.
            SetPreset(sender, VideoFormat.vf3G2, VideoEncoder.veH263, VideoResolution.vr176x144, VideoBitRate.vbr256, AudioEncoder.aeAAC, AudioBitrate.abr64);
        }

        private void dVDVideoNTSCvobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Because a target is set, FFmpeg gets -target ntsc-dvd, and the frames are recorded
            // at 720x480 and 29.97 fps. The resolution and bitrate here only fill the combos, but
            // aeAC3 is not Auto, so -c:a ac3 and -b:a 192k are still written.
            SetPreset(sender, VideoFormat.vfDVD, VideoEncoder.veMPEG2, VideoResolution.vr720x480, VideoBitRate.vbr6000, AudioEncoder.aeAC3, AudioBitrate.abr192, VideoAspectRatio.varAuto, VideoNorm.vnNTSC);
        }

        private void dVDVideoPALvobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PAL DVD: -target pal-dvd, 720x576 at 25 fps, with AC3 at 192k.
            SetPreset(sender, VideoFormat.vfDVD, VideoEncoder.veMPEG2, VideoResolution.vr720x576, VideoBitRate.vbr6000, AudioEncoder.aeAC3, AudioBitrate.abr192, VideoAspectRatio.varAuto, VideoNorm.vnPAL);
        }

        private void vCDVideoNTSCmpgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // VCD at 352x240 from FrameSize. Audio is left on Auto so the ntsc-vcd target picks
            // the audio codec, while -b:a 192k is still passed.
            SetPreset(sender, VideoFormat.vfVCD, VideoEncoder.veAuto, VideoResolution.vrKeepOriginal, VideoBitRate.vbrKeepOriginal, AudioEncoder.aeAuto, AudioBitrate.abr192, VideoAspectRatio.varAuto, VideoNorm.vnNTSC);
        }

        private void vCDVideoPALmpgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PAL VCD: 352x288 at 25 fps with -target pal-vcd.
            SetPreset(sender, VideoFormat.vfVCD, VideoEncoder.veAuto, VideoResolution.vrKeepOriginal, VideoBitRate.vbrKeepOriginal, AudioEncoder.aeAuto, AudioBitrate.abr192, VideoAspectRatio.varAuto, VideoNorm.vnPAL);
        }

        private void dVNTSCdvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DV at 720x480 with both audio settings on Auto, so neither -c:a nor -b:a is written
            // and -target ntsc-dv sets them.
            SetPreset(sender, VideoFormat.vfDV, VideoEncoder.veAuto, VideoResolution.vr720x480, VideoBitRate.vbrKeepOriginal, AudioEncoder.aeAuto, AudioBitrate.abrAuto, VideoAspectRatio.varAuto, VideoNorm.vnNTSC);
        }

        private void dVPALdvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // PAL DV at 720x576 and 25 fps under -target pal-dv.
            SetPreset(sender, VideoFormat.vfDV, VideoEncoder.veAuto, VideoResolution.vr720x576, VideoBitRate.vbrKeepOriginal, AudioEncoder.aeAuto, AudioBitrate.abrAuto, VideoAspectRatio.varAuto, VideoNorm.vnPAL);
        }

        private void youTubeVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with libx264 at 640x480, 1500k video and 128k AAC.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void youTube240pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 320x240 at 768k video with 96k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr320x240, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void youTube360pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x350 at 1200k video and 128k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x350, VideoBitRate.vbr1200, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void youTube480pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 at 2000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void youTube720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 with 4000k video and 192k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void youTube1080pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 8000k video.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void sorensonH263flvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FLV with the flv video codec from the veSorensonH263 case of VideoCodec, and MP3 at
            // 96k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veSorensonH263, VideoResolution.vr320x240, VideoBitRate.vbr768, AudioEncoder.aeMP3, AudioBitrate.abr96);
        }

        private void sorensonH263360pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x350 at 1200k with 128k MP3.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veSorensonH263, VideoResolution.vr640x350, VideoBitRate.vbr1200, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void sorensonH263480pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 at 1500k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veSorensonH263, VideoResolution.vr852x480, VideoBitRate.vbr1500, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void h264AVCflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FLV with libx264 and AAC instead of flv and MP3.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veH264, VideoResolution.vr320x240, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void h264AVCHD360pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x350 at 1200k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veH264, VideoResolution.vr640x350, VideoBitRate.vbr1200, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void h264AVCHD480pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 at 1500k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void h264AVCHD720pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 3000k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr3000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void h264AVCHD1080pflvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 6000k.
            SetPreset(sender, VideoFormat.vfFLV, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr6000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void h264AVCHDmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with libx264 at the preview's size and 3000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr3000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void h264AVCHD360pmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x350 at 1200k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x350, VideoBitRate.vbr1200, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void h264AVCHD480pmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 at 1500k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void h264AVCHD720pmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 3000k with 192k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr3000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void h264AVCHD1080pmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 6000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr6000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mP4HD720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 4000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mP4HD1080pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 8000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void aVIHD720pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // AVI with libxvid and the XVID tag at 1280x720 and 4000k, with MP3 audio.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veXviD, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void aVIHD1080pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same at 1920x1080 and 8000k.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veXviD, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void mKVHD720pVideomkvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Matroska with libx264 at 1280x720 and 4000k.
            SetPreset(sender, VideoFormat.vfMKV, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mKVHD1080pVideomkvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Matroska at 1920x1080 and 8000k.
            SetPreset(sender, VideoFormat.vfMKV, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mOVHD720pVideomovToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MOV with libx264 at 1280x720 and 4000k.
            SetPreset(sender, VideoFormat.vfMOV, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mOVHD1080pVideomovToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MOV at 1920x1080 and 8000k.
            SetPreset(sender, VideoFormat.vfMOV, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void wMVHD720pVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV at 1280x720 and 6000k; Auto encoders give wmv2 and wmav2.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vr1280x720, VideoBitRate.vbr6000, AudioEncoder.aeAuto, AudioBitrate.abr192);
        }

        private void wMVHD1080pVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV at 1920x1080 and 10000k.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vr1920x1080, VideoBitRate.vbr10000, AudioEncoder.aeAuto, AudioBitrate.abr192);
        }

        private void mPEGTSHD720pVideotsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MPEG transport stream (.ts) with libx264 and AAC at 1280x720.
            SetPreset(sender, VideoFormat.vfTS, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void mPEGTSHD1080pVideotsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Transport stream at 1920x1080 and 8000k.
            SetPreset(sender, VideoFormat.vfTS, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void divXAVIVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // VideoCodec maps veDivX to mpeg4, and the AVI gets the DIVX tag.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void xviDAVIVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libxvid with the XVID tag at the preview's size.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veXviD, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void h264AVCAVIVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libx264 in AVI with no FourCC tag and MP3 audio.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void mP4H264AVCVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The preset that Load applies at start.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void aVIH264AVCVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libx264 in AVI at 2000k with 128k MP3.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void mKVH264AVCVideomkvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Matroska with libx264 at the preview's size.
            SetPreset(sender, VideoFormat.vfMKV, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void mOVH264AVCVideomovToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MOV with libx264 at the preview's size.
            SetPreset(sender, VideoFormat.vfMOV, VideoEncoder.veH264, VideoResolution.vrKeepOriginal, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPhoneMPEG4Videomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with mpeg4 at 320x240 and 768k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPhoneH264AVCVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libx264 at 320x240 and 768k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr320x240, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPhone480pVideoForTVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // -aspect 4:3 sets the display shape of the 640x480 frame.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var4x3);
        }

        private void iPhone480pVideoFor169TVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 marked -aspect 16:9.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var16x9);
        }

        private void iPhone576pVideoForTVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 720x576 with -aspect 4:3. The norm stays Auto, so it records at 25 fps and no target
            // preset is used.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x576, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var4x3);
        }

        private void iPhone576pVideoFor169TVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 720x576 marked -aspect 16:9.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x576, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var16x9);
        }

        private void iPhone4Videomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x480 at 1500k with no aspect option.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPhone4HD720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 3000k with 128k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr3000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPhone4480pVideoForTVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x480 marked 4:3.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var4x3);
        }

        private void iPhone4480pVideoFor169TVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 marked 16:9.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var16x9);
        }

        private void iPhone4576pVideoForTVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 720x576 marked 4:3.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x576, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var4x3);
        }

        private void iPhone4576pVideoFor169TVmp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 720x576 marked 16:9.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x576, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128, VideoAspectRatio.var16x9);
        }

        private void iPadH264AVCVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1024x768 at 2000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1024x768, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void iPadH264AVCHD720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 3000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr3000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void pS3H264AVCVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 720x480 in MP4 at 25 fps, since only the DVD, VCD and DV presets set a norm.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x480, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void pS3H264AVCHD720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 4000k with 192k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void pS3H264AVCHD1080pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 8000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void pS3DivXVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // AVI with mpeg4 tagged DIVX at 720x480.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr720x480, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void pS3DivXHD720pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DIVX-tagged AVI at 1280x720 and 4000k.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void pS3DivXHD1080pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DIVX-tagged AVI at 1920x1080 and 8000k.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void xboxWMVVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV at 720x480 and 2000k with wmv2 and wmav2.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vr720x480, VideoBitRate.vbr2000, AudioEncoder.aeAuto, AudioBitrate.abr128);
        }

        private void xboxWMVHD720pVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV at 1280x720 and 6000k.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vr1280x720, VideoBitRate.vbr6000, AudioEncoder.aeAuto, AudioBitrate.abr192);
        }

        private void xboxWMVHD1080pVideowmvToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // WMV at 1920x1080 and 10000k.
            SetPreset(sender, VideoFormat.vfWMV, VideoEncoder.veAuto, VideoResolution.vr1920x1080, VideoBitRate.vbr10000, AudioEncoder.aeAuto, AudioBitrate.abr192);
        }

        private void xboxH264AVCVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with libx264 at 720x480.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr720x480, VideoBitRate.vbr2000, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void xboxH264AVCHD720pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1280x720 at 4000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void xboxH264AVCHD1080pVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 1920x1080 at 8000k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeAAC, AudioBitrate.abr192);
        }

        private void xboxDivXVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DIVX-tagged AVI at 720x480.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr720x480, VideoBitRate.vbr2000, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void xboxDivXHD720pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DIVX-tagged AVI at 1280x720.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr1280x720, VideoBitRate.vbr4000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void xboxDivXHD1080pVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DIVX-tagged AVI at 1920x1080.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veDivX, VideoResolution.vr1920x1080, VideoBitRate.vbr8000, AudioEncoder.aeMP3, AudioBitrate.abr192);
        }

        private void wiiAVIVideoaviToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // AVI with mpeg4 and no tag at 640x480 and 1500k.
            SetPreset(sender, VideoFormat.vfAVI, VideoEncoder.veMPEG4, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeMP3, AudioBitrate.abr128);
        }

        private void wiiMOVVideomovToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MOV with the mpeg4 codec and AAC at 640x480.
            SetPreset(sender, VideoFormat.vfMOV, VideoEncoder.veMPEG4, VideoResolution.vr640x480, VideoBitRate.vbr1500, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void windowsMobileQVGAVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MP4 with mpeg4 at 320x240, 384k video and 96k audio.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void windowsMobileVGAVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 640x480 at 768k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr640x480, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void windowsMobileWVGAVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 852x480 at 900k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr852x480, VideoBitRate.vbr900, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void blackBerryMobilePhoneVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k with 96k AAC.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void nokiaMobilePhoneVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void googleAndroidVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libx264 at 640x480 and 768k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr640x480, VideoBitRate.vbr768, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void nexusOneVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // libx264 at 852x480 and 1200k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr852x480, VideoBitRate.vbr1200, AudioEncoder.aeAAC, AudioBitrate.abr128);
        }

        private void sonyEricssonMP4Videomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void samsungMP4Videomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void motorolaMobilePhoneVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void genericMobilePhoneVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // mpeg4 at 320x240 and 384k with 96k AAC.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veMPEG4, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }

        private void genericMobilePhoneQVGAVideomp4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same 320x240 and 384k, but with libx264 in place of mpeg4.
            SetPreset(sender, VideoFormat.vfMP4, VideoEncoder.veH264, VideoResolution.vr320x240, VideoBitRate.vbr384, AudioEncoder.aeAAC, AudioBitrate.abr96);
        }
    }
}

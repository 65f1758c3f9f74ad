using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// The export dialog records the main window's show and has FFmpeg encode it.
    /// </summary>
    public class ExportTests
    {
        private static readonly string Output = Path.Combine(TestFiles.Folder, "export");

        /// <summary>
        /// Opens the export dialog from the main window (three photos, a title and a WAV), picks
        /// the preset, presses Create Slide Show, lets during act on the dialog while it works,
        /// and closes it when it is done. Returns what the dialog said at the end.
        /// </summary>
        private static string Export(string preset, Action<FormExportVideo> during = null)
        {
            if (Directory.Exists(Output))
            {
                Directory.Delete(Output, true);
            }
            Directory.CreateDirectory(Output);
            string said = null;
            using (FormMain window = MainWindowTests.Window())
            using (Timer driver = new Timer())
            {
                MainWindowTests.Press(MainWindowTests.Find<TextTitlesStrip>(window, "textTitlesStrip1"), MouseButtons.Right, 20);
                window.SetMusicTrack(TestFiles.Tone(10));
                bool started = false;
                driver.Interval = 100;
                driver.Tick += (s, e) =>
                {
                    FormExportVideo export = Application.OpenForms.OfType<FormExportVideo>().FirstOrDefault();
                    if (export == null)
                    {
                        return;
                    }
                    Button create = MainWindowTests.Find<Button>(export, "button1");
                    if (!started)
                    {
                        started = true;
                        MainWindowTests.Find<TextBox>(export, "textOutputFolder").Text = Output;
                        ToolStripMenuItem item = (ToolStripMenuItem)typeof(FormExportVideo)
                            .GetField(preset + "ToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(export);
                        item.PerformClick();
                        create.PerformClick();
                    }
                    else if (create.Visible)
                    {
                        said = MainWindowTests.Find<Label>(export, "label20").Text;
                        driver.Stop();
                        export.Close();
                    }
                    else if (during != null)
                    {
                        during(export);
                    }
                };
                driver.Start();
                MainWindowTests.Find<Button>(window, "buttonExport").PerformClick();
            }
            return said;
        }

        private static string Probe(string file, string entries)
        {
            ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v error -show_entries " + entries + " -of default=noprint_wrappers=1 \"" + file + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process probe = Process.Start(start))
            {
                string result = probe.StandardOutput.ReadToEnd();
                probe.WaitForExit();
                return result;
            }
        }

        [Theory]
        [InlineData("youTube480pVideomp4", "mp4", "h264", 852, 480, "aac")]
        [InlineData("aVIHD720pVideoavi", "avi", "mpeg4", 1280, 720, "mp3")]
        [InlineData("xboxWMVVideowmv", "asf", "wmv2", 720, 480, "wmav2")]
        [InlineData("sorensonH263flv", "flv", "flv1", 320, 240, "mp3")]
        public void A_preset_writes_its_container_encoder_size_and_rate_with_the_music(string preset, string container, string encoder, int width, int height, string audio)
        {
            string said = Export(preset);

            string file = Directory.GetFiles(Output).Single();
            Assert.Equal("Saved " + file, said);
            string format = Probe(file, "format=format_name,duration");
            Assert.Contains(container, format.Split('\n')[0]);
            double seconds = double.Parse(format.Split('\n')[1].Split('=')[1], System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(seconds, 5.8, 6.3);
            string video = Probe(file, "stream=codec_name,width,height,r_frame_rate -select_streams v");
            Assert.Contains("codec_name=" + encoder, video);
            Assert.Contains("width=" + width, video);
            Assert.Contains("height=" + height, video);
            Assert.Contains("r_frame_rate=25/1", video);
            Assert.Contains("codec_name=" + audio, Probe(file, "stream=codec_name -select_streams a"));
        }

        [Fact]
        public void Cancel_stops_a_running_export()
        {
            string said = Export("mP4HD720pVideomp4", export =>
            {
                Button cancel = MainWindowTests.Find<Button>(export, "btnCancel");
                if (MainWindowTests.Find<ProgressBar>(export, "progressBar1").Value > 5 && cancel.Visible)
                {
                    cancel.PerformClick();
                }
            });

            Assert.Equal("Canceled.", said);
            Assert.Empty(Directory.GetFiles(Output));
        }
    }
}

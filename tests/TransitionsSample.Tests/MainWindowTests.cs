using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static TransitionsSample.Tests.TestFiles;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// The main window: photos, preview, the strips' titles and animations, the music track.
    /// </summary>
    public class MainWindowTests
    {
        internal static FormMain Window(int seconds = 1)
        {
            FormMain window = new FormMain();
            window.Show();
            Find<NumericUpDown>(window, "numericSlide").Value = seconds;
            Find<NumericUpDown>(window, "numericTransition").Value = seconds;
            window.AddPhotos(new[] { TestFiles.Photo(Color.Red), TestFiles.Photo(Color.Lime), TestFiles.Photo(Color.Blue) });
            Application.DoEvents();
            return window;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A mouse press on a strip, x pixels from its left edge.
        /// </summary>
        internal static void Press(Control strip, MouseButtons button, int x, int clicks = 1)
        {
            MouseEventArgs e = new MouseEventArgs(button, clicks, x, 10, 0);
            string method = clicks == 2 ? "OnMouseDoubleClick" : "OnMouseDown";
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>
        /// A paint of a strip's clip onto g, as the window would ask for it.
        /// </summary>
        private static void Paint(Control strip, Graphics g, Rectangle clip)
        {
            typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip, new object[] { new PaintEventArgs(g, clip) });
        }

        /// <summary>
        /// The x of every bar pixel along a strip's top rows, as the strip paints itself.
        /// </summary>
        private static List<int> Bar(Control strip)
        {
            Bitmap shown = new Bitmap(strip.Width, strip.Height);
            strip.DrawToBitmap(shown, new Rectangle(0, 0, shown.Width, shown.Height));
            return Enumerable.Range(0, shown.Width).Where(x => shown.GetPixel(x, 2).ToArgb() == Color.SteelBlue.ToArgb()).ToList();
        }

        [Fact]
        public void The_title_bar_shows_the_launchers_title_and_version()
        {
            Properties.Settings.Default.AppTitleBar = "Slides";
            Properties.Settings.Default.AppVersion = "2.5";
            using (FormMain window = new FormMain())
            {
                Assert.Equal("Slides 2.5", window.Text);
            }
        }

        [Fact]
        public void Play_shows_the_photos_on_screen_and_ends_on_the_last()
        {
            using (FormMain window = Window())
            {
                ucTransitions preview = window.ucTransitions1;
                Bitmap shown = new Bitmap(preview.Width, preview.Height);
                HashSet<string> seen = new HashSet<string>();

                Find<Button>(window, "buttonPlay").PerformClick();
                TestFiles.PumpUntil(() =>
                {
                    preview.DrawToBitmap(shown, new Rectangle(0, 0, shown.Width, shown.Height));
                    Color middle = shown.GetPixel(shown.Width / 2, shown.Height / 2);
                    seen.Add(TestFiles.Near(middle, Color.Red) ? "red" : TestFiles.Near(middle, Color.Lime) ? "green" :
                        TestFiles.Near(middle, Color.Blue) ? "blue" : "between");
                    return seen.Contains("blue");
                }, 20000);
                // The last photo holds for 1 s, and the show ends on it.
                DateTime end = DateTime.Now.AddSeconds(2);
                TestFiles.PumpUntil(() => DateTime.Now > end, 5000);

                Assert.Equal(new[] { "between", "blue", "green", "red" }, seen.OrderBy(s => s));
                preview.DrawToBitmap(shown, new Rectangle(0, 0, shown.Width, shown.Height));
                Assert.True(TestFiles.Near(shown.GetPixel(shown.Width / 2, shown.Height / 2), Color.Blue));
            }
        }

        [Fact]
        public void A_right_click_on_the_title_strip_adds_a_title_that_the_preview_shows_and_another_removes_it()
        {
            using (FormMain window = Window())
            {
                TextTitlesStrip strip = Find<TextTitlesStrip>(window, "textTitlesStrip1");
                // 20 px into the first slide's transition part: second 0. The title shows at
                // seconds 0 to 3, white on black.
                Press(strip, MouseButtons.Right, 20);
                strip.Refresh();

                List<Bitmap> frames = Record(window.ucTransitions1);
                Assert.True(Count(frames[5], Color.Black) > 10);
                Assert.True(Count(frames[15], Color.Black) > 10);

                Press(strip, MouseButtons.Right, 20);
                frames = Record(window.ucTransitions1);
                Assert.Equal(0, Count(frames[15], Color.Black));
            }
        }

        [Fact]
        public void A_right_click_on_the_animation_strip_adds_sprites_to_the_preview_and_a_double_click_changes_their_kind()
        {
            using (FormMain window = Window())
            {
                AnimStrip strip = Find<AnimStrip>(window, "animStrip1");
                Press(strip, MouseButtons.Right, 20);
                strip.Refresh();
                Press(strip, MouseButtons.Left, 20, 2);

                // Hearts were added and the double-click made them gifts, which are green: on
                // the red and blue photos, still and at 24 frames a second, only gifts are
                // green. They rise into sight while the clock reads seconds 0 to 3.
                window.ucTransitions1.Images[1].Path = TestFiles.Photo(Color.Red);
                List<Bitmap> frames = Record(window.ucTransitions1, 24);
                Color gift = Color.Green;
                Assert.True(frames.Skip(24).Take(24).Concat(frames.Skip(72).Take(24)).Any(f => Count(f, gift) > 0));
                Assert.Equal(0, Count(frames[120], gift));
            }
        }

        [Fact]
        public void After_a_recording_at_another_size_the_preview_shows_the_photo_fitted_to_it()
        {
            using (FormMain window = Window())
            {
                ucTransitions preview = window.ucTransitions1;
                preview.Record(320, 240, 10, frame => { });
                Application.DoEvents();

                // The last, 4:3 photo fills the control's height, centred.
                Bitmap shown = new Bitmap(preview.Width, preview.Height);
                preview.DrawToBitmap(shown, new Rectangle(0, 0, shown.Width, shown.Height));
                Assert.True(TestFiles.Near(shown.GetPixel(shown.Width / 2 + shown.Height / 2, shown.Height - 5), Color.Blue));
            }
        }

        [Fact]
        public void A_bar_spanning_two_slides_lies_over_the_seconds_that_clicks_there_give()
        {
            // Three slides of 3 s transition and 3 s own time, 160 px each. x = 110 is 30 px into
            // the first slide's own time, second 4. The new item lasts to second 8, 2 s into the
            // second slide's transition: 160 + 80 * 2 / 3 = 213.
            using (FormMain window = Window(3))
            {
                foreach (Control strip in new Control[] { Find<TextTitlesStrip>(window, "textTitlesStrip1"), Find<AnimStrip>(window, "animStrip1") })
                {
                    Press(strip, MouseButtons.Right, 110);
                    List<int> bar = Bar(strip);
                    Assert.Equal(106, bar.First());
                    Assert.Equal(212, bar.Last());
                    Assert.Equal(107, bar.Count);
                }
            }
        }

        [Fact]
        public void A_title_near_the_end_of_the_show_lasts_to_its_end_and_none_is_added_past_it()
        {
            using (FormMain window = Window(3))
            {
                TextTitlesStrip strip = Find<TextTitlesStrip>(window, "textTitlesStrip1");
                // x = 400 is second 15 of the 18 s show, so the title gets 15 to 18 s.
                Press(strip, MouseButtons.Right, 400);
                List<int> bar = Bar(strip);
                Assert.Equal(400, bar.First());
                Assert.Equal(479, bar.Last());

                Press(strip, MouseButtons.Right, 450);
                Assert.Empty(Bar(strip));
                // x = 500 lies past the last slide: second 18, the show's end.
                Press(strip, MouseButtons.Right, 500);
                Assert.Empty(Bar(strip));
            }
        }

        [Fact]
        public void A_repaint_of_a_strips_right_part_fills_that_part_with_the_strips_colour()
        {
            // As when a dialog that covered the strips from x = 99 to their right end closes.
            using (FormMain window = Window(3))
            {
                Control titles = Find<TextTitlesStrip>(window, "textTitlesStrip1");
                Control animations = Find<AnimStrip>(window, "animStrip1");
                foreach (Tuple<Control, Color> strip in new[] { Tuple.Create(titles, Color.White), Tuple.Create(animations, Color.LightSteelBlue) })
                {
                    Press(strip.Item1, MouseButtons.Right, 110);
                    Bitmap shown = new Bitmap(strip.Item1.Width, strip.Item1.Height);
                    Rectangle clip = new Rectangle(99, 0, shown.Width - 99, shown.Height);
                    using (Graphics g = Graphics.FromImage(shown))
                    {
                        g.Clear(Color.Magenta);
                        g.SetClip(clip);
                        Paint(strip.Item1, g, clip);
                    }
                    Assert.Equal(strip.Item2.ToArgb(), shown.GetPixel(shown.Width - 1, shown.Height / 2).ToArgb());
                    Assert.Equal(Color.SteelBlue.ToArgb(), shown.GetPixel(150, 2).ToArgb());
                }
            }
        }

        [Fact]
        public void A_strip_with_items_paints_before_it_has_slides_and_takes_clicks_with_no_handler_attached()
        {
            using (Form form = new Form())
            {
                TextTitlesStrip titles = new TextTitlesStrip();
                AnimStrip animations = new AnimStrip();
                titles.SetBounds(0, 0, 480, 40);
                animations.SetBounds(0, 50, 480, 40);
                form.Controls.Add(titles);
                form.Controls.Add(animations);
                form.Show();
                titles.AddLast(0, 2, "Title", true, Color.White, 7, "Arial", 24, 0, 0, Color.Black);
                animations.AddLast(0, 2, 0, 6, 33, 0, 0, false, new LinkedList<AnimationPNGUnit>());
                foreach (Control strip in new Control[] { titles, animations })
                {
                    using (Bitmap shown = new Bitmap(strip.Width, strip.Height))
                    using (Graphics g = Graphics.FromImage(shown))
                    {
                        Paint(strip, g, strip.ClientRectangle);
                    }
                }
                titles.AddLastSlidesList(0, "a.png", "Fade", 1, 1, 2);
                animations.AddLastSlidesList(0, "a.png", "Fade", 1, 1, 2);
                foreach (Control strip in new Control[] { titles, animations })
                {
                    strip.Refresh();
                    // On the item, past it, and a double-click on it.
                    Press(strip, MouseButtons.Right, 20);
                    Press(strip, MouseButtons.Right, 300);
                    Press(strip, MouseButtons.Left, 20, 2);
                }
            }
        }

        [Fact]
        public void A_picked_WAV_file_shows_its_waveform_in_the_music_strip()
        {
            using (FormMain window = Window())
            {
                AudioTrackSpectrumImage strip = Find<AudioTrackSpectrumImage>(window, "audioTrackSpectrumImage1");
                window.SetMusicTrack(TestFiles.Tone(3));
                strip.Refresh();

                Assert.True(File.Exists(string.Format("{0}Spectrum{1}.png", strip.s_Temp_Path, strip.ispectrumnumber)));
                Assert.NotNull(strip.BackgroundImage);
                Assert.Equal(3, strip.m_durationinseconds);
                Bitmap wave = (Bitmap)strip.BackgroundImage;
                Assert.NotEqual(wave.GetPixel(wave.Width / 2, wave.Height / 2).ToArgb(), Color.White.ToArgb());
                Assert.Equal(wave.GetPixel(wave.Width / 2, 1).ToArgb(), Color.White.ToArgb());
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;
using static TransitionsSample.Tests.TestFiles;

namespace TransitionsSample.Tests
{
    /// <summary>
    /// The control plays photos with their transitions, titles and animations, frame by frame.
    /// </summary>
    public class SlideshowTests
    {
        // Each photo holds 1 s and comes in over 1 s; the first also holds for its transition
        // time. At 10 frames a second: red 0-19, to green 20-29, green 30-39, to blue 40-49,
        // blue 50-59.
        private static ucTransitions Show(TransitionEffects effect)
        {
            ucTransitions show = new ucTransitions();
            foreach (Color color in new[] { Color.Red, Color.Lime, Color.Blue })
            {
                ImageEntry entry = new ImageEntry();
                entry.Path = TestFiles.Photo(color);
                entry.TransitionEffect = effect;
                entry.DurationOfSlide = 1000;
                entry.DurationOfTransition = 1000;
                show.Images.Add(entry);
            }
            return show;
        }

        [Theory]
        [InlineData(TransitionEffects.Fade)]
        [InlineData(TransitionEffects.SlideLeft)]
        [InlineData(TransitionEffects.Dissolve)]
        [InlineData(TransitionEffects.ZoomIn)]
        [InlineData(TransitionEffects.SlideWipeByBlock)]
        public void Recording_shows_the_first_photo_then_goes_over_to_the_next_and_ends_on_the_last(TransitionEffects effect)
        {
            List<Bitmap> frames = Record(Show(effect));

            Assert.Equal(60, frames.Count);
            Assert.Equal(4800, Count(frames[0], Color.Red));
            Assert.True(frames.Skip(21).Take(8).Any(f => Count(f, Color.Red) < 4800 && Count(f, Color.Lime) < 4800 && Count(f, Color.Black) < 4800),
                "no frame of the transition mixes or moves the photos");
            Assert.Equal(4800, Count(frames[35], Color.Lime));
            Assert.Equal(4800, Count(frames[59], Color.Blue));
        }

        public static IEnumerable<object[]> Effects()
        {
            for (TransitionEffects effect = TransitionEffects.None; effect < TransitionEffects.END; effect++)
            {
                yield return new object[] { effect };
            }
        }

        [Theory]
        [MemberData(nameof(Effects))]
        public void Every_effect_plays_to_its_end(TransitionEffects effect)
        {
            List<Bitmap> frames = Record(Show(effect));

            Assert.Equal(60, frames.Count);
            Assert.Equal(4800, Count(frames[30], Color.Lime));
            Assert.Equal(4800, Count(frames[50], Color.Blue));
        }

        [Theory]
        [InlineData(ImageDrawMode.Zoom, 160 * 80)]
        [InlineData(ImageDrawMode.Stretch, 160 * 120)]
        [InlineData(ImageDrawMode.Copy, 80 * 40)]
        public void A_photo_is_fitted_to_the_frame_as_its_size_mode_says(ImageDrawMode mode, int pixels)
        {
            ucTransitions show = new ucTransitions();
            ImageEntry entry = new ImageEntry();
            entry.Path = TestFiles.Photo(Color.Red, 80, 40);
            entry.SizeMode = mode;
            show.Images.Add(entry);

            List<Bitmap> frames = Record(show);

            // Scaling blurs the photo's edge by a pixel or two.
            Assert.InRange(Count(frames[0], Color.Red), pixels * 95 / 400, pixels / 4);
        }

        [Fact]
        public void The_vertical_wipe_covers_a_landscape_frame_only_at_the_end_of_its_time()
        {
            // At 240x120 and 10 frames a second, frame 20 + k shows the wipe k tenths of its way.
            List<Bitmap> frames = new List<Bitmap>();
            Show(TransitionEffects.SlideWipeVertical).Record(240, 120, 10, frame => frames.Add((Bitmap)frame.Clone()));

            int whole = Count(frames[35], Color.Lime);
            Assert.InRange(Count(frames[26], Color.Lime), whole / 2, whole * 3 / 4);
        }

        [Theory]
        [InlineData(TransitionEffects.SlideWipeRotationClockwise)]
        [InlineData(TransitionEffects.SlideWipeRotationClockunwise)]
        public void A_rotating_wipe_of_200_frames_has_uncovered_nearly_all_the_new_photo_near_its_end(TransitionEffects effect)
        {
            // At 100 frames a second a 2 s transition takes 200 steps of 1.9 degrees: frames
            // 300-499. By frame 497 the wedge has swept 376 of its 380 degrees.
            ucTransitions show = Show(effect);
            foreach (ImageEntry entry in show.Images)
            {
                entry.DurationOfTransition = 2000;
            }
            Bitmap late = null;
            int frame = 0;
            show.Record(80, 60, 100, shown => { if (frame++ == 497) late = (Bitmap)shown.Clone(); });

            // The evaluation notice covers about a tenth of the frame.
            Assert.InRange(Count(late, Color.Lime), 1000, 1200);
        }

        [Fact]
        public void A_title_shows_only_within_its_seconds()
        {
            ucTransitions show = Show(TransitionEffects.Fade);
            // From second 0 for 2 s: shown while the clock reads seconds 0 and 1.
            show.AddLast(0, 2, "TITLE", true, Color.White, 4, "Arial", 20, 0, 0, Color.Black);

            List<Bitmap> frames = Record(show);

            Assert.True(Count(frames[5], Color.Black) > 10);
            Assert.True(Count(frames[15], Color.Black) > 10);
            Assert.Equal(0, Count(frames[25], Color.Black));
        }

        [Fact]
        public void Animation_sprites_rise_over_the_photo_in_their_seconds()
        {
            ucTransitions show = Show(TransitionEffects.None);
            // Balloons from second 0 for 2 s; they start below the frame and rise while the clock
            // reads seconds 0 and 1, so with 40 of them some come into sight.
            show.AddLastAnimation(0, 2, 0, 0, 3, 40, 33, false, new LinkedList<AnimationPNGUnit>());

            List<Bitmap> frames = Record(show);

            Color balloon = Color.RoyalBlue;
            Assert.True(Enumerable.Range(0, 10).Any(i => Count(frames[i], balloon) > 0));
            Assert.True(Enumerable.Range(10, 10).Any(i => Count(frames[i], balloon) > 0));
        }

        [Fact]
        public void Only_trial_recordings_carry_the_evaluation_notice()
        {
            Rectangle corner = new Rectangle(0, 0, 160, 24);
            try
            {
                Properties.Settings.Default.TrialVersion = true;
                List<Bitmap> trial = Record(Show(TransitionEffects.SlideLeft));
                Properties.Settings.Default.TrialVersion = false;
                List<Bitmap> paid = Record(Show(TransitionEffects.SlideLeft));

                // The green-to-blue transition: nothing red but the notice.
                Assert.True(Enumerable.Range(41, 8).All(i => Count(trial[i], Color.Red, corner) > 0));
                Assert.True(Enumerable.Range(41, 8).All(i => Count(paid[i], Color.Red, corner) == 0));
            }
            finally
            {
                Properties.Settings.Default.TrialVersion = true;
            }
        }

        [Fact]
        public void A_fade_played_on_screen_leaves_the_recording_speed_uncalibrated()
        {
            Properties.Settings.Default.fSpeedFactor = -1;
            using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
            {
                ucTransitions show = Show(TransitionEffects.Fade);
                form.Controls.Add(show);
                form.Show();
                show.Start();
                // The fade into green runs from 2 s to 3 s.
                DateTime end = DateTime.Now.AddSeconds(4);
                PumpUntil(() => DateTime.Now > end, 6000);
                show.Stop();
            }

            Assert.Equal(-1, Properties.Settings.Default.fSpeedFactor);
        }

        [Fact]
        public void Stop_ends_a_recording_early()
        {
            ucTransitions show = Show(TransitionEffects.Fade);
            int frames = 0;
            int recorded = show.Record(160, 120, 10, frame =>
            {
                if (++frames == 25)
                {
                    show.Stop();
                }
            });

            Assert.Equal(25, recorded);
        }
    }
}

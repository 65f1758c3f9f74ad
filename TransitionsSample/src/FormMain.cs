/*
 * Runs a slideshow editor window. Photos chosen in a dialog become ImageEntry items in
 * ucTransitions1.Images, taking the transition and times shown in comboEffect and the two numeric
 * boxes, and listPhotos mirrors that list by index. Titles and animations live in the form's own
 * lists. Every change to photos, titles or animations rebuilds both timeline strips and the
 * preview from those lists through UpdateTimeline. A WAV track is read with NAudio and drawn as a
 * waveform picture for the music strip, and its path is kept for the export dialog, which receives
 * titles and animations through the same callbacks as the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using NAudio.Wave;

namespace TransitionsSample
{
    /// <summary>
    /// The main window: the photos of the show with each one's transition and times, the preview,
    /// the timeline strips of titles and animations, the music track and the export.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// A title's start and duration are whole seconds on the show's timeline, taken from the
        /// clicked second and ItemDuration.
        /// </summary>
        private class Title
        {
            public int start;
            public int duration;
            public string text;
        }

        /// <summary>
        /// The type runs from 0 to 3 and is changed by double-click; the sprites list is handed to
        /// the strip and the preview.
        /// </summary>
        private class Animation
        {
            public int start;
            public int duration;
            public int type;
            public LinkedList<AnimationPNGUnit> sprites = new LinkedList<AnimationPNGUnit>();
        }

        /// <summary>
        /// A new title or animation lasts at most this long; both show from the second they start.
        /// </summary>
        private const int ItemSeconds = 4;
        /// <summary>
        /// Each animation is handed to the strip, the preview and the export with this sprite count
        /// and this size percent.
        /// </summary>
        private const int SpritesPerAnimation = 6;
        private const int SpriteSizePercent = 33;

        /// <summary>
        /// The position of an item in these lists is the index the strips report as
        /// i_Selected_Text_Title, because UpdateTimeline clears the strips and re-adds the items in
        /// list order.
        /// </summary>
        private readonly List<Title> titles = new List<Title>();
        private readonly List<Animation> animations = new List<Animation>();
        /// <summary>
        /// True while a selected photo's values are copied into the controls, so
        /// photoSettings_Changed ignores those changes. Without it, setting comboEffect first would
        /// store the previous photo's slide time into the newly selected photo.
        /// </summary>
        private bool showingPhoto;

        /// <summary>
        /// The WAV file under the show, or null; the export encodes it with the video.
        /// </summary>
        public string s_Music_Track_Path;

        public FormMain()
        {
            InitializeComponent();
            Text = Properties.Settings.Default.AppTitleBar + " " + Properties.Settings.Default.AppVersion;
            // Item i is None plus i, stopping before END; the casts between SelectedIndex and
            // TransitionEffects elsewhere read the index as the effect.
            for (TransitionEffects effect = TransitionEffects.None; effect < TransitionEffects.END; effect++)
            {
                comboEffect.Items.Add(effect);
            }
            comboEffect.SelectedIndex = (int)TransitionEffects.Fade;
            // Ends with a separator because SetMusicTrack appends the file name directly to this
            // path.
            audioTrackSpectrumImage1.s_Temp_Path = Path.Combine(Path.GetTempPath(), "Spectrums") + Path.DirectorySeparatorChar;
        }

        private void buttonAddPhotos_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = "Photos|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddPhotos(dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// Adds photos to the end of the show with the transition and times now chosen.
        /// </summary>
        internal void AddPhotos(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                ImageEntry entry = new ImageEntry();
                entry.Path = path;
                entry.TransitionEffect = (TransitionEffects)comboEffect.SelectedIndex;
                // The numeric boxes hold seconds, while entries keep milliseconds.
                entry.DurationOfSlide = (int)numericSlide.Value * 1000;
                entry.DurationOfTransition = (int)numericTransition.Value * 1000;
                // Images and listPhotos are appended together, so one index addresses the same
                // photo in both.
                ucTransitions1.Images.Add(entry);
                listPhotos.Items.Add(Path.GetFileName(path));
            }
            // Selecting the last photo raises listPhotos_SelectedIndexChanged, which copies its
            // values back into the controls.
            listPhotos.SelectedIndex = listPhotos.Items.Count - 1;
            UpdateTimeline();
        }

        private void listPhotos_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listPhotos.SelectedIndex < 0)
            {
                return;
            }
            ImageEntry entry = ucTransitions1.Images[listPhotos.SelectedIndex];
            showingPhoto = true;
            comboEffect.SelectedIndex = (int)entry.TransitionEffect;
            // Dividing by 1000 drops partial seconds, and the value is clamped because
            // NumericUpDown throws when Value is outside Minimum..Maximum.
            numericSlide.Value = Math.Max(numericSlide.Minimum, Math.Min(numericSlide.Maximum, entry.DurationOfSlide / 1000));
            numericTransition.Value = Math.Max(numericTransition.Minimum, Math.Min(numericTransition.Maximum, entry.DurationOfTransition / 1000));
            showingPhoto = false;
        }

        /// <summary>
        /// The transition and times chosen apply to the selected photo.
        /// </summary>
        private void photoSettings_Changed(object sender, EventArgs e)
        {
            if (showingPhoto || listPhotos.SelectedIndex < 0)
            {
                return;
            }
            ImageEntry entry = ucTransitions1.Images[listPhotos.SelectedIndex];
            entry.TransitionEffect = (TransitionEffects)comboEffect.SelectedIndex;
            entry.DurationOfSlide = (int)numericSlide.Value * 1000;
            entry.DurationOfTransition = (int)numericTransition.Value * 1000;
            UpdateTimeline();
        }

        /// <summary>
        /// Gives the slides, titles and animations to both strips, and the titles and animations
        /// to the preview. Each slide spans its transition and then its own time, so a slide's
        /// position is the second at which it ends.
        /// </summary>
        private void UpdateTimeline()
        {
            textTitlesStrip1.EmptyListSlides();
            animStrip1.EmptyListSlides();
            // Example: slides of 3 s and 4 s with 1 s transitions get positions 4 and then 9.
            int position = 0;
            for (int n = 0; n < ucTransitions1.Images.Count; n++)
            {
                ImageEntry entry = ucTransitions1.Images[n];
                // Partial seconds are dropped here and in ItemDuration alike, so the show's length
                // there equals the last position here.
                int transition = entry.DurationOfTransition / 1000;
                int slide = entry.DurationOfSlide / 1000;
                position += transition + slide;
                textTitlesStrip1.AddLastSlidesList(n, entry.Path, entry.TransitionEffect.ToString(), transition, slide, position);
                animStrip1.AddLastSlidesList(n, entry.Path, entry.TransitionEffect.ToString(), transition, slide, position);
            }
            textTitlesStrip1.EmptyListTextTitles();
            ucTransitions1.EmptyListTextTitles();
            AddTitles(textTitlesStrip1.AddLast);
            AddTitles(ucTransitions1.AddLast);
            animStrip1.EmptyListTextTitles();
            ucTransitions1.EmptyListAnimationTitles();
            // The strip takes the sprite count and size before the two zeros, unlike the preview;
            // both receive the same sprites list object.
            foreach (Animation animation in animations)
            {
                animStrip1.AddLast(animation.start, animation.duration, animation.type, SpritesPerAnimation, SpriteSizePercent, 0, 0, false, animation.sprites);
            }
            AddAnimations(ucTransitions1.AddLastAnimation);
            // The strips are repainted only after all their lists are refilled.
            textTitlesStrip1.Invalidate();
            animStrip1.Invalidate();
        }

        /// <summary>
        /// Each title shows white on black, centred at the bottom.
        /// </summary>
        private void AddTitles(Action<int, int, string, bool, Color, int, string, int, int, int, Color> addLast)
        {
            foreach (Title title in titles)
            {
                addLast(title.start, title.duration, title.text, true, Color.White, 7, "Arial", 24, 0, 0, Color.Black);
            }
        }

        private void AddAnimations(Action<int, int, int, int, int, int, int, bool, LinkedList<AnimationPNGUnit>> addLastAnimation)
        {
            foreach (Animation animation in animations)
            {
                // The argument order differs from the animation strip's call in UpdateTimeline:
                // here the two zeros come before the type.
                addLastAnimation(animation.start, animation.duration, 0, 0, animation.type, SpritesPerAnimation, SpriteSizePercent, false, animation.sprites);
            }
        }

        /// <summary>
        /// The seconds a new title or animation starting at start gets: ItemSeconds, or the
        /// seconds left in the show when fewer, and 0 at or past its end.
        /// </summary>
        private int ItemDuration(int start)
        {
            int length = 0;
            foreach (ImageEntry entry in ucTransitions1.Images)
            {
                length += entry.DurationOfTransition / 1000 + entry.DurationOfSlide / 1000;
            }
            // Example: in a 9 s show, a start of 3 gives 4, a start of 7 gives 2, and a start of 9
            // or later gives 0.
            return Math.Max(0, Math.Min(ItemSeconds, length - start));
        }

        private void textTitlesStrip1_MouseRightClick(object sender, EventArgs e)
        {
            // isecofmousedown is the second under the click; a zero duration adds nothing, so
            // clicks at or past the show's end are ignored.
            int duration = ItemDuration(textTitlesStrip1.isecofmousedown);
            if (duration > 0)
            {
                titles.Add(new Title { start = textTitlesStrip1.isecofmousedown, duration = duration, text = "Title" });
                UpdateTimeline();
            }
        }

        private void textTitlesStrip1_MouseRightClickOverTextTitle(object sender, EventArgs e)
        {
            // The strip's selected index matches the list index because both hold the titles in
            // the same order.
            titles.RemoveAt(textTitlesStrip1.i_Selected_Text_Title);
            UpdateTimeline();
        }

        private void textTitlesStrip1_MouseDoubleClickOverTextTitle(object sender, EventArgs e)
        {
            Title title = titles[textTitlesStrip1.i_Selected_Text_Title];
            // A null answer means the question was closed, and the title keeps its text.
            string text = Prompt("Title", title.text);
            if (text != null)
            {
                title.text = text;
                UpdateTimeline();
            }
        }

        private void animStrip1_MouseRightClick(object sender, EventArgs e)
        {
            int duration = ItemDuration(animStrip1.isecofmousedown);
            if (duration > 0)
            {
                // The type starts at 0, the first kind, with an empty sprites list.
                animations.Add(new Animation { start = animStrip1.isecofmousedown, duration = duration });
                UpdateTimeline();
            }
        }

        private void animStrip1_MouseRightClickOverTextTitle(object sender, EventArgs e)
        {
            animations.RemoveAt(animStrip1.i_Selected_Text_Title);
            UpdateTimeline();
        }

        /// <summary>
        /// A double-click turns an animation into the next kind: hearts, gifts, garlands,
        /// balloons, and round again.
        /// </summary>
        private void animStrip1_MouseDoubleClickOverTextTitle(object sender, EventArgs e)
        {
            Animation animation = animations[animStrip1.i_Selected_Text_Title];
            // Example: type 3 becomes 0.
            animation.type = (animation.type + 1) % 4;
            // A fresh, empty list drops the sprites of the previous kind.
            animation.sprites = new LinkedList<AnimationPNGUnit>();
            UpdateTimeline();
        }

        /// <summary>
        /// Asks for a line of text; null when the question is closed.
        /// </summary>
        private string Prompt(string question, string answer)
        {
            // The form is disposed when the using block ends, but box.Text is read before that,
            // while ShowDialog's result is returned.
            using (Form form = new Form())
            {
                TextBox box = new TextBox();
                Button ok = new Button();
                form.Text = question;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(320, 72);
                box.SetBounds(10, 10, 300, 22);
                box.Text = answer;
                ok.SetBounds(235, 40, 75, 26);
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                form.Controls.Add(box);
                form.Controls.Add(ok);
                // Enter presses OK; closing the window any other way gives a result other than OK,
                // so Prompt returns null.
                form.AcceptButton = ok;
                return form.ShowDialog(this) == DialogResult.OK ? box.Text : null;
            }
        }

        private void buttonMusic_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "WAV files|*.wav";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SetMusicTrack(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Puts a WAV file under the show and draws its waveform as the next Spectrum{n}.png,
        /// which the music strip shows.
        /// </summary>
        internal void SetMusicTrack(string path)
        {
            AudioTrackSpectrumImage strip = audioTrackSpectrumImage1;
            // Each track gets a new number and therefore a new file name instead of overwriting a
            // picture the strip may still show.
            strip.ispectrumnumber++;
            // CreateDirectory leaves an existing folder as it is.
            Directory.CreateDirectory(strip.s_Temp_Path);
            string picture = string.Format("{0}Spectrum{1}.png", strip.s_Temp_Path, strip.ispectrumnumber);
            // SampleCount counts frames, and the sample provider yields one float per channel, so
            // the count is multiplied by Channels.
            using (WaveFileReader reader = new WaveFileReader(path))
            using (Bitmap waveform = Waveform(reader.ToSampleProvider(), reader.SampleCount * reader.WaveFormat.Channels, strip.Width, strip.Height))
            {
                waveform.Save(picture, ImageFormat.Png);
                // The track's length is truncated to whole seconds.
                strip.m_durationinseconds = (int)reader.TotalTime.TotalSeconds;
            }
            strip.s_Path_To_Spectrum = picture;
            strip.b_Painted_Image = false;
            strip.Invalidate();
            // The export dialog reaches this path through frmMain.
            s_Music_Track_Path = path;
        }

        /// <summary>
        /// The lowest and highest sample under each column, as a vertical line.
        /// </summary>
        private static Bitmap Waveform(ISampleProvider samples, long count, int width, int height)
        {
            // Both bounds start at 0, so each column reaches the centre line, and a silent column
            // draws one point there.
            float[] low = new float[width];
            float[] high = new float[width];
            float[] buffer = new float[8192];
            long index = 0;
            int read;
            while ((read = samples.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < read; i++, index++)
                {
                    // Example: width 500 and 1,000,000 samples put sample 2000 in column 1. Max
                    // avoids division by zero for an empty track, and Min keeps extra samples in
                    // the last column.
                    int x = (int)Math.Min(width - 1, index * width / Math.Max(1, count));
                    low[x] = Math.Min(low[x], buffer[i]);
                    high[x] = Math.Max(high[x], buffer[i]);
                }
            }
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int x = 0; x < width; x++)
                {
                    // A sample of 1 maps to the top row and -1 to the bottom; with height 100, a
                    // high of 0.5 gives y 25.
                    g.DrawLine(Pens.SteelBlue, x, (1 - high[x]) * height / 2, x, (1 - low[x]) * height / 2);
                }
            }
            return image;
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            ucTransitions1.Start();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            ucTransitions1.Stop();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Nothing is exported when the show has no photos.
            if (ucTransitions1.Images.Count == 0)
            {
                return;
            }
            // Preview playback is stopped before the export dialog opens.
            ucTransitions1.Stop();
            using (FormExportVideo export = new FormExportVideo())
            {
                export.frmMain = this;
                // The export gets the same titles and animations, in the same order and settings,
                // as the preview.
                AddTitles(export.AddLast);
                AddAnimations(export.AddLastAnimation);
                export.ShowDialog(this);
            }
        }
    }
}

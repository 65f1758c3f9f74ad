using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;

namespace TransitionsSample
{
    /// <summary>
    /// The control's own part: the photos it plays, the timers that hold each photo and start the
    /// next transition, and the frame-by-frame recording used by the export.
    /// </summary>
    public partial class ucTransitions
    {
        private IContainer components;
        private System.Windows.Forms.Timer timerDelay;
        private System.Windows.Forms.Timer timerPosition;
        private BackgroundWorker bgLoadTransition;

        private Bitmap _background;
        private Bitmap _foreground;
        private int _backgroundIndex;
        private int _foregroundIndex;
        private Transition _effect;
        private bool _transitioning;
        private object _imageLock = new object();
        private bool bPaintStaticImage;
        private bool m_b_Recording_Mode;
        private int rec_width;
        private int rec_height;
        /// <summary>
        /// Position of the show in milliseconds; titles and animations show at its whole seconds.
        /// </summary>
        private int m_i_current_second_ms;
        /// <summary>
        /// Where the show's timeline says the current phase began, so the clock is set right at
        /// each change of photo whatever the timers' drift.
        /// </summary>
        private int m_i_phase_start_ms;
        private volatile bool m_b_Playing;
        private double m_d_frames_per_second;
        private int m_i_recorded_frames;
        private LinkedList<TextTitleUnit3> List_Text_Titles = new LinkedList<TextTitleUnit3>();
        private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
        private static Random Random = new Random();

        /// <summary>
        /// Step of a transition in preview: 25 frames a second.
        /// </summary>
        private const int PreviewStepTime = 40;

        /// <summary>
        /// The photos of the show in order. Each holds for its DurationOfSlide; every photo after
        /// the first comes in by its TransitionEffect over its DurationOfTransition. The first
        /// photo has nothing to come from, so it holds for both times.
        /// </summary>
        public List<ImageEntry> Images { get; } = new List<ImageEntry>();

        public ucTransitions()
        {
            InitializeComponent();
            // Sprites rise by one step a paint, worked out for 12 paints a second on screen.
            timerPosition.Interval = 1000 / 12;
        }

        public void EmptyListTextTitles()
        {
            List_Text_Titles.Clear();
        }

        public void EmptyListAnimationTitles()
        {
            List_Animation_Titles.Clear();
        }

        public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
        {
            TextTitleUnit3 tu = new TextTitleUnit3();
            tu.i_start_in_seconds = i_start;
            tu.i_duration_in_seconds = i_duration;
            tu.stext = stext;
            tu.bPaintBG = bPaintBG;
            tu.colorText = colorText;
            tu.iposoftext = ipostext;
            tu.fontName = sfontName;
            tu.ifontSize = ifontSize;
            tu.i_x_start_in_image = ixstart;
            tu.i_x_end_in_image = ixend;
            tu.colorTextBG = colorTextBG;
            List_Text_Titles.AddLast(tu);
        }

        public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
        {
            AnimationUnit3 tu = new AnimationUnit3();
            tu.i_start_in_seconds = i_start;
            tu.i_duration_in_seconds = i_duration;
            tu.i_x_start_in_image = ixstart;
            tu.i_x_end_in_image = ixend;
            tu.i_type = i_type;
            tu.i_quantity = i_quantity;
            tu.i_size = i_size;
            tu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
            tu.List_Animation_Images = List_Animation_Images;
            List_Animation_Titles.AddLast(tu);
        }

        /// <summary>
        /// Plays the show on screen from its start.
        /// </summary>
        public void Start()
        {
            Stop();
            if (Images.Count == 0)
            {
                return;
            }
            m_b_Recording_Mode = false;
            BeginShow();
            bPaintStaticImage = true;
            Invalidate();
            HoldCurrentPhoto();
            timerPosition.Start();
        }

        /// <summary>
        /// Ends the playback, or the recording, where it is.
        /// </summary>
        public void Stop()
        {
            m_b_Playing = false;
            timerDelay.Stop();
            timerPosition.Stop();
            Transition effect = _effect;
            if (effect != null && effect.IsTransitioning)
            {
                effect.Stop();
            }
            _transitioning = false;
        }

        /// <summary>
        /// Plays the show frame by frame at the given size and frame rate, handing each frame to
        /// frameRecorded (the bitmap is drawn over again for the next frame). Returns the number
        /// of frames; Stop ends it early.
        /// </summary>
        public int Record(int width, int height, double framesPerSecond, Action<Bitmap> frameRecorded)
        {
            m_b_Recording_Mode = true;
            rec_width = width;
            rec_height = height;
            m_d_frames_per_second = framesPerSecond;
            m_i_recorded_frames = 0;
            try
            {
                BeginShow();
                using (Bitmap frame = new Bitmap(width, height))
                {
                    for (int index = 0; index < Images.Count && m_b_Playing; index++)
                    {
                        if (index > 0)
                        {
                            RecordTransition(index, frame, frameRecorded);
                        }
                        int end = m_i_phase_start_ms + HoldTime(index);
                        while (m_i_current_second_ms < end && m_b_Playing)
                        {
                            DrawFrame(frame, null);
                            RecordFrame(frame, frameRecorded);
                        }
                        m_i_phase_start_ms = end;
                    }
                }
            }
            finally
            {
                m_b_Playing = false;
                m_b_Recording_Mode = false;
                _transitioning = false;
                // The preview shows the current photo fitted to the control again.
                Bitmap fitted = ResizeImageToFit(_backgroundIndex);
                lock (_imageLock)
                {
                    _background = fitted;
                }
                if (IsHandleCreated)
                {
                    BeginInvoke((Action)Invalidate);
                }
            }
            return m_i_recorded_frames;
        }

        /// <summary>
        /// Records the transition into photo index over its DurationOfTransition. The transition
        /// steps once for each frame drawn; a step that stands for several frames (FlipLeftRight
        /// steps five at a time) is recorded that many times, and once the transition has ended
        /// the new photo fills the rest of its time.
        /// </summary>
        private void RecordTransition(int index, Bitmap frame, Action<Bitmap> frameRecorded)
        {
            using (AutoResetEvent stepped = new AutoResetEvent(false))
            {
                RecordTransition(index, frame, frameRecorded, stepped);
            }
        }

        private void RecordTransition(int index, Bitmap frame, Action<Bitmap> frameRecorded, AutoResetEvent stepped)
        {
            _foregroundIndex = index;
            _foreground = ResizeImageToFit(index);
            Transition effect = CreateEffect(index, (int)(1000 / m_d_frames_per_second));
            // Handlers that are not the control run on the transition's timer thread, so this
            // thread can wait for each step.
            effect.Changed += delegate { stepped.Set(); };
            effect.Finished += delegate { stepped.Set(); };
            effect.Start();
            stepped.Reset();

            int end = m_i_phase_start_ms + Images[index].DurationOfTransition;
            int repeat = Math.Max(1, (int)Math.Round(effect.StepTime * m_d_frames_per_second / 1000));
            while (m_i_current_second_ms < end && m_b_Playing)
            {
                bool drawEffect = effect.IsTransitioning;
                if (!drawEffect)
                {
                    EndTransition();
                }
                DrawFrame(frame, drawEffect ? effect : null);
                for (int i = 0; i < repeat && m_i_current_second_ms < end; i++)
                {
                    RecordFrame(frame, frameRecorded);
                }
                if (drawEffect)
                {
                    stepped.WaitOne(1000);
                }
            }
            if (effect.IsTransitioning)
            {
                effect.Stop();
            }
            EndTransition();
            m_i_phase_start_ms = end;
        }

        /// <summary>
        /// Draws a frame of the transition, or else of the photo with its titles and animations,
        /// on fresh Graphics and the control's background colour, as a paint on screen gets.
        /// </summary>
        private void DrawFrame(Bitmap frame, Transition effect)
        {
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(BackColor);
                if (effect != null)
                {
                    effect.Draw(g);
                }
                else
                {
                    OnPaint(new System.Windows.Forms.PaintEventArgs(g, new Rectangle(0, 0, frame.Width, frame.Height)));
                }
            }
        }

        private void RecordFrame(Bitmap frame, Action<Bitmap> frameRecorded)
        {
            frameRecorded(frame);
            m_i_recorded_frames++;
            m_i_current_second_ms = (int)(m_i_recorded_frames * 1000 / m_d_frames_per_second);
        }

        /// <summary>
        /// How long photo index stands still: the first photo has no transition to come in by, so
        /// it stands for its transition time as well.
        /// </summary>
        private int HoldTime(int index)
        {
            ImageEntry entry = Images[index];
            return index == 0 ? entry.DurationOfTransition + entry.DurationOfSlide : entry.DurationOfSlide;
        }

        private void BeginShow()
        {
            m_b_Playing = true;
            m_i_current_second_ms = 0;
            m_i_phase_start_ms = 0;
            _effect = null;
            _transitioning = false;
            // The sprites are built again by the next paint, with the rise per paint of this mode.
            foreach (AnimationUnit3 au3 in List_Animation_Titles)
            {
                au3.b_Loaded_For_Animation_to_Play = false;
            }
            Bitmap first = ResizeImageToFit(0);
            lock (_imageLock)
            {
                _backgroundIndex = _foregroundIndex = 0;
                _background = first;
            }
        }

        /// <summary>
        /// Holds the current photo still for its time, then timerDelay moves on.
        /// </summary>
        private void HoldCurrentPhoto()
        {
            int hold = HoldTime(_backgroundIndex);
            m_i_current_second_ms = m_i_phase_start_ms;
            m_i_phase_start_ms += hold;
            timerDelay.Interval = Math.Max(1, hold);
            timerDelay.Start();
        }

        private Transition CreateEffect(int index, int stepTime)
        {
            ImageEntry entry = Images[index];
            Size play = PlaySize();
            Transition effect = Transition.CreateTransition(entry.TransitionEffect, _foreground, _background, _foreground,
                entry.DurationOfTransition, entry.DurationOfSlide, stepTime, 0, Properties.Settings.Default.TrialVersion,
                m_i_current_second_ms, List_Text_Titles, rec_width, rec_height, play.Width, play.Height, List_Animation_Titles);
            effect._recordingmode = m_b_Recording_Mode;
            _effect = effect;
            _transitioning = true;
            return effect;
        }

        private void EndTransition()
        {
            lock (_imageLock)
            {
                _background = _foreground;
                _backgroundIndex = _foregroundIndex;
            }
            _transitioning = false;
        }

        private void timerDelay_Tick(object sender, EventArgs e)
        {
            timerDelay.Stop();
            if (_backgroundIndex + 1 >= Images.Count)
            {
                // The last photo has had its time: the show ends on it.
                Stop();
                return;
            }
            m_i_current_second_ms = m_i_phase_start_ms;
            _foregroundIndex = _backgroundIndex + 1;
            bgLoadTransition.RunWorkerAsync(_foregroundIndex);
        }

        private void timerPosition_Tick(object sender, EventArgs e)
        {
            m_i_current_second_ms += timerPosition.Interval;
            if (!_transitioning)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Loads and fits the next photo away from the window's thread.
        /// </summary>
        private void bgLoadTransition_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = ResizeImageToFit((int)e.Argument);
        }

        private void bgLoadTransition_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!m_b_Playing || e.Error != null)
            {
                return;
            }
            _foreground = (Bitmap)e.Result;
            Transition effect = CreateEffect(_foregroundIndex, PreviewStepTime);
            effect.Changed += effect_Changed;
            effect.Finished += effect_Finished;
            effect.Start();
        }

        private void effect_Changed(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void effect_Finished(object sender, EventArgs e)
        {
            if (sender != _effect || !m_b_Playing)
            {
                return;
            }
            EndTransition();
            m_i_phase_start_ms += Images[_backgroundIndex].DurationOfTransition;
            HoldCurrentPhoto();
            Invalidate();
        }

        private void ucImageShow_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fits photo index to the control, or to the recording size, as its SizeMode says: Zoom
        /// keeps the aspect ratio, Stretch fills the area and Copy keeps the photo's own size, each
        /// centred on black. Null when there is no such photo or no area.
        /// </summary>
        private Bitmap ResizeImageToFit(int index)
        {
            Size play = PlaySize();
            int width = play.Width;
            int height = play.Height;
            if (index < 0 || index >= Images.Count || width <= 0 || height <= 0)
            {
                return null;
            }
            ImageEntry entry = Images[index];
            Bitmap image = entry.Image;
            float scale = 1;
            if (entry.SizeMode == ImageDrawMode.Zoom)
            {
                scale = Math.Min((float)width / image.Width, (float)height / image.Height);
            }
            int w = (int)(image.Width * scale);
            int h = (int)(image.Height * scale);
            Bitmap fitted = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(fitted))
            {
                g.Clear(Color.Black);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                if (entry.SizeMode == ImageDrawMode.Stretch)
                {
                    g.DrawImage(image, 0, 0, width, height);
                }
                else
                {
                    g.DrawImage(image, (width - w) / 2, (height - h) / 2, w, h);
                }
            }
            return fitted;
        }

        /// <summary>
        /// The size the show is played at: the recording's, or else the control's.
        /// </summary>
        private Size PlaySize()
        {
            return m_b_Recording_Mode ? new Size(rec_width, rec_height) : ClientSize;
        }

        private Bitmap ResizeImage(Bitmap image, int width, int height)
        {
            Bitmap resized = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(resized))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(image, 0, 0, width, height);
            }
            return resized;
        }

        /// <summary>
        /// Turns the image by angle degrees (clockwise on screen) about its centre, on a
        /// transparent bitmap of the same size; the corners that turn out of it are cut off.
        /// </summary>
        private static Bitmap RotateImage(Image image, float angle)
        {
            Bitmap rotated = new Bitmap(image.Width, image.Height);
            using (Graphics g = Graphics.FromImage(rotated))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.TranslateTransform(image.Width / 2f, image.Height / 2f);
                g.RotateTransform(angle);
                g.TranslateTransform(-image.Width / 2f, -image.Height / 2f);
                g.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            return rotated;
        }

        private static Image RotateImage2(Image image, int angle)
        {
            return RotateImage(image, angle);
        }

        private abstract partial class Transition
        {
            /// <summary>
            /// How far, in milliseconds, one step moves the transition on.
            /// </summary>
            public int StepTime
            {
                get { return _stepTime; }
            }
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return TypeDescriptor.GetProperties(this, true); }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return TypeDescriptor.GetProperties(this, attributes, true); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }
}

/*
 * Plays timed transitions between a background and a foreground bitmap on a user control: a
 * cross-fade, a slide to the left, a slide to the right, and the state and caption helpers of a
 * downward slide. Each transition keeps its own copy of the caption list and a millisecond clock
 * that chooses which caption shows. For the slides, Start creates a System.Threading.Timer whose
 * callback, under the shared _sync lock, calls Step and advances that clock, while Draw paints the
 * current state and counts painted frames. Step moves only after Draw has painted since the
 * previous move, so moves and paints alternate. Finish stops and releases the timer; recording
 * mode uses a 1 ms tick, a clock increment from settings and a fixed caption area.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Transitions.Properties;
using Transitions;
using System.Drawing.Imaging;

namespace Transitions
{
	public partial class ucTransitions : UserControl, ICustomTypeDescriptor
	{
		private partial class FadeTransition : Transition
		{
			/// <summary>
			/// Paints one frame under the shared lock. While transitioning, it draws the background
			/// and foreground over the full client rectangle, each through its own colour matrix,
			/// then the trial banner, the first caption whose time window holds the clock, and the
			/// rising animation sprites, and finally counts the frame in iFrame. Outside a
			/// transition it draws only the front bitmap once finished, or the back one otherwise,
			/// at the origin.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
                        if (!_recordingmode)
                        {
                            // Pending window messages are pumped before painting, but the lock
                            // stays held, so the timer thread cannot change the transition until
                            // Draw returns.
                            Application.DoEvents();
                        }
						// One ImageAttributes object serves both layers: each SetColorMatrix call
						// replaces the previous matrix, so the back uses _cmBg and the front uses
						// _cmFg.
						ImageAttributes imageAttr = new ImageAttributes();
						if (_back != null)
						{
							imageAttr.SetColorMatrix(_cmBg);
                            // A failing draw is swallowed; Sleep(0) only yields the thread, and
                            // the frame goes on with the next layer.
                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
						}
						if (_front != null)
						{
							// The foreground fills the same rectangle as the background, so the
							// layers overlap exactly and differ only in their matrices.
							Rectangle cr = default(Rectangle);
							cr = _clientRectangle;
							imageAttr.SetColorMatrix(_cmFg);
                            try
                            {
                                g.DrawImage(_front, cr, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imageAttr);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
						}
						// The banner is stamped only on trial frames drawn in recording mode;
						// frames drawn outside recording mode never carry it.
						if (_b_Trial && _recordingmode)
						{
							Font font = new Font("Arial", 20f);
							SolidBrush sb = new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, sb, 0f, 0f);
							sb.Dispose();
							font.Dispose();
						}
                        // Captions are placed within the fixed recording size when recording, and
                        // within the visible clip area of the target Graphics otherwise, so they
                        // line up with whichever output is being drawn.
                        int i_playw;
                        int i_playh;
                        if (_recordingmode)
                        {
                            i_playw = irectw;
                            i_playh = irecth;
                        }
                        else
                        {
                            i_playw = (int)g.VisibleClipBounds.Width;
                            i_playh = (int)g.VisibleClipBounds.Height;
                        }
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 o = List_Text_Titles_This.ElementAt(i);
                            // Whole seconds, truncated. The start counts and the end does not:
                            // start 5 and duration 3 show during seconds 5, 6 and 7 (5000–7999
                            // ms).
                            int icurss = istartcurrentms / 1000;
                            if (icurss >= o.i_start_in_seconds && icurss < o.i_start_in_seconds + o.i_duration_in_seconds)
                            {
                                SolidBrush sb = new SolidBrush(o.colorText);
                                Font font = new Font(o.fontName, (float)o.ifontSize);
                                // The measured size, taken with the caption's own font, is used
                                // both to align the text and to size its background box.
                                SizeF stextsize = g.MeasureString(o.stext, font);
                                int ixpos;
                                int iypos;
                                ixpos = iypos = 0;
                                // Positions 0 to 8 form a three-by-three grid read row by row:
                                // top, middle and bottom rows, each with left, centre and right
                                // columns, kept 10 pixels from the edges. For a 1280-pixel wide
                                // area and 300-pixel wide text, centre gives x = (1280 - 300) / 2
                                // = 490 and right gives 1280 - 300 - 10 = 970. Any other value
                                // leaves the text at (0, 0).
                                int iposoffset = 10;
                                switch (o.iposoftext)
                                {
                                    case 0:
                                        ixpos = iypos = iposoffset;
                                        break;
                                    case 1:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = iposoffset;
                                        break;
                                    case 2:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = iposoffset;
                                        break;
                                    case 3:
                                        ixpos = iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 4:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 5:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 6:
                                        ixpos = iposoffset;
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 7:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 8:
                                        // This bottom-right case sets x flush with the right edge,
                                        // without the 10-pixel margin that cases 2 and 5 subtract.
                                        ixpos = (int)(i_playw - stextsize.Width);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                }
                                // The box is filled before the text is drawn, so the text lands on
                                // top of it.
                                if (o.bPaintBG)
                                {
                                    Rectangle recbg = new Rectangle(ixpos, iypos, (int)stextsize.Width, (int)stextsize.Height);
                                    SolidBrush sbbrush = new SolidBrush(o.colorTextBG);
                                    g.FillRectangle(sbbrush, recbg);
                                    sbbrush.Dispose();
                                }
                                g.DrawString(o.stext, font, sb, ixpos, iypos);
                                font.Dispose();
                                sb.Dispose();
                                // Captions are checked in list order and the loop stops at the
                                // first match, so overlapping captions never show together.
                                break;
                            }
                        }
                        // The PNG chosen by i_type is read from the executable's folder on every
                        // frame, but sprite copies are resized and placed only while
                        // b_Loaded_For_Animation_to_Play is false. This loop prepares every unit
                        // whatever its time window.
                        for (int i=0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 o = List_Animation_Titles.ElementAt(i);
                            Image imageAnimation = null;
                            string sdir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            string sanimationpath = "";
                            switch (o.i_type)
                            {
                                case 0: sanimationpath = String.Format("{0}\\animation-heart.png", sdir); break;
                                case 1: sanimationpath = String.Format("{0}\\animation-gift.png", sdir); break;
                                case 2: sanimationpath = String.Format("{0}\\animation-girlanda.png", sdir); break;
                                case 3: sanimationpath = String.Format("{0}\\animation-balloon.png", sdir); break;
                            }
                            imageAnimation = Image.FromFile(sanimationpath);
                            if (!o.b_Loaded_For_Animation_to_Play)
                            {
                                o.List_Animation_Images.Clear();
                                // A new Random is created for each unit that is being built.
                                Random r = new Random();
                                for (int j = 0; j < o.i_quantity; j++)
                                {
                                    // Sprites are square, scaled from 256 pixels by i_size as a
                                    // percent with integer division: i_size 50 gives 256 * 50 /
                                    // 100 = 128 pixels, and i_size 33 gives 8448 / 100 = 84.
                                    int isize = 256;
                                    isize *= o.i_size;
                                    isize /= 100;
                                    AnimationPNGUnit o2 = new AnimationPNGUnit();
                                    Image image = ResizeImage((Bitmap)imageAnimation, isize, isize);
                                    o2.imageAnimation = image;
                                    // Each sprite starts at a random x in [0, i_playw) and at iy
                                    // 0, which the drawing loop maps to the bottom edge of the
                                    // play area.
                                    int iwidthrand = r.Next(i_playw);
                                    o2.ix = iwidthrand;
                                    o2.iy = 0;
                                    o2.iangle = 0;
                                    o.List_Animation_Images.AddLast(o2);
                                }
                                // Setting the flag keeps later frames from rebuilding the set and
                                // re-randomising the x positions.
                                o.b_Loaded_For_Animation_to_Play = true;
                            }
                            // Only the image read from file is disposed here; the resized copies
                            // stay in the unit's list for drawing.
                            imageAnimation.Dispose();
                        }
                        // Only the first animation whose whole-second window holds the clock is
                        // drawn. Each sprite is drawn at y = i_playh - iy and iy grows by one per
                        // painted frame, so sprites rise one pixel per frame from the bottom edge:
                        // after 100 painted frames a sprite sits 100 pixels above it.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 o = List_Animation_Titles.ElementAt(i);
                            int icurss = istartcurrentms / 1000;
                            if (icurss >= o.i_start_in_seconds && icurss < o.i_start_in_seconds + o.i_duration_in_seconds)
                            {
                                for (int j = 0; j < o.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit o2 = o.List_Animation_Images.ElementAt(j);
                                    g.DrawImage(o2.imageAnimation, o2.ix, i_playh - o2.iy);
                                    o2.iy += 1;
                                }
                                break;
                            }
                        }
						imageAttr.Dispose();
                        // Counts the painted frame; the slide transitions below use the same
                        // counter to hold each step until a frame has been painted.
                        iFrame++;
						return;
					}
					// With no transition running, a finished transition shows the front bitmap and
					// any other state shows the back, each at its own size from the origin.
					if (_finished)
					{
						g.DrawImage(_front, 0, 0);
						return;
					}
					g.DrawImage(_back, 0, 0);
					return;
				}
			}

			/// <summary>
			/// Swaps in new bitmaps and sizes the client rectangle to the back bitmap, or to the
			/// front one when there is no back. RaiseChanged runs after the lock is released.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
					if (_back == null)
					{
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					}
					else
					{
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					}
				}
				RaiseChanged();
			}
		}

		/// <summary>
		/// Slides the back bitmap out to the left and fades it while the front bitmap enters from
		/// the right edge, with captions drawn over both. The timer callback advances the slide and
		/// Draw paints it.
		/// </summary>
		private class SlideLeftTransition : Transition
		{
			/// <summary>
			/// Pixels the slide has travelled, from 0 at Start up to the client width.
			/// </summary>
			private int _distance;

            private Rectangle _clientRectangle;

			private System.Threading.Timer _timer;

            private bool _b_Trial;

			private int _transitionTime;

			private int _stepTime;

			/// <summary>
			/// iFrame counts painted frames and iFrameNext is the count the next move waits for;
			/// starting at 0 and 1, they make Step return without moving until Draw has painted
			/// once.
			/// </summary>
			private int iFrame;

			private int iFrameNext;

			/// <summary>
			/// Colour matrix for the back bitmap; its Matrix33 entry scales alpha, from 1 (opaque)
			/// at Start down to 0 when the slide completes.
			/// </summary>
			private ColorMatrix _cmBg;

			/// <summary>
			/// Fraction of the transition done, clamped to at most 1; the back's alpha is 1 minus
			/// this.
			/// </summary>
			private float _fade;

            /// <summary>
            /// Playback clock in milliseconds that selects the caption to show; it starts at the
            /// position given to the constructor.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Width and height used to place captions in recording mode.
            /// </summary>
            private int irectw;

            private int irecth;

            private int i_play_width2;

            private int i_play_height2;

            /// <summary>
            /// Removes every caption from this transition's own list, one node at a time from the
            /// front.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Builds a new caption unit from the given values and appends it; list order decides
            /// which caption wins when windows overlap, since Draw shows only the first match.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 o = new TextTitleUnit3();
                o.i_start_in_seconds = i_start;
                o.i_duration_in_seconds = i_duration;
                o.stext = stext;
                o.bPaintBG = bPaintBG;
                o.colorText = colorText;
                o.iposoftext = ipostext;
                o.fontName = sfontName;
                o.ifontSize = ifontSize;
                o.i_x_start_in_image = ixstart;
                o.i_x_end_in_image = ixend;
                o.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(o);
            }

            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Throws when both images are null. The client rectangle comes from the background if
            /// present, else the foreground. Reading the background size is retried once a second
            /// until it stops throwing, so construction can block. The caller's captions are copied
            /// into new units in this transition's own list, so later additions or removals in the
            /// caller's list do not reach it.
            /// </summary>
            public SlideLeftTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep,m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", null as Exception);
                }
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                {
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0; iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw; irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 o = List_Text_Titles.ElementAt(i);
                    AddLast(o.i_start_in_seconds, o.i_duration_in_seconds, o.stext, o.bPaintBG, o.colorText, o.iposoftext, o.fontName, o.ifontSize, o.i_x_start_in_image, o.i_x_end_in_image, o.colorTextBG);
                }
                _cmBg = new ColorMatrix();
            }

			/// <summary>
			/// Timer callback, run on a thread-pool thread. Under the lock it steps only while
			/// transitioning, not finished and not paused, then advances the caption clock: by
			/// Settings.Default.fSpeedFactor per 1 ms tick when recording, otherwise by _stepTime
			/// per tick, matching the tick period. The clock moves even when Step returns early
			/// because no frame was painted. Any exception is swallowed so later ticks still run.
			/// </summary>
			private void Timer(object state)
			{
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            // Step takes the same lock again; C# locks are reentrant on one
                            // thread, so this nested call does not block.
                            Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
			}

			/// <summary>
			/// Creates the timer and resets the slide: a 1 ms delay and period when recording,
			/// otherwise _stepTime for both. Distance returns to 0 and the back to full opacity
			/// before base.Start runs outside the lock.
			/// </summary>
			public override void Start()
			{
				lock (_sync)
				{
                    if (_recordingmode)
                    {
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
					    _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
					_distance = 0;
					_cmBg.Matrix33 = 1f;
				}
				base.Start();
			}

			/// <summary>
			/// Advances by one _stepTime, but only after Draw has painted since the previous move.
			/// With _transitionTime 1000, _stepTime 50 and width 800, and _currentStep at 0, the
			/// first move gives _currentStep 50, distance 800 * 50 / 1000 = 40 and back alpha 0.95.
			/// On the move where iFrameNext reaches 1000 / 50 = 20, _currentStep is set to 1000 and
			/// then 1050, so distance clamps to 800 and alpha to 0.
			/// </summary>
			public override void Step()
			{
				lock (_sync)
				{
					if (iFrame < iFrameNext)
					{
						return;
					}
					iFrameNext++;
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					_fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);
					_cmBg.Matrix33 = 1f - _fade;
				}
                // Reached only on a move, so a pending pause request stops the timer from stepping
                // after exactly one visible movement; clearing the flag makes the request act
                // once.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                base.Step();
			}

			/// <summary>
			/// Change(-1, -1) stops further callbacks (-1 is Timeout.Infinite) before the timer is
			/// disposed and cleared, so a second Finish skips this block; base.Finish runs outside
			/// the lock.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (_timer != null)
					{
						_timer.Change(-1, -1);
						_timer.Dispose();
						_timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// Splits the client width at _distance. With width 800 and distance 200, back pixels
			/// 200 to 800 are drawn at 0 to 600 through the fading matrix, and front pixels 0 to
			/// 200 are drawn at 600 to 800, so the front's left edge enters from the right.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
                        if (!_recordingmode)
                        {
                            // Pending messages are pumped when not recording; the timer callback
                            // waits on the lock meanwhile.
                            Application.DoEvents();
                        }
						Rectangle e = _clientRectangle;
						e.X = _distance;
						e.Width -= _distance;
						Rectangle i = e;
						i.X = 0;
						if (_back != null)
						{
							ImageAttributes imageAttr = new ImageAttributes();
							imageAttr.SetColorMatrix(_cmBg);
							try
							{
								// A failed draw is swallowed and the frame continues with the
								// front layer.
								g.DrawImage(_back, i, e.X, e.Y, e.Width, e.Height, GraphicsUnit.Pixel, imageAttr);
							}
							catch
							{
								Thread.Sleep(0);
							}
							imageAttr.Dispose();
						}
						e = _clientRectangle;
						e.Width = _distance;
						i = e;
						i.X = _clientRectangle.Width - _distance;
						if (_front != null)
						{
							try
							{
								// The front layer has no colour attributes, so it is always drawn
								// at full opacity.
								g.DrawImage(_front, i, e, GraphicsUnit.Pixel);
							}
							catch
							{
								Thread.Sleep(0);
							}
						}
						// The trial banner appears only on frames drawn in recording mode.
						if (_b_Trial && _recordingmode)
						{
							Font font = new Font("Arial", 20f);
							SolidBrush sb = new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, sb, 0f, 0f);
							sb.Dispose();
							font.Dispose();
						}
                        // Captions use the same placement rules as the fade, with the placement
                        // size worked out for each caption checked.
                        for (int i2 = 0; i2 < List_Text_Titles_This.Count; i2++)
                        {
                            TextTitleUnit3 o = List_Text_Titles_This.ElementAt(i2);
                            int icurss = istartcurrentms / 1000;
                            // Same whole-second window as the fade captions. Only the first
                            // matching caption is drawn.
                            if (icurss >= o.i_start_in_seconds && icurss < o.i_start_in_seconds + o.i_duration_in_seconds)
                            {
                                SolidBrush sb = new SolidBrush(o.colorText);
                                Font font = new Font(o.fontName, (float)o.ifontSize);
                                SizeF stextsize = g.MeasureString(o.stext, font);
                                int ixpos;
                                int iypos;
                                ixpos = iypos = 0;
                                int iposoffset = 10;
                                int i_playw;
                                int i_playh;
                                if (_recordingmode)
                                {
                                    i_playw = irectw;
                                    i_playh = irecth;
                                }
                                else
                                {
                                    i_playw = (int)g.VisibleClipBounds.Width;
                                    i_playh = (int)g.VisibleClipBounds.Height;
                                }
                                // The same three-by-three grid with 10-pixel margins. For a
                                // 720-pixel tall area and 40-pixel tall text, the middle row gives
                                // y = (720 - 40) / 2 = 340 and the bottom row 720 - 40 - 10 = 670.
                                switch (o.iposoftext)
                                {
                                    case 0:
                                        ixpos = iypos = iposoffset;
                                        break;
                                    case 1:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = iposoffset;
                                        break;
                                    case 2:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = iposoffset;
                                        break;
                                    case 3:
                                        ixpos = iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 4:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 5:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 6:
                                        ixpos = iposoffset;
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 7:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 8:
                                        ixpos = (int)(i_playw - stextsize.Width);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                }
                                // The box behind the text matches the measured text size and is
                                // filled before the text.
                                if (o.bPaintBG)
                                {
                                    Rectangle recbg = new Rectangle(ixpos, iypos, (int)stextsize.Width, (int)stextsize.Height);
                                    SolidBrush sbbrush = new SolidBrush(o.colorTextBG);
                                    g.FillRectangle(sbbrush, recbg);
                                    sbbrush.Dispose();
                                }
                                g.DrawString(o.stext, font, sb, ixpos, iypos);
                                font.Dispose();
                                sb.Dispose();
                                break;
                            }
                        }
                        // This counter releases the next Step; without a paint, timer ticks change
                        // nothing but the caption clock.
                        iFrame++;
						return;
					}
					// Idle states: the front once finished, the back otherwise.
					if (_finished)
					{
						g.DrawImage(_front, 0, 0);
						return;
					}
					g.DrawImage(_back, 0, 0);
					return;
				}
			}

			/// <summary>
			/// Besides swapping bitmaps, recomputes _distance from _currentStep, so the slide keeps
			/// its fraction at the new width: at step 500 of 1000, going from 800 to 400 pixels
			/// moves distance from 400 to 200.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
					if (_back == null)
					{
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					}
					else
					{
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					}
					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
				}
				RaiseChanged();
			}
		}

		/// <summary>
		/// Mirror of the left slide: the back bitmap moves right and fades out while the front
		/// enters from the left edge.
		/// </summary>
		private class SlideRightTransition : Transition
		{
			/// <summary>
			/// Pixels travelled, from 0 up to the client width.
			/// </summary>
			private int _distance;

            private Rectangle _clientRectangle;

			private System.Threading.Timer _timer;

            private bool _b_Trial;

			private int _transitionTime;

			private int _stepTime;

			/// <summary>
			/// Paint-gating counters, starting at 0 and 1 as in the left slide.
			/// </summary>
			private int iFrame;

			private int iFrameNext;

			/// <summary>
			/// Back-layer colour matrix whose Matrix33 alpha falls from 1 to 0 as the slide runs.
			/// </summary>
			private ColorMatrix _cmBg;

			private float _fade;

            /// <summary>
            /// Caption clock in milliseconds, advanced by Timer on every running tick.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Caption area used in recording mode.
            /// </summary>
            private int irectw;

            private int irecth;

            private int i_play_width2;

            private int i_play_height2;

            /// <summary>
            /// Empties this transition's caption list.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Appends a new caption unit built from the arguments; earlier captions take priority
            /// when windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 o = new TextTitleUnit3();
                o.i_start_in_seconds = i_start;
                o.i_duration_in_seconds = i_duration;
                o.stext = stext;
                o.bPaintBG = bPaintBG;
                o.colorText = colorText;
                o.iposoftext = ipostext;
                o.fontName = sfontName;
                o.ifontSize = ifontSize;
                o.i_x_start_in_image = ixstart;
                o.i_x_end_in_image = ixend;
                o.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(o);
            }

            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Same validation, blocking size retry and caption copying as the left slide's
            /// constructor.
            /// </summary>
            public SlideRightTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", null as Exception);
                }
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                }
                else
                {
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch
                        {
                            Thread.Sleep(1000);
                        }
                    }
                }
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0; iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw; irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 o = List_Text_Titles.ElementAt(i);
                    AddLast(o.i_start_in_seconds, o.i_duration_in_seconds, o.stext, o.bPaintBG, o.colorText, o.iposoftext, o.fontName, o.ifontSize, o.i_x_start_in_image, o.i_x_end_in_image, o.colorTextBG);
                }
                _cmBg = new ColorMatrix();
            }

			/// <summary>
			/// Same tick logic as the left slide: step under the lock while running and not paused,
			/// then advance the clock by the recording or step increment; exceptions are dropped.
			/// </summary>
			private void Timer(object state)
			{
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms += _stepTime;
                            }
                        }
                    }
                }
                catch
                {
                }
			}

			/// <summary>
			/// Creates the timer (1 ms period when recording, otherwise _stepTime) and resets
			/// distance and back opacity before base.Start.
			/// </summary>
			public override void Start()
			{
				lock (_sync)
				{
                    if (_recordingmode)
                    {
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
					_distance = 0;
					_cmBg.Matrix33 = 1f;
				}
				base.Start();
			}

			/// <summary>
			/// Same gated advance as the left slide. If _stepTime does not divide _transitionTime,
			/// the jump test uses the truncated quotient: 1000 / 300 gives 3.
			/// </summary>
			public override void Step()
			{
				lock (_sync)
				{
					if (iFrame < iFrameNext)
					{
						return;
					}
					iFrameNext++;
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					_fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);
					_cmBg.Matrix33 = 1f - _fade;
				}
                // One-shot pause after the first step that actually moves.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                base.Step();
			}

			/// <summary>
			/// Stops and releases the timer once; repeated calls skip the block.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (_timer != null)
					{
						_timer.Change(-1, -1);
						_timer.Dispose();
						_timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// With width 800 and distance 200, back pixels 0 to 600 are drawn at 200 to 800
			/// through the fading matrix, and front pixels 600 to 800 at 0 to 200, so the front's
			/// right edge enters from the left.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }
						Rectangle e = default(Rectangle);
						Rectangle i = default(Rectangle);
						e = _clientRectangle;
						e.Width = _clientRectangle.Width - _distance;
						i = e;
						i.X = _distance;
						if (_back != null)
						{
							ImageAttributes imageAttr = new ImageAttributes();
							imageAttr.SetColorMatrix(_cmBg);
							try
							{
								g.DrawImage(_back, i, e.X, e.Y, e.Width, e.Height, GraphicsUnit.Pixel, imageAttr);
							}
							catch
							{
								Thread.Sleep(0);
							}
							imageAttr.Dispose();
						}
						e = _clientRectangle;
						e.X = _clientRectangle.Width - _distance;
						e.Width = _distance;
						i = e;
						i.X = 0;
						// The front layer is drawn opaque, without colour attributes.
						if (_front != null)
						{
							try
							{
								g.DrawImage(_front, i, e, GraphicsUnit.Pixel);
							}
							catch
							{
								Thread.Sleep(0);
							}
						}
						// The trial banner appears only on frames drawn in recording mode.
						if (_b_Trial && _recordingmode)
						{
							Font font = new Font("Arial", 20f);
							SolidBrush sb = new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font, sb, 0f, 0f);
							sb.Dispose();
							font.Dispose();
						}
                        for (int i2 = 0; i2 < List_Text_Titles_This.Count; i2++)
                        {
                            TextTitleUnit3 o = List_Text_Titles_This.ElementAt(i2);
                            // Whole seconds, the start included. Only the first matching caption
                            // is drawn per frame.
                            int icurss = istartcurrentms / 1000;
                            if (icurss >= o.i_start_in_seconds && icurss < o.i_start_in_seconds + o.i_duration_in_seconds)
                            {
                                SolidBrush sb = new SolidBrush(o.colorText);
                                Font font = new Font(o.fontName, (float)o.ifontSize);
                                SizeF stextsize = g.MeasureString(o.stext, font);
                                int ixpos;
                                int iypos;
                                ixpos = iypos = 0;
                                int iposoffset = 10;
                                int i_playw;
                                int i_playh;
                                // Recording size when recording, visible clip size otherwise, as
                                // in the other transitions.
                                if (_recordingmode)
                                {
                                    i_playw = irectw;
                                    i_playh = irecth;
                                }
                                else
                                {
                                    i_playw = (int)g.VisibleClipBounds.Width;
                                    i_playh = (int)g.VisibleClipBounds.Height;
                                }
                                // The same three-by-three grid with 10-pixel margins; values
                                // outside 0 to 8 leave the text at (0, 0).
                                switch (o.iposoftext)
                                {
                                    case 0:
                                        ixpos = iypos = iposoffset;
                                        break;
                                    case 1:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = iposoffset;
                                        break;
                                    case 2:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = iposoffset;
                                        break;
                                    case 3:
                                        ixpos = iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 4:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 5:
                                        ixpos = (int)(i_playw - stextsize.Width) - iposoffset;
                                        iypos = (int)((i_playh - stextsize.Height) / 2);
                                        break;
                                    case 6:
                                        ixpos = iposoffset;
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 7:
                                        ixpos = (int)((i_playw - stextsize.Width) / 2);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                    case 8:
                                        ixpos = (int)(i_playw - stextsize.Width);
                                        iypos = (int)(i_playh - stextsize.Height) - iposoffset;
                                        break;
                                }
                                if (o.bPaintBG)
                                {
                                    Rectangle recbg = new Rectangle(ixpos, iypos, (int)stextsize.Width, (int)stextsize.Height);
                                    SolidBrush sbbrush = new SolidBrush(o.colorTextBG);
                                    g.FillRectangle(sbbrush, recbg);
                                    sbbrush.Dispose();
                                }
                                g.DrawString(o.stext, font, sb, ixpos, iypos);
                                font.Dispose();
                                sb.Dispose();
                                break;
                            }
                        }
                        // Counts the painted frame so the next Step can move.
                        iFrame++;
						return;
					}
					// After a transition: the front when finished, else the back.
					if (_finished)
					{
						g.DrawImage(_front, 0, 0);
						return;
					}
					g.DrawImage(_back, 0, 0);
					return;
				}
			}

			/// <summary>
			/// Replaces bitmaps and client size; _distance is not recomputed here, so the next Step
			/// that moves rescales it to the new width.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
					if (_back == null)
					{
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					}
					else
					{
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					}
				}
				RaiseChanged();
			}
		}

		private partial class SlideDownTransition : Transition
		{
			/// <summary>
			/// Slide distance in pixels.
			/// </summary>
			private int _distance;

            private Rectangle _clientRectangle;

			private System.Threading.Timer _timer;

            private bool _b_Trial;

			/// <summary>
			/// Colour matrix for fading the back layer.
			/// </summary>
			private ColorMatrix _cmBg;

			private float _fade;

			private int _transitionTime;

			private int _stepTime;

			/// <summary>
			/// Paint-gating counters for steps.
			/// </summary>
			private int iFrame;

			private int iFrameNext;

            /// <summary>
            /// Caption clock in milliseconds.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Size used to place captions when recording.
            /// </summary>
            private int irectw;

            private int irecth;

            private int i_play_width2;

            private int i_play_height2;

            /// <summary>
            /// Clears this transition's caption list.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Appends a new caption unit built from the arguments; list order sets priority among
            /// overlapping captions.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 o = new TextTitleUnit3();
                o.i_start_in_seconds = i_start;
                o.i_duration_in_seconds = i_duration;
                o.stext = stext;
                o.bPaintBG = bPaintBG;
                o.colorText = colorText;
                o.iposoftext = ipostext;
                o.fontName = sfontName;
                o.ifontSize = ifontSize;
                o.i_x_start_in_image = ixstart;
                o.i_x_end_in_image = ixend;
                o.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(o);
            }
		}
	}
}

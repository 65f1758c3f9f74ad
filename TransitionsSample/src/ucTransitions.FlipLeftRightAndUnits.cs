/*
 * Implements two timed image transitions for the ucTransitions control. The first zooms and fades
 * the background while the foreground grows from the center. The second hands a moving vertex to a
 * Flipping helper to re-render the foreground as it fades in. Both overlay timed captions, rising
 * rocking sprites and, on recorded trial frames, a watermark. Start creates a
 * System.Threading.Timer whose callback calls Step under the shared _sync lock and advances a
 * millisecond clock; Step only moves on after Draw has painted the previous frame, because Draw
 * increments iFrame and Step waits until iFrame reaches iFrameNext.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Timer = System.Threading.Timer;


namespace TransitionsSample
{
	public partial class ucTransitions : System.Windows.Forms.UserControl ,ICustomTypeDescriptor
	{

		#region transitions

		private partial class SlideBackwardZAxis : Transition
		{
            /// <summary>
            /// Captions that Draw tests each frame against the current playback second.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Animation entries that Draw walks each frame; each entry carries its own list of
            /// sprites.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();
            /// <summary>
            /// Sizes the transition from the background, or from the foreground when there is no
            /// background, and records the timing and output sizes. It then re-adds each caption
            /// and animation entry through AddLast and AddLastAnimation. icurrentms seeds the clock
            /// that decides which captions and animations are visible, and recw and rech are the
            /// caption layout size used while recording.
            /// </summary>
            public SlideBackwardZAxis(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
			{
				// Only one image is needed, but with both null there is nothing to size the
				// transition from, so construction fails.
				if(bg == null && fg == null)
				{
					throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception) null);
				}

				// The background size wins when present; the foreground's is used only when the
				// background is null.
				if(bg == null)
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }

                

                // The trial flag later turns on the watermark, but only on recorded frames.
                _b_Trial=m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // iFrame 0 against iFrameNext 1 makes the first Step return at once, until Draw
                // has painted one frame.
                iFrame = 0;
                iFrameNext = 1;
                // Millisecond position of this slide's playback. Timer advances it, and Draw
                // divides it by 1000 to match caption and animation start times given in seconds.
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Starts from an empty caption list before the copy loop.
                EmptyListTextTitles();
				for(int i=0;i<List_Text_Titles.Count;i++)
				{  
                   

					TextTitleUnit3 t = List_Text_Titles.ElementAt(i);
					AddLast( t.i_start_in_seconds,  t.i_duration_in_seconds,  t.stext, t.bPaintBG, t.colorText,  t.iposoftext, t.fontName,  t.ifontSize,  t.i_x_start_in_image,  t.i_x_end_in_image, t.colorTextBG);
				}



                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 a = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(a.i_start_in_seconds, a.i_duration_in_seconds, a.i_x_start_in_image, a.i_x_end_in_image,a.i_type,a.i_quantity,a.i_size,a.b_Loaded_For_Animation_to_Play,a.List_Animation_Images);
                }




				// Both matrices start as identity; Start and Step change only Matrix33, the alpha
				// scale, to fade the two images against each other.
				_cmFr = new ColorMatrix();
				_cmBg = new ColorMatrix();
            }

			/// <summary>
			/// Timer callback, run on a thread-pool thread. While the transition is running,
			/// unfinished and not paused, it takes one Step and advances the caption clock: by the
			/// fSpeedFactor setting per tick in recording mode, otherwise by one step interval.
			/// Every exception is swallowed, so a failing tick does not escape to the thread pool.
			/// </summary>
			private void Timer(object state)
            {
                try
                {
                    // Taking _sync here and again inside Step works because Monitor locks are
                    // re-entrant on the same thread.
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            // The clock below advances on every such tick, even when Step returns
                            // early because Draw has not yet painted the last frame.
                            Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor;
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
			/// Creates the tick timer and sets the opening frame: background fully opaque,
			/// foreground fully transparent, no zoom. While recording, the timer fires every
			/// millisecond, so frames come as fast as Draw lets Step proceed. Otherwise it fires
			/// every _stepTime ms, first after one interval.
			/// </summary>
			public override void Start()
			{
				lock(_sync)
				{
                    if (_recordingmode)
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

					_distance = 0;

					_cmBg.Matrix33 = 1.0f;
					_cmFr.Matrix33 = 0.0f;
				}
				// base.Start runs outside the lock, after the timer and matrices are ready.
				base.Start();
			}

			/// <summary>
			/// Advances one step, but only after Draw has rendered the previous frame. Example with
			/// _transitionTime 1000 and _stepTime 50: on the step where iFrameNext reaches 20,
			/// _currentStep is forced to 1000 and then 50 is added. Fade then clamps to 1 and
			/// _distance clamps to the full width.
			/// </summary>
			public override void Step()
			{
				lock(_sync)
				{

                    // Draw increments iFrame once per painted frame; while iFrame lags behind,
                    // this tick is dropped, so the animation never runs ahead of what was shown.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext++;
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                    // Zoom distance grows linearly with _currentStep, from 0 to the client width,
                    // multiplied in int before dividing. Example: width 800 with _currentStep 500
                    // of 1000 gives 800*500/1000 = 400 px.
                    _distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                    // Fade fraction from 0 to 1. The background's alpha falls as the foreground's
                    // rises, so the two always sum to 1.
                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1.0f - _fade;
                    _cmFr.Matrix33 = 0.0f + _fade;

                    
				}
                // A one-shot request: after this single step the transition pauses and the flag is
                // cleared, so Timer stops stepping until _paused is cleared.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
				base.Step();
			}

			/// <summary>
			/// Stops further ticks before the base finish runs. Change(-1, -1) disables the timer,
			/// which is then disposed and nulled, so a second Finish skips it.
			/// </summary>
			public override void Finish()
			{
				lock(_sync)
				{
					if(_timer != null)
					{
						_timer.Change(-1, -1);
						_timer.Dispose();
						_timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// Paints one frame under _sync. While transitioning, it draws the zooming, fading
			/// background, the growing foreground, an optional trial watermark, at most one caption
			/// and the sprites of at most one animation entry, then bumps iFrame to let the next
			/// Step run. Outside a transition it paints the finished foreground or, before start,
			/// the background at the origin.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock(_sync)
				{
					if(_transitioning)
                    {  
                        // Width-to-height ratio of the client area, used to keep both scaled
                        // rectangles in proportion.
                        float fAspect = ((float)_clientRectangle.Width) / ((float)_clientRectangle.Height);

                        if (_recordingmode == false)
                        {
                            // Pending window messages are processed here only during live
                            // playback; recording skips it.
                            Application.DoEvents();

                        }

                        float fscale;
                        Rectangle r = _clientRectangle;

                        // Background target is the client rectangle widened by _distance, with
                        // height kept in proportion and the result centered. Example, 800x600 with
                        // _distance 400: 1200x900 at (-200, -150), so the background appears 1.5
                        // times larger; at full distance it is doubled.
                        Rectangle rr = r;
                        rr.Width = _clientRectangle.Width + _distance;
                        fscale = rr.Width / fAspect;
                        rr.Height = (int)fscale;
                        rr.X = (_clientRectangle.Width - rr.Width) / 2;
                        rr.Y = (_clientRectangle.Height - rr.Height) / 2;

						if(_back != null)
						{
							ImageAttributes ia = new ImageAttributes();
							ia.SetColorMatrix(_cmBg);
							// A failed draw is ignored, and the frame continues without this
							// layer.
							try
							{
								g.DrawImage(_back,
								rr,
								r.X,
								r.Y,
								r.Width,
								r.Height,
								GraphicsUnit.Pixel,
								ia);
							}catch
							{
								System.Threading.Thread.Sleep(0);

							}

							ia.Dispose();
						}

                        // Foreground target starts at 1/30 of the client size in the center, then
                        // widens by _distance and moves left by half of it. Example, 800x600: with
                        // _distance 0 it is 26x19 at (387, 290). With _distance 400, the width is
                        // 426 and X is 187, and 426/1.333 and 187/1.333 truncate to a height of
                        // 319 and a Y of 140.
                        r = _clientRectangle;
                        rr = r;
                        rr.Width /= 30;
                        rr.Height /= 30;
                        rr.X = (r.Width - rr.Width) / 2;
                        rr.Y = (r.Height - rr.Height) / 2;
                        rr.Width += _distance;
                        rr.X -= _distance / 2;
                        fscale = rr.Width / fAspect; 
                        rr.Height = (int)fscale;
                        // Y taken as X divided by the aspect equals vertical centering of the
                        // proportional height, up to rounding: with X = (W - w)/2, X/aspect = (H -
                        // h)/2.
                        fscale = rr.X / fAspect; 
                        rr.Y = (int)fscale;

						// The whole foreground is scaled into the target rectangle, with alpha
						// rising by _fade.
						if(_front != null) 
						{
							ImageAttributes ia = new ImageAttributes();
							ia.SetColorMatrix(_cmFr);
							
							try
							{
							g.DrawImage(_front,
								rr,
								r.X,
								r.Y,
								r.Width,
								r.Height,
								GraphicsUnit.Pixel,
								ia);
							}catch
							{
								System.Threading.Thread.Sleep(0);

							}
						}

                        // The evaluation watermark goes only onto recorded frames of a trial, at
                        // the top-left corner in 20-point red Arial.
                        if (_b_Trial && _recordingmode)
                        {

                            Font f = new Font("Arial", 20);

                            SolidBrush s;

                            s = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, s, 0, 0);

                            s.Dispose();

                            f.Dispose();
                        }
                        int iwidth, iheigth;
                        // Caption layout size: the recording size given to the constructor when
                        // recording, otherwise the visible area of the current Graphics.
                        if (_recordingmode)
                        {
                            iwidth = irectw;
                            iheigth = irecth;
                        }
                        else
                        {
                            iwidth = (int)g.VisibleClipBounds.Width;
                            iheigth = (int)g.VisibleClipBounds.Height;
                        }


                        // Only the first caption whose window contains the current second is
                        // drawn; the loop breaks after it, so overlapping captions later in the
                        // list do not show.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 t = List_Text_Titles_This.ElementAt(i);

                            int icurrent;
                            // Whole seconds, truncated. The start second counts and the end does
                            // not, so a caption starting at 5 s and lasting 3 s shows while
                            // icurrent is 5, 6 or 7, that is from 5000 to 7999 ms.
                            icurrent = istartcurrentms / 1000;

                            if (icurrent >= (t.i_start_in_seconds) && icurrent < (t.i_start_in_seconds) + (t.i_duration_in_seconds))
                            {

                                SolidBrush s;

                                s = new SolidBrush(t.colorText);



                                Font f = new Font(t.fontName, t.ifontSize);
                                // The measured text size drives both the alignment math and the
                                // optional background box.
                                SizeF sf = g.MeasureString(t.stext, f);


                                int ix, iy;
                                ix = iy = 0;

                                // Margin in pixels used by the edge-aligned cases below.
                                int ip = 10;

                                // Positions 0 to 8 form a 3x3 grid read row by row; any other
                                // value leaves the caption at (0, 0). Example, middle center in an
                                // 800x600 area with text measuring 200x40: ix = 300 and iy = 280.
                                switch (t.iposoftext)
                                {

                                    case 0://upper left
                                        ix = iy = ip;
                                        break;
                                    case 1://upper center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = ip;
                                        break;
                                    case 2://upper right
                                        ix = (int)((iwidth - sf.Width) - ip);
                                        iy = ip;
                                        break;
                                    case 3://middle left
                                        ix = (ip);
                                        iy = (int)((iheigth - sf.Height) / 2);
                                        break;
                                    case 4://middle center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = (int)((iheigth - sf.Height) / 2);

                                        break;
                                    case 5://middle right
                                        ix = (int)((iwidth - sf.Width) - ip);
                                        iy = (int)((iheigth - sf.Height) / 2);
                                        break;
                                    case 6://lower left
                                        ix = (int)(ip);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                    case 7://lower center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                    case 8://lower right
                                        ix = (int)(iwidth - sf.Width);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                }



                                // The box is filled before the text, so the text paints over it;
                                // it matches the measured size exactly, with no padding.
                                if (t.bPaintBG == true)
                                {

                                    Rectangle R1 = new Rectangle(ix, iy, (int)sf.Width, (int)sf.Height);

                                    SolidBrush s1;

                                    s1 = new SolidBrush(t.colorTextBG);

                                    g.FillRectangle(s1, R1);

                                    s1.Dispose();
                                    
                                }
                                g.DrawString(t.stext, f, s, ix, iy);

                                // Font and brush are created for every frame and released here.
                                f.Dispose();
                                s.Dispose();

                                break;
                            }

                        }


                        // Each entry's type, 0 to 3, picks a PNG beside the executable, which is
                        // opened and released at once; a missing file makes Image.FromFile throw
                        // out of Draw.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 A = List_Animation_Titles.ElementAt(i);
                            string path_exe = Path.GetDirectoryName(Application.ExecutablePath);
                            string path_animation_image = "";
                            switch (A.i_type)
                            {
                                case 0:
                                    path_animation_image = String.Format("{0}/animation-heart.png", path_exe);
                                    break;
                                case 1:
                                    path_animation_image = String.Format("{0}/animation-gift.png", path_exe);
                                    break;
                                case 2:
                                    path_animation_image = String.Format("{0}/animation-girlanda.png", path_exe);
                                    break;
                                case 3:
                                    path_animation_image = String.Format("{0}/animation-balloon.png", path_exe);
                                    break;
                            }
                            Image i2 = Image.FromFile(path_animation_image);
                            i2.Dispose();
                        }
                        // Sprites are drawn for at most one entry: the loop stops at the first
                        // entry not loaded for play, and after the first entry whose time window
                        // contains the current second.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 A = List_Animation_Titles.ElementAt(i);
                            if (A.b_Loaded_For_Animation_to_Play == false)
                            {
                                break;
                            }
                            int icurrent;
                            icurrent = istartcurrentms / 1000;
                            if (icurrent >= (A.i_start_in_seconds) && icurrent < (A.i_start_in_seconds) + (A.i_duration_in_seconds))
                            {
                                for (int j = 0; j < A.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit p = A.List_Animation_Images.ElementAt(j);
                                    // Each sprite rocks one degree per frame between -20 and 20.
                                    // Stepping past a bound undoes the step and reverses
                                    // direction, so each end angle is held for two frames: -19,
                                    // -20, -20, -19.
                                    if (p.b_angle_diminishing == true)
                                    {
                                        p.iangle--;

                                        if (p.iangle < -20)
                                        {
                                            p.iangle++; p.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        p.iangle++; if (p.iangle > 20)
                                        {
                                            p.iangle--; p.b_angle_diminishing = true;
                                        }
                                    }

                                    // rotate the picture by X degrees
                                    Image img;
                                    img = RotateImage2(p.imageAnimation, p.iangle);
                                    // Sprites are placed from the bottom: y is the layout height
                                    // minus fy, so as fy grows by f_y_step each frame the sprite
                                    // rises. Example, height 600 with fy 0 and step 2.5: y is 600,
                                    // 597.5, 595 and so on.
                                    g.DrawImage(img, p.ix, (((float)iheigth) - p.fy));
                                    img.Dispose();
                                    p.fy = (p.fy + p.f_y_step);
                                    p.iy++;
                                }
                                break;
                            }

                        }

                        // Marks this frame as painted, which lets the next pending Step advance.
                        iFrame++;

					}
					else if(_finished)
					{
						// After the transition, the plain foreground is shown unscaled at the
						// origin; before it starts, the plain background is.
						g.DrawImage(_front, 0, 0);
					}
					else
					{
						g.DrawImage(_back, 0, 0);
					}
				}
			}

			/// <summary>
			/// Swaps in resized images and recomputes the client size from the background, or from
			/// the foreground when there is none. It then recomputes _distance for the current step
			/// with the same formula as Step, so the zoom stays at the same fraction. RaiseChanged
			/// runs after _sync is released.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock(_sync)
				{
					_front = newFront;
					_back = newBack;
					if(_back == null)
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					else
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);

					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
				}

                RaiseChanged();
			}

		}




        #endregion


		/// <summary>
		/// Transition in which the foreground is re-rendered each frame by a Flipping helper around
		/// a vertex that moves diagonally from the top-left corner, fading in while the background
		/// fades out. Captions, sprites and watermark are drawn as in the zoom transition.
		/// </summary>
		private class FlipLeftRightTransition : Transition
		{
			/// <summary>
			/// Pixels the flip vertex moves right per step, sized so that _transitionTime /
			/// _stepTime steps cover the client width. Example, 800 wide with 50 ms steps of a 1000
			/// ms transition: 50*800/1000 = 40 px, and 20 steps reach 800. Integer division
			/// truncates, so a narrow image or short step can give 0.
			/// </summary>
			private int iBlockW; 
			/// <summary>
			/// Pixels the vertex moves down per step, computed the same way from the client height;
			/// 600 high gives 30.
			/// </summary>
			private int iBlockH;
			/// <summary>
			/// Vertex handed to Flipping.FlipImage; it starts at (0, 0) and grows by (iBlockW,
			/// iBlockH) each Step.
			/// </summary>
			private Point pVertexFront;
			
			/// <summary>
			/// Size of the transition area, taken from the background or, when there is none, from
			/// the foreground.
			/// </summary>
			private Rectangle _clientRectangle;
			/// <summary>
			/// Tick timer created by Start and torn down by Finish.
			/// </summary>
			private Timer _timer;
			private bool _b_Trial;
			private int _transitionTime;
			private int _stepTime;
			/// <summary>
			/// Count of frames painted by Draw; Step proceeds only once it has reached iFrameNext.
			/// </summary>
			private int	iFrame;
			/// <summary>
			/// Frame count that Step waits for before advancing again.
			/// </summary>
			private int	iFrameNext;
			/// <summary>
			/// Alpha scales for the two layers; Matrix33 of the background goes from 1 to 0 while
			/// the foreground's goes from 0 to 1.
			/// </summary>
			private ColorMatrix _cmBg;
			private ColorMatrix _cmFr;
			/// <summary>
			/// Fraction of the transition done, clamped to 1.
			/// </summary>
			private float _fade;
			private Flipping flipping;

            /// <summary>
            /// Playback position in milliseconds, used to choose captions and animations by whole
            /// seconds.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Caption layout width and height used while recording.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;
            /// <summary>
            /// Removes every animation entry; the entries' own sprite lists are left as they are.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Builds a new entry from the given values and appends it, so later field edits to the
            /// source entry do not reach this copy. The sprite list is stored by reference, not
            /// copied, so both entries share one LinkedList.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {

                AnimationUnit3 v1 = new AnimationUnit3();
                v1.i_start_in_seconds = i_start;
                v1.i_duration_in_seconds = i_duration;
                v1.i_x_start_in_image = ixstart;
                v1.i_x_end_in_image = ixend;
                v1.i_type = i_type;
                v1.i_quantity = i_quantity;
                v1.i_size = i_size;
                v1.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                v1.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(v1);
            }



            /// <summary>
            /// Removes captions from the front one at a time until the list is empty; an empty list
            /// is left as it is.
            /// </summary>
            public void EmptyListTextTitles()
            {

                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }
            /// <summary>
            /// Appends a new caption built from the given values. Draw tests entries in insertion
            /// order, so an earlier caption wins when time windows overlap.
            /// </summary>
            public void AddLast( int i_start,  int i_duration,  string stext, bool   bPaintBG,  Color colorText,  int ipostext,  string sfontName,  int ifontSize,  int ixstart,  int ixend,  Color colorTextBG)
            {


                TextTitleUnit3 v = new TextTitleUnit3();

                v.i_start_in_seconds = i_start;
                v.i_duration_in_seconds = i_duration;
                v.stext = stext;
                v.bPaintBG = bPaintBG;
                v.colorText = colorText;
                v.iposoftext = ipostext;
                v.fontName = sfontName;
                v.ifontSize = ifontSize;
                v.i_x_start_in_image = ixstart;
                v.i_x_end_in_image = ixend;
                v.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(v);
            }


            /// <summary>
            /// Captions owned by this transition, filled by the constructor through AddLast.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();


            /// <summary>
            /// Animation entries owned by this transition, filled through AddLastAnimation; their
            /// sprite lists are shared with the entries passed to the constructor.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();


			/// <summary>
			/// Same setup as the zoom transition, plus the flip state: the per-step vertex offsets
			/// are computed from the client size here, and the vertex starts at the top-left
			/// corner.
			/// </summary>
			public FlipLeftRightTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int  icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
			{

				if(bg == null && fg == null)
				{
					throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception) null);
				}

				// The background size wins when present.
				if(bg == null)
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                else
                {
                    // GDI+ raises InvalidOperationException when the bitmap is in use on another
                    // thread, so the size read is retried every second with no limit; other
                    // exceptions leave the constructor.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }

                _b_Trial=m_b_trial;
				
				_transitionTime = transitionTime;
				_stepTime = stepTime;
				// iFrame 0 below iFrameNext 1 holds the first Step back until Draw has painted
				// once.
				iFrame = 0;
				iFrameNext = 1;

                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Starts from an empty list, so the copy loop leaves exactly the passed captions.
                EmptyListTextTitles();
                // Count is read directly, so a null caption or animation list makes the
                // constructor throw.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {


                    TextTitleUnit3 t = List_Text_Titles.ElementAt(i);

                    AddLast(t.i_start_in_seconds, t.i_duration_in_seconds, t.stext, t.bPaintBG, t.colorText, t.iposoftext, t.fontName, t.ifontSize, t.i_x_start_in_image, t.i_x_end_in_image, t.colorTextBG);
                    
                }



                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 a = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(a.i_start_in_seconds, a.i_duration_in_seconds, a.i_x_start_in_image, a.i_x_end_in_image, a.i_type, a.i_quantity, a.i_size, a.b_Loaded_For_Animation_to_Play, a.List_Animation_Images);
                }



				flipping=new Flipping();
				pVertexFront=new Point(0,0);
                                        
				// Multiplying before dividing keeps integer precision; a _transitionTime of 0
				// throws DivideByZeroException here.
				iBlockW=(_stepTime*_clientRectangle.Width)/_transitionTime;
				iBlockH=(_stepTime*_clientRectangle.Height)/_transitionTime;

				pVertexFront.X=0;
				pVertexFront.Y=0;

				_cmBg = new ColorMatrix();
				_cmFr = new ColorMatrix();
			}

			/// <summary>
			/// Tick handler: steps the transition while it runs unpaused, and moves the caption
			/// clock by fSpeedFactor when recording or by _stepTime otherwise, even on ticks where
			/// Step is waiting for Draw. Exceptions are discarded.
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
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor;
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
			/// Creates a 1 ms timer when recording, otherwise one with a period of _stepTime, and
			/// sets the fades so the background is opaque and the foreground invisible.
			/// </summary>
			public override void Start()
			{
				lock(_sync)
				{
                    if (_recordingmode)
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

					_cmBg.Matrix33 = 1.0f;
					_cmFr.Matrix33 = 0.0f;
				}
				base.Start();
			}

			/// <summary>
			/// Moves the flip vertex one block diagonally and advances the fade, but only after
			/// Draw has painted the previous frame. The step on which iFrameNext reaches
			/// _transitionTime / _stepTime forces _currentStep past the end, so the fade completes.
			/// </summary>
			public override void Step()
			{
				lock(_sync)
				{

                    // Skip this tick until Draw catches up.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext++;
                    if (iFrameNext == (_transitionTime / _stepTime))
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                    // After n steps the vertex is at (n*iBlockW, n*iBlockH); blocks of 40x30 give
                    // (400, 300) after 10 steps.
                    pVertexFront.X += iBlockW;
                    pVertexFront.Y += iBlockH;

                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1.0f - _fade;
                    _cmFr.Matrix33 = 0.0f + _fade;
				}
				
                // One-shot pause after this step; _paused stays set until cleared.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
				base.Step();
			}

			/// <summary>
			/// Disables and disposes the timer before the base finish; a repeat call finds it null.
			/// </summary>
			public override void Finish()
			{
				lock(_sync)
				{
					if(_timer != null)
					{
						_timer.Change(-1, -1);
						_timer.Dispose();
                        _timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// Paints the faded background at full size, then the flipped foreground for the
			/// current vertex, then the watermark, caption and sprites, and counts the frame. A
			/// null result from FlipImage skips the foreground for this frame.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock(_sync)
				{
					if(_transitioning)
					{
						float fAspect = ((float)_clientRectangle.Width) / ((float)_clientRectangle.Height);

                        if (_recordingmode == false)
                        {
                            Application.DoEvents();

                        }

                        // One ImageAttributes serves both layers; its color matrix is switched
                        // from the background's to the foreground's before the second draw.
                        ImageAttributes ia = new ImageAttributes();
                        Rectangle r = _clientRectangle;

                        Rectangle rr = r;
                        rr = r;

                        if (_back != null)
                        {
                            ia.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back,
                                _clientRectangle,
                                0,
                                0,
                                _clientRectangle.Width,
                                _clientRectangle.Height,
                                GraphicsUnit.Pixel,
                                ia);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);

                            }
                        }


                        if (_front != null)
                        {
                            // The bitmap returned for the current vertex is disposed once it has
                            // been drawn.
                            Bitmap img = flipping.FlipImage(_front, pVertexFront);
                            ia.SetColorMatrix(_cmFr);

                            if (img != null)
                            {

                                try
                                {
                                    // Source and target are both the whole client rectangle, so
                                    // the flipped image is drawn unscaled with alpha from _cmFr.
                                    g.DrawImage(img,
                                        rr,
                                        r.X,
                                        r.Y,
                                        r.Width,
                                        r.Height,
                                        GraphicsUnit.Pixel,
                                        ia);
                                }
                                catch
                                {
                                    System.Threading.Thread.Sleep(0);

                                }

                                ia.Dispose();
                                img.Dispose();
                            }
                        }


                        // Trial watermark, on recorded frames only.
                        if (_b_Trial && _recordingmode)
                        {

                            Font f = new Font("Arial", 20);

                            SolidBrush s;

                            s = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, s, 0, 0);

                            s.Dispose();

                            f.Dispose();
                        }


                        // Caption layout size: the fixed recording size, or the visible clip while
                        // playing.
                        int iwidth, iheigth;
                        if (_recordingmode)
                        {
                            iwidth = irectw;
                            iheigth = irecth;
                        }
                        else
                        {
                            iwidth = (int)g.VisibleClipBounds.Width;
                            iheigth = (int)g.VisibleClipBounds.Height;
                        }
                        // The first caption covering the current second wins; the loop ends after
                        // drawing it.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 t = List_Text_Titles_This.ElementAt(i);

                            int icurrent;
                            // Whole seconds, truncated, start inclusive: a caption at 5 s for 3 s
                            // shows from 5000 to 7999 ms.
                            icurrent = istartcurrentms / 1000;

                            if (icurrent >= (t.i_start_in_seconds) && icurrent < (t.i_start_in_seconds) + (t.i_duration_in_seconds))
                            {

                                SolidBrush s;

                                s = new SolidBrush(t.colorText);



                                Font f = new Font(t.fontName, t.ifontSize);
                                SizeF sf = g.MeasureString(t.stext, f);


                                int ix, iy;
                                ix = iy = 0;

                                int ip = 10;

                                // Grid positions 0 to 8, as in the zoom transition; other values
                                // place the caption at (0, 0). Example, upper right, 800 wide with
                                // text 200 wide: ix = 800 - 200 - 10 = 590 and iy = 10.
                                switch (t.iposoftext)
                                {

                                    case 0://upper left
                                        ix = iy = ip;
                                        break;
                                    case 1://upper center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = ip;
                                        break;
                                    case 2://upper right
                                        ix = (int)((iwidth - sf.Width) - ip);
                                        iy = ip;
                                        break;
                                    case 3://middle left
                                        ix = (ip);
                                        iy = (int)((iheigth - sf.Height) / 2);
                                        break;
                                    case 4://middle center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = (int)((iheigth - sf.Height) / 2);

                                        break;
                                    case 5://middle right
                                        ix = (int)((iwidth - sf.Width) - ip);
                                        iy = (int)((iheigth - sf.Height) / 2);
                                        break;
                                    case 6://lower left
                                        ix = (int)(ip);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                    case 7://lower center
                                        ix = (int)((iwidth - sf.Width) / 2);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                    case 8://lower right
                                        ix = (int)(iwidth - sf.Width);
                                        iy = (int)((iheigth - sf.Height) - ip);
                                        break;
                                }



                                // Box behind the text, the same size as the measured string.
                                if (t.bPaintBG == true)
                                {

                                    Rectangle R1 = new Rectangle(ix, iy, (int)sf.Width, (int)sf.Height);

                                    SolidBrush s1;

                                    s1 = new SolidBrush(t.colorTextBG);

                                    g.FillRectangle(s1, R1);

                                    s1.Dispose();

                                }
                                g.DrawString(t.stext, f, s, ix, iy);

                                f.Dispose();
                                s.Dispose();

                                break;
                            }

                        }


                        // The PNG for each entry's type is located next to the executable, then
                        // opened and released; a missing file throws out of Draw.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 A = List_Animation_Titles.ElementAt(i);
                            string path_exe = Path.GetDirectoryName(Application.ExecutablePath);
                            string path_animation_image = "";
                            switch (A.i_type)
                            {
                                case 0:
                                    path_animation_image = String.Format("{0}/animation-heart.png", path_exe);
                                    break;
                                case 1:
                                    path_animation_image = String.Format("{0}/animation-gift.png", path_exe);
                                    break;
                                case 2:
                                    path_animation_image = String.Format("{0}/animation-girlanda.png", path_exe);
                                    break;
                                case 3:
                                    path_animation_image = String.Format("{0}/animation-balloon.png", path_exe);
                                    break;
                            }
                            Image i2 = Image.FromFile(path_animation_image);
                            i2.Dispose();
                        }
                        // Stops at the first entry not loaded for play, and after animating the
                        // first entry active in the current second.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 A = List_Animation_Titles.ElementAt(i);
                            if (A.b_Loaded_For_Animation_to_Play == false)
                            {
                                break;
                            }
                            int icurrent;
                            icurrent = istartcurrentms / 1000;

                            if (icurrent >= (A.i_start_in_seconds) && icurrent < (A.i_start_in_seconds) + (A.i_duration_in_seconds))
                            {
                                for (int j = 0; j < A.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit p = A.List_Animation_Images.ElementAt(j);
                                    // Rocking angle between -20 and 20 degrees, one degree per
                                    // frame, holding each end for two frames.
                                    if (p.b_angle_diminishing == true)
                                    {
                                        p.iangle--;

                                        if (p.iangle < -20)
                                        {
                                            p.iangle++; p.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        p.iangle++; if (p.iangle > 20)
                                        {
                                            p.iangle--; p.b_angle_diminishing = true;
                                        }
                                    }

                                    // rotate the picture by X degrees
                                    Image img;
                                    img = RotateImage2(p.imageAnimation, p.iangle);
                                    // Drawn at x = ix and y = layout height minus fy; fy grows by
                                    // f_y_step after each draw, so the sprite climbs.
                                    g.DrawImage(img, p.ix, (((float)iheigth) - p.fy));
                                    img.Dispose();
                                    p.fy = (p.fy + p.f_y_step);
                                    p.iy++;
                                }
                                break;
                            }
                        }

                        // Releases the next Step.
                        iFrame++;
					}
					else if(_finished)
					{
						// Outside a transition: the finished foreground, or before starting the
						// background, drawn at the origin without scaling.
						g.DrawImage(_front, 0, 0);
					}
					else
					{
						g.DrawImage(_back, 0, 0);
					}
				}
			}

			/// <summary>
			/// Swaps in new images and resizes the client rectangle from the background, or from
			/// the foreground when there is none, then notifies listeners outside the lock.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock(_sync)
				{
					_front = newFront;
					_back = newBack;
					if(_back != null)
					{
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					}
					else
					{
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					}
				}
                RaiseChanged();
			}

		
		}


		/// <summary>
		/// Plain record for one caption: text, colors, font, grid position and a time window in
		/// whole seconds, start inclusive and end exclusive.
		/// </summary>
		private class TextTitleUnit3
		{

            /// <summary>
            /// Compared with the playback clock divided by 1000.
            /// </summary>
            public int i_start_in_seconds;
            public int i_duration_in_seconds;

            public string stext;
            public bool bPaintBG;
            public Color colorText;
            /// <summary>
            /// 3x3 grid index, from 0 upper left to 8 lower right, read row by row.
            /// </summary>
            public int iposoftext;
            public string fontName;
            public int ifontSize;

            public int i_x_start_in_image;
            public int i_x_end_in_image;
            public Color colorTextBG;


        }


        /// <summary>
        /// Record for one animation overlay: a time window in seconds, a type 0 to 3 choosing the
        /// sprite PNG, a ready flag checked before drawing, and the sprites whose angle and height
        /// Draw updates each frame.
        /// </summary>
        public class AnimationUnit3
        {
            public int i_start_in_seconds;
            public int i_duration_in_seconds;
            public int i_x_start_in_image;
            public int i_x_end_in_image;
            public int i_quantity;
            public int i_size;
            public int i_type;
            /// <summary>
            /// Draw stops scanning entries at the first one where this is false.
            /// </summary>
            public bool b_Loaded_For_Animation_to_Play;
            /// <summary>
            /// Starts empty; AddLastAnimation replaces it with the caller's list.
            /// </summary>
            public LinkedList<AnimationPNGUnit> List_Animation_Images = new LinkedList<AnimationPNGUnit>();
        }

    }


    /// <summary>
    /// Lets a property grid expand an ImageEntry value into its own properties.
    /// </summary>
    internal class ImageEntryConverter : System.ComponentModel.TypeConverter
    {
        // Indicates this converter provides properties.
        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        // Get the list of properties for this type.
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(
            System.ComponentModel.ITypeDescriptorContext context,
            object value,
            Attribute[] attributes)
        {

            // The instance and attribute filter are not consulted; the descriptors come from the
            // ImageEntry type, so every instance shows the same set of properties.
            return System.ComponentModel.TypeDescriptor.GetProperties(typeof(ImageEntry));
        }
    }
}

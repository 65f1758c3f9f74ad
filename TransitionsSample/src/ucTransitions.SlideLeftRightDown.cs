/*
 * Implements slide-left and slide-right image transitions, plus the fields and caption/animation
 * list helpers of a slide-down transition, all layered over captions and rising, swinging
 * animation sprites. The constructor sizes the transition from the background (or foreground)
 * bitmap and copies the caller's caption and animation entries into private lists. Start creates a
 * System.Threading.Timer whose callback, under _sync, calls Step and advances a millisecond
 * playback clock. Step moves the slide only after Draw has counted a frame since the last step, so
 * stepping and painting stay in lockstep. Draw paints both bitmaps, at most one caption and one
 * animation group, all chosen by the clock. Finish stops and disposes the timer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.IO;

namespace TransitionsSample
{
	/// <summary>
	/// A user control used to host images with transitions.
	/// </summary>
	public partial class ucTransitions : System.Windows.Forms.UserControl, ICustomTypeDescriptor
	{
		private partial class SlideLeftTransition : Transition
		{
			/// <summary>
			/// Per-transition copy of the caption entries, filled by the constructor through
			/// AddLast and scanned in order by Draw.
			/// </summary>
			private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This=new LinkedList<TextTitleUnit3>();//текст, который в этом транзишне будет нарисовыаться, а список всег орастет, старый будет удаляться
			/// <summary>
			/// Animation entries copied from the constructor's list; each keeps the sprite list it
			/// was given, and Draw updates those sprites' angle and height every frame.
			/// </summary>
			private System.Collections.Generic.LinkedList<AnimationUnit3> List_Animation_Titles=new LinkedList<AnimationUnit3>();//тут анимация

            /// <summary>
            /// Packs the arguments into a new AnimationUnit3 and appends it, so entries keep the
            /// order of the source list. The sprite list argument is stored as given, not rebuilt,
            /// so Draw's per-frame changes land in that same list object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size,bool b_Loaded_For_Animation_to_Play,
                System.Collections.Generic.LinkedList<AnimationPNGUnit> List_Animation_Images //это картинки которые составляют эту анимацию. готовы к отображению
                )
            {
                AnimationUnit3 ttu = new AnimationUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.i_type=i_type;
                ttu.i_quantity=i_quantity;
                ttu.i_size=i_size;
                ttu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                ttu.List_Animation_Images = List_Animation_Images;
                this.List_Animation_Titles.AddLast(ttu);
            }
            /// <summary>
            /// Removes entries from the front until the count is zero; on an empty list the loop
            /// body never runs.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (this.List_Text_Titles_This.Count > 0)
                {
                    this.List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Wraps one caption's timing, text, colours, font, position code and horizontal range
            /// in a TextTitleUnit3 and appends it. Draw uses the start/duration pair as a
            /// whole-second window and iposoftext as a 3x3 placement code.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize,int ixstart,int ixend,
                
                Color colorTextBG //цвет фона для этого текста
                )
            {
                TextTitleUnit3 ttu=new TextTitleUnit3();
                ttu.i_start_in_seconds=i_start;
                ttu.i_duration_in_seconds=i_duration;
                ttu.stext=stext;
                ttu.bPaintBG=bPaintBG;
                ttu.colorText=colorText;
                ttu.iposoftext=ipostext;
                ttu.fontName=sfontName;
                ttu.ifontSize=ifontSize;
                ttu.i_x_start_in_image=ixstart;
                ttu.i_x_end_in_image=ixend;
                ttu.colorTextBG=colorTextBG;
                this.List_Text_Titles_This.AddLast(ttu);
            }

			/// <summary>
			/// Throws ArgumentNullException only when both bitmaps are null; the background's size
			/// wins when present. The playback clock starts at icurrentms, and recw/rech become the
			/// layout size for captions in recording mode.
			/// </summary>
			public SlideLeftTransition( Bitmap fg,  Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep,bool m_b_trial,int icurrentms,System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles,int recw,int rech,int i_play_width,int i_play_height,System.Collections.Generic.LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
				:base(fg,bg,fgorig,transitionTime,slideTime,stepTime,currentStep,m_b_trial)
			{
                // At least one bitmap is needed because _clientRectangle must come from one of
                // them.
                if ((bg == null) && (fg == null))
                    throw (new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null));

                if (bg == null)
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
				// iFrame counts painted frames and iFrameNext is the frame count Step waits for;
				// starting at 0 and 1 means the first Step does nothing until the first Draw has
				// run.
				_b_Trial=m_b_trial;
				_transitionTime=transitionTime;
				_stepTime=stepTime;
				iFrame=0;
                iFrameNext = 1;
                // Millisecond clock that Draw divides by 1000 to choose captions and animations;
                // Timer advances it on every tick.
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Clears first so the private list mirrors exactly the caller's captions, in the
                // same order.
                EmptyListTextTitles();
                // Entries are copied field by field into fresh units, so later changes to the
                // caller's caption list do not reach this transition.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 u = List_Text_Titles.ElementAt(i);
                    this.AddLast(u.i_start_in_seconds, u.i_duration_in_seconds, u.stext, u.bPaintBG, u.colorText, u.iposoftext, u.fontName, u.ifontSize, u.i_x_start_in_image, u.i_x_end_in_image, u.colorTextBG);
                }

                // Animation entries are re-created too, but each new entry keeps the caller's
                // sprite list.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 u = List_Animation_Titles_Orig.ElementAt(i);
                    this.AddLastAnimation(u.i_start_in_seconds, u.i_duration_in_seconds, u.i_x_start_in_image, u.i_x_end_in_image, u.i_type, u.i_quantity, u.i_size, u.b_Loaded_For_Animation_to_Play,u.List_Animation_Images);
                }

				// A new ColorMatrix is the identity, so the background starts at full opacity;
				// Step lowers Matrix33 (alpha) as the fade grows.
				_cmBg = new ColorMatrix();
			}

			/// <summary>
			/// Timer callback, running on a thread-pool thread. Under _sync it steps only while
			/// transitioning, not finished and not paused; any exception is swallowed so the timer
			/// thread keeps running.
			/// </summary>
			private void Timer(Object state)
			{
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            // The clock moves on every tick even when Step returned early waiting
                            // for a Draw. In recording mode each 1 ms tick adds the configured
                            // speed factor; otherwise it adds the step time. Example: stepTime 40
                            // gives 25 ticks per second, each adding 40 ms.
                            if (_recordingmode)
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            else
                                istartcurrentms += _stepTime;
                        }
                    }
                }
                catch
                {
                }
			}
			
			/// <summary>
			/// Builds the timer before base.Start: 1 ms period in recording mode, otherwise one
			/// tick every _stepTime ms with the same first delay. Distance and opacity are reset so
			/// the first frame shows only the background.
			/// </summary>
			public override void Start()
			{
				lock (_sync)
				{
                    if (_recordingmode)
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
					_distance = 0;
					_cmBg.Matrix33 = 1.0F;
				}
				base.Start();
			}

			/// <summary>
			/// Advances the slide by one step, but only after Draw has counted a frame since the
			/// last step.
			/// </summary>
			public override void Step()
			{
				lock (_sync)
				{
                    // Frame gate: Draw raises iFrame, so if no paint has happened since the last
                    // step the call returns without moving.
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // Jump to the end on the last expected step. Example: transitionTime 1000 and
                    // stepTime 100 give 10; when iFrameNext reaches 10, _currentStep is set to
                    // 1000 and then becomes 1100, so distance and fade both hit their caps.
                    if (iFrameNext == _transitionTime / _stepTime)
                        _currentStep = _transitionTime;
                    _currentStep += _stepTime;

					// Revealed width grows linearly and is clamped to the image width. Example:
					// width 800, step 250 of 1000 gives 800*250/1000 = 200 px. The multiplication
					// is done in int before dividing.
					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					// Fade fraction from 0 to 1, computed in float and capped at 1.
					_fade = Math.Min(1.0F, (1.0F * _currentStep) / _transitionTime);
					// Background alpha is the inverse of the fade: at fade 0.25 the background is
					// drawn at 75% opacity.
					_cmBg.Matrix33 = 1.0F - _fade;
				}
                // A one-shot pause: after this single step the transition is paused and the flag
                // is cleared, so the next Step does not pause again.
                if (this.m_b_Pause_After_First_Step == true)
                {
                    this._paused = true;
                    this.m_b_Pause_After_First_Step = false;
                }
				base.Step();
			}

			/// <summary>
			/// Stops the timer before disposing it and clears the field, so a second Finish call
			/// skips this block; base.Finish still runs each time.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (this._timer != null)
					{
						this._timer.Change(Timeout.Infinite, Timeout.Infinite);
						this._timer.Dispose();
						this._timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// Paints one frame under _sync, so it never runs at the same time as Step or Timer.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
                        // Outside recording mode, pending window messages are pumped before
                        // painting.
                        if (!_recordingmode)
                            Application.DoEvents();
						// Background part: columns from _distance to the right edge are drawn at
						// X=0 with the fade matrix, so the old image slides left. Example: width
						// 800, distance 200 draws source columns 200..799 into 0..599.
						Rectangle source = _clientRectangle;
						source.X = _distance;
						source.Width -= _distance;
						Rectangle rectback = source;
						rectback.X = 0;
						if (_back != null)
						{
							ImageAttributes imageAttributes = new ImageAttributes();
							imageAttributes.SetColorMatrix(_cmBg);
                            try
                            {
                                // Any drawing failure for the background is swallowed and the
                                // frame continues.
                                g.DrawImage(_back, rectback, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel, imageAttributes);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
							imageAttributes.Dispose();
						}
						
						// Foreground part: its leftmost _distance columns are drawn flush against
						// the right edge. With width 800 and distance 200, source 0..199 lands at
						// 600..799, so the new image enters from the right.
						source = _clientRectangle;
						source.Width = _distance;
						rectback = source;
						rectback.X = _clientRectangle.Width - _distance;
						if (_front != null)
						{
                            try
                            {
                                g.DrawImage(_front, rectback, source, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
						}
						// The evaluation banner is drawn only when the trial flag and recording
						// mode are both set: red 20-point Arial at the top-left corner, painted
						// over both images.
						if (this._b_Trial&&this._recordingmode)
						{
							Font tFont=new Font("Arial",20);
							SolidBrush br=new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version",tFont,br,0.0f,0.0f);
							br.Dispose();
							tFont.Dispose();
						}
                        // Caption layout size: the recording size passed to the constructor when
                        // recording, otherwise the visible clip bounds of this Graphics.
                        int iparentwidth, iparentheight;
                        if (this._recordingmode)
                        {
                            iparentwidth=irectw;
                            iparentheight=irecth;
                        }
                        else
                        {
                            iparentwidth = (int)g.VisibleClipBounds.Width;
                            iparentheight = (int)g.VisibleClipBounds.Height;
                        }

                        // Scans captions in list order and draws only the first one whose window
                        // contains the current second; the break below stops the scan.
                        for(int i=0;i<List_Text_Titles_This.Count;i++)
                        {
                            TextTitleUnit3 u = List_Text_Titles_This.ElementAt(i);
                            // Integer division gives whole seconds, so 7999 ms counts as second 7.
                            int iactualcurrentSecond = istartcurrentms / 1000;
                            // Whole seconds, start inclusive and end exclusive. Start 5 with
                            // duration 3 shows while the clock reads 5, 6 or 7 seconds, that is
                            // 5000 to 7999 ms.
                            if ((iactualcurrentSecond >= u.i_start_in_seconds) && (iactualcurrentSecond < (u.i_start_in_seconds + u.i_duration_in_seconds)))
                            {
                                SolidBrush br = new SolidBrush(u.colorText);
                                Font tFont = new Font(u.fontName, u.ifontSize);
                                SizeF sz = g.MeasureString(u.stext, tFont);
                                int ix = 0, iy = 0;
                                int ides = 10;

                                // Position code as a 3x3 grid, row by row: 0-2 top, 3-5 middle,
                                // 6-8 bottom, each left, centre, right, using a 10 px margin at
                                // the edges. Example for 4 (centre) with an 800x600 area and a
                                // 200x40 text: ix = 300, iy = 280. Codes outside 0-8 leave the
                                // text at (0,0).
                                switch (u.iposoftext)
                                {
                                    case 0:
                                        ix = ides;
                                        iy = ides;
                                        break;
                                    case 1:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = ides;
                                        break;
                                    case 2:
                                        ix = (int)((float)iparentwidth - (float)sz.Width) - ides;
                                        iy = ides;
                                        break;
                                    case 3:
                                        ix = ides;
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 4:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 5:
                                        ix = (int)((float)iparentwidth - (float)sz.Width) - ides;
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 6:
                                        ix = ides;
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                    case 7:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                    case 8:
                                        ix = (int)((float)iparentwidth - (float)sz.Width);
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                }

                                // The optional backing box matches the measured text size exactly
                                // and is filled before the text so the text sits on top.
                                if (u.bPaintBG)
                                {
                                    Rectangle rectTextbk = new Rectangle(ix, iy, (int)sz.Width, (int)sz.Height);
                                    SolidBrush brbk = new SolidBrush(u.colorTextBG);
                                    g.FillRectangle(brbk, rectTextbk);
                                    brbk.Dispose();
                                }

                                g.DrawString(u.stext, tFont, br, ix, iy);
                                tFont.Dispose();
                                br.Dispose();
                                // Ends the scan after the first matching caption, so overlapping
                                // windows never draw two captions in one frame.
                                break;
                            }
                        }

                        // For every animation entry, the PNG matching its type is opened from the
                        // executable's directory and disposed straight away. Types 0-3 each map to
                        // one file; an exception from opening the file leaves Draw, and iFrame is
                        // then not raised for this frame.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 u = List_Animation_Titles.ElementAt(i);
                            //load all images
                            string sExePath = Path.GetDirectoryName(Application.ExecutablePath);
                            string szAn="";
                            switch (u.i_type)
                            {
                                case 0:
                                    szAn = string.Format("{0}/animation-heart.png", sExePath);
                                    break;
                                case 1:
                                    szAn = string.Format("{0}/animation-gift.png", sExePath);
                                    break;
                                case 2:
                                    szAn = string.Format("{0}/animation-girlanda.png", sExePath);
                                    break;
                                case 3:
                                    szAn = string.Format("{0}/animation-balloon.png", sExePath);
                                    break;
                            }
                            Image imgAn = Image.FromFile(szAn);
                            imgAn.Dispose();
                        }

                        // Animation pass: entries are checked in order, and the whole pass stops
                        // at the first entry not marked as loaded, even if later entries are
                        // loaded.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 u = List_Animation_Titles.ElementAt(i);

                            if (!u.b_Loaded_For_Animation_to_Play)
                                break;

                            int iactualcurrentSecond = istartcurrentms / 1000;
                            // Same whole-second window as captions. Only the first animation
                            // inside its window is drawn, then the loop ends.
                            if ((iactualcurrentSecond >= u.i_start_in_seconds) && (iactualcurrentSecond < (u.i_start_in_seconds + u.i_duration_in_seconds)))
                            {
                                // Every sprite of the first animation whose whole-second window
                                // contains the clock is updated and drawn; the break after the
                                // loop skips any later matching animation.
                                for (int j = 0; j < u.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit u2 = u.List_Animation_Images.ElementAt(j);

                                    // Swings the angle one degree per frame between -20 and 20. On
                                    // overshoot the step is undone and the direction flips, so the
                                    // end value repeats once. Example: -20 while decreasing goes
                                    // to -21, back to -20, and the next frame gives -19.
                                    if (u2.b_angle_diminishing)
                                    {
                                        u2.iangle--;
                                        if (u2.iangle < -20)
                                        {
                                            u2.iangle++;
                                            u2.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        u2.iangle++;
                                        if (u2.iangle > 20)
                                        {
                                            u2.iangle--;
                                            u2.b_angle_diminishing = true;
                                        }
                                    }
                                    // A rotated copy is made for each sprite on each frame and
                                    // disposed right after drawing, so the sprite's own image is
                                    // left unchanged.
                                    Image myImg = RotateImage2(u2.imageAnimation, u2.iangle);

                                    // fy is measured up from the bottom of the layout area, so as
                                    // fy grows the sprite climbs. Example: height 600, fy 50 draws
                                    // at y = 550.
                                    g.DrawImage(myImg, u2.ix, iparentheight - u2.fy);
                                    myImg.Dispose();
                                    // Rise speed is per painted frame, not per millisecond, so the
                                    // climb rate follows the repaint rate.
                                    u2.fy += u2.f_y_step;
                                    u2.iy++;
                                }
                                break;
                            }
                        }
						// Counting the frame lets the next Step through the frame gate.
						iFrame++;
					}
					else
					{
						// Outside a transition the whole image is drawn at the origin: the
						// foreground once finished, otherwise the background.
						if(this._finished)
                        {
                            g.DrawImage(_front, 0, 0);
						}
						else
                        {
							g.DrawImage(_back, 0, 0);
						}
					}
				}
			}
			/// <summary>
			/// Swaps in rescaled bitmaps and resizes the client rectangle from the background, or
			/// the foreground when the background is null. Changed is raised after the lock is
			/// released.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);

					// Recomputes the revealed width for the new size at the same progress.
					// Example: width 1000, step 500 of 1000 gives 500 px.
					_distance = (int)Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
				}
				this.RaiseChanged();
			}
		}


		/// <summary>
		/// Mirror of the slide-left transition with the same timer, frame gate, fade and
		/// caption/animation drawing; the two images move to the right instead.
		/// </summary>
		private class SlideRightTransition : Transition
		{
			/// <summary>
			/// Pixel width of the foreground now showing, from 0 at Start up to the client width.
			/// </summary>
			private int _distance = 0;
			/// <summary>
			/// Full-image rectangle, taken from the background when present, otherwise from the
			/// foreground.
			/// </summary>
			private Rectangle _clientRectangle;
			private System.Threading.Timer _timer = null;
			/// <summary>
			/// Together with recording mode, decides whether Draw adds the evaluation banner.
			/// </summary>
			private bool _b_Trial;
			private int _transitionTime;
			private int _stepTime;
			/// <summary>
			/// Frames painted so far; Draw increments it and Step compares it with iFrameNext.
			/// </summary>
			private int iFrame;
            /// <summary>
            /// Frame count the next Step waits for; each accepted Step raises it by one, and it
            /// also triggers the jump to the last step.
            /// </summary>
            private int iFrameNext;
			private System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles_This=new LinkedList<TextTitleUnit3>();//текст, который в этом транзишне будет нарисовыаться, а список всег орастет, старый будет удаляться
			private System.Collections.Generic.LinkedList<AnimationUnit3> List_Animation_Titles=new LinkedList<AnimationUnit3>();//тут анимация

            /// <summary>
            /// Drops every animation entry in one call.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                this.List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Appends a new animation entry built from the arguments, keeping the given sprite
            /// list object instead of copying its sprites.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size,bool b_Loaded_For_Animation_to_Play,
                System.Collections.Generic.LinkedList<AnimationPNGUnit> List_Animation_Images //это картинки которые составляют эту анимацию. готовы к отображению
                )
            {
                AnimationUnit3 ttu = new AnimationUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.i_type = i_type;
                ttu.i_quantity = i_quantity;
                ttu.i_size = i_size;
                ttu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                ttu.List_Animation_Images = List_Animation_Images;
                this.List_Animation_Titles.AddLast(ttu);
            }
            /// <summary>
            /// Dequeues from the front until nothing is left, giving an empty caption list.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (this.List_Text_Titles_This.Count > 0)
                {
                    this.List_Text_Titles_This.RemoveFirst();
                }
            }
            /// <summary>
            /// Appends one caption with its whole-second timing window, position code 0-8, font,
            /// colours and background-box settings.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend,
                
                Color colorTextBG //цвет фона для этого текста
                )
            {
                TextTitleUnit3 ttu = new TextTitleUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.stext = stext;
                ttu.bPaintBG = bPaintBG;
                ttu.colorText = colorText;
                ttu.iposoftext = ipostext;
                ttu.fontName = sfontName;
                ttu.ifontSize = ifontSize;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.colorTextBG = colorTextBG;
                this.List_Text_Titles_This.AddLast(ttu);
            }

			/// <summary>
			/// Color matrix for the background; Start sets Matrix33 to 1 and Step sets it to 1
			/// minus _fade.
			/// </summary>
			private ColorMatrix _cmBg;
			private float _fade;
            /// <summary>
            /// Playback time in milliseconds; Draw uses time / 1000 to match caption and animation
            /// windows.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Recording-mode layout width and height used to place captions and to anchor sprites
            /// to the bottom edge.
            /// </summary>
            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;

			/// <summary>
			/// Requires at least one bitmap, takes the size from the background if there is one,
			/// and copies the caption and animation lists into private entries.
			/// </summary>
			public SlideRightTransition( Bitmap fg,  Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep,bool m_b_trial,int icurrentms,System.Collections.Generic.LinkedList<TextTitleUnit3> List_Text_Titles,int recw,int rech,int i_play_width,int i_play_height,System.Collections.Generic.LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
				:base(fg,bg,fgorig,transitionTime,slideTime,stepTime,currentStep,m_b_trial)
			{
				if ((bg == null) && (fg == null))
					throw (new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null));
				if (bg == null)
					_clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
				else
                {
                    // The background's size is read in a loop; an InvalidOperationException while
                    // reading it causes a one-second sleep and a retry, and any other exception
                    // escapes the constructor.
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
				_transitionTime=transitionTime;
				_stepTime=stepTime;
				iFrame=0;
                iFrameNext=1;
                istartcurrentms=icurrentms;
                irectw=recw;
                irecth=rech;

                i_play_width2=i_play_width;
                i_play_height2=i_play_height;
 
                // The caption copy starts from an empty list so this transition holds only the
                // caller's entries.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 u = List_Text_Titles.ElementAt(i);
                    this.AddLast(u.i_start_in_seconds, u.i_duration_in_seconds, u.stext, u.bPaintBG, u.colorText, u.iposoftext, u.fontName, u.ifontSize, u.i_x_start_in_image, u.i_x_end_in_image,u.colorTextBG);
                }

                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 u = List_Animation_Titles_Orig.ElementAt(i);
                    this.AddLastAnimation(u.i_start_in_seconds, u.i_duration_in_seconds, u.i_x_start_in_image, u.i_x_end_in_image, u.i_type, u.i_quantity, u.i_size, u.b_Loaded_For_Animation_to_Play,u.List_Animation_Images);
                }

				_cmBg = new ColorMatrix();
			}

			/// <summary>
			/// Tick handler: steps and advances the clock under the shared lock while running, and
			/// swallows every exception so the timer thread survives.
			/// </summary>
			private void Timer(Object state)
			{
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            else
                                istartcurrentms += _stepTime;
                        }
                    }
                }
                catch
                {
                }
			}
			
			/// <summary>
			/// Timer period is 1 ms in recording mode, otherwise _stepTime ms; distance and opacity
			/// are reset before base.Start runs.
			/// </summary>
			public override void Start()
			{
				lock (_sync)
				{
                    if (_recordingmode)
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
					_distance = 0;
					_cmBg.Matrix33 = 1.0F;
				}
				base.Start();
			}

			/// <summary>
			/// Waits until a frame has been painted since the last step, then raises progress, the
			/// revealed width and the fade.
			/// </summary>
			public override void Step()
			{
				lock (_sync)
				{
                    if (iFrame < iFrameNext)
                        return;
                    iFrameNext++;

                    // When iFrameNext reaches transitionTime/stepTime, progress jumps to full time
                    // plus one step, so the Math.Min caps below apply.
                    if (iFrameNext == _transitionTime / _stepTime)
                        _currentStep = _transitionTime;
                    _currentStep += _stepTime;

					_distance = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					_fade = Math.Min(1.0F, (1.0F * _currentStep) / _transitionTime);
					_cmBg.Matrix33 = 1.0F - _fade;
				}
                // The pause request is honoured once, right after the first step that gets through
                // the frame gate.
                if (this.m_b_Pause_After_First_Step==true)
                {
                    this._paused=true;
                    this.m_b_Pause_After_First_Step=false;
                }
				base.Step();
			}

			/// <summary>
			/// Stops further ticks, disposes the timer and nulls it so a repeat call does not touch
			/// it again.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (this._timer != null)
					{
						this._timer.Change(Timeout.Infinite, Timeout.Infinite);
						this._timer.Dispose();
						this._timer = null;
					}
				}
				base.Finish();
			}

			/// <summary>
			/// Same frame layout as the slide-left Draw, but the background moves right and the new
			/// image enters from the left.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
                        if (!_recordingmode)
                            Application.DoEvents();

						// Background part: its leftmost width-distance columns are drawn starting
						// at X=distance. Example: width 800, distance 200 draws source 0..599 into
						// 200..799.
						Rectangle source = new Rectangle();
						Rectangle rectback = new Rectangle();
						source = _clientRectangle;
						source.Width = _clientRectangle.Width - _distance;
						rectback = source;
						rectback.X = _distance;
						if (_back != null)//top for second picture
						{
							ImageAttributes imageAttributes = new ImageAttributes();
							imageAttributes.SetColorMatrix(_cmBg);
                            try
                            {
                                g.DrawImage(_back, rectback, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel, imageAttributes);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
							imageAttributes.Dispose();
						}
						
						// Foreground part: its rightmost _distance columns are drawn at X=0. With
						// width 800 and distance 200, source 600..799 lands at 0..199.
						source = _clientRectangle;
						source.X = _clientRectangle.Width - _distance;
						source.Width = _distance;
						rectback = source;
						rectback.X = 0;
						if (_front != null)
						{
                            try
                            {
                                g.DrawImage(_front, rectback, source, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
						}
						if (this._b_Trial&&this._recordingmode)
						{
							Font tFont=new Font("Arial",20);
							SolidBrush br=new SolidBrush(Color.Red);
							g.DrawString("Photo Slideshow Creator Pro Evaluation Version",tFont,br,0.0f,0.0f);
							br.Dispose();
							tFont.Dispose();
						}
                        int iparentwidth, iparentheight;
                        if (this._recordingmode)
                        {
                            iparentwidth = irectw;
                            iparentheight = irecth;
                        }
                        else
                        {
                            iparentwidth = (int)g.VisibleClipBounds.Width;
                            iparentheight = (int)g.VisibleClipBounds.Height;
                        }

                        // Only the first caption whose second window holds the clock is drawn,
                        // then the loop ends.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 u = List_Text_Titles_This.ElementAt(i);
                            int iactualcurrentSecond = istartcurrentms / 1000;
                            if ((iactualcurrentSecond >= u.i_start_in_seconds) && (iactualcurrentSecond < (u.i_start_in_seconds + u.i_duration_in_seconds)))
                            {
                                SolidBrush br = new SolidBrush(u.colorText);
                                Font tFont = new Font(u.fontName, u.ifontSize);
                                SizeF sz = g.MeasureString(u.stext, tFont);
                                int ix = 0, iy = 0;
                                int ides = 10;

                                switch (u.iposoftext)
                                {
                                    case 0:
                                        ix = ides;
                                        iy = ides;
                                        break;
                                    case 1:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = ides;
                                        break;
                                    case 2:
                                        ix = (int)((float)iparentwidth - (float)sz.Width) - ides;
                                        iy = ides;
                                        break;
                                    case 3:
                                        ix = ides;
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 4:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 5:
                                        ix = (int)((float)iparentwidth - (float)sz.Width) - ides;
                                        iy = (int)(((float)iparentheight - (float)sz.Height) / 2.0F);
                                        break;
                                    case 6:
                                        ix = ides;
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                    case 7:
                                        ix = (int)(((float)iparentwidth - (float)sz.Width) / 2.0F);
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                    case 8:
                                        ix = (int)((float)iparentwidth - (float)sz.Width);
                                        iy = (int)((float)iparentheight - (float)sz.Height) - ides;
                                        break;
                                }

                                if (u.bPaintBG)
                                {
                                    Rectangle rectTextbk = new Rectangle(ix, iy, (int)sz.Width, (int)sz.Height);
                                    SolidBrush brbk=new SolidBrush(u.colorTextBG);
                                    g.FillRectangle(brbk, rectTextbk);
                                    brbk.Dispose();
                                }

                                g.DrawString(u.stext, tFont, br, ix, iy);
                                tFont.Dispose();
                                br.Dispose();
                                break;
                            }
                        }

                        // Opens and disposes each animation's type image from the executable
                        // folder on every frame; a failure here leaves Draw.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 u = List_Animation_Titles.ElementAt(i);
                            //load all images
                            string sExePath = Path.GetDirectoryName(Application.ExecutablePath);
                            string szAn="";
                            switch (u.i_type)
                            {
                                case 0:
                                    szAn = string.Format("{0}/animation-heart.png", sExePath);
                                    break;
                                case 1:
                                    szAn = string.Format("{0}/animation-gift.png", sExePath);
                                    break;
                                case 2:
                                    szAn = string.Format("{0}/animation-girlanda.png", sExePath);
                                    break;
                                case 3:
                                    szAn = string.Format("{0}/animation-balloon.png", sExePath);
                                    break;
                            }
                            Image imgAn = Image.FromFile(szAn);
                            imgAn.Dispose();
                        }

                        // Sprites of the first matching loaded animation swing within ±20 degrees
                        // and rise by f_y_step per frame; the scan stops at the first unloaded
                        // entry.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 u = List_Animation_Titles.ElementAt(i);

                            if (!u.b_Loaded_For_Animation_to_Play)
                                break;

                            int iactualcurrentSecond = istartcurrentms / 1000;
                            if ((iactualcurrentSecond >= u.i_start_in_seconds) && (iactualcurrentSecond < (u.i_start_in_seconds + u.i_duration_in_seconds)))
                            {
                                for (int j = 0; j < u.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit u2 = u.List_Animation_Images.ElementAt(j);

                                    if (u2.b_angle_diminishing)
                                    {
                                        u2.iangle--;
                                        if (u2.iangle < -20)
                                        {
                                            u2.iangle++;
                                            u2.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        u2.iangle++;
                                        if (u2.iangle > 20)
                                        {
                                            u2.iangle--;
                                            u2.b_angle_diminishing = true;
                                        }
                                    }
                                    Image myImg = RotateImage2(u2.imageAnimation, u2.iangle);

                                    g.DrawImage(myImg, u2.ix, iparentheight - u2.fy);
                                    myImg.Dispose();
                                    u2.fy += u2.f_y_step;
                                    u2.iy++;
                                }
                                break;
                            }
                        }
						// Frame counted so the gated Step can proceed.
						iFrame++;
					}
					else
					{
						// Once finished the foreground fills the frame; before starting it is the
						// background.
						if(this._finished)
                        {
							g.DrawImage(_front,0,0);
						}
						else
                        {
							g.DrawImage(_back,0,0);
						}
					}
				}
			}
			/// <summary>
			/// Replaces both bitmaps and takes the client rectangle from the background, or the
			/// foreground when the background is null, then raises Changed outside the lock.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
                    if (_back == null)
                        _clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
                    else
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
				}
				this.RaiseChanged();
			}
		}


		private partial class SlideDownTransition : Transition
		{
			/// <summary>
			/// Slide-down progress and sizing state: revealed distance, client rectangle, timer and
			/// trial flag.
			/// </summary>
			private int _distance = 0;
			private Rectangle _clientRectangle;
			private System.Threading.Timer _timer = null;
			private bool _b_Trial;
			/// <summary>
			/// Background color matrix and its fade fraction, stored per transition.
			/// </summary>
			private ColorMatrix _cmBg;
			private float _fade;
			private int _transitionTime;
			private int _stepTime;
			/// <summary>
			/// Frame counter and frame gate, with the same starting meaning as in the other slides:
			/// Step proceeds only after Draw has caught up.
			/// </summary>
			private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Millisecond playback clock and recording-mode layout size for captions and sprites.
            /// </summary>
            private int istartcurrentms;
            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Removes all animation entries from this transition's list.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                this.List_Animation_Titles.Clear();
            }
            /// <summary>
            /// Appends an animation entry that holds the caller's sprite list object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size,bool b_Loaded_For_Animation_to_Play,
                System.Collections.Generic.LinkedList<AnimationPNGUnit> List_Animation_Images //это картинки которые составляют эту анимацию. готовы к отображению
                )
            {
                AnimationUnit3 ttu = new AnimationUnit3();
                ttu.i_start_in_seconds = i_start;
                ttu.i_duration_in_seconds = i_duration;
                ttu.i_x_start_in_image = ixstart;
                ttu.i_x_end_in_image = ixend;
                ttu.i_type = i_type;
                ttu.i_quantity = i_quantity;
                ttu.i_size = i_size;
                ttu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                ttu.List_Animation_Images = List_Animation_Images;
                this.List_Animation_Titles.AddLast(ttu);
            }
            /// <summary>
            /// Empties the caption list one node at a time from the front.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (this.List_Text_Titles_This.Count > 0)
                {
                    this.List_Text_Titles_This.RemoveFirst();
                }
            }
		}
	}
}

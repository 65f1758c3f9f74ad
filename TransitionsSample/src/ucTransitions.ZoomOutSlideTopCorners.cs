/*
 * Nested transition types for the slideshow control. Each one paints a single frame of the change
 * from one bitmap to the next and then draws overlays on top: a trial banner while recording, the
 * first caption active at the current second, and swinging, rising animation images. Each slide
 * transition owns a System.Threading.Timer. Its callback calls Step and advances a millisecond
 * clock, Step moves the slide distance and the fade in proportion to the elapsed step time, and
 * Draw paints with those values and then counts a frame. Step advances only after Draw has counted
 * a frame, so each step is paired with a painted frame. The timer thread and the painting thread
 * share all of this state under the _sync lock, and Resize swaps the bitmaps and recomputes the
 * geometry under that same lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TransitionsSample
{
	/// <summary>
	/// Displays a slideshow with full-screen images and smooth transitions between the images.
	/// </summary>
	public partial class ucTransitions : UserControl, ICustomTypeDescriptor
	{
		#region Transition classes

		#region ZoomOutTransition

		private partial class ZoomOutTransition : Transition
		{
			/// <summary>
			/// Paints the current frame under _sync. While transitioning it draws the prepared
			/// transition image, or _front if there is none, over the client rectangle, then adds
			/// the overlays and counts the frame. Otherwise it shows _front once finished, or _back
			/// before the transition starts.
			/// </summary>
			public override void Draw(Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
						if (_recordingmode == false)
						{
							// In the live preview, pending window messages are pumped before
							// painting. This is skipped while recording.
							Application.DoEvents();
						}

						Rectangle destination = new Rectangle();

						destination = _clientRectangle;

						try
						{
							// Source and destination are both client-sized, so the image is drawn
							// unscaled from its top-left corner.
							g.DrawImage(_transition ?? _front,
								destination,
								0,
								0,
								_clientRectangle.Width,
								_clientRectangle.Height,
								GraphicsUnit.Pixel);
						}
						catch
						{
							// A failed image draw is swallowed, so the banner, captions and
							// animations still paint on this frame.
							Thread.Sleep(0);
						}

						{
							// The banner needs both the trial flag and recording mode, so it lands
							// in recorded frames and never in the live preview.
							if (_b_Trial)
							{
								if (_recordingmode)
								{
									Font drawFontTemp1 = new Font("Arial", 20);
									var drawBrushTemp1 = new SolidBrush(Color.Red);
									g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFontTemp1, drawBrushTemp1, 0, 0);
									drawBrushTemp1.Dispose();
									drawFontTemp1.Dispose();
								}
							}
						}

						// Layout size for captions and animations. While recording it is the size
						// given to the constructor; live, it is the visible clip of the Graphics
						// being painted.
						int idestx, idesty;
						idestx = irectw;
						idesty = irecth;
						if (_recordingmode == false)
						{
							idestx = (int)g.VisibleClipBounds.Width;
							idesty = (int)g.VisibleClipBounds.Height;
						}

						// Only one caption is drawn per frame. The break after drawing ends the
						// loop at the first caption whose window contains the current second.
						for (int i = 0; i < List_Text_Titles_This.Count; i++)
						{
							TextTitleUnit3 to = List_Text_Titles_This.ElementAt(i);

							// Integer division truncates, so 7999 ms counts as second 7.
							int icurrenttimeinseconds = istartcurrentms / 1000;

							// Seconds are whole; the start second counts and the end does not. A
							// caption starting at 5 for 3 seconds shows while the clock reads 5000
							// to 7999 ms.
							if (icurrenttimeinseconds >= to.i_start_in_seconds && icurrenttimeinseconds < to.i_start_in_seconds + to.i_duration_in_seconds)
							{
								SolidBrush drawBrush2 = new SolidBrush(to.colorText);
								Font drawFont2 = new Font(to.fontName, to.ifontSize);
								SizeF drawSize2 = g.MeasureString(to.stext, drawFont2);
								int ix = 0, iy = 0;

								const int ioffsety = 10;
								// Codes 0 to 8 form a 3x3 grid with a 10-pixel margin. For
								// example, with a layout width of 1280 and text 300 wide,
								// TopCenter gives x = (1280 - 300) / 2 = 490. Any other code
								// leaves the text at (0, 0).
								switch (to.iposoftext)
								{
									case 0: //TopLeft
										{
											ix = iy = ioffsety;
											break;
										}
									case 1: //TopCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = ioffsety;
											break;
										}
									case 2: //TopRight
										{
											ix = (int)(idestx - drawSize2.Width) - ioffsety;
											iy = ioffsety;
											break;
										}
									case 3: //CenterLeft
										{
											ix = ioffsety;
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 4: //CenterCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 5: //CenterRight
										{
											ix = (int)(idestx - drawSize2.Width) - ioffsety;
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 6: //BottomLeft
										{
											ix = ioffsety;
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}
									case 7: //BottomCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}
									case 8: //BottomRight
										{
											ix = (int)(idestx - drawSize2.Width);
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}

								}

								// The box has the measured text size and is filled before the
								// text, so the text stays on top of it.
								if (to.bPaintBG)
								{
									Rectangle rectangleTemp = new Rectangle(ix, iy, (int)drawSize2.Width, (int)drawSize2.Height);
									var drawBrushTemp1 = new SolidBrush(to.colorTextBG);
									g.FillRectangle(drawBrushTemp1, rectangleTemp);
									drawBrushTemp1.Dispose();
								}

								g.DrawString(to.stext, drawFont2, drawBrush2, ix, iy);

								// The font and brush are created for each caption on each frame
								// and released right after use.
								drawFont2.Dispose();
								drawBrush2.Dispose();

								break;
							}
						}

						for (int i = 0; i < List_Animation_Titles.Count; i++)
						{
							AnimationUnit3 to_Animation_Title = List_Animation_Titles.ElementAt(i);

							string stempFolder22 = Path.GetDirectoryName(Application.ExecutablePath);
							String sfilepng2 = "";

							switch (to_Animation_Title.i_type)
							{
								case 0:
									{
										sfilepng2 = string.Format("{0}/animation-heart.png", stempFolder22);
										break;
									}
								case 1:
									{
										sfilepng2 = string.Format("{0}/animation-gift.png", stempFolder22);
										break;
									}
								case 2:
									{
										sfilepng2 = string.Format("{0}/animation-girlanda.png", stempFolder22);
										break;
									}
								case 3:
									{
										sfilepng2 = string.Format("{0}/animation-balloon.png", stempFolder22);
										break;
									}
							}

							Image image2 = Image.FromFile(sfilepng2);
							image2.Dispose();

						}


						// Titles are walked in list order. The first title not loaded for playing
						// ends the loop, so titles after it are skipped even if they are loaded.
						for (int i = 0; i < List_Animation_Titles.Count; i++)
						{
							AnimationUnit3 to_Animation_Title = List_Animation_Titles.ElementAt(i);

							if (to_Animation_Title.b_Loaded_For_Animation_to_Play == false)
							{
								break;
							}

							int icurrenttimeinseconds1 = istartcurrentms / 1000;

							// As with captions, only the first title whose whole-second window
							// contains the clock is drawn. The break below stops after its images.
							if (icurrenttimeinseconds1 >= to_Animation_Title.i_start_in_seconds && icurrenttimeinseconds1 < to_Animation_Title.i_start_in_seconds + to_Animation_Title.i_duration_in_seconds)
							{


								for (int i2 = 0; i2 < to_Animation_Title.List_Animation_Images.Count; i2++)
								{
									AnimationPNGUnit to_Animation_Image = to_Animation_Title.List_Animation_Images.ElementAt(i2);
									// Each image swings one degree per frame between -20 and 20.
									// At a bound the step is undone and the direction flips, so
									// the bound value is held for two frames: 19, 20, 20, 19.
									if (to_Animation_Image.b_angle_diminishing)
									{
										to_Animation_Image.iangle -= 1;
										if (to_Animation_Image.iangle < -20)
										{
											to_Animation_Image.iangle += 1;
											to_Animation_Image.b_angle_diminishing = false;
										}

									}
									else
									{
										to_Animation_Image.iangle += 1;
										if (to_Animation_Image.iangle > 20)
										{
											to_Animation_Image.iangle -= 1;
											to_Animation_Image.b_angle_diminishing = true;
										}
									}


									// A rotated copy is made for every image on every frame and
									// disposed once it has been drawn.
									Image imageTemp1 = ucTransitions.RotateImage2(to_Animation_Image.imageAnimation, to_Animation_Image.iangle);

									// The vertical position is measured up from the bottom edge.
									// fy grows by f_y_step each frame, so the image rises; with a
									// layout height of 720 and fy of 100, it is drawn at y = 620.
									g.DrawImage(imageTemp1, to_Animation_Image.ix, idesty - to_Animation_Image.fy);
									imageTemp1.Dispose();

									to_Animation_Image.fy += to_Animation_Image.f_y_step;
									to_Animation_Image.iy += 1;
								}

								break;
							}
						}




						// Step compares its own counter with iFrame. Without this increment, Step
						// would never advance the transition again.
						iFrame++;


					}
					else if (_finished)
					{
						// Outside a transition the bitmap is drawn at its own size from the
						// origin, with no overlays.
						g.DrawImage(_front, 0, 0);
					}
					else
					{
						g.DrawImage(_back, 0, 0);
					}
				}
			}

			/// <summary>
			/// Swaps in new bitmaps and recomputes the rectangles under the lock, then notifies
			/// listeners once the lock is released.
			/// </summary>
			public override void Resize(Bitmap newFront, Bitmap newBack)
			{
				lock (_sync)
				{
					_front = newFront;
					_back = newBack;
					// The client size follows the back image when there is one, otherwise the
					// front image.
					if (_back == null)
						_clientRectangle = new Rectangle(0, 0, _front.Width, _front.Height);
					else
						_clientRectangle = new Rectangle(0, 0, _back.Width, _back.Height);
					// Inflate grows each side by a fifth of the client size. For 800x600 this
					// gives (-160, -120, 1120, 840).
					_zoomRectangle = Rectangle.Inflate(_clientRectangle, _clientRectangle.Width / 5, _clientRectangle.Height / 5);
					// Called last inside the lock, after the bitmaps and both rectangles have been
					// updated.
					CreateTransitionImage();
				}

				RaiseChanged();
			}
		}

		#endregion

		#region SlideTopLeftToBottomRightTransition

		/// <summary>
		/// Slides the new image in diagonally from the top-left corner. The old image is pushed
		/// toward the bottom-right at the same time and fades out as it goes.
		/// </summary>
		private class SlideTopLeftToBottomRightTransition : Transition
		{
			/// <summary>
			/// How far the slide has moved, in pixels, from 0 up to the full width and height. Step
			/// sets these values and Draw reads them.
			/// </summary>
			int _distanceX;
			int _distanceY;
			Rectangle _clientRectangle;
			/// <summary>
			/// Created in Start and disposed in Finish.
			/// </summary>
			System.Threading.Timer _timer;

			bool _b_Trial;

			/// <summary>
			/// Starts as the identity matrix. Matrix33 scales the alpha of the old image when it is
			/// drawn.
			/// </summary>
			ColorMatrix _cmBg;
			/// <summary>
			/// Fraction of the transition done, clamped to at most 1.
			/// </summary>
			float _fade;

			int _transitionTime;
			int _stepTime;

			public SlideTopLeftToBottomRightTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
				: base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
			{
				// At least one bitmap is needed, because the client size comes from it.
				if (bg == null && fg == null)
				{
					throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (System.Exception)null);
				}

				if (bg == null)
				{
					_clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
				}
				else
					while (true)
					{
						// Reading the size is retried every second while it throws
						// InvalidOperationException. GDI+ raises that when another thread is using
						// the bitmap.
						try
						{
							_clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
							break;
						}
						catch (InvalidOperationException)
						{
							Thread.Sleep(1000);
						}
					}

				_b_Trial = m_b_trial;

				_cmBg = new ColorMatrix();

				_transitionTime = transitionTime;
				_stepTime = stepTime;

				// With iFrame at 0 and iFrameNext at 1, the first Step does nothing until Draw has
				// painted one frame.
				iFrame = 0;
				iFrameNext = 1;

				// Millisecond clock that decides which caption and animation title is active. It
				// starts at the slideshow position passed in.
				istartcurrentms = icurrentms;

				// Layout size used for captions and animations while recording.
				irectw = recw;
				irecth = rech;

				i_play_width2 = i_play_width;
				i_play_height2 = i_play_height;



				// Each caption is rebuilt as a new TextTitleUnit3 in this transition's own list.
				EmptyListTextTitles();
				for (int i = 0; i < List_Text_Titles.Count; i++)
				{
					TextTitleUnit3 to = List_Text_Titles.ElementAt(i);
					AddLast(to.i_start_in_seconds, to.i_duration_in_seconds, to.stext, to.bPaintBG, to.colorText, to.iposoftext, to.fontName, to.ifontSize, to.i_x_start_in_image, to.i_x_end_in_image, to.colorTextBG);
				}


				// Each animation title gets a new AnimationUnit3, but its image list is handed
				// over as the same LinkedList reference, so both refer to one list.
				for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
				{
					AnimationUnit3 to_Animation_Title_Orig = List_Animation_Titles_Orig.ElementAt(i);
					AddLastAnimation(to_Animation_Title_Orig.i_start_in_seconds, to_Animation_Title_Orig.i_duration_in_seconds, to_Animation_Title_Orig.i_x_start_in_image, to_Animation_Title_Orig.i_x_end_in_image, to_Animation_Title_Orig.i_type, to_Animation_Title_Orig.i_quantity, to_Animation_Title_Orig.i_size, to_Animation_Title_Orig.b_Loaded_For_Animation_to_Play, to_Animation_Title_Orig.List_Animation_Images);
				}


			}

			/// <summary>
			/// iFrame counts frames painted during the transition; iFrameNext is the frame number
			/// the next advance waits for.
			/// </summary>
			private int iFrame;
			private int iFrameNext;
			int istartcurrentms;

			int irectw;
			int irecth;

			int i_play_width2;
			int i_play_height2;




			/// <summary>
			/// Per-transition copies filled by the constructor and read by Draw.
			/// </summary>
			LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
			LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

			public void EmptyListAnimationTitles()
			{
				List_Animation_Titles.Clear();
			}

			public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
			{
				AnimationUnit3 uo_Animation_Title = new AnimationUnit3();

				uo_Animation_Title.i_start_in_seconds = i_start;
				uo_Animation_Title.i_duration_in_seconds = i_duration;

				uo_Animation_Title.i_x_start_in_image = ixstart;
				uo_Animation_Title.i_x_end_in_image = ixend;

				uo_Animation_Title.i_type = i_type;
				uo_Animation_Title.i_quantity = i_quantity;
				uo_Animation_Title.i_size = i_size;

				uo_Animation_Title.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
				uo_Animation_Title.List_Animation_Images = List_Animation_Images;
				List_Animation_Titles.AddLast(uo_Animation_Title);
			}

			/// <summary>
			/// Removes captions from the front one at a time until the list is empty.
			/// </summary>
			public void EmptyListTextTitles()
			{
				while (List_Text_Titles_This.Count > 0)
				{
					List_Text_Titles_This.RemoveFirst();
				}
			}

			/// <summary>
			/// List order matters here, because Draw shows only the first caption whose window
			/// matches.
			/// </summary>
			public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
			{
				TextTitleUnit3 uo1 = new TextTitleUnit3();
				uo1.i_start_in_seconds = i_start;
				uo1.i_duration_in_seconds = i_duration;
				uo1.stext = stext;
				uo1.bPaintBG = bPaintBG;
				uo1.colorText = colorText;
				uo1.iposoftext = ipostext;
				uo1.fontName = sfontName;
				uo1.ifontSize = ifontSize;
				uo1.i_x_start_in_image = ixstart;
				uo1.i_x_end_in_image = ixend;
				uo1.colorTextBG = colorTextBG;
				List_Text_Titles_This.AddLast(uo1);
			}






			/// <summary>
			/// Thread-pool timer callback. It acts only while the transition is running, not
			/// finished and not paused. The call to Step re-enters _sync on the same thread, which
			/// Monitor allows.
			/// </summary>
			void Timer(object state)
			{
				// Exceptions are swallowed, because one escaping a timer callback would end the
				// process.
				try
				{
					lock (_sync)
					{
						if (_transitioning && !_finished && !_paused)
						{
							Step();

							if (_recordingmode)
							{
								// While recording, the clock advances by the fSpeedFactor setting
								// on each tick, regardless of real time. Live, it advances by the
								// step time, which matches the timer period.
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

			public override void Start()
			{
				lock (_sync)
				{
					// While recording the timer fires every millisecond; live it fires once per
					// step time.
					if (_recordingmode)
					{
						// The timer is created inside the lock, and its callback also takes _sync,
						// so the resets below finish before any step can run.
						_timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
					}
					else
					{
						_timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
					}

					_distanceX = 0;
					_distanceY = 0;
					_cmBg.Matrix33 = 1f;
				}

				// Until the transition is marked as running, timer callbacks return without
				// stepping.
				base.Start();
			}

			public override void Step()
			{
				lock (_sync)
				{
					// Returns without doing anything else, including base.Step, until Draw has
					// painted the frame this step waits for. This keeps the transition to at most
					// one advance per painted frame.
					if (iFrame < iFrameNext)
					{
						return;
					}
					iFrameNext++;

					// Forces the final state near the end. With a transition time of 1000 and a
					// step time of 50, starting from 0, the 19th advance reaches iFrameNext 20 and
					// sets the step to 1000. The step then becomes 1050, so the distances clamp to
					// full size and the fade reaches 1.
					if (iFrameNext == _transitionTime / _stepTime)
					{
						_currentStep = _transitionTime;
					}

					_currentStep += _stepTime;

					// The distance is proportional to elapsed time: width 800 at step 250 of 1000
					// gives 200. It clamps to the full size once the step passes the transition
					// time.
					_distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					_distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);

					// At step 250 of 1000 the fade is 0.25, so the old image is drawn at 0.75
					// alpha.
					_fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);
					_cmBg.Matrix33 = 1f - _fade;

				}

				// Lets exactly one advance happen, then pauses so the timer stops stepping. The
				// flag is cleared so this happens only once.
				if (m_b_Pause_After_First_Step)
				{
					_paused = true;
					m_b_Pause_After_First_Step = false;
				}

				base.Step();
			}

			/// <summary>
			/// Stops and disposes the timer. Nulling it makes a second call skip this block.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (_timer != null)
					{
						_timer.Change(Timeout.Infinite, Timeout.Infinite);
						_timer.Dispose();
						_timer = null;
					}
				}

				base.Finish();
			}

			/// <summary>
			/// Paints the old image sliding out and fading, then the new image sliding in over it.
			/// Captions and animations follow as in the zoom transition.
			/// </summary>
			public override void Draw(System.Drawing.Graphics g)
			{
				lock (_sync)
				{
					if (_transitioning)
					{
						if (_recordingmode == false)
						{
							Application.DoEvents();
						}

						Rectangle destination = new Rectangle();

						// destination shrinks by the distance moved so far, while srcrect keeps
						// the same size but is offset by that distance.
						destination = _clientRectangle;
						destination.Height -= _distanceY;
						destination.Width -= _distanceX;

						Rectangle srcrect = new Rectangle();
						srcrect = destination;
						srcrect.X = _distanceX;
						srcrect.Y = _distanceY;

						/* Draw the clipped section of the second image */
						if (_back != null)
						{
							ImageAttributes attr = new ImageAttributes();
							attr.SetColorMatrix(_cmBg);

							try
							{
								// With this overload the first rectangle is the destination and
								// the integers give the source area. For 800x600 with dx 200 and
								// dy 150, the back image's (0, 0, 600, 450) is painted at (200,
								// 150) with the faded alpha.
								g.DrawImage(_back,
									srcrect,
									destination.X,
									destination.Y,
									destination.Width,
									destination.Height,
									GraphicsUnit.Pixel,
									attr);
							}
							catch
							{
								Thread.Sleep(0);
							}
							attr.Dispose();
						}

						/* Draw the rest of the first image */
						destination = _clientRectangle;
						destination.X = 0;
						destination.Y = 0;
						destination.Width = _clientRectangle.Width;
						destination.Height = _clientRectangle.Height;


						// The front image is placed full-size at (dx - W, dy - H). With 200 and
						// 150 that is (-600, -450), so only its bottom-right 200x150 shows at the
						// top-left; at full distance it sits at the origin.
						srcrect.X = -1 * _clientRectangle.Width + _distanceX;
						srcrect.Y = -1 * _clientRectangle.Height + _distanceY;
						srcrect.Width = _clientRectangle.Width;
						srcrect.Height = _clientRectangle.Height;



						if (_front != null)
						{
							try
							{
								// Again the first rectangle is the destination. The front is drawn
								// after the back, so it covers the back where they overlap.
								g.DrawImage(_front,
									srcrect,
									destination,
									GraphicsUnit.Pixel);
							}
							catch
							{
								Thread.Sleep(0);
							}
						}

						{
							if (_b_Trial)
							{
								if (_recordingmode)
								{
									Font drawFontTemp1 = new Font("Arial", 20);
									var drawBrushTemp1 = new SolidBrush(Color.Red);
									g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFontTemp1, drawBrushTemp1, 0, 0);
									drawBrushTemp1.Dispose();
									drawFontTemp1.Dispose();
								}
							}
						}
						// Uses the recording size while recording, otherwise the visible clip,
						// exactly as in the zoom transition.
						int idestx, idesty;
						idestx = irectw;
						idesty = irecth;
						if (_recordingmode == false)
						{
							idestx = (int)g.VisibleClipBounds.Width;
							idesty = (int)g.VisibleClipBounds.Height;
						}

						for (int i = 0; i < List_Text_Titles_This.Count; i++)
						{
							TextTitleUnit3 to = List_Text_Titles_This.ElementAt(i);
							int icurrenttimeinseconds = istartcurrentms / 1000;

							// Whole-second window as described for the zoom transition. The break
							// below keeps it to the first matching caption.
							if (icurrenttimeinseconds >= to.i_start_in_seconds && icurrenttimeinseconds < to.i_start_in_seconds + to.i_duration_in_seconds)
							{
								SolidBrush drawBrush2 = new SolidBrush(to.colorText);
								Font drawFont2 = new Font(to.fontName, to.ifontSize);
								SizeF drawSize2 = g.MeasureString(to.stext, drawFont2);
								int ix = 0, iy = 0;

								const int ioffsety = 10;
								switch (to.iposoftext)
								{
									case 0: //TopLeft
										{
											ix = iy = ioffsety;
											break;
										}
									case 1: //TopCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = ioffsety;
											break;
										}
									case 2: //TopRight
										{
											ix = (int)(idestx - drawSize2.Width) - ioffsety;
											iy = ioffsety;
											break;
										}
									case 3: //CenterLeft
										{
											ix = ioffsety;
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 4: //CenterCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 5: //CenterRight
										{
											ix = (int)(idestx - drawSize2.Width) - ioffsety;
											iy = (int)((idesty - drawSize2.Height) / 2);
											break;
										}
									case 6: //BottomLeft
										{
											ix = ioffsety;
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}
									case 7: //BottomCenter
										{
											ix = (int)((idestx - drawSize2.Width) / 2);
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}
									case 8: //BottomRight
										{
											ix = (int)(idestx - drawSize2.Width);
											iy = (int)(idesty - drawSize2.Height) - ioffsety;
											break;
										}

								}

								if (to.bPaintBG)
								{
									Rectangle rectangleTemp = new Rectangle(ix, iy, (int)drawSize2.Width, (int)drawSize2.Height);
									var drawBrushTemp1 = new SolidBrush(to.colorTextBG);
									g.FillRectangle(drawBrushTemp1, rectangleTemp);
									drawBrushTemp1.Dispose();
								}

								g.DrawString(to.stext, drawFont2, drawBrush2, ix, iy);

								drawFont2.Dispose();
								drawBrush2.Dispose();

								break;
							}
						}


						for (int i = 0; i < List_Animation_Titles.Count; i++)
						{
							AnimationUnit3 to_Animation_Title = List_Animation_Titles.ElementAt(i);

							string stempFolder22 = Path.GetDirectoryName(Application.ExecutablePath);
							String sfilepng2 = "";

							switch (to_Animation_Title.i_type)
							{
								case 0:
									{
										sfilepng2 = string.Format("{0}/animation-heart.png", stempFolder22);
										break;
									}
								case 1:
									{
										sfilepng2 = string.Format("{0}/animation-gift.png", stempFolder22);
										break;
									}
								case 2:
									{
										sfilepng2 = string.Format("{0}/animation-girlanda.png", stempFolder22);
										break;
									}
								case 3:
									{
										sfilepng2 = string.Format("{0}/animation-balloon.png", stempFolder22);
										break;
									}
							}

							Image image2 = Image.FromFile(sfilepng2);
							image2.Dispose();

						}


						// Stops at the first title not loaded for playing, and draws the images of
						// the first title active at the current second only.
						for (int i = 0; i < List_Animation_Titles.Count; i++)
						{
							AnimationUnit3 to_Animation_Title = List_Animation_Titles.ElementAt(i);

							if (to_Animation_Title.b_Loaded_For_Animation_to_Play == false)
							{
								break;
							}

							int icurrenttimeinseconds1 = istartcurrentms / 1000;

							if (icurrenttimeinseconds1 >= to_Animation_Title.i_start_in_seconds && icurrenttimeinseconds1 < to_Animation_Title.i_start_in_seconds + to_Animation_Title.i_duration_in_seconds)
							{
								for (int i2 = 0; i2 < to_Animation_Title.List_Animation_Images.Count; i2++)
								{
									AnimationPNGUnit to_Animation_Image = to_Animation_Title.List_Animation_Images.ElementAt(i2);
									// Same one-degree swing between -20 and 20, holding each bound
									// for two frames.
									if (to_Animation_Image.b_angle_diminishing)
									{
										to_Animation_Image.iangle -= 1;
										if (to_Animation_Image.iangle < -20)
										{
											to_Animation_Image.iangle += 1;
											to_Animation_Image.b_angle_diminishing = false;
										}

									}
									else
									{
										to_Animation_Image.iangle += 1;
										if (to_Animation_Image.iangle > 20)
										{
											to_Animation_Image.iangle -= 1;
											to_Animation_Image.b_angle_diminishing = true;
										}
									}


									Image imageTemp1 = ucTransitions.RotateImage2(to_Animation_Image.imageAnimation, to_Animation_Image.iangle);

									// Drawn at the fixed x position, with y rising from the bottom
									// edge as fy grows.
									g.DrawImage(imageTemp1, to_Animation_Image.ix, idesty - to_Animation_Image.fy);
									imageTemp1.Dispose();

									to_Animation_Image.fy += to_Animation_Image.f_y_step;
									to_Animation_Image.iy += 1;
								}

								break;
							}
						}

						// Counting the frame lets the next Step advance.
						iFrame++;
					}
					else if (_finished)
					{
						g.DrawImage(_front, 0, 0);
					}
					else
					{
						g.DrawImage(_back, 0, 0);
					}

				}



			}

			/// <summary>
			/// Only the bitmaps and client rectangle change here. The slide distances keep their
			/// values until the next Step recomputes them from the new size.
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

				RaiseChanged();
			}


		}

		#endregion


		#region SlideTopRightToBottomLeftTransition

		private partial class SlideTopRightToBottomLeftTransition : Transition
		{
			/// <summary>
			/// Same state as the top-left slide: distances, timer, trial flag, fade matrix and
			/// timing.
			/// </summary>
			int _distanceX;
			int _distanceY;
			Rectangle _clientRectangle;
			System.Threading.Timer _timer;

			bool _b_Trial;

			ColorMatrix _cmBg;
			float _fade;

			int _transitionTime;
			int _stepTime;

			/// <summary>
			/// Copies the size, timing, captions and animation titles in the same way as the
			/// top-left slide.
			/// </summary>
			public SlideTopRightToBottomLeftTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
				: base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
			{
				// Fails when neither bitmap is given, because the client size needs one of them.
				if (bg == null && fg == null)
				{
					throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (System.Exception)null);
				}

				if (bg == null)
				{
					_clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
				}
				else
					while (true)
					{
						// Retries reading the back image's size every second while it throws
						// InvalidOperationException.
						try
						{
							_clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
							break;
						}
						catch (InvalidOperationException)
						{
							Thread.Sleep(1000);
						}
					}

				_b_Trial = m_b_trial;

				_cmBg = new ColorMatrix();

				_transitionTime = transitionTime;
				_stepTime = stepTime;

				// Makes the first Step wait until one frame has been painted.
				iFrame = 0;
				iFrameNext = 1;

				istartcurrentms = icurrentms;

				irectw = recw;
				irecth = rech;

				i_play_width2 = i_play_width;
				i_play_height2 = i_play_height;



				// Captions become new objects in this transition's own list.
				EmptyListTextTitles();
				for (int i = 0; i < List_Text_Titles.Count; i++)
				{
					TextTitleUnit3 to = List_Text_Titles.ElementAt(i);
					AddLast(to.i_start_in_seconds, to.i_duration_in_seconds, to.stext, to.bPaintBG, to.colorText, to.iposoftext, to.fontName, to.ifontSize, to.i_x_start_in_image, to.i_x_end_in_image, to.colorTextBG);
				}


				// New title objects are created, but each keeps a reference to the same image list
				// as the source title.
				for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
				{
					AnimationUnit3 to_Animation_Title_Orig = List_Animation_Titles_Orig.ElementAt(i);
					AddLastAnimation(to_Animation_Title_Orig.i_start_in_seconds, to_Animation_Title_Orig.i_duration_in_seconds, to_Animation_Title_Orig.i_x_start_in_image, to_Animation_Title_Orig.i_x_end_in_image, to_Animation_Title_Orig.i_type, to_Animation_Title_Orig.i_quantity, to_Animation_Title_Orig.i_size, to_Animation_Title_Orig.b_Loaded_For_Animation_to_Play, to_Animation_Title_Orig.List_Animation_Images);
				}

			}

			private int iFrame;
			private int iFrameNext;
			int istartcurrentms;

			int irectw;
			int irecth;

			int i_play_width2;
			int i_play_height2;




			LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
			LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

			public void EmptyListAnimationTitles()
			{
				List_Animation_Titles.Clear();
			}

			public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
			{
				AnimationUnit3 uo_Animation_Title = new AnimationUnit3();

				uo_Animation_Title.i_start_in_seconds = i_start;
				uo_Animation_Title.i_duration_in_seconds = i_duration;

				uo_Animation_Title.i_x_start_in_image = ixstart;
				uo_Animation_Title.i_x_end_in_image = ixend;

				uo_Animation_Title.i_type = i_type;
				uo_Animation_Title.i_quantity = i_quantity;
				uo_Animation_Title.i_size = i_size;

				uo_Animation_Title.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
				uo_Animation_Title.List_Animation_Images = List_Animation_Images;
				List_Animation_Titles.AddLast(uo_Animation_Title);
			}

			public void EmptyListTextTitles()
			{
				while (List_Text_Titles_This.Count > 0)
				{
					List_Text_Titles_This.RemoveFirst();
				}
			}

			public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
			{
				TextTitleUnit3 uo1 = new TextTitleUnit3();
				uo1.i_start_in_seconds = i_start;
				uo1.i_duration_in_seconds = i_duration;
				uo1.stext = stext;
				uo1.bPaintBG = bPaintBG;
				uo1.colorText = colorText;
				uo1.iposoftext = ipostext;
				uo1.fontName = sfontName;
				uo1.ifontSize = ifontSize;
				uo1.i_x_start_in_image = ixstart;
				uo1.i_x_end_in_image = ixend;
				uo1.colorTextBG = colorTextBG;
				List_Text_Titles_This.AddLast(uo1);
			}




			/// <summary>
			/// Timer callback. When running, unpaused and not finished, it steps under the lock and
			/// advances the caption clock; any exception is discarded.
			/// </summary>
			void Timer(object state)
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
								// While recording the clock moves by the configured speed factor;
								// live it moves by the step time.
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
			/// Creates the timer inside the lock, so the first callback waits until the distances
			/// and alpha have been reset.
			/// </summary>
			public override void Start()
			{
				lock (_sync)
				{
					if (_recordingmode)
					{
						_timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
					}
					else
					{
						_timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
					}

					_distanceX = 0;
					_distanceY = 0;
					_cmBg.Matrix33 = 1f;
				}

				base.Start();
			}

			public override void Step()
			{
				lock (_sync)
				{
					// Returns before any other work until Draw has caught up with the frame
					// counter.
					if (iFrame < iFrameNext)
					{
						return;
					}
					iFrameNext++;

					// Jumps the step to the full transition time when iFrameNext reaches
					// transitionTime / stepTime. The step time added next pushes it past the end,
					// which clamps the distances and fade.
					if (iFrameNext == _transitionTime / _stepTime)
					{
						_currentStep = _transitionTime;
					}

					_currentStep += _stepTime;

					// Distances grow in proportion to the step and are capped at the client size.
					_distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
					_distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);

					_fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);
					_cmBg.Matrix33 = 1f - _fade;

				}

				// When set, the transition pauses after this one advance and the flag is cleared.
				if (m_b_Pause_After_First_Step)
				{
					_paused = true;
					m_b_Pause_After_First_Step = false;
				}

				base.Step();
			}

			/// <summary>
			/// Stops and releases the timer once. Later calls find it null and go straight to the
			/// base class.
			/// </summary>
			public override void Finish()
			{
				lock (_sync)
				{
					if (_timer != null)
					{
						_timer.Change(Timeout.Infinite, Timeout.Infinite);
						_timer.Dispose();
						_timer = null;
					}
				}

				base.Finish();
			}

		}

		#endregion

		#endregion Transition classes

	}
}

/*
 * Runs three slide transitions between a back and a front bitmap and draws timed text titles and
 * animated stickers over them. Start creates a thread-pool timer whose ticks call Step and advance
 * a millisecond playback clock. Step moves the reveal distance and background fade forward only
 * after Draw has rendered the previous frame, because Step waits on the iFrame/iFrameNext
 * counters. Draw fades the back image and paints the front either as a centred stretched band or
 * as four strips, then overlays titles and stickers. Every method reads and writes these fields
 * under the _sync lock, and Finish stops the timer.
 */
#pragma warning disable 1591

namespace TransitionsSample {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Threading;
    using System.Linq;
    using System.IO;

    public partial class ucTransitions : UserControl, System.ComponentModel.ICustomTypeDescriptor
    {
        private partial class SlideStretchVerticalTransition : Transition
        {
            /// <summary>
            /// Paints one frame of the vertical stretch. The whole front image is squeezed into a
            /// horizontal band _distance pixels tall, centred on the control, over the fading back
            /// image. Titles and stickers for the current second are drawn on top, and iFrame is
            /// incremented so Step may advance again.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // DoEvents pumps the message queue while _sync is held; it runs only
                        // outside recording mode.
                        if (_recordingmode == false)
                        {
                            Application.DoEvents();
                        }

                        Rectangle srcRectF = _clientRectangle;
                        Rectangle dstRect = srcRectF;

                        // Matrix33 of _cmBg scales alpha, so the back image is drawn at opacity 1
                        // - _fade and fades out as the transition proceeds.
                        ImageAttributes imgAttribs = new ImageAttributes();

                        if (_back != null)
                        {
                            imgAttribs.SetColorMatrix(_cmBg);

                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imgAttribs);
                            }
                            catch
                            {
                                // A failed DrawImage is swallowed; the thread yields and the frame
                                // goes on to the front image and overlays.
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        
                        imgAttribs.Dispose();

                        // Centres a band of height _distance vertically; for example a height of
                        // 600 and a distance of 200 give Y = 300 - 100 = 200 and a band 200 tall.
                        dstRect.Y = (_clientRectangle.Height / 2) - (_distance / 2);
                        dstRect.Height = _distance;
                      
                        if (_front != null)
                        {
                            try
                            {
                                // The source is the full client rectangle and the destination is
                                // the band, so the entire front image is scaled vertically rather
                                // than cropped.
                                g.DrawImage(_front, dstRect, srcRectF, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                        }

                        // The red notice is drawn at the top-left in 20-point Arial only when both
                        // the trial flag and recording mode are set; its font and brush are
                        // disposed at once.
                        if (_b_Trial && _recordingmode)
                        {
                            Font font1 = new Font("Arial", 20);
                            SolidBrush drawBrush1 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font1, drawBrush1, 0, 0);
                            drawBrush1.Dispose();
                            font1.Dispose();
                        }

                int i_play_width, i_play_height;
                // While recording, titles are laid out against the stored recording size; on
                // screen they use the visible clip bounds of the Graphics, truncated to whole
                // pixels.
                if (_recordingmode)
                {

                   i_play_width = irectw;
                   i_play_height = irecth;

                }
                else
                {
                  i_play_width = (int)g.VisibleClipBounds.Width;
                  i_play_height = (int)g.VisibleClipBounds.Height;
                }

                        
             for (int i = 0; i < List_Text_Titles_This.Count; i++)
             {
                      
               TextTitleUnit3  tu3 = List_Text_Titles_This.ElementAt(i);
                      
                       // Integer division truncates the clock to whole seconds, so 7999 ms counts
                       // as second 7.
                       int i_current_seconds = istartcurrentms / 1000;

                       // The start second counts and the end does not. A title with start 5 and
                       // duration 3 shows during seconds 5, 6 and 7.
                       if ((i_current_seconds >= tu3.i_start_in_seconds) && (i_current_seconds < (tu3.i_start_in_seconds + tu3.i_duration_in_seconds)))
                         {
                             SolidBrush solidbrush = new SolidBrush(tu3.colorText);
                   
                             Font stringFont = new Font(tu3.fontName, (int)tu3.ifontSize);
                             
                             SizeF sizef1 = g.MeasureString(tu3.stext, stringFont);
                   
                             int i_x1, i_y1;
                             i_x1 = i_y1 = 0;
                   
                             int i_offset_enc = 10;
                             // Values 0 to 8 form a three-by-three grid read row by row: 0 to 2
                             // along the top, 3 to 5 across the middle, 6 to 8 along the bottom.
                             // Any other value leaves the text at 0,0. Edges keep a margin of 10
                             // pixels, except on the right edge in case 8.
                             switch (tu3.iposoftext)
                             {
                                   case 0:
                                         i_x1 = i_y1 = i_offset_enc;
                                             break;
                                   case 1:
                                         // With a width of 800 and text 200 wide, x = (800 - 200)
                                         // / 2 = 300 and y = 10.
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = i_offset_enc;
                                             break;
                                   case 2:
                                         i_x1 = (int)((i_play_width - (sizef1.Width))) - i_offset_enc;
                                         i_y1 = i_offset_enc;
                                             break;
                                   case 3:
                                         i_x1 = i_offset_enc;
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 4:
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 5:
                                         i_x1 = (int)((i_play_width - (sizef1.Width))) - i_offset_enc;
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 6:
                                         i_x1 = i_offset_enc;
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                                   case 7:
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                                   case 8:
                                         i_x1 = (int)((i_play_width - (sizef1.Width)));
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                              }
                   
                            // The background box has exactly the measured text size and sits at
                            // the same origin as the text.
                            if (tu3.bPaintBG == true)
                            {
                                 Rectangle r1 = new Rectangle(i_x1, i_y1, (int)(sizef1.Width), (int)(sizef1.Height));
                                 SolidBrush sbBg = new SolidBrush(tu3.colorTextBG);
                                 g.FillRectangle(sbBg, r1);
                                 sbBg.Dispose();
                            }
                   
                            g.DrawString(tu3.stext, stringFont, solidbrush, i_x1, i_y1);
                   
                            stringFont.Dispose();
                            solidbrush.Dispose();
                   
                            // This break ends the loop after the first active title, so only one
                            // title is drawn per frame even when several windows overlap.
                            break;
                             
                         }

                         
             }
 
               // Builds a sticker path beside the executable for types 0 to 3 and opens the file,
               // then disposes it at once. Other types produce an empty path and skip the load.
               for (int i = 0; i < List_Animation_Titles.Count; i++)
               {
                AnimationUnit3 au3 = List_Animation_Titles.ElementAt(i);
          
                string sPathToFile = Path.GetDirectoryName(Application.ExecutablePath);
          
                 string sFullPath = "";
          
                switch (au3.i_type)
                {
                   case 0:
                          sFullPath = string.Format("{0}/animation-heart.png", sPathToFile);
                              break;
                   case 1:
                          sFullPath = string.Format("{0}/animation-gift.png", sPathToFile);
                              break;
                   case 2:
                          sFullPath = string.Format("{0}/animation-girlanda.png", sPathToFile);
                              break;
                   case 3:
                          sFullPath = string.Format("{0}/animation-balloon.png", sPathToFile);
                              break;
                  }
          
                  if (sFullPath != "")
                  {
                      using (global::System.Drawing.Image imgSticker = global::System.Drawing.Image.FromFile(sFullPath))
                      {
                      }
                  }
          
               }

               for (int i = 0; i < List_Animation_Titles.Count; i++)
               {
               AnimationUnit3 au3 = List_Animation_Titles.ElementAt(i);

                       // The loop stops at the first unit not marked loaded, so any units after it
                       // are never drawn, even if they are loaded.
                       if ((au3.b_Loaded_For_Animation_to_Play) == false)
                       {
                           break;
                       }

                        int i_current_seconds = istartcurrentms / 1000;


                       if ((i_current_seconds >= au3.i_start_in_seconds) && (i_current_seconds < (au3.i_start_in_seconds + au3.i_duration_in_seconds)))
                      {
                            for (int j = 0; j < (int)(au3.List_Animation_Images.Count); j++)
                            {
                                 AnimationPNGUnit pu2 = au3.List_Animation_Images.ElementAt(j);
                   
                                 // Swings each sticker between -20 and 20 degrees one degree per
                                 // frame. For example, at 20 and increasing it steps to 21, is put
                                 // back to 20 and turns to decreasing; -20 reverses the same way.
                                 if (pu2.b_angle_diminishing)
                                 {
                                     pu2.iangle--;
                                     if (pu2.iangle < -20)
                                     {
                                         pu2.iangle = pu2.iangle + 1;
                                         pu2.b_angle_diminishing = false;
                                     }
                                 }
                                 else
                                 {
                                     pu2.iangle++;
                                     if (pu2.iangle > 20)
                                     {
                                         pu2.iangle = pu2.iangle - 1;
                                         pu2.b_angle_diminishing = true;
                                     }
                                 }

                                 // The rotated copy is disposed right after it is drawn, so a new
                                 // bitmap is made and freed for every sticker in every frame.
                                 Image imageoriginal1 = RotateImage2(pu2.imageAnimation, pu2.iangle);

                                 // The y position is the play height minus fy. Adding f_y_step to
                                 // fy after each draw makes the sticker rise: with a height of 600
                                 // and a step of 5, it is drawn at 600, then 595, and so on.
                                 g.DrawImage(imageoriginal1, pu2.ix, i_play_height - pu2.fy);
                                 imageoriginal1.Dispose();
                   
                                 pu2.fy = pu2.fy + pu2.f_y_step;
                                 pu2.iy++;
                            }
                   
                            // After the first unit whose time window is active has been drawn, the
                            // remaining units are skipped for this frame.
                            break;
                   
                      }
                }

                        // Counting a drawn frame lets the next Step pass its iFrame < iFrameNext
                        // check.
                        iFrame++;
                    }
                    else
                    {

                        // Outside a transition, the front is shown once finished and the back
                        // otherwise, drawn unscaled at the origin.
                        if (_finished)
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
            /// Swaps in new images and takes the drawing area from the back image, or from the
            /// front when there is no back. A null front together with a null back would fail on
            /// _front.Width.
            /// </summary>
            public override void Resize( Bitmap newFront, Bitmap newBack )
            {
                lock ( _sync )
                {
                    _front = newFront;
                    _back = newBack;

                    if ( _back == null )
                        _clientRectangle = new Rectangle( 0, 0, _front.Width, _front.Height );
                    else
                        _clientRectangle = new Rectangle( 0, 0, _back.Width, _back.Height );
                }

                // RaiseChanged is called after the lock is released, so anything it triggers does
                // not run while holding _sync.
                RaiseChanged( );
            }
        }
        /// <summary>
        /// Wipes the front image in over the fading back image through four vertical strips, each
        /// growing from its left edge at the same rate.
        /// </summary>
        private class SlideWipeHorizontalTransition : Transition
        {
            /// <summary>
            /// Width in pixels revealed across all four strips together, from 0 at Start up to the
            /// full client width.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            /// <summary>
            /// The colour matrix applied to the back image; Step writes 1 - _fade into its alpha
            /// entry.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;

            /// <summary>
            /// Progress from 0 to 1, computed as _currentStep / _transitionTime and capped at 1.
            /// </summary>
            private float _fade;

            private bool _b_Trial;

            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// The strips the front is revealed through; only the first four entries are filled and
            /// drawn.
            /// </summary>
            private Rectangle[] _blackRectangle = new Rectangle[6];

            /// <summary>
            /// Draw increments iFrame and Step increments iFrameNext. Step only proceeds once
            /// iFrame has caught up, which paces steps to rendered frames.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds; it sets which titles and stickers are active and
            /// advances on each unpaused timer tick.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Frame size used for title and sticker layout in recording mode.
            /// </summary>
            int irectw, irecth;

            int i_play_width2, i_play_height2;

            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Removes every animation unit from this transition's own list; the caller's list is
            /// left as it is.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Appends an animation unit built from the given values. List order matters because
            /// Draw stops at the first unloaded unit and draws only the first active one.
            /// </summary>
            public void AddLastAnimation(int i_start, 
                                        int i_duration, 
                                        int ixstart,
                                        int ixend,
                                        int i_type,
                                        int i_quantity,
                                        int i_size,
                                        bool b_Loaded_For_Animation_to_Play,
                                        LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
              AnimationUnit3 unit2 = new AnimationUnit3();
              unit2.i_start_in_seconds = i_start;
              unit2.i_duration_in_seconds = i_duration;
              unit2.i_x_start_in_image = ixstart;
              unit2.i_x_end_in_image = ixend;
              unit2.i_type = i_type;
              unit2.i_quantity = i_quantity;
              unit2.i_size = i_size;
              unit2.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
              // The image list is assigned by reference, so this unit and the caller's unit hold
              // the same LinkedList.
              unit2.List_Animation_Images = List_Animation_Images;
      
              List_Animation_Titles.AddLast(unit2);
            }

            /// <summary>
            /// Removes the first node until the list is empty, which has the same effect as
            /// clearing it.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }

            /// <summary>
            /// Appends a text title with the given timing, text, colours, font, grid position and x
            /// range. Draw shows the first title in list order whose window contains the current
            /// second.
            /// </summary>
            public void AddLast(int i_start,
                                int i_duration,
                                string stext,
                                bool bPaintBG,
                                Color colorText,
                int ipostext,
                string sfontName,
                int ifontSize,
                int ixstart,
                int ixend,
                Color colorTextBG)
            {
                TextTitleUnit3 unit2 = new TextTitleUnit3();

                unit2.i_start_in_seconds = i_start;
                unit2.i_duration_in_seconds = i_duration;
                unit2.stext = stext;
                unit2.bPaintBG = bPaintBG;
                unit2.colorText = colorText;
                unit2.iposoftext = ipostext;
                unit2.fontName = sfontName;
                unit2.ifontSize = ifontSize;
                unit2.i_x_start_in_image = ixstart;
                unit2.i_x_end_in_image = ixend;
                unit2.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(unit2);
            }

            /// <summary>
            /// Takes the images and timing, the clock start in milliseconds, the title and
            /// animation lists, the recording size and the play size. It sets up the drawing area,
            /// the strip geometry and private copies of both lists.
            /// </summary>
            public SlideWipeHorizontalTransition( Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base (fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                
                // At least one image is needed to size the drawing area; passing null for both
                // throws.
                if ( bg == null && fg == null )
                    throw new ArgumentNullException( "Either the foreground or background image must be non-null for fade transition", (Exception)null );

                // With no back image, a blank 32-bit ARGB bitmap the size of the front takes its
                // place, so Draw always has a back image to fade.
                if ( bg == null )
                {
                    _clientRectangle = new Rectangle( 0, 0, fg.Width, fg.Height );
                    _back = new Bitmap( _clientRectangle.Width, _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb );
                }
                else
                {
                    // Reading the size of a GDI+ bitmap can throw InvalidOperationException while
                    // the bitmap is in use elsewhere. The loop sleeps one second and retries with
                    // no limit until the read succeeds.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }

                {
                   // Splits the width into four equal full-height strips; a width of 800 gives
                   // strips starting at x = 0, 200, 400 and 600, each 200 wide.
                   int width = _clientRectangle.Width/4;
              
                   int i1;
              
                   int x1 = 0;
                   
                   for (i1 = 0; i1 < 4; i1++)
                   {
                       _blackRectangle[i1].X = x1;
                       _blackRectangle[i1].Width = width;
                       _blackRectangle[i1].Y = 0;
                       _blackRectangle[i1].Height = _clientRectangle.Height;
                       x1 = x1 + width;
                   }
                }

               
         // A new ColorMatrix is the identity, so the back image draws unchanged until Start and
         // Step set its alpha.
         _cmBg = new ColorMatrix();

                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;

                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;

                i_play_width2= i_play_width;
                i_play_height2 = i_play_height;

                  // The title list is emptied before the copy, so only the titles passed in are
                  // kept.
                  EmptyListTextTitles();

                  // Each title is copied into a new unit through AddLast, so later changes to the
                  // caller's title list do not reach this transition.
                  for (int i = 0; i < List_Text_Titles.Count; i++)
                  {

                    TextTitleUnit3 tu3 = List_Text_Titles.ElementAt(i);
              
                    AddLast(tu3.i_start_in_seconds,
                          tu3.i_duration_in_seconds,
                          tu3.stext,
                          tu3.bPaintBG,
                          tu3.colorText,
                          tu3.iposoftext,
                          tu3.fontName,
                          tu3.ifontSize,
                          tu3.i_x_start_in_image,
                          tu3.i_x_end_in_image,
                          tu3.colorTextBG);
                  }

                  // Each animation unit is rebuilt as a new unit, but its image list still points
                  // at the caller's LinkedList.
                  for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                  {

                      AnimationUnit3 au3 = List_Animation_Titles_Orig.ElementAt(i);

                      AddLastAnimation(au3.i_start_in_seconds,
                                       au3.i_duration_in_seconds,
                                       au3.i_x_start_in_image,
                                       au3.i_x_end_in_image,
                                       au3.i_type,
                                       au3.i_quantity,
                                       au3.i_size,
                                       au3.b_Loaded_For_Animation_to_Play,
                                       au3.List_Animation_Images);
                  }

            }

            /// <summary>
            /// Timer callback, run on a thread-pool thread. It does nothing until a transition is
            /// running and not finished, and nothing while paused. Any exception thrown inside is
            /// swallowed.
            /// </summary>
            private void Timer( object state )
            {

                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && _finished == false)
                        {
                            if (!_paused)
                            {
                                // Step may return early when no frame has been drawn since the
                                // last step, but the clock below still advances on that tick.
                                Step();

                                if (_recordingmode)
                                {
                                    // While recording, the clock moves by the fSpeedFactor setting
                                    // on each 1 ms tick instead of by the step time.
                                    istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
                                }
                                else
                                {
                                    istartcurrentms = istartcurrentms + _stepTime;
                                }
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Creates the tick timer and resets the wipe to nothing revealed and the back image to
            /// full opacity. Ticks that arrive before the transitioning flag is set do nothing in
            /// Timer.
            /// </summary>
            public override void Start( )
            {
                lock ( _sync )
                {
                    if (_recordingmode)
                    {
                        // Recording mode ticks every millisecond. The timer may fire before this
                        // lock is released, but its callback then waits on _sync.
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }

                    _distance = 0;
                    _cmBg.Matrix33 = 1;
                }

                base.Start( );
            }

            /// <summary>
            /// Advances the wipe by one step time and recomputes the reveal distance and the
            /// background fade, at most once per drawn frame.
            /// </summary>
            public override void Step( )
            {

                lock ( _sync )
                {
                    // iFrame starts at 0 and iFrameNext at 1, so no step happens until Draw has
                    // rendered at least one frame.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext++;

                    // When the step counter reaches transitionTime / stepTime (integer division,
                    // e.g. 1000 / 50 = 20), _currentStep jumps to the full time, and the addition
                    // below pushes it past, so distance and fade both land at their maximum.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep = (int) (_currentStep + _stepTime);
                    // The multiplication happens before the division in integer arithmetic. For
                    // example, a width of 800, a step of 250 and a time of 1000 give a distance of
                    // 200, and the Min caps it at the width.
                    _distance = Math.Min( _clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width );
                    _fade = Math.Min( 1.0f, _currentStep / ( float )_transitionTime );

                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // This check runs outside the lock. It pauses after the first step that gets past
                // the frame check, and the flag is cleared so the pause happens only once.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops further ticks, disposes the timer and clears the field, so calling Finish
            /// again skips the timer block and only calls base.Finish.
            /// </summary>
            public override void Finish( )
            {
                lock ( _sync )
                {
                    if ( _timer != null )
                    {
                        _timer.Change( Timeout.Infinite, Timeout.Infinite );
                        _timer.Dispose( );
                        _timer = null;
                    }
                }

                base.Finish( );
            }

            /// <summary>
            /// Paints one frame of the horizontal wipe: the back image at the faded opacity, then
            /// the front through the four strips, then the trial notice, titles and stickers, after
            /// which iFrame is incremented.
            /// </summary>
            public override void Draw( Graphics g )
            {

                lock ( _sync )
                {
                    if ( _transitioning )
                    {
                        // The message queue is pumped only when not recording, and it runs while
                        // _sync is held.
                        if (_recordingmode == false)
                        {
                            Application.DoEvents();
                        }

                        Rectangle srcRectF = _clientRectangle;
                        Rectangle dstRect;

                        if ( _back != null )
                        {
                            ImageAttributes imgAttribs = new ImageAttributes( );

                            imgAttribs.SetColorMatrix( _cmBg );
                            try
                            {
                                // Any exception from this draw is caught and only yields the
                                // thread, so the frame continues.
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imgAttribs);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            imgAttribs.Dispose( );
                        }

                        if (_front != null)
                        {
                            // Each strip shows distance / 4 pixels of the front, measured from its
                            // own left edge. Source and destination rectangles are the same, so
                            // the pixels are not scaled. With strips 200 wide and a distance of
                            // 400, each shows its leftmost 100 pixels.
                            for (int i = 0; i < 4; i++)
                            {
                                dstRect = new Rectangle();
                                dstRect = _blackRectangle[i];
                                // Integer division means a distance below 4 draws strips of zero
                                // width, so nothing of the front shows yet.
                                dstRect.Width = (int)(_distance / 4);
                                try
                                {
                                    g.DrawImage(_front, dstRect, dstRect, GraphicsUnit.Pixel);
                                }
                                catch
                                {
                                    System.Threading.Thread.Sleep(0);

                                }
                            }
                      }

                        // The red notice is drawn only when the trial flag and recording mode are
                        // both set.
                        if (_b_Trial && _recordingmode)
                        {
                            Font font1 = new Font("Arial", 20);
                            SolidBrush drawBrush1 = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", font1, drawBrush1, 0, 0);
                            drawBrush1.Dispose();
                            font1.Dispose();
                        }

                int i_play_width, i_play_height;
                // Recording lays out overlays at the stored recording size; on screen it uses the
                // Graphics' visible clip bounds.
                if (_recordingmode)
                {

                   i_play_width = irectw;
                   i_play_height = irecth;

                }
                else
                {
                  i_play_width = (int)g.VisibleClipBounds.Width;
                  i_play_height = (int)g.VisibleClipBounds.Height;
                }

                        
             for (int i = 0; i < List_Text_Titles_This.Count; i++)
             {
                      
               TextTitleUnit3  tu3 = List_Text_Titles_This.ElementAt(i);
                      
                       // The millisecond clock is truncated to whole seconds; the window check
                       // then counts the start second and excludes the end second.
                       int i_current_seconds = istartcurrentms / 1000;

                       if ((i_current_seconds >= tu3.i_start_in_seconds) && (i_current_seconds < (tu3.i_start_in_seconds + tu3.i_duration_in_seconds)))
                         {
                             SolidBrush solidbrush = new SolidBrush(tu3.colorText);
                   
                             Font stringFont = new Font(tu3.fontName, (int)tu3.ifontSize);
                             
                             SizeF sizef1 = g.MeasureString(tu3.stext, stringFont);
                   
                             int i_x1, i_y1;
                             i_x1 = i_y1 = 0;
                   
                             int i_offset_enc = 10;
                             // Grid positions 0 to 8 run row by row from top-left to bottom-right
                             // with a 10-pixel margin. Case 8 has no right margin, and unknown
                             // values leave the text at 0,0.
                             switch (tu3.iposoftext)
                             {
                                   case 0:
                                         i_x1 = i_y1 = i_offset_enc;
                                             break;
                                   case 1:
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = i_offset_enc;
                                             break;
                                   case 2:
                                         i_x1 = (int)((i_play_width - (sizef1.Width))) - i_offset_enc;
                                         i_y1 = i_offset_enc;
                                             break;
                                   case 3:
                                         i_x1 = i_offset_enc;
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 4:
                                         // Centring example: a play size of 800 by 600 and text
                                         // measuring 200 by 40 give x = 300 and y = 280.
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 5:
                                         i_x1 = (int)((i_play_width - (sizef1.Width))) - i_offset_enc;
                                         i_y1 = (int)((i_play_height - sizef1.Height)/2);
                                             break;
                                   case 6:
                                         i_x1 = i_offset_enc;
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                                   case 7:
                                         i_x1 = (int)((i_play_width - sizef1.Width)/2);
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                                   case 8:
                                         i_x1 = (int)((i_play_width - (sizef1.Width)));
                                         i_y1 = ((int)(i_play_height - sizef1.Height)) - i_offset_enc;
                                             break;
                              }
                   
                            // The optional background box is filled before the text, so the text
                            // is drawn on top of it.
                            if (tu3.bPaintBG == true)
                            {
                                 Rectangle r1 = new Rectangle(i_x1, i_y1, (int)(sizef1.Width), (int)(sizef1.Height));
                                 SolidBrush sbBg = new SolidBrush(tu3.colorTextBG);
                                 g.FillRectangle(sbBg, r1);
                                 sbBg.Dispose();
                            }
                   
                            g.DrawString(tu3.stext, stringFont, solidbrush, i_x1, i_y1);
                   
                            stringFont.Dispose();
                            solidbrush.Dispose();
                   
                            // Only the first title that is active at the current second is drawn.
                            break;
                             
                         }

                         
             }
 
               // Composes a sticker file path from the type (0 to 3) and opens the image, then
               // disposes it straight away. Unknown types skip the load.
               for (int i = 0; i < List_Animation_Titles.Count; i++)
               {
                AnimationUnit3 au3 = List_Animation_Titles.ElementAt(i);
          
                string sPathToFile = Path.GetDirectoryName(Application.ExecutablePath);
          
                 string sFullPath = "";
          
                switch (au3.i_type)
                {
                   case 0:
                          sFullPath = string.Format("{0}/animation-heart.png", sPathToFile);
                              break;
                   case 1:
                          sFullPath = string.Format("{0}/animation-gift.png", sPathToFile);
                              break;
                   case 2:
                          sFullPath = string.Format("{0}/animation-girlanda.png", sPathToFile);
                              break;
                   case 3:
                          sFullPath = string.Format("{0}/animation-balloon.png", sPathToFile);
                              break;
                  }
          
                  if (sFullPath != "")
                  {
                      using (global::System.Drawing.Image imgSticker = global::System.Drawing.Image.FromFile(sFullPath))
                      {
                      }
                  }
          
               }

               for (int i = 0; i < List_Animation_Titles.Count; i++)
               {
               AnimationUnit3 au3 = List_Animation_Titles.ElementAt(i);

                       // The loop ends at the first unloaded unit, so units listed after it are
                       // not drawn.
                       if ((au3.b_Loaded_For_Animation_to_Play) == false)
                       {
                           break;
                       }

                        int i_current_seconds = istartcurrentms / 1000;


                       if ((i_current_seconds >= au3.i_start_in_seconds) && (i_current_seconds < (au3.i_start_in_seconds + au3.i_duration_in_seconds)))
                      {
                            for (int j = 0; j < (int)(au3.List_Animation_Images.Count); j++)
                            {
                                 AnimationPNGUnit pu2 = au3.List_Animation_Images.ElementAt(j);
                   
                                 // The angle swings back and forth between -20 and 20 degrees, one
                                 // degree per frame, and reverses at each limit.
                                 if (pu2.b_angle_diminishing)
                                 {
                                     pu2.iangle--;
                                     if (pu2.iangle < -20)
                                     {
                                         pu2.iangle = pu2.iangle + 1;
                                         pu2.b_angle_diminishing = false;
                                     }
                                 }
                                 else
                                 {
                                     pu2.iangle++;
                                     if (pu2.iangle > 20)
                                     {
                                         pu2.iangle = pu2.iangle - 1;
                                         pu2.b_angle_diminishing = true;
                                     }
                                 }

                                 Image imageoriginal1 = RotateImage2(pu2.imageAnimation, pu2.iangle);

                                 // Drawn at x = ix and y = play height - fy. fy grows by f_y_step
                                 // after each draw, so the sticker moves up one step per frame.
                                 g.DrawImage(imageoriginal1, pu2.ix, i_play_height - pu2.fy);
                                 imageoriginal1.Dispose();
                   
                                 pu2.fy = pu2.fy + pu2.f_y_step;
                                 pu2.iy++;
                            }
                   
                            // Only the first unit with an active window is animated in each frame.
                            break;
                   
                      }
                }


                        // Lets the next Step proceed, which ties the wipe's progress to frames
                        // actually drawn.
                        iFrame++;
                    }
                    else
                    {
                        // When no transition is running, the finished state shows the front image
                        // and any other state shows the back image.
                        if ( _finished )
                            g.DrawImage( _front, 0, 0 );
                        else
                            g.DrawImage( _back, 0, 0 );
                    }
                }
            }

            /// <summary>
            /// Replaces both images and resizes the drawing area to the back image, or to the front
            /// if there is no back. The strip rectangles set in the constructor are not recomputed
            /// here.
            /// </summary>
            public override void Resize( Bitmap newFront, Bitmap newBack )
            {
                lock ( _sync )
                {
                    _front = newFront;
                    _back = newBack;

                    if ( _back == null )
                        _clientRectangle = new Rectangle( 0, 0, _front.Width, _front.Height );
                    else
                        _clientRectangle = new Rectangle( 0, 0, _back.Width, _back.Height );
                }

                // The change notification is raised outside the lock.
                RaiseChanged( );
            }
        }
        private partial class SlideWipeVerticalTransition : Transition
        {
            /// <summary>
            /// Height in pixels revealed across all four bands together, from 0 up to the client
            /// height.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            /// <summary>
            /// Its alpha entry is set to 1 - _fade in Step and applied to the back image.
            /// </summary>
            private System.Drawing.Imaging.ColorMatrix _cmBg;

            /// <summary>
            /// Transition progress from 0 to 1.
            /// </summary>
            private float _fade;

            private bool _b_Trial;

            private int _transitionTime;
            private int _stepTime;

            /// <summary>
            /// Holds the four full-width horizontal bands; only entries 0 to 3 are filled.
            /// </summary>
            private Rectangle[] _blackRectangle = new Rectangle[6];

            /// <summary>
            /// iFrame counts drawn frames and iFrameNext counts steps; a step proceeds only when
            /// iFrame is at least iFrameNext.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Millisecond clock that decides which titles and stickers are active; each unpaused
            /// tick advances it.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Layout size used for overlays while recording.
            /// </summary>
            int irectw, irecth;

            int i_play_width2, i_play_height2;

            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Clears only this transition's own animation list.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Appends an animation unit. The image list is stored by reference, so it is shared
            /// with whoever passed it in.
            /// </summary>
            public void AddLastAnimation(int i_start,
                                        int i_duration,
                                        int ixstart,
                                        int ixend,
                                        int i_type,
                                        int i_quantity,
                                        int i_size,
                                        bool b_Loaded_For_Animation_to_Play,
                                        LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 unit2 = new AnimationUnit3();
                unit2.i_start_in_seconds = i_start;
                unit2.i_duration_in_seconds = i_duration;
                unit2.i_x_start_in_image = ixstart;
                unit2.i_x_end_in_image = ixend;
                unit2.i_type = i_type;
                unit2.i_quantity = i_quantity;
                unit2.i_size = i_size;
                unit2.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                unit2.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(unit2);
            }

            /// <summary>
            /// Empties the private title list one node at a time.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }

            /// <summary>
            /// Appends a text title built from the given values; list order decides which active
            /// title wins.
            /// </summary>
            public void AddLast(int i_start,
                                int i_duration,
                                string stext,
                                bool bPaintBG,
                                Color colorText,
                int ipostext,
                string sfontName,
                int ifontSize,
                int ixstart,
                int ixend,
                Color colorTextBG)
            {
                TextTitleUnit3 unit2 = new TextTitleUnit3();

                unit2.i_start_in_seconds = i_start;
                unit2.i_duration_in_seconds = i_duration;
                unit2.stext = stext;
                unit2.bPaintBG = bPaintBG;
                unit2.colorText = colorText;
                unit2.iposoftext = ipostext;
                unit2.fontName = sfontName;
                unit2.ifontSize = ifontSize;
                unit2.i_x_start_in_image = ixstart;
                unit2.i_x_end_in_image = ixend;
                unit2.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(unit2);
            }

            /// <summary>
            /// Same inputs and setup as the horizontal wipe, but the front is revealed through four
            /// horizontal bands stacked top to bottom.
            /// </summary>
            public SlideWipeVerticalTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                // Throws when neither image is given, since no size can be taken.
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);

                // A missing back image is replaced by a blank ARGB bitmap the size of the front.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Retries reading the back image's size once a second for as long as it throws
                    // InvalidOperationException, which GDI+ raises while the bitmap is in use
                    // elsewhere.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                }

                {
                    // Splits the height into four equal full-width bands; a height of 600 gives
                    // bands at y = 0, 150, 300 and 450, each 150 tall.
                    int height = _clientRectangle.Height/4;

                    int i1;

                    int y1 = 0;

                    for (i1 = 0; i1 < 4; i1++)
                    {
                        _blackRectangle[i1].Y = y1;
                        _blackRectangle[i1].Height = height;
                        _blackRectangle[i1].X = 0;
                        _blackRectangle[i1].Width = _clientRectangle.Width;
                        y1 = y1 + height;
                    }
                }


                // The identity matrix leaves the back image unchanged until alpha is set.
                _cmBg = new ColorMatrix();

                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                iFrameNext = 1;

                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Clears the title list first so the copy starts from empty.
                EmptyListTextTitles();

                // Titles are copied field by field into new units, so later changes to the
                // caller's list are not seen here.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 tu3 = List_Text_Titles.ElementAt(i);

                    AddLast(tu3.i_start_in_seconds,
                          tu3.i_duration_in_seconds,
                          tu3.stext,
                          tu3.bPaintBG,
                          tu3.colorText,
                          tu3.iposoftext,
                          tu3.fontName,
                          tu3.ifontSize,
                          tu3.i_x_start_in_image,
                          tu3.i_x_end_in_image,
                          tu3.colorTextBG);
                }

                // Rebuilds each animation unit; the image lists remain shared with the original
                // units.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {

                    AnimationUnit3 au3 = List_Animation_Titles_Orig.ElementAt(i);

                    AddLastAnimation(au3.i_start_in_seconds,
                                     au3.i_duration_in_seconds,
                                     au3.i_x_start_in_image,
                                     au3.i_x_end_in_image,
                                     au3.i_type,
                                     au3.i_quantity,
                                     au3.i_size,
                                     au3.b_Loaded_For_Animation_to_Play,
                                     au3.List_Animation_Images);
                }

            }

            /// <summary>
            /// Thread-pool tick that steps the wipe and advances the clock while transitioning, not
            /// finished and not paused. Exceptions are discarded.
            /// </summary>
            private void Timer(object state)
            {

                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && _finished == false)
                        {
                            if (!_paused)
                            {
                                Step();

                                if (_recordingmode)
                                {
                                    // While recording, the clock moves by fSpeedFactor per tick;
                                    // otherwise it moves by the step time.
                                    istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
                                }
                                else
                                {
                                    istartcurrentms = istartcurrentms + _stepTime;
                                }
                            }
                        }
                    }
                }
                catch
                {

                }
            }

            /// <summary>
            /// Starts the timer (1 ms while recording, the step time otherwise) and resets the
            /// reveal to zero and the background to full opacity. All of this happens under _sync,
            /// so an early tick waits for the reset.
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
                    _cmBg.Matrix33 = 1;
                }

                base.Start();
            }

            /// <summary>
            /// Advances by one step time once Draw has caught up, then sets the revealed height and
            /// the background fade.
            /// </summary>
            public override void Step()
            {

                lock (_sync)
                {
                    // Returns until Draw has rendered a frame for the previous step; the first
                    // call returns at once because iFrame starts at 0.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext++;

                    // At step number transitionTime / stepTime, progress jumps to the full time
                    // plus one step, so the reveal reaches the full height and the fade reaches 1.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep = (int)(_currentStep + _stepTime);
                    // Example: a height of 600, a step of 500 and a time of 1000 give 600 * 500 /
                    // 1000 = 300 pixels revealed, capped at the full height.
                    _distance = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);
                    _fade = Math.Min(1.0f, _currentStep / (float)_transitionTime);

                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // Pauses once after the first step that passes the frame check, and clears the
                // flag so later steps run normally.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Halts and disposes the tick timer under the lock and sets it to null, so a later
            /// Finish skips this block; then base.Finish runs.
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
    }
}
#pragma warning restore 1591

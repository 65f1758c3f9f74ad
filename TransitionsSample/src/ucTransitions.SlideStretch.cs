/*
 * Implements slide and stretch transitions that animate from a background bitmap to a foreground
 * bitmap while overlaying timed text titles and rocking, rising animation images. The
 * bottom-left-to-top-right slide moves the background toward the top right while the foreground
 * comes in from the bottom left. The stretch transitions grow the foreground from the centre while
 * fading the background out. In the stretch classes, Start creates a threading timer whose
 * callback calls Step and advances a millisecond clock that decides which titles and animations
 * are active. Step advances only after Draw has counted a frame, so the timer cannot run ahead of
 * painting. All shared state is read and written under the _sync lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        private partial class SlideBottomLeftToTopRightTransition : Transition
        {
            /// <summary>
            /// Paints one frame. The background is offset by (_distanceX, -_distanceY) and faded
            /// through _cmBg, and the foreground is offset so that it reaches the origin once the
            /// offsets equal the client size. Then come the trial banner, the first active title
            /// and the first active loaded animation, and the frame is counted in iFrame. Outside a
            /// transition it paints only the finished front or the unstarted back.
            /// </summary>
            public override void Draw(Graphics g)
            {
                // Holding _sync for the whole frame keeps the timer thread from changing offsets,
                // alpha, the clock or the bitmaps while the frame is painted.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // Window messages are pumped only when not recording; this happens
                            // while _sync is held, so a timer tick waits until the frame is done.
                            Application.DoEvents();
                        }

                        Rectangle r0 = new Rectangle();
                        Rectangle r1 = new Rectangle();
                        r0 = _clientRectangle;
                        r0.Height = _clientRectangle.Height;
                        r0.Width = _clientRectangle.Width;
                        // r1 keeps the client size and is shifted right by _distanceX and up by
                        // _distanceY, so the background moves toward the top right as the offsets
                        // grow.
                        r1 = r0;
                        r1.X = _distanceX;
                        r1.Y = -1 * _distanceY;


                        if (_back != null)
                        {
                            ImageAttributes at = new ImageAttributes();
                            // Matrix33 of _cmBg is the alpha factor, so the background fades while
                            // it moves.
                            at.SetColorMatrix(_cmBg);
                            try
                            {
                                // The source is the whole client-sized region at the image origin;
                                // if the draw throws, the background is left out of this frame and
                                // painting goes on.
                                g.DrawImage(_back, r1, r0.X, r0.Y, r0.Width, r0.Height, GraphicsUnit.Pixel, at);
                            }
                            catch (Exception k)
                            {
                                Thread.Sleep(0);
                            }

                            at.Dispose();
                        }


                        r0 = _clientRectangle;
                        r0.X = 0;
                        r0.Y = 0;
                        r0.Width = _clientRectangle.Width;
                        r0.Height = _clientRectangle.Height;
                        // Example with an 800x600 client: at offsets (0,0) the front sits at
                        // (-800, 600), wholly off the bottom-left corner; at (400,300) it is at
                        // (-400, 300); at (800,600) it covers the client at the origin.
                        r1.X = -1 * _clientRectangle.Width + _distanceX;
                        r1.Y = _clientRectangle.Height - _distanceY;
                        r1.Width = _clientRectangle.Width;
                        r1.Height = _clientRectangle.Height;
                       

                        if (_front != null)
                        {
                            try
                            {
                                  // No ImageAttributes here, so the foreground is drawn fully
                                  // opaque.
                                  g.DrawImage(_front, r1, r0, GraphicsUnit.Pixel);
                            }
                            catch (Exception k)
                            {
                                Thread.Sleep(0);
                            }
                        }





                        // The red banner appears only when a trial run is being recorded, not in
                        // on-screen preview. It goes in the top-left corner before the titles, so
                        // a title placed there paints over it.
                        if (_b_Trial && _recordingmode)
                        {
                            Font f = new Font("Arial", 20);
                            SolidBrush s = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, s, 0, 0);

                            s.Dispose();
                            f.Dispose();
                        }
                        int irw;
                        int irh;

                        // Titles are laid out against the recording frame size when recording,
                        // otherwise against the visible clip of the target Graphics.
                        if (_recordingmode)
                        {
                            irw = irectw;
                            irh = irecth;
                        }
                        else
                        {
                            irw = (int)g.VisibleClipBounds.Width;
                            irh = (int)g.VisibleClipBounds.Height;
                        }

                        for (int i = 0; i < this.List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);
                            // This is whole seconds, truncated, so 5999 counts as 5. The start
                            // counts and the end does not: a title with start 5 and duration 3
                            // is shown while this is 5, 6 or 7.
                            int curms = istartcurrentms / 1000;
                            
      
                            
                            if (curms >= ttu.i_start_in_seconds && curms < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                            {
                                SolidBrush currentbrush = new SolidBrush(ttu.colorText);
                                Font currentfont = new Font(ttu.fontName, ttu.ifontSize);

                                // The measured size drives both the placement and the optional
                                // background box.
                                SizeF sf = g.MeasureString(ttu.stext, currentfont);

                                int qx = 0, qy = 0;
                                qx = qy = 0;
                                int ibigfont = 10;



                                // iposoftext picks a cell of a three-by-three grid, row by row
                                // from top-left (0) to bottom-right (8); any other value leaves
                                // the text at (0,0). Example: irw 800 and text width 200 give qx
                                // 300 for the centred cases 1, 4 and 7. Text wider than irw gives
                                // a negative qx and is cut off on the left.
                                switch (ttu.iposoftext)
                                {
                                    case 0:
                                        qx = qy = ibigfont;
                                        break;
                                    case 1:
                                        qx = (int)((irw - sf.Width) / 2f);
                                        qy = ibigfont;
                                        break;
                                    case 2:
                                        qx = (int)(irw - sf.Width) - ibigfont;
                                        qy = ibigfont;
                                        break;
                                    case 3:
                                        qx = ibigfont;
                                        qy = (int)(((irh - sf.Height)) / 2f);
                                        break;
                                    case 4:
                                        qx = (int)((irw - sf.Width) / 2f);
                                        qy = (int)(((irh - sf.Height)) / 2f);
                                        break;
                                    case 5:
                                        qx = (int)(irw - sf.Width) - ibigfont;
                                        qy = (int)(((irh - sf.Height)) / 2f);
                                        break;
                                    case 6:
                                        qx = ibigfont;
                                        qy = (int)(irh - sf.Height) - ibigfont;
                                        break;
                                    case 7:
                                        qx = (int)((irw - sf.Width) / 2f);
                                        qy = (int)(irh - sf.Height) - ibigfont;
                                        break;
                                    case 8:
                                        qx = (int)((irw - sf.Width));
                                        qy = (int)(irh - sf.Height) - ibigfont;
                                        break;

                                }
                                // The box is exactly the measured text size at the text origin and
                                // is filled first, so the text sits on top of it.
                                if (ttu.bPaintBG)
                                {
                                    Rectangle rr = new Rectangle(qx,qy,(int)sf.Width,(int)sf.Height);
                                    SolidBrush sb_rect = new SolidBrush(ttu.colorTextBG);

                                    g.FillRectangle(sb_rect, rr);



                                    sb_rect.Dispose();
                                }


                                g.DrawString(ttu.stext, currentfont, currentbrush, qx, qy);



                                currentfont.Dispose();
                                currentbrush.Dispose();
                               
                                // Only the first active title in list order is drawn, so
                                // overlapping titles do not stack.
                                break;

                                }
                        }


                        //for animations, loading from disk


                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            // For each unit, the file for its i_type (0 to 3) in the executable's
                            // folder is opened and disposed at once without being drawn. This
                            // repeats on every frame, and an exception from Image.FromFile is not
                            // caught here, so it leaves Draw.
                            AnimationUnit3 atu = List_Animation_Titles.ElementAt(i);
                            string sexe = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                            string sx_resource = "";
                            switch (atu.i_type)
                            {
                                case 0:
                                    sx_resource = string.Format("{0}/animation-heart.png", sexe);
                                    break;
                                case 1:
                                    sx_resource = string.Format("{0}/animation-gift.png", sexe);
                                    break;
                                case 2:
                                    sx_resource = string.Format("{0}/animation-girlanda.png", sexe);
                                    break;
                                case 3:
                                    sx_resource = string.Format("{0}/animation-balloon.png", sexe);
                                    break;
                            }

                            Image im = Image.FromFile(sx_resource);
                            im.Dispose();
                        }





                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 atu = List_Animation_Titles.ElementAt(i);
                            // The scan ends at the first unit not flagged as loaded, so units
                            // after it are not played even if they are loaded.
                            if (!atu.b_Loaded_For_Animation_to_Play)
                                break;
                            int curms = istartcurrentms / 1000;
                            // This uses the same whole-second window as the titles. Only the
                            // first active unit is drawn.
                            if (curms >= atu.i_start_in_seconds && curms < atu.i_start_in_seconds + atu.i_duration_in_seconds)
                            {
                                for (int j = 0; j < atu.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit apngu = atu.List_Animation_Images.ElementAt(j);

                                    // The angle moves one degree per call in the current
                                    // direction; passing -20 or 20 steps it back and flips the
                                    // direction. Example: at -20 while diminishing, it goes to
                                    // -21, returns to -20 and the flag clears, so the next call
                                    // gives -19.
                                    if (apngu.b_angle_diminishing)
                                    {
                                        apngu.iangle--;
                                        if (apngu.iangle < -20)
                                        {
                                            apngu.iangle++;
                                            apngu.b_angle_diminishing = false;
                                        }

                                    }
                                    else
                                    {
                                        apngu.iangle++;
                                        if (apngu.iangle > 20)
                                        {
                                            apngu.iangle--;
                                            apngu.b_angle_diminishing = true;
                                        }

                                    }

                                    // RotateImage2 returns a separate image for the current angle,
                                    // which is disposed right after drawing.
                                    Image imout2 = RotateImage2(apngu.imageAnimation, apngu.iangle);


                                    // y is measured up from the bottom of the layout height; fy
                                    // grows by f_y_step after each draw, so the image climbs by
                                    // that step per frame.
                                    g.DrawImage(imout2, apngu.ix, irh - apngu.fy);
                                    imout2.Dispose();

                                    apngu.fy += apngu.f_y_step;
                                    apngu.iy++;
                                }
                                break;
                            }
                        }

                        // Frames are counted only while transitioning, after everything else is
                        // painted.
                        iFrame++;
                    }
                    else
                    {
                        if (_finished)
                        {
                            // Before and after a transition only one bitmap is shown, at the
                            // origin and without fading: the front once finished, otherwise the
                            // back.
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
            /// Swaps in the new bitmaps and takes the client rectangle from the back if there is
            /// one, else from the front. RaiseChanged runs after the lock is released, so other
            /// threads can take _sync while handlers run.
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
        /// Stretches the foreground horizontally from a centre line to the full width while fading
        /// the background to transparent, over _transitionTime milliseconds in ticks of _stepTime.
        /// It uses the same title and animation overlays as the other transitions.
        /// </summary>
        private class SlideStretchHorizontalTransition : Transition
        {
            /// <summary>
            /// Width of the drawn foreground band, from 0 at Start up to the client width.
            /// </summary>
            private int _distance;
            /// <summary>
            /// Size of the back image, or of the front when there is no back; all geometry in Step
            /// and Draw derives from it.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Created in Start to drive Step; Finish stops it, disposes it and sets it to null.
            /// </summary>
            private Timer _timer;
            /// <summary>
            /// Only Matrix33, the alpha factor, is changed: it is 1 at Start and falls to 0 as
            /// _fade reaches 1.
            /// </summary>
            private ColorMatrix _cmBg;
            /// <summary>
            /// _currentStep divided by _transitionTime, capped at 1.
            /// </summary>
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame counts frames drawn during the transition, and iFrameNext is the count Step
            /// waits for, so each advance needs at least one Draw since the previous one.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds, seeded by the constructor and advanced by each timer
            /// tick; Draw turns it into whole seconds to choose titles and animations.
            /// </summary>
            int istartcurrentms;
            /// <summary>
            /// Recording frame size, used to lay out titles and animations when _recordingmode is
            /// set.
            /// </summary>
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// This transition's own title list, filled by the constructor through AddLast; Draw
            /// tests it in order.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Clears the unit list only; the image lists the units referred to are not touched.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Wraps the values in a new AnimationUnit3 and appends it. The image list is stored by
            /// reference, so the unit and the caller hold the same LinkedList object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
        {
            
                AnimationUnit3 atu = new AnimationUnit3();
                atu.i_start_in_seconds = i_start;
                atu.i_duration_in_seconds = i_duration;
                atu.i_x_start_in_image = ixstart;
                atu.i_x_end_in_image = ixend;
                atu.i_type = i_type;
                atu.i_quantity = i_quantity;
                atu.i_size = i_size;
                atu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                atu.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(atu);
               
        }

            /// <summary>
            /// Removes titles from the front until none remain; an empty list is left as it is.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the values and appends it, so insertion order is
            /// the order in which Draw tests titles, and the earliest active one wins.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext,bool bPaintBG,Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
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
                List_Text_Titles_This.AddLast(ttu);
            }

            /// <summary>
            /// Either image may be null, but not both. The base receives the shared arguments, and
            /// this class keeps its own copies of the times, the starting clock, the recording size
            /// and the title and animation lists.
            /// </summary>
            public SlideStretchHorizontalTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep,bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw,int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // With both images null there is nothing to size the client rectangle from.
                if (bg == null && fg == null)
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);
                }

                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    // With no back image, a new 32-bit ARGB bitmap of the front's size becomes the
                    // back, so Draw's background branch always has a bitmap to fade.
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading a GDI+ bitmap's size can throw InvalidOperationException while
                    // another thread is using the bitmap. The read is retried once a second with
                    // no limit, blocking the constructor until it succeeds.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }

                // A new ColorMatrix is the identity, so the background is unchanged until Step
                // sets the alpha.
                _cmBg = new ColorMatrix();

        
                _b_Trial = m_b_trial;

                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                // The clock starts at the caller's position, in milliseconds.
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                EmptyListTextTitles();
                // Titles are copied into new units in source order.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(i);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);
                    
                }

                // Each animation gets a new unit, but its image list is the caller's list object,
                // not a copy.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 atu = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(atu.i_start_in_seconds, atu.i_duration_in_seconds, atu.i_x_start_in_image, atu.i_x_end_in_image, atu.i_type, atu.i_quantity, atu.i_size, atu.b_Loaded_For_Animation_to_Play, atu.List_Animation_Images);
                }

        }

            /// <summary>
            /// Runs on a thread-pool thread at each tick. Under _sync, and only while
            /// transitioning, not finished and not paused, it calls Step and moves the clock on: by
            /// the fSpeedFactor setting when recording, else by _stepTime. The clock moves even
            /// when Step returns early because no frame was drawn. Any exception is swallowed, so
            /// the timer keeps firing.
            /// </summary>
            private void Timer(object state)
            {

                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            // Step takes _sync again, which does not block because the lock is
                            // re-entrant on the same thread.
                            Step();
                            if (_recordingmode)
                            {
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor; ; //because after script there different speed...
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
            /// Creates the timer, resets the fade and width under the lock, and then calls
            /// base.Start. Ticks do nothing while _transitioning is false, because the callback
            /// checks it.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // When recording, the timer ticks every millisecond, but Step still
                        // advances at most once per drawn frame, so recording runs as fast as
                        // frames are painted rather than at wall-clock speed.
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }
                    // Initialize the variables
                    _cmBg.Matrix33 = 1.0f;

                    // Zero width and full background alpha mean a Draw before the first Step shows
                    // only the background.
                    _distance = 0;
                }

                base.Start();
            }

            /// <summary>
            /// Advances one step only if a frame has been drawn since the last advance, then
            /// derives the band width and the background alpha from _currentStep.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    

                    // Example: after construction iFrame is 0 and iFrameNext is 1, so a tick
                    // before the first Draw returns here. After one Draw, iFrame is 1, the step
                    // runs and iFrameNext becomes 2.
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;



                    // Take care of roundoff errors
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        // Example: 1000 ms in 40 ms steps gives 25, so when iFrameNext reaches 25,
                        // _currentStep jumps to 1000 and the addition below makes 1040, which the
                        // caps bring back to full width and full fade. Both times are divisors
                        // here and must be nonzero.
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;

                    // Example: width 800 and _currentStep 400 of 1000 give 320 pixels. Multiplying
                    // before dividing keeps integer precision, and the product must stay within
                    // int range.
                    _distance = Math.Min((_clientRectangle.Width * _currentStep) / _transitionTime, _clientRectangle.Width);

                    _fade = Math.Min(1.0f, ((float)_currentStep) / ((float)_transitionTime));

                    // The background alpha is what remains of the fade: a fade of 0.4 leaves 0.6,
                    // and a full fade makes the background transparent.
                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // Reached only when a step actually advanced. It pauses after that one step and
                // clears the request, so the pause happens once; later ticks then skip Step
                // because _paused is set.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                // base.Step runs after this method's own lock is released, though a tick still
                // holds _sync from Timer.
                base.Step();
            }

            /// <summary>
            /// Stops the timer from firing again, disposes it and clears the field, so a second
            /// call skips that part; base.Finish runs after the lock is released.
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
            /// Paints the faded background over the client rectangle, then the whole front image
            /// squeezed into a centred band _distance pixels wide and full height. Then come the
            /// trial banner, the first active title and the first active loaded animation. Finally
            /// the frame is counted so the next Step can run.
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



                        Rectangle r0 = _clientRectangle;
                         Rectangle r1 = r0;

                         if (_back != null)
                         {
                             ImageAttributes at = new ImageAttributes();
                             at.SetColorMatrix(_cmBg);
                             try
                             {
                                 // Drawn through ImageAttributes with _cmBg, so its alpha follows
                                 // 1 - _fade; if the draw throws, the background is left out of
                                 // this frame.
                                 g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, at);
                             }
                             catch(Exception k)
                             {
                                 Thread.Sleep(0);
                             }

                             

                             at.Dispose();
                         }



                         // Centres the band: width 800 and _distance 320 give X 240 and width 320.
                         // Integer halving drops the odd half pixel, so 321 also starts at 240.
                         r1.X = (_clientRectangle.Width / 2) - (_distance / 2);
                         r1.Width = _distance;

                         if (_front != null)
                         {
                             try
                             {
                                 // The source r0 is the whole front image, so the front is scaled
                                 // horizontally into the band rather than cropped; at _distance 0
                                 // nothing shows.
                                 g.DrawImage(_front, r1, r0, GraphicsUnit.Pixel);
                             }
                             catch (Exception k)
                             {
                                 Thread.Sleep(0);
                             }
                         }
                         // The same recording-only trial banner as in the slide transition.
                         if (_b_Trial && _recordingmode)
                         {
                             Font f = new Font("Arial", 20);
                             SolidBrush s = new SolidBrush(Color.Red);

                             g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f, s, 0, 0);

                             s.Dispose();
                             f.Dispose();
                         }


                         int irw;
                         int irh;

                         // Layout size is the recording frame when recording, otherwise the
                         // visible clip.
                         if (_recordingmode)
                         {
                             irw = irectw;
                             irh = irecth;
                         }
                         else
                         {
                             irw = (int)g.VisibleClipBounds.Width;
                             irh = (int)g.VisibleClipBounds.Height;
                         }
                         for (int i = 0; i < this.List_Text_Titles_This.Count; i++)
                         {
                             TextTitleUnit3 ttu = List_Text_Titles_This.ElementAt(i);
                             // Whole seconds, the start included, as in the other transitions.
                             int curms = istartcurrentms / 1000;



                             if (curms >= ttu.i_start_in_seconds && curms < ttu.i_start_in_seconds + ttu.i_duration_in_seconds)
                             {
                                 SolidBrush currentbrush = new SolidBrush(ttu.colorText);
                                 Font currentfont = new Font(ttu.fontName, ttu.ifontSize);

                                 SizeF sf = g.MeasureString(ttu.stext, currentfont);
                                 int qx = 0, qy = 0;
                                 qx = qy = 0;
                                 int ibigfont = 10;



                                 // Same nine-cell placement; example: irh 600 and text height 40
                                 // give qy 280 for the middle row, cases 3 to 5.
                                 switch (ttu.iposoftext)
                                 {
                                     case 0:
                                         qx = qy = ibigfont;
                                         break;
                                     case 1:
                                         qx = (int)((irw - sf.Width) / 2f);
                                         qy = ibigfont;
                                         break;
                                     case 2:
                                         qx = (int)(irw - sf.Width) - ibigfont;
                                         qy = ibigfont;
                                         break;
                                     case 3:
                                         qx = ibigfont;
                                         qy = (int)(((irh - sf.Height)) / 2f);
                                         break;
                                     case 4:
                                         qx = (int)((irw - sf.Width) / 2f);
                                         qy = (int)(((irh - sf.Height)) / 2f);
                                         break;
                                     case 5:
                                         qx = (int)(irw - sf.Width) - ibigfont;
                                         qy = (int)(((irh - sf.Height)) / 2f);
                                         break;
                                     case 6:
                                         qx = ibigfont;
                                         qy = (int)(irh - sf.Height) - ibigfont;
                                         break;
                                     case 7:
                                         qx = (int)((irw - sf.Width) / 2f);
                                         qy = (int)(irh - sf.Height) - ibigfont;
                                         break;
                                     case 8:
                                         qx = (int)((irw - sf.Width));
                                         qy = (int)(irh - sf.Height) - ibigfont;
                                         break;

                                 }
                                 if (ttu.bPaintBG)
                                 {
                                     Rectangle rr = new Rectangle(qx,qy,(int)sf.Width,(int)sf.Height);
                                     SolidBrush sb_rect = new SolidBrush(ttu.colorTextBG);

                                     g.FillRectangle(sb_rect, rr);



                                     sb_rect.Dispose();
                                 }


                                 g.DrawString(ttu.stext, currentfont, currentbrush, qx, qy);


                                 currentfont.Dispose();
                                 currentbrush.Dispose();
                                
                                 // Only the earliest active title in list order is drawn.
                                 break;
                             }
                         }



                        //for animations, loading from disk


                         for (int i = 0; i < List_Animation_Titles.Count; i++)
                         {
                             // Each unit's image file is opened and disposed on every frame
                             // without being drawn; if Image.FromFile throws here, the exception
                             // leaves Draw.
                             AnimationUnit3 atu = List_Animation_Titles.ElementAt(i);
                             string sexe = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                             string sx_resource = "";
                             switch (atu.i_type)
                             {
                                 case 0:
                                     sx_resource = string.Format("{0}/animation-heart.png",sexe);
                                     break;
                                 case 1:
                                     sx_resource = string.Format("{0}/animation-gift.png", sexe);
                                     break;
                                 case 2:
                                     sx_resource = string.Format("{0}/animation-girlanda.png", sexe);
                                     break;
                                 case 3:
                                     sx_resource = string.Format("{0}/animation-balloon.png", sexe);
                                     break;
                             }

                             Image im = Image.FromFile(sx_resource);
                             im.Dispose();
                         }




                         for (int i = 0; i < List_Animation_Titles.Count; i++)
                         {
                             AnimationUnit3 atu = List_Animation_Titles.ElementAt(i);
                             // The first unit not flagged as loaded ends the scan.
                             if (!atu.b_Loaded_For_Animation_to_Play)
                                 break;
                             int curms = istartcurrentms / 1000;
                             if (curms >= atu.i_start_in_seconds && curms < atu.i_start_in_seconds + atu.i_duration_in_seconds)
                             {
                                 // Each image of the first active unit is rocked by one degree and
                                 // raised by f_y_step, as in the slide transition.
                                 for (int j = 0; j < atu.List_Animation_Images.Count; j++)
                                 {
                                     AnimationPNGUnit apngu = atu.List_Animation_Images.ElementAt(j);

                                     if (apngu.b_angle_diminishing)
                                     {
                                        apngu.iangle--;
                                        if (apngu.iangle < -20)
                                        {
                                            apngu.iangle++;
                                            apngu.b_angle_diminishing = false;
                                        }

                                     }
                                     else
                                     {
                                        apngu.iangle++;
                                        if (apngu.iangle > 20)
                                        {
                                            apngu.iangle--;
                                            apngu.b_angle_diminishing = true;
                                        }

                                     }
                                     
                                     Image imout2 = RotateImage2(apngu.imageAnimation, apngu.iangle);



                                     // The top-left corner goes at (ix, irh - fy): with irh 600
                                     // and fy 50, the image top is 50 pixels above the bottom of
                                     // the layout area.
                                     g.DrawImage(imout2, apngu.ix, irh - apngu.fy); 
                                     imout2.Dispose();
                                     
                                     apngu.fy += apngu.f_y_step;

                                     apngu.iy++;
                                 }
                                 break;
                             }
                         }

                       
                        // Lets the next Step pass its frame gate.
                        iFrame++;
                    }
                    else
                    {
                        // With no transition running, the finished state shows the front and the
                        // unstarted state the back.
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
            /// Swaps the bitmaps and recomputes the client rectangle under the lock. _distance
            /// keeps its old value until the next Step recomputes it from the new width.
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

        private partial class SlideStretchVerticalTransition : Transition
        {
            /// <summary>
            /// Current foreground extent, from 0 at Start up to the client height.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private Timer _timer;
            /// <summary>
            /// Only Matrix33, the alpha factor, is changed by Start and Step.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame and iFrameNext form the same once-per-drawn-frame gate as in the horizontal
            /// class.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds, advanced by Timer and turned into whole seconds for
            /// titles and animations.
            /// </summary>
            int istartcurrentms;
            int irectw;
            int irecth;
            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// Clears only the unit list, not the image lists the units referred to.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Appends a new unit that shares the caller's image list object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
            {

                AnimationUnit3 atu = new AnimationUnit3();
                atu.i_start_in_seconds = i_start;
                atu.i_duration_in_seconds = i_duration;
                atu.i_x_start_in_image = ixstart;
                atu.i_x_end_in_image = ixend;
                atu.i_type = i_type;
                atu.i_quantity = i_quantity;
                atu.i_size = i_size;
                atu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                atu.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(atu);

            }
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Empties the title list one node at a time from the front.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Appends a new title unit; list order decides which active title wins.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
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
                List_Text_Titles_This.AddLast(ttu);
            }
            /// <summary>
            /// Throws when both images are null, sizes the client rectangle from the back or else
            /// the front, and copies the timing values, clock, recording size and both lists.
            /// </summary>
            public SlideStretchVerticalTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new System.ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);
                }


                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    // With no back image, a new ARGB bitmap of the front's size becomes the back.
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Retries reading the back's size once a second, with no limit, while GDI+
                    // reports the bitmap in use elsewhere.
                    while (true)
                    {
                        try
                        {
                            _clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }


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
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ttu = List_Text_Titles.ElementAt(i);
                    AddLast(ttu.i_start_in_seconds, ttu.i_duration_in_seconds, ttu.stext, ttu.bPaintBG, ttu.colorText, ttu.iposoftext, ttu.fontName, ttu.ifontSize, ttu.i_x_start_in_image, ttu.i_x_end_in_image, ttu.colorTextBG);

                }

                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 atu = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(atu.i_start_in_seconds, atu.i_duration_in_seconds, atu.i_x_start_in_image, atu.i_x_end_in_image, atu.i_type, atu.i_quantity, atu.i_size, atu.b_Loaded_For_Animation_to_Play, atu.List_Animation_Images);
                }

            }

            /// <summary>
            /// Under _sync, while transitioning, not finished and not paused, it calls Step and
            /// advances the clock by fSpeedFactor when recording or by _stepTime otherwise. The
            /// clock advances even when Step is held back by the frame gate, and exceptions are
            /// swallowed.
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
                                istartcurrentms += TransitionsSample.Properties.Settings.Default.fSpeedFactor; ; //because after script there different speed...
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
            /// Creates the timer, resets alpha to 1 and _distance to 0 under the lock, and then
            /// calls base.Start.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // One-millisecond ticks when recording; the frame gate in Step still
                        // limits advances to one per drawn frame.
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }
                    // Initialize the variables
                    _cmBg.Matrix33 = 1.0f;

                    _distance = 0;
                }

                base.Start();
            }

            /// <summary>
            /// Same frame-gated advance as the horizontal class, measured against the client
            /// height.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {



                    // Returns until Draw has raised iFrame to iFrameNext.
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;



                    // Take care of roundoff errors
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        // Jumps _currentStep to the full time on the final planned step; the
                        // addition below then overshoots, and the caps absorb it.
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;

                    // Example: height 600 and _currentStep 250 of 1000 give 150 pixels, capped at
                    // the full height.
                    _distance = Math.Min((_clientRectangle.Height * _currentStep) / _transitionTime, _clientRectangle.Height);

                    _fade = Math.Min(1.0f, ((float)_currentStep) / ((float)_transitionTime));

                    // Background alpha falls as the fade rises: at fade 0.25 it is 0.75.
                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // Pauses once after a step that actually advanced, then clears the request.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops and disposes the timer once, sets the field to null, and calls base.Finish
            /// after the lock is released.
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

/*
 * Three wedge and spiral transitions for ucTransitions live here: a clockwise wedge wipe (only its
 * drawing and resize code), a counterclockwise wedge wipe, and a spiralling slide whose Step
 * computes offsets, an angle and a fade. Each constructor copies the caption list and sizes the
 * client rectangle. Start creates a System.Threading.Timer whose ticks call Step under the shared
 * _sync lock and advance a millisecond caption clock. Step changes the shared state (wedge angle,
 * fade, color matrix) only after Draw has raised iFrame to iFrameNext, so it advances at most once
 * per painted frame. Draw paints captions, the fading background, the clipped foreground, then
 * captions again. Finish stops the timer.
 */
using AForge.Video.VFW;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Transitions
{



    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
     




        private partial class SlideWipeRotationClockwiseTransition : Transition
        {
            /// <summary>
            /// Paints one frame under _sync. While transitioning it draws captions, the faded back
            /// image, and the front image clipped to a wedge from angle 0 to dangle. It then draws
            /// the notice and the captions again, and finally bumps iFrame so the next Step can
            /// run. Before and after the transition it draws only one whole image.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                // Holding _sync for the whole frame keeps Step on the timer thread from changing
                // dangle or the color matrix halfway through a paint.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            // The UI message queue is pumped only during live preview;
                            // recording-mode frames are painted without it.
                            Application.DoEvents();
                        }

                        Rectangle client = _clientRectangle;

                        // This first caption pass is painted before the images, so the back and
                        // front images drawn next cover it.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 txt = List_Text_Titles_This.ElementAt<TextTitleUnit3>(ii);
                            // istartcurrentms is the caption clock in milliseconds, advanced by
                            // the timer; integer division turns 4999 into second 4.
                            int ilolou = istartcurrentms / 1000;
                            // Whole seconds, the start included: start 2 and duration 3 shows
                            // from 2000 to 4999 ms. Only the first match is drawn.
                            if (ilolou >= txt.i_start_in_seconds && ilolou < (txt.i_start_in_seconds + txt.i_duration_in_seconds))
                            {
                                SolidBrush p = new SolidBrush(txt.colorText);
                                Font f = new Font(txt.fontName, txt.ifontSize);



                                // The text is measured with the same font so the switch below can
                                // center or right-align it against the frame size.
                                System.Drawing.SizeF size = g.MeasureString(txt.stext, f);
                                int i, j;
                                i = j = 0;
                                int ispace = 10;
                                int irw, irh;

                                // In recording mode captions are placed against irectw and irecth
                                // rather than the client rectangle, so their positions follow that
                                // frame size even if the bitmaps differ.
                                if (_recordingmode)
                                {
                                    irw = irectw;
                                    irh = irecth;

                                }
                                else
                                {
                                    irw = _clientRectangle.Width;
                                    irh = _clientRectangle.Height;
                                }

                                // iposoftext picks a cell of a 3 by 3 grid, read row by row from
                                // top-left (0) to bottom-right (8), with a 10 pixel margin. For a
                                // frame 800 wide and text 200 wide, case 1 gives x = 300 and case
                                // 2 gives x = 590. Any other value leaves the text at (0, 0).
                                switch (txt.iposoftext)
                                {
                                    case 0:
                                        i = j = ispace;
                                        break;
                                    case 1:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = ispace;
                                        break;
                                    case 2:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = ispace;
                                        break;
                                    case 3:
                                        i = ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 4:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 5:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 6:
                                        i = ispace;
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 7:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 8:
                                        i = (int)((float)(irw - size.Width));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                }

                                // The optional box has exactly the measured text size at the text
                                // origin, so it sits directly behind the string.
                                if (txt.bPaintBG)
                                {
                                    Rectangle rect = new Rectangle(i, j, (int)size.Width, (int)size.Height);
                                    SolidBrush pbg = new SolidBrush(txt.colorTextBG);
                                    g.FillRectangle(pbg, rect);
                                    pbg.Dispose();

                                }

                                g.DrawString(txt.stext, f, p, (float)i, (float)j);

                                // The font and brush are created and disposed once per caption per
                                // frame, so nothing is kept between frames.
                                f.Dispose();
                                p.Dispose();

                                // Leaving the loop here means later captions that overlap in time
                                // are never shown; list order decides the winner.
                                break;
                            }
                        }

                        // The back image is drawn through _cmBg. Its Matrix33 entry scales alpha:
                        // 1 paints it opaque, 0 makes it invisible. Step sets it to 1 minus the
                        // fade.
                        if (_back != null)
                        {
                            ImageAttributes attributes = new ImageAttributes();
                            attributes.SetColorMatrix(_cmBg);
                            try
                            {
                                // The source rectangle is the client size in pixels and the target
                                // is the same rectangle, so a back image matching the client size
                                // is drawn unscaled.
                                g.DrawImage(_back, client, 0, 0, client.Width, client.Height, GraphicsUnit.Pixel, attributes);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }


                            attributes.Dispose();
                        }

                        if (_front != null)
                        {
                             // Builds a pie-slice outline from the image center to a far rim, used
                             // as the clip for the front image.
                             GraphicsPath myPath = new GraphicsPath();
                            List<Point> p = new List<Point>();

                           

                            // The radius is the larger side, which is always beyond the distance
                            // from center to corner. For 800 by 600 the corner is 500 away and the
                            // radius is 800, so the slice covers every pixel within its angle.
                            double iiradius = Math.Max(_clientRectangle.Width, _clientRectangle.Height);
                            // The center comes first, so closing the figure joins the rim back to
                            // it and forms a pie slice, not a chord.
                            p.Add(new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2));
                            
                           


                            
                                // Capping at 360 keeps the sweep to one full turn even when dangle
                                // is larger.
                                double UptoAngle = Math.Min(dangle, 360);
                                 
                                // At 0.1 degree steps a full turn adds 3600 rim points. Angle 0
                                // points right from the center, and because screen y grows
                                // downward, rising angles sweep clockwise.
                                for (double i = 0; i < UptoAngle; i += 0.1)  // Stepping thru the angle
                                {
                                    double angle = i * Math.PI / 180;

                                    int x = (int)(_clientRectangle.Width/2 + iiradius * Math.Cos(angle));
                                    int y = (int)(_clientRectangle.Height/2  + iiradius * Math.Sin(angle));

                                    p.Add(new Point(x, y));  // Add it
                                }
                            

                            Point[] points = p.ToArray();
                            myPath.AddLines(points);                        
                            // Closing joins the last rim point back to the center point.
                            myPath.CloseAllFigures();

                            
                            
                            
                            // The clip stays on g for the rest of this frame, so the notice and
                            // the second caption pass below are also limited to the slice.
                            g.SetClip(myPath);

                            try
                            {
                                // The front image is drawn at its own size from the origin; only
                                // the part inside the slice shows.
                                g.DrawImage(_front, new Point(0, 0));
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }

                        }

                        // The red notice is painted only while recording, at the top-left corner,
                        // never in live preview.
                        if (_b_Trial && _recordingmode)
                        {
                            Font f1 = new Font("Arial", 20.0f);
                            SolidBrush p = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f1, p, 0.0f, 0.0f);
                            p.Dispose();
                            f1.Dispose();
                        }


                        // The second caption pass repeats the first with the same timing,
                        // placement and first-match rule, now on top of both images.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 txt = List_Text_Titles_This.ElementAt<TextTitleUnit3>(ii);
                            int ilolou = istartcurrentms / 1000;
                            if (ilolou >= txt.i_start_in_seconds && ilolou < (txt.i_start_in_seconds + txt.i_duration_in_seconds))
                            {
                                SolidBrush p = new SolidBrush(txt.colorText);
                                Font f = new Font(txt.fontName, txt.ifontSize);
                                SizeF size = g.MeasureString(txt.stext, f);
                                int i, j;
                                i = j = 0;
                                int ispace = 10;
                                int irw, irh;

                                if (_recordingmode)
                                {
                                    irw = irectw;
                                    irh = irecth;
                                }
                                else
                                {
                                    irw = _clientRectangle.Width;
                                    irh = _clientRectangle.Height;
                                }

                                switch (txt.iposoftext)
                                {
                                    case 0:
                                        i = j = ispace;
                                        break;
                                    case 1:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = ispace;
                                        break;
                                    case 2:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = ispace;
                                        break;
                                    case 3:
                                        i = ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 4:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 5:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 6:
                                        i = ispace;
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 7:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 8:
                                        i = (int)((float)(irw - size.Width));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                }

                                if (txt.bPaintBG)
                                {
                                    Rectangle rect = new Rectangle(i, j, (int)size.Width, (int)size.Height);
                                    SolidBrush pbg = new SolidBrush(txt.colorTextBG);
                                    g.FillRectangle(pbg, rect);
                                    pbg.Dispose();

                                }

                                g.DrawString(txt.stext, f, p, (float)i, (float)j);

                                f.Dispose();
                                p.Dispose();

                                break;
                            }
                        }

                        // Step returns at once while iFrame is below iFrameNext, so this increment
                        // is what releases the next Step: one step per painted frame.
                        iFrame++;
                    }
                    else if (_finished)
                    {
                        // After the transition only the front image is shown, drawn unclipped at
                        // the origin.
                        g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        // Before Start the back image alone is shown.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }
            /// <summary>
            /// Swaps in new bitmaps and takes the client rectangle from the back image, or from the
            /// front when there is no back. If both are null, reading _front.Width throws.
            /// RaiseChanged runs after the lock is released.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back != null)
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



        private class SlideWipeRotationClockunwiseTransition : Transition
        {
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
           

            /// <summary>
            /// Its Matrix33 entry scales the alpha of the back image when drawn; Start sets it to 1
            /// and Step sets it to 1 minus _fade.
            /// </summary>
            private ColorMatrix _cmBg;
           
            /// <summary>
            /// Progress from 0 to 1, computed in Step as _currentStep over _transitionTime and
            /// capped at 1.
            /// </summary>
            float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame counts painted frames; iFrameNext is the frame count Step waits for before it
            /// advances again.
            /// </summary>
            private int iFrame;
            private int iFrameNext;

            /// <summary>
            /// dangle is the angle in degrees where the revealed slice ends; it starts near 380 and
            /// drops by danglestep each Step. Draw reveals the front between dangle and 360.
            /// </summary>
            private double dangle;
            private double danglestep;

            /// <summary>
            /// Caption clock in milliseconds, compared against caption start and duration in whole
            /// seconds.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Frame size used for caption placement in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Removes nodes one by one from the front until the caption list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }


            /// <summary>
            /// Builds a new caption unit from the given values and appends it. Insertion order
            /// matters because Draw shows only the first caption that matches the current second.
            /// </summary>
            public void AddLast( int i_start,
              int i_duration,
              string stext,
              bool bPaintBG,
             Color colorText,
             int ipostext,
             string sfontName,
             int ifontSize,
             int ixstart,
              int ixend,
             Color colorTextBG

              )
            {
                TextTitleUnit3 t = new TextTitleUnit3();
                t.i_start_in_seconds = i_start;
                t.i_duration_in_seconds = i_duration;
                t.stext = stext;
                t.bPaintBG = bPaintBG;
                t.colorText = colorText;
                t.iposoftext = ipostext;
                t.fontName = sfontName;
                t.ifontSize = ifontSize;
                t.i_x_start_in_image = ixstart;
                t.i_x_end_in_image = ixend;
                t.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(t);
            }

            /// <summary>
            /// The transition owns this list; it is filled only through AddLast.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Needs at least one of fg and bg. It sizes the client rectangle, copies timing and
            /// recording sizes, clones the captions, and derives the angle step from stepTime and
            /// transitionTime.
            /// </summary>
            public SlideWipeRotationClockunwiseTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                  int icurrentms,
                   LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig,  transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                if (bg == null && fg == null)
                {
                    // With neither image there is nothing to size the client rectangle from.
                    throw new ArgumentNullException(null, "Either the foreground or background image must be non-null for fade transition");
                }

                // Without a back image, a blank 32 bit ARGB bitmap of the foreground size takes
                // its place, so Draw still has a back image to fade.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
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

               
                // A new ColorMatrix is the identity, so the back image is unchanged until Start
                // and Step set Matrix33.
                _cmBg = new ColorMatrix();
               
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // Starting at 0 against 1 makes the first Step wait until Draw has painted one
                // frame.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Each caption is copied into a new unit, so later changes to the caller's units
                // do not reach this transition.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {

                    TextTitleUnit3 t = List_Text_Titles.ElementAt<TextTitleUnit3>(i);
                    AddLast(t.i_start_in_seconds,
                        t.i_duration_in_seconds,
                        t.stext,
                        t.bPaintBG,
                       t.colorText,
                       t.iposoftext,
                       t.fontName,
                       t.ifontSize,
                       t.i_x_start_in_image,
                        t.i_x_end_in_image,
                         t.colorTextBG);

                }



                // With stepTime 40 and transitionTime 2000, 380 * 40 / 2000 gives 7.6 degrees a
                // step. A transitionTime of 0 gives an infinite step.
                danglestep = 380 * stepTime / (double)transitionTime;
                // The sweep starts 380 degrees back, one step already subtracted. With a step of
                // 7.6 this gives 372.4. Draw caps the angle at 360, so the first steps show no
                // wedge until dangle falls below 360.
                dangle = 380 - danglestep;
                

            }




            /// <summary>
            /// Timer callback on a thread-pool thread. Step takes _sync again inside this lock,
            /// which works because Monitor locks are reentrant on the same thread.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    lock (_sync)
                    {
                        // Ticks after Finish, before Start or during a pause do nothing, so
                        // neither the angle nor the caption clock moves then.
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                // While recording, the caption clock advances by the fSpeedFactor
                                // setting per tick, not by elapsed time. In live mode it advances
                                // by _stepTime, matching the tick period. Either way it advances
                                // even when Step returned early because no frame was painted.
                                istartcurrentms = istartcurrentms + (Transitions.Properties.Settings.Default.fSpeedFactor);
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
            /// Creates the tick timer and makes the back image fully opaque; base.Start runs after
            /// the lock is released.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // Recording ticks every millisecond; Step is still held to one advance per
                        // painted frame by the iFrame check.
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

                    // Matrix33 at 1 draws the back image fully opaque for the first frames.
                    _cmBg.Matrix33 = 1;
                   
                }
                base.Start();
            }

            /// <summary>
            /// Advances one step: wedge angle, progress and back-image alpha. After that it applies
            /// a one-shot pause and calls base.Step.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {

                    // This return leaves the whole method, so the pause check and base.Step below
                    // are also skipped until Draw paints another frame.
                    if (iFrame < iFrameNext)
                        return;


                    iFrameNext++;

                    // Uses integer division: with 2000 and 40 the target is 50. When iFrameNext
                    // reaches 50, _currentStep jumps to 2000 and then to 2040 on the next line,
                    // which forces full fade.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                    _currentStep += _stepTime;
                   
                    // With the 7.6 step from the constructor, dangle goes from 372.4 to 364.8 on
                    // the first Step and to 357.2 on the second, the first value that reveals a
                    // slice, 2.8 degrees wide.
                    dangle = dangle - danglestep;
                   

                
                    // For _currentStep 1000 of 2000 this gives 0.5, so the back image is drawn at
                    // half alpha; anything past 2000 stays at 1.
                    _fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);
                   
                    // The back image fades out as the front image is revealed: alpha is 1 at the
                    // start and 0 at the end.
                    _cmBg.Matrix33 = 1f - _fade;




                }

                // One-shot flag: after the first completed step it is cleared and _paused is set,
                // so Timer stops calling Step until something clears _paused.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;

                    _paused = true;

                }







                // base.Step runs outside the lock.
                base.Step();
            }

            /// <summary>
            /// Stops and disposes the timer under the lock, then calls base.Finish outside it.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        // A period of -1 (Timeout.Infinite) halts further callbacks before
                        // Dispose. Setting the field to null makes a second Finish skip this
                        // block.
                        _timer.Change(-1, -1);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                base.Finish();
            }

            

            
            /// <summary>
            /// Same frame layout as the clockwise Draw above; only the slice differs, sweeping from
            /// 360 back down to dangle.
            /// </summary>
            public override void Draw(System.Drawing.Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        Rectangle client = _clientRectangle;
                        
                         

                        // The first caption pass is painted before the images, with the same
                        // timing, placement and first-match rules as the second pass.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 txt = List_Text_Titles_This.ElementAt<TextTitleUnit3>(ii);
                            int ilolou = istartcurrentms / 1000;
                            // Captions use whole seconds, the start included. A caption with start
                            // 2 and duration 3 shows while the clock is in seconds 2, 3 and 4,
                            // that is from 2000 to 4999 ms. Only the first matching caption is
                            // drawn, because of the break below.
                            if (ilolou >= txt.i_start_in_seconds && ilolou < (txt.i_start_in_seconds + txt.i_duration_in_seconds))
                            {
                                SolidBrush p = new SolidBrush(txt.colorText);
                                Font f = new Font(txt.fontName, txt.ifontSize);



                                System.Drawing.SizeF size = g.MeasureString(txt.stext, f);
                                int i, j;
                                i = j = 0;
                                int ispace = 10;
                                int irw, irh;

                                if (_recordingmode)
                                {
                                    irw = irectw;
                                    irh = irecth;

                                }
                                else
                                {
                                    irw = _clientRectangle.Width;
                                    irh = _clientRectangle.Height;
                                }

                                switch (txt.iposoftext)
                                {
                                    case 0:
                                        i = j = ispace;
                                        break;
                                    case 1:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = ispace;
                                        break;
                                    case 2:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = ispace;
                                        break;
                                    case 3:
                                        i = ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 4:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 5:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 6:
                                        i = ispace;
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 7:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 8:
                                        i = (int)((float)(irw - size.Width));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                }

                                if (txt.bPaintBG)
                                {
                                    Rectangle rect = new Rectangle(i, j, (int)size.Width, (int)size.Height);
                                    SolidBrush pbg = new SolidBrush(txt.colorTextBG);
                                    g.FillRectangle(pbg, rect);
                                    pbg.Dispose();

                                }

                                g.DrawString(txt.stext, f, p, (float)i, (float)j);

                                f.Dispose();
                                p.Dispose();

                                break;
                            }
                        }

                        // The back image is painted with the alpha Step set in _cmBg.Matrix33,
                        // stretched over the client rectangle.
                        if (_back != null)
                        {
                            ImageAttributes attributes = new ImageAttributes();
                            attributes.SetColorMatrix(_cmBg);
                            try
                            {

                                g.DrawImage(_back, client, 0, 0, client.Width, client.Height, GraphicsUnit.Pixel, attributes);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }


                            attributes.Dispose();
                        }




                        if (_front != null)
                        {




                            // Pie-slice clip path: center point, then rim points from 360 degrees
                            // down to the capped dangle.
                            GraphicsPath myPath = new GraphicsPath();
                            List<Point> p = new List<Point>();



                           


                            // The radius is the larger side, far enough to reach every corner; 800
                            // by 600 gives 800 against a corner distance of 500.
                            double iiradius = Math.Max(_clientRectangle.Width, _clientRectangle.Height);
                            p.Add(new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2));

                             
                                // While dangle is 360 or more, this cap makes the loop below add
                                // no rim points, which is why the first steps reveal nothing.
                                double UptoAngle = Math.Min(dangle, 360);
                                 
                                // The angle falls from 360, so the rim grows counterclockwise on
                                // screen from the rightward direction. When dangle drops below 0,
                                // the loop runs on down to about 0 and the slice becomes a full
                                // circle.
                                for (double i = 360; i > UptoAngle; i -= 0.1)  // Stepping thru the angle
                                {
                                    double angle = i * Math.PI / 180;

                                    int x = (int)(_clientRectangle.Width / 2 + iiradius * Math.Cos(angle));
                                    int y = (int)(_clientRectangle.Height / 2 + iiradius * Math.Sin(angle));

                                    p.Add(new Point(x, y));  // Add it
                                }
                        
                            Point[] points = p.ToArray();
                            myPath.AddLines(points);
                             
                            // Closing links the last rim point back to the center, giving a pie
                            // slice.
                            myPath.CloseAllFigures();


                            
                                  
                            // The clip stays in force on g for the rest of the frame, so the
                            // notice and second caption pass are also limited to the slice.
                            g.SetClip(myPath);

                            try
                            {
                                // The front image is drawn unscaled from the origin; only the part
                                // inside the slice shows.
                                g.DrawImage(_front, new Point(0, 0));
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }

                        }




                        // The notice is painted only when both the trial flag and recording mode
                        // are set.
                        if (_b_Trial && _recordingmode)
                        {
                            Font f1 = new Font("Arial", 20.0f);
                            SolidBrush p = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", f1, p, 0.0f, 0.0f);
                            p.Dispose();
                            f1.Dispose();
                        }


                        // The second caption pass draws over both images, with the same placement
                        // and timing as the first.
                        for (int ii = 0; ii < List_Text_Titles_This.Count; ii++)
                        {
                            TextTitleUnit3 txt = List_Text_Titles_This.ElementAt<TextTitleUnit3>(ii);
                            int ilolou = istartcurrentms / 1000;
                            if (ilolou >= txt.i_start_in_seconds && ilolou < (txt.i_start_in_seconds + txt.i_duration_in_seconds))
                            {
                                SolidBrush p = new SolidBrush(txt.colorText);
                                Font f = new Font(txt.fontName, txt.ifontSize);
                                SizeF size = g.MeasureString(txt.stext, f);
                                int i, j;
                                i = j = 0;
                                int ispace = 10;
                                int irw, irh;

                                if (_recordingmode)
                                {
                                    irw = irectw;
                                    irh = irecth;
                                }
                                else
                                {
                                    irw = _clientRectangle.Width;
                                    irh = _clientRectangle.Height;
                                }

                                switch (txt.iposoftext)
                                {
                                    case 0:
                                        i = j = ispace;
                                        break;
                                    case 1:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = ispace;
                                        break;
                                    case 2:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = ispace;
                                        break;
                                    case 3:
                                        i = ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 4:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 5:
                                        i = (int)((float)(irw - size.Width)) - ispace;
                                        j = (int)((float)((irh - size.Height) / 2f));
                                        break;
                                    case 6:
                                        i = ispace;
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 7:
                                        i = (int)((float)((irw - size.Width) / 2f));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                    case 8:
                                        i = (int)((float)(irw - size.Width));
                                        j = (int)((float)(irh - size.Height)) - ispace;
                                        break;
                                }

                                if (txt.bPaintBG)
                                {
                                    Rectangle rect = new Rectangle(i, j, (int)size.Width, (int)size.Height);
                                    SolidBrush pbg = new SolidBrush(txt.colorTextBG);
                                    g.FillRectangle(pbg, rect);
                                    pbg.Dispose();

                                }

                                g.DrawString(txt.stext, f, p, (float)i, (float)j);

                                f.Dispose();
                                p.Dispose();

                                break;
                            }
                        }

                        // Releases the next Step, which waits for iFrame to reach iFrameNext.
                        iFrame++;
                    }
                    else if (_finished)
                    {
                        // After finishing, the front image is drawn only if present, so a null
                        // front leaves the frame untouched.
                        if (_front != null)
                        {
                            g.DrawImage(_front, 0, 0);
                        }
                    }
                    else
                    {
                        // Before Start only the back image is painted.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }




            /// <summary>
            /// Replaces both bitmaps and resizes the client rectangle from the back image, or from
            /// the front when the back is null. Passing two nulls throws on _front.Width.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                lock (_sync)
                {
                    _front = newFront;
                    _back = newBack;
                    if (_back != null)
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


        private partial class SlideRotateSpirallingTransition : Transition
        {
            /// <summary>
            /// Offsets that grow from 0 to the client width and height as the transition
            /// progresses.
            /// </summary>
            private int _distanceX;
            private int _distanceY;
            /// <summary>
            /// Rotation in degrees, running from -720 up toward 0.
            /// </summary>
            private float _angle;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private Bitmap _transition;
           

            private ColorMatrix _cmBg;
          

            /// <summary>
            /// Progress from 0 to 1 that drives the back-image alpha.
            /// </summary>
            float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame and iFrameNext pace Step exactly as in the counterclockwise class, one
            /// advance per painted frame.
            /// </summary>
            private int iFrame;
            private int iFrameNext;



            /// <summary>
            /// Clears the caption list one node at a time.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }

            }


            /// <summary>
            /// Appends a new caption unit built from the given values; list order picks the winner
            /// among overlapping captions.
            /// </summary>
            public void AddLast( int i_start,
              int i_duration,
              string stext,
              bool bPaintBG,
             Color colorText,
             int ipostext,
             string sfontName,
             int ifontSize,
             int ixstart,
              int ixend,
             Color colorTextBG

              )
            {
                TextTitleUnit3 t = new TextTitleUnit3();
                t.i_start_in_seconds = i_start;
                t.i_duration_in_seconds = i_duration;
                t.stext = stext;
                t.bPaintBG = bPaintBG;
                t.colorText = colorText;
                t.iposoftext = ipostext;
                t.fontName = sfontName;
                t.ifontSize = ifontSize;
                t.i_x_start_in_image = ixstart;
                t.i_x_end_in_image = ixend;
                t.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(t);
            }

            /// <summary>
            /// Caption clock in milliseconds, advanced by Timer and compared in whole seconds.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Frame size used for caption placement when recording.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Same setup as the counterclockwise constructor, but no angle step is derived here;
            /// offsets and rotation are reset in Start and computed in Step.
            /// </summary>
            public SlideRotateSpirallingTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                  int icurrentms,
                   LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height)
                : base(fg, bg, fgorig,  transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {

                // At least one image is needed to size the client rectangle.
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException(null, "Either the foreground or background image must be non-null for fade transition");
                }

                // A missing back image is replaced by a blank ARGB bitmap of the foreground size.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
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

               
                // The identity matrix leaves the back image unchanged until Matrix33 is set.
                _cmBg = new ColorMatrix();
               
                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // iFrame 0 against iFrameNext 1 means nothing steps until one frame has been
                // painted.
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Captions are cloned into new units owned by this transition.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {

                    TextTitleUnit3 t = List_Text_Titles.ElementAt<TextTitleUnit3>(i);
                    AddLast(t.i_start_in_seconds,
                        t.i_duration_in_seconds,
                        t.stext,
                        t.bPaintBG,
                       t.colorText,
                       t.iposoftext,
                       t.fontName,
                       t.ifontSize,
                       t.i_x_start_in_image,
                        t.i_x_end_in_image,
                         t.colorTextBG);

                }







            }




            /// <summary>
            /// Thread-pool tick: under _sync, calls Step and advances the caption clock unless
            /// finished, paused or not transitioning.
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
                                // Recording advances the caption clock by the fSpeedFactor setting
                                // per tick; live mode advances it by the tick period, _stepTime.
                                istartcurrentms = istartcurrentms + (Transitions.Properties.Settings.Default.fSpeedFactor);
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
            /// Starts the timer and resets the motion state, so the first frame shows no offset, a
            /// -720 degree rotation and an opaque back image.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // Recording ticks every 20 ms; Step still advances only after a painted
                        // frame.
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 20, 20);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

                    _distanceX = 0;
                    _distanceY = 0;
                    _angle = -720f;
                    _cmBg.Matrix33 = 1;
                }
                base.Start();
            }

            /// <summary>
            /// Advances progress once per painted frame and derives offsets, rotation and fade from
            /// the same ratio _currentStep / _transitionTime.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {

                    // Leaves the method entirely, skipping the pause check and base.Step, when
                    // Draw has not painted since the last step.
                    if (iFrame < iFrameNext)
                        return;


                    iFrameNext++;

                    // With 2000 and 40 the target is 50; at that frame _currentStep jumps to 2000
                    // and then to 2040 below.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }
                     _currentStep += _stepTime;

                    // For width 800, _transitionTime 2000 and _currentStep 500: 800 * 500 / 2000 =
                    // 200. Math.Min keeps the offset at the width once _currentStep passes
                    // _transitionTime.
                    _distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                    _distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);

                    // At 500 of 2000 this is -540; at 2000 it is 0. Nothing caps it, so after the
                    // jump to 2040 it becomes 14.4.
                    _angle = -720 + (720f) * ((float)_currentStep / (float)_transitionTime);

                    // Capped at 1, so Matrix33 ends at 0 and the back image is fully transparent.
                    _fade = Math.Min(1f, (float)_currentStep / (float)_transitionTime);

                    _cmBg.Matrix33 = 1f - _fade;




                }

                // One-shot pause after the first completed step; Timer skips Step while _paused is
                // set.
                if (m_b_Pause_After_First_Step == true)
                {
                    m_b_Pause_After_First_Step = false;

                    _paused = true;

                }







                base.Step();
            }

            /// <summary>
            /// Disables and disposes the timer once, clears the field so repeat calls do nothing,
            /// then calls base.Finish outside the lock.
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

            }



    }
}

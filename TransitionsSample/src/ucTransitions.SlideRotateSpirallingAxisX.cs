/*
 * Two slide transitions share one pattern: a System.Threading.Timer calls Timer on a pool thread,
 * and Timer calls Step under the shared _sync lock. Step moves progress on only after Draw has
 * finished a frame, so slow painting holds the animation back instead of skipping frames. The
 * spiralling transition draws a fading background and a foreground that grows from the centre
 * while it spins two turns. It also draws any timed text caption and any rising, swaying animation
 * sprites that are due. The clockwise transition builds a Cube from the frame size and computes an
 * angle that goes from 90 down to 0 and a distance that grows to the full height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TransitionsSample.Properties;
using SD = System.Drawing;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        private partial class SlideRotateSpirallingTransition : Transition
        {
            /// <summary>
            /// Wraps the values in a new AnimationUnit3 and appends it, so units keep the order
            /// they were added in. The image list is stored by reference, not copied.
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
                AnimationUnit3 unit = new AnimationUnit3();
                unit.i_start_in_seconds = i_start;
                unit.i_duration_in_seconds = i_duration;
                unit.i_x_start_in_image = ixstart;
                unit.i_x_end_in_image = ixend;
                unit.i_type = i_type;
                unit.i_quantity = i_quantity;
                unit.i_size = i_size;
                unit.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                unit.List_Animation_Images = List_Animation_Images;
 
                List_Animation_Titles.AddLast(unit);
            }
        

            /// <summary>
            /// Empties the caption list one node at a time from the head; an empty list is left
            /// unchanged.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst(); 
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the values and appends it. Draw scans this list in
            /// order and uses the first caption whose time window matches, so order sets priority.
            /// </summary>
            public void AddLast(int i_start, int i_duration, String stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            { 
                TextTitleUnit3 unit = new TextTitleUnit3();
                unit.i_start_in_seconds = i_start;
                unit.i_duration_in_seconds = i_duration;
                unit.stext = stext;
                unit.bPaintBG = bPaintBG;
                unit.colorText = colorText;
                unit.iposoftext = ipostext;
                unit.fontName = sfontName;
                unit.ifontSize = ifontSize;
                unit.i_x_start_in_image = ixstart;
                unit.i_x_end_in_image = ixend;
                unit.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(unit); 
            } 

            /// <summary>
            /// Captions owned by this transition, filled from the caller's list in the constructor
            /// and read by Draw on every frame.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Animation units, filled in the constructor. Each unit keeps a reference to the
            /// caller's image list, so Draw's changes to sprite angle and height show through that
            /// shared list.
            /// </summary>
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Takes the frame size from bg when it is given, otherwise from fg. It stores the
            /// timing and play sizes and copies the caption and animation entries into this
            /// instance's own lists.
            /// </summary>
            public SlideRotateSpirallingTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // At least one bitmap is needed to know the frame size; with both null nothing can
                // be measured.
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                }

                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    // With no background, a blank 32-bit ARGB bitmap the size of the foreground is
                    // used, so Draw always has something to fade out.
                    _back = new Bitmap(_clientRectangle.Width,_clientRectangle.Height,PixelFormat.Format32bppArgb);
                }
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




                // A new ColorMatrix starts as the identity. Only Matrix33, the alpha scale, is
                // changed later, so the background fades without any color shift.
                _cmBg = new ColorMatrix();





                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                // iFrame counts finished Draw calls and iFrameNext is the count Step waits for.
                // Starting at 0 and 1 means the first Step does nothing until one frame has been
                // drawn.
                iFrame = 0;
                iFrameNext = 1;

                // Playback clock in milliseconds, started at the caller's position. Timer advances
                // it and Draw divides it by 1000 to choose captions and animations.
                istartcurrentms = icurrentms;
                // Title area size used in recording mode in place of the Graphics clip bounds.
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;


                // The list is new here and so already empty; clearing it keeps the constructor
                // correct even if the list were filled first.
                EmptyListTextTitles();

                // Each source caption is rebuilt as a new unit. Later edits to this list's units
                // do not touch the caller's units.
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 unit = List_Text_Titles.ElementAt(i);
                    AddLast(unit.i_start_in_seconds,
                        unit.i_duration_in_seconds,

                        unit.stext,
                        unit.bPaintBG,
                        unit.colorText,
                        unit.iposoftext,
                        unit.fontName,
                        unit.ifontSize,
                        unit.i_x_start_in_image,
                        unit.i_x_end_in_image,
                        unit.colorTextBG);
                }

                // The animation units are rebuilt too, but their image lists stay shared with the
                // source units.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 unit = List_Animation_Titles_Orig.ElementAt(i);

                    AddLastAnimation(unit.i_start_in_seconds,
                                unit.i_duration_in_seconds,
                                unit.i_x_start_in_image,
                                unit.i_x_end_in_image,
                                unit.i_type,
                                unit.i_quantity,
                                unit.i_size,
                                unit.b_Loaded_For_Animation_to_Play,
                                unit.List_Animation_Images);
                }
            }

            /// <summary>
            /// Timer callback, run on a thread-pool thread. Every exception is swallowed so a
            /// failed tick cannot end the process, and the next tick simply tries again.
            /// </summary>
            private void Timer(object state)
            {
                try
                {
                    // Step takes _sync again on this same thread. Monitor locks are reentrant, so
                    // the nested lock does not deadlock.
                    lock (_sync)
                    {
                        // Ticks that come before Start has marked the transition running, after it
                        // has finished, or while it is paused change nothing, including the clock.
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();

                            // The clock moves on even when Step returned early without a new
                            // frame. Captions therefore follow ticks while the slide follows drawn
                            // frames. In recording mode the step comes from the fSpeedFactor
                            // setting, otherwise from the real step time.
                            if (_recordingmode)
                            {
                                istartcurrentms += Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the timer and resets the geometry before base.Start. A tick that fires first
            /// finds the transition not yet running and does nothing.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    // Recording mode ticks every 20 ms no matter what the step time is; live
                    // playback ticks once per step.
                    if (_recordingmode)
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 20, 20);
                    else
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime); 

                    _distanceX = 0;
                    _distanceY = 0;
                    // Starting at -720 degrees means two full turns before the foreground comes to
                    // rest at 0.
                    _angle = -720;
                    // Full background alpha at the start, so the old slide is fully visible before
                    // the first step.
                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }

            /// <summary>
            /// Moves progress on by one step, but only once Draw has finished the frame it was
            /// waiting for. It derives size, angle and fade from the ratio _currentStep /
            /// _transitionTime.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // This early return also skips base.Step and the pause check below, so a
                    // waiting tick has no side effects.
                    if (iFrame < iFrameNext)
                        return;
                    //  If not the current frame then return no point wasting time drawing the same image magnified for higher res frame
                    iFrameNext = iFrameNext + 1;
                    // Integer division sets the frame count. For example, 1000 / 50 = 20 frames:
                    // at frame 20, _currentStep jumps to 1000 and then becomes 1050, and Math.Min
                    // keeps the size and fade at their final values. A step time of 0 throws here,
                    // and Timer's catch swallows it.
                    if (iFrameNext == _transitionTime / _stepTime) // Make sure we show the last frame
                        _currentStep = _transitionTime;
                    _currentStep = _currentStep + _stepTime;

                    // The foreground grows in step with progress. For an 800 by 600 frame at step
                    // 500 of 1000 the rectangle is 400 by 300. The multiplication happens before
                    // the division to keep integer precision.
                    _distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                    _distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);
                    // The angle changes in a straight line from -720 at step 0, through -360
                    // halfway, to 0 at the full transition time.
                    _angle = -720 + 720 * ((float)_currentStep / (float)_transitionTime);

                    _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);

                    // Matrix33 scales the background's alpha, so the old image fades out while the
                    // new one grows. At fade 0.5 it is half transparent.
                    _cmBg.Matrix33 = 1.0f - _fade;

                }

                // A one-shot flag: the transition pauses right after its first real step has set
                // the geometry, and before that frame is drawn.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;

                    _paused = true; // CALL THIS HERE _paused = true; AFTER STEP AND BEFORE Draw
                }
                base.Step();
            }


            /// <summary>
            /// Stops and releases the timer under the lock, then lets the base class finish.
            /// Setting _timer to null makes a second Finish skip the timer part.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        // Change(-1, -1) sets both due time and period to Timeout.Infinite, which
                        // stops further callbacks before Dispose.
                        _timer.Change(-1, -1);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// Paints one frame under the lock, so Step cannot change the geometry halfway through.
            /// The order is background, spun foreground, optional banner, one caption, then
            /// animation sprites. Only a successful pass increments iFrame and lets Step move on.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Live playback pumps the UI message queue here. Recording mode skips this
                        // so frames are produced without UI work in between.
                        if(!_recordingmode)
                            Application.DoEvents();
						
                        try
                        {
                            Rectangle r = _clientRectangle;
                            Rectangle _transitionRectangle = r;

                            // The attributes carry _cmBg, so the background is drawn with alpha 1
                            // - _fade.
                            ImageAttributes a = new ImageAttributes();
                            if (_back != null)
                            {
                                a.SetColorMatrix(_cmBg);
                                try
                                {
                                    g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, a);
                                }
                                catch
                                {
                                    // A failed background draw is ignored; Sleep(0) only gives up
                                    // the rest of the time slice.
                                    Thread.Sleep(0);
                                }
                            }

                            a.Dispose();


                            // Centres the growing rectangle. For width 800 and _distanceX 400, X =
                            // 400 - 200 = 200, so the image spans 200 to 600.
                            _transitionRectangle.X = _clientRectangle.Width / 2 - _distanceX / 2;
                            _transitionRectangle.Y = _clientRectangle.Height / 2 - _distanceY / 2;
                            _transitionRectangle.Width = _distanceX;
                            _transitionRectangle.Height = _distanceY;
                            if (_front != null)
                            {
                                // A newly rotated copy of the foreground is made for each frame.
                                // Its client-sized area is scaled into the centred rectangle and
                                // disposed after drawing.
                                _transition = RotateImage(_front,_angle);
                                try
                                {
                                    g.DrawImage(_transition, _transitionRectangle, r, GraphicsUnit.Pixel);
                                }
                                catch
                                {
                                    Thread.Sleep(0);
                                }
                                _transition.Dispose();
                            }




                            int iwidthrectangle;
                            int iheightrectangle;

                            // The evaluation banner is drawn only when a trial build is recording,
                            // in red 20-point Arial at the top-left corner.
                            if ((_b_Trial) && (_recordingmode == true))
                            {
                                Font trialFont = new Font("Arial", 20);
                                SolidBrush trialBrush = new SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", trialFont, trialBrush, 0, 0);
                                trialBrush.Dispose();
                                trialFont.Dispose();
                            }

                            // The titles are placed within the recording size while recording, and
                            // within the visible clip area during live drawing.
                            if (_recordingmode)
                            {
                                iwidthrectangle = this.irectw;
                                iheightrectangle = this.irecth;
                            }
                            else
                            {
                                iwidthrectangle = (int)(g.VisibleClipBounds.Width);
                                iheightrectangle = (int)(g.VisibleClipBounds.Height);
                            }

                            for (int p = 0; p < List_Text_Titles_This.Count; p++)
                            {
                                TextTitleUnit3 unit = List_Text_Titles_This.ElementAt(p);
                                int iTimeSec = istartcurrentms / 1000;

                                // Seconds are truncated; the start second counts and the end
                                // second does not. With start 5 and duration 3 the caption shows
                                // in seconds 5, 6 and 7, that is 5000 to 7999 ms. Because of the
                                // break below, only the first matching title is drawn each
                                // frame.
                                if ((iTimeSec >= unit.i_start_in_seconds) && (iTimeSec < unit.i_start_in_seconds + unit.i_duration_in_seconds))
                                {
                                    SolidBrush trialBrushw = new SolidBrush(unit.colorText);
                                    Font trialFontw = new Font(unit.fontName, unit.ifontSize);
                                    // The measured size places the caption and sizes its optional
                                    // background box.
                                    SizeF size = g.MeasureString(unit.stext, trialFontw);

                                    int iStartX = 0;
                                    int iStartY = 0;
                                    // Margin in pixels from the frame edges for the edge-aligned
                                    // positions.
                                    int istepx = 10;
                                    // The position code selects a 3 by 3 grid cell, row by row
                                    // from top-left (0) to bottom-right (8). Any other value
                                    // leaves the caption at (0, 0).
                                    switch (unit.iposoftext)
                                    {
                                        case 0:
                                            {
                                                iStartX = istepx;
                                                iStartY = istepx;
                                                break;
                                            }
                                        case 1:
                                            {
                                                // Centred horizontally. For an 800-pixel area and a
                                                // 200-pixel caption, X = 300.
                                                iStartX = (int)((iwidthrectangle - size.Width) / 2);
                                                iStartY = istepx;
                                                break;
                                            }
                                        case 2:
                                            {
                                                iStartX = (int)((iwidthrectangle - size.Width) - istepx);
                                                iStartY = istepx;
                                                break;
                                            }
                                        case 3:
                                            {
                                                iStartX = istepx;
                                                iStartY = (int)((iheightrectangle - size.Height) / 2);
                                                break;
                                            }
                                        case 4:
                                            {
                                                iStartX = (int)((iwidthrectangle - size.Width) / 2);
                                                iStartY = (int)((iheightrectangle - size.Height) / 2);
                                                break;
                                            }
                                        case 5:
                                            {
                                                iStartX = (int)((iwidthrectangle - size.Width) - istepx);
                                                iStartY = (int)((iheightrectangle - size.Height) / 2);
                                                break;
                                            }
                                        case 6:
                                            {
                                                iStartX = istepx;
                                                iStartY = (int)((iheightrectangle - size.Height) - istepx);
                                                break;
                                            }
                                        case 7:
                                            {
                                                iStartX = (int)((iwidthrectangle - size.Width) / 2);
                                                iStartY = (int)((iheightrectangle - size.Height) - istepx);
                                                break;
                                            }
                                        case 8:
                                            {
                                                // Position 8 puts the caption flush against the
                                                // right edge, with no margin on that side.
                                                iStartX = (int)((iwidthrectangle - size.Width));
                                                iStartY = (int)((iheightrectangle - size.Height) - istepx);
                                                break;
                                            }
                                    }


                                    // The box behind the caption is exactly the measured text
                                    // size, placed at the same origin.
                                    if (unit.bPaintBG == true)
                                    {
                                        Rectangle rect = new Rectangle(iStartX, iStartY, (int)size.Width, (int)size.Height);

                                        SolidBrush myBrushBG = new SolidBrush(unit.colorTextBG);

                                        g.FillRectangle(myBrushBG, rect);

                                        myBrushBG.Dispose();
                                    }

                                    g.DrawString(unit.stext, trialFontw, trialBrushw, (float)(iStartX), (float)(iStartY));

                                    trialFontw.Dispose();
                                    trialBrushw.Dispose();
                                    // Only one caption is drawn per frame; captions whose windows
                                    // overlap do not stack.
                                    break;
                                }

                            }




                            // Each unit's type 0 to 3 picks a PNG file by a fixed name in the
                            // executable's folder.
                            for (int p = 0; p < List_Animation_Titles.Count; p++)
                            {
                                AnimationUnit3 unit = List_Animation_Titles.ElementAt(p);

                                string exeFolder = Path.GetDirectoryName(Application.ExecutablePath);
                                string sruninc = "";

                                switch (unit.i_type)
                                {
                                    case 0:
                                        {
                                            sruninc = string.Format("{0}/animation-heart.png", exeFolder);
                                            break;
                                        }

                                    case 1:
                                        {
                                            sruninc = string.Format("{0}/animation-gift.png", exeFolder);
                                            break;
                                        }

                                    case 2:
                                        {
                                            sruninc = string.Format("{0}/animation-girlanda.png", exeFolder);
                                            break;
                                        }

                                    case 3:
                                        {
                                            sruninc = string.Format("{0}/animation-balloon.png", exeFolder);
                                            break;
                                        }
                                }

                                // A type outside 0 to 3 leaves the path empty, and a missing file
                                // also makes FromFile throw. Either case is caught here so the
                                // rest of the Draw still runs.
                                try
                                {
                                    Image.FromFile(sruninc).Dispose();
                                }
                                catch
                                {
                                }
                            }


                            // Draws the sprites of the first loaded animation unit whose time
                            // window contains the current second.
                            for (int p = 0; p < List_Animation_Titles.Count; p++)
                            {
                                AnimationUnit3 unit = List_Animation_Titles.ElementAt(p);

                                // The scan stops at the first unit not flagged as loaded, so units
                                // after it are not considered on this frame.
                                if (!unit.b_Loaded_For_Animation_to_Play)
                                    break;

                                // Uses the same whole-second window rule as the captions: the
                                // start second is included and the end second is not.
                                int iTimeSec = istartcurrentms / 1000;
                                if ((iTimeSec >= unit.i_start_in_seconds) && (iTimeSec < unit.i_start_in_seconds + unit.i_duration_in_seconds))
                                {
                                    for (int z = 0; z < unit.List_Animation_Images.Count; z++)
                                    {
                                        AnimationPNGUnit unitA = unit.List_Animation_Images.ElementAt(z);

                                        // Each sprite sways by one degree per frame between -20
                                        // and 20. At -20 while decreasing it tries -21, steps back
                                        // to -20 and turns around.
                                        if (unitA.b_angle_diminishing)
                                        {
                                            unitA.iangle--;
                                            if (unitA.iangle < -20)
                                            {
                                                unitA.iangle++;
                                                unitA.b_angle_diminishing = false;
                                            }
                                        }
                                        else
                                        {
                                            unitA.iangle++;
                                            if (unitA.iangle > 20)
                                            {
                                                unitA.iangle--;
                                                unitA.b_angle_diminishing = true;
                                            }
                                        }

                                        // The rotated copy is drawn and then disposed straight
                                        // away. The sprite's own image is not changed.
                                        Image NewImage = RotateImage2(unitA.imageAnimation, unitA.iangle);

                                        // The sprite is placed fy pixels above the bottom of the
                                        // title area, at the fixed horizontal position ix.
                                        g.DrawImage(NewImage, unitA.ix, (iheightrectangle - unitA.fy));
                                        NewImage.Dispose();
                                        // fy grows by f_y_step on every drawn frame, so the sprite
                                        // rises steadily while its unit's window lasts.
                                        unitA.fy = unitA.fy + unitA.f_y_step;
                                        unitA.iy++;
                                    }

                                    // Only one animation unit is drawn per frame.
                                    break;
                                }
                            }




                            // Marks the frame as drawn, which lets the next Step move on. An
                            // exception above skips this line, so Step keeps waiting for a later
                            // Draw that completes.
                            iFrame++;
                            return;
                        }
                        catch
                        {
                            return;
                        }
                    }
                    else if (_finished)
                    {
                        // After the transition the finished foreground is drawn at full size with
                        // no rotation.
                        if (_front != null)
                            g.DrawImage(_front, 0, 0);
                    }
                    else
                    {
                        // Before Start the background alone is drawn.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in new bitmaps and takes the frame size from the background, or from the
            /// foreground when there is none. The change is raised outside the lock.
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


        #region =====   CLOCKWISE ======


        private partial class SlideRotateClockwiseAxisXTransition : Transition
        {
            /// <summary>
            /// Per-axis angles, all set to 0 by the constructor.
            /// </summary>
            int iangleX;
            int iangleY;
            int iangleZ;

            /// <summary>
            /// Grows from 0 to the full frame height as the transition goes on.
            /// </summary>
            private int _distance;

            private Rectangle _clientRectangle;

            private System.Threading.Timer _timer;

            /// <summary>
            /// Built once in the constructor from the frame width, height and their average.
            /// </summary>
            private Cube cube;
            /// <summary>
            /// Goes from 90 down to 0 across the transition.
            /// </summary>
            private float _angle;
            private ColorMatrix _cmBg;
            /// <summary>
            /// Progress from 0 to 1. Matrix33 of _cmBg is set to 1 - _fade.
            /// </summary>
            private float _fade;
            private bool _b_Trial;
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Finished-frame counter and the count Step waits for; they work as in the spiralling
            /// transition.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds, advanced by Timer.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Title area size used in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Starts as a 1 by 1 bitmap, so the field is never null.
            /// </summary>
            private Bitmap _imagecube = new Bitmap(1,1);




            /// <summary>
            /// Removes all animation units at once; an empty list is left unchanged.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }


            /// <summary>
            /// Appends a new AnimationUnit3 built from the values. The image list is stored by
            /// reference.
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
                AnimationUnit3 unit = new AnimationUnit3();
                unit.i_start_in_seconds = i_start;
                unit.i_duration_in_seconds = i_duration;
                unit.i_x_start_in_image = ixstart;
                unit.i_x_end_in_image = ixend;
                unit.i_type = i_type;
                unit.i_quantity = i_quantity;
                unit.i_size = i_size;
                unit.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                unit.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(unit);
            }

            /// <summary>
            /// Removes captions one by one from the head until none are left.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Appends a new caption unit built from the values, in call order.
            /// </summary>
            public void AddLast(int i_start, int i_duration, String stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 unit = new TextTitleUnit3();
                unit.i_start_in_seconds = i_start;
                unit.i_duration_in_seconds = i_duration;
                unit.stext = stext;
                unit.bPaintBG = bPaintBG;
                unit.colorText = colorText;
                unit.iposoftext = ipostext;
                unit.fontName = sfontName;
                unit.ifontSize = ifontSize;
                unit.i_x_start_in_image = ixstart;
                unit.i_x_end_in_image = ixend;
                unit.colorTextBG = colorTextBG;

                List_Text_Titles_This.AddLast(unit);
            }



            /// <summary>
            /// Captions and animation units owned by this transition and filled in the constructor.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Sets the frame size from bg, or from fg when bg is null. It builds the cube and
            /// copies the caption and animation entries.
            /// </summary>
            public SlideRotateClockwiseAxisXTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                }

                // With no background, a blank ARGB bitmap the size of the foreground is used as
                // the background.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; other exceptions leave the constructor.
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

                // The cube's depth is the mean of width and height. An 800 by 600 frame gives a
                // depth of 700.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);

                iangleX = 0;
                iangleY = 0;
                iangleZ = 0;

                _cmBg = new ColorMatrix();




                _b_Trial = m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;

                iFrame = 0;
                // Step waits until one frame has been drawn before its first advance.
                iFrameNext = 1;

                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;



                // Clears the new caption list before filling it from the caller's entries.
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 unit = List_Text_Titles.ElementAt(i);
                    AddLast(unit.i_start_in_seconds,
                        unit.i_duration_in_seconds,

                        unit.stext,
                        unit.bPaintBG,
                        unit.colorText,
                        unit.iposoftext,
                        unit.fontName,
                        unit.ifontSize,
                        unit.i_x_start_in_image,
                        unit.i_x_end_in_image,
                        unit.colorTextBG);
                }


                // Copies the animation units; their image lists stay shared with the source units.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 unit = List_Animation_Titles_Orig.ElementAt(i);

                    AddLastAnimation(unit.i_start_in_seconds,
                                unit.i_duration_in_seconds,
                                unit.i_x_start_in_image,
                                unit.i_x_end_in_image,
                                unit.i_type,
                                unit.i_quantity,
                                unit.i_size,
                                unit.b_Loaded_For_Animation_to_Play,
                                unit.List_Animation_Images);
                }
            }

            /// <summary>
            /// Thread-pool callback that runs Step under the lock and advances the clock. It
            /// swallows every exception.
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

                            // In recording mode the clock moves by the fSpeedFactor setting,
                            // otherwise by the real step time, including on ticks where Step did
                            // not advance.
                            if (_recordingmode)
                            {
                                istartcurrentms += Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the timer and resets the geometry to distance 0, angle 90 and an opaque
            /// background before base.Start.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    // Recording mode ticks every millisecond; live playback ticks once per step
                    // time.
                    if (_recordingmode)
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);

                    _distance = 0;
                    _angle = 90;
                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }

            /// <summary>
            /// Advances one step only after a frame has been drawn, then derives the distance,
            /// angle and fade from the ratio _currentStep / _transitionTime.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;
                    // If not the current frame then return no point wasting time drawing the same image magnified for higher res frame

                    iFrameNext = iFrameNext + 1;
                    // When the frame count reaches transitionTime / stepTime, the step jumps to
                    // the full time. For example, with 1000 / 50 that happens at frame 20.
                    if (iFrameNext == _transitionTime / _stepTime) // Make sure we show the last frame
                        _currentStep = _transitionTime;
                    _currentStep = _currentStep + _stepTime;

                    // The distance follows the frame height. For height 600 at step 250 of 1000 it
                    // is 150, and Math.Min keeps it at 600 or below.
                    _distance = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);
                    // The angle drops in a straight line: 67.5 at a quarter, 45 halfway and 0 at
                    // the full time.
                    _angle = 90 - 90 * ((float)_currentStep / (float)_transitionTime);

                    _fade = Math.Min(1.0f, (float)_currentStep / (float)_transitionTime);

                    // The background's alpha falls as progress rises, for example to 0.75 at a
                    // quarter.
                    _cmBg.Matrix33 = 1.0f - _fade;

                }

                // One-shot pause after the first real step, before that frame is drawn.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;

                    _paused = true; // CALL THIS HERE _paused = true; AFTER STEP AND BEFORE Draw
                }

                base.Step();
            }


            /// <summary>
            /// Stops and disposes the timer under the lock, so no further tick starts a Step, and
            /// then lets the base class finish.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        // Sets both timeouts to infinite, stopping callbacks before the timer is
                        // released.
                        _timer.Change(-1, -1);
                        _timer.Dispose();
                        _timer = null;
                    }
                }

                base.Finish();
            }
        }

        #endregion


    }
}

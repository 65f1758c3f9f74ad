/*
 * Two nested transitions turn the incoming slide about the vertical axis while the outgoing image
 * fades out beneath it. The first starts at 90 degrees and moves toward 0, and the second starts
 * at -90 and moves toward 0. Start creates a System.Threading.Timer whose callback calls Step and
 * advances a millisecond clock used for caption and animation timing. Step only changes angle,
 * distance and fade after Draw has painted a frame, through the shared iFrame and iFrameNext
 * counters. The first class's Draw composes each frame from the faded background, the rotated
 * foreground from the Cube helper, a timed caption, an optional watermark and swaying animation
 * images, and Finish stops and releases the timer, with all shared state guarded by _sync.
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
using System.Windows.Forms.Design;
using System.Drawing.Text;


namespace TransitionsSample
{
    /// <summary>
    /// Provides a control for playing and editing slideshows.
    /// </summary>
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        private partial class SlideRotateClockwiseAxisYTransition : Transition
        {
            /// <summary>
            /// Sizes the work area from the background, or from the foreground when there is no
            /// background, and builds the Cube renderer for that size. It stores the timing values
            /// and rebuilds the caller's caption and animation entries in this transition's own
            /// lists. It throws when both images are null.
            /// </summary>
            public SlideRotateClockwiseAxisYTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height,
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig) :
                base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // At least one image is required, because the client rectangle is taken from one
                // of them.
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                }
                // Without a background, a new 32 bpp ARGB bitmap of the foreground's size stands
                // in for _back, so Draw can still paint a background through the fade matrix.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while the bitmap is
                    // in use elsewhere; any other error propagates out of the constructor.
                    for (; ; )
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

                // The third Cube argument is the mean of width and height: 800 by 600 gives 700.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);
                // X and Z rotation are fixed at 0 here, and Draw passes them to the cube alongside
                // the animated Y angle held in _angle.
                iangleX = 0;
                iangleY =0;
                iangleZ =0;
                // A new ColorMatrix is the identity, so the background keeps its colours until
                // Start and Step set Matrix33, the alpha multiplier.
                _cmBg = new ColorMatrix();
                _b_Trial = (bool)m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // iFrame counts frames painted by Draw, and iFrameNext is the count Step waits
                // for. Starting at 0 and 1 means Step changes nothing until Draw has painted one
                // frame.
                iFrame = 0;
                iFrameNext = 1;
                // Seeds the millisecond clock that caption and animation time windows are compared
                // against; each timer tick moves it forward.
                istartcurrentms = icurrentms;
                // Draw uses these recording dimensions as the scene size while recording, instead
                // of the Graphics clip bounds.
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                // Captions are rebuilt item by item into this transition's own list, so adding or
                // removing entries in the caller's list afterwards does not change what is drawn.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ut = List_Text_Titles.ElementAt(i);
                    AddLast(ut.i_start_in_seconds, ut.i_duration_in_seconds, ut.stext, ut.bPaintBG, ut.colorText, ut.iposoftext, ut.fontName, ut.ifontSize, ut.i_x_start_in_image, ut.i_x_end_in_image, ut.colorTextBG);
                }


                // Animation entries are rebuilt the same way, but each keeps the caller's
                // List_Animation_Images reference, so the image units themselves are shared rather
                // than copied.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 ut = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(ut.i_start_in_seconds, ut.i_duration_in_seconds, ut.i_x_start_in_image, ut.i_x_end_in_image, ut.i_type ,ut.i_quantity,ut.i_size, ut.b_Loaded_For_Animation_to_Play, ut.List_Animation_Images);
                }
            }

            /// <summary>
            /// Appending keeps the caller's order, which decides which animation Draw finds first
            /// when time windows overlap.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play,
                LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 item = new AnimationUnit3();
                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;
                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;
                item.i_type = i_type;
                item.i_quantity = i_quantity;
                item.i_size = i_size;
                item.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                item.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(item);//Adiciona ao fim
            }


            /// <summary>
            /// Removes captions from the front one at a time until none remain; on an empty list
            /// the first check ends the loop.
            /// </summary>
            public void EmptyListTextTitles()
            {
                for (; ; )
                {
                    if (List_Text_Titles_This.Count > 0)
                    { List_Text_Titles_This.RemoveFirst(); }//Remover o primeiro
                    else
                    { break; }
                }
            }



            /// <summary>
            /// Appends a caption built field by field from the arguments. Draw scans captions in
            /// this order and draws only the first whose window contains the clock, so earlier
            /// entries win when windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 item = new TextTitleUnit3();
                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;
                item.stext = stext;
                item.bPaintBG = bPaintBG;
                item.colorText = colorText;
                item.iposoftext = ipostext;
                item.fontName = sfontName;
                item.ifontSize = ifontSize;
                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;
                item.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(item);//Adiciona ao fim
            }
            /// <summary>
            /// The 1 by 1 placeholder gives Draw a bitmap to dispose at the end of a frame even
            /// before any rotated image has been produced.
            /// </summary>
            private Bitmap _imagecube = new Bitmap(1, 1);
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Closure of timer callback method.  Calls Transition.Step() if 
            /// the current transition is running and not paused.
            /// </summary>
            /// <param name="state">An object containing application-defined information relevant to the callback method.</param>
            private void Timer(object state)
            {
                // Runs on a thread-pool thread. The lock is taken here and again inside Step,
                // which works because Monitor locks are reentrant on the same thread. Any
                // exception from a tick is swallowed so it does not escape the callback.
                try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();

                            if (_recordingmode)
                            {
                                // Step's early return does not stop this increment, so the clock
                                // advances on every running tick even when no new frame was drawn.
                                // With a 50 ms step, the clock moves 50 ms per tick outside
                                // recording.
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
                { }
            }

            /// <summary>
            /// Start the transition animation.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // While recording, the timer fires every millisecond, so steps follow
                        // painted frames as fast as they arrive. Otherwise it waits _stepTime
                        // before the first tick and then fires every _stepTime milliseconds. Ticks
                        // do nothing until the transition is running and neither finished nor
                        // paused.
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }

                    // Resets the starting pose: the foreground is turned 90 degrees about Y and
                    // the background is at full opacity.
                    _distance = 0;
                    _angle = 90.0f;
                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }

            /// <summary>
            /// Advance the transition animation to the next step.
            /// </summary>
            public override void Step()
            {
                // Advances at most once per painted frame. While iFrame is below iFrameNext the
                // call returns unchanged, and Draw increments iFrame after composing each frame.
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext += 1;

                    // Integer division sets the step count at which _currentStep jumps to
                    // _transitionTime before the increment below. With 1000 ms and 50 ms steps,
                    // this happens when iFrameNext becomes 20.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    // Scales the client height by progress and caps it at that height: a height of
                    // 600 at step 250 of 1000 gives 150.
                    _distance = Math.Min(_clientRectangle.Height * (int)_currentStep / _transitionTime, _clientRectangle.Height);
                    // The angle falls linearly from 90 as progress grows: step 250 of 1000 gives
                    // 67.5 degrees.
                    _angle = 90.0f - (90.0f * ((float)_currentStep / (float)_transitionTime));
                    // _fade is capped at 1, so Matrix33 never goes below 0. At progress 0.25, the
                    // background is drawn at 75 percent opacity.
                    _fade = Math.Min(1.0f, ((float)_currentStep / (float)_transitionTime));
                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // This is a one-shot request to pause after a single step. The flag is cleared and
                // _paused is set, so later timer ticks skip Step until the pause is lifted.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            public override void Finish()
            {
                lock (_sync)
                {
                    // Change with Infinite stops further callbacks before Dispose, and nulling the
                    // field makes a second Finish skip this block.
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
            /// Draw the transition on a Graphics.
            /// </summary>
            /// <param name="g">Graphics object to paint on.</param>
            public override void Draw(Graphics g)
            {
                // Paints one frame under _sync. While transitioning, it composes the background,
                // rotated foreground, captions, watermark and animations, then increments iFrame.
                // Once finished it draws the plain foreground, and otherwise the plain background.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                        {
                            Application.DoEvents();
                        }

                        Rectangle sourceRectangle = _clientRectangle;
                        Rectangle destRectangle = sourceRectangle;



                        int iwidth_scene, iheight_scene;

                        // Caption placement uses the recording size while recording and the
                        // visible clip size of the target Graphics otherwise, so positions follow
                        // the surface actually being painted.
                        if (_recordingmode)
                        {
                            iwidth_scene = irectw;
                            iheight_scene = irecth;
                        }
                        else
                        {
                            iwidth_scene = (int)(g.VisibleClipBounds.Width);
                            iheight_scene = (int)(g.VisibleClipBounds.Height);
                        }



                        //Mostrar o texto em qualquer posição



                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {

                            TextTitleUnit3 ut = List_Text_Titles_This.ElementAt(i);

                            // Integer division truncates the clock to whole seconds, so 4999 ms
                            // counts as second 4.
                            int i_interval = istartcurrentms / 1000;

                            // Whole seconds, start inclusive and end exclusive: start 2 and
                            // duration 3 shows the caption while the clock is 2000 to 4999 ms.
                            // Only the first matching caption is drawn, because of the break
                            // below.
                            if (i_interval >= ut.i_start_in_seconds && i_interval < ut.i_start_in_seconds + ut.i_duration_in_seconds)
                            {

                                SolidBrush blueBrush = new SolidBrush(ut.colorText);
                                Font drawFont = new Font(ut.fontName, ut.ifontSize);

                                SizeF textSize = g.MeasureString(ut.stext, drawFont);

                                int startx, starty;
                                startx = starty = 0;

                                int imarginleft = 10;

                                // Positions 0 to 8 form a 3 by 3 grid: left, centre and right
                                // columns across top, middle and bottom rows. A 10 pixel margin is
                                // applied toward the edges. For an 800 wide scene and 200 wide
                                // text, centre gives x 300 and case 2 gives x 590. Any other value
                                // leaves the text at 0, 0.
                                switch (ut.iposoftext)
                                {
                                    case 0://Left - top
                                        startx = starty = imarginleft;
                                        break;
                                    case 1://Up - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = imarginleft;
                                        break;


                                    case 2://Right - top
                                        startx = (int)((iwidth_scene - textSize.Width)) - imarginleft;
                                        starty = imarginleft;
                                        break;

                                    case 3://Vertical center - left
                                        startx = imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 4://Vertical center - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 5://Vertical center - right
                                        startx = (int)((iwidth_scene - textSize.Width)) - imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 6://Down - left
                                        startx = imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;

                                    case 7://Down - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;

                                    case 8://Down - right
                                        startx = (int)((iwidth_scene - textSize.Width));
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;
                                }



                                // The box has exactly the measured text size at the text origin
                                // and is filled before the string, so the text sits on top of it.
                                if (ut.bPaintBG)
                                {
                                    Rectangle rectFundoTag = new Rectangle(startx, starty, (int)textSize.Width, (int)textSize.Height);

                                    System.Drawing.SolidBrush BoxBrush = new System.Drawing.SolidBrush(ut.colorTextBG);

                                    g.FillRectangle(BoxBrush, rectFundoTag);
                                    BoxBrush.Dispose();
                                }
                                g.DrawString(ut.stext, drawFont, blueBrush, startx, starty);
                                drawFont.Dispose();
                                blueBrush.Dispose();
                                break;
                            }
                        }


                        // The outgoing image is drawn through the color matrix, so the Matrix33
                        // value set by Step controls its opacity. A failing draw is swallowed and
                        // the frame continues.
                        if (_back != null)
                        {
                            ImageAttributes imgAttributes = new ImageAttributes();
                            imgAttributes.SetColorMatrix(_cmBg);

                            try
                            {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, imgAttributes);
                            }
                            catch
                            {
                                // Sleep(0) only yields the rest of the time slice; the failed draw
                                // is otherwise ignored.
                                System.Threading.Thread.Sleep(0);
                            }

                           imgAttributes.Dispose();

                        }



                        // The cube takes the animated Y angle from Step, while X and Z come from
                        // fields the constructor sets to 0.
                        cube.RotateX = iangleX;
                        cube.RotateY = _angle;
                        cube.RotateZ = iangleZ;

                        if (_front != null)
                        {
                            // Rotation is about the centre of the client area, for example (400,
                            // 300) for 800 by 600.
                            Point rotatecenter = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);

                            float su_x = 0;
                            float su_y = 0;
                            float su_x_end = 0;
                            float su_y_end = 0;

                            // A client-sized scratch bitmap receives the original foreground
                            // stretched to the visible clip size. The cube then renders it rotated
                            // about the centre into _imagecube.
                            Bitmap _imageclone = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics _gclone = Graphics.FromImage(_imageclone);

                            su_x = 0;
                            su_x_end = (int)g.VisibleClipBounds.Width;

                            su_y = 0;
                            su_y_end = (int)g.VisibleClipBounds.Height;

                            _gclone.DrawImage(_frontorig, su_x, su_y, su_x_end, su_y_end);
                            _imagecube = cube.drawCubeClockunwise(rotatecenter, _imageclone);


                            // The scratch bitmap and its Graphics are released as soon as the cube
                            // has produced its result. _imagecube lives until the end of the
                            // frame.
                            _imageclone.Dispose();
                            _gclone.Dispose();
                            try
                            {
                                // Source and destination are both the client rectangle, so the
                                // rotated frame is copied 1 to 1 at the origin. Draw failures are
                                // swallowed like the background's.
                                g.DrawImage(_imagecube, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(0);
                            }

                        }
                       
                        // The watermark is drawn only when the trial flag is set and only while
                        // recording, in red 20 point Arial at the top-left corner.
                        if (_b_Trial)
                        {
                            if (_recordingmode)
                            {
                                Font tagFont;
                                tagFont = new Font("Arial", 20);
                                System.Drawing.SolidBrush BoxBrushBlue;
                                BoxBrushBlue = new System.Drawing.SolidBrush(Color.Red);
                                g.DrawString("Photo Slideshow Creator Pro Evaluation Version", tagFont, BoxBrushBlue, 0, 0);
                                BoxBrushBlue.Dispose();
                                tagFont.Dispose();
                            }
                        }




                        //Mostrar o texto em qualquer posição



                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {

                            TextTitleUnit3 ut = List_Text_Titles_This.ElementAt(i);

                            // This second caption pass repeats the placement above after the
                            // rotated image and watermark, so the active caption lies on top of
                            // them.
                            int i_interval = istartcurrentms / 1000;

                            if (i_interval >= ut.i_start_in_seconds && i_interval < ut.i_start_in_seconds + ut.i_duration_in_seconds)
                            {

                                SolidBrush blueBrush = new SolidBrush(ut.colorText);
                                Font drawFont = new Font(ut.fontName, ut.ifontSize);

                                SizeF textSize = g.MeasureString(ut.stext, drawFont);

                                int startx, starty;
                                startx = starty = 0;

                                int imarginleft = 10;

                                switch (ut.iposoftext)
                                {
                                    case 0://Left - top
                                        startx = starty = imarginleft;
                                        break;
                                    case 1://Up - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = imarginleft;
                                        break;


                                    case 2://Right - top
                                        startx = (int)((iwidth_scene - textSize.Width)) - imarginleft;
                                        starty = imarginleft;
                                        break;

                                    case 3://Vertical center - left
                                        startx = imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 4://Vertical center - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 5://Vertical center - right
                                        startx = (int)((iwidth_scene - textSize.Width)) - imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height) / 2.0f);
                                        break;

                                    case 6://Down - left
                                        startx = imarginleft;
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;

                                    case 7://Down - center
                                        startx = (int)((iwidth_scene - textSize.Width) / 2.0f);
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;

                                    case 8://Down - right
                                        startx = (int)((iwidth_scene - textSize.Width));
                                        starty = (int)((iheight_scene - textSize.Height)) - imarginleft;
                                        break;
                                }



                                if (ut.bPaintBG)
                                {
                                    Rectangle rectFundoTag = new Rectangle(startx, starty, (int)textSize.Width, (int)textSize.Height);

                                    System.Drawing.SolidBrush BoxBrush = new System.Drawing.SolidBrush(ut.colorTextBG);

                                    g.FillRectangle(BoxBrush, rectFundoTag);
                                    BoxBrush.Dispose();
                                }
                                g.DrawString(ut.stext, drawFont, blueBrush, startx, starty);
                                drawFont.Dispose();
                                blueBrush.Dispose();
                                break;
                            }
                        }


                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ut = List_Animation_Titles.ElementAt(i);

                            // The PNG file is looked up in the folder holding the executable and
                            // chosen by i_type 0 to 3, once per entry on each frame.
                            string strPath_To_AnimationPNG_Default = Path.GetDirectoryName(Application.ExecutablePath);
                            string image_path = "";
                            switch (ut.i_type)
                            {
                                case 0:
                                    image_path = string.Format("{0}/animation-heart.png", strPath_To_AnimationPNG_Default);
                                break;
                                case 1:
                                    image_path = string.Format("{0}/animation-gift.png", strPath_To_AnimationPNG_Default);
                                    break;
                                case 2:
                                  image_path = string.Format("{0}/animation-girlanda.png", strPath_To_AnimationPNG_Default);
                                    break;
                                case 3:
                                  image_path = string.Format("{0}/animation-balloon.png", strPath_To_AnimationPNG_Default);
                                    break;
                            }


                            Image imgTempX = Image.FromFile(image_path);
                            imgTempX.Dispose();

                        }



                        // The scan stops at the first entry not flagged as loaded, so entries
                        // after it are not considered on this frame.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 ut = List_Animation_Titles.ElementAt(i);

                            if (ut.b_Loaded_For_Animation_to_Play == false)
                            { break; }

              
                            int i_interval = istartcurrentms / 1000;

                            // Uses the same whole-second window as captions: start 3 and duration
                            // 2 covers clock values 3000 to 4999 ms.
                            if (i_interval >= ut.i_start_in_seconds && i_interval < ut.i_start_in_seconds + ut.i_duration_in_seconds)
                            {
                                for (int k = 0; k < ut.List_Animation_Images.Count; k++)
                                {
                                    AnimationPNGUnit ant = ut.List_Animation_Images.ElementAt(k);
                                    // Each image sways one degree per frame between -20 and 20. A
                                    // step past either limit is undone and the direction flips:
                                    // from -20, a decrement gives -21, which is stepped back to
                                    // -20 before the image turns upward again.
                                    if (ant.b_angle_diminishing)
                                    {
                                        ant.iangle--;
                                        if (ant.iangle < -20)
                                        {
                                            ant.iangle++;
                                            ant.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        ant.iangle++;
                                        if (ant.iangle > 20)
                                        {
                                            ant.iangle--;
                                            ant.b_angle_diminishing = true;
                                        }
                                    }
                                    // The rotated copy is drawn at x = ix and fy pixels above the
                                    // scene's bottom edge, then released. Adding f_y_step to fy
                                    // each frame moves the image upward, for example 2 pixels per
                                    // frame for a step of 2.
                                    var imgx = RotateImage2(ant.imageAnimation, ant.iangle);
                                    g.DrawImage(imgx, ant.ix, iheight_scene - ant.fy);
                                    imgx.Dispose();
                                    ant.fy += ant.f_y_step;
                                    ant.iy++;

                                    
                                }



                                // Only the first animation whose window contains the clock is
                                // drawn on each frame.
                                break;
                            }
                        }


                        // Releasing the cube frame and incrementing iFrame completes the frame.
                        // The increment is what allows the next Step to advance the angle and
                        // fade.
                        _imagecube.Dispose();
                        iFrame += 1;
                    }
                    else if (_finished)
                    {
                        // After the transition, the foreground is drawn unscaled at the origin, or
                        // nothing is drawn when there is no foreground.
                        if (_front != null)
                        {
                            g.DrawImage(_front, 0, 0);
                        }
                    }
                    else
                    {
                        // Before the transition is running, the background is drawn unscaled at
                        // the origin.
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Replaces both images and recomputes the client rectangle from the background, or
            /// from the foreground when there is no background. RaiseChanged is called after the
            /// lock is released, so handlers run without _sync held.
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

        private partial class SlideRotateClockunwiseAxisYTransition : Transition
        {
            /// <summary>
            /// Cube rotation angles for the X, Y and Z axes; the constructor sets all three to 0.
            /// </summary>
            private int iangleX;
            private int iangleY;
            private int iangleZ;
            /// <summary>
            /// Progress scaled to the client height and capped at that height.
            /// </summary>
            private int _distance;
            /// <summary>
            /// The work area, taken from the background or foreground size; Step's distance and the
            /// cube's size derive from it.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Drives Step. Start creates it, and Finish stops, disposes and clears it.
            /// </summary>
            private System.Threading.Timer _timer;
            private Cube cube;
            /// <summary>
            /// The Y rotation in degrees passed to the cube on each frame.
            /// </summary>
            private float _angle;
            /// <summary>
            /// Its Matrix33 entry scales the background's alpha, and _fade is the capped progress
            /// from 0 to 1 behind it.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            /// <summary>
            /// When set, the watermark is drawn while recording.
            /// </summary>
            private bool _b_Trial;
            /// <summary>
            /// Transition length and step interval in milliseconds. Progress is _currentStep /
            /// _transitionTime, so 500 of 1000 is halfway.
            /// </summary>
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Frame handshake between Draw and Step: Draw raises iFrame after each frame, and Step
            /// advances only once iFrame has reached iFrameNext, then raises iFrameNext by one.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// Millisecond clock for caption and animation windows, seeded by the constructor and
            /// advanced by every running timer tick.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Scene width and height used for placement while recording.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Removes every animation entry at once; the image lists those entries refer to are
            /// left untouched.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Appends an entry that stores the given image list reference as is, in the caller's
            /// order.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play,
                LinkedList<AnimationPNGUnit> List_Animation_Images)
            {
                AnimationUnit3 item = new AnimationUnit3();
                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;
                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;
                item.i_type = i_type;
                item.i_quantity = i_quantity;
                item.i_size = i_size;
                item.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                item.List_Animation_Images = List_Animation_Images;
                List_Animation_Titles.AddLast(item);//Adiciona ao fim
            }


            /// <summary>
            /// Removes captions from the front until none remain; an empty list ends on the first
            /// check.
            /// </summary>
            public void EmptyListTextTitles()
            {
                for (; ; )
                {
                    if (List_Text_Titles_This.Count > 0)
                    { List_Text_Titles_This.RemoveFirst(); }//Remover o primeiro
                    else
                    { break; }
                }
            }



            /// <summary>
            /// Appends a caption built field by field; the list order decides which caption wins
            /// when windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
            {
                TextTitleUnit3 item = new TextTitleUnit3();
                item.i_start_in_seconds = i_start;
                item.i_duration_in_seconds = i_duration;
                item.stext = stext;
                item.bPaintBG = bPaintBG;
                item.colorText = colorText;
                item.iposoftext = ipostext;
                item.fontName = sfontName;
                item.ifontSize = ifontSize;
                item.i_x_start_in_image = ixstart;
                item.i_x_end_in_image = ixend;
                item.colorTextBG = colorTextBG;
                List_Text_Titles_This.AddLast(item);//Adiciona ao fim
            }
            /// <summary>
            /// Placeholder bitmap, so a dispose at the end of a frame always has an object.
            /// </summary>
            private Bitmap _imagecube = new Bitmap(1, 1);
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Performs the same setup as the first transition. The size comes from the background,
            /// or a blank ARGB bitmap is made at the foreground's size. It builds a Cube for that
            /// size and rebuilds the caption and animation entries into private lists. It throws
            /// when both images are null.
            /// </summary>
            public SlideRotateClockunwiseAxisYTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms,
                LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, 
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig) :
                base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                }
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    _back = new Bitmap(_clientRectangle.Width, _clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else
                {
                    // Reading the background size is retried once a second while it throws
                    // InvalidOperationException; other errors leave the constructor.
                    for (; ; )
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

                // The third Cube argument is the mean of width and height, 700 for 800 by 600.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);
                iangleX = 0;
                iangleY =0;
                iangleZ =0;
                _cmBg = new ColorMatrix();
                _b_Trial = (bool)m_b_trial;
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;
                // Captions are copied into this instance's own list, so later edits to the
                // caller's list do not affect drawing.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 ut = List_Text_Titles.ElementAt(i);
                    AddLast(ut.i_start_in_seconds, ut.i_duration_in_seconds, ut.stext, ut.bPaintBG, ut.colorText, ut.iposoftext, ut.fontName, ut.ifontSize, ut.i_x_start_in_image, ut.i_x_end_in_image, ut.colorTextBG);
                }


                // Animation entries are rebuilt, but they share the caller's image lists.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 ut = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(ut.i_start_in_seconds, ut.i_duration_in_seconds, ut.i_x_start_in_image, ut.i_x_end_in_image, ut.i_type ,ut.i_quantity,ut.i_size, ut.b_Loaded_For_Animation_to_Play, ut.List_Animation_Images);
                }
            }

            /// <summary>
            /// Closure of timer callback method.  Calls Transition.Step() if 
            /// the current transition is running and not paused.
            /// </summary>
            /// <param name="state">An object containing application-defined information relevant to the callback method.</param>
            private void Timer(object state)
            {
                 // Runs on a thread-pool thread under the reentrant _sync lock. It steps only
                 // while running, unfinished and not paused, advances the clock by the speed
                 // factor when recording and by _stepTime otherwise, and swallows any exception.
                 try
                {
                    lock (_sync)
                    {
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();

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
                { }
            }

            /// <summary>
            /// Start the transition animation.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // While recording, the timer fires every millisecond; otherwise it fires
                        // every _stepTime milliseconds after an equal initial delay.
                        _timer = new System.Threading.Timer(Timer, this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(Timer, this, _stepTime, _stepTime);
                    }
                    _distance = 0;
                    // This variant starts at -90 degrees, the opposite side from the first
                    // transition's 90, and Step raises the angle toward 0.
                    _angle = -90.0f;
                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }

            /// <summary>
            /// Advance the transition animation to the next step.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Waits until Draw has painted the frame for the previous step, so the pose
                    // advances at most once per frame.
                    if (iFrame < iFrameNext)
                    {
                        return;
                    }

                    iFrameNext += 1;

                    // With 1000 ms and 50 ms steps, _currentStep jumps to _transitionTime when
                    // iFrameNext reaches 20.
                    if (iFrameNext == _transitionTime / _stepTime)
                    {
                        _currentStep = _transitionTime;
                    }

                    _currentStep += _stepTime;
                    // Height 600 at step 250 of 1000 gives a distance of 150, capped at the full
                    // height.
                    _distance = Math.Min(_clientRectangle.Height * (int)_currentStep / _transitionTime, _clientRectangle.Height);
                    // The angle climbs linearly from -90: step 250 of 1000 gives -67.5 degrees.
                    _angle = -90.0f + (90.0f * ((float)_currentStep / (float)_transitionTime));
                    _fade = Math.Min(1.0f, ((float)_currentStep / (float)_transitionTime));
                    // _fade is capped at 1, so the background's alpha multiplier stays between 0
                    // and 1; at progress 0.25 it is 0.75.
                    _cmBg.Matrix33 = 1.0f - _fade;
                }

                // One-shot pause request: the flag is cleared and _paused is set, so later ticks
                // skip Step.
                if (m_b_Pause_After_First_Step)
                {
                    m_b_Pause_After_First_Step = false;
                    _paused = true;
                }

                base.Step();
            }

            public override void Finish()
            {
                lock (_sync)
                {
                    // Change with Infinite halts callbacks before Dispose, and the null check
                    // makes repeated Finish calls skip this block.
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

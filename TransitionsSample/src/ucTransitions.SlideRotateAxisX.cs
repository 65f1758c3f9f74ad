/*
 * Renders cube-rotation slide transitions for the control. Each transition maps the incoming
 * picture onto a cube that turns about the X axis over a fading background, then draws timed text
 * captions, swinging sprite animations and, for trial recordings, a watermark. A
 * System.Threading.Timer calls Timer, which runs Step under the shared _sync lock and advances a
 * millisecond clock that decides which captions and animations are visible. Step moves the cube
 * angle from 270 to 360 degrees and lowers the background alpha. Draw renders from that state and
 * counts frames, and Step waits on that count so the animation never runs ahead of drawing. Start
 * must run before any step, Finish stops the timer, and Resize swaps the bitmaps in place.
 */
namespace TransitionsSample {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using NAudio.Wave;
    using NAudio.Wave.SampleProviders;
    using System.IO;

    public partial class ucTransitions : UserControl, ICustomTypeDescriptor {

        private partial class SlideRotateClockwiseAxisXTransition : Transition {

            /// <summary>
            /// Draws one frame of the clockwise X-axis cube transition while holding _sync, so a
            /// timer step cannot change the angle, fade or clock partway through. While
            /// transitioning it draws, in order, captions, the faded background, the cube, the
            /// watermark, captions again and animation sprites, then counts the frame. Outside a
            /// transition it draws the finished front image or the waiting back image at the
            /// origin, unscaled.
            /// </summary>
            public override void Draw(Graphics g) {
                lock (_sync) {
                    if (_transitioning) {
                        // The Windows message queue is pumped only during live playback; recording
                        // mode draws frames without yielding to the UI.
                        if (!_recordingmode) {
                            Application.DoEvents();
                        }

                        // Source and destination rectangles are the same client rectangle, so the
                        // cube image is later copied at 1:1 scale with no stretching.
                        Rectangle rectResize = _clientRectangle;

                        Rectangle rectOrig = rectResize;

                        int width;
                        int height;

                        // Caption layout uses the recording frame size when recording and the
                        // visible clip of the target Graphics otherwise. For example, a 1280x720
                        // recording centres text against 1280 and 720 whatever the window size.
                        if (_recordingmode == true) {
                            width = irectw;
                            height = irecth;
                        }
                        else {
                            width = (int)g.VisibleClipBounds.Width;
                            height = (int)g.VisibleClipBounds.Height;
                        }

                        //Clip 1
                        for (int i = 0; i < List_Text_Titles_This.Count; i++) {

                            // This first caption pass paints before the background and the cube,
                            // which cover it wherever they overlap. Only the first caption whose
                            // time window holds the current second is drawn.
                            TextTitleUnit3 unit3 = List_Text_Titles_This.ElementAt(i);

                            // Whole seconds, truncated, from the start second up to the end
                            // second. A caption with start 2 and duration 3 shows at seconds 2,
                            // 3 and 4, that is from 2000 to 4999 ms.
                            int iss = istartcurrentms / 1000;

                            if (iss >= unit3.i_start_in_seconds && iss < unit3.i_start_in_seconds + unit3.i_duration_in_seconds) {

                                // A brush and font are created for the matched caption on every
                                // frame and disposed once the string is drawn.
                                SolidBrush brusht = new SolidBrush(unit3.colorText);

                                Font ft = new Font(unit3.fontName, unit3.ifontSize);
                                // The measured size is used both to align the text and as the size
                                // of its optional background box.
                                SizeF stSize = g.MeasureString(unit3.stext, ft);

                                int x_pos_string;
                                int y_pos_string;
                                x_pos_string = y_pos_string = 0;

                                // Margin in pixels between aligned text and the frame edges.
                                int idist = 10;

                                // iposoftext picks a cell of a 3x3 grid read row by row: 0-2 top,
                                // 3-5 middle, 6-8 bottom, each left, centre, right. With width 800
                                // and text 200 wide, case 0 gives x 10, case 1 gives (800-200)/2 =
                                // 300 and case 2 gives 800-200-10 = 590. Any other value leaves
                                // the text at (0,0).
                                switch (unit3.iposoftext) {
                                    case 0:
                                        x_pos_string = y_pos_string = idist;
                                        break;
                                    case 1:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = idist;
                                        break;
                                    case 2:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = idist;
                                        break;
                                    case 3:
                                        x_pos_string = idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 4:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 5:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 6:
                                        x_pos_string = idist;
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 7:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 8:
                                        x_pos_string = (int)(width - stSize.Width);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                }

                                //Paint BG for Text
                                if (unit3.bPaintBG) {
                                    // The background box has exactly the measured text size at the
                                    // text position, with no padding.
                                    Rectangle rectText = new Rectangle(x_pos_string, y_pos_string, (int)stSize.Width, (int)stSize.Height);
                                    SolidBrush brushBG = new SolidBrush(unit3.colorTextBG);

                                    g.FillRectangle(brushBG, rectText);

                                    brushBG.Dispose();
                                }

                                g.DrawString(unit3.stext, ft, brusht, x_pos_string, y_pos_string);

                                ft.Dispose();
                                brusht.Dispose();

                                // Ends the scan after the first matching caption, so an
                                // overlapping caption later in the list is not drawn in this pass.
                                break;
                            }
                        }

                        // The background is drawn through a color matrix whose Matrix33, the alpha
                        // scale, goes from 1 to 0 as the transition runs. The outgoing picture
                        // therefore fades as the cube turns.
                        ImageAttributes attr = new ImageAttributes();
                        if (this._back != null) {
                            attr.SetColorMatrix(this._cmBg);
                            try {
                                g.DrawImage(this._back, this._clientRectangle, 0, 0, this._clientRectangle.Width, this._clientRectangle.Height, GraphicsUnit.Pixel, attr);
                            }
                            catch {
                                // If drawing the background throws, the exception is swallowed and
                                // the frame continues without it.
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        attr.Dispose();
                        cube.RotateX = _angle;
                        cube.RotateY = iangleY;
                        cube.RotateZ = iangleZ;
                        if (this._front != null) {

                            // The cube is centred on the client rectangle, for example at (400,
                            // 300) for an 800x600 frame.
                            Point cubeCenter = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);

                            float i_xres = 0;
                            float i_yres = 0;

                            float i_xrew = 0;
                            float i_yrew = 0;

                            // The full-quality front image (_frontorig) is scaled into a new
                            // client-sized bitmap that serves as the texture handed to the cube.
                            // This bitmap and its Graphics are disposed right after the cube image
                            // is built.
                            Bitmap bg2 = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics g2 = Graphics.FromImage(bg2);

                            //Paint New Bg2 Original Image to be pasted into a box cube

                            i_xres = 0;
                            // The texture is stretched to the visible clip size of the target
                            // Graphics rather than to the client rectangle.
                            i_xrew = (int)g.VisibleClipBounds.Width;
                            i_yres = 0;
                            i_yrew = (int)g.VisibleClipBounds.Height;

                            g2.DrawImage(_frontorig, i_xres, i_yres, i_xrew, i_yrew);

                            //This is where to change x or y according to if the Transition is x axis or y axis. Rotate Clockcwise, Rotate Clockunwise
                            _imagecube = cube.drawCubeClockwise(cubeCenter, bg2);

                            bg2.Dispose();
                            g2.Dispose();

                            try {
                                // The rendered cube is copied 1:1 over the faded background; a
                                // failing draw is swallowed like the background draw.
                                g.DrawImage(_imagecube, rectOrig, rectResize, GraphicsUnit.Pixel);
                            }
                            catch {
                                System.Threading.Thread.Sleep(0);
                            }
                        }

                        // The evaluation watermark appears only in recorded output of a trial
                        // instance, in red 20-point Arial at the top-left corner. It sits above
                        // the cube and below the second caption pass.
                        if (_b_Trial && _recordingmode) {

                            Font fmark = new Font("Arial", 20);
                            SolidBrush markBrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                fmark, markBrush, 0, 0 + 0);

                            markBrush.Dispose();
                            fmark.Dispose();
                        }

                        //For Text Overlays

                        //Clip 2 - For Current
                        for (int i = 0; i < List_Text_Titles_This.Count; i++) {

                            // This second caption pass runs after the background and cube, so the
                            // caption shows on top. It uses the same timing, grid layout and
                            // first-match rule as the first pass.
                            TextTitleUnit3 unit3 = List_Text_Titles_This.ElementAt(i);

                            int iss = istartcurrentms / 1000;

                            if (iss >= unit3.i_start_in_seconds && iss < unit3.i_start_in_seconds + unit3.i_duration_in_seconds) {

                                SolidBrush brusht = new SolidBrush(unit3.colorText);

                                Font ft = new Font(unit3.fontName, unit3.ifontSize);
                                SizeF stSize = g.MeasureString(unit3.stext, ft);

                                int x_pos_string;
                                int y_pos_string;
                                x_pos_string = y_pos_string = 0;

                                int idist = 10;

                                switch (unit3.iposoftext) {
                                    case 0:
                                        x_pos_string = y_pos_string = idist;
                                        break;
                                    case 1:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = idist;
                                        break;
                                    case 2:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = idist;
                                        break;
                                    case 3:
                                        x_pos_string = idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 4:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 5:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 6:
                                        x_pos_string = idist;
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 7:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 8:
                                        x_pos_string = (int)(width - stSize.Width);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                }

                                //Paint BG for Text
                                if (unit3.bPaintBG) {
                                    Rectangle rectText = new Rectangle(x_pos_string, y_pos_string, (int)stSize.Width, (int)stSize.Height);
                                    SolidBrush brushBG = new SolidBrush(unit3.colorTextBG);

                                    g.FillRectangle(brushBG, rectText);

                                    brushBG.Dispose();
                                }

                                g.DrawString(unit3.stext, ft, brusht, x_pos_string, y_pos_string);

                                ft.Dispose();
                                brusht.Dispose();

                                break;
                            }
                        }

                        //Animation Sequences
                        for (int i = 0; i < List_Animation_Titles.Count; i++) {

                            AnimationUnit3 animation_unit3 = List_Animation_Titles.ElementAt(i);

                            string currentPath = Path.GetDirectoryName(Application.ExecutablePath);

                            string im_name;
                            im_name = "";
                            switch (animation_unit3.i_type) {
                                case 0:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "heart");
                                    break;
                                case 1:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "gift");
                                    break;
                                case 2:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "girlanda");
                                    break;
                                case 3:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "balloon");
                                    break;
                            }

                            Image imageAnimation = Image.FromFile(im_name);
                            imageAnimation.Dispose();

                        } // Animation Sequences



                        for (int i = 0; i < List_Animation_Titles.Count; i++) {

                            // Animation units are scanned in list order. The first unit not
                            // flagged as loaded ends the scan, so no unit after it is drawn even
                            // if that unit is loaded.
                            AnimationUnit3 animation_unit3 = List_Animation_Titles.ElementAt(i);

                            if (animation_unit3.b_Loaded_For_Animation_to_Play == false) {
                                break;
                            }

                            // This uses the same whole-second window as captions: a unit starting
                            // at 5 with duration 2 plays while the clock reads 5000 to 6999 ms.
                            int iss = istartcurrentms / 1000;

                            if (iss >= animation_unit3.i_start_in_seconds && iss < animation_unit3.i_start_in_seconds + animation_unit3.i_duration_in_seconds) {

                                // Every sprite of the active unit advances one step per drawn
                                // frame, so the animation speed follows the frame rate rather than
                                // the clock.
                                for (int j = 0; j < animation_unit3.List_Animation_Images.Count; j++) {

                                    AnimationPNGUnit animationPNG = animation_unit3.List_Animation_Images.ElementAt(j);

                                    // The sprite swings between -20 and +20 degrees, one degree
                                    // per frame. A move past either limit is undone and the
                                    // direction flips: at 20 while increasing, the next frame
                                    // reaches 21, goes back to 20 and turns, and the frame after
                                    // shows 19.
                                    if (animationPNG.b_angle_diminishing) {
                                        animationPNG.iangle--;
                                        if (animationPNG.iangle < -20) {
                                            animationPNG.iangle++;
                                            animationPNG.b_angle_diminishing = false;
                                        }
                                    }
                                    else {
                                        animationPNG.iangle++;
                                        if (animationPNG.iangle > 20) {
                                            animationPNG.iangle--;
                                            animationPNG.b_angle_diminishing = true;
                                        }
                                    }

                                    // The rotated copy is drawn with its top at height minus fy,
                                    // and fy grows by f_y_step each frame, so the sprite rises
                                    // from the bottom edge. With height 720, fy 100 and step 2 it
                                    // is drawn at y 620, then 618. The rotated copy is disposed
                                    // right after drawing.
                                    Image image2 = ucTransitions.RotateImage2(animationPNG.imageAnimation, animationPNG.iangle);
                                    g.DrawImage(image2, animationPNG.ix, height - animationPNG.fy);
                                    image2.Dispose();
                                    animationPNG.fy += animationPNG.f_y_step;
                                    animationPNG.iy++;
                                }

                                // At most one active animation unit is drawn per frame.
                                break;
                            }
                        }

                        // The cube image built for this frame is disposed once drawn; the next
                        // frame builds a new one.
                        _imagecube.Dispose();

                        // Counting the frame lets Step, which waits until iFrame reaches
                        // iFrameNext, advance again.
                        iFrame++;

                    }
                    else if (this._finished) {
                        g.DrawImage(_front, 0, 0);
                    }
                    else {
                        g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Replaces the front and back bitmaps under the lock. The client rectangle is rebuilt
            /// from the back image, or from the front image when there is no back image. Listeners
            /// are told through RaiseChanged after the lock is released. If both bitmaps are null,
            /// reading the front width throws.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack) {
                lock (_sync) {
                    this._front = newFront;
                    this._back = newBack;

                    if (this._back == null) {
                        this._clientRectangle = new Rectangle(0, 0, this._front.Width, this._front.Height);
                    }
                    else {
                        this._clientRectangle = new Rectangle(0, 0, this._back.Width, this._back.Height);
                    }
                }

                this.RaiseChanged();
            }
        }

        /// <summary>
        /// Counterpart of the clockwise X-axis transition, with the same frame pipeline but
        /// rendering the cube through drawCubeClockunwise. Each instance owns its timer, cube,
        /// caption list, animation list and frame-gated step clock.
        /// </summary>
        private class SlideRotateClockunwiseAxisXTransition : Transition {
            private int iangleX;
            private int iangleY;
            private int iangleZ;
            /// <summary>
            /// Slide distance in pixels: client height times the step fraction, capped at the
            /// height. Step sets it.
            /// </summary>
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private Cube cube;
            /// <summary>
            /// Cube rotation about X in degrees: 270 after Start and 360 when the last step lands
            /// on the full transition time.
            /// </summary>
            private float _angle;
            /// <summary>
            /// Color matrix applied to the background; Step sets its Matrix33 (alpha scale) to 1
            /// minus _fade.
            /// </summary>
            private ColorMatrix _cmBg;
            /// <summary>
            /// Fraction of the transition elapsed, clamped to at most 1.
            /// </summary>
            private float _fade;

            /// <summary>
            /// Set from the constructor's trial flag; together with recording mode it enables the
            /// watermark.
            /// </summary>
            private bool _b_Trial;
            /// <summary>
            /// Total transition length and timer step, in the same unit as _currentStep; in live
            /// playback the timer period uses _stepTime as milliseconds.
            /// </summary>
            int _transitionTime;
            int _stepTime;

            /// <summary>
            /// iFrame counts drawn frames, and iFrameNext is the count the next Step waits for.
            /// Together they allow at most one step per drawn frame.
            /// </summary>
            int iFrame;
            int iFrameNext;

            /// <summary>
            /// Playback clock in milliseconds for caption and animation windows. It starts at the
            /// constructor's value and each timer tick advances it.
            /// </summary>
            int istartcurrentms;

            /// <summary>
            /// Recording frame size, used for caption layout in recording mode.
            /// </summary>
            int irectw;
            int irecth;

            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// Empties the animation list; the removed units and their images are not disposed
            /// here.
            /// </summary>
            public void EmptyListAnimationTitles() {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Wraps the arguments in a new AnimationUnit3 and appends it. The sprite list is
            /// stored by reference, not copied, so this unit and the caller refer to the same list
            /// object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images) {
                AnimationUnit3 unit3 = new AnimationUnit3();
                unit3.i_start_in_seconds = i_start;
                unit3.i_duration_in_seconds = i_duration;
                unit3.i_x_start_in_image = ixstart;
                unit3.i_x_end_in_image = ixend;
                unit3.i_type = i_type;
                unit3.i_quantity = i_quantity;
                unit3.i_size = i_size;
                unit3.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
                unit3.List_Animation_Images = List_Animation_Images;

                List_Animation_Titles.AddLast(unit3);
            }


            public void EmptyListTextTitles() {
                // Removes captions from the front one at a time until the list is empty.
                while (List_Text_Titles_This.Count > 0) {//Emptying List
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Builds a new TextTitleUnit3 from the given caption fields and appends it. The
            /// transition keeps its own caption objects, separate from the caller's.
            /// </summary>
            public void AddLast(int i_start, int i_duration,
                String stext, bool bPaintBG, Color colorText,
                int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG ) {

                    TextTitleUnit3 unit3 = new TextTitleUnit3();

                unit3.i_start_in_seconds = i_start;
                unit3.i_duration_in_seconds = i_duration;

                    unit3.stext = stext;
                    unit3.bPaintBG = bPaintBG;
                    unit3.colorText = colorText;
                    unit3.iposoftext = ipostext;
                    unit3.fontName = sfontName;
                    unit3.ifontSize = ifontSize;
                    unit3.i_x_start_in_image = ixstart;
                    unit3.i_x_end_in_image = ixend;

                    unit3.colorTextBG = colorTextBG;

                    List_Text_Titles_This.AddLast(unit3);
            }

            /// <summary>
            /// 1x1 placeholder until the first Draw assigns a rendered cube image.
            /// </summary>
            private Bitmap _imagecube = new Bitmap(1, 1);

            /// <summary>
            /// Captions owned by this transition, filled by the constructor through AddLast.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();

            /// <summary>
            /// Animation units owned by this transition, filled through AddLastAnimation.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Sets up the transition from a foreground, a background and an original-quality
            /// foreground, plus the timing values, the starting clock, the recording size, and the
            /// caption and animation lists to copy. A null background is replaced by a blank
            /// bitmap; at least one image must be given.
            /// </summary>
            public SlideRotateClockunwiseAxisXTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech,
                int i_play_width, int i_play_height,
                LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial) {
                // With neither image there is no size to work from, so construction fails with
                // ArgumentNullException.
                if (bg == null && fg == null) {
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", (Exception)null);
                }
                // With no background, a blank 32-bit ARGB bitmap the size of the foreground stands
                // in for it, so Draw always has a back image to fade.
                if (bg == null) {
                    this._clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
                    this._back = new Bitmap(this._clientRectangle.Width, this._clientRectangle.Height, PixelFormat.Format32bppArgb);
                }
                else {
                    // Reading the background size is retried once a second while the bitmap is in
                    // use elsewhere; any other error propagates out of the constructor.
                    while (true) {
                        try {
                            this._clientRectangle = new Rectangle(0, 0, bg.Width, bg.Height);
                            break;
                        }
                        catch (InvalidOperationException) {
                            Thread.Sleep(1000);
                        }
                    }

                }

                // Cube depth is the mean of width and height; an 800x600 client gives (800+600)/2
                // = 700.
                cube = new Cube(_clientRectangle.Width, _clientRectangle.Height, (_clientRectangle.Width + _clientRectangle.Height) / 2);

                iangleX = 0;
                iangleY = 0;
                iangleZ = 0;

                _cmBg = new ColorMatrix();

                this._b_Trial = m_b_trial;

                this._transitionTime = transitionTime;
                this._stepTime = stepTime;

                // With iFrame at 0 and iFrameNext at 1, the first Step returns early until Draw
                // has rendered at least one frame.
                iFrame = 0;
                iFrameNext = 1;

                this.istartcurrentms = icurrentms;

                this.irectw = recw;
                this.irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The caption list is cleared, then every caption is copied through AddLast into
                // this instance's list.
                EmptyListTextTitles();

                    for (int i = 0; i < List_Text_Titles.Count; i++) {
                        TextTitleUnit3 unit3 = List_Text_Titles.ElementAt(i);

                        AddLast(unit3.i_start_in_seconds, unit3.i_duration_in_seconds,
                             unit3.stext, unit3.bPaintBG, unit3.colorText,
                            unit3.iposoftext, unit3.fontName, unit3.ifontSize, unit3.i_x_start_in_image, unit3.i_x_end_in_image, unit3.colorTextBG);

                    }



                    // Each animation unit is copied into a new AnimationUnit3 that keeps the
                    // original sprite list reference.
                    for (int i = 0; i < List_Animation_Titles_Orig.Count; i++) {
                        AnimationUnit3 unit3 = List_Animation_Titles_Orig.ElementAt(i);

                        AddLastAnimation(unit3.i_start_in_seconds, unit3.i_duration_in_seconds,
                            unit3.i_x_start_in_image, unit3.i_x_end_in_image, unit3.i_type, unit3.i_quantity, unit3.i_size, unit3.b_Loaded_For_Animation_to_Play, unit3.List_Animation_Images);
                    }

            }

            /// <summary>
            /// Timer callback, run on a thread-pool thread. Under _sync it steps only while
            /// transitioning, not finished and not paused. It then advances the clock by the
            /// fSpeedFactor setting per tick when recording, or by _stepTime in live playback. The
            /// clock advances even when Step returned early because no new frame had been drawn.
            /// Any exception inside a tick is caught and dropped, so the timer keeps firing.
            /// </summary>
            private void Timer(object state) {
                try {

                    lock (_sync) {

                        if (_transitioning && !_finished && !_paused) {
                            Step();

                            if (_recordingmode) {
                                istartcurrentms = istartcurrentms + TransitionsSample.Properties.Settings.Default.fSpeedFactor;
                            }
                            else {
                                // With a 40 ms step, 25 ticks advance the clock by 1000 ms, which
                                // moves the caption window by one second.
                                istartcurrentms = istartcurrentms + _stepTime;
                            }
                        }
                    }
                }
                catch {
                }
            }

            /// <summary>
            /// Creates the timer, firing every 1 ms in recording mode or every _stepTime in live
            /// playback, and resets the distance, angle and background alpha. This all happens
            /// under the lock, so a first tick cannot step before the reset is done. base.Start
            /// runs after the lock is released.
            /// </summary>
            public override void Start() {
                lock (this._sync) {
                    if (this._recordingmode) {
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    } else {
                        this._timer = new System.Threading.Timer(new TimerCallback(Timer), this, this._stepTime, this._stepTime);
                    }

                    this._distance = 0;

                    // The cube starts at 270 degrees about X, and the background starts fully
                    // opaque with Matrix33 at 1.
                    this._angle = 270.0f;

                    _cmBg.Matrix33 = 1.0f;
                }

                base.Start();
            }
            
            /// <summary>
            /// Advances the transition by one step, but only after a frame has been drawn since the
            /// last step. It then recomputes distance, angle and fade from _currentStep and hands
            /// over to base.Step outside the lock.
            /// </summary>
            public override void Step() {
                lock (this._sync) {
                    // Frame gate: with no frame drawn since the previous step, the call does
                    // nothing, so timer ticks never outrun drawing.
                    if (this.iFrame < this.iFrameNext)
                    {
                        return;
                    }
                    this.iFrameNext++;

                    // The last step snaps to the full transition time. With transitionTime 1000,
                    // stepTime 40 and a start at 0, steps 1 to 23 reach 920, and step 24, where
                    // iFrameNext becomes 25, sets 1000. The end angle and fade are then exact. A
                    // stepTime of 0 throws DivideByZeroException here.
                    if (this.iFrameNext == this._transitionTime / this._stepTime)
                    {

                        this._currentStep = this._transitionTime;
                    }
                    else
                    {
                        this._currentStep += this._stepTime;
                    }
                    // Distance grows linearly with the step and is capped at the height. With
                    // height 480 and step 500 of 1000 it is 240.
                    this._distance = Math.Min(((this._clientRectangle.Height * this._currentStep) / this._transitionTime), this._clientRectangle.Height);

                    // The angle runs linearly from 270 to 360 degrees; at step 500 of 1000 it is
                    // 270 + 90 * 0.5 = 315.
                    this._angle = 270.0f + (90.0f * (this._currentStep / (float)this._transitionTime));

                    // The fade is clamped to 1, so Matrix33 never drops below 0. At step 250 of
                    // 1000 the background is drawn at alpha 0.75.
                    this._fade = Math.Min(1, (float)this._currentStep / (float)this._transitionTime);
                    this._cmBg.Matrix33 = 1.0f - this._fade;
                }

                // A one-shot pause: the first step that gets this far clears the flag and pauses.
                // Timer then stops stepping until _paused is cleared.
                if (m_b_Pause_After_First_Step) {
                    m_b_Pause_After_First_Step = false;
                    this._paused = true;
                }

                base.Step();
            }

            /// <summary>
            /// Stops the timer under the lock by setting its due time and period to -1 (infinite),
            /// then disposes it and clears the field, so a second call skips this block.
            /// base.Finish runs after the lock is released.
            /// </summary>
            public override void Finish() {
                lock (this._sync) {
                    if (this._timer != null) {
                        this._timer.Change(-1, -1);
                        this._timer.Dispose();
                        this._timer = null;
                    }
                }

                base.Finish();
            }

            /// <summary>
            /// Draws one frame of the counter-clockwise X-axis transition using the same layering
            /// as the clockwise class. Under _sync it draws captions, the faded background, the
            /// cube built by drawCubeClockunwise, the watermark, captions again and animation
            /// sprites, then counts the frame for Step's frame gate.
            /// </summary>
            public override void Draw(Graphics g) {
                lock (this._sync) {
                    if (this._transitioning) {

                        // During live playback the message queue is pumped so the UI stays
                        // responsive; recording skips this.
                        if (this._recordingmode == false) {
                            Application.DoEvents();
                        }

                        Rectangle rectResize = this._clientRectangle;

                        Rectangle rectOrig = rectResize;

                        int width;
                        int height;

                        // Recording mode lays out captions against the recording size instead of
                        // the target's visible clip.
                        if (this._recordingmode == true) {
                            width = irectw;
                            height = irecth;
                        }
                        else {
                            width = (int)g.VisibleClipBounds.Width;
                            height = (int)g.VisibleClipBounds.Height;
                        }

                        //Clip 1
                        for (int i = 0; i < List_Text_Titles_This.Count; i++) {

                            // First caption pass, painted under the background and cube; only the
                            // first caption whose second window holds the clock is drawn.
                            TextTitleUnit3 unit3 = List_Text_Titles_This.ElementAt(i);

                            // With the clock at 2999 ms the current second is 2, so a caption
                            // starting at 3 is not shown yet.
                            int iss = this.istartcurrentms / 1000;

                            if (iss >= unit3.i_start_in_seconds && iss < unit3.i_start_in_seconds + unit3.i_duration_in_seconds) {

                                SolidBrush brusht = new SolidBrush(unit3.colorText);

                                Font ft = new Font(unit3.fontName, unit3.ifontSize);
                                SizeF stSize = g.MeasureString(unit3.stext, ft);

                                int x_pos_string;
                                int y_pos_string;
                                x_pos_string = y_pos_string = 0;

                                int idist = 10;

                                // Same 3x3 grid as above with a 10-pixel margin. With height 600
                                // and text 40 high, the middle row gives y (600-40)/2 = 280 and
                                // the bottom row gives 600-40-10 = 550.
                                switch (unit3.iposoftext) {
                                    case 0:
                                        x_pos_string = y_pos_string = idist;
                                        break;
                                    case 1:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = idist;
                                        break;
                                    case 2:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = idist;
                                        break;
                                    case 3:
                                        x_pos_string = idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 4:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 5:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 6:
                                        x_pos_string = idist;
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 7:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 8:
                                        x_pos_string = (int)(width - stSize.Width);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                }

                                //Paint BG for Text
                                if (unit3.bPaintBG) {
                                    // The background box matches the measured text size and
                                    // position exactly.
                                    Rectangle rectText = new Rectangle(x_pos_string, y_pos_string, (int)stSize.Width, (int)stSize.Height);
                                    SolidBrush brushBG = new SolidBrush(unit3.colorTextBG);

                                    g.FillRectangle(brushBG, rectText);

                                    brushBG.Dispose();
                                }

                                g.DrawString(unit3.stext, ft, brusht, x_pos_string, y_pos_string);

                                ft.Dispose();
                                brusht.Dispose();

                                break;
                            }
                        }

                        // The background alpha comes from _cmBg, which Start sets to 1 and Step
                        // lowers toward 0 as the cube turns.
                        ImageAttributes attr = new ImageAttributes();
                        if (_back != null) {
                            attr.SetColorMatrix(_cmBg);
                            try {
                                g.DrawImage(_back, _clientRectangle, 0, 0, _clientRectangle.Width, _clientRectangle.Height, GraphicsUnit.Pixel, attr);
                            }
                            catch {
                                System.Threading.Thread.Sleep(0);
                            }
                        }
                        attr.Dispose();
                        // The X rotation follows _angle. The Y and Z angles come from fields the
                        // constructor sets to 0.
                        cube.RotateX = _angle;
                        cube.RotateY = iangleY;
                        cube.RotateZ = iangleZ;
                        if (_front != null) {

                            // The cube is centred on the client rectangle.
                            Point cubeCenter = new Point(_clientRectangle.Width / 2, _clientRectangle.Height / 2);

                            float i_xres = 0;
                            float i_yres = 0;

                            float i_xrew = 0;
                            float i_yrew = 0;

                            // The original-quality front image is scaled into a client-sized
                            // texture for the cube; the texture and its Graphics are disposed once
                            // the cube image exists.
                            Bitmap bg2 = new Bitmap(_clientRectangle.Width, _clientRectangle.Height);
                            Graphics g2 = Graphics.FromImage(bg2);

                            //Paint New Bg2 Original Image to be pasted into a box cube

                            i_xres = 0;
                            i_xrew = (int)g.VisibleClipBounds.Width;
                            i_yres = 0;
                            i_yrew = (int)g.VisibleClipBounds.Height;

                            g2.DrawImage(_frontorig, i_xres, i_yres, i_xrew, i_yrew);

                            //This is where to change x or y according to if the Transition is x axis or y axis. Rotate Clockcwise, Rotate Clockunwise
                            _imagecube = cube.drawCubeClockunwise(cubeCenter, bg2);

                            bg2.Dispose();
                            g2.Dispose();

                            try {
                                // Copies the cube image 1:1, since both rectangles are the client
                                // rectangle; a failing draw is swallowed.
                                g.DrawImage(_imagecube, rectOrig, rectResize, GraphicsUnit.Pixel);
                            }
                            catch {
                                System.Threading.Thread.Sleep(0);
                            }
                        }

                        // The watermark is drawn only when this instance is a trial and is
                        // recording.
                        if (this._b_Trial && _recordingmode) {
                            Font fmark = new Font("Arial", 20);
                            SolidBrush markBrush = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version",
                                fmark, markBrush, 0, 0 + 0);

                            markBrush.Dispose();
                            fmark.Dispose();
                        }

                        //For Text Overlays

                        //Clip 2 - For Current
                        for (int i = 0; i < List_Text_Titles_This.Count; i++) {

                            // Second caption pass, drawn over the cube so the text stays visible.
                            TextTitleUnit3 unit3 = List_Text_Titles_This.ElementAt(i);

                            int iss = this.istartcurrentms / 1000;

                            if (iss >= unit3.i_start_in_seconds && iss < unit3.i_start_in_seconds + unit3.i_duration_in_seconds) {

                                SolidBrush brusht = new SolidBrush(unit3.colorText);

                                Font ft = new Font(unit3.fontName, unit3.ifontSize);
                                SizeF stSize = g.MeasureString(unit3.stext, ft);

                                int x_pos_string;
                                int y_pos_string;
                                x_pos_string = y_pos_string = 0;

                                int idist = 10;

                                switch (unit3.iposoftext) {
                                    case 0:
                                        x_pos_string = y_pos_string = idist;
                                        break;
                                    case 1:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = idist;
                                        break;
                                    case 2:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = idist;
                                        break;
                                    case 3:
                                        x_pos_string = idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 4:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 5:
                                        x_pos_string = (int)(width - stSize.Width) - idist;
                                        y_pos_string = (int)((height - stSize.Height) / 2);
                                        break;
                                    case 6:
                                        x_pos_string = idist;
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 7:
                                        x_pos_string = (int)((width - stSize.Width) / 2);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                    case 8:
                                        x_pos_string = (int)(width - stSize.Width);
                                        y_pos_string = (int)(height - stSize.Height) - idist;
                                        break;
                                }

                                //Paint BG for Text
                                if (unit3.bPaintBG) {
                                    Rectangle rectText = new Rectangle(x_pos_string, y_pos_string, (int)stSize.Width, (int)stSize.Height);
                                    SolidBrush brushBG = new SolidBrush(unit3.colorTextBG);

                                    g.FillRectangle(brushBG, rectText);

                                    brushBG.Dispose();
                                }

                                g.DrawString(unit3.stext, ft, brusht, x_pos_string, y_pos_string);

                                ft.Dispose();
                                brusht.Dispose();

                                break;
                            }
                        }

                        //Animation Sequences
                        for (int i = 0; i < this.List_Animation_Titles.Count; i++) {

                            AnimationUnit3 animation_unit3 = List_Animation_Titles.ElementAt(i);

                            string currentPath = Path.GetDirectoryName(Application.ExecutablePath);

                            string im_name;
                            im_name = "";
                            switch (animation_unit3.i_type) {
                                case 0:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "heart");
                                    break;
                                case 1:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "gift");
                                    break;
                                case 2:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "girlanda");
                                    break;
                                case 3:
                                    im_name = string.Format("{0}/animation-{1}.png", currentPath, "balloon");
                                    break;
                            }

                            Image imageAnimation = Image.FromFile(im_name);
                            imageAnimation.Dispose();

                        } // Animation Sequences

                        for (int i = 0; i < this.List_Animation_Titles.Count; i++) {

                            // Scans animation units in order and stops at the first one not
                            // flagged as loaded.
                            AnimationUnit3 animation_unit3 = List_Animation_Titles.ElementAt(i);

                            if (animation_unit3.b_Loaded_For_Animation_to_Play == false) {
                                break;
                            }

                            int iss = this.istartcurrentms / 1000;

                            // A unit plays while the whole-second clock is at least its start and
                            // below start plus duration.
                            if (iss >= animation_unit3.i_start_in_seconds && iss < animation_unit3.i_start_in_seconds + animation_unit3.i_duration_in_seconds) {

                                for (int j = 0; j < animation_unit3.List_Animation_Images.Count; j++) {

                                    AnimationPNGUnit animationPNG = animation_unit3.List_Animation_Images.ElementAt(j);

                                    // Swings the sprite one degree per frame between -20 and +20,
                                    // flipping direction whenever a move would leave that range.
                                    if (animationPNG.b_angle_diminishing) {
                                        animationPNG.iangle--;
                                        if (animationPNG.iangle < -20) {
                                            animationPNG.iangle++;
                                            animationPNG.b_angle_diminishing = false;
                                        }
                                    }
                                    else {
                                        animationPNG.iangle++;
                                        if (animationPNG.iangle > 20) {
                                            animationPNG.iangle--;
                                            animationPNG.b_angle_diminishing = true;
                                        }
                                    }

                                    Image image2 = ucTransitions.RotateImage2(animationPNG.imageAnimation, animationPNG.iangle);
                                    // Draws the rotated sprite at its x position, rising by
                                    // f_y_step each frame from the bottom edge.
                                    g.DrawImage(image2, animationPNG.ix, height - animationPNG.fy);
                                    image2.Dispose();
                                    animationPNG.fy += animationPNG.f_y_step;
                                    animationPNG.iy++;
                                }

                                // Only the first unit in its time window is drawn per frame.
                                break;
                            }
                        }

                        // Disposes this frame's cube image; Draw builds a new one every
                        // transitioning frame.
                        _imagecube.Dispose();

                        // Lets the next Step run.
                        iFrame++;

                    }
                    else if (this._finished) {
                        // After finishing, the front image is drawn unscaled at the origin, if
                        // there is one.
                        if (this._front != null) {
                            g.DrawImage(this._front, 0, 0);
                        }
                    }
                    else {
                        g.DrawImage(this._back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in new bitmaps under the lock and sizes the client rectangle from the back
            /// image, or from the front image when the back is null. Change listeners are raised
            /// outside the lock.
            /// </summary>
            public override void Resize(Bitmap newFront, Bitmap newBack) {
                lock (this._sync) {
                    this._front = newFront;
                    this._back = newBack;

                    if (this._back == null) {
                        this._clientRectangle = new Rectangle(0, 0, this._front.Width, this._front.Height);
                    } else {
                        this._clientRectangle = new Rectangle(0, 0, this._back.Width, this._back.Height);
                    }
                }

                this.RaiseChanged();
            }
        }

        private partial class SlideRotateClockwiseAxisYTransition : Transition {
            /// <summary>
            /// Per-instance rotation angles, timer, cube and fade state of the clockwise Y-axis
            /// transition, with the same roles as the matching fields of the counter-clockwise
            /// X-axis class.
            /// </summary>
            private int iangleX;
            private int iangleY;
            private int iangleZ;
            private int _distance;
            private Rectangle _clientRectangle;
            private System.Threading.Timer _timer;
            private Cube cube;
            private float _angle;
            private ColorMatrix _cmBg;
            private float _fade;

            private bool _b_Trial;
            int _transitionTime;
            int _stepTime;

            /// <summary>
            /// Frame counter and the frame count the next step waits for.
            /// </summary>
            int iFrame;
            int iFrameNext;

            /// <summary>
            /// Playback clock in milliseconds for caption and animation windows.
            /// </summary>
            int istartcurrentms;

            int irectw;
            int irecth;

            int i_play_width2;
            int i_play_height2;

            /// <summary>
            /// Removes every animation unit from this transition's list without disposing their
            /// images.
            /// </summary>
            public void EmptyListAnimationTitles() {
                List_Animation_Titles.Clear();
            }
        }
    }
}

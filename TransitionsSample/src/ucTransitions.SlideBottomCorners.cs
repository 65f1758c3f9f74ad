/*
 * Corner-slide transitions for the control: a foreground bitmap moves diagonally over a background
 * that fades out, and timed text captions and swaying, rising animation sprites are drawn on top.
 * Start creates a System.Threading.Timer whose callback, Timer, takes the shared _sync lock, calls
 * Step and advances the millisecond clock istartcurrentms that captions and sprites are timed by.
 * Step moves the slide forward only after Draw has rendered a frame since its previous advance, so
 * slide progress follows actual paints and not just timer ticks. Step turns _currentStep into
 * pixel offsets and a background alpha, and Draw reads them under the same lock. Finish stops and
 * disposes the timer, and Resize swaps the bitmaps and recomputes the rectangle that all offsets
 * scale from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TransitionsSample
{
    /// <summary>
    /// A user control to which transitions may be applied betweeen two images.
    /// </summary>
    public partial class ucTransitions : UserControl, ICustomTypeDescriptor
    {
        

        

        /// <summary>
        /// Transition in which the foreground image slides in from the top right corner
        /// </summary>
        private partial class SlideTopRightToBottomLeftTransition : Transition
        {
            /// <summary>
            /// Draws the current step in the transition
            /// </summary>
            /// <param name="g">Graphics to draw to</param>
            public override void Draw(Graphics g)
            {
                // The whole frame is drawn while holding _sync, so Step and Resize cannot change
                // the offsets, the alpha matrix or the bitmaps partway through a frame.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // In preview, pending window messages are pumped before each frame is
                        // drawn; recording mode skips this.
                        if (!_recordingmode)
                        { 
                            Application.DoEvents();
                        }

                        Rectangle src = new Rectangle();
                        Rectangle dest = new Rectangle();

                        // Source rectangle for either image is always the same
                        src = _clientRectangle;
                        src.X = 0;
                        src.Y = 0;
                        src.Width = _clientRectangle.Width;
                        src.Height = _clientRectangle.Height;

                        // Destination rectangle for foreground image: where it should appear at the current step of the transition
                        dest = _clientRectangle;
                        // In this transition the background moves left by _distanceX and down by
                        // _distanceY, so it is pushed toward the bottom left. Example: for 800x600
                        // at a quarter of the way, _distanceX is 200 and _distanceY is 150, so the
                        // background's top-left corner is drawn at (-200, 150).
                        dest.X = (-1) * _distanceX;
                        dest.Y = _distanceY;

                        if (_back != null)
                        {
                            // For the background image, we apply a ColorMatrix to increase the transparency, achieving a fade effect
                            ImageAttributes ia = new ImageAttributes();
                            // Matrix33 of _cmBg scales alpha. Step sets it to 1 minus the fade
                            // fraction, so at a quarter of the way the background is drawn at 0.75
                            // opacity, and at the end it is fully transparent.
                            ia.SetColorMatrix(_cmBg);

                            // If DrawImage throws, the exception is caught and the frame continues
                            // without the background; the ImageAttributes is disposed either way.
                            try
                            {
                            // Now we draw the background, to be overlaid by the foreground
                            g.DrawImage(_back,
                            dest,
                            src.X,
                            src.Y,
                            src.Width,
                            src.Height,
                            GraphicsUnit.Pixel,
                            ia);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            
                            ia.Dispose();
                        }


                        // Source rectangle for either image is always the same
                        src = _clientRectangle;
                        src.X = 0;
                        src.Y = 0;
                        src.Width = _clientRectangle.Width;
                        src.Height = _clientRectangle.Height;

                        // Destination rectangle for foreground image: where it should appear at the current step of the transition
                        dest.X =  _clientRectangle.Width - _distanceX;
                        // With the X on the line above, the foreground starts one full width to
                        // the right and one full height above, at (W, -H), and ends at (0, 0) when
                        // both distances reach their maxima. Example: 800x600 at a quarter of the
                        // way puts it at (600, -450).
                        dest.Y = _distanceY - _clientRectangle.Height;;
                        // Width and Height are set to the full client size so that source and
                        // destination match and the foreground is drawn unscaled.
                        dest.Width = _clientRectangle.Width;
                        dest.Height = _clientRectangle.Height;

                        // With no front bitmap, only the fading background is drawn. A DrawImage
                        // failure is caught in the same way as for the background.
                        if (_front != null)
                        {
                            // To apply the effect, we draw the foreground onto the background, moving across as we near the end
                            try
                            {
                                g.DrawImage(_front,
                                dest, //destRect
                                src,//srcRect
                                GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            
                        }

                        // The watermark text is drawn only when the trial flag and recording mode
                        // are both set, so the live preview never shows it. The font and brush are
                        // created for this frame and disposed here.
                        if (_b_Trial && _recordingmode)
                        {
                            //draw trial strings;
                            Font fontTrial = new Font("Arial", 20);
                            SolidBrush solidBrushTrial = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", fontTrial, solidBrushTrial, 0.0f, 0.0f);
                            solidBrushTrial.Dispose();
                            fontTrial.Dispose();
                        }



                        int i_wspace;
                        int i_hspace;

                        // Captions are laid out against irectw and irecth, the size passed to the
                        // constructor, when recording. In preview they use the visible clip of the
                        // Graphics, which is the area actually being painted.
                        if (_recordingmode)
                        {
                            i_wspace = irectw;
                            i_hspace = irecth;
                        }
                        else
                        {
                            i_wspace = (int)g.VisibleClipBounds.Width;
                            i_hspace = (int)g.VisibleClipBounds.Height;
                        }
                        // Captions are scanned in list order, and the break after drawing means
                        // only the first caption whose window holds the current second appears,
                        // even when several windows overlap.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 item = List_Text_Titles_This.ElementAt(i);
                            // This is whole seconds by integer division; the start second counts
                            // and the end does not. A caption starting at 5 with duration 3 shows
                            // while the second is 5, 6 or 7, i.e. from 5000 ms up to 7999 ms.
                            int istartms = istartcurrentms / 1000;

                            if ((istartms >= item.i_start_in_seconds) && (istartms < (item.i_start_in_seconds + item.i_duration_in_seconds)))
                            {

                                SolidBrush solidBrush = new SolidBrush(item.colorText);
                                Font font = new Font(item.fontName, item.ifontSize);
                                SizeF sizef = g.MeasureString(item.stext, font);
                                int x, y;
                                x = y = 0;
                                // ispace is the 10-pixel margin kept from the edges in the grid
                                // positions below.
                                int ispace = 10;
                                // iposoftext chooses a cell of a 3x3 grid: 0 to 2 are the top row
                                // from left to right, 3 to 5 the middle row and 6 to 8 the bottom
                                // row. Any other value leaves the text at (0, 0). Example: a
                                // layout width of 800 and a text width of 200 give x = (800 - 200)
                                // / 2 = 300 and y = 10 for case 1.
                                switch (item.iposoftext)
                                {
                                    case 0:
                                        x = y = ispace;
                                        break;
                                    case 1:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = ispace;
                                        break;
                                    case 2:
                                        x = (int)(i_wspace - sizef.Width) - ispace;
                                        y = ispace;
                                        break;
                                    case 3:
                                        x = ispace;
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 4:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 5:
                                        x = (int)(i_wspace - sizef.Width) - ispace;
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 6:
                                        x = ispace;
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                    case 7:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                    case 8:
                                        x = (int)(i_wspace - sizef.Width);
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                }
                                // The optional backing box is exactly the measured text size at
                                // the same origin, and it is filled before DrawString so the text
                                // lands on top of it.
                                if (item.bPaintBG)
                                {
                                    Rectangle r = new Rectangle(x, y, (int)sizef.Width, (int)sizef.Height);
                                    SolidBrush solidBrush2 = new SolidBrush(item.colorTextBG);
                                    g.FillRectangle(solidBrush2, r);
                                    solidBrush2.Dispose();
                                }

                                // The font and brush are created anew for each frame from the
                                // caption's settings and disposed right after drawing.
                                g.DrawString(item.stext, font, solidBrush, x, y);
                                font.Dispose();
                                solidBrush.Dispose();
                                break;
                            }
                        }

                        for (int ia = 0; ia < List_Animation_Titles.Count; ia++)
                        {
                            AnimationUnit3 item = List_Animation_Titles.ElementAt(ia);

                            //load images to ram
                            //https://support.microsoft.com/en-us/kb/814675
                            string applicationfolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            string strpng = "";


                            switch (item.i_type)
                            {
                                case 0:
                                    strpng = String.Format("{0}/animation-heart.png", applicationfolder);
                                    break;
                                case 1:
                                    strpng = String.Format("{0}/animation-gift.png", applicationfolder);
                                    break;
                                case 2:
                                    strpng = String.Format("{0}/animation-girlanda.png", applicationfolder);
                                    break;
                                case 3:
                                    strpng = String.Format("{0}/animation-balloon.png", applicationfolder);
                                    break;

                            }


                            Image imageAnimation1 = Image.FromFile(strpng);
                            imageAnimation1.Dispose();
                            //load images to ram




                        }

                        // The loop stops at the first entry not marked loaded, so entries after it
                        // are not drawn either. Of the loaded ones, only the first whose time
                        // window contains the current second plays, with the same whole-second
                        // window as captions.
                        for (int ia = 0; ia < List_Animation_Titles.Count; ia++)
                        {
                            AnimationUnit3 item = List_Animation_Titles.ElementAt(ia);
                            if (!item.b_Loaded_For_Animation_to_Play)
                            {
                                break;
                            }

                            int istartms = istartcurrentms / 1000;

                            if ((istartms >= item.i_start_in_seconds) && (istartms < (item.i_start_in_seconds + item.i_duration_in_seconds)))
                            {
                                // Each sprite of the active animation moves one step for each Draw
                                // call, so how fast sprites sway and rise depends on the paint
                                // rate, not on the timer period.
                                for (int ix = 0; ix < item.List_Animation_Images.Count; ix++)
                                {
                                    //play animationel;



                                    AnimationPNGUnit itemanimation = item.List_Animation_Images.ElementAt(ix);

                                    // The angle swings between -20 and 20 one degree per frame.
                                    // When a step would leave that range it is undone and the
                                    // direction flips, so each bound is drawn on two frames in a
                                    // row. Example: at -20 while diminishing, it goes to -21, is
                                    // restored to -20 and flips, and the next frame draws -19.
                                    if (itemanimation.b_angle_diminishing)
                                    {
                                        itemanimation.iangle--;
                                        if (itemanimation.iangle < -20)
                                        {
                                            itemanimation.iangle++;
                                            itemanimation.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        itemanimation.iangle++;
                                        if (itemanimation.iangle > 20)
                                        {
                                            itemanimation.iangle--;
                                            itemanimation.b_angle_diminishing = true;
                                        }
                                    }

                                    // RotateImage2 takes the sprite image and the current angle,
                                    // and the image it returns is disposed right after it is
                                    // drawn.
                                    Image imageAnimation = RotateImage2(itemanimation.imageAnimation, itemanimation.iangle);

                                    // The vertical position counts up from the bottom of the
                                    // layout space: fy 0 puts the sprite's top edge on the bottom
                                    // line. ix sets a fixed horizontal position.
                                    g.DrawImage(imageAnimation, (float)itemanimation.ix, i_hspace - itemanimation.fy);
                                    imageAnimation.Dispose();

                                    // fy grows by f_y_step after each draw and is subtracted from
                                    // i_hspace on the next frame, so a positive step makes the
                                    // sprite climb. iy counts frames drawn.
                                    itemanimation.fy += itemanimation.f_y_step;
                                    itemanimation.iy++;
                                }



                                // After the first animation whose window matches has drawn its
                                // sprites, the scan stops, so at most one animation plays per
                                // frame.
                                break;
                            }
                        }
                        // iFrame counts frames drawn during the transition. Step compares it with
                        // iFrameNext, so each slide advance needs one more rendered frame.
                        iFrame++;
                    }
                    else

                    {
                        // Outside a transition a static image is shown at the origin: the front
                        // once the transition has finished, and the back before that.
                        if (_finished)
                        {
                            // All done, display final foreground image
                            g.DrawImage(_front, 0, 0);
                        }
                        else
                        {
                            // Show the background image by default
                            g.DrawImage(_back, 0, 0);
                        }

                    }
                }


            }

            /// <summary>
            /// Resizes the transition images.
            /// </summary>
            /// <param name="newFront">New front bitmap</param>
            /// <param name="newBack">New background bitmap</param>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                // The bitmaps and _clientRectangle are replaced together under the lock. The
                // rectangle follows the back bitmap and uses the front only when there is no back,
                // which matches the constructor.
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
                // RaiseChanged is called only after the lock has been released.
                RaiseChanged();
            }
        }



        /// <summary>
        /// Transition in which the foreground image slides in from the bottom right corner
        /// </summary>
        private class SlideBottomRightToTopLeftTransition : Transition
        {
            /// <summary>
            /// _distanceX and _distanceY run from 0 up to the client width and height. Step
            /// computes them from _currentStep and Draw offsets both images by them.
            /// </summary>
            private int _distanceX; // The current X distance from the final foreground image position
            private int _distanceY; // The current Y distance from the final foreground image position
            /// <summary>
            /// The size that all offsets scale from. It is taken from bg, or from fg when bg is
            /// null, and Resize replaces it.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Start creates the timer, and Finish stops it, disposes it and sets it back to null.
            /// </summary>
            private System.Threading.Timer _timer = null; // Triggers the animation timing
            private bool _b_Trial;
            /// <summary>
            /// An identity ColorMatrix whose Matrix33 (alpha) is set to 1 by Start and lowered by
            /// Step to fade the background.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            /// <summary>
            /// _stepTime is also the timer period in milliseconds during preview, and Step divides
            /// _transitionTime by it to find the final advance.
            /// </summary>
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// iFrame is the number of frames Draw has rendered, and iFrameNext is the count Step
            /// waits for before it advances again.
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// The caption and animation clock in milliseconds. It is seeded from icurrentms,
            /// raised on each timer tick, and divided by 1000 in Draw to get whole seconds.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// irectw and irecth give the layout size for captions and sprites in recording mode.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Clears only this transition's own animation list; the list the constructor copied
            /// from is left as it was.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();

            }

            /// <summary>
            /// A new AnimationUnit3 is built from the given values and appended.
            /// List_Animation_Images is a LinkedList, so the unit holds the same list object the
            /// caller passed, not a copy of it.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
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
               
                List_Animation_Titles.AddLast(item);

            }

            /// <summary>
            /// These per-transition lists are filled by the constructor from the caller's lists, so
            /// adding or removing entries in the caller's lists later does not change what this
            /// transition draws.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Removes entries from the front until none remain, leaving the list empty just as
            /// Clear would.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Each caption field is copied into a new TextTitleUnit3 that goes at the end of the
            /// list. The order of adding is the order Draw scans, so an earlier caption wins where
            /// windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText,
                  int ipostext, string sfontName, int ifontSize,
                    int ixstart, int ixend, Color colorTextBG)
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
                List_Text_Titles_This.AddLast(item);
            }

            

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="fg">Bitmap transitioning from</param>
            /// <param name="bg">Bitmap transitioning to</param>
            /// <param name="transitionTime">Total time for transition</param>
            /// <param name="slideTime">Time for each slide to display</param>
            /// <param name="stepTime">Time between each step in the transition</param>
            /// <param name="currentStep">The current step in the transition</param>
            public SlideBottomRightToTopLeftTransition
                (
                Bitmap fg, Bitmap bg, Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // At least one bitmap is required. The exception carries the message and a null
                // inner exception.
                if ((bg == null) && (fg == null))
                {
                    throw new ArgumentNullException(
                        "Either the foreground or background image must be non-null for fade transition",
                        (Exception)null);
                }

                // The rectangle comes from bg when it exists and from fg otherwise, and it sets
                // the full travel of the slide.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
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
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    
                }
                _b_Trial = m_b_trial;

                // A new ColorMatrix is the identity, so the background draws fully opaque until
                // Step lowers Matrix33.
                _cmBg = new ColorMatrix();

                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // With iFrame 0 and iFrameNext 1, the first Step does nothing until Draw has
                // rendered at least one frame.
                iFrame = 0;
                iFrameNext = 1;
                // Seeding the clock from icurrentms times captions and sprites from the show
                // position passed in, not from the start of this transition.
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                this.i_play_width2 = i_play_width;
                this.i_play_height2 = i_play_height;


                // The own caption list is emptied and then refilled with field-by-field copies of
                // the caller's captions, keeping their order.
                EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 item = List_Text_Titles.ElementAt(i);
                    this.AddLast(item.i_start_in_seconds, item.i_duration_in_seconds, item.stext, item.bPaintBG, item.colorText,
                       item.iposoftext, item.fontName, item.ifontSize,
                        item.i_x_start_in_image, item.i_x_end_in_image, item.colorTextBG);
                }

                



                // Animation units are rebuilt for this transition, but each one keeps the caller's
                // List_Animation_Images object.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 item = List_Animation_Titles_Orig.ElementAt(i);
                    this.AddLastAnimation(item.i_start_in_seconds, item.i_duration_in_seconds,
                        item.i_x_start_in_image, item.i_x_end_in_image, item.i_type, item.i_quantity, item.i_size, item.b_Loaded_For_Animation_to_Play,
                        item.List_Animation_Images);

                }





            }
            /// <summary>
            /// A System.Threading.Timer runs this callback on a thread-pool thread. It takes _sync
            /// and Step takes it again, which works because Monitor locks are reentrant for the
            /// same thread.
            /// </summary>
            void Timer(object state)
            {
                // Any exception thrown during a tick is caught and dropped, and the timer keeps
                // firing on later ticks.
                try
                {
                    lock (_sync)
                    {
                        // The clock advances on every tick while the transition runs unpaused,
                        // including ticks where Step returns early because no new frame has been
                        // drawn.
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                // In recording mode the timer ticks every millisecond and each
                                // tick adds the fixed fSpeedFactor setting. In preview each tick
                                // adds _stepTime, which is the timer period.
                                istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms = istartcurrentms + _stepTime;
                            }

                        }
                    }
                }
                catch
                {
                }


            }

            /// <summary>
            /// Starts the transition
            /// </summary>
            public override void Start()
            {
                // The timer is created and the state reset inside the lock. An early callback
                // blocks on _sync until this block ends, so it cannot see the offsets before they
                // are reset.
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // In recording mode both due time and period are 1 ms. In preview both are
                        // _stepTime.
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

                    // The slide starts with no offset and the background fully opaque.
                    _distanceX = 0;
                    _distanceY = 0;
                    _cmBg.Matrix33 = 1.0f;
                }
                // base.Start runs after the lock has been released.
                base.Start();
            }


            /// <summary>
            /// Performs the next step of the transition - needs to be called repeatedly
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Step advances only after Draw has raised iFrame to iFrameNext, which gives
                    // one slide advance per rendered frame. Otherwise it returns without calling
                    // base.Step.
                    if (iFrame >= iFrameNext)
                    {
                        iFrameNext++;
                        // Example: transitionTime 1000 and stepTime 50 give 20. When iFrameNext
                        // reaches 20, _currentStep is forced to 1000 and then raised to 1050, so
                        // the offsets clamp to full size and the fade clamps to 1. If the ratio is
                        // below 2 this never happens, because iFrameNext is already 2 on the first
                        // advance, and only the clamps below end the slide.
                        if (iFrameNext == _transitionTime / _stepTime)
                        {
                            // By overriding the overall transition time, we ensure the
                            // complete transition is done
                            _currentStep = _transitionTime;
                        }

                        _currentStep += _stepTime;

                        // Multiplying before dividing keeps integer precision. Example: width 800,
                        // _currentStep 250 and transitionTime 1000 give 800 * 250 / 1000 = 200,
                        // and Math.Min caps the result at the full width.
                        _distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                        _distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);

                        // The float division gives the fraction done, capped at 1. Example: 250 /
                        // 1000 gives 0.25, so the background alpha becomes 0.75.
                        _fade = Math.Min(1, (float)_currentStep / _transitionTime);
                        _cmBg.Matrix33 = 1.0f - _fade;
                    }
                    else
                    {
                        return;
                    }

                }

                // The pause flag is used up on the first advance. Setting _paused makes Timer stop
                // calling Step and stop advancing the clock until _paused is cleared.
                if (this.m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                // base.Step is called outside the lock, after this class's state has been updated.
                base.Step();
            }

            /// <summary>
            /// Stops the transition
            /// </summary>
            public override void Finish()
            {
                // Change to Infinite stops further ticks before the timer is disposed. Setting it
                // to null makes a second Finish call skip this block.
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                // base.Finish runs after the lock has been released.
                base.Finish();
            }

            /// <summary>
            /// Draws the current step in the transition
            /// </summary>
            /// <param name="g">Graphics to draw to</param>
            public override void Draw(Graphics g)
            {
                // The lock is held for the whole frame so the offsets, alpha and bitmaps stay
                // consistent while drawing.
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Window messages are pumped only in preview; recording frames are drawn
                        // without it.
                        if (!_recordingmode)
                        { 
                            Application.DoEvents();
                        }

                        Rectangle src = new Rectangle();
                        Rectangle dest = new Rectangle();

                        // Source rectangle for either image is always the same
                        src = _clientRectangle;
                        src.X = 0;
                        src.Y = 0;
                        src.Width = _clientRectangle.Width;
                        src.Height = _clientRectangle.Height;

                        // Destination rectangle for foreground image: where it should appear at the current step of the transition
                        dest = _clientRectangle;
                        // In this transition the background moves up and to the left by the slide
                        // distances, so it leaves through the top-left corner.
                        dest.X = (-1) * _distanceX;
                        // Example: at a quarter of the way over 800x600, the background's top-left
                        // corner is drawn at (-200, -150).
                        dest.Y = (-1) * _distanceY;

                        if (_back != null)
                        {
                            // For the background image, we apply a ColorMatrix to increase the transparency, achieving a fade effect
                            ImageAttributes ia = new ImageAttributes();
                            // The alpha in _cmBg, set by Step, fades the background as the
                            // foreground covers it.
                            ia.SetColorMatrix(_cmBg);

                            // Now we draw the background, to be overlaid by the foreground
                            try
                            {
                                 // If DrawImage throws, the exception is caught and the frame
                                 // continues without the background.
                                 g.DrawImage(_back,
                                dest,
                                src.X,
                                src.Y,
                                src.Width,
                                src.Height,
                                GraphicsUnit.Pixel,
                                ia);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            // The ImageAttributes is disposed whether or not the draw succeeded.
                            ia.Dispose();
                        }


                        // Source rectangle for either image is always the same
                        src = _clientRectangle;
                        src.X = 0;
                        src.Y = 0;
                        src.Width = _clientRectangle.Width;
                        src.Height = _clientRectangle.Height;

                        // Destination rectangle for foreground image: where it should appear at the current step of the transition
                        dest.X = _clientRectangle.Width - _distanceX;
                        // The foreground enters from the bottom right: it starts at (W, H), just
                        // outside the corner, and ends at (0, 0). Example: 800x600 at a quarter of
                        // the way puts it at (600, 450), so it trails the background by exactly
                        // one client size.
                        dest.Y = _clientRectangle.Height - _distanceY;;
                        dest.Width = _clientRectangle.Width;
                        // The full client size makes source and destination equal, so there is no
                        // scaling.
                        dest.Height = _clientRectangle.Height;

                        // Without a front bitmap only the fading background shows. A failed draw
                        // is caught and skipped.
                        if (_front != null)
                        {
                            // To apply the effect, we draw the foreground onto the background, moving across as we near the end
                            try
                            {

                                g.DrawImage(_front,
                                dest, //destRect
                                src,//srcRect
                                GraphicsUnit.Pixel);
                            }
                            catch
                            {
                                Thread.Sleep(0);
                            }
                            
                        }

                        // The watermark is drawn only in recording mode with the trial flag set.
                        if (_b_Trial && _recordingmode)
                        {
                            //draw trial strings;
                            Font fontTrial = new Font("Arial", 20);
                            SolidBrush solidBrushTrial = new SolidBrush(Color.Red);
                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", fontTrial, solidBrushTrial, 0.0f, 0.0f);
                            solidBrushTrial.Dispose();
                            fontTrial.Dispose();
                        }



                        int i_wspace;
                        int i_hspace;

                        // Recording lays captions out against the output size irectw by irecth;
                        // preview uses the visible clip bounds of the Graphics.
                        if (_recordingmode)
                        {
                            i_wspace = irectw;
                            i_hspace = irecth;
                        }
                        else
                        {
                            i_wspace = (int)(g.VisibleClipBounds.Width);
                            i_hspace = (int)(g.VisibleClipBounds.Height);
                        }
                        // Only the first caption whose whole-second window holds the clock is
                        // drawn, because of the break after drawing.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 item = List_Text_Titles_This.ElementAt(i);
                            // Whole seconds: start 5, duration 3 shows at seconds 5, 6 and 7.
                            int istartms = istartcurrentms / 1000;

                            if ((istartms >= item.i_start_in_seconds) && (istartms < (item.i_start_in_seconds + item.i_duration_in_seconds)))
                            {

                                SolidBrush solidBrush = new SolidBrush(item.colorText);
                                Font font = new Font(item.fontName, item.ifontSize);
                                SizeF sizef = g.MeasureString(item.stext, font);
                                int x, y;
                                x = y = 0;
                                int ispace = 10;
                                // Positions 0 to 8 form a 3x3 grid with a 10-pixel margin; any
                                // other value leaves the text at the origin. Example: a layout
                                // height of 600 and a text height of 40 give y = (600 - 40) / 2 =
                                // 280 for case 4.
                                switch (item.iposoftext)
                                {
                                    case 0:
                                        x = y = ispace;
                                        break;
                                    case 1:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = ispace;
                                        break;
                                    case 2:
                                        x = (int)(i_wspace - sizef.Width) - ispace;
                                        y = ispace;
                                        break;
                                    case 3:
                                        x = ispace;
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 4:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 5:
                                        x = (int)(i_wspace - sizef.Width) - ispace;
                                        y = (int)((i_hspace - sizef.Height) / 2);
                                        break;
                                    case 6:
                                        x = ispace;
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                    case 7:
                                        x = (int)((i_wspace - sizef.Width) / 2);
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                    case 8:
                                        x = (int)(i_wspace - sizef.Width);
                                        y = (int)(i_hspace - sizef.Height) - ispace;
                                        break;
                                }
                                // The backing box is the measured text size, filled before the
                                // text so the text draws over it.
                                if (item.bPaintBG)
                                {
                                    Rectangle r = new Rectangle(x, y, (int)sizef.Width, (int)sizef.Height);
                                    SolidBrush solidBrush2 = new SolidBrush(item.colorTextBG);
                                    g.FillRectangle(solidBrush2, r);
                                    solidBrush2.Dispose();
                                }

                                // The text is drawn at the computed corner, and the per-frame font
                                // and brush are then disposed.
                                g.DrawString(item.stext, font, solidBrush, x, y);
                                font.Dispose();
                                solidBrush.Dispose();
                                break;
                            }
                        }

                        for (int ia = 0; ia < List_Animation_Titles.Count; ia++)
                        {
                            AnimationUnit3 item = List_Animation_Titles.ElementAt(ia);

                            //load images to ram
                            //https://support.microsoft.com/en-us/kb/814675
                            string applicationfolder = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            string strpng = "";


                            switch (item.i_type)
                            {
                                case 0:
                                    strpng = String.Format("{0}/animation-heart.png", applicationfolder);
                                    break;
                                case 1:
                                    strpng = String.Format("{0}/animation-gift.png", applicationfolder);
                                    break;
                                case 2:
                                    strpng = String.Format("{0}/animation-girlanda.png", applicationfolder);
                                    break;
                                case 3:
                                    strpng = String.Format("{0}/animation-balloon.png", applicationfolder);
                                    break;

                            }


                            Image imageAnimation1 = Image.FromFile(strpng);
                            imageAnimation1.Dispose();
                            //load images to ram




                        }

                        // The scan stops at the first animation not marked loaded, and of the
                        // loaded ones only the first whose window matches the current second is
                        // drawn.
                        for (int ia = 0; ia < List_Animation_Titles.Count; ia++)
                        {
                            AnimationUnit3 item = List_Animation_Titles.ElementAt(ia);
                            if (!item.b_Loaded_For_Animation_to_Play)
                            {
                                break;
                            }

                            int istartms = istartcurrentms / 1000;

                            if ((istartms >= item.i_start_in_seconds) && (istartms < (item.i_start_in_seconds + item.i_duration_in_seconds)))
                            {
                                for (int ix = 0; ix < item.List_Animation_Images.Count; ix++)
                                {
                                    //play animationel;



                                    AnimationPNGUnit itemanimation = item.List_Animation_Images.ElementAt(ix);

                                    // The sprite swings one degree per frame between -20 and 20,
                                    // flipping direction by undoing the step that would cross a
                                    // bound.
                                    if (itemanimation.b_angle_diminishing)
                                    {
                                        itemanimation.iangle--;
                                        if (itemanimation.iangle < -20)
                                        {
                                            itemanimation.iangle++;
                                            itemanimation.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        itemanimation.iangle++;
                                        if (itemanimation.iangle > 20)
                                        {
                                            itemanimation.iangle--;
                                            itemanimation.b_angle_diminishing = true;
                                        }
                                    }

                                    // The image returned by RotateImage2 is drawn and then
                                    // disposed at once.
                                    Image imageAnimation = RotateImage2(itemanimation.imageAnimation, itemanimation.iangle);

                                    // Sprites are drawn at i_hspace minus fy, so the height fy is
                                    // measured from the bottom edge upward.
                                    g.DrawImage(imageAnimation, (float)itemanimation.ix, i_hspace - itemanimation.fy);
                                    imageAnimation.Dispose();

                                    // Each draw adds f_y_step to fy, so the next frame draws the
                                    // sprite that much higher.
                                    itemanimation.fy += itemanimation.f_y_step;
                                    itemanimation.iy++;
                                }



                                break;
                            }
                        }
                        // Counting this frame lets the next Step advance the slide.
                        iFrame++;
                    }
                    else

                    {
                        // Once the transition has finished the front is shown, otherwise the back,
                        // both unscaled at the origin.
                        if (_finished)
                        {
                            // All done, display final foreground image
                            g.DrawImage(_front, 0, 0);
                        }
                        else
                        {
                            // Show the background image by default
                            g.DrawImage(_back, 0, 0);
                        }

                    }
                }

            }

            /// <summary>
            /// Resizes the transition images.
            /// </summary>
            /// <param name="newFront">New front bitmap</param>
            /// <param name="newBack">New background bitmap</param>
            public override void Resize(Bitmap newFront, Bitmap newBack)
            {
                // The bitmaps are swapped and the travel rectangle recomputed from the back, or
                // from the front when there is no back, all under _sync.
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
                // Listeners are notified after the lock has been released.
                RaiseChanged();
            }
        }

        /// <summary>
        /// Transition in which the foreground image slides in from the bottom left corner
        /// </summary>
        private partial class SlideBottomLeftToTopRightTransition : Transition
        {
            /// <summary>
            /// _distanceX and _distanceY grow from 0 to the client width and height as Step
            /// advances.
            /// </summary>
            private int _distanceX; // The current X distance from the final foreground image position
            private int _distanceY; // The current Y distance from the final foreground image position
            /// <summary>
            /// The dimensions the slide travels across. They come from bg, or from fg when bg is
            /// null, and Resize updates them.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Set up in Start and torn down in Finish.
            /// </summary>
            private System.Threading.Timer _timer = null; // Triggers the animation timing
            private bool _b_Trial;
            /// <summary>
            /// Its Matrix33 holds the background alpha: 1 at Start, then 1 minus the fade fraction
            /// after each advance.
            /// </summary>
            private ColorMatrix _cmBg;
            private float _fade;
            /// <summary>
            /// _stepTime doubles as the preview timer period, and _transitionTime / _stepTime picks
            /// the advance that forces completion.
            /// </summary>
            private int _transitionTime;
            private int _stepTime;
            /// <summary>
            /// Frames drawn (iFrame) against the frame count the next advance requires
            /// (iFrameNext).
            /// </summary>
            private int iFrame;
            private int iFrameNext;
            /// <summary>
            /// The millisecond clock for captions and sprites, seeded from icurrentms and advanced
            /// by Timer.
            /// </summary>
            private int istartcurrentms;
            /// <summary>
            /// Layout width and height used for captions and sprites when recording.
            /// </summary>
            private int irectw;
            private int irecth;
            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Empties this transition's animation list only.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();

            }

            /// <summary>
            /// The unit is newly built, but List_Animation_Images is stored as the caller's list
            /// object.
            /// </summary>
            public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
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

                List_Animation_Titles.AddLast(item);

            }

            /// <summary>
            /// Own lists filled by the constructor, so later membership changes in the caller's
            /// lists don't affect this transition.
            /// </summary>
            LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Drops entries one at a time from the head until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                {
                    List_Text_Titles_This.RemoveFirst();
                }
            }

            /// <summary>
            /// Appends a field-by-field copy of a caption; the list order decides which caption
            /// wins when windows overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText,
                  int ipostext, string sfontName, int ifontSize,
                    int ixstart, int ixend, Color colorTextBG)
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
                List_Text_Titles_This.AddLast(item);
            }

           

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="fg">Bitmap transitioning from</param>
            /// <param name="bg">Bitmap transitioning to</param>
            /// <param name="transitionTime">Total time for transition</param>
            /// <param name="slideTime">Time for each slide to display</param>
            /// <param name="stepTime">Time between each step in the transition</param>
            /// <param name="currentStep">The current step in the transition</param>
            public SlideBottomLeftToTopRightTransition
                (
                Bitmap fg, Bitmap bg, Bitmap fgorig,
                int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial,
                int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)

                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                // Construction fails unless at least one bitmap is given.
                if ((bg == null) && (fg == null))
                {
                    throw new ArgumentNullException(
                        "Either the foreground or background image must be non-null for fade transition",
                        (Exception)null);
                }

                // A bg, when present, sets the travel size; otherwise fg does.
                if (bg == null)
                {
                    _clientRectangle = new Rectangle(0, 0, fg.Width, fg.Height);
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
                            break;
                        }
                        catch (InvalidOperationException)
                        {
                            Thread.Sleep(1000);
                        }
                    }

                }
                _b_Trial = m_b_trial;

                // The identity matrix leaves the background opaque until Step changes its alpha.
                _cmBg = new ColorMatrix();

                _transitionTime = transitionTime;
                _stepTime = stepTime;
                // The first Step waits for one drawn frame, because iFrame starts below
                // iFrameNext.
                iFrame = 0;
                iFrameNext = 1;
                // Caption and sprite timing starts at the given show position in milliseconds.
                istartcurrentms = icurrentms;
                irectw = recw;
                irecth = rech;
                this.i_play_width2 = i_play_width;
                this.i_play_height2 = i_play_height;


                // Refills the own caption list with copies of the caller's captions in the same
                // order.
                this.EmptyListTextTitles();

                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 item = List_Text_Titles.ElementAt(i);
                    this.AddLast(item.i_start_in_seconds, item.i_duration_in_seconds, item.stext, item.bPaintBG, item.colorText, 
                        item.iposoftext, item.fontName, item.ifontSize, 
                         item.i_x_start_in_image, item.i_x_end_in_image, item.colorTextBG);
                }



                // Each animation unit is rebuilt while sharing the caller's sprite list object.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 item = List_Animation_Titles_Orig.ElementAt(i);
                    this.AddLastAnimation(item.i_start_in_seconds, item.i_duration_in_seconds,
                        item.i_x_start_in_image, item.i_x_end_in_image, item.i_type, item.i_quantity, item.i_size, item.b_Loaded_For_Animation_to_Play,
                        item.List_Animation_Images);

                }



            }
            /// <summary>
            /// Thread-pool timer callback. The nested lock in Step is allowed because Monitor is
            /// reentrant.
            /// </summary>
            void Timer(object state)
            {
                // Exceptions during a tick are caught and ignored, so later ticks still run.
                try
                {
                    lock (_sync)
                    {
                        // The clock moves on every unpaused tick of a running transition, even
                        // when Step returns without advancing the slide.
                        if (_transitioning && !_finished && !_paused)
                        {
                            Step();
                            if (_recordingmode)
                            {
                                // Recording ticks every millisecond and adds fSpeedFactor each
                                // time; preview adds _stepTime, its own tick period.
                                istartcurrentms = istartcurrentms + Properties.Settings.Default.fSpeedFactor;
                            }
                            else
                            {
                                istartcurrentms = istartcurrentms + _stepTime;
                            }

                        }
                    }
                }
                catch
                {
                }


            }

            /// <summary>
            /// Starts the transition
            /// </summary>
            public override void Start()
            {
                // The state is reset under the lock so an early tick waits until the reset is
                // done.
                lock (_sync)
                {
                    if (_recordingmode)
                    {
                        // Recording uses a 1 ms due time and period; preview uses _stepTime for
                        // both.
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, 1, 1);
                    }
                    else
                    {
                        _timer = new System.Threading.Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    }

                    // No offset and a fully opaque background at the start.
                    _distanceX = 0;
                    _distanceY = 0;
                    _cmBg.Matrix33 = 1.0f;
                }
                // base.Start is called after the lock has been released.
                base.Start();
            }


            /// <summary>
            /// Performs the next step of the transition - needs to be called repeatedly
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    // Advances only once Draw has caught up to iFrameNext; otherwise it returns
                    // before the pause check and base.Step.
                    if (iFrame >= iFrameNext)
                    {
                        iFrameNext++;
                        // Example: transitionTime 900 and stepTime 100 give 9. When iFrameNext
                        // reaches 9, _currentStep is forced to 900 and then raised to 1000, and
                        // the clamps below turn that into full travel and a fade of 1.
                        if (iFrameNext == _transitionTime / _stepTime)
                        {
                            // By overriding the overall transition time, we ensure the
                            // complete transition is done
                            _currentStep = _transitionTime;
                        }

                        _currentStep += _stepTime;

                        // Integer math, multiplied before dividing. Example: height 600,
                        // _currentStep 300 and transitionTime 900 give 600 * 300 / 900 = 200 for
                        // _distanceY.
                        _distanceX = Math.Min(_clientRectangle.Width * _currentStep / _transitionTime, _clientRectangle.Width);
                        _distanceY = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);

                        // The float fraction is capped at 1, so the background alpha reaches 0 and
                        // never goes negative.
                        _fade = Math.Min(1, (float)_currentStep / _transitionTime);
                        _cmBg.Matrix33 = 1.0f - _fade;
                    }
                    else
                    {
                        return;
                    }

                }

                // Pausing after the first advance happens only once, because the flag is cleared
                // here. While _paused is set, Timer neither steps nor advances the clock.
                if (this.m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }
                // Base stepping runs outside the lock, after the offsets and alpha are updated.
                base.Step();
            }

            /// <summary>
            /// Stops the transition
            /// </summary>
            public override void Finish()
            {
                // Ticks are stopped before the timer is disposed, and the null check lets Finish
                // be called more than once.
                lock (_sync)
                {
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                // The base class finishes after the timer has been released.
                base.Finish();
            }


        }



       




    }

  






}

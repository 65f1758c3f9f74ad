/*
 * Runs timed transitions between a front and a back bitmap for the ucTransitions control, and
 * overlays timed text captions and swaying, rising animation images on each frame.
 * SlideDownTransition slides the front image in from the top while the back image is pushed down
 * and fades. SlideWhiteFlashTransition fades the back image and lays a brightened copy of the
 * front over it, and that copy fades away. For both, a System.Threading.Timer created in Start
 * calls Step under the shared _sync lock, and Step advances only after Draw has counted the
 * previous frame, so there is at most one advance per painted frame. A millisecond playback clock,
 * moved on each timer tick, decides which caption and which animation are visible, and Finish
 * stops and disposes the timer. The SlideUpTransition part here holds only its state fields and
 * its caption and animation list helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace TransitionsSample
{
    public partial class ucTransitions : UserControl, System.ComponentModel.ICustomTypeDescriptor
    {
        private partial class SlideDownTransition : Transition
        {
            /// <summary>
            /// Captions owned by this transition. The constructor fills this list with new
            /// TextTitleUnit3 entries copied field by field from the caller's list, and Draw scans
            /// it in list order on every frame.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Animation entries, kept in the order given. Draw stops its scan at the first entry
            /// that is not marked loaded, so the order of this list decides which entries can play.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Builds a new TextTitleUnit3 from the arguments and appends it at the end. Draw tests
            /// captions in insertion order and paints only the first one active at the current
            /// second, so a caption added earlier wins whenever two overlap in time.
            /// </summary>
            public void AddLast(int i_start, int i_duration, String stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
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
            /// Takes the frame size from bg, or from fg when there is no bg. It copies the timing,
            /// the recording size and both title lists, and seeds the playback clock with
            /// icurrentms. The frame gate starts with iFrame 0 and iFrameNext 1, so Step does
            /// nothing until Draw has painted one frame. Throws ArgumentNullException when both
            /// bitmaps are null.
            /// </summary>
            public SlideDownTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);

                // fg cannot be null in this branch, because the check above has already thrown
                // when both bitmaps are null.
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
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                _b_Trial = m_b_trial;
                // A ColorMatrix built with no arguments is the identity, so the back image draws
                // unchanged until Start and Step set its alpha scale, Matrix33.
                _cmBg = new ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                // Playback position in milliseconds. Captions and animations compare its whole
                // seconds with their own start and duration.
                istartcurrentms = icurrentms;

                // In recording mode Draw uses this width and height as the area for placing
                // captions and animations, in place of the Graphics clip bounds.
                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // The list is cleared before copying. Each caption is then rebuilt through AddLast
                // as a new TextTitleUnit3, so later edits to the caller's entries do not reach
                // this list.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 _currenttext = List_Text_Titles.ElementAt(i);
                    AddLast(_currenttext.i_start_in_seconds, _currenttext.i_duration_in_seconds, _currenttext.stext, _currenttext.bPaintBG, _currenttext.colorText, _currenttext.iposoftext, _currenttext.fontName, _currenttext.ifontSize, _currenttext.i_x_start_in_image, _currenttext.i_x_end_in_image, _currenttext.colorTextBG);
                }

                // Animation entries are copied through AddLastAnimation. Each copy carries the
                // source entry's loaded flag and its image list.
                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 _currenttext = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(_currenttext.i_start_in_seconds, _currenttext.i_duration_in_seconds, _currenttext.i_x_start_in_image, _currenttext.i_x_end_in_image, _currenttext.i_type, _currenttext.i_quantity, _currenttext.i_size, _currenttext.b_Loaded_For_Animation_to_Play, _currenttext.List_Animation_Images);
                }
            }

            /// <summary>
            /// Timer callback. Under _sync it steps the transition only while it is running, not
            /// finished and not paused. It then advances the playback clock even when Step returned
            /// early at its frame gate, so captions keep wall-clock timing while the visual
            /// progress waits for drawn frames. Any exception is swallowed, so a failing tick
            /// cannot escape the timer thread.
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
                            // Example: outside recording with _stepTime 40, 25 ticks move the
                            // clock by 1000 ms, which is one caption second. In recording mode
                            // each 1 ms tick moves it by fSpeedFactor.
                            if (_recordingmode)
                                istartcurrentms += Properties.Settings.Default.fSpeedFactor;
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
            /// Creates the timer that drives Step. In recording mode it first fires after 1 ms and
            /// then every millisecond; otherwise it fires after one _stepTime and then every
            /// _stepTime ms. Before base.Start runs, it also resets the slide distance to zero and
            /// the back image to full opacity.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    _distance = 0;
                    _cmBg.Matrix33 = 1;
                }

                base.Start();
            }

            /// <summary>
            /// Advances one step of the slide and the fade. It returns early until Draw has counted
            /// the previous frame, because only Draw raises iFrame: with iFrame 3 and iFrameNext 4,
            /// nothing happens until the next Draw. Each accepted step adds _stepTime to
            /// _currentStep and derives the slide distance and the fade fraction from it.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;

                    // When the step count reaches _transitionTime / _stepTime, _currentStep jumps
                    // to the full time, so this step lands at the end. Example: 1000 ms at 50 ms
                    // per step gives 20. On that step _currentStep becomes 1000 + 50 = 1050, the
                    // distance clamps to the full height and the fade clamps to 1.
                    if (iFrameNext == _transitionTime / _stepTime)
                        _currentStep = _transitionTime;

                    _currentStep += _stepTime;
                    // The distance is the elapsed share of the frame height, in whole pixels,
                    // clamped to the height. Example: a height of 600 and _currentStep 300 of 1000
                    // give 600 * 300 / 1000 = 180 pixels.
                    _distance = Math.Min(_clientRectangle.Height * _currentStep / _transitionTime, _clientRectangle.Height);
                    // The fade goes from 0 to 1. Matrix33 scales the back image's alpha, so the
                    // back image goes from opaque to invisible. Example: 300 of 1000 ms gives a
                    // fade of 0.3 and an alpha of 0.7.
                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }

                // A requested first-step pause takes effect after the next accepted step has been
                // applied. The flag is cleared so the pause happens once, and while _paused is set
                // the timer callback skips Step.
                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                // Runs after the lock is released, with the distance and the fade already updated.
                base.Step();
            }

            /// <summary>
            /// Change stops further callbacks before the timer is disposed, and the field is
            /// cleared so a second Finish skips this block. The work is done under _sync, the same
            /// lock the callback takes, so a tick already inside it completes first.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }

                base.Finish();
            }

            /// <summary>
            /// Paints one frame under _sync. While transitioning it draws four layers: the back
            /// image shifted down by the slide distance at its faded alpha, the front image's
            /// bottom strip at the top, an optional banner, and the first active caption and
            /// animation. It then raises iFrame so that Step may advance. When not transitioning,
            /// it paints the front image if finished, otherwise the back image, at the origin.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        // Pending window messages are pumped only during live playback; recording
                        // skips this.
                        if (!_recordingmode)
                            Application.DoEvents();

                        // The source is the top H - distance rows of the back image. The
                        // destination has the same size, placed distance rows down, so the old
                        // image is pushed down and its bottom rows leave the frame. Example: with
                        // H 600 and distance 180, back rows 0 to 419 are drawn at y 180 to 599.
                        Rectangle drawRect = _clientRectangle;

                        drawRect.Height = _clientRectangle.Height - _distance;
                        Rectangle destRect = drawRect;
                        destRect.Y = _distance;

                        if (_back != null)
                        {
                            // The attributes carry the fade matrix, so only the alpha is scaled.
                            // They are disposed once the draw is done.
                            ImageAttributes attr = new ImageAttributes();
                            attr.SetColorMatrix(_cmBg);
                            
                            try
                            {
                                // A failed draw is ignored: this frame then has no back layer, and
                                // Draw carries on instead of stopping.
                                g.DrawImage(_back, destRect, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height, GraphicsUnit.Pixel, attr);
                            }
                            catch { Thread.Sleep(0); }

                            attr.Dispose();
                        }

                        // The source is the bottom distance rows of the front image, drawn at the
                        // top, so the new image seems to enter from above. With H 600 and distance
                        // 180, front rows 420 to 599 go to y 0 to 179. At distance 0 the strip has
                        // zero height, and at distance H it covers the whole frame.
                        drawRect = _clientRectangle;
                        drawRect.Y = _clientRectangle.Height - _distance;
                        drawRect.Height = _distance;
                        destRect = drawRect;
                        destRect.Y = 0;
                        if (_front != null)
                        {
                            try
                            {
                                g.DrawImage(_front, destRect, drawRect, GraphicsUnit.Pixel);
                            }
                            catch { Thread.Sleep(0); }
                        }

                        // Only trial renders made in recording mode get a red text banner in the
                        // top-left corner; live playback does not show it. Its font and brush are
                        // created and disposed on each frame.
                        if (_b_Trial && _recordingmode)
                        {
                            Font drawFont = new Font("Arial", 20);
                            SolidBrush drawBrush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);

                            drawBrush.Dispose();
                            drawFont.Dispose();
                        }

                        // The area used for placing captions and animations. While recording it is
                        // the size given to the constructor; otherwise it is the visible clip
                        // bounds of g, truncated to whole pixels.
                        int iclientw, iclienth;
                        if (_recordingmode)
                        {
                            iclientw = irectw;
                            iclienth = irecth;
                        }
                        else
                        {
                            iclientw = (int)g.VisibleClipBounds.Width;
                            iclienth = (int)g.VisibleClipBounds.Height;
                        }

                        // Captions are tested in list order, and the loop breaks after drawing
                        // one. When two captions overlap in time, only the one earlier in the list
                        // is shown.
                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 _currenttext = List_Text_Titles_This.ElementAt(i);
                            // Whole seconds, truncated, so 5999 ms counts as 5. The start second
                            // counts and the end does not: a caption starting at 3 for 4 seconds
                            // shows during seconds 3, 4, 5 and 6.
                            int istartcurrent = istartcurrentms / 1000;
                            if (istartcurrent >= _currenttext.i_start_in_seconds && istartcurrent < _currenttext.i_start_in_seconds + _currenttext.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush = new SolidBrush(_currenttext.colorText);
                                Font drawFont = new Font(_currenttext.fontName, _currenttext.ifontSize);

                                // The measured size places the text and, when bPaintBG is set,
                                // also sizes its background box.
                                SizeF textMeasure = g.MeasureString(_currenttext.stext, drawFont);

                                int xpos = 0, ypos = 0;
                                int paddingXY = 10;

                                // iposoftext picks one of nine anchors. Edge anchors keep a 10
                                // pixel margin, and centring uses half of the free space. Example:
                                // an area 800 wide and text 200 wide give x = (800 - 200) / 2 =
                                // 300 for the centred anchors. Any other value leaves the text at
                                // (0, 0).
                                switch (_currenttext.iposoftext)
                                {
                                    case 0:  // left top
                                        xpos = ypos = paddingXY;
                                        break;
                                    case 1: //top center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = paddingXY;
                                        break;
                                    case 2: //top right
                                        xpos = (int)(iclientw - textMeasure.Width) - paddingXY;
                                        ypos = paddingXY;
                                        break;
                                    case 3://left center
                                        xpos = paddingXY;
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 4: //center center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 5: //right center
                                        xpos = (int)(iclientw - textMeasure.Width) - paddingXY;
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 6: //left bottom
                                        xpos = paddingXY;
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                    case 7: //bottom center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                    case 8: //right bottom
                                        xpos = (int)(iclientw - textMeasure.Width);
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                }

                                // The box is exactly the measured text size at the text's
                                // position. It is painted before the text, so the text sits on top
                                // of it.
                                if (_currenttext.bPaintBG)
                                {
                                    Rectangle colorRect = new Rectangle(xpos, ypos, (int)textMeasure.Width, (int)textMeasure.Height);
                                    SolidBrush drawBrush2 = new SolidBrush(_currenttext.colorTextBG);
                                    g.FillRectangle(drawBrush2, colorRect);
                                    drawBrush2.Dispose();
                                }
                                g.DrawString(_currenttext.stext, drawFont, drawBrush, xpos, ypos);


                                drawFont.Dispose();
                                drawBrush.Dispose();
                                break;
                            }
                        }

                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 _currenttext = List_Animation_Titles.ElementAt(i);
                            String strAppPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            String filename = "";
                            switch (_currenttext.i_type)
                            {
                                case 0:
                                    {
                                        filename = String.Format("{0}/animation-heart.png", strAppPath);
                                    }
                                    break;
                                case 1:
                                    {
                                        filename = String.Format("{0}/animation-gift.png", strAppPath);
                                    }
                                    break;
                                case 2:
                                    {
                                        filename = String.Format("{0}/animation-girlanda.png", strAppPath);
                                    }
                                    break;
                                case 3:
                                    {
                                        filename = String.Format("{0}/animation-balloon.png", strAppPath);
                                    }
                                    break;
                            }
                            Image i1 = Image.FromFile(filename);
                            i1.Dispose();
                        }

                        // Only the first entry whose time window holds the current second is
                        // animated. The scan stops at the first entry not marked
                        // b_Loaded_For_Animation_to_Play, so entries after it are not drawn even
                        // when active.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 _currenttext = List_Animation_Titles.ElementAt(i);
                            if (!_currenttext.b_Loaded_For_Animation_to_Play)
                                break;

                            int istartcurrent = istartcurrentms / 1000;
                            if (istartcurrent >= _currenttext.i_start_in_seconds && istartcurrent < _currenttext.i_start_in_seconds + _currenttext.i_duration_in_seconds)
                            {
                                // Each image of the active entry is swayed, then drawn rotated at
                                // its horizontal position ix and fy pixels above the bottom edge,
                                // then moved up by f_y_step for the next frame.
                                for (int j = 0; j < _currenttext.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit i12 = _currenttext.List_Animation_Images.ElementAt(j);

                                    // The angle swings between -20 and 20 by one step per drawn
                                    // frame. At a limit the step is undone and the direction
                                    // flips, so a limit value repeats on two frames in a row.
                                    // Example: 19 rising gives 20; on the next frame 21 is undone
                                    // to 20 and the direction flips; the frame after gives 19.
                                    if (i12.b_angle_diminishing)
                                    {
                                        i12.iangle--;
                                        if (i12.iangle < -20)
                                        {
                                            i12.iangle++;
                                            i12.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        i12.iangle++;
                                        if (i12.iangle > 20)
                                        {
                                            i12.iangle--;
                                            i12.b_angle_diminishing = true;
                                        }

                                    }

                                    // The copy returned by RotateImage2 for the current angle is
                                    // drawn and disposed at once. The y coordinate iclienth - fy
                                    // moves up the screen as fy grows, and it becomes negative
                                    // once fy exceeds the area height.
                                    Image i2 = RotateImage2(i12.imageAnimation, i12.iangle);
                                    g.DrawImage(i2, i12.ix, iclienth - i12.fy);
                                    i2.Dispose();
                                    i12.fy = i12.fy + i12.f_y_step;
                                    // iy counts the frames this image has been drawn.
                                    i12.iy++;
                                }
                                break;
                            }
                        }
                        // Counting the drawn frame opens the gate in Step for its next advance.
                        iFrame++;
                    }
                    else
                    {
                        // no transition currently going, so draw last frame
                        if (_finished)
                            g.DrawImage(_front, 0, 0);
                        else
                            g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in the new bitmaps under _sync and recomputes the frame from the back image,
            /// or from the front image when there is no back. RaiseChanged runs after the lock is
            /// released. The next Step recomputes the distance against the new height.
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

        private partial class SlideUpTransition : Transition
        {
            private int _distance;
            private Rectangle _clientRectangle;
            private Timer _timer;
            private bool _b_Trial;
            private ColorMatrix _cmBg;
            private float _fade;

            //timer variables.
            private int _transitionTime;
            private int _stepTime;// how many milliseconds to advance in each step
            private int iFrame;
            private int iFrameNext;
            private int istartcurrentms;

            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Clear empties the animation list in one call. EmptyListTextTitles removes caption
            /// nodes one at a time instead; both leave an empty list.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Copies the timing, range, type, quantity, size and loaded flag into a new
            /// AnimationUnit3. The List_Animation_Images reference is stored as passed, so the new
            /// entry and the caller's entry refer to the same LinkedList of images.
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
            /// Removes captions from the front until none remain; on an empty list it does nothing.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Stores the arguments in a new TextTitleUnit3 and appends it, keeping insertion
            /// order.
            /// </summary>
            public void AddLast(int i_start, int i_duration, String stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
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
        }
        /// <summary>
        /// Flash transition. The back image fades out beneath the front image, while a brightened
        /// copy of the front, drawn on top, fades from opaque to clear, so the new image emerges
        /// from a pale flash. Timing, frame gating, captions and animations follow
        /// SlideDownTransition, without a slide distance.
        /// </summary>
        private class SlideWhiteFlashTransition : Transition
        {
            /// <summary>
            /// Frame size, taken from the back bitmap or from the front one when there is no back.
            /// Every image layer is drawn over this full area.
            /// </summary>
            private Rectangle _clientRectangle;
            /// <summary>
            /// Created by Start; stopped, disposed and cleared by Finish.
            /// </summary>
            private Timer _timer;
            /// <summary>
            /// Copied from the constructor's m_b_trial. Combined with recording mode, it turns on
            /// the red banner.
            /// </summary>
            private bool _b_Trial;
            /// <summary>
            /// Alpha scale for the back image; Step sets its Matrix33 to 1 - _fade.
            /// </summary>
            private ColorMatrix _cmBg;
            /// <summary>
            /// Progress from 0 to 1. It also sets the flash overlay's alpha through 1 - _fade.
            /// </summary>
            private float _fade;

            //timer variables.
            private int _transitionTime;
            private int _stepTime;// how many milliseconds to advance in each step
            /// <summary>
            /// Frames drawn so far; only Draw raises it.
            /// </summary>
            private int iFrame;
            /// <summary>
            /// The frame count that Step waits for before its next advance; it starts at 1.
            /// </summary>
            private int iFrameNext;
            /// <summary>
            /// Playback clock in milliseconds. Its whole seconds pick the visible caption and
            /// animation.
            /// </summary>
            private int istartcurrentms;

            /// <summary>
            /// Area size for captions and animations, used instead of the clip bounds while
            /// recording.
            /// </summary>
            private int irectw;
            private int irecth;

            private int i_play_width2;
            private int i_play_height2;

            /// <summary>
            /// Captions in insertion order. Draw paints only the first one active at the current
            /// second.
            /// </summary>
            private LinkedList<TextTitleUnit3> List_Text_Titles_This = new LinkedList<TextTitleUnit3>();
            /// <summary>
            /// Animation entries. Draw stops scanning at the first entry not marked loaded.
            /// </summary>
            private LinkedList<AnimationUnit3> List_Animation_Titles = new LinkedList<AnimationUnit3>();

            /// <summary>
            /// Empties the animation list in one call.
            /// </summary>
            public void EmptyListAnimationTitles()
            {
                List_Animation_Titles.Clear();
            }

            /// <summary>
            /// Builds a new AnimationUnit3 from the values. The image list is stored by reference,
            /// so this entry and its source share one LinkedList.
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
            /// Removes caption nodes one at a time until the list is empty.
            /// </summary>
            public void EmptyListTextTitles()
            {
                while (List_Text_Titles_This.Count > 0)
                    List_Text_Titles_This.RemoveFirst();
            }

            /// <summary>
            /// Appends a new caption built from the arguments, so earlier captions take precedence
            /// in Draw when their times overlap.
            /// </summary>
            public void AddLast(int i_start, int i_duration, String stext, bool bPaintBG, Color colorText, int ipostext, String sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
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
            /// Throws when both bitmaps are null. Otherwise it takes the frame size from bg,
            /// falling back to fg, and copies the timing, the recording size and both title lists.
            /// There is no slide distance here; progress lives only in _fade.
            /// </summary>
            public SlideWhiteFlashTransition(Bitmap fg, Bitmap bg, Bitmap fgorig, int transitionTime, int slideTime, int stepTime, int currentStep, bool m_b_trial, int icurrentms, LinkedList<TextTitleUnit3> List_Text_Titles, int recw, int rech, int i_play_width, int i_play_height, LinkedList<AnimationUnit3> List_Animation_Titles_Orig)
                : base(fg, bg, fgorig, transitionTime, slideTime, stepTime, currentStep, m_b_trial)
            {
                if (bg == null && fg == null)
                    throw new ArgumentNullException("Either the foreground or background image must be non-null for fade transition", innerException: null);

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
                            Thread.Sleep(1000);
                            continue;
                        }
                        break;
                    }
                }
                _b_Trial = m_b_trial;
                _cmBg = new ColorMatrix();
                _transitionTime = transitionTime;
                _stepTime = stepTime;
                iFrame = 0;
                iFrameNext = 1;
                // Initial clock value. Example: icurrentms 4500 makes the first frames count as
                // second 4.
                istartcurrentms = icurrentms;

                irectw = recw;
                irecth = rech;

                i_play_width2 = i_play_width;
                i_play_height2 = i_play_height;

                // Captions are rebuilt as new entries, while animation entries keep sharing their
                // image lists with the source entries.
                EmptyListTextTitles();
                for (int i = 0; i < List_Text_Titles.Count; i++)
                {
                    TextTitleUnit3 _currenttext = List_Text_Titles.ElementAt(i);
                    AddLast(_currenttext.i_start_in_seconds, _currenttext.i_duration_in_seconds, _currenttext.stext, _currenttext.bPaintBG, _currenttext.colorText, _currenttext.iposoftext, _currenttext.fontName, _currenttext.ifontSize, _currenttext.i_x_start_in_image, _currenttext.i_x_end_in_image, _currenttext.colorTextBG);
                }

                for (int i = 0; i < List_Animation_Titles_Orig.Count; i++)
                {
                    AnimationUnit3 _currenttext = List_Animation_Titles_Orig.ElementAt(i);
                    AddLastAnimation(_currenttext.i_start_in_seconds, _currenttext.i_duration_in_seconds, _currenttext.i_x_start_in_image, _currenttext.i_x_end_in_image, _currenttext.i_type, _currenttext.i_quantity, _currenttext.i_size, _currenttext.b_Loaded_For_Animation_to_Play, _currenttext.List_Animation_Images);
                }
            }

            /// <summary>
            /// Steps the flash only while it is transitioning, not finished and not paused, then
            /// moves the clock even if Step stopped at its gate. Example: in recording mode with
            /// fSpeedFactor 40, each 1 ms tick adds 40 ms, so the render timeline runs ahead of
            /// wall time. Exceptions from a tick are swallowed.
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
                                istartcurrentms += Properties.Settings.Default.fSpeedFactor;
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
            /// Starts the timer with the same recording and live periods as the slide transition
            /// and resets the back image to full opacity. There is no distance to reset.
            /// </summary>
            public override void Start()
            {
                lock (_sync)
                {
                    if (_recordingmode)
                        _timer = new Timer(new TimerCallback(Timer), this, 1, 1);
                    else
                        _timer = new Timer(new TimerCallback(Timer), this, _stepTime, _stepTime);
                    _cmBg.Matrix33 = 1;
                }

                base.Start();
            }

            /// <summary>
            /// Gated like the slide step: it advances only after Draw has counted the last frame,
            /// then adds _stepTime to _currentStep and sets the fade. Example: _currentStep 250 of
            /// 1000 gives a fade of 0.25, so the back image and the flash overlay both draw at
            /// alpha 0.75.
            /// </summary>
            public override void Step()
            {
                lock (_sync)
                {
                    if (iFrame < iFrameNext)
                        return;

                    iFrameNext++;

                    // At the last step _currentStep jumps to the full time. The += that follows
                    // pushes it past _transitionTime, and Math.Min keeps _fade at 1.
                    if (iFrameNext == _transitionTime / _stepTime)
                        _currentStep = _transitionTime;

                    _currentStep += _stepTime;
                    _fade = Math.Min(1, (float)_currentStep / (float)_transitionTime);
                    _cmBg.Matrix33 = 1f - _fade;
                }

                if (m_b_Pause_After_First_Step)
                {
                    _paused = true;
                    m_b_Pause_After_First_Step = false;
                }

                base.Step();
            }

            /// <summary>
            /// Stops callbacks, disposes the timer and clears it under _sync, then finishes in the
            /// base class. A second call finds no timer and skips straight to the base.
            /// </summary>
            public override void Finish()
            {
                lock (_sync)
                    if (_timer != null)
                    {
                        _timer.Change(Timeout.Infinite, Timeout.Infinite);
                        _timer.Dispose();
                        _timer = null;
                    }

                base.Finish();
            }

            /// <summary>
            /// Paints one frame in three image layers: the back image at alpha 1 - fade, the front
            /// image in full, and a brightened copy of the front at alpha 1 - fade on top. The
            /// banner, caption and animation follow as in the slide transition, and the final
            /// iFrame++ lets the next Step run.
            /// </summary>
            public override void Draw(Graphics g)
            {
                lock (_sync)
                {
                    if (_transitioning)
                    {
                        if (!_recordingmode)
                            Application.DoEvents();

                        // Both rectangles cover the whole frame; no slide offset is applied.
                        Rectangle drawRect = _clientRectangle;

                        Rectangle destRect = drawRect;

                        if (_back != null)
                        {
                            ImageAttributes attr = new ImageAttributes();
                            attr.SetColorMatrix(_cmBg);

                            try
                            {
                                // The back image is drawn through the fade matrix, so its alpha
                                // falls from 1 to 0 as _fade rises.
                                g.DrawImage(_back, destRect, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height, GraphicsUnit.Pixel, attr);
                            }
                            catch { Thread.Sleep(0); }

                            attr.Dispose();
                        }

                        drawRect = _clientRectangle;
                        destRect = drawRect;
                        destRect.Y = 0;
                        if (_front != null)
                        {
                            try
                            {
                                // The front image is drawn at full opacity over the whole frame.
                                g.DrawImage(_front, destRect, drawRect, GraphicsUnit.Pixel);
                            }
                            catch { Thread.Sleep(0); }

                            // A copy of the front image serves the flash pass and is disposed
                            // right after it.
                            Bitmap arka = new Bitmap(_front);

                            // Each output red, green and blue becomes r + g + b + 0.2 of the
                            // source pixel, clamped to 1, which gives a light grey to white
                            // version of the image. Example: a pixel (0.2, 0.3, 0.1) becomes grey
                            // 0.8, and (0.5, 0.4, 0.3) sums to 1.4 and clamps to white.
                            ColorMatrix _cmBg22 = new ColorMatrix(new float[][]{new float[] {
                        1f, 1f, 1f, 0, 0}, new float[] {
                        1f, 1f, 1f, 0, 0}, new float[] {
                        1f, 1f, 1f, 0, 0}, new float[] {
                        0, 0, 0, 1, 0}, new float[] {
                        0.2f, 0.2f, 0.2f, 0, 1}});

                            // The overlay's alpha is 1 - _fade, so the flash hides the front image
                            // at the start and fades out to reveal it as the fade reaches 1.
                            _cmBg22.Matrix33 = 1f - _fade;
                            ImageAttributes attr22 = new ImageAttributes();
                            attr22.SetColorMatrix(_cmBg22);
                            try
                            {
                                // Drawing errors are ignored, so the frame still gets its captions
                                // and animations.
                                g.DrawImage(arka, destRect, drawRect.X, drawRect.Y, drawRect.Width, drawRect.Height, GraphicsUnit.Pixel, attr22);
                            }
                            catch { Thread.Sleep(0); }

                            attr22.Dispose();
                            arka.Dispose();
                        }

                        // The banner is drawn only for trial renders in recording mode.
                        if (_b_Trial && _recordingmode)
                        {
                            Font drawFont = new Font("Arial", 20);
                            SolidBrush drawBrush = new SolidBrush(Color.Red);

                            g.DrawString("Photo Slideshow Creator Pro Evaluation Version", drawFont, drawBrush, 0, 0);

                            drawBrush.Dispose();
                            drawFont.Dispose();
                        }

                        // Placement area: the recording size while recording, otherwise the
                        // visible clip bounds of g.
                        int iclientw, iclienth;
                        if (_recordingmode)
                        {
                            iclientw = irectw;
                            iclienth = irecth;
                        }
                        else
                        {
                            iclientw = (int)g.VisibleClipBounds.Width;
                            iclienth = (int)g.VisibleClipBounds.Height;
                        }

                        for (int i = 0; i < List_Text_Titles_This.Count; i++)
                        {
                            TextTitleUnit3 _currenttext = List_Text_Titles_This.ElementAt(i);
                            int istartcurrent = istartcurrentms / 1000;
                            // Whole seconds, as in the slide transition; only the first matching
                            // caption is drawn.
                            if (istartcurrent >= _currenttext.i_start_in_seconds && istartcurrent < _currenttext.i_start_in_seconds + _currenttext.i_duration_in_seconds)
                            {
                                SolidBrush drawBrush = new SolidBrush(_currenttext.colorText);
                                Font drawFont = new Font(_currenttext.fontName, _currenttext.ifontSize);

                                // The measured size places the caption and sizes its optional
                                // background box.
                                SizeF textMeasure = g.MeasureString(_currenttext.stext, drawFont);

                                int xpos = 0, ypos = 0;
                                int paddingXY = 10;

                                // Nine anchors with a 10 pixel margin from the edges. Example:
                                // bottom centre on an area 600 high with text 40 high gives y =
                                // 600 - 40 - 10 = 550.
                                switch (_currenttext.iposoftext)
                                {
                                    case 0:  // left top
                                        xpos = ypos = paddingXY;
                                        break;
                                    case 1: //top center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = paddingXY;
                                        break;
                                    case 2: //top right
                                        xpos = (int)(iclientw - textMeasure.Width) - paddingXY;
                                        ypos = paddingXY;
                                        break;
                                    case 3://left center
                                        xpos = paddingXY;
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 4: //center center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 5: //right center
                                        xpos = (int)(iclientw - textMeasure.Width) - paddingXY;
                                        ypos = (int)((iclienth - textMeasure.Height) / 2);
                                        break;
                                    case 6: //left bottom
                                        xpos = paddingXY;
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                    case 7: //bottom center
                                        xpos = (int)((iclientw - textMeasure.Width) / 2);
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                    case 8: //right bottom
                                        xpos = (int)(iclientw - textMeasure.Width);
                                        ypos = (int)(iclienth - textMeasure.Height) - paddingXY;
                                        break;
                                }

                                // A box of the measured text size is filled at the text's position
                                // before the text is drawn.
                                if (_currenttext.bPaintBG)
                                {
                                    Rectangle colorRect = new Rectangle(xpos, ypos, (int)textMeasure.Width, (int)textMeasure.Height);
                                    SolidBrush drawBrush2 = new SolidBrush(_currenttext.colorTextBG);
                                    g.FillRectangle(drawBrush2, colorRect);
                                    drawBrush2.Dispose();
                                }
                                g.DrawString(_currenttext.stext, drawFont, drawBrush, xpos, ypos);


                                drawFont.Dispose();
                                drawBrush.Dispose();
                                break;
                            }
                        }

                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 _currenttext = List_Animation_Titles.ElementAt(i);
                            String strAppPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                            String filename = "";
                            switch (_currenttext.i_type)
                            {
                                case 0:
                                    {
                                        filename = String.Format("{0}/animation-heart.png", strAppPath);
                                    }
                                    break;
                                case 1:
                                    {
                                        filename = String.Format("{0}/animation-gift.png", strAppPath);
                                    }
                                    break;
                                case 2:
                                    {
                                        filename = String.Format("{0}/animation-girlanda.png", strAppPath);
                                    }
                                    break;
                                case 3:
                                    {
                                        filename = String.Format("{0}/animation-balloon.png", strAppPath);
                                    }
                                    break;
                            }
                            Image i1 = Image.FromFile(filename);
                            i1.Dispose();
                        }

                        // The scan stops at the first unloaded entry, and only the first entry
                        // active at the current second is drawn.
                        for (int i = 0; i < List_Animation_Titles.Count; i++)
                        {
                            AnimationUnit3 _currenttext = List_Animation_Titles.ElementAt(i);
                            if (!_currenttext.b_Loaded_For_Animation_to_Play)
                                break;

                            int istartcurrent = istartcurrentms / 1000;
                            if (istartcurrent >= _currenttext.i_start_in_seconds && istartcurrent < _currenttext.i_start_in_seconds + _currenttext.i_duration_in_seconds)
                            {
                                for (int j = 0; j < _currenttext.List_Animation_Images.Count; j++)
                                {
                                    AnimationPNGUnit i12 = _currenttext.List_Animation_Images.ElementAt(j);

                                    // The sway swings the angle between -20 and 20, one step per
                                    // frame. Example: -19 falling gives -20; on the next frame -21
                                    // is undone to -20 and the direction flips to rising.
                                    if (i12.b_angle_diminishing)
                                    {
                                        i12.iangle--;
                                        if (i12.iangle < -20)
                                        {
                                            i12.iangle++;
                                            i12.b_angle_diminishing = false;
                                        }
                                    }
                                    else
                                    {
                                        i12.iangle++;
                                        if (i12.iangle > 20)
                                        {
                                            i12.iangle--;
                                            i12.b_angle_diminishing = true;
                                        }

                                    }

                                    // Drawn at x ix and y iclienth - fy. With iclienth 600, fy 100
                                    // and f_y_step 2, the image is at y 500 on this frame and at
                                    // 498 on the next.
                                    Image i2 = RotateImage2(i12.imageAnimation, i12.iangle);
                                    g.DrawImage(i2, i12.ix, iclienth - i12.fy);
                                    i2.Dispose();
                                    i12.fy = i12.fy + i12.f_y_step;
                                    i12.iy++;
                                }
                                break;
                            }
                        }
                        // Counting this frame lets Step pass its gate once more.
                        iFrame++;
                    }
                    else
                    {
                        // no transition currently going, so draw last frame
                        if (_finished)
                            g.DrawImage(_front, 0, 0);
                        else
                            g.DrawImage(_back, 0, 0);
                    }
                }
            }

            /// <summary>
            /// Swaps in the new bitmaps and recomputes the frame size under _sync, preferring the
            /// back image, then raises the change notification outside the lock.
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
    }
}

/*
 * Draws a horizontal strip that lays text titles over a sequence of slides, and maps mouse
 * positions back to titles and to seconds. The host fills the slide and title lists through
 * AddLastSlidesList and AddLast, usually after the Empty methods. When both lists hold entries,
 * each paint turns every title's start second and duration into pixel bounds, where each slide
 * takes 160 pixels: 80 for its transition and 80 for its display time. Those bounds are written
 * back into the title list, and the mouse handlers read them, so hit-testing matches the last
 * paint. iscrolllistviewslides is the shared horizontal offset: painting shifts the bitmap left by
 * it, and the mouse handlers add it to the pointer x.
 */
namespace TransitionsSample
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// A user control whose content is a bitmap built in Paint and as wide as 160 pixels per slide.
    /// The rest of the control depends on the pixel bounds stored in the private title units.
    /// </summary>
    public class TextTitlesStrip : UserControl
    {
        /// <summary>
        /// Set by a left-button press and cleared on mouse up.
        /// </summary>
        private bool bMouseDown = false;
        /// <summary>
        /// The timeline second under the last mouse press. It is found by adding up slide
        /// transition and display durations from the left, so positiontimelineinseconds plays no
        /// part.
        /// </summary>
        public int isecofmousedown = 0;
        /// <summary>
        /// Horizontal scroll offset in bitmap pixels. Painting subtracts it from the image
        /// position, and both mouse handlers add it to the pointer x before hit-testing.
        /// </summary>
        public int iscrolllistviewslides = 0;
        /// <summary>
        /// Localized hint text, filled by SetLang and drawn only when there is nothing to lay out.
        /// </summary>
        private string stextstamps;
        /// <summary>
        /// Index into the title list of the title under the last press or double click, or -1 when
        /// the point hit none.
        /// </summary>
        public int i_Selected_Text_Title;
        public int iCurrentIntervalShownInUserInterface;
        public int i_start_seconds_visible_slides;
        public int i_end_seconds_visible_slides;
        public int i_start_visible_slides;
        public int i_end_visible_slides;
        public int i_from_slide_n;
        public int i_to_slide_n;
        public int i_Width_ListView2_Occupied;
        public int idurationslideshowinseconds;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Titles in timeline order of insertion. Paint rewrites their i_x_start_in_image and
        /// i_x_end_in_image, and the mouse handlers read them.
        /// </summary>
        private LinkedList<TextTitleUnit2> List_Text_Titles = new LinkedList<TextTitleUnit2>();
        /// <summary>
        /// Animation entries appended by AddLastAnimation and cleared by EmptyListAnimationTitles.
        /// </summary>
        private LinkedList<AnimationUnit2> List_Animation_Titles = new LinkedList<AnimationUnit2>();
        /// <summary>
        /// Slides in strip order. Slide i occupies pixels 160*i to 160*i+159 of the painted bitmap.
        /// </summary>
        private List<Slide> SlidesList = new List<Slide>();

        /// <summary>
        /// SetLang runs first so the hint text is ready before any paint.
        /// </summary>
        public TextTitlesStrip()
        {
            SetLang();

            InitializeComponent();
        }

        /// <summary>
        /// Raised on a right-button press that hits no title.
        /// </summary>
        public event System.EventHandler MouseRightClick;
        /// <summary>
        /// Raised on a right-button press whose x falls inside a title's stored pixel bounds.
        /// i_Selected_Text_Title then holds that title's index.
        /// </summary>
        public event System.EventHandler MouseRightClickOverTextTitle;
        /// <summary>
        /// Raised on a double click inside a title's stored pixel bounds, after
        /// i_Selected_Text_Title is set.
        /// </summary>
        public event System.EventHandler MouseDoubleClickOverTextTitle;

        public void EmptyListSlides()
        {
            while (this.SlidesList.Count > 0) this.SlidesList.RemoveAt(0);
        }

        /// <summary>
        /// Appends one slide. The layout treats a slide as covering the seconds from
        /// positiontimelineinseconds minus its transition and display durations up to
        /// positiontimelineinseconds. The first durationoftransitioninseconds of that span are
        /// drawn in the slide's first 80 pixels, and the rest in the next 80.
        /// </summary>
        public void AddLastSlidesList(int number, string fullpath, string transitionfullpath, 
            int durationoftransitioninseconds, int durationinseconds, int positiontimelineinseconds)
        {
            Slide ss = new Slide();

            ss.number = number;
            ss.fullpath = fullpath;
            ss.transitionfullpath = transitionfullpath;
            ss.durationoftransitioninseconds = durationoftransitioninseconds;
            ss.durationinseconds = durationinseconds;
            ss.positiontimelineinseconds = positiontimelineinseconds;

            this.SlidesList.Add(ss);
        }

        public void EmptyListTextTitles()
        {
            while (this.List_Text_Titles.Count > 0) this.List_Text_Titles.RemoveFirst();
        }

        public void EmptyListAnimationTitles()
        {
            while (this.List_Animation_Titles.Count > 0) this.List_Animation_Titles.RemoveFirst();
        }

        /// <summary>
        /// Appends a title. ixstart and ixend are its pixel bounds until a paint places it inside a
        /// slide and overwrites them.
        /// </summary>
        public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName, int ifontSize, int ixstart, int ixend, Color colorTextBG)
        {
            TextTitleUnit2 ub = new TextTitleUnit2();

            ub.i_start_in_seconds = i_start;
            ub.i_duration_in_seconds = i_duration;
            ub.stext = stext;
            ub.bPaintBG = bPaintBG;
            ub.colorText = colorText;
            ub.iposoftext = ipostext;
            ub.fontName = sfontName;
            ub.ifontSize = ifontSize;
            ub.i_x_start_in_image = ixstart;
            ub.i_x_end_in_image = ixend;
            ub.colorTextBG = colorTextBG;

            List_Text_Titles.AddLast(ub);
        }

        /// <summary>
        /// Appends an animation entry with its timing, pixel bounds and type, quantity and size
        /// values.
        /// </summary>
        public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size, bool b_Loaded_For_Animation_to_Play)
        {
            AnimationUnit2 ub = new AnimationUnit2();

            ub.i_start_in_seconds = i_start;
            ub.i_duration_in_seconds = i_duration;
            ub.i_x_start_in_image = ixstart;
            ub.i_x_end_in_image = ixend;
            ub.i_type = i_type;
            ub.i_quantity = i_quantity;
            ub.i_size = i_size;
            ub.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;

            List_Animation_Titles.AddLast(ub);
        }

        private void SetLang()
        {
            // The hint text comes from lang.ini in the executable's folder, under the section named
            // by the sLanguage setting.
            string strlng = global::TransitionsSample.Properties.Settings.Default.sLanguage;
            string strLangPath = Application.StartupPath + "\\lang.ini";
            IniFile LANG = new IniFile(strLangPath);

            this.stextstamps = LANG.IniReadValue(strlng, "IDD_TMP3085");
        }

        /// <summary>
        /// Rebuilds the title list with fresh unit objects and puts tuinsert at position iindex.
        /// After the call, references taken from the list earlier no longer point at list members.
        /// Each other copy keeps its timing, text, font and pixel fields. If iindex is outside the
        /// list, nothing is replaced and the list is only rebuilt.
        /// </summary>
        private void Replace_TextTitleUnit(int iindex, TextTitleUnit2 tuinsert)
        {
            // The units are first copied into a separate chain because the list itself is emptied
            // before the rebuild.
            LinkedList<TextTitleUnit2> chain = new LinkedList<TextTitleUnit2>();
            for (int j = 0; j < this.List_Text_Titles.Count; j++)
            {
                TextTitleUnit2 tu = this.List_Text_Titles.ElementAt(j);

                TextTitleUnit2 tunew = new TextTitleUnit2();
                tunew.i_start_in_seconds = tu.i_start_in_seconds;
                tunew.i_duration_in_seconds = tu.i_duration_in_seconds;
                tunew.iposoftext = tu.iposoftext;
                tunew.fontName = tu.fontName;
                tunew.ifontSize = tu.ifontSize;
                tunew.stext = tu.stext;
                tunew.i_x_start_in_image = tu.i_x_start_in_image;
                tunew.i_x_end_in_image = tu.i_x_end_in_image;

                chain.AddLast(tunew);
            }
            // From here the list is empty until the loop below has re-added every position.
            this.EmptyListTextTitles();
            for (int j = 0; j < chain.Count; j++)
            {
                TextTitleUnit2 tuold = chain.ElementAt(j);
                if (j == iindex)
                {
                    this.List_Text_Titles.AddLast(tuinsert);
                }
                else
                {
                    TextTitleUnit2 tunew = new TextTitleUnit2();
                    tunew.i_start_in_seconds = tuold.i_start_in_seconds;
                    tunew.i_duration_in_seconds = tuold.i_duration_in_seconds;
                    tunew.iposoftext = tuold.iposoftext;
                    tunew.fontName = tuold.fontName;
                    tunew.ifontSize = tuold.ifontSize;
                    tunew.stext = tuold.stext;
                    tunew.i_x_start_in_image = tuold.i_x_start_in_image;
                    tunew.i_x_end_in_image = tuold.i_x_end_in_image;

                    this.List_Text_Titles.AddLast(tunew);
                }
            }
        }

        /// <summary>
        /// Lays out and draws the strip. For each title it walks the slides left to right to find
        /// where the title starts and ends, and stores those pixels back into the list. It then
        /// draws every title as a full-height bar with centered, truncated text, and copies the
        /// bitmap onto the control shifted by the scroll offset.
        /// </summary>
        private void TextTitlesStrip_Paint(object sender, PaintEventArgs e)
        {
            SolidBrush brushWhite = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(brushWhite, e.Graphics.VisibleClipBounds);
            brushWhite.Dispose();

            // With no titles, or no slides to place them on, only the localized hint is drawn and
            // no bitmap is built.
            if (this.List_Text_Titles.Count == 0 || this.SlidesList.Count == 0)
            {
                using (Font fontstamps = new Font("Verdana", 20, FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    PointF drawPointstamps = new PointF(10, 10);
                    e.Graphics.DrawString( this.stextstamps, fontstamps, Brushes.LightGray, drawPointstamps);
                }
                return;
            }

            // Each slide is 160 pixels wide, so 5 slides give an 800-pixel bitmap, whatever the
            // control's width.
            int iwimage = this.SlidesList.Count * 160;
            int ihimage = this.Height;  

            // The whole timeline is drawn off-screen, and only the part left of the scroll offset
            // is cut off when it is copied to the control.
            using (Image image = new Bitmap(iwimage, ihimage,
                                System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(image))
            {
                g.FillRectangle(Brushes.White, 0, 0, iwimage, ihimage);  

                for (int j = 0; j < this.List_Text_Titles.Count; j++)
                {
                    TextTitleUnit2 tu = this.List_Text_Titles.ElementAt(j);

                    int iduration = tu.i_duration_in_seconds;
                    // True while a title has started in an earlier slide and its end is still
                    // being searched for.
                    Boolean bduration = false;
                    // Left pixel edge of the slide being examined. It grows by 160 for each slide
                    // passed.
                    int iwim = 0;
                    // Running width in pixels of a title that spans slides.
                    int iwd = 0;
                    for (int i = 0; i < this.SlidesList.Count; i++)
                    {
                        Slide ss = SlidesList.ElementAt(i);

                        // The title lies wholly inside this slide: it starts at or after the
                        // slide's first second and ends by positiontimelineinseconds.
                        if (tu.i_start_in_seconds >=
                            ss.positiontimelineinseconds - (ss.durationoftransitioninseconds + ss.durationinseconds) &&
                            tu.i_start_in_seconds + tu.i_duration_in_seconds <= ss.positiontimelineinseconds)
                        {
                            int ix1 = 0;
                            int ix2 = 0;
                            // The start falls in the transition part, so it maps onto pixels 0 to
                            // 80. Otherwise it falls in the display part and maps onto 80 to 160.
                            if (tu.i_start_in_seconds >=
                                            ss.positiontimelineinseconds - (ss.durationoftransitioninseconds + ss.durationinseconds) &&
                                            tu.i_start_in_seconds < ss.positiontimelineinseconds - ss.durationinseconds)
                            {
                                // Integer arithmetic, so the result truncates. With transition 2 s
                                // starting at second 0, a title start of 1 gives 80*1/2 = 40.
                                ix1 = 80 * (tu.i_start_in_seconds - (ss.positiontimelineinseconds -
                                    (ss.durationoftransitioninseconds + ss.durationinseconds))) / ss.durationoftransitioninseconds;
                            }
                            else
                            {
                                // Example: a slide ending at second 6 with a 4 s display starts
                                // displaying at 2, so a title start of 3 gives 80 + 80*1/4 = 100.
                                ix1 = 80 + 80 * (tu.i_start_in_seconds - (ss.positiontimelineinseconds - ss.durationinseconds)) / ss.durationinseconds;
                            }
                            // The title's end second is mapped the same way. In the slide above,
                            // an end at 5 gives 80 + 80*3/4 = 140, so the bar spans pixels 100 to
                            // 140.
                            if (tu.i_start_in_seconds + tu.i_duration_in_seconds >=
                                            ss.positiontimelineinseconds - (ss.durationoftransitioninseconds + ss.durationinseconds) &&
                                            tu.i_start_in_seconds + tu.i_duration_in_seconds < ss.positiontimelineinseconds - ss.durationinseconds)
                            {
                                ix2 = 80 * (tu.i_start_in_seconds + tu.i_duration_in_seconds - (ss.positiontimelineinseconds -
                                    (ss.durationoftransitioninseconds + ss.durationinseconds))) / ss.durationoftransitioninseconds;
                            }
                            else
                            {
                                ix2 = 80 + 80 * (tu.i_start_in_seconds + tu.i_duration_in_seconds - (ss.positiontimelineinseconds - ss.durationinseconds)) / ss.durationinseconds;
                            }
                            tu.i_x_start_in_image = iwim + ix1;
                            tu.i_x_end_in_image = iwim + ix2;

                            TextTitleUnit2 tunew = new TextTitleUnit2();
                            tunew.i_start_in_seconds = tu.i_start_in_seconds;
                            tunew.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tunew.iposoftext = tu.iposoftext;
                            tunew.fontName = tu.fontName;
                            tunew.ifontSize = tu.ifontSize;
                            tunew.stext = tu.stext;
                            tunew.i_x_start_in_image = tu.i_x_start_in_image;
                            tunew.i_x_end_in_image = tu.i_x_end_in_image;
                            Replace_TextTitleUnit(j, tunew);
                            // Replace_TextTitleUnit swapped in new objects, so tu is re-read to
                            // point at the unit now stored in the list.
                            tu = this.List_Text_Titles.ElementAt(j);
                            break;
                        }
                        else if (tu.i_start_in_seconds >=
                            ss.positiontimelineinseconds - (ss.durationoftransitioninseconds + ss.durationinseconds) &&
                            tu.i_start_in_seconds < ss.positiontimelineinseconds - ss.durationinseconds)
                        {
                            int ix1 = 0;
                            int ix2 = 80;  
                            // Pixels 0 to 80 cover the transition seconds. The title's part in
                            // this slide is counted as ending at pixel 80 for iwd.
                            ix1 = 80 * (tu.i_start_in_seconds - (ss.positiontimelineinseconds - (ss.durationoftransitioninseconds + ss.durationinseconds))) / ss.durationoftransitioninseconds;
                            iwd = ix2 - ix1;
                            bduration = true;
                            int ixx = 0;
                            // The seconds from the start to this slide's end come off, so iduration
                            // then holds the seconds still to be placed in the following slides.
                            ixx = ss.positiontimelineinseconds - tu.i_start_in_seconds;
                            iduration = iduration - ixx;

                            tu.i_x_start_in_image = iwim + ix1;
                            // -1 marks the right edge as unknown. A later slide in the else branch
                            // below sets it once the end is found.
                            tu.i_x_end_in_image = -1;

                            TextTitleUnit2 tunew = new TextTitleUnit2();
                            tunew.i_start_in_seconds = tu.i_start_in_seconds;
                            tunew.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tunew.iposoftext = tu.iposoftext;
                            tunew.fontName = tu.fontName;
                            tunew.ifontSize = tu.ifontSize;
                            tunew.stext = tu.stext;
                            tunew.i_x_start_in_image = tu.i_x_start_in_image;
                            tunew.i_x_end_in_image = tu.i_x_end_in_image;
                            Replace_TextTitleUnit(j, tunew);
                            tu = this.List_Text_Titles.ElementAt(j);
                            // The following slides are laid out from the next 160-pixel cell.
                            iwim += 160;
                        }
                        else if (tu.i_start_in_seconds >=
                                      ss.positiontimelineinseconds - ss.durationinseconds &&
                                      tu.i_start_in_seconds < ss.positiontimelineinseconds)
                        {
                            int ix1 = 0;
                            int ix2 = 80;
                            // Example: display from second 2 to 6 and a start at 4 gives 80 +
                            // 80*2/4 = 120.
                            ix1 = 80 + 80 * (tu.i_start_in_seconds - (ss.positiontimelineinseconds - ss.durationinseconds)) / ss.durationinseconds;
                            iwd = ix2 - ix1;
                            bduration = true;
                            int ixx = 0;
                            ixx = ss.positiontimelineinseconds - tu.i_start_in_seconds;
                            iduration = iduration - ixx;

                            tu.i_x_start_in_image = iwim + ix1;
                            tu.i_x_end_in_image = -1;

                            TextTitleUnit2 tunew = new TextTitleUnit2();
                            tunew.i_start_in_seconds = tu.i_start_in_seconds;
                            tunew.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tunew.iposoftext = tu.iposoftext;
                            tunew.fontName = tu.fontName;
                            tunew.ifontSize = tu.ifontSize;
                            tunew.stext = tu.stext;
                            tunew.i_x_start_in_image = tu.i_x_start_in_image;
                            tunew.i_x_end_in_image = tu.i_x_end_in_image;
                            Replace_TextTitleUnit(j, tunew);
                            tu = this.List_Text_Titles.ElementAt(j);
                            iwim += 160;
                        }
                        else
                        {
                            // This branch is reached for slides before the title's start, where it
                            // only advances iwim, and for slides after a spanning title's start.
                            if (bduration)
                            {
                                    // The spanning title ends in this slide. iduration now holds
                                    // the seconds it reaches into this slide from the slide's
                                    // first second.
                                    if (tu.i_start_in_seconds + tu.i_duration_in_seconds <= ss.positiontimelineinseconds)
                                {
                                    int ix1 = 0;
                                    int ix2 = 0;
                                    // Example: a title starting at 1 with duration 8, over two
                                    // slides of 2 s transition and 4 s display, ends 3 s into the
                                    // second slide. 3 is not below 2, so the end is 80 + 80*1/4 =
                                    // 100, stored as 160 + 100 = 260.
                                    if (iduration < ss.durationoftransitioninseconds)
                                    {
                                        ix2 = 80 * iduration / ss.durationoftransitioninseconds;
                                    }
                                    else
                                    {
                                        ix2 = 80 + 80 * (iduration - ss.durationoftransitioninseconds) / ss.durationinseconds;
                                    }
                                    bduration = false;

                                    tu.i_x_end_in_image = iwim + ix2;

                                    TextTitleUnit2 tunew = new TextTitleUnit2();
                                    tunew.i_start_in_seconds = tu.i_start_in_seconds;
                                    tunew.i_duration_in_seconds = tu.i_duration_in_seconds;
                                    tunew.iposoftext = tu.iposoftext;
                                    tunew.fontName = tu.fontName;
                                    tunew.ifontSize = tu.ifontSize;
                                    tunew.stext = tu.stext;
                                    tunew.i_x_start_in_image = tu.i_x_start_in_image;
                                    tunew.i_x_end_in_image = tu.i_x_end_in_image;
                                    Replace_TextTitleUnit(j, tunew);
                                    tu = this.List_Text_Titles.ElementAt(j);
                                    iwd += (ix2 - ix1);

                                    break;
                                }
                                else
                                {
                                    // The title runs through the whole slide, so the slide's full
                                    // seconds come off the remainder and its full 160 pixels are
                                    // added to the width.
                                    iduration = iduration - ss.durationoftransitioninseconds - ss.durationinseconds;
                                    iwd += 160;  
                                }
                            }
                            // Moves to the next slide's cell. A break above skips this once the
                            // end is placed.
                            iwim += 160;   
                        }
                    }
                }

                // The second pass draws from the pixel bounds just stored, so titles that matched
                // no slide keep the bounds they already had.
                for (int j = 0; j < this.List_Text_Titles.Count; j++)
                {
                    TextTitleUnit2 tu = this.List_Text_Titles.ElementAt(j);

                    // Full-height bar from the start pixel to the end pixel, in bitmap coordinates
                    // before scrolling.
                    Rectangle RectangleTU = new Rectangle(tu.i_x_start_in_image, 0,
                        tu.i_x_end_in_image - tu.i_x_start_in_image, ihimage);
                    SolidBrush solidBrushBG = new SolidBrush(Color.SteelBlue);
                    g.FillRectangle(solidBrushBG, RectangleTU);
                    solidBrushBG.Dispose();

// draw text in white color

                    int iwidthtitle1 = tu.i_x_end_in_image - tu.i_x_start_in_image;
                    string stexttitle = tu.stext;
                    // The text is measured and drawn at size 12 in the title's font. The stored
                    // ifontSize is not used here.
                    Font f1b = new Font(tu.fontName, 12);
                    SizeF size2 = g.MeasureString(stexttitle, f1b);
                    int ilength = stexttitle.Length;
                    ilength--;
                    // Characters are cut off one at a time and "..." is added until the text fits
                    // the bar or only two characters remain. Empty text or one-character text
                    // skips the loop.
                    while (size2.Width > iwidthtitle1 && ilength > 1)
                    {
                        stexttitle = tu.stext.Substring(0, ilength);
                        stexttitle += "...";
                        size2 = g.MeasureString(stexttitle, f1b);
                        ilength--;
                    }
                    int iwimageend = tu.i_x_end_in_image - tu.i_x_start_in_image;
                    // Centers the text horizontally within the bar. If the text is still wider
                    // than the bar, the offset is negative and the text overflows both sides.
                    int ixtexttitle = (iwimageend - (int)size2.Width) / 2;
                    int iytexttitle = (ihimage - (int)size2.Height) / 2 + 0;
                    Font f1 = new Font(tu.fontName, 12);

                    SolidBrush brushWhitetitle = new SolidBrush(Color.White);
                    g.DrawString(stexttitle, f1, brushWhitetitle, tu.i_x_start_in_image + ixtexttitle, iytexttitle);
                    brushWhitetitle.Dispose();
                    f1.Dispose();
                }

                // Shifting by the scroll offset makes pixel iscrolllistviewslides of the bitmap
                // appear at the control's left edge.
                e.Graphics.DrawImage(image, 0 - iscrolllistviewslides, 0);
            }
        }

        /// <summary>
        /// Hit-tests the titles, works out the timeline second under the pointer, then raises a
        /// right-click event or records a left press.
        /// </summary>
        private void TextTitlesStrip_MouseDown(object sender, MouseEventArgs e)
        {
            this.i_Selected_Text_Title = -1;

            // The first title whose stored bounds contain the scrolled x wins, with both edges
            // inclusive.
            for (int j = 0; j < this.List_Text_Titles.Count; j++)
            {
                TextTitleUnit2 tu = this.List_Text_Titles.ElementAt(j);

                if ((iscrolllistviewslides + e.Location.X >= tu.i_x_start_in_image) && (iscrolllistviewslides + e.Location.X <= tu.i_x_end_in_image))
                {
                    this.i_Selected_Text_Title = j;
                    break;
                }
            }

            // Pointer x converted to bitmap pixels by adding the scroll offset.
            int ixmousedown = iscrolllistviewslides + e.X;

            int isec = 0; 
            int iwim = 0;
            int ixx = 0; 
            for (int i = 0; i < this.SlidesList.Count; i++)
            {
                Slide ss = SlidesList.ElementAt(i);
                // Slides are skipped until the one whose 160-pixel cell contains the x, and each
                // skipped slide adds its full transition and display seconds.
                if (iwim + 160 > ixmousedown)
                {
                    int idif = ixmousedown - iwim;

                    // The first 80 pixels of a cell scale onto the transition seconds, and the
                    // next 80 onto the display seconds.
                    if (idif < 80)
                    {
                        ixx = ss.durationoftransitioninseconds * idif / 80;
                    }
                    else
                    {
                        // Example with two slides of 2 s transition and 4 s display: x = 250 skips
                        // the first cell (6 s), idif = 90, and 2 + 4*10/80 truncates to 2, giving
                        // second 8.
                        ixx = ss.durationoftransitioninseconds + ss.durationinseconds * (idif - 80) / 80;
                    }
                    isec += ixx;

                    break;
                }
                // If the x is past the last cell, the loop ends with the total of all slide
                // seconds.
                isec += ss.durationoftransitioninseconds + ss.durationinseconds;
                iwim += 160;
            }
            this.isecofmousedown = isec;

            // The second is computed before the events are raised, so handlers can read
            // isecofmousedown and i_Selected_Text_Title.
            if (e.Button == MouseButtons.Right)
            {
               if (this.i_Selected_Text_Title == - 1 ) this.MouseRightClick?.Invoke(sender, e);
                else this.MouseRightClickOverTextTitle?.Invoke(sender, e);
            }
            else if (e.Button == MouseButtons.Left)
            {
                this.bMouseDown = true;
            }

        }

        private void TextTitlesStrip_MouseUp(object sender, MouseEventArgs e)
        {
            this.bMouseDown = false;
        }

        /// <summary>
        /// Repeats the title hit-test of a mouse press, with no seconds calculation, and raises the
        /// double-click event only when a title was hit.
        /// </summary>
        private void TextTitlesStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.i_Selected_Text_Title = -1;

            for (int j = 0; j < this.List_Text_Titles.Count; j++)
            {
                TextTitleUnit2 tu = this.List_Text_Titles.ElementAt(j);

                if ((iscrolllistviewslides + e.Location.X >= tu.i_x_start_in_image) && (iscrolllistviewslides + e.Location.X <= tu.i_x_end_in_image))
                {
                    this.i_Selected_Text_Title = j;
                    break;
                }
            }

            if (this.i_Selected_Text_Title != -1) this.MouseDoubleClickOverTextTitle?.Invoke(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TextTitlesStrip";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TextTitlesStrip_Paint);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TextTitlesStrip_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TextTitlesStrip_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextTitlesStrip_MouseUp);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One text title. The start and duration are in timeline seconds, and the two pixel fields
        /// are its bounds in the painted bitmap.
        /// </summary>
        private class TextTitleUnit2
        {
            public int i_start_in_seconds;
            public int i_duration_in_seconds;
            public string stext;
            public bool bPaintBG;
            public Color colorText;
            public int iposoftext;
            public string fontName;
            public int ifontSize;
            /// <summary>
            /// Written by Paint. It reads -1 while a spanning title's end has not yet been placed.
            /// </summary>
            public int i_x_start_in_image;
            public int i_x_end_in_image;
            public Color colorTextBG;
        }

        /// <summary>
        /// One animation entry with its own timing and pixel bounds, plus a list of
        /// AnimationPNGUnit images.
        /// </summary>
        private class AnimationUnit2
        {
            public int i_start_in_seconds;
            public int i_duration_in_seconds;
            public int i_x_start_in_image;
            public int i_x_end_in_image;
            public int i_quantity;
            public int i_size;
            public int i_type;
            public bool b_Loaded_For_Animation_to_Play;
            public LinkedList<AnimationPNGUnit> List_Animation_Images = new LinkedList<AnimationPNGUnit>();
        }

    }
}

/*
 * Draws a horizontal strip that places animation units against the slideshow's slides, and turns
 * mouse clicks on it into a selected unit and a timeline second. Slides and units are loaded
 * through EmptyListSlides/AddLastSlidesList and EmptyListTextTitles/AddLast. Each paint maps every
 * unit's start and end seconds to pixel positions in an off-screen image 160 px per slide, writes
 * those positions back into the unit list, and draws the image shifted left by
 * iscrolllistviewslides. The mouse handlers hit-test against those stored positions with the same
 * scroll offset, so they follow the layout of the most recent paint. Labels come from lang.ini,
 * read once in the constructor through READ_VALUE before InitializeComponent hooks up the
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TransitionsSample.Properties; 

namespace TransitionsSample {
	    /// <summary>
    /// Represents the strip showing the animations placed on the slideshow timeline.
    /// </summary>
    public class AnimStrip : UserControl {
        /// <summary>
        /// Set true by a left-button press and cleared by any button release.
        /// </summary>
        bool bMouseDown = false;
        /// <summary>
        /// Timeline second under the pointer at the last mouse press, computed from the
        /// 160-px-per-slide layout in AnimStrip_MouseDown.
        /// </summary>
        public int isecofmousedown = 0;
        /// <summary>
        /// Horizontal scroll offset in pixels: paint draws the strip image this far to the left,
        /// and the mouse handlers add it to the pointer X so hit tests work in image coordinates.
        /// </summary>
        public int iscrolllistviewslides;
        /// <summary>
        /// Localized label strings filled by SetLang; each holds "-1" when its key is absent from
        /// the current language section.
        /// </summary>
        string stextanimation = null;
        string stextanimations = null;
        string stexthearts = null;
        string stextgifts = null;
        string stextgirlands = null;
        string stextballons = null;

        /// <summary>
        /// Index into List_Text_Titles of the unit under the pointer at the last press or double
        /// click, or -1 when none was hit.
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

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        //
        //  This event is fired when the mouse is right clicked.
        //  
        public event EventHandler MouseRightClick;

        //
        //  This event is fired when the mouse is right clicked over a text title.
        //  
        public event EventHandler MouseRightClickOverTextTitle;

        //
        //  This event is fired when the mouse is double clicked over a text title.
        //  
        public event EventHandler MouseDoubleClickOverTextTitle;

        #region Public Methods

        // Constructor.
        public AnimStrip() {
            SetLang();
            InitializeComponent();
        }

        /// <summary>
        /// Removes entries from the front until none remain, so the next paint sees only slides
        /// added afterwards.
        /// </summary>
        public void EmptyListSlides()
        {
            while (SlidesList.Count > 0)
            {
                SlidesList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Appends one slide; paint and hit testing give each list entry the next 160 px block, so
        /// list order is screen order. positiontimelineinseconds is used as the slide's end second,
        /// with its window reaching back by transition plus duration.
        /// </summary>
        public void AddLastSlidesList(int number, string fullpath, string transitionfullpath, int durationoftransitioninseconds, int durationinseconds, int positiontimelineinseconds) {
            Slide slide = new Slide();
            slide.number = number;
            slide.fullpath = fullpath;
            slide.transitionfullpath = transitionfullpath;
            slide.durationoftransitioninseconds = durationoftransitioninseconds;
            slide.durationinseconds = durationinseconds;
            slide.positiontimelineinseconds = positiontimelineinseconds;
            SlidesList.Add(slide);
        }

        /// <summary>
        /// With the units cleared, paint shows only the placeholder text.
        /// </summary>
        public void EmptyListTextTitles() {

            List_Text_Titles.Clear();
        }

        /// <summary>
        /// One animation unit on the strip. Start and duration are in timeline seconds; the two x
        /// fields are pixel positions in the paint image, recomputed on each paint, with
        /// i_x_end_in_image set to -1 while a unit spanning several slides has not yet found its
        /// end slide.
        /// </summary>
        class AnimationUnit2
        {
            public int i_start_in_seconds;
            public int i_duration_in_seconds;
            public int i_x_start_in_image;
            public int i_x_end_in_image;
            public int i_quantity;
            public int i_size;
            /// <summary>
            /// Selects the label in paint: 0 to 3 map to the four localized type names.
            /// </summary>
            public int i_type;
            public bool b_Loaded_For_Animation_to_Play;
            /// <summary>
            /// Held by reference; the copies made by Replace_TextTitleUnit and paint share this
            /// same list object.
            /// </summary>
            public LinkedList<AnimationPNGUnit> List_Animation_Images;
        }

        /// <summary>
        /// Units in insertion order; the indices stored in i_Selected_Text_Title point into this
        /// list.
        /// </summary>
        LinkedList<AnimationUnit2> List_Text_Titles = new LinkedList<AnimationUnit2>();

        List<Slide> SlidesList = new List<Slide>();
        /// <summary>
        /// Appends a unit with caller-supplied x positions, which stay in use until a paint places
        /// the unit on a slide.
        /// </summary>
        public void AddLast(int i_start, int i_duration, int i_type, int i_quantity, int i_size, int ixstart, int ixend, bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images) {

            AnimationUnit2 tu = new AnimationUnit2();
            tu.i_start_in_seconds = i_start;
            tu.i_duration_in_seconds = i_duration;
            tu.i_x_start_in_image = ixstart;
            tu.i_x_end_in_image = ixend;
            tu.i_quantity = i_quantity;
            tu.i_size = i_size;
            tu.i_type = i_type;
            tu.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
            tu.List_Animation_Images = List_Animation_Images;
            List_Text_Titles.AddLast(tu);
        }
		/// <summary>
		/// Scans lines in order, tracks the last line that starts with [ and ends with ], and
		/// inside the section equal to [SECTION] returns the text after the first = of the first
		/// line whose key equals KEY exactly. A matching line with no = yields DEFAULT_VALUE, as
		/// does no match. With KEY "A", the line "A=x=y" returns "x=y"; keys are not trimmed, so "A
		/// = x" has key "A " and does not match.
		/// </summary>
		public string READ_VALUE(string SECTION, string KEY, string PATH, string DEFAULT_VALUE = "") {
            // The whole file is read on every call; an absent file makes File.ReadAllLines throw,
            // and from SetLang that exception leaves the constructor.
            string[] strLines = File.ReadAllLines(PATH);
            string strTagName = "";
            foreach (string sLine in strLines) {
                if (sLine.StartsWith("[") && sLine.EndsWith("]")) {
                    // 新しいセクションに来ました
                    strTagName = sLine;
                } else if (strTagName.Equals(String.Format("[{0}]", SECTION))) {
                    // Splitting into at most two parts keeps any further = signs inside the value.
                    string[] aKeyVal = sLine.Split(new[] { '=' }, 2);
                    if (aKeyVal.Length >= 1) {
                        // KEYが完全一致するものを検索
                        if (aKeyVal[0] == KEY) {
                            if (aKeyVal.Length < 2) {
                                return DEFAULT_VALUE;
                            }
                            // 一致
                            return aKeyVal[1];
                        }
                    }
                }
            }

            // 見つからなかった場合はデフォルト値を戻す
            return DEFAULT_VALUE;
        }
        /// <summary>
        /// The strings are read once, from lang.ini in the executable's folder. Changing
        /// sLanguage later does not relabel an existing strip.
        /// </summary>
        private void SetLang() {
            // The language setting names the INI section to read.
            string scurlang = Settings.Default.sLanguage;
            string inifilepath = Application.StartupPath;
            inifilepath += "\\lang.ini";
            // The "-1" default is the text the strip will display if a key is absent.
            string Value = READ_VALUE(scurlang, "IDD_TMP3091", inifilepath, "-1");
            stextanimation = Value;
            Value = READ_VALUE(scurlang, "IDD_TMP3092", inifilepath, "-1");
            stextanimations = Value;
            Value = READ_VALUE(scurlang, "IDD_TMP3093", inifilepath, "-1");
            stexthearts = Value;
            Value = READ_VALUE(scurlang, "IDD_TMP3094", inifilepath, "-1");
            stextgifts = Value;
            Value = READ_VALUE(scurlang, "IDD_TMP3095", inifilepath, "-1");
            stextgirlands = Value;
            Value = READ_VALUE(scurlang, "IDD_TMP3096", inifilepath, "-1");
            stextballons = Value;            
        }

        /// <summary>
        /// Rebuilds List_Text_Titles with tuinsert at position iindex and fresh copies of every
        /// other unit, keeping order and count. If iindex is outside the list, nothing is replaced
        /// and the result is only copies. Each ElementAt on a linked list walks from the head, so a
        /// rebuild costs time quadratic in the unit count.
        /// </summary>
        private void Replace_TextTitleUnit(int iindex, AnimationUnit2 tuinsert) {

            // Snapshot taken first because EmptyListTextTitles then clears the list being read.
            LinkedList<AnimationUnit2> List_Text_Titles_in = new LinkedList<AnimationUnit2>();
            for (int n = 0; n < List_Text_Titles.Count; n++) {
                AnimationUnit2 tu = List_Text_Titles.ElementAt(n);
                AnimationUnit2 tu2 = new AnimationUnit2();
                tu2.i_start_in_seconds = tu.i_start_in_seconds;
                tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                tu2.i_type = tu.i_type;
                tu2.i_quantity = tu.i_quantity;
                tu2.i_size = tu.i_size;
                tu2.i_x_start_in_image = tu.i_x_start_in_image;
                tu2.i_x_end_in_image = tu.i_x_end_in_image;
                tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                tu2.List_Animation_Images = tu.List_Animation_Images;
                List_Text_Titles_in.AddLast(tu2);
            }

            EmptyListTextTitles();

            for (int n = 0; n < List_Text_Titles_in.Count; n++) {
                AnimationUnit2 tu = List_Text_Titles_in.ElementAt(n);
                // Only the slot at iindex receives the caller's object itself; the rest are new
                // copies.
                if (n == iindex) {
                    List_Text_Titles.AddLast(tuinsert);
                } else {
                    AnimationUnit2 tu2 = new AnimationUnit2();
                    tu2.i_start_in_seconds = tu.i_start_in_seconds;
                    tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                    tu2.i_type = tu.i_type;
                    tu2.i_quantity = tu.i_quantity;
                    tu2.i_size = tu.i_size;
                    tu2.i_x_start_in_image = tu.i_x_start_in_image;
                    tu2.i_x_end_in_image = tu.i_x_end_in_image;
                    tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                    tu2.List_Animation_Images = tu.List_Animation_Images;
                    List_Text_Titles.AddLast(tu2);
                }
            }
        }

        #endregion
        
       
        private void TextTitlesStrip_Paint(object sender, PaintEventArgs e) {
        }
        
        private void TextTitlesStrip_MouseDown(object sender, MouseEventArgs e) {

        }

        private void TextTitlesStrip_MouseUp(object sender, MouseEventArgs e) {            
        }

        private void TextTitlesStrip_MouseDoubleClick(object sender, MouseEventArgs e) {            
        }

        /// <summary>
        /// Draws in two passes over an off-screen bitmap: the first finds, for each unit, the
        /// slides covering its start and end and writes their pixel positions back into
        /// List_Text_Titles; the second draws a bar and a centered label per unit. Each slide owns
        /// 160 px, the first 80 mapping its transition seconds and the last 80 its display seconds,
        /// so the pixel scale differs between the two halves.
        /// </summary>
        private void AnimStrip_Paint(object sender, PaintEventArgs e)
        {
            // Clears the visible area; with units present the bitmap drawn later covers it from
            // the left.
            SolidBrush sbbrush1 = new SolidBrush(Color.LightSteelBlue);
            e.Graphics.FillRectangle(sbbrush1, e.Graphics.VisibleClipBounds);
            sbbrush1.Dispose();
            
            // With no animations, or no slides to place them on, only the localized placeholder is
            // drawn, and no image is built.
            if (List_Text_Titles.Count == 0 || SlidesList.Count == 0)
            {
                using (Font arialFont = new Font("Verdana", 20f, FontStyle.Regular, GraphicsUnit.Pixel))
                {
                    PointF pointFSelAnimations = new PointF(10f, 10f);
                    e.Graphics.DrawString(stextanimations, arialFont, Brushes.LightGray, pointFSelAnimations);
                }

                return;
            }
            
            // The image is 160 px per slide.
            int c_totalwidth = SlidesList.Count * 160;
            // The image is as tall as the control; a zero height makes the Bitmap constructor
            // throw.
            int c_totalheight = this.Height;
            using (var image = new Bitmap(c_totalwidth, c_totalheight, PixelFormat.Format24bppRgb))
            using (Graphics graph = Graphics.FromImage(image))
            {
                // Fills the bitmap so areas without bars match the control background.
                graph.FillRectangle(Brushes.LightSteelBlue, 0, 0, c_totalwidth, c_totalheight);

                for (int n = 0; n < List_Text_Titles.Count; n++)
                {
                    AnimationUnit2 tu = List_Text_Titles.ElementAt(n);
                    // Seconds of the unit still to be placed after the slides it has crossed so
                    // far; used only once the unit spans more than one slide.
                    int i_duration_in_seconds_owned = tu.i_duration_in_seconds;
                    // True once the unit's start has been placed in a slide it runs past, so later
                    // slides are searched for its end.
                    bool b_partialized = false;
                    // Left edge in pixels of the slide being examined; grows by 160 each time a
                    // slide is passed.
                    int startx = 0;
                    int startx2 = 0;
                    int xend_page_owned = 0;//end in page                           

                    //theslide total inseconds is duration+transition                               

                    for (int k = 0; k < SlidesList.Count; k++)
                    {
                        // Each slide covers the window from positiontimelineinseconds minus
                        // (transition plus duration) up to positiontimelineinseconds, with the
                        // transition part first.
                        Slide slide = SlidesList.ElementAt(k);
                        // Case 1: the whole unit fits in this slide's window, so start and end are
                        // both placed here and the search stops. Example: transition 2, duration
                        // 6, position 8 gives window [0, 8]; a unit starting at 1 for 4 s starts
                        // in the transition half at 80*1/2 = 40 px and ends at 5 s in the display
                        // half at 80 + 80*(5-2)/6 = 120 px, both offset by startx.
                        if (tu.i_start_in_seconds >= slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds) && tu.i_start_in_seconds + tu.i_duration_in_seconds <= slide.positiontimelineinseconds)
                        {
                            int startxupsliding = 0;
                            int endupsliding = 0;
                            // Before positiontimelineinseconds minus duration the start lies in
                            // the transition half, otherwise in the display half.
                            if (tu.i_start_in_seconds >= slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds)
                                && tu.i_start_in_seconds < slide.positiontimelineinseconds - slide.durationinseconds)
                            {
                                // Scales the seconds into the transition half onto 0..80 px;
                                // integer division truncates.
                                startxupsliding = (80 * (tu.i_start_in_seconds - (slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds)))) / slide.durationoftransitioninseconds;
                            }
                            else
                            {
                                // Display half: 80 px plus the seconds past the transition scaled
                                // onto the next 80 px.
                                startxupsliding = 80 + (80 * (tu.i_start_in_seconds - (slide.positiontimelineinseconds - slide.durationinseconds))) / slide.durationinseconds;
                            }

                            // Same half selection for the end second; an end exactly on the
                            // transition boundary falls into the display half and maps to 80 px.
                            if (tu.i_start_in_seconds + tu.i_duration_in_seconds >= slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds)
                                && tu.i_start_in_seconds + tu.i_duration_in_seconds < slide.positiontimelineinseconds - slide.durationinseconds)
                            {
                                endupsliding = (80 * (tu.i_start_in_seconds + tu.i_duration_in_seconds - (slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds)))) / slide.durationoftransitioninseconds;
                            }
                            else
                            {
                                endupsliding = 80 + (80 * (tu.i_start_in_seconds + tu.i_duration_in_seconds - (slide.positiontimelineinseconds - slide.durationinseconds))) / slide.durationinseconds;
                            }

                            // The list's unit is updated in place, swapped for a copy through
                            // Replace_TextTitleUnit, and tu is then re-read because index n now
                            // holds a different object.
                            tu.i_x_start_in_image = startx + startxupsliding;
                            tu.i_x_end_in_image = startx + endupsliding;
                            AnimationUnit2 tu2 = new AnimationUnit2();
                            tu2.i_start_in_seconds = tu.i_start_in_seconds;
                            tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tu2.i_quantity = tu.i_quantity;
                            tu2.i_size = tu.i_size;
                            tu2.i_type = tu.i_type;
                            tu2.i_x_start_in_image = tu.i_x_start_in_image;
                            tu2.i_x_end_in_image = tu.i_x_end_in_image;
                            tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                            tu2.List_Animation_Images = tu.List_Animation_Images;
                            Replace_TextTitleUnit(n, tu2);
                            tu = List_Text_Titles.ElementAt(n);
                            break;
                        }
                        else if (tu.i_start_in_seconds >= slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds) && tu.i_start_in_seconds < slide.positiontimelineinseconds - slide.durationinseconds)
                        {
                            // Case 2, reached when the unit does not fit: the start lies in this
                            // slide's transition half and the unit runs past the slide's end. The
                            // start is placed, the end is marked -1, and the seconds from the
                            // start to the slide end are deducted from the remaining duration;
                            // with window [0, 8] a unit starting at 1 for 12 s leaves 12 - 7 = 5 s
                            // for later slides.
                            int startxupsliding = 0;
                            int endupsliding = 80;
                            startxupsliding = (80 * (tu.i_start_in_seconds - (slide.positiontimelineinseconds - (slide.durationoftransitioninseconds + slide.durationinseconds)))) / slide.durationoftransitioninseconds;
                            xend_page_owned = endupsliding - startxupsliding;
                            tu.i_x_start_in_image = startx + startxupsliding;
                            tu.i_x_end_in_image = -1;
                            b_partialized = true;
                            int iindur = slide.positiontimelineinseconds - tu.i_start_in_seconds;
                            i_duration_in_seconds_owned -= iindur;
                            AnimationUnit2 tu2 = new AnimationUnit2();
                            tu2.i_start_in_seconds = tu.i_start_in_seconds;
                            tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tu2.i_quantity = tu.i_quantity;
                            tu2.i_size = tu.i_size;
                            tu2.i_type = tu.i_type;
                            tu2.i_x_start_in_image = tu.i_x_start_in_image;
                            tu2.i_x_end_in_image = tu.i_x_end_in_image;
                            tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                            tu2.List_Animation_Images = tu.List_Animation_Images;
                            Replace_TextTitleUnit(n, tu2);
                            tu = List_Text_Titles.ElementAt(n);
                            // No break here, so the loop goes on to the next slide's 160 px block
                            // to search for the end.
                            startx = startx + 160;
                        }
                        else if (tu.i_start_in_seconds >= slide.positiontimelineinseconds - slide.durationinseconds && tu.i_start_in_seconds < slide.positiontimelineinseconds)
                        {
                            int startxupsliding = 0;
                            int endupsliding = 80;
                            // Case 3: as case 2 but the start lies in the display half and maps
                            // into 80..160 px; with transition 2, duration 6, position 8, a start
                            // at 5 gives 80 + 80*3/6 = 120 px.
                            startxupsliding = 80 + (80 * (tu.i_start_in_seconds - slide.positiontimelineinseconds + slide.durationinseconds)) / slide.durationinseconds;
                            xend_page_owned = endupsliding - startxupsliding;
                            tu.i_x_start_in_image = startx + startxupsliding;
                            tu.i_x_end_in_image = -1;
                            b_partialized = true;
                            int iindur = slide.positiontimelineinseconds - tu.i_start_in_seconds;
                            i_duration_in_seconds_owned -= iindur;
                            AnimationUnit2 tu2 = new AnimationUnit2();
                            tu2.i_start_in_seconds = tu.i_start_in_seconds;
                            tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                            tu2.i_quantity = tu.i_quantity;
                            tu2.i_size = tu.i_size;
                            tu2.i_type = tu.i_type;
                            tu2.i_x_start_in_image = tu.i_x_start_in_image;
                            tu2.i_x_end_in_image = tu.i_x_end_in_image;
                            tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                            tu2.List_Animation_Images = tu.List_Animation_Images;
                            Replace_TextTitleUnit(n, tu2);
                            tu = List_Text_Titles.ElementAt(n);
                            startx = startx + 160;
                        }
                        else
                        {
                            // Slides before the unit's start are only skipped; once the start is
                            // placed, each later slide either holds the end or is consumed whole.
                            if (b_partialized)
                            {
                                // The end falls inside this slide, so the remaining seconds,
                                // counted from this slide's own start, are mapped with the same
                                // two-half scale. Continuing the 5 s example with a next slide of
                                // transition 2 and duration 6: 5 is not below 2, so the end sits
                                // 80 + 80*3/6 = 120 px into that slide's block.
                                if (tu.i_start_in_seconds + tu.i_duration_in_seconds <= slide.positiontimelineinseconds)
                                {
                                    int startxupsliding = 0;
                                    int endupsliding = 0;
                                    if (i_duration_in_seconds_owned < slide.durationoftransitioninseconds)
                                    {
                                        // A remainder shorter than the transition ends inside the
                                        // transition half; zero remaining seconds map to the
                                        // block's left edge.
                                        endupsliding = (80 * i_duration_in_seconds_owned) / slide.durationoftransitioninseconds;
                                    }
                                    else
                                    {
                                        endupsliding = 80 + (80 * (i_duration_in_seconds_owned - slide.durationoftransitioninseconds)) / slide.durationinseconds;
                                    }
                                    b_partialized = false;
                                    tu.i_x_end_in_image = startx + endupsliding;
                                    AnimationUnit2 tu2 = new AnimationUnit2();
                                    tu2.i_start_in_seconds = tu.i_start_in_seconds;
                                    tu2.i_duration_in_seconds = tu.i_duration_in_seconds;
                                    tu2.i_quantity = tu.i_quantity;
                                    tu2.i_size = tu.i_size;
                                    tu2.i_type = tu.i_type;
                                    tu2.i_x_start_in_image = tu.i_x_start_in_image;
                                    tu2.i_x_end_in_image = tu.i_x_end_in_image;
                                    tu2.b_Loaded_For_Animation_to_Play = tu.b_Loaded_For_Animation_to_Play;
                                    tu2.List_Animation_Images = tu.List_Animation_Images;
                                    Replace_TextTitleUnit(n, tu2);
                                    tu = List_Text_Titles.ElementAt(n);
                                    startx2 = startx2 + (endupsliding - startxupsliding);
                                    break;
                                }
                                else
                                {
                                    // The unit runs through this entire slide, so the slide's full
                                    // length is deducted and the next slide is tried.
                                    i_duration_in_seconds_owned = i_duration_in_seconds_owned - (slide.durationoftransitioninseconds + slide.durationinseconds);
                                    startx2 = startx2 + 160;
                                }
                            }
                            // Every slide left without a break advances the block origin, whether
                            // it lay before the unit or was spanned by it.
                            startx = startx + 160;
                        }
                    }
                }

                
                // Second pass: draws every unit from its stored positions, including units the
                // first pass did not place, which keep their earlier x values.
                for (int n = 0; n < List_Text_Titles.Count; n++)
                {
                    AnimationUnit2 tu = List_Text_Titles.ElementAt(n);

                    // The bar covers the unit's stored pixel range over the full control height;
                    // its width also bounds the label below.
                    Rectangle rc = new Rectangle(tu.i_x_start_in_image, 0, tu.i_x_end_in_image - tu.i_x_start_in_image, this.Height);
                    SolidBrush sbbrush11 = new SolidBrush(Color.SteelBlue);
                    graph.FillRectangle(sbbrush11, rc);
                    sbbrush11.Dispose();
                    int ibrec = rc.Width;
                    // Localized prefix plus a type name; types other than 0 to 3 show only the
                    // prefix and separator.
                    string tile = stextanimation + " - ";//"Animation - "
                    switch (tu.i_type)
                    {
                        case 0:
                            tile = tile + stexthearts;//"Hearts"
                            break;
                        case 1:
                            tile = tile + stextgifts;//"Gifts"
                            break;
                        case 2:
                            tile = tile + stextgirlands;//"Girlands"
                            break;
                        case 3:
                            tile = tile + stextballons;//"Ballons"
                            break;
                        default:
                            break;
                    }

                    Font tmpfont = new Font("Verdana", 12);
                    SizeF tilesize = graph.MeasureString(tile, tmpfont);
                    int slen = tile.Length;
                    slen--;
                    // Shortens the label until it fits the bar: each round takes Substring(1,
                    // slen) of the current text, appends "...", measures again and lowers slen,
                    // stopping at a fit or when slen reaches 1, so a very narrow bar can still end
                    // with a label wider than itself.
                    while (tilesize.Width > ibrec && slen > 1)
                    {
                        tile = tile.Substring(1, slen);
                        tile = tile + "...";
                        tilesize = graph.MeasureString(tile, tmpfont);
                        slen--;
                    }

                    // Centers the label horizontally in the bar and vertically in the control; a
                    // label wider than the bar gets a negative offset and extends left of it.
                    int tilestartx = (ibrec - (int)tilesize.Width) / 2;
                    int tilestarty = (this.Height - (int)tilesize.Height) / 2;
                    Font tmpfont2 = new Font("Verdana", 12);
                    SolidBrush sbrush = new SolidBrush(Color.White);
                    graph.DrawString(tile, tmpfont2, sbrush, tu.i_x_start_in_image + tilestartx, tilestarty);
                    sbrush.Dispose();
                    tmpfont2.Dispose();
                }
                // Only the part of the image right of the scroll offset shows, which keeps the
                // strip aligned with the scrolled slide list.
                e.Graphics.DrawImage(image, 0 - iscrolllistviewslides, 0);
            }
        }
        /// <summary>
        /// Hit-tests the press against the unit ranges stored by the last paint, converts the press
        /// position to a timeline second, then raises the right-click event that matches whether a
        /// unit was hit.
        /// </summary>
        private void AnimStrip_MouseDown(object sender, MouseEventArgs e)
        {
            i_Selected_Text_Title = -1;
            for (int n = 0; n < List_Text_Titles.Count; n++)
            {
                AnimationUnit2 tu = List_Text_Titles.ElementAt(n);
                // Both ends are inclusive, and the first unit in list order wins where ranges
                // overlap or touch.
                if ((this.iscrolllistviewslides + e.Location.X) >= tu.i_x_start_in_image
                    && (this.iscrolllistviewslides + e.Location.X) <= tu.i_x_end_in_image)
                {
                    i_Selected_Text_Title = n;
                    break;
                }
            }

            //find seconds mouse down

            int xpositon = this.iscrolllistviewslides + e.X;
            // Walks the slides in 160 px blocks, adding each passed slide's full length; inside
            // the hit block the first 80 px scale to its transition seconds and the rest to its
            // display seconds. Example: slides of 2+6 s and 4+4 s and an image x of 200 pass the
            // first block (8 s), land 40 px into the second, and add 4*40/80 = 2, giving 10 s.
            int iseconds = 0;
            int start_x = 0;
            int end_x = 0;
            int iquoft = 0;
            for (int n = 0; n < SlidesList.Count; n++) {
                Slide slide = SlidesList.ElementAt(n);
                end_x = start_x + 160;
                if (end_x > xpositon) {                   
                    int pos = xpositon - start_x;
                    if (pos < 80) {
                        iquoft = (slide.durationoftransitioninseconds * pos) / 80;
                    } else {
                        iquoft = slide.durationoftransitioninseconds + (slide.durationinseconds * (pos - 80)) / 80;
                    }
                    iseconds += iquoft;
                    break;
                }
                // A position past the last block leaves the sum of all slide lengths.
                iseconds += slide.durationoftransitioninseconds + slide.durationinseconds;
                start_x = start_x + 160;
            }
            // Stored for every button, before any event is raised, so event handlers can read it.
            isecofmousedown = iseconds;

            // A right click raises exactly one of the two events; a left press only sets
            // bMouseDown; other buttons do nothing further.
            if (e.Button == MouseButtons.Right)
            {
                if (i_Selected_Text_Title == -1)
                {
                    MouseRightClick?.Invoke(sender, e);
                }
                else
                {
                    MouseRightClickOverTextTitle?.Invoke(sender, e);
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                bMouseDown = true;
            }
        }
        private void AnimStrip_MouseUp(object sender, MouseEventArgs e)
        {
            bMouseDown = false;
        }
        /// <summary>
        /// Uses the same inclusive first-match hit test as a press and raises the event only when a
        /// unit was hit; i_Selected_Text_Title is updated either way.
        /// </summary>
        private void AnimStrip_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            i_Selected_Text_Title = -1;
            for (int n = 0; n < List_Text_Titles.Count; n++)
            {
                AnimationUnit2 tu = List_Text_Titles.ElementAt(n);
                if ((this.iscrolllistviewslides + e.Location.X) >= tu.i_x_start_in_image
                    && (this.iscrolllistviewslides + e.Location.X) <= tu.i_x_end_in_image)
                {
                    i_Selected_Text_Title = n;
                    break;
                }
            }

            if (i_Selected_Text_Title != -1)
            {
                MouseDoubleClickOverTextTitle?.Invoke(sender, e);
            }
        }

        #region Windows Form Designer generated code

        // Release the resources.
        protected override void Dispose(bool disposing) {
            // The designer container is disposed only on explicit disposal; the base class then
            // releases the control itself.
            if( disposing ){
                if(components != null){
                    components.Dispose();
                }
            }
            base.Dispose(disposing );
        }

        #region Component Designer generated code
        #pragma warning disable 1591
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AnimStrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AnimStrip";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AnimStrip_Paint);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.AnimStrip_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AnimStrip_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AnimStrip_MouseUp);
            this.ResumeLayout(false);
        }
        #pragma warning restore 1591
        #endregion
        #endregion
    }
}

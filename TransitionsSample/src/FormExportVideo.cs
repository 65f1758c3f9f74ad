/*
 * Windows Forms dialog that gathers timed overlays for a video export and shows export settings
 * and localized captions. Callers queue text titles with AddLast and animation overlays with
 * AddLastAnimation, and clear both queues with the two Empty methods before filling them again;
 * each queue keeps its entries in the order they were added. SetLang fills the captions of labels,
 * buttons and the window from lang.ini next to the executable, through READ_VALUE, which looks up
 * one key in one bracketed section. The form also holds fields for the chosen video and audio
 * options, the designer's controls, and a set of timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

namespace TransitionsSample
{
    public partial class FormExportVideo : Form
    {
        /// <summary>
        /// Win32 call that turns a point given in a window's client coordinates into screen
        /// coordinates, writing the result back into the same Point through the ref parameter.
        /// </summary>
        [DllImportAttribute("user32.dll", EntryPoint = "ClientToScreen")]
        private static extern bool ClientToScreen(IntPtr hWnd, ref Point lpPoint);

        /// <summary>
        /// Main form that this dialog works with; button3_Click calls Stop on its ucTransitions1
        /// member, so this field must be assigned before that button can be clicked, or the click
        /// throws a NullReferenceException.
        /// </summary>
        public FormMain frmMain;
        /// <summary>
        /// Public cancel flag, false when the form is created; it stays false until other code sets
        /// it.
        /// </summary>
        public bool b_User_Canceled = false;

        #region Video Settings
        private VideoFormat m_video_format;
        private VideoResolution m_video_resolution;
        private VideoBitRate m_video_bitrate;
        private VideoEncoder m_video_encoder;
        private VideoFrameRate m_video_framerate;
        private VideoAspectRatio m_video_aspectratio;
        private VideoNorm m_video_norm;
        private VideoQuality m_video_quality;
        #endregion

        #region Audio Settings
        private AudioChannel m_audio_channels;
        private AudioBitrate m_audio_bitrate;
        private AudioEncoder m_audio_encoder;
        private AudioSamplerate m_audio_samplerate;
        private AudioVolume m_audio_volume;
        #endregion

        #region Controls
        /// <summary>
        /// Designer container for components, such as the timers and menu, that are not child
        /// controls of the form.
        /// </summary>
        private IContainer components;
        private ProgressBar progressBar1;
        private Button button3;
        private Panel panel1;
        private ComboBox m_cmb_Output_Format;
        private Label label3;
        private ComboBox m_cmb_Format_Output;
        private Label label2;
        private Button button4;
        private Button button2;
        private TextBox textOutputFolder;
        private Label label1;
        private Panel panel2;
        private ComboBox m_cmb_Video_Quality;
        private Label label7;
        private ComboBox m_cmb_Video_Encoder;
        private Label label6;
        private ComboBox m_cmb_Video_Bitrate;
        private Label label5;
        private ComboBox m_cmb_Resolution;
        private Label label4;
        private ComboBox m_cmb_Video_Norm;
        private Label label8;
        private ComboBox m_cmb_Aspect_Ratio;
        private Label label9;
        private ComboBox m_cmb_Video_Framerate;
        private Label label10;
        private Panel panel3;
        private ComboBox m_cmb_Audio_Samplerate;
        private Label label15;
        private ComboBox m_cmb_Audio_Volume;
        private Label label11;
        private ComboBox m_cmb_Audio_Bitrate;
        private Label label12;
        private ComboBox m_cmb_Audio_Encoder;
        private Label label13;
        private ComboBox m_cmb_Audio_Channels;
        private Label label14;
        private Label label18;
        private Label label17;
        private Label label16;
        private ContextMenuStrip contextMenuStripVideoTarget;
        private ToolStripMenuItem GenericVideo;
        private ToolStripMenuItem test1;
        private ToolStripMenuItem YouTubeVideo;
        private ToolStripMenuItem FlashVideo;
        private ToolStripMenuItem HDVideo;
        private ToolStripMenuItem AVIVideo;
        private ToolStripMenuItem h264AVCVideoToolStripMenuItem;
        private ToolStripMenuItem iPhoneVideoToolStripMenuItem;
        private ToolStripMenuItem iPadVideoToolStripMenuItem;
        private ToolStripMenuItem sonyPS3VideoToolStripMenuItem;
        private ToolStripMenuItem xbox360VideoToolStripMenuItem;
        private ToolStripMenuItem nintendoWiiVideoToolStripMenuItem;
        private ToolStripMenuItem mobilePhoneVideoToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem configureManuallyToolStripMenuItem;
        private ToolStripMenuItem mP4MPEG4Videomp4ToolStripMenuItem;
        private ToolStripMenuItem wMVWindowsMediaVideowmvToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mKVMatroskaVideomkvToolStripMenuItem;
        private ToolStripMenuItem mOVQuickTimeMoviemovToolStripMenuItem;
        private ToolStripMenuItem mPEG2VideompgToolStripMenuItem;
        private ToolStripMenuItem gPPVideo3gpToolStripMenuItem;
        private ToolStripMenuItem gPP2Video3g2ToolStripMenuItem;
        private ToolStripMenuItem dVDVideoNTSCvobToolStripMenuItem;
        private ToolStripMenuItem dVDVideoPALvobToolStripMenuItem;
        private ToolStripMenuItem vCDVideoNTSCmpgToolStripMenuItem;
        private ToolStripMenuItem vCDVideoPALmpgToolStripMenuItem;
        private ToolStripMenuItem dVNTSCdvToolStripMenuItem;
        private ToolStripMenuItem dVPALdvToolStripMenuItem;
        private ToolStripMenuItem youTubeVideomp4ToolStripMenuItem;
        private ToolStripMenuItem youTube240pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem youTube360pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem youTube480pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem youTube720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem youTube1080pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem sorensonH263flvToolStripMenuItem;
        private ToolStripMenuItem sorensonH263360pflvToolStripMenuItem;
        private ToolStripMenuItem sorensonH263480pflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD360pflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD480pflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD720pflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD1080pflvToolStripMenuItem;
        private ToolStripMenuItem h264AVCHDmp4ToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD360pmp4ToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD480pmp4ToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD720pmp4ToolStripMenuItem;
        private ToolStripMenuItem h264AVCHD1080pmp4ToolStripMenuItem;
        private ToolStripMenuItem mP4HD720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem mP4HD1080pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem aVIHD720pVideoaviToolStripMenuItem;
        private ToolStripMenuItem aVIHD1080pVideoaviToolStripMenuItem;
        private ToolStripMenuItem mKVHD720pVideomkvToolStripMenuItem;
        private ToolStripMenuItem mKVHD1080pVideomkvToolStripMenuItem;
        private ToolStripMenuItem mOVHD720pVideomovToolStripMenuItem;
        private ToolStripMenuItem mOVHD1080pVideomovToolStripMenuItem;
        private ToolStripMenuItem wMVHD720pVideowmvToolStripMenuItem;
        private ToolStripMenuItem wMVHD1080pVideowmvToolStripMenuItem;
        private ToolStripMenuItem mPEGTSHD720pVideotsToolStripMenuItem;
        private ToolStripMenuItem mPEGTSHD1080pVideotsToolStripMenuItem;
        private ToolStripMenuItem divXAVIVideoaviToolStripMenuItem;
        private ToolStripMenuItem xviDAVIVideoaviToolStripMenuItem;
        private ToolStripMenuItem h264AVCAVIVideoaviToolStripMenuItem;
        private ToolStripMenuItem mP4H264AVCVideomp4ToolStripMenuItem;
        private ToolStripMenuItem aVIH264AVCVideoaviToolStripMenuItem;
        private ToolStripMenuItem mKVH264AVCVideomkvToolStripMenuItem;
        private ToolStripMenuItem mOVH264AVCVideomovToolStripMenuItem;
        private ToolStripMenuItem iPhoneMPEG4Videomp4ToolStripMenuItem;
        private ToolStripMenuItem iPhoneH264AVCVideomp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone480pVideoForTVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone480pVideoFor169TVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone576pVideoForTVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone576pVideoFor169TVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4Videomp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4HD720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4480pVideoForTVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4480pVideoFor169TVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4576pVideoForTVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPhone4576pVideoFor169TVmp4ToolStripMenuItem;
        private ToolStripMenuItem iPadH264AVCVideomp4ToolStripMenuItem;
        private ToolStripMenuItem iPadH264AVCHD720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem pS3H264AVCVideomp4ToolStripMenuItem;
        private ToolStripMenuItem pS3H264AVCHD720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem pS3H264AVCHD1080pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem pS3DivXVideoaviToolStripMenuItem;
        private ToolStripMenuItem pS3DivXHD720pVideoaviToolStripMenuItem;
        private ToolStripMenuItem pS3DivXHD1080pVideoaviToolStripMenuItem;
        private ToolStripMenuItem xboxWMVVideowmvToolStripMenuItem;
        private ToolStripMenuItem xboxWMVHD720pVideowmvToolStripMenuItem;
        private ToolStripMenuItem xboxWMVHD1080pVideowmvToolStripMenuItem;
        private ToolStripMenuItem xboxH264AVCVideomp4ToolStripMenuItem;
        private ToolStripMenuItem xboxH264AVCHD720pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem xboxH264AVCHD1080pVideomp4ToolStripMenuItem;
        private ToolStripMenuItem xboxDivXVideoaviToolStripMenuItem;
        private ToolStripMenuItem xboxDivXHD720pVideoaviToolStripMenuItem;
        private ToolStripMenuItem xboxDivXHD1080pVideoaviToolStripMenuItem;
        private ToolStripMenuItem wiiAVIVideoaviToolStripMenuItem;
        private ToolStripMenuItem wiiMOVVideomovToolStripMenuItem;
        private ToolStripMenuItem windowsMobileQVGAVideomp4ToolStripMenuItem;
        private ToolStripMenuItem windowsMobileVGAVideomp4ToolStripMenuItem;
        private ToolStripMenuItem windowsMobileWVGAVideomp4ToolStripMenuItem;
        private ToolStripMenuItem blackBerryMobilePhoneVideomp4ToolStripMenuItem;
        private ToolStripMenuItem nokiaMobilePhoneVideomp4ToolStripMenuItem;
        private ToolStripMenuItem googleAndroidVideomp4ToolStripMenuItem;
        private ToolStripMenuItem nexusOneVideomp4ToolStripMenuItem;
        private ToolStripMenuItem sonyEricssonMP4Videomp4ToolStripMenuItem;
        private ToolStripMenuItem samsungMP4Videomp4ToolStripMenuItem;
        private ToolStripMenuItem motorolaMobilePhoneVideomp4ToolStripMenuItem;
        private ToolStripMenuItem genericMobilePhoneVideomp4ToolStripMenuItem;
        private ToolStripMenuItem genericMobilePhoneQVGAVideomp4ToolStripMenuItem;
        private ToolStripMenuItem gPPVideo3gpToolStripMenuItem1;
        private ToolStripMenuItem gPP2Video3g2ToolStripMenuItem1;
        private Panel panel4;
        private Label label20;
        private Button button1;
        private Label label19;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button btnCancel;
        /// <summary>
        /// The type is fully qualified because System.Threading is imported as well and also
        /// declares a Timer class, so a bare Timer would not compile; a Forms timer raises Tick on
        /// the UI thread, where its handler can touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer timerStartSlideshowCreation;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerStartStep2;
        private System.Windows.Forms.Timer timerStartStep3;
        private System.Windows.Forms.Timer timerSetProgressBarZero;
        private Button button5;
        private System.Windows.Forms.Timer timerCheckOnCreationStep1;
        private System.Windows.Forms.Timer timerCheckOnCreationStep2;
        #endregion

        /// <summary>
        /// InitializeComponent creates and lays out every control field declared above; captions
        /// come from the designer until SetLang replaces them.
        /// </summary>
        public FormExportVideo()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes every queued text title, so an export filled afterwards starts from an empty
        /// list.
        /// </summary>
        public void EmptyListTextTitles()
        {
            List_Text_Titles.Clear();
        }
        /// <summary>
        /// Removes every queued animation overlay; the text-title queue is left as it is.
        /// </summary>
        public void EmptyListAnimationTitles()
        {
            List_Animation_Titles.Clear();
        }

        /// <summary>
        /// Text titles in the order AddLast received them; items are only appended or cleared,
        /// never reordered.
        /// </summary>
        private LinkedList<TextTitleUnit4> List_Text_Titles = new LinkedList<TextTitleUnit4>();
        /// <summary>
        /// Animation overlays in the order AddLastAnimation received them.
        /// </summary>
        private LinkedList<AnimationUnit> List_Animation_Titles = new LinkedList<AnimationUnit>();
        /// <summary>
        /// Copies each argument into a new TextTitleUnit4 and appends it to the end of the
        /// text-title queue. Start and duration are in seconds, and ixstart and ixend are stored as
        /// the title's horizontal start and end in the image. No value is checked, so a zero or
        /// negative duration, or an end left of the start, is stored as given.
        /// </summary>
        public void AddLast(int i_start, int i_duration, string stext, bool bPaintBG, Color colorText, int ipostext, string sfontName,
                                         int ifontSize, int ixstart, int ixend, Color colorTextBG)
        {
            TextTitleUnit4 next_title_unit4 = new TextTitleUnit4();
            next_title_unit4.i_start_in_seconds = i_start;
            next_title_unit4.i_duration_in_seconds = i_duration;
            next_title_unit4.stext = stext;
            next_title_unit4.bPaintBG = bPaintBG;
            next_title_unit4.colorText = colorText;
            next_title_unit4.iposoftext = ipostext;
            next_title_unit4.fontName = sfontName;
            next_title_unit4.ifontSize = ifontSize;
            next_title_unit4.i_x_start_in_image = ixstart;
            next_title_unit4.i_x_end_in_image = ixend;
            next_title_unit4.colorTextBG = colorTextBG;

            // Appending at the end keeps the queue in call order; two calls with the same values
            // create two separate entries.
            List_Text_Titles.AddLast(next_title_unit4);
        }
        /// <summary>
        /// Builds an AnimationUnit from the arguments and appends it to the end of the animation
        /// queue. As with AddLast, nothing is validated, and the numeric fields are stored exactly
        /// as passed.
        /// </summary>
        public void AddLastAnimation(int i_start, int i_duration, int ixstart, int ixend, int i_type, int i_quantity, int i_size,
                                     bool b_Loaded_For_Animation_to_Play, LinkedList<AnimationPNGUnit> List_Animation_Images)
        {
            AnimationUnit next_title_unit4 = new AnimationUnit();
            next_title_unit4.i_start_in_seconds = i_start;
            next_title_unit4.i_duration_in_seconds = i_duration;
            next_title_unit4.i_x_start_in_image = ixstart;
            next_title_unit4.i_x_end_in_image = ixend;
            next_title_unit4.i_type = i_type;
            next_title_unit4.i_quantity = i_quantity;
            next_title_unit4.i_size = i_size;
            next_title_unit4.b_Loaded_For_Animation_to_Play = b_Loaded_For_Animation_to_Play;
            // LinkedList is a reference type, so the unit keeps the caller's own list of images
            // rather than a copy; images the caller adds to or removes from that list later also
            // change what this unit holds.
            next_title_unit4.List_Animation_Images = List_Animation_Images;

            List_Animation_Titles.AddLast(next_title_unit4);
        }

        /// <summary>
        /// Forwards to frmMain.ucTransitions1.Stop; this form keeps no playback state of its own.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            frmMain.ucTransitions1.Stop();
        }

        /// <summary>
        /// Looks up KEY inside [SECTION] of an INI-style file and returns the text after the first
        /// '='. If the key is missing, or the line has no '=', DEFAULT_VALUE is returned instead.
        /// Example: for the lines "[English]" then "IDD_PSST0016=Export Video", the call
        /// READ_VALUE("English", "IDD_PSST0016", path) returns "Export Video". The first matching
        /// line wins, so a key repeated later in the same section is ignored.
        /// </summary>
        public string READ_VALUE(string SECTION, string KEY, string PATH, string DEFAULT_VALUE = "")
        {
            // The whole file is read again on every call, so SetLang reads lang.ini once per
            // caption. File.ReadAllLines throws if the file does not exist, and that exception
            // reaches the caller.
            var lines = System.IO.File.ReadAllLines(PATH);

            string section = "";
            foreach (var line in lines)
            {
                // Lines are not trimmed, so a header with leading or trailing spaces is not seen
                // as a section header, and its lines stay in the section opened before it.
                bool start = line.StartsWith("[") && line.EndsWith("]");
                if (start)
                {
                    // Each header replaces the current section; the later else-branch compares it
                    // with the bracketed form of SECTION, so keys under any other header are
                    // skipped.
                    section = line;
                }
                else if (section.Equals(String.Format("[{0}]", SECTION)))
                {
                    // Splitting into at most two parts keeps any further '=' inside the value; for
                    // example, "K=a=b" yields the key "K" and the value "a=b".
                    var keyPair = line.Split(new char[] { '=' }, 2);
                    if (keyPair.Length >= 1)
                    {
                        // The comparison is exact and case-sensitive with no trimming, so
                        // "IDD_PSST0016 = x" does not match the key "IDD_PSST0016".
                        if (keyPair[0] == KEY)
                        {
                            // A line that equals KEY but has no '=' returns the default; "KEY="
                            // instead returns an empty string, because Split then gives two parts,
                            // the second one empty.
                            if (keyPair.Length < 2)
                                return DEFAULT_VALUE; // Empty value
                            else
                                return keyPair[1];
                        }
                    }
                }
            }

            // Reached when the section never appears or contains no matching key; lines before the
            // first header are never searched.
            return DEFAULT_VALUE;
        }

        /// <summary>
        /// Replaces control captions with text from lang.ini, using the saved language setting as
        /// the section to search. A key missing from that section shows "-1" as the caption, and a
        /// missing lang.ini makes the first READ_VALUE call throw before any caption changes.
        /// </summary>
        private void SetLang()
        {
            // This value is used directly as the section name, so it must match the text inside a
            // header's brackets exactly, including case.
            string language = Properties.Settings.Default.sLanguage;

            // The path is built from the executable's folder, so the process's working directory
            // does not affect where lang.ini is looked for.
            string current_path = Application.StartupPath;
            current_path += "\\lang.ini";

            #region Comments
            //   export="Export Video"
            string result = READ_VALUE(language, "IDD_PSST0016", current_path, "-1");
            label18.Text = result;

            //   pathtoexport="Path to export video:"
            result = READ_VALUE(language, "IDD_PSST0017", current_path, "-1");
            label17.Text = result;

            //   type_of_creation="Choose a video type within list"
            result = READ_VALUE(language, "IDD_PSST0018", current_path, "-1");
            label16.Text = result;

            //   New_Backup="Export"
            result = READ_VALUE(language, "IDD_PSST0019", current_path, "-1");
            label19.Text = result;

            //   title_output_video="Output Video"
            result = READ_VALUE(language, "IDD_PSST0068", current_path, "-1");
            label1.Text = result;

            //   output_format="Output Format"
            result = READ_VALUE(language, "IDD_PSST0030", current_path, "-1");
            label2.Text = result;

            //   video_format="Video Format"
            result = READ_VALUE(language, "IDD_PSST0020", current_path, "-1");
            label3.Text = result;

            //   browse="Browse"
            result = READ_VALUE(language, "IDD_CHROMACAM_DIALOG_IDC_BUTTON2", current_path, "-1");
            button4.Text = result;

            //   open_folder_where_video_was_saved="Open Folder"
            result = READ_VALUE(language, "IDD_CHROMACAM_DIALOG_IDC_BUTTON1", current_path, "-1");
            button2.Text = result;

            //   resolution="Resolution"
            result = READ_VALUE(language, "IDD_PSST0021", current_path, "-1");
            label4.Text = result;

            //   video_bit_rate="Video Bit Rate (kbps)"
            result = READ_VALUE(language, "IDD_PSST0022", current_path, "-1");
            // The same bit-rate text is placed in both the video panel label and label12, so these
            // two captions always match.
            label5.Text = result;
            label12.Text = result;

            //   video_encoder="Video Encoder"
            result = READ_VALUE(language, "IDD_PSST0023", current_path, "-1");
            // The encoder caption is shared by label6 and label13 in the same way.
            label6.Text = result;
            label13.Text = result;

            //   frame_rate="Frame Rate"
            result = READ_VALUE(language, "IDD_PSST0024", current_path, "-1");
            label10.Text = result;

            //   aspect_ratio="Aspect Ratio"
            result = READ_VALUE(language, "IDD_PSST0025", current_path, "-1");
            label9.Text = result;

            //   video_quality="Video Quality"
            result = READ_VALUE(language, "IDD_PSST0026", current_path, "-1");
            label7.Text = result;

            //   channels="Channels"
            result = READ_VALUE(language, "IDD_PSST0027", current_path, "-1");
            label14.Text = result;

            //   sample_rate="Sample Rate"
            result = READ_VALUE(language, "IDD_PSST0028", current_path, "-1");
            label15.Text = result;

            //   audio_volume="Audio Volume (%)"
            result = READ_VALUE(language, "IDD_PSST0029", current_path, "-1");
            label11.Text = result;

            //  cancel_to_do="Cancel"
            result = READ_VALUE(language, "IDD_GENERAL_MBCANCEL", current_path, "-1");
            btnCancel.Text = result;

            // This key is the same one used for label19, so button1 and label19 always show the
            // same text.
            result = READ_VALUE(language, "IDD_PSST0019", current_path, "-1");
            button1.Text = result;

            result = READ_VALUE(language, "IDD_PSST0067", current_path, "-1");
            // The form's title bar text comes from lang.ini too, so with a missing key the window
            // title reads "-1".
            this.Text = result;

            result = READ_VALUE(language, "IDD_GENERAL_MBCLOSE", current_path, "-1");
            button5.Text = result;
            #endregion
        }
    }
}

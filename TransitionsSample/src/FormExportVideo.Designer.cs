namespace TransitionsSample
{
    partial class FormExportVideo
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormExportVideo));
            this.button3 = new System.Windows.Forms.Button();
            this.contextMenuStripVideoTarget = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.GenericVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.test1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mP4MPEG4Videomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wMVWindowsMediaVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mKVMatroskaVideomkvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOVQuickTimeMoviemovToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPEG2VideompgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gPPVideo3gpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gPP2Video3g2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dVDVideoNTSCvobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dVDVideoPALvobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vCDVideoNTSCmpgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vCDVideoPALmpgToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dVNTSCdvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dVPALdvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.YouTubeVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.youTubeVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.youTube240pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.youTube360pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.youTube480pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.youTube720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.youTube1080pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FlashVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.sorensonH263flvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sorensonH263360pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sorensonH263480pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD360pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD480pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD720pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD1080pflvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHDmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD360pmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD480pmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD720pmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCHD1080pmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HDVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.mP4HD720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mP4HD1080pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aVIHD720pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aVIHD1080pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mKVHD720pVideomkvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mKVHD1080pVideomkvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOVHD720pVideomovToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOVHD1080pVideomovToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wMVHD720pVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wMVHD1080pVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPEGTSHD720pVideotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mPEGTSHD1080pVideotsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AVIVideo = new System.Windows.Forms.ToolStripMenuItem();
            this.divXAVIVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xviDAVIVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCAVIVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.h264AVCVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mP4H264AVCVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aVIH264AVCVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mKVH264AVCVideomkvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mOVH264AVCVideomovToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhoneVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhoneMPEG4Videomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhoneH264AVCVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone480pVideoForTVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone576pVideoForTVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4Videomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4HD720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPadVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPadH264AVCVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sonyPS3VideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3H264AVCVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3DivXVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3DivXHD720pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pS3DivXHD1080pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xbox360VideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxWMVVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxWMVHD720pVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxWMVHD1080pVideowmvToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxH264AVCVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxDivXVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxDivXHD720pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.xboxDivXHD1080pVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nintendoWiiVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wiiAVIVideoaviToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wiiMOVVideomovToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mobilePhoneVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMobileQVGAVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMobileVGAVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsMobileWVGAVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.googleAndroidVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nexusOneVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sonyEricssonMP4Videomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.samsungMP4Videomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.genericMobilePhoneVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gPPVideo3gpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.gPP2Video3g2ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.configureManuallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label20 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.m_cmb_Audio_Samplerate = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.m_cmb_Audio_Volume = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.m_cmb_Audio_Bitrate = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.m_cmb_Audio_Encoder = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.m_cmb_Audio_Channels = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.m_cmb_Video_Norm = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.m_cmb_Aspect_Ratio = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.m_cmb_Video_Framerate = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_cmb_Video_Quality = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_cmb_Video_Encoder = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.m_cmb_Video_Bitrate = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_cmb_Resolution = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.m_cmb_Output_Format = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cmb_Format_Output = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.textOutputFolder = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timerStartSlideshowCreation = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerStartStep2 = new System.Windows.Forms.Timer(this.components);
            this.timerStartStep3 = new System.Windows.Forms.Timer(this.components);
            this.timerSetProgressBarZero = new System.Windows.Forms.Timer(this.components);
            this.button5 = new System.Windows.Forms.Button();
            this.timerCheckOnCreationStep1 = new System.Windows.Forms.Timer(this.components);
            this.timerCheckOnCreationStep2 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStripVideoTarget.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(1009, 436);
            this.button3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(97, 28);
            this.button3.TabIndex = 5;
            this.button3.Text = "Stop";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // contextMenuStripVideoTarget
            // 
            this.contextMenuStripVideoTarget.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStripVideoTarget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.GenericVideo,
            this.YouTubeVideo,
            this.FlashVideo,
            this.HDVideo,
            this.AVIVideo,
            this.h264AVCVideoToolStripMenuItem,
            this.iPhoneVideoToolStripMenuItem,
            this.iPadVideoToolStripMenuItem,
            this.sonyPS3VideoToolStripMenuItem,
            this.xbox360VideoToolStripMenuItem,
            this.nintendoWiiVideoToolStripMenuItem,
            this.mobilePhoneVideoToolStripMenuItem,
            this.toolStripSeparator1,
            this.configureManuallyToolStripMenuItem});
            this.contextMenuStripVideoTarget.Name = "contextMenuStripVideoTarget";
            this.contextMenuStripVideoTarget.Size = new System.Drawing.Size(263, 296);
            // 
            // GenericVideo
            // 
            this.GenericVideo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.test1,
            this.mP4MPEG4Videomp4ToolStripMenuItem,
            this.wMVWindowsMediaVideowmvToolStripMenuItem,
            this.toolStripSeparator2,
            this.mKVMatroskaVideomkvToolStripMenuItem,
            this.mOVQuickTimeMoviemovToolStripMenuItem,
            this.mPEG2VideompgToolStripMenuItem,
            this.gPPVideo3gpToolStripMenuItem,
            this.gPP2Video3g2ToolStripMenuItem,
            this.dVDVideoNTSCvobToolStripMenuItem,
            this.dVDVideoPALvobToolStripMenuItem,
            this.vCDVideoNTSCmpgToolStripMenuItem,
            this.vCDVideoPALmpgToolStripMenuItem,
            this.dVNTSCdvToolStripMenuItem,
            this.dVPALdvToolStripMenuItem});
            this.GenericVideo.Image = global::TransitionsSample.Properties.Resources.generic_video;
            this.GenericVideo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.GenericVideo.Name = "GenericVideo";
            this.GenericVideo.Size = new System.Drawing.Size(262, 22);
            this.GenericVideo.Text = "Generic Video";
            // 
            // test1
            // 
            this.test1.Name = "test1";
            this.test1.Size = new System.Drawing.Size(311, 22);
            this.test1.Text = "AVI - Audio Video Interleave (*.avi)";
            this.test1.Click += new System.EventHandler(this.test1_Click);
            // 
            // mP4MPEG4Videomp4ToolStripMenuItem
            // 
            this.mP4MPEG4Videomp4ToolStripMenuItem.Name = "mP4MPEG4Videomp4ToolStripMenuItem";
            this.mP4MPEG4Videomp4ToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mP4MPEG4Videomp4ToolStripMenuItem.Text = "MP4 - MPEG-4 Video (*.mp4)";
            this.mP4MPEG4Videomp4ToolStripMenuItem.Click += new System.EventHandler(this.mP4MPEG4Videomp4ToolStripMenuItem_Click);
            // 
            // wMVWindowsMediaVideowmvToolStripMenuItem
            // 
            this.wMVWindowsMediaVideowmvToolStripMenuItem.Name = "wMVWindowsMediaVideowmvToolStripMenuItem";
            this.wMVWindowsMediaVideowmvToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.wMVWindowsMediaVideowmvToolStripMenuItem.Text = "WMV - Windows Media Video (*.wmv)";
            this.wMVWindowsMediaVideowmvToolStripMenuItem.Click += new System.EventHandler(this.wMVWindowsMediaVideowmvToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(308, 6);
            // 
            // mKVMatroskaVideomkvToolStripMenuItem
            // 
            this.mKVMatroskaVideomkvToolStripMenuItem.Name = "mKVMatroskaVideomkvToolStripMenuItem";
            this.mKVMatroskaVideomkvToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mKVMatroskaVideomkvToolStripMenuItem.Text = "MKV -Matroska Video (*.mkv)";
            this.mKVMatroskaVideomkvToolStripMenuItem.Click += new System.EventHandler(this.mKVMatroskaVideomkvToolStripMenuItem_Click);
            // 
            // mOVQuickTimeMoviemovToolStripMenuItem
            // 
            this.mOVQuickTimeMoviemovToolStripMenuItem.Name = "mOVQuickTimeMoviemovToolStripMenuItem";
            this.mOVQuickTimeMoviemovToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mOVQuickTimeMoviemovToolStripMenuItem.Text = "MOV QuickTime Movie (*.mov)";
            this.mOVQuickTimeMoviemovToolStripMenuItem.Click += new System.EventHandler(this.mOVQuickTimeMoviemovToolStripMenuItem_Click);
            // 
            // mPEG2VideompgToolStripMenuItem
            // 
            this.mPEG2VideompgToolStripMenuItem.Name = "mPEG2VideompgToolStripMenuItem";
            this.mPEG2VideompgToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.mPEG2VideompgToolStripMenuItem.Text = "MPEG-2 Video (*.mpg)";
            this.mPEG2VideompgToolStripMenuItem.Click += new System.EventHandler(this.mPEG2VideompgToolStripMenuItem_Click);
            // 
            // gPPVideo3gpToolStripMenuItem
            // 
            this.gPPVideo3gpToolStripMenuItem.Name = "gPPVideo3gpToolStripMenuItem";
            this.gPPVideo3gpToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.gPPVideo3gpToolStripMenuItem.Text = "3GPP Video (*.3gp)";
            this.gPPVideo3gpToolStripMenuItem.Click += new System.EventHandler(this.gPPVideo3gpToolStripMenuItem_Click);
            // 
            // gPP2Video3g2ToolStripMenuItem
            // 
            this.gPP2Video3g2ToolStripMenuItem.Name = "gPP2Video3g2ToolStripMenuItem";
            this.gPP2Video3g2ToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.gPP2Video3g2ToolStripMenuItem.Text = "3GPP2 Video (*.3g2)";
            this.gPP2Video3g2ToolStripMenuItem.Click += new System.EventHandler(this.gPP2Video3g2ToolStripMenuItem_Click);
            // 
            // dVDVideoNTSCvobToolStripMenuItem
            // 
            this.dVDVideoNTSCvobToolStripMenuItem.Name = "dVDVideoNTSCvobToolStripMenuItem";
            this.dVDVideoNTSCvobToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.dVDVideoNTSCvobToolStripMenuItem.Text = "DVD Video - NTSC (*.vob)";
            this.dVDVideoNTSCvobToolStripMenuItem.Click += new System.EventHandler(this.dVDVideoNTSCvobToolStripMenuItem_Click);
            // 
            // dVDVideoPALvobToolStripMenuItem
            // 
            this.dVDVideoPALvobToolStripMenuItem.Name = "dVDVideoPALvobToolStripMenuItem";
            this.dVDVideoPALvobToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.dVDVideoPALvobToolStripMenuItem.Text = "DVD Video - PAL (*.vob)";
            this.dVDVideoPALvobToolStripMenuItem.Click += new System.EventHandler(this.dVDVideoPALvobToolStripMenuItem_Click);
            // 
            // vCDVideoNTSCmpgToolStripMenuItem
            // 
            this.vCDVideoNTSCmpgToolStripMenuItem.Name = "vCDVideoNTSCmpgToolStripMenuItem";
            this.vCDVideoNTSCmpgToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.vCDVideoNTSCmpgToolStripMenuItem.Text = "VCD Video - NTSC (*.mpg)";
            this.vCDVideoNTSCmpgToolStripMenuItem.Click += new System.EventHandler(this.vCDVideoNTSCmpgToolStripMenuItem_Click);
            // 
            // vCDVideoPALmpgToolStripMenuItem
            // 
            this.vCDVideoPALmpgToolStripMenuItem.Name = "vCDVideoPALmpgToolStripMenuItem";
            this.vCDVideoPALmpgToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.vCDVideoPALmpgToolStripMenuItem.Text = "VCD Video - PAL (*.mpg)";
            this.vCDVideoPALmpgToolStripMenuItem.Click += new System.EventHandler(this.vCDVideoPALmpgToolStripMenuItem_Click);
            // 
            // dVNTSCdvToolStripMenuItem
            // 
            this.dVNTSCdvToolStripMenuItem.Name = "dVNTSCdvToolStripMenuItem";
            this.dVNTSCdvToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.dVNTSCdvToolStripMenuItem.Text = "DV - NTSC (*.dv)";
            this.dVNTSCdvToolStripMenuItem.Click += new System.EventHandler(this.dVNTSCdvToolStripMenuItem_Click);
            // 
            // dVPALdvToolStripMenuItem
            // 
            this.dVPALdvToolStripMenuItem.Name = "dVPALdvToolStripMenuItem";
            this.dVPALdvToolStripMenuItem.Size = new System.Drawing.Size(311, 22);
            this.dVPALdvToolStripMenuItem.Text = "DV - PAL (*.dv)";
            this.dVPALdvToolStripMenuItem.Click += new System.EventHandler(this.dVPALdvToolStripMenuItem_Click);
            // 
            // YouTubeVideo
            // 
            this.YouTubeVideo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.youTubeVideomp4ToolStripMenuItem,
            this.youTube240pVideomp4ToolStripMenuItem,
            this.youTube360pVideomp4ToolStripMenuItem,
            this.youTube480pVideomp4ToolStripMenuItem,
            this.youTube720pVideomp4ToolStripMenuItem,
            this.youTube1080pVideomp4ToolStripMenuItem});
            this.YouTubeVideo.Image = global::TransitionsSample.Properties.Resources.youtube;
            this.YouTubeVideo.Name = "YouTubeVideo";
            this.YouTubeVideo.Size = new System.Drawing.Size(262, 22);
            this.YouTubeVideo.Text = "YouTube Video";
            // 
            // youTubeVideomp4ToolStripMenuItem
            // 
            this.youTubeVideomp4ToolStripMenuItem.Name = "youTubeVideomp4ToolStripMenuItem";
            this.youTubeVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTubeVideomp4ToolStripMenuItem.Text = "YouTube Video (*.mp4)";
            this.youTubeVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTubeVideomp4ToolStripMenuItem_Click);
            // 
            // youTube240pVideomp4ToolStripMenuItem
            // 
            this.youTube240pVideomp4ToolStripMenuItem.Name = "youTube240pVideomp4ToolStripMenuItem";
            this.youTube240pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTube240pVideomp4ToolStripMenuItem.Text = "YouTube 240p Video (*.mp4)";
            this.youTube240pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTube240pVideomp4ToolStripMenuItem_Click);
            // 
            // youTube360pVideomp4ToolStripMenuItem
            // 
            this.youTube360pVideomp4ToolStripMenuItem.Name = "youTube360pVideomp4ToolStripMenuItem";
            this.youTube360pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTube360pVideomp4ToolStripMenuItem.Text = "YouTube 360p Video (*.mp4)";
            this.youTube360pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTube360pVideomp4ToolStripMenuItem_Click);
            // 
            // youTube480pVideomp4ToolStripMenuItem
            // 
            this.youTube480pVideomp4ToolStripMenuItem.Name = "youTube480pVideomp4ToolStripMenuItem";
            this.youTube480pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTube480pVideomp4ToolStripMenuItem.Text = "YouTube 480p Video (*.mp4)";
            this.youTube480pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTube480pVideomp4ToolStripMenuItem_Click);
            // 
            // youTube720pVideomp4ToolStripMenuItem
            // 
            this.youTube720pVideomp4ToolStripMenuItem.Name = "youTube720pVideomp4ToolStripMenuItem";
            this.youTube720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTube720pVideomp4ToolStripMenuItem.Text = "YouTube 720p Video (*.mp4)";
            this.youTube720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTube720pVideomp4ToolStripMenuItem_Click);
            // 
            // youTube1080pVideomp4ToolStripMenuItem
            // 
            this.youTube1080pVideomp4ToolStripMenuItem.Name = "youTube1080pVideomp4ToolStripMenuItem";
            this.youTube1080pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.youTube1080pVideomp4ToolStripMenuItem.Text = "YouTube 1080p Video (*.mp4)";
            this.youTube1080pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.youTube1080pVideomp4ToolStripMenuItem_Click);
            // 
            // FlashVideo
            // 
            this.FlashVideo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sorensonH263flvToolStripMenuItem,
            this.sorensonH263360pflvToolStripMenuItem,
            this.sorensonH263480pflvToolStripMenuItem,
            this.h264AVCflvToolStripMenuItem,
            this.h264AVCHD360pflvToolStripMenuItem,
            this.h264AVCHD480pflvToolStripMenuItem,
            this.h264AVCHD720pflvToolStripMenuItem,
            this.h264AVCHD1080pflvToolStripMenuItem,
            this.h264AVCHDmp4ToolStripMenuItem,
            this.h264AVCHD360pmp4ToolStripMenuItem,
            this.h264AVCHD480pmp4ToolStripMenuItem,
            this.h264AVCHD720pmp4ToolStripMenuItem,
            this.h264AVCHD1080pmp4ToolStripMenuItem});
            this.FlashVideo.Image = global::TransitionsSample.Properties.Resources.flash;
            this.FlashVideo.Name = "FlashVideo";
            this.FlashVideo.Size = new System.Drawing.Size(262, 22);
            this.FlashVideo.Text = "Flash Video";
            // 
            // sorensonH263flvToolStripMenuItem
            // 
            this.sorensonH263flvToolStripMenuItem.Name = "sorensonH263flvToolStripMenuItem";
            this.sorensonH263flvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.sorensonH263flvToolStripMenuItem.Text = "Sorenson H.263 (*.flv)";
            this.sorensonH263flvToolStripMenuItem.Click += new System.EventHandler(this.sorensonH263flvToolStripMenuItem_Click);
            // 
            // sorensonH263360pflvToolStripMenuItem
            // 
            this.sorensonH263360pflvToolStripMenuItem.Name = "sorensonH263360pflvToolStripMenuItem";
            this.sorensonH263360pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.sorensonH263360pflvToolStripMenuItem.Text = "Sorenson H.263 360p (*.flv)";
            this.sorensonH263360pflvToolStripMenuItem.Click += new System.EventHandler(this.sorensonH263360pflvToolStripMenuItem_Click);
            // 
            // sorensonH263480pflvToolStripMenuItem
            // 
            this.sorensonH263480pflvToolStripMenuItem.Name = "sorensonH263480pflvToolStripMenuItem";
            this.sorensonH263480pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.sorensonH263480pflvToolStripMenuItem.Text = "Sorenson H.263 480p (*.flv)";
            this.sorensonH263480pflvToolStripMenuItem.Click += new System.EventHandler(this.sorensonH263480pflvToolStripMenuItem_Click);
            // 
            // h264AVCflvToolStripMenuItem
            // 
            this.h264AVCflvToolStripMenuItem.Name = "h264AVCflvToolStripMenuItem";
            this.h264AVCflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCflvToolStripMenuItem.Text = "H.264/AVC (*.flv)";
            this.h264AVCflvToolStripMenuItem.Click += new System.EventHandler(this.h264AVCflvToolStripMenuItem_Click);
            // 
            // h264AVCHD360pflvToolStripMenuItem
            // 
            this.h264AVCHD360pflvToolStripMenuItem.Name = "h264AVCHD360pflvToolStripMenuItem";
            this.h264AVCHD360pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD360pflvToolStripMenuItem.Text = "H.264/AVC HD 360p (*.flv)";
            this.h264AVCHD360pflvToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD360pflvToolStripMenuItem_Click);
            // 
            // h264AVCHD480pflvToolStripMenuItem
            // 
            this.h264AVCHD480pflvToolStripMenuItem.Name = "h264AVCHD480pflvToolStripMenuItem";
            this.h264AVCHD480pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD480pflvToolStripMenuItem.Text = "H.264/AVC HD 480p (*.flv)";
            this.h264AVCHD480pflvToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD480pflvToolStripMenuItem_Click);
            // 
            // h264AVCHD720pflvToolStripMenuItem
            // 
            this.h264AVCHD720pflvToolStripMenuItem.Name = "h264AVCHD720pflvToolStripMenuItem";
            this.h264AVCHD720pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD720pflvToolStripMenuItem.Text = "H.264/AVC HD 720p (*.flv)";
            this.h264AVCHD720pflvToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD720pflvToolStripMenuItem_Click);
            // 
            // h264AVCHD1080pflvToolStripMenuItem
            // 
            this.h264AVCHD1080pflvToolStripMenuItem.Name = "h264AVCHD1080pflvToolStripMenuItem";
            this.h264AVCHD1080pflvToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD1080pflvToolStripMenuItem.Text = "H.264/AVC HD 1080p (*.flv)";
            this.h264AVCHD1080pflvToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD1080pflvToolStripMenuItem_Click);
            // 
            // h264AVCHDmp4ToolStripMenuItem
            // 
            this.h264AVCHDmp4ToolStripMenuItem.Name = "h264AVCHDmp4ToolStripMenuItem";
            this.h264AVCHDmp4ToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHDmp4ToolStripMenuItem.Text = "H.264/AVC HD (*.mp4)";
            this.h264AVCHDmp4ToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHDmp4ToolStripMenuItem_Click);
            // 
            // h264AVCHD360pmp4ToolStripMenuItem
            // 
            this.h264AVCHD360pmp4ToolStripMenuItem.Name = "h264AVCHD360pmp4ToolStripMenuItem";
            this.h264AVCHD360pmp4ToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD360pmp4ToolStripMenuItem.Text = "H.264/AVC HD 360p (*.mp4)";
            this.h264AVCHD360pmp4ToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD360pmp4ToolStripMenuItem_Click);
            // 
            // h264AVCHD480pmp4ToolStripMenuItem
            // 
            this.h264AVCHD480pmp4ToolStripMenuItem.Name = "h264AVCHD480pmp4ToolStripMenuItem";
            this.h264AVCHD480pmp4ToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD480pmp4ToolStripMenuItem.Text = "H.264/AVC HD 480p (*.mp4)";
            this.h264AVCHD480pmp4ToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD480pmp4ToolStripMenuItem_Click);
            // 
            // h264AVCHD720pmp4ToolStripMenuItem
            // 
            this.h264AVCHD720pmp4ToolStripMenuItem.Name = "h264AVCHD720pmp4ToolStripMenuItem";
            this.h264AVCHD720pmp4ToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD720pmp4ToolStripMenuItem.Text = "H.264/AVC HD 720p (*.mp4)";
            this.h264AVCHD720pmp4ToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD720pmp4ToolStripMenuItem_Click);
            // 
            // h264AVCHD1080pmp4ToolStripMenuItem
            // 
            this.h264AVCHD1080pmp4ToolStripMenuItem.Name = "h264AVCHD1080pmp4ToolStripMenuItem";
            this.h264AVCHD1080pmp4ToolStripMenuItem.Size = new System.Drawing.Size(260, 22);
            this.h264AVCHD1080pmp4ToolStripMenuItem.Text = "H.264/AVC HD 1080p (*.mp4)";
            this.h264AVCHD1080pmp4ToolStripMenuItem.Click += new System.EventHandler(this.h264AVCHD1080pmp4ToolStripMenuItem_Click);
            // 
            // HDVideo
            // 
            this.HDVideo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mP4HD720pVideomp4ToolStripMenuItem,
            this.mP4HD1080pVideomp4ToolStripMenuItem,
            this.aVIHD720pVideoaviToolStripMenuItem,
            this.aVIHD1080pVideoaviToolStripMenuItem,
            this.mKVHD720pVideomkvToolStripMenuItem,
            this.mKVHD1080pVideomkvToolStripMenuItem,
            this.mOVHD720pVideomovToolStripMenuItem,
            this.mOVHD1080pVideomovToolStripMenuItem,
            this.wMVHD720pVideowmvToolStripMenuItem,
            this.wMVHD1080pVideowmvToolStripMenuItem,
            this.mPEGTSHD720pVideotsToolStripMenuItem,
            this.mPEGTSHD1080pVideotsToolStripMenuItem});
            this.HDVideo.Image = global::TransitionsSample.Properties.Resources.HD;
            this.HDVideo.Name = "HDVideo";
            this.HDVideo.Size = new System.Drawing.Size(262, 22);
            this.HDVideo.Text = "HD Video";
            // 
            // mP4HD720pVideomp4ToolStripMenuItem
            // 
            this.mP4HD720pVideomp4ToolStripMenuItem.Name = "mP4HD720pVideomp4ToolStripMenuItem";
            this.mP4HD720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mP4HD720pVideomp4ToolStripMenuItem.Text = "MP4 HD 720p Video (*.mp4)";
            this.mP4HD720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.mP4HD720pVideomp4ToolStripMenuItem_Click);
            // 
            // mP4HD1080pVideomp4ToolStripMenuItem
            // 
            this.mP4HD1080pVideomp4ToolStripMenuItem.Name = "mP4HD1080pVideomp4ToolStripMenuItem";
            this.mP4HD1080pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mP4HD1080pVideomp4ToolStripMenuItem.Text = "MP4 HD 1080p Video (*.mp4)";
            this.mP4HD1080pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.mP4HD1080pVideomp4ToolStripMenuItem_Click);
            // 
            // aVIHD720pVideoaviToolStripMenuItem
            // 
            this.aVIHD720pVideoaviToolStripMenuItem.Name = "aVIHD720pVideoaviToolStripMenuItem";
            this.aVIHD720pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.aVIHD720pVideoaviToolStripMenuItem.Text = "AVI HD 720p Video (*.avi)";
            this.aVIHD720pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.aVIHD720pVideoaviToolStripMenuItem_Click);
            // 
            // aVIHD1080pVideoaviToolStripMenuItem
            // 
            this.aVIHD1080pVideoaviToolStripMenuItem.Name = "aVIHD1080pVideoaviToolStripMenuItem";
            this.aVIHD1080pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.aVIHD1080pVideoaviToolStripMenuItem.Text = "AVI HD 1080p Video (*.avi)";
            this.aVIHD1080pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.aVIHD1080pVideoaviToolStripMenuItem_Click);
            // 
            // mKVHD720pVideomkvToolStripMenuItem
            // 
            this.mKVHD720pVideomkvToolStripMenuItem.Name = "mKVHD720pVideomkvToolStripMenuItem";
            this.mKVHD720pVideomkvToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mKVHD720pVideomkvToolStripMenuItem.Text = "MKV HD 720p Video (*.mkv)";
            this.mKVHD720pVideomkvToolStripMenuItem.Click += new System.EventHandler(this.mKVHD720pVideomkvToolStripMenuItem_Click);
            // 
            // mKVHD1080pVideomkvToolStripMenuItem
            // 
            this.mKVHD1080pVideomkvToolStripMenuItem.Name = "mKVHD1080pVideomkvToolStripMenuItem";
            this.mKVHD1080pVideomkvToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mKVHD1080pVideomkvToolStripMenuItem.Text = "MKV HD 1080p Video (*.mkv)";
            this.mKVHD1080pVideomkvToolStripMenuItem.Click += new System.EventHandler(this.mKVHD1080pVideomkvToolStripMenuItem_Click);
            // 
            // mOVHD720pVideomovToolStripMenuItem
            // 
            this.mOVHD720pVideomovToolStripMenuItem.Name = "mOVHD720pVideomovToolStripMenuItem";
            this.mOVHD720pVideomovToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mOVHD720pVideomovToolStripMenuItem.Text = "MOV HD 720p Video (*.mov)";
            this.mOVHD720pVideomovToolStripMenuItem.Click += new System.EventHandler(this.mOVHD720pVideomovToolStripMenuItem_Click);
            // 
            // mOVHD1080pVideomovToolStripMenuItem
            // 
            this.mOVHD1080pVideomovToolStripMenuItem.Name = "mOVHD1080pVideomovToolStripMenuItem";
            this.mOVHD1080pVideomovToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mOVHD1080pVideomovToolStripMenuItem.Text = "MOV HD 1080p Video (*.mov)";
            this.mOVHD1080pVideomovToolStripMenuItem.Click += new System.EventHandler(this.mOVHD1080pVideomovToolStripMenuItem_Click);
            // 
            // wMVHD720pVideowmvToolStripMenuItem
            // 
            this.wMVHD720pVideowmvToolStripMenuItem.Name = "wMVHD720pVideowmvToolStripMenuItem";
            this.wMVHD720pVideowmvToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.wMVHD720pVideowmvToolStripMenuItem.Text = "WMV HD 720p Video (*.wmv)";
            this.wMVHD720pVideowmvToolStripMenuItem.Click += new System.EventHandler(this.wMVHD720pVideowmvToolStripMenuItem_Click);
            // 
            // wMVHD1080pVideowmvToolStripMenuItem
            // 
            this.wMVHD1080pVideowmvToolStripMenuItem.Name = "wMVHD1080pVideowmvToolStripMenuItem";
            this.wMVHD1080pVideowmvToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.wMVHD1080pVideowmvToolStripMenuItem.Text = "WMV HD 1080p Video (*.wmv)";
            this.wMVHD1080pVideowmvToolStripMenuItem.Click += new System.EventHandler(this.wMVHD1080pVideowmvToolStripMenuItem_Click);
            // 
            // mPEGTSHD720pVideotsToolStripMenuItem
            // 
            this.mPEGTSHD720pVideotsToolStripMenuItem.Name = "mPEGTSHD720pVideotsToolStripMenuItem";
            this.mPEGTSHD720pVideotsToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mPEGTSHD720pVideotsToolStripMenuItem.Text = "MPEG-TS HD 720p Video (*.ts)";
            this.mPEGTSHD720pVideotsToolStripMenuItem.Click += new System.EventHandler(this.mPEGTSHD720pVideotsToolStripMenuItem_Click);
            // 
            // mPEGTSHD1080pVideotsToolStripMenuItem
            // 
            this.mPEGTSHD1080pVideotsToolStripMenuItem.Name = "mPEGTSHD1080pVideotsToolStripMenuItem";
            this.mPEGTSHD1080pVideotsToolStripMenuItem.Size = new System.Drawing.Size(271, 22);
            this.mPEGTSHD1080pVideotsToolStripMenuItem.Text = "MPEG-TS HD 1080p Video (*.ts)";
            this.mPEGTSHD1080pVideotsToolStripMenuItem.Click += new System.EventHandler(this.mPEGTSHD1080pVideotsToolStripMenuItem_Click);
            // 
            // AVIVideo
            // 
            this.AVIVideo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.divXAVIVideoaviToolStripMenuItem,
            this.xviDAVIVideoaviToolStripMenuItem,
            this.h264AVCAVIVideoaviToolStripMenuItem});
            this.AVIVideo.Image = global::TransitionsSample.Properties.Resources.avi;
            this.AVIVideo.Name = "AVIVideo";
            this.AVIVideo.Size = new System.Drawing.Size(262, 22);
            this.AVIVideo.Text = "AVI Video";
            // 
            // divXAVIVideoaviToolStripMenuItem
            // 
            this.divXAVIVideoaviToolStripMenuItem.Name = "divXAVIVideoaviToolStripMenuItem";
            this.divXAVIVideoaviToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.divXAVIVideoaviToolStripMenuItem.Text = "DivX AVI Video (*.avi)";
            this.divXAVIVideoaviToolStripMenuItem.Click += new System.EventHandler(this.divXAVIVideoaviToolStripMenuItem_Click);
            // 
            // xviDAVIVideoaviToolStripMenuItem
            // 
            this.xviDAVIVideoaviToolStripMenuItem.Name = "xviDAVIVideoaviToolStripMenuItem";
            this.xviDAVIVideoaviToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.xviDAVIVideoaviToolStripMenuItem.Text = "XviD AVI Video (*.avi)";
            this.xviDAVIVideoaviToolStripMenuItem.Click += new System.EventHandler(this.xviDAVIVideoaviToolStripMenuItem_Click);
            // 
            // h264AVCAVIVideoaviToolStripMenuItem
            // 
            this.h264AVCAVIVideoaviToolStripMenuItem.Name = "h264AVCAVIVideoaviToolStripMenuItem";
            this.h264AVCAVIVideoaviToolStripMenuItem.Size = new System.Drawing.Size(249, 22);
            this.h264AVCAVIVideoaviToolStripMenuItem.Text = "H.264/AVC AVI Video (*.avi)";
            this.h264AVCAVIVideoaviToolStripMenuItem.Click += new System.EventHandler(this.h264AVCAVIVideoaviToolStripMenuItem_Click);
            // 
            // h264AVCVideoToolStripMenuItem
            // 
            this.h264AVCVideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mP4H264AVCVideomp4ToolStripMenuItem,
            this.aVIH264AVCVideoaviToolStripMenuItem,
            this.mKVH264AVCVideomkvToolStripMenuItem,
            this.mOVH264AVCVideomovToolStripMenuItem});
            this.h264AVCVideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.h264_icon_;
            this.h264AVCVideoToolStripMenuItem.Name = "h264AVCVideoToolStripMenuItem";
            this.h264AVCVideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.h264AVCVideoToolStripMenuItem.Text = "H.264/AVC Video";
            // 
            // mP4H264AVCVideomp4ToolStripMenuItem
            // 
            this.mP4H264AVCVideomp4ToolStripMenuItem.Name = "mP4H264AVCVideomp4ToolStripMenuItem";
            this.mP4H264AVCVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.mP4H264AVCVideomp4ToolStripMenuItem.Text = "MP4 - H.264/AVC Video (*.mp4)";
            this.mP4H264AVCVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.mP4H264AVCVideomp4ToolStripMenuItem_Click);
            // 
            // aVIH264AVCVideoaviToolStripMenuItem
            // 
            this.aVIH264AVCVideoaviToolStripMenuItem.Name = "aVIH264AVCVideoaviToolStripMenuItem";
            this.aVIH264AVCVideoaviToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.aVIH264AVCVideoaviToolStripMenuItem.Text = "AVI - H.264/AVC Video (*.avi)";
            this.aVIH264AVCVideoaviToolStripMenuItem.Click += new System.EventHandler(this.aVIH264AVCVideoaviToolStripMenuItem_Click);
            // 
            // mKVH264AVCVideomkvToolStripMenuItem
            // 
            this.mKVH264AVCVideomkvToolStripMenuItem.Name = "mKVH264AVCVideomkvToolStripMenuItem";
            this.mKVH264AVCVideomkvToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.mKVH264AVCVideomkvToolStripMenuItem.Text = "MKV - H.264/AVC Video (*.mkv)";
            this.mKVH264AVCVideomkvToolStripMenuItem.Click += new System.EventHandler(this.mKVH264AVCVideomkvToolStripMenuItem_Click);
            // 
            // mOVH264AVCVideomovToolStripMenuItem
            // 
            this.mOVH264AVCVideomovToolStripMenuItem.Name = "mOVH264AVCVideomovToolStripMenuItem";
            this.mOVH264AVCVideomovToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.mOVH264AVCVideomovToolStripMenuItem.Text = "MOV - H.264/AVC Video (*.mov)";
            this.mOVH264AVCVideomovToolStripMenuItem.Click += new System.EventHandler(this.mOVH264AVCVideomovToolStripMenuItem_Click);
            // 
            // iPhoneVideoToolStripMenuItem
            // 
            this.iPhoneVideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iPhoneMPEG4Videomp4ToolStripMenuItem,
            this.iPhoneH264AVCVideomp4ToolStripMenuItem,
            this.iPhone480pVideoForTVmp4ToolStripMenuItem,
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem,
            this.iPhone576pVideoForTVmp4ToolStripMenuItem,
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem,
            this.iPhone4Videomp4ToolStripMenuItem,
            this.iPhone4HD720pVideomp4ToolStripMenuItem,
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem,
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem,
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem,
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem});
            this.iPhoneVideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.iPhone;
            this.iPhoneVideoToolStripMenuItem.Name = "iPhoneVideoToolStripMenuItem";
            this.iPhoneVideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.iPhoneVideoToolStripMenuItem.Text = "iPhone Video";
            // 
            // iPhoneMPEG4Videomp4ToolStripMenuItem
            // 
            this.iPhoneMPEG4Videomp4ToolStripMenuItem.Name = "iPhoneMPEG4Videomp4ToolStripMenuItem";
            this.iPhoneMPEG4Videomp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhoneMPEG4Videomp4ToolStripMenuItem.Text = "iPhone MPEG-4 Video (*.mp4)";
            this.iPhoneMPEG4Videomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhoneMPEG4Videomp4ToolStripMenuItem_Click);
            // 
            // iPhoneH264AVCVideomp4ToolStripMenuItem
            // 
            this.iPhoneH264AVCVideomp4ToolStripMenuItem.Name = "iPhoneH264AVCVideomp4ToolStripMenuItem";
            this.iPhoneH264AVCVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhoneH264AVCVideomp4ToolStripMenuItem.Text = "iPhone H.264/AVC Video (*.mp4)";
            this.iPhoneH264AVCVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhoneH264AVCVideomp4ToolStripMenuItem_Click);
            // 
            // iPhone480pVideoForTVmp4ToolStripMenuItem
            // 
            this.iPhone480pVideoForTVmp4ToolStripMenuItem.Name = "iPhone480pVideoForTVmp4ToolStripMenuItem";
            this.iPhone480pVideoForTVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone480pVideoForTVmp4ToolStripMenuItem.Text = "iPhone 480p Video for TV (*.mp4)";
            this.iPhone480pVideoForTVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone480pVideoForTVmp4ToolStripMenuItem_Click);
            // 
            // iPhone480pVideoFor169TVmp4ToolStripMenuItem
            // 
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem.Name = "iPhone480pVideoFor169TVmp4ToolStripMenuItem";
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem.Text = "iPhone 480p Video for 16:9 TV (*.mp4)";
            this.iPhone480pVideoFor169TVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone480pVideoFor169TVmp4ToolStripMenuItem_Click);
            // 
            // iPhone576pVideoForTVmp4ToolStripMenuItem
            // 
            this.iPhone576pVideoForTVmp4ToolStripMenuItem.Name = "iPhone576pVideoForTVmp4ToolStripMenuItem";
            this.iPhone576pVideoForTVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone576pVideoForTVmp4ToolStripMenuItem.Text = "iPhone 576p Video for TV (*.mp4)";
            this.iPhone576pVideoForTVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone576pVideoForTVmp4ToolStripMenuItem_Click);
            // 
            // iPhone576pVideoFor169TVmp4ToolStripMenuItem
            // 
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem.Name = "iPhone576pVideoFor169TVmp4ToolStripMenuItem";
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem.Text = "iPhone 576p Video for 16:9 TV (*.mp4)";
            this.iPhone576pVideoFor169TVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone576pVideoFor169TVmp4ToolStripMenuItem_Click);
            // 
            // iPhone4Videomp4ToolStripMenuItem
            // 
            this.iPhone4Videomp4ToolStripMenuItem.Name = "iPhone4Videomp4ToolStripMenuItem";
            this.iPhone4Videomp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4Videomp4ToolStripMenuItem.Text = "iPhone 4 Video (*.mp4)";
            this.iPhone4Videomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4Videomp4ToolStripMenuItem_Click);
            // 
            // iPhone4HD720pVideomp4ToolStripMenuItem
            // 
            this.iPhone4HD720pVideomp4ToolStripMenuItem.Name = "iPhone4HD720pVideomp4ToolStripMenuItem";
            this.iPhone4HD720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4HD720pVideomp4ToolStripMenuItem.Text = "iPhone 4 HD 720p Video (*.mp4)";
            this.iPhone4HD720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4HD720pVideomp4ToolStripMenuItem_Click);
            // 
            // iPhone4480pVideoForTVmp4ToolStripMenuItem
            // 
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem.Name = "iPhone4480pVideoForTVmp4ToolStripMenuItem";
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem.Text = "iPhone 4 480p Video for TV (*.mp4)";
            this.iPhone4480pVideoForTVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4480pVideoForTVmp4ToolStripMenuItem_Click);
            // 
            // iPhone4480pVideoFor169TVmp4ToolStripMenuItem
            // 
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem.Name = "iPhone4480pVideoFor169TVmp4ToolStripMenuItem";
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem.Text = "iPhone 4 480p Video for 16:9 TV (*.mp4)";
            this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4480pVideoFor169TVmp4ToolStripMenuItem_Click);
            // 
            // iPhone4576pVideoForTVmp4ToolStripMenuItem
            // 
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem.Name = "iPhone4576pVideoForTVmp4ToolStripMenuItem";
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem.Text = "iPhone 4 576p Video for TV (*.mp4)";
            this.iPhone4576pVideoForTVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4576pVideoForTVmp4ToolStripMenuItem_Click);
            // 
            // iPhone4576pVideoFor169TVmp4ToolStripMenuItem
            // 
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem.Name = "iPhone4576pVideoFor169TVmp4ToolStripMenuItem";
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem.Size = new System.Drawing.Size(330, 22);
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem.Text = "iPhone 4 576p Video for 16:9 TV (*.mp4)";
            this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem.Click += new System.EventHandler(this.iPhone4576pVideoFor169TVmp4ToolStripMenuItem_Click);
            // 
            // iPadVideoToolStripMenuItem
            // 
            this.iPadVideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iPadH264AVCVideomp4ToolStripMenuItem,
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem});
            this.iPadVideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.iPad;
            this.iPadVideoToolStripMenuItem.Name = "iPadVideoToolStripMenuItem";
            this.iPadVideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.iPadVideoToolStripMenuItem.Text = "iPad Video";
            // 
            // iPadH264AVCVideomp4ToolStripMenuItem
            // 
            this.iPadH264AVCVideomp4ToolStripMenuItem.Name = "iPadH264AVCVideomp4ToolStripMenuItem";
            this.iPadH264AVCVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.iPadH264AVCVideomp4ToolStripMenuItem.Text = "iPad H.264/AVC Video (*.mp4)";
            this.iPadH264AVCVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPadH264AVCVideomp4ToolStripMenuItem_Click);
            // 
            // iPadH264AVCHD720pVideomp4ToolStripMenuItem
            // 
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem.Name = "iPadH264AVCHD720pVideomp4ToolStripMenuItem";
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(322, 22);
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem.Text = "iPad H.264/AVC HD 720p Video (*.mp4)";
            this.iPadH264AVCHD720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.iPadH264AVCHD720pVideomp4ToolStripMenuItem_Click);
            // 
            // sonyPS3VideoToolStripMenuItem
            // 
            this.sonyPS3VideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pS3H264AVCVideomp4ToolStripMenuItem,
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem,
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem,
            this.pS3DivXVideoaviToolStripMenuItem,
            this.pS3DivXHD720pVideoaviToolStripMenuItem,
            this.pS3DivXHD1080pVideoaviToolStripMenuItem});
            this.sonyPS3VideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.SonyPS3;
            this.sonyPS3VideoToolStripMenuItem.Name = "sonyPS3VideoToolStripMenuItem";
            this.sonyPS3VideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.sonyPS3VideoToolStripMenuItem.Text = "Sony PS4 Video";
            // 
            // pS3H264AVCVideomp4ToolStripMenuItem
            // 
            this.pS3H264AVCVideomp4ToolStripMenuItem.Name = "pS3H264AVCVideomp4ToolStripMenuItem";
            this.pS3H264AVCVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3H264AVCVideomp4ToolStripMenuItem.Text = "PS3 H.264/AVC Video (*.mp4)";
            this.pS3H264AVCVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.pS3H264AVCVideomp4ToolStripMenuItem_Click);
            // 
            // pS3H264AVCHD720pVideomp4ToolStripMenuItem
            // 
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem.Name = "pS3H264AVCHD720pVideomp4ToolStripMenuItem";
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem.Text = "PS3 H.264/AVC HD 720p Video (*.mp4)";
            this.pS3H264AVCHD720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.pS3H264AVCHD720pVideomp4ToolStripMenuItem_Click);
            // 
            // pS3H264AVCHD1080pVideomp4ToolStripMenuItem
            // 
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem.Name = "pS3H264AVCHD1080pVideomp4ToolStripMenuItem";
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem.Text = "PS3 H.264/AVC HD 1080p Video (*.mp4)";
            this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.pS3H264AVCHD1080pVideomp4ToolStripMenuItem_Click);
            // 
            // pS3DivXVideoaviToolStripMenuItem
            // 
            this.pS3DivXVideoaviToolStripMenuItem.Name = "pS3DivXVideoaviToolStripMenuItem";
            this.pS3DivXVideoaviToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3DivXVideoaviToolStripMenuItem.Text = "PS3 DivX Video (*.avi)";
            this.pS3DivXVideoaviToolStripMenuItem.Click += new System.EventHandler(this.pS3DivXVideoaviToolStripMenuItem_Click);
            // 
            // pS3DivXHD720pVideoaviToolStripMenuItem
            // 
            this.pS3DivXHD720pVideoaviToolStripMenuItem.Name = "pS3DivXHD720pVideoaviToolStripMenuItem";
            this.pS3DivXHD720pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3DivXHD720pVideoaviToolStripMenuItem.Text = "PS3 DivX HD 720p Video (*.avi)";
            this.pS3DivXHD720pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.pS3DivXHD720pVideoaviToolStripMenuItem_Click);
            // 
            // pS3DivXHD1080pVideoaviToolStripMenuItem
            // 
            this.pS3DivXHD1080pVideoaviToolStripMenuItem.Name = "pS3DivXHD1080pVideoaviToolStripMenuItem";
            this.pS3DivXHD1080pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(327, 22);
            this.pS3DivXHD1080pVideoaviToolStripMenuItem.Text = "PS3 DivX HD 1080p Video (*.avi)";
            this.pS3DivXHD1080pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.pS3DivXHD1080pVideoaviToolStripMenuItem_Click);
            // 
            // xbox360VideoToolStripMenuItem
            // 
            this.xbox360VideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xboxWMVVideowmvToolStripMenuItem,
            this.xboxWMVHD720pVideowmvToolStripMenuItem,
            this.xboxWMVHD1080pVideowmvToolStripMenuItem,
            this.xboxH264AVCVideomp4ToolStripMenuItem,
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem,
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem,
            this.xboxDivXVideoaviToolStripMenuItem,
            this.xboxDivXHD720pVideoaviToolStripMenuItem,
            this.xboxDivXHD1080pVideoaviToolStripMenuItem});
            this.xbox360VideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.Xbox360;
            this.xbox360VideoToolStripMenuItem.Name = "xbox360VideoToolStripMenuItem";
            this.xbox360VideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.xbox360VideoToolStripMenuItem.Text = "Xbox Series";
            // 
            // xboxWMVVideowmvToolStripMenuItem
            // 
            this.xboxWMVVideowmvToolStripMenuItem.Name = "xboxWMVVideowmvToolStripMenuItem";
            this.xboxWMVVideowmvToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxWMVVideowmvToolStripMenuItem.Text = "Xbox WMV Video (*.wmv)";
            this.xboxWMVVideowmvToolStripMenuItem.Click += new System.EventHandler(this.xboxWMVVideowmvToolStripMenuItem_Click);
            // 
            // xboxWMVHD720pVideowmvToolStripMenuItem
            // 
            this.xboxWMVHD720pVideowmvToolStripMenuItem.Name = "xboxWMVHD720pVideowmvToolStripMenuItem";
            this.xboxWMVHD720pVideowmvToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxWMVHD720pVideowmvToolStripMenuItem.Text = "Xbox WMV HD 720p Video (*.wmv)";
            this.xboxWMVHD720pVideowmvToolStripMenuItem.Click += new System.EventHandler(this.xboxWMVHD720pVideowmvToolStripMenuItem_Click);
            // 
            // xboxWMVHD1080pVideowmvToolStripMenuItem
            // 
            this.xboxWMVHD1080pVideowmvToolStripMenuItem.Name = "xboxWMVHD1080pVideowmvToolStripMenuItem";
            this.xboxWMVHD1080pVideowmvToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxWMVHD1080pVideowmvToolStripMenuItem.Text = "Xbox WMV HD 1080p Video (*.wmv)";
            this.xboxWMVHD1080pVideowmvToolStripMenuItem.Click += new System.EventHandler(this.xboxWMVHD1080pVideowmvToolStripMenuItem_Click);
            // 
            // xboxH264AVCVideomp4ToolStripMenuItem
            // 
            this.xboxH264AVCVideomp4ToolStripMenuItem.Name = "xboxH264AVCVideomp4ToolStripMenuItem";
            this.xboxH264AVCVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxH264AVCVideomp4ToolStripMenuItem.Text = "Xbox H.264/AVC Video (*.mp4)";
            this.xboxH264AVCVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.xboxH264AVCVideomp4ToolStripMenuItem_Click);
            // 
            // xboxH264AVCHD720pVideomp4ToolStripMenuItem
            // 
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem.Name = "xboxH264AVCHD720pVideomp4ToolStripMenuItem";
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem.Text = "Xbox H.264/AVC HD 720p Video (*.mp4)";
            this.xboxH264AVCHD720pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.xboxH264AVCHD720pVideomp4ToolStripMenuItem_Click);
            // 
            // xboxH264AVCHD1080pVideomp4ToolStripMenuItem
            // 
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem.Name = "xboxH264AVCHD1080pVideomp4ToolStripMenuItem";
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem.Text = "Xbox H.264/AVC HD 1080p Video (*.mp4)";
            this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.xboxH264AVCHD1080pVideomp4ToolStripMenuItem_Click);
            // 
            // xboxDivXVideoaviToolStripMenuItem
            // 
            this.xboxDivXVideoaviToolStripMenuItem.Name = "xboxDivXVideoaviToolStripMenuItem";
            this.xboxDivXVideoaviToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxDivXVideoaviToolStripMenuItem.Text = "Xbox DivX Video (*.avi)";
            this.xboxDivXVideoaviToolStripMenuItem.Click += new System.EventHandler(this.xboxDivXVideoaviToolStripMenuItem_Click);
            // 
            // xboxDivXHD720pVideoaviToolStripMenuItem
            // 
            this.xboxDivXHD720pVideoaviToolStripMenuItem.Name = "xboxDivXHD720pVideoaviToolStripMenuItem";
            this.xboxDivXHD720pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxDivXHD720pVideoaviToolStripMenuItem.Text = "Xbox DivX HD 720p Video (*.avi)";
            this.xboxDivXHD720pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.xboxDivXHD720pVideoaviToolStripMenuItem_Click);
            // 
            // xboxDivXHD1080pVideoaviToolStripMenuItem
            // 
            this.xboxDivXHD1080pVideoaviToolStripMenuItem.Name = "xboxDivXHD1080pVideoaviToolStripMenuItem";
            this.xboxDivXHD1080pVideoaviToolStripMenuItem.Size = new System.Drawing.Size(334, 22);
            this.xboxDivXHD1080pVideoaviToolStripMenuItem.Text = "Xbox DivX HD 1080p Video (*.avi)";
            this.xboxDivXHD1080pVideoaviToolStripMenuItem.Click += new System.EventHandler(this.xboxDivXHD1080pVideoaviToolStripMenuItem_Click);
            // 
            // nintendoWiiVideoToolStripMenuItem
            // 
            this.nintendoWiiVideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.wiiAVIVideoaviToolStripMenuItem,
            this.wiiMOVVideomovToolStripMenuItem});
            this.nintendoWiiVideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.Wii;
            this.nintendoWiiVideoToolStripMenuItem.Name = "nintendoWiiVideoToolStripMenuItem";
            this.nintendoWiiVideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.nintendoWiiVideoToolStripMenuItem.Text = "Nintendo Wii Video";
            // 
            // wiiAVIVideoaviToolStripMenuItem
            // 
            this.wiiAVIVideoaviToolStripMenuItem.Name = "wiiAVIVideoaviToolStripMenuItem";
            this.wiiAVIVideoaviToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.wiiAVIVideoaviToolStripMenuItem.Text = "Wii AVI Video (*.avi)";
            this.wiiAVIVideoaviToolStripMenuItem.Click += new System.EventHandler(this.wiiAVIVideoaviToolStripMenuItem_Click);
            // 
            // wiiMOVVideomovToolStripMenuItem
            // 
            this.wiiMOVVideomovToolStripMenuItem.Name = "wiiMOVVideomovToolStripMenuItem";
            this.wiiMOVVideomovToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.wiiMOVVideomovToolStripMenuItem.Text = "Wii MOV Video (*.mov)";
            this.wiiMOVVideomovToolStripMenuItem.Click += new System.EventHandler(this.wiiMOVVideomovToolStripMenuItem_Click);
            // 
            // mobilePhoneVideoToolStripMenuItem
            // 
            this.mobilePhoneVideoToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowsMobileQVGAVideomp4ToolStripMenuItem,
            this.windowsMobileVGAVideomp4ToolStripMenuItem,
            this.windowsMobileWVGAVideomp4ToolStripMenuItem,
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem,
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem,
            this.googleAndroidVideomp4ToolStripMenuItem,
            this.nexusOneVideomp4ToolStripMenuItem,
            this.sonyEricssonMP4Videomp4ToolStripMenuItem,
            this.samsungMP4Videomp4ToolStripMenuItem,
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem,
            this.genericMobilePhoneVideomp4ToolStripMenuItem,
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem,
            this.gPPVideo3gpToolStripMenuItem1,
            this.gPP2Video3g2ToolStripMenuItem1});
            this.mobilePhoneVideoToolStripMenuItem.Image = global::TransitionsSample.Properties.Resources.mobile;
            this.mobilePhoneVideoToolStripMenuItem.Name = "mobilePhoneVideoToolStripMenuItem";
            this.mobilePhoneVideoToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.mobilePhoneVideoToolStripMenuItem.Text = "Mobile Phone Video";
            // 
            // windowsMobileQVGAVideomp4ToolStripMenuItem
            // 
            this.windowsMobileQVGAVideomp4ToolStripMenuItem.Name = "windowsMobileQVGAVideomp4ToolStripMenuItem";
            this.windowsMobileQVGAVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.windowsMobileQVGAVideomp4ToolStripMenuItem.Text = "Windows Mobile QVGA Video (*.mp4)";
            this.windowsMobileQVGAVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.windowsMobileQVGAVideomp4ToolStripMenuItem_Click);
            // 
            // windowsMobileVGAVideomp4ToolStripMenuItem
            // 
            this.windowsMobileVGAVideomp4ToolStripMenuItem.Name = "windowsMobileVGAVideomp4ToolStripMenuItem";
            this.windowsMobileVGAVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.windowsMobileVGAVideomp4ToolStripMenuItem.Text = "Windows Mobile VGA Video (*.mp4)";
            this.windowsMobileVGAVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.windowsMobileVGAVideomp4ToolStripMenuItem_Click);
            // 
            // windowsMobileWVGAVideomp4ToolStripMenuItem
            // 
            this.windowsMobileWVGAVideomp4ToolStripMenuItem.Name = "windowsMobileWVGAVideomp4ToolStripMenuItem";
            this.windowsMobileWVGAVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.windowsMobileWVGAVideomp4ToolStripMenuItem.Text = "Windows Mobile WVGA Video (*.mp4)";
            this.windowsMobileWVGAVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.windowsMobileWVGAVideomp4ToolStripMenuItem_Click);
            // 
            // blackBerryMobilePhoneVideomp4ToolStripMenuItem
            // 
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem.Name = "blackBerryMobilePhoneVideomp4ToolStripMenuItem";
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem.Text = "BlackBerry Mobile Phone Video (*.mp4)";
            this.blackBerryMobilePhoneVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.blackBerryMobilePhoneVideomp4ToolStripMenuItem_Click);
            // 
            // nokiaMobilePhoneVideomp4ToolStripMenuItem
            // 
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem.Name = "nokiaMobilePhoneVideomp4ToolStripMenuItem";
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem.Text = "Nokia Mobile Phone Video (*.mp4)";
            this.nokiaMobilePhoneVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.nokiaMobilePhoneVideomp4ToolStripMenuItem_Click);
            // 
            // googleAndroidVideomp4ToolStripMenuItem
            // 
            this.googleAndroidVideomp4ToolStripMenuItem.Name = "googleAndroidVideomp4ToolStripMenuItem";
            this.googleAndroidVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.googleAndroidVideomp4ToolStripMenuItem.Text = "Google Android Video (*.mp4)";
            this.googleAndroidVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.googleAndroidVideomp4ToolStripMenuItem_Click);
            // 
            // nexusOneVideomp4ToolStripMenuItem
            // 
            this.nexusOneVideomp4ToolStripMenuItem.Name = "nexusOneVideomp4ToolStripMenuItem";
            this.nexusOneVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.nexusOneVideomp4ToolStripMenuItem.Text = "Nexus 5 Video (*.mp4)";
            this.nexusOneVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.nexusOneVideomp4ToolStripMenuItem_Click);
            // 
            // sonyEricssonMP4Videomp4ToolStripMenuItem
            // 
            this.sonyEricssonMP4Videomp4ToolStripMenuItem.Name = "sonyEricssonMP4Videomp4ToolStripMenuItem";
            this.sonyEricssonMP4Videomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.sonyEricssonMP4Videomp4ToolStripMenuItem.Text = "Sony Ericsson MP4 Video (*.mp4)";
            this.sonyEricssonMP4Videomp4ToolStripMenuItem.Click += new System.EventHandler(this.sonyEricssonMP4Videomp4ToolStripMenuItem_Click);
            // 
            // samsungMP4Videomp4ToolStripMenuItem
            // 
            this.samsungMP4Videomp4ToolStripMenuItem.Name = "samsungMP4Videomp4ToolStripMenuItem";
            this.samsungMP4Videomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.samsungMP4Videomp4ToolStripMenuItem.Text = "Samsung MP4 Video (*.mp4)";
            this.samsungMP4Videomp4ToolStripMenuItem.Click += new System.EventHandler(this.samsungMP4Videomp4ToolStripMenuItem_Click);
            // 
            // motorolaMobilePhoneVideomp4ToolStripMenuItem
            // 
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem.Name = "motorolaMobilePhoneVideomp4ToolStripMenuItem";
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem.Text = "Motorola Mobile Phone Video (*.mp4)";
            this.motorolaMobilePhoneVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.motorolaMobilePhoneVideomp4ToolStripMenuItem_Click);
            // 
            // genericMobilePhoneVideomp4ToolStripMenuItem
            // 
            this.genericMobilePhoneVideomp4ToolStripMenuItem.Name = "genericMobilePhoneVideomp4ToolStripMenuItem";
            this.genericMobilePhoneVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.genericMobilePhoneVideomp4ToolStripMenuItem.Text = "Generic Mobile Phone Video (*.mp4)";
            this.genericMobilePhoneVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.genericMobilePhoneVideomp4ToolStripMenuItem_Click);
            // 
            // genericMobilePhoneQVGAVideomp4ToolStripMenuItem
            // 
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem.Name = "genericMobilePhoneQVGAVideomp4ToolStripMenuItem";
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem.Size = new System.Drawing.Size(340, 22);
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem.Text = "Generic Mobile Phone QVGA Video (*.mp4)";
            this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem.Click += new System.EventHandler(this.genericMobilePhoneQVGAVideomp4ToolStripMenuItem_Click);
            // 
            // gPPVideo3gpToolStripMenuItem1
            // 
            this.gPPVideo3gpToolStripMenuItem1.Name = "gPPVideo3gpToolStripMenuItem1";
            this.gPPVideo3gpToolStripMenuItem1.Size = new System.Drawing.Size(340, 22);
            this.gPPVideo3gpToolStripMenuItem1.Text = "3GPP Video (*.3gp)";
            // 
            // gPP2Video3g2ToolStripMenuItem1
            // 
            this.gPP2Video3g2ToolStripMenuItem1.Name = "gPP2Video3g2ToolStripMenuItem1";
            this.gPP2Video3g2ToolStripMenuItem1.Size = new System.Drawing.Size(340, 22);
            this.gPP2Video3g2ToolStripMenuItem1.Text = "3GPP2 Video (*.3g2)";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(259, 6);
            // 
            // configureManuallyToolStripMenuItem
            // 
            this.configureManuallyToolStripMenuItem.Name = "configureManuallyToolStripMenuItem";
            this.configureManuallyToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.configureManuallyToolStripMenuItem.Text = "Configure Manually                 ";
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = global::TransitionsSample.Properties.Resources.gradientinverted;
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.label20);
            this.panel4.Controls.Add(this.button1);
            this.panel4.Controls.Add(this.label19);
            this.panel4.Controls.Add(this.progressBar1);
            this.panel4.Location = new System.Drawing.Point(3, 420);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(909, 130);
            this.panel4.TabIndex = 17;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(398, 91);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(152, 32);
            this.btnCancel.TabIndex = 36;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Location = new System.Drawing.Point(6, 44);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(0, 16);
            this.label20.TabIndex = 35;
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(398, 91);
            this.button1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(152, 32);
            this.button1.TabIndex = 34;
            this.button1.Text = "Create Slide Show";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(114)))), ((int)(((byte)(154)))), ((int)(((byte)(189)))));
            this.label19.Location = new System.Drawing.Point(2, 2);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(176, 23);
            this.label19.TabIndex = 33;
            this.label19.Text = "Create Slideshow";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 64);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(888, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::TransitionsSample.Properties.Resources.gradientinverted;
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.label16);
            this.panel3.Controls.Add(this.m_cmb_Audio_Samplerate);
            this.panel3.Controls.Add(this.label15);
            this.panel3.Controls.Add(this.m_cmb_Audio_Volume);
            this.panel3.Controls.Add(this.label11);
            this.panel3.Controls.Add(this.m_cmb_Audio_Bitrate);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.m_cmb_Audio_Encoder);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Controls.Add(this.m_cmb_Audio_Channels);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Location = new System.Drawing.Point(3, 295);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(909, 116);
            this.panel3.TabIndex = 16;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(114)))), ((int)(((byte)(154)))), ((int)(((byte)(189)))));
            this.label16.Location = new System.Drawing.Point(2, 2);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 23);
            this.label16.TabIndex = 33;
            this.label16.Text = "Audio";
            // 
            // m_cmb_Audio_Samplerate
            // 
            this.m_cmb_Audio_Samplerate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Audio_Samplerate.FormattingEnabled = true;
            this.m_cmb_Audio_Samplerate.Location = new System.Drawing.Point(162, 74);
            this.m_cmb_Audio_Samplerate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Audio_Samplerate.Name = "m_cmb_Audio_Samplerate";
            this.m_cmb_Audio_Samplerate.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Audio_Samplerate.TabIndex = 32;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(9, 78);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(129, 16);
            this.label15.TabIndex = 31;
            this.label15.Text = "Sample Rate (Hz):";
            // 
            // m_cmb_Audio_Volume
            // 
            this.m_cmb_Audio_Volume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Audio_Volume.FormattingEnabled = true;
            this.m_cmb_Audio_Volume.Location = new System.Drawing.Point(471, 78);
            this.m_cmb_Audio_Volume.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Audio_Volume.Name = "m_cmb_Audio_Volume";
            this.m_cmb_Audio_Volume.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Audio_Volume.TabIndex = 30;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(314, 78);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(60, 16);
            this.label11.TabIndex = 29;
            this.label11.Text = "Volume:";
            // 
            // m_cmb_Audio_Bitrate
            // 
            this.m_cmb_Audio_Bitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Audio_Bitrate.FormattingEnabled = true;
            this.m_cmb_Audio_Bitrate.Location = new System.Drawing.Point(758, 37);
            this.m_cmb_Audio_Bitrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Audio_Bitrate.Name = "m_cmb_Audio_Bitrate";
            this.m_cmb_Audio_Bitrate.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Audio_Bitrate.TabIndex = 28;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(630, 41);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 16);
            this.label12.TabIndex = 27;
            this.label12.Text = "Bit-rate:";
            // 
            // m_cmb_Audio_Encoder
            // 
            this.m_cmb_Audio_Encoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Audio_Encoder.FormattingEnabled = true;
            this.m_cmb_Audio_Encoder.Location = new System.Drawing.Point(471, 41);
            this.m_cmb_Audio_Encoder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Audio_Encoder.Name = "m_cmb_Audio_Encoder";
            this.m_cmb_Audio_Encoder.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Audio_Encoder.TabIndex = 26;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(314, 37);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(67, 16);
            this.label13.TabIndex = 25;
            this.label13.Text = "Encoder:";
            // 
            // m_cmb_Audio_Channels
            // 
            this.m_cmb_Audio_Channels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Audio_Channels.FormattingEnabled = true;
            this.m_cmb_Audio_Channels.Location = new System.Drawing.Point(162, 37);
            this.m_cmb_Audio_Channels.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Audio_Channels.Name = "m_cmb_Audio_Channels";
            this.m_cmb_Audio_Channels.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Audio_Channels.TabIndex = 24;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(9, 41);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(73, 16);
            this.label14.TabIndex = 23;
            this.label14.Text = "Channels:";
            this.label14.Click += new System.EventHandler(this.label14_Click);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::TransitionsSample.Properties.Resources.gradientinverted;
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.label17);
            this.panel2.Controls.Add(this.m_cmb_Video_Norm);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.m_cmb_Aspect_Ratio);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Controls.Add(this.m_cmb_Video_Framerate);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.m_cmb_Video_Quality);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.m_cmb_Video_Encoder);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.m_cmb_Video_Bitrate);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.m_cmb_Resolution);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Location = new System.Drawing.Point(3, 129);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(909, 158);
            this.panel2.TabIndex = 15;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(114)))), ((int)(((byte)(154)))), ((int)(((byte)(189)))));
            this.label17.Location = new System.Drawing.Point(2, 2);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 23);
            this.label17.TabIndex = 34;
            this.label17.Text = "Video";
            // 
            // m_cmb_Video_Norm
            // 
            this.m_cmb_Video_Norm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Video_Norm.FormattingEnabled = true;
            this.m_cmb_Video_Norm.Location = new System.Drawing.Point(758, 68);
            this.m_cmb_Video_Norm.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Video_Norm.Name = "m_cmb_Video_Norm";
            this.m_cmb_Video_Norm.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Video_Norm.TabIndex = 28;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(630, 71);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 16);
            this.label8.TabIndex = 27;
            this.label8.Text = "Norm:";
            // 
            // m_cmb_Aspect_Ratio
            // 
            this.m_cmb_Aspect_Ratio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Aspect_Ratio.FormattingEnabled = true;
            this.m_cmb_Aspect_Ratio.Location = new System.Drawing.Point(471, 68);
            this.m_cmb_Aspect_Ratio.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Aspect_Ratio.Name = "m_cmb_Aspect_Ratio";
            this.m_cmb_Aspect_Ratio.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Aspect_Ratio.TabIndex = 26;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(314, 78);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(98, 16);
            this.label9.TabIndex = 25;
            this.label9.Text = "Aspect Ratio:";
            // 
            // m_cmb_Video_Framerate
            // 
            this.m_cmb_Video_Framerate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Video_Framerate.FormattingEnabled = true;
            this.m_cmb_Video_Framerate.Location = new System.Drawing.Point(162, 74);
            this.m_cmb_Video_Framerate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Video_Framerate.Name = "m_cmb_Video_Framerate";
            this.m_cmb_Video_Framerate.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Video_Framerate.TabIndex = 24;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(13, 78);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(86, 16);
            this.label10.TabIndex = 23;
            this.label10.Text = "Frame rate:";
            // 
            // m_cmb_Video_Quality
            // 
            this.m_cmb_Video_Quality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Video_Quality.FormattingEnabled = true;
            this.m_cmb_Video_Quality.Location = new System.Drawing.Point(162, 114);
            this.m_cmb_Video_Quality.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Video_Quality.Name = "m_cmb_Video_Quality";
            this.m_cmb_Video_Quality.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Video_Quality.TabIndex = 22;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(17, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 16);
            this.label7.TabIndex = 21;
            this.label7.Text = "Quality:";
            // 
            // m_cmb_Video_Encoder
            // 
            this.m_cmb_Video_Encoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Video_Encoder.FormattingEnabled = true;
            this.m_cmb_Video_Encoder.Location = new System.Drawing.Point(758, 31);
            this.m_cmb_Video_Encoder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Video_Encoder.Name = "m_cmb_Video_Encoder";
            this.m_cmb_Video_Encoder.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Video_Encoder.TabIndex = 20;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(630, 34);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 16);
            this.label6.TabIndex = 19;
            this.label6.Text = "Encoder:";
            // 
            // m_cmb_Video_Bitrate
            // 
            this.m_cmb_Video_Bitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Video_Bitrate.FormattingEnabled = true;
            this.m_cmb_Video_Bitrate.Location = new System.Drawing.Point(471, 31);
            this.m_cmb_Video_Bitrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Video_Bitrate.Name = "m_cmb_Video_Bitrate";
            this.m_cmb_Video_Bitrate.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Video_Bitrate.TabIndex = 18;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(314, 41);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 16);
            this.label5.TabIndex = 17;
            this.label5.Text = "Bit-rate:";
            // 
            // m_cmb_Resolution
            // 
            this.m_cmb_Resolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Resolution.FormattingEnabled = true;
            this.m_cmb_Resolution.Location = new System.Drawing.Point(162, 37);
            this.m_cmb_Resolution.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Resolution.Name = "m_cmb_Resolution";
            this.m_cmb_Resolution.Size = new System.Drawing.Size(138, 24);
            this.m_cmb_Resolution.TabIndex = 16;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(9, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(81, 16);
            this.label4.TabIndex = 15;
            this.label4.Text = "Resolution:";
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = global::TransitionsSample.Properties.Resources.gradientinverted;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.m_cmb_Output_Format);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.m_cmb_Format_Output);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.button4);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.textOutputFolder);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(3, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(909, 118);
            this.panel1.TabIndex = 14;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(114)))), ((int)(((byte)(154)))), ((int)(((byte)(189)))));
            this.label18.Location = new System.Drawing.Point(2, 2);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(75, 23);
            this.label18.TabIndex = 35;
            this.label18.Text = "Output";
            // 
            // m_cmb_Output_Format
            // 
            this.m_cmb_Output_Format.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Output_Format.FormattingEnabled = true;
            this.m_cmb_Output_Format.Location = new System.Drawing.Point(650, 75);
            this.m_cmb_Output_Format.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Output_Format.Name = "m_cmb_Output_Format";
            this.m_cmb_Output_Format.Size = new System.Drawing.Size(245, 24);
            this.m_cmb_Output_Format.TabIndex = 21;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(472, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(108, 16);
            this.label3.TabIndex = 20;
            this.label3.Text = "Output format:";
            // 
            // m_cmb_Format_Output
            // 
            this.m_cmb_Format_Output.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmb_Format_Output.FormattingEnabled = true;
            this.m_cmb_Format_Output.Location = new System.Drawing.Point(173, 75);
            this.m_cmb_Format_Output.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.m_cmb_Format_Output.Name = "m_cmb_Format_Output";
            this.m_cmb_Format_Output.Size = new System.Drawing.Size(292, 24);
            this.m_cmb_Format_Output.TabIndex = 19;
            this.m_cmb_Format_Output.MouseClick += new System.Windows.Forms.MouseEventHandler(this.comboBoxTargetFormat_MouseClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(11, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 16);
            this.label2.TabIndex = 18;
            this.label2.Text = "Target:";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(792, 37);
            this.button4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(104, 28);
            this.button4.TabIndex = 17;
            this.button4.Text = "Change";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(726, 37);
            this.button2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(59, 28);
            this.button2.TabIndex = 16;
            this.button2.Text = "Open";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // textOutputFolder
            // 
            this.textOutputFolder.Location = new System.Drawing.Point(173, 37);
            this.textOutputFolder.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textOutputFolder.Name = "textOutputFolder";
            this.textOutputFolder.ReadOnly = true;
            this.textOutputFolder.Size = new System.Drawing.Size(549, 23);
            this.textOutputFolder.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(13, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 16);
            this.label1.TabIndex = 14;
            this.label1.Text = "Folder:";
            // 
            // timerStartSlideshowCreation
            // 
            this.timerStartSlideshowCreation.Interval = 2000;
            this.timerStartSlideshowCreation.Tick += new System.EventHandler(this.timerStartSlideshowCreation_Tick);
            // 
            // timerStartStep2
            // 
            this.timerStartStep2.Tick += new System.EventHandler(this.timerStartStep2_Tick);
            // 
            // timerStartStep3
            // 
            this.timerStartStep3.Tick += new System.EventHandler(this.timerStartStep3_Tick);
            // 
            // timerSetProgressBarZero
            // 
            this.timerSetProgressBarZero.Tick += new System.EventHandler(this.timerSetProgressBarZero_Tick);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(759, 554);
            this.button5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(152, 32);
            this.button5.TabIndex = 37;
            this.button5.Text = "Close";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // timerCheckOnCreationStep1
            // 
            this.timerCheckOnCreationStep1.Tick += new System.EventHandler(this.timerCheckOnCreationStep1_Tick);
            // 
            // timerCheckOnCreationStep2
            // 
            this.timerCheckOnCreationStep2.Tick += new System.EventHandler(this.timerCheckOnCreationStep2_Tick);
            // 
            // FormExportVideo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(114)))), ((int)(((byte)(154)))), ((int)(((byte)(189)))));
            this.ClientSize = new System.Drawing.Size(914, 590);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button3);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExportVideo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Slide Show to Video";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormExportVideo_FormClosing);
            this.Load += new System.EventHandler(this.FormExportVideo_Load);
            this.contextMenuStripVideoTarget.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}

namespace TransitionsSample
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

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
            this.ucTransitions1 = new TransitionsSample.ucTransitions();
            this.listPhotos = new System.Windows.Forms.ListBox();
            this.buttonAddPhotos = new System.Windows.Forms.Button();
            this.comboEffect = new System.Windows.Forms.ComboBox();
            this.numericSlide = new System.Windows.Forms.NumericUpDown();
            this.numericTransition = new System.Windows.Forms.NumericUpDown();
            this.labelEffect = new System.Windows.Forms.Label();
            this.labelSlide = new System.Windows.Forms.Label();
            this.labelTransition = new System.Windows.Forms.Label();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonMusic = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.textTitlesStrip1 = new TransitionsSample.TextTitlesStrip();
            this.animStrip1 = new TransitionsSample.AnimStrip();
            this.audioTrackSpectrumImage1 = new TransitionsSample.AudioTrackSpectrumImage();
            ((System.ComponentModel.ISupportInitialize)(this.numericSlide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTransition)).BeginInit();
            this.SuspendLayout();
            // 
            // ucTransitions1
            // 
            this.ucTransitions1.BackColor = System.Drawing.Color.Black;
            this.ucTransitions1.Location = new System.Drawing.Point(8, 8);
            this.ucTransitions1.Name = "ucTransitions1";
            this.ucTransitions1.Size = new System.Drawing.Size(640, 360);
            // 
            // listPhotos
            // 
            this.listPhotos.Location = new System.Drawing.Point(660, 8);
            this.listPhotos.Name = "listPhotos";
            this.listPhotos.Size = new System.Drawing.Size(300, 160);
            this.listPhotos.SelectedIndexChanged += new System.EventHandler(this.listPhotos_SelectedIndexChanged);
            // 
            // buttonAddPhotos
            // 
            this.buttonAddPhotos.Location = new System.Drawing.Point(660, 176);
            this.buttonAddPhotos.Name = "buttonAddPhotos";
            this.buttonAddPhotos.Size = new System.Drawing.Size(140, 28);
            this.buttonAddPhotos.Text = "Add photos...";
            this.buttonAddPhotos.Click += new System.EventHandler(this.buttonAddPhotos_Click);
            // 
            // labelEffect, comboEffect
            // 
            this.labelEffect.Location = new System.Drawing.Point(660, 214);
            this.labelEffect.Size = new System.Drawing.Size(100, 22);
            this.labelEffect.Text = "Transition:";
            this.comboEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEffect.Location = new System.Drawing.Point(760, 212);
            this.comboEffect.Name = "comboEffect";
            this.comboEffect.Size = new System.Drawing.Size(200, 22);
            this.comboEffect.SelectedIndexChanged += new System.EventHandler(this.photoSettings_Changed);
            // 
            // labelSlide, numericSlide
            // 
            this.labelSlide.Location = new System.Drawing.Point(660, 244);
            this.labelSlide.Size = new System.Drawing.Size(100, 22);
            this.labelSlide.Text = "Slide (s):";
            this.numericSlide.Location = new System.Drawing.Point(760, 242);
            this.numericSlide.Minimum = new decimal(1);
            this.numericSlide.Maximum = new decimal(60);
            this.numericSlide.Name = "numericSlide";
            this.numericSlide.Size = new System.Drawing.Size(60, 22);
            this.numericSlide.Value = new decimal(3);
            this.numericSlide.ValueChanged += new System.EventHandler(this.photoSettings_Changed);
            // 
            // labelTransition, numericTransition
            // 
            this.labelTransition.Location = new System.Drawing.Point(660, 274);
            this.labelTransition.Size = new System.Drawing.Size(100, 22);
            this.labelTransition.Text = "Transition (s):";
            this.numericTransition.Location = new System.Drawing.Point(760, 272);
            this.numericTransition.Minimum = new decimal(1);
            this.numericTransition.Maximum = new decimal(60);
            this.numericTransition.Name = "numericTransition";
            this.numericTransition.Size = new System.Drawing.Size(60, 22);
            this.numericTransition.Value = new decimal(3);
            this.numericTransition.ValueChanged += new System.EventHandler(this.photoSettings_Changed);
            // 
            // buttonPlay, buttonStop, buttonMusic, buttonExport
            // 
            this.buttonPlay.Location = new System.Drawing.Point(660, 306);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(70, 28);
            this.buttonPlay.Text = "Play";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            this.buttonStop.Location = new System.Drawing.Point(736, 306);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(70, 28);
            this.buttonStop.Text = "Stop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            this.buttonMusic.Location = new System.Drawing.Point(660, 340);
            this.buttonMusic.Name = "buttonMusic";
            this.buttonMusic.Size = new System.Drawing.Size(146, 28);
            this.buttonMusic.Text = "Music track...";
            this.buttonMusic.Click += new System.EventHandler(this.buttonMusic_Click);
            this.buttonExport.Location = new System.Drawing.Point(812, 340);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(148, 28);
            this.buttonExport.Text = "Export video...";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // textTitlesStrip1
            // 
            this.textTitlesStrip1.Location = new System.Drawing.Point(8, 380);
            this.textTitlesStrip1.Name = "textTitlesStrip1";
            this.textTitlesStrip1.Size = new System.Drawing.Size(952, 44);
            this.textTitlesStrip1.MouseRightClick += new System.EventHandler(this.textTitlesStrip1_MouseRightClick);
            this.textTitlesStrip1.MouseRightClickOverTextTitle += new System.EventHandler(this.textTitlesStrip1_MouseRightClickOverTextTitle);
            this.textTitlesStrip1.MouseDoubleClickOverTextTitle += new System.EventHandler(this.textTitlesStrip1_MouseDoubleClickOverTextTitle);
            // 
            // animStrip1
            // 
            this.animStrip1.Location = new System.Drawing.Point(8, 430);
            this.animStrip1.Name = "animStrip1";
            this.animStrip1.Size = new System.Drawing.Size(952, 44);
            this.animStrip1.MouseRightClick += new System.EventHandler(this.animStrip1_MouseRightClick);
            this.animStrip1.MouseRightClickOverTextTitle += new System.EventHandler(this.animStrip1_MouseRightClickOverTextTitle);
            this.animStrip1.MouseDoubleClickOverTextTitle += new System.EventHandler(this.animStrip1_MouseDoubleClickOverTextTitle);
            // 
            // audioTrackSpectrumImage1
            // 
            this.audioTrackSpectrumImage1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.audioTrackSpectrumImage1.Location = new System.Drawing.Point(8, 480);
            this.audioTrackSpectrumImage1.Name = "audioTrackSpectrumImage1";
            this.audioTrackSpectrumImage1.Size = new System.Drawing.Size(952, 64);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(968, 552);
            this.Controls.Add(this.ucTransitions1);
            this.Controls.Add(this.listPhotos);
            this.Controls.Add(this.buttonAddPhotos);
            this.Controls.Add(this.labelEffect);
            this.Controls.Add(this.comboEffect);
            this.Controls.Add(this.labelSlide);
            this.Controls.Add(this.numericSlide);
            this.Controls.Add(this.labelTransition);
            this.Controls.Add(this.numericTransition);
            this.Controls.Add(this.buttonPlay);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonMusic);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.textTitlesStrip1);
            this.Controls.Add(this.animStrip1);
            this.Controls.Add(this.audioTrackSpectrumImage1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.numericSlide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericTransition)).EndInit();
            this.ResumeLayout(false);
        }

        public TransitionsSample.ucTransitions ucTransitions1;
        private System.Windows.Forms.ListBox listPhotos;
        private System.Windows.Forms.Button buttonAddPhotos;
        private System.Windows.Forms.ComboBox comboEffect;
        private System.Windows.Forms.NumericUpDown numericSlide;
        private System.Windows.Forms.NumericUpDown numericTransition;
        private System.Windows.Forms.Label labelEffect;
        private System.Windows.Forms.Label labelSlide;
        private System.Windows.Forms.Label labelTransition;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Button buttonMusic;
        private System.Windows.Forms.Button buttonExport;
        private TransitionsSample.TextTitlesStrip textTitlesStrip1;
        private TransitionsSample.AnimStrip animStrip1;
        private TransitionsSample.AudioTrackSpectrumImage audioTrackSpectrumImage1;
    }
}

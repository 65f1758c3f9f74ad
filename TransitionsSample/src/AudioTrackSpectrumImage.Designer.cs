using System;
using System.Windows.Forms;
using System.Drawing;

namespace TransitionsSample
{
    public class AudioTrackSpectrumImage : UserControl
    {
        public int ispectrumnumber;
        public String s_Path_To_Image;
        public String s_Path_To_Spectrum;
        public string s_Temp_Path;
        public int m_durationinseconds;
        public bool b_Painted_Image;        

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public AudioTrackSpectrumImage()
        {
            InitializeComponent();
            s_Temp_Path = string.Format("{0}", Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Photo Slideshow Creator Pro\\Spectrums\\");
        }

        private void AudioTrackSpectrumImage_Paint(object sender, PaintEventArgs e)
        {
            string spath = string.Format("{0}Spectrum{1}.png", s_Temp_Path, ispectrumnumber);
            if (System.IO.File.Exists(spath) && !b_Painted_Image)
            {
                this.BackgroundImage = new Bitmap(spath);
                b_Painted_Image = true;
            }
        }

        // Release the resources.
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
            // 
            // AudioTrackSpectrumImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "AudioTrackSpectrumImage";
            this.Size = new System.Drawing.Size(276, 89);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AudioTrackSpectrumImage_Paint);
            this.ResumeLayout(false);
        }
    }
}

using System;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;

namespace TransitionsSample
{
    public class DrawWaveForm : UserControl
    {
        public float fxcurrentposition;               
        public Int32 ispectrumnumber;
        public String s_Temp_Path;
        public bool b_paint;
        public bool b_Painted_Image;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        public DrawWaveForm()
        {
            InitializeComponent();
            s_Temp_Path = string.Format("{0}", Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Photo Slideshow Creator Pro\\Temp\\");
        }

        private void DrawWaveForm_Paint(object sender, PaintEventArgs e)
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
            // DrawWaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Name = "DrawWaveForm";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DrawWaveForm_Paint);
            this.ResumeLayout(false);
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class DrawWaveForm2
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DrawWaveForm2()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TransitionsSample.DrawWaveForm", typeof(DrawWaveForm).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}

/*
 * Starts the application only after a screen-width check, parsing of key=value pairs from the
 * first command-line argument into the application Settings, and a SharedMem check; any failed
 * step returns before the main form is shown. Keys are read in the order R, L, T, V, O, A, and
 * each value is stored as soon as it is read. So when a key is missing or A is invalid, the values
 * before it stay saved and the form never opens.
 */
using System;
using System.Windows.Forms;
namespace TransitionsSample
{
	static class Program
    {
        
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

           


            // SystemParameters reports width in device-independent units, and only the width is
            // compared with 1024; the height is not checked.
            if (System.Windows.SystemParameters.PrimaryScreenWidth < 1024)
            {
             

                MessageBox.Show("The minimal video resolution required is 1024x768 pixels or bigger.", "Photo Slideshow Creator Pro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;


            }



            if (args.Length == 0) return;

            //R=0;L=en;T=Photo Slideshow Creator Pro;V=1.9.9.9;O=order-url;A=0;
            string arg1 = (string)args[0];

            // "R=1;" anywhere in the argument resets Settings to their defaults before the later
            // keys overwrite individual values.
            int iStart = arg1.IndexOf("R=1;");
            if (iStart >= 0)
            {
                TransitionsSample.Properties.Settings.Default.Reset();
            }
            

            iStart = arg1.IndexOf("L=");
            if (iStart < 0) return;
            // Skips the two-character key, so the value runs from here to the next semicolon; for
            // "L=en;" this yields "en".
            iStart = iStart + 2;
            int iEnd = arg1.IndexOf(";", iStart);
            string s = arg1.Substring(iStart, iEnd - iStart); ;

            // Each '#' becomes a space, so "T=My#Show;" stores "My Show".
            string temp2 = s.Replace('#', ' ');
            // Only the language value is lowercased.
            string temp3 = temp2.ToLower();
            TransitionsSample.Properties.Settings.Default.sLanguage = temp3;


            iStart = arg1.IndexOf("T=");
            if (iStart < 0) return;
            iStart = iStart + 2;
            iEnd = arg1.IndexOf(";", iStart);
            s = arg1.Substring(iStart, iEnd - iStart); ;

            temp2 = s.Replace('#', ' ');
            TransitionsSample.Properties.Settings.Default.AppTitleBar = temp2;




            iStart = arg1.IndexOf("V=");
            if (iStart < 0) return;
            iStart = iStart + 2;
            iEnd = arg1.IndexOf(";", iStart);
            s = arg1.Substring(iStart, iEnd - iStart); ;

            temp2 = s.Replace('#', ' ');
            TransitionsSample.Properties.Settings.Default.AppVersion = temp2 ;



            iStart = arg1.IndexOf("O=");
            if (iStart < 0) return;
            iStart = iStart + 2;
            iEnd = arg1.IndexOf(";", iStart);
            s = arg1.Substring(iStart, iEnd - iStart); ;

            temp2 = s.Replace('#', ' ');
            TransitionsSample.Properties.Settings.Default.s_Order_URL = temp2;



            iStart = arg1.IndexOf("A=");
            if (iStart < 0) return;
            iStart = iStart + 2;
            iEnd = arg1.IndexOf(";", iStart);
            s = arg1.Substring(iStart, iEnd - iStart); ;

            // A accepts exactly "0" or "1"; any other value returns after the earlier keys are
            // already stored.
            if (s == "0")
            {
                TransitionsSample.Properties.Settings.Default.TrialVersion = false;
            }
            else
                if (s == "1")
                {
                    TransitionsSample.Properties.Settings.Default.TrialVersion = true;
                }
                else
                {
                    return;
                }


            SharedMem mySharedMem = new SharedMem();

            Boolean res = mySharedMem.IsProxyRunning("PHOTOSLIDESHOWTIMEDLG");

            // The main form starts only when IsProxyRunning reports true for this name.
            if (res == false) return;

            mySharedMem.Dispose();

             

                // WinForms requires these two defaults to be set before the first form is created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new FormMain());

            
        }
    }

    class Slide
    {
        public int number;
        public string fullpath;
        public string transitionfullpath;
        public int durationoftransitioninseconds;
        public int durationinseconds;
        public int positiontimelineinseconds;
    }
}

// Stand-in for WPF's System.Windows.SystemParameters, which is not on Mono: only the one member
// that Program.Main reads, taken from the primary screen's real size.
namespace System.Windows
{
    internal static class SystemParameters
    {
        public static double PrimaryScreenWidth
        {
            get { return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width; }
        }
    }
}

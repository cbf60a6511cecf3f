using System.Drawing;

namespace Mibemex.UIControls.Resources
{
    /// <summary>
    /// Images shared by the program's controls (blank placeholders).
    /// </summary>
    public static class Mibemex_Resource_Share
    {
        public static Bitmap chevron5_down
        {
            get { return new Bitmap(16, 16); }
        }

        public static Bitmap chevron5_up
        {
            get { return new Bitmap(16, 16); }
        }
    }
}

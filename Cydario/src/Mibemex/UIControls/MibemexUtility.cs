using System.Drawing;

namespace Mibemex.UIControls
{
    public static class MibemexUtility
    {
        /// <summary>
        /// A copy of the image with every visible pixel made white, keeping its transparency.
        /// </summary>
        public static Bitmap toWhite(Bitmap image)
        {
            Bitmap white = new Bitmap(image.Width, image.Height);
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    white.SetPixel(x, y, Color.FromArgb(image.GetPixel(x, y).A, Color.White));
                }
            }
            return white;
        }
    }
}

using System;
using System.Drawing;

namespace Melbelor.ZAF.ImageProcessing
{
    /// <summary>
    /// Image processing helpers.
    /// </summary>
    public static class NZCIPUtils
    {
        /// <summary>
        /// A copy of the bitmap scaled so that its longer side has the given size.
        /// </summary>
        public static Bitmap ResizeBitmap(Bitmap bitmap, int iLongerSide)
        {
            double dScale = (double)iLongerSide / Math.Max(bitmap.Width, bitmap.Height);
            return new Bitmap(bitmap, Math.Max(1, (int)Math.Round(bitmap.Width * dScale)), Math.Max(1, (int)Math.Round(bitmap.Height * dScale)));
        }
    }
}

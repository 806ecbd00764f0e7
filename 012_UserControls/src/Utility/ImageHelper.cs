/*
 * Makes every pixel matching the bitmap's top-left colour transparent, then returns that same
 * bitmap.
 */
using System.Drawing;
namespace UserControls.Utility
{
    class ImageHelper
    {
        public static Image MakeTransparent(Bitmap bitmap)
        {
            bitmap.MakeTransparent(bitmap.GetPixel(0, 0));
            return bitmap;
        }
    }
}

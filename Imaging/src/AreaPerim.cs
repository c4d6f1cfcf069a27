/*
 * Returns at once unless the bitmap is 8bpp indexed; otherwise it reads the height and width and
 * stops.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    class AreaPerim
    {
        public void process(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return;
            int height = image.Height;
            int width = image.Width;
        }
    }
}

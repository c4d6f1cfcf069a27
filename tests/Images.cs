using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Tests
{
    /// <summary>Synthetic test pictures: white 24bpp images with what the caller draws.</summary>
    static class Images
    {
        public static Bitmap Make(int width, int height, Action<Graphics> draw)
        {
            var image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                draw(g);
            }
            return image;
        }

        public static int Gray(Bitmap image, int x, int y)
        {
            return image.GetPixel(x, y).R;
        }
    }
}

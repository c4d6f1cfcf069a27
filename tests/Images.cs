using System;
using System.Drawing;
using System.Drawing.Imaging;
using XShape;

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

        /// <summary>The shape drawn on a transparent 400x400 canvas.</summary>
        public static Bitmap Drawn(IShape shape)
        {
            var canvas = new Bitmap(400, 400);
            using (var g = Graphics.FromImage(canvas))
                shape.Draw(g);
            return canvas;
        }

        public static int Gray(Bitmap image, int x, int y)
        {
            return image.GetPixel(x, y).R;
        }
    }
}

/*
 * Smooths an 8-bit indexed grayscale bitmap with a fixed 5x5 integer kernel and returns a new
 * bitmap of the same size with a linear gray palette. Both bitmaps stay locked for the whole pass.
 * Each output pixel is the weighted sum of its 25 neighbours, with their coordinates clamped into
 * the image, and both bitmaps are unlocked before the result is returned.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    /// <summary>
    /// 图像滤波
    /// </summary>
    public class filters
    {
        /// <summary>
        /// 5x5 高斯核（总和 273）
        /// </summary>
        private static readonly int[] gauss = new int[25]
        {
            1,  4,  7,  4, 1,
            4, 16, 26, 16, 4,
            7, 26, 41, 26, 7,
            4, 16, 26, 16, 4,
            1,  4,  7,  4, 1
        };

        /// <summary>
        /// 高斯平滑：输入 8 位灰度图，返回同样大小的平滑后 8 位灰度图；边缘处取最近的像素
        /// </summary>
        public unsafe static Bitmap gaussfilter(Bitmap image)
        {
            // Any other pixel format returns null instead of throwing; the input is never
            // converted.
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }
            int width = image.Width;
            int height = image.Height;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = result.Palette;
            // Palette hands back a copy, so the edited entries only take effect once it is
            // assigned back, making index i display gray level i.
            for (int i = 0; i < 256; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            result.Palette = palette;

            // Rows may be padded, so pixels are addressed with each bitmap's Stride, never with
            // width.
            BitmapData srcData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
            BitmapData dstData = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            byte* src = (byte*)srcData.Scan0.ToPointer();
            byte* dst = (byte*)dstData.Scan0.ToPointer();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int sum = 0;
                    for (int j = -2; j <= 2; j++)
                    {
                        // Clamping repeats the border: for y = 0 and j = -2, yy becomes 0, so the
                        // top row is weighted three times.
                        int yy = Math.Min(height - 1, Math.Max(0, y + j));
                        for (int i = -2; i <= 2; i++)
                        {
                            int xx = Math.Min(width - 1, Math.Max(0, x + i));
                            // (j + 2) * 5 + i + 2 maps offsets -2..2 onto 0..24 row by row; the
                            // centre (j = 0, i = 0) is index 12, weight 41.
                            sum += gauss[(j + 2) * 5 + i + 2] * src[yy * srcData.Stride + xx];
                        }
                    }
                    // Adding 136, about half of 273, rounds to the nearest value. A uniform 100
                    // gives sum 27300 and (27300 + 136) / 273 = 100. The maximum, 255 * 273, still
                    // yields 255, so the byte cast never wraps.
                    dst[y * dstData.Stride + x] = (byte)((sum + 136) / 273);
                }
            }
            image.UnlockBits(srcData);
            result.UnlockBits(dstData);
            return result;
        }
    }
}

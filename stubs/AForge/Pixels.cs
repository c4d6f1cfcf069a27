// Replacement for the AForge.NET imaging library (not served here): only the members this
// program calls, written from its callers, each doing the real work on the pixels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging
{
    /// <summary>
    /// Pixel buffers: 8bpp images as one gray byte per pixel, all others as B,G,R bytes.
    /// </summary>
    internal class Pixels
    {
        public int Width, Height, Channels;
        public byte[] Data;

        public Pixels(int width, int height, int channels)
        {
            Width = width; Height = height; Channels = channels;
            Data = new byte[width * height * channels];
        }

        public byte this[int x, int y, int c]
        {
            get { return Data[(y * Width + x) * Channels + c]; }
            set { Data[(y * Width + x) * Channels + c] = value; }
        }

        public static Pixels Read(Bitmap image)
        {
            bool gray = image.PixelFormat == PixelFormat.Format8bppIndexed;
            PixelFormat format = gray ? PixelFormat.Format8bppIndexed : PixelFormat.Format24bppRgb;
            Bitmap source = image;
            if (!gray && image.PixelFormat != PixelFormat.Format24bppRgb)
            {
                source = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(source))
                {
                    g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
                }
            }
            Pixels p = new Pixels(image.Width, image.Height, gray ? 1 : 3);
            BitmapData data = source.LockBits(new Rectangle(0, 0, p.Width, p.Height), ImageLockMode.ReadOnly, format);
            p.CopyFrom(data);
            source.UnlockBits(data);
            if (source != image) source.Dispose();
            return p;
        }

        public void CopyFrom(BitmapData data)
        {
            int row = Width * Channels;
            for (int y = 0; y < Height; y++)
            {
                Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), Data, y * row, row);
            }
        }

        public void CopyTo(BitmapData data)
        {
            int row = Width * Channels;
            for (int y = 0; y < Height; y++)
            {
                Marshal.Copy(Data, y * row, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row);
            }
        }

        public Bitmap ToBitmap()
        {
            Bitmap result = Channels == 1 ? NewGray(Width, Height) : new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            BitmapData data = result.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, result.PixelFormat);
            CopyTo(data);
            result.UnlockBits(data);
            return result;
        }

        /// <summary>Writes the pixels back into an image of the same size and kind.</summary>
        public void WriteInto(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed && image.PixelFormat != PixelFormat.Format24bppRgb)
            {
                using (Bitmap rgb = ToBitmap())
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.DrawImageUnscaled(rgb, 0, 0);
                }
                return;
            }
            BitmapData data = image.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, image.PixelFormat);
            CopyTo(data);
            image.UnlockBits(data);
        }

        public Pixels ToGray(double cr, double cg, double cb)
        {
            if (Channels == 1) return this;
            Pixels gray = new Pixels(Width, Height, 1);
            for (int i = 0, j = 0; i < gray.Data.Length; i++, j += 3)
            {
                gray.Data[i] = Clamp(cb * Data[j] + cg * Data[j + 1] + cr * Data[j + 2]);
            }
            return gray;
        }

        public static byte Clamp(double v)
        {
            return (byte)(v < 0 ? 0 : v > 255 ? 255 : v + 0.5);
        }

        public static Bitmap NewGray(int width, int height)
        {
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = result.Palette;
            for (int i = 0; i < 256; i++)
            {
                palette.Entries[i] = Color.FromArgb(i, i, i);
            }
            result.Palette = palette;
            return result;
        }

        /// <summary>Convolution with a square kernel, each channel alone; borders take the nearest pixel.</summary>
        public Pixels Convolve(double[,] kernel, double divisor)
        {
            int n = kernel.GetLength(0), r = n / 2;
            Pixels result = new Pixels(Width, Height, Channels);
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    for (int c = 0; c < Channels; c++)
                    {
                        double sum = 0;
                        for (int j = 0; j < n; j++)
                        {
                            int yy = Math.Min(Height - 1, Math.Max(0, y + j - r));
                            for (int i = 0; i < n; i++)
                            {
                                int xx = Math.Min(Width - 1, Math.Max(0, x + i - r));
                                sum += kernel[j, i] * this[xx, yy, c];
                            }
                        }
                        result[x, y, c] = Clamp(sum / divisor);
                    }
            return result;
        }
    }

    /// <summary>
    /// Image copies.
    /// </summary>
    public static class Image
    {
        public static Bitmap Clone(Bitmap source)
        {
            return Clone(source, source.PixelFormat);
        }

        /// <summary>A copy in the given pixel format; an 8bpp indexed source may be turned into any format.</summary>
        public static Bitmap Clone(Bitmap source, PixelFormat format)
        {
            if (format == PixelFormat.Format8bppIndexed)
            {
                return Pixels.Read(source).ToGray(0.2125, 0.7154, 0.0721).ToBitmap();
            }
            if (source.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                Bitmap result = new Bitmap(source.Width, source.Height, format);
                Pixels gray = Pixels.Read(source);
                Pixels rgb = new Pixels(gray.Width, gray.Height, 3);
                for (int i = 0; i < gray.Data.Length; i++)
                {
                    rgb.Data[3 * i] = rgb.Data[3 * i + 1] = rgb.Data[3 * i + 2] = gray.Data[i];
                }
                rgb.WriteInto(result);
                return result;
            }
            // Through the source's own bits: drawn with Graphics, a bitmap made over a caller's
            // buffer (the Scan0 constructor) came out black.
            BitmapData data = source.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.ReadOnly, format);
            try
            {
                return Clone(data);
            }
            finally
            {
                source.UnlockBits(data);
            }
        }

        /// <summary>A copy of locked image data; 8bpp data gets a gray palette.</summary>
        public static Bitmap Clone(BitmapData source)
        {
            Bitmap result = source.PixelFormat == PixelFormat.Format8bppIndexed
                ? Pixels.NewGray(source.Width, source.Height)
                : new Bitmap(source.Width, source.Height, source.PixelFormat);
            BitmapData data = result.LockBits(new Rectangle(0, 0, source.Width, source.Height), ImageLockMode.WriteOnly, source.PixelFormat);
            int row = Math.Min(Math.Abs(source.Stride), Math.Abs(data.Stride));
            byte[] buffer = new byte[row];
            for (int y = 0; y < source.Height; y++)
            {
                Marshal.Copy(new IntPtr(source.Scan0.ToInt64() + (long)y * source.Stride), buffer, 0, row);
                Marshal.Copy(buffer, 0, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), row);
            }
            result.UnlockBits(data);
            return result;
        }
    }
}

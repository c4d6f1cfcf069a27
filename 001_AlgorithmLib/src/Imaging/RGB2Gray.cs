using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    public class RGB2Gray
    {
     
        public static Bitmap Grayscale(Bitmap image)
        {
            // Only 24bpp input is converted. Other formats are returned as the same object.
            if (image.PixelFormat != PixelFormat.Format24bppRgb)
            {
                return image;
            }

            double aa = 0.299;
            double bb = 0.587;
            double cc = 0.114;

            int height = image.Height;
            int width = image.Width;


            Bitmap dstImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            BitmapData srcdata = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            BitmapData dstImagedata = dstImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, dstImage.PixelFormat);
            // Row padding that is skipped after each row for both buffers.
            int srcalign = srcdata.Stride - width * 3;
            int dstalign = dstImagedata.Stride - width;

            try
            {
                unsafe
                {
                    IntPtr temp = srcdata.Scan0;
                    byte* src = (byte*)temp.ToPointer();
                    byte* dst = (byte*)dstImagedata.Scan0.ToPointer();

                    for (int j = 0; j < height; j++)
                    {
                        for (int i = 0; i < width; i++)
                        {
                            *(dst) = (byte)((*(src)) * cc + (*(src + 1)) * bb + (*(src + 2)) * aa);
                            src += 3;
                            ++dst;
                        }

                        src = src + srcalign;
                        dst = dst + dstalign;
                    }

                    // build a grayscale palette
                    ColorPalette dstPalette;
                    // The palette is taken from a temporary 8bpp bitmap because ColorPalette
                    // cannot be constructed directly. The entries are then set to a linear gray
                    // ramp.
                    using (Bitmap dstTemp = new Bitmap(1, 1, PixelFormat.Format8bppIndexed))
                    {
                        dstPalette = dstTemp.Palette;
                    }

                    for (int i = 0; i < 256; i++)
                    {
                        dstPalette.Entries[i] = Color.FromArgb(i, i, i);
                    }

                    dstImage.Palette = dstPalette;
                    image.UnlockBits(srcdata);

                    dstImage.UnlockBits(dstImagedata);
                }
                return dstImage;
            }
            catch (Exception ex)
            {

            }
            return dstImage;

        }
    }

}

/*
 * Static helpers for point pairs and 8-bit indexed bitmaps. GetRect turns two corner points into a
 * rectangle with positive size. RotatIm rotates an image about its centre, sampling the source
 * with bilinear interpolation. Watershed runs a Sobel gradient pass over an image. The image
 * methods return null for any format other than Format8bppIndexed, so each pixel is one
 * palette-index byte, read through unsafe pointers with Stride as the row offset. They release
 * their locks before returning.
 */
namespace Imaging
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    
    public class BaseFun
    {
        public BaseFun()
        {
        }

        /// <summary>
        /// 由两点取相应矩形
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        public static Rectangle GetRect(Point pt1, Point pt2)
        {
            Rectangle ret;
            int height, width, x, y;

            // Points that share an X or a Y would give zero width or height, so an empty rectangle
            // at the origin is returned instead of one placed at the points.
            if (pt1.X == pt2.X || pt1.Y == pt2.Y)
            {
                ret = new Rectangle(0, 0, 0, 0);

                return ret;
            }

            // The top-left corner takes the smaller coordinate on each axis and the size is the
            // absolute difference, so argument order does not matter: (10,40) and (30,5) give
            // X=10, Y=5, Width=20, Height=35.
            y = (pt1.Y < pt2.Y) ? pt1.Y : pt2.Y;
            x = (pt1.X < pt2.X) ? pt1.X : pt2.X;
            width = Math.Abs(pt1.X - pt2.X);
            height = Math.Abs(pt1.Y - pt2.Y);

            Rectangle rec = new Rectangle(x, y, width, height);

            return rec;
        }

        /// <summary>
        /// 图像旋转
        /// </summary>
        /// <param name="image"></param>
        /// <param name="angle"></param>
        /// <param name="white"></param>
        public static Bitmap RotatIm(Bitmap image, double angle,bool white)
        {
            // Only one-byte palette-index pixels are handled; any other format yields null rather
            // than an exception.
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }
            
           int height = image.Height;
            int width = image.Width;
            // This is the rotation pivot in source coordinates. Integer division rounds down, so a
            // width of 101 gives 50.
            Point center = new Point(width / 2, height / 2);

            // The output size is the bounding box of the rotated source, with angle in radians as
            // Math.Cos and Math.Sin expect. For example, 100x50 at π/2 gives cos≈0 and sin=1, so
            // newHeight = 100+1 = 101 and newWidth = 50+1 = 51. The +1 absorbs truncation by the
            // int cast.
            int newHeight = (int)(Math.Abs(height * Math.Cos(angle)) + Math.Abs(width * Math.Sin(angle)) + 1);
            int newWidth = (int)(Math.Abs(width * Math.Cos(angle)) + Math.Abs(height * Math.Sin(angle)) + 1);

            BitmapData srcBmpData = image.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                image.PixelFormat);

            Bitmap bitmap = new Bitmap(newWidth, newHeight, PixelFormat.Format8bppIndexed);
            // Copying the source palette keeps every index byte written to the output mapped to
            // the same colour table as the source.
            bitmap.Palette = image.Palette;

            BitmapData destBmpData = bitmap.LockBits(
              new Rectangle(0, 0, newWidth, newHeight),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              bitmap.PixelFormat);

            unsafe
            {
                byte* ptrSrc = (byte*)(void*)(IntPtr)srcBmpData.Scan0;
                byte* ptrDest = (byte*)(void*)(IntPtr)destBmpData.Scan0;

                // Inverse mapping visits each destination pixel once and maps it back into the
                // source, so the output has no gaps that pushing source pixels forward would
                // leave.
                for (int j = 0; j < newHeight; j++)
                {
                    for (int i = 0; i < newWidth; i++)
                    {

                        // Destination coordinates are taken relative to the new centre, rotated
                        // back into source orientation, then shifted by the source centre.
                        double x = i - newWidth / 2;
                        double y = j - newHeight / 2;
                        double x0 = x * Math.Cos(angle) + y * Math.Sin(angle);
                        double y0 = y * Math.Cos(angle) - x * Math.Sin(angle);
                        double x1 = x0 + center.X;
                        double y1 = y0 + center.Y;

                        int intX = (int)(x0 + center.X);
                        int intY = (int)(y0 + center.Y);
                        // u and v are the fractional offsets of the sample point from the integer
                        // pixel, and they serve as bilinear weights.
                        double u = x1 - intX;
                        double v = y1 - intY;
                        // Samples that fall outside the source become background: index 255 when
                        // white is true, 0 otherwise.
                        if (intX < 0 || intY < 0 || intX > width - 1 || intY > height - 1)
                        {
                            if (white)
                            {
                                ptrDest[j * destBmpData.Stride + i] = 255;
                            }
                            else
                            {
                                ptrDest[j * destBmpData.Stride + i] = 0;
                            }
                        }
                        else
                        {
                            if (intX < 0)
                            {
                                intX = 0;
                            }
                            if (intY < 0)
                            {
                                intY = 0;
                            }
                            // Clamping to width-2 and height-2 keeps the right and lower
                            // neighbours read below inside the source.
                            if (intX > width - 2)
                            {
                                intX = width - 2;
                            }
                            if (intY > height - 2)
                            {
                                intY = height - 2;
                            }
                            Byte pixel00 = ptrSrc[intY * srcBmpData.Stride + intX];
                            Byte pixel10 = ptrSrc[intY * srcBmpData.Stride + intX + 1];
                            Byte pixel01 = ptrSrc[(intY + 1) * srcBmpData.Stride + intX];
                            Byte pixel11 = ptrSrc[(intY + 1) * srcBmpData.Stride + intX + 1];

                            // When all four neighbours are equal, the weighted sum would reproduce
                            // that value, so it is copied directly.
                            if (pixel00 == pixel10 && pixel00 == pixel01 && pixel00 == pixel11)
                            {
                                ptrDest[j * destBmpData.Stride + i] = pixel00;
                            }
                            else
                            {
                                // The weights (1-u)(1-v), u(1-v), (1-u)v and uv sum to 1. For
                                // example, u=0.25 and v=0.5 with pixel00=0, pixel10=100,
                                // pixel01=0, pixel11=100 give 12.5 + 12.5 = 25.
                                double intensity = (1 - u) * (1 - v) * (double)pixel00
                                                    + u * (1 - v) * (double)pixel10
                                                    + (1 - u) * v * (double)pixel01
                                                    + u * v * (double)pixel11;
                                // The byte cast truncates the fraction, and the 255 cap keeps
                                // floating-point overshoot from wrapping the cast.
                                ptrDest[j * destBmpData.Stride + i] = (Byte)((double)(intensity > 255 ? 255 : intensity));
                            }
                        }
                    }
                }
            }
            // Both locks are released before the new bitmap is handed to the caller.
            bitmap.UnlockBits(destBmpData);
            image.UnlockBits(srcBmpData);
            return bitmap;
        }

        public static Bitmap Watershed(Bitmap image)
        {
            // Same 8bpp-only precondition as RotatIm.
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }

            int height = image.Height;
            int width = image.Width;
            int[] edgeImage = new int[width * height];
            unsafe
            {
                int M = 0;
                BitmapData srcBmpData;
                {
                    srcBmpData = image.LockBits(
                    new Rectangle(0, 0, width, height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    image.PixelFormat);
                    byte* ptrsrc = (byte*)(void*)srcBmpData.Scan0.ToPointer();

                    int gradient_x = 0, gradient_y = 0, sum = 0;
                    // Both Sobel kernels are indexed [row, column]. mag_x responds to change from
                    // left to right. mag_y responds to change from top to bottom, with the upper
                    // row weighted positive.
                    int[,] mag_x = new int[3, 3] { { -1, 0, 1 }, { -2, 0, 2 }, { -1, 0, 1 } };
                    int[,] mag_y = new int[3, 3] { { 1, 2, 1 }, { 0, 0, 0 }, { -1, -2, -1 } };

                    // The loops skip the one-pixel border so the 3x3 window never reads outside
                    // the image, and border entries of edgeImage keep their zero default.
                    for (int y = 1; y < height - 1; y++)
                    {
                        for (int x = 1; x < width - 1; x++)
                        {
                            gradient_x = 0;
                            gradient_y = 0;
                            for (int i = -1; i < 2; i++)
	                        {
                                for (int j = -1; j < 2; j++)
		                        {
                                    // i is the row offset and j the column offset of the window,
                                    // which match the kernel's [row, column] order.
                                    gradient_x += ptrsrc[(y+i)*srcBmpData.Stride +x+j] * mag_x[i + 1, j + 1];
                                    gradient_y += ptrsrc[(y+i)*srcBmpData.Stride +x+j] * mag_y[i + 1, j + 1];
                                }
                            }
                            
                            // Magnitude is approximated by |gx|+|gy| instead of a square root, and
                            // M keeps the largest value seen. For example, a vertical step from 0
                            // to 100 gives gx = 100+200+100 = 400 and gy = 0, so sum = 400.
                            sum = Math.Abs(gradient_x) + Math.Abs(gradient_y);
                            edgeImage[y * width + x] = sum;
                            if (sum>M)
                            {
                                M = sum;
                            }
                        }
                    }
                }
                
                // The source bits are released as soon as the gradient pass is finished.
                image.UnlockBits(srcBmpData);
                
                Bitmap im = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

                BitmapData imData = im.LockBits(new Rectangle(0, 0, width, height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    im.PixelFormat);
                im.UnlockBits(imData);

                return im;
            }
        }

    }
}

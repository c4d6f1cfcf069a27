/*
 * Scores how sharp a bitmap is, using three separate measures. Each one converts the input with
 * RGB2Gray.Grayscale, locks the result and reads one byte per pixel with Stride as the row offset.
 * Getdefinition measures the spread of the grey-level histogram. GetSMD averages absolute
 * differences between neighbouring pixels. GetLAP averages the nonzero magnitudes of an
 * 8-neighbour Laplacian. A null input returns 0 without locking anything.
 */
namespace Imaging
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq.Expressions;

    public class Definition
    {
        /// <summary>
        /// 计算清晰度——利用方图差函数法
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe double Getdefinition(Bitmap image)
        {
            if (image == null)
            {
                return 0;
            }

            // The byte-per-pixel reads below depend on this grayscale copy storing one byte per
            // pixel.
            Bitmap gray = RGB2Gray.Grayscale(image);

            BitmapData bmpData = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height),
            System.Drawing.Imaging.ImageLockMode.ReadWrite, gray.PixelFormat);

            int width = bmpData.Width;
            int height = bmpData.Height;

            double sigma = 0;

            byte* ptr = (byte*)(void*)(IntPtr)bmpData.Scan0;
            int[] bins = new int[256];
            double[] prop = new double[256];

            for (int j = 0; j < 256; j++)
            {
                bins[j] = 0;
            }//初始化

            // Only the first width bytes of each row are counted, which skips Stride padding.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    bins[(int)ptr[i * bmpData.Stride + j]]++;
                }
            }

            double sum = 0;//记录总的像素
            for (int j = 0; j < 256; j++)
            {
                sum += bins[j];
            }

            // Dividing by the pixel count turns the counts into probabilities that sum to 1.
            for (int k = 0; k < 256; k++)
            {//计算概率密度
                prop[k] = bins[k] / sum;
            }

            double miu = 0;//计算均值

            // This is the mean grey level; the loop starts at 1 because level 0 adds nothing.
            for (int i = 1; i < 256; i++)
            {
                miu += i * prop[i];
            }

            // This is the mean absolute deviation from the mean, not the variance. An image that
            // is half 0 and half 255 gives miu 127.5 and sigma 127.5, and a single-tone image
            // gives 0.
            for (int i = 0; i < 256; i++)
            {
                sigma += (Math.Abs(i - miu) * prop[i]);
            }

            gray.UnlockBits(bmpData);

            return sigma;
        }

        /// <summary>
        /// 计算清晰度—— 利用梯度函数
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe double GetSMD(Bitmap image)
        {
            if (image == null)
            {
                return 0;
            }

            Bitmap gray = RGB2Gray.Grayscale(image);

            BitmapData bmpData = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height),
            System.Drawing.Imaging.ImageLockMode.ReadWrite, gray.PixelFormat);

            int width = bmpData.Width;
            int height = bmpData.Height;

            double sigma = 0;
            int G_x = 0;
            int G_y = 0;
            byte* ptr = (byte*)(void*)(IntPtr)bmpData.Scan0;

            // Each pixel is compared with its left neighbour and the pixel below, so rows stop at
            // height-2 and columns start at 1. That gives exactly (width-1)*(height-1) terms for
            // the divide below.
            for (int i = 0; i < height - 1; i++)
            {
                for (int j = 1; j < width; j++)
                {
                    G_x = ptr[i * bmpData.Stride + j] - ptr[i * bmpData.Stride + j - 1];
                    G_y = ptr[i * bmpData.Stride + j] - ptr[(i + 1) * bmpData.Stride + j];
                    sigma += (Math.Abs(G_x) + Math.Abs(G_y));
                }
            }

            // For example, a 2x2 image with 0,10 over 20,30 has one term, |10-0| + |10-30| = 30,
            // divided by 1.
            sigma /= ((width - 1) * (height - 1));

            gray.UnlockBits(bmpData);

            return sigma;
        }

        /// <summary>
        /// 计算清晰度  利用拉普拉斯
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe double GetLAP(Bitmap image)
        {
            if (image == null)
            {
                return 0;
            }

            Bitmap gray = RGB2Gray.Grayscale(image);

            BitmapData bmpData = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height),
            System.Drawing.Imaging.ImageLockMode.ReadWrite, gray.PixelFormat);

            int width = bmpData.Width;
            int height = bmpData.Height;

            double F_lap = 0;
            int G_lap = 0;
            int S_lap = 0;
            int num = 0;

            byte* ptr = (byte*)(void*)(IntPtr)bmpData.Scan0;

            // The kernel is the eight neighbours minus eight times the centre, so a flat 3x3 patch
            // gives 0; the border is skipped to keep the window inside the image.
            for (int i = 1; i < height - 1; i++)
            {
                for (int j = 1; j < width - 1; j++)
                {
                    G_lap = (int)(ptr[(i - 1) * bmpData.Stride + j - 1] + ptr[(i - 1) * bmpData.Stride + j] + ptr[(i - 1) * bmpData.Stride + j + 1] +
                        ptr[(i) * bmpData.Stride + j - 1] + ptr[(i) * bmpData.Stride + j + 1] +
                        ptr[(i + 1) * bmpData.Stride + j - 1] + ptr[(i + 1) * bmpData.Stride + j] + ptr[(i + 1) * bmpData.Stride + j + 1] - 8 * ptr[i * bmpData.Stride + j]);
                    G_lap = Math.Abs(G_lap);

                    // With S_lap fixed at 0, only nonzero responses are summed and counted, so
                    // flat areas do not pull the average down.
                    if (G_lap > S_lap)
                    {
                        F_lap += G_lap;
                        num++;
                    }
                }
            }

            // If every response is zero, num stays 0 and the double division yields NaN rather
            // than throwing.
            F_lap = F_lap / (double)num;
            gray.UnlockBits(bmpData);

            return F_lap;
        }
    }
}

/*
 * Locates the two strongest straight lines in an 8bpp image by a Hough vote of its 0-valued pixels
 * over 360 half-degree angle bins and signed distances. After the first peak is found, a window
 * around it is cleared in the accumulator so the second search settles on a different line. A
 * final full-image pass tests each pixel's rounded distance at both peak angles and appends the
 * matches to the lists exposed by line1 and line2. The bitmap stays locked from the voting until
 * the end of that pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    /// <summary>
    /// Finds the two strongest lines in an 8bpp image with a 360-bin Hough transform. Each call
    /// appends to line1 and line2 without clearing them.
    /// </summary>
    public class HoughLine
    {
        /// <summary>
        /// Pixels of the strongest line, added in row-major order.
        /// </summary>
        private List<Point> poinlist1 = new List<Point>();
        private List<Point> poinlist2 = new List<Point>();
        public HoughLine()
        {
        }
        public List<Point> line1
        {
            get { return poinlist1; }
        }
        public List<Point> line2
        {
            get { return poinlist2; }
        }
        public unsafe void GetLine(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                // This return comes before the lock, so other formats leave the lists and the
                // bitmap untouched.
                return;
            }
            int height = image.Height;//得到图像的高度
            int width = image.Width;//得到图像宽度
            // Angle bins per degree. A value of 2 gives 360 bins of half a degree each.
            int k = 2;//精度
            BitmapData srcdata = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            int stride = srcdata.Stride;
            // Diagonal length plus one. Distances are shifted by this value into the table's
            // 2*houghHeight columns. For example, a 300x400 image gives 501, so the table has 1002
            // columns.
            int houghHeight = (int)(Math.Sqrt(width * width + height * height) ) + 1;//直线离最近角的最远距离
            int houghWidth = 180 * k;//直线角度
            double angleResearch = Math.PI / houghWidth;
            int[,] houghMap = new int[houghWidth, 2 * houghHeight];    //hough变换结果
           
            byte* ptr = (byte*)srcdata.Scan0.ToPointer();
            for (int y = 0; y < height; y++)//遍历图像，其中width为长，height为宽
            {
                for (int x = 0; x < width; x++)
                {
                    if (ptr[y * srcdata.Stride + x] == 0)
                    {
                        for (int i = 0; i < houghWidth; i++)
                        {
                            // Rounded, as in the pixel collection below, so a pixel votes into the
                            // distance cell it is matched against.
                            int temp = (int)Math.Round(Math.Cos(i * Math.PI / houghWidth) * x + Math.Sin(i * Math.PI / houghWidth) * y) + houghHeight;
                            if (temp >= 0 && temp < 2 * houghHeight)
                            {
                                houghMap[i, temp]++;
                            }
                        }
                    }
                }
            }
            int max = 0;
            int maxdistant = 0;//距离
            int maxtheta = 0;//角度
            for (int Hi = 0; Hi < houghWidth; Hi++)
            {
                for (int Hj = 0; Hj < houghHeight * 2; Hj++)
                {
                    // Strict greater-than keeps the first cell in scan order on a tie. If no cell
                    // is positive, the peak stays at angle 0, distance 0.
                    if (houghMap[Hi, Hj] > max)
                    {
                        max = houghMap[Hi, Hj];
                        maxtheta = Hi;
                        maxdistant = Hj - houghHeight;
                    }
                }
            }
            // The peak and its neighbours within 5 degrees and 5 pixels are cleared, so the second
            // line is not an adjacent cell of the same line.
            for (int Hi = Math.Max(0, maxtheta - 5 * k); Hi <= Math.Min(houghWidth - 1, maxtheta + 5 * k); Hi++)
            {
                for (int Hj = Math.Max(0, maxdistant + houghHeight - 5); Hj <= Math.Min(2 * houghHeight - 1, maxdistant + houghHeight + 5); Hj++)
                {
                    houghMap[Hi, Hj] = 0;
                }
            }
            int max2 = 0;
            int maxdistant2 = 0;//距离
            int maxtheta2 = 0;//角度
            for (int Hi = 0; Hi < houghWidth; Hi++)
            {
                for (int Hj = 0; Hj < houghHeight * 2; Hj++)
                {
                    // When the accumulator holds no votes, for example in an image with no 0
                    // pixels, both peaks stay at angle 0, distance 0. Both lists then receive
                    // every pixel of column 0.
                    if (houghMap[Hi, Hj] > max2)
                    {
                        max2 = houghMap[Hi, Hj];
                        maxtheta2 = Hi;
                        maxdistant2 = Hj - houghHeight;
                    }
                }
            }
            // Every pixel whose rounded distance matches is collected, whether dark or not.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {                    
                    // Example: for angle bin 90 (45 degrees) and distance 10, pixel (7,7) gives
                    // round(0.707*14) = round(9.9) = 10, so it is collected.
                    int val1 = (int)Math.Round(Math.Cos(maxtheta * Math.PI / houghWidth) * j
                                + Math.Sin(maxtheta * Math.PI / houghWidth) * i);
                    int val2 = (int)Math.Round(Math.Cos(maxtheta2 * Math.PI / houghWidth) * j
                               + Math.Sin(maxtheta2 * Math.PI / houghWidth) * i);

                    if (val1 == maxdistant)
                    {
                        Point points = new Point();
                        points.X = j;
                        points.Y = i;
                        poinlist1.Add(points);
                    }
                    // Both tests run for each pixel, so a pixel where the two lines cross goes
                    // into both lists.
                    if (val2 == maxdistant2)
                    {
                        Point points = new Point();
                        points.X = j;
                        points.Y = i;
                        poinlist2.Add(points);
                    }
                }
            }
            image.UnlockBits(srcdata);
        }

    }
}

/*
 * Finds the boundary pixels of one region inside a rectangle of a bitmap, and the number of pixels
 * the region covers. GetEdge crops the rectangle, converts it to 8-bit gray and copies the bytes
 * into an array. It then passes that same array by ref through Segmentation (Otsu threshold to
 * 0/1), Majority (neighbour vote to 0/255) and GetContour (interior pixels cleared), in that
 * order, since each stage expects the previous stage's values. Between Majority and GetContour it
 * checks the ring one pixel inside the frame to decide which value is background, and counts the
 * other value as the area. The working width and height sit in fields shared by every stage, so
 * one instance must not run two GetEdge calls at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using AForge.Imaging.Filters;
using AForge.Imaging;
namespace AlgorithmLib.Finder
{
    class EdgeAreaFind
    {
        int m_nTop;//矩形区域坐标
        int m_nLeft;
        int m_nRectWidth;
        int m_nRectHeight;//矩形区域高宽
        int m_nWidth;//图像宽
        int m_nRegionPisNum;//区域内像素数
        byte[] m_pRectImage;//矩形图像数据
        BitmapData data;
        /// <summary>
        /// Returns the list built by the latest GetEdge call; each call that gets past the first
        /// null check replaces it with a new list.
        /// </summary>
        public List<Point> Points { get { return m_vPoints; } }
        public int RegionPisNum { get { return m_nRegionPisNum; } }
        List<Point> m_vPoints = new List<Point>();
        /// <summary>
        /// Returns points in the source bitmap's coordinates, or null when the image is missing or
        /// the rectangle has no height or is under 4 pixels wide. The area goes back through the
        /// ref argument; inside this method that parameter name refers to the argument, not the
        /// field of the same name.
        /// </summary>
        public List<Point> GetEdge(Bitmap m_Image, Rectangle rect, ref int m_nRegionPisNum)
        {
            if (m_Image == null || rect.Height == 0 || rect.Width == 0)
            {
                return null;
            }
            m_vPoints = new List<Point>();
            m_nRectHeight = rect.Height;
            int wRect = (rect.Width);
            // Width is cut to a multiple of 4 so the 8-bit gray bitmap's row stride equals its
            // width and the flat copy below lines up row by row; e.g. 103 becomes 100, and widths
            // 1 to 3 become 0 and return null.
            m_nRectWidth = wRect / 4 * 4;
            if (m_nRectHeight == 0 || m_nRectWidth == 0)
            {
                return null;
            }
            //剪切待检测图片
            Rectangle rect1 = new Rectangle(rect.X, rect.Y, m_nRectWidth, m_nRectHeight);
            // Clone throws if rect1 reaches outside the image; the 24bpp copy is what the RMY
            // grayscale filter takes, and it returns one byte per pixel.
            Bitmap bitmap = m_Image.Clone(rect1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Bitmap Image = Grayscale.CommonAlgorithms.RMY.Apply(bitmap);

            BitmapData bmpData = Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, Image.PixelFormat);
            IntPtr ptr = bmpData.Scan0;
            byte[] pRectTargetData = new byte[bmpData.Width * bmpData.Height];
            // Copies Width*Height bytes, which covers every row only because stride equals width
            // here; later changes stay in the array and are never written back.
            System.Runtime.InteropServices.Marshal.Copy(ptr, pRectTargetData, 0, pRectTargetData.Length);

            Segmentation(ref pRectTargetData);
            Majority(ref pRectTargetData);

            //↓ 判断亮点多还是暗点多
            int nDarkEdg = 0, nLightEdg = 0;
            // Samples rows 1 and height-2 and columns 1 and width-2, because Majority always
            // leaves the outermost frame at 0; ring corners are counted twice.
            for (int i = 1; i < m_nRectHeight - 1; i++)
            {
                if (pRectTargetData[i * m_nRectWidth + 1] == 0)
                    nDarkEdg++;
                else
                    nLightEdg++;
                if (pRectTargetData[i * m_nRectWidth + m_nRectWidth - 2] == 0)
                    nDarkEdg++;
                else
                    nLightEdg++;
            }
            for (int j = 1; j < m_nRectWidth - 1; j++)
            {
                if (pRectTargetData[m_nRectWidth + j] == 0)
                    nDarkEdg++;
                else
                    nLightEdg++;
                if (pRectTargetData[(m_nRectHeight - 2) * m_nRectWidth + j] == 0)
                    nDarkEdg++;
                else
                    nLightEdg++;
            }
            m_nRegionPisNum = 0;
            // The area uses the filtered mask, where the one-pixel frame is always 0, so only the
            // pixels inside that frame are counted.
            if (nDarkEdg > nLightEdg)
            {
                // The ring is mostly 0, so 0 is taken as background and the non-zero interior
                // pixels are the area.
                for (int i = 1; i < m_nRectHeight - 1; i++)
                    for (int j = 1; j < m_nRectWidth - 1; j++)
                    {
                        if (pRectTargetData[i * m_nRectWidth + j] != 0)
                            m_nRegionPisNum++;
                    }
            }
            else
            {
                // The ring is mostly non-zero, or tied (e.g. 16 zeros and 16 non-zeros), so the
                // zero interior pixels are the area.
                for (int i = 1; i < m_nRectHeight - 1; i++)
                    for (int j = 1; j < m_nRectWidth - 1; j++)
                    {
                        if (pRectTargetData[i * m_nRectWidth + j] == 0)
                            m_nRegionPisNum++;
                    }
            }

            // Whichever value was counted as area, the contour kept here is the outline of the 255
            // pixels.
            this.GetContour(ref pRectTargetData);

            Point pt;
            pt = new Point();
            for (int i = 0; i < m_nRectHeight; i++)
                for (int j = 0; j < m_nRectWidth; j++)
                {
                    // Only 255 means edge; the frame and the ring are 0 by now, so every point
                    // lies at least two pixels inside rect.
                    if (pRectTargetData[i * m_nRectWidth + j] == 255)
                    {
                        pt.X = j + rect.X;
                        pt.Y = i + rect.Y;
                        m_vPoints.Add(pt);
                    }
                }
            Image.UnlockBits(bmpData);
            bitmap.Dispose();
            Image.Dispose();
            return m_vPoints;
        }

        #region 二值化
        /// <summary>
        /// Picks the threshold that maximises between-class variance over the histogram, then
        /// rewrites the array in place: 0 below it, 1 at or above it. A crop of a single gray level
        /// ends with MaxT 0, so every pixel becomes 1.
        /// </summary>
        private long Segmentation(ref byte[] m_pRectImage)
        {
            int i, j;
            int[] fx = new int[256];
            for (i = 0; i < 256; i++)
            {
                fx[i] = 0;
            }
            for (i = 0; i < m_nRectHeight; i++)
            {
                for (j = 0; j < m_nRectWidth; j++)
                {
                    fx[m_pRectImage[i * m_nRectWidth + j]]++;
                }
            }
            double[] Pt = new double[256];
            double W = 0;
            for (i = 0; i < 256; i++)
            {
                W = W + fx[i];
            }
            for (i = 0; i < 256; i++)
            {
                Pt[i] = fx[i] / W;
            }
            double Ut, U1, U2, Pi, Pthat, Sigma;
            double Perfor = -1;
            int MaxT = 0;
            Ut = 0;
            U1 = 0;
            // Pi is the share of pixels at levels 0..i and U1 their mean; with only level 0 that
            // mean is 0.
            Pi = Pt[0];
            for (i = 1; i < 256; i++)
            {
                Ut = Ut + i * Pt[i];
            }
            for (i = 1; i < 255; i++)
            {
                // U2 briefly holds the previous Pi so that U1 can be updated as a running weighted
                // mean before U2 is reused for the upper-class mean.
                U2 = Pi;
                Pi = Pi + Pt[i];
                if (Pi != 0)
                {
                    // Pi of 1 leaves no pixels above i, so 1 - Pi would divide by zero and every
                    // later level hits the same case; Pi of 0 skips levels before the first
                    // occupied one.
                    if (Pi == 1) break;
                    U1 = (U2 * U1 + i * Pt[i]) / Pi;
                    U2 = (Ut - Pi * U1) / (1 - Pi);
                    Pthat = Pi * (1 - Pi) * (U1 - U2) * (U1 - U2);
                    // Strict comparison keeps the lowest level on ties.
                    if (Pthat > Perfor)
                    {
                        Perfor = Pthat;
                        MaxT = i;
                    }
                }
            }

            for (i = 0; i < m_nRectHeight; i++)
            {
                // A pixel equal to MaxT goes to 1; e.g. with MaxT 120, level 119 becomes 0 and
                // level 120 becomes 1.
                for (j = 0; j < m_nRectWidth; j++) if (m_pRectImage[i * m_nRectWidth + j] < MaxT) m_pRectImage[i * m_nRectWidth + j] = 0; else m_pRectImage[i * m_nRectWidth + j] = 1;
            }

            return MaxT;
        }
        #endregion
        #region 中值滤波
        /// <summary>
        /// Keeps a non-zero pixel as 255 only when more than 4 of its 8 neighbours are non-zero,
        /// e.g. 5 gives 255 and 4 gives 0. Everything else comes out 0, including the outer frame
        /// and pixels that were already 0. Counts read the untouched input, and the new array is
        /// swapped in through ref.
        /// </summary>
        private void Majority(ref byte[] m_pRectImage)
        {
            int Hsum = 0;
            byte[] pTemp = new byte[m_nRectHeight * m_nRectWidth];

            for (int i = 0; i < m_nRectWidth * m_nRectHeight; i++)
                pTemp[i] = 0;
            for (int i = 1; i < m_nRectHeight - 1; i++)
                for (int j = 1; j < m_nRectWidth - 1; j++)
                {
                    if (m_pRectImage[i * m_nRectWidth + j] != 0)
                    {
                        Hsum = 0;
                        for (int m = -1; m < 2; m++)
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)
                                    if (m_pRectImage[(i + m) * m_nRectWidth + n + j] != 0) Hsum++;
                            }

                        if (Hsum > 4)
                        {
                            pTemp[i * m_nRectWidth + j] = 255;
                        }
                        else
                        {
                            pTemp[i * m_nRectWidth + j] = 0;
                        }
                    }
                }
            m_pRectImage = pTemp;
        }
        #endregion
        #region 提取轮廓
        //提取轮廓算法
        private void GetContour(ref byte[] m_pRectImage)
        {
            int Lsum = 1;
            // Writes into a copy while reading neighbours from the unchanged input, so clearing
            // one pixel does not alter the test for the next; the outer frame is copied as is.
            byte[] pRectTemp = new byte[m_nRectHeight * m_nRectWidth];
            for (int i = 0; i < m_nRectWidth * m_nRectHeight; i++)
                pRectTemp[i] = m_pRectImage[i];
            for (int i = 1; i < m_nRectHeight - 1; i++)
            {
                for (int j = 1; j < m_nRectWidth - 1; j++)
                {
                    // The ring one pixel inside the frame is forced to 0 instead of being tested.
                    if (i == 1 || i == m_nRectHeight - 2 || j == 1 || j == m_nRectWidth - 2)
                        pRectTemp[i * m_nRectWidth + j] = 0;
                    else if (m_pRectImage[i * m_nRectWidth + j] != 0)
                    {
                        Lsum = 1;

                        for (int m = -1; m < 2; m++)
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)
                                    Lsum *= m_pRectImage[(i + m) * m_nRectWidth + n + j];
                            }

                        // Lsum is non-zero only when all 8 neighbours are non-zero. With 255s the
                        // int product wraps past int.MaxValue, but because 255 is odd it stays odd
                        // and never reaches 0 in unchecked arithmetic. Such interior pixels are
                        // cleared, leaving the boundary.
                        if (Lsum != 0)
                        {
                            pRectTemp[i * m_nRectWidth + j] = 0;
                        }
                    }
                }
            }
            m_pRectImage = pRectTemp;
        }
        #endregion
    }
}

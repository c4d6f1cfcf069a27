/*
 * Finds the boundary pixels of the region inside a rectangle of a bitmap and returns them in the
 * bitmap's coordinates. GetEdge crops the rectangle, grays it and copies its bytes to an array. It
 * then runs Segmentation, Majority and GetContour on that array by ref in that order, each
 * expecting the previous stage's values (0/1, then 0/255). The working width and height live in
 * fields shared by these stages, so one instance must not run two GetEdge calls at once. Two
 * unsafe overloads work in place on locked 8-bit BitmapData instead, taking the row stride to
 * equal the width.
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
    class EdgeFind
    {
        Bitmap cImage;
        int m_nRectWidth;
        int m_nRectHeight;
        int m_nRegionPisNum;//区域内像素数
        /// <summary>
        /// Returns null for a missing image, zero height, or a width under 4; otherwise returns a
        /// new list, which is empty when no pixel stays 255.
        /// </summary>
        public List<Point> GetEdge(Bitmap m_Image, Rectangle rect)//获取两侧边缘
        {
            if (m_Image == null || rect.Height == 0 || rect.Width == 0)
            {
                return null;
            }
            List<Point> ConerPoints = new List<Point>();//用于存放筛选方格检测出的边缘
            m_nRectHeight = rect.Height;
            int wRect = (rect.Width);
            // Truncating to a multiple of 4 makes the 8-bit stride equal the width so the flat
            // copy matches the rows; e.g. width 57 becomes 56.
            m_nRectWidth = wRect / 4 * 4;
            if (m_nRectHeight == 0 || m_nRectWidth == 0)
            {
                return null;
            }
            //剪切待检测图片
            Rectangle rect1 = new Rectangle(rect.X, rect.Y, m_nRectWidth, m_nRectHeight);
            // Clone throws if rect1 falls outside the image; the 24bpp copy is the input the RMY
            // filter converts to one byte per pixel.
            Bitmap bitmap = m_Image.Clone(rect1, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Bitmap Image = Grayscale.CommonAlgorithms.RMY.Apply(bitmap);

            BitmapData bmpData = Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadWrite, Image.PixelFormat);
            IntPtr ptr = bmpData.Scan0;
            byte[] pRectTargetData = new byte[bmpData.Width * bmpData.Height];
            // The copy is detached from the bitmap, so the stages below never change Image.
            System.Runtime.InteropServices.Marshal.Copy(ptr, pRectTargetData, 0, pRectTargetData.Length);

            //二值化
            Segmentation(ref pRectTargetData);

            //中值滤波去噪
            Majority(ref pRectTargetData);

            //提取轮廓
            this.GetContour(ref pRectTargetData);
            //轮廓挪回检测位置，存入输出轮廓数组
            Point pt;
            pt = new Point();
            for (int i = 0; i < m_nRectHeight; i++)
                for (int j = 0; j < m_nRectWidth; j++)
                {
                    // No background vote is taken here: the edge is always the outline of whatever
                    // Majority set to 255, placed at least two pixels inside rect.
                    if (pRectTargetData[i * m_nRectWidth + j] == 255)
                    {
                        pt.X = j + rect.X;
                        pt.Y = i + rect.Y;
                        ConerPoints.Add(pt);
                    }
                }
            // The data was already copied out, so unlocking and disposing here does not affect the
            // returned points.
            Image.UnlockBits(bmpData);
            bitmap.Dispose();
            Image.Dispose();
            return ConerPoints;
        }

        #region 二值化
        /// <summary>
        /// Returns the threshold; GetEdge ignores it and uses only the 0/1 array left in place. A
        /// single-level crop yields MaxT 0 and turns every pixel into 1.
        /// </summary>
        private long Segmentation(ref byte[] m_pRectImage)
        {
            //--------------------------------二值化灰度图像，存在矩阵中-----------------------------------
            int i, j;
            int[] fx = new int[256];//用于存放灰度值分布
            for (i = 0; i < 256; i++)
            {
                fx[i] = 0;
            }
            for (i = 0; i < m_nRectHeight; i++)
            {
                for (j = 0; j < m_nRectWidth; j++)
                {
                    fx[m_pRectImage[i * m_nRectWidth + j]]++;//根据灰度图像，累计每个灰度级出现的频次
                }
            }

            double[] Pt = new double[256];//相对频次
            double W = 0;
            for (i = 0; i < 256; i++)
            {
                W = W + fx[i];
            }
            for (i = 0; i < 256; i++)
            {
                Pt[i] = fx[i] / W;//计算每一灰度级的相对频次
            }
            double Ut, U1, U2, Pi, Pthat, Sigma;
            double Perfor = -1;//存放最大类间方差
            int MaxT = 0;//最佳阈值
            //计算总体灰度均值
            U1 = 0;
            Pi = Pt[0];
            Ut = 0;
            for (i = 1; i < 256; i++)
            {
                Ut = Ut + i * Pt[i];//计算总体灰度均值
            }
            //根据类间方差公式，计算不同灰度级取不同值得分割阈值时的类间方差
            for (i = 1; i < 255; i++)
            {
                // U2 temporarily keeps the previous cumulative share, which the running mean of
                // the lower class needs before U2 becomes the upper-class mean.
                U2 = Pi;
                Pi = Pi + Pt[i];//计算w1
                if (Pi != 0)
                {
                    // A share of 1 means the upper class is empty and 1 - Pi would be zero; all
                    // later levels would be the same, so the search stops.
                    if (Pi == 1) break;
                    U1 = (U2 * U1 + i * Pt[i]) / Pi;//计算u1
                    U2 = (Ut - Pi * U1) / (1 - Pi);//计算u2
                    Pthat = Pi * (1 - Pi) * (U1 - U2) * (U1 - U2);//计算类间方差
                    // Strict comparison keeps the first, lowest level on ties.
                    if (Pthat > Perfor)//搜索最大类间方差对应最佳阈值 存于MaxT
                    {
                        Perfor = Pthat;
                        MaxT = i;
                    }
                }
            }

            for (i = 0; i < m_nRectHeight; i++)
            {
                // Pixels equal to MaxT are foreground; e.g. with MaxT 90, level 89 maps to 0 and
                // 90 maps to 1.
                for (j = 0; j < m_nRectWidth; j++) if (m_pRectImage[i * m_nRectWidth + j] < MaxT) m_pRectImage[i * m_nRectWidth + j] = 0; else m_pRectImage[i * m_nRectWidth + j] = 1;//根据阈值，对图像进行分割 目标为1 背景为0
            }

            return MaxT;
        }
        #endregion
        #region 中值滤波
        /// <summary>
        /// A pixel survives only with at least 5 of 8 non-zero neighbours, so an isolated dot or a
        /// thin line drops to 0; the new array starts zeroed, so the outer frame and background
        /// stay 0.
        /// </summary>
        private void Majority(ref byte[] m_pRectImage)//中值滤波--去噪
        {
            int Hsum = 0;//像素和
            byte[] pTemp = new byte[m_nRectHeight * m_nRectWidth];
            for (int i = 0; i < m_nRectWidth * m_nRectHeight; i++)
                pTemp[i] = 0;
            for (int i = 1; i < m_nRectHeight - 1; i++)
                for (int j = 1; j < m_nRectWidth - 1; j++)
                {
                    if (m_pRectImage[i * m_nRectWidth + j] != 0)//如果不是背景色 统计和
                    {
                        Hsum = 0;
                        for (int m = -1; m < 2; m++)//3*3滤波器进行中值滤波
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)
                                    if (m_pRectImage[(i + m) * m_nRectWidth + n + j] != 0) Hsum++;
                            }

                        if (Hsum > 4)//给有效像素计数，如果大于4为目标（边缘）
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
            // Neighbours are read from the input while changes go to this copy, so clearing one
            // pixel never affects the next test.
            byte[] pRectTemp = new byte[m_nRectHeight * m_nRectWidth];
            for (int i = 0; i < m_nRectWidth * m_nRectHeight; i++)
                pRectTemp[i] = m_pRectImage[i];
            for (int i = 1; i < m_nRectHeight - 1; i++)
            {
                for (int j = 1; j < m_nRectWidth - 1; j++)
                {
                    // Rows and columns 1 and size-2 are cleared unconditionally; the outermost
                    // frame is copied unchanged.
                    if (i == 1 || i == m_nRectHeight - 2 || j == 1 || j == m_nRectWidth - 2)//先把边缘的点置成背景色
                        pRectTemp[i * m_nRectWidth + j] = 0;
                    else if (m_pRectImage[i * m_nRectWidth + j] != 0)//不是背景色
                    {
                        Lsum = 1;

                        for (int m = -1; m < 2; m++)
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)
                                    Lsum *= m_pRectImage[(i + m) * m_nRectWidth + n + j];
                            }

                        // With 255s the product overflows int but stays odd, so it is zero only
                        // when some neighbour is 0; a pixel with no zero neighbour is interior and
                        // is cleared.
                        if (Lsum != 0)
                        {
                            pRectTemp[i * m_nRectWidth + j] = 0;
                        }
                    }
                }
            }
            m_pRectImage = pRectTemp;
        }

        /// <summary>
        /// Works directly on locked memory: it copies the first wid*hei bytes, tests neighbours on
        /// that copy and clears pixels in the bitmap itself. Indexing by i*wid+j needs the stride
        /// to equal wid, as when wid is a multiple of 4.
        /// </summary>
        private unsafe void Contour(BitmapData bmpData, int wid, int hei)
        {
            int Lsum = 1;
            byte[] pTemp = new byte[wid * hei];
            byte* pBuf = (byte*)((void*)bmpData.Scan0);//取得灰度矩阵
            for (int i = 0; i < wid * hei; i++)
                pTemp[i] = pBuf[i];

            for (int i = 1; i < hei - 1; i++)//轮廓提取
            {
                for (int j = 1; j < wid - 1; j++)
                {
                    if (i == 1 || i == hei - 2 || j == 1 || j == wid - 2)//边缘像素改成背景色
                        pBuf[i * wid + j] = 0;
                    else if (pTemp[i * wid + j] != 0)
                    {
                        Lsum = 1;

                        for (int m = -1; m < 2; m++)//m,n取-1,0,1的值分别表示左上，上，右上，左，自已，右，左下，下，右下各个位置。
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)
                                    Lsum *= pTemp[(i + m) * wid + n + j];
                            }

                        if (Lsum != 0)//邻域全为目标即内部点，改为背景色
                        {
                            pBuf[i * wid + j] = 0;
                        }
                    }
                }
            }
        }

        #endregion

        #region 消除干扰点
        //对二值化位图去噪
        private unsafe void Majority(BitmapData bmpData, int wid, int hei)
        {
            // In-place counterpart of the array Majority: counts come from a copy, so updates do
            // not cascade. Unlike the array version, it leaves the outer frame and pixels already
            // 0 as they were in the bitmap.
            int Hsum, i, j;
            //1.拷贝一份数据
            byte[] pTemp = new byte[wid * hei];
            byte* pBuf = (byte*)(bmpData.Scan0 );
            for (int k = 0; k < wid * hei; k++)
                pTemp[k] = pBuf[k];

            for (i = 1; i < hei - 1; i++)
            {
                for (j = 1; j < wid - 1; j++)
                {
                    if (pTemp[i * wid + j] != 0)
                    {
                        Hsum = 0;

                        for (int m = -1; m < 2; m++)
                            for (int n = -1; n < 2; n++)
                            {
                                if (m != 0 || n != 0)//去掉板子外面的噪声
                                    if (pTemp[(i + m) * wid + n + j] != 0) Hsum++;
                            }

                        if (Hsum > 4)
                        {
                            pBuf[i * wid + j] = 255;
                        }
                        else
                        {
                            pBuf[i * wid + j] = 0;//消除干扰点
                        }
                    }
                }
            }
        }
        #endregion
    }
}

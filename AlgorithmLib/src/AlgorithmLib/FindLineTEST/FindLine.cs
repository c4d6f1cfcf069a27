/*
 * Finds one straight edge inside a box of an image and returns it as a segment clipped to that
 * box. Detect crops the box spanned by two points, then grays, blurs and Canny-filters it. It
 * keeps the edge pixels within DValue of the crop's top-left-to-bottom-right diagonal. Hough picks
 * the strongest line through them and flags the pixels near it; Linefitting fits a*y + b*x + c = 0
 * to the flagged ones in full-image coordinates, and Detect clips the result to the box. GetLine
 * and GetPoint expose the lists from the latest Detect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging;
using AForge.Imaging.Filters;
namespace AlgorithmLib.FindLineTEST
{
    class FindLine
    {
        /// <summary>
        /// Largest perpendicular distance, in pixels, at which Hough still flags a point as lying
        /// on its peak line.
        /// </summary>
        private const int TORLERENCE = 3;
        /// <summary>
        /// Clipped line ends in full-image coordinates; empty if no edge pixel survives.
        /// </summary>
        private List<AGPoint> m_lineResult;
        /// <summary>
        /// All kept edge pixels in full-image coordinates, not only the inliers.
        /// </summary>
        private List<AGPoint> m_vPoints;
        private int m_nWidth;
        private int m_nHeight;
        AGPoint p1 = null;
        AGPoint p2 = null;
        /// <summary>
        /// Crop edge mask, one byte per pixel, packed row-major with m_nWidth bytes per row.
        /// </summary>
        byte[] buf_bmp = null;


        /// <summary>
        /// A null image returns at once and keeps earlier results; an exception is printed and
        /// leaves the lists as far as they were built.
        /// </summary>
        public unsafe void Detect(Bitmap image, AGPoint point1,  AGPoint point2, int DValue)
        {
            if (image == null)
            {
                return;
            }
            try
            {
                int delta_r = DValue;
                m_vPoints = new List<AGPoint>();
                m_lineResult = new List<AGPoint>();
                int top = (int)((point1.y < point2.y) ? point1.y : point2.y);
                int bottom, left, right;
                left = (int)((point1.x < point2.x) ? point1.x : point2.x);
                bottom = (int)((point1.y > point2.y) ? point1.y : point2.y);
                right = (int)((point1.x > point2.x) ? point1.x : point2.x);
                // Widen a thin box about its centre to 2*delta_r: x 10 and 12 with DValue 5 give
                // left 6, right 16.
                if (right - left < 2 * delta_r)
                {
                    int centerX = (right + left) / 2;
                    left = centerX - delta_r;
                    right = centerX + delta_r;
                }
                 if(bottom-top < 2*delta_r)
                {
                    int centerY = (bottom + top) / 2;
                    top = centerY - delta_r;
                    bottom = centerY + delta_r;
                }

                // Clamp after widening, since widening can push edges off the image and Clone
                // needs a rectangle inside the bitmap.
                if (top < 0)
                {
                    top = 0;
                }
                if (left < 0)
                {
                    left = 0;
                }
                if (bottom >= image.Height)
                {
                    bottom = image.Height - 1;
                }
                if(right >= image.Width){
                    right = image.Width-1;
                }
                int nheight, nwidth;
                nheight = bottom - top+1;
                nwidth = right - left+1;

                System.Drawing.Bitmap dist = null;

                dist = image.Clone(new Rectangle(left, top, nwidth, nheight), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                if (dist == null)
                {
                    return;
                }

                // Each intermediate bitmap is disposed as soon as the next stage has produced its
                // replacement.
                Bitmap previous = dist;
                dist = Imaging.RGB2Gray.Grayscale(dist);  //读入图像rgb 两色转灰度色
                previous.Dispose();
                GaussianBlur filter_gauss = new GaussianBlur();
                previous = dist;
                dist = filter_gauss.Apply(dist);
                previous.Dispose();

                CannyEdgeDetector cannyEdgeDetect = new CannyEdgeDetector();//边缘检测
                
                previous = dist;
                dist = cannyEdgeDetect.Apply(dist);
                previous.Dispose();

                // Rows are read with data.Stride because locked rows may be padded, while buf_bmp
                // is packed.
                BitmapData data = dist.LockBits(new Rectangle(0, 0, dist.Width, dist.Height), ImageLockMode.ReadWrite, dist.PixelFormat);//寻找整个图像  
                m_nWidth = data.Width;
                m_nHeight = data.Height;
                // The band follows the crop's diagonal from (0,0) to (width-1,height-1), so only
                // edges near the line from the box's top-left to bottom-right corner are kept.
                AGlineRegion lineReg = new AGlineRegion();
                lineReg.dAppendValue = delta_r;

                AGPoint p1 = new AGPoint();

                AGPoint p2 = new AGPoint();
                p1.x = 0;
                p1.y = 0;
                p2.x = m_nWidth - 1;
                p2.y = m_nHeight - 1;
                lineReg.line.Add(p1);
                lineReg.line.Add(p2);
                this.p1 = p1;
                this.p2 = p2;
                
                //检测出的图像每一点
                byte* ptr = (byte*)data.Scan0;       // 图像扫描地址

                //初始化，缓冲区置0
                buf_bmp = new byte[m_nHeight * m_nWidth];
                for (int i = 0; i < m_nHeight * m_nWidth; i++)
                {
                    buf_bmp[i] = 0;
                }

                for (int heightindex = 0; heightindex < m_nHeight; heightindex++)
                {
                    for (int widthindex = 0; widthindex < m_nWidth; widthindex++)
                    {
                        if (InRegion(lineReg, heightindex, widthindex))//该点在搜寻区域内
                        {
                            if(ptr[heightindex * data.Stride + widthindex]!=0)
                            buf_bmp[heightindex * m_nWidth + widthindex] = ptr[heightindex * data.Stride + widthindex];  //记录该边缘点的值
                        }
                    }
                }
                dist.UnlockBits(data);
                dist.Dispose();

                // Coordinates are crop-relative; nFlag starts at 0 and Hough sets it to 1 on
                // inliers.
                List<SListPoint> line = new List<SListPoint>();
                for (int j = 0; j < m_nHeight; j++)
                {
                    for (int k = 0; k < m_nWidth; k++)
                    {
                        if (buf_bmp[j * m_nWidth + k] != 0)
                        {
                            SListPoint temp = new SListPoint();
                            temp.X = k;
                            temp.Y = j;
                            temp.nFlag = 0;
                            temp.dValue = 0;
                            line.Add(temp);
                        }
                    }
                }

                Hough(line, m_nWidth, m_nHeight);//hough变换

                SALinePara param;
                if (line.Count != 0)//存在点
                {
                    // Passing top and left puts the fit in full-image coordinates, matching the
                    // clip bounds below; Hough flags at least the pixels that voted for its peak,
                    // so the fit has points.
                    param = Linefitting(line,top,left);
                    m_vPoints.Clear();
                    for (int i = 0; i < line.Count; i++)
                    {
                        AGPoint pt = new AGPoint();
                        pt.x = line[i].X + left;
                        pt.y = line[i].Y + top;
                        m_vPoints.Add(pt);
                    }
                    double[] Tempx = new double[4];
                    double[] Tempy = new double[4];
                    double vmax = 0;
                    double vmin = 0;
                    int imax = 0;
                    int imin = 0;

                    AGPoint p_0 = new AGPoint();
                    AGPoint p_1 = new AGPoint();
                    p_0.x = 0;
                    p_0.x = 0;
                    p_1.y = 0;
                    p_1.y = 0;
                    m_lineResult.Add(p_0);
                    m_lineResult.Add(p_1);

                    

                    // A b of 0 means a*y + c = 0, a horizontal line, drawn across the box at y =
                    // -c/a.
                    if (param.b == 0)
                    {
                        m_lineResult[0].x = left;
                        m_lineResult[0].y = (int)(-1d * param.c / param.a + 0.5);
                        m_lineResult[1].x = right;
                        m_lineResult[1].y = m_lineResult[0].y;
                    }
                    else
                    {
                        // These are the candidate ends where the line meets y=top, y=bottom,
                        // x=left and x=right; the two with the largest and smallest x are dropped.
                        // Example: y - x = 0 (a 1, b -1, c 0) in left 0, right 10, top 0, bottom
                        // 20 gives x values 0, 20, 0, 10, so indices 1 and 0 are dropped and (0,0)
                        // and (10,10) are kept.
                        Tempx[0] = -1d * (param.c + param.a * top) / param.b;
                        Tempx[1] = -1d * (param.c + param.a * bottom) / param.b;
                        Tempx[2] = left;
                        Tempx[3] = right;
                        Tempy[0] = top;
                        Tempy[1] = bottom;
                        Tempy[2] = -1d * (param.c + param.b * left) / param.a;
                        Tempy[3] = -1d * (param.c + param.b * right) / param.a;
                        vmax = Tempx[0];
                        imax = 0;
                        vmin = Tempx[0];
                        imin = 0;

                        // Strict comparisons keep the first index among equal values.
                        for (int i = 0; i < 4; i++)
                        {
                            if (vmax < Tempx[i])
                            {
                                vmax = Tempx[i];
                                imax = i;
                            }
                            if (vmin > Tempx[i])
                            {
                                vmin = Tempx[i];
                                imin = i;
                            }
                        }
                        int count = 0;
                        for (int i = 0; i < 4; i++)
                        {
                            if (i != imax && i != imin)
                            {
                                // Adding 0.5 before the cast rounds non-negative coordinates to
                                // the nearest pixel.
                                m_lineResult[count].x = (int)(Tempx[i] + 0.5);
                                m_lineResult[count].y = (int)(Tempy[i] + 0.5);
                                count++;
                            }
                        }
                    }
                }


            }
            catch(Exception ex)
            {
                System.Console.WriteLine("异常情况：{0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns the live list, not a copy; it is null before the first Detect on a non-null
        /// image.
        /// </summary>
        public List<AGPoint> GetLine()
        {
            return m_lineResult;
        }

        public List<AGPoint> GetPoint()
        {
            return m_vPoints;
        }


        // 霍夫变换
        private void Hough(List<SListPoint> line,
                                int buf_width, int buf_height)
        {
            int i, j;
            // R is the rounded crop diagonal, which bounds |ρ|, so ρ + R fits 2R+1 bins per angle;
            // a 4x3 crop gives R 5, 11 bins and 1980 cells.
            int m_nMaxRadius = (int)(System.Math.Sqrt((double)(buf_height * buf_height + buf_width * buf_width)) + 0.5);
            int m_nMaxDistance = 2 * m_nMaxRadius + 1;

            // 参数空间
            int[] space = new int[m_nMaxDistance * 180];
            for (i = 0; i < space.Length; i++)
            {
                space[i] = 0;
            }

            // Each point votes once per whole degree 0..179, with ρ = y·cos θ + x·sin θ.
            for (i = 0; i < line.Count; i++)
            {
                for (j = 0; j < 180; j++)
                {
                    int t;
                    t = (int)(line[i].Y * System.Math.Cos((double)j / 180 * Math.PI) + line[i].X * System.Math.Sin((double)j / 180 * Math.PI) + 0.5);
                    t = t + m_nMaxRadius;
                    space[j * m_nMaxDistance + t]++;
                }
            }

            // Scans angle by angle, keeps the first cell with the top count, and turns its bin
            // back into signed ρ.
            int max = 0;
            int best_item = 0, best_distance = 0;
            for (i = 0; i < 180; i++)
            {
                for (j = 0; j < m_nMaxDistance; j++)
                {
                    if (max < space[i * m_nMaxDistance + j])
                    {
                        max = space[i * m_nMaxDistance + j];
                        best_item = i;
                        best_distance = j - m_nMaxRadius;
                    }
                }
            }

            // (cos θ, sin θ) is a unit normal, so the residual is the pixel distance to the peak
            // line.
            for (i = 0; i < line.Count; i++)
            {
                double fabs;
                fabs = (double)System.Math.Abs(line[i].Y * System.Math.Cos((double)best_item / 180 * Math.PI)
                                               + line[i].X * System.Math.Sin((double)best_item / 180 * Math.PI)
                                               - best_distance);
                if (fabs < TORLERENCE)
                {
                    line[i].nFlag = 1;
                }
            }
        }



        /// <summary>
        /// 直线拟合
        /// </summary>
        /// <param name="line"></param>
        private SALinePara Linefitting(List<SListPoint> line,int up,int left)
        {
            // Total least squares over nFlag 1 points: the line runs through their centroid, with
            // its normal along the eigenvector of the smaller eigenvalue of their y/x scatter
            // matrix.
            SALinePara param = new SALinePara();
            param.a = 1;
            param.b = 1;
            param.c = 1;
            int i;
            int hal_ny = 1;
            double xv, yv, tx, ty, mxx, myy, mxy;

            int sum = 0;
            xv = 0.0;
            yv = 0.0;
            int temy = 0;
            int temx = 0;
            tx = 0.0;
            ty = 0.0;
            mxx = 0.0;
            myy = 0.0;
            i = 0;
            while (i < line.Count)
            {
                if (line[i].nFlag == hal_ny)
                {
                    sum++;
                    temy = temy + line[i].Y + up;
                    temx = temx + line[i].X + left;
                }
                i++;
            }
            // xv is the mean y and yv the mean x, both shifted by up and left; with no flagged
            // point both are NaN.
            xv = (double)temy / (double)sum;
            yv = (double)temx / (double)sum;
            i = 0;
            while (i < line.Count)
            {
                if (line[i].nFlag == hal_ny)
                {
                    double a1, b1;
                    a1 = line[i].Y + up - xv;
                    b1 = line[i].X + left - yv;
                    myy = myy + a1 * a1;
                    ty = ty + a1 * b1;
                    mxx = mxx + b1 * b1;
                }
                i++;
            }
            double lamda;
            // lamda is the smaller eigenvalue of [[myy, ty], [ty, mxx]]; (ty, lamda - myy) solves
            // (myy - lamda)u + ty v = 0, and c puts the centroid on the line.
            lamda = (myy + mxx - (double)System.Math.Sqrt((myy - mxx) * (myy - mxx) + 4 * ty * ty)) / 2;
            param.a = ty;
            param.b = lamda - myy;
            param.c = -1 * (lamda - myy) * yv - ty * xv;
            // All three vanish when the flagged points share one y, e.g. a single point at y 7;
            // the fallback a 1, b 0, c -7 is the line y = 7.
            if (param.a == 0 && param.b == 0 && param.c == 0)
            {
                param.a = 1;
                param.c = -1 * xv;
            }
            return param;
        }


        //判断点是否在两线中间区域内
        bool InRegion(AGlineRegion reg, int heightIndex, int widthIndex)
        {
            // Distance from (widthIndex, heightIndex) to the line through reg.line[0] and
            // reg.line[1], as a cross product over the direction length; if the two points
            // coincide, A and B are 0, Dis is NaN and the pixel is rejected.
            double A = reg.line[1].y - reg.line[0].y;
            double B = reg.line[1].x - reg.line[0].x;
            double X0 = reg.line[0].x;
            double Y0 = reg.line[0].y;
            //求出图像像素点到边界线的距离
            double Dis = System.Math.Abs(B * (heightIndex - Y0) - A * (widthIndex - X0)) / System.Math.Sqrt(A * A + B * B);
            if (Dis <= reg.dAppendValue)//点在边界线上
            {
                return true;
            }
            return false;
        }

    }
}

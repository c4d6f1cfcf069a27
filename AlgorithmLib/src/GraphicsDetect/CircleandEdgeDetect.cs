/*
 * Finds a circle in a ring-shaped region of a bitmap and returns its centre and radius in image
 * coordinates. GetCircle crops the square around a given centre to the image bounds, then
 * grayscales, Gaussian-filters and Canny-edges the crop. It keeps edge bytes lying between the
 * inner and outer radius in the shared buffer bmpBuf. HoughCircle then zeroes buffer points that
 * lie far from the best voted circle, and CircleFitting fits a least-squares circle to the points
 * left. The fields carry the crop geometry, the buffer and the tie count between these private
 * steps, so they must run in that order after the crop is set.
 */
using System;
using Imaging;
using System.Drawing;
using System.Drawing.Imaging;
namespace GraphicsDetect
{
    public class CircleandEdgeDetect
    {
        /// <summary>
        /// Result holder that GetCircle fills and returns on every path, including the null-image
        /// and exception paths.
        /// </summary>
        private CircleParam cc = new CircleParam();
        /// <summary>
        /// Width and height of the cropped region; bmpBuf is laid out as hei rows of wid bytes with
        /// no padding.
        /// </summary>
        private int wid;
        private int hei;
        /// <summary>
        /// Top-left of the crop in source-image coordinates, added back to the fitted centre at the
        /// end.
        /// </summary>
        private int Top;
        private int Left;
        private Point m_poCentre;
        private double m_dRadiusIn;
        private double m_dRadiusOut;
        /// <summary>
        /// Number of vote cells tied for the maximum, set as a side effect of the integer Findarr
        /// and read by HoughCircle right after that call.
        /// </summary>
        private int count;
        private Bitmap cImage; //待处理图片
        /// <summary>
        /// Masked edge buffer: nonzero means an edge point in the annulus, in crop coordinates with
        /// index row*wid+column.
        /// </summary>
        unsafe private byte[] bmpBuf;//输入图像指针
        private Point poTemp;
        /// <summary>
        /// Returns a circle with centre (0,0) and radius 0 when image is null or any step throws.
        /// pp is the search centre, and dRadiusIn/dRadiusOut bound the ring whose edge points are
        /// used.
        /// </summary>
        public unsafe CircleParam GetCircle(Bitmap image,Point pp,double dRadiusIn ,double dRadiusOut)
        {
            try
            {
                if (image != null)
                {
                    m_poCentre = pp;//算法中心点
                    m_dRadiusIn = dRadiusIn;//算法内径
                    m_dRadiusOut = dRadiusOut;//算法外径
                    //以算法中心点所切图像大小为算法定义域
                    Top = (int)(pp.Y - dRadiusOut);
                    Left = (int)(pp.X - dRadiusOut);
                    // The crop is a square of side 2*rOut+1 centred on pp, e.g. pp=(50,50),
                    // rOut=10 gives Left=40, Top=40, 21x21.
                    wid = (int)(dRadiusOut * 2 + 1);
                    hei = (int)(dRadiusOut * 2 + 1);
                    // Clipping an edge shrinks the size by the overshoot: pp.Y=5, rOut=10 gives
                    // Top=-5, so hei becomes 21-5=16 and Top becomes 0.
                    if (Top < 0)//边界判定
                    {
                        hei = hei + Top;
                        Top = 0;
                    }
                    if (Left < 0)//边界判定
                    {
                        wid = wid + Left;
                        Left = 0;
                    }
                    // With Height=100, Top=90, hei=21, the sum reaches 111, so hei becomes
                    // 100-90-1=9.
                    if (Top + hei >= image.Height)//边界判定
                    {
                        hei = image.Height - Top - 1; 
                    }
                    if (Left + wid >= image.Width)
                    {
                        wid = image.Width - Left - 1;
                    }
                    // Clone to 24bpp so the grayscale, filter and Canny steps all start from one
                    // known format.
                    Bitmap tempImage1 = image.Clone(new Rectangle(Left, Top, wid, hei), PixelFormat.Format24bppRgb);
                    //算法对该图像进行灰度化，滤波增强，Canny边缘检测，取到边缘点
                    Bitmap tempImage2 = RGB2Gray.Grayscale(tempImage1);
                    tempImage2 = filters.gaussfilter(tempImage2);
                    tempImage2 = Edge.CannyEdge(tempImage2);
                    // The lock stays open until after fitting, because imgPtr is read through it
                    // in the masking loop.
                    BitmapData bmpData = tempImage2.LockBits(new Rectangle(0, 0, tempImage2.Width, tempImage2.Height), ImageLockMode.ReadWrite, tempImage2.PixelFormat);
                    bmpBuf = new byte[wid * hei];
                    Array.Clear(bmpBuf, 0, bmpBuf.Length);
                    byte *imgPtr =(byte *)bmpData.Scan0;
                    //算法掩膜，取出内外径间的边缘点
                    for (int i = 0; i < hei; i++)
                    {
                        for (int j = 0; j < wid; j++)
                        {
                            // Distance is measured in source-image coordinates by adding Top and
                            // Left back to the row and column, so it is comparable with the radii
                            // given relative to pp.
                            double dTemp = Math.Sqrt((i + Top - pp.Y) * (i + Top - pp.Y) + (j + Left - pp.X ) * (j + Left - pp.X));
                            if (dTemp <= m_dRadiusOut && dTemp >= m_dRadiusIn)
                            {
                                // Copies the byte at offset j of row i, using Stride to skip each
                                // row's padding; pixels outside the ring stay 0.
                                bmpBuf[i * wid + j] = imgPtr[i * bmpData.Stride + j];
                            }
                        }
                    }
                    //边缘缺陷去除
                    HoughCircle();//边缘Hough变换，将圆周上的边缘点置为0
                    //调用拟合圆得到圆心，半径
                    CircleParam tempParam = CircleFitting();
                    // CircleFitting works in crop coordinates, X as column and Y as row, so
                    // shifting by Left and Top maps the centre back to the image; the radius needs
                    // no shift.
                    cc.pt.X = tempParam.pt.X + Left;//坐标映射，（算法内根据抠出来的图片坐标关系不一样）
                    cc.pt.Y = tempParam.pt.Y + Top;
                    cc.rad = tempParam.rad;
                    tempImage2.UnlockBits(bmpData);
                    tempImage1.Dispose();
                    tempImage2.Dispose();
                    return cc;
                }
                else
                {
                    cc.pt = new PointF(0, 0);
                    cc.rad = 0;
                    return cc;
                }

            }
            catch
            {
                // Any failure in cropping, filtering or fitting ends up here with the same zero
                // result as a null image.
                cc.pt = new PointF(0, 0);
                cc.rad = 0;
                return cc;
            }
        }
        /// <summary>
        /// Votes for circles near an initial least-squares fit and picks the strongest. It then
        /// clears edge points whose distance from that circle is at or above a data-driven band, so
        /// the final fit ignores stray edges. It returns false, leaving bmpBuf untouched, when no
        /// point falls in the voted radius range.
        /// </summary>
        unsafe private bool HoughCircle()
        {
            CircleParam currParam = CircleFitting();
            //把非0点的坐标存起来
            int nsize = wid * hei;
            int[] pX = new int[nsize];
            int[] pY = new int[nsize];
            int pointCount = 0;
            for (int j = 0; j < hei; j++)
            {
                for (int i = 0; i < wid; i++)
                {
                    if ((int)bmpBuf[j * wid + i]!= 0)
                    {
                        pX[pointCount] = i;
                        pY[pointCount] = j;
                        pointCount++;
                    }
                }
            }
            //霍尔变换参数
            int startx = (int)(currParam.pt.X - 10);
            // Candidate centres form a 20x20 grid offset by -10 from the fitted centre, and radii
            // fall strictly between rad-20 and rad+20.
            int starty = (int)(currParam.pt.Y - 10);
            int countx = 20;
            int countr = 40;
            int maxr = (int)(currParam.rad + 20);
            int minr = (int)(currParam.rad - 20);
            // Accumulator index is row offset m*800 + column offset n*40 + radius offset r. The
            // strict comparisons keep r in 1..39, inside the 40 radius slots.
            int nsizevote = countx * countx * countr;
            int[] pVote = new int[nsizevote];
            for (int i = 0; i < nsizevote; i++) pVote[i] = 0;
            int flag = 0;
            //霍尔变换
            for (int m = 0; m < countx; m++)
            {
                for (int n = 0; n < countx; n++)
                {
                    for (int i = 0; i < pointCount; i++)
                    {
                        int tx = startx + n;
                        int ty = starty + m;
                        int dis = (int)(Math.Sqrt((pY[i] - ty) * (pY[i] - ty) +
                                    (pX[i] - tx) * (pX[i] - tx)) + 0.5);
                        if (dis < maxr && dis > minr)
                        {
                            int r = dis - minr;
                            // Each edge point adds one vote to every grid centre for which its
                            // rounded distance falls in the radius window.
                            pVote[m * countx * countr + n * countr + r]++;
                            flag = 1;
                        }
                    }
                }
            }
            // No vote means no edge point matched any candidate radius.
            if (flag == 0)
            {
                pVote = null;
                pX = null;
                pY = null;
                return false;
            }
            // Every cell equal to the peak is collected into loctemp, and count is set to how many
            // there are.
            int labmax = Max(pVote, nsizevote);
            int[] loctemp = new int[nsizevote];
            int flagloctemp = 0;
            Findarr(pVote, nsizevote, labmax, loctemp, flagloctemp);
            int center_row = 0;
            int center_col = 0;
            int r_flag = 0;
            if (count == 1)
            {
                // Decodes a flat index back into grid offsets, e.g. 2612 = 3*800 + 5*40 + 12 gives
                // row starty+3, column startx+5 and radius minr+12.
                int z = (int)Math.Floor((loctemp[0] * 1.0) / (countr * countx));
                int y = (int)Math.Floor((loctemp[0] - (z * countr * countx) * 1.0) / countr);
                int x = (int)Math.Floor((loctemp[0] - z * countr * countx - y * countr * 1.0));
                center_col = y + startx;
                center_row = z + starty;
                r_flag = (int)(x + minr + 0.5);
            }
            else
            {
                //峰值选择
                int[] prow = new int[count];
                // With several tied peaks, each is decoded the same way, and Peakch picks among
                // them.
                int[] pcol = new int[count];
                int[] pr = new int[count];
                int i;
                for (i = 0; i < count; i++)
                {
                    int z = (int)Math.Floor((loctemp[i] * 1.0) / (countr * countx));
                    int y = (int)Math.Floor((loctemp[i] - (z * countr * countx) * 1.0) / countr);
                    int x = (int)Math.Floor((loctemp[i] - z * countr * countx - y * countr * 1.0));
                    prow[i] = z + starty;
                    pcol[i] = y + startx;
                    pr[i] = (int)(x + minr + 0.5);
                }
                //筛选寻找最佳频数的点
                Peakch(pX, pY, pointCount, prow, pcol, pr, count, out center_row, out center_col, out r_flag);
                prow = null;
                pcol = null;
                pr = null;
            }
            if (pVote != null)
            {
                pVote = null;
            }
            if (loctemp != null)
            {
                loctemp = null;
            }
            //去除圆内外噪点
            double dis_temp;
            double d_max = 0;
            // Histogram of each point's distance from the chosen circle, binned by its whole-pixel
            // part.
            long[] bmp_hist = new long[Math.Max(wid, hei)];
            Array.Clear(bmp_hist, 0, bmp_hist.Length);
            int groupTotal = 0;
            for (int j = 0; j < hei; j++)
            {
                for (int i = 0; i < wid; i++)
                {
                    if (bmpBuf[j * wid + i] !=0)
                    {
                        dis_temp = Math.Sqrt((j - center_row) * (j - center_row) + (i - center_col) *
                            (i - center_col));
                        d_max = Math.Max(Math.Abs(dis_temp-r_flag), d_max);
                        // The bin index is the floor of |distance - radius|, so bin 0 holds points
                        // within one pixel of the circle.
                        bmp_hist[(long)Math.Abs(dis_temp - r_flag)]++;
                        groupTotal++;
                    }
                }
            }
            long s_max = (long)d_max;
            double boundary = 0;
            long group1 = 0;
            // Finds the first bin where the running total reaches 70% of the points. For example,
            // with 100 points and bins 40, 25, 10 the total reaches 75 at bin 2, so boundary is 2.
            // If no bin before s_max reaches 70%, boundary stays 0.
            for (int i = 0; i < s_max; i++)
            {
                group1 = group1 + bmp_hist[i];
                if (group1 >= groupTotal * 0.7)
                {
                    boundary = i;
                    break;
                }
            }
            // The floor of 2 always keeps points that deviate by less than two pixels.
            boundary = Math.Max(boundary, 2);
            for (int j = 0; j < hei; j++)
            {
                for (int i = 0; i < wid; i++)
                {
                    if (bmpBuf[j*wid+i] != 0)
                    {
                        dis_temp = Math.Sqrt((j - center_row) * (j - center_row) + (i - center_col) *
                            (i - center_col));
                        // Points at or beyond the band are treated as noise and cleared, so
                        // CircleFitting sees only the band around the voted circle.
                        if (Math.Abs(dis_temp - r_flag) >= boundary) bmpBuf[j * wid + i] = 0;
                    }
                }
            }
            pX = null;
            pY = null; ;
            bmp_hist = null;
            return true;
            
        }
        /// <summary>
        /// For each tied Hough candidate, this measures the sample standard deviation of the
        /// distances from all edge points to that centre. It then returns row, column and radius
        /// from the first candidate whose spread matches the smallest one.
        /// </summary>
        unsafe private void Peakch(int[]pPointX,int []pPointY,int nCountPoint,int[]prow,int[]pcol,int[]pr,int flagarr,out int peak_row,out int peak_col,out int peak_r)
        {
            double ydim = 0;
            double dis_temp;
            double []vTempX=new double [nCountPoint];
            double []vValue=new double[flagarr];
            peak_row = 0;
            peak_col = 0;
            peak_r = 0;
            // A candidate whose centre matches the real circle gives nearly equal distances to all
            // points, so its spread is small.
            for (int i = 0; i < flagarr; i++)
            {
                for (int j = 0; j < nCountPoint; j++)
                {
                    dis_temp = (pPointX[j] - pcol[i]) * (pPointX[j] - pcol[i]) +
                        (pPointY[j] - prow[i]) * (pPointY[j] - prow[i]);
                    vTempX[j] = Math.Sqrt(dis_temp);
                }
                vValue[i] = Stdev(vTempX,nCountPoint);
            }
            ydim = Min(vValue, flagarr);
            int[] loctemp = new int[flagarr];
            int fortemp = 0;
            // Values within half of (max-min)/20 of the smallest spread count as equal, and
            // loctemp lists them from its start.
            Findarr(vValue, flagarr, ydim, loctemp, fortemp,20);
            peak_row = prow[loctemp[fortemp]];
            peak_col = pcol[loctemp[fortemp]];
            peak_r = pr[loctemp[fortemp]];
            loctemp = null;
            vTempX = null;
            vValue = null;
        }
        /// <summary>
        /// Sample standard deviation over the first n values, dividing by n-1; it reuses Mean for
        /// the centre value.
        /// </summary>
        private double Stdev(double[] x,int n)
        {
            //计算样本方差（n-1）
            double a = 0;
            double stds = 0;
            a = Mean(x,n);
            for (int i = 0; i < n; i++)
            {
                stds = stds + (x[i] - a) * (x[i] - a);
            }
            double y = Math.Sqrt(stds / (n - 1));
            return y;
        }
        /// <summary>
        /// Writes into loc the index of each element equal to label, in ascending order. flagloc is
        /// a value parameter, so the caller learns the match total only through the field count.
        /// </summary>
        private void Findarr(int [ ]array, int c, int label, int []loc, int flagloc)
        {
            //查找数组中减一个数的位置
            flagloc = 0;
            for (int i = 0; i < c; i++)
            {
                if (array[i] == label)
                {
                    loc[flagloc] = i;
                    flagloc++;
                }
            }
            count = flagloc;
        }
        /// <summary>
        /// Writes into lo the indices whose values lie within a tolerance of lab, in ascending
        /// order. flaglo is a value parameter, so the caller's copy stays at its starting value.
        /// </summary>
        private void Findarr(double[] array, int c, double lab, int[] lo, int flaglo,int precision)
        {
            //寻找数组中具有指定值的点
            double max = Max(array, c);
            double min = Min(array, c);
            // Tolerance scales with the spread of the values. For example, a range of 4.0 with
            // precision 20 gives a threshold of 0.2, so only values within 0.1 of lab match; if
            // all values are equal, the threshold is 0 and only exact matches count.
            double threshold = (max - min) / precision;
            flaglo = 0;
            for (int i = 0; i < c; i++)
            {
                if (Math.Abs(array[i] - lab) <= threshold / 2)
                {
                    lo[flaglo] = i;
                    flaglo++;
                }
            }
        }
        /// <summary>
        /// Reads y[0] first, so len must be at least 1; Max does the same.
        /// </summary>
        private double Min(double[] y, int len)
        {
            //计算最小值
            double min = y[0];
            for (int i = 1; i < len; i++)
            {
                min = (min < y[i]) ? min : y[i];
            }
            return min;
        }
        private double Max(double[] a, int len)
        {
            //取得最大值
            double max = a[0];
            for (int i = 1; i < len; i++)
            {
                max = (max > a[i]) ? max : a[i];
            }
            return max;
        }
        private int Max(int[] a, int len)
        {
            //取得最大值
            int max = (int)a[0];
            for (int i = 1; i < len; i++)
            {
                max = (max > a[i]) ? max : a[i];
            }
            return max;
        }
        /// <summary>
        /// Arithmetic mean of the first len values.
        /// </summary>
        private double Mean(double[] a, int len)
        {
            //求点集均值
            double sum = 0;
            double average = 0;
            for (int i = 0; i < len; i++)
            {
                sum = sum + a[i];
            }
            average = (double)sum / len;
            return average;
        }
        /// <summary>
        /// Least-squares algebraic circle fit over all nonzero bmpBuf points. It builds first-,
        /// second- and third-order coordinate means and solves the resulting 2x2 linear system for
        /// the centre by Cramer's rule. With no edge points every mean is 0/0, so the results are
        /// NaN.
        /// </summary>
        unsafe private CircleParam CircleFitting()
        {
            int nCount = 0;
            double fxdim = 0.0;
            double fydim = 0.0;
            double pcxx = 0.0;
            double pcyy = 0.0;
            double pcxy = 0.0;
            double pcxxx = 0.0;
            double pcyyy = 0.0;
            double pcxyy = 0.0;
            double pcxxy = 0.0;
            // Coordinates are divided by sqrt(area/40000), at least 1, to keep the cubic sums
            // smaller. For example, a 400x400 crop gives a factor of 2, and the results are
            // multiplied back by 2 at the end.
            double iResampF = Math.Sqrt((hei*wid)/40000.0);
            iResampF = Math.Max(1,iResampF);
            for (int i = 0; i < hei; i++)
            {
                for (int j = 0; j < wid; j++)
                {
                    if (bmpBuf[i*wid+j] != 0)
                    {
                        double x = j / iResampF;
                        double y = i / iResampF;
                        fxdim = fxdim + x;
                        fydim = fydim + y;
                        pcxx = pcxx + x * x;
                        pcyy = pcyy + y * y;
                        pcxy = pcxy + x * y;
                        pcxxx = pcxxx + x * x * x;
                        pcyyy = pcyyy + y * y * y;
                        pcxyy = pcxyy + x * y * y;
                        pcxxy = pcxxy + x * x * y;
                        nCount++;
                    }
                }
            }
            double fxMid = (double)fxdim / nCount;
            double fyMid = (double)fydim / nCount;
            double pcMidxx = (double)pcxx / nCount;
            double pcMidyy = (double)pcyy / nCount;
            double pcMidxy = (double)pcxy / nCount;
            double pcMidxxx = (double)pcxxx / nCount;
            double pcMidyyy = (double)pcyyy / nCount;
            double pcMidxyy = (double)pcxyy / nCount;
            double pcMidxxy = (double)pcxxy / nCount;
            CircleParam tempParam = new CircleParam();
            // Determinant of the centre system, built from the variances and covariance of x and
            // y; it is near zero when the points are nearly collinear.
            double circleD = 2 * (fxMid * fxMid - pcMidxx) * (fyMid * fyMid - pcMidyy) -
                2 * (fxMid * fyMid - pcMidxy) * (fxMid * fyMid - pcMidxy);
            tempParam.pt.X= (float)(((pcMidxx * fxMid + fxMid * pcMidyy - pcMidxxx - pcMidxyy) * (fyMid * fyMid - pcMidyy) - (
                pcMidyy * fyMid + fyMid * pcMidxx - pcMidyyy - pcMidxxy) * (fxMid * fyMid - pcMidxy)) / circleD);
            tempParam.pt.Y = (float)(((pcMidyy * fyMid + fyMid * pcMidxx - pcMidyyy - pcMidxxy) * (fxMid * fxMid - pcMidxx) - (
                pcMidxx * fxMid + fxMid * pcMidyy - pcMidxxx - pcMidxyy) * (fxMid * fyMid - pcMidxy)) / circleD);
            // Expands to the mean of (x-a)^2+(y-b)^2 over the points, so the radius is the
            // root-mean-square distance from the fitted centre.
            tempParam.rad = Math.Sqrt(tempParam.pt.X*tempParam.pt.X - 2*fxMid*tempParam.pt.X +
                           tempParam.pt.Y*tempParam.pt.Y-2*fyMid*tempParam.pt.Y+pcMidxx+pcMidyy);
            // Undoes the rescaling so the centre and radius are back in crop pixel units.
            tempParam.pt.X = tempParam.pt.X * (float)iResampF;
            tempParam.pt.Y = tempParam.pt.Y * (float)iResampF;
            tempParam.rad = tempParam.rad * iResampF;
            return tempParam;
        }
    }
}

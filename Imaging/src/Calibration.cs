/*
 * Measures a periodic pattern along a straight line in an 8-bit grayscale image and reports its
 * spatial frequency and node positions. Process thresholds the image, houghtrans votes for lines
 * through dark pixels and keeps the pixels on the strongest one, and linefit fits those pixels to
 * set the tilt field angle and a centre point. The thresholded image is rotated by the negated
 * tilt, dark pixels are counted per column in a band around the mapped centre, and the ends of
 * dark runs give the period. If too few runs appear, the line perpendicular to the Hough peak is
 * traced through getmidang and the band analysis is repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    public class Calibration : IAutoCalibration
    {
        /// <summary>
        /// Tilt in radians, written by linefit and getmidang and negated in Process before each
        /// rotation; these methods pass it to one another through this field.
        /// </summary>
        private double angle;
        /// <summary>
        /// Reciprocal of the average spacing between dark-run ends, in runs per pixel of the
        /// rotated image.
        /// </summary>
        private double result;
        /// <summary>
        /// Node positions in source-image coordinates; Process rebuilds this list on each call.
        /// </summary>
        private List<Point> nodelist;
        /// <summary>
        /// Dark pixels on the strongest Hough line, filled by houghtrans and read by linefit;
        /// Process resets it first.
        /// </summary>
        private List<Point> points = new List<Point>(); 
        private double[,] cossin;     
        public Calibration()
        {
            this.result = 0;
            this.angle = 0;
            // Row 0 holds cosines and row 1 sines. Index i stands for i·π/360, half a degree per
            // step, so the 360 entries cover 0 to 179.5 degrees; for example, i = 180 is π/2, with
            // cos 0 and sin 1.
            cossin = new double[2, 360];
            for (int i = 0; i < 360; i++)
            {
                cossin[0, i] = Math.Cos(i * Math.PI / 360);
                cossin[1, i] = Math.Sin(i * Math.PI / 360);
            }
        }
        public List<Point> Nodes
        {
            get { return nodelist; }
        }
        public double Result
        {
            get { return result; }
        }
        /// <summary>
        /// Returns null for anything but 8-bit indexed input. Otherwise it dilates the given
        /// bitmap's pixels in place, so the caller's bitmap is changed, and returns what
        /// Edge.GetContour makes of it.
        /// </summary>
        public static unsafe Bitmap Getline(Bitmap image)//取图的轮廓
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }
            int height = image.Height;
            int width = image.Width;
            BitmapData srcData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image.PixelFormat);
            byte* ptr = (byte*)srcData.Scan0.ToPointer();
            // Copying into a packed buffer drops the stride padding so Dilate can index rows by
            // width.
            byte[] tempsrc = new byte[width * height];
            for (int i = 0;i < height;i++)
            {
                for (int j = 0; j < width; j++)
                {
                    tempsrc[i * width + j] = ptr[i * srcData.Stride + j];
                }
            }
            Dilate(tempsrc,width,height);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    ptr[i * srcData.Stride + j] = tempsrc[i * width + j];
                }
            }
            image.UnlockBits(srcData);
            image = Edge.GetContour(image);
            return image;
        }
        /// <summary>
        /// Grows every 255 pixel into its 3×3 neighbourhood. Reading from image while writing to
        /// temp limits growth to one pixel per call; writing in place would let a pixel set in this
        /// pass spread again. Only non-border pixels are tested, but border pixels can still be set
        /// by an inner neighbour.
        /// </summary>
        private static void Dilate(byte[] image, int width, int height)//膨胀 去除胶片图像中的白色横线
        {
            if (image == null)
            {
                return;
            }
            int i, j, m, n;
            byte[] temp = new byte[width * height];
            for (i = 0; i < width * height; i++)
            {
                temp[i] = image[i];
            }
            for (i = 1; i < height - 1; i++)
            {
                for (j = 1; j < width - 1; j++)
                {
                    if (image[i * width + j] == 255)
                    {
                        for (m = -1; m < 2; m++)
                        {
                            for (n = -1; n < 2; n++)
                            {
                                temp[(i + m) * width + j + n] = 255;
                            }
                        }
                    }
                }
            }
            for (i = 0; i < width * height; i++)
            {
                image[i] = temp[i];
            }
        }
        /// <summary>
        /// Returns false for non-8bpp input, when the fitted centre has a zero coordinate, when the
        /// analysis band leaves the rotated image, when no more than three run ends are found even
        /// after the fallback, or when result comes out 0.
        /// </summary>
        public unsafe bool Process(Bitmap image)//图像处理
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return false;
            }
            nodelist = new List<Point>();
            points = new List<Point>();
            int h = image.Height;
            int w = image.Width;
            
            Point center = new Point();;
            Imaging.Threshold test = new Imaging.Threshold();
            // Entropy thresholding is tried first; if its threshold exceeds 128, the image is
            // thresholded again with BinaryzationType.Custom.
            Bitmap timage = test.GetThreshold(image, BinaryzationType.OneDEntropy);
            if (test.Thresh > 128)
            {
                timage = test.GetThreshold(image, BinaryzationType.Custom);
            }
            byte[] dis = new byte[w * h];
            BitmapData srcData = timage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, timage.PixelFormat);
            //hough变换    
            int houghHeight = (int)Math.Sqrt(w * w + h * h) + 1;//直线离最近角的最远距离
            // pi is the number of accumulator steps per degree, so houghWidth gives 360
            // half-degree angle bins, the same scale as cossin.
            int pi = 2;
            int houghWidth = pi * 180;//直线角度
            // The distance axis spans 2*houghHeight cells because rho runs from about minus to
            // plus the diagonal and is stored shifted by houghHeight. Example: 640×480 has a
            // diagonal of 800, so houghHeight is 801 and there are 1602 distance cells.
            int [,] houghMap = new int [houghWidth,2 * houghHeight];    //hough变换结果    
            int maxAngle = 0;                              //旋转图像的角度
            // The arguments go in swapped order relative to the parameter names: inside
            // houghtrans, houghHeight is the 360-bin angle count and houghWidth is the distance
            // offset.
            houghtrans(srcData, houghMap, houghWidth, houghHeight, ref maxAngle);                                  
            // Works on the points houghtrans just collected, setting angle to the line's tilt and
            // center to the midpoint of its crossings with the image border.
            linefit(points, ref center, w, h);
            if(center.X == 0 || center.Y == 0)
            {
                return false;
            }
            timage.UnlockBits(srcData);     
            //图像旋转
            angle = -angle;
            // Rotates the thresholded image by the negated tilt. The rotated bitmap's own Width
            // and Height are used for the coordinate mapping below.
            Bitmap result2 = BaseFun.RotatIm(timage, angle, true);
            //获取波动段mid的坐标
            BitmapData result2Data = result2.LockBits(new Rectangle(0, 0, result2.Width, result2.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            Point colCenter = new Point();
            byte* result2Ptr = (byte*)result2Data.Scan0.ToPointer();
            // Maps center into the rotated image: take its offset from the source centre, rotate
            // it by angle, then add the rotated image's centre. The +0.5 rounds before the int
            // cast truncates, for non-negative values.
            colCenter.X = (int)((center.X - w / 2) * Math.Cos(angle) - (center.Y - h / 2) * Math.Sin(angle) + result2.Width / 2 + 0.5);
            colCenter.Y = (int)((center.Y - h / 2) * Math.Cos(angle) + (center.X - w / 2) * Math.Sin(angle) + result2.Height / 2 + 0.5);
            // The band is centred on colCenter and spans height/8 rows above and below and width/4
            // columns to each side. Example: a 1000×800 rotated image gives ±100 rows and ±250
            // columns.
            int columnHeight = result2.Height / 8;
            int columnWidth = result2.Width / 4;
            int colMinHeight = colCenter.Y - columnHeight;
            int colMaxHeight = colCenter.Y + columnHeight;
            int colMinWidth = colCenter.X - columnWidth;
            int colMaxWidth = colCenter.X + columnWidth;
            int[] colpixsum = new int[result2Data.Width];
            int maxWidth = result2Data.Width;
            int maxHeight = result2Data.Height;//设置最大值
            // Rejecting a band that leaves the image also keeps the pointer reads below within the
            // bitmap.
            if (colMinHeight < 0 || colMaxHeight >= result2.Height || colMinWidth < 0 || colMaxWidth >= result2.Width)
            {
                return false;
            }
            // Any pixel below 255 is written back as 0 and counted, so colpixsum[x] is the number
            // of dark pixels in column x inside the band; columns outside the band stay 0.
            for (int Yi = colMinHeight; Yi <= colMaxHeight; Yi++)//二值化
            {
                for (int Xi = colMinWidth; Xi <= colMaxWidth; Xi++)
                {
                    if (result2Ptr[Yi * result2Data.Stride + Xi] < 255)
                    {
                        result2Ptr[Yi * result2Data.Stride + Xi] = 0;
                    }
                    else
                    {
                        result2Ptr[Yi * result2Data.Stride + Xi] = 255;
                    }
                     if (result2Ptr[Yi * result2Data.Stride + Xi] == 0)
                     {
                        colpixsum[Xi]++;
                     }
                }
            }
            int sum = 0;
            for (int Xi = colMinWidth; Xi <= colMaxWidth; Xi++)//计算平均灰度
            {                
                sum += colpixsum[Xi];
            }
            // sum becomes the average dark count per column. The band has 2*columnWidth+1 columns,
            // but the divisor is 2*columnWidth.
            sum = sum / (2 * columnWidth);
            int Fluctuation = 0;
            List<int> WaveWidth = new List<int>();
            List<int> WaveWidth1 = new List<int>();
            // Columns below 5/3 of that average become 0, and the others keep only their surplus
            // over it. Example: an average of 30 gives a threshold of 50, so a count of 62 becomes
            // 12 and 45 becomes 0.
            int temp = sum * 5 / 3;
            for (int Xi = 0; Xi < colpixsum.Length; Xi++)
            {
                if (colpixsum[Xi] < temp)
                {
                    colpixsum[Xi] = 0;
                }
                else
                {
                    colpixsum[Xi] = colpixsum[Xi] - temp;
                }
            }
            // A nonzero column followed by a zero one is the last column of a dark run. WaveWidth
            // collects these run ends from left to right, and Fluctuation keeps the last one.
            for (int Xi = colMinWidth; Xi < colMaxWidth; Xi++)
            {
                if (colpixsum[Xi] != 0 && colpixsum[Xi + 1] == 0)
                {
                    WaveWidth.Add(Xi);               
                    Fluctuation = Xi;
                }
            }
            // Too few run ends, so try the line perpendicular to the Hough peak: adding or
            // subtracting 180 bins turns the angle by 90 degrees, for example bin 40 (20°) becomes
            // bin 220 (110°).
            if (WaveWidth.Count <= 3)
            {
                int angleBaodong = 0;
                if (maxAngle + 180 < 360)
                {
                    angleBaodong = maxAngle + 180;
                }
                else
                {
                    angleBaodong = maxAngle - 180;
                }
                int startPos = 0;
                int columnValueMax = 0;
                // Searches the bins up to two steps (one degree) either side for the strongest
                // accumulator cell; its distance becomes startPos and its bin becomes maxAngle. If
                // all these cells are 0, startPos stays 0 and maxAngle keeps its earlier value.
                for (int i = -2; i < 3; i++)
                {
                    int angleTemp = angleBaodong + i;
                    if (angleTemp < 360 && angleTemp >= 0)
                    {
                        for (int j = 0; j < 2 * houghHeight; j++)
                        {
                            if (columnValueMax < houghMap[angleTemp, j])
                            {
                                columnValueMax = houghMap[angleTemp, j];
                                startPos = j - houghHeight; 
                                maxAngle = angleTemp;
                            }
                        }
                    }                    
                }
                // dis is 0 exactly on the pixels whose rounded distance at maxAngle equals
                // startPos, which draws that line, and 255 elsewhere. The angle uses the same
                // half-degree scale as cossin.
                for (int i = 0; i < h; i++)//把图像分割为两段
                {
                    for (int j = 0; j < w; j++)
                    {
                        int tempPos = (int)Math.Round(Math.Cos(maxAngle * Math.PI / houghWidth) * j + Math.Sin(maxAngle * Math.PI / houghWidth) * i);
                        if (startPos == tempPos)
                        {
                            dis[i * w + j] = 0;
                        }
                        else
                        {
                            dis[i * w + j] = 255;
                        }
                    }
                }
                // Replaces center and angle with the midpoint and tilt of the drawn line's first
                // two border crossings. If fewer than two are found, both keep their linefit
                // values.
                getmidang(dis, ref center, w, h);
                angle = -angle;
                // This rotation again starts from the unrotated thresholded image, not from
                // result2.
                Bitmap result5 = BaseFun.RotatIm(timage, angle, true);
                BitmapData result5Data = result5.LockBits(new Rectangle(0, 0, result5.Width, result5.Height), ImageLockMode.ReadWrite, image.PixelFormat);
                byte* result5Ptr = (byte*)result5Data.Scan0.ToPointer();
                colCenter.X = (int)((center.X - w / 2) * Math.Cos(angle) - (center.Y - h / 2) * Math.Sin(angle) + result5.Width / 2 + 0.5);
                colCenter.Y = (int)((center.Y - h / 2) * Math.Cos(angle) + (center.X - w / 2) * Math.Sin(angle) + result5.Height / 2 + 0.5);
                columnHeight = result5.Height / 8;
                columnWidth = result5.Width / 4;
                colMinHeight = colCenter.Y - columnHeight;
                colMaxHeight = colCenter.Y + columnHeight;
                colMinWidth = colCenter.X - columnWidth;
                colMaxWidth = colCenter.X + columnWidth;
                colpixsum = new int[result5Data.Width];
                maxWidth = result5Data.Width;
                maxHeight = result5Data.Height;
                if (colMinHeight < 0 || colMaxHeight >= result5.Height || colMinWidth < 0 || colMaxWidth >= result5.Width)
                {
                    return false;
                }
                for (int Yi = colMinHeight; Yi <= colMaxHeight; Yi++)
                {
                    for (int Xi = colMinWidth; Xi <= colMaxWidth; Xi++)
                    {
                        if (result5Ptr[Yi * result5Data.Stride + Xi] < 255)
                        {
                            result5Ptr[Yi * result5Data.Stride + Xi] = 0;
                        }
                        else
                        {
                            result5Ptr[Yi * result5Data.Stride + Xi] = 255;
                        }
                        if (result5Ptr[Yi * result5Data.Stride + Xi] == 0)
                        {
                            colpixsum[Xi]++;
                        }
                    }
                }
                sum = 0;
                for (int Xi = colMinWidth; Xi <= colMaxWidth; Xi++)
                {
                    sum += colpixsum[Xi];
                }
                sum = sum / (2 * columnWidth);
                Fluctuation = 0;
                WaveWidth.Clear();
                WaveWidth1.Clear();
                // This pass thresholds at the plain average rather than 5/3 of it.
                temp = sum;
                for (int Xi = 0; Xi < colpixsum.Length; Xi++)
                {
                    if (colpixsum[Xi] < temp)
                    {
                        colpixsum[Xi] = 0;
                    }
                    else
                    {
                        colpixsum[Xi] = colpixsum[Xi] - sum;
                    }
                }
                for (int Xi = colMinWidth; Xi < colMaxWidth; Xi++)
                {
                    if (colpixsum[Xi] != 0 && colpixsum[Xi + 1] == 0)
                    {
                        WaveWidth.Add(Xi);
                        Fluctuation = Xi;
                    }
                }            
                result5.UnlockBits(result5Data);
            }
            // Uses the run ends from whichever pass ran last; at least four are needed.
            if (WaveWidth.Count <= 3)
            {
                return false;
            }
            // Collects the column just before each dark run starts, between the first and last run
            // ends, so WaveWidth1[k] comes just before the run that ends at WaveWidth[k+1].
            for (int Xi = (WaveWidth[0] + 1); Xi < Fluctuation; Xi++)
            {
                if (colpixsum[Xi] == 0 && colpixsum[Xi + 1] != 0)
                {
                    WaveWidth1.Add(Xi);
                }
            }
            // Average spacing between run ends, inverted into runs per pixel. Example: ends at
            // 100, 120, 140, 160 and 180 give (180 − 100)/4 = 20 pixels and a result of 0.05.
            result = (double)(Fluctuation - WaveWidth[0]) / (WaveWidth.Count-1);
            result = 1 / result;
            if (result == 0)
            {
                return false;
            }
            int nodexpos = 0;
            Point nodepos = new Point();
            // Each node is the middle of a dark run, halfway between the column before the run
            // starts and the column where it ends; starting at Idx = 1 gives the first two runs no
            // node. The point, on row colCenter.Y, is mapped back to the source image with the
            // inverse of the rotation above, using the rotated size in maxWidth and maxHeight.
            for (int Idx = 1; Idx < WaveWidth1.Count; Idx++)
            {
                nodexpos = (int)Math.Round(WaveWidth[Idx + 1] / 2.000 + WaveWidth1[Idx] / 2.000);
                nodepos.X = (int)((nodexpos - maxWidth / 2) * Math.Cos(angle) +
                    (colCenter.Y - maxHeight / 2) * Math.Sin(angle) + w / 2 + 0.5);
                nodepos.Y = (int)((colCenter.Y - maxHeight / 2) * Math.Cos(angle) -
                    (nodexpos - maxWidth / 2) * Math.Sin(angle) + h / 2 + 0.5);
                nodelist.Add(nodepos);
            }
            result2.UnlockBits(result2Data);
            return true;
        }
        /// <summary>
        /// Hough voting over dark pixels: for each 0 pixel and angle bin k, rho = round(x·cos +
        /// y·sin) plus the offset picks the cell houghMap[k, …] to increment. Images wider than
        /// 1000 pixels vote only from every second row and column.
        /// </summary>
        private unsafe void houghtrans(BitmapData srcdata, int[,] houghMap, int houghHeight, int houghWidth, ref int maxtheta)
        {
            byte* src=(byte*)srcdata.Scan0.ToPointer();
            int jump=1;
            if (srcdata.Width > 1000)
            {
                jump = 2;
            }
            for (int i = 0; i < srcdata.Height; i+=jump)
            {
                for (int j = 0; j < srcdata.Width; j+=jump)
                {
                    if (src[i * srcdata.Stride + j] == 0)
                    {
                        for (int k = 0; k < houghHeight; k++)
                        {
                            int temp = (int)Math.Round(cossin[0,k] * j + cossin[1,k] * i) + houghWidth;
                            if (temp >= 0 && temp < 2 * houghWidth)
                            {
                                houghMap[k, temp]++;
                            }
                        }
                    }
                }
            }
            // The first cell in scan order with the highest count wins, giving maxtheta (the bin)
            // and maxdistant (rho with the offset removed).
            int max = 0;
            int maxdistant = 0;
            maxtheta = 0;
            for (int i = 0; i < houghHeight; i++)
            {
                for (int j = 0; j < houghWidth*2; j++)
                {
                    if (houghMap[i, j] > max)
                    {
                        max = houghMap[i, j];
                        maxtheta = i;
                        maxdistant = j - houghWidth;
                    }
                }
            }
            // This pass visits every pixel, including those skipped by subsampling, and appends to
            // points the dark pixels whose rounded rho at maxtheta equals maxdistant, that is, the
            // pixels on the winning line.
            int val1 = 1;
            for (int i = 0; i < srcdata.Height; i++)
            {
                for (int j = 0; j < srcdata.Width; j++)
                {
                    if (src[i * srcdata.Stride + j] == 0)
                    {
                        val1 = (int)Math.Round(cossin[0, maxtheta] * j + cossin[1, maxtheta] * i);
                        if (maxdistant == val1)
                        {
                            Point point = new Point();
                            point.X = j;
                            point.Y = i;
                            points.Add(point);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Finds the first 0 pixel down the left column, down the right column, along the top row
        /// and along the bottom row (rows scanned from column 1), in that order, and uses the first
        /// two found. center becomes their midpoint and the field angle their tilt, and that angle
        /// is returned; with fewer than two points it returns 0 and changes nothing.
        /// </summary>
        private double getmidang(byte[] dis,ref Point center, int w, int h)
        {
            List<Point> pointlist = new List<Point>();
            Point keypoint = new Point();
            for (int i = 0; i < h; i++)
            {
                if (dis[i * w] == 0)
                {
                    keypoint.X = 0;
                    keypoint.Y = i;
                    pointlist.Add(keypoint);
                    break;
                }
            }
            for (int i = 0; i < h; i++)
            {
                if (dis[i * w + w - 1] == 0)
                {
                    keypoint.X = w - 1;
                    keypoint.Y = i;
                    pointlist.Add(keypoint);
                    break;
                }
            }
            for (int i = 1; i < w; i++)
            {
                if (dis[i] == 0)
                {
                    keypoint.X = i;
                    keypoint.Y = 0;
                    pointlist.Add(keypoint);
                    break;
                }
            }
            for (int i = 1; i < w; i++)
            {
                if (dis[(h - 1) * w + i] == 0)
                {
                    keypoint.X = i;
                    keypoint.Y = h - 1;
                    pointlist.Add(keypoint);
                    break;
                }
            }
            if (pointlist.Count < 2)
            {
                return 0;
            }
            // Each coordinate is halved before adding, so odd values lose their half: X values 7
            // and 10 give 3 + 5 = 8 where the exact midpoint is 8.5.
            center.X = pointlist[0].X / 2 + pointlist[1].X / 2;
            center.Y = pointlist[0].Y / 2 + pointlist[1].Y / 2;
            // Equal X coordinates mean a vertical line, so angle is set to π/2.
            if ((double)pointlist[1].X - (double)pointlist[0].X == 0)
            {
                angle = Math.PI / 2;
            }
            else
            {
                angle = Math.Atan((pointlist[1].Y - (double)pointlist[0].Y) / (pointlist[1].X - (double)pointlist[0].X));
            }
            return angle;
        }
        /// <summary>
        /// Least-squares fit of y = kx + b over points. When the denominator is zero, for example
        /// when all x are equal, the line is taken as vertical: the centre goes to the mean x at
        /// mid-height and angle to π/2.
        /// </summary>
        private double linefit(List<Point> points,ref Point center,int w,int h)
        {          
            List<Point> templist = new List<Point>();
            double k=0;
            double b=0;
            double pointNum = points.Count;
            double sumx = 0;
            double sumy = 0;
            double sumx2 = 0;
            double sumxy = 0;
            for (int i = 0; i < points.Count; i++)
            {
                sumx += points[i].X;
                sumy += points[i].Y;
                sumx2 += points[i].X * points[i].X;
                sumxy += points[i].X * points[i].Y;
            }
            if (pointNum * sumx2 - sumx * sumx == 0)
            {
                center.Y = (int)Math.Round(h/2.0);
                center.X = (int)Math.Round(sumx / pointNum);
                this.angle = Math.PI / 2;
            }
            else
            {
                k = (pointNum * sumxy - sumx * sumy) / (pointNum * sumx2 - sumx * sumx);
                b = (sumy - sumx * k) / pointNum;  
                this.angle = Math.Atan(k);
                // Crossings of the fitted line with the four image borders: left x = 0 (y = dis1),
                // right x = w (y = dis2), top y = 0 (x = dis3y) and bottom y = h (x = dis4x). A
                // crossing outside the image has both its coordinates zeroed so it adds nothing to
                // the sums below, and half the sum of the remaining two gives their midpoint.
                double dis1y = 0;
                double dis1 = b;
                double dis2x = w;
                double dis2 = b + k * dis2x;
                double dis3 = 0;

                double dis3y = - b / k;
                double dis4y = h;
                double dis4x = (dis4y - b) / k;
                if (dis3y < 0 || dis3y > w)
                {
                    dis3y = 0;
                    dis3 = 0;
                }
                if(dis4x < 0 || dis4x > w)
                {
                    dis4x = 0;
                    dis4y  = 0;
                }
                if (dis1 < 0 || dis1 > h)
                {
                    dis1 = 0;
                    dis1y = 0;
                }
                if (dis2 < 0 || dis2 > h)
                {
                    dis2 = 0;
                    dis2x = 0;
                }
                // Example: k = 0.5, b = 10, w = h = 100. The left crossing (0, 10) and right
                // crossing (100, 60) are kept, while the top (x = −20) and bottom (x = 180) are
                // dropped, so center = (50, 35).
                center.X = (int)Math.Round((dis1y + dis2x + dis3y + dis4x)/2.0);
                center.Y = (int)Math.Round(dis1 / 2.0  + dis2 / 2.0  + dis3 / 2.0 + dis4y / 2.0  );                
            }
            return this.angle;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    /// <summary>
    /// ImageProcessing:Image Positon
    /// File name: Imaging_Calibration.cs
    /// Description: To get middle position of image
    /// Function List: 
    ///     1. public bool Proccese(Bitmap image);//call this to process
    ///     2. public double Result{get;}         //get the result
    /// </summary>
    public class Calibration : IAutoCalibration
    {           
        // points data container 
        List<Point> points = new List<Point>();

        // angle  value
        double angle;

        /// <summary>
        /// Reciprocal of the mean spacing in pixels between stripe edges; 0 until a successful run.
        /// </summary>
        double result;

        // for debug only
        List<Point> nodelist;

        // for accelerate
        double[,] cossin;

        /// <summary>
        /// constructor
        /// </summary>
        public Calibration()
        {
            result = 0;
            angle = 0;
            // Table covers 0..359 in half-degree steps (i * PI / 360), i.e. angles 0 to just under
            // 180 degrees, matching the Hough map height of 2 * 180.
            cossin = new double[2, 360];
            for (int i = 0; i < 360; i++)
            {
                cossin[0, i] = Math.Cos(i * Math.PI / 360);
                cossin[1, i] = Math.Sin(i * Math.PI / 360);

            }
        }
        /// <summary>
        ///  for debug only
        /// </summary>
        public List<Point> Nodes
        {
            get
            {
                return nodelist;
            }
        }

        /// <summary>
        /// the result
        /// </summary>
        public double Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Insp position calculate
        /// </summary>
        /// <param name="image">to be processed</param>
        /// <returns></returns>
        public unsafe bool Proccese(Bitmap image)
        {
            // check pixelFormat
            if (image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                return false;
            }
            
            nodelist = new List<Point>();
            int height = image.Height;
            int width = image.Width;
            Point pt;
            pt = new Point(0,0);

            try
            {
                Threshold t = new Threshold();
                // Threshold and BinaryzationType are used here as given; when the first threshold
                // is above 128 a second kind is tried.
                Bitmap img = t.GetThreshold(image, BinaryzationType.OTSU_L);
                if (t.Thresh > 128)
                {
                    img = t.GetThreshold(image, BinaryzationType.OTSU_G);
                }

                byte[] lineImage = new byte[width * height];

                // lock for speed up
                BitmapData bmpData = img.LockBits(new Rectangle(0, 0, width, height),
                    System.Drawing.Imaging.ImageLockMode.ReadWrite, img.PixelFormat);

                // for houghtransform
                int maxRadius = (int)Math.Sqrt(width * width + height * height) + 1;
                int angleScale = 2;
                // Two bins per degree, so theta index m corresponds to m / 2 degrees.
                int houghmapHeight = angleScale * 180;
                // create map to vote
                int[,] houghMap = new int[houghmapHeight, 2 * maxRadius];
                int theta = 0;
                // get lines
                houghtrans(bmpData, houghMap, houghmapHeight, maxRadius, ref theta);

                //angle fit
                linefit(this.points, ref pt, width, height);
                // A centre on either zero axis is taken as failure, which also rejects a genuine
                // centre on column 0 or row 0.
                if (pt.X == 0 || pt.Y == 0)
                {
                    return false;
                }
                
                img.UnlockBits(bmpData);

                // Sign flipped before rotation so the line becomes horizontal; the same sign is
                // used in the centre transform below.
                angle = -angle;
                Bitmap preImage = BaseFun.RotatIm(img, angle, true);
                Rectangle preRectangle = new Rectangle(0, 0, preImage.Width, preImage.Height);
                BitmapData dataCheck = preImage.LockBits(preRectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
                Point bestCenter;
                bestCenter = new Point(0, 0);
                byte* ptrCheck = (byte*)dataCheck.Scan0.ToPointer();
                // Maps the centre from the original image into the rotated one by rotating about
                // the image centres and rounding with + 0.5.
                bestCenter.X = (int)((pt.X - width / 2) * Math.Cos(angle) - (pt.Y - height / 2) * Math.Sin(angle) + preImage.Width / 2 + 0.5);
                bestCenter.Y = (int)((pt.Y - height / 2) * Math.Cos(angle) + (pt.X - width / 2) * Math.Sin(angle) + preImage.Height / 2 + 0.5);

                //precheck box
                int preheight = preImage.Height / 8;
                int prewidth = preImage.Width / 4;
                int top = bestCenter.Y - preheight;
                int bottom = bestCenter.Y + preheight;
                int left = bestCenter.X - prewidth;
                int right = bestCenter.X + prewidth;
                int[] preSum = new int[dataCheck.Width];

                int dataCheckWidth = dataCheck.Width;
                int dataCheckHeght = dataCheck.Height;

                // The box must lie fully inside the rotated image, since the loops below index it
                // directly.
                if (top < 0 || bottom > preImage.Height || left < 0 || right > preImage.Width)
                {
                    return false;
                }
               
                int i,j;
                for (i = top; i <= bottom; i++)
                {
                    for (j = left; j <= right; j++)
                    {
                        // Any non-255 pixel counts as dark; preSum[j] is the number of dark pixels
                        // in column j of the box.
                        if (ptrCheck[i * dataCheck.Stride + j] < 255)
                        {
                            ptrCheck[i * dataCheck.Stride + j] = 0;
                        }
                        else
                        {
                            ptrCheck[i * dataCheck.Stride + j] = 255;
                        }
                        if (ptrCheck[i * dataCheck.Stride + j] == 0)
                        {
                            preSum[j]++;
                        }
                    }
                }
                int preMid = 0;
                for (i = left; i <= right; i++)
                {
                    preMid += preSum[i];
                }
                // Average dark count per column over the box width.
                preMid /= (2 * prewidth);

                int checkJIndex = 0;
                List<int> checkJin = new List<int>();
                List<int> checkJOut = new List<int>();
                // Columns below 5/3 of the average are zeroed; the rest keep only the excess, so
                // only strong stripe columns stay non-zero.
                int thre = 5 * preMid / 3;
                for (i = 0; i < preSum.Length; i++)
                {
                    if (preSum[i] < thre)
                    {
                        preSum[i] = 0;
                    }
                    else
                    {
                        preSum[i] -= thre;
                    }
                }
                for (i = left; i < right; i++)
                {
                    // Records each column where a non-zero run ends; checkJIndex ends as the last
                    // such column.
                    if (preSum[i] != 0 && preSum[i+1] == 0)
                    {
                        checkJin.Add(i);
                        checkJIndex = i;
                    }
                }

                // Three or fewer stripe ends: retry with the perpendicular direction (theta
                // shifted by 180 bins = 90 degrees), searching plus or minus 2 bins around it.
                if (checkJin.Count <= 3)
                {
                    int ang = theta + 180 < 360 ? theta + 180 : theta - 180;
                    int index = 0;
                    int max = 0;
                    for (int k = -2; k < 3; k++)
                    {
                        int ag = ang + k;
                        if (ag < 360 && ag >= 0)
                        {
                            for (int d = 0; d < 2 * maxRadius; d++)
                            {
                                if (max < houghMap[ag, d])
                                {
                                    max = houghMap[ag, d];
                                    index = d - maxRadius;
                                    theta = ag;
                                }
                            }
                        }
                    }

                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            // Redraws the chosen Hough line as black pixels in lineImage so
                            // getmidang can find where it meets the image borders.
                            int pd = (int)Math.Round(Math.Cos(theta * System.Math.PI / houghmapHeight) * x + Math.Sin(theta * Math.PI / houghmapHeight) * y);
                            if (index == pd)
                            {
                                lineImage[y * width + x] = 0;
                            }
                            else
                            {
                                lineImage[y * width + x] = 255;
                            }
                        }
                    }
                    getmidang(lineImage, ref pt, width, height);

                    angle = -angle;

                    //preprocess
                    Bitmap preImg = BaseFun.RotatIm(img, angle, true);
                    Rectangle preRect = new Rectangle(0, 0, preImg.Width, preImg.Height);
                    BitmapData preData = preImg.LockBits(preRect, System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);

                    byte* preptr = (byte*)preData.Scan0.ToPointer();
                    bestCenter.X = (int)((pt.X - width / 2) * Math.Cos(angle) - (pt.Y - height / 2) * Math.Sin(angle) + preImg.Width / 2 + 0.5);
                    bestCenter.Y = (int)((pt.Y - height / 2) * Math.Cos(angle) + (pt.X - width / 2) * Math.Sin(angle) + preImg.Height / 2 + 0.5);

                    preheight = preImg.Height / 8;
                    prewidth = preImg.Width / 4;
                    top = bestCenter.Y - preheight;
                    bottom = bestCenter.Y + preheight;
                    left = bestCenter.X - prewidth;
                    right = bestCenter.X + prewidth;
                    preSum = new int[preData.Width];
                    dataCheckWidth = preData.Width;
                    dataCheckHeght = preData.Height;


                    if (top < 0 || bottom > preImg.Height || left < 0 || right > preImg.Width)
                    {
                        return false;
                    }

                    for (i = top; i <= bottom; i++)
                    {
                        for (j = left; j <= right; j++)
                        {
                            if (preptr[i * preData.Stride + j] < 255)
                            {
                                preptr[i * preData.Stride + j] = 0;
                            }
                            else
                            {
                                preptr[i * preData.Stride + j] = 255;
                            }
                            if (preptr[i * preData.Stride + j] == 0)
                            {
                                preSum[j]++;
                            }
                        }
                    }
                    preMid = 0;
                    for (i = left; i <= right; i++)
                    {
                        preMid += preSum[i];
                    }
                    preMid /= (2 * prewidth);

                    checkJIndex = 0;
                    checkJin.Clear();
                    checkJOut.Clear();
                    // The retry uses a looser threshold equal to the plain average.
                    thre = preMid;
                    for (i = 0; i < preSum.Length; i++)
                    {
                        if (preSum[i] < thre)
                        {
                            preSum[i] = 0;
                        }
                        else
                        {
                            preSum[i] -= thre;
                        }
                    }
                    for (i = left; i < right; i++)
                    {
                        if (preSum[i] != 0 && preSum[i + 1] == 0)
                        {
                            checkJin.Add(i);
                            checkJIndex = i;
                        }
                    }
                    preImg.UnlockBits(preData);
                }

                if (checkJin.Count <= 3)
                {
                    return false;
                }

                for (int k = checkJin[0] + 1; k < checkJIndex; k++)
                {
                    if (preSum[k] == 0 && preSum[k + 1] != 0)
                    {
                        checkJOut.Add(k);
                    }
                }
                // Mean spacing = span from the first to the last stripe end divided by the gaps;
                // e.g. ends at 100 and 400 with 4 ends give 100 px, so result = 0.01.
                result = (double)(checkJIndex - checkJin[0]) / (checkJin.Count - 1);
                result = 1 / result;
                if (result == 0)
                {
                    return false;
                }
                int checkx=0;
                Point tmp;
                tmp = new Point();
                // Node points are midpoints between a stripe end and the next stripe start, mapped
                // back into original image coordinates for debugging.
                for (i = 1; i < checkJOut.Count; i++)
                {
                    checkx = (int)Math.Round(checkJin[i + 1] / 2.0 + checkJOut[i] / 2.0);
                    tmp.X = (int)((checkx - dataCheckWidth / 2) * Math.Cos(angle) + (bestCenter.Y - dataCheckHeght / 2) * Math.Sin(angle) + width / 2 + 0.5);
                    tmp.Y = (int)((bestCenter.Y - dataCheckHeght / 2) * Math.Cos(angle) - (checkx - dataCheckWidth / 2) * Math.Sin(angle) + height / 2 + 0.5);
                    nodelist.Add(tmp);
                }
                preImage.UnlockBits(dataCheck);
            }
            catch (Exception e)
            {
                Console.WriteLine("error!", e.Message);
            }
            return true;
        }

        /// <summary>
        /// Votes every black pixel into houghMap, stores the strongest theta bin in maxtheta, and
        /// adds all black pixels on that line to points. Images wider than 10000 are sampled every
        /// second pixel while voting.
        /// </summary>
        private unsafe void houghtrans(BitmapData srcdata, int[,] houghMap, int houghHeight, int houghWidth, ref int maxtheta)
        {
            // index
            int i, j;
            int temp;

            byte* ptr = (byte*)srcdata.Scan0.ToPointer();

            int sample = 1;

            if (srcdata.Width > 10000)
            {

                sample = 2;
            }
            // hough
            i = 0;
            while (i < srcdata.Height)
            {

                j = 0;

                while (j < srcdata.Width)
                {

                    if (ptr[i * srcdata.Stride + j] == 0)
                    {
                        for (int m = 0; m < houghHeight; m++)
                        {
                            // Rho is shifted by houghWidth so it indexes from 0; votes outside the
                            // map are dropped.
                            int n = (int)Math.Round(cossin[0, m] * j + cossin[1, m] * i) + houghWidth;
                            if (n >= 0 && n < 2 * houghWidth)
                            {
                                houghMap[m, n]++;
                            }
                        }
                    }
                    j = j + sample;
                }
                i = i + sample;
            }

            // find the line
            int max = 0;
            int temp_i = 0;
            maxtheta = 0;//index
            for (i = 0; i < houghHeight; i++)
            {
                for (j = 0; j < 2 * houghWidth; j++)
                {
                    if (houghMap[i, j] > max)
                    {
                        max = houghMap[i, j];
                        maxtheta = i;
                        temp_i = j - houghWidth;
                    }
                }

            }

            for (i = 0; i < srcdata.Height; i++)
            {
                for (j = 0; j < srcdata.Width; j++)
                {
                    if (ptr[i * srcdata.Stride + j] == 0)
                    {
                        temp = (int)Math.Round(cossin[0, maxtheta] * j + cossin[1, maxtheta] * i);

                        if (temp_i == temp)
                        {
                            Point p;
                            p = new Point();
                            p.X = j;
                            p.Y = i;
                            this.points.Add(p);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get mid position of the image 
        /// caculated by two^mid points of the horizontalline and vertical line of the image
        /// </summary>
        /// <param name="dis">image data</param>
        /// <param name="center">output param,mid dot</param>
        /// <param name="w">width</param>
        /// <param name="h">hight</param>
        /// <returns></returns>
        private double getmidang(byte[] dis, ref Point center, int w, int h)
        {
            List<Point> pf1 = new List<Point>();
            Point pf;
            pf = new Point();
            int i;
            for (i = 0; i < h; i++)
            {
                if (dis[i * w] == 0)
                {
                    pf.X = 0;
                    pf.Y = i;
                    pf1.Add(pf);
                    break;
                }

            }
            for (i = 0; i < h; i++)
            {
                if (dis[i * w + w - 1] == 0)
                {
                    pf.X = w - 1;
                    pf.Y = i;
                    pf1.Add(pf);
                    break;
                }

            }
            for (i = 1; i < w; i++)
            {
                if (dis[i] == 0)
                {
                    pf.X = i;
                    pf.Y = 0;
                    pf1.Add(pf);
                    break;
                }

            }
            for (i = 1; i < w; i++)
            {
                if (dis[(h - 1) * w + i] == 0)
                {
                    pf.X = i;
                    pf.Y = h - 1;
                    pf1.Add(pf);
                    break;
                }

            }
            if (pf1.Count < 2)
            {
                return 0;
            }
            else
            {
                // Each coordinate is halved before adding, so integer division can lose up to 1
                // pixel.
                center.X = pf1[0].X / 2 + pf1[1].X / 2;
                center.Y = pf1[0].Y / 2 + pf1[1].Y / 2;
            }

            if (pf1[1].X - pf1[0].X == 0)
            {
                angle = Math.PI / 2;
                return angle;
            }
            double i1 = (double)(pf1[1].Y - pf1[0].Y) / (double)(pf1[1].X - pf1[0].X);
            angle = Math.Atan(i1);

            return angle;


        }

        /// <summary>
        /// Least-squares fit y = k + b x through the line points; sets the angle field and returns
        /// it. With no points n is 0 and the results become NaN.
        /// </summary>
        private double linefit(List<Point> points, ref Point center, int w, int h)
        {
            double k = 0.0, b = 0.0, n;
            double ex = 0.0, ey = 0.0, exx = 0.0, exy = 0.0;

            n = points.Count;
            for (int i = 0; i < points.Count; i++)
            {
                ex = ex + points[i].X;
                ey = ey + points[i].Y;

                exx = exx + points[i].X * points[i].X;
                exy = exy + points[i].X * points[i].Y;
            }
            // A zero denominator means every x is the same (vertical line), so the centre is the
            // mean x at mid height.
            if ((double)(n * exx - ex * ex) == 0)
            {
                center.Y = (int)Math.Round((double)h / 2);
                center.X = (int)Math.Round(ex / n);
                angle = Math.PI / 2;
            }
            else
            {
                b = (double)(n * exy - ex * ey) / (n * exx - ex * ex);
                k = (ey - ex * b) / n;


                angle = Math.Atan(b);



                double X1,Y1,Y2,X2,Y3,X3,X4,Y4;

                X1 = 0;
                Y1 = k;
                Y2 = k + b * w;
                X2 = w;
                Y3 = 0;
                X3 = -k / b;
                Y4 = h;
                X4 = (Y4 - k) / b;
                // Intersections with the four image borders that fall outside the image are
                // zeroed, so the sum divided by 2 averages the two valid ones.
                if (X3 < 0 || X3 > w)
                {
                    X3 = 0;
                    Y3 = 0;
                }
                if (X4 < 0 || X4 > w)
                {
                    X4 = 0;
                    Y4 = 0;
                }
                if (Y1 < 0 || Y1 > h)
                {
                    Y1 = 0;
                    X1 = 0;
                }
                if (Y2 < 0 || Y2 > h)
                {
                    Y2 = 0;
                    X2 = 0;
                }
                center.X = (int)Math.Round((X1 + X2 + X3 + X4) / 2);
                center.Y = (int)Math.Round(Y1 / 2 + Y2 / 2 + Y3 / 2 + Y4 / 2);


            }
            return angle;
        }


    }
}

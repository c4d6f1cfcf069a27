/*
 * Extracts edges or boundaries from Format8bppIndexed bitmaps in four independent ways. Each
 * method returns a new 8bpp bitmap of the same size, or null for other formats. Each one locks
 * source and result, walks raw index bytes through unsafe pointers with Stride as the row offset,
 * and unlocks both before returning. GetbwEdge hollows out white regions of a 0/255 image and
 * thins the outline that remains. GetgrayEdge convolves with a 5x5 Laplacian-style kernel.
 * CannyEdge passes the image through filters.gaussfilter, then applies Sobel gradients,
 * non-maximum suppression and two thresholds derived from the image. GetContour keeps foreground
 * pixels that have two to six foreground neighbours.
 */
namespace Imaging
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    public class Edge
    {
        /// <summary>
        ///二值化图像边缘提取 用fill算法边界跟踪，然后比较8邻域的方向
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static unsafe Bitmap GetbwEdge(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }

            int height = image.Height;
            int width = image.Width;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            BitmapData sourceData = image.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                image.PixelFormat);

            BitmapData resultData = result.LockBits(
              new Rectangle(0, 0, width, height),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              result.PixelFormat);

            byte* ptrsrc = (byte*)sourceData.Scan0.ToPointer();
            byte* ptrres = (byte*)resultData.Scan0.ToPointer();

            // The result starts as a byte-for-byte copy that includes row padding. Both bitmaps
            // share width and format, so their strides match and the copy lines up row for row;
            // the neighbour reads below rely on the same fact when they index the source with
            // resultData.Stride.
            for (int i = 0; i < sourceData.Stride * height; i++)
            {
                ptrres[i] = ptrsrc[i];
            }

            int sum = 0;
           
            for (int i = 1; i < height - 1; i++)// 用FILL算法进行边界跟踪
            {
                for (int j = 1; j < width - 1; j++)
                {
                    // Pixels on the ring one step in from the border are forced to 0, and the else
                    // branch then only runs where its 3x3 window stays inside the image. The
                    // outermost ring keeps its copied values.
                    if (i == 1 || i == height - 2 || j == 1 || j == width - 2)
                    {
                        ptrres[i * resultData.Stride + j] = 0;
                    }
                    else if (ptrsrc[i * sourceData.Stride + j] == 255)
                    {//查找目标点，迭代判断像素是否是边界
                        // The neighbours are multiplied, so any black neighbour makes the product
                        // 0. For 0/255 input every factor is odd, so the product stays nonzero
                        // even when it wraps past int range. A nonzero product means all eight
                        // neighbours are set, so the pixel is interior and gets cleared, which
                        // leaves only pixels that touch the background.
                        sum = 1;
                        for (int k = -1; k < 2; k++)
                        {
                            for (int n = -1; n < 2; n++)
                            {
                                if (k != 0 || n != 0)
                                {
                                    sum *= ptrsrc[(i + k) * resultData.Stride + j + n];
                                }
                            }
                        }
                        
                        if (sum != 0)
                        {
                            ptrres[i * resultData.Stride + j] = 0;
                        }
                    }
                }
            }
            
            int srcHeight = height;//对边界进行细化
            int srcWidth = width;
            int[,] pixel = new int[3, 3];
            
            // Thinning runs in place on the result in row-major order, so a pixel cleared here
            // already counts as background when its right and lower neighbours are tested.
            for (int i = 1; i < srcHeight - 1; i++)
            {
                for (int j = 1; j < srcWidth - 1; j++)
                {
                    if (ptrres[i * resultData.Stride + j] == 255)//当前点为目标点
                    {
                        for (int m = -1; m < 2; m++)
                        {
                            for (int n = -1; n < 2; n++)
                            {
                                pixel[m + 1, n + 1] = ptrres[(i + m) * resultData.Stride + j + n];//取3*3区域
                            }
                        }
                        // Two set 4-neighbours at right angles (for example above and left) are
                        // diagonal to each other, so they stay 8-connected without the current
                        // pixel, and removing it turns a thick staircase into a one-pixel line. A
                        // full side of three set pixels likewise means the current pixel only
                        // thickens an existing straight run.
                        if ((pixel[0, 1] == 255 && pixel[1, 0] == 255) || (pixel[0, 1] == 255 && pixel[1, 2] == 255)
                            || (pixel[1, 0] == 255 && pixel[2, 1] == 255) || (pixel[2, 1] == 255 && pixel[1, 2] == 255))
                        {
                            //如果当前点的上点和左点或者上点和右点，左点和下点，右点和下点 都为目标点（255），
                            //则当前点赋为0
                            ptrres[i * resultData.Stride + j] = 0;
                        }
                        else if ((pixel[0, 0] == 255 && pixel[0, 1] == 255 && pixel[0, 2] == 255)
                                || (pixel[2, 0] == 255 && pixel[2, 1] == 255 && pixel[2, 2] == 255)
                                || (pixel[0, 0] == 255 && pixel[1, 0] == 255 && pixel[2, 0] == 255)
                                || (pixel[0, 2] == 255 && pixel[1, 2] == 255 && pixel[2, 2] == 255))
                        {
                            //如果当前点的某一侧三点都为目标点，则当前点赋为0
                            ptrres[i * resultData.Stride + j] = 0;
                        }
                    }
                }
            }

            image.UnlockBits(sourceData);
            result.UnlockBits(resultData);

            return result;
        }
        
        /// <summary>
        /// 用拉普拉斯边缘检测
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe static Bitmap GetgrayEdge(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }

            int height = image.Height;
            int width = image.Width;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            BitmapData sourceData = image.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                image.PixelFormat);

            BitmapData resultData = result.LockBits(
              new Rectangle(0, 0, width, height),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              result.PixelFormat);

            byte* ptrsrc = (byte*)sourceData.Scan0.ToPointer();
            byte* ptrres = (byte*)resultData.Scan0.ToPointer();
            // The weights around the -8 centre sum to about 7.9992, so the kernel nearly cancels
            // on uniform areas and responds where intensity bends.
            double[,] laplaceArray = new double[5, 5] { { 0.0225, 0.2049, 0.4203, 0.2049, 0.0225 }, 
                                                        { 0.2049, 1.0821, 0.0651, 1.0821, 0.2049 },
                                                        { 0.4203, 0.0651, -8, 0.0651, 0.4203 }, 
                                                        { 0.2049, 1.0821, 0.0651, 1.0821, 0.2049 },
                                                        { 0.0225, 0.2049, 0.4203, 0.2049, 0.0225 } };
            
            // Starting and stopping two pixels in keeps the 5x5 window inside the image; the
            // result's two-pixel border is never written by this loop.
            for (int i = 2; i < height - 2; i++)
            {
                for (int j = 2; j < width - 2; j++)
                {
                    int temp = 0;
                    for (int k = -2; k <= 2; k++)
                    {
                        for (int n = -2; n <= 2; n++)
                        {
                            // The integer division by 8 below truncates toward zero before the
                            // clamp: a sum of 405 becomes 50 and a sum of -7 becomes 0.
                            temp += (int)(ptrsrc[(i + k) * sourceData.Stride + j + n] * laplaceArray[2 + k, 2 + n]);
                        }
                    }
                    // Values outside 0..255 after the divide are clamped, so a flat area (a small
                    // negative sum from the truncated products) comes out 0.
                    ptrres[i * resultData.Stride + j] = (byte)Math.Max(0, Math.Min(255, temp / 8));
                }
            }

            image.UnlockBits(sourceData);
            result.UnlockBits(resultData);
            return result;
        }
        
        /// <summary>
        /// canny边缘检测
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe static Bitmap CannyEdge(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }

            int height = image.Height;
            int width = image.Width;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // image is reassigned to the bitmap returned by filters.gaussfilter, so the lock and
            // the final UnlockBits act on that bitmap. width and height were read before the call
            // and are used for its lock rectangle.
            image = filters.gaussfilter(image);

            BitmapData srcBmpData = image.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                image.PixelFormat);

            BitmapData resultBmpData = result.LockBits(
              new Rectangle(0, 0, width, height),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              result.PixelFormat);

            byte* ptrsrc = (byte*)srcBmpData.Scan0.ToPointer();
            byte* ptrres = (byte*)resultBmpData.Scan0.ToPointer();
            // Copying into a packed array drops Stride padding so pixels can be indexed as
            // i*width+j. The extra row of slack keeps the (i+1) reads on the last row inside the
            // array.
            byte[] src = new byte[(width + 1) * (height + 1)];

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    src[i * width + j] = ptrsrc[i * srcBmpData.Stride + j];
                }
            }

            // These starting values are replaced by thresholds computed from the gradient
            // statistics further down.
            byte topThreshold = 100;
            byte lowThreshold = 20;
            byte[] theta = new byte[width * height];
            // M is indexed [x, y], the reverse of the row-major byte arrays around it.
            float[,] M = new float[width, height];
            float maxM = float.NegativeInfinity;
            // This factor converts the radians returned by Math.Atan into degrees.
            double changeAngle = 180 / Math.PI;

            for (int i = 1; i < height; i++)
            {
                for (int j = 1; j < width; j++)
                {
                    // In these Sobel gradients, gradient_x is the right column minus the left and
                    // gradient_y is the top row minus the bottom, with the middle row or column
                    // weighted 2.
                    double gradient_x = src[(i - 1) * width + j + 1] + src[(i + 1) * width + j + 1]
                            - src[(i - 1) * width + j - 1] - src[(i + 1) * width + j - 1]
                            + 2 * (src[i * width + j + 1] - src[i * width + j - 1]);
                    double gradient_y = src[(i - 1) * width + j - 1] + src[(i - 1) * width + j + 1]
                            - src[(i + 1) * width + j - 1] - src[(i + 1) * width + j + 1]
                            + 2 * (src[(i - 1) * width + j] - src[(i + 1) * width + j]);
                    M[j, i] = (float)Math.Sqrt(gradient_x * gradient_x + gradient_y * gradient_y);
                    if (M[j, i] > maxM)
                    {
                        maxM = M[j, i];
                    }

                    double angles;
                    // A zero gradient_x means a vertical gradient (90), unless gradient_y is also
                    // zero, in which case the direction is set to 0.
                    if (gradient_x == 0)
                    {
                        angles = (gradient_y == 0) ? 0 : 90;
                    }
                    else
                    {
                        double temparg = gradient_y / gradient_x;
                        // A negative ratio folds into 90..180 degrees as 180 minus its arctangent.
                        // For example, gradient_x 10 and gradient_y -10 give 180-45 = 135, while
                        // 10 and 10 give 45.
                        if (temparg < 0)
                        {
                            angles = 180 - Math.Atan(-temparg) * changeAngle;
                        }
                        else
                        {
                            angles = Math.Atan(temparg) * changeAngle;
                        }

                        // This quantises to the four neighbour directions. Angles from 157.5 up to
                        // 180 go back to 0 because they lie along the same horizontal line.
                        if (angles < 22.5)
                        {
                            angles = 0;
                        }
                        else if (angles < 67.5)
                        {
                            angles = 45;
                        }
                        else if (angles < 112.5)
                        {
                            angles = 90;
                        }
                        else if (angles < 157.5)
                        {
                            angles = 135;
                        }
                        else
                        {
                            angles = 0;
                        }
                    }
                    // Only 0, 45, 90 and 135 reach this byte, and they match the switch cases
                    // below.
                    theta[i * width + j] = (byte)(angles);
                }
            }//计算梯度和梯度方向角
            
            // The mean of all nonzero magnitudes, rescaled to 0..255 against maxM, becomes the
            // high threshold, and 40% of it becomes the low one. For example, a mean of 40 with
            // maxM 200 gives topThreshold 51 and lowThreshold (byte)20.4 = 20.
            float ratio = 0;
            float overThresholdSum = 0;
            int overThresholdCount = 0;
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (M[j, i] != 0)
                    {
                        overThresholdCount++;
                        overThresholdSum += M[j, i];
                    }
                }
            }
            ratio = overThresholdSum / overThresholdCount;
            ratio = ratio / maxM * 255;
            topThreshold = (byte)ratio;
            lowThreshold = (byte)(0.4 * topThreshold);
            
            float leftN = 0;
            float rightN = 0;
            // Border rows and columns are skipped because the switch reads neighbours one step
            // away in each direction.
            for (int i = 1; i < height - 1; i++)
            {
                for (int j = 1; j < width - 1; j++)
                {
                    // leftN and rightN are the two neighbours along the quantised gradient
                    // direction, one on each side of the pixel.
                    switch (theta[i * width + j])
                    {
                        case 0:
                            leftN = M[j - 1, i];
                            rightN = M[j + 1, i];
                            break;
                        case 45:
                            leftN = M[j - 1, i + 1];
                            rightN = M[j + 1, i - 1];
                            break;
                        case 90:
                            leftN = M[j, i + 1];
                            rightN = M[j, i - 1];
                            break;
                        case 135:
                            leftN = M[j + 1, i + 1];
                            rightN = M[j - 1, i - 1];
                            break;
                        default:
                            break;
                    }//根据方向角取得两个相邻量
                    // A pixel survives only if its magnitude is at least that of both neighbours,
                    // which thins ridges of gradient to one pixel across.
                    if ((M[j, i] < leftN) || (M[j, i] < rightN))
                    {
                        ptrres[i * resultBmpData.Stride + j] = 0;
                    }
                    else
                    {
                        // Survivors are stored rescaled to 0..255 against maxM so they can be
                        // compared directly with the byte thresholds.
                        ptrres[i * resultBmpData.Stride + j] = (byte)(M[j, i] / maxM * 255);
                    }
                }
            }//非极大值抑制
           
            // This is a single in-place hysteresis pass, so a weak pixel is kept only if a
            // neighbour, as currently stored, is at or above topThreshold. Neighbours earlier in
            // scan order may already have been zeroed, and values at or above topThreshold are
            // left untouched.
            for (int i = 0; i < height; i++)//对边缘点和弱边缘点进行筛选
            {
                for (int j = 0; j < width; j++)
                {
                    if (ptrres[i * resultBmpData.Stride + j] < topThreshold)
                    {//如果值比上阈值大则可确定为边缘，否则如果比下阈值小，则为非边缘，保留中间的弱边缘点
                        if (ptrres[i * resultBmpData.Stride + j] < lowThreshold)//比下阈值小的，删除
                        {
                            ptrres[i * resultBmpData.Stride + j] = 0;
                        }
                        else //如果值在两阈值之间，如果周围有确定边缘点，则该点标为边缘
                        {
                            if (ptrres[i * resultBmpData.Stride + j - 1] < topThreshold && ptrres[i * resultBmpData.Stride + j + 1] < topThreshold &&
                                 ptrres[(i - 1) * resultBmpData.Stride + j - 1] < topThreshold && ptrres[(i - 1) * resultBmpData.Stride + j] < topThreshold &&
                                 ptrres[(i - 1) * resultBmpData.Stride + j + 1] < topThreshold && ptrres[(i + 1) * resultBmpData.Stride + j - 1] < topThreshold &&
                                 ptrres[(i + 1) * resultBmpData.Stride + j] < topThreshold && ptrres[(i + 1) * resultBmpData.Stride + j + 1] < topThreshold)
                            {
                                ptrres[i * resultBmpData.Stride + j] = 0;
                            }
                        }
                    }
                }
            }
            
            int edgeNum = 0;
            // Every remaining nonzero value becomes 255, turning the strength map into a binary
            // edge map.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (ptrres[i * resultBmpData.Stride + j] != 0)
                    {
                        ptrres[i * resultBmpData.Stride + j] = 255;
                        edgeNum++;
                    }
                }
            }

            image.UnlockBits(srcBmpData);
            result.UnlockBits(resultBmpData);
            return result;
        }

        //边界提取
        public static unsafe Bitmap GetContour(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return null;
            }
            int height = image.Height;
            int width = image.Width;
            Bitmap result = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            BitmapData sourceData = image.LockBits(
                new Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                image.PixelFormat);

            BitmapData resultData = result.LockBits(
              new Rectangle(0, 0, width, height),
              System.Drawing.Imaging.ImageLockMode.ReadWrite,
              result.PixelFormat);

            byte* ptrsrc = (byte*)sourceData.Scan0.ToPointer();
            byte* ptrres = (byte*)resultData.Scan0.ToPointer();

            int sum = 0;
            // Only interior pixels are examined so the 8-neighbourhood stays inside the image;
            // result pixels are written here only when set to 255.
            for (int i = 1; i < height - 1; i++)
            {
                for (int j = 1; j < width - 1; j++)
                {
                    // Any nonzero byte counts as foreground, so the input need not be strictly
                    // 0/255.
                    if (ptrsrc[i * sourceData.Stride + j] != 0) // Found a Pixel.
                    {
                        sum = 0;
                        for (int k = -1; k < 2; k++)// 取8邻域
                        {
                            for (int m = -1; m < 2; m++)
                            {
                                if (k != 0 || m != 0)// Consider 8-Neighbourhood
                                {
                                    if (ptrsrc[(i + k) * sourceData.Stride + j + m] != 0)
                                    {
                                        sum++;
                                    }
                                }
                            }
                        }
                        // Two to six set neighbours marks a boundary pixel. A pixel deep inside a
                        // region has 8 and is dropped. One on the straight top edge of a block has
                        // 5 (two beside it, three below), and a block corner has 3, so both are
                        // kept. Isolated pixels (0) and line ends (1) are dropped.
                        if (sum <= 6 && sum >= 2)
                        {
                            ptrres[i * resultData.Stride + j] = 255;
                        }
                    }
                }
            }
            image.UnlockBits(sourceData);
            result.UnlockBits(resultData);
            return result;
        }
    }
}

/*
 * Binarizes 8bpp indexed images. Each public method builds a 256-bin histogram of the source and
 * picks a threshold. It then writes 0 for pixels below the threshold and 255 for the rest into a
 * new 8bpp bitmap of the same size. The chosen level is stored in the thresh field and exposed
 * through Thresh, so it reflects the last call on this instance. GetThreshold(Bitmap) searches for
 * the largest between-class variance over all levels, binary does the same over levels 20 to 235
 * only, sticthres uses a fixed 100, and GetThreshold(Bitmap, BinaryzationType) dispatches on the
 * chosen method. Input in any other format is returned unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    /// <summary> 
    /// 现有算法
    ///        1、人工设阈方法
    ///        2、迭代法
    ///        3、最大类间方差OTSU
    ///        4、一维熵阈值
    /// 
    /// 二维熵、二维最大类间方差不常用
    /// </summary>

    public class Threshold
    {
        /// <summary>
        /// Shared by every method on the instance. GetThreshold(Bitmap) never resets it, so if no
        /// level beats the running maximum, the value left by the previous call is used.
        /// </summary>
        private int thresh;
        public int Thresh
        {
            get
            {
                return thresh;
            }
        }

        /// <summary>
        /// 最大类间方差法
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe Bitmap GetThreshold(Bitmap image)
        {
            // For other formats, the same object is returned and thresh is left as it was.
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return image;

            int height = image.Height;
            int width = image.Width;
            Bitmap newImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // lock source bitmap data
            BitmapData imgData = image.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, image.PixelFormat);
            // Both bitmaps stay locked until the binarized pixels have been written. They are
            // unlocked together at the end.
            BitmapData neData = newImage.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, newImage.PixelFormat);

            int[] histogram = new int[256];    //记录每个颜色值的频素数
            double[] normalizedHisto = new double[256];    //一维直方图的分布概率
            int total;    //像素总值
            double max_value = -1;//最大方差

            byte* src = (byte*)imgData.Scan0.ToPointer();
            byte* dst = (byte*)neData.Scan0.ToPointer();

            // Only the source stride is read. Both bitmaps are 8bpp and the same width, so this
            // padding is also used to advance dst.
            int offset = imgData.Stride - width;

            #region Histrogram
            for (int i = 0; i < 256; i++)
                histogram[i] = 0;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; )
                {
                    // Each byte is a level from 0 to 255, so it always indexes the histogram
                    // within range.
                    histogram[src[0]]++;

                    x++;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
            }
            // The first pass advanced src by width plus offset, which is exactly one stride, per
            // row. Subtracting stride·height therefore puts src back at Scan0 for the binarizing
            // pass.
            src -= imgData.Stride * height;
            #endregion

            total = 0;
            for (int i = 0; i < 256; i++) 
            {
                total += histogram[i];
            }
            for (int i = 0; i < 256; i++)      
            {
                // Each bin becomes a fraction of all pixels. For example, 25 pixels at level 0 out
                // of 100 give 0.25.
                normalizedHisto[i] = histogram[i] / (double)(total);
            }

            double meanGlobal = 0;
            double meanFg;
            double PrBg_Sar = 0;
            // PrFg_Sar is the cumulative probability of levels 0..i, the dark class, and it starts
            // with level 0. PrBg_Sar is that class's mean, which starts at 0 because level 0 adds
            // nothing to a mean.
            double PrFg_Sar = normalizedHisto[0];
            double w;
            double Theta;

            // The sum starts at level 1 because level 0 contributes 0 to the mean.
            for (int i = 1; i < 256; ++i)     // Determine global mean
            {
                meanGlobal += i * normalizedHisto[i];
            }
            // Each i is tried as the top level of the dark class, so candidate thresholds run from
            // 2 to 255.
            for (int i = 1; i < 255; ++i)    // Maximum interclass difference
            {
                w = PrFg_Sar;
                PrFg_Sar += normalizedHisto[i];
                // Leading empty levels keep the dark class empty. Skipping them avoids dividing by
                // zero in the running mean.
                if (PrFg_Sar != 0)
                {
                    // Once the dark class holds every pixel, the bright class is empty and its
                    // mean would divide by zero, so the search stops.
                    if (PrFg_Sar == 1.0) break;
                    // This running mean update weights the old mean by the old probability. With
                    // p[50]=0.5 reached from zero mass, it gives (0·0 + 50·0.5)/0.5 = 50.
                    PrBg_Sar = (w * PrBg_Sar + i * normalizedHisto[i]) / PrFg_Sar;
                    meanFg = (meanGlobal - PrFg_Sar * PrBg_Sar) / (1.0 - PrFg_Sar);
                    // Between-class variance is P(1-P)(m0-m1)^2; the level with the largest value
                    // is the top of the dark class, so thresh is the level above it.
                    Theta = PrFg_Sar * (1.0 - PrFg_Sar) * (PrBg_Sar - meanFg) * (PrBg_Sar - meanFg);
                    if (Theta > max_value)
                    {
                        max_value = Theta;
                        // Example: half the pixels at 50 and half at 200. At i=50, P=0.5, the dark
                        // mean is 50 and the bright mean is (125−25)/0.5 = 200, so Theta =
                        // 0.25·150² = 5625 and thresh becomes 51. Levels 51..199 give the same
                        // Theta, which is not larger. At 200, P reaches 1 and the loop breaks, so
                        // 50 maps to 0 and 200 to 255.
                        thresh = i + 1;
                    }
                }
            }
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; )
                {                   
                    // Pixels equal to thresh go to 255. Only strictly smaller levels become 0.
                    if (*src < thresh)
                        *(sbyte*)dst = 0;
                    else
                        *(sbyte*)dst = unchecked((sbyte)255);

                    x++;
                    dst += 1;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
                dst += offset;
            }

            // unlock source bitmap data
            image.UnlockBits(imgData);
            // The source is unlocked unchanged; only the new bitmap receives the binarized pixels.
            newImage.UnlockBits(neData);

            return newImage;
        }

        /// <summary>
        /// 最大类间方差法（忽略两端灰度）
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe Bitmap binary(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return image;

            int height = image.Height;
            int width = image.Width;
            Bitmap newImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // lock source bitmap data
            BitmapData imgData = image.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, image.PixelFormat);
            BitmapData neData = newImage.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, newImage.PixelFormat);
            unsafe
            {
                byte* src = (byte*)imgData.Scan0.ToPointer();
                byte* dst = (byte*)neData.Scan0.ToPointer();             

                int offset = imgData.Stride - width;  //丢弃数据，多余无效数据，4字节对齐

                // Levels below 20 and from 236 up are left out of the statistics, but pixels at
                // those levels are still binarized against the result.
                int trustpixel = 20;
              
                int[] histoGram = new int[256];
                double[] normalizedHisto = new double[256];

                for (int i = 0; i < 256; i++)
                    histoGram[i] = 0; 
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; )
                    {
                        histoGram[src[0]]++; 
                       
                        x++;
                        src += 1; //ptr move 1 byte
                    }
                    src += offset;                  
                }

                double total = 0;
                // The total counts only bins 20..235. normalizedHisto outside that range keeps its
                // 0 from array creation.
                for (int i = trustpixel; i < 256 - trustpixel; i++)
                {
                    total += histoGram[i];
                }
                for (int i = trustpixel; i < 256 - trustpixel; i++)
                {
                    normalizedHisto[i] = histoGram[i] / total;
                }

                double vtn_max = -1;
                // 128 is kept when no level wins. If every pixel lies outside 20..235, total is 0
                // and the ratios are NaN. No comparison then succeeds, so thresh stays 128.
                thresh = 128;
                double w0 = 0.0;
                double meanGlobal = 0.0;
                // normalizedHisto[0] is never assigned here, so w1 starts at 0. w1 is the
                // cumulative probability from level 20 upward, and w0 is that class's mean.
                double w1 = normalizedHisto[0];
                double meanFg;
                double w0w1;
                double vtn;
                for (int i = trustpixel; i < 256 - trustpixel; i++)    
                {
                    meanGlobal += i * normalizedHisto[i];
                }
                
                // This is the same running-mean variance search as GetThreshold(Bitmap), limited
                // to the trusted range.
                for (int i = trustpixel; i < 256 - trustpixel; i++)     
                {
                    w0w1 = w1;
                    w1 = w1 + normalizedHisto[i];
                    if (w1 != 0.0)
                    {
                        if (w1 == 1.0) break;
                        w0 = (w0w1 * w0 + i * normalizedHisto[i]) / w1;
                        meanFg = (meanGlobal - w1 * w0) / (1.0 - w1);
                        vtn = w1 * (1.0 - w1) * (w0 - meanFg) * (w0 - meanFg);
                        if (vtn > vtn_max)
                        {
                            vtn_max = vtn;
                            // As above, the winning level is the top of the dark class, so the
                            // threshold is one above it.
                            thresh = i + 1;
                        }
                    }
                    
                }
                // Only the first pass moved src, so one stride·height rewind suffices. dst has not
                // moved yet.
                src -= imgData.Stride * height; //将输入图像的指针重新初始到图像的首地址

                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; )
                    {
                        // Pixels below 20 or above 235 follow the same comparison, so they land in
                        // whichever class the threshold puts them in.
                        if (*src < thresh)
                        {
                            *(sbyte*)dst = 0;
                        }
                        else
                        {
                            *(sbyte*)dst = unchecked((sbyte)255);
                        }

                        x++;
                        dst += 1;
                        src += 1; //ptr move 1 byte
                    }
                    src += offset;
                    dst += offset;

                }
            }

            // unlock source bitmap data
            image.UnlockBits(imgData);
            newImage.UnlockBits(neData);

            return newImage;
        }


        /// <summary>
        /// 固定阈值法
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe Bitmap sticthres(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return image;
          
            int height = image.Height;
            int width = image.Width;
            Bitmap newImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // lock source bitmap data
            BitmapData imgData = image.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, image.PixelFormat);
            BitmapData neData = newImage.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, newImage.PixelFormat);

            int[] histogram = new int[256];    //记录每个颜色值的频素数
            double[] normalizedHisto = new double[256];    //一维直方图的分布概率
            int total;    //像素总值

            byte* src = (byte*)imgData.Scan0.ToPointer();
            byte* dst = (byte*)neData.Scan0.ToPointer();

            // The same stride-derived padding serves both pointers, because both bitmaps are 8bpp
            // and share a width.
            int offset = imgData.Stride - width;

            #region Histrogram
            for (int i = 0; i < 256; i++)
                histogram[i] = 0;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; ) //byte pixel
                {
                    histogram[src[0]]++;
                    x++;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
            }
            src -= imgData.Stride * height;
            #endregion

            total = 0;
            for (int i = 0; i < 256; i++)
            {
                total += histogram[i];
            }
            for (int i = 0; i < 256; i++)
            {
                normalizedHisto[i] = histogram[i] / (double)(total);
            }

            double meanGlobal = 0;           

            for (int i = 1; i < 256; i++) 
            {
                meanGlobal += i * normalizedHisto[i]; 
            }
            // A fixed cut is used here. For example, level 99 becomes 0 and level 100 becomes 255.
            thresh = 100;           
      
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; )
                {
                    if (*src < thresh)
                        *(sbyte*)dst = 0;
                    else
                        *(sbyte*)dst = unchecked((sbyte)255);

                    x++;
                    dst += 1;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
                dst += offset;
            }

            // unlock source bitmap data
            image.UnlockBits(imgData);
            newImage.UnlockBits(neData);

            return newImage;
        }

        /// <summary>
        /// 按指定方法二值化
        /// </summary>
        /// <param name="image"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public unsafe Bitmap GetThreshold(Bitmap image, BinaryzationType method)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
                return image;

            // Resetting thresh means a method that matches no case below leaves 0. Every pixel
            // then compares as not below 0 and becomes 255.
            thresh = 0;
            int height = image.Height;
            int width = image.Width;
            Bitmap newImage = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // lock source bitmap data
            BitmapData imgData = image.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, image.PixelFormat);
            BitmapData neData = newImage.LockBits(
                new Rectangle(0, 0, width, height),
                ImageLockMode.ReadWrite, newImage.PixelFormat);

            int[] histogram = new int[256];    //记录每个颜色值的频素数
            double[] normalizedHisto = new double[256];    //一维直方图的分布概率
            int total;    //像素总值
            
            double vtn;   //运算结果方差值            

            byte* src = (byte*)imgData.Scan0.ToPointer();
            byte* dst = (byte*)neData.Scan0.ToPointer();

            int offset = imgData.Stride - width;

            #region Histrogram
            for (int i = 0; i < 256; i++)
                histogram[i] = 0;

            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; )
                {
                    histogram[src[0]]++;

                    x++;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
            }
            src -= imgData.Stride * height;
            #endregion

            total = 0;
            for (int i = 0; i < 256; i++)
            {
                total += histogram[i];
            }
            for (int i = 0; i < 256; i++)
            {
                normalizedHisto[i] = histogram[i] / (double)(total);
            }

            // Every case only sets thresh. The pixel pass after the switch is shared by all
            // methods.
            switch (method)
            {
                case BinaryzationType.Custom:
                    // Custom always uses 127; no value is taken from the caller.
                    thresh = 127;
                    break;
                case BinaryzationType.Iterative:
                    // Starting from 127, each round splits the histogram at thresh, takes the mean
                    // level of each side and moves thresh to the midpoint. It stops when the value
                    // repeats. With half the pixels at 50 and half at 200, the means are 50 and
                    // 200, so thresh becomes 125. The next round gives 125 again, and the loop
                    // ends.
                    thresh = 127;

                    int prethresh = 127;
                    double sum_pixel_a = 0;   //A grayscale
                    double sum_pixel_o = 0;   //O class grayscale
                    int count_pixel_a = 0;   //A number of pixels
                    int count_pixel_o = 0;   //O number of pixels               

                    do
                    {
                        prethresh = thresh;
                        sum_pixel_a = 0;
                        sum_pixel_o = 0;
                        count_pixel_a = 0;
                        count_pixel_o = 0;
                        for (int i = 0; i < thresh; i++)
                        {
                            sum_pixel_a = sum_pixel_a + i * histogram[i]; //A
                            count_pixel_a = count_pixel_a + histogram[i];
                        }
                        // A side of thresh that holds no pixels takes thresh as its mean.
                        sum_pixel_a = count_pixel_a == 0 ? thresh : sum_pixel_a / count_pixel_a; //A class mean
                        for (int i = thresh; i < 256; i++)
                        {
                            sum_pixel_o = sum_pixel_o + i * histogram[i];  //O
                            count_pixel_o = count_pixel_o + histogram[i];
                        }
                        sum_pixel_o = count_pixel_o == 0 ? thresh : sum_pixel_o / count_pixel_o; //O class mean

                        // Convert.ToInt32 rounds halves to the nearest even integer. Means 50 and
                        // 201 give 125.5, which becomes 126, and 124.5 would become 124.
                        thresh = Convert.ToInt32((sum_pixel_a / 2 + sum_pixel_o / 2));
                    }
                    while (prethresh != thresh);
                    break;

                // This is the same variance search as GetThreshold(Bitmap). pfrom1to9 is the dark
                // class probability and afrom1to9 is its running mean.
                case BinaryzationType.Ostu:
                    double vtn_max = -1;
                    double afrom1to9 = 0.0;
                    double meanGlobal = 0.0; // means of global
                    double tempA;
                    double pfrom1to9 = normalizedHisto[0]; //P
                    double meanFg; //means of Fg
                    for (int i = 1; i < 256; ++i)      //全局均值
                    {
                        meanGlobal += i * normalizedHisto[i];
                    }
                    for (int i = 1; i < 255; ++i)    // i<255  i=1  : Maximum interclass variance
                    {
                        tempA = pfrom1to9;
                        pfrom1to9 += normalizedHisto[i];
                        if (pfrom1to9 != 0)
                        {
                            if (pfrom1to9 == 1.0) break;
                            afrom1to9 = (tempA * afrom1to9 + i * normalizedHisto[i]) / pfrom1to9;
                            meanFg = (meanGlobal - pfrom1to9 * afrom1to9) / (1.0 - pfrom1to9);
                            vtn = pfrom1to9 * (1.0 - pfrom1to9) * (afrom1to9 - meanFg) * (afrom1to9 - meanFg);
                            if (vtn > vtn_max)
                            {
                                vtn_max = vtn;
                                thresh = i + 1;
                            }
                        }
                    }
                    break;
                case BinaryzationType.OneDEntropy:
                    double blackEntropy = 0d;    //背景エントロピー
                    double pValue = 0d;   //ある画素値の割合
                    double totalBlackSum = 0d; //背景合計
                    double tempValue = 0d;
                    double albaS = 0d;
                    double maxTempValue = 0d;
                    // albaS is the total entropy in base-10 logs. Bins below 1e-17 are skipped, so
                    // Math.Log10 is never given zero.
                    for (int i = 0; i < 256; i++)  //総エントロピー
                    {
                        pValue = normalizedHisto[i];
                        if (pValue >= 1e-17)
                            albaS += -pValue * Math.Log10(pValue);
                    }
                    for (int i = 0; i < 256; i++)
                    {
                        pValue = normalizedHisto[i];                    
                      
                        // The cumulative probability P grows at every level, empty ones included.
                        // The criterion is only evaluated at occupied levels.
                        totalBlackSum += pValue;                    
                        if (pValue >= 1e-17)
                        {
                            blackEntropy += -pValue * Math.Log10(pValue);                           
                            // The criterion is log10(P(1−P)) + Hb/P + (H−Hb)/(1−P). Here Hb is the
                            // entropy accumulated up to level i and H is the total entropy.
                            tempValue = Math.Log10(totalBlackSum * (1 - totalBlackSum)) + (blackEntropy / totalBlackSum) +((albaS - blackEntropy) / (1 - totalBlackSum));
                            // maxTempValue starts at 0, so only a strictly positive criterion
                            // moves thresh. If none is positive, thresh stays 0 and every pixel
                            // becomes 255.
                            if (tempValue > maxTempValue)
                            {
                                maxTempValue = tempValue;
                                // As in the other searches, level i closes the dark class, so the
                                // threshold is i+1.
                                thresh = Convert.ToInt32(i) + 1;//阈值结果
                            }
                        }
                    }
                    break;
            }

            // ptr
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < width; )
                {
                    // The result depends only on thresh, whichever case set it.
                    if (*src < thresh)
                        *(sbyte*)dst = 0;
                    else
                        *(sbyte*)dst = unchecked((sbyte)255);

                    x++;
                    dst += 1;
                    src += 1; //ptr move 1 byte
                }
                src += offset;
                // dst also advances by the source padding, as in the other methods.
                dst += offset;
            }

            // unlock source bitmap data
            image.UnlockBits(imgData);
            newImage.UnlockBits(neData);
            // After this call, Thresh reports the level used for this image.
            return newImage;
        }
    }
}

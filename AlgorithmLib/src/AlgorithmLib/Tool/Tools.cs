/*
 * Thresholding helpers. Segment takes an Otsu threshold from a BT.709 grayscale copy, then
 * rewrites the bitmap in place to black below it and white otherwise. GetThresh computes an Otsu
 * threshold itself from packed row-major gray bytes.
 */
using System.Drawing;
using System.Drawing.Imaging;
using AForge;
using AForge.Imaging;
using AForge.Imaging.Filters;
namespace AlgorithmLib.Tool{
    class Tools
    {


        /// <summary>
        /// 二值化图
        /// </summary>
        /// <param name="bmp"></param>
        public unsafe static  void Segment(Bitmap bmp)
        {
            int bmp_width = bmp.Width;
            int bmp_height = bmp.Height;
            int thre_shold = 0;
            // Cloning to 24bpp gives the grayscale filter a fixed input format; only
            // ThresholdValue is kept, and both temporaries are disposed.
            using (Bitmap mycloneImage = AForge.Imaging.Image.Clone(bmp, PixelFormat.Format24bppRgb))
            using (Bitmap grayImage = Grayscale.CommonAlgorithms.BT709.Apply(mycloneImage))
            {
                OtsuThreshold otsu = new OtsuThreshold();
                otsu.Apply(grayImage);
                thre_shold = otsu.ThresholdValue; 
            }
            {
                // Locked as 32bpp ARGB, so each pixel is one int and rows hold no padding,
                // whatever the bitmap's own format.
                BitmapData data = bmp.LockBits(new Rectangle(0, 0,
                    bmp_width, bmp_height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                {
                    int* bmp_ptr = (int*)data.Scan0;

                    for (int heightindex = 0; heightindex < bmp_height; heightindex++)
                    {
                        for (int widthindex = 0; widthindex < bmp_width; widthindex++)
                        {
                            // Uses the same BT.709 weights as the grayscale copy, so pixels meet
                            // the threshold on its scale: R 100, G 150, B 200 gives 142, which is
                            // white at threshold 128.
                            Color pixel = Color.FromArgb(*(bmp_ptr + heightindex * bmp_width + widthindex));
                            if ((int)(0.2125 * pixel.R + 0.7154 * pixel.G + 0.0721 * pixel.B) < thre_shold)//小于阈值
                            {
                                *(bmp_ptr + heightindex * bmp_width + widthindex) = Color.Black.ToArgb();
                            }
                            else
                            {
                                *(bmp_ptr + heightindex * bmp_width + widthindex) = Color.White.ToArgb();
                            }
                        }
                    }

                    bmp.UnlockBits(data);
                }
            }


        }



        /// <summary>
        /// //通过grey 得到图像的阈值
        /// </summary>
        /// <param name="grey"></param>
        /// <param name="wid"></param>
        /// <param name="hei"></param>
        /// <returns></returns>
        static int GetThresh(byte[] grey, int wid, int hei)
        {
            //grey数组为图像的bmp图的灰度强度
            int[] my_pion = new int[256];
            // grey needs at least wid*hei bytes.
            for (int i = 0; i < hei; i++)
            {
                for (int j = 0; j < wid; j++)
                {
                    my_pion[grey[i * wid + j]]++;
                }
            }
            double[] my_rate = new double[256];
            double mysum = 0;
            foreach (int value in my_pion)
            {
                mysum += value;
            }
            // With no pixels every rate is NaN, no vb beats vbb, and 0 is returned.
            for (int i = 0; i < 256; i++)
            {
                my_rate[i] = my_pion[i] / mysum;
            }

            int index = 0;
            double mySum1 = 0.0;
            double mySum2 = 0.0;
            double Su1 = 0.0;
            double Su2 = 0.0;
            double U = my_rate[0];
            double U2 = 0;
            double vbb = -1;
            double vb = 0;
            for (int i = 1; i < 256; i++)
            {
                mySum1 += (i) * my_rate[i];
            }
            // U weighs levels 0..i and U2 levels 0..i-1, so Su1 updates to the lower mean and Su2
            // is the upper mean, derived from the global mean mySum1; a split with an empty class
            // is skipped or ends the search.
            for (int i = 1; i < 255; i++)
            {
                U2 = U;
                U += my_rate[i];
                if (U == 0)
                {
                    continue;
                }
                else if (U == 1)
                {    
                    break;
                }
                Su1 = (U2 * Su1 + (i) * my_rate[i]) / U;
                Su2 = (mySum1 - U * Su1) / (1.0 - U);
                // Between-class variance, with the first maximum kept. Half the pixels at 0 and
                // half at 255 give, at i 1, U 0.5, Su1 0, Su2 255 and vb 16256.25; later splits
                // only tie, so 1 is returned.
                vb = U * (1.0 - U) * (Su1 - Su2) *
                    (Su1 - Su2);


                if (vb > vbb)
                {
                    vbb = vb;
                    index = i;
                }

            }
            return index;


        }



        

    }
}

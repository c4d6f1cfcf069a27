using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    public class Definition
    {
        /// <summary>
        /// 计算图像清晰度（拉普拉斯梯度均值）
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static unsafe double Getdefinition(Bitmap image)
        {
            if (image == null)
            {
                return 0;
            }

            // Pixels are read as one byte each, which matches the 8bpp output of Grayscale.
            Bitmap grayImage = RGB2Gray.Grayscale(image);
            BitmapData grayData = grayImage.LockBits(new Rectangle(0, 0, grayImage.Width, grayImage.Height), ImageLockMode.ReadWrite, grayImage.PixelFormat);
            int width = grayData.Width;
            int height = grayData.Height;
            int stride = grayData.Stride;
            double definition = 0;
            int laplace = 0;
            int sum = 0;
            int threshold = 20;
            int count = 0;

            byte* ptr = (byte*)grayData.Scan0;
            for (int j = 1; j < height - 1; j++)
            {
                for (int k = 1; k < width - 1; k++)
                {
                    //八邻域拉普拉斯
                    laplace = ptr[(j - 1) * stride + k - 1] + ptr[(j - 1) * stride + k] + ptr[(j - 1) * stride + k + 1]
                            + ptr[j * stride + k - 1] + ptr[j * stride + k + 1]
                            + ptr[(j + 1) * stride + k - 1] + ptr[(j + 1) * stride + k] + ptr[(j + 1) * stride + k + 1]
                            - 8 * ptr[j * stride + k];
                    laplace = Math.Abs(laplace);
                    // Small responses from flat areas and noise are excluded from the mean.
                    if (laplace > threshold)
                    {
                        sum += laplace;
                        count++;
                    }
                }
            }

            if (count == 0)
            {
                definition = 0;
            }
            else
            {
                // Example: sum 3000 over 100 pixels gives 30 - 20 = 10.
                definition = (double)sum / (double)count - threshold;
            }

            grayImage.UnlockBits(grayData);
            return definition;
        }
    }
}

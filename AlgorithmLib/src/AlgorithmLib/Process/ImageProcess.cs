/*
 * Three independent pixel filters work on raw bitmap bytes through LockBits and unsafe pointers.
 * The first is an emboss that subtracts each byte's down-right neighbour. The second is a median
 * of three samples taken along a row or a column. The third is a 3x3 weighted kernel for box blur,
 * Gaussian blur or Laplacian sharpening. No state is shared, so each method can be called alone
 * and in any order. The median and kernel filters read the locked source and write into a clone,
 * copying the one-pixel border unchanged. The emboss disposes its input and edits its clone in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;

using AForge.Imaging;
using AForge.Imaging.Filters;

namespace AlgorithmLib.Process
{
    /// <summary>
    /// 图像平滑、去噪矩阵图像处理模块
    /// </summary>
    class ImageProcess
    {
        #region 浮雕化图像处理
        /// <summary>
        /// 浮雕化
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public unsafe Bitmap Relievo(Bitmap image)//第一个Bitmap类型为参数，image为实例名
        { 
            // Embossing: each byte becomes its value minus the same channel of the pixel one down
            // and one right, plus 128, so flat areas come out mid-gray.
            int width = image.Width;
            // Width and height are read here, before the input is disposed, so the loop bounds do
            // not depend on the disposed bitmap.
            int height = image.Height;
            // The clone keeps the input's format. The 24bpp lock below still gives the loop a
            // three-bytes-per-pixel layout.
            Bitmap dstImage = image.Clone() as Bitmap;
            // The input bitmap is disposed here, so callers must not use it after this call.
            image.Dispose();

            // The copy is locked as 24bpp, so each pixel is 3 bytes and k walks bytes across a
            // row.
            BitmapData bitmapData = dstImage.LockBits(new Rectangle(0, 0, width, height),ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
       
            // Rows are reached through bitmapData.Stride, not width*3, because each row may carry
            // padding after its pixel bytes.
            byte* ptr = (byte*)bitmapData.Scan0;

            // 缩减2个像素
            for (int k = 0; k < (width - 1) * 3; k++)//1、剔除了最右一列和最下一行的像素
            {
                // The last column and the last row have no down-right neighbour, so they keep
                // their original bytes.
                for (int j = 0; j < height - 1; j++)
                {
                    //逐像素更新
                    //为了防止平滑图像时矩阵越界，平滑矩阵和扫描像素源均只能进行到width-1列和height-1行
                    int value = ptr[j * bitmapData.Stride + k]
                                  - ptr[(j + 1) * bitmapData.Stride + k + 3] + 128;

                    // Example: 200 - 40 + 128 = 288, which clamps to 255.
                    if (value > 255)//如果最大255，则改为255 
                    { 
                        value = 255;
                    }
                    else if (value < 0)//如果小于0，则改为0
                    {
                        value = 0;
                    }
                    // Writing in place still reads only original values. k is the outer loop, and
                    // the neighbour byte at k+3 in row j+1 is overwritten only in a later pass of
                    // k.
                    ptr[j * bitmapData.Stride + k] = (byte)value;
                }
            }
            // Unlocking writes the changed bytes back into dstImage before it is handed to the
            // caller.
            dstImage.UnlockBits(bitmapData);
            return dstImage;
        }
        #endregion


        #region 中值滤波
        /// <summary>
        /// 中值滤波，去掉噪声，模拟扩散
        /// </summary>
        /// <param name="image"></param>
        /// <param name="medianType"></param>
        /// <returns></returns>
        /// 
        public unsafe Bitmap MedianFilter(Bitmap image, MedianType medianType)
        {
            // Three-sample median filter applied per channel. The neighbour pair is left/right for
            // MedianHorizontal and up/down for any other type.
            byte big, median, local, temp;

            //获取图像图像长宽、每行数据的实际大小
            int width = image.Width;
            int height = image.Height;
            // The source is locked in its own format, so the number of bytes per pixel depends on
            // the caller's bitmap.
            BitmapData imageData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, image.PixelFormat);

            // padding is taken as bytes per pixel, e.g. 3 for 24-bit. Rows below are addressed by
            // the stride, which may hold padding after the pixels.
            int padding = System.Drawing.Image.GetPixelFormatSize(image.PixelFormat) / 8;
            // Formats with fewer than 3 bytes per pixel are refused because three channel bytes
            // are read per pixel.
            if (padding < 3)//当每像素不足3字节时返回空。
            {
                // The lock is released before the early return, so the caller's bitmap is left
                // unlocked.
                image.UnlockBits(imageData);
                return null;
            }
            //--------------克隆一张图像可以对克隆图像写入，图像进行滤波处理后存储在克隆图像中
            Bitmap image2 = image.Clone() as Bitmap;
            // The clone has the same size and format as the source, so imageData.Stride and the
            // same index arithmetic address both buffers.
            BitmapData imageData2 = image2.LockBits(new Rectangle(0, 0, width, height),ImageLockMode.WriteOnly, image2.PixelFormat);

            //工程是unsafe，具有指针访问能力。img指向图像数据的首字节
            byte* image_ptr = (byte*)imageData.Scan0;
            byte* image2_ptr = (byte*)imageData2.Scan0;//克隆图像扫描地址

            // 处理图象内容，采用中值法，逐个像素处理
            for (int j = 0; j < height; j++)
            {
                // k counts pixels, not bytes. Multiplying it by padding turns it into a byte
                // offset within the row.
                for (int k = 0; k < width; k++)
                {
                    // Example: with Stride 300, padding 3, j=2 and k=5, index is 615, the first of
                    // that pixel's three channel bytes.
                    int index = j * imageData.Stride + k * padding;
                    //边界数据保持不变
                    if (j == 0 || k == 0 || j == height - 1 || k == width - 1)
                    {
                        // A border pixel lacks a neighbour on one side, so its three channel bytes
                        // are copied unchanged instead of filtered.
                        image2_ptr[index] = image_ptr[index];
                        image2_ptr[index + 1] = image_ptr[index + 1];
                        image2_ptr[index + 2] = image_ptr[index + 2];
                        continue;
                    }
                    #region R通道处理
                    local = image_ptr[index];

                    if (medianType == MedianType.MedianHorizontal)
                    {
                        // Horizontal case: big is the left neighbour and temp the right one.
                        // Despite the names, either one may be the larger; the comparisons below
                        // order them.
                        big = image_ptr[j * imageData.Stride + (k - 1) * padding];
                        temp = image_ptr[j * imageData.Stride + (k + 1) * padding];
                    }
                    else
                    {
                        // Vertical case: big is the pixel below and temp the pixel above. Any
                        // MedianType other than MedianHorizontal takes this path.
                        big = image_ptr[(j + 1) * imageData.Stride + k * padding];
                        temp = image_ptr[(j - 1) * imageData.Stride + k * padding];
                    }
                    
                    //以下if...else分支求三者的中值
                    if (big > local)
                    {
                        // When big > local, local is the median if it is above temp; otherwise the
                        // smaller of big and temp is. Example: big 90, local 50, temp 70 gives 70.
                        if (local > temp)
                        {
                            median = local;
                        }
                        else if (big > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = big;
                        }
                    }
                    else
                    {
                        // When big <= local, big is the median if it is above temp; otherwise the
                        // smaller of local and temp is. Example: big 10, local 50, temp 30 gives
                        // 30.
                        if (big > temp)
                        {
                            median = big;
                        }
                        else if (local > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = local;
                        }
                    }
                    // The result goes only to the clone, so pixels later in the same pass still
                    // see unfiltered neighbours from the source.
                    image2_ptr[index] = median;
                    #endregion

                    #region G通道处理
                    // The second channel byte, at offset +1, repeats the same three-sample median
                    // with the same neighbour choice.
                    index = j * imageData.Stride + k * padding + 1;
                    local = image_ptr[index];

                    if (medianType == MedianType.MedianHorizontal)
                    {
                        big = image_ptr[j * imageData.Stride + (k - 1) * padding + 1];
                        temp = image_ptr[j * imageData.Stride + (k + 1) * padding + 1];
                    }
                    else
                    {
                        big = image_ptr[(j + 1) * imageData.Stride + k * padding + 1];
                        temp = image_ptr[(j - 1) * imageData.Stride + k * padding + 1];
                    }
                    
                    //以下if...else分支求三者的中值
                    if (big > local)
                    {
                        if (local > temp)
                        {
                            median = local;
                        }
                        else if (big > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = big;
                        }
                    }
                    else
                    {
                        if (big > temp)
                        {
                            median = big;
                        }
                        else if (local > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = local;
                        }
                    }
                    image2_ptr[index] = median;
                    #endregion

                    #region B通道处理
                    // The third channel byte, at offset +2, is the last one filtered for this
                    // pixel.
                    index = j * imageData.Stride + k * padding + 2;
                    local = image_ptr[index];

                    if (medianType == MedianType.MedianHorizontal)
                    {
                        big = image_ptr[j * imageData.Stride + (k - 1) * padding + 2];
                        temp = image_ptr[j * imageData.Stride + (k + 1) * padding + 2];
                    }
                    else
                    {
                        big = image_ptr[(j + 1) * imageData.Stride + k * padding + 2];
                        temp = image_ptr[(j - 1) * imageData.Stride + k * padding + 2];
                    }

                    //以下if...else分支求三者的中值
                    if (big > local)
                    {
                        if (local > temp)
                        {
                            median = local;
                        }
                        else if (big > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = big;
                        }
                    }
                    else
                    {
                        if (big > temp)
                        {
                            median = big;
                        }
                        else if (local > temp)
                        {
                            median = temp;
                        }
                        else
                        {
                            median = local;
                        }
                    }
                    image2_ptr[index] = median;
                    #endregion
                }
            }

            // Both locks are released. Unlike in Relievo, the source is not disposed here, so it
            // stays with the caller.
            image.UnlockBits(imageData);
            image2.UnlockBits(imageData2);
            return image2;
        }
        #endregion


        /// <summary>
        /// 均值和乘积模板图像处理
        /// </summary>
        /// <param name="image"></param>
        /// <param name="templateType"></param>
        /// <returns></returns>
        public unsafe Bitmap TemplateProcess(Bitmap image, TemplateType templateType)
        {
            // Box and Gauss kernels sum to 9 and 16, so M_one normalises them to keep brightness.
            // The Laplacian sums to 1 and needs no scaling.
            double[] SmoothBox = new double[9] { 1, 1, 1, 1, 1, 1, 1, 1, 1 };

            double[] SmoothGauss = new double[9] { 1, 2, 1, 2, 4, 2, 1, 2, 1 };

            // Laplacian weights are the centre times 9 minus the eight neighbours. On a flat area
            // of value v this gives 9v - 8v = v, so uniform regions pass through unchanged.
            double[] SharpenLaplacian = new double[9] { -1, -1, -1, -1, 9, -1, -1, -1, -1 };

            double M_one = 0.0;

            // M receives a copy of the chosen kernel. The switch therefore only decides which
            // weights and which scale factor the loop uses.
            double[] M = new double[9];

            switch (templateType)
            {
                case TemplateType.TemplateSmoothBox:
                    M_one = 1.0 / 9;
                    SmoothBox.CopyTo(M, 0);
                    break;

                case TemplateType.TemplateSmoothGauss:
                    M_one = 1.0 / 16;
                    SmoothGauss.CopyTo(M, 0);
                    break;

                case TemplateType.TemplateSharpenLaplacian:
                    M_one = 1;
                    SharpenLaplacian.CopyTo(M, 0);
                    break;

                // Any unknown template type returns null before the bitmap is locked.
                default:
                    return null;
            }

            //获取图像图像长宽、每行数据的实际大小
            int width = image.Width;
            int height = image.Height;

            // resetValue accumulates one channel at a time. The first assignment in each channel
            // block restarts it.
            double resetValue = 0.0;
            // The source is locked read-only because every kernel value is read from it and never
            // written back.
            BitmapData imageData = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, image.PixelFormat);

            // Same bytes-per-pixel rule as the median filter: fewer than 3 bytes per pixel returns
            // null.
            int padding = System.Drawing.Image.GetPixelFormatSize(image.PixelFormat) / 8;
            if (padding < 3)
            {
                image.UnlockBits(imageData);
                return null;
            }
            // Output goes to a clone so the kernel always reads original values.
            Bitmap image2 = image.Clone() as Bitmap;
            // The clone is locked write-only. Every border and interior pixel gets its three
            // channel bytes assigned below.
            BitmapData imageData2 = image2.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, image2.PixelFormat);

            //工程是unsafe，具有指针访问能力
            byte* image_ptr = (byte*)imageData.Scan0;//原图像
            byte* image2_ptr = (byte*)imageData2.Scan0;//克隆图像

            // 处理图象内容，允许图像扫描宽度为width
            for (int j = 0; j < height; j++)
            {
                for (int k = 0; k < width; k++)
                {
                    int index = j * imageData.Stride + k * padding;
                    //边界数据保持不变
                    if (j == 0 || k == 0 || j == height - 1 || k == width - 1)
                    {
                        // Border pixels are copied unchanged, because the 3x3 window would reach
                        // outside the image there.
                        image2_ptr[index] = image_ptr[index];
                        image2_ptr[index + 1] = image_ptr[index + 1];
                        image2_ptr[index + 2] = image_ptr[index + 2];
                        continue;
                    }
                    else
                    {//逐个像素更新
                        // M[0..2] weigh row j+1, M[3..5] row j and M[6..8] row j-1. All three
                        // kernels are symmetric, so the row order does not change the result.
                        resetValue = ((image_ptr[(j + 1) * imageData.Stride + (k - 1) * padding]) * M[0]);
                        // Box example: a centre of 180 among eight neighbours of 90 sums to 720 +
                        // 180 = 900, and scaling by 1/9 stores 100.
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + k * padding]) * M[1]);
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + (k + 1) * padding]) * M[2]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + (k - 1) * padding]) * M[3]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + k * padding]) * M[4]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + (k + 1) * padding]) * M[5]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k - 1) * padding]) * M[6]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + k * padding]) * M[7]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k + 1) * padding]) * M[8]);

                        // Example, Gauss over a flat area of 100: 1600 * 1/16 = 100.
                        resetValue *= M_one;

                        // Sharpening can overshoot either way, so the value is clamped to 0..255.
                        if (resetValue > 255)//溢出为255
                        {
                            // Laplacian example: a centre of 200 among neighbours of 100 gives
                            // 1800 - 800 = 1000, which is stored as 255.
                            image2_ptr[index] = 255;
                        }
                        else if (resetValue < 0)//溢出为0
                        {
                            // Laplacian example: a centre of 50 among neighbours of 100 gives 450
                            // - 800 = -350, which is stored as 0.
                            image2_ptr[index] = 0;
                        }
                        else
                        {
                            // Adding 0.5 rounds to the nearest value instead of truncating.
                            image2_ptr[index] = (byte)(resetValue + 0.5);
                        }

                        // The same weighted sum is repeated for the channel byte at offset +1,
                        // with the same kernel layout and scaling.
                        resetValue = ((image_ptr[(j + 1) * imageData.Stride + (k - 1) * padding + 1]) * M[0]);
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + k * padding + 1]) * M[1]);
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + (k + 1) * padding + 1]) * M[2]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + (k - 1) * padding + 1]) * M[3]);
                        resetValue += ((image_ptr[j * imageData.Stride + k * padding + 1]) * M[4]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + (k + 1) * padding + 1]) * M[5]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k - 1) * padding + 1]) * M[6]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + k * padding + 1]) * M[7]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k + 1) * padding + 1]) * M[8]);

                        resetValue *= M_one;

                        // Same clamp and rounding as for the first channel byte.
                        if (resetValue > 255)
                        {
                            image2_ptr[index + 1] = 255;
                        }
                        else if (resetValue < 0)
                        {
                            image2_ptr[index + 1] = 0;
                        }
                        else
                        {
                            image2_ptr[index + 1] = (byte)(resetValue + 0.5);
                        }

                        // The weighted sum is repeated once more for the channel byte at offset
                        // +2.
                        resetValue = ((image_ptr[(j + 1) * imageData.Stride + (k - 1) * padding + 2]) * M[0]);
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + k * padding + 2]) * M[1]);
                        resetValue += ((image_ptr[(j + 1) * imageData.Stride + (k + 1) * padding + 2]) * M[2]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + (k - 1) * padding + 2]) * M[3]);
                        resetValue += ((image_ptr[(j) * imageData.Stride + k * padding + 2]) * M[4]);
                        resetValue += ((image_ptr[j * imageData.Stride + (k + 1) * padding + 2]) * M[5]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k - 1) * padding + 2]) * M[6]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + k * padding + 2]) * M[7]);
                        resetValue += ((image_ptr[(j - 1) * imageData.Stride + (k + 1) * padding + 2]) * M[8]);

                        resetValue *= M_one;

                        // Same clamp and rounding, applied to the third channel byte.
                        if (resetValue > 255)
                        {
                            image2_ptr[index + 2] = 255;
                        }
                        else if (resetValue < 0)
                        {
                            image2_ptr[index + 2] = 0;
                        }
                        else
                        {
                            image2_ptr[index + 2] = (byte)(resetValue + 0.5);
                        }
                    }
                }
            }

            // Both locks are released. The caller keeps ownership of the source and owns the
            // returned clone.
            image.UnlockBits(imageData);
            image2.UnlockBits(imageData2);
            return image2;
        }
    }
}

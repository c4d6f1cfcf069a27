/*
 * Converts 24bpp RGB images to 8bpp indexed grayscale. Each pixel's three bytes are weighted into
 * one byte, and SetGrayPalette then makes index i display as gray level i. Both Grayscale
 * overloads walk the rows with raw pointers and skip each row's padding, which is the stride minus
 * the data width. The Bitmap overload locks and unlocks the source itself. The BitmapData overload
 * leaves the source lock to the caller.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    public class RGB2Gray
    {
        static public unsafe Bitmap Grayscale(Bitmap image)
        {           
             // For any other format, the same Bitmap object is returned, not a converted copy.
             if (image.PixelFormat != PixelFormat.Format24bppRgb)
                 return image;

             // Format24bppRgb stores bytes as blue, green, red. So ptr[0] (blue) gets 0.114,
             // ptr[1] gets 0.587 and ptr[2] (red) gets 0.299, which are the usual luma weights.
             double RGB_Blue = 0.299;
             double RGB_Green = 0.587;
             double RGB_Red = 0.114;
             int height = image.Height;			// garb height
             int width = image.Width;			// garb width

             // The result has the same size but one byte per pixel. Its palette is only filled in
             // after the pixels are written.
             Bitmap newBitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
             BitmapData srcdata = image.LockBits(
                 new Rectangle(0, 0, width,height),
                 ImageLockMode.ReadWrite,
                 image.PixelFormat);
             BitmapData destdata = newBitmap.LockBits(
                 new Rectangle(0, 0, width, height),
                 ImageLockMode.ReadWrite, 
                 newBitmap.PixelFormat);

             // GDI+ rounds each row's stride up to a multiple of 4 bytes. With width 5, the source
             // row holds 15 data bytes in a 16-byte stride, so offset is 1. The gray row holds 5
             // bytes in an 8-byte stride, so offset_des is 3.
             int offset = srcdata.Stride - width * 3;   //输入图像为彩色图
             int offset_des = destdata.Stride - width;			// rgb image need width * 3

            try
            {
                unsafe
                {
                    byte* ptr, ptr2;    //循环给每个像素计算
                    int h, w;			// temp

                    ptr = (byte*)srcdata.Scan0.ToPointer();
                    ptr2 = (byte*)destdata.Scan0.ToPointer();

                    for (h = 0; h < height; h++)
                    {
                        w = 0;
                        while (w < width)
                        {
                            // The cast truncates the fraction. Pure red (B=0, G=0, R=255) gives
                            // 255·0.299 = 76.245, which is stored as 76.
                            ptr2[0] = (byte)(ptr[0] * RGB_Red + ptr[1] * RGB_Green + ptr[2] * RGB_Blue);

                            w++;
                            ptr += 3;  //3 bytes
                            ptr2 += 1; //ptr move 1 byte
                        }
                        // Both pointers jump over their row padding so that the next row starts at
                        // the next stride boundary.
                        ptr += offset;
                        ptr2 += offset_des;

                    }

                    #region 灰度图转换为索引像素灰度图
                    // Without a gray ramp palette, the 8bpp indexes would display through the new
                    // bitmap's default palette rather than as gray levels.
                    SetGrayPalette(newBitmap);
                    #endregion
                 }
                // unlock source bitmap data
                image.UnlockBits(srcdata);
                newBitmap.UnlockBits(destdata);
            
            }
            catch (Exception e)
            {
            }
            return newBitmap;
        }


        /// <summary>
        /// The caller must pass locked 24bpp data and stays responsible for unlocking it. The
        /// result gets the same gray palette as the Bitmap overload's.
        /// </summary>
        static public unsafe Bitmap Grayscale(BitmapData srcdata)
        {
            double RGB_Blue = 0.299;
            double RGB_Green = 0.587;
            double RGB_Red = 0.114;
            
            // The size comes from the locked region. If the caller locked only part of an image,
            // only that part is converted.
            int height = srcdata.Height;			// garb height
            int width = srcdata.Width;			// garb width
            Bitmap newBitmap = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            BitmapData destdata = newBitmap.LockBits(
                 new Rectangle(0, 0, width, height),
                 ImageLockMode.ReadWrite,
                 newBitmap.PixelFormat);

            try
            {
                byte* ptr, ptr2;
                int h, w;			// temp

                ptr = (byte*)srcdata.Scan0.ToPointer();
                ptr2 = (byte*)destdata.Scan0.ToPointer();

                for (h = 0; h < height; h++)
                {
                    w = 0;
                    while (w < width)
                    {
                        // Uses the same byte weighting and truncation as the Bitmap overload.
                        ptr2[0] = (byte)(ptr[0] * RGB_Red + ptr[1] * RGB_Green + ptr[2] * RGB_Blue);
                        w++;
                        ptr += 3;  
                        ptr2 += 1; 
                    }
                    // The padding is recomputed on every row from the two strides. Each row is
                    // padded independently.
                    ptr += srcdata.Stride - width * 3;
                    ptr2 += destdata.Stride - width;

                }
                // In this overload the destination is unlocked before the palette is assigned.
                newBitmap.UnlockBits(destdata);
                SetGrayPalette(newBitmap);
            }
            catch (Exception e)
            {
            }
            return newBitmap;
        }

        /// <summary>
        /// Gives an 8bpp bitmap a gray ramp palette, entry i being gray level i. Palette returns a
        /// copy, so the filled copy is assigned back.
        /// </summary>
        static void SetGrayPalette(Bitmap bitmap)
        {
            ColorPalette pal = bitmap.Palette;
            for (int i = 0; i < 256; i++)
            {
                pal.Entries[i] = Color.FromArgb(i, i, i);
            }
            bitmap.Palette = pal;
        }
    }
}

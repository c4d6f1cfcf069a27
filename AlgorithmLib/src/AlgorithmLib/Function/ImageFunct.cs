/*
 * Seven public methods each build a fresh 24-bit canvas sized to the larger width and height of
 * the two inputs, lock it together with both inputs, and work on raw bytes through pointers. Every
 * method runs the same two passes: image1 is copied centred onto the canvas, then each of the
 * first three bytes of every image2 pixel is merged with the canvas byte under it by that method's
 * operation. The methods keep no fields and share only the new24Bitmap helper, so they can be
 * called in any order. Inputs are locked read-only and only the returned bitmap is written.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AlgorithmLib.Function
{
    /// <summary>
    /// Combines two images pixel by pixel into a new 24-bit image. The output is as wide and as
    /// tall as the larger input, and each input is centred on it.
    /// </summary>
    class ImageFunct
    {
        /// <summary>
        /// Saturating addition: each channel is clamped at 255, e.g. 200+100 gives 255.
        /// </summary>
        unsafe public Bitmap add(Bitmap image1, Bitmap image2)
        {
            // For example, a 100 by 40 image1 and a 60 by 80 image2 give a 100 by 80 canvas, with
            // image1 placed at offset (0, 20) and image2 at (20, 0).
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            // Canvas pixels that neither image covers are never written in this method, so they
            // keep whatever the new bitmap starts with.
            Bitmap image_out = new24Bitmap(width, height);
            // The canvas is locked ReadWrite rather than WriteOnly because the second pass reads
            // each canvas byte before replacing it.
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            // Output rows are addressed by the stride: three bytes per output pixel, then any
            // padding that ends the row.
            int byte_width = bmpData1.Stride;
            // Centring offset, e.g. canvas 100 and image 60 gives (100-60)/2 = 20. Integer
            // division puts an odd leftover on the right or bottom.
            int location_width1 = (width - image1.Width) / 2;
            // The same rule applies vertically, and both offsets are zero or positive because the
            // canvas is never smaller than image1.
            int location_height1 = (height - image1.Height) / 2;
            // Locking in the input's own format hands back its stored bytes without conversion, so
            // its stride and pixel size can differ from the canvas's and are kept in separate
            // variables.
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            // Input rows are stepped by this stride, which includes that image's own row padding.
            int byte_per_line1 = bmpData2.Stride;
            // Bytes per pixel come from the pixel format, e.g. 3 for 24-bit. Only the first three
            // bytes of each pixel are ever read.
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            // Image2 gets its own offsets on the same canvas, so the two images share a centre but
            // can start at different corners.
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            // Image2's stride is independent of image1's, since the two inputs can have different
            // widths and formats.
            int byte_per_line2 = bmpData3.Stride;
            // Image2's pixel size is taken from its own format, so the two inputs do not need to
            // share a format.
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            // The canvas byte for row r, column c and channel k sits at r*byte_width + c*3 + k,
            // with r and c already shifted by the image's offset.
            byte* outPtr = (byte*)(void *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // Image1 is first copied unchanged into its centred place. Image2 is then combined
            // with whatever the canvas holds under it, so this order sets which operand is on the
            // left.
            for (int i = 0; i < image1.Height; i++)
            {
                // Worked index: with a 100-wide canvas (stride 300) and image1 placed 20 across
                // and 0 down in a 32-bit format of width 60 (stride 240), pixel j=2, i=1 is read
                // from 1*240+2*4 = 248 and written to 1*300+22*3 = 366.
                for (int j = 0; j < image1.Width; j++)
                {
                    // The three bytes are copied one by one in stored order, so byte k of the
                    // input pixel lands in byte k of the canvas pixel and any fourth byte is
                    // skipped.
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // This loop covers only image2's own extent, and its offsets keep every write inside
            // the canvas because the canvas is at least as wide and as tall as image2.
            for (int i = 0; i < image2.Height; i++)
            {
                // Each output byte depends on the canvas byte read at the same index, so both
                // operands always come from the same canvas position.
                for (int j = 0; j < image2.Width; j++)
                {
                    // The sum is done in int before Math.Min, so it cannot wrap around before the
                    // clamp.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (byte)(Math.Min((inPtr2[i * byte_per_line2 + j * byte_per_pixel2] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3]), 255));
                    // Bytes 1 and 2 of the pixel are combined the same way with their own clamps,
                    // so one channel saturating does not change the others.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (byte)(Math.Min((inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1]), 255));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (byte)(Math.Min((inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2]), 255));
                }
            }
            // All three bitmaps stay locked until both passes finish, because the second pass
            // reads back canvas pixels written by the first.
            image_out.UnlockBits(bmpData1);
            // Each unlock pairs with its own lock, and the order among the three unlocks does not
            // change the result.
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            // The caller receives a new bitmap and owns it; image1 and image2 are not written.
            return image_out;
        }
        /// <summary>
        /// Saturating subtraction of image2 from image1, floored at 0, e.g. 50-80 gives 0. Swapping
        /// the arguments changes the result.
        /// </summary>
        unsafe public Bitmap sub(Bitmap image1, Bitmap image2)
        {
            // Canvas size and offsets follow the same rules as in add.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            // ReadWrite is needed here too, since each subtraction reads the canvas byte first.
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            // Image2's pixel size comes from its own format, independent of image1's.
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // Image1 is copied first because it is the minuend, and the second pass then subtracts
            // image2 from what is already on the canvas.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // Where image2 reaches past image1, it is subtracted from the canvas's initial content
            // rather than from image1.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // The difference is computed in int, so negative values reach Math.Max before
                    // the cast to byte.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (byte)(Math.Max((outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] - inPtr2[i * byte_per_line2 + j * byte_per_pixel2]), 0));
                    // Worked example: canvas 200 minus image2 60 gives 140, while canvas 60 minus
                    // image2 200 gives -140, which clamps to 0.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (byte)(Math.Max((outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] - inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1]), 0));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (byte)(Math.Max((outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] - inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2]), 0));
                }
            }
            // All three locks are released only after both passes, because the second pass reads
            // canvas bytes written by the first.
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            // As in add, the returned bitmap is new and belongs to the caller.
            return image_out;
        }
        /// <summary>
        /// Bitwise AND per channel, e.g. 0xF0 &amp; 0x3C gives 0x30. Canvas areas that image1 does
        /// not cover are ANDed with their existing content.
        /// </summary>
        unsafe public Bitmap and(Bitmap image1, Bitmap image2)
        {
            // Canvas size follows the larger input, as in the other operations.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // The copy pass makes image1's bytes the left operand of the AND.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // Outside the overlap, image1's copied pixels stay as they are, because only image2's
            // extent is visited in this pass.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // The byte cast is needed because the & of two bytes is an int in C#.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] & (inPtr2[i * byte_per_line2 + j * byte_per_pixel2]));
                    // Each channel is masked separately; for example, 0xFF & 0x0F keeps just the
                    // low four bits and gives 0x0F.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] & (inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1]));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] & (inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2]));
                }
            }
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            return image_out;
        }
        /// <summary>
        /// Bitwise OR per channel, e.g. 0xF0 | 0x0F gives 0xFF. Areas covered only by image1 keep
        /// image1's values.
        /// </summary>
        unsafe public Bitmap or(Bitmap image1, Bitmap image2)
        {
            // Canvas size and centring match the other operations.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // Image1 is laid down first, but inside the overlap the OR gives the same bytes
            // whichever input comes first.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // Where image2 extends past image1, its bytes are ORed with the canvas's initial
            // content.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // The byte cast is needed because the | of two bytes is an int in C#.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] | (inPtr2[i * byte_per_line2 + j * byte_per_pixel2]));
                    // For example, 0x80 | 0x01 gives 0x81, and the byte cast cannot lose bits
                    // because OR of two bytes never exceeds 255.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] | (inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1]));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (byte)(outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] | (inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2]));
                }
            }
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            return image_out;
        }
        /// <summary>
        /// Keeps the brighter value of each channel where the images overlap, e.g. 90 and 140 give
        /// 140.
        /// </summary>
        unsafe public Bitmap max(Bitmap image1, Bitmap image2)
        {
            // Canvas size and centring match the other operations.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // Image1 is laid down first, so where the images overlap, the second pass compares
            // each image2 byte against image1's byte.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // Outside image1's extent, image2 is compared with the canvas's initial content
            // instead.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // Math.Max on two bytes already returns a byte, so no cast is needed and no
                    // overflow can occur.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (Math.Max(inPtr2[i * byte_per_line2 + j * byte_per_pixel2], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3]));
                    // Channels are compared separately, so a pixel can take one byte from each
                    // image; for example, (10, 200) and (90, 40) give (90, 200).
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (Math.Max(inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1]));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (Math.Max(inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2]));
                }
            }
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            return image_out;
        }
        /// <summary>
        /// Keeps the darker value of each channel where the images overlap, e.g. 90 and 140 give
        /// 90.
        /// </summary>
        unsafe public Bitmap min(Bitmap image1, Bitmap image2)
        {
            // Canvas size and centring match the other operations.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte *)bmpData3.Scan0;
            // Image1 is copied first and serves as the other operand of each comparison in the
            // overlap.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // As in max, areas covered only by image2 are compared with the canvas's initial
            // content.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // Math.Min on two bytes already returns a byte, so no cast is needed.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (Math.Min(inPtr2[i * byte_per_line2 + j * byte_per_pixel2], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3]));
                    // For example, (10, 200) and (90, 40) give (10, 40) across the first two
                    // bytes.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (Math.Min(inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1]));
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (Math.Min(inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2], outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2]));
                }
            }
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            return image_out;
        }
        /// <summary>
        /// Mean of the two channel values, truncated toward zero, e.g. 201 and 100 give 150. Areas
        /// covered only by image1 keep image1's values.
        /// </summary>
        unsafe public Bitmap average(Bitmap image1, Bitmap image2)
        {
            // Canvas size and centring match the other operations.
            int width = Math.Max(image1.Width, image2.Width);
            int height = Math.Max(image1.Height, image2.Height);
            Bitmap image_out = new24Bitmap(width, height);
            BitmapData bmpData1 = image_out.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, image_out.PixelFormat);
            int byte_width = bmpData1.Stride;
            int location_width1 = (width - image1.Width) / 2;
            int location_height1 = (height - image1.Height) / 2;
            BitmapData bmpData2 = image1.LockBits(new Rectangle(0, 0, image1.Width, image1.Height), ImageLockMode.ReadOnly, image1.PixelFormat);
            int byte_per_line1 = bmpData2.Stride;
            int byte_per_pixel1 = Image.GetPixelFormatSize(image1.PixelFormat) / 8;
            int location_width2 = (width - image2.Width) / 2;
            int location_height2 = (height - image2.Height) / 2;
            BitmapData bmpData3 = image2.LockBits(new Rectangle(0, 0, image2.Width, image2.Height), ImageLockMode.ReadOnly, image2.PixelFormat);
            int byte_per_line2 = bmpData3.Stride;
            int byte_per_pixel2 = Image.GetPixelFormatSize(image2.PixelFormat) / 8;
            byte* outPtr = (byte *)bmpData1.Scan0;
            byte* inPtr1 = (byte *)bmpData2.Scan0;
            byte* inPtr2 = (byte*)bmpData3.Scan0;
            // Image1 is copied first, so its bytes become the second addend in the averaging pass.
            for (int i = 0; i < image1.Height; i++)
            {
                for (int j = 0; j < image1.Width; j++)
                {
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 1] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 1];
                    outPtr[(i + location_height1) * byte_width + (j + location_width1) * 3 + 2] = inPtr1[i * byte_per_line1 + j * byte_per_pixel1 + 2];
                }
            }
            // Pixels covered only by image2 are averaged with the canvas's initial content, not
            // with image1.
            for (int i = 0; i < image2.Height; i++)
            {
                for (int j = 0; j < image2.Width; j++)
                {
                    // The sum is formed in int before halving, so 255+255 gives 255 and does not
                    // wrap.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3] = (byte)((inPtr2[i * byte_per_line2 + j * byte_per_pixel2] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3]) / 2);
                    // Worked example: 255 and 0 give 255/2 = 127 after truncation, and swapping
                    // the two addends gives the same byte.
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1] = (byte)((inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 1] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 1]) / 2);
                    outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2] = (byte)((inPtr2[i * byte_per_line2 + j * byte_per_pixel2 + 2] + outPtr[(i + location_height2) * byte_width + (j + location_width2) * 3 + 2]) / 2);
                }
            }
            image_out.UnlockBits(bmpData1);
            image1.UnlockBits(bmpData2);
            image2.UnlockBits(bmpData3);
            // The averaged bitmap is new and is handed to the caller.
            return image_out;
        }
        /// <summary>
        /// Every combined result uses this 24-bit RGB format, whatever the input formats are.
        /// </summary>
        Bitmap new24Bitmap(int w, int h)
        {
            // All seven methods index the canvas with a fixed 3 bytes per pixel, so this format
            // has to match that multiplier.
            return new Bitmap(w, h, PixelFormat.Format24bppRgb);
        }
    }
}

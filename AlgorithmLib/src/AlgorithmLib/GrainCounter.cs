/*
 * Counts grains in a rectangular region of a bitmap and reports their bounding boxes in
 * source-image coordinates. GetCount copies the region to 24bpp and averages it to 8bpp gray,
 * inverting it when colorFlag is false. It then smooths the image with a Gaussian blur and
 * binarizes it against a local mean taken from an integral image. AForge's BlobCounter labels the
 * white regions, and blobs smaller than the minimum area are dropped. The fields carry the offset,
 * area limit and flag from GetCount to the helpers, and BlobRectList exposes the list left by the
 * last call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;
using AForge.Imaging;

namespace AlgorithmLib
{
    internal class GrainCounter
    {
        /// <summary>
        /// Stays null until a call finds blobs; a call that finds none returns -1 and leaves the
        /// previous list in place.
        /// </summary>
        List<Rectangle> blobrectList=null;
        int offset_x;
        int offset_y;
        int minblobArea;
        bool colorFlag;
        public int GetCount(Bitmap source, Rectangle rect , int _minblobArea, bool _colorflag)
        {
            offset_x = rect.Location.X;
            offset_y = rect.Location.Y;
            minblobArea = _minblobArea;
            colorFlag = _colorflag;
 
            // Cloning forces 24bpp, which ToIntensity requires, and limits all later work to rect;
            // ToIntensity builds a new bitmap, so the clone can be disposed right after.
            Bitmap clone = source.Clone(rect, PixelFormat.Format24bppRgb);
            Bitmap bmp=ToIntensity(clone);
            clone.Dispose();

            if (bmp!=null)
            {
                // Blur and threshold work in place and return the same bitmap, so the using block
                // disposes the only remaining bitmap once counting is done.
                bmp = ToIntegration(bmp);
            }
            using (bmp)
            {
                return GetBlobNum(bmp);
            }
        }

        public List<Rectangle> BlobRectList
        {
            get
            {
                return blobrectList;
            }
        }

        private unsafe Bitmap ToIntensity(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format24bppRgb)
            {
                return null;
            }

            Bitmap grayImage = new Bitmap(image.Width, image.Height, PixelFormat.Format8bppIndexed);
            BitmapData grayImageData = grayImage.LockBits(new Rectangle(0, 0, grayImage.Width, grayImage.Height), ImageLockMode.ReadWrite, grayImage.PixelFormat);
            BitmapData imageData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte* imagePtr = (byte*)imageData.Scan0.ToPointer();
            byte* grayImagePtr = (byte*)grayImageData.Scan0.ToPointer();

            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    int start = y * imageData.Stride+3 * x;
                    // Integer mean of the three channel bytes, so channel order doesn't matter:
                    // (10+20+31)/3 gives 20.
                    grayImagePtr[y * grayImageData.Stride + x] = Convert.ToByte((imagePtr[start] + imagePtr[start + 1] + imagePtr[start + 2]) / 3);
                }
            }

            grayImage.UnlockBits(grayImageData);
            image.UnlockBits(imageData);

            // Sets entry i to gray level i so each byte value displays as that gray.
            ColorPalette grayImagePalette = grayImage.Palette;
            for (int i = 0; i < 256; i++)
            {
                grayImagePalette.Entries[i] = Color.FromArgb(i, i, i);
            }
            grayImage.Palette = grayImagePalette;
            // With colorFlag false the gray image is inverted, turning dark areas bright before
            // thresholding.
            if (!colorFlag)
            {
                TraverseWB(grayImage);
            }
            return grayImage;
        }

        private static Bitmap ToIntegration(Bitmap image)
        {
            Bitmap grayImage = GaussBlur(image);
            grayImage = Adaptive(grayImage, 20, -10, 255, false, 50);
            return grayImage;         
        }

        static Bitmap GaussBlur (Bitmap image)
        {
            GaussianBlur gb = new GaussianBlur(1, 5);
            gb.ApplyInPlace(image);
            return image;
        }

        private static unsafe Bitmap Adaptive(Bitmap image, int length, int t1, int highest, bool checkdark, int t2)
        {
            // The integral is taken before any pixel is rewritten, so the in-place writes below
            // never disturb the window sums.
            int[] sum = IntegralImage(image);
            // With length 20 and a 200-pixel-wide image, L is min(50, 20) = 20, so windows reach
            // 10 pixels each way (21x21 inside, clipped at edges); a 12-pixel-wide image gets the
            // floor of 5.
            int L = Math.Max(5, Math.Min(image.Width / 4, length));
            t1 = Math.Max(-100, Math.Min(100, t1));
            t2 = Math.Max(-100, Math.Min(100, t2));
            BitmapData imagedata = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            byte* imagePtr = (byte*)imagedata.Scan0.ToPointer();
            int col0 = 0;
            int col1 = 0;
            int row0 = 0;
            int row1 = 0;
            if (checkdark)
            {
                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < image.Width; j++)
                    {
                        row0 = Math.Max(0, i - L / 2);
                        row1 = Math.Min(image.Height - 1, i + L / 2);
                        col0 = Math.Max(0, j - L / 2);
                        col1 = Math.Min(image.Width - 1, j + L / 2);
                        // count is the number of pixels summed in s: the window is inclusive.
                        int count = (col1 - col0 + 1) * (row1 - row0 + 1);
                        double s = 0;
                        // Picks the integral formula for the window's position: subtract only the
                        // strip left of it when it touches the top edge, only the strip above when
                        // it touches the left edge, nothing at the top-left corner, and both
                        // strips plus their overlap elsewhere.
                        if (row0 == 0 && col0 > 0)
                        {
                            s = sum[row1 * image.Width + col1] - sum[row1 * image.Width + col0 - 1];
                        }
                        else if (col0 == 0 & row0 > 0)
                        {
                            s = sum[row1 * image.Width + col1] - sum[(row0 - 1) * image.Width + col1];
                        }
                        else if (col0 == 0 && row0 == 0)
                        {
                            s = sum[row1 * image.Width + col1];
                        }
                        else
                        {
                            s = sum[row1 * image.Width + col1] - sum[(row0 - 1) * image.Width + col1] - sum[row1 * image.Width + col0 - 1] + sum[(row0 - 1) * image.Width + col0 - 1];
                        }

                        // Beyond the bright test, this branch also whitens a pixel darker than the
                        // window mean scaled by (100 - t2)/100.
                        if (imagePtr[i * imagedata.Stride + j] * count > s * (100 - t1) / 100 || imagePtr[i * imagedata.Stride + j] > highest || imagePtr[i * imagedata.Stride + j] * count < s * (100 - t2) / 100)
                        {
                            imagePtr[i * imagedata.Stride + j] = 255;
                        }
                        else
                        {
                            imagePtr[i * imagedata.Stride + j] = 0;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < image.Height; i++)
                {
                    for (int j = 0; j < image.Width; j++)
                    {
                        row0 = Math.Max(0, i - L / 2);
                        row1 = Math.Min(image.Height - 1, i + L / 2);
                        col0 = Math.Max(0, j - L / 2);
                        col1 = Math.Min(image.Width - 1, j + L / 2);
                        int count = (col1 - col0 + 1) * (row1 - row0 + 1);
                        double s = 0;
                        if (row0 == 0 && col0 > 0)
                        {
                            s = sum[row1 * image.Width + col1] - sum[row1 * image.Width + col0 - 1];
                        }
                        else if (col0 == 0 & row0 > 0)
                        {
                            s = sum[row1 * image.Width + col1] - sum[(row0 - 1) * image.Width + col1];
                        }
                        else if (col0 == 0 && row0 == 0)
                        {
                            s = sum[row1 * image.Width + col1];
                        }
                        else
                        {
                            s = sum[row1 * image.Width + col1] - sum[(row0 - 1) * image.Width + col1] - sum[row1 * image.Width + col0 - 1] + sum[(row0 - 1) * image.Width + col0 - 1];
                        }

                        // Comparing pixel*count with the sum tests the pixel against the window
                        // mean times (100 - t1)/100 without dividing. With t1 = -10 and a mean of
                        // 100 the cut is 110: 115 becomes 255 and 105 becomes 0. With highest =
                        // 255, as ToIntegration passes, the second test never holds for a byte.
                        if (imagePtr[i * imagedata.Stride + j] * count > s * (100 - t1) / 100 || imagePtr[i * imagedata.Stride + j] > highest)
                        {
                            imagePtr[i * imagedata.Stride + j] = 255;
                        }
                        else
                        {
                            imagePtr[i * imagedata.Stride + j] = 0;
                        }
                    }
                }
            }
            image.UnlockBits(imagedata);
            return image;
        }

        private static unsafe int[] IntegralImage(Bitmap image)
        {
            // Entry (i, j) holds the sum of rows 0..i and columns 0..j, built from a running row
            // sum plus the entry above. It assumes one byte per pixel and indexes by width, not
            // stride; sums fit in int only while 255 × width × height stays below int.MaxValue,
            // about 8.4 million pixels.
            int[] sumimage = new int[image.Width * image.Height];
            BitmapData imageData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            byte* imagePtr = (byte*)imageData.Scan0.ToPointer();
            for (int i = 0; i < image.Height;i++ )
            {
                int sum = 0;
                for (int j = 0; j < image.Width;j++ )
                {
                    sum += imagePtr[i * imageData.Stride + j];
                    if (i == 0)
                    {
                        sumimage[j] = sum;
                    }
                    else
                    {
                        sumimage[i*image.Width+j] = sum + sumimage[(i - 1) * image.Width + j];
                    }
                }
            }
            image.UnlockBits(imageData);
            return sumimage;
        }

        private int GetBlobNum(Bitmap image)
        {
            BlobCounter blobCounter = new BlobCounter();
            blobCounter.ProcessImage(image);
            // BlobCounter labels connected regions of non-black pixels in the binarized image.
            Blob[] blobs = blobCounter.GetObjectsInformation();

            if (blobs == null || blobs.Length == 0)
            {
                return -1;
            }
            blobrectList=new List<Rectangle>();
            Rectangle rect;
            foreach (Blob blob in blobs)
            {
                if (blob.Area >= minblobArea)
                {
                    Rectangle rc = blob.Rectangle;
                    // Blob rectangles are relative to the cropped region; adding its origin maps
                    // them back, so a blob at (4,6) in a region starting at (50,30) is reported at
                    // (54,36).
                    rect = new Rectangle(rc.Left+offset_x, blob.Rectangle.Top+offset_y,blob.Rectangle.Width,blob.Rectangle.Height);
                    blobrectList.Add(rect);
                }
            }
            // Can be 0 when every blob falls below the area limit; -1 is returned only when no
            // blob was found at all.
            return blobrectList.Count;
        }

        private static unsafe void TraverseWB(Bitmap image)
        {
            if (image.PixelFormat != PixelFormat.Format8bppIndexed)
            {
                return;
            }
            BitmapData imagedata = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);

            int stride = imagedata.Stride;
            byte * imagePtr = (byte*)(imagedata.Scan0.ToPointer());
            for(int j= 0; j<image.Height;j++ )
            {
                // Walks the full stride, so padding bytes at row ends are inverted too; they are
                // not shown as pixels.
                for (int i = 0; i < stride; i++)
                {
                    imagePtr[i] = (byte)(255 - imagePtr[i]);
                }
                imagePtr += stride;
            }
            image.UnlockBits(imagedata);
            imagedata = null;
            return;
        }
    }
}

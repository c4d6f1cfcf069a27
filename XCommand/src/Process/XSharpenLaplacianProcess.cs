/*
 * Sharpens an image with AForge's Sharpen filter, whose Apply returns a new bitmap. The BitmapData
 * overload copies the locked data into an image, filters that copy, then disposes it and keeps the
 * result.
 */
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;

namespace XCommand.Process
{
    #region XSharpenLaplacianProcess
    public class XSharpenLaplacianProcess : IImageProcess
    {
        #region IImageProcess Members

        public Image Process(Image image)
        {
            Sharpen sharpen = new Sharpen();
            return sharpen.Apply((Bitmap)image);
        }

        public Image Process(BitmapData bitmapdata)
        {
            Image image = AForge.Imaging.Image.Clone(bitmapdata);
            Image dest = Process(image);
            image.Dispose();
            return dest;
        }

        #endregion
    }
    #endregion
}

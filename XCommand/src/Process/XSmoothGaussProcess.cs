/*
 * Blurs an image with AForge's GaussianBlur. The BitmapData overload copies the locked data into
 * an image, filters the copy, disposes it and returns the blurred bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;

namespace XCommand.Process
{
    #region XSmoothGaussProcess
    public class XSmoothGaussProcess : IImageProcess
    {
        #region IImageProcess Members

        /// <summary>
        /// 高斯平滑
        /// </summary>
        public Image Process(Image image)
        {
            // A new filter is made on each call with its default settings, so calls share no
            // state.
            GaussianBlur blur = new GaussianBlur();
            return blur.Apply((Bitmap)image);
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

/*
 * Hands the bitmap to Algorithm.Relievo and returns that result. The BitmapData overload first
 * copies the locked data into a new image, runs Process on the copy, and then disposes the copy.
 */
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;
using AlgorithmLib;

namespace XCommand.Process
{
    #region XRelievoVProcess
    public class XRelievoVProcess : IImageProcess
    {
        #region IImageProcess Members

        public Image Process(Image image)
        {
            return Algorithm.Relievo((Bitmap)image);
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

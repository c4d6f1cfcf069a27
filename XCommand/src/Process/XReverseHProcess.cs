/*
 * Mirrors an image from left to right. The overload that takes BitmapData clones it into an image,
 * runs Process on that, disposes the clone and returns the mirrored result.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace XCommand.Process
{
    #region XReverseHProcess
    public class XReverseHProcess : IImageProcess
    {
        #region IImageProcess Members

        public Image Process(Image image)
        {
            // The flip is done on a clone, so the caller's image stays unchanged and the clone is
            // what gets returned.
            Bitmap bitmap = AForge.Imaging.Image.Clone((Bitmap)image);
            bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
            return bitmap;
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

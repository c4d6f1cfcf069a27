/*
 * Contract for filters that build a result image from an image or from locked bitmap data.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace XCommand.Process
{
    public interface IImageProcess
    {
        Image Process(Image image);

        Image Process(BitmapData bitmapdata);
    }
}

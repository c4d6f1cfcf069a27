/*
 * A rectangle tool that applies one IImageProcess to the selected region. process crops the source
 * image to Rectangle with AForge's Crop and runs the filter on the crop. The result is wrapped in
 * an NKImage placed at the rectangle's top-left corner. OnProcessed fires even when nothing was
 * produced, and the selection is then reset.
 */
using System.Drawing;
using System.Drawing.Imaging;
using AForge.Imaging.Filters;
using MultiLanguge;
using XCommand.Process;
using XShape;

namespace XCommand
{
    class XRegionProcessCommand : XRectangleCommand
    {
        IImageProcess imageProcess = null;
        string name;
        Image image;

        public XRegionProcessCommand(string name,Image image, IImageProcess imageProcess)
        {
            rect = new XRectangle();
            this.name = name;
            this.image = image;
            this.imageProcess = imageProcess;
        }

        public override Image getImage()
        {
            return image;
        }

        public override string getName()
        {           
            // The name works as a key for the localised string and is also used as the result's
            // Description.
            return StringManager.Instance.GetString(name);
        }

        protected override void process()
        {
            XShape.NKImage xImage = null;
            lock (this)
            {
                if (sourceImage != null && imageProcess != null)
                {
                    // A selection with zero width or height is skipped, leaving xImage null.
                    if (Rectangle.Width != 0 && Rectangle.Height != 0)
                    {
                        Crop cp = new Crop(Rectangle);
                        Bitmap image = cp.Apply((Bitmap)sourceImage);

                        Image dest = imageProcess.Process(image);
                        // The crop is disposed here because the filter returns a separate image.
                        image.Dispose();

                        xImage = new NKImage();
                        xImage.Image = dest;
                        xImage.Description = name;
                        xImage.OrgPoint = new Point(Rectangle.Left, Rectangle.Top);
                    }
                }
            }
            // This is raised outside the lock and on every call, so handlers must accept a null
            // image.
            OnProcessed(this, new ProcessedEventArgs(xImage));
            Reset();
        }

        public override void Reset()
        {
            rect = new XRectangle();
        }
    }
}

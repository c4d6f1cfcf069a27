using System.Drawing;

namespace TorraRix
{
    /// <summary>
    /// 图像尺寸（宽、高）
    /// </summary>
    class ImWidth
    {
        public ImWidth(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public Size Size
        {
            get { return new Size(Width, Height); }
        }
    }
}

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using XCommand;
using XShape;

namespace NKViewDoc
{
    /// <summary>
    /// 图像视图：按缩放比例画图像，再画背景图形（标尺）、结果图形和当前命令；鼠标事件按图像坐标交给当前命令
    /// </summary>
    public class View : UserControl
    {
        private float zoom = 1;
        private Image dImage;

        public View()
        {
            this.DoubleBuffered = true;
            this.AutoScroll = true;
        }

        /// <summary>
        /// 缩放比例，1 为原大
        /// </summary>
        public float Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                UpdateScrollSize();
                Invalidate();
            }
        }

        /// <summary>
        /// 显示的图像；也可由采集线程设置
        /// </summary>
        public Image DImage
        {
            get { return dImage; }
            set
            {
                dImage = value;
                if (InvokeRequired)
                {
                    // Asynchronous, so a frame thread holding its document's lock never waits on
                    // the paint, which takes the same lock. A frame that arrives after the view
                    // is gone has nothing to paint.
                    if (!IsDisposed && IsHandleCreated)
                        BeginInvoke((MethodInvoker)delegate { UpdateScrollSize(); Invalidate(); });
                }
                else
                {
                    UpdateScrollSize();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 背景图形（标尺）
        /// </summary>
        public IShape BKShape { get; set; }

        /// <summary>
        /// 结果图形
        /// </summary>
        public IShape CurShape { get; set; }

        /// <summary>
        /// 当前命令
        /// </summary>
        public ICommand CurCommand { get; set; }

        private void UpdateScrollSize()
        {
            Image image = dImage;
            AutoScrollMinSize = image == null ? Size.Empty : new Size((int)(image.Width * zoom), (int)(image.Height * zoom));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The document swaps and disposes its image under its own lock, so the image is drawn
            // under that lock too.
            lock (Parent ?? (object)this)
            {
                Graphics g = e.Graphics;
                g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
                g.ScaleTransform(zoom, zoom);
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                if (dImage != null)
                {
                    g.DrawImage(dImage, 0, 0, dImage.Width, dImage.Height);
                }
                if (BKShape != null)
                {
                    BKShape.Draw(g);
                }
                if (CurShape != null)
                {
                    CurShape.Draw(g);
                }
                if (CurCommand != null)
                {
                    CurCommand.Draw(g);
                }
                // Under Mono the double buffer is an X pixmap that is copied to the window without
                // flushing its cairo surface; an opaque picture covering the whole buffer is drawn into
                // shared memory and reaches the pixmap only on a flush.
                g.Flush();
            }
        }

        /// <summary>
        /// 控件坐标转换为图像坐标
        /// </summary>
        private Point ToImage(Point pt)
        {
            return new Point((int)System.Math.Round((pt.X - AutoScrollPosition.X) / zoom), (int)System.Math.Round((pt.Y - AutoScrollPosition.Y) / zoom));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (CurCommand != null)
            {
                CurCommand.OnMouseDown(e.Button, ToImage(e.Location));
                Refresh();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (CurCommand != null)
            {
                CurCommand.OnMouseMove(e.Button, ToImage(e.Location));
                Refresh();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (CurCommand != null)
            {
                CurCommand.OnMouseUp(e.Button, ToImage(e.Location));
                Refresh();
            }
        }
    }
}

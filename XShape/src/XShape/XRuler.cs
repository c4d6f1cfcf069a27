/*
 * Draws a fixed scale bar that stands for 100 calibrated units, labelled 0, 50 and 100, placed
 * just up and left of a given origin. Each DrawShape copies the horizontal pixel scale from the
 * current unit, draws the bar, then draws eleven ticks along it. Both steps derive the bar's start
 * point the same way, so the ticks line up with the line. ShapeIsEmpty returns false and Empty
 * does nothing.
 */
using System;
using System.Drawing;
using GeometryLib;

namespace XShape
{
    public class XRuler:Shape
    {
        private const  int tickSize = 7;
        private const int tickminSize = 4;
        private  const float tickInterval=10;//每个刻度的间隔10mm
        private float xDistPerPix = 1;
        private Point orgpt = new Point(100, 100);
        private Point hEndPoint = new Point();
        private Color color = Color.Blue;
        private StringFormat format = new StringFormat();
        /// <summary>
        /// The given x and y become the origin the bar is placed against.
        /// </summary>
        public XRuler(int x, int y)
        {
            format.Alignment = StringAlignment.Center;
            orgpt.X = x;
            orgpt.Y = y;
        }
        protected override void DrawShape(Graphics g)
        {
            if (g != null)
            {
                SetCalibrationValues(GetUnit().ValueX);
                drawHLine(g);
                drawValues(g);
            }
        }
        public override void Empty()
        {
        }

        public override bool ShapeIsEmpty()
        {
            return false;
        }

        /// <summary>
        /// 设定像素与长度单位的值
        /// </summary>
        /// <param name="x">水平向每个像素所代表长度单位的值</param>
        public void SetCalibrationValues(float x)
        {
            xDistPerPix = x;
        }

        /// <summary>
        /// 画水平线
        /// </summary>
        /// <param name="g">Graphics</param>
        private void drawHLine(Graphics g)
        {
            Point startpt = new Point();
            // The bar is 100 units long in pixels and ends 10 pixels left of and 20 pixels above
            // the origin. At 0.5 units per pixel and origin (300,300) it runs from (90,280) to
            // (290,280).
            startpt.X = orgpt.X - (int)(100 / xDistPerPix)-10;
            startpt.Y = orgpt.Y -20;
            hEndPoint = new Point(startpt.X + (int)(100 / xDistPerPix), startpt.Y);
            Pen pen = new Pen(color);
            g.DrawLine(pen, startpt, hEndPoint);
            pen.Dispose();
        }

        /// <summary>
        /// 绘制水平和垂直方向的刻度值
        /// </summary>
        /// <param name="g">绘图用的Graphics</param>
        private void drawValues(Graphics g)
        {
            drawHTickmark(g);
        }
        private void drawHTickmark(Graphics g)
        {
            Rectangle recClip = Rectangle.Ceiling(g.ClipBounds);
            Point startpt = new Point();
            startpt.X = orgpt.X - (int)(100 / xDistPerPix)-10;
            startpt.Y = orgpt.Y -20;
            Pen pen = new Pen(this.color);
            Brush brush = new SolidBrush(this.color);
            Font font = new Font("宋体", 8);
            Int32 nWidth = recClip.Width;
            Int32 nHeight = recClip.Height;
            float pos;
            float calvalue = 0f;
            string fmtStr = "F0";
            // At i = 10 the offset (int)(100 / xDistPerPix) equals the bar's length in drawHLine,
            // so the last tick lands on the bar's end.
            for (Int32 i = 0; i <= 10; i++)
            {
                // Each step is tickInterval calibrated units, converted to pixels and truncated to whole
                // pixels.
                pos = (int)((i * tickInterval) / xDistPerPix) + startpt.X;//第N个刻度              
                 // Tick labels are i * 10, so the eleven ticks read 0 to 100 whatever the scale.
                 calvalue = i * 10;
                 // Ticks at 0, 50 and 100 get a label and a long mark; the rest are short.
                 if (i % 5 == 0)
                 {
                     g.DrawString(calvalue.ToString(fmtStr) + this.GetUnit().Unit.ToString(), font, brush, pos, startpt.Y + tickSize, format);
                     g.DrawLine(pen, pos, startpt.Y - tickSize, pos, startpt.Y + tickSize);
                 }
                 else
                 {
                     g.DrawLine(pen, pos, startpt.Y - tickminSize, pos, startpt.Y + tickminSize);
                 }
            }
            pen.Dispose();
            brush.Dispose();
            font.Dispose();
        }
    }
}

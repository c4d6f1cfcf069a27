/*
 * Draws a pair of calibrated axes, one horizontal and one vertical, crossing at a movable origin,
 * with labelled tick marks. Each DrawShape first copies the pixel scale from the current unit and
 * then draws both axis lines, whose endpoints are kept in fields. It draws the tick marks last,
 * since that step reads those fields. Tick spacing is chosen so a major step is 1 to 9 times a
 * power of ten, ideally spanning 50 to under 100 pixels. Ticks are laid over the whole clip
 * rectangle, so the scale covers the visible area. ShapeIsEmpty returns false and Empty does
 * nothing.
 */
using System;
using System.Drawing;
using GeometryLib;

namespace XShape
{
    public  class XHVRuler:Shape
    {
        private const  int INTERVAL = 5;
        private const  float INTE = 1f;
        /// <summary>
        /// Half length in pixels of major ticks and of the middle minor tick.
        /// </summary>
        private const int tickSize = 7;
        /// <summary>
        /// Half length in pixels of the other minor ticks.
        /// </summary>
        private const int tickminSize = 4;
        private const int spanPix = 50;    //水平及垂直方向两标注字符的间距       
        /// <summary>
        /// Calibrated length per pixel; 1 until SetCalibrationValues runs.
        /// </summary>
        private float xDistPerPix = 1;
        private float yDistPerPix = 1;
        /// <summary>
        /// Axis crossing point in pixels; (100,100) until OrgPoint is set.
        /// </summary>
        private Point orgPt = new Point(100, 100);
        /// <summary>
        /// Written by drawHLine and read by drawValues, so the lines must be drawn first.
        /// </summary>
        private Point hStartPoint = new Point();
        private Point hEndPoint = new Point();
        private Point vStartPoint = new Point();
        private Point vEndPoint = new Point();
        private Color color = Color.FromArgb(255, 55, 155);
        private StringFormat format = new StringFormat();

        public XHVRuler()
        {
            format.Alignment = StringAlignment.Center;
        }       
        protected override void DrawShape(Graphics g)
        {
            if (g != null)
            {
                // The scale is refreshed from the unit on every paint, so a unit change shows on
                // the next draw.
                SetCalibrationValues(GetUnit().ValueX, GetUnit().ValueX);
                drawHLine(g);
                drawVLine(g);
                drawValues(g);
            }
        }
        public Point OrgPoint
        {
            set
            {
                orgPt = value;
            }
            get
            {
                return orgPt;
            }
        }

        public override void Empty()
        {
        }

        public override  bool ShapeIsEmpty()
        {
            return false;
        }

        /// <summary>
        /// 设定像素与长度单位的值
        /// </summary>
        /// <param name="x">水平向每个像素所代表长度单位的值</param>
        /// <param name="y">垂直向每个像素所代表长度单位的值</param>
        public void SetCalibrationValues(float x, float y)
        {
            xDistPerPix = x;
            yDistPerPix = y;
        }

        /// <summary>
        /// 画水平线
        /// </summary>
        /// <param name="g">Graphics</param>
        private void drawHLine(Graphics g)
        {
            Point tp = new Point(0, orgPt.Y);
            // ChangeSegmentToStraight receives the segment from the left edge (x 0) to the origin
            // and writes the endpoints to draw into the fields by ref.
            Geometry.ChangeSegmentToStraight(tp, orgPt, ref hStartPoint, ref hEndPoint);
            Pen pen = new Pen(color);
            g.DrawLine(pen, hStartPoint, hEndPoint);
            pen.Dispose();
        }

        /// <summary>
        /// 画竖直线
        /// </summary>
        /// <param name="g">Graphics</param>
        private void drawVLine(Graphics g)
        {
            Point tp = new Point(orgPt.X, 0);
            Geometry.ChangeSegmentToStraight(tp, orgPt, ref vStartPoint, ref vEndPoint);
            Pen pen = new Pen(color);
            g.DrawLine(pen, vStartPoint, vEndPoint);
            pen.Dispose();
        }

        /// <summary>
        /// 绘制水平和垂直方向的刻度值
        /// </summary>
        /// <param name="g">绘图用的Graphics</param>
        private void drawValues(Graphics g)
        {
            // Lengths are measured from the endpoints just filled in by the two line methods.
            double h_len = Geometry.GetDistanceBetween2Points(hStartPoint, hEndPoint);
            double v_len = Geometry.GetDistanceBetween2Points(vStartPoint, vEndPoint);
            drawHTickmark(g, h_len);
            drawVTickmark(g, v_len);
        }


        /// <summary>
        /// 绘制水平方向的刻度值
        /// </summary>
        /// <param name="g">绘图用的Graphics</param>
        private void drawHTickmark(Graphics g, double len)
        {

            Rectangle recClip = Rectangle.Ceiling(g.ClipBounds);

            // For example, at 0.02 units per pixel, 50 pixels are 1.0 units.
            float calicalValue = spanPix * xDistPerPix;//50到100个象素之间的长度转换为实际长度的计量值
            //calicalValue小于1E-10或大于1E10时，退出
            if (calicalValue < Math.Pow(10, -10) || calicalValue > Math.Pow(10, 10))
            {
                return;
            }
            //确定间隔标记的长度
            Int32 exponent = -11;
            Int32 quotient = 0;
            Int32 i;
            // Finds the smallest power of ten for which the truncated quotient is 1 to 9, i.e. the
            // leading decade: 1.0 gives exponent 0, and 0.35 gives exponent -1.
            for (i = -10; i <= 10; i++)
            {
                quotient = (int)(calicalValue / Math.Pow(10, i));
                if (quotient <= 9 && quotient > 0)
                {
                    exponent = i;
                    break;
                }
            }
            if (exponent < -10)
            {
                return;
            }
            float unit = 1;
            float len_e = 1;
            // Tries steps of 1 to 9 times 10^exponent until the step spans 50 to under 100 pixels; if
            // none does, the last one, 9 times 10^exponent, is kept.
            for (i = 1; i < 10; i++)
            {
                unit = (float)(Math.Pow(10, exponent) * i);
                len_e = unit / xDistPerPix;
                // At 0.02 units per pixel the step 1 gives 1/0.02 = 50 pixels and is accepted at
                // once. At 0.007 (0.35, exponent -1) the steps 0.1, 0.2 and 0.3 give about 14, 29
                // and 43 pixels, and 0.4 gives about 57 and is chosen.
                if (len_e >= spanPix && len_e < spanPix * 2)
                {
                    break;
                }
            }
            Pen pen = new Pen(this.color);
            Brush brush = new SolidBrush(this.color);
            Font font = new Font("宋体", 8);
            Int32 nWidth = recClip.Width;
            Int32 nHeight =recClip.Height;
            // Number of major steps across the clip width; the loop below adds one more on each
            // side.
            Int32 tCount = (int)(nWidth / len_e);//总个数
            Int32 n = 0;
            float pos;
            float calvalue=0f;
            string fmtStr;
            // Decimals match the step's power of ten: exponent -1 gives "F1", so 0.4 prints as
            // 0.4, and non-negative exponents print whole numbers.
            if (exponent < 0)
            {
                fmtStr = string.Format("F{0}", -exponent);
            }
            else
            {
                fmtStr = "F0";
            }
            for (Int32 temp = -1; temp <= tCount+1; temp++)
            {
                // Converts a clip position into a major-tick index counted from the origin,
                // truncated toward zero. With clip Left 0, origin X 100 and 50-pixel steps, temp
                // -1 gives (0 - 50 - 100)/50 = -3, a tick at X -50, and temp 0 gives -2, a tick at
                // X 0.
                n = (int)((recClip.Left + len_e * temp - orgPt.X) / len_e);//第N个刻度
                pos = n * len_e + orgPt.X;
                calvalue = n * unit;
                // The label is centred on the tick by the Center alignment set in the constructor
                // and starts tickSize pixels below the axis.
                g.DrawString(calvalue.ToString(fmtStr) + this.GetUnit().Unit.ToString(), font, brush, pos , orgPt.Y + tickSize, format);
                g.DrawLine(pen, pos, orgPt.Y - tickSize, pos, orgPt.Y + tickSize);
                int di = tickSize;
                // Nine minor ticks split each step into tenths; the fifth, at the half step, is
                // drawn as long as a major tick.
                for (Int32 t = 1; t < 10; t++)
                {
                    di = (t == 5 ? tickSize : tickminSize);
                    g.DrawLine(pen, pos + t * len_e / 10, orgPt.Y - di, pos + t * len_e / 10, orgPt.Y + di);
                }

            }
            pen.Dispose();
            brush.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// 绘制垂直方向的刻度值
        /// </summary>
        /// <param name="g">绘图用的Graphics</param>
        private void drawVTickmark(Graphics g, double len)
        {
            Rectangle recClip = Rectangle.Ceiling(g.ClipBounds);
            float calicalValue = spanPix * yDistPerPix;//50到100个象素之间的长度转换为实际长度的计量值
            //calicalValue小于1E-10或大于1E10时，退出
            if (calicalValue < Math.Pow(10, -10) || calicalValue > Math.Pow(10, 10))
            {
                return;
            }
            //确定间隔标记的长度
            Int32 exponent = -11;
            Int32 quotient = 0;
            Int32 i;
            for (i = -10; i <= 10; i++)
            {
                quotient = (int)(calicalValue / Math.Pow(10, i));
                if (quotient <= 9 && quotient > 0)
                {
                    exponent = i;
                    break;
                }
            }
            if (exponent < -10)
            {
                return;
            }
            float unit = 1;
            float len_e = 1;
            for (i = 1; i < 10; i++)
            {
                unit = (float)(Math.Pow(10, exponent) * i);
                len_e = unit / yDistPerPix;
                if (len_e >= spanPix && len_e < spanPix * 2)
                {
                    break;
                }
            }
            Pen pen = new Pen(this.color);
            Brush brush = new SolidBrush(this.color);
            Font font = new Font("宋体", 8);
            Int32 nHeight = recClip.Height;
            // Uses the clip height, and Top takes the place of Left in the index formula below.
            Int32 tCount = (int)(nHeight / len_e);//总个数
            Int32 n = 0;
            float pos = 0;
            float calvalue=0f;
            string fmtStr;
            if (exponent < 0)
            {
                fmtStr = string.Format("F{0}", -exponent);
            }
            else
            {
                fmtStr = "F0";
            }
            for (Int32 temp = -1; temp <= tCount + 1; temp++)
            {
                n = (int)((recClip.Top + len_e * temp - orgPt.Y) / len_e);//第N个刻度
                pos = n * len_e + orgPt.Y;
                calvalue = n * unit;
                // Labels sit three tick lengths (21 pixels) right of the vertical axis, centred
                // horizontally on that X.
                g.DrawString(calvalue.ToString(fmtStr) + this.GetUnit().Unit.ToString(), font, brush, orgPt.X + tickSize * 3, pos, format);
                g.DrawLine(pen, orgPt.X - tickSize, pos, orgPt.X + tickSize, pos);
                int di = tickSize;
                for (Int32 t = 1; t < 10; t++)
                {
                    di = (t == 5 ? tickSize : tickminSize);
                    g.DrawLine(pen, orgPt.X - di, pos + t * len_e / 10, orgPt.X + di, pos + t * len_e / 10);
                }
            }
            pen.Dispose();
            brush.Dispose();
            font.Dispose();
        }

        
        /// <summary>
        /// Returns a spanPix-wide, 10-pixel-high box centred horizontally on cpt with its top at
        /// cpt.Y.
        /// </summary>
        private Rectangle GetHTextRange(Point cpt)
        {
            return new Rectangle(cpt.X - spanPix / 2, cpt.Y, spanPix, 10);
        }

        /// <summary>
        /// Returns a spanPix-wide, 10-pixel-high box ending at cpt.X and centred vertically on
        /// cpt.Y.
        /// </summary>
        private Rectangle GetVTextRange(Point cpt)
        {
            return new Rectangle(cpt.X - spanPix, cpt.Y - 5, spanPix, 10);
        }

    }
}

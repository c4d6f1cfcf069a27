/*
 * XPoint marks a single location by filling a 1x1 square at Point with BrushColor. XCrossPoint
 * draws the same location as a small plus sign in PenColor. Both count as empty when the point is
 * the origin.
 */
using System.Drawing;

namespace XShape
{
    public class XPoint : Shape
    {
        PointF point = PointF.Empty;
        public XPoint()  
        {
        }
        public XPoint(Point point)
        {
            // The integer Point converts implicitly to PointF.
            this.point = point;
        }
        public XPoint(PointF point)
        {
            this.point = point;
        }
        public PointF Point
        {
            set { point = value; }
            get { return point; }
        }
        protected override void DrawShape(System.Drawing.Graphics g)
        {
            Brush br = new SolidBrush(BrushColor);
            g.FillRectangle(br, new RectangleF(point, new SizeF(1f, 1f)));
            br.Dispose();
        }

        public override void Empty()
        {
            point = PointF.Empty;
        }
        public override bool ShapeIsEmpty()
        {
            return point.IsEmpty;
        }
    }

    public class XCrossPoint : XPoint
    {
        public XCrossPoint() { }

        public XCrossPoint(PointF ptF)
        {
            Point = ptF;
        }


        protected override void DrawShape(System.Drawing.Graphics g)
        {
            Pen pen = new Pen(PenColor);
            drawHLine(g, pen, Point);
            drawVLine(g, pen, Point);
            pen.Dispose();
        }

        private void drawHLine(Graphics grap, Pen pen, PointF pt)
        {
            // Each arm reaches 3 units to either side, so the cross spans 6 by 6, centred on the
            // point.
            PointF start = new PointF(pt.X - 3.0f, pt.Y);        
            PointF end   = new PointF(pt.X + 3.0f, pt.Y);
            grap.DrawLine(pen, start, end);
        }

        private void drawVLine(Graphics grap, Pen pen, PointF pt)
        {
            PointF start = new PointF(pt.X, pt.Y - 3.0f);        
            PointF end   = new PointF(pt.X, pt.Y + 3.0f);
            grap.DrawLine(pen, start, end);
        }
    }
}

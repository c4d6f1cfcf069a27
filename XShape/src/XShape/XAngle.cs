/*
 * Draws an angle as two segments meeting at pointList[2], one from pointList[0] and one from
 * pointList[1]. Each segment is an XLine drawn in this shape's pen colour.
 */
using System.Drawing;
using GeometryLib;

namespace XShape
{
    public class XAngle : Shape
    {
        PointF[] pointList = new PointF[3];

        public PointF[] PointList
        {
            get { return pointList; }
            set { pointList = value; }
        }

        public XAngle(PointF pt1, PointF pt2, PointF pt3)
        {
            pointList = new PointF[3] { pt1, pt2, pt3 };
        }
        
        public XAngle() { }

        protected override void DrawShape(System.Drawing.Graphics g)
        {
            if (!IsEmpty)
            {
                Pen pen = new Pen(PenColor, 1.0f);
                XLine line1 = new XLine(pointList[0], pointList[2]);
                line1.PenColor = this.PenColor;
                XLine line2 = new XLine(pointList[1], pointList[2]);
                line2.PenColor = this.PenColor;
                line1.Draw(g);
                line2.Draw(g);
                pen.Dispose();
            }
        }

        public override bool ShapeIsEmpty()
        {
            // The angle counts as empty only when all three points coincide. If just one arm has
            // zero length, its XLine skips it but the other arm is still drawn.
            return (pointList[0] == pointList[1] && pointList[0] == pointList[2] && pointList[1] == pointList[2]);
        }

        public override void Empty()
        {
            pointList[0] = PointF.Empty;
            pointList[1] = PointF.Empty;
            pointList[2] = PointF.Empty;
        }
    }
}

/*
 * XPolygon strokes a closed outline through its points in list order, and XFoldline strokes the
 * same points as an open polyline. Both draw nothing until at least two points are present, and
 * both count as empty only when the list holds no points.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using XResult;


namespace XShape
{
    public class XPolygon : Shape
    {
        protected List<PointF> pointList = new List<PointF>();

        public XPolygon() { }

        public List<PointF> Points 
        {
            // The setter keeps the given list itself, so later changes the caller makes to that
            // list show up in the next draw.
            set { pointList = value; }
            get { return pointList; }
        }

        public override void Empty()
        {
            pointList.Clear();
        }
        public override bool ShapeIsEmpty()
        {
            return pointList.Count == 0;
        }

        protected override void DrawShape(Graphics g)
        {
            Pen pen = new Pen(PenColor);
            GraphicsPath path = new GraphicsPath();
            if (pointList.Count > 1)
            {
                path.AddLines(pointList.ToArray());
                // Adds the closing edge between the first and last points. With only two points it
                // retraces the single segment.
                path.AddLine(pointList[0], pointList[pointList.Count - 1]);
                g.DrawPath(pen, path);
            }
            path.Dispose();
            pen.Dispose();
        }
    }

    public class XFoldline : XPolygon
    {
        public XFoldline() { }

        protected override void DrawShape(Graphics g)
        {
            Pen pen = new Pen(PenColor);
            GraphicsPath path = new GraphicsPath();
            if (pointList.Count > 1)
            {
                path.AddLines(pointList.ToArray());
                g.DrawPath(pen, path);
            }
            path.Dispose();
            pen.Dispose();
        }
    }
}

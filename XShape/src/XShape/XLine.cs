/*
 * XLine strokes a straight segment between two points with a 1-pixel pen and counts as empty when
 * the points coincide. XDistance extends it as a calibration source. It draws the same segment
 * with custom end caps and reports its length through getValue.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GeometryLib;
using XCalibration;

namespace XShape
{
    public class XLine : Shape
    {
        PointF startPt = PointF.Empty;
        PointF endPt   = PointF.Empty;
        public XLine()
        {
        }

        public XLine(PointF start, PointF end)
        {
            startPt = start;
            endPt = end;
        }
        public PointF StartPoint
        {
            set { startPt = value; }
            get { return startPt; }
        }

        public PointF EndPoint
        {
            set { endPt = value; }
            get { return endPt; }
        }
        protected override void DrawShape(System.Drawing.Graphics g)
        {
            Pen myPen = new Pen(PenColor,1.0f);
            try
            {
                // Any exception that DrawLine throws is discarded, and the pen is released in
                // finally either way.
                g.DrawLine(myPen, startPt, endPt);                
            }
            catch { }
            finally
            {
                myPen.Dispose();
            }            
        }

        public override bool ShapeIsEmpty()
        {
            // A segment of zero length is empty and Draw skips it, wherever it lies.
            return (startPt.X == endPt.X && startPt.Y == endPt.Y);
        }

        public override void Empty()
        {
            startPt = PointF.Empty;
            endPt = PointF.Empty;
        }
    }

    public class XDistance : XLine, ICalibrator
    {
         public XDistance() { }
         public XDistance(PointF pt1, PointF pt2)
         {
             StartPoint = pt1;
             EndPoint = pt2;
         }

         #region ICalibrator 成员

         public float getValue()
         {
             return GetDistance();
         }
         #endregion
         public string getCalibrateDescription()
         {
             return "线距离";
         }

        //重写绘图函数
         protected override void DrawShape(System.Drawing.Graphics g)
         {
             Pen myPen = new Pen(PenColor);
             myPen.CustomStartCap = LineCap();
             myPen.CustomEndCap   = LineCap();
             try
             {
                 g.DrawLine(myPen, StartPoint, EndPoint);
             }
             catch { }
             finally
             {
                 myPen.Dispose();
             }
         }

        /// <summary>
        /// Builds each cap as a stroke path with no fill. The path is a bar from x -20 to 20
        /// through the line's end at (0,0), plus two strokes from that point to (-10,-10) and
        /// (10,-10). GDI+ scales cap coordinates by the pen width, which is the default of 1 here.
        /// </summary>
        private CustomLineCap LineCap()
        {
            Point[] pList = new Point[7] 
            {
                                new Point(-20,0),
                                new Point(0,0),
                                new Point(-10,-10),
                                new Point(0,0),
                                new Point(20,0),
                                new Point(0,0),
                                new Point(10,-10)
        };
            GraphicsPath line = new GraphicsPath();
            line.AddLines(pList);

            CustomLineCap capshape = new CustomLineCap(null, line);
            return capshape;

        }

        public float GetDistance()
         {
             return (float)Geometry.GetDistanceBetween2Points(StartPoint, EndPoint);
         }

    }
}

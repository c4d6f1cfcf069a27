/*
 * Runs a line-and-circle input tool driven by a single step counter. Left presses advance step
 * from -1 through 0 to 3 and back: at step 0 a drag lays out a middle line and two guides, and
 * steps 1 to 3 each place one cross point. Releasing the third point fits a circle and builds
 * three concentric boxes from it, and every paint calls resetShapes, which rebuilds the guides
 * from the middle line or circle with the current interval. A right release calls process and then
 * Reset. The lines, circles and points arrays and the Points scratch pair are shared state across
 * these handlers.
 */
using XShape;
using System.Drawing;
using GeometryLib;

namespace XCommand
{
    /// <summary>
    /// Line-and-circle tool: the first drag lays out a line with parallel guides at ±interval, and
    /// the next three presses place points for a circle.
    /// </summary>
    public class XLineCircleCommand : XCommandBase
    {
        public XLineCircleCommand()
            : base()
        {
            // A single-element array holding the offset in pixels. It is the distance of each
            // guide line from the middle line and the difference between each guide circle's
            // radius and the fitted radius.
            interval = new int[] { 10 };
            // Index 1 of lines and circles is the entered shape, drawn solid red. Indexes 0 and 2
            // are its guides, drawn dash-dot green.
            lines[1].PenColor = circles[1].PenColor = Color.Red;
            lines[0].PenColor = lines[2].PenColor = circles[0].PenColor = circles[2].PenColor = Color.FromArgb(0, 255, 0);
            lines[1].PenStyle = circles[1].PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            lines[0].PenStyle = lines[2].PenStyle = circles[0].PenStyle = circles[2].PenStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
        }

        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {

            if (mbtn == System.Windows.Forms.MouseButtons.Left)
            {
                // step starts at -1, so the first press moves to 0, which is line mode. Presses 2
                // to 4 move to steps 1 to 3, one per circle point, and the fifth press wraps back
                // to 0 and starts over.
                step++;
                step %= 4;
                // Clearing here means the line, circles and points from the previous cycle
                // disappear as soon as a new cycle begins.
                if (step == 0)
                {
                    clearLines();
                    clearCircles();
                    clearPoints();
                }
                if (step == 0)
                {
                    // Start and end coincide until the drag moves, so the guide lines start as
                    // zero-length segments.
                    lines[1].StartPoint = lines[1].EndPoint = (PointF)pt;
                    // The middle line shifted by -interval becomes lines[0], and the shift by
                    // +interval in the next call becomes lines[2]. Each call returns the shifted
                    // start and end as pts[0] and pts[1].
                    PointF[] pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, -interval[0]);
                    lines[0].StartPoint = pts[0];
                    lines[0].EndPoint = pts[1];

                    pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, interval[0]);
                    lines[2].StartPoint = pts[0];
                    lines[2].EndPoint = pts[1];
                }
                else
                {
                    // step 1..3 maps to points[0..2].
                    points[step - 1].Point = (PointF)pt;
                }
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (mbtn == System.Windows.Forms.MouseButtons.Left)
            {
                if (step == 0)
                {
                    // Only the end point follows the drag. The start stays at the press point, and
                    // both guides are recomputed from the new middle line.
                    lines[1].EndPoint = (PointF)pt;
                    PointF[] pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, -interval[0]);
                    lines[0].StartPoint = pts[0];
                    lines[0].EndPoint = pts[1];

                    pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, interval[0]);
                    lines[2].StartPoint = pts[0];
                    lines[2].EndPoint = pts[1];
                }
                else
                {
                    // While steps 1 to 3 are active, dragging moves the point placed by the latest
                    // press.
                    points[step - 1].Point = (PointF)pt;
                }
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (mbtn == System.Windows.Forms.MouseButtons.Left)
            {
                // The circle is fitted only after the third point is released. The cross points
                // are then cleared so that only the circles remain drawn.
                if (step == 3)
                {
                    // The three points are still set at this moment. The fit reads them before
                    // clearPoints empties them.
                    makeCircleSet();
                    clearPoints();
                }
            }
            else if (mbtn == System.Windows.Forms.MouseButtons.Right)
            {
                // A right release processes whatever has been entered, then returns to step -1.
                process();
                Reset();
            }
        }

        public override void Draw(System.Drawing.Graphics grap)
        {
            // Rebuilding before drawing lets a changed interval show on this paint without new
            // input.
            resetShapes();

            for (int i = 0; i < 3; i++)
            {
                lines[i].Draw(grap);
                circles[i].Draw(grap);
                points[i].Draw(grap);
            }
        }

        protected override void process()
        {
            if (sourceImage == null)
            {
                return;
            }
        }

        public override void Reset()
        {
            clearLines();
            clearCircles();
            clearPoints();

            // -1 makes the next left press begin at line mode (step 0).
            step = -1;
        }

        public override string getName()
        {
            return "线圆检测";
        }

        public override Image getImage()
        {
            return null;
        }

        protected override void setInterval(int v)
        {
            interval[0] = v;
        }

        protected override int getInterval()
        {
            return interval[0];
        }

        /// <summary>
        /// Fits a circle through the three cross points and sets three boxes: radius minus
        /// interval, radius, and radius plus interval. For example, center (50,60), r = 20 and
        /// interval 10 give an inner box at (40,50) sized 20 by 20, a middle box at (30,40) sized
        /// 40 by 40, and an outer box at (20,30) sized 60 by 60. If r is smaller than interval, the
        /// inner box has a negative size.
        /// </summary>
        private void makeCircleSet()
        {
            PointF center = new PointF();
            double r = 0.0;
            Geometry.GetCircleCenterPointFrom3Points(points[0].Point,
                points[1].Point, points[2].Point, ref center, ref r);

            // These are the corners of the fitted circle's bounding square.
            float x1 = (float)(center.X - r);
            float y1 = (float)(center.Y - r);
            float x2 = (float)(center.X + r);
            float y2 = (float)(center.Y + r);
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            circles[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circles[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circles[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
        }

        /// <summary>
        /// Only the shape being edited is rebuilt: the guide lines at step 0 and the circles at
        /// step 3. Steps -1, 1 and 2 leave everything as it is.
        /// </summary>
        private void resetShapes()
        {
            if (step == 0)
            {
                resetLines();
            }
            else if (step == 3)
            {
                resetCircles();
            }
        }

        /// <summary>
        /// Repeats the press and move calculation from the current middle line, so the guides track
        /// interval between mouse events.
        /// </summary>
        private void resetLines()
        {
            PointF[] pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, -interval[0]);
            lines[0].StartPoint = pts[0];
            lines[0].EndPoint = pts[1];

            pts = Geometry.GetTranslatoryLine(lines[1].StartPoint, lines[1].EndPoint, interval[0]);
            lines[2].StartPoint = pts[0];
            lines[2].EndPoint = pts[1];
        }

        /// <summary>
        /// Rebuilds the three circles around the middle circle's box. Points hold the outer box's
        /// corners afterwards, as makeCircleSet leaves them.
        /// </summary>
        private void resetCircles()
        {
            float x1 = circles[1].Rectangle.Left;
            float y1 = circles[1].Rectangle.Top;
            float x2 = circles[1].Rectangle.Right;
            float y2 = circles[1].Rectangle.Bottom;
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            circles[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circles[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circles[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
        }

        /// <summary>
        /// Empties each shape but keeps the same instances in the arrays, so the constructor's
        /// colors and pen styles persist.
        /// </summary>
        private void clearLines()
        {
            for (int i = 0; i < 3; i++)
            {
                lines[i].Empty();
            }
        }

        private void clearCircles()
        {
            for (int i = 0; i < 3; i++)
            {
                circles[i].Empty();
            }
        }

        private void clearPoints()
        {
            for (int i = 0; i < 3; i++)
            {
                points[i].Empty();
            }
        }

        /// <summary>
        /// In each array, index 1 is the middle shape, 0 is the -interval or inner guide, and 2 is
        /// the +interval or outer guide.
        /// </summary>
        XLine[] lines = { new XLine(), new XLine(), new XLine() };
        XEllipse[] circles = { new XEllipse(), new XEllipse(), new XEllipse() };
        XCrossPoint[] points = { new XCrossPoint(), new XCrossPoint(), new XCrossPoint() };
        /// <summary>
        /// Scratch corner pair shared by makeCircleSet and resetCircles. Each box is built from
        /// Points[0] as its top-left corner and Points[1] as its bottom-right corner.
        /// </summary>
        PointF[] Points = new PointF[2];

        /// <summary>
        /// -1 means no press has been made yet, so the first left press moves to line mode.
        /// </summary>
        int step = -1;
    }
}

/*
 * Three shape kinds plug into Shape's Draw: GWArc strokes an arc inside a bounding rectangle,
 * GWLine draws two crossing lines through a shared point, and GWNum holds a number with a
 * position. Each one overrides Empty to reset its geometry and ShapeIsEmpty to report it.
 * Shape.Draw calls DrawShape only while the shape is visible and not empty.
 */
using System;
using System.Drawing;


namespace XShape
{
    public class GWArc : Shape
    {
        private RectangleF _rectangle ;
        private float _startAngle ;
        private float _sweepAngle ;
        public RectangleF Rectangle
        {
            set { _rectangle = value; }
            get { return _rectangle; }
        }
        public float StartAngle
        {
            set { _startAngle = value; }
            get { return _startAngle; }
        }
        public float SweepAngle
        {
            set { _sweepAngle = value; }
            get { return _sweepAngle; }
        }

        public override void Empty()
        {                                                                                                                                                                                                             
            _sweepAngle   = 0;
            _startAngle = 0;
            _rectangle  = RectangleF.Empty;
        }
        public override bool ShapeIsEmpty()
        {
            // RectangleF.IsEmpty is true when width or height is zero or less. The arc therefore
            // counts as empty only when it has no area and its start angle equals its sweep, and
            // both of these hold after Empty.
            return Rectangle.IsEmpty && StartAngle == SweepAngle; 
        }

        protected override void DrawShape(Graphics g)
        {
            using (Pen pen = new Pen(PenColor, 1.5f))
            {
                // GDI+ reads both angles in degrees, measured clockwise from the positive x axis,
                // and a negative sweep runs the other way.
                g.DrawArc(pen, _rectangle, _startAngle, _sweepAngle);               
            }
        }
    }
    public class GWLine : Shape
    {
        /// <summary>
        /// DrawShape reads pts[0] to pts[2]. pts[2] is where the two lines cross, pts[1] sets the
        /// first line's direction and pts[0] sets the second's, so an array given through points
        /// needs at least three entries.
        /// </summary>
        private PointF[] pts = new PointF[3];

        public PointF[] points
        {
            set { pts = value; }
            get { return pts; }
        }

        public override void Empty()
        {
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = PointF.Empty;
            }
        }

        public override bool ShapeIsEmpty()
        {
            // Only the first point is checked, so a set whose first point is the origin counts as
            // empty and is not drawn.
            return pts[0].IsEmpty;
        }

        protected override void DrawShape(Graphics g)
        {            
            using (Pen pen = new Pen(PenColor, 1.0f))
            {
                // edge1 is the distance from the crossing point to pts[1], and edge2 is the
                // distance from it to pts[0].
                float edge1 = (float)System.Math.Sqrt((pts[2].X - pts[1].X) * (pts[2].X - pts[1].X) + (pts[2].Y - pts[1].Y) * (pts[2].Y - pts[1].Y));
                float edge2 = (float)System.Math.Sqrt((pts[2].X - pts[0].X) * (pts[2].X - pts[0].X) + (pts[2].Y - pts[0].Y) * (pts[2].Y - pts[0].Y));
                // Scaling by edge1/edge2 makes both lines the same length. If pts[0] equals
                // pts[2], edge2 is 0 and the second line is the point pts[2].
                float ratio = edge2 == 0 ? 0 : (edge1 / edge2);
                float end_x3, end_y3, end_x4, end_y4, end_x1, end_y1, end_x2, end_y2;
                // Example: pts[2]=(0,0), pts[1]=(3,4), pts[0]=(10,0) give edge1 5, edge2 10 and
                // ratio 0.5. This line then runs from (-10,0) to (10,0), 20 long, the same length
                // as the first line.
                end_x3 = pts[2].X - (pts[0].X - pts[2].X) * ratio * 2;
                end_y3 = pts[2].Y - (pts[0].Y - pts[2].Y) * ratio * 2;
                end_x4 = pts[2].X + (pts[0].X - pts[2].X) * ratio * 2;
                end_y4 = pts[2].Y + (pts[0].Y - pts[2].Y) * ratio * 2;

                // The first line passes through pts[2] along the direction to pts[1] and reaches
                // twice that offset on each side. With the points above it runs from (-6,-8) to
                // (6,8).
                end_x1 = pts[2].X - (pts[1].X - pts[2].X) * 2;
                end_y1 = pts[2].Y - (pts[1].Y - pts[2].Y) * 2;
                end_x2 = pts[2].X + (pts[1].X - pts[2].X) * 2;
                end_y2 = pts[2].Y + (pts[1].Y - pts[2].Y) * 2;

                g.DrawLine(pen, end_x1, end_y1, end_x2, end_y2);
                g.DrawLine(pen, end_x3, end_y3, end_x4, end_y4);
            }
        }
    }

    public class GWNum:Shape 
    {
        private float num = 0;
        public float Num
        {
            set { num = value; }
            get { return num; }
        }
        protected PointF poi = PointF.Empty ;
        public PointF position
        {
            set { poi = value; }
            get { return poi; }
        }

        /// <summary>
        /// Empty clears only the position and Num keeps its value. Emptiness depends on the
        /// position alone, so a number placed at the origin counts as empty.
        /// </summary>
        public override void Empty()
        {
            poi = PointF.Empty;
        }
        public override bool ShapeIsEmpty()
        {
            return poi.IsEmpty;
        }
        protected override void DrawShape(Graphics g)
        {
        }

    }
}

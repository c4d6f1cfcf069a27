/*
 * XRectangle strokes the outline of a RectangleF, and XEllipse strokes the ellipse inscribed in
 * the same rectangle, sharing its storage and emptiness rule.
 */
using System.Drawing;

namespace XShape
{
    public class XRectangle : Shape
    {
        RectangleF rectangle;

        public XRectangle() { }


        public override void Empty()
        {
            rectangle = RectangleF.Empty;
        }
        public override bool ShapeIsEmpty()
        {
            // RectangleF.IsEmpty is true when width or height is zero or less, so a rectangle with
            // a negative size counts as empty and is never drawn.
            return rectangle.IsEmpty;
        }
        protected override void DrawShape(System.Drawing.Graphics g)
        {
            Pen pen = new Pen(PenColor);
            g.DrawRectangle(pen, rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
            pen.Dispose();
        }

        public float Width
        {
            get { return rectangle.Width; }
        }

        public float Height
        {
            get { return rectangle.Height; }
        }

        public RectangleF Rectangle
        {
            get { return rectangle; }
            set { rectangle = value; }
        }

    }

    public class XEllipse : XRectangle
    {
        public XEllipse() { }

        protected override void DrawShape(Graphics g)
        {
            Pen pen = new Pen(PenColor);
            g.DrawEllipse(pen, Rectangle);
            pen.Dispose();
        }
    }
}

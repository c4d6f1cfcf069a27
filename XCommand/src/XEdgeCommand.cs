/*
 * Lets the user drag a rectangle over the image and runs an edge search inside it on release. A
 * press anchors one corner, each drag normalizes the rectangle around that anchor, and a release
 * hands a non-empty rectangle to process and then clears it. process passes the rectangle to the
 * edge finder on the source image. When a point list comes back, it raises the processed event
 * with a result holding the points, the rectangle and the count the finder reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using XShape;
using AlgorithmLib;

namespace XCommand
{
    public class XEdgeCommand : XCommandBase
    {
        public XEdgeCommand() :
            base()
        {
            border.PenColor = Color.Red;
        }

        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (mbtn == System.Windows.Forms.MouseButtons.Left)
            {
                // The rectangle starts with zero size at the press point, and orgLeftTop keeps
                // that point as the fixed corner for adjustRectangle.
                border.Rectangle = new RectangleF((float)pt.X, (float)pt.Y, 0, 0);
                orgLeftTop = pt;
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (mbtn == System.Windows.Forms.MouseButtons.Left)
            {
                adjustRectangle(pt);
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (mbtn == System.Windows.Forms.MouseButtons.Left && !border.IsEmpty)
            {
                process();
                Reset();
            }
        }

        public override void Draw(System.Drawing.Graphics grap)
        {
            if (grap != null)
            {
                border.Draw(grap);
            }
        }

        protected override void process()
        {
            lock (this)
            {
                // Nothing happens without a source image, and a null point list raises no result.
                if (sourceImage != null)
                {
                    Points[0] = new PointF(border.Rectangle.Left, border.Rectangle.Top);
                    Points[1] = new PointF(border.Rectangle.Right, border.Rectangle.Bottom);
                    int itemCount = 0;
                    // Point.Ceiling rounds the top-left corner up to whole pixels while the size
                    // is truncated. The same rectangle is stored on the result.
                    List<Point> pointList = Algorithm.FindEdge((Bitmap)sourceImage,
                        new Rectangle(Point.Ceiling(Points[0]), new Size((int)Math.Abs(Points[0].X - Points[1].X),
                        (int)Math.Abs(Points[0].Y - Points[1].Y))), ref itemCount);

                    if (pointList != null)
                    {
                        NKEdgeFindResult shape = new NKEdgeFindResult();
                        shape.Description = "strAutoEdgeTool";
                        shape.BrushColor = ResultColor;
                        foreach (Point p in pointList)
                        {
                            shape.Add(p);
                        }
                        shape.Rect = new Rectangle(Point.Ceiling(Points[0]), new Size(
                            (int)Math.Abs(Points[0].X - Points[1].X), (int)Math.Abs(Points[0].Y - Points[1].Y)));

                        shape.PtNum = itemCount;
                        OnProcessed(this, new ProcessedEventArgs(shape, true));
                    }
                }
            }
        }

        public override void Reset()
        {
            border.Empty();
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strAutoEdgeTool");
        }

        public override Image getImage()
        {
            return Properties.Resources._42;
        }

        /// <summary>
        /// Keeps the anchor and the current point as opposite corners whichever way the drag goes.
        /// An anchor of (50,80) and a current point of (20,100) give a top-left of (20,80) and a
        /// size of 30 by 20.
        /// </summary>
        private void adjustRectangle(Point curPt)
        {
            PointF orgLT = new PointF();
            orgLT.X = Math.Min(orgLeftTop.X, curPt.X);
            orgLT.Y = Math.Min(orgLeftTop.Y, curPt.Y);
            Points[0] = orgLT;
            orgLT.X = Math.Max(orgLeftTop.X, curPt.X);
            orgLT.Y = Math.Max(orgLeftTop.Y, curPt.Y);
            Points[1] = orgLT;
            border.Rectangle = new RectangleF(Points[0].X, Points[0].Y, Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y);
        }

        XRectangle border = new XRectangle();
        System.Drawing.PointF[] Points = new System.Drawing.PointF[2];
        Point orgLeftTop = new Point();
    }
}

/*
 * Lets the user mark two circles, each by three clicked points, and then searches the source image
 * for an annulus between them. Each press, drag and release places the current cross point. The
 * third release fits a circle through the three points, records it in the Circle list and shows it
 * with dashed guide circles an interval inside and outside it. After six releases the last two
 * recorded circles go to process. process runs the torus finder, wraps the found circles and ring
 * measures in a composite shape and raises the processed event. The step counter, the cross points
 * and the guide circles are shared by all the mouse handlers and Draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using XShape;
using AlgorithmLib;
using AlgorithmLib.Finder;
using GeometryLib;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace XCommand
{
    public class XAnnulusCommand : XCommandBase
    {
        public XAnnulusCommand() :
            base()
        {
            // The guide offset is kept in a one-element array. setInterval and getInterval read
            // and write its only slot, and makeCircleSet and remakeCircleSet use it as the pixel
            // gap between the fitted circle and the two dashed guides.
            interval = new int[] { 10 };
            for (int i = 0; i < 3; i++)
            {
                crossPoints[i] = new XCrossPoint();
                circleSet[i] = new XEllipse();
            }
            // Index 0 is the inner guide, 1 the fitted circle and 2 the outer guide, matching the
            // rectangles built in makeCircleSet.
            circleSet[0].PenColor = circleSet[2].PenColor = Color.FromArgb(0, 255, 0);
            circleSet[1].PenColor = Color.Red;
            circleSet[0].PenStyle = circleSet[2].PenStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            circleSet[1].PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }

        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // A press at step 0 starts a new circle, so the previous guides and cross points
                // are cleared and the guides stay hidden until the next circle is fitted.
                if (step == 0)
                {
                    Reset();
                }

                crossPoints[step].Point = (PointF)pt;
                // While the third point is being placed, the circle through all three is refitted
                // as a live preview. makeCircleSet adds to Circle only when step is 0, so this
                // preview is not recorded.
                if (2 == step)
                {
                    makeCircleSet();
                }
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Dragging moves the point being placed, so the point ends up where the button is
                // released.
                crossPoints[step].Point = (PointF)pt;
                if (2 == step)
                {
                    makeCircleSet();
                }
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                crossPoints[step].Point = (PointF)pt;
                // step walks 0, 1, 2 and wraps to 0 on the third release, while mystep keeps
                // counting up to six releases, which is two circles.
                step++;
                mystep++;
                step %= 3;
                // A wrap means all three points are in. With step now 0, makeCircleSet records the
                // circle, then the cross points are cleared for the next circle while the guides
                // stay visible.
                if (step == 0)
                {
                    makeCircleSet();
                    resetCrossPoints();
                }
                // On the sixth release the second circle has just been fitted, so the last two
                // entries in Circle form the pair to search between.
                if (mystep == 6 && circleSetVisible)
                {
                    process();
                    mystep = 0;
                }
            }
        }

        public override void Draw(System.Drawing.Graphics grap)
        {
            foreach (XCrossPoint p in crossPoints)
            {
                p.Draw(grap);
            }
            if (circleSetVisible)
            {
                // The inner and outer guides are rebuilt from the fitted circle on each paint, so
                // a changed interval shows up without refitting.
                remakeCircleSet();
                foreach (Shape s in circleSet)
                {
                    s.Draw(grap);
                }
            }
            // An odd count means a first circle is waiting for its partner. It stays on screen as
            // a dotted red circle after the next press clears its guides.
            if ((Circle.Count % 2) == 1)
            {
                Point po = Circle[Circle.Count - 1].cp;
                float r = (float)Circle[Circle.Count - 1].rad;
                using (Pen p = new Pen(Color.Red))
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    grap.DrawEllipse(p, new RectangleF(po.X - r, po.Y - r, r * 2, r * 2));
                }
            }
        }

        protected override void process()
        {
            // Locking on the instance keeps two process calls from running at once.
            lock (this)
            {
                Point cp1 = new Point(), cp2 = new Point();
                int r1 = 0, r2 = 0;
                // With fewer than two recorded circles there is nothing to search between, and no
                // result is raised.
                if (Circle.Count >= 2)
                {
                    // The larger radius goes to cp1/r1 and the smaller to cp2/r2, and on equal
                    // radii the newer circle becomes cp1. For radii 50 then 30, r1 is 50 and r2 is
                    // 30.
                    if (Circle[Circle.Count - 2].rad > Circle[Circle.Count - 1].rad)
                    {
                        cp2 = Circle[Circle.Count - 1].cp;
                        r2 = (int)Circle[Circle.Count - 1].rad;
                        cp1 = Circle[Circle.Count - 2].cp;
                        r1 = (int)Circle[Circle.Count - 2].rad;
                    }
                    else
                    {
                        cp2 = Circle[Circle.Count - 2].cp;
                        r2 = (int)Circle[Circle.Count - 2].rad;
                        cp1 = Circle[Circle.Count - 1].cp;
                        r1 = (int)Circle[Circle.Count - 1].rad;
                    }
                }
                else
                {
                    return;
                }

                // srcRect is the outer guide of the last fitted circle, clipped to the image. For
                // a guide running from X -5 to 100 on a 640-wide image, X becomes 0 and Width 100.
                RectangleF srcRect = new RectangleF();
                srcRect.X = (circleSet[2].Rectangle.X < 0) ? 0 : circleSet[2].Rectangle.X;
                srcRect.Y = (circleSet[2].Rectangle.Y < 0) ? 0 : circleSet[2].Rectangle.Y;
                srcRect.Width = (circleSet[2].Rectangle.Right > sourceImage.Width) ?
                    (sourceImage.Width - srcRect.X) : (circleSet[2].Rectangle.Right - srcRect.X);
                srcRect.Height = (circleSet[2].Rectangle.Y + circleSet[2].Rectangle.Height > sourceImage.Height) ?
                    (sourceImage.Height - srcRect.Y) : (circleSet[2].Rectangle.Y + circleSet[2].Rectangle.Height - srcRect.Y);

                Bitmap bmp = (Bitmap)sourceImage.Clone();
                Bitmap clip = bmp.Clone(srcRect, bmp.PixelFormat);
                // The finder gets the smaller circle's center first, then the larger circle's
                // center, the smaller radius, the guide interval and the larger radius.
                GraphicsDetect.AfCircle[] ptsC = TorusFind.FindTorus(bmp, cp2, cp1, r2, interval[0], r1);

                clip.Dispose();
                bmp.Dispose();
                NKShapeComposite shape = new NKShapeComposite();
                shape.Description = "strAnnulus";
                // Each found circle becomes a circle shape with the same center and radius, set as
                // a square bounding rectangle of side 2 times rad.
                foreach (GraphicsDetect.AfCircle p in ptsC)
                {
                    NKCircle po = new NKCircle() { IsDrawDesciption = false };
                    po.BrushColor = ResultColor;
                    po.PenColor = ResultTextColor;
                    po.TextColor = ResultTextColor;
                    po.BrushColor = ResultTextColor;
                    po.Rectangle = new RectangleF((float)(p.cp.X - p.rad), (float)(p.cp.Y - p.rad),
                        (float)(p.rad * 2), (float)(p.rad * 2));
                    shape.Add(po);
                }
                // Ring measures are added only when the first two found circles both have a radius
                // above 0.01.
                if (ptsC[0].rad > 0.01 && ptsC[1].rad > 0.01)
                {
                    double centersDis = 0.0;
                    double maxDis = 0.0;
                    double minDis = 0.0;
                    GetParams(ptsC[0].cp, ptsC[1].cp, ptsC[0].rad, ptsC[1].rad, ref centersDis,
                        ref maxDis, ref minDis);

                    // The measure label is anchored at the top-right corner of srcRect.
                    GWAnnus annus = new GWAnnus(centersDis, maxDis, minDis, new Point(
                        (int)(srcRect.X + srcRect.Width), (int)srcRect.Y));
                    shape.Add(annus);
                }
                // After the result is raised, Reset clears the guides and cross points, but Circle
                // keeps its entries.
                OnProcessed(this, new ProcessedEventArgs(shape));
                Reset();
            }
        }

        public override Image getImage()
        {
            return Properties.Resources.圆环;
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strAutoAnnulusTool");
        }

        public override void Reset()
        {
            // This clears the three guides and the cross points and hides the guides. Circle, step
            // and mystep are left as they are.
            circleSet[0].Empty();
            circleSet[1].Empty();
            circleSet[2].Empty();
            resetCrossPoints();
            circleSetVisible = false;
        }

        protected override void setInterval(int v)
        {
            interval[0] = v;
        }

        protected override int getInterval()
        {
            return interval[0];
        }

        private void resetCrossPoints()
        {
            foreach (XCrossPoint p in crossPoints)
            {
                p.Empty();
            }
        }

        /// <summary>
        /// Fits the circle through the three cross points and builds the guide rectangles from its
        /// bounding box. With center (100,100), radius 40 and interval 10, the box spans 60..140,
        /// the inner guide 70..130 (radius 30) and the outer guide 50..150 (radius 50).
        /// </summary>
        private void makeCircleSet()
        {
            PointF center = new PointF();
            double r = 0.0;
            Geometry.GetCircleCenterPointFrom3Points(crossPoints[0].Point, crossPoints[1].Point,
                crossPoints[2].Point, ref center, ref r);
            // Only a call made after the third release, with step back at 0, records the circle.
            // The center is truncated to integer pixels.
            if (step == 0)
            {
                AFCircle circle = new AFCircle();
                circle.cp.X = (int)center.X;
                circle.cp.Y = (int)center.Y;
                circle.rad = r;
                Circle.Add(circle);
            }
            float x1 = (float)(center.X - r);
            float y1 = (float)(center.Y - r);
            float x2 = (float)(center.X + r);
            float y2 = (float)(center.Y + r);
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            circleSet[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circleSet[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circleSet[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            circleSetVisible = true;
        }

        /// <summary>
        /// Uses the same layout as makeCircleSet but takes it from the current fitted circle
        /// rectangle instead of refitting the points.
        /// </summary>
        private void remakeCircleSet()
        {
            float x1 = (float)circleSet[1].Rectangle.Left;
            float y1 = (float)circleSet[1].Rectangle.Top;
            float x2 = (float)circleSet[1].Rectangle.Right;
            float y2 = (float)circleSet[1].Rectangle.Bottom;
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            circleSet[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circleSet[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circleSet[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X,
                Points[1].Y - Points[0].Y));
        }

        /// <summary>
        /// Returns the center distance and the radius difference widened and narrowed by that
        /// distance. For radii 50 and 30 with centers (0,0) and (3,4), the distance is 5, maxDis 25
        /// and minDis 15.
        /// </summary>
        private void GetParams(Point center1, Point center2, double r1, double r2,
            ref double centersDis, ref double maxDis, ref double minDis)
        {
            centersDis = Geometry.GetDistanceBetween2Points(center1, center2);
            double bigOrSmall = Math.Max(r1, r2);
            double smallOrBig = Math.Min(r1, r2);
            // Coincident centers give a distance of 0, so both bounds equal the plain radius
            // difference.
            if (center1.X == center2.X && center1.Y == center2.Y)
            {
                maxDis = minDis = bigOrSmall - smallOrBig;
                return;
            }
            maxDis = bigOrSmall - smallOrBig + centersDis;
            minDis = bigOrSmall - smallOrBig - centersDis;
        }

        XCrossPoint[] crossPoints = new XCrossPoint[3];
        XEllipse[] circleSet = new XEllipse[3];
        /// <summary>
        /// Holds every fitted circle in fit order, and process reads the last two.
        /// </summary>
        List<AFCircle> Circle = new List<AFCircle>();
        /// <summary>
        /// Index of the cross point being placed, from 0 to 2.
        /// </summary>
        int step = 0;
        bool circleSetVisible = false;
        bool st = false;
        PointF[] Points = new PointF[2];
        /// <summary>
        /// Count of left-button releases since the last process call, reset at six when the guides
        /// are visible.
        /// </summary>
        int mystep = 0;
    }
}

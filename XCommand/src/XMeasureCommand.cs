/*
 * Interactive measuring tools that turn mouse gestures into guide shapes, then pass the image and
 * those shapes to Algorithm.FindLine or FindCircle and raise the fitted result through
 * OnProcessed. XAutoDistanceCommand takes two dragged segments, fits a line near each, and
 * measures from the first line to the second. XFlawCommand repeats the same two-segment drawing
 * and guide logic. XAutoCircleCommand takes three clicked points and builds a circle through them,
 * plus an inner and an outer circle offset by the interval; it then searches between those radii.
 * Each tool keeps a step counter that advances on mouse events, and Reset clears its shapes.
 */
using AlgorithmLib;
using GeometryLib;
using MultiLanguge;
using System;
using System.Drawing;
using System.Windows.Forms;
using XShape;

namespace XCommand
{
    public class XAutoDistanceCommand : XCommandBase
    {
        /// <summary>
        /// Indices 0 and 3 hold the two drawn segments (red); 1,2 and 4,5 are the dash-dot guides
        /// on either side of each, so a segment's guides sit at step*3+1 and step*3+2.
        /// </summary>
        private XLine[] lines = new XLine[6];
        /// <summary>
        /// -1 before the first press and after Reset, 0 while the first segment is dragged, 1 for
        /// the second.
        /// </summary>
        private int step = -1;
        /// <summary>
        /// Used both as the guide offset in getTransLines and as the last argument to
        /// Algorithm.FindLine.
        /// </summary>
        private int interval1 = 10;

        public XAutoDistanceCommand()
        {
            lines[0] = new XLine();
            lines[1] = new XLine();
            lines[2] = new XLine();

            lines[3] = new XLine();
            lines[4] = new XLine();
            lines[5] = new XLine();

            lines[0].PenColor = lines[3].PenColor = Color.FromArgb(255, 0, 0);
            lines[1].PenColor = lines[2].PenColor = lines[4].PenColor = lines[5].PenColor = Color.FromArgb(0, 255, 0);
            lines[1].PenStyle = lines[2].PenStyle = lines[4].PenStyle = lines[5].PenStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
        }

        public int Interval
        {
            set { interval1 = value; }
            get { return interval1; }
        }


        //鼠标按下
        public override void OnMouseDown(MouseButtons mbtn, System.Drawing.Point pt)
        {   //如果按下的是左键
            if (MouseButtons.Left == mbtn)
            {
                //按下的次数加1
                step++;
                //最大为1
                step %= 2;

                // From -1 a press gives step 0 and from 0 it gives 1; a press after a second
                // segment that was not processed wraps back to 0 and clears both segments.
                if (step == 0)
                {//如果按下了2次左键
                    foreach (var l in lines)
                    {
                        l.Empty();
                    }
                }

                // The segment starts as a zero-length line at the press point; OnMouseMove then
                // drags its end.
                lines[step * 3].StartPoint = pt;
                lines[step * 3].EndPoint = pt;
            }
        }

        //鼠标移动

        public override void OnMouseMove(MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                lines[step * 3].EndPoint = pt;
            }
        }

        //鼠标松开

        public override void OnMouseUp(MouseButtons mbtn, System.Drawing.Point pt)
        {
            // Only the release of the second segment starts the search, and only if the first
            // segment still has points; releasing the first segment does nothing.
            if (MouseButtons.Left == mbtn && step == 1 && !lines[0].IsEmpty)
            {  //处理直线

                process();
                // Reset puts step back to -1, so the next press begins a new first segment.
                Reset();
            }
        }

        //画图像

        public override void Draw(System.Drawing.Graphics grap)
        {
            // Guides are recomputed on every paint for the segment at the current step only; the
            // other segment's guides keep their last computed position.
            getTransLines();
            foreach (var l in lines)
            {
                l.Draw(grap);
            }
        }


        protected override void process()
        {
            //两点算法找线
            lock (this)
            {
                if (sourceImage != null)
                {
                    // Each segment is passed as the user drew it, together with interval1; the
                    // code below treats null from either call as no line found.
                    AFLine la = Algorithm.FindLine((Bitmap)sourceImage, lines[0].StartPoint, lines[0].EndPoint, interval1);
                    AFLine lb = Algorithm.FindLine((Bitmap)sourceImage, lines[3].StartPoint, lines[3].EndPoint, interval1);
                    XDistance nResult = new NKDistanceResult();//结果
                    // With both lines found, the start is Geometry.Center2Point of la's ends and
                    // the end is GetPlumbPoint of that start onto lb, so the distance runs from
                    // the first line to the second.
                    if (la != null && lb != null)
                    {
                    //求与直线lb间的距离
                    nResult.StartPoint = Geometry.Center2Point(la.sp, la.ep);
                   
                    nResult.EndPoint = Geometry.GetPlumbPoint(nResult.StartPoint, lb.sp, lb.ep);
                    nResult.PenColor = ResultColor;
                    nResult.BrushColor = ResultTextColor;
                    }
                    // When either search fails, no points are set here, and this IsEmpty check
                    // decides whether the result is still raised.
                    if (!nResult.IsEmpty)
                    {//触发处理后事件
                        OnProcessed(this, new ProcessedEventArgs(nResult, true));
                    }
                }
            }
        }

        public override void Reset()
        {
            foreach (var l in lines)
            {
                l.Empty();
            }
            step = -1;
        }

        public override Image getImage()
        {
            return global::XCommand.Properties.Resources._40;
        }

        public override string getName()
        {
            return StringManager.Instance.GetString("strAutoDisTool");
        }





        /// <summary>
        /// These overrides read and write the same interval1 as the Interval property, so a change
        /// moves the guides at the next Draw.
        /// </summary>
        protected override void setInterval(int v)
        {
            interval1 = v;
        }

        protected override int getInterval()
        {
            return interval1;
        }

        private void getTransLines()
        {
            // Nothing is computed while step is -1, before the first press or after Reset.
            if (step > -1)
            {
                //求平移后的主直线的坐标
                PointF[] pts = Geometry.GetTranslatoryLine(lines[step * 3].StartPoint, lines[step * 3].EndPoint, -interval1);
                // GetTranslatoryLine is called with -interval1 and then +interval1, giving one
                // guide on each side of the segment; pts[0] and pts[1] become the guide's ends.
                lines[step * 3 + 1].StartPoint = pts[0];
                lines[step * 3 + 1].EndPoint = pts[1];

                pts = Geometry.GetTranslatoryLine(lines[step * 3].StartPoint, lines[step * 3].EndPoint, interval1);
                lines[step * 3 + 2].StartPoint = pts[0];
                lines[step * 3 + 2].EndPoint = pts[1];
            }
        }


    }



    /// <summary>
    /// Repeats the six-line layout, step cycle and guide drawing of XAutoDistanceCommand; only the
    /// release handling and process differ.
    /// </summary>
    public class XFlawCommand : XCommandBase
    {
        private XLine[] lines = new XLine[6];
        private int step = -1;
        private int interval1 = 10;

        public XFlawCommand()
        {
            lines[0] = new XLine();
            lines[1] = new XLine();
            lines[2] = new XLine();

            lines[3] = new XLine();
            lines[4] = new XLine();
            lines[5] = new XLine();

            lines[0].PenColor = lines[3].PenColor = Color.FromArgb(255, 0, 0);
            lines[1].PenColor = lines[2].PenColor = lines[4].PenColor = lines[5].PenColor = Color.FromArgb(0, 255, 0);
            lines[1].PenStyle = lines[2].PenStyle = lines[4].PenStyle = lines[5].PenStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
        }



        //鼠标按下
        public override void OnMouseDown(MouseButtons mbtn, System.Drawing.Point pt)
        {   //如果按下的是左键
            if (MouseButtons.Left == mbtn)
            {
                //按下的次数加1
                step++;
                //最大为1
                step %= 2;

                if (step == 0)
                {//如果按下了2次左键
                    foreach (var l in lines)
                    {
                        l.Empty();
                    }
                }

                lines[step * 3].StartPoint = pt;
                lines[step * 3].EndPoint = pt;
            }
        }

        //鼠标移动

        public override void OnMouseMove(MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                lines[step * 3].EndPoint = pt;
            }
        }

        //鼠标松开

        public override void OnMouseUp(MouseButtons mbtn, System.Drawing.Point pt)
        {
            // Here the right button is tested, with step 0, i.e. after one segment; a left release
            // has no effect, and step is not reset.
            if (MouseButtons.Right == mbtn && step == 0 && !lines[0].IsEmpty)
            {  //处理直线

                process();
            }
        }

        //画图像

        public override void Draw(System.Drawing.Graphics grap)
        {
            getTransLines();
            foreach (var l in lines)
            {
                l.Draw(grap);
            }
        }


        protected override void process()
        {
        }

        public override void Reset()
        {
            foreach (var l in lines)
            {
                l.Empty();
            }
            step = -1;
        }

        public override Image getImage()
        {
            return global::XCommand.Properties.Resources.缺陷检测;
        }

        public override string getName()
        {
            return "缺陷检测";
        }





        protected override void setInterval(int v)
        {
            interval1 = v;
        }

        protected override int getInterval()
        {
            return interval1;
        }

        private void getTransLines()
        {
            if (step > -1)
            {
                //求平移后的主直线的坐标
                PointF[] pts = Geometry.GetTranslatoryLine(lines[step * 3].StartPoint, lines[step * 3].EndPoint, -interval1);
                lines[step * 3 + 1].StartPoint = pts[0];
                lines[step * 3 + 1].EndPoint = pts[1];

                pts = Geometry.GetTranslatoryLine(lines[step * 3].StartPoint, lines[step * 3].EndPoint, interval1);
                lines[step * 3 + 2].StartPoint = pts[0];
                lines[step * 3 + 2].EndPoint = pts[1];
            }
        }


    }

    public class XAutoCircleCommand : XCommandBase
    {
        /// <summary>
        /// Index of the cross point that press, move and release update: 0, 1 or 2. It starts at 0
        /// from the field default and wraps to 0 on the third release.
        /// </summary>
        private int step;
        //描绘图是否可见
        private bool circleSetVisible;
        XCrossPoint[] crossPoints = new XCrossPoint[3];
        /// <summary>
        /// 0 is the inner circle (radius reduced by interval[0]), 1 the circle through the points,
        /// 2 the outer circle (radius increased by interval[0]).
        /// </summary>
        XEllipse[] circleSet = new XEllipse[3];
        /// <summary>
        /// Scratch pair overwritten by makeCircleSet, remakeCircleSet and process; it holds only
        /// the last rectangle built.
        /// </summary>
        PointF[] Points = new PointF[2];//存放辅助大圆、主圆、辅助小圆的左上角和右下角坐标

        public XAutoCircleCommand()
        {
            // interval is an inherited field; its single element is what setInterval and
            // getInterval access.
            interval = new int[] { 10 };//内外切的偏移量
            for (int i = 0; i < 3; i++)
            {
                crossPoints[i] = new XCrossPoint();
                circleSet[i] = new XEllipse();
            }

            circleSet[0].PenColor = circleSet[2].PenColor = Color.FromArgb(0, 255, 0);
            circleSet[1].PenColor = Color.Red;
            circleSet[0].PenStyle = circleSet[2].PenStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            circleSet[1].PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        }
         

        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Pressing for the first point clears the circles and crosses from the previous
                // gesture.
                if (step == 0)
                {
                    Reset();
                }
                crossPoints[step].Point = pt;
                if (2 == step)
                {//此时可以画绿圆了
                    makeCircleSet();
                }
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                crossPoints[step].Point = pt;
                if (2 == step)
                {//此时可以画绿圆了
                    makeCircleSet();
                }
            }
        }



        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                crossPoints[step].Point = pt;
                // step advances on release, so press, move and release all update the same point;
                // after the third release it wraps to 0.
                step++;
                step %= 3;//得到0、1、2之中的一个
                if (0 == step)
                {
                    makeCircleSet();
                    // makeCircleSet has just set circleSetVisible, so this branch runs on each
                    // third release.
                    if(circleSetVisible)
                    {//如果描绘图可见才处理
                        process();
                    }

                    //处理后重置十字标志坐标为空
                    resetCrossPoints();


                }
            }
        }

        public override void Draw(Graphics grap)
        {
            foreach (var v in crossPoints)
            {
                v.Draw(grap);//画十字
            }
            if (circleSetVisible)
            {
                // Inner and outer circles are rebuilt from the main circle before painting, so a
                // new interval shows without placing new points.
                remakeCircleSet();
                foreach (var v in circleSet)
                {
                    v.Draw(grap);//画三个圆
                }
            }
        }


        protected override void process()
        {//寻圆
            lock (this)
            {
                if (sourceImage != null)
                {
                    // Half the widths of the inner and outer rectangles: with p=(100,100), r=50
                    // and interval 10, the inner spans 60..140 so r1=40, and the outer spans
                    // 40..160 so r2=60.
                    double r1 = Math.Abs(circleSet[0].Rectangle.Left - circleSet[0].Rectangle.Right) / 2d;
                    double r2 = Math.Abs(circleSet[2].Rectangle.Left - circleSet[2].Rectangle.Right) / 2d;

                    // The search centre is the main rectangle's centre, rounded up to whole pixels
                    // by Point.Ceiling.
                    Point cp = Point.Ceiling(Geometry.Center2Point(new PointF(circleSet[1].Rectangle.Left, circleSet[1].Rectangle.Top), new PointF(circleSet[1].Rectangle.Right, circleSet[1].Rectangle.Bottom)));
                    AFCircle c = Algorithm.FindCircle((Bitmap)sourceImage, cp, r1, r2);

                    XEllipse nResult = new NKEllipse();//结果
                        //根据返回的圆找到圆心，和半径
                        Points[0] = new PointF((float)(c.cp.X - c.rad), (float)(c.cp.Y - c.rad));
                    Points[1] = new PointF((float)(c.cp.X + c.rad), (float)(c.cp.Y + c.rad));
                      
                    // The fitted circle is stored as its bounding square, from c.cp minus c.rad to
                    // c.cp plus c.rad on both axes.
                    nResult.Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
                    
                    nResult.PenColor = ResultColor;
                    nResult.BrushColor = ResultTextColor;
                    OnProcessed(this, new ProcessedEventArgs(nResult, true));
                }
                // Reset runs even when there is no source image, so circles and crosses are
                // cleared either way; step is already 0 here.
                Reset();
            }

        }



        /// <summary>
        /// Leaves step unchanged.
        /// </summary>
        public override void Reset()
        {
            circleSet[0].Empty();
            circleSet[1].Empty();
            circleSet[2].Empty();
            resetCrossPoints();
            circleSetVisible = false;
        }

        public override Image getImage()
        {
            return global::XCommand.Properties.Resources._41;
        }

        public override string getName()
        {
            return StringManager.Instance.GetString("strAutoCirclesTool");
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
            //将3个参考点都置为empty
            foreach (var v in crossPoints)
            {
                v.Empty();
            }
        }

        private void makeCircleSet()
        {
            //从三点中心点绘制三个圆
            PointF p = new PointF();
            double r = 0;
            // GetCircleCenterPointFrom3Points fills p and r through ref; x1..y2 is then the square
            // that bounds that circle.
            Geometry.GetCircleCenterPointFrom3Points(crossPoints[0].Point, crossPoints[1].Point, crossPoints[2].Point, ref p, ref r);

            float x1 = (float)(p.X - r);
            float y1 = (float)(p.Y - r);
            float x2 = (float)(p.X + r);
            float y2 = (float)(p.Y + r);
            //0表示第一个外切圆
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            // Each side moves in by interval[0], so the inner radius is r minus interval[0]; if r
            // is smaller than that, the size comes out negative.
            circleSet[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
            //1表示主圆
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circleSet[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
            //2表示第二个外切圆
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            // Each side moves out by interval[0], giving radius r plus interval[0].
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circleSet[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));

            //置可见为真
            circleSetVisible = true;
        }

        /// <summary>
        /// Builds the same three rectangles as makeCircleSet, but from the main circle's current
        /// rectangle instead of the points, so only interval[0] can change the result.
        /// </summary>
        private void remakeCircleSet()
        {
            //从主圆的坐标修改三个圆
            float x1 = (float)circleSet[1].Rectangle.Left;
            float y1 = (float)circleSet[1].Rectangle.Top;
            float x2 = (float)circleSet[1].Rectangle.Right;
            float y2 = (float)circleSet[1].Rectangle.Bottom;

            //0表示第一个外切圆
            Points[0] = new PointF(x1 + interval[0], y1 + interval[0]);
            Points[1] = new PointF(x2 - interval[0], y2 - interval[0]);
            circleSet[0].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
            //1表示主圆
            Points[0] = new PointF(x1, y1);
            Points[1] = new PointF(x2, y2);
            circleSet[1].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
            //2表示第二个外切圆
            Points[0] = new PointF(x1 - interval[0], y1 - interval[0]);
            Points[1] = new PointF(x2 + interval[0], y2 + interval[0]);
            circleSet[2].Rectangle = new RectangleF(Points[0], new SizeF(Points[1].X - Points[0].X, Points[1].Y - Points[0].Y));
        }

    }

}

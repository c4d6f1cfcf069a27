/*
 * Three left-button drag tools build an ellipse, a circle, or two circles joined by a line between
 * their centres. A press records the anchor point. Each move and the release rebuild the preview
 * shape from that anchor and the cursor. The release then passes a new result shape to OnProcessed
 * and calls Reset to clear the preview. Draw paints the preview in the command colours, while
 * result shapes get the result colours; the two-circle tool uses a step counter so only its second
 * release produces a result.
 */
using System;
using System.Text;
using XShape;
using System.Drawing;
using System.Windows.Forms;
using GeometryLib;

namespace XCommand
{
    /// <summary>
    /// Ellipse tool: the drag corners span the ellipse's bounding box, and the preview also shows
    /// that box.
    /// </summary>
    public class XEllipseCommand : XCommandBase
    {
        /// <summary>
        /// A left press fixes the anchor corner and collapses rect to a zero-size box at the press
        /// point; other buttons are ignored.
        /// </summary>
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                orgLeftTop = pt;
                rect.Rectangle = new RectangleF(new PointF(pt.X, pt.Y), Size.Empty);
            }
        }

        /// <summary>
        /// Only moves with the left button held resize the preview, so hovering after the release
        /// leaves the shape alone.
        /// </summary>
        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
            }
        }

        /// <summary>
        /// The release point is applied once more before process, so the result matches where the
        /// button came up even if no move event reported that exact point.
        /// </summary>
        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
                process();
            }
        }

        #region 绘制时移动
        /// <summary>
        /// Paints the ellipse and then a rectangle with the same bounds around it, both in the
        /// command colours and with the unit from GetUnit.
        /// </summary>
        public override void Draw(Graphics grap)
        {
            ellipse.SetUnit(GetUnit());
            ellipse.PenColor = ComColor;
            ellipse.BrushColor = ComTextColor;
            ellipse.Draw(grap);
            // A fresh rectangle is made on every paint from the ellipse's current bounds, so the
            // box needs no stored state of its own.
            XRectangle dashRT = new XRectangle();
            dashRT.SetUnit(GetUnit());
            dashRT.Rectangle = ellipse.Rectangle;
            dashRT.PenColor = ComColor;
            dashRT.BrushColor = ComTextColor;
            dashRT.Draw(grap); 
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// The result takes its bounds from rect rather than ellipse; adjustRange writes the same
        /// rectangle to both, so they agree.
        /// </summary>
        protected override void process()
        {
            XEllipse ell = new NKEllipse();
            ell.Rectangle = rect.Rectangle;
            ell.PenColor = ResultColor;
            ell.BrushColor = ResultTextColor;
            #region 处理结果参数
            // When the new ellipse reports IsEmpty, null is passed in place of the shape.
            ProcessedEventArgs pe = new ProcessedEventArgs(ell.IsEmpty ? null : ell, true);
            OnProcessed(this, pe);
            #endregion
            // Reset empties only the preview ellipse; rect is overwritten by the next press.
            Reset();
        }

        public override void Reset()
        {
            ellipse.Empty();
        }

        public override Image getImage()
        {
            return Properties.Resources._26;   
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strEllipseTool");   
        }


        /// <summary>
        /// 按curPt的坐标修改椭圆，椭圆的左顶点X为前一次与当前点坐标的最小X
        /// 同理，椭圆的左顶点Y为前一次与当前点坐标的最小Y
        /// 椭圆的高宽以此左顶点为原点绘制
        /// </summary>
        /// <param name="curPt"></param>
        private void adjustRange(Point curPt)
        {
            // Taking the min and max of each axis normalises the box for any drag direction:
            // anchor (10,40) and cursor (4,20) give left-top (4,20), right 10, bottom 40, so width
            // 6 and height 20.
            PointF leftTop = new PointF();
            leftTop.X = Math.Min(orgLeftTop.X, curPt.X);
            leftTop.Y = Math.Min(orgLeftTop.Y, curPt.Y);
            int right  = Math.Max(orgLeftTop.X, curPt.X);
            int bottom = Math.Max(orgLeftTop.Y, curPt.Y);
            int width  = (int)(right - leftTop.X);
            int height = (int)(bottom - leftTop.Y);

            // The same integer rectangle goes to both rect and ellipse, keeping the preview and
            // the later result identical.
            Rectangle rt = new Rectangle((int)leftTop.X, (int)leftTop.Y, width, height);
            rect.Rectangle = rt;
            ellipse.Rectangle = rt;
        }
        #endregion

        #region 内部变量
        /// <summary>
        /// Preview shape painted by Draw, resized by adjustRange and cleared by Reset.
        /// </summary>
        protected XEllipse ellipse = new NKEllipse();
        protected XRectangle rect = new XRectangle();
        /// <summary>
        /// Press point that stays fixed for the whole drag; every rectangle is rebuilt from it and
        /// the current cursor.
        /// </summary>
        protected Point orgLeftTop = new Point();
        #endregion
    }

    /// <summary>
    /// Circle tool: the press point and the cursor are the two ends of a diameter.
    /// </summary>
    public class XCircleCommand : XCommandBase
    {
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                orgLeftTop = pt;
                rect.Rectangle = new RectangleF(new PointF(pt.X, pt.Y), Size.Empty);
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
            }
        }

        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
                process();
            }
        }

        #region 绘制时移动
        /// <summary>
        /// Only the circle preview is painted, without the bounding box the ellipse tool adds.
        /// </summary>
        public override void Draw(Graphics grap)
        {
            ellipse.PenColor = ComColor;
            ellipse.BrushColor = ComTextColor;
            ellipse.SetUnit(GetUnit());
            ellipse.Draw(grap);
        }
        #endregion


        #region 内部方法

        protected override void process()
        {
            XEllipse circle = new NKCircle();
            // Bounds come from ellipse, which adjustRange updated with the release point just
            // before.
            circle.Rectangle = ellipse.Rectangle;
            circle.PenColor = ResultColor;
            circle.BrushColor = ResultTextColor;
            
            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(circle.IsEmpty ? null : circle, true);
            OnProcessed(this, pe);
            #endregion
            Reset();
            
        }

        public override void Reset()
        {
            ellipse.Empty();
        }

        public override Image getImage()
        {
            return Properties.Resources._32;
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strCicleTool");
        }

        /// <summary>
        /// The distance between the two points is used as the diameter, and the box is centred on
        /// their midpoint.
        /// </summary>
        private void adjustRange(Point curPt)
        {
            PointF leftTop = new PointF();
            double radius = Geometry.GetDistanceBetween2Points(orgLeftTop, curPt);
            // Divided as double, so an odd sum keeps its half. For example, (0+5)/2 is 2.5.
            double averageX = (orgLeftTop.X + curPt.X) / 2.0;
            double averageY = (orgLeftTop.Y + curPt.Y) / 2.0;
            // Subtracting half the diameter from the midpoint centres the square box. With anchor
            // (0,0) and cursor (6,8), the distance is 10 and the midpoint is (3,4), so the box is
            // (-2,-1) with size 10 by 10.
            leftTop.X = (float)(averageX - radius / 2);
            leftTop.Y = (float)(averageY - radius / 2);
            float diameter = (float)radius;
            SizeF size = new SizeF(diameter, diameter);
            RectangleF rt = new RectangleF(leftTop, size);
            ellipse.Rectangle = rt;
        }
        #endregion

        #region 内部变量
        /// <summary>
        /// Preview circle read by process and cleared by Reset.
        /// </summary>
        protected XEllipse ellipse = new NKCircle();
        protected XRectangle rect = new XRectangle();
        protected Point orgLeftTop = new Point();
        #endregion
    }

    /// <summary>
    /// Two-circle tool: each drag draws a circle the way XCircleCommand does, and the result holds
    /// both circles plus the line between their centres.
    /// </summary>
    public class DistanceBetweenCircles : XCommandBase
    {
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Step 0 means the first circle is being dragged and step 1 the second; the anchor
                // is reused for both drags.
                if (step == 0)
                {
                    orgLeftTop = pt;
                    rect.Rectangle = new RectangleF(new PointF(pt.X, pt.Y), Size.Empty);
                }
                else
                {
                    orgLeftTop = pt;
                    rect2.Rectangle = new RectangleF(new PointF(pt.X, pt.Y), Size.Empty);
                }
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
            }
        }

        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                adjustRange(pt);
                // Step goes 0 to 1 on the first release and back to 0 on the second, so process
                // runs only after the second circle is finished.
                step++;
                step %= 2;
                if (step == 0)
                {
                    process();
                }
            }
        }

        /// <summary>
        /// Paints both preview circles, and once the second one exists, the centre-to-centre line
        /// in result colours.
        /// </summary>
        public override void Draw(Graphics grap)
        {
            ellipse.SetUnit(GetUnit());
            ellipse.PenColor = ComColor;
            ellipse.BrushColor = ComTextColor;
            ellipse.Draw(grap);
            ellp2.SetUnit(GetUnit());
            ellp2.PenColor =  ComColor;
            ellp2.BrushColor = ComTextColor;
            ellp2.Draw(grap);
            // The line is drawn only while ellp2 is not empty.
            if (!ellp2.IsEmpty)
            {
                XEllipse ell1 = new NKCircle();
                ell1.Rectangle = ellipse.Rectangle;
                ell1.PenColor = ResultColor;
                ell1.BrushColor = ResultTextColor;
                XEllipse ell2 = new NKCircle();
                ell2.Rectangle = ellp2.Rectangle;
                ell2.PenColor = ResultColor;
                ell2.BrushColor = ResultTextColor;

                XLine line = new NKDistanceResult();
                line.PenColor = ResultColor;
                line.BrushColor = ResultTextColor;
                // A centre is the left-top corner plus half the size: the box (-2,-1,10,10) has
                // its centre at (3,4).
                line.StartPoint = new PointF(ell1.Rectangle.X + ell1.Rectangle.Width / 2,
                    ell1.Rectangle.Y + ell1.Rectangle.Height / 2);
                line.EndPoint = new PointF(ell2.Rectangle.X + ell2.Rectangle.Width / 2,
                    ell2.Rectangle.Y + ell2.Rectangle.Height / 2);
                line.SetUnit(GetUnit());
                line.Draw(grap);
            }
        }

        #region 内部方法

        /// <summary>
        /// Builds the same circles and line as the preview, then bundles them into one composite
        /// result.
        /// </summary>
        protected override void process()
        {
            XEllipse ell1 = new NKCircle();
            ell1.Rectangle = ellipse.Rectangle;
            ell1.PenColor = ResultColor;
            ell1.BrushColor = ResultTextColor;
            XEllipse ell2 = new NKCircle();
            ell2.Rectangle = ellp2.Rectangle;
            ell2.PenColor = ResultColor;
            ell2.BrushColor = ResultTextColor;

            XLine line = new NKDistanceResult();
            line.PenColor = ResultColor;
            line.BrushColor = ResultTextColor;
            line.StartPoint = new PointF(ell1.Rectangle.X + ell1.Rectangle.Width / 2,
                ell1.Rectangle.Y + ell1.Rectangle.Height / 2);
            line.EndPoint = new PointF(ell2.Rectangle.X + ell2.Rectangle.Width / 2,
                ell2.Rectangle.Y + ell2.Rectangle.Height / 2);

            // The line is added first, then the first circle, then the second.
            ShapeCompositeResult apt = new ShapeCompositeResult();
            apt.Add(line);
            apt.Add(ell1);
            apt.Add(ell2);
            apt.Description = "strDisCicles";

            #region 处理结果参数
            // Unlike the other tools here, this uses the one-argument constructor and never swaps
            // in null for an empty result.
            ProcessedEventArgs pe = new ProcessedEventArgs(apt);
            OnProcessed(this, pe);
            #endregion
            Reset();
        }

        /// <summary>
        /// Clears both circles; when process calls this, step has already wrapped back to 0 for the
        /// next pair.
        /// </summary>
        public override void Reset()
        {
            ellipse.Empty();
            ellp2.Empty();
        }

        public override Image getImage()
        {
            return Properties.Resources._22;
        }
        
        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strDisCirclesTool");
        }

        private void adjustRange(Point curPt)
        {
            PointF leftTop = new PointF();
            double radius = Geometry.GetDistanceBetween2Points(orgLeftTop, curPt);
         
            double averageX = (orgLeftTop.X + curPt.X) / 2.0;
            double averageY = (orgLeftTop.Y + curPt.Y) / 2.0;
            leftTop.X = (float)(averageX - radius / 2);
            leftTop.Y = (float)(averageY - radius / 2);
            float diameter = (float)radius;
            SizeF size = new SizeF(diameter, diameter);
            RectangleF rt = new RectangleF(leftTop, size);
            // Step decides which circle receives the rebuilt box.
            if (step == 0)
            {
               ellipse.Rectangle = rt;
            }
            else
            {
               ellp2.Rectangle = rt;
            }
        }
        #endregion

        #region 内部变量
        protected XEllipse ellipse = new NKCircle();
        protected XEllipse ellp2 = new NKCircle();
        protected XRectangle rect = new XRectangle();
        protected XRectangle rect2 = new XRectangle();
        protected Point orgLeftTop = new Point();
        /// <summary>
        /// Counts finished drags modulo 2; 0 means the next drag sets the first circle.
        /// </summary>
        protected int step;
        #endregion
    }

    
}

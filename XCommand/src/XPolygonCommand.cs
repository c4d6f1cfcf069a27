/*
 * Point-collecting tools build a polygon or fold line, an arc through three points, and the
 * perpendicular distance from a point to a line. The polygon tool adds a vertex on each left press
 * and moves a rubber-band point with the cursor. A right press with more than two vertices sets
 * bClosed, and the next mouse-up builds the result, raises OnProcessed and resets.
 * XFoldlineCommand reuses that whole input flow and changes only the shape it emits. The arc and
 * parallel tools keep a step counter that cycles through three clicks and fills fixed arrays; the
 * third release calls process.
 */
using System.Collections.Generic;
using System.Text;
using XShape;
using System.Drawing;
using System.Windows.Forms;
using GeometryLib;

namespace XCommand
{
    /// <summary>
    /// Polygon tool: left clicks add vertices in order, and a right click closes the shape once
    /// enough vertices exist.
    /// </summary>
    public class XPolygonCommand : XCommandBase
    {
        #region 公开方法
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Each left press appends a new vertex and moves currentPoint onto it, so the
                // rubber-band line starts again from the newest vertex.
                XCrossPoint xpt = new XCrossPoint();
                xpt.Point = pt;
                currentPoint.Point = pt;                
                crossPoints.Add(xpt);

                polygon.Points.Add(pt);
            }
            else if (MouseButtons.Right == mbtn && crossPoints.Count > 2)
            {
                bClosed = true;
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            // No rubber band moves before the first vertex, because currentPoint is still empty;
            // once closed, it stops following the cursor.
            if (!currentPoint.IsEmpty && !bClosed)
            {
                currentPoint.Point = pt;                
            }
        }
        /// <summary>
        /// Any button's release while bClosed is set triggers process, so the mouse-up after the
        /// closing right press finishes the shape.
        /// </summary>
        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (bClosed)
            {
                process();
            }            
        }

        public override void Draw(Graphics grap)
        {
            // Once closed, nothing is painted until Reset, which process calls right away.
            if (!bClosed)
            {
                currentPoint.PenColor = ComColor;
                currentPoint.BrushColor = ComTextColor;
                currentPoint.Draw(grap);
                foreach (XCrossPoint pt in crossPoints)
                {
                    pt.PenColor = ComColor;
                    pt.BrushColor = ComTextColor;
                    pt.Draw(grap);
                }
                drawLines(grap);
            }
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// The result takes the vertices in click order; the rubber-band point is not included.
        /// </summary>
        protected override void process()
        {
            NKPolygon pgon = new NKPolygon();
            foreach (XCrossPoint point in crossPoints)
            {
                pgon.Points.Add( point.Point);
            }
            pgon.PenColor = ResultColor;
            pgon.BrushColor = ResultTextColor;

            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(pgon, true);
            OnProcessed(this, pe);
            #endregion

            Reset();
        }

        /// <summary>
        /// Clearing the vertices, the rubber band and the flag lets the next left press start a new
        /// shape.
        /// </summary>
        public override void Reset()
        {
            crossPoints.Clear();
            currentPoint.Empty();
            bClosed = false;
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strPolygonTool");
        }

        public override Image getImage()
        {
            return Properties.Resources._29;
        }
        #endregion

        /// <summary>
        /// 绘制直线
        /// </summary>
        /// <param name="grap"></param>
        private void drawLines(Graphics grap)
        {
            // Joins each vertex to the one before it: 3 vertices give 2 segments, and a single
            // vertex gives none.
            for (int i = 1; i < crossPoints.Count; i++)
            {
                XLine line = new XLine();
                line.PenColor = closeColor;                
                line.StartPoint = crossPoints[i - 1].Point;
                line.EndPoint = crossPoints[i].Point;
                line.Draw(grap);
            }
            // currentPoint is set with the first vertex and emptied with the list, so when it is
            // not empty, crossPoints has a last element to draw from.
            if (!currentPoint.IsEmpty)
            {
                XLine line = new XLine();
                line.PenColor = closeColor;
                line.StartPoint = crossPoints[crossPoints.Count - 1].Point;
                line.EndPoint = currentPoint.Point;
                line.Draw(grap);
            }
            
        }
        

        /// <summary>
        /// 获得周长
        /// </summary>
        /// <returns></returns>
        private double getGirth()
        {
            // Adds each consecutive edge, then the closing edge from the last vertex back to the
            // first; for 4 vertices that is 3 edges plus 1. An empty list throws at
            // crossPoints[0].
            double i = 0.0;
            for (int k = 0; k < crossPoints.Count - 1; k++)//三角形/四边形/多边形
            {
                i += Geometry.GetDistanceBetween2Points(crossPoints[k].Point, crossPoints[k + 1].Point);
            }
            i += Geometry.GetDistanceBetween2Points(crossPoints[0].Point, crossPoints[crossPoints.Count - 1].Point);
            return i;
        }

        #region 内部变量
        /// <summary>
        /// Protected so XFoldlineCommand's process can read the collected vertices.
        /// </summary>
        protected List<XCrossPoint> crossPoints = new List<XCrossPoint>();
        private XCrossPoint currentPoint = new XCrossPoint();
        /// <summary>
        /// Blue pen used for the preview segments instead of ComColor.
        /// </summary>
        private Color closeColor = Color.FromArgb(0, 0, 255);
        private bool bClosed;
        private XPolygon polygon = new XPolygon();
        #endregion
    }

    /// <summary>
    /// Fold-line tool: collects and closes input exactly like the polygon tool, but emits an open
    /// fold line through the vertices.
    /// </summary>
    public class XFoldlineCommand : XPolygonCommand
    {
        #region 内部方法
        protected override void process()
        {
            NKFoldLine fl = new NKFoldLine();
            foreach (XCrossPoint point in crossPoints)
            {
                fl.Points.Add(point.Point);
            }
            fl.PenColor = ResultColor;
            fl.BrushColor = ResultTextColor;


            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(fl, true);
            OnProcessed(this, pe);
            #endregion

            Reset();
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strFoldLineTool");
        }

        public override Image getImage()
        {
            return Properties.Resources._28;
        }
        #endregion
    }

    public class XArcCommand : XCommandBase
    {
        #region 构造函数
        /// <summary>
        /// The array starts out holding nulls, so all three slots are filled here; Draw and Reset
        /// walk every element.
        /// </summary>
        public XArcCommand()
        {
            points[0] = new XCrossPoint();
            points[1] = new XCrossPoint();
            points[2] = new XCrossPoint();
        }
        #endregion

        #region 公开方法
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Step indexes both the cross-point array and the arc's point list. A press at
                // step 0 empties the arc and sets a black pen before the first point goes in.
                points[step].Point = pt;
                if (0 == step)
                {
                    arc.Empty();
                    arc.PenColor = Color.Black;
                }
                arc.PointList[step] = pt;
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Dragging with the left button held moves the point for the current step before
                // it is fixed on release.
                points[step].Point = pt;
                arc.PointList[step] = pt;
            }
        }
        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Process runs before the increment, while step is still 2; then step wraps to 0.
                // So releases one and two advance the step and release three emits the arc.
                if (2 == step)
                {
                    process();
                }
                step++;
                step %= 3;
            }
        }

        public override void Draw(Graphics grap)
        {
            foreach (XCrossPoint pt in points)
            {
                pt.PenColor = ComColor;
                pt.BrushColor = ComTextColor;
                pt.Draw(grap);
            }
            // The arc preview is painted only while the third point is being placed.
            if (2 == step)
            {
                arc.PenColor = ComColor;
                arc.BrushColor = ComTextColor;
                arc.Draw(grap);
            }
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// Copies each preview point into a new result arc as PointF, then passes it on, or null if
        /// the new arc reports IsEmpty.
        /// </summary>
        protected override void process()
        {
            XArc rangeArc = new NKArcResult();
            rangeArc.PenColor = ResultColor;
            rangeArc.BrushColor = ResultTextColor;
            for (int i = 0; i < arc.PointList.Length; i++)
            {
                PointF f = new PointF(arc.PointList[i].X, arc.PointList[i].Y);
                rangeArc.PointList[i] = f;
            }

            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(rangeArc.IsEmpty ? null : rangeArc, true);
            OnProcessed(this, pe);
            #endregion

            Reset();
        }

        public override void Reset()
        {
            // Only the cross points are emptied; the preview arc is emptied by the next press at
            // step 0.
            foreach (XCrossPoint point in points)
            {
                point.Empty();
            }
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strArcTool");
        }

        public override Image getImage()
        {
            return Properties.Resources._27;
        }
        #endregion

        #region 内部变量
        private XArc arc = new NKArcResult();
        private XCrossPoint[] points = new XCrossPoint[3];
        private int step;
        #endregion
    }

    public class XParallelCommand : XCommandBase
    {
        #region 构造函数
        /// <summary>
        /// Three points (two define the base line, the third is the measured point) and two preview
        /// lines (the base line and its parallel).
        /// </summary>
        public XParallelCommand()
        {
            for (int i = 0; i < 3; i++)
            {
                crossPoints[i] = new XCrossPoint();
            }
            for (int i = 0; i < 2; i++)
            {
                lines[i] = new XLine();
            }
        }
        #endregion

        #region 公开方法
        /// <summary>
        /// A press sets only the first two points; the third follows the cursor during moves.
        /// </summary>
        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                if (0 == step)
                {
                    crossPoints[0].Point = (PointF)pt;
                }
                else if (1 == step)
                {
                    crossPoints[1].Point = (PointF)pt;
                }
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            // The preview updates only while no button is held. At step 1, the segment from point
            // 0 to the cursor becomes an extended straight line. At step 2, a parallel to that
            // line is drawn through the cursor.
            if (MouseButtons.None == mbtn)
            {
                PointF pt1 = new PointF();
                PointF pt2 = new PointF();
                if (1 == step)
                {
                    crossPoints[1].Point = (PointF)pt;
                    Geometry.ChangeSegmentToStraight(crossPoints[0].Point, (PointF)pt, ref pt1, ref pt2);
                    lines[0].StartPoint = pt1;
                    lines[0].EndPoint = pt2;
                    
                }
                else if (2 == step)
                {
                    crossPoints[2].Point = (PointF)pt;
                    Geometry.GetParallelLine(crossPoints[0].Point, crossPoints[1].Point, (PointF)pt, ref pt1, ref pt2);
                    lines[1].StartPoint = pt1;
                    lines[1].EndPoint = pt2;
                }
            }
        }
        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                // Step cycles 0, 1, 2, and the third release wraps it to 0 and calls process.
                step++;
                step %= 3;
                if (0 == step)
                {
                    process();
                }
            }
        }

        public override void Draw(Graphics grap)
        {
            foreach (Shape point in crossPoints)
            {
                point.PenColor = ComColor;
                point.BrushColor = ComTextColor;
                point.Draw(grap);
            }
            foreach (Shape line in lines)
            {
                line.PenColor = ComColor;
                line.BrushColor = ComTextColor;
                line.Draw(grap);
            }
            
            // During step 2, the distance from the cursor point to its plumb point on the base
            // line is also previewed.
            if (2 == step)
            {
                NKDistanceResult distance = new NKDistanceResult();
                distance.SetUnit(GetUnit());
				distance.StartPoint = crossPoints[2].Point;
                distance.EndPoint = Geometry.GetPlumbPoint(crossPoints[2].Point,
                    crossPoints[0].Point, crossPoints[1].Point);                
                distance.BrushColor = ComTextColor;
                distance.PenColor = ComColor;
                distance.Draw(grap);
            }
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// The result runs from the third point to its plumb point on the line through points 0 and
        /// 1; Reset then empties all points and lines.
        /// </summary>
        protected override void process()
        {
            XDistance distance = new NKDistanceResult();
            distance.StartPoint = crossPoints[2].Point;
            distance.EndPoint = (PointF)Geometry.GetPlumbPoint(crossPoints[2].Point,
                crossPoints[0].Point, crossPoints[1].Point);
            distance.PenColor = ResultColor;
            distance.BrushColor = ResultTextColor;
            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(distance, true);
            OnProcessed(this, pe);
            #endregion
            Reset();
        }

        public override void Reset()
        {
            foreach (Shape point in crossPoints)
            {
                point.Empty();
            }
            foreach (Shape line in lines)
            {
                line.Empty();
            }
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strParallelTool");
        }

        public override Image getImage()
        {
            return Properties.Resources._35;
        }
        #endregion

        #region 内部变量
        private XCrossPoint[] crossPoints = new XCrossPoint[3];
        private XLine[] lines = new XLine[2];
        private int step;
        #endregion
    }
}

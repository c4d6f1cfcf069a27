/*
 * Defines five mouse-driven tools: a three-point angle, a point-to-line distance, a two-line
 * angle, a ruler and a text label. Each tool counts left-button releases in a step field that
 * wraps with a modulo. While clicks are pending, Draw previews the shapes, and a hovering cursor
 * moves the point being placed. On the final release, process builds the result shapes, raises
 * them through OnProcessed in a ProcessedEventArgs and calls Reset. In both angle tools, Draw
 * calls MakeArc, which stores the arc rectangle and start angle in fields. process reuses those
 * fields, so the committed arc is the one the last preview paint drew. The text tool takes its box
 * from a drag and its text from a modal editor dialog.
 */
using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using GeometryLib;

using XCommand.Properties;
using MultiLanguge;

using System.Resources;
using XShape;

namespace XCommand
{
	/// <summary>
	/// XAngleCommand:指令类！
	/// 功能：三点角度的测量
	/// </summary>
	public class XAngleCommand : XCommandBase
	{
		/// <summary>
		/// Fills all three marker slots up front, because Draw and Reset walk the array and touch
		/// every element with no null check, even before the first click.
		/// </summary>
		public XAngleCommand()
		{
			for (int i = 0; i < 3; i++)
			{
				crossPoints[i] = new XCrossPoint();
			}
		}

		/// <summary>
		/// 鼠标单击事件
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseDown(MouseButtons mbtn, Point pt)
		{
			// Clicks arrive in this order: first arm end, second arm end, then the vertex. step
			// indexes both Points and crossPoints, so the third click lands in slot 2, which
			// MakeArc and process treat as the vertex.
			if (MouseButtons.Left == mbtn)
			{
				if (this.step == 0) //开始状态
				{
					// A new measurement starts by emptying the markers from the last one, so old
					// crosses do not stay on screen beside the first new click.
					this.Reset();
				}
				this.Points[this.step] = pt;
				// The marker is replaced with a new XCrossPoint built from the stored point, so
				// Points and crossPoints hold the same position for each clicked slot.
				this.crossPoints[this.step] = new XCrossPoint(this.Points[this.step]);
			}
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseMove(MouseButtons mbtn, Point pt)
		{
			// Only hover moves with no button held are tracked, and only in step 2. There the
			// vertex follows the cursor, so the arms and arc redraw live until the third press
			// fixes it.
			if (mbtn == MouseButtons.None)
			{
				if (this.step == 2)
				{
					this.Points[2] = pt;
					this.crossPoints[2] = new XCrossPoint(this.Points[2]);
				}
			}

		}

		/// <summary>
		/// 鼠标弹起
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseUp(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// step goes 0, 1, 2, 0. The release that wraps it back to 0 is the third one, and
				// only that release commits the measurement.
				this.step = (this.step + 1) % 3;

				if (this.step == 0) //复位到初始状态！
				{
					this.process();
				}
			}
		}

		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="grap"></param>
		public override void Draw(Graphics grap)
		{
			// Every marker is recoloured from the current command colours on each paint, including
			// markers emptied by Reset, so a colour change shows on the next redraw.
			foreach (XCrossPoint cp in this.crossPoints)
			{
				cp.PenColor = ComColor;
				cp.BrushColor = ComTextColor;
				cp.Draw(grap);
			}
			// Arms and arc appear only after two clicks, while Points[2] is the live vertex. Each
			// arm is a segment from one arm end to that vertex.
			if (step == 2)
			{
				XLine line = new XLine();
				line.StartPoint = Points[0];
				line.EndPoint = Points[2];
				line.PenColor = ComColor;

				XLine line2 = new XLine();
				line2.StartPoint = Points[1];
				line2.EndPoint = Points[2];
				line2.PenColor = ComColor;

				line.Draw(grap);
				line2.Draw(grap);
				// Besides drawing, MakeArc writes rect, angle and arcStartAngle. process reads
				// these fields, so the arc committed on the third click is the one computed on the
				// last paint at step 2.
				MakeArc(grap);
			}

		}
        /// <summary>
        /// Draws the arc at vertex Points[2] and an NKAngle readout, then returns that readout
        /// shape. It returns null when the vertex sits on a click, and also when an exception is
        /// caught.
        /// </summary>
        private IShape MakeArc(Graphics grap)
        {
            try
            {
                Pen arcpen = new Pen(ComColor);
                // dis0 and dis1 are the arm lengths from the vertex to each click. Example: clicks
                // (0,0) and (100,0) with the vertex at (50,40) give both lengths as
                // sqrt(2500+1600), about 64.03.
                double dis0 = System.Math.Sqrt(
                    (  Points[2].X - Points[0].X) * (Points[2].X - Points[0].X) 
                    + ( Points[2].Y - Points[0].Y)
                    * (Points[2].Y - Points[0].Y));
                double dis1 = System.Math.Sqrt(
                   (Points[2].X - Points[1].X) * (Points[2].X - Points[1].X) 
                   + (Points[2].Y - Points[1].Y) 
                   * (Points[2].Y - Points[1].Y));
                double disedge = System.Math.Min(dis0, dis1);
                // The radius is a quarter of the shorter arm, so the arc stays well inside both
                // arms. In the example r is about 16.01.
                float r=(float)(disedge/4);
                // xpt and ypt are the top-left corner of a square of side 2r centred on the
                // vertex, which is the bounding box DrawArc needs. In the example the square is
                // about (33.99, 23.99, 32.02, 32.02).
                float xpt=(float)( Points[2].X -r);
                float ypt = (float)(Points[2].Y - r);
                  // ag and ag1 come from each arm's slope, so they lie between -90 and 90 and do
                  // not record which way along its line the arm points; the branches below recover
                  // that. A vertical arm divides by zero in float, which gives infinity and a
                  // result of ±90. In the example ag is atan(40/50), about 38.66, and ag1 is
                  // atan(40/-50), about -38.66.
                  double ag = Math.Atan((double)((Points[2].Y - Points[0].Y) / (Points[2].X - Points[0].X))) / Math.PI * 180.0;
                  double ag1 = Math.Atan((double)((Points[2].Y - Points[1].Y) / (Points[2].X - Points[1].X))) / Math.PI * 180.0;
                // The sweep is the angle between the two arms at the vertex.
                this.angle = Geometry.GetAngleFrom3Points(Points[2], Points[0], Points[1]);
                // A zero shorter arm means the vertex coincides with a click. In that case no arc
                // or readout is drawn, null is returned, and rect and arcStartAngle keep their
                // earlier values.
                if (disedge > 0)
                {
                   
                   
                    rect = new RectangleF(xpt, ypt, 2 * r, 2 * r);

                    // mi1 and mi2 are the smaller and larger click X. The tests below use them to
                    // place the vertex left of, between or right of the two clicks.
                    float mi1 = Math.Min(this.Points[0].X, this.Points[1].X);
                    float mi2 = Math.Max(this.Points[0].X, this.Points[1].X);
                    // The branch is chosen from which click lies further right, the signs and
                    // order of ag and ag1, and where the vertex X falls against the two click X
                    // values. Together these pick the start angle so the arc sweeps between the
                    // two arms. arcStartAngle keeps that start angle for process().
                    if (this.Points[0].X > this.Points[1].X)
                    {

                        // In this branch the first chain needs ag >= 0 and the second chain needs
                        // ag < 0, so at most one DrawArc runs. When no case matches, for example
                        // ag equal to ag1 with both positive, nothing is drawn and arcStartAngle
                        // keeps its earlier value.
                        if (ag >= 0 && ag1 <= 0)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                // Start angles go to DrawArc in degrees measured clockwise from
                                // the positive X axis, with screen Y growing downward. Adding 180
                                // turns the start toward the opposite end of the same line, and
                                // adding 360 turns a negative angle into the same direction
                                // written as a positive value.
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 360);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.angle);
                               arcStartAngle = (float)(ag);
                            }
                            else 
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                        }
                        else if (ag >= 0 && ag1 > ag)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.angle);
                                arcStartAngle = (float)(ag);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                           
                        }
                        else if (ag >= 0 && ag1 > 0 && ag1 < ag)
                        {
                         if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.angle);
                                arcStartAngle = (float)(ag1);
                            }
                            else if(this.Points[2].X >mi1 && this.Points[2].X<mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.angle);
                                arcStartAngle = (float)(ag);
                            }
                         else
                         {
                             grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.angle);
                             arcStartAngle = (float)(ag1 + 180);
                         }
                        }


                        if (ag < 0 && ag1 >= 0)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.angle);
                                arcStartAngle = (float)(ag + 360);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag+180), (float)this.angle);
                                arcStartAngle = (float)(ag+180);
                            }

                        }
                        else if (ag < 0 && ag1 < ag)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+360), (float)this.angle);
                                arcStartAngle = (float)(ag1+360);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.angle);
                                arcStartAngle = (float)(ag + 360);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }

                        }
                        else if (ag < 0 && ag1 < 0 && ag1 > ag)
                        {
                            if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.angle);
                                arcStartAngle = (float)(ag + 360);
                            }
                            else if (this.Points[2].X > mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                            
                        }
                    }
                    else
                    {

                        // This branch mirrors the one above with the roles of ag and ag1 swapped,
                        // and runs when the second click is at or right of the first. Again the
                        // first chain needs ag1 >= 0 and the second needs ag1 < 0, so at most one
                        // arc is drawn.
                        if (ag1 >= 0 && ag <= 0)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.angle);
                                arcStartAngle = (float)(ag + 360);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.angle);
                                arcStartAngle = (float)(ag1);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                        }
                        else if (ag1 >= 0 && ag > ag1)
                        {
                            if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.angle);
                                arcStartAngle = (float)(ag1);
                            }
                            else if (this.Points[2].X > mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag+180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                            
                        }
                        else if (ag1 >= 0 && ag > 0 && ag < ag1)
                        {
                            if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.angle);
                                arcStartAngle = (float)(ag);
                            }
                            else if (this.Points[2].X > mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.angle);
                                arcStartAngle = (float)(ag1);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                        }

                        if (ag1 < 0 && ag >= 0)
                        {
                            if (this.Points[2].X < mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 360);
                            }
                            else if (this.Points[2].X >= mi1 && this.Points[2].X < mi2)
                            {
                                // Example trace: ag ≈ 38.66 and ag1 ≈ -38.66 select this chain,
                                // and vertex X 50 lies between 0 and 100, so the start is about
                                // 218.66°. On a Y-down screen that direction points from the
                                // vertex toward (0,0). If angle holds the roughly 102.7° between
                                // the arms, the clockwise sweep ends near 321.3°, toward (100,0).
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1+180), (float)this.angle);
                                arcStartAngle = (float)(ag1+180);
                            }

                        }
                        else if (ag1 < 0 && ag < ag1)
                        {
                            if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.angle);
                                arcStartAngle = (float)(ag + 360);
                            }
                            else if (this.Points[2].X > mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect,(float)( ag1+360), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 360);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                            
                        }
                        else if (ag1 < 0 && ag < 0 && ag > ag1)
                        {
                            if (this.Points[2].X <= mi1)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 360);
                            }
                            else if (this.Points[2].X > mi1 && this.Points[2].X < mi2)
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag+180), (float)this.angle);
                                arcStartAngle = (float)(ag + 180);
                            }
                            else
                            {
                                grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.angle);
                                arcStartAngle = (float)(ag1 + 180);
                            }
                            
                        }

                    }
                  // The pen belongs to this call only. The readout is built from the marker
                  // positions, which equal Points because OnMouseDown and OnMouseMove always write
                  // both together.
                  arcpen.Dispose();
                  XAngle arc = new NKAngle(this.crossPoints[0].Point, this.crossPoints[1].Point, this.crossPoints[2].Point);
                    // The unit is read from GetUnit on every paint, so a unit change shows on the
                    // next redraw without a new measurement.
                    arc.SetUnit(GetUnit());
                     
                    arc.BrushColor = ComTextColor;
                    arc.PenColor = ComColor;
                     arc.Draw(grap);
                     return arc;
                }
                else
                {
                    arcpen.Dispose();
                    return null;
                }
            }
            catch (Exception e)
            {
                // Any exception during the preview is written to the console and swallowed, so the
                // paint goes on and the caller gets null.
                Console.WriteLine(e.Message);
                return null;
            }


        }
		/// <summary>
		/// 处理函数！
		/// </summary>
		protected override void process()
		{
            // The result angle is built from the clicked points. The arc reuses rect and arcStartAngle, which
            // the last preview Draw left, so the committed arc matches the one shown last.
            XAngle arc = new NKAngle(this.Points[0], this.Points[1], this.Points[2]);
            
            arc.PenColor = ResultColor;
            arc.BrushColor = ResultTextColor;

            // The committed arc takes the preview's rect, start and sweep. If the last paint drew
            // no arc, these are values from an earlier paint or the field defaults.
            GWArc gwarc = new GWArc();
            gwarc.PenColor = ResultColor;
           Pen arcpen=new Pen(ResultColor,3);
           gwarc.Rectangle = this.rect;
           gwarc.StartAngle = arcStartAngle;
           gwarc.SweepAngle = (float)this.angle;
           // The result groups the arc and the angle readout. Its Description is the same key that
           // the four-point tool passes to StringManager for its angle label.
           ShapeCompositeResult comr = new ShapeCompositeResult();
           
           comr.Description = "strAngle";
           comr.Add(gwarc);
           comr.Add(arc);
           ProcessedEventArgs e = new ProcessedEventArgs(comr, true);

			//处理完毕发出事件！

			this.OnProcessed(this, e);

            arcpen.Dispose();
			// Reset only empties the markers. step is already 0 from OnMouseUp, and rect, angle
			// and arcStartAngle stay until the next preview overwrites them.
			this.Reset();
		}
		/// <summary>
		/// The markers are emptied in place rather than replaced, so the array stays filled for
		/// Draw.
		/// </summary>
		public override void Reset()
		{
			foreach(XCrossPoint cp in this.crossPoints)
			{
				cp.Empty();
			}
		}
		/// <summary>
		/// The display name is resolved through StringManager on every call, not cached.
		/// </summary>
		public override string getName()
		{
            return StringManager.Instance.GetString("strAngleTool");
		}

        /// <summary>
        /// step is the number of completed left clicks in the current measurement: 0, 1 or 2.
        /// </summary>
        private int step = 0;
        /// <summary>
        /// rect holds the bounding square of the arc. MakeArc writes it during Draw and process
        /// reads it.
        /// </summary>
        RectangleF rect;
        /// <summary>
        /// angle is the sweep in degrees. MakeArc sets it on each preview, and both the preview and
        /// the committed arc use it.
        /// </summary>
        double angle = 0;
        /// <summary>
        /// arcStartAngle is the start chosen by the branch table in MakeArc, kept so that process
        /// can repeat the same arc.
        /// </summary>
        float arcStartAngle = 0;
        /// <summary>
        /// Slots 0 and 1 are the arm ends and slot 2 is the vertex, in both this marker array and
        /// Points.
        /// </summary>
        XCrossPoint[] crossPoints = new XCrossPoint[3];
        PointF[] Points = new PointF[3];

		public override Image getImage()
		{

            return Resources._33;
		
		}
        }

	//以下为垂直距离
	public class XPLDistanceCommand : XCommandBase
	{
		/// <summary>
		/// The markers and the preview line are created here because Draw and Reset use them
		/// without null checks.
		/// </summary>
		public XPLDistanceCommand()
		{
			for (int i = 0; i < 3; i++)
			{
				crossPoints[i] = new XCrossPoint();
			}
            line = new XLine();

		}
          /// <summary>
          /// The first click sets the point being measured from, and the second sets one point of
          /// the line. At step 2 a press stores nothing, so the third point is whatever the last
          /// hover move left in crossPoints[2].
          /// </summary>
          public override void OnMouseDown(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// Nothing is reset at the start; the new click simply overwrites the first
				// marker's point.
				if (this.step == 0) //开始状态
				{
					
					this.crossPoints[0].Point = pt;
				}
				else if (this.step == 1) //第一次单击
				{
					this.crossPoints[1].Point = pt;
				}
			}
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseMove(MouseButtons mbtn, Point pt)
		{
            // sPoint and ePoint receive, through ref, the endpoints that ChangeSegmentToStraight
            // derives from the second click and the cursor.
            PointF sPoint=new PointF();
            PointF ePoint=new PointF();
            if (mbtn == MouseButtons.None)
            {
                // Only in step 2 with no button held does the cursor become the line's other
                // point. The third marker and the preview line follow the mouse until the third
                // release.
                if (this.step == 2)
                {
                    this.crossPoints[2].Point = pt;
                    GeometryLib.Geometry.ChangeSegmentToStraight(this.crossPoints[1].Point, pt, ref sPoint, ref ePoint);
                    this.line.StartPoint = sPoint;
                    this.line.EndPoint = ePoint; 

                }
            }
		}

		/// <summary>
		/// 鼠标弹起
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseUp(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// Three releases make one measurement. The release that wraps step to 0 commits
				// it.
				this.step = (this.step + 1) % 3;

				//处理已完成，向外发送事件！
				if (this.step == 0) //复位到初始状态！
				{
					this.process();
				}
			}
		}

		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="grap"></param>
		public override void Draw(Graphics grap)
		{
			foreach(XCrossPoint cp in this.crossPoints)
			{
				cp.PenColor = ComColor;
                cp.BrushColor = ComTextColor;
				cp.Draw(grap);
			}

            // The line is drawn only while its second point is being chosen. After process, Reset
            // empties it.
            if (this.step == 2)
            {
                line.Draw(grap);
            }

		}
		/// <summary>
		/// 处理函数！
		/// </summary>
		protected override void process()
		{
            // The result runs from the first click to the point that GetPlumbPoint returns for the
            // first click against the second and third points. The section heading names this the
            // perpendicular distance. All points come from the markers, because this tool keeps no
            // separate point array.
            XDistance dis=new NKDistanceResult();
            dis.StartPoint = this.crossPoints[0].Point;
            dis.EndPoint = Geometry.GetPlumbPoint(this.crossPoints[0].Point, this.crossPoints[1].Point, this.crossPoints[2].Point);
            this.pubPt = dis.EndPoint;
			
			dis.PenColor = ResultColor;
            dis.BrushColor = ResultTextColor;
            ProcessedEventArgs e = new ProcessedEventArgs(dis, true);

			//处理完毕发出事件！

			this.OnProcessed(this, e);

			

            
			// step is already 0 here. Reset empties the markers and the line so the next
			// measurement starts blank.
			this.Reset();
		}

		public override void Reset()
		{
			foreach(XCrossPoint cp in this.crossPoints)
			{
				cp.Empty();
			}
            line.Empty();
		}

		public override string getName()
		{
            return StringManager.Instance.GetString("strPLDisTool");
		}

        /// <summary>
        /// step is the number of completed left clicks: 0, 1 or 2.
        /// </summary>
        private int step = 0;
        
        XCrossPoint[] crossPoints = new XCrossPoint[3];

        /// <summary>
        /// The preview line's endpoints are set in OnMouseMove, and Reset empties it.
        /// </summary>
        XLine line = null;

        PointF pubPt = PointF.Empty;
		

		public override Image getImage()
		{

            return XCommand.Properties.Resources.PLDis;
		
		}
        }
    //四点角度
	public class X4PointsAngleCommand : XCommandBase
	{
		/// <summary>
		/// Four markers: slots 0 and 1 define the first line, and slots 2 and 3 define the second
		/// line.
		/// </summary>
		public X4PointsAngleCommand()
		{
			for (int i = 0; i < 4; i++)
			{
				crossPoints[i] = new XCrossPoint();
			}
		}

		/// <summary>
		/// 鼠标单击事件
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseDown(MouseButtons mbtn, Point pt)
		{
			
			// Each press stores its point in slot step. The first press of a new measurement
			// empties the previous markers.
			if (MouseButtons.Left == mbtn)
			{
				if (this.step == 0) //开始状态
				{
					
					this.Reset();
				}
				Points[this.step] = pt;
				this.crossPoints[this.step] = new XCrossPoint(this.Points[this.step]);
			}
			

		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseMove(MouseButtons mbtn, Point pt)
		{
			// With no button held, the second point of whichever line is being placed follows the
			// cursor: Points[1] during step 1 and Points[3] during step 3. In steps 0 and 2
			// nothing moves, so those presses start a line.
			if (mbtn == MouseButtons.None)
			{
				if (this.step == 1)
				{
					this.Points[1] = pt;
					this.crossPoints[1] = new XCrossPoint(this.Points[1]);
				}
                else if (this.step == 3)
				{
					this.Points[3] = pt;
					this.crossPoints[3] = new XCrossPoint(this.Points[3]);
				}
			}
		}

		/// <summary>
		/// 鼠标弹起
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseUp(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// Four releases make one measurement. The fourth wraps step to 0 and commits.
				this.step = (this.step + 1) % 4;

				if (this.step == 0) //复位到初始状态！
				{
					this.process();
				}
			}
		}

		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="grap"></param>
		public override void Draw(Graphics grap)
		{
			// Only the pen colour of the markers is refreshed here. Unlike the other tools, the
			// brush colour is left as it is.
			foreach (XCrossPoint cp in this.crossPoints)
			{
				cp.PenColor = ComColor;
                cp.Draw(grap);
			}
            // pl and pl1 are reused as ref outputs for both lines. PointF is a struct, so l1 keeps
            // its own copies once assigned, even after the second call overwrites pl and pl1.
            PointF pl = new PointF();
            PointF pl1 = new PointF();
			XLine l1 = new XLine();
            XLine l2 = new XLine();
            l1.PenColor = ComColor;
            l2.PenColor = ComColor;
			
			// The first line is shown from step 1 on. During step 1 its second point is still
			// tracking the cursor.
			if (this.step >= 1)
			{
                Geometry.ChangeSegmentToStraight(this.Points[0], this.Points[1], ref pl, ref pl1);
                l1.StartPoint = pl;
                l1.EndPoint = pl1; 
				l1.Draw(grap);
			}

		    // The second line, the arc and the label appear only while the fourth point follows
		    // the cursor.
		    if (this.step == 3)
			{
                Geometry.ChangeSegmentToStraight(this.Points[2], this.Points[3], ref pl, ref pl1);
                l2.StartPoint = pl;
                l2.EndPoint = pl1; 
				l2.Draw(grap);
                // MakeArc has to run before the label is built, because it sets ang, which the
                // label text reads.
                MakeArc(grap);
                PointF vertex = PointF.Empty;
                // The label position is the crossing of the extended lines l1 and l2. When that
                // crossing has a non-positive X or Y, no label is drawn.
                Geometry.GetIntersectionOf2Lines(l1.StartPoint, l1.EndPoint, l2.StartPoint, l2.EndPoint, ref vertex);
                if (vertex.X > 0 && vertex.Y > 0)
                {
                    // Font and brush are created on each paint and disposed right after use. The
                    // text is the string for key strAngle, then ang with two decimals and a degree
                    // sign, for example 90.00°.
                    Font drawFont1 = new System.Drawing.Font("宋体", 12);
                    Brush drawBrush1 = new System.Drawing.SolidBrush(ComTextColor);
                    string str1 = StringManager.Instance.GetString("strAngle") + ang.ToString("F2") + "°";
                    grap.DrawString(str1, drawFont1, drawBrush1, vertex);
                    drawFont1.Dispose();
                    drawBrush1.Dispose();

                }
			}

		}

        /// <summary>
        /// Computes ang and draws an arc at the crossing of the two lines, with its radius set by
        /// the fourth click. Every path returns null, so the method's effect is the drawing plus
        /// the fields ang, rect and arcStartAngle.
        /// </summary>
        private IShape MakeArc(Graphics grap)
        {
            try
            {

                Pen arcpen = new Pen(ComColor,3);

                PointF vertex = PointF.Empty;
                // The vertex is where the two lines cross, even when the user never clicked near
                // it.
                Geometry.GetIntersectionOf2Lines(this.Points[0], this.Points[1], this.Points[2], this.Points[3], ref vertex);

                // ang is the angle at vertex between the rays towards the first and third clicks.
                ang = Geometry.GetAngleFrom3Points(vertex, this.Points[0], this.Points[2]);
                // A zero angle leaves rect and arcStartAngle unchanged and draws no arc.
                if (ang != 0)
                {
                    // ag and ag1 are the directions of the first line and of the second line seen
                    // from the vertex, found from slopes, in degrees between -90 and 90. Example:
                    // lines through (0,0),(100,100) and (0,100),(100,0) meet at (50,50), which
                    // gives ag = atan(50/50) = 45 and ag1 = atan(-50/50) = -45.
                    double ag = Math.Atan((double)((vertex.Y - this.Points[0].Y) / (vertex.X - this.Points[0].X))) / Math.PI * 180.0;
                     double ag1 = Math.Atan((double)((vertex.Y - this.Points[2].Y) / (vertex.X - this.Points[2].X))) / Math.PI * 180.0;
                     // The arc radius equals the distance from vertex to the fourth click, so
                     // widthpadding is the diameter of a circle through that click.
                     float widthpadding = 2 * (float)Math.Sqrt((vertex.X - Points[3].X) * (vertex.X - Points[3].X) + (vertex.Y - Points[3].Y) * (vertex.Y - Points[3].Y));
                     float heightpadding =widthpadding;
                    // ag1 is nudged 0.2° away from exactly ±90. Only a second line that is
                    // vertical at the vertex produces that value, through a float division by
                    // zero.
                    if (ag1 == 90)
                    {
                        ag1 -= 0.2;
                    }
                    if (ag1 == -90)
                    {
                        ag1 += 0.2;
                    }
                  
                    

                    // A zero width means the fourth click is on the vertex. No arc is drawn, and
                    // rect and arcStartAngle keep their earlier values.
                    if (widthpadding > 0)
                    {
                        // rect is a square centred on the vertex. With the fourth click at (100,0)
                        // in the example, the radius is about 70.71, so rect is about (-20.71,
                        // -20.71, 141.42, 141.42).
                        rect = new RectangleF((float)(vertex.X - widthpadding / 2), (float)(vertex.Y - heightpadding / 2), widthpadding, heightpadding);
                        // The branches depend on whether the angle is acute, on which side of vertex
                        // the fourth click lies, and on the signs and gap of ag and ag1. Together
                        // these choose which of the four angles formed by the crossing lines is
                        // arced. arcStartAngle keeps the chosen start for process().
                        if (ang <= 90)
                        {
                            // Each group of cases is an else-if chain, so at most one arc is
                            // drawn. Values that match no case, such as ag equal to ag1, draw
                            // nothing and leave arcStartAngle as it was.
                            if (vertex.X < this.Points[3].X)
                            {

                                if (ag1 >= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.ang);
                                    arcStartAngle = (float)(ag1);
                                }
                                else if (ag >= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.ang);
                                    arcStartAngle = (float)( ag);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 >= 90)
                                {
                                    // Example trace: with ang at 90 and the fourth click right of
                                    // the vertex, ag - ag1 = 90 picks this case. The start is
                                    // 225°, which points from (50,50) toward (0,0) on a Y-down
                                    // screen, and the 90° sweep ends at 315°, toward the fourth
                                    // click.
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag1+ 360);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.ang);
                                    arcStartAngle = (float)(ag1 );
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag + 360);
                                }
                                else if (ag <= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag1 +360);
                                }
                                else if (ag1 <= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag + 360);
                                }



                            }
                            else
                            {

                                if (ag1 >= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag >= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.ang);
                                    arcStartAngle = (float)(ag);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag <= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag1 <= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }


                            }
                        }
                        else
                        {
                            // For an obtuse ang, the same eight case tests are repeated with
                            // different start choices, and the fourth click's side of the vertex
                            // selects between the two chains.
                            if (vertex.X < Points[3].X)
                            {
                                if (ag1 >= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag >= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.ang);
                                    arcStartAngle = (float)(ag1);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag1+ 360);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag + 360);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1), (float)this.ang);
                                    arcStartAngle = (float)(ag1);
                                }
                                else if (ag <= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag1 <= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 360);
                                }
                            }
                            else
                            {
                                if (ag1 >= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.ang);
                                    arcStartAngle = (float)(ag );
                                }
                                else if (ag >= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1+ 180);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag >= 0 && ag1 < 0 && ag - ag1 < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag), (float)this.ang);
                                    arcStartAngle = (float)(ag );
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag >= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag + 180);
                                }
                                else if (ag1 >= 0 && ag < 0 && ag1 - ag < 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }
                                else if (ag <= 0 && ag > ag1 && ag - ag1 <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag + 360), (float)this.ang);
                                    arcStartAngle = (float)(ag + 360);
                                }
                                else if (ag1 <= 0 && ag1 > ag && ag1 - ag <= 90)
                                {
                                    grap.DrawArc(arcpen, this.rect, (float)(ag1 + 180), (float)this.ang);
                                    arcStartAngle = (float)(ag1 + 180);
                                }

                            }
                        }
                      
                        arcpen.Dispose();
                        return null;
                        
                        
                        
                    }
                   
                }
                return null;
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and swallowed, so the paint continues.
                Console.WriteLine(e.Message);
                return null;
            }
        }
		/// <summary>
		/// 处理函数！
		/// </summary>
		protected override void process()
		{
            // agnum carries the numeric angle and is placed at the fourth click.
            NK_GWArc agnum = new NK_GWArc();
            
            agnum.Num = (float)ang;
            
            agnum.position = this.Points[3];
            
            agnum.PenColor = ResultColor;
            agnum.BrushColor = ResultTextColor;
            // pline holds three points: the first click, the fourth click, and the vertex computed
            // here from the four raw clicks.
            GWLine pline = new GWLine();
            PointF vertex = PointF.Empty;
            Geometry.GetIntersectionOf2Lines(this.Points[0], this.Points[1], this.Points[2], this.Points[3], ref vertex);
            pline.points[2] = vertex;
            pline.points[0] = this.Points[0];
            pline.points[1] = this.Points[3];
            
            pline.PenColor = ResultColor;
            pline.BrushColor = ResultTextColor;
           // The arc reuses rect and arcStartAngle from the last MakeArc, so it matches the final
           // preview paint.
           GWArc arc = new GWArc();
           arc.Rectangle = rect;
           arc.StartAngle = arcStartAngle ;
           arc.SweepAngle = (float)this.ang;
           
           arc.PenColor = ResultColor; arc.BrushColor = ResultTextColor;
           ShapeCompositeResult comr = new ShapeCompositeResult();
           
           
          
           // The result groups value, arc and lines, and is tagged with the same key that getName
           // resolves.
           comr.Add(agnum);
           comr.Add(arc);
           comr.Add(pline);
           comr.Description = "strFPAngleTool";
            ProcessedEventArgs e = new ProcessedEventArgs(comr, true);
			//处理完毕发出事件！

			this.OnProcessed(this, e);

			

            
			// step is already 0 here. Reset empties only the markers, while ang, rect and
			// arcStartAngle wait for the next preview.
			this.Reset();
             
		}

		public override void Reset()
		{
			foreach (XCrossPoint cp in this.crossPoints)
			{
				cp.Empty();
			}
		}

		public override string getName()
		{
			return StringManager.Instance.GetString("strFPAngleTool");
		}

		/// <summary>
		/// step runs 0 to 3 and counts completed left clicks.
		/// </summary>
		private int step = 0;
        RectangleF rect;
        float arcStartAngle = 0;
        double ang = 0;
		/// <summary>
		/// Declared as Shape but filled with XCrossPoint, which the explicitly typed foreach in
		/// Reset depends on when it casts each element.
		/// </summary>
		XShape.Shape[] crossPoints = new XShape.XCrossPoint[4];
		PointF[] Points = new PointF[4];

		public override Image getImage()
		{

            return Resources._34;
			
		}
	}//四点角度

     
	/// <summary>
	/// A ruler tool built on XPointCommand. This class only overrides drawing, naming, the image
	/// and an empty Reset.
	/// </summary>
	class XRulerCommand : XPointCommand 
	{
         
      
        XHVRuler ruler = new XHVRuler();
		
		public override void Draw(Graphics grap)
		{
			// The origin is copied from the base class's Point and the unit is refreshed on every
			// paint, so both track the latest values.
			ruler.OrgPoint = this.Point;
            ruler.SetUnit(GetUnit());
			ruler.Draw(grap);
		}
		/// <summary>
		/// Reset does nothing, so the ruler keeps its state across resets.
		/// </summary>
		public override void  Reset()
		{
			
		}

		public override string getName()
		{
			return StringManager.Instance.GetString("strRuler");
		}

		public override Image getImage()
		{
            return Resources._18;
		
		}
	}

	/// <summary>
	/// Places a text label by dragging a box and then entering the text and font in a modal editor.
	/// </summary>
	public class XTextCommand : XCommandBase
	{
		/// <summary>
		/// rect is the preview text box, points holds its two corners, and editor is one dialog
		/// shared by every label this command makes.
		/// </summary>
		XText rect = new XText();
		Point[] points = new Point[2];
		EditForm editor = new EditForm();

		#region 重载函数
		/// <summary>
		/// 鼠标单击事件
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseDown(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// A left press sets the first corner of the box.
				this.points[0] = pt;
			}
		}

		/// <summary>
		/// 鼠标移动
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseMove(MouseButtons mbtn, Point pt)
		{
			// Only drags with the left button held move the second corner; plain hover does
			// nothing.
			if (MouseButtons.Left == mbtn)
			{
				this.points[1] = pt;
			}

		}

		/// <summary>
		/// 鼠标弹起
		/// </summary>
		/// <param name="mbtn"></param>
		/// <param name="pt"></param>
		public override void OnMouseUp(MouseButtons mbtn, Point pt)
		{
			if (MouseButtons.Left == mbtn)
			{
				// The release always sets the final corner, so a click without a drag gives both
				// corners the same point.
				this.points[1] = pt;

		
					// The corners are handed to the preview before ShowDialog blocks this call.
					this.rect.Points = this.points;
				// OK commits the label. Any other dialog result empties the preview box and clears
				// the editor input.
				if (this.editor.ShowDialog() == DialogResult.OK)
				{

					this.process();
				}
				else
				{
					Reset();
				}
			}
		}

		/// <summary>
		/// 绘制图形
		/// </summary>
		/// <param name="grap"></param>
		public override void Draw(Graphics grap)
		{
			// Draws whatever box the preview holds, including an emptied one after Reset.
			this.rect.Draw(grap);
		}
		/// <summary>
		/// 处理函数！
		/// </summary>
		protected override void process()
		{
			// The result takes its text and font from the editor and both corners from the preview
			// box. Pen and brush both use the result text colour.
			XText text = new NKText();
			
			text.BrushColor = ResultTextColor;
			text.Text = this.editor.Input;
			
			text.FONT = this.editor.InputFont;
			text.PenColor = ResultTextColor;
			text.Points[0] = this.rect.Points[0];
			text.Points[1] = this.rect.Points[1];

			ProcessedEventArgs e = new ProcessedEventArgs(text, true);

			//处理完毕发出事件！

			this.OnProcessed(this, e);
			// Reset runs after the event, so handlers still see the editor input while they run.
			this.Reset();
		}

		public override void Reset()
		{
			this.rect.Empty();
			// Clearing Input makes the next dialog open empty.
			this.editor.Input = "";
		}

		public override string getName()
		{
			return StringManager.Instance.GetString("strTextMarkTool");
		}

		public override Image getImage()
		{

            return Resources._36;
			
		}
		#endregion


		private void adjustRectangle(Point curPt)
		{
		}
	}
}

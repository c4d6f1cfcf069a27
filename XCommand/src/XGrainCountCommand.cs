/*
 * A grain counting tool driven by a left-button drag. Mouse down fixes the anchor point, each move
 * redraws a red selection rectangle between the anchor and the cursor, and release asks for
 * settings and then counts. process passes the selected region, the minimum grain area and the
 * colour flag to AlgorithmLib.Algorithm.GrainCounter. When at least one grain is found, it raises
 * a GGrainCountResult holding the count and the grain rectangles through OnProcessed. The
 * selection is cleared after each count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XCommand
{
	public class XGrainCountCommand : XCommandBase
	{
		#region Member Variables

		private readonly XShape.XRectangle border = new XShape.XRectangle();

		/// <summary>
		/// Holds the normalised corners; adjustRectangle writes them and process overwrites them
		/// from the border before it counts.
		/// </summary>
		private PointF[] Points = new PointF[2];
		private Point orgLeftTop = new Point();
		/// <summary>
		/// Defaults used until the dialog first returns OK. Later counts keep whatever was last
		/// accepted.
		/// </summary>
		int minGrainArea = 10;
		bool colorFlag = true;
		readonly Forms.GrainCountForm grainCountForm = new Forms.GrainCountForm();

		#endregion Member Variables

		/// <summary>
		/// 构造函数
		/// </summary>
		public XGrainCountCommand()
		{
			border.PenColor = Color.Red;
		}

        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (mbtn == MouseButtons.Left)
            {
                // Starts a rectangle of zero size at the press point, and orgLeftTop keeps that
                // point as the anchor for each move.
                border.Rectangle = new RectangleF(pt.X, pt.Y, 0, 0);
                orgLeftTop = pt;
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (mbtn == MouseButtons.Left)
            {
            	adjustRectangle(pt);
            }
        }

        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (mbtn == MouseButtons.Left && !border.IsEmpty)
            {
            	// Cancelling keeps the earlier settings, but the count still runs.
            	if(grainCountForm.ShowDialog() == DialogResult.OK)
            	{
					minGrainArea = grainCountForm.MinGrainArea;
					colorFlag = grainCountForm.ColorFlag;
            	}
                process();
                this.Reset();
            }
        }

        public override void Draw(Graphics grap)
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
                if (sourceImage != null)
                {
                    Points[0] = new PointF(border.Rectangle.Left, border.Rectangle.Top);
                    Points[1] = new PointF(border.Rectangle.Right, border.Rectangle.Bottom);
                    // The top-left corner is rounded up while the sizes are cut down to whole
                    // pixels. For example, left 10.4 and right 30.9 give X 11 and width 20.
                    Rectangle rectangle = new Rectangle(Point.Ceiling(Points[0]), new Size((int)Math.Abs(Points[0].X - Points[1].X), (int)Math.Abs(Points[0].Y - Points[1].Y)));
                    int count = 0;

                    List<Rectangle> listCountRectangle = AlgorithmLib.Algorithm.GrainCounter((Bitmap)sourceImage, rectangle, ref count, minGrainArea,colorFlag);                    

                    // No result is raised when the count is zero.
                    if (count > 0)
                    {                        
						// The result label is placed at the selection's top-right corner.
						Point pt = new Point(rectangle.Right, rectangle.Top);

                        XShape.GGrainCountResult GrainCountResult = new XShape.GGrainCountResult(count, listCountRectangle, pt);
                        GrainCountResult.Rectangle = rectangle;
						GrainCountResult.PenColor = ResultColor;
						GrainCountResult.BrushColor = ResultTextColor;//Set ResultTextColor here.

                        OnProcessed(this, new ProcessedEventArgs(GrainCountResult));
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
            return MultiLanguge.StringManager.Instance.GetString("strGrainCount");
        }

        public override Image getImage()
        {
            return Properties.Resources._1;
        }

        /// <summary>
        /// Builds the rectangle from the smaller and larger of each coordinate, so a drag in any
        /// direction works. For example, anchor (50,40) and cursor (20,70) give a rectangle at
        /// (20,40) of size 30×30.
        /// </summary>
        private void adjustRectangle(Point curPt)
        {
            PointF adjustPoint = new PointF();
            adjustPoint.X = Math.Min(orgLeftTop.X, curPt.X);
            adjustPoint.Y = Math.Min(orgLeftTop.Y, curPt.Y);
            Points[0] = adjustPoint;
            adjustPoint.X = Math.Max(orgLeftTop.X, curPt.X);
            adjustPoint.Y = Math.Max(orgLeftTop.Y, curPt.Y);
            Points[1] = adjustPoint;
            border.Rectangle = new RectangleF(Points[0].X, Points[0].Y, Points[1].X - Points[0].X, Points[1].Y - Points[0].Y);
        }
	}
}

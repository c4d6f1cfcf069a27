/*
 * Shows a grain-count result as a rectangle shape: the outline in red, each blob rectangle in
 * PenColor, and a text block at a stored start point. The getData list that feeds the text also
 * answers IResult callers, so drawn and reported count and density match. Text placement also
 * decides emptiness.
 */
using System.Collections.Generic;
using System.Drawing;
using XResult;
using XShape;

namespace XShape
{
   public class GGrainCountResult : XRectangle,IResult
    {
        int count;
        Point drawStartpt;
        List<Rectangle> blobrects;

        public GGrainCountResult(int _count,List<Rectangle> _blobrects,Point _pt)
        {
         
            count = _count;
            this.drawStartpt = _pt;
            this.blobrects = _blobrects;
        }

        /// <summary>
        /// Clears only the text anchor, leaving count and blob rectangles, yet ShapeIsEmpty then
        /// reports true.
        /// </summary>
        public override void Empty()
        {
            
            drawStartpt = Point.Empty;
        }

        public override bool ShapeIsEmpty()
        {
            // Point.IsEmpty is true at (0,0), so a result built with that start point counts as
            // empty from the start.
            return drawStartpt.IsEmpty;
        }

        protected override void DrawShape(Graphics g)
        {
            // PenColor applies only to the blob outlines, since the outer rectangle is drawn with
            // a fixed red pen.
            Pen p = new Pen(Color.Red);
            g.DrawRectangle(p, this.Rectangle.Left, this.Rectangle.Top, this.Rectangle.Width, this.Rectangle.Height);

            p.Color = this.PenColor;
            foreach (Rectangle r in blobrects)
            {

                g.DrawRectangle(p, r.Left, r.Top, r.Width, r.Height);
            }

            p.Dispose();

            Font f = this.TextFont;

            Brush b = new SolidBrush(this.BrushColor);
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            // Rebuilt on every draw, giving one "label:value" line per item.
            foreach (var item in getData())
            {
                str.Append(item.Description);
                str.Append(":");
                str.Append(item.DataDescription);
                str.Append("\n");
            }
            g.DrawString(str.ToString(), f, b, drawStartpt);
            b.Dispose();

        }

        public string getDescription()
        {
            return MultiLanguge.StringManager.Instance.GetString("strGrainCount");
        }

        public List<IResultData> getData()
        {
            List<IResultData> datas = new List<IResultData>();
            
            datas.Add(new DescriptionResultData(MultiLanguge.StringManager.Instance.GetString("strGrainNum"), count.ToString()));
            // Passes the rectangle's raw area, which DensityResultData then scales by the squared
            // calibration factor.
            datas.Add(new DensityResultData(count,(float)(Rectangle.Width*Rectangle.Height), GetUnit()));

            return datas;
        }
    }
}

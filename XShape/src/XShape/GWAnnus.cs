/*
 * Shows three measured gap values of an annulus next to an ellipse shape. The constructor stores
 * four values: the centre-to-centre distance, the largest gap, the smallest gap and the text
 * position. getData wraps the three distances as localized result entries in the shape's unit.
 * DrawShape draws the ellipse through the base class, then writes one "name:value" line per entry
 * at the stored position. Empty clears only that position and ShapeIsEmpty tests it, so a start
 * point of (0,0) also counts as empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using XResult;
using MultiLanguge;

namespace XShape
{
    public class GWAnnus : XEllipse, IResult
    {
        private double centerTocenter;
        private double maxGap;
        private double minGap;
        private Point drawStartpt;
        public GWAnnus(double d1,double d2,double d3,Point pt)
        {
            centerTocenter = d1;
            maxGap = d2;
            minGap = d3;
            drawStartpt = pt;
        }
        public override void Empty()
        {
            drawStartpt = Point.Empty;
        }

        public override bool ShapeIsEmpty()
        {
            return drawStartpt.IsEmpty;
        }
        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            Font font = TextFont;
            Brush brush = new SolidBrush(BrushColor);
            
            StringBuilder strBuilder = new StringBuilder();

            foreach (IResultData data in getData())
            {
                strBuilder.Append(data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }
            // Each entry ends with \n, so DrawString stacks the lines downward from drawStartpt.
            g.DrawString(strBuilder.ToString(), font, brush, drawStartpt);
            brush.Dispose();
        }
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strAutoAnnulusTool");
        }
        

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            // The stored doubles are narrowed to float for the result entries.
            dataList.Add(new UserValueResultData(StringManager.Instance.GetString("strCirclesDis"), (float)centerTocenter, GetUnit()));
            dataList.Add(new UserValueResultData(StringManager.Instance.GetString("strMax"), (float)maxGap, GetUnit()));
            dataList.Add(new UserValueResultData(StringManager.Instance.GetString("strMin"), (float)minGap, GetUnit()));
            return dataList;
        }
        #endregion
    }

}

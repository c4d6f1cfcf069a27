/*
 * Labels a distance shape with its length. getData wraps the base GetDistance value with the
 * current unit. DrawShape draws the base shape and then writes the "name:value" line starting at
 * the midpoint of StartPoint and EndPoint, so the label moves with the segment.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using XResult;

using GeometryLib;
using XCalibration;
using MultiLanguge;

namespace XShape
{
    public class NKDistanceResult : XDistance, IResult
    {
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strLineDis");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            // The distance is read anew on each call, so every repaint shows the current length.
            dataList.Add(new LengthResutlData(GetDistance(), GetUnit()));
            return dataList;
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
            g.DrawString(strBuilder.ToString(), font, brush, Geometry.Center2Point(StartPoint, EndPoint));
            brush.Dispose();
        }
        #endregion
    }
}

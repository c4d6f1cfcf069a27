/*
 * Presents the number held by the GWNum base class as an angle result. getData wraps Num in a
 * single AngleResultData. DrawShape draws the base shape, then writes the "name:value" line at
 * poi.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using XResult;
using MultiLanguge;
using XCalibration;

namespace XShape
{
    public class NK_GWArc : GWNum, IResult
    {
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strFPAngleTool");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            // The angle entry takes no unit, unlike the length-based entries.
            dataList.Add(new AngleResultData(Num));
            
            return dataList;
        }

        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            StringBuilder strBuilder = new StringBuilder();
            foreach (IResultData data in getData())
            {
                strBuilder.Append(data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }
            // The using block disposes the brush even if DrawString throws.
            using (Brush brush = new SolidBrush(BrushColor))
            {
                Font font = TextFont;
                g.DrawString(strBuilder.ToString(), font, brush, poi);
            }
        }
        #endregion
    }
}

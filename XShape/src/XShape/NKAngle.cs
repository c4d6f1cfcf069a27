/*
 * Measures the angle formed by three points and labels it on the canvas. getData computes the
 * angle on every call, so the label follows the points as they move. DrawShape draws the base
 * angle shape, then writes the label at the third point.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using GeometryLib;
using XResult;
using XCalibration;
using MultiLanguge;

namespace XShape
{
    public class NKAngle : XAngle, IResult
    {
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        /// <summary>
        /// Writes into existing slots 0 to 2 of PointList, so the base class must already hold at
        /// least three points.
        /// </summary>
        public NKAngle(PointF pt1, PointF pt2, PointF pt3)
        {
            PointList[0] = pt1;
            PointList[1] = pt2;
            PointList[2] = pt3;
        }

        #region IResult 成员

        public string getDescription()
        {
            return StringManager.Instance.GetString("strAngle");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();

            // The points are passed in reverse order, third point first.
            double angle = Geometry.GetAngleFrom3Points(PointList[2], PointList[1], PointList[0]);
            dataList.Add(new AngleResultData((float)angle));
            return dataList;
        }

        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            Font font = TextFont;           
            Brush brush = new SolidBrush(BrushColor);
            double angle = Geometry.GetAngleFrom3Points(PointList[2], PointList[1], PointList[0]);

            StringBuilder strBuilder = new StringBuilder();

            foreach (IResultData data in getData())
            {
                strBuilder.Append(data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }
            g.DrawString(strBuilder.ToString(), font, brush, PointList[2]);
            brush.Dispose();
        }
        #endregion
    }
}

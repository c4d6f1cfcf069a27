/*
 * Measures an arc through three points and labels its results. getData fits a circle to
 * PointList[0..2] and, from that centre, derives radius, angle, area and girth. DrawShape repeats
 * the circle fit to decide whether to draw text and where to put it. Three collinear points yield
 * an empty result list and no label, though the base arc is still drawn.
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
    public class NKArcResult : XArc, IResult
    {
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strArc");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();

            double Radius = 0;
            double Angle, Girth, Area;
            PointF centerPt = new PointF();

            // Requires PointList to hold at least three points; the first call finds the centre,
            // which the second call needs. Three points on one line have no circle and no values.
            if (!Geometry.GetCircleCenterPointFrom3Points(PointList[0], PointList[1], PointList[2], ref centerPt, ref Radius))
            {
                return dataList;
            }
            // The Radius found by the circle fit is overwritten here by the value from
            // GetPieRadiusAreaGirth.
            Geometry.GetPieRadiusAreaGirth(centerPt, PointList[0], PointList[1], PointList[2], out Radius, out Angle, out Area, out Girth);

            // The entry receives twice the computed Radius.
            dataList.Add(new RadiusResultData((float)Radius * 2, GetUnit()));
            dataList.Add(new AngleResultData((float)Angle));
            dataList.Add(new AreaResultData((float)Area, GetUnit()));
            dataList.Add(new GirthResultData((float)Girth, GetUnit()));

            return dataList;
        }
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            double Radius = 0;
            double Angle, Girth, Area;
            PointF centerPt = new PointF();
            // Returns before creating the brush, so collinear points draw only the base arc.
            if (!Geometry.GetCircleCenterPointFrom3Points(PointList[0], PointList[1], PointList[2], ref centerPt, ref Radius))
            {
                return;
            }
            Font font = TextFont;
            Brush brush = new SolidBrush(BrushColor);
            Geometry.GetPieRadiusAreaGirth(centerPt, PointList[0], PointList[1], PointList[2], out Radius, out Angle, out Area, out Girth);

            
            StringBuilder strBuilder = new StringBuilder();            
            
            foreach (IResultData data in getData())
            {
                strBuilder.Append(data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }

            // Text starts at whichever is furthest right: one of the three points or the centre.
            PointF descStartPt = GetRightPt(PointList,centerPt);
            g.DrawString(strBuilder.ToString(), font, brush, descStartPt);            
            brush.Dispose();

 
        }
        /// <summary>
        /// Returns the point with the largest X, scanning from (0,0). Ties keep the earlier point,
        /// and if no point has X above 0 the result is (0,0). For points (10,5), (40,2), (25,30)
        /// and centre (25,10) it gives (40,2).
        /// </summary>
        private PointF GetRightPt(PointF[] _pointList,PointF pt0)
        {
            PointF rightPt = new PointF(0f,0f);
            foreach (PointF pt in _pointList)
            {
                if (rightPt.X < pt.X)
                {
                    rightPt = pt;
                }
            }
            if (rightPt.X < pt0.X)
            {
                rightPt = pt0;
            }
            return rightPt;
        }
        #endregion
    }
}

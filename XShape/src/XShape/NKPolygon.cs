/*
 * Measures a closed polygon and labels it. getData returns its perimeter and its area from
 * GeometryLib. The perimeter is summed over consecutive points plus the closing edge from last
 * back to first. DrawShape draws the base polygon and writes both entries starting at the vertex
 * with the largest X.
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
    public class NKPolygon : XPolygon, IResult
    {
        protected override void DrawShape(System.Drawing.Graphics g)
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

            g.DrawString(strBuilder.ToString(), font, brush, GetRightPt(pointList));
            brush.Dispose();
        }
        /// <summary>
        /// Scans from (0,0), so ties keep the first point and a polygon lying entirely at X of 0 or
        /// less gets (0,0).
        /// </summary>
        private PointF GetRightPt(List<PointF> _pointList)
        {
            PointF rightPt = new PointF(0, 0);
            foreach (PointF pt in _pointList)
            {
                if (rightPt.X < pt.X)
                {
                    rightPt = pt;
                }
            }           
            return rightPt;
        }
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strPolygonTool");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            dataList.Add(new GirthResultData((float)getGirth(), GetUnit()));
            dataList.Add(new AreaResultData((float)getArea(), GetUnit()));
            return dataList;
        }
        private double getArea()
        {
            return Geometry.GetPolygonArea(pointList);
        }
        private double getGirth()
        {
            double girth=0;
            // Needs at least one point, since the closing step indexes pointList[0]. A 2x2 square
            // (0,0),(2,0),(2,2),(0,2) gives 2+2+2 here and 2 for the closing edge, 8 in all.
            for (int i = 0; i < pointList.Count-1; i++)
            {
                girth += Geometry.GetDistanceBetween2Points(pointList[i], pointList[i + 1]);
            }
            girth += Geometry.GetDistanceBetween2Points(pointList[0],pointList[pointList.Count-1]);
            return girth;
        }
        #endregion
    }
}

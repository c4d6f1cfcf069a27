/*
 * Reports the total length of an open polyline. getData returns one girth entry that sums the
 * segments between consecutive points, and drawing is left to the base class.
 */
using System.Collections.Generic;
using System.Text;
using XResult;
using XCalibration;
using GeometryLib;
using MultiLanguge;
using System.Drawing;

namespace XShape
{
    public class NKFoldLine : XFoldline, IResult
    {
        protected override void DrawShape(System.Drawing.Graphics g)
        {
            base.DrawShape(g);
        }
        #region IResult 成员

        public string getDescription()
        {
            return StringManager.Instance.GetString("strFoldLineTool");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            dataList.Add(new GirthResultData((float)getGirth(), GetUnit()));

            return dataList;
        }
        private double getGirth()
        {
            double girth = 0;
            // The path is open, with no closing segment: (0,0), (3,4), (3,10) gives 5 + 6 = 11,
            // and zero or one point gives 0.
            for (int i = 0; i < pointList.Count - 1; i++)
            {
                girth += Geometry.GetDistanceBetween2Points(pointList[i], pointList[i + 1]);
            }

            return girth;
        }
        #endregion
    }
}

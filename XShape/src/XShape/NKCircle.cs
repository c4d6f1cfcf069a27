/*
 * Reports measurements of a circle drawn in its bounding rectangle and can label them. getData
 * takes the rectangle's top-left and bottom-right corners and asks GeometryLib for the ellipse
 * diameters, area and girth, returning three entries. DrawShape draws the base shape and, unless
 * the label has been switched off, writes those entries at the rectangle's top-right corner.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using XResult;
using MultiLanguge;
using XCalibration;

using GeometryLib;

namespace XShape
{
    public class NKCircle : XEllipse, IResult
    {
        #region IResult 成员
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;
        /// <summary>
        /// Defaults to true; cleared through IsDrawDesciption.
        /// </summary>
        private bool isDrawDescription=true;
        public string getDescription()
        {
            return  StringManager.Instance.GetString("strCircle");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            PointF pt0;
            PointF pt1;
            pt0 = Rectangle.Location;
            // Adding the Size to the Location gives the opposite corner, for example (10,20) plus
            // 30x30 gives (40,50).
            pt1 = Rectangle.Location + Rectangle.Size;
            double LongDimer = Geometry.GetEllipseLong(pt1, pt0);
            double ShortDimer = Geometry.GetEllipseShort(pt1, pt0);
            double Area = Geometry.GetEllipseArea(pt0, pt1);
            double Girth = Geometry.GetEllipseGirth(pt0, pt1);

            dataList.Add(new RadiusResultData((float)ShortDimer, GetUnit()));
            dataList.Add(new AreaResultData((float)Area, GetUnit()));
            dataList.Add(new GirthResultData((float)Girth, GetUnit()));

            return dataList;
        }

        /// <summary>
        /// Write-only; setting it to false keeps the circle but suppresses the text.
        /// </summary>
        public bool IsDrawDesciption
        {
            set { isDrawDescription = value; }
        }
        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);

            if (isDrawDescription)
            {
                Font font = TextFont;
                Brush brush = new SolidBrush(BrushColor);
                PointF pt0;
                PointF pt1;
                pt0 = Rectangle.Location;
                pt1 = Rectangle.Location + Rectangle.Size;

                StringBuilder strBuilder = new StringBuilder();
                foreach (IResultData data in getData())
                {
                    strBuilder.Append(data.Description);
                    strBuilder.Append(":");
                    strBuilder.Append(data.DataDescription);
                    strBuilder.Append("\n");
                }

                // pt0.X + Width is the right edge, so the text begins at the top-right corner.
                PointF descStartPt = new PointF(pt0.X + Rectangle.Width, pt0.Y);
                g.DrawString(strBuilder.ToString(), font, brush, descStartPt);

                brush.Dispose();
            }
 
        }
        #endregion
    }
}

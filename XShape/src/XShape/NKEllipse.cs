/*
 * Measures an ellipse from its bounding rectangle and labels it. getData turns the rectangle's
 * top-left and bottom-right corners into long and short diameters, area and girth, and returns
 * them as four entries; the diameters carry localized custom names. DrawShape draws the base
 * ellipse and writes those entries at the rectangle's top-right corner.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using XResult;
using GeometryLib;
using System.Windows.Forms;
using XCalibration;
using MultiLanguge;

namespace XShape
{
    public class NKEllipse : XEllipse, IResult
    {
        #region IResult 成员
        
        public string getDescription()
        {
            return  StringManager.Instance.GetString("strEllipse");
        }
        

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            PointF pt0;
            PointF pt1;
            pt0 = Rectangle.Location;
            pt1 = Rectangle.Location + Rectangle.Size;

            double LongDimer, ShortDimer, Area, Girth;

            // The diameter helpers take the far corner first, while area and girth take the near
            // corner first.
            LongDimer = Geometry.GetEllipseLong(pt1, pt0);
            ShortDimer = Geometry.GetEllipseShort(pt1, pt0);
            Area = Geometry.GetEllipseArea(pt0, pt1);
            Girth = Geometry.GetEllipseGirth(pt0, pt1);

            // Diameters use UserValueResultData with a localized name, while area and girth use
            // their typed entries.
            dataList.Add(new UserValueResultData(StringManager.Instance.GetString("strLongDimer"), (float)LongDimer, GetUnit()));
            dataList.Add(new UserValueResultData(StringManager.Instance.GetString("strShortDimer"), (float)ShortDimer, GetUnit()));
            dataList.Add(new AreaResultData((float)Area, GetUnit()));
            dataList.Add(new GirthResultData((float)Girth, GetUnit()));
            return dataList;
        }
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            Font font = TextFont;
            Brush brush = new SolidBrush(BrushColor);
            PointF pt0;
            PointF pt1;
            pt0 = Rectangle.Location;
            pt1 = Rectangle.Location + Rectangle.Size;

            double LongDimer, ShortDimer, Area, Girth;
            LongDimer = Geometry.GetEllipseLong(pt1, pt0);
            ShortDimer = Geometry.GetEllipseShort(pt1, pt0);
            Area = Geometry.GetEllipseArea(pt0, pt1);
            Girth = Geometry.GetEllipseGirth(pt0, pt1);
            StringBuilder strBuilder = new StringBuilder();

            // getData recomputes the same values, so the label matches the geometry at draw time.
            foreach (IResultData data in getData())
            {
                strBuilder.Append(data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }

            // Top-right corner: left edge plus width, top edge unchanged.
            PointF descStartPt = new PointF(pt0.X + Rectangle.Width, pt0.Y);
            g.DrawString(strBuilder.ToString(), font, brush, descStartPt);

            brush.Dispose();
        }
        #endregion
    }
}

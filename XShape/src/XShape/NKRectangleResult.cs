/*
 * Measures an axis-aligned rectangle and labels it. getData reports width and height straight from
 * Rectangle, plus girth and area computed by GeometryLib, as four entries in the current unit.
 * DrawShape draws the base rectangle and writes the entries beside its right edge.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using GeometryLib;
using XResult;
using MultiLanguge;
using XCalibration;

namespace XShape
{
    public class NKRectangleResult : XRectangle,IResult
    {
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strRect");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            // For a 30 by 20 rectangle the entries are 30 and 20, followed by girth and area from
            // GetRectangleGirth and GetRectangleArea.
            dataList.Add(new WidthResultData(Rectangle.Width, GetUnit()));
            dataList.Add(new HeightResultData(Rectangle.Height, GetUnit()));
            dataList.Add(new GirthResultData((float)Geometry.GetRectangleGirth(Rectangle.Width, Rectangle.Height), GetUnit()));
            dataList.Add(new AreaResultData((float)Geometry.GetRectangleArea(Rectangle.Width, Rectangle.Height), GetUnit()));
            return dataList;
        }
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        protected override void DrawShape(Graphics g)
        {
            base.DrawShape(g);
            Font font = TextFont;
            Brush brush = new SolidBrush(BrushColor);
            
            float width = Rectangle.Width;
            float height = Rectangle.Height;
            
            double Area = Geometry.GetRectangleArea(height, width);
           
            double Girth = Geometry.GetRectangleGirth(height, width);

            
             // The label starts at the right edge, two fifths of the height below the top.
             PointF descStartPt = new PointF(Rectangle.Right, Rectangle.Top + Rectangle.Height * 2 / 5);
            
            StringBuilder strBuilder = new StringBuilder();

            // getData is called again here, so the label reflects the rectangle at draw time.
            foreach (IResultData data in getData())
            {
                strBuilder.Append( data.Description);
                strBuilder.Append(":");
                strBuilder.Append(data.DataDescription);
                strBuilder.Append("\n");
            }
            g.DrawString(strBuilder.ToString(), font, brush, descStartPt);
            brush.Dispose();
        }
        #endregion
    }
}

/*
 * Groups shapes and merges their measurements under one caller-named description. getData walks
 * Shapes in order, pushes the composite's unit into each child that implements IResult, and
 * appends that child's entries. As a result every entry shares one unit and the children keep
 * their order.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Text;
using XResult;
using XCalibration;
using MultiLanguge;

namespace XShape
{
    public class NKShapeComposite : ShapeComposite, IResult
    {
        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString(description);
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            Shape ss;
            foreach (object shape in Shapes)
            {
                if (shape is IResult)
                {
                    ss = shape as Shape;
                    // Set before the child's getData runs, so its values come out in the
                    // composite's unit.
                    ss.SetUnit(GetUnit());
                    IResult s = shape as IResult;
                    // A child whose getData returns null, such as a mark or image, adds nothing.
                    dataList.AddRange(s.getData() ?? new List<IResultData>());
                }
            }
            return dataList;
        }

        #endregion
    }
}

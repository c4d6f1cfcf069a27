/*
 * Gives a circle mark a localized tool name for result listings but no measurements. getData
 * returns null, which callers such as NKShapeComposite must treat as no entries.
 */
using System.Collections.Generic;
using System.Text;
using XResult;
using MultiLanguge;
using XCalibration;
namespace XShape
{
    public class NKCircleMark : XCircleMark, IResult
    {
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;
        #region IResult 成员

        public string getDescription()
        {
            return StringManager.Instance.GetString("strCirMarkTool");
        }

        public List<IResultData> getData()
        {
            return null;
        }

        public ICalibration CaliUnit { get; set; }

        #endregion
    }
}

/*
 * Exposes a text annotation as a result. getDescription gives a localized tool name, and getData
 * returns one description entry pairing a localized label with the shape's Text.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using XResult;
using MultiLanguge;
using XCalibration;

namespace XShape
{
    public class NKText : XText, IResult
    {
        #region IResult 成员

        public string getDescription()
        {
            return  StringManager.Instance.GetString("strTextMarkTool");
        }

        public List<IResultData> getData()
        {
            List<IResultData> dataList = new List<IResultData>();
            // Text is passed through unchanged rather than parsed as a number.
            dataList.Add(new DescriptionResultData(StringManager.Instance.GetString("strLineDis"), Text));
            return dataList;
        }
        private ICalibration caliUnit = UnitCalibration.UnitCalibrationU;
        public ICalibration CaliUnit { get; set; }
        #endregion
    }
}

/*
 * Lets an image shape appear in result listings under a caller-chosen name. Description holds a
 * string key that getDescription looks up in StringManager. getData returns null, so there are no
 * measurements.
 */
using System.Collections.Generic;
using System.Text;
using XResult;
using XCalibration;
using MultiLanguge;

namespace XShape
{
    public class NKImage : XImage, IResult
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
            return StringManager.Instance.GetString(description);
        }

        public List<IResultData> getData()
        {
            return null;
        }

        #endregion
    }
}

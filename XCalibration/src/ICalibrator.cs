namespace XCalibration
{
    /// <summary>
    /// 标定校正值接口
    /// </summary>
    public interface ICalibrator
    {
        /// <summary>
        /// 获取标定后的值
        /// </summary>
        /// <returns>标定后的值</returns>
		float getValue();
		/// <summary>
		/// Returns text describing the calibration applied by getValue.
		/// </summary>
		string getCalibrateDescription();
    }
}

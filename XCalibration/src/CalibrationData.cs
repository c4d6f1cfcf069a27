using System;

namespace XCalibration
{
    /// <summary>
    /// 标定数据类：包含量值和ICalibrator
    /// </summary>
    public class CalibrationData
    {
        private ICalibrator _calibrator;
        private float _actValue;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="calibrator">ICalibrator类</param>
        /// <param name="actValue">实际值</param>
        public CalibrationData(ICalibrator calibrator, float actValue)
        {
            // The calibrator reference is stored as given; null is not rejected here.
            this._calibrator = calibrator;
            this._actValue = actValue;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="calibrator">ICalibrator类</param>
        public CalibrationData(ICalibrator calibrator)
            : this(calibrator, 0)
        {

        }

		/// <summary>
		/// Index is not set by either constructor and defaults to 0.
		/// </summary>
		public int Index { get; set; }
        /// <summary>
        /// 设置实际值
        /// </summary>
        /// <param name="actValue">实际值</param>
        public void setActValue(float actValue)
        {
            // Only the actual value can change after construction; the calibrator stays fixed for
            // the life of this object.
            this._actValue = actValue;
        }

        /// <summary>
        /// 获取实际值
        /// </summary>
        /// <returns>实际值</returns>
        public float getActValue()
        {
            return this._actValue;
        }

        /// <summary>
        /// 获取ICalibrator类对象
        /// </summary>
        /// <returns>ICalibrator类对象</returns>
        public ICalibrator getCalibrator()
        {
            return this._calibrator;
        }
    }
}

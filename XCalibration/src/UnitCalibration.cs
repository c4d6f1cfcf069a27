/*
 * Exposes a fixed, uncalibrated length calibration: every instance forwards Unit, Name, CurUnit
 * and Value to one private static XCalibrationBase named "Unit" in μm, while ValueX and ValueY are
 * always 1.
 */
namespace XCalibration
{
    /// <summary>
    /// 长度单位标定类
    /// </summary>
    public class UnitCalibration:ICalibration
    {
        /// <summary>
        /// 获得UnitCalibration类静态对象
        /// </summary>
        public static ICalibration UnitCalibrationU { get { return UnitCalibration.Calibration; } }

        /// <summary>
        /// Because this object is static, setting CurUnit through any UnitCalibration instance
        /// changes it for every instance and for UnitCalibrationU.
        /// </summary>
        private static readonly XCalibrationBase Calibration = new XCalibrationBase("Unit", CalibrationUint.μm);

		/// <summary>
		/// 获取长度单位标定值
		/// </summary>
		public float Value { get { return UnitCalibration.Calibration.Value; } }

		/// <summary>
		/// 获取长度单位
		/// </summary>
		public CalibrationUint Unit { get { return UnitCalibration.Calibration.Unit; } }

		/// <summary>
		/// 获取自定义标定名称
		/// </summary>
		public string Name { get { return UnitCalibration.Calibration.Name; } }

		/// <summary>
		/// 获取或设置标定的单位
		/// </summary>
		public CalibrationUint CurUnit
		{
			get
			{
				return UnitCalibration.Calibration.CurUnit;
			}
			set
			{
				UnitCalibration.Calibration.CurUnit = value;
			}
		}


		public float ValueX
		{
			get { return 1; }
		}

		public float ValueY
		{
			get { return 1; }
		}
    }
}

namespace XCalibration
{
	/// <summary>
	/// 长度单位类型枚举
	/// </summary>
	public enum CalibrationUint : int
	{
		/// <summary>
		/// 毫米
		/// </summary>
		mm = 0,
		/// <summary>
		/// 厘米
		/// </summary>
		cm = 1,
		/// <summary>
		/// 微米
		/// </summary>
		μm = 2,
		/// <summary>
		/// 纳米
		/// </summary>
		nm = 3,

		/// <summary>
		/// Mil (a thousandth of an inch, 0.0254 mm); the numeric values are relied on by code that
		/// casts or stores the enum, so existing numbers should not change.
		/// </summary>
		mil=4,

		/// <summary>
		/// 相机像素（未标定的长度）
		/// </summary>
		CAMERA=5,
	}

    /// <summary>
    /// 长度单位标定值的接口：标定值和标定长度单位及标定名称
    /// </summary>
    public interface ICalibration
    {
		/// <summary>
		/// 标定X
		/// </summary>
		float ValueX { get; }
		/// <summary>
		/// 标定Y
		/// </summary>
		float ValueY { get; }
        /// <summary>
        /// 获取长度单位
        /// </summary>
        CalibrationUint Unit { get; }

		/// <summary>
		/// 获取或设置标定的单位类型
		/// </summary>
		CalibrationUint CurUnit { set; get; }

        /// <summary>
        /// 标定名称
        /// </summary>
        string Name { get; }
    }
}

using XCalibration;


namespace XResult
{ /// <summary>
  /// 带单位接口
  /// </summary>
    public interface ICalibrated
    {
        /// <summary>
        /// 获取单位
        /// </summary>
        /// <returns>返回单位类</returns>
        ICalibration GetUnit();
        /// <summary>
        /// 设置单位
        /// </summary>
        /// <param name="Unit"></param>
        void SetUnit(ICalibration Unit);
    }
}

using System.Collections.Generic;


namespace XResult
{
    /// <summary>
    /// 处理结果接口
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// 结果描述
        /// </summary>
        /// <returns></returns>
        string getDescription();
        /// <summary>
        /// 结果数据
        /// </summary>
        /// <returns></returns>
        List<IResultData> getData();
    }
}

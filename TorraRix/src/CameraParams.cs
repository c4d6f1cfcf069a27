/*
 * Holds a static table of Chinese error message strings, from success to internal error, for
 * lookup by position.
 */
namespace TorraRix
{
    /// <summary>
    /// 异常编码
    /// </summary>
    class CameraParams
    {
        public static string[] ErrorString = {		     
        "成功",  "没有发现摄像机", "句柄无效", "设备类型错误", "硬件初始化错误", 					           		
        "硬件复位错误", "没有足够系统内存", "IO初始化错误", "硬件IO读写超时", "硬件访问错误", 
		"装载驱动失败", "不支持该接口", "参数无效", "参数越界", "正在采集，不能执行该操作",
        "采集到内存控制没有初始化", "采集到内存没有启动", "创建文件失败", "文件格式无效", "内部传输没有启动", "内部错误"
        };
    }
}

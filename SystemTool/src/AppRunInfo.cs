using System.Diagnostics;
using System.IO;

namespace SystemTool
{
    /// <summary>
    /// 运行环境工具类
    /// </summary>
    public class AppRunInfo
    {
        /// <summary>
        /// 获取程序运行目录
        /// </summary>
        public static string BaseDirectory
        {
            // Recomputed on every read; each access queries the current process and builds a new
            // string, so callers in loops may want to cache it.
            get { return GetExecuteDir(); }
        }

        /// <summary>
        /// 获取执行文件目录
        /// </summary>
        public static string GetExecuteDir()
        {
            // Under Mono the process's main module is the runtime itself (mono-sgen), so the
            // program's folder is taken from the application domain.
            DirectoryInfo setupDir = new DirectoryInfo(System.AppDomain.CurrentDomain.BaseDirectory);
            // The trailing backslash lets callers append a file name directly, as in BaseDirectory
            // + "config.xml".
            return setupDir.FullName.TrimEnd('/', '\\') + "\\";
        }
    }
}

/*
 * Factory methods that each return a new tool manager, or a settings command, on every call.
 * Callers depend only on ICommandToolManager, or on object for the settings command.
 */
namespace XCommand
{
    /// <summary>
    /// 命令创建类
    /// </summary>
    public class XCommandCreator
    {
        /// <summary>
        /// 创建命令管理接口对象
        /// </summary>
        /// <returns>命令管理接口对象</returns>
        public static ICommandToolManager CreateCommandToolManager()
        {
            // The default manager is the manual one.
            return new ManualCommandToolManager();
        }

        public static ICommandToolManager CreateAutoCommandToolManager()
        {
            return new AutoCommandToolManager();
        }

        public static ICommandToolManager CreateRegionCommandToolManager()
        {
            return new RegionCommandToolManager();
        }

        public static object CommandToolSetting()
        {
            return new CommmandToolSetting();
        }
    }
}

/*
 * Supplies the manual drawing and measuring tools as a single list built in the constructor.
 * Callers receive the tools in the order they are added there. Commands returns that same list
 * object, so any change made through it is seen by every later reader of this manager.
 */
using System.Collections.Generic;

namespace XCommand
{
    /// <summary>
    /// 手动允许命令管理类
    /// </summary>
    class ManualCommandToolManager:ICommandToolManager
    {
        /// <summary>
        /// Holds one instance of each tool. Each constructed manager gets its own fresh set.
        /// </summary>
        private List<ICommandTool> commands = new List<ICommandTool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManualCommandToolManager()
        { 
            commands.Add(new XRulerCommand());
            commands.Add(new XLineCommand());
            commands.Add(new XRectangleCommand());
            commands.Add(new XEllipseCommand());
            commands.Add(new XCircleCommand());
            commands.Add(new XArcCommand());
            commands.Add(new XPolygonCommand());
            commands.Add(new XFoldlineCommand());
            commands.Add(new X4PointsAngleCommand());
            commands.Add(new XAngleCommand());
            commands.Add(new XParallelCommand());
            commands.Add(new XPLDistanceCommand());
            commands.Add(new DistanceBetweenCircles());
            commands.Add(new XRectMarkCommand());
            commands.Add(new XCircleMarkCommand());
            commands.Add(new XTextCommand());
        }

        /// <summary>
        /// 得到命令队列
        /// </summary>
        public List<ICommandTool> Commands 
        {
            get { return commands; }
        }
    }
}

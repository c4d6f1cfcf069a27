using System.Collections.Generic;

namespace XCommand
{
    class AutoCommandToolManager:ICommandToolManager
    {
        /// <summary>
        /// The automatic tools, filled by the constructor. Commands returns this same live list.
        /// </summary>
        private List<ICommandTool> commands = new List<ICommandTool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public AutoCommandToolManager()
        {
            commands.Add(new XAutoDistanceCommand());
            commands.Add(new XAutoCircleCommand());
            commands.Add(new XEdgeCommand());
            commands.Add(new XAnnulusCommand());
            commands.Add(new XGrainCountCommand());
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

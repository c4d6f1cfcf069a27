using System.Collections.Generic;

namespace XCommand
{
    class RegionCommandToolManager:ICommandToolManager
    {
        /// <summary>
        /// Starts empty and nothing here fills it. Commands returns this same live list.
        /// </summary>
        private List<ICommandTool> commands = new List<ICommandTool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public RegionCommandToolManager()
        {
        }

        /// <summary>
        /// 得到命令列表
        /// </summary>
        public List<ICommandTool> Commands
        {
            get { return commands; }
        }
    }
}

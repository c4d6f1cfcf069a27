using System.Collections.Generic;
using XCommand.Process;

namespace XCommand
{
    class RegionCommandToolManager:ICommandToolManager
    {
        /// <summary>
        /// One region command per image process, filled by the constructor. Commands returns this
        /// same live list.
        /// </summary>
        private List<ICommandTool> commands = new List<ICommandTool>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public RegionCommandToolManager()
        {
            commands.Add(new XRegionProcessCommand("strReverseH", Properties.Resources.水平翻转, new XReverseHProcess()));
            commands.Add(new XRegionProcessCommand("strSmoothGauss", Properties.Resources.高斯平滑, new XSmoothGaussProcess()));
            commands.Add(new XRegionProcessCommand("strSharpenLaplacian", Properties.Resources.锐化, new XSharpenLaplacianProcess()));
            commands.Add(new XRegionProcessCommand("strRelievoV", Properties.Resources.浮雕, new XRelievoVProcess()));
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

/*
 * Builds a Windows Forms toolbar holding one image-only button per command from the manager,
 * cross-linking each button and its command through their Tag properties.
 */
using XCommand;

namespace UITool
{
    public class UICreator
    {
        /// <summary>
        /// 创建工具栏
        /// </summary>
        /// <param name="commandToolManager">工具管理器</param>
        /// <returns>工具栏</returns>
        public static System.Windows.Forms.ToolStrip CreateToolBar(ICommandToolManager commandToolManager)
        {
            // A null or empty command list yields null, not an empty toolbar, so callers must
            // check the result.
            if (commandToolManager.Commands == null || commandToolManager.Commands.Count == 0)
            {
                return null;
            }
            System.Windows.Forms.ToolStrip toolStrip = new System.Windows.Forms.ToolStrip();
            foreach (var item in commandToolManager.Commands)
            {
                System.Windows.Forms.ToolStripButton toolButton = new System.Windows.Forms.ToolStripButton(item.Name, item.Image);
                toolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
                toolButton.Tag = item;
                // Overwrites any earlier Tag on the command, so each command tracks only its
                // latest button.
                item.Tag = toolButton;
                toolStrip.Items.Add(toolButton);
            }
            return toolStrip;
        }
    }
}

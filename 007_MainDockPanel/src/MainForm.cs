using System.Windows.Forms;
using DockTheme;

namespace MainDockPanel
{
    /// <summary>
    /// 主窗口：停靠面板占满窗口
    /// </summary>
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            this.dockPanel.Theme = new PlainTheme(this.dockPanel.Theme.Extender);
        }
    }
}

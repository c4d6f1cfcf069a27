using System;
using System.Windows.Forms;
using DockTheme;
using MultiLanguge;
using NKViewDoc;
using WeifenLuo.WinFormsUI.Docking;
using XCommand;

namespace MainDockPanel
{
    /// <summary>
    /// 主窗口：停靠面板占满窗口，菜单打开各种文档和设置
    /// </summary>
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            this.dockPanel.Theme = new PlainTheme(this.dockPanel.Theme.Extender);
            // One menu item per kind of document, each opening its document.
            foreach (IDocumentOpen documentOpen in DocCreator.CreaterDocumentManager().GetDoucments())
            {
                IDocumentOpen open = documentOpen;
                openMenuItem.DropDownItems.Add(open.DocumentType(), null, (s, e) => OpenDocument(open));
            }
            settingMenuItem.Text = StringManager.Instance.GetString("strColorFontSetting");
        }

        /// <summary>
        /// 活动文档
        /// </summary>
        public DocFrame ActiveDocument
        {
            get { return dockPanel.ActiveDocument as DocFrame; }
        }

        /// <summary>
        /// 打开文档并显示在文档区；取消时什么也不做
        /// </summary>
        public DocFrame OpenDocument(IDocumentOpen open)
        {
            DocFrame document = open.Open() as DocFrame;
            if (document != null)
            {
                // The document's tool strip is hidden in its designer; shown here so its tools can
                // be reached.
                document.ToolBar.Visible = true;
                document.ResetLanguge();
                document.Show(dockPanel, DockState.Document);
            }
            return document;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (ActiveDocument != null)
            {
                ActiveDocument.KeyDown(e);
            }
        }

        private void settingMenuItem_Click(object sender, EventArgs e)
        {
            using (SettingForm form = new SettingForm())
            {
                form.SelectedObject = XCommandCreator.CommandToolSetting();
                form.ShowDialog(this);
            }
        }
    }
}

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
            foreach (IDocumentOpen documentOpen in DocCreator.CreateDocumentManager().GetDocuments())
            {
                IDocumentOpen open = documentOpen;
                openMenuItem.DropDownItems.Add(open.DocumentType(), null, (s, e) => OpenDocument(open));
            }
            settingMenuItem.Text = StringManager.Instance.GetString("strColorFontSetting");
        }

        private readonly System.Collections.Generic.List<DockContent> panels = new System.Collections.Generic.List<DockContent>();

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The side panels, the first at the right and each next one below it, all shown the
            // active document.
            foreach (DockContent panel in MainViewFactory.Create())
            {
                if (panels.Count == 0)
                {
                    panel.Show(dockPanel, DockState.DockRight);
                }
                else
                {
                    panel.Show(panels[0].Pane, DockAlignment.Bottom, 0.5);
                }
                panels.Add(panel);
            }
            dockPanel.ActiveDocumentChanged += (sender, args) => ShowActiveDocument();
            dockPanel.ContentRemoved += (sender, args) => ShowActiveDocument();
        }

        private DocFrame shownDocument;

        /// <summary>
        /// 把活动文档交给各个面板
        /// </summary>
        private void ShowActiveDocument()
        {
            DocFrame active = ActiveDocument;
            if (active != shownDocument)
            {
                shownDocument = active;
                foreach (IDockPanel panel in panels)
                {
                    panel.SetDocument(active);
                }
            }
        }

        /// <summary>
        /// 活动文档
        /// </summary>
        public DocFrame ActiveDocument
        {
            // The document in front in the document pane. (Under Mono the panel's own
            // ActiveDocument follows keyboard focus only, which documents shown or chosen by their
            // tab don't take.)
            get
            {
                DockPane pane = dockPanel.ActiveDocumentPane;
                if (pane == null || pane.IsDisposed || pane.ActiveContent == null)
                {
                    pane = null;
                    foreach (DockPane p in dockPanel.Panes)
                    {
                        if (p.DockState == DockState.Document && p.ActiveContent != null)
                        {
                            pane = p;
                        }
                    }
                }
                return pane == null ? null : pane.ActiveContent as DocFrame;
            }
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
                // Under Mono showing a further document doesn't bring it to the front by itself.
                document.Activate();
                document.VisibleChanged += (sender, args) => ShowActiveDocument();
                ShowActiveDocument();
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

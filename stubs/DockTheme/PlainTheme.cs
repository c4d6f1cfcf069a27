// Stand-in for a DockPanelSuite theme package (no theme package is served).
// DockPanelSuite 3.1.1 refuses to show content while DockPanel.Theme is its internal default
// theme; this plain theme takes over the factories of that default theme, so content shows as
// the default theme would draw it, with two of its own: a tab strip that draws each pane's tabs
// (the default one draws none, so there would be no way to switch documents), each document tab
// with a close mark as the default strips of DockPanelSuite's themes have, and an auto-hide
// strip that stays hidden (the default one lies over the whole panel and shows its tabs through
// a window region, which Mono's X11 windows don't clip to, so it hid the docked panels; nothing
// here is auto-hidden).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    public class PlainTheme : ThemeBase
    {
        /// <param name="defaults">the extender of the panel's default theme (dockPanel.Theme.Extender)</param>
        public PlainTheme(DockPanelExtender defaults)
        {
            Extender.DockPaneFactory = defaults.DockPaneFactory;
            Extender.DockPaneSplitterControlFactory = defaults.DockPaneSplitterControlFactory;
            Extender.WindowSplitterControlFactory = defaults.WindowSplitterControlFactory;
            Extender.FloatWindowFactory = defaults.FloatWindowFactory;
            Extender.DockWindowFactory = defaults.DockWindowFactory;
            Extender.DockPaneCaptionFactory = defaults.DockPaneCaptionFactory;
            Extender.DockPaneStripFactory = new TabStripFactory();
            Extender.AutoHideStripFactory = new HiddenAutoHideStripFactory();
            Extender.AutoHideWindowFactory = defaults.AutoHideWindowFactory;
            Extender.PaneIndicatorFactory = defaults.PaneIndicatorFactory;
            Extender.PanelIndicatorFactory = defaults.PanelIndicatorFactory;
            Extender.DockOutlineFactory = defaults.DockOutlineFactory;
            Extender.DockIndicatorFactory = defaults.DockIndicatorFactory;
        }

        class TabStripFactory : DockPanelExtender.IDockPaneStripFactory
        {
            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new TabStrip(pane);
            }
        }

        /// <summary>
        /// A row of tabs, one per content, the active one raised; a click activates a tab, and a
        /// document tab's close mark closes its document.
        /// </summary>
        class TabStrip : DockPaneStripBase
        {
            const int Padding = 8;
            const int Mark = 8;

            public TabStrip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            }

            protected override int MeasureHeight()
            {
                return Font.Height + Padding;
            }

            /// <summary>The pane calls this when tabs come and go or the active content changes.</summary>
            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            bool HasCloseMark
            {
                get { return DockPane.Appearance == DockPane.AppearanceStyle.Document; }
            }

            /// <summary>Each tab as wide as its text and close mark; the bounds are kept for HitTest.</summary>
            void ArrangeTabs()
            {
                int x = 0;
                foreach (Tab tab in Tabs)
                {
                    int width = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 2 * Padding + (HasCloseMark ? Mark + Padding : 0);
                    tab.Rectangle = new Rectangle(x, 0, width, Height);
                    x += width;
                }
            }

            Rectangle GetCloseMarkBounds(Tab tab)
            {
                Rectangle bounds = GetTabBounds(tab);
                return new Rectangle(bounds.Right - Padding - Mark, bounds.Y + (bounds.Height - Mark) / 2, Mark, Mark);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                ArrangeTabs();
                foreach (Tab tab in Tabs)
                {
                    Rectangle bounds = GetTabBounds(tab);
                    bool active = tab.Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    Rectangle text = bounds;
                    if (HasCloseMark)
                    {
                        Rectangle mark = GetCloseMarkBounds(tab);
                        e.Graphics.DrawLine(SystemPens.ControlText, mark.Left, mark.Top, mark.Right, mark.Bottom);
                        e.Graphics.DrawLine(SystemPens.ControlText, mark.Left, mark.Bottom, mark.Right, mark.Top);
                        text.Width -= Mark + Padding;
                    }
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, text, SystemColors.ControlText);
                }
            }

            protected override int HitTest(Point point)
            {
                ArrangeTabs();
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point)) return i;
                }
                return -1;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int index = HitTest(e.Location);
                if (index < 0)
                    return;
                if (e.Button == MouseButtons.Left && HasCloseMark && GetCloseMarkBounds(Tabs[index]).Contains(e.Location))
                    TryCloseTab(index);
                else
                    Tabs[index].Content.DockHandler.Activate();
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return tab.Rectangle ?? Rectangle.Empty;
            }

            protected override void EnsureTabVisible(IDockContent content)
            {
            }

            public override GraphicsPath GetOutline(int index)
            {
                var path = new GraphicsPath();
                Rectangle bounds = RectangleToScreen(GetTabBounds(Tabs[index]));
                path.AddRectangle(DockPane.RectangleToClient(bounds));
                return path;
            }
        }

        class HiddenAutoHideStripFactory : DockPanelExtender.IAutoHideStripFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new HiddenAutoHideStrip(panel);
            }
        }

        class HiddenAutoHideStrip : AutoHideStripBase
        {
            public HiddenAutoHideStrip(DockPanel panel) : base(panel)
            {
                Visible = false;
            }

            protected override void SetVisibleCore(bool value)
            {
                base.SetVisibleCore(false);
            }

            protected override int MeasureHeight()
            {
                return 0;
            }

            protected override IDockContent HitTest(Point point)
            {
                return null;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                return Rectangle.Empty;
            }
        }
    }
}

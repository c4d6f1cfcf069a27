// Stand-in for a DockPanelSuite theme package (no theme package is served).
// DockPanelSuite 3.1.1 refuses to show content while DockPanel.Theme is its internal default
// theme; this plain theme takes over the factories of that default theme, so content shows as
// the default theme would draw it, with two of its own: a tab strip that draws each pane's tabs
// (the default one draws none, so there would be no way to switch documents), and an auto-hide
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

        /// <summary>A row of tabs, one per content, the active one raised; a click activates a tab.</summary>
        class TabStrip : DockPaneStripBase
        {
            const int Padding = 8;

            public TabStrip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            }

            protected override int MeasureHeight()
            {
                return Font.Height + Padding;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                // Each tab as wide as its text; the bounds are kept for HitTest.
                int x = 0;
                foreach (Tab tab in Tabs)
                {
                    int width = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 2 * Padding;
                    tab.Rectangle = new Rectangle(x, 0, width, Height);
                    x += width;
                }
                foreach (Tab tab in Tabs)
                {
                    Rectangle bounds = GetTabBounds(tab);
                    bool active = tab.Content == DockPane.ActiveContent;
                    e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.Control, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText);
                }
            }

            protected override int HitTest(Point point)
            {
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
                if (index >= 0)
                {
                    Tabs[index].Content.DockHandler.Activate();
                    Invalidate();
                }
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

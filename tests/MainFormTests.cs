/*
 * Shows the bare MainForm, docks a fresh DockContent as a document in its dockPanel, and checks
 * that the panel makes it the active document once messages are pumped.
 */
using System.Windows.Forms;
using MainDockPanel;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace Tests
{
    public class MainFormTests
    {
        [Fact]
        public void MainWindowShowsDockedContent()
        {
            using (var form = new MainForm())
            {
                form.Show();
                var panel = (DockPanel)form.Controls.Find("dockPanel", true)[0];
                var content = new DockContent { Text = "doc" };
                content.Show(panel, DockState.Document);
                Application.DoEvents();
                Assert.Same(content, panel.ActiveDocument);
                form.Close();
            }
        }
    }
}

/*
 * Wraps one MainForm for the tests and reaches the program the way a user would. Menu items and
 * tool buttons are found by their text and clicked. Modal dialogs are answered through
 * ToolDriver.Answer, registered just before the click that shows them, and mouse and key events go
 * straight into the protected Control handlers by reflection. The opening methods return the
 * form's active document, so they rely on the new document becoming active.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FileBrowse;
using MainDockPanel;
using NKViewDoc;
using TorraRix.Forms;

namespace Tests
{
    /// <summary>The program's main window, driven as a user drives it.</summary>
    class MainWindow : IDisposable
    {
        public readonly MainForm Form = new MainForm();

        public MainWindow()
        {
            // Showing the form and pumping messages once creates the handles and lays out the
            // docking panel before any test looks up controls.
            Form.WindowState = FormWindowState.Normal;
            Form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }

        public ToolStripMenuItem Menu(string text)
        {
            var menu = (MenuStrip)Form.Controls.Find("menuStrip", true)[0];
            // Searches the top-level items and one level of their drop-downs; Single throws when
            // no item, or more than one, has the text.
            return menu.Items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>()))
                .Single(i => i.Text == text);
        }

        /// <summary>A picture file the test writes: white with a black square at (100,100)-(200,200).</summary>
        public static string PictureFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (var picture = Images.Make(300, 300, g => g.FillRectangle(Brushes.Black, 100, 100, 100, 100)))
                picture.Save(path);
            return path;
        }

        public DocFrame OpenPicture(string path)
        {
            // The handler is queued before the menu click because the file dialog is modal and
            // PerformClick only returns after it closes.
            ToolDriver.Answer<FileForm>(f =>
            {
                f.Controls.Find("pathBox", true)[0].Text = path;
                ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
            });
            Menu("图片").PerformClick();
            Application.DoEvents();
            return Form.ActiveDocument;
        }

        public DocFrame OpenCamera(string device)
        {
            ToolDriver.Answer<VideoCaptureDeviceForm>(f =>
            {
                var list = (ListBox)f.Controls.Find("devicesList", true)[0];
                list.SelectedItem = device;
                ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
            });
            Menu("摄像头").PerformClick();
            Application.DoEvents();
            return Form.ActiveDocument;
        }

        public static ToolStripItem Button(DocFrame document, string text)
        {
            // First throws if the toolbar has no item with that text.
            return document.ToolBar.Items.Cast<ToolStripItem>().First(b => b.Text == text);
        }

        public static NKViewDoc.View View(DocFrame document)
        {
            return document.Controls.OfType<NKViewDoc.View>().Single();
        }

        public static void Mouse(Control control, string handler, MouseButtons button, int x, int y)
        {
            // The On* mouse handlers are protected, so they are found on Control by name and
            // invoked with one click and no wheel delta; the control's own override runs through
            // virtual dispatch.
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
        }

        /// <summary>A left-button drag on the view, in the view's own coordinates.</summary>
        public static void Drag(DocFrame document, int x1, int y1, int x2, int y2)
        {
            NKViewDoc.View view = View(document);
            Mouse(view, "OnMouseDown", MouseButtons.Left, x1, y1);
            // The extra move halfway along mimics a real drag; from (100,100) to (160,180) it
            // passes (130,140).
            Mouse(view, "OnMouseMove", MouseButtons.Left, (x1 + x2) / 2, (y1 + y2) / 2);
            Mouse(view, "OnMouseMove", MouseButtons.Left, x2, y2);
            Mouse(view, "OnMouseUp", MouseButtons.Left, x2, y2);
        }

        public static void Click(DocFrame document, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            NKViewDoc.View view = View(document);
            // A move with no button pressed first puts the pointer where the press happens.
            Mouse(view, "OnMouseMove", MouseButtons.None, x, y);
            Mouse(view, "OnMouseDown", button, x, y);
            Mouse(view, "OnMouseUp", button, x, y);
        }

        public void Key(Keys key)
        {
            // OnKeyDown is invoked on the form itself, so no control needs focus for the key to
            // reach the form's handler.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Form, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>Answers the next save dialog with the file name.</summary>
        public static void AnswerSaveDialog(string fileName)
        {
            ToolDriver.Answer<Form>(f =>
            {
                var all = f.Controls.Cast<Control>();
                // The save dialog is matched by type name. The file name goes into its first
                // editable combo box, and its Save button is clicked.
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            }, f => f.GetType().FullName.Contains("CommonDialog"));
        }
    }
}

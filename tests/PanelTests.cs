/*
 * Checks the main window's side panels against the active document. The result list, the document
 * info grid and the calibrator grid are read through controls found by name, and calibrations are
 * edited through property descriptors as a property grid would do it. The second test also writes
 * to and deletes from the data.xml store under the program's base directory, using a random name.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NKViewDoc;
using SystemTool;
using XCalibration;
using XCommand;
using Xunit;

namespace Tests
{
    public class PanelTests
    {
        static string[] Rows(MainWindow window)
        {
            var list = (ListView)window.Form.Controls.Find("resultList", true)[0];
            // Each row is its subitems joined by "|", for example "1|距离|长度: 0.10mm".
            return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        static T Control<T>(MainWindow window, string name) where T : Control
        {
            return (T)window.Form.Controls.Find(name, true)[0];
        }

        static void Set(object target, string property, object value)
        {
            // Going through TypeDescriptor uses the same descriptors and converters the grid uses.
            TypeDescriptor.GetProperties(target)[property].SetValue(target, value);
        }

        static DocFrame PictureWithLine(MainWindow window)
        {
            DocFrame picture = window.OpenPicture(MainWindow.PictureFile());
            ((ToolStripButton)MainWindow.Button(picture, "直线工具")).PerformClick();
            // A 100-pixel line, 60 across and 80 down.
            MainWindow.Drag(picture, 100, 100, 160, 180);
            return picture;
        }

        [Fact]
        public void ResultsPanelFollowsTheActiveDocument()
        {
            using (var window = new MainWindow())
            {
                Assert.Empty(Rows(window));
                DocFrame first = PictureWithLine(window);
                Assert.Equal(new[] { "1|距离|长度: 0.10mm" }, Rows(window));
                Assert.Same(first.DocInfo.GetType(), Control<PropertyGrid>(window, "docInfoGrid").SelectedObject.GetType());

                DocFrame second = window.OpenPicture(MainWindow.PictureFile());
                // The new picture becomes active with no results, so the list empties and the
                // calibrator grid shows that picture's own calibrator.
                Assert.Empty(Rows(window));
                Assert.Same(second.Calibrator, Control<PropertyGrid>(window, "calibratorGrid").SelectedObject);

                // Activating the first document again brings back its row and calibrator; closing
                // both documents leaves the panels empty.
                first.Activate();
                Application.DoEvents();
                Assert.Equal(new[] { "1|距离|长度: 0.10mm" }, Rows(window));
                Assert.Same(first.Calibrator, Control<PropertyGrid>(window, "calibratorGrid").SelectedObject);

                first.Close();
                second.Close();
                Application.DoEvents();
                Assert.Empty(Rows(window));
                Assert.Null(Control<PropertyGrid>(window, "calibratorGrid").SelectedObject);
            }
        }

        [Fact]
        public void CalibrationIsSavedChosenRescalesAndIsDeleted()
        {
            using (var window = new MainWindow())
            {
                DocFrame picture = PictureWithLine(window);
                string name = "cal-" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // The line drawn is 100 pixels long: it is given as 10 mm.
                object calibrator = Control<PropertyGrid>(window, "calibratorGrid").SelectedObject;
                Set(calibrator, "Name", name);
                Set(calibrator, "Unit", CalibrationUint.mm);
                // Given as 10 mm over the 100-pixel line, the calibrator works out 10 / 100 = 0.1
                // mm per pixel.
                Set(calibrator, "ActValueX", 10f);
                Assert.Equal(0.1f, picture.Calibrator.ValueX, 5);
                Control<Button>(window, "saveButton").PerformClick();
                // TrimEnd removes a trailing backslash so the path gets no doubled separator
                // before data.xml.
                Assert.Contains("Name=\"" + name + "\"", File.ReadAllText(AppRunInfo.BaseDirectory.TrimEnd('\\') + "/data.xml"));

                object info = Control<PropertyGrid>(window, "docInfoGrid").SelectedObject;
                PropertyDescriptor calibration = TypeDescriptor.GetProperties(info)["Calibration"];
                Assert.Contains(name, calibration.Converter.GetStandardValues().Cast<ICalibration>().Select(c => c.Name));
                // The converter lists the saved calibrations as standard values and turns the name
                // back into one. Choosing it rescales the line to 100 × 0.1 = 10.00mm.
                calibration.SetValue(info, calibration.Converter.ConvertFrom(name));
                Assert.Equal(name, picture.Calibration.Name);
                Assert.Equal(new[] { "1|距离|长度: 10.00mm" }, Rows(window));

                Control<Button>(window, "deleteButton").PerformClick();
                Assert.DoesNotContain(name, CalibrationDataSet.CalibrationData.GetItems().Select(c => c.Name));
                Assert.DoesNotContain(name, File.ReadAllText(AppRunInfo.BaseDirectory.TrimEnd('\\') + "/data.xml"));
                // Deleting it again finds no such calibration, and says so.
                string said = null;
                // The message text is taken from the box's first label, or from its title when it
                // has none, before the box is closed.
                ToolDriver.Answer<Form>(m => { said = m.Controls.OfType<Label>().Select(l => l.Text).FirstOrDefault() ?? m.Text; m.Close(); }, m => m.GetType().Name.Contains("MessageBox"));
                Control<Button>(window, "deleteButton").PerformClick();
                Assert.NotNull(said);
            }
        }
    }
}

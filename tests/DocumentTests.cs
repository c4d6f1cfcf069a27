/*
 * Drives the whole program through its main window. Each test opens a picture or camera document
 * with MainWindow, works its tool buttons, menus, keys and mouse handlers, then checks the
 * results, panels and devices that follow. Modal dialogs are answered by handlers that
 * ToolDriver.Answer registers before the click that opens them, since the click does not return
 * until the dialog closes. Every test builds its own MainWindow in a using block, so its form is
 * closed and disposed even when an assertion fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataHelper;
using NKViewDoc;
using XCalibration;
using XResult;
using XShape;
using Xunit;

namespace Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Formats each datum of a result as its description and value joined by a colon, the same
        /// text the assertions below spell out, such as "长度:0.10mm".
        /// </summary>
        static string[] Data(object result)
        {
            return ((IResult)result).getData().Select(d => d.Description + ":" + d.DataDescription).ToArray();
        }

        [Fact]
        public void PictureIsMeasuredWithToolButtonsAndRescaled()
        {
            using (var window = new MainWindow())
            {
                // PictureFile writes a fresh 300x300 picture, white with a black square from
                // (100,100) to (200,200), so the size and pixel checks below follow from it.
                DocFrame picture = window.OpenPicture(MainWindow.PictureFile());
                Assert.Equal(DocumentType.Image, picture.DocType);
                Assert.True(picture.ToolBar.Visible);
                PropertyDescriptorCollection info = TypeDescriptor.GetProperties(picture.DocInfo);
                Assert.Equal(300, info["Width"].GetValue(picture.DocInfo));
                Assert.Equal(300, info["Height"].GetValue(picture.DocInfo));
                // The document info exposes the very calibration object the frame holds, so
                // setting Calibration on the frame is also seen through the property grid.
                Assert.Same(picture.Calibration, info["Calibration"].GetValue(picture.DocInfo));

                ((ToolStripButton)MainWindow.Button(picture, "直线工具")).PerformClick();
                MainWindow.Drag(picture, 100, 100, 160, 180);
                object line = picture.ShapeResults.Cast<object>().Single();
                Assert.IsType<NKDistanceResult>(line);
                Assert.Equal(new[] { "长度:0.10mm" }, Data(line));

                // A calibration of 0.5 per pixel in both axes rescales the existing result without
                // redrawing it: 100 pixels times 0.5 is 50.00mm, and switching the unit to
                // centimetres through the info turns it into 5.00cm.
                picture.Calibration = new XCalibrationBase("半毫米", CalibrationUint.mm, 0.5f, 0.5f);
                Assert.Equal(new[] { "长度:50.00mm" }, Data(line));
                info["CurUnit"].SetValue(picture.DocInfo, CalibrationUint.cm);
                Assert.Equal(new[] { "长度:5.00cm" }, Data(line));

                // Zoomed in twice, a drag across the view covers half as many picture pixels.
                MainWindow.Button(picture, "放大").PerformClick();
                MainWindow.Button(picture, "放大").PerformClick();
                // Each zoom button moves the zoom by 0.2 here: two steps in give 1.4 and one step
                // out gives 1.2. The third argument compares to three decimals.
                Assert.Equal(1.4f, picture.Zoom, 3);
                MainWindow.Button(picture, "缩小").PerformClick();
                Assert.Equal(1.2f, picture.Zoom, 3);
                ((ToolStripButton)MainWindow.Button(picture, "矩形工具")).PerformClick();
                // At zoom 1.2 the view points are divided by 1.2 on their way into the picture:
                // (120,120) becomes (100,100) and (240,180) becomes (200,150), a 100x50 rectangle.
                MainWindow.Drag(picture, 120, 120, 240, 180);
                // The rectangle is the second result, after the line, so results keep the order in
                // which they were made.
                var rectangle = (NKRectangleResult)picture.ShapeResults[1];
                Assert.Equal(new RectangleF(100, 100, 100, 50), rectangle.Rectangle);
            }
        }

        [Fact]
        public void RegionCommandPastesItsPiece()
        {
            using (var window = new MainWindow())
            {
                DocFrame picture = window.OpenPicture(MainWindow.PictureFile());
                ((ToolStripButton)MainWindow.Button(picture, "水平翻转")).PerformClick();
                MainWindow.Drag(picture, 50, 120, 150, 160);
                // The drag from (50,120) to (150,160) cuts a piece 100 pixels wide whose origin is
                // where the drag began.
                var piece = (NKImage)picture.ShapeResults.Cast<object>().Single();
                Assert.Equal(new Point(50, 120), piece.OrgPoint);
                // Flipped: the square's part now lies on the left of the piece.
                Assert.Equal(0, Images.Gray((Bitmap)piece.Image, 10, 20));
                Assert.Equal(255, Images.Gray((Bitmap)piece.Image, 90, 20));
            }
        }

        [Fact]
        public void CameraShowsFramesStopsAndSavesThem()
        {
            using (var window = new MainWindow())
            {
                // The camera document holds its video device in its info, and the device is
                // already snapping once the document is open.
                DocFrame camera = window.OpenCamera("USB Video Device");
                Assert.Equal(DocumentType.Video, camera.DocType);
                var device = (TorraRix.IVideoDev)TypeDescriptor.GetProperties(camera.DocInfo)["VideoDevice"].GetValue(camera.DocInfo);
                Assert.True(device.IsSnap());
                // Frames arrive asynchronously. The loop waits up to 100 rounds of 20 ms, about
                // two seconds, and pumps messages with DoEvents so that work queued for the UI
                // thread can set CurImage.
                for (int i = 0; i < 100 && camera.CurImage == null; i++) { Thread.Sleep(20); Application.DoEvents(); }
                Assert.Equal(new Size(640, 480), camera.CurImage.Size);

                // Space stops the capture. Return then saves the current frame as a jpg into the
                // default folder, and the files are counted before and after to show that exactly
                // one was added.
                window.Key(Keys.Space);
                Assert.False(device.IsSnap());
                string folder = VariabelHelper.StaVariabelHelper.Instance.DefaultFolderPath;
                int saved = Directory.GetFiles(folder, "*.jpg").Length;
                string path = null;
                // The capture event reports the saved file's path. The handler is attached before
                // Return so that the first save is caught.
                camera.CaptureImageEvent += (s, e) => path = e.Path;
                window.Key(Keys.Return);
                Assert.True(File.Exists(path));
                Assert.Equal(saved + 1, Directory.GetFiles(folder, "*.jpg").Length);
                // A folder that takes no file: the error is shown and no picture is reported.
                var setting = (System.Xml.XmlDocument)typeof(VariabelHelper.StaVariabelHelper).GetField("doc", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(VariabelHelper.StaVariabelHelper.Instance);
                System.Xml.XmlNode folderSetting = setting.SelectSingleNode("setting/DefaultFolderPath");
                string kept = folderSetting.InnerText;
                folderSetting.InnerText = "/proc";
                path = null;
                bool shown = false;
                // Registered before Return because the message box is modal: its loop keeps
                // pumping the answer timer, which records that the box appeared and closes it so
                // Key can return.
                ToolDriver.Answer<Form>(m => { shown = true; m.Close(); }, m => m.GetType().Name.Contains("MessageBox"));
                try
                {
                    window.Key(Keys.Return);
                }
                finally
                {
                    folderSetting.InnerText = kept;
                }
                Assert.True(shown);
                // A null path means the capture event was not raised for the failed save.
                Assert.Null(path);

                // Closing the document also closes its device; DoEvents lets the close finish
                // before IsOpen is checked.
                camera.Close();
                Application.DoEvents();
                Assert.False(device.IsOpen());
            }
        }

        [Fact]
        public void MissingPicturePathKeepsTheOpenDialog()
        {
            using (var window = new MainWindow())
            {
                bool stayed = false;
                ToolDriver.Answer<FileBrowse.FileForm>(f =>
                {
                    // The file name is random in the temp folder, so no such file exists.
                    f.Controls.Find("pathBox", true)[0].Text = Path.Combine(Path.GetTempPath(), "missing-" + Path.GetRandomFileName() + ".png");
                    ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
                    // OK leaves DialogResult at None, which shows the dialog refused to close; the
                    // handler then closes it itself so the menu click returns.
                    stayed = f.DialogResult == DialogResult.None;
                    f.Close();
                });
                window.Menu("图片").PerformClick();
                Assert.True(stayed);
                // With the dialog dismissed without a file, no document was opened.
                Assert.Null(window.Form.ActiveDocument);
            }
        }

        [Fact]
        public void FrameAfterCameraDocumentClosedReachesNoView()
        {
            using (var window = new MainWindow())
            {
                DocFrame camera = window.OpenCamera("USB Video Device");
                var device = (TorraRix.IVideoDev)TypeDescriptor.GetProperties(camera.DocInfo)["VideoDevice"].GetValue(camera.DocInfo);
                // The view is taken before closing so it can still be watched after its document
                // is gone; shown keeps the image the view held at that moment.
                NKViewDoc.View view = MainWindow.View(camera);
                camera.Close();
                Application.DoEvents();
                Image shown = view.DImage;

                // The device delivers frames again; none of them reaches the closed document.
                var delivered = new ManualResetEventSlim();
                // The wait handle is set from the device's own frame event, so the test knows
                // frames flow again without relying on the view. Wait gives up after 5000 ms.
                device.Frame += (s, e) => delivered.Set();
                Assert.True(device.Open());
                device.StartSnap();
                Assert.True(delivered.Wait(5000));
                device.Close();
                // The same image reference proves that no later frame was assigned to the closed
                // view.
                Assert.Same(shown, view.DImage);
                // A frame already on its way when the view went is dropped on the capture thread.
                Exception raised = null;
                // Assigning DImage off the UI thread stands for a frame in flight. Any exception
                // is caught on that thread and carried back in raised, because an exception left
                // unhandled on another thread would end the process rather than fail an assertion.
                var thread = new Thread(() => { try { view.DImage = new Bitmap(4, 4); } catch (Exception e) { raised = e; } });
                thread.Start();
                thread.Join();
                Assert.Null(raised);
            }
        }

        [Fact]
        public void CloseMarkOnTheTabClosesTheDocument()
        {
            using (var window = new MainWindow())
            {
                DocFrame camera = window.OpenCamera("USB Video Device");
                var device = (TorraRix.IVideoDev)TypeDescriptor.GetProperties(camera.DocInfo)["VideoDevice"].GetValue(camera.DocInfo);
                // The pane's tab strip is a DockPaneStripBase. Its Tabs collection and each tab's
                // Rectangle are non-public, so they are read by reflection, with the indexer Item
                // at 0 giving the first tab.
                var strip = camera.Pane.Controls.OfType<WeifenLuo.WinFormsUI.Docking.DockPaneStripBase>().Single();
                object tabs = typeof(WeifenLuo.WinFormsUI.Docking.DockPaneStripBase)
                    .GetProperty("Tabs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(strip);
                object first = tabs.GetType().GetProperty("Item").GetValue(tabs, new object[] { 0 });
                // Clicking the tab's text only activates it.
                MainWindow.Mouse(strip, "OnMouseDown", MouseButtons.Left, 10, strip.Height / 2);
                Assert.False(camera.IsDisposed);
                // The close mark is at the tab's right end.
                var tab = (Rectangle)first.GetType().GetProperty("Rectangle").GetValue(first);
                // Twelve pixels in from the tab's right edge lands on the close mark. DoEvents
                // lets the close run before the frame and its device are checked.
                MainWindow.Mouse(strip, "OnMouseDown", MouseButtons.Left, tab.Right - 12, strip.Height / 2);
                Application.DoEvents();
                Assert.True(camera.IsDisposed);
                Assert.False(device.IsOpen());
            }
        }

        [Fact]
        public void DocumentWithResultsIsExported()
        {
            using (var window = new MainWindow())
            {
                DocFrame picture = window.OpenPicture(MainWindow.PictureFile());
                ((ToolStripButton)MainWindow.Button(picture, "直线工具")).PerformClick();
                // This is the same 100-pixel line as in the first test, giving the row text
                // 长度:0.10mm in both reports.
                MainWindow.Drag(picture, 100, 100, 160, 180);

                // Under Mono an owned form that is finalized fails on the finalizer thread, so each
                // export dialog is disposed once answered.
                Form shown = null;
                string word = Path.GetTempFileName();
                ToolDriver.Answer<WordEditForm>(f =>
                {
                    shown = f;
                    f.WordPath = word;
                    ((Button)f.Controls.Find("okbutton", true)[0]).PerformClick();
                });
                // The Word button shows WordEditForm modally. The handler fills the output path
                // and clicks OK, and the report is read back as tab-separated lines of number,
                // kind and data.
                MainWindow.Button(picture, "导出Word").PerformClick();
                Assert.True(shown.IsDisposed);
                Assert.Contains("1\t距离\t长度:0.10mm, ", File.ReadAllLines(word));

                string excel = Path.GetTempFileName();
                ToolDriver.Answer<ExcelEditForm>(f =>
                {
                    shown = f;
                    f.ExcelPath = excel;
                    // Opening the file afterwards fails here: its message is answered, then the form closed.
                    ToolDriver.Answer<Form>(m => { m.Close(); f.Close(); }, m => m.GetType().Name.Contains("MessageBox"));
                    ((Button)f.Controls.Find("okbutton", true)[0]).PerformClick();
                });
                MainWindow.Button(picture, "导出Excel").PerformClick();
                Assert.True(shown.IsDisposed);
                Assert.Contains("1\t距离\t长度:0.10mm, ", File.ReadAllLines(excel));

                string png = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                // Answered before the button click, since the save dialog is modal.
                MainWindow.AnswerSaveDialog(png);
                MainWindow.Button(picture, "导出图片").PerformClick();
                using (var exported = new Bitmap(png))
                {
                    Assert.Equal(new Size(300, 300), exported.Size);
                    // The measured line is drawn onto the exported picture.
                    Assert.NotEqual(Color.White.ToArgb(), exported.GetPixel(130, 140).ToArgb());
                }
            }
        }

        [Fact]
        public void SettingsOkSavesTheColours()
        {
            using (var window = new MainWindow())
            {
                ToolDriver.Answer<SettingForm>(f =>
                {
                    // The colour grid's selected object is edited through its property descriptor,
                    // as the grid would do, before OK applies it.
                    object colors = ((PropertyGrid)f.Controls.Find("colorPropertyGrid", true)[0]).SelectedObject;
                    TypeDescriptor.GetProperties(colors)["ResultColor"].SetValue(colors, Color.FromArgb(255, 1, 2, 3));
                    ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
                });
                window.Menu("颜色字体设置").PerformClick();
                // The colour lands in the shared ColorHelp settings, so the check reads it there
                // rather than from the form.
                Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), ColorH.ColorHelp.ResultColor.ToArgb());
            }
        }
    }
}

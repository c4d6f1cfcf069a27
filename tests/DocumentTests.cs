using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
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
        static string[] Data(object result)
        {
            return ((IResult)result).getData().Select(d => d.Discription + ":" + d.DataDiscription).ToArray();
        }

        [Fact]
        public void PictureIsMeasuredWithToolButtonsAndRescaled()
        {
            using (var window = new MainWindow())
            {
                DocFrame picture = window.OpenPicture(MainWindow.PictureFile());
                Assert.Equal(DocumentType.Image, picture.DocType);
                Assert.True(picture.ToolBar.Visible);
                PropertyDescriptorCollection info = TypeDescriptor.GetProperties(picture.DocInfo);
                Assert.Equal(300, info["Width"].GetValue(picture.DocInfo));
                Assert.Equal(300, info["Height"].GetValue(picture.DocInfo));
                Assert.Same(picture.Calibration, info["Calibration"].GetValue(picture.DocInfo));

                ((ToolStripButton)MainWindow.Button(picture, "直线工具")).PerformClick();
                MainWindow.Drag(picture, 100, 100, 160, 180);
                object line = picture.ShapeResults.Cast<object>().Single();
                Assert.IsType<NKDistanceResult>(line);
                Assert.Equal(new[] { "长度:0.10mm" }, Data(line));

                picture.Calibration = new XCalibrationBase("半毫米", CalibrationUint.mm, 0.5f, 0.5f);
                Assert.Equal(new[] { "长度:50.00mm" }, Data(line));
                info["CurUnit"].SetValue(picture.DocInfo, CalibrationUint.cm);
                Assert.Equal(new[] { "长度:5.00cm" }, Data(line));

                // Zoomed in twice, a drag across the view covers half as many picture pixels.
                MainWindow.Button(picture, "放大").PerformClick();
                MainWindow.Button(picture, "放大").PerformClick();
                Assert.Equal(1.4f, picture.Zoom, 3);
                MainWindow.Button(picture, "缩小").PerformClick();
                Assert.Equal(1.2f, picture.Zoom, 3);
                ((ToolStripButton)MainWindow.Button(picture, "矩形工具")).PerformClick();
                MainWindow.Drag(picture, 120, 120, 240, 180);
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
                DocFrame camera = window.OpenCamera("USB Video Device");
                Assert.Equal(DocumentType.Video, camera.DocType);
                var device = (TorraRix.IVideoDev)TypeDescriptor.GetProperties(camera.DocInfo)["VideoDevice"].GetValue(camera.DocInfo);
                Assert.True(device.IsSnap());
                for (int i = 0; i < 100 && camera.CurImage == null; i++) { Thread.Sleep(20); Application.DoEvents(); }
                Assert.Equal(new Size(640, 480), camera.CurImage.Size);

                window.Key(Keys.Space);
                Assert.False(device.IsSnap());
                string folder = VariabelHelper.StaVariabelHelper.Instance.DefaultFolderPath;
                int saved = Directory.GetFiles(folder, "*.jpg").Length;
                string path = null;
                camera.CaptureImageEvent += (s, e) => path = e.Path;
                window.Key(Keys.Return);
                Assert.True(File.Exists(path));
                Assert.Equal(saved + 1, Directory.GetFiles(folder, "*.jpg").Length);

                camera.Close();
                Application.DoEvents();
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
                MainWindow.Drag(picture, 100, 100, 160, 180);

                // The program leaves its export dialogs undisposed. Under Mono an owned form that is
                // finalized fails on the finalizer thread, which can stall the test domain's
                // unload, so the test disposes them itself.
                Form shown = null;
                string word = Path.GetTempFileName();
                ToolDriver.Answer<WordEditForm>(f =>
                {
                    shown = f;
                    f.WordPath = word;
                    ((Button)f.Controls.Find("okbutton", true)[0]).PerformClick();
                });
                MainWindow.Button(picture, "导出Word").PerformClick();
                shown.Dispose();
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
                shown.Dispose();
                Assert.Contains("1\t距离\t长度:0.10mm, ", File.ReadAllLines(excel));

                string png = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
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
                    object colors = ((PropertyGrid)f.Controls.Find("colorPropertyGrid", true)[0]).SelectedObject;
                    TypeDescriptor.GetProperties(colors)["ResultColor"].SetValue(colors, Color.FromArgb(255, 1, 2, 3));
                    ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
                });
                window.Menu("颜色字体设置").PerformClick();
                Assert.Equal(Color.FromArgb(255, 1, 2, 3).ToArgb(), ColorH.ColorHelp.ResultColor.ToArgb());
            }
        }
    }
}

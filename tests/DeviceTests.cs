/*
 * Drives the video devices the collection lists, through IVideoDev and through the devices' own
 * types. It covers opening, frame delivery, stopping, closing, single snaps, and settings changed
 * by property or in the settings dialog. The helpers build the collection by reflection, pick a
 * device by name, and wait for one frame from the Frame event. Another helper sums green values as
 * a brightness measure. Modal dialogs are answered with ToolDriver.Answer, which is set up before
 * the call that shows the dialog. One test opens the main window and reads its view from the
 * screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorraRix;
using TorraRix.Forms;
using Xunit;

namespace Tests
{
    public class DeviceTests
    {
        static IDevInfoCollection AllDevices()
        {
            // The collection type is looked up by name in the IVideoDev assembly and created with
            // non-public constructors allowed, so each call gives a new collection.
            return (IDevInfoCollection)Activator.CreateInstance(typeof(IVideoDev).Assembly.GetType("TorraRix.DevInfoCollection"), true);
        }

        static IVideoDev Device(string name)
        {
            IDevInfoCollection devices = AllDevices();
            // Single throws unless exactly one listed device has this name.
            return devices.GetVideoDev(devices.GetVideoDevsInfo().Single(i => i.Name == name));
        }

        /// <summary>Starts the device, takes the next frame it delivers, and stops it.</summary>
        static Bitmap NextFrame(IVideoDev device)
        {
            Bitmap frame = null;
            var delivered = new ManualResetEventSlim();
            FrameEventHandler handler = (s, e) =>
            {
                // Only the first frame with an image is kept, and later events are ignored once
                // the event is set.
                if (delivered.IsSet || e.Image == null) return;
                // A copy is kept, so the returned bitmap is not the event's own image object.
                frame = (Bitmap)e.Image.Clone();
                delivered.Set();
            };
            device.Frame += handler;
            device.StartSnap();
            Assert.True(device.IsSnap());
            // The wait is at most five seconds, so a device that sends nothing fails here rather
            // than hanging.
            Assert.True(delivered.Wait(5000), "no frame delivered");
            device.StopSnap();
            // The handler is removed so that later NextFrame calls on the same device do not run
            // it.
            device.Frame -= handler;
            Assert.False(device.IsSnap());
            return frame;
        }

        /// <summary>Over whole periods of the moving test patterns, so the same for every frame.</summary>
        static int Brightness(Bitmap frame)
        {
            // Every second pixel of the top-left 128 by 128 block adds its green value. That is 64
            // × 64 = 4096 samples, at most 4096 × 255 = 1,044,480, well within an int.
            int sum = 0;
            for (int y = 0; y < 128; y += 2)
                for (int x = 0; x < 128; x += 2)
                    sum += frame.GetPixel(x, y).G;
            return sum;
        }

        static void SetProperty(object device, string name, object value)
        {
            // The value goes through the property descriptor, the same path a PropertyGrid edit
            // takes.
            TypeDescriptor.GetProperties(device)[name].SetValue(device, value);
        }

        static IEnumerable<GridItem> Items(GridItem item)
        {
            // The walk is depth first: the item comes first, then each child's subtree in order.
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Items));
        }

        /// <summary>
        /// Opens the device's settings dialog and returns the values it shows, by property name;
        /// then sets the named setting, if any, as the dialog's grid does.
        /// </summary>
        static Dictionary<string, object> Settings(IVideoDev device, string set = null, object value = null)
        {
            var shown = new Dictionary<string, object>();
            ToolDriver.Answer<DevicePropertyForm>(f =>
            {
                var grid = (PropertyGrid)f.Controls[0];
                // The walk climbs from the selected item to the root, so every row in the grid is
                // read, not just the selected branch.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                foreach (GridItem item in Items(root).Where(i => i.PropertyDescriptor != null))
                    shown[item.PropertyDescriptor.Name] = item.Value;
                // The values were recorded before this change, so the returned dictionary holds
                // the settings as they were when the dialog opened.
                if (set != null)
                    SetProperty(grid.SelectedObject, set, value);
                f.Close();
            });
            // This call shows the dialog, and the handler above runs inside it.
            device.DisplayPropertyPage(IntPtr.Zero);
            return shown;
        }

        [Fact]
        public void EveryListedDeviceDeliversFrames()
        {
            // Each entry gives the expected listing name, concrete class name and first frame
            // size, in listing order.
            var expected = new[]
            {
                Tuple.Create("USB Video Device", "DShowVideoDev", new Size(640, 480)),
                Tuple.Create("AVerMedia EZ Capture", "AVerMediaEZCaptureVideo", new Size(768, 576)),
                Tuple.Create("_DH_HV0", "DH_HVDevice", new Size(640, 512)),
                Tuple.Create("_HQ0", "HQDlaPro", new Size(640, 480)),
                Tuple.Create("_DH_CG0", "DHCGCardDevice", new Size(768, 576)),
                Tuple.Create("_FCAM_Camera_1", "FCAMCamera", new Size(640, 480)),
                Tuple.Create("_JAI_Camera_0", "JAIDevice", new Size(1024, 768)),
            };
            IDevInfoCollection devices = AllDevices();
            VideoDevInfo[] infos = devices.GetVideoDevsInfo();
            // The names must match in order, which also fixes the count at seven.
            Assert.Equal(expected.Select(e => e.Item1), infos.Select(i => i.Name));
            for (int i = 0; i < infos.Length; i++)
            {
                IVideoDev device = devices.GetVideoDev(infos[i]);
                Assert.Equal(expected[i].Item2, device.GetType().Name);
                // Getting a device from the collection does not open it.
                Assert.False(device.IsOpen());
                Assert.True(device.Open(), infos[i].Name);
                Assert.Equal(expected[i].Item3, NextFrame(device).Size);
                device.Close();
                Assert.False(device.IsOpen());
            }
        }

        [Fact]
        public void ResolutionChangesTakeEffect()
        {
            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
            // DesiredFrameSize is set while the device is open, and the next frame must already
            // have the new size.
            SetProperty(hv, "DesiredFrameSize", new Size(320, 256));
            Assert.Equal(new Size(320, 256), NextFrame(hv).Size);
            hv.Close();

            var hq = (HQDlaPro)Device("_HQ0");
            Assert.True(hq.Open());
            SetProperty(hq, "DesiredFrameSize", new Size(1280, 1024));
            Assert.Equal(new Size(1280, 1024), NextFrame(hq).Size);
            // SnapOne must give the new size as well.
            Assert.Equal(new Size(1280, 1024), hq.SnapOne().Size);
            hq.Close();

            IVideoDev camera = Device("USB Video Device");
            Assert.True(camera.Open());
            SetProperty(camera, "DesiredFrameSize", new Size(320, 240));
            Assert.Equal(new Size(320, 240), NextFrame(camera).Size);
            Assert.Equal(new Size(320, 240), camera.SnapOne().Size);
            camera.Close();
        }

        [Fact]
        public void ExposureChangesTakeEffect()
        {
            var hq = (HQDlaPro)Device("_HQ0");
            Assert.True(hq.Open());
            int before = Brightness(NextFrame(hq));
            // Each device's exposure is raised by a different route: a method call, a reset call,
            // and a descriptor set with a long value. Each time, the next frame must be brighter
            // than before.
            hq.setExposure(600);
            Assert.True(Brightness(NextFrame(hq)) > before);
            // Gains set while it is stopped leave it stopped.
            hq.setRgbChannel(10, 10, 10);
            // The device was stopped after the last frame, and setting the gains must not start it
            // again.
            Assert.False(hq.IsSnap());
            hq.Close();

            var fcam = (FCAMCamera)Device("_FCAM_Camera_1");
            Assert.True(fcam.Open());
            before = Brightness(NextFrame(fcam));
            fcam.ResetExposure(200);
            Assert.True(Brightness(NextFrame(fcam)) > before);
            fcam.Close();

            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
            before = Brightness(NextFrame(hv));
            SetProperty(hv, "Exposure", 4000L);
            Assert.True(Brightness(NextFrame(hv)) > before);
            hv.Close();
        }

        [Fact]
        public void HqFrameAt1280x1024IsShownInTheView()
        {
            using (var window = new MainWindow())
            {
                // The view is read from the screen, so the window starts where the screen does.
                window.Form.Location = Point.Empty;
                NKViewDoc.DocFrame camera = window.OpenCamera("_HQ0");
                ToolDriver.Answer<DevicePropertyForm>(f =>
                {
                    // The dialog opened by the button below is answered by setting the size on the
                    // object its grid edits.
                    SetProperty(((PropertyGrid)f.Controls[0]).SelectedObject, "DesiredFrameSize", new Size(1280, 1024));
                    f.Close();
                });
                MainWindow.Button(camera, "视频属性").PerformClick();
                // Messages are pumped every 20 ms, up to 200 times (about four seconds), until the
                // current image is 1280 wide.
                for (int i = 0; i < 200 && (camera.CurImage == null || camera.CurImage.Width != 1280); i++) { Thread.Sleep(20); Application.DoEvents(); }
                // A further pause lets the view paint the new frame before the screen is read.
                Thread.Sleep(100);
                Application.DoEvents();
                NKViewDoc.View view = MainWindow.View(camera);
                using (var shot = new Bitmap(128, 128))
                {
                    using (Graphics g = Graphics.FromImage(shot))
                        g.CopyFromScreen(view.PointToScreen(Point.Empty), Point.Empty, shot.Size);
                    // The pixel at (50, 50) must differ from the view's background, and the green
                    // sum must be above zero, so a frame was drawn.
                    Assert.NotEqual(view.BackColor.ToArgb(), shot.GetPixel(50, 50).ToArgb());
                    Assert.True(Brightness(shot) > 0);
                }
                camera.Close();
            }
        }

        [Fact]
        public void HqDialogShowsTheCurrentSize()
        {
            var hq = (HQDlaPro)Device("_HQ0");
            Assert.True(hq.Open());
            // The selected setting, the size, is shown in the grid's edit box.
            string shown = null;
            ToolDriver.Answer<DevicePropertyForm>(f =>
            {
                // The lambda is declared null first so that it can call itself while walking the
                // control tree.
                Func<Control, IEnumerable<Control>> all = null;
                all = c => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
                // Single requires exactly one TextBox anywhere in the dialog.
                shown = all(f).OfType<TextBox>().Single().Text;
                f.Close();
            });
            hq.DisplayPropertyPage(IntPtr.Zero);
            // The size after Open, 640 by 480, appears as the text of a Size.
            Assert.Equal("640, 480", shown);
            hq.Close();
        }

        [Fact]
        public void CgBrightnessSetInItsDialogReadsBackAndBrightensFrames()
        {
            IVideoDev card = Device("_DH_CG0");
            Assert.True(card.Open());
            int before = Brightness(NextFrame(card));
            // The first dialog reports the old value, 128, before setting 200, and a second dialog
            // reads 200 back.
            Assert.Equal((byte)128, Settings(card, "Brightness", (byte)200)["Brightness"]);
            Assert.Equal((byte)200, Settings(card)["Brightness"]);
            Assert.True(Brightness(NextFrame(card)) > before);
            card.Close();
        }

        [Fact]
        public void FcamBrightnessReadsBackInANewDialog()
        {
            IVideoDev fcam = Device("_FCAM_Camera_1");
            Assert.True(fcam.Open());
            // FCAM takes an int here, where the CG card above takes a byte.
            Settings(fcam, "Brightness", 200);
            Assert.Equal(200, Settings(fcam)["Brightness"]);
            fcam.Close();
        }

        [Fact]
        public void JaiWidthSetWhileStoppedSizesTheNextFrames()
        {
            IVideoDev jai = Device("_JAI_Camera_0");
            Assert.True(jai.Open());
            // Width reads 1024 before it is set to 640, and only the width changes, so the next
            // frame is 640 by 768.
            Assert.Equal(1024, Settings(jai, "Width", 640)["Width"]);
            Assert.Equal(new Size(640, 768), NextFrame(jai).Size);
            jai.Close();
            // Close let the camera go, so it cannot be opened again.
            Assert.False(jai.Open());
        }

        [Fact]
        public void SnapOneWhereTheDeviceHasIt()
        {
            IVideoDev card = Device("_DH_CG0");
            Assert.True(card.Open());
            Assert.Equal(new Size(768, 576), card.SnapOne().Size);
            card.Close();
            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
            // The HV device gives null from SnapOne, and the JAI device throws
            // NotSupportedException without being opened.
            Assert.Null(hv.SnapOne());
            hv.Close();
            Assert.Throws<NotSupportedException>(() => Device("_JAI_Camera_0").SnapOne());
        }

        [Fact]
        public void DeviceDialogsChooseAndShowSettings()
        {
            ToolDriver.Answer<VideoCaptureDeviceForm>(f =>
            {
                var list = (ListBox)f.Controls.Find("devicesList", true)[0];
                // The chooser shows the same seven devices, and index 3 is _HQ0 in the order
                // checked above.
                Assert.Equal(7, list.Items.Count);
                list.SelectedIndex = 3;
                ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
            });
            var form = new VideoCaptureDeviceForm();
            // The answered click closes the dialog with OK, and the chosen device is handed over
            // unopened.
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.IsType<HQDlaPro>(form.VideoDevice);
            Assert.False(form.VideoDevice.IsOpen());

            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
            object shown = null;
            ToolDriver.Answer<DevicePropertyForm>(f => { shown = ((PropertyGrid)f.Controls[0]).SelectedObject; f.Close(); });
            hv.DisplayPropertyPage(IntPtr.Zero);
            // The HV dialog's grid edits the device object itself.
            Assert.Same(hv, shown);
            hv.Close();
        }
    }
}

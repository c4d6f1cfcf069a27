using System;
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
            return (IDevInfoCollection)Activator.CreateInstance(typeof(IVideoDev).Assembly.GetType("TorraRix.DevInfoCollection"), true);
        }

        static IVideoDev Device(string name)
        {
            IDevInfoCollection devices = AllDevices();
            return devices.GetVideoDev(devices.GetVideoDevsInfo().Single(i => i.Name == name));
        }

        /// <summary>Starts the device, takes the next frame it delivers, and stops it.</summary>
        static Bitmap NextFrame(IVideoDev device)
        {
            Bitmap frame = null;
            var delivered = new ManualResetEventSlim();
            FrameEventHandler handler = (s, e) =>
            {
                if (delivered.IsSet || e.Image == null) return;
                frame = (Bitmap)e.Image.Clone();
                delivered.Set();
            };
            device.Frame += handler;
            device.StartSnap();
            Assert.True(device.IsSnap());
            Assert.True(delivered.Wait(5000), "no frame delivered");
            device.StopSnap();
            device.Frame -= handler;
            Assert.False(device.IsSnap());
            return frame;
        }

        /// <summary>Over whole periods of the moving test patterns, so the same for every frame.</summary>
        static int Brightness(Bitmap frame)
        {
            int sum = 0;
            for (int y = 0; y < 128; y += 2)
                for (int x = 0; x < 128; x += 2)
                    sum += frame.GetPixel(x, y).G;
            return sum;
        }

        static void SetProperty(object device, string name, object value)
        {
            TypeDescriptor.GetProperties(device)[name].SetValue(device, value);
        }

        [Fact]
        public void EveryListedDeviceDeliversFrames()
        {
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
            Assert.Equal(expected.Select(e => e.Item1), infos.Select(i => i.Name));
            for (int i = 0; i < infos.Length; i++)
            {
                IVideoDev device = devices.GetVideoDev(infos[i]);
                Assert.Equal(expected[i].Item2, device.GetType().Name);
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
            SetProperty(hv, "DesiredFrameSize", new Size(320, 256));
            Assert.Equal(new Size(320, 256), NextFrame(hv).Size);
            hv.Close();

            var hq = (HQDlaPro)Device("_HQ0");
            Assert.True(hq.Open());
            SetProperty(hq, "DesiredFrameSize", new Size(1280, 1024));
            Assert.Equal(new Size(1280, 1024), NextFrame(hq).Size);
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
            hq.setExposure(600);
            Assert.True(Brightness(NextFrame(hq)) > before);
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
        public void SnapOneWhereTheDeviceHasIt()
        {
            IVideoDev card = Device("_DH_CG0");
            Assert.True(card.Open());
            Assert.Equal(new Size(768, 576), card.SnapOne().Size);
            card.Close();
            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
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
                Assert.Equal(7, list.Items.Count);
                list.SelectedIndex = 3;
                ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
            });
            var form = new VideoCaptureDeviceForm();
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Assert.IsType<HQDlaPro>(form.VideoDevice);
            Assert.False(form.VideoDevice.IsOpen());

            IVideoDev hv = Device("_DH_HV0");
            Assert.True(hv.Open());
            object shown = null;
            ToolDriver.Answer<DevicePropertyForm>(f => { shown = ((PropertyGrid)f.Controls[0]).SelectedObject; f.Close(); });
            hv.DisplayPropertyPage(IntPtr.Zero);
            Assert.Same(hv, shown);
            hv.Close();
        }
    }
}

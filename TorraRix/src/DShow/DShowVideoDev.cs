/*
 * Wraps a named DirectShow capture device as a video device. Opening builds the capture object and
 * subscribes to its frames; closing stops it, unsubscribes and drops it. The wanted frame size is
 * stored here and applied when the device opens, or at once if it is already open. Each new frame
 * is forwarded unchanged through Frame.
 */
using System;
using System.Drawing;
using DirectShow;

namespace TorraRix.DShow
{
    /// <summary>
    /// DirectShow 视频采集设备
    /// </summary>
    internal class DShowVideoDev : IVideoDev
    {
        private readonly string name;
        private CaptureDevice device;
        private Size desiredFrameSize = new Size(640, 480);

        public DShowVideoDev(string name)
        {
            this.name = name;
        }

        public event FrameEventHandler Frame;

        /// <summary>
        /// 期望的分辨率，设备打开前后都可设置
        /// </summary>
        public Size DesiredFrameSize
        {
            get { return desiredFrameSize; }
            set
            {
                desiredFrameSize = value;
                if (device != null)
                {
                    device.FrameSize = value;
                }
            }
        }

        public bool Open()
        {
            if (device == null)
            {
                try
                {
                    device = new CaptureDevice(name) { FrameSize = desiredFrameSize };
                    device.NewFrame += device_NewFrame;
                }
                catch (ArgumentException)
                {
                    // A name the capture object rejects leaves the device unopened and returns
                    // false.
                    return false;
                }
            }
            return true;
        }

        public void Close()
        {
            if (device != null)
            {
                device.Stop();
                device.NewFrame -= device_NewFrame;
                // Clearing the reference makes IsOpen return false, and the other members do
                // nothing until Open runs again.
                device = null;
            }
        }

        public bool IsOpen()
        {
            return device != null;
        }

        public Bitmap SnapOne()
        {
            // Returns null when the device is not open.
            return device == null ? null : device.Grab();
        }

        public void StartSnap()
        {
            if (device != null)
            {
                device.Start();
            }
        }

        public void StopSnap()
        {
            if (device != null)
            {
                device.Stop();
            }
        }

        public bool IsSnap()
        {
            return device != null && device.IsRunning;
        }

        public void DisplayPropertyPage(IntPtr parent)
        {
            if (device != null)
            {
                device.ShowPropertyPage(parent);
            }
        }

        private void device_NewFrame(object sender, Bitmap frame)
        {
            if (Frame != null)
            {
                Frame(this, new SnapImageArgs(frame));
            }
        }
    }
}

// Stand-in for the system's DirectShow video capture devices (none on this machine): only what
// the program's DirectShow device calls. It lists a plain camera and an AVerMedia EZ Capture;
// a started device raises NewFrame with frames of a moving test pattern at its FrameSize.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;

namespace DirectShow
{
    public delegate void NewFrameHandler(object sender, Bitmap frame);

    public class CaptureDevice
    {
        private static readonly string[] names = { "USB Video Device", "AVerMedia EZ Capture" };

        /// <summary>The names of the video input devices.</summary>
        public static string[] VideoInputDevices()
        {
            return (string[])names.Clone();
        }

        private Thread capture;
        private volatile bool running;
        private int frame;

        public CaptureDevice(string name)
        {
            if (Array.IndexOf(names, name) < 0)
                throw new ArgumentException("No video input device is named " + name);
            Name = name;
        }

        public string Name { get; }

        public Size FrameSize { get; set; } = new Size(640, 480);

        public event NewFrameHandler NewFrame;

        public bool IsRunning { get { return running; } }

        public void Start()
        {
            if (running)
                return;
            running = true;
            capture = new Thread(() =>
            {
                while (running)
                {
                    NewFrameHandler handler = NewFrame;
                    if (handler != null)
                        handler(this, Grab());
                    Thread.Sleep(40);
                }
            }) { IsBackground = true };
            capture.Start();
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>One frame: vertical bars moving right.</summary>
        public Bitmap Grab()
        {
            Size size = FrameSize;
            var image = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
            BitmapData data = image.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.WriteOnly, image.PixelFormat);
            byte[] row = new byte[data.Stride];
            int shift = Interlocked.Increment(ref frame) * 4;
            for (int x = 0; x < size.Width; x++)
                row[3 * x] = row[3 * x + 1] = row[3 * x + 2] = (byte)(((x + shift) & 127) + 64);
            for (int y = 0; y < size.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            image.UnlockBits(data);
            return image;
        }

        /// <summary>The device's own settings page.</summary>
        public void ShowPropertyPage(IntPtr parent)
        {
            using (var page = new Form { Text = Name })
            {
                page.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = this });
                page.ShowDialog(Control.FromHandle(parent));
            }
        }
    }
}

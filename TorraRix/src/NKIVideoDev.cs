/*
 * Defines the contract for a capture device: open and close, a single snap that returns a Bitmap,
 * continuous snapping reported through the Frame event, and a property page. It also defines
 * VideoDevInfo, which lists a device, and SnapImageArgs, which carries each frame to Frame
 * handlers.
 */
using System;
using System.Drawing;

namespace TorraRix
{
    public interface IVideoDev
    {
        bool Open();

        void Close();

        bool IsOpen();

        Bitmap SnapOne();

        void StartSnap();

        void StopSnap();

        bool IsSnap();

        void DisplayPropertyPage(IntPtr parent);

        event FrameEventHandler Frame;
    }

    public struct VideoDevInfo
    {
        public string Name;

        public int Index;

        /// <summary>
        /// DevInfoCollection.GetVideoDev forwards an open request to this collection.
        /// </summary>
        public IDevInfoCollection dic;
    }

    public class SnapImageArgs : EventArgs
    {
        private Bitmap img;

        public SnapImageArgs(Bitmap img)
        {
            this.img = img;
        }

        public Bitmap Image
        {
            get
            {
                return this.img;
            }
            set
            {
                this.img = value;
            }
        }
    }

    public delegate void FrameEventHandler(object sender, SnapImageArgs e);
}

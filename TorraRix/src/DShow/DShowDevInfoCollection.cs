/*
 * Lists DirectShow video input devices by name and builds a device for an entry from this list.
 * The AVerMedia class is used when the name matches, and the generic DirectShow class otherwise.
 * When no devices are found it returns null, not an empty array.
 */
using DirectShow;

namespace TorraRix.DShow
{
    /// <summary>
    /// DirectShow 视频输入设备列表；AVerMedia EZ Capture 采集卡用它自己的设备类
    /// </summary>
    internal class DShowDevInfoCollection : IDevInfoCollection
    {
        public const string AVerMediaEZCapture = "AVerMedia EZ Capture";

        public VideoDevInfo[] GetVideoDevsInfo()
        {
            string[] names = CaptureDevice.VideoInputDevices();
            if (names.Length == 0)
            {
                return null;
            }
            VideoDevInfo[] vdis = new VideoDevInfo[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                vdis[i].dic = this;
                vdis[i].Index = i;
                vdis[i].Name = names[i];
            }
            return vdis;
        }

        public IVideoDev GetVideoDev(VideoDevInfo vdi)
        {
            if (vdi.dic != this)
            {
                return null;
            }
            // Only an exact, case-sensitive name match picks the AVerMedia class.
            if (vdi.Name == AVerMediaEZCapture)
            {
                return new AVerMediaEZCaptureVideo(vdi.Name);
            }
            return new DShowVideoDev(vdi.Name);
        }
    }
}

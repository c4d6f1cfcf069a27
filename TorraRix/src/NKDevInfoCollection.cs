/*
 * Merges the device lists of several device-info collections into one array and sends each open
 * request back to the collection that listed the device.
 */
using System.Collections.Generic;

namespace TorraRix
{
    public interface IDevInfoCollection
    {
        VideoDevInfo[] GetVideoDevsInfo();
        IVideoDev GetVideoDev(VideoDevInfo vdi);
    }

    class DevInfoCollection : IDevInfoCollection
    {
        List<IDevInfoCollection> devInfoCollecs = new List<IDevInfoCollection>();

        public DevInfoCollection()
        {
            // The order of these Add calls sets the order in which devices appear in
            // GetVideoDevsInfo's result.
            devInfoCollecs.Add(new TorraRix.DShow.DShowDevInfoCollection());
            devInfoCollecs.Add(new HVDevInfoCollection());
            devInfoCollecs.Add(new HQDevInfoCollection());
            devInfoCollecs.Add(new DHCGCardInfoCollection());
            devInfoCollecs.Add(new FCAMDevInfoCollection());
            devInfoCollecs.Add(new JAIDevInfoCollection());
        }

        public virtual VideoDevInfo[] GetVideoDevsInfo()
        {
            List<VideoDevInfo> vdis = new List<VideoDevInfo>();
            foreach (IDevInfoCollection i in this.devInfoCollecs)
            {
                VideoDevInfo[] infos = i.GetVideoDevsInfo();
                // A collection that returns null adds nothing instead of failing the whole merge.
                if (infos != null)
                    for (int j = 0; j < infos.Length; j++)
                    {
                        vdis.Add(infos[j]);
                    }
            }
            return vdis.ToArray();
        }

        public virtual IVideoDev GetVideoDev(VideoDevInfo vdi)
        {
            // dic names the collection that produced the entry; this test stops a call from
            // recursing into itself and makes such an entry yield null.
            if (vdi.dic != this)
            {
                return vdi.dic.GetVideoDev(vdi);
            }
            return null;
        }
    }
}

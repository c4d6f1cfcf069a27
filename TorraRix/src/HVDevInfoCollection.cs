/*
 * Lists the cameras reported by HVGetDeviceTotal as VideoDevInfo entries tagged with this
 * collection. It turns back into DH_HVDevice objects only those entries it produced itself.
 */
using System;

namespace TorraRix
{
	class HVDevInfoCollection :IDevInfoCollection
	{

		public VideoDevInfo[] GetVideoDevsInfo()
		{
			int nDevCount = 0;
			HVSTATUS res = DHHVImport.HVGetDeviceTotal(ref nDevCount);
			if (res == HVSTATUS.STATUS_OK && nDevCount != 0)
			{
				VideoDevInfo[] VideoInfolst = new VideoDevInfo[nDevCount];
				for (int i = 0; i < nDevCount; i++)
				{
					VideoInfolst[i] = new VideoDevInfo();
					VideoInfolst[i].dic = this;
					VideoInfolst[i].Index = i;
					VideoInfolst[i].Name = "_DH_HV" + i.ToString() ;
				}
				return VideoInfolst;
			}
			else
			{
				// Returns null both when the count query fails and when it reports zero devices.
				return null;
			}
		}

		public IVideoDev GetVideoDev(VideoDevInfo vdi)
		{
			if (vdi.dic == this)
			{				
				// Index counts from 0, so the first listed device opens as device number 1.
				return new DH_HVDevice(vdi.Index + 1);
			}
			else
			{
				return null;
			}
		}
	}
}

/*
 * Lists HQ capture devices by opening a temporary HQDlaPro, asking the driver for the device count
 * and building one VideoDevInfo per device. GetVideoDev turns an entry from this collection back
 * into a device.
 */
using System;

namespace TorraRix
{
	/// <summary>
	/// 封装HQ公司的视频设备信息
	/// 与HQDlaPro配合使用
	/// </summary>
	internal class HQDevInfoCollection : IDevInfoCollection
	{
		/// <summary>
		/// 获得HQ视频设备信息的集合
		/// </summary>
		/// <returns></returns>
		public VideoDevInfo[] GetVideoDevsInfo()
		{
			#region 获得视频设备数
			HQDlaPro hq = new HQDlaPro();
			if (hq.Open()&&hq.HANDLE!=IntPtr.Zero)
			{
				int devCount=0;
				HQDlaImport.HqDLGetTotalDeviceNum(hq.HANDLE,ref devCount);
				VideoDevInfo[] vdis=new VideoDevInfo[devCount];
				for (int i =0 ; i<devCount;i++)
				{
					vdis[i]=new VideoDevInfo();
					vdis[i].dic=this;
					vdis[i].Index=i;
					vdis[i].Name="_HQ"+i.ToString();
				}
				hq.Close();
				return vdis;
			}
			// Null when the device cannot be opened or yields no handle.
			return null;
			#endregion
		}

		/// <summary>
		///  获得VideoDevInfo对应的视频设备
		/// </summary>
		/// <param name="vdi"></param>
		/// <returns></returns>
		public IVideoDev GetVideoDev(VideoDevInfo vdi)
		{
			// Only entries built by this collection are accepted. The device gets Index+1, so
			// entry 0 is opened as index 1.
			if(vdi.dic==this)
				return new HQDlaPro(vdi.Index+1);
			return null;
		}

	}
}

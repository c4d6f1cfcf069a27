/*
 * Lists JAI cameras through a temporary factory and builds one VideoDevInfo per camera, each
 * tagged with this collection. GetVideoDev later turns such an entry into a JAIDevice, which opens
 * its own factory and picks the camera by the same index.
 */
using System;
using Jai_FactoryDotNET;

namespace TorraRix
{
    /// <summary>
    /// 封装Jai 摄像头信息
    /// </summary>
    public class JAIDevInfoCollection : IDevInfoCollection 
    {
        /// <summary>
        /// 获得JAI的摄像头信息集合
        /// </summary>
        /// <returns></returns>
        public VideoDevInfo[] GetVideoDevsInfo()
        {
            #region 1、加载驱动，遍历摄像头，枚举相应VideoDevInfo
            Jai_FactoryDotNET.CFactory _myFactory = new Jai_FactoryDotNET.CFactory();
            _myFactory.Open("");
            // Only the GigE driver is searched, as JAIDevice also does, so Index points at the
            // same camera as long as the list has not changed between the two scans.
            _myFactory.UpdateCameraList(Jai_FactoryDotNET.CFactory.EDriverType.GevDriver);
            if (_myFactory.CameraList.Count > 0)
            {
                VideoDevInfo[] VideoDevInfos = new VideoDevInfo[_myFactory.CameraList.Count];
                for (int i = 0; i < _myFactory.CameraList.Count; i++)
                {
                    VideoDevInfos[i] = new VideoDevInfo();
                    VideoDevInfos[i].dic = this;
                    VideoDevInfos[i].Index = i;
                    VideoDevInfos[i].Name = "_JAI_Camera_" + i.ToString();
                }
                _myFactory.Close();
                return VideoDevInfos;
            }
            else
            {
                _myFactory.Close();
                // With no cameras the result is null rather than an empty array; the factory is
                // closed on both paths.
                return null;
            }
            #endregion
        }

        /// <summary>
        /// 获得VideoDevInfo对应的JAI视频设备
        /// </summary>
        /// <param name="vdi"></param>
        /// <returns></returns>
        public IVideoDev GetVideoDev(VideoDevInfo vdi)
        {
            if (vdi.dic == this)
                return new JAIDevice(vdi.Index);
            else
                return null;
        }
    }
}

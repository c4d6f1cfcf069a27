using System;
using System.Runtime.InteropServices;

namespace TorraRix
{
    /// <summary>
    /// HQ 采集设备接口；返回 0 表示成功
    /// </summary>
    internal class HQDlaImport
    {
        const string HQ = "HQDla.dll";

        [DllImport(HQ)] public static extern int BeginDevice(string name, ref int numVideoDev, ref CapInfoStruct capInfo, ref IntPtr handle);
        [DllImport(HQ)] public static extern int CloseDevice(ref IntPtr handle);
        [DllImport(HQ)] public static extern int HqDLGetTotalDeviceNum(IntPtr handle, ref int count);
        [DllImport(HQ)] public static extern int SetCaptureInfo(IntPtr handle, ref CapInfoStruct capInfo);
        [DllImport(HQ)] public static extern int GetRawFrame(IntPtr handle, ref CapInfoStruct capInfo, IntPtr dest);
    }
}

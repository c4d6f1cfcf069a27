/*
 * Declares the HV camera status codes and model numbers. It also binds, through P/Invoke, the
 * camera library's entry points and a Bayer-to-RGB converter from a separate library. Each camera
 * call returns its native status mapped straight onto HVSTATUS. The camera calls after
 * BeginHVDevice take the IntPtr handle that BeginHVDevice fills in.
 */
using System;
using System.Runtime.InteropServices;

namespace TorraRix
{
    /// <summary>
    /// 大恒 HV 系列摄像机的状态码
    /// </summary>
    internal enum HVSTATUS
    {
        /// <summary>
        /// Among the listed codes, success is zero and failures are negative. A returned code that
        /// is not listed still converts to HVSTATUS as a plain number.
        /// </summary>
        STATUS_OK = 0,
        STATUS_NO_DEVICE_FOUND = -1,
        STATUS_DEVICE_HANDLE_INVALID = -2,
        STATUS_PARAMETER_INVALID = -12,
    }

    /// <summary>
    /// 摄像机型号：名称中的数字即型号编号（DH_HVDevice 按名称中的 50、51 区分增益范围）
    /// </summary>
    internal enum HVTYPE
    {
        /// <summary>
        /// Members take implicit values counting up from zero, so each value equals the number in
        /// its name; TYPE50, for example, is 50.
        /// </summary>
        TYPE00, TYPE01, TYPE02, TYPE03, TYPE04, TYPE05, TYPE06, TYPE07, TYPE08, TYPE09,
        TYPE10, TYPE11, TYPE12, TYPE13, TYPE14, TYPE15, TYPE16, TYPE17, TYPE18, TYPE19,
        TYPE20, TYPE21, TYPE22, TYPE23, TYPE24, TYPE25, TYPE26, TYPE27, TYPE28, TYPE29,
        TYPE30, TYPE31, TYPE32, TYPE33, TYPE34, TYPE35, TYPE36, TYPE37, TYPE38, TYPE39,
        TYPE40, TYPE41, TYPE42, TYPE43, TYPE44, TYPE45, TYPE46, TYPE47, TYPE48, TYPE49,
        TYPE50, TYPE51, TYPE52, TYPE53, TYPE54, TYPE55, TYPE56, TYPE57, TYPE58, TYPE59,
        TYPE60, TYPE61,
    }

    /// <summary>
    /// 大恒 HV 系列摄像机接口
    /// </summary>
    internal class DHHVImport
    {
        /// <summary>
        /// Every camera binding names this one library, which is loaded from the DLL search path on
        /// the first call.
        /// </summary>
        const string HV = "HVDAILT.dll";

        [DllImport(HV)] public static extern HVSTATUS BeginHVDevice(int nDevice, ref IntPtr pHandle);
        [DllImport(HV)] public static extern HVSTATUS EndHVDevice(IntPtr hhv);
        [DllImport(HV)] public static extern HVSTATUS HVGetDeviceTotal(ref int pNumbers);
        [DllImport(HV)] public static extern HVSTATUS HVGetDeviceInfo(IntPtr hhv, HV_DEVICE_INFO param, IntPtr pContext, ref int pSize);
        [DllImport(HV)] public static extern HVSTATUS HVSetSnapMode(IntPtr hhv, HV_SNAP_MODE mode);
        [DllImport(HV)] public static extern HVSTATUS HVSetSnapSpeed(IntPtr hhv, HV_SNAP_SPEED speed);
        [DllImport(HV)] public static extern HVSTATUS HVSetResolution(IntPtr hhv, HV_RESOLUTION resolution);
        [DllImport(HV)] public static extern HVSTATUS HVSetOutputWindow(IntPtr hhv, int nXStart, int nYStart, int nWidth, int nHeight);
        [DllImport(HV)] public static extern HVSTATUS HVDeviceMemRead(IntPtr hhv, int nOffset, IntPtr pBuffer, int nLength);
        [DllImport(HV)] public static extern HVSTATUS HVDeviceMemWrite(IntPtr hhv, int nOffset, IntPtr pBuffer, int nLength);
        [DllImport(HV)] public static extern HVSTATUS HVAECControl(IntPtr hhv, int nCtrlCode, int value);
        [DllImport(HV)] public static extern HVSTATUS HVAGCControl(IntPtr hhv, int nChannel, int value);
        [DllImport(HV)] public static extern HVSTATUS HVADCControl(IntPtr hhv, int nCtrlCode, int value);
        [DllImport(HV)] public static extern HVSTATUS HVOpenSnap(IntPtr hhv, ContinueCallback callback, IntPtr pParam);
        [DllImport(HV)] public static extern HVSTATUS HVStartSnap(IntPtr hhv, ref IntPtr ppBuffer, int nSum);
        [DllImport(HV)] public static extern HVSTATUS HVStopSnap(IntPtr hhv);
        [DllImport(HV)] public static extern HVSTATUS HVCloseSnap(IntPtr hhv);

        /// <summary>
        /// Each ref byte parameter takes the first element of an array. The marshaller pins the
        /// array for the call and passes a pointer to its data, so every buffer must already be
        /// large enough for the frame size given.
        /// </summary>
        [DllImport("Raw2Rgb.dll")]
        public static extern void ConvertBayer2Rgb(ref byte pDest, ref byte pSrc, int nWidth, int nHeight, HV_BAYER_CONVERT_TYPE cvtype,
            ref byte pLutR, ref byte pLutG, ref byte pLutB, bool bFlip, HV_BAYER_LAYOUT layout);
    }
}

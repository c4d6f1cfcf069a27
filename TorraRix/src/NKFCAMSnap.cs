/*
 * Declares structs, enums and a delegate shaped for exchanging camera data with native code:
 * capture parameters and buffers, device-info queries, Bayer layouts, video standards, exposure
 * and gain controls, and snap modes and speeds. Nothing here calls any code. The types only fix
 * field order, packing and enum integers, so these must stay as declared for the native side to
 * read them correctly.
 */
using System;
using System.Runtime.InteropServices;

namespace TorraRix
{
    #region CameraDeclareDLL interface

    /// <summary>
    /// Pack = 1 leaves no padding, so expTime sits at offset 1 and the struct takes 9 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct camParam
    {
        public byte flag;
        public Int32 expTime;
        public byte resolution;
        public byte snapSpeed;
        public byte adLevel;
        public byte gain;
    }
    /// <summary>
    /// The ByValArray fields are marshaled inline as fixed runs of SizeConst bytes, so each array
    /// must be allocated with exactly that length before marshaling.
    /// </summary>
    internal struct CapInfoStruct
    {
        /// <summary>
        /// Buffer is a raw pointer, and its size follows the process bitness.
        /// </summary>
        public IntPtr Buffer;
        public UInt32 Height;
        public UInt32 Width;
        public UInt32 OffsetX;
        public UInt32 OffsetY;
        public UInt32 Exposure;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Gain;
        public byte Control;
        public byte InternalUse;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ColorOff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Reserved;
    }
    internal enum CValueType
    {
        Brightness,
        Contrast,
        Saturation,
        Chroma,
        Exposure,
        Gain
    }
    internal enum HVCameraClass
    {
        /// <summary>
        /// FakeCamera is -1, and the real camera slots are numbered 0 to 3.
        /// </summary>
        FakeCamera = -1,
        Camera1 = 0,
        Camera2 = 1,
        Camera3 = 2,
        Camera4 = 3
    }

    internal enum HV_RESOLUTION
    {
        RES_MODE0,
        RES_MODE1,
        RES_MODE2,
        RES_MODE3
    }
    internal enum HV_SNAP_MODE
    {
        CONTINUATION,
        TRIGGER,
        TRIGGER_EDGE,
        TRIGGER_LEVEL
    }
    internal struct HV_SNAP_INFO
    {
        IntPtr hhv;
        int nDevice;
        int nIndex;
        IntPtr pParam;
    }
    internal enum HV_ADC_LEVEL
    {
        ADC_LEVEL0,
        ADC_LEVEL1,
        ADC_LEVEL2,
        ADC_LEVEL3
    }
    /// <summary>
    /// The values are explicit and skip 5 and 7 to 10, so the members cannot be treated as a
    /// contiguous range.
    /// </summary>
    internal enum HV_DEVICE_INFO
    {
        DESC_DEVICE_TYPE = 0,
        DESC_RESOLUTION = 1,
        DESC_DEVICE_MARK = 2,
        DESC_DEVICE_SERIESNUM = 3,
        DESC_DEVICE_BLANKSIZE = 4,
        DESC_DEVICE_HARDWARE_VERSION = 6,
        DESC_DEVICE_BAYER_LAYOUT = 11
    }
    internal enum HV_BAYER_LAYOUT
    {
        /// <summary>
        /// Numbering starts at 1, so BAYER_GR is 2, BAYER_BG 3 and BAYER_RG 4, and 0 is not a
        /// member.
        /// </summary>
        BAYER_GB = 1, // ...| B | Gb | ...  
        // ...| R | Gr |... 
        BAYER_GR,                 // ...| Gr | R | ... 
        // ...| B | Gb |...  
        BAYER_BG,                 // ...| B | Gb | ...  
        // ...| R | Gr |... 
        BAYER_RG  // ...| R | Gr | ... 
        // ...| B | Gb |...  
    }
    internal enum VideoStandard
    {
        /// <summary>
        /// Each non-zero member is a single distinct bit, so standards can be combined with | and
        /// tested with &amp;; for example NTSC_M | PAL_B is 0x11, and None means no bit is set.
        /// </summary>
        VideoStandard_None = 0x00000000,
        VideoStandard_NTSC_M = 0x00000001,
        VideoStandard_NTSC_M_J = 0x00000002,
        VideoStandard_NTSC_433 = 0x00000004,
        VideoStandard_PAL_B = 0x00000010,
        VideoStandard_PAL_D = 0x00000020,
        VideoStandard_PAL_H = 0x00000080,
        VideoStandard_PAL_I = 0x00000100,
        VideoStandard_PAL_M = 0x00000200,
        VideoStandard_PAL_N = 0x00000400,
        VideoStandard_PAL_60 = 0x00000800,
        VideoStandard_SECAM_B = 0x00001000,
        VideoStandard_SECAM_D = 0x00002000,
        VideoStandard_SECAM_G = 0x00004000,
        VideoStandard_SECAM_H = 0x00008000,
        VideoStandard_SECAM_K = 0x00010000,
        VideoStandard_SECAM_K1 = 0x00020000,
        VideoStandard_SECAM_L = 0x00040000,
        VideoStandard_SECAM_L1 = 0x00080000
    }
    internal enum HV_AEC_CONTROL
    {
        AEC_EXPOSURE_TIME = 0x0001,
        AEC_SHUTTER_SPEED = 0x0002,
        AEC_SHUTTER_UNIT = 0x0003
    }
    internal enum HV_AGC_CONTROL
    {
        /// <summary>
        /// The per-channel gains are 0x0010 to 0x0013, while the overall AGC_GAIN is 0x0002.
        /// </summary>
        AGC_GAIN_RED_CHANNEL = 0x0010,
        AGC_GAIN_GREEN_CHANNEL1 = 0x0011,
        AGC_GAIN_GREEN_CHANNEL2 = 0x0012,
        AGC_GAIN_BLUE_CHANNEL = 0x0013,
        AGC_GAIN = 0x0002
    }
    //曝光时间单位为无符号整数，AEC_SHUTTER_UNIT用来设置曝光时间的单位
    internal enum HV_SHUTTER_UNIT
    {
        /// <summary>
        /// The unit scales the unsigned exposure value; for example, 20 with SHUTTER_MS means 20
        /// ms.
        /// </summary>
        SHUTTER_US,
        SHUTTER_MS,
        SHUTTER_S
    }

    internal delegate void ContinueCallback(ref HV_SNAP_INFO snapInfo);//实时抓图回调函数
    internal enum HV_SNAP_SPEED
    {
        //正常速度连续抓拍，
        NORMAL_SPEED,
        //完整填满抓拍，
        HIGH_SPEED
    }

    #endregion CameraDeclareDLL interface
}

/*
 * Declares managed entry points into the native CGVideo.dll and CGVidEx.dll capture libraries, the
 * enums and structs that mirror their parameter types, and two helpers that check a CGSTATUS.
 * BeginCGCard writes a card handle through its ref argument, and that integer is the hcg taken by
 * the other card calls and by EndCGCard. Every card call returns a CGSTATUS; CG_SUCCESS reduces it
 * to a bool, and CG_Verify reports a failure in a message box. Nothing here throws on a failed
 * status, so callers must test the result themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorraRix
{
    class DHCardImport
    {
        /// <summary>
        /// Each library is loaded by name on the first call into it; if it cannot be found, that
        /// call throws DllNotFoundException instead of returning a CGSTATUS.
        /// </summary>
        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS BeginCGCard(int nDevice, ref int hcg);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS EndCGCard(int hcg);

        /// <summary>
        /// bool parameters are marshaled as a 4-byte Win32 BOOL by default, so bEnable reaches the
        /// library as 0 or 1.
        /// </summary>
        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGCapture(int hcg, bool bEnable);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGCaptureShot(int hcg);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetInputWindow(int hcg, int nsStartX, int nStartY, int nWidth, int nHeight);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetOutputWindow(int hcg, int nStartX, int nStartY, int nWidth, int nHeight);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetVideoFormat(int hcg, VIDEO_FORMAT format);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetVideoStandard(int hcg, VIDEO_STANDARD mode);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetDelay(int hcg, int nXDelay, int nYDelay);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetScanMode(int hcg, VIDEO_SCAN mode);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetVideoSource(int hcg, VIDEO_SOURCE source);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGAdjustVideo(int hcg, VIDEO_ADJUST_PARAM param, byte byValue);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGWaitEvenVSync(int hcg);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGWaitOddVSync(int hcg);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGGetStaticMem(ref int pPages);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetStaticMem(int dwPages);

        /// <summary>
        /// The handle written through pHandle is the value CGStaticMemUnlock takes, and ppLineAddr
        /// receives an address held in a 32-bit int.
        /// </summary>
        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGStaticMemLock(int dwStartOffset, int dwLength, ref int pHandle, ref int ppLineAddr);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGStaticMemUnlock(int handle);

        /// <summary>
        /// wIntervSyncs and wSum are Int16, so no value above 32767 can be passed.
        /// </summary>
        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSnapShot(int hcg, Int32 dwMemOffset, Int16 wIntervSyncs, bool bInterline, Int16 wSum);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGStartSnap(int hcg, Int32 dwMemOffset, bool bInterline, Int16 wSum);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGGetSnappingNumber(int hcg, ref Int32 pNumber);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGStopSnap(int hcg);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGEnableMask(int hcg, Int32 bEnable);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetPixelMask(int hcg, Int32 x, Int32 y, Int32 bEnable);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGGetCardType(int hcg, ref CGTYPE pType);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGGetCardTotal(ref Int32 pNumber);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGLoadCFGFile(int hcg, ref int filename);

        /// <summary>
        /// Declared to return IntPtr rather than string, so the marshaler neither copies nor frees
        /// the native text; CG_Verify converts it with PtrToStringAnsi.
        /// </summary>
        [DllImport("CGVideo.dll")]
        public static extern IntPtr CGGetErrorString(CGSTATUS status);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGCommand(int hcg, CG_COMMAND_CODE CommandCode, Int32 pContext, Int32 pLength);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGVideoPresent(int hcg, ref Int32 pStatus);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSetPLLFrequency(int hcg, byte byValue);

        [DllImport("CGVideo.dll")]
        public static extern CGSTATUS CGSelectCryOSC(int hcg, CRY_OSC mode);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGCaptureEx(int hcg, int hwnd, bool bEnable);

        /// <summary>
        /// With ref byte, only the address of the array element is passed, not the array length, so
        /// the destination array must already be large enough for everything the routine writes.
        /// </summary>
        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGDataTransform(ref byte pDestBuf, int pSrcBuf,
            int nWidth, int nHeight, int nBitCount, bool bVerFlip);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGDataInterchange(ref byte pDestBuf, ref byte pSrcBuf,
            int nWidth, int nHeight, int nBitCount, INTERCHANGE_TYPE mode);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGGetDisplayBits(int hDC,
            int nLeft, int nWidth, int nHeight, ref Int32 nBitCount, ref byte pImageBuffer);

        /// <summary>
        /// The delegate is turned into a native function pointer, so the managed delegate object
        /// must stay referenced for as long as the library may call it, or the garbage collector
        /// can reclaim it.
        /// </summary>
        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGOpenSnapEx(int hcg,
            [In] SNAP_PROC lpSnapFunc,
            IntPtr pParam);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGStartSnapEx(int hcg, int dwMemOffset,
            bool bInterlace, short wSum);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGStopSnapEx(int hcg);

        [DllImport("CGVidEx.dll")]
        public static extern CGSTATUS CGCloseSnapEx(int hcg);



        /// <summary>
        /// Only CG_OK counts as success; every other value, including integers not declared in
        /// CGSTATUS, yields false.
        /// </summary>
        public static bool CG_SUCCESS(CGSTATUS nStatus)
        {
            if (nStatus == CGSTATUS.CG_OK)
                return true;
            else
                return false;
        }

        /// <summary>
        /// On success it does nothing; on failure it shows a modal message and then returns
        /// normally, so the caller keeps running after the error.
        /// </summary>
        public static void CG_Verify(CGSTATUS status)
        {
            if ((status) != CGSTATUS.CG_OK)
            {
                // PtrToStringAnsi copies the ANSI text up to its first null byte.
                MessageBox.Show(Marshal.PtrToStringAnsi(DHCardImport.CGGetErrorString(status)));
            }
        }

        ///////// 枚举类型
        //定制输入的视频信号类型
        public enum VIDEO_SOURCE_TYPE
        {
            /// <summary>
            /// Members without explicit values are numbered from 0 in declaration order, here 0, 1
            /// and 2, so reordering members of any enum below changes the integers sent to the
            /// native library.
            /// </summary>
            COMPOSITE_VIDEO = 0,	// 复合视频信号
            S_VIDEO,				// S-VIDEO信号
            COMPONENT_VIDEO		// 分开的彩色分量： Y/Cr/Cb（OR Y/R-Y/B-Y)
        }

        //VIDEO控制命令
        public enum CG_COMMAND_CODE
        {
            /// <summary>
            /// CMD_RESERVED0 through CMD_RESERVED2 are passed to CGCommand as 0, 1 and 2.
            /// </summary>
            CMD_RESERVED0,
            CMD_RESERVED1,
            CMD_RESERVED2,
        }


        //色度滤波和亮度滤波
        public enum LUMA_PARAM
        {
            LUMA_CHROMA_TRAP = 0,	// 亮度信号中色度分量的滤波
        }

        //BT.656－伽玛值矫正选择
        public enum GAMMA_CORR
        {
            NO_GAMMACORR,						// 不使用伽玛矫正
            Y_GAMMACORR,						// 亮度信号使用
            UV_GAMMACORR,						// 彩色分量使用
            YUV_GAMMACORR						// 亮度分量和彩色分量都使用
        }

        //隔行扫描还是逐行扫描
        public enum VIDEO_SCAN
        {
            /// <summary>
            /// CGSetScanMode receives Frame as 0 and FIELD as 1.
            /// </summary>
            Frame,								// 整帧
            FIELD								// 场
        }
        //镜像函数指定的镜像方向
        public enum MIRROR_DIRECTION
        {
            HOR_DIR,								// 水平方向
            VERT_DIR								// 垂直方向
        }

        //插行函数指定的取行标志
        public enum INTERCHANGE_TYPE
        {
            HOR_ODD_COLUMN,						//取水平方向奇列
            HOR_EVEN_COLUMN,						//取水平方向偶列
            VERT_ODD_ROW,							//取垂直方向奇行
            VERT_EVEN_ROW,							//取垂直方向偶行
            VERT_DOUBLE							//垂直方向插行
        }

        //视频采集的图像调节参数
        public enum VIDEO_ADJUST_PARAM
        {
            /// <summary>
            /// Numbering starts at 1, so Contrast is 2, Hue 3 and Saturation 4, and 0 is not a
            /// member.
            /// </summary>
            Brightness = 1,						// 亮度
            Contrast,								// 对比度
            Hue,									// 色调
            Saturation								// 饱和度
        }


        //视频帧插行模式选择
        public enum EXT_VIDEO_OUTPUT
        {
            EXT_VOUT_MODE,                   // 视频输出模式
            EXT_VOUT_SOURCE,					// 视频帧存输出的源
            EXT_VOUT_CYCLE_LENGTH,				// 输出通路插值的循环长度
            EXT_VOUT_CYCLE_SOURCE				// 输出插值的循环源（帧存，输入，系统）
        }

        //视频制式选择
        public enum VIDEO_STANDARD
        {
            /// <summary>
            /// CGSetVideoStandard receives PAL as 0 and NTSC as 1.
            /// </summary>
            PAL,									// PAL制式
            NTSC									// NTSC制式
        }
        //视频图像格式
        public enum VIDEO_FORMAT
        {
            /// <summary>
            /// The formats run from YUV422 = 0 to Limited8Bit = 6.
            /// </summary>
            YUV422,								// YUV422数据格式
            RGB888,								// RGB888数据格式
            RGB565,								// RGB565数据格式
            RGB555,								// RGB555数据格式
            RGB8888,								// RGB8888数据格式
            All8Bit,								// 原始8位图像格式
            Limited8Bit							// 限定8位图像格式
        }

        //定制的板卡类型
        public enum CGTYPE
        {
            /// <summary>
            /// CGGetCardType writes one of these through its ref argument, numbered 0 for CG300TYPE
            /// to 7 for QP300TYPE.
            /// </summary>
            CG300TYPE,
            CG400TYPE,
            CG410TYPE,
            VT121TYPE,
            VT120TYPE,
            VT123TYPE,
            VT142TYPE,
            QP300TYPE
        }

        //板卡信息请求
        public enum BOARD_INFO
        {
            BOARD_TYPE = 0,				// 板卡类型
            BOARD_SERIALNUM = 1,			// 板卡系列号
            BOARD_SUB_DEVICE = 2,			// 板卡子设备类型
            BOARD_FIRMWARE_VERSION = 3			// 板卡固件版本
        }

        //时钟源晶振频率类型
        public enum CRY_OSC
        {
            /// <summary>
            /// CGSelectCryOSC receives CRY_OSC_35M as 0 and CRY_OSC_28M as 1.
            /// </summary>
            CRY_OSC_35M,							// 35 MHZ
            CRY_OSC_28M							// 28 MHZ
        }


        ///////// 结构类型定义
        public delegate int SNAP_PROC(ref SNAP_INFO sf);//回调函数

        //抓图返回的信息
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SNAP_INFO
        {
            /// <summary>
            /// Pack = 1 removes padding between fields. pParam is an IntPtr, so the struct takes 16
            /// bytes in a 32-bit process and 20 in a 64-bit one.
            /// </summary>
            public int hcg;
            public int nDevice;				// 设备号
            public int nNumber;				// 抓取图像的次数
            public IntPtr pParam;			// 用户指针
        }

        //外设信息
        public struct VIDEO_SOURCE
        {
            /// <summary>
            /// The struct uses default sequential layout and is passed by value to CGSetVideoSource
            /// as two 4-byte fields, the enum followed by nIndex.
            /// </summary>
            public VIDEO_SOURCE_TYPE type;          // 指定输入视频输入信号
            public int nIndex;
        }
        //状态枚举类型
        public enum CGSTATUS
        {
            /// <summary>
            /// Zero is the only success code and the declared errors run from -1 to -30; the
            /// helpers above compare against CG_OK only.
            /// </summary>
            CG_OK = 0,


            CG_ALLOCATE_DEVICE_MEMORY_ERROR = -1,
            CG_LOCK_DEVICE_MEMORY_ERROR = -2,
            CG_ACCESS_DEVICE_MEMORY_DENIED = -3,
            CG_PARAMETER_INVALID = -4,
            CG_NOT_SUPPORT_INTERFACE = -5,
            CG_OPEN_DRIVER_FAILED = -6,
            CG_CARD_HANDLE_INVALID = -7,
            CG_NO_CARD_FOUND = -8,
            CG_HW_MAP_MEMORY_ERROR = -9,
            CG_NOT_ENOUGH_SYSTEM_MEMORY = -10,
            CG_HW_INIT_ERROR = -11,
            CG_PARAMETER_OUT_OF_BOUND = -12,
            CG_HW_INIT_I2C_ERROR = -13,
            CG_HW_INIT_AD_ERROR = -14,
            CG_HW_BOARD_TYPE_ERROR = -15,
            CG_SNAP_SHOT_TIME_OUT = -16,
            CG_INIT_DDRAW_ERROR = -17,
            CG_IN_WORK = -18,
            CG_NOT_START_CAPTURE = -19,
            CG_NOT_START_CAPTURE_EX = -20,
            CG_NOT_START_SNAP = -21,
            CG_NOT_START_SNAP_EX = -22,
            CG_NOT_OPEN_SNAP_EX = -23,
            CG_VIDEO_FORMAT_INVALID = -24,
            CG_NOT_SUPPORT_CARD_TYPE = -25,
            CG_FILE_CREATE_ERROR = -26,
            CG_FILE_INVALID = -27,
            CG_VGA_BASE_INVALID = -28,
            CG_VIDEO_WINDOW_INVALID = -29,
            CG_INTERNAL_ERROR = -30,
        }
    }


}

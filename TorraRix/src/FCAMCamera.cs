/*
 * Wraps a camera reached through FCAM.dll as an IVideoDev, and turns its raw Bayer frames into
 * 24-bit bitmaps with Raw2Rgb.dll. A camera is built from a device index, and Open gets the native
 * handle, switches the transfer mode to continuous and registers the frame callback. StartSnap and
 * StopSnap then start and stop capture, and Close stops capture and releases the handle. Each
 * frame the native side passes to OnFrameCallback is converted and raised through the Frame event.
 * Brightness and shutter share one pattern: copy a feature block to unmanaged memory, read it from
 * the device, change it, then write it back. FCAMDevInfoCollection finds cameras by opening
 * indices in turn until one fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TorraRix
{
    /// <summary>
    /// One instance drives one device index, and the handle in hCamera is the state that Open, the
    /// capture calls, the feature calls and Close all share.
    /// </summary>
    public class FCAMCamera : IVideoDev
    {
        /// <summary>
        /// Open always asks FCAM_GetDevice for CAMERA_1394, so USB devices are never opened by this
        /// class.
        /// </summary>
        enum FCAM_CAMERA_TYPE
        {
            CAMERA_1394 = 0,      // IEEE-1394 based DCAM1.3､DCAM1.31､DCAM1.32
            CAMERA_USB = 1                       // USB2.0
        };

        // コールバック通知情報
        struct FCAM_COMMU_INFO {
            /// <summary>
            /// OnFrameCallback reads this block by position with PtrToStructure, so field order and
            /// sizes must match the native block. Only pDataBuffer, ulFrameWidth and ulFrameHeight
            /// are used.
            /// </summary>
            public IntPtr pDataBuffer;            // コールバック中で入力画像を塔載するバッファポインタ
            public uint ulDataSizes;              // By pass
            public uint ulFrameCountOfData;       // By pass
            public uint ulFrameLeft;              // By pass
            public uint ulFrameTop;               // By pass
            public uint ulFrameWidth;             // 画像幅
            public uint ulFrameHeight;            // 画像高さ
            public uint ulFrameSizes;             // By pass
            public uint ulFrameAvaliableSizes;    // By pass
            public FCAM_PIXEL_FORMAT PixelFormat; // 画像ピクセルフォマート
            public uint ulFramePixelBits;         // By pass
            public uint ulDeviceIndex;            // By pass
            public FCAM_CAMERA_TYPE CameraType;   // カメラタイプ
            public IntPtr pUserParam;              // By pass
        };

        // パラメータ：画像ピクセルフォマート
        enum FCAM_PIXEL_FORMAT {
            Raw8 = 0,
            Raw16 = 1,
            YMono8 = 2,
            YMono16 = 3,
            S_YMono16 = 4,        // 12ULSBの場合。大端模式で格納、上位2 bitを必ず0にすること、残りの16bitは画像データ
            RGB8 = 5,
            RGB16 = 6,
            S_RGB16 = 7,          // 12ULSBの場合。大端模式で格納、上位4 bitを必ず0にすること、残りの12bitは画像データ
            YUV444 = 8,
            YUV422 = 9,
            YUV411 = 10
        }

        enum FCAM_1394SPEED {
            SPEED_100M = 0,
            SPEED_200M = 1,
            SPEED_400M = 2,
            SPEED_800M = 3,
            SPEED_1_6G = 4,
            SPEED_3_2G = 5
        }

        /// <summary>
        /// Every native call in this class returns this code on success, and any other value is
        /// treated as failure.
        /// </summary>
        const int FCAM_SUCCESS = 0x20000000;

        /// <summary>
        /// Open treats a zero handle from this call as "no device at this index".
        /// </summary>
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern IntPtr FCAM_GetDevice(uint uDeviceIndex, FCAM_CAMERA_TYPE CameraType);
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_ReleaseDevice(IntPtr hDev);

        // パラメータ：カラー画像パターンタイプ
        enum FCAM_COLORFILTER_PATTERN {
            NONE = 0,
            RG_GB = 1,	    // 画像パターンが RG-GB
            GB_RG = 2,	    // 画像パターンが GB-RG
            GR_BG = 3,	    // 画像パターンが GR-BG
            BG_GR = 4	    // 画像パターンが BG-GR
        }

        // パラメータ：カメラ画像サイズを設定する
        enum FCAM_VIDEO_FORMAT {		// 画像サイズおよび対応フレーム間隔
            F0M0_160_120YUV444 = 0,		//   160*120  YUV     3.75       1394カメラ専用
            F0M1_320_240YUV422 = 1,		//   320*240  YUV    16         1394カメラ専用
            F0M2_640_480YUV411 = 2,		//   640*480  YUV     7.5       1394カメラ専用
            F0M3_640_480YUV422 = 3,		//   640*480  YUV    15         1394カメラ専用
            F0M4_640_480RGB8 = 4,			//   640*480  RGB    15         1394カメラ専用
            F0M5_640_480YMono8 = 5,		//   640*480  YUV     7.5       1394カメラ専用
            F0M6_640_480YMono16 = 6,		//   640*480  YUV    15         1394カメラ専用
            F1M0_800_600YUV422 = 7,		//   800*600  YUV    15.625     1394カメラ専用
            F1M1_800_600RGB8 = 8,			//   800*600  RGB    15.625     1394カメラ専用
            F1M2_800_600YMono8 = 9,		//   800*600  YUV    15.625     1394カメラ専用
            F1M3_1024_768YUV422 = 10,		//  1024*768  YUV     9.411     1394カメラ専用
            F1M4_1024_768RGB8 = 11,		//  1024*768  RGB     9.411     1394カメラ専用
            F1M5_1024_768YMono8 = 12,		//  1024*768  YUV     9.411     1394カメラ専用
            F1M6_800_600YMono16 = 13,		//   800*600  YUV    15.625     1394カメラ専用
            F1M7_1024_768YMono16 = 14,	//  1024*768  YUV     9.411     1394カメラ専用
            F2M0_1280_960YUV422 = 15,		//  1280*960  YUV     3.75      
            F2M1_1280_960RGB8 = 16,		//  1280*960  RGB     3.75      
            F2M2_1280_960YMono8 = 17,		//  1280*960  YUV     3.75      
            F2M3_1600_1200YUV422 = 18,	//  1600*1200 YUV     1.875     
            F2M4_1600_1200RGB8 = 19,		//  1600*1200 RGB     1.875     
            F2M5_1600_1200YMono8 = 20,	//  1600*1200 YUV     1.875     
            F2M6_1280_960YMono16 = 21,	//  1280*960  YUV     3.75      
            F2M7_1600_1200YMono16 = 22,	//  1600*1200 YUV     1.875     
            F6M0_EXIF_FORMAT = 23,
            F7M0_CUSTOM = 24,
            F7M1_CUSTOM = 25,
            F7M2_CUSTOM = 26,
            F7M3_CUSTOM = 27,
            F7M4_CUSTOM = 28,
            F7M5_CUSTOM = 29,
            F7M6_CUSTOM = 30,
            F7M7_CUSTOM = 31
        }

        // パラメータ：カメラ画像情報
        struct FCAM_IMAGE_INFO {
            public FCAM_VIDEO_FORMAT FormatMode;         // VideoFormat
            public bool bSupport;                        // YES / NO
            public bool bAOI;                            // YES / NO
            public uint ulMaxWidthSize;               // 最大幅
            public uint ulMaxHeightSize;              // 最大高さ
            public uint ulLeftPosUnit;
            public uint ulTopPosUnit;
            public uint ulWidthSizeUnit;
            public uint ulHeightSizeUnit;
            public FCAM_COLORFILTER_PATTERN ColorFilterPattern;    // パターン
            /// <summary>
            /// ByValArray marks these as fixed inline arrays, so each SizeConst must match the
            /// native element count or every later field is misread.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public Int32[] bSupportFrameRate;                  // フレームレート：可変値
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
            public Int32[] bSupportPixelFormat;                // ピクセルフォマート：可変値
            public FCAM_CAMERA_TYPE CameraType;          // カメラタイプ
            public struct S1394Spec {
                public float fFrameInterval;		 // フレーム間隔
            };
        } 

        //// パラメータ：カメラのプロパティを設定する（デバイスサポート性が異なる）
        // パラメータタイプ定義エリア
        enum FCAM_FEATURE_TYPE {
            BRIGHTNESS = 0,
            AUTO_EXPOSURE,
            SHARPNESS,
            WHITE_BALANCE,
            HUE,
            SATURATION,
            GAMMA,
            SHUTTER,	            //Coax、IEEE-1394および USB2.0カメラ（ただし Uinstormを除く）サポート
            ANG_GAIN,
        	IRIS,       	// Coax カメラ専用
        	FOCUS,      	// Coax カメラ専用
        	TEMPERATURE,	//IEEE-1394　DCAM カメラ専用
        	TRIG_DELAY,
        	WHITE_SHADING,	// Coax カメラ専用
        	FRAME_RATE_PRIORITYS,
            ZOOM,       	// Coax カメラ専用
        	PAN,        	// Coax カメラ専用
        	TILT,       	// Coax カメラ専用
        	OPTICAL_FILTER,
        	CAPTURE_SIZE_FORMAT6,
        	CAPTURE_QUALITY_FORMAT6,
        	DIGITAL_SHIFT,
        	BIT_INVERSE,
        	PROCESS_SPEED,
        	CLOCK	        // USB2.0カメラ専用
        }

        // 値タイプ定義エリア
        enum FCAM_VALUE_TYPE {
            FLOAT_VALUE = 0,
            LONG_VALUE
        }

        // アジャストモードタイプ定義エリア
        enum FCAM_ADJUST_MODE {
            AUTO = 0,
            MANUAL,
            ONE_PUSH
        }

        // 設定情報(値情報および機能情報)エリア
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct LongValue {
        	/// <summary>
        	/// Holds up to three inline values, and ulValueCnt says how many are in use. The
        	/// writers in this class set the count to 1 and fill slot 0 only.
        	/// </summary>
        	public uint ulValueCnt;                      // Value information
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public Int32[] lValue;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct FloatValue {
        	public uint ulValueCnt;                      // Value information
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public float[] fValue;
        };

        // 属性設定構造
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct FCAM_GSP_FEATURE {
            /// <summary>
            /// FeatureType picks the feature and must be set before FCAM_GetParameter, which fills
            /// in the rest of the block for that feature.
            /// </summary>
            public FCAM_FEATURE_TYPE FeatureType;        // 属性プロバティIDの設定
            public bool bAvaliable;                       // 当属性情報はデバイスから提供
            public bool bPresentOn;                       // YES/NO
            public FCAM_ADJUST_MODE AdjustMode;             // アジャストモード
            public bool bValueValid;                      // 読み書き時の値情報はサポートする
            public FCAM_VALUE_TYPE ValueType;             // 値タイプ
            public LongValue LValue;                  // 整数
            public FloatValue FValue;                  // 実数
        }

        // パラメータ：カメラのゲイン等を設定する
        enum FCAM_GSP_PARAME_TYPE {
            GSP_FEATURE = 0,
            GSP_IMAGE,
            GSP_TRANS,
            GSP_STROBE,
            GSP_TRIGGER
        }

        /// <summary>
        /// The block behind pParamStruct must match uType. This class pairs GSP_TRANS with
        /// FCAM_GSP_TRANS and GSP_FEATURE with FCAM_GSP_FEATURE.
        /// </summary>
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_GetParameter(IntPtr hDev, FCAM_GSP_PARAME_TYPE uType, IntPtr pParamStruct);
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_SetParameter(IntPtr hDev, FCAM_GSP_PARAME_TYPE uType, IntPtr pParamStruct);

        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_StartCapture(IntPtr hDev);
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_StopCapture(IntPtr hDev);

        // コールバック登録
        delegate Int32 FCAM_CALLBACK(IntPtr param);
        /// <summary>
        /// Registers the routine the native side calls for each captured frame. pUserParam is
        /// passed as zero by Open.
        /// </summary>
        [DllImport("FCAM.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FCAM_SetStreamCallBackRoutine(IntPtr hDev, FCAM_CALLBACK pCallBack, IntPtr pUserParam);
        /// <summary>
        /// Keeping the delegate in a field keeps it reachable for as long as this object lives, so
        /// native code keeps a callable pointer after Open has returned.
        /// </summary>
        private FCAM_CALLBACK frameCallback;


        enum FCAM_TRANSTYPE {
            IDLE = 0,           // 待ち受け転送中
            ONE_SHOT,           // One Shot 転送中
            MUTI_SHOT,          // 指定フレーム転送中
            CONTINUOUS_SHOT     // 連続フレーム転送中
        }

        /// <summary>
        /// Open reads this whole block from the device and writes it back with only TransMode
        /// changed, so the other fields keep the device's own values.
        /// </summary>
        struct FCAM_GSP_TRANS {
            public FCAM_TRANSTYPE TransMode;             // 転送モード設定
            public uint ulTransFrameCnt;              // 指定取り込みフレーム数
            public uint ulStreamBufferCnt;            // ユザエリア中コールバックバッファ数
            public uint ulFrameCntOfOneBuffer;        // 1つバッファ中のフレーム数
            public uint ulStreamBufferSize;           // ユザエリア中コールバックバッファ総サイズ
            public FCAM_CAMERA_TYPE CameraType;          // カメラタイプ
            public struct S1394Spec {
                public uint ulChannel;                // カメラ1394チャネル番号0-63, -1自動割り当て
                public FCAM_1394SPEED TransSpeed;       // 1394転送速度
            };
            public S1394Spec Spec;                    // 1394設定
        };

        /// <summary>
        /// Writes an RGB image of nWidth by nHeight pixels to pRgb from the raw buffer pRaw, using
        /// the given Bayer layout and interpolation method.
        /// </summary>
        [DllImport("Raw2Rgb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        static extern int FC_Raw2Rgb(IntPtr pRgb, IntPtr pRaw, uint nWidth, uint nHeight, BAYER_PATTERN Pattern, BAYER_ARITHMETIC Arithmetic);


        // カラー転換表現エリア
        enum BAYER_PATTERN {
            /// <summary>
            /// These codes belong to Raw2Rgb.dll and are numbered differently from
            /// FCAM_COLORFILTER_PATTERN, so a value of one enum cannot be cast to the other.
            /// </summary>
            NOT_BAYER = 0,
            BAYER_GB = 0x10000000,     // ベイヤーパターンがGB-RG
            BAYER_BG = 0x10000001,     // ベイヤーパターンがBG-GR
            BAYER_GR = 0x10000002,     // ベイヤーパターンがGR-BG
            BAYER_RG = 0x10000003      // ベイヤーパターンがRG-GB
        }

        enum BAYER_ARITHMETIC {
            ARITH_NEAREST_NEIGHBER = 0x10000000,		// 最近傍741Fット方式
            ARITH_AVERAGE_NEIGHBER = 0x10000001,		// 周辺画素平均方式
            ARITH_COLOR_CORRELATION = 0x10000002,		// 相関性
            ARITH_NEAREST_NEIGHBER_ENHANCE = 0x10000004	// 最近傍741Fット方式強化
        }

        /// <summary>
        /// Zero means no device is held. IsOpen, StartSnap, StopSnap and Close all test against
        /// zero.
        /// </summary>
        IntPtr hCamera = IntPtr.Zero;
        /// <summary>
        /// Tracks whether capture is believed to be running, from the last start or stop result.
        /// </summary>
        bool bSnap;
        uint devID;

        /// <summary>
        /// Only stores the index and binds the callback delegate. No native call is made until
        /// Open.
        /// </summary>
        public FCAMCamera(uint index)
        {
            devID = index;
            
            frameCallback += OnFrameCallback;
        }

        public bool Open()
        {
            bool ret = false;

            // The handle is kept even if a later step fails, so IsOpen can be true while Open
            // returns false.
            hCamera = FCAM_GetDevice(devID, FCAM_CAMERA_TYPE.CAMERA_1394);
            if (hCamera != IntPtr.Zero)
            {
                // Any failed step below turns the result to false.
                ret = true;
                FCAM_GSP_TRANS transparame = new FCAM_GSP_TRANS();
                IntPtr ptr = IntPtr.Zero;
                try
                {
                    // The parameter block has to be in unmanaged memory for the native call to
                    // fill it.
                    ptr = Marshal.AllocHGlobal(Marshal.SizeOf(transparame));
                    Marshal.StructureToPtr(transparame, ptr, true);
                    if (FCAM_GetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_TRANS, ptr) != FCAM_SUCCESS)
                        ret = false;

                    // Reads back what the device filled in, so the later write changes TransMode
                    // alone.
                    transparame = (FCAM_GSP_TRANS)Marshal.PtrToStructure(ptr, typeof(FCAM_GSP_TRANS));
                    // Continuous transfer makes the device send frames until StopCapture, each one
                    // arriving at OnFrameCallback.
                    transparame.TransMode = FCAM_TRANSTYPE.CONTINUOUS_SHOT;
                    Marshal.StructureToPtr(transparame, ptr, true);
                    if (FCAM_SetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_TRANS, ptr) != FCAM_SUCCESS)
                        ret = false;
                }
                catch
                {
                    ret = false;
                }
                // The buffer is freed on both paths, because the catch above only changes the
                // result.
                if (ptr != IntPtr.Zero)
                    Marshal.FreeHGlobal(ptr);

                // Registration happens after the transfer setup and also runs when that setup
                // failed.
                if (FCAM_SetStreamCallBackRoutine(hCamera, frameCallback, IntPtr.Zero) != FCAM_SUCCESS)
                    ret = false;
            }

            return ret;
        }

        public void Close()
        {
            // Capture is stopped before the handle is released. The handle is cleared only when
            // release succeeds, so after a failed release IsOpen still reports true.
            StopSnap();
            if (hCamera != IntPtr.Zero && FCAM_ReleaseDevice(hCamera) == FCAM_SUCCESS)
                hCamera = IntPtr.Zero;
        }

        public bool IsOpen()
        {
            return hCamera != IntPtr.Zero;
        }

        public Bitmap SnapOne()
        {
            return null;
        }

        public void StartSnap()
        {
            // With no handle, bSnap keeps its old value. Otherwise it becomes true only if the
            // start call succeeds.
            if (hCamera != IntPtr.Zero)
                bSnap = (FCAM_StartCapture(hCamera) == FCAM_SUCCESS);
        }

        public void StopSnap()
        {
            // A successful stop sets bSnap to false. A failed stop sets it to true, on the view
            // that capture is still running.
            if (hCamera != IntPtr.Zero)
                bSnap = !(FCAM_StopCapture(hCamera) == FCAM_SUCCESS);
        }

        public bool IsSnap()
        {
            return bSnap;
        }

        public void DisplayPropertyPage(IntPtr parent)
        {
            // Shows a modal settings form bound to this camera, with its owner found from the
            // given window handle.
            FCAMPropertyForm form = new FCAMPropertyForm(this);
            form.ShowDialog(Control.FromHandle(parent));
        }

        /// <summary>
        /// The current brightness and exposure, read from the feature block as ResetBrightness and
        /// ResetExposure read it before they set it.
        /// </summary>
        internal int Brightness
        {
            get { return GetFeature(FCAM_FEATURE_TYPE.BRIGHTNESS); }
        }

        internal int Exposure
        {
            // Exposure maps to the SHUTTER feature, the same one that ResetExposure writes.
            get { return GetFeature(FCAM_FEATURE_TYPE.SHUTTER); }
        }

        /// <summary>
        /// Reads one feature block from the device and returns slot 0 of its long values. Slot 0 is
        /// returned whatever ValueType the device reports. It returns 0 when the read fails, so a
        /// failed read and a real zero look the same to callers.
        /// </summary>
        int GetFeature(FCAM_FEATURE_TYPE type)
        {
            FCAM_GSP_FEATURE gspfeature = new FCAM_GSP_FEATURE();
            gspfeature.FeatureType = type;
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(gspfeature));
            try
            {
                Marshal.StructureToPtr(gspfeature, ptr, false);
                // The finally block frees the buffer on this early return too.
                if (FCAM_GetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr) != FCAM_SUCCESS)
                    return 0;
                gspfeature = (FCAM_GSP_FEATURE)Marshal.PtrToStructure(ptr, typeof(FCAM_GSP_FEATURE));
                return gspfeature.LValue.lValue[0];
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// Reads the BRIGHTNESS block, forces it to manual mode if needed, then writes the value as
        /// one long value. Any failure, thrown or returned, is swallowed, so the caller gets no
        /// sign of success. For example, ResetBrightness(120) on a device in AUTO makes two writes:
        /// first the mode change to MANUAL, then a block with bValueValid true, LONG_VALUE, count 1
        /// and slot 0 set to 120.
        /// </summary>
        public void ResetBrightness(int value)
        {
            FCAM_GSP_FEATURE gspfeature = new FCAM_GSP_FEATURE();
            gspfeature.FeatureType = FCAM_FEATURE_TYPE.BRIGHTNESS;

            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.AllocHGlobal(Marshal.SizeOf(gspfeature));
                Marshal.StructureToPtr(gspfeature, ptr, true);
                // If the read fails, nothing is written and the device is left as it was.
                if (FCAM_GetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr) == FCAM_SUCCESS)
                {
                    // Reading back is what creates the three-element lValue array, so the
                    // assignment to slot 0 below has an array to write into.
                    gspfeature = (FCAM_GSP_FEATURE)Marshal.PtrToStructure(ptr, typeof(FCAM_GSP_FEATURE));
                    // The mode change is written on its own first, so the device is in manual mode
                    // before the value is written.
                    if (gspfeature.AdjustMode != FCAM_ADJUST_MODE.MANUAL){
                        gspfeature.AdjustMode = FCAM_ADJUST_MODE.MANUAL;
                        Marshal.StructureToPtr(gspfeature, ptr, true);
                        FCAM_SetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr);
                    }

                    // These fields tell the device that slot 0 of the long values carries the new
                    // setting.
                    gspfeature.bValueValid = true;
                    gspfeature.ValueType = FCAM_VALUE_TYPE.LONG_VALUE;
                    gspfeature.LValue.ulValueCnt = 1;
                    gspfeature.LValue.lValue[0] = value;
                    Marshal.StructureToPtr(gspfeature, ptr, true);
                    FCAM_SetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr);
                }
            }
            catch
            {
            }
            if (ptr != IntPtr.Zero)
                Marshal.FreeHGlobal(ptr);
        }

        /// <summary>
        /// Works the same way as ResetBrightness, but on the SHUTTER feature. It also forces manual
        /// mode and ignores every failure.
        /// </summary>
        public void ResetExposure(int value)
        {
            FCAM_GSP_FEATURE gspfeature = new FCAM_GSP_FEATURE();
            gspfeature.FeatureType = FCAM_FEATURE_TYPE.SHUTTER;

            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.AllocHGlobal(Marshal.SizeOf(gspfeature));
                Marshal.StructureToPtr(gspfeature, ptr, true);
                if (FCAM_GetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr) == FCAM_SUCCESS)
                {
                    gspfeature = (FCAM_GSP_FEATURE)Marshal.PtrToStructure(ptr, typeof(FCAM_GSP_FEATURE));
                    if (gspfeature.AdjustMode != FCAM_ADJUST_MODE.MANUAL)
                    {
                        gspfeature.AdjustMode = FCAM_ADJUST_MODE.MANUAL;
                        Marshal.StructureToPtr(gspfeature, ptr, true);
                        FCAM_SetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr);
                    }

                    gspfeature.bValueValid = true;
                    gspfeature.ValueType = FCAM_VALUE_TYPE.LONG_VALUE;
                    gspfeature.LValue.ulValueCnt = 1;
                    gspfeature.LValue.lValue[0] = value;
                    Marshal.StructureToPtr(gspfeature, ptr, true);
                    FCAM_SetParameter(hCamera, FCAM_GSP_PARAME_TYPE.GSP_FEATURE, ptr);
                }
            }
            catch
            {
            }
            if (ptr != IntPtr.Zero)
                Marshal.FreeHGlobal(ptr);
        }

        FrameEventHandler frameHandler;
        /// <summary>
        /// The add and remove accessors are marked Synchronized, so both lock on this instance and
        /// subscriptions from several threads cannot lose each other.
        /// </summary>
        public event FrameEventHandler Frame
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                frameHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                frameHandler -= value;
            }
        }

        /// <summary>
        /// Called by the native side for each frame and given a pointer to a FCAM_COMMU_INFO block.
        /// The return value is always 0.
        /// </summary>
        int OnFrameCallback(IntPtr param)
        {
            // The block is copied into a managed struct. The pixel data stays in native memory at
            // pDataBuffer.
            FCAM_COMMU_INFO CommInfo = (FCAM_COMMU_INFO)Marshal.PtrToStructure(param, typeof(FCAM_COMMU_INFO));

            // When nobody listens, the frame is dropped without any conversion work. The listeners
            // are read once, as a document may stop listening while the frame is converted.
            FrameEventHandler handler = frameHandler;
            if (handler != null)
            {
                // A new bitmap is made for each frame at the size the device reports, with 3 bytes
                // per pixel.
                Bitmap bmp = new Bitmap((int)CommInfo.ulFrameWidth, (int)CommInfo.ulFrameHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                System.Drawing.Imaging.BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);

                // The Bayer layout is fixed at RG-GB with neighbour averaging, and the frame's
                // PixelFormat and CameraType fields are not consulted. The converted pixels go
                // straight into the locked bitmap memory.
                FC_Raw2Rgb(data.Scan0, CommInfo.pDataBuffer, CommInfo.ulFrameWidth, CommInfo.ulFrameHeight, BAYER_PATTERN.BAYER_RG, BAYER_ARITHMETIC.ARITH_AVERAGE_NEIGHBER);

                bmp.UnlockBits(data);

                // The bitmap goes to the listeners and is never disposed here, so each listener
                // decides what to do with it.
                handler(this, new SnapImageArgs(bmp));
            }

            return 0;
        }
    }

    
    /// <summary>
    /// Lists FCAM cameras by opening each index until one fails to open, and creates cameras only
    /// for the entries it produced.
    /// </summary>
    public class FCAMDevInfoCollection : IDevInfoCollection
    {
        /// <summary>
        /// Cleared at the start of each listing. Callers get a copy as an array, not this list.
        /// </summary>
        List<VideoDevInfo> videos = new List<VideoDevInfo>();

        public VideoDevInfo[] GetVideoDevsInfo()
        {
            videos.Clear();

            // Probing starts at index 1, so index 0 is never tried. The loop has no upper bound
            // and ends only when Open fails.
            for (int index = 1; ; index++)
            {
                FCAMCamera camera = new FCAMCamera((uint)index);
                // Any failure in Open ends the listing, not only a missing device. For example,
                // cameras at 1 and 2 give "_FCAM_Camera_1" and "_FCAM_Camera_2", and the failure
                // at index 3 stops the loop.
                if (camera.Open() == false)
                    break;

                VideoDevInfo device = new VideoDevInfo();
                device.dic = this;
                device.Index = index;
                device.Name = "_FCAM_Camera_" + index.ToString();

                videos.Add(device);

                camera.Close();
            }

            // With no cameras found, the result is null rather than an empty array.
            if (videos.Count() <= 0)
                return null;

            return videos.ToArray();
        }

        public IVideoDev GetVideoDev(VideoDevInfo vdi)
        {
            // Only entries produced by this collection are accepted, and entries from any other
            // collection get null. The camera returned is not opened yet, so the caller must call
            // Open before use.
            if (vdi.dic == this)
                return new FCAMCamera((uint)vdi.Index);
            return null;
        }
    }
}

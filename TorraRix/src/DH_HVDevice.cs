/*
 * Drives one camera through DHHVImport calls as an IVideoDev. Open begins the device by number,
 * reads its type byte, and maps it to a camera class. It then applies the parameter block stored
 * in device memory: resolution, exposure, speed, ADC level and gain. StartSnap binds
 * OnSnapCallback and starts continuous capture into the unmanaged pRawBuffer. Each callback copies
 * that raw Bayer frame, converts it to 24-bit RGB, wraps it in a Bitmap and raises Frame.
 * SetResolution and the callback share WIDTH, HEIGHT and the buffers under the sync lock, so a
 * frame is never converted while the buffers are being replaced.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MultiLanguge;
using MultiLanguge.GlobalizedPropertyGrid;
using TorraRix.Forms;


namespace TorraRix
{
	class DH_HVDevice : GlobalizedObject, IVideoDev
	{
		/// <summary>
		/// Output is RGB at three bytes per pixel, while the raw capture uses one byte per pixel.
		/// </summary>
		const int BYTES_PER_PIXEL = 3;

		//主要参数
		private int WIDTH, HEIGHT; //图像大小

		IntPtr pHandle = IntPtr.Zero; //设备句柄

		int index; //设备序号

		/// <summary>
		/// Held by SetResolution and Create24Bitmap, so sizes and buffers always match the frame
		/// being converted.
		/// </summary>
		object sync = new object(); //同步锁

		//句柄初始设备设置
		IntPtr pRawBuffer = IntPtr.Zero; // RawBuffer句柄

		/// <summary>
		/// Raw Bayer bytes copied from pRawBuffer, WIDTH*HEIGHT long; btBuffer holds the converted
		/// result.
		/// </summary>
		byte[] btRawBuffer; //存储转换后的RGB数组
		byte[] btBuffer; //存储转换后的RGB数组

		Bitmap image; //生成的图片

		//相关状态控制
		bool bOpen = false;//Open()判断
		/// <summary>
		/// bRunning means the capture callback is bound; bStart tracks whether HVStartSnap is
		/// active, so SetResolution can pause and resume capture.
		/// </summary>
		bool bRunning = false;//启动判断
		HVSTATUS status; //主要状态定义
		Ht_Camera_Mode mode;//主要模式定义

		//颜色数组
		byte[] red = new byte[256];
		byte[] green = new byte[256];
		byte[] blue = new byte[256];

		ContinueCallback snapCallback;//采图回调保持活动不被回收

		//设备型号参数
		HVCameraClass hvcc; //型号类别
		HVTYPE cameraType; //摄像头类型
		/// <summary>
		/// Four lists of integer HVTYPE codes; CameraClass picks the first list that contains the
		/// device's type.
		/// </summary>
		int[][] camSet= new int[4][];//型号库，4种型号


		bool bStart = false; //启动状态

		/// <summary>
		/// The index is used unchanged as the device number for BeginHVDevice.
		/// </summary>
		public DH_HVDevice(int index)
		{
			camSet[0]= new int[] { 0, 2, 5, 6, 9, 14, 17, 38, 56, 59};
			camSet[1] = new int[] { 1, 3, 7, 15, 36, 57 };
			camSet[2] = new int[] { 4, 8, 16, 37,58 };
			camSet[3] = new int[] { 60, 61 };

			// Each table maps i to i, and all three are passed to the Bayer conversion.
			for (int i = 0; i < 256; i++)
			{
				red[i] = (byte)i;
				green[i] = (byte)i;
				blue[i] = (byte)i;
			}
			snapCallback = new ContinueCallback(OnSnapCallback);//赋值回调函数
			this.index = index;
		}
		/// <summary>
		/// Order matters: the type must be known before ConfigCamera, because resolution lookup
		/// depends on hvcc.
		/// </summary>
		public bool Open() //打开
		{
			if (bOpen)
			{
				return true;
			}

			//打开板卡
			status = DHHVImport.BeginHVDevice(index, ref pHandle);
			if (status != HVSTATUS.STATUS_OK)
			{
				return false;
			}
			// Set before the type is read, so Close can still end the device if a later step of
			// Open fails.
			bOpen = true;

			//获取摄像头类型
			if (!GetCameraType())
			{
				return false;
			}

			//配置摄像头
			ConfigCamera();

			return true;
		}
		/// <summary>
		/// Stops capture before ending the device. If EndHVDevice fails, it returns with bOpen
		/// still true and the buffer kept.
		/// </summary>
		public void Close()//关闭
		{
			if (bOpen && pHandle != IntPtr.Zero)
			{
				//关闭前停止
				if (bRunning)
				{
					StopSnap();
				}

				//关闭板卡
				status = DHHVImport.EndHVDevice(pHandle);
				if (status != HVSTATUS.STATUS_OK)
				{
					return;
				}
				try
				{
					// Freed only after the device has ended, since capture writes into this
					// memory.
					if (pRawBuffer != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(pRawBuffer);
						pRawBuffer = IntPtr.Zero;
					}

				}
				catch
				{
					return;
				}
				bOpen = false;
			}
		}

		//单次启动   		
		public void StartSnap()
		{
			// Unless the mode is Trigger, it forces free-run and continuous snap mode. If the
			// callback binding or the start fails, it returns with bRunning false; if already
			// running, it only sets the flags.
			if (bOpen)
			{
				//循环模式下启动
				if ((mode != Ht_Camera_Mode.Trigger))
				{
					mode = Ht_Camera_Mode.Freerun;
					status = DHHVImport.HVSetSnapMode(pHandle, HV_SNAP_MODE.CONTINUATION);
					if (status != HVSTATUS.STATUS_OK)
					{
						return;
					}
				}
				//循环启动
				if (!bRunning)
				{
					status = DHHVImport.HVOpenSnap(pHandle, snapCallback, IntPtr.Zero);//循环采图回调绑定
					if (status != HVSTATUS.STATUS_OK)
					{
						return;
					}
					// One buffer is passed; it must already be allocated by SetResolution, which
					// ConfigCamera runs during Open.
					status = DHHVImport.HVStartSnap(pHandle, ref pRawBuffer, 1);//启动采图
					if (status != HVSTATUS.STATUS_OK)
					{
						return;
					}
				}
				bRunning = true;						
				bStart = true;
			}
		}
		/// <summary>
		/// If HVCloseSnap fails, both flags stay set.
		/// </summary>
		public void StopSnap()
		{

			if (bOpen)
			{
				//停止采图
				if (bRunning)
				{
					status = DHHVImport.HVCloseSnap(pHandle);
					if (status != HVSTATUS.STATUS_OK)
					{
						return;
					}
				}

				bRunning = false;
				bStart = false;
			}
		}


		//自定义参数属性对话框
		public void DisplayPropertyPage(IntPtr parent)
		{
			DHHVProperties dialog = new DHHVProperties(this);
			dialog.ShowDialog(Control.FromHandle(parent));
		}

		/// <summary>
		/// Example: Camera2 with RES_MODE1 gives 800x600, so btRawBuffer is 480,000 bytes, btBuffer
		/// is 1,440,000 bytes and pRawBuffer is 480,000 bytes. Capture is paused while pRawBuffer
		/// is replaced and then restarted with the new pointer. All of this happens inside the
		/// lock, so the callback cannot copy from freed memory.
		/// </summary>
		public void SetResolution(HV_RESOLUTION resolution) //设置分辨率
		{
			if (!IsOpen())//判断是否打开
			{
				return;
			}
			ImWidth im = DHCameraResolution.ImageSize(hvcc, resolution);
			if (im == null)
			{
				return;
			}
			lock (sync)
			{
				WIDTH = im.Width;
				HEIGHT = im.Height;


				//当前值的转换缓存
				btRawBuffer = new byte[WIDTH * HEIGHT];
				btBuffer = new byte[WIDTH * HEIGHT * BYTES_PER_PIXEL];


				//线程关闭
				if (bRunning && bStart)
				{
					DHHVImport.HVStopSnap(pHandle);
					bStart = false;
				}

				//当前分辨率的采集缓存
				if (pRawBuffer != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(pRawBuffer);
				}
				pRawBuffer = Marshal.AllocHGlobal(WIDTH * HEIGHT);

				//固化当前设置
				DHHVImport.HVSetResolution(pHandle, resolution);
				DHHVImport.HVSetOutputWindow(pHandle, 0, 0, WIDTH, HEIGHT);

				//线程开启
				if (bRunning && !bStart)
				{
					DHHVImport.HVStartSnap(pHandle, ref pRawBuffer, 1);
					bStart = true;
				}
			}
		}
		public event FrameEventHandler Frame;		//获取视频数据

		public bool IsOpen()		//查询设备是否打开了
		{
			return bOpen;
		}
		public bool IsSnap()		//查询设备是否处于运作中，是不是已经IsSnap()
		{
			return bRunning;
		}
		public Bitmap SnapOne()				//单帧抓拍	
		{
			return null;
		}

		//选用的设备型号主类
		[Browsable(false)]		
		public bool HasResMode3		//摄像头型号
		{
			get
			{
				if (hvcc == HVCameraClass.Camera3)
				{
					return true;
				}
				return false;
			}
		}
		#region parm

		/// <summary>
		/// Scratch pointer shared by the Param getter and setter. The getter frees it before it
		/// calls the setter, so the two uses never overlap.
		/// </summary>
		IntPtr pBuffer = IntPtr.Zero;


		#endregion
		[Browsable(false)]		
		public camParam Param //相机参数信息文件		
		{
			// Reads Marshal.SizeOf(camParam) bytes from device memory offset 0 into the struct.
			// Exceptions are swallowed, which leaves a default struct.
			get//读数据
			{
				camParam param;

				param = new camParam();
				try
				{
					int cnt = Marshal.SizeOf(param);
					pBuffer = Marshal.AllocCoTaskMem(cnt);
					status = DHHVImport.HVDeviceMemRead(pHandle, 0, pBuffer, cnt);//读出
					param = (camParam)Marshal.PtrToStructure(pBuffer, typeof(camParam));//转换成结构体数据
				}

				catch (Exception ex)
				{

				}
				finally
				{
					Marshal.FreeCoTaskMem(pBuffer);
					pBuffer = IntPtr.Zero;
				}

				// RES_MODE3 is changed to RES_MODE1 for classes without that mode, so
				// SetResolution always gets a mode present in the table.
				if (!this.HasResMode3)
				{
					if (param.resolution == (int)HV_RESOLUTION.RES_MODE3)
					{
						param.resolution = (int)HV_RESOLUTION.RES_MODE1;
					}
				}
				// Flag 0x21 marks memory already written by this code; without it, defaults are
				// stored back to the device, unless the memory could not be read.
				if (param.flag != 0x21 && status == HVSTATUS.STATUS_OK)
				{
					param.flag = 0x21;
					// Example: an uninitialized device yields exposure 2000, RES_MODE1, speed 0,
					// ADC level 2 and gain 10, which are written back through the setter with flag
					// 0x21.
					param.expTime = 2000;
					param.resolution = (int)HV_RESOLUTION.RES_MODE1;
					param.snapSpeed = 0;
					param.adLevel = 2;
					param.gain = 10;
					Param = param;
					//flag表明是设备重写的
				}
				return param;
			}
			set//写数据
			{
				camParam param;
				// A value without the flag is replaced by the device's current block, so only
				// flagged structs reach memory as given.
				if (value.flag != 0x21)
				{
					param = Param;
				}
				else
				{
					param = value;
				}
				try
				{
					int cnt = Marshal.SizeOf(param);
					pBuffer = Marshal.AllocHGlobal(cnt);
					Marshal.StructureToPtr(param, pBuffer, true);//转换成非结构体数据
					status = DHHVImport.HVDeviceMemWrite(pHandle, 0, pBuffer, cnt);//写入数据
					if (status != HVSTATUS.STATUS_OK)
					{
						// The finally block still frees pBuffer on this early return.
						return;
					}
				}
				catch (Exception ex)
				{

				}
				finally
				{
					Marshal.FreeHGlobal(pBuffer);
					pBuffer = IntPtr.Zero;
				}
			}
		}

        [TypeConverter(typeof(DHHVVideoDevSizeConverter))]
        public Size DesiredFrameSize		//相机分辨率
		{
			get
			{
                return new Size(WIDTH, HEIGHT);
			}
			// Only exact matches of the mode 0 or mode 1 sizes select those modes; any other size
			// picks RES_MODE2. Example for Camera1: 640x512 gives RES_MODE1, and 100x100 gives
			// 320x256.
			set
			{
                ImWidth im = DHCameraResolution.ImageSize(hvcc, HV_RESOLUTION.RES_MODE0);
                if (value == im.Size)
                {     
                    SetResolution(HV_RESOLUTION.RES_MODE0);
                    return;
                }
                im = DHCameraResolution.ImageSize(hvcc, HV_RESOLUTION.RES_MODE1);
                if (value == im.Size)
                {
                    SetResolution(HV_RESOLUTION.RES_MODE1);
                    return;
                }
                SetResolution(HV_RESOLUTION.RES_MODE2);
			}
		}
		[Browsable(false)]
		public Size[] FrameSizes			//相机分辨率类型
		{
			get
			{
				// Lists three modes only, so Camera3's RES_MODE3 is not offered.
				ImWidth im1 = DHCameraResolution.ImageSize(hvcc, HV_RESOLUTION.RES_MODE0);
				ImWidth im2 = DHCameraResolution.ImageSize(hvcc, HV_RESOLUTION.RES_MODE1);
				ImWidth im3 = DHCameraResolution.ImageSize(hvcc, HV_RESOLUTION.RES_MODE2);
				Size[] ss = { im1.Size,im2.Size,im3.Size };
				return ss;
			}
		}
		[Browsable(false)]
		public long Exposure	//相机曝光
		{
			get
			{
				// Reads the stored parameter block, not the value last sent by the setter.
				return Param.expTime;
			}
			set
			{
				// Values outside 1 to 9999 are ignored without notice.
				if ((value >= 1) && value < 10000)
				{
					DHHVImport.HVAECControl(pHandle, 1, (int)value);//设置自动曝光中曝光值
				}
			}
		}
		 [Browsable(false)]
		public long Gain	//相机增益
        {
			get
			{
				return Param.gain;
			}
			set
			{
				// The same value is sent four times, each with a different channel argument.
				DHHVImport.HVAGCControl(pHandle, 16, (int)value);
				DHHVImport.HVAGCControl(pHandle, 19, (int)value);
				DHHVImport.HVAGCControl(pHandle, 17, (int)value);
				DHHVImport.HVAGCControl(pHandle, 18, (int)value);
			}
		}
		[Browsable(false)]
		public byte[] GetRange
        {
			get 
            {
                byte[] btxy = new byte[2];
                // Chosen from the enum name of the type: names containing 51 or 50 give 0 to 63,
                // all others give 0 to 127.
                if (cameraType.ToString().Contains("51") ||cameraType.ToString().Contains("50"))
                {
                    btxy[0] = 0; btxy[1] = 63;
                }
                else
                {
                    btxy[0] = 0; btxy[1] = 127;
                } 
                return btxy; 
            }

		}
		[Browsable(false)]
		public long SnapSpeed	//相机速度
		{
			get
			{
				return Param.snapSpeed;
			}
			set
			{
				DHHVImport.HVSetSnapSpeed(pHandle, (HV_SNAP_SPEED)value);
			}
		}
		[Browsable(false)]
		public int ADC_LEVEL			//相机阀值
		{
			get
			{
				return Param.adLevel;
			}
			set
			{
				DHHVImport.HVADCControl(pHandle, 0, value);
			}
		}



		bool ConfigCamera()//配置相机
		{
			//连续模式设置
			status = DHHVImport.HVSetSnapMode(pHandle, HV_SNAP_MODE.CONTINUATION);
			if (status != HVSTATUS.STATUS_OK)
			{
				return false;
			}

			//相机类型
			CameraClass();

			//设置参数
			camParam param = Param;
			SetResolution((HV_RESOLUTION)param.resolution);//设置分辨率
			Exposure = param.expTime;
			SnapSpeed = param.snapSpeed;
			ADC_LEVEL = param.adLevel;
			Gain = param.gain;

			return true;
		}
		void OnSnapCallback(ref HV_SNAP_INFO snapInfo)//回调函数
		{
			// Create24Bitmap returns null when conversion fails, and Frame is still raised with
			// that null.
			Bitmap bmp = Create24Bitmap();
			if (Frame != null)
			{
				Frame(this, new SnapImageArgs(bmp));
			}
		}
		Bitmap Create24Bitmap()
		{
			Bitmap bmp = null;
			BitmapData bmpData = null;

			lock (sync)
			{
				try
				{
					//把图像数据拷贝到  从pRawBuffer
					Marshal.Copy(pRawBuffer, btRawBuffer, 0, WIDTH * HEIGHT);

					//1:数据转换bayer2rgb
					DHHVImport.ConvertBayer2Rgb(ref btBuffer[0], ref btRawBuffer[0], WIDTH, HEIGHT,
					HV_BAYER_CONVERT_TYPE.BAYER2RGB_NEIGHBOUR, ref red[0], ref green[0], ref blue[0], false, HV_BAYER_LAYOUT.BAYER_GR);

					//2:构建main图像
					bmp = new Bitmap(WIDTH, HEIGHT, PixelFormat.Format24bppRgb);
					bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
					// Every listed width is a multiple of 4, so Stride equals WIDTH*3. Example:
					// 752*3 gives 2256, so Height*Stride equals the length of btBuffer.
					Marshal.Copy(btBuffer, 0, bmpData.Scan0, bmpData.Height * bmpData.Stride);

				}
				catch
				{
					// If WIDTH is still 0, the Bitmap constructor throws and null is returned; the
					// finally block unlocks bits only if they were locked.
					return null;
				}
				finally
				{
					if (bmpData != null)
					{
						bmp.UnlockBits(bmpData);
					}
				}
			}
			return bmp;
		}

		HVCameraClass CameraClass()//相机类型的选择
		{
			// FakeCamera is assigned here, but a match in the lists below still overrides it. A
			// type found in no list leaves hvcc unchanged.
			if (!IsOpen())
			{
				hvcc = HVCameraClass.FakeCamera;
			}
			if ( camSet[0].Contains((int)cameraType))
			{
				hvcc = HVCameraClass.Camera1;
			}
			else
				if ((camSet[1]).Contains((int)cameraType))
			{
				hvcc = HVCameraClass.Camera2;
			}
			else
				if ((camSet[2]).Contains((int)cameraType))
			{
				hvcc = HVCameraClass.Camera3;
			}
			else
				if ((camSet[3]).Contains((int)cameraType))
			{
				hvcc = HVCameraClass.Camera4;
			}
			return hvcc;
		}
		bool GetCameraType()//相机类型的选择
		{
			bool bOK = true;			
			int nSize = 0;//大小
			IntPtr pBuffer = IntPtr.Zero;

			//----------------------------获得设备信息：摄像头类型

			//获取摄像头类型存储的大小
			status = DHHVImport.HVGetDeviceInfo(pHandle, HV_DEVICE_INFO.DESC_DEVICE_TYPE, pBuffer, ref nSize);
			if (status != HVSTATUS.STATUS_OK)
			{
				bOK = false;
			}

			//读取摄像头类型
			try
			{
				pBuffer = Marshal.AllocHGlobal(nSize);
				status = DHHVImport.HVGetDeviceInfo(pHandle, HV_DEVICE_INFO.DESC_DEVICE_TYPE, pBuffer, ref nSize);
				byte[] type = new byte[nSize];
				Marshal.Copy(pBuffer, type, 0, nSize);
                // Only the first byte is used as the type code.
                cameraType = (HVTYPE)type[0];
			}
			catch
			{
				
			}
			finally
			{
				Marshal.FreeHGlobal(pBuffer);
				pBuffer = IntPtr.Zero;
			}

			// This status is from the second call, while bOK also keeps a failure from the first
			// call.
			if (status != HVSTATUS.STATUS_OK)
			{
				bOK = false;
			}

			return bOK;
		}
	}

    class DHHVVideoDevSizeConverter:DalveFen.SizeSelector
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Gives the property grid the three sizes of the instance being edited.
			return new TypeConverter.StandardValuesCollection(((DH_HVDevice)context.Instance).FrameSizes);
		}
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{return false; }

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
		object value, Type destinationType)
		{
			if (destinationType.GetType() == typeof(string))
			{
				return "视频设备";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
    }


}

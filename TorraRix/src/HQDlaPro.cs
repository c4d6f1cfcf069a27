using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using DalveFen;
using MultiLanguge.GlobalizedPropertyGrid;

namespace TorraRix
{
	/// <summary>
	/// ActiveCam PB321K5-IEEE视频设备 
	/// </summary>
	public class HQDlaPro : GlobalizedObject, IVideoDev
	{
		bool bOpen = false;
		bool bSnap = false;
		CapInfoStruct capInfo = new CapInfoStruct();
		IntPtr handle = IntPtr.Zero;
		IntPtr destBuffer = IntPtr.Zero;

		/// <summary>
		/// Fixed list of the five supported sizes, offered by HQVideoDevSizeConverter as the
		/// choices for DesiredFrameSize.
		/// </summary>
		System.Drawing.Size[] resolution = new System.Drawing.Size[5];//分辨率
		System.Drawing.Size resCurrent = new System.Drawing.Size();//当前分辨率
		int MAXWIDTH = 2048;//最大宽
		int MAXHEIGHT = 1536;//最大高
		private PropertyForm propertyForm;
		private System.Threading.Thread snapWorker;
		private int index = 0;

		public HQDlaPro()
		{
			//分辨率
			InitResolution();
			//采集器
			InitCaptureInfo();
			//控制界面
			propertyForm = new PropertyForm(this);
			//分辨率
			resCurrent.Width = (int)capInfo.Width;
			resCurrent.Height = (int)capInfo.Height;
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="_index"></param>
		public HQDlaPro(int _index)
		{
			//分辨率
			InitResolution();
			//采集器
			InitCaptureInfo();
			//控制界面
			propertyForm = new PropertyForm(this);
			// Stored but not passed to BeginDevice, which Open always calls with an empty name.
			index = _index;
			//分辨率
			resCurrent.Width = (int)capInfo.Width;
			resCurrent.Height = (int)capInfo.Height;
		}

		/// <summary>
		/// 获得设备句柄
		/// </summary>
		[Browsable(false)]
		public IntPtr HANDLE
		{
			get
			{
				return handle;
			}
		}

		/// <summary>
		/// 打开设备
		/// </summary>
		/// <returns></returns>
		public bool Open()
		{
			int numVideoDev = 0;
			int rt = HQDlaImport.BeginDevice("", ref numVideoDev, ref capInfo, ref handle);
			bOpen = rt == 0;
			return bOpen;
		}

		/// <summary>
		/// 关闭设备
		/// </summary>
		public void Close()
		{
			//停止工作线程
			StopSnap();
			//等待工作线程完成
			if (snapWorker != null)
			{
				while (snapWorker.IsAlive) ;
			}
			//释放内存
			Marshal.FreeHGlobal(destBuffer);
			// Both buffers are released here, so the object cannot be reopened and snapped after
			// Close without new buffers.
			Marshal.FreeHGlobal(capInfo.Buffer);
			//关闭设备
			int rt = HQDlaImport.CloseDevice(ref handle);
			// bOpen is true after Close only when CloseDevice returned non-zero, i.e. closing
			// failed.
			bOpen = rt != 0;
		}

		/// <summary>
		/// 检查视频设备是否打开
		/// </summary>
		/// <returns></returns>
		public bool IsOpen()
		{
			return bOpen;
		}

		/// <summary>
		/// 开始采集快照
		/// </summary>
		public void StartSnap()
		{
			if (!bSnap)
			{
				bSnap = true;
				//开始视频图像采集工作线程
				snapWorker = new System.Threading.Thread(OnSnapWorker);
				snapWorker.Start();
			}
		}

		/// <summary>
		/// 结束采集快照
		/// </summary>
		public void StopSnap()
		{
			if (bSnap)
			{
				bSnap = false;
				// The loop already ends once bSnap is false; Abort stops it even while blocked in
				// GetRawFrame.
				snapWorker.Abort();
			}
		}

		/// <summary>
		/// 检查视频设备是否快照
		/// </summary>
		/// <returns></returns>
		public bool IsSnap()
		{
			return bSnap;
		}

		/// <summary>
		/// 返回一帧视频图像
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Bitmap SnapOne()
		{
			System.Drawing.Bitmap img = null;
			// Single grabs are refused while the worker thread is reading into the same buffer;
			// null is returned then.
			if (!bSnap)
			{
				HQDlaImport.GetRawFrame(handle, ref capInfo, destBuffer);
				// The bitmap wraps destBuffer without copying, so a later grab or frame overwrites
				// its pixels; stride is width times 3 for 24-bit RGB.
				img = new System.Drawing.Bitmap(
								(int)capInfo.Width,
								(int)capInfo.Height,
								(int)capInfo.Width * 3,
								System.Drawing.Imaging.PixelFormat.Format24bppRgb,
								destBuffer);
			}
			return img;
		}

		/// <summary>
		/// 显示属性窗口
		/// </summary>
		public void DisplayPropertyPage(IntPtr parent)
		{
			propertyForm.ShowDialog();
		}

		/// <summary>
		/// 设置三通道增益
		/// </summary>
		public void setRgbChannel(byte r, byte g, byte b)
		{
			// Streaming is stopped around the change and restarted afterwards only if it was
			// running before.
			bool isSnap = bSnap;
			this.StopSnap();
			capInfo.Gain[0] = r;
			capInfo.Gain[1] = g;
			capInfo.Gain[2] = b;
			HQDlaImport.SetCaptureInfo(handle, ref capInfo);
			if (isSnap)
				this.StartSnap();

		}

		/// <summary>
		/// 设置曝光度
		/// </summary>
		public void setExposure(UInt32 exp)
		{
			capInfo.Exposure = exp;
			HQDlaImport.SetCaptureInfo(handle, ref capInfo);
		}

		/// <summary>
		/// 视频捕获事件
		/// </summary>
		public event FrameEventHandler Frame;

		/// <summary>
		/// 触发视频捕获事件
		/// </summary>
		/// <param name="img"></param>
		private void OnNewFrame(System.Drawing.Bitmap img)
		{
			if (Frame != null)
			{
				Frame(this, new SnapImageArgs(img));
			}
		}

		#region 分辨率
		/// <summary>
		/// 改变分辨率时触发该事件
		/// </summary>
		public event EventHandler ChangeResolution;

		/// <summary>
		/// 触发改变分辨率事件
		/// </summary>
		private void OnChangedResolution()
		{
			if (ChangeResolution != null)
			{
				ChangeResolution(this, null);
			}
		}

		/// <summary>
		/// 当前分辨率
		/// </summary>
		[TypeConverter(typeof(HQVideoDevSizeConverter))]
		public System.Drawing.Size DesiredFrameSize
		{
			get
			{
				return resCurrent;
			}
			set
			{
				resCurrent = value;
				SetResolution(resCurrent);
			}
		}

		/// <summary>
		/// 获得分辨率
		/// </summary>
		[Browsable(false)]
		public System.Drawing.Size[] FrameSizes
		{
			get { return resolution; }
		}

		private void InitResolution()
		{
			resolution[0].Width = 320;
			resolution[0].Height = 240;
			resolution[1].Width = 640;
			resolution[1].Height = 480;
			resolution[2].Width = 1280;
			resolution[2].Height = 1024;
			resolution[3].Width = 1600;
			resolution[3].Height = 1200;
			resolution[4].Width = 2048;
			resolution[4].Height = 1536;
		}

		#endregion

		#region 采集信息
		//采集信息
		private void InitCaptureInfo()
		{
			//图像缓冲区
			destBuffer = Marshal.AllocHGlobal(MAXWIDTH * MAXHEIGHT * 3);
			// Raw buffer is sized for the largest resolution at one byte per pixel plus 512 spare
			// bytes: 2048*1536+512 = 3146240.
			capInfo.Buffer = Marshal.AllocHGlobal(MAXWIDTH * MAXHEIGHT + 512);
			//高度、宽度
			capInfo.Width = 640;
			capInfo.Height = 480;
			//曝光度
			capInfo.Exposure = 300;
			//三通道增益
			capInfo.Gain = new byte[3];
			for (int i = 0; i < 3; i++)
				capInfo.Gain[i] = 44;
			//偏移
			capInfo.ColorOff = new byte[3];
			capInfo.Reserved = new byte[4];
		}
		#endregion

		#region 设置分辨率

		/// <summary>
		/// 设置分辨率
		/// </summary>
		/// <param name="res"></param>
		private void SetResolution(System.Drawing.Size res)
		{
			// The snapping state is saved before StopSnap clears it, so streaming restarts only if
			// it was running.
			bool isSnap = bSnap;
			StopSnap();
			capInfo.Width = (uint)res.Width;
			capInfo.Height = (uint)res.Height;
			//设置采集器
			HQDlaImport.SetCaptureInfo(handle, ref capInfo);
			//重新启动快照
			if (isSnap)
				StartSnap();
			OnChangedResolution();

		}

		#endregion

		#region 工作线程
		/// <summary>
		/// 工作线程
		/// </summary>
		private void OnSnapWorker()
		{
			// bSnap is the stop flag; StopSnap clears it to end the loop after the current frame.
			while (bSnap)
			{
				//获得视频图像
				HQDlaImport.GetRawFrame(handle, ref capInfo, destBuffer);
				System.Drawing.Bitmap img = new System.Drawing.Bitmap(
								(int)capInfo.Width,
								(int)capInfo.Height,
								(int)capInfo.Width * 3,
								System.Drawing.Imaging.PixelFormat.Format24bppRgb,
								destBuffer);
				//触发捕获事件
				OnNewFrame(img);
			}
		}
		#endregion


	}

	/// <summary>
	/// HQ视频设备分辨率选择器
	/// </summary>
	class HQVideoDevSizeConverter : SizeSelector
	{
		/// <summary>
		/// 获得标准值
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// The property grid instance must be an HQDlaPro; the choices are its FrameSizes list.
			return new StandardValuesCollection(((TorraRix.HQDlaPro)context.Instance).FrameSizes);
		}

		/// <summary>
		/// 不支持属性集信息
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// 转换成字符串显示
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType.GetType() == typeof(string))
			{
				return "视频设备";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;
namespace TorraRix.DShow
{
	/// <summary>
	/// AVerMedia EZ Capture USB 2.0 Pro1用适配器，封装DShowVideoDev；
	/// 默认分辨率768x576。
	/// </summary>
	internal class AVerMediaEZCaptureVideo : IVideoDev
	{
		/// <summary>
		/// Every member forwards to this instance; it is created once in the constructor and never
		/// replaced, so Close and Open act on the same device.
		/// </summary>
		private DShowVideoDev dShowVideoDev;
		private FrameEventHandler frameHandler;

		/// <summary>
		/// 构造函数：新建DShowVideoDev并进行处理
		/// </summary>
		public AVerMediaEZCaptureVideo(string name)
		{
			dShowVideoDev = new DShowVideoDev(name);
			// Frames from the inner device are re-raised through video_NewFrame so subscribers see
			// this adapter as the sender, not the wrapped device.
			dShowVideoDev.Frame += new FrameEventHandler(video_NewFrame);
		}

		/// <summary>
		/// 分辨率
		/// </summary>
		[ReadOnly(true)]
		public string FrameSize
		{
			get
			{
				// Fixed text, not read from the device; it matches the size Open requests.
				return "768 , 576";
			}
		}

		/// <summary>
		/// 打开监视设备，设置默认分辨率。
		/// </summary>
		public bool Open()
		{
			bool opened=dShowVideoDev.Open();
			// The size is set after Open and regardless of its result, so it is applied even when
			// opening failed.
			dShowVideoDev.DesiredFrameSize=new Size(768,576);
			return opened;
		}

		/// <summary>
		/// 关闭视频设备。
		/// </summary>
		public void Close()
		{
			dShowVideoDev.Close();
		}

		/// <summary>
		/// 如果打开视频设备了,返回真;否则，返回假。
		/// </summary>
		public bool IsOpen()
		{
			return dShowVideoDev.IsOpen();
		}

		/// <summary>
		/// 获得一个Bitmap对象
		/// </summary>
		/// <returns></returns>
		public System.Drawing.Bitmap SnapOne()
		{

			return dShowVideoDev.SnapOne();
		}

		/// <summary>
		/// 开始快照
		/// </summary>
		public void StartSnap()
		{
			dShowVideoDev.StartSnap();

		}

		/// <summary>
		/// 结束快照
		/// </summary>
		public void StopSnap()
		{
			dShowVideoDev.StopSnap();
		}

		/// <summary>
		/// 检查视频设备是否快照.
		/// </summary>
		public bool IsSnap()
		{
			return dShowVideoDev.IsSnap();
		}

		/// <summary>
		/// 显示属性页面
		/// </summary>
		public void DisplayPropertyPage(IntPtr parent)
		{
			dShowVideoDev.DisplayPropertyPage(parent);
		}

		/// <summary>
		/// 视频设备捕获的动态图象事件
		/// </summary>
		public event FrameEventHandler Frame
		{
			// Synchronized accessors lock on this instance, so adding and removing handlers from
			// several threads cannot lose a subscription.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { frameHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { frameHandler -= value; }
		}

		/// <summary>
		/// 视频流变化时发生
		/// </summary>
		private void video_NewFrame(object sender, SnapImageArgs e)
		{
			// Null when nobody has subscribed; frames are then dropped. The field is read once, so
			// a handler removed meanwhile on another thread cannot leave it null here.
			FrameEventHandler handler = frameHandler;
			if (handler != null)
				handler(this, e);
		}
	}
}

/*
 * Wraps one JAI GigE camera as an IVideoDev. The constructor opens a factory and selects a camera
 * by index. Open connects and sets streaming nodes. StartSnap starts acquisition and subscribes
 * Image_CallBack, which converts each raw image through CreateBitmap and raises Frame. Close stops
 * acquisition, frees the conversion buffer and closes camera and factory; after that Open returns
 * false.
 */
using System;
using Jai_FactoryDotNET;
using System.Drawing;

namespace TorraRix
{
    /// <summary>
    /// JAI 摄像头
    /// </summary>
    class JAIDevice:IVideoDev
    {
        private Jai_FactoryDotNET.CCamera videoSource = null;
        private Jai_FactoryDotNET.CFactory myFactory;
        /// <summary>
        /// Size of the DIB currently allocated in myDIBImageInfo, compared with each incoming image
        /// to decide whether to reallocate.
        /// </summary>
        private UInt32 ImgWidth, ImgHeight;
        /// <summary>
        /// Conversion target shared by all callbacks; CreateBitmap allocates its buffer on first
        /// use and Close frees it.
        /// </summary>
        private Jai_FactoryDotNET.Jai_FactoryWrapper.ImageInfo myDIBImageInfo = new Jai_FactoryDotNET.Jai_FactoryWrapper.ImageInfo();
		    
        /// <summary>
        /// jai平台，摄像头视频捕获中的动态图像事件
        /// </summary>
        public event FrameEventHandler Frame;		
        // Gain -- used when converting the RAW image to a bitmap.
        private UInt32 myRGain = 4096, myGGain = 4096, myBGain = 4096;
        /// <summary>
        /// Set only after acquisition starts with Success. It turns repeat StartSnap or StopSnap
        /// calls into no-ops and tells Close whether to stop acquisition.
        /// </summary>
        private bool isSnap = false;

        public JAIDevice(int index)
        {
            myFactory = new Jai_FactoryDotNET.CFactory();
            myFactory.Open("");
            myFactory.UpdateCameraList(Jai_FactoryDotNET.CFactory.EDriverType.GevDriver);
            // An out-of-range index leaves videoSource null, and Open then returns false.
            if (index >= 0 && index < myFactory.CameraList.Count)
            {
                videoSource = myFactory.CameraList[index];
            }
        }

        /// <summary>
        /// 打开jai平台摄像头
        /// </summary>
        public bool Open()
        {
            // Null for an out-of-range index, and after Close, which also closes the factory.
            if (videoSource == null)
                return false;
            // An already open camera returns true without setting the packet nodes again.
            if (videoSource.IsOpen)
                return true;
            if (videoSource.Open() == Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success)
            {
                // Update the packet size for best performance
                CNode packetSize = videoSource.GetNode("GevSCPSPacketSize");
                // Each node is optional; a camera lacking it is opened without that setting.
                if (packetSize != null)
                    packetSize.Value = packetSize.Min;
                // Update the packet delay
                CNode gevscpd = videoSource.GetNode("GevSCPD");
                if (gevscpd != null)
                    gevscpd.Value = (3 | 1 << 6 | 1 << 7);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Runs for each acquired image; when conversion fails no Frame event is raised.
        /// </summary>
        private void Image_CallBack(ref Jai_FactoryDotNET.Jai_FactoryWrapper.ImageInfo ImageInfo)
        {
            Bitmap img = CreateBitmap(ref ImageInfo);
            if (img != null && Frame != null)
            {
                Frame(this, new SnapImageArgs(img));
            }
        }

        /// <summary>
        /// 将RAW数据转为位图数据
        /// </summary>
        /// <param name="ImageInfo">图像信息</param>
        private Bitmap CreateBitmap(ref Jai_FactoryDotNET.Jai_FactoryWrapper.ImageInfo ImageInfo)
        {
            Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError rc = Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success;
            // Reallocates on first use or on a size change: a switch from 1024x768 to 640x480
            // frees the old DIB and allocates one sized from the new image.
            if (myDIBImageInfo.ImageBuffer == System.IntPtr.Zero || ((ImageInfo.SizeX != ImgWidth) || (ImageInfo.SizeY != ImgHeight)))
            {
                if (myDIBImageInfo.ImageBuffer != System.IntPtr.Zero)
                {
                    // Free the acquisition buffer
                    Jai_FactoryDotNET.Jai_FactoryWrapper.J_Image_Free(ref myDIBImageInfo);
                    myDIBImageInfo.ImageBuffer = System.IntPtr.Zero;
                }
                rc = Jai_FactoryDotNET.Jai_FactoryWrapper.J_Image_MallocDIB(ref ImageInfo, ref myDIBImageInfo);
                // The cached size is taken from the allocated DIB, which later sets the bitmap's
                // width, height and stride.
                ImgWidth = (uint)myDIBImageInfo.SizeX;
                ImgHeight = (uint)myDIBImageInfo.SizeY;
            }
            if (myDIBImageInfo.ImageBuffer != System.IntPtr.Zero)
            {
                rc = Jai_FactoryDotNET.Jai_FactoryWrapper.J_Image_FromRawToDIB(ref ImageInfo, ref myDIBImageInfo, myRGain, myGGain, myBGain);
                if (rc == Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success)
                {
                    // Stride is width*4 for 32-bit ARGB, e.g. 640 pixels give 2560 bytes per row.
                    // The bitmap uses myDIBImageInfo.ImageBuffer directly, so its pixels are
                    // overwritten by the next conversion.
                    Bitmap image = new System.Drawing.Bitmap((int)ImgWidth, (int)ImgHeight, (int)ImgWidth*4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, myDIBImageInfo.ImageBuffer);
                    return image;
                }
            }
            // Reached when allocation or conversion did not succeed.
            return null;
        }

        /// <summary>
        /// 关闭jai平台摄像头
        /// </summary>
        public void Close()
        {
            if (videoSource != null && videoSource.IsOpen)
            {
                try
                {
                    // Acquisition stops first, then the callback is detached, and only then is the
                    // buffer it writes into freed.
                    if (isSnap)
                        videoSource.StopImageAcquisitionEx();
                     //关闭通知
                    videoSource.NewImageDelegate -= this.Image_CallBack;
                    if (myDIBImageInfo.ImageBuffer != System.IntPtr.Zero)
                    {
                        Jai_FactoryDotNET.Jai_FactoryWrapper.J_Image_Free(ref myDIBImageInfo);
                        myDIBImageInfo.ImageBuffer = System.IntPtr.Zero;
                    }
                    videoSource.Close();
                    myFactory.Close();
                }
                catch (Exception exp)
                {
                    // Errors go only to the console; the finally block still clears the camera, so
                    // IsOpen reports false.
                    Console.Write(exp);
                }
                finally
                {
                    videoSource = null;
                }
            }
        }

        /// <summary>
        /// 检查视频设备是否打开
        /// </summary>
        public bool IsOpen()
        {
            return videoSource != null && videoSource.IsOpen;
        }

        /// <summary>
        /// 获取一帧图片
        /// </summary>
        public Bitmap SnapOne()
        {
            // Single frames are not offered; images arrive only through StartSnap and the Frame
            // event.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 开始快照
        /// </summary>
        public void StartSnap()
        {
            if (isSnap)
                return;
            Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError err = Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success;
            if (videoSource != null && videoSource.IsOpen)
            {
                err = videoSource.StartImageAcquisition(false, 5);
                //添加通知
                videoSource.NewImageDelegate += this.Image_CallBack;

                // isSnap changes only on Success, so a failed start can be retried.
                if (err == Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success)
                    isSnap = true;
            }
        }

        /// <summary>
        /// 结束快照
        /// </summary>
        public void StopSnap()
        {
            if (!isSnap)
                return;

            Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError err = Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success;
            if (videoSource != null)
            {
                err = videoSource.StopImageAcquisitionEx();
                //关闭通知
                videoSource.NewImageDelegate -= this.Image_CallBack;

                // If stopping fails, isSnap stays true, so a later StopSnap or Close tries to stop
                // again.
                if (err == Jai_FactoryDotNET.Jai_FactoryWrapper.EFactoryError.Success)
                    isSnap = false;
            }
        }

        /// <summary>
        /// 检查视频设备是否快照
        /// </summary>
        public bool IsSnap()
        {
            return isSnap;
        }

        /// <summary>
        /// 显示属性窗口
        /// </summary>
        public void DisplayPropertyPage(IntPtr parent)
        {
            // The form receives the camera, which is null after Close, and the current acquisition
            // state.
            TorraRix.Forms.JAIDevProperties property = new Forms.JAIDevProperties(videoSource, isSnap);
            property.ShowDialog(System.Windows.Forms.Control.FromHandle(parent));
        }
    }
}

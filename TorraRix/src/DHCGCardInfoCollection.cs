/*
 * Lists the installed CG capture cards and opens them as video devices that copy each RGB888 frame
 * from the card's static memory into a 24-bit bitmap. The collection gives one entry per counted
 * card and builds devices only for its own entries. A device must be opened before it can snap.
 * One-shot snaps are refused while continuous snapping runs. Continuous frames come back through a
 * native callback that raises Frame with a fresh bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TorraRix
{
    /// <summary>
    /// 大恒 CG 图像采集卡列表
    /// </summary>
    internal class DHCGCardInfoCollection : IDevInfoCollection
    {
        /// <summary>
        /// Each entry records this collection, so GetVideoDev can tell its own entries from others.
        /// Names run _DH_CG0, _DH_CG1 and so on.
        /// </summary>
        public VideoDevInfo[] GetVideoDevsInfo()
        {
            int total = 0;
            // A failed count or no card both give null.
            if (DHCardImport.CGGetCardTotal(ref total) != DHCardImport.CGSTATUS.CG_OK || total == 0)
            {
                return null;
            }
            VideoDevInfo[] vdis = new VideoDevInfo[total];
            for (int i = 0; i < total; i++)
            {
                vdis[i].dic = this;
                vdis[i].Index = i;
                vdis[i].Name = "_DH_CG" + i.ToString();
            }
            return vdis;
        }

        public IVideoDev GetVideoDev(VideoDevInfo vdi)
        {
            // Cards are numbered from one.
            if (vdi.dic == this)
            {
                // For example, entry index 0 opens card 1.
                return new DHCGCardDevice(vdi.Index + 1);
            }
            return null;
        }
    }

    /// <summary>
    /// 大恒 CG 图像采集卡：RGB888 图像采到卡的静态内存，再复制成 24 位位图
    /// </summary>
    internal class DHCGCardDevice : IVideoDev
    {
        /// <summary>
        /// Frame size and depth are fixed: the output window set in Open and the buffer size in
        /// ReadFrame both use them.
        /// </summary>
        const int WIDTH = 768, HEIGHT = 576, BITS = 24;
        private readonly int index;
        private int hcg;
        private bool bOpen, bSnap;
        private readonly DHCardImport.SNAP_PROC snapProc; //采图回调保持活动不被回收
        private byte brightness = 128, contrast = 128; //卡的中间值，图像不变

        public DHCGCardDevice(int index)
        {
            this.index = index;
            snapProc = new DHCardImport.SNAP_PROC(OnSnap);
        }

        public event FrameEventHandler Frame;

        public bool Open()
        {
            if (bOpen)
            {
                // A device that is already open is not set up again.
                return true;
            }
            if (!DHCardImport.CG_SUCCESS(DHCardImport.BeginCGCard(index, ref hcg)))
            {
                return false;
            }
            // The && chain stops at the first setting that fails. Brightness and contrast send the
            // last accepted values, so they carry over a close and reopen.
            bOpen = DHCardImport.CG_SUCCESS(DHCardImport.CGSetVideoFormat(hcg, DHCardImport.VIDEO_FORMAT.RGB888))
                && DHCardImport.CG_SUCCESS(DHCardImport.CGSetOutputWindow(hcg, 0, 0, WIDTH, HEIGHT))
                && DHCardImport.CG_SUCCESS(DHCardImport.CGAdjustVideo(hcg, DHCardImport.VIDEO_ADJUST_PARAM.Brightness, brightness))
                && DHCardImport.CG_SUCCESS(DHCardImport.CGAdjustVideo(hcg, DHCardImport.VIDEO_ADJUST_PARAM.Contrast, contrast));
            if (!bOpen)
            {
                // A failed setting ends the card again, so no handle stays open. bOpen stays
                // false, so the other members leave hcg alone.
                DHCardImport.EndCGCard(hcg);
            }
            return bOpen;
        }

        public void Close()
        {
            if (bOpen)
            {
                // Continuous snapping is stopped first, because StopSnap still uses hcg before the
                // card is ended.
                StopSnap();
                DHCardImport.EndCGCard(hcg);
                bOpen = false;
            }
        }

        public bool IsOpen()
        {
            return bOpen;
        }

        public Bitmap SnapOne()
        {
            // Returns null when the device is closed, while continuous snapping runs, or when the
            // snapshot call fails. Otherwise the frame is read from static memory.
            if (!bOpen || bSnap || !DHCardImport.CG_SUCCESS(DHCardImport.CGSnapShot(hcg, 0, 0, false, 1)))
            {
                return null;
            }
            return ReadFrame();
        }

        public void StartSnap()
        {
            if (bOpen && !bSnap)
            {
                // bSnap becomes true only if both the callback registration and the start succeed.
                bSnap = DHCardImport.CG_SUCCESS(DHCardImport.CGOpenSnapEx(hcg, snapProc, IntPtr.Zero))
                    && DHCardImport.CG_SUCCESS(DHCardImport.CGStartSnapEx(hcg, 0, false, 1));
            }
        }

        public void StopSnap()
        {
            if (bSnap)
            {
                // Stops snapping first and then releases the callback, the reverse of the order
                // used in StartSnap.
                DHCardImport.CGStopSnapEx(hcg);
                DHCardImport.CGCloseSnapEx(hcg);
                bSnap = false;
            }
        }

        public bool IsSnap()
        {
            return bSnap;
        }

        public void DisplayPropertyPage(IntPtr parent)
        {
            using (Forms.DHCGProperties dialog = new Forms.DHCGProperties(this))
            {
                // A handle that belongs to no WinForms control gives null, and the dialog then has
                // no explicit owner.
                dialog.ShowDialog(System.Windows.Forms.Control.FromHandle(parent));
            }
        }

        [System.ComponentModel.DisplayName("亮度")]
        public byte Brightness
        {
            get { return brightness; }
            set
            {
                // A new value is kept only if the card is open and accepts it. When the card is
                // closed the setter does nothing, and the grid keeps showing the old value.
                if (bOpen && DHCardImport.CG_SUCCESS(DHCardImport.CGAdjustVideo(hcg, DHCardImport.VIDEO_ADJUST_PARAM.Brightness, value)))
                    brightness = value;
            }
        }

        [System.ComponentModel.DisplayName("对比度")]
        public byte Contrast
        {
            get { return contrast; }
            set
            {
                if (bOpen && DHCardImport.CG_SUCCESS(DHCardImport.CGAdjustVideo(hcg, DHCardImport.VIDEO_ADJUST_PARAM.Contrast, value)))
                    contrast = value;
            }
        }

        private int OnSnap(ref DHCardImport.SNAP_INFO info)
        {
            // Called by the card library for each captured frame. Each call reads a new bitmap,
            // and a frame whose read fails is skipped.
            Bitmap bmp = ReadFrame();
            if (bmp != null && Frame != null)
            {
                Frame(this, new SnapImageArgs(bmp));
            }
            return 0;
        }

        /// <summary>
        /// 从静态内存起始处复制一帧
        /// </summary>
        private Bitmap ReadFrame()
        {
            // The buffer holds one whole frame: 768 × 576 × 24 / 8 = 1,327,104 bytes.
            int length = WIDTH * HEIGHT * BITS / 8, memHandle = 0, address = 0;
            if (!DHCardImport.CG_SUCCESS(DHCardImport.CGStaticMemLock(0, length, ref memHandle, ref address)))
            {
                return null;
            }
            byte[] buffer = new byte[length];
            DHCardImport.CGSTATUS status = DHCardImport.CGDataTransform(ref buffer[0], address, WIDTH, HEIGHT, BITS, false);
            // The memory is unlocked before the status is checked, so it is released even when the
            // transform fails.
            DHCardImport.CGStaticMemUnlock(memHandle);
            if (!DHCardImport.CG_SUCCESS(status))
            {
                return null;
            }
            Bitmap bmp = new Bitmap(WIDTH, HEIGHT, PixelFormat.Format24bppRgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, WIDTH, HEIGHT), ImageLockMode.WriteOnly, bmp.PixelFormat);
            // One copy of the whole buffer is enough: each 768-pixel row is 2304 bytes, already a
            // multiple of four, so the bitmap's stride has no padding.
            Marshal.Copy(buffer, 0, data.Scan0, length);
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}

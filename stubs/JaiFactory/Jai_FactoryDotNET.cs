// Stand-in for the JAI camera SDK's .NET library (no camera or SDK can be had here): only the
// members the program calls. The factory lists one GigE camera which, acquiring, hands each
// frame of a moving test pattern (8-bit raw, at its Width and Height nodes) to NewImageDelegate.
// Nodes it is given are kept and read back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Jai_FactoryDotNET
{
    /// <summary>
    /// The SDK's error codes are more numerous than these three, so a caller that compares against
    /// other codes will never get them from this stub.
    /// </summary>
    public class Jai_FactoryWrapper
    {
        public enum EFactoryError
        {
            Success = 0,
            Error = -1,
            NotOpened = -2,
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ImageInfo
        {
            public IntPtr ImageBuffer;
            public uint ImageSize;
            public uint SizeX;
            public uint SizeY;
            /// <summary>Bytes per pixel: 1 for raw frames, 4 for DIBs (B,G,R,A).</summary>
            public uint PixelBytes;
        }

        public static EFactoryError J_Image_MallocDIB(ref ImageInfo raw, ref ImageInfo dib)
        {
            dib.SizeX = raw.SizeX;
            dib.SizeY = raw.SizeY;
            dib.PixelBytes = 4;
            dib.ImageSize = raw.SizeX * raw.SizeY * 4;
            dib.ImageBuffer = Marshal.AllocHGlobal((int)dib.ImageSize);
            return EFactoryError.Success;
        }

        /// <summary>Raw gray to B,G,R,A; a gain of 4096 leaves a channel as it is.</summary>
        public static EFactoryError J_Image_FromRawToDIB(ref ImageInfo raw, ref ImageInfo dib, uint rGain, uint gGain, uint bGain)
        {
            if (raw.SizeX != dib.SizeX || raw.SizeY != dib.SizeY || dib.ImageBuffer == IntPtr.Zero)
                return EFactoryError.Error;
            int count = (int)(raw.SizeX * raw.SizeY);
            byte[] source = new byte[count], target = new byte[count * 4];
            Marshal.Copy(raw.ImageBuffer, source, 0, count);
            for (int i = 0; i < count; i++)
            {
                target[4 * i] = (byte)Math.Min(255, source[i] * bGain / 4096);
                target[4 * i + 1] = (byte)Math.Min(255, source[i] * gGain / 4096);
                target[4 * i + 2] = (byte)Math.Min(255, source[i] * rGain / 4096);
                target[4 * i + 3] = 255;
            }
            Marshal.Copy(target, 0, dib.ImageBuffer, target.Length);
            return EFactoryError.Success;
        }

        public static EFactoryError J_Image_Free(ref ImageInfo image)
        {
            if (image.ImageBuffer != IntPtr.Zero)
                Marshal.FreeHGlobal(image.ImageBuffer);
            image.ImageBuffer = IntPtr.Zero;
            return EFactoryError.Success;
        }
    }

    public class CFactory
    {
        public enum EDriverType
        {
            FilterDriver,
            SocketDriver,
            GevDriver,
        }

        private bool open;

        public List<CCamera> CameraList { get; } = new List<CCamera>();

        public Jai_FactoryWrapper.EFactoryError Open(string registryPath)
        {
            open = true;
            return Jai_FactoryWrapper.EFactoryError.Success;
        }

        public Jai_FactoryWrapper.EFactoryError UpdateCameraList(EDriverType driver)
        {
            CameraList.Clear();
            if (!open)
                return Jai_FactoryWrapper.EFactoryError.NotOpened;
            if (driver == EDriverType.GevDriver)
                CameraList.Add(new CCamera());
            return Jai_FactoryWrapper.EFactoryError.Success;
        }

        public Jai_FactoryWrapper.EFactoryError Close()
        {
            open = false;
            return Jai_FactoryWrapper.EFactoryError.Success;
        }
    }

    /// <summary>A GenICam feature of the camera; it refuses a value outside Min..Max.</summary>
    public class CNode
    {
        private object value;

        public CNode(string name, long min, long max, long value)
        {
            Name = name;
            Min = min;
            Max = max;
            Value = value;
        }

        public string Name { get; }
        public long Min { get; }
        public long Max { get; }
        public object Value
        {
            get { return value; }
            set
            {
                long number = Convert.ToInt64(value);
                if (number < Min || number > Max)
                    throw new ArgumentOutOfRangeException(Name, value, Min + ".." + Max);
                this.value = value;
            }
        }

        internal int IntValue { get { return Convert.ToInt32(Value); } }
    }

    public class CCamera
    {
        public delegate void ImageCallBack(ref Jai_FactoryWrapper.ImageInfo imageInfo);

        public ImageCallBack NewImageDelegate;

        private readonly Dictionary<string, CNode> nodes = new Dictionary<string, CNode>();
        private Thread acquisition;
        private volatile bool acquiring;

        public CCamera()
        {
            foreach (CNode node in new[]
            {
                new CNode("Width", 16, 1600, 1024), new CNode("Height", 16, 1200, 768),
                new CNode("ExposureTimeRaw", 10, 2000, 500),
                new CNode("GevSCPSPacketSize", 576, 9000, 1476), new CNode("GevSCPD", 0, 65535, 0),
            })
                nodes[node.Name] = node;
        }

        /// <summary>
        /// Always the same fixed text here, whereas in the JAI SDK the model name is read from the
        /// connected camera.
        /// </summary>
        public string ModelName { get { return "GigE Camera"; } }

        public bool IsOpen { get; private set; }

        public Jai_FactoryWrapper.EFactoryError Open()
        {
            IsOpen = true;
            return Jai_FactoryWrapper.EFactoryError.Success;
        }

        public CNode GetNode(string name)
        {
            CNode node;
            return nodes.TryGetValue(name, out node) ? node : null;
        }

        /// <summary>
        /// Both arguments are ignored here: no display window opens and no buffer count is applied,
        /// whereas in the JAI SDK passing true for showWindow opens the SDK's own window showing
        /// the stream.
        /// </summary>
        public Jai_FactoryWrapper.EFactoryError StartImageAcquisition(bool showWindow, int bufferCount)
        {
            if (!IsOpen)
                return Jai_FactoryWrapper.EFactoryError.NotOpened;
            if (acquiring)
                return Jai_FactoryWrapper.EFactoryError.Success;
            acquiring = true;
            acquisition = new Thread(Acquire) { IsBackground = true };
            acquisition.Start();
            return Jai_FactoryWrapper.EFactoryError.Success;
        }

        /// <summary>Horizontal bands moving down, brighter with the exposure time.</summary>
        private void Acquire()
        {
            int frame = 0;
            while (acquiring)
            {
                int width = GetNode("Width").IntValue, height = GetNode("Height").IntValue;
                int exposure = GetNode("ExposureTimeRaw").IntValue;
                byte[] pixels = new byte[width * height];
                for (int y = 0; y < height; y++)
                    for (int x = 0; x < width; x++)
                        pixels[y * width + x] = (byte)Math.Min(255, ((y + frame * 4) & 127) * exposure / 250);
                var info = new Jai_FactoryWrapper.ImageInfo { SizeX = (uint)width, SizeY = (uint)height, PixelBytes = 1, ImageSize = (uint)pixels.Length };
                info.ImageBuffer = Marshal.AllocHGlobal(pixels.Length);
                Marshal.Copy(pixels, 0, info.ImageBuffer, pixels.Length);
                ImageCallBack callback = NewImageDelegate;
                if (acquiring && callback != null)
                    callback(ref info);
                Marshal.FreeHGlobal(info.ImageBuffer);
                frame++;
                Thread.Sleep(40);
            }
        }

        /// <summary>Returns once the frame being delivered, if any, is done.</summary>
        public Jai_FactoryWrapper.EFactoryError StopImageAcquisitionEx()
        {
            acquiring = false;
            if (acquisition != null && acquisition != Thread.CurrentThread)
                acquisition.Join();
            return Jai_FactoryWrapper.EFactoryError.Success;
        }

        public Jai_FactoryWrapper.EFactoryError Close()
        {
            StopImageAcquisitionEx();
            IsOpen = false;
            return Jai_FactoryWrapper.EFactoryError.Success;
        }
    }
}

// Replacement for the AForge.NET imaging filters (not served here): only the members this
// program calls, written from its callers, each doing the real work on the pixels.
using System;
using System.Drawing;

namespace AForge.Imaging.Filters
{
    public interface IFilter
    {
        /// <summary>A new filtered image; the source stays as it was.</summary>
        Bitmap Apply(Bitmap image);
    }

    /// <summary>Base of the filters: each works on a pixel buffer.</summary>
    public abstract class BaseFilter : IFilter
    {
        internal abstract Pixels Process(Pixels source);

        public Bitmap Apply(Bitmap image)
        {
            return Process(Pixels.Read(image)).ToBitmap();
        }

        public void ApplyInPlace(Bitmap image)
        {
            Pixels result = Process(Pixels.Read(image));
            if (result.Channels == 1 && image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                throw new ArgumentException("The filter gives a gray image: it can't be written into a colour one.");
            }
            result.WriteInto(image);
        }
    }

    public class Crop : BaseFilter
    {
        private Rectangle rect;

        public Crop(Rectangle rect)
        {
            this.rect = rect;
        }

        internal override Pixels Process(Pixels source)
        {
            Rectangle r = Rectangle.Intersect(rect, new Rectangle(0, 0, source.Width, source.Height));
            Pixels result = new Pixels(rect.Width, rect.Height, source.Channels);
            for (int y = r.Top; y < r.Bottom; y++)
                for (int x = r.Left; x < r.Right; x++)
                    for (int c = 0; c < source.Channels; c++)
                        result[x - rect.X, y - rect.Y, c] = source[x, y, c];
            return result;
        }
    }

    public class GaussianBlur : BaseFilter
    {
        private double[,] kernel;
        private double divisor;

        public GaussianBlur() : this(1.4, 5) { }

        public GaussianBlur(double sigma, int size)
        {
            kernel = new double[size, size];
            int r = size / 2;
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    kernel[y, x] = Math.Exp(-((x - r) * (x - r) + (y - r) * (y - r)) / (2 * sigma * sigma));
                    divisor += kernel[y, x];
                }
        }

        internal override Pixels Process(Pixels source)
        {
            return source.Convolve(kernel, divisor);
        }
    }

    public class Sharpen : BaseFilter
    {
        private static readonly double[,] kernel = { { 0, -1, 0 }, { -1, 5, -1 }, { 0, -1, 0 } };

        internal override Pixels Process(Pixels source)
        {
            return source.Convolve(kernel, 1);
        }
    }

    /// <summary>Gray conversion with the given red, green and blue weights: 8bpp gray out.</summary>
    public class Grayscale : BaseFilter
    {
        public static class CommonAlgorithms
        {
            public static readonly Grayscale BT709 = new Grayscale(0.2125, 0.7154, 0.0721);
            public static readonly Grayscale RMY = new Grayscale(0.5, 0.419, 0.081);
        }

        private double cr, cg, cb;

        public Grayscale(double cr, double cg, double cb)
        {
            this.cr = cr; this.cg = cg; this.cb = cb;
        }

        internal override Pixels Process(Pixels source)
        {
            return source.ToGray(cr, cg, cb);
        }
    }

    /// <summary>Base of the thresholds: pixels at or above ThresholdValue become 255, the rest 0.</summary>
    public abstract class ThresholdBase : BaseFilter
    {
        public int ThresholdValue { get; set; }

        internal abstract int FindThreshold(Pixels gray);

        internal override Pixels Process(Pixels source)
        {
            Pixels gray = source.ToGray(0.2125, 0.7154, 0.0721);
            ThresholdValue = FindThreshold(gray);
            Pixels result = new Pixels(gray.Width, gray.Height, 1);
            for (int i = 0; i < gray.Data.Length; i++)
            {
                result.Data[i] = (byte)(gray.Data[i] >= ThresholdValue ? 255 : 0);
            }
            return result;
        }
    }

    /// <summary>Otsu: the threshold that best separates the histogram into two classes.</summary>
    public class OtsuThreshold : ThresholdBase
    {
        internal override int FindThreshold(Pixels gray)
        {
            int[] hist = new int[256];
            foreach (byte b in gray.Data) hist[b]++;
            double total = gray.Data.Length, sumAll = 0;
            for (int i = 0; i < 256; i++) sumAll += i * hist[i];
            double weightLow = 0, sumLow = 0, best = -1;
            int threshold = 0;
            for (int t = 0; t < 256; t++)
            {
                weightLow += hist[t];
                if (weightLow == 0) continue;
                double weightHigh = total - weightLow;
                if (weightHigh == 0) break;
                sumLow += t * hist[t];
                double meanLow = sumLow / weightLow, meanHigh = (sumAll - sumLow) / weightHigh;
                double between = weightLow * weightHigh * (meanLow - meanHigh) * (meanLow - meanHigh);
                if (between > best)
                {
                    best = between;
                    threshold = t + 1;
                }
            }
            return threshold;
        }
    }

    /// <summary>Simple image statistics: the mean gray value weighted by the local gradient.</summary>
    public class SISThreshold : ThresholdBase
    {
        internal override int FindThreshold(Pixels gray)
        {
            double weights = 0, total = 0;
            for (int y = 1; y < gray.Height - 1; y++)
                for (int x = 1; x < gray.Width - 1; x++)
                {
                    double w = Math.Max(Math.Abs(gray[x + 1, y, 0] - gray[x - 1, y, 0]), Math.Abs(gray[x, y + 1, 0] - gray[x, y - 1, 0]));
                    weights += w;
                    total += w * gray[x, y, 0];
                }
            return weights == 0 ? 128 : (int)(total / weights + 0.5);
        }
    }

    /// <summary>Adds AdjustValue to every channel.</summary>
    public class BrightnessCorrection : BaseFilter
    {
        public double AdjustValue { get; set; }

        internal override Pixels Process(Pixels source)
        {
            Pixels result = new Pixels(source.Width, source.Height, source.Channels);
            for (int i = 0; i < source.Data.Length; i++)
                result.Data[i] = Pixels.Clamp(source.Data[i] + AdjustValue);
            return result;
        }
    }

    /// <summary>Stretches every channel's distance from mid-gray by Factor.</summary>
    public class ContrastCorrection : BaseFilter
    {
        public double Factor { get; set; }

        internal override Pixels Process(Pixels source)
        {
            Pixels result = new Pixels(source.Width, source.Height, source.Channels);
            for (int i = 0; i < source.Data.Length; i++)
                result.Data[i] = Pixels.Clamp((source.Data[i] - 127.5) * Factor + 127.5);
            return result;
        }
    }

    /// <summary>Rotation by an angle in degrees, counter-clockwise, each pixel from its nearest source pixel; uncovered pixels are black.</summary>
    public class RotateNearestNeighbor : BaseFilter
    {
        private double angle;

        public RotateNearestNeighbor(double angle)
        {
            this.angle = angle;
        }

        public bool KeepSize { get; set; }

        internal override Pixels Process(Pixels source)
        {
            double rad = angle * Math.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
            int width = source.Width, height = source.Height;
            if (!KeepSize)
            {
                width = (int)Math.Round(Math.Abs(source.Width * cos) + Math.Abs(source.Height * sin));
                height = (int)Math.Round(Math.Abs(source.Width * sin) + Math.Abs(source.Height * cos));
            }
            Pixels result = new Pixels(width, height, source.Channels);
            double cx = (source.Width - 1) / 2.0, cy = (source.Height - 1) / 2.0;
            double ncx = (width - 1) / 2.0, ncy = (height - 1) / 2.0;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    double dx = x - ncx, dy = y - ncy;
                    int sx = (int)Math.Round(cx + dx * cos - dy * sin);
                    int sy = (int)Math.Round(cy + dx * sin + dy * cos);
                    if (sx < 0 || sy < 0 || sx >= source.Width || sy >= source.Height) continue;
                    for (int c = 0; c < source.Channels; c++)
                        result[x, y, c] = source[sx, sy, c];
                }
            return result;
        }
    }

    /// <summary>Canny edges of a gray image: 255 on an edge, 0 elsewhere.</summary>
    public class CannyEdgeDetector : BaseFilter
    {
        public byte LowThreshold { get; set; } = 20;
        public byte HighThreshold { get; set; } = 100;

        internal override Pixels Process(Pixels source)
        {
            Pixels gray = new GaussianBlur(1.4, 5).Process(source.ToGray(0.2125, 0.7154, 0.0721));
            int w = gray.Width, h = gray.Height;
            double[] magnitude = new double[w * h];
            int[] direction = new int[w * h];
            for (int y = 1; y < h - 1; y++)
                for (int x = 1; x < w - 1; x++)
                {
                    double gx = gray[x + 1, y - 1, 0] + 2 * gray[x + 1, y, 0] + gray[x + 1, y + 1, 0]
                              - gray[x - 1, y - 1, 0] - 2 * gray[x - 1, y, 0] - gray[x - 1, y + 1, 0];
                    double gy = gray[x - 1, y + 1, 0] + 2 * gray[x, y + 1, 0] + gray[x + 1, y + 1, 0]
                              - gray[x - 1, y - 1, 0] - 2 * gray[x, y - 1, 0] - gray[x + 1, y - 1, 0];
                    magnitude[y * w + x] = Math.Sqrt(gx * gx + gy * gy);
                    double a = Math.Atan2(gy, gx) * 180 / Math.PI;
                    if (a < 0) a += 180;
                    direction[y * w + x] = a < 22.5 || a >= 157.5 ? 0 : a < 67.5 ? 45 : a < 112.5 ? 90 : 135;
                }
            // Thin the edges: keep only the maxima along the gradient.
            byte[] kind = new byte[w * h];
            for (int y = 1; y < h - 1; y++)
                for (int x = 1; x < w - 1; x++)
                {
                    int i = y * w + x, dx = 1, dy = 0;
                    switch (direction[i])
                    {
                        case 45: dx = 1; dy = 1; break;
                        case 90: dx = 0; dy = 1; break;
                        case 135: dx = -1; dy = 1; break;
                    }
                    double m = magnitude[i];
                    if (m < magnitude[i + dy * w + dx] || m < magnitude[i - dy * w - dx]) continue;
                    kind[i] = (byte)(m >= HighThreshold ? 2 : m >= LowThreshold ? 1 : 0);
                }
            // Hysteresis: weak edges count where they touch a strong one.
            Pixels result = new Pixels(w, h, 1);
            var stack = new System.Collections.Generic.Stack<int>();
            for (int i = 0; i < kind.Length; i++)
                if (kind[i] == 2) stack.Push(i);
            while (stack.Count > 0)
            {
                int i = stack.Pop();
                if (result.Data[i] != 0) continue;
                result.Data[i] = 255;
                int x = i % w, y = i / w;
                for (int j = -1; j <= 1; j++)
                    for (int k = -1; k <= 1; k++)
                    {
                        int xx = x + k, yy = y + j;
                        if (xx < 0 || yy < 0 || xx >= w || yy >= h) continue;
                        int n = yy * w + xx;
                        if (kind[n] != 0 && result.Data[n] == 0) stack.Push(n);
                    }
            }
            return result;
        }
    }
}

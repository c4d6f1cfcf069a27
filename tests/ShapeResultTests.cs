/*
 * Unit tests check that measured shapes report their figures as text in a chosen calibration unit,
 * and that a few shapes draw as expected. Most tests build a shape from pixel coordinates and pass
 * it to Texts with a calibration of half a millimetre per pixel. Each expected length is therefore
 * the pixel measure times 0.5, and each area is the pixel area times 0.25. The drawing tests
 * render through Drawn and inspect single pixels.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using XCalibration;
using XResult;
using XShape;
using Xunit;
using static Tests.Images;

namespace Tests
{
    public class ShapeResultTests
    {
        // Half a millimetre per pixel.
        static readonly ICalibration HalfMm = new XCalibrationBase("t", CalibrationUint.mm, 0.5f, 0.5f);

        /// <summary>
        /// Sets the unit first, since getData formats values in the unit the shape holds; the cast
        /// throws InvalidCastException for a result that isn't ICalibrated. Each later call
        /// replaces the unit, so one shape can be checked in several units.
        /// </summary>
        static string[] Texts(IResult result, ICalibration unit)
        {
            ((ICalibrated)result).SetUnit(unit);
            return result.getData().Select(d => d.Description + ":" + d.DataDescription).ToArray();
        }

        [Fact]
        public void LineLengthInCalibratedUnit()
        {
            var line = new NKDistanceResult();
            line.StartPoint = new PointF(0, 0);
            line.EndPoint = new PointF(30, 40);
            Assert.Equal("距离", line.getDescription());
            // The 30-40 offset is 50 pixels long, so 25 mm at half a millimetre per pixel.
            Assert.Equal(new[] { "长度:25.00mm" }, Texts(line, HalfMm));
            // Same scale shown in micrometres: 25 mm becomes 25000 μm.
            var micro = new XCalibrationBase("u", CalibrationUint.mm, 0.5f, 0.5f) { CurUnit = CalibrationUint.μm };
            Assert.Equal(new[] { "长度:25000.00μm" }, Texts(line, micro));
        }

        [Fact]
        public void CircleAndEllipseData()
        {
            var circle = new NKCircle { Rectangle = new RectangleF(0, 0, 20, 20) };
            // A 20-pixel square bounds a 10 mm circle: area π·5² ≈ 78.54, perimeter π·10 ≈ 31.42.
            Assert.Equal(new[] { "直径:10.00mm", "面积:78.54mm²", "周长:31.42mm" }, Texts(circle, HalfMm));
            var ellipse = new NKEllipse { Rectangle = new RectangleF(0, 0, 40, 20) };
            string[] data = Texts(ellipse, HalfMm);
            Assert.Equal("长径:20.00mm", data[0]);
            Assert.Equal("短径:10.00mm", data[1]);
            // Ellipse area uses both semi-axes: π·10·5 ≈ 157.08 mm².
            Assert.Equal("面积:157.08mm²", data[2]);
        }

        [Fact]
        public void RectanglePolygonAndPolylineData()
        {
            var rect = new NKRectangleResult { Rectangle = new RectangleF(5, 5, 40, 20) };
            // The (5,5) offset has no effect; 40×20 pixels give 20×10 mm, perimeter 60, area 200.
            Assert.Equal(new[] { "宽度:20.00mm", "高度:10.00mm", "周长:60.00mm", "面积:200.00mm²" }, Texts(rect, HalfMm));
            var polygon = new NKPolygon();
            polygon.Points.AddRange(new[] { new PointF(0, 0), new PointF(40, 0), new PointF(40, 30) });
            // The polygon closes back to its start: sides of 40, 30 and 50 pixels give 60 mm, and
            // its 600 px² area gives 150 mm².
            Assert.Equal(new[] { "周长:60.00mm", "面积:150.00mm²" }, Texts(polygon, HalfMm));
            var polyline = new NKFoldLine();
            polyline.Points.AddRange(new[] { new PointF(0, 0), new PointF(40, 0), new PointF(40, 30) });
            // The polyline stays open, so only 40 + 30 pixels (35 mm) count.
            Assert.Equal(new[] { "周长:35.00mm" }, Texts(polyline, HalfMm));
        }

        [Fact]
        public void ArcAndAngleData()
        {
            var arc = new NKArcResult();
            arc.PointList[0] = new PointF(20, 0);
            arc.PointList[1] = new PointF(0, 20);
            arc.PointList[2] = new PointF(-20, 0);
            // The circle through the three points has centre (0,0) and radius 20 px, so 20 mm
            // across. (-20,0) lies off the short way from (20,0) to (0,20), so the arc sweeps
            // 270°.
            string[] data = Texts(arc, HalfMm);
            Assert.Equal("直径:20.00mm", data[0]);
            Assert.Equal("角度:270.00°", data[1]);
            var angle = new NKAngle(new PointF(10, 0), new PointF(0, 10), new PointF(0, 0));
            // The vectors from (0,0) to the other points are perpendicular, and the angle ignores
            // calibration.
            Assert.Equal(new[] { "角度:90.00°" }, Texts(angle, HalfMm));
        }

        [Fact]
        public void AnnulusAndGrainCountData()
        {
            var annulus = new GWAnnus(4, 10, 6, new Point(1, 1));
            // Each pixel figure is halved: 4, 10 and 6 become 2, 5 and 3 mm.
            Assert.Equal(new[] { "圆心距:2.00mm", "最大值:5.00mm", "最小值:3.00mm" }, Texts(annulus, HalfMm));
            var grains = new GGrainCountResult(50, new List<Rectangle> { new Rectangle(1, 1, 2, 2) }, new Point(1, 1));
            grains.Rectangle = new RectangleF(0, 0, 20, 10);
            // The count stays unscaled; 20×10 pixels is 50 mm², so 50 grains give 1.00 per mm².
            Assert.Equal(new[] { "颗粒数:50", "颗粒密度:1.00/mm²" }, Texts(grains, HalfMm));
        }

        [Fact]
        public void CompositesGiveTheirChildrenTheirUnit()
        {
            var composite = new ShapeCompositeResult();
            composite.Add(new NKCircle { Rectangle = new RectangleF(0, 0, 20, 20) });
            // The unit is set after Add, yet the child reports 10 mm, so the composite passes its
            // unit to children it already holds.
            composite.CaliUnit = HalfMm;
            Assert.Equal("10.00mm", composite.getData()[0].DataDescription);
            // A mark among the children gives no data of its own.
            var annulus = new NKShapeComposite();
            annulus.Add(new NKCircle { Rectangle = new RectangleF(0, 0, 20, 20) });
            annulus.Add(new NKCircleMark());
            Assert.Equal(new[] { "直径:10.00mm", "面积:78.54mm²", "周长:31.42mm" }, Texts(annulus, HalfMm));
        }

        [Fact]
        public void ArcRunsThroughItsMiddlePoint()
        {
            // Ends at 37 degrees above and below the centre (200,200), the middle point at 74 above.
            var arc = new XArc();
            // Each point lies 100 pixels from (200,200).
            arc.PointList[0] = new PointF(280, 140);
            arc.PointList[1] = new PointF(280, 260);
            arc.PointList[2] = new PointF(228, 104);
            Bitmap bmp = Drawn(arc);
            // (100,200) on the far left of the circle must be painted, while (300,200) must have
            // zero alpha, so the arc takes the long way through the middle point.
            Assert.NotEqual(0, bmp.GetPixel(100, 200).A);
            Assert.Equal(0, bmp.GetPixel(300, 200).A);
        }

        [Fact]
        public void RulerFromPanelCalibrationScalesBothAxes()
        {
            // As the calibration panel sets it: 100 measured, then 2 actual.
            var panel = new XHVRuler { OrgPoint = new Point(50, 350) };
            // 2 actual over 100 measured gives 0.02 mm per pixel, set only for X.
            panel.SetUnit(new XCalibrationA("p", CalibrationUint.mm, 1) { InValue = 100, ActValueX = 2 });
            var even = new XHVRuler { OrgPoint = new Point(50, 350) };
            even.SetUnit(new XCalibrationBase("e", CalibrationUint.mm, 0.02f, 0.02f));
            Bitmap a = Drawn(panel), b = Drawn(even);
            // Every pixel must match, which holds only if the panel calibration also scales Y by
            // 0.02.
            for (int y = 0; y < 400; y++)
                for (int x = 0; x < 400; x++)
                    Assert.Equal(b.GetPixel(x, y), a.GetPixel(x, y));
        }

        [Fact]
        public void ShapeDrawsOntoBitmap()
        {
            using (var bmp = new Bitmap(50, 50))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                var rect = new NKRectangleResult { Rectangle = new RectangleF(10, 10, 20, 20), PenColor = Color.Red };
                rect.Draw(g);
                // ToArgb is compared because Color equality also compares names. The red left edge
                // and white interior show that Draw strokes the outline without filling.
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 20).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 20).ToArgb());
            }
        }
    }
}

/*
 * xUnit tests that draw small synthetic pictures through Make and check the image routines of
 * AlgorithmLib and Imaging against geometry known in advance: edges, circles, blobs, filters,
 * thresholds, calibration stripes and rotations. The assertions treat pixels that Make leaves
 * undrawn as white (255), and read values back through Gray. Many tests pass pictures through
 * RGB2Gray.Grayscale first, because several routines accept only its 8-bit result and refuse a
 * colour picture. Each test builds its own pictures and objects, so no state is shared between
 * tests and they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using AlgorithmLib;
using AlgorithmLib.Finder;
using Imaging;
using Xunit;
using static Tests.Images;

namespace Tests
{
    public class AlgorithmTests
    {
        [Fact]
        public void FindLineFollowsStraightEdgeInBand()
        {
            // White rows 0–49 meet black rows 50–99 at y 50, and the search segment runs along
            // that boundary from x 20 to x 180. The asserts therefore allow a pixel or two either
            // side of 50, and require the found line to cover more than 100 of the 160 pixels
            // searched.
            var image = Make(200, 100, g => g.FillRectangle(Brushes.Black, 0, 50, 200, 50));
            AFLine line = Algorithm.FindLine(image, new PointF(20, 50), new PointF(180, 50), 10);
            Assert.InRange(line.sp.Y, 48, 51);
            Assert.InRange(line.ep.Y, 48, 51);
            Assert.True(Math.Abs(line.ep.X - line.sp.X) > 100);
        }

        [Fact]
        public void FindCircleInRing()
        {
            // The ellipse's 80-pixel box starting at 60,60 gives a centre of 100,100 and a radius
            // of 40, which the arguments 30 and 50 bracket.
            var image = Make(200, 200, g => g.FillEllipse(Brushes.Black, 60, 60, 80, 80));
            AFCircle circle = Algorithm.FindCircle(image, new Point(100, 100), 30, 50);
            Assert.InRange(circle.cp.X, 98, 101);
            Assert.InRange(circle.cp.Y, 98, 101);
            Assert.InRange(circle.rad, 39, 41);
        }

        [Fact]
        public void FindEdgeOutlinesDarkRegionAndCountsItsPixels()
        {
            // The black block covers x 50–149 and y 20–79, so it holds 100 × 60 = 6000 pixels.
            var image = Make(200, 100, g => g.FillRectangle(Brushes.Black, 50, 20, 100, 60));
            int area = 0;
            List<Point> edge = Algorithm.FindEdge(image, new Rectangle(10, 10, 180, 80), ref area);
            // The outline points checked are the white pixels just outside the block (x 49 and x
            // 150), not the block's own border pixels. The point 100,50 lies inside the block.
            Assert.Contains(new Point(49, 50), edge);
            Assert.Contains(new Point(150, 50), edge);
            Assert.DoesNotContain(new Point(100, 50), edge);
            // The search frame around the object is not part of its area.
            Assert.Equal(6000, area);
            // The overload without the area argument must give the same outline.
            Assert.Equal(edge, Algorithm.FindEdge(image, new Rectangle(10, 10, 180, 80)));
        }

        [Fact]
        public void GrainCounterCountsBlobsAboveMinimumArea()
        {
            // Twelve discs of 16 pixels across (about 200 pixels each) on a 4 × 3 grid, plus a 3 ×
            // 3 square of only 9 pixels. That square falls below the minimum area of 60, so only
            // the 12 discs count.
            Action<Graphics, Brush> grains = (g, b) =>
            {
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 3; j++)
                        g.FillEllipse(b, 20 + i * 40, 20 + j * 50, 16, 16);
                g.FillRectangle(b, 180, 180, 3, 3);
            };
            int count = 0;
            List<Rectangle> rects = Algorithm.GrainCounter(Make(200, 200, g => grains(g, Brushes.Black)), new Rectangle(0, 0, 200, 200), ref count, 60, false);
            Assert.Equal(12, count);
            Assert.Equal(12, rects.Count);
            int light = 0;
            // The last argument is true here, for light grains on a black ground; false is used
            // for dark grains on a light ground.
            Algorithm.GrainCounter(Make(200, 200, g => { g.Clear(Color.Black); grains(g, Brushes.White); }), new Rectangle(0, 0, 200, 200), ref light, 60, true);
            Assert.Equal(12, light);
            // Grains of 80 on 120 stand a third above the local mean once inverted, past its 10 %.
            int faint = 0;
            Algorithm.GrainCounter(Make(200, 200, g => { g.Clear(Color.FromArgb(120, 120, 120)); grains(g, new SolidBrush(Color.FromArgb(80, 80, 80))); }), new Rectangle(0, 0, 200, 200), ref faint, 60, false);
            Assert.Equal(12, faint);
        }

        [Fact]
        public void TorusFindsInnerAndOuterRing()
        {
            // A black disc of radius 100 with a white disc of radius 50 cut out of it, both
            // centred at 150,150. So rings[0] is the inner ring (50) and rings[1] is the outer
            // ring (100).
            var image = Make(300, 300, g => { g.FillEllipse(Brushes.Black, 50, 50, 200, 200); g.FillEllipse(Brushes.White, 100, 100, 100, 100); });
            var rings = TorusFind.FindTorus(image, new Point(150, 150), new Point(150, 150), 50, 10, 100);
            Assert.InRange(rings[0].rad, 49, 51);
            Assert.InRange(rings[1].rad, 99, 101);
            Assert.InRange(rings[1].cp.X, 148, 151);
        }

        [Fact]
        public void RelievoMarksEdgesOnMidGray()
        {
            // Row 20 lies in flat white, far from the edge, and reads as mid grey 128. Row 49, the
            // last white row above the black half, is marked 255.
            var image = Make(200, 100, g => g.FillRectangle(Brushes.Black, 0, 50, 200, 50));
            Bitmap relief = Algorithm.Relievo(image);
            Assert.Equal(128, Gray(relief, 100, 20));
            Assert.Equal(255, Gray(relief, 100, 49));
        }

        [Fact]
        public void PixelOperations()
        {
            var square = Make(100, 100, g => g.FillRectangle(Brushes.Black, 25, 25, 50, 50));
            // Cropping from 20,20 to 60,50 gives a 40 × 30 picture. Its pixel 2,2 comes from
            // 22,22, which is outside the square that starts at 25, so it is white. Its pixel
            // 10,10 comes from 30,30, which is inside the square, so it is black.
            Bitmap crop = Algorithm.Crop(square, new Point(20, 20), new Point(60, 50));
            Assert.Equal(new Size(40, 30), crop.Size);
            Assert.Equal(255, Gray(crop, 2, 2));
            Assert.Equal(0, Gray(crop, 10, 10));

            var gray = Make(10, 10, g => g.Clear(Color.FromArgb(100, 100, 100)));
            // 100 + 50 = 150. For contrast, only a drop below 100 is asserted, not an exact value.
            Assert.Equal(150, Gray(Algorithm.Brightness(gray, 50), 5, 5));
            Assert.True(Gray(Algorithm.Contrast(gray, 2), 5, 5) < 100);

            var bar = Make(100, 50, g => g.FillRectangle(Brushes.Black, 0, 0, 10, 50));
            // The bar's columns 0–9 end up in rows 90–99, which is where the mapping (x, y) → (y,
            // 99 − x) sends them. The turned picture swaps width and height.
            Bitmap turned = Algorithm.Rotate(bar, 90, false);
            Assert.Equal(new Size(50, 100), turned.Size);
            Assert.Equal(0, Gray(turned, 25, 95));
            Assert.Equal(255, Gray(turned, 25, 5));
        }

        [Fact]
        public void MedianAndTemplateFilters()
        {
            var dot = Make(20, 20, g => { });
            dot.SetPixel(10, 10, Color.Black);
            // A lone dark pixel has white on both sides in its row, so a horizontal median turns
            // it white.
            Assert.Equal(255, Gray(Algorithm.MedianFilter(dot, AlgorithmLib.MedianType.MedianHorizontal), 10, 10));
            var line = Make(20, 20, g => g.FillRectangle(Brushes.Black, 0, 10, 20, 1));
            // On a one-pixel horizontal line, the row neighbours are black, so the horizontal
            // median keeps the line, while the vertical median sees white above and below and
            // removes it.
            Assert.Equal(0, Gray(Algorithm.MedianFilter(line, AlgorithmLib.MedianType.MedianHorizontal), 10, 10));
            Assert.Equal(255, Gray(Algorithm.MedianFilter(line, AlgorithmLib.MedianType.MedianVertical), 10, 10));
            // Smoothing spreads the dot's darkness over its neighbours, so its centre rises above
            // 200 but stays below white.
            Assert.InRange(Gray(Algorithm.TemplateProcess(dot, AlgorithmLib.TemplateType.TemplateSmoothBox), 10, 10), 200, 254);
            var square = Make(100, 100, g => g.FillRectangle(Brushes.Black, 25, 25, 50, 50));
            // At 50,50, deep inside the flat black square, Laplacian sharpening leaves the 0 as it
            // is.
            Assert.Equal(0, Gray(Algorithm.TemplateProcess(square, AlgorithmLib.TemplateType.TemplateSharpenLaplacian), 50, 50));
            // An 8-bit picture is refused and is left unlocked.
            var indexed = new Bitmap(20, 20, PixelFormat.Format8bppIndexed);
            Assert.Null(Algorithm.MedianFilter(indexed, AlgorithmLib.MedianType.MedianHorizontal));
            Assert.Null(Algorithm.TemplateProcess(indexed, AlgorithmLib.TemplateType.TemplateSmoothBox));
            // LockBits throws on a bitmap that is already locked, so this lock and unlock confirm
            // that neither routine left the bitmap locked.
            indexed.UnlockBits(indexed.LockBits(new Rectangle(0, 0, 20, 20), ImageLockMode.ReadOnly, indexed.PixelFormat));
        }

        [Fact]
        public void FiltersAndCombiningAtAnOddWidth()
        {
            // 21 pixels of 24 bits fill 63 bytes of a 64-byte row.
            var red = Make(21, 5, g => g.Clear(Color.Red));
            // The stride pads each row to a multiple of 4 bytes. A routine that ignored the extra
            // byte would shift later rows, and the red pixel would no longer read exactly red.
            Assert.Equal(Color.Red.ToArgb(), Algorithm.MedianFilter(red, AlgorithmLib.MedianType.MedianVertical).GetPixel(10, 2).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), Algorithm.TemplateProcess(red, AlgorithmLib.TemplateType.TemplateSmoothBox).GetPixel(10, 2).ToArgb());

            // Three pixels of 24 bits fill 9 bytes of a 12-byte row.
            var narrow = Make(3, 3, g => g.Clear(Color.Red));
            Assert.Equal(Color.Red.ToArgb(), Algorithm.MedianFilter(narrow, AlgorithmLib.MedianType.MedianVertical).GetPixel(1, 1).ToArgb());
            // Adding black (0) to red leaves red at the last pixel of the row, next to the 3
            // padding bytes.
            Assert.Equal(Color.Red.ToArgb(), Algorithm.ComboImageProcess(narrow, Make(3, 3, g => g.Clear(Color.Black)), AlgorithmLib.ComboImageProcessType.Add).GetPixel(2, 1).ToArgb());

            // 11 pixels take 33 bytes of a 36-byte row. Checking every row shows the black column
            // at x 5 stays there, and does not move by the 3 padding bytes from one row to the
            // next.
            var line = Make(11, 10, g => g.FillRectangle(Brushes.Black, 5, 0, 1, 10));
            Bitmap combined = Algorithm.ComboImageProcess(line, Make(11, 10, g => { }), AlgorithmLib.ComboImageProcessType.Min);
            for (int y = 0; y < 10; y++)
            {
                Assert.Equal(0, Gray(combined, 5, y));
                Assert.Equal(255, Gray(combined, 4, y));
                Assert.Equal(255, Gray(combined, 6, y));
            }
        }

        [Fact]
        public void BinarizationAndCombiningTwoImages()
        {
            // The left half is 40 and the right half is 200, so any split between them sends the
            // left half to 0 and the right half to 255.
            var halves = Make(100, 10, g => { g.FillRectangle(new SolidBrush(Color.FromArgb(40, 40, 40)), 0, 0, 50, 10); g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 50, 0, 50, 10); });
            Bitmap binary = Algorithm.Binarization(halves);
            Assert.Equal(PixelFormat.Format8bppIndexed, binary.PixelFormat);
            Assert.Equal(0, Gray(binary, 10, 5));
            Assert.Equal(255, Gray(binary, 90, 5));
            // Threshold.binary() splits the same halves.
            Bitmap split = new Threshold().binary(RGB2Gray.Grayscale(halves));
            Assert.Equal(0, Gray(split, 10, 5));
            Assert.Equal(255, Gray(split, 90, 5));

            var a = Make(10, 10, g => g.Clear(Color.FromArgb(100, 100, 100)));
            var b = Make(10, 10, g => g.Clear(Color.FromArgb(50, 50, 50)));
            // Worked values for 100 and 50: 100 & 50 = 32 and 100 | 50 = 118 (binary 1100100 and
            // 0110010); the average is 75; 100 − 50 = 50.
            var expected = new Dictionary<AlgorithmLib.ComboImageProcessType, int>
            {
                { AlgorithmLib.ComboImageProcessType.Add, 150 }, { AlgorithmLib.ComboImageProcessType.Sub, 50 },
                { AlgorithmLib.ComboImageProcessType.And, 100 & 50 }, { AlgorithmLib.ComboImageProcessType.Or, 100 | 50 },
                { AlgorithmLib.ComboImageProcessType.Max, 100 }, { AlgorithmLib.ComboImageProcessType.Min, 50 },
                { AlgorithmLib.ComboImageProcessType.Average, 75 },
            };
            foreach (var pair in expected)
            {
                Assert.Equal(pair.Value, Gray(Algorithm.ComboImageProcess(a, b, pair.Key), 5, 5));
            }
        }

        [Fact]
        public void ThresholdKinds()
        {
            // Dark columns of 30 to 50 on the left, light ones of 190 to 210 on the right.
            var halves = Make(100, 10, g => { for (int x = 0; x < 100; x++) { int v = x < 50 ? 30 + x % 5 * 5 : 190 + x % 5 * 5; g.FillRectangle(new SolidBrush(Color.FromArgb(v, v, v)), x, 0, 1, 10); } });
            // Each threshold kind must land between the darkest value (30) and the lightest (190).
            // The loop checks x 0–4 and 50–54, one full cycle of the five grey levels on each
            // side.
            foreach (var kind in new[] { Imaging.BinaryzationType.Custom, Imaging.BinaryzationType.Iterative, Imaging.BinaryzationType.Ostu, Imaging.BinaryzationType.OneDEntropy })
            {
                var threshold = new Threshold();
                Bitmap result = threshold.GetThreshold(RGB2Gray.Grayscale(halves), kind);
                Assert.InRange(threshold.Thresh, 30, 190);
                for (int x = 0; x < 5; x++)
                {
                    Assert.Equal(0, Gray(result, x, 5));
                    Assert.Equal(255, Gray(result, 50 + x, 5));
                }
            }
            // All pixels below 127: the empty side takes the threshold as its mean.
            var dark = Make(100, 10, g => { g.Clear(Color.FromArgb(70, 70, 70)); g.FillRectangle(new SolidBrush(Color.FromArgb(30, 30, 30)), 0, 0, 50, 10); });
            Bitmap split = new Threshold().GetThreshold(RGB2Gray.Grayscale(dark), Imaging.BinaryzationType.Iterative);
            Assert.Equal(0, Gray(split, 10, 5));
            Assert.Equal(255, Gray(split, 60, 5));
            // A colour image is handed back untouched.
            Assert.Same(halves, new Threshold().GetThreshold(halves, Imaging.BinaryzationType.Custom));
        }

        [Fact]
        public void EdgesOfSquare()
        {
            // The square covers 25–74 in both x and y, so it stays the same with x and y swapped.
            // That is why row 50 and column 50 must read alike.
            var square = Make(100, 100, g => g.FillRectangle(Brushes.Black, 25, 25, 50, 50));
            Bitmap canny = Edge.CannyEdge(RGB2Gray.Grayscale(square));
            Assert.Equal(255, Gray(canny, 25, 50));
            Assert.Equal(0, Gray(canny, 50, 50));
            // The square's edges lie alike across a row and down a column.
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(Gray(canny, i, 50), Gray(canny, 50, i));
            }
            // A colour picture gives null rather than an edge image.
            Assert.Null(Edge.CannyEdge(square));
            Bitmap grayEdge = Edge.GetgrayEdge(RGB2Gray.Grayscale(square));
            // Only the green channel of the gray-edge result is read: 0 inside the square and 255
            // on its left side at x 25.
            Assert.Equal(0, grayEdge.GetPixel(50, 50).G);
            Assert.Equal(255, grayEdge.GetPixel(25, 50).G);
            // Flat white has no edge.
            Assert.Equal(0, grayEdge.GetPixel(10, 10).G);
        }

        [Fact]
        public void CalibrationMeasuresStripePitch()
        {
            // The fixed seed makes the noise, and so the results, the same on every run.
            var random = new Random(1);
            Func<int, Bitmap> film = seam =>
            {
                var picture = new Bitmap(300, 300, PixelFormat.Format24bppRgb);
                for (int y = 0; y < 300; y++)
                    for (int x = 0; x < 300; x++)
                    {
                        // The seam is a dark band 5 rows tall (|y − seam| ≤ 2). Within 40 rows of
                        // it, columns alternate dark and light every 10 pixels, giving a pitch of
                        // 20. Dark pixels are 30–49 and light ones 200–239.
                        bool dark = Math.Abs(y - seam) <= 2 || (Math.Abs(y - seam) <= 40 && x % 20 < 10);
                        int v = dark ? 30 + random.Next(20) : 200 + random.Next(40);
                        picture.SetPixel(x, y, Color.FromArgb(v, v, v));
                    }
                return picture;
            };
            IAutoCalibration calibration = new Imaging.Calibration();
            Assert.True(calibration.Process(RGB2Gray.Grayscale(film(150))));
            // The pitch of 20 pixels gives a result of 1/20, checked to 6 decimal places, and
            // neighbouring nodes lie 20 apart in x.
            Assert.Equal(1 / 20.0, calibration.Result, 6);
            Assert.True(calibration.Nodes.Count >= 3);
            Assert.Equal(20, calibration.Nodes[1].X - calibration.Nodes[0].X);
            // Processing refuses the colour picture, which has not been through Grayscale.
            Assert.False(calibration.Process(film(150)));
            // A second film on the same object finds its own seam.
            Bitmap second = RGB2Gray.Grayscale(film(100));
            Assert.True(calibration.Process(second));
            IAutoCalibration fresh = new Imaging.Calibration();
            fresh.Process(second);
            // Matching a fresh object's nodes shows that nothing from the first run's seam at 150
            // carries over into the second run.
            Assert.Equal(fresh.Nodes, calibration.Nodes);
        }

        [Fact]
        public void DefinitionScoresSharpAboveBlurred()
        {
            // Two-pixel black bars every 4 pixels. The blurred copy is box-smoothed twice, and
            // each of the three scores must rank the sharp picture higher.
            var sharp = Make(100, 100, g => { for (int x = 0; x < 100; x += 4) g.FillRectangle(Brushes.Black, x, 0, 2, 100); });
            var blurred = Algorithm.TemplateProcess(Algorithm.TemplateProcess(sharp, AlgorithmLib.TemplateType.TemplateSmoothBox), AlgorithmLib.TemplateType.TemplateSmoothBox);
            var definition = new Definition();
            Assert.True(definition.Getdefinition(RGB2Gray.Grayscale(sharp)) > definition.Getdefinition(RGB2Gray.Grayscale(blurred)));
            Assert.True(definition.GetSMD(RGB2Gray.Grayscale(sharp)) > definition.GetSMD(RGB2Gray.Grayscale(blurred)));
            Assert.True(definition.GetLAP(RGB2Gray.Grayscale(sharp)) > definition.GetLAP(RGB2Gray.Grayscale(blurred)));
        }

        [Fact]
        public void DefinitionOfAnOddWidthPicture()
        {
            var definition = new Definition();
            // 101 eight-bit pixels fill a 104-byte row. The expected 0 for a flat picture shows
            // the 3 padding bytes of each row don't add to the score.
            Assert.Equal(0, definition.Getdefinition(RGB2Gray.Grayscale(Make(101, 10, g => g.Clear(Color.FromArgb(100, 100, 100))))));
            // A light column on a flat picture: 600 on it and 300 beside it on each side.
            var column = Make(101, 10, g => { g.Clear(Color.FromArgb(100, 100, 100)); g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 50, 0, 1, 10); });
            Assert.Equal(400, definition.GetLAP(RGB2Gray.Grayscale(column)), 6);
            // Half black, half 200: each pixel lies 100 from the mean.
            Assert.Equal(100, definition.Getdefinition(RGB2Gray.Grayscale(Make(100, 10, g => { g.Clear(Color.FromArgb(200, 200, 200)); g.FillRectangle(Brushes.Black, 0, 0, 50, 10); }))), 6);
        }

        [Fact]
        public void RotatedRampKeepsItsValues()
        {
            // Four grey levels a pixel from left to right.
            var ramp = new Bitmap(64, 64, PixelFormat.Format8bppIndexed);
            BitmapData data = ramp.LockBits(new Rectangle(0, 0, 64, 64), ImageLockMode.WriteOnly, ramp.PixelFormat);
            var row = new byte[data.Stride];
            // The pixel value is 4 × x, so a value read back gives its source column: for example,
            // 100 comes from x 25.
            for (int x = 0; x < 64; x++) row[x] = (byte)(4 * x);
            for (int y = 0; y < 64; y++) System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            ramp.UnlockBits(data);

            double angle = 0.05;
            // The angle is 0.05 in radians, as the Math.Cos and Math.Sin in the check below show.
            Bitmap turned = BaseFun.RotatIm(ramp, angle, true);
            data = turned.LockBits(new Rectangle(0, 0, turned.Width, turned.Height), ImageLockMode.ReadOnly, turned.PixelFormat);
            var pixels = new byte[data.Stride * turned.Height];
            System.Runtime.InteropServices.Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            turned.UnlockBits(data);
            // The ramp turned back: each picture point keeps the value of where it came from.
            for (int j = 20; j < 48; j++)
                for (int i = 20; i < 48; i++)
                {
                    // This maps each output point back to its source column, measuring from each
                    // picture's centre (integer halves of the turned size, 32 in the ramp). Only
                    // points 20–47 are checked, so their sources stay inside the ramp, and a
                    // 1-level tolerance allows for interpolation.
                    double x = (i - turned.Width / 2) * Math.Cos(angle) + (j - turned.Height / 2) * Math.Sin(angle) + 32;
                    Assert.InRange(pixels[j * data.Stride + i], 4 * x - 1, 4 * x + 1);
                }
        }

        [Fact]
        public void BlobsOfThreeSquares()
        {
            var dark = new SolidBrush(Color.FromArgb(40, 40, 40));
            // Three blocks: 20 × 20 = 400 at 10,10; 20 × 15 = 300 at 60,10; 15 × 15 = 225 at
            // 10,60.
            var blobs = new BlobAnalyze(Make(100, 100, g => { g.FillRectangle(dark, 10, 10, 20, 20); g.FillRectangle(dark, 60, 10, 20, 15); g.FillRectangle(dark, 10, 60, 15, 15); }));
            blobs.process();
            Assert.Equal(3, blobs.BlobNum);
            // The labelled counts, then the same areas summed from each blob's runs.
            Assert.Equal(new[] { 400, 300, 225, 400, 300, 225 }, blobs.Area);
            // The mean pixel positions are 19.5,19.5; 69.5,17; and 17,17. They are expected as
            // 20,20; 70,17; and 17,67 (the last with y 67, the mean of rows 60–74).
            Assert.Equal(new[] { new Point(20, 20), new Point(70, 17), new Point(17, 67) }, blobs.Position);
            Assert.Equal(3, blobs.Perimeter.Count);
            // The perimeters must follow the blocks' sizes, largest first.
            Assert.True(blobs.Perimeter[0] > blobs.Perimeter[1] && blobs.Perimeter[1] > blobs.Perimeter[2]);
        }

        [Fact]
        public void HoughLine()
        {
            var hough = new HoughLine();
            // The black band covers rows 40–59, so every point of the first line must fall within
            // a few rows of it.
            hough.GetLine(RGB2Gray.Grayscale(Make(100, 100, g => g.FillRectangle(Brushes.Black, 0, 40, 100, 20))));
            Assert.NotEmpty(hough.line1);
            Assert.All(hough.line1, p => Assert.InRange(p.Y, 35, 65));
            // A row and a shorter column: the second line is the column.
            var cross = new HoughLine();
            // The row at y 30 is 100 pixels long and the column at x 70 is 80 pixels long.
            cross.GetLine(RGB2Gray.Grayscale(Make(100, 100, g => { g.FillRectangle(Brushes.Black, 0, 30, 100, 1); g.FillRectangle(Brushes.Black, 70, 10, 1, 80); })));
            Assert.All(cross.line1, p => Assert.Equal(30, p.Y));
            Assert.All(cross.line2, p => Assert.Equal(70, p.X));
        }

        [Fact]
        public void GrayResultsCarryAGrayPaletteAndAreUnlocked()
        {
            var picture = Make(10, 10, g => { });
            // Entry 100 of the palette must be the grey 100,100,100, both for a rotated result and
            // for Grayscale of locked BitmapData.
            Assert.Equal(Color.FromArgb(100, 100, 100), BaseFun.RotatIm(RGB2Gray.Grayscale(picture), 0.05, true).Palette.Entries[100]);
            BitmapData data = picture.LockBits(new Rectangle(0, 0, 10, 10), ImageLockMode.ReadOnly, picture.PixelFormat);
            Assert.Equal(Color.FromArgb(100, 100, 100), RGB2Gray.Grayscale(data).Palette.Entries[100]);
            picture.UnlockBits(data);
            Bitmap watershed = BaseFun.Watershed(RGB2Gray.Grayscale(picture));
            // Locking the watershed result succeeds only if it was handed back unlocked.
            watershed.UnlockBits(watershed.LockBits(new Rectangle(0, 0, 10, 10), ImageLockMode.ReadOnly, watershed.PixelFormat));
        }
    }
}

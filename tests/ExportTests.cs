/*
 * Exercises WordExport and ExcelExport on their own, without the program's window. A report is
 * built from a line and a circle, exported to a temporary file, and its lines are read back and
 * checked. The expected texts follow from the half-millimetre calibration ToolDriver.HalfMm
 * applies to both shapes.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using OfficeExport;
using XShape;
using Xunit;

namespace Tests
{
    public class ExportTests
    {
        /// <summary>
        /// The constraint also admits ExcelExport, so both report kinds are built from the same
        /// data. The line from (10,10) to (40,50) is 50 pixels long, which is 25.00mm at 0.5 per
        /// pixel. The circle 20 pixels across gives a 10.00mm diameter, π·5² ≈ 78.54mm² of area and
        /// π·10 ≈ 31.42mm of perimeter.
        /// </summary>
        static T Report<T>(Bitmap picture) where T : WordExport, new()
        {
            var line = new NKDistanceResult { StartPoint = new PointF(10, 10), EndPoint = new PointF(40, 50), PenColor = Color.Red };
            var circle = new NKCircle { Rectangle = new RectangleF(60, 10, 20, 20), PenColor = Color.Red };
            line.SetUnit(ToolDriver.HalfMm);
            circle.SetUnit(ToolDriver.HalfMm);
            return new T
            {
                Company = "光学厂",
                People = "张三",
                Unit = ToolDriver.HalfMm,
                Image = picture,
                Results = new ArrayList { line, circle },
            };
        }

        static string[] Exported(WordExport report)
        {
            string file = Path.GetTempFileName();
            report.Export(file);
            return File.ReadAllLines(file);
        }

        [Fact]
        public void WordReportHoldsHeaderRowsAndPicture()
        {
            var picture = new Bitmap(100, 80);
            string[] lines = Exported(Report<WordExport>(picture));
            Assert.Equal("测量结果", lines[0]);
            Assert.Contains("公司:光学厂", lines);
            Assert.Contains("测量人:张三", lines);
            Assert.Contains("标定值：0.5mm", lines);
            Assert.Contains("序号\t内容\t测量数据", lines);
            Assert.Contains("1\t距离\t长度:25.00mm, ", lines);
            Assert.Contains("2\t圆\t直径:10.00mm, 面积:78.54mm², 周长:31.42mm, ", lines);
            string pictureLine = lines[lines.Length - 1];
            Assert.StartsWith("[picture] ", pictureLine);
            // The last line is "[picture] " followed by the written picture file, and
            // Substring(10) drops that ten-character prefix.
            Assert.True(File.Exists(pictureLine.Substring(10)));
            // DrawResult drew the shapes onto the picture.
            Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(25, 30).ToArgb());
        }

        [Fact]
        public void ExcelReportHoldsHeaderCellsRowsAndPicture()
        {
            var report = Report<ExcelExport>(new Bitmap(100, 80));
            // With DrawResult off the bitmap stays untouched; a new Bitmap starts fully
            // transparent, so the line's midpoint reads ARGB 0 below.
            report.DrawResult = false;
            string[] lines = Exported(report);
            Assert.Equal("\t测量结果", lines[0]);
            Assert.Equal("公司:光学厂\t\t测量人:张三", lines[1]);
            Assert.StartsWith("标定值：0.5mm\t\t时间：", lines[2]);
            Assert.Equal("序号\t内容\t测量数据", lines[4]);
            Assert.Equal("1\t距离\t长度:25.00mm, ", lines[5]);
            Assert.Equal("2\t圆\t直径:10.00mm, 面积:78.54mm², 周长:31.42mm, ", lines[6]);
            Assert.StartsWith("[picture] ", lines[7]);
            Assert.EndsWith("at 0,120 size 450x360", lines[7]);
            Assert.Equal(0, ((Bitmap)report.Image).GetPixel(25, 30).ToArgb());
            // With no one named, the company keeps its row.
            report.People = null;
            Assert.Equal("公司:光学厂", Exported(report)[1]);
        }

        [Fact]
        public void TempFileNameSkipsExistingNames()
        {
            string name = "export-" + Path.GetRandomFileName() + ".jpg";
            string first = WordExport.GetTempPathFileName(name);
            Assert.Equal(Path.Combine(Path.GetTempPath(), name), first);
            File.WriteAllText(first, "");
            string second = WordExport.GetTempPathFileName(name);
            // The first name is now taken by the empty file just written, so the next one gets (1)
            // before the extension.
            Assert.EndsWith("(1).jpg", second);
            File.Delete(first);
        }
    }
}

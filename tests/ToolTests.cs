/*
 * Runs the measuring, marking and image commands end to end. Each test wraps a command in a
 * ToolDriver, sometimes over an image made with the Images helpers, replays drags and clicks, and
 * checks the shapes produced and the "label:value" strings that Data returns. Replies to dialogs
 * are set up through ToolDriver.Answer before the gesture that opens the form. Manual tools report
 * millimetres equal to half the pixel distance.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XCommand;
using XCommand.Forms;
using XResult;
using XShape;
using Xunit;
using static Tests.Images;

namespace Tests
{
    public class ToolTests
    {
        [Fact]
        public void DragToolsMeasureWhatWasDragged()
        {
            // The drag from (100,100) to (160,180) is 60 by 80 pixels, 100 pixels along the
            // diagonal, so the length reads 50.00mm.
            Assert.Equal(new[] { "长度:50.00mm" }, ToolDriver.Manual(typeof(XLineCommand)).Drag(100, 100, 160, 180).Data());
            // 60 by 80 pixels gives 30 by 40mm, a perimeter of 2×(30+40)=140 and an area of
            // 30×40=1200.
            Assert.Equal(new[] { "宽度:30.00mm", "高度:40.00mm", "周长:140.00mm", "面积:1200.00mm²" },
                ToolDriver.Manual(typeof(XRectangleCommand)).Drag(100, 100, 160, 180).Data());
            // Semi-axes of 20 and 15mm give an area of π×20×15=942.48, and Ramanujan's
            // approximation π(3(a+b)−√((3a+b)(a+3b))) gives the perimeter of 110.52.
            Assert.Equal(new[] { "长径:40.00mm", "短径:30.00mm", "面积:942.48mm²", "周长:110.52mm" },
                ToolDriver.Manual(typeof(XEllipseCommand)).Drag(100, 100, 160, 180).Data());
            // The drag's diagonal is taken as the diameter: 100 pixels, 50mm.
            Assert.Equal("直径:50.00mm", ToolDriver.Manual(typeof(XCircleCommand)).Drag(100, 100, 160, 180).Data()[0]);
            // Two circles: each dragged across its diameter, then the distance of their centres.
            string[] circles = ToolDriver.Manual(typeof(DistanceBetweenCircles)).Drag(100, 100, 120, 100).Drag(200, 100, 230, 100).Data();
            // The centres at (110,100) and (215,100) lie 105 pixels apart, 52.50mm, and the first
            // diameter is 20 pixels, 10mm.
            Assert.Equal(new[] { "长度:52.50mm", "直径:10.00mm" }, circles.Take(2));
            // The second circle's entries start at index 4; its diameter is 30 pixels, 15mm.
            Assert.Equal("直径:15.00mm", circles[4]);
        }

        [Fact]
        public void ClickToolsMeasureThroughTheirPoints()
        {
            // The circle through the three points has centre (150,150) and a radius of 70.71
            // pixels, 35.36mm. The 270° sector has an area of 0.75×π×35.36²=2945.24, and its
            // perimeter is the 166.61 arc plus two radii, 237.32.
            Assert.Equal(new[] { "直径:70.71mm", "角度:270.00°", "面积:2945.24mm²", "周长:237.32mm" },
                ToolDriver.Manual(typeof(XArcCommand)).Clicks(100, 100, 200, 100, 100, 200).Data());
            // The third point is the vertex.
            ToolDriver angle = ToolDriver.Manual(typeof(XAngleCommand)).Clicks(100, 100, 200, 100, 100, 200);
            // The arms run from (100,200) in directions (0,−100) and (100,−100), which are 45°
            // apart. The checked pixel (109,177) lies about 24.7 pixels from the vertex, between
            // the arms, close to a quarter of the 100-pixel shorter arm.
            Assert.Equal(new[] { "角度:45.00°" }, angle.Data());
            // Its arc sweeps between the arms, a quarter of the shorter arm from the vertex.
            using (Bitmap canvas = Drawn(angle.Results.Single().Result))
                Assert.NotEqual(0, canvas.GetPixel(109, 177).A);
            // The first pair of points gives a horizontal line and the second a line of slope 1,
            // so they meet at 45°.
            Assert.Equal(new[] { "角度:45.00°" }, ToolDriver.Manual(typeof(X4PointsAngleCommand)).Clicks(100, 100, 200, 100, 100, 150, 200, 250).Data());
            // The third point lies 100 pixels, 50mm, from the line through the first two. Below,
            // (100,100) lies 70.71 pixels from the line x+y=300, giving 35.36mm.
            Assert.Equal(new[] { "长度:50.00mm" }, ToolDriver.Manual(typeof(XParallelCommand)).Clicks(100, 100, 200, 100, 100, 200).Data());
            // The first point, then the line it is measured to.
            Assert.Equal(new[] { "长度:35.36mm" }, ToolDriver.Manual(typeof(XPLDistanceCommand)).Clicks(100, 100, 200, 100, 100, 200).Data());
        }

        [Fact]
        public void ArcThroughThreePointsOnALineDrawsAndGivesNothing()
        {
            // All three points lie on y=300, so no circle passes through them.
            ToolDriver arc = ToolDriver.Manual(typeof(XArcCommand)).Clicks(100, 300, 300, 300, 200, 300);
            // Every pixel of the 400×400 canvas must stay transparent: the result is drawn but
            // paints nothing.
            using (Bitmap canvas = Drawn(arc.Results.Single().Result))
                Assert.DoesNotContain(Enumerable.Range(0, 400 * 400), i => canvas.GetPixel(i % 400, i / 400).A != 0);
            Assert.Empty(arc.Data());
        }

        [Fact]
        public void PolygonAndPolylineEndOnRightClick()
        {
            var polygon = ToolDriver.Manual(typeof(XPolygonCommand)).Clicks(100, 100, 180, 100, 180, 160);
            // Left clicks only add vertices, and nothing is produced before the right click.
            Assert.Empty(polygon.Results);
            // The right click closes the triangle. Its sides of 80, 60 and 100 pixels give a
            // perimeter of 120mm, and its 2400 square pixels give 600mm², a quarter as many.
            Assert.Equal(new[] { "周长:120.00mm", "面积:600.00mm²" }, polygon.Click(180, 160, MouseButtons.Right).Data());
            // The polyline stays open, so only 80+60 pixels, 70mm, are summed.
            Assert.Equal(new[] { "周长:70.00mm" },
                ToolDriver.Manual(typeof(XFoldlineCommand)).Clicks(100, 100, 180, 100, 180, 160).Click(180, 160, MouseButtons.Right).Data());
        }

        [Fact]
        public void MarksRulerAndText()
        {
            var rectMark = ToolDriver.Manual(typeof(XRectMarkCommand)).Click(50, 60);
            // Marks keep the clicked point in pixel coordinates, without scaling.
            Assert.Equal(new PointF(50, 60), ((XRectMark)rectMark.Results.Single().Result).Point);
            var circleMark = ToolDriver.Manual(typeof(XCircleMarkCommand)).Click(70, 80);
            Assert.Equal(new PointF(70, 80), ((XCircleMark)circleMark.Results.Single().Result).Point);

            // The manual manager's first command is driven by its type, and its drag produces no
            // result.
            var ruler = ToolDriver.Manual(XCommandCreator.CreateCommandToolManager().Commands[0].GetType());
            ruler.Drag(10, 10, 40, 30);
            Assert.Empty(ruler.Results);

            // The reply must be in place before the drag that opens the EditForm. With OK, the
            // typed text becomes an XText anchored at the drag start.
            ToolDriver.Answer<EditForm>(f => { f.Input = "注释"; f.DialogResult = DialogResult.OK; });
            var text = ToolDriver.Manual(typeof(XTextCommand)).Drag(20, 20, 120, 60);
            var note = (XText)text.Results.Single().Result;
            Assert.Equal("注释", note.Text);
            Assert.Equal(new Point(20, 20), note.Points[0]);
            // Cancelling the dialog leaves the command with no result.
            ToolDriver.Answer<EditForm>(f => f.DialogResult = DialogResult.Cancel);
            Assert.Empty(ToolDriver.Manual(typeof(XTextCommand)).Drag(20, 20, 120, 60).Results);
        }

        [Fact]
        public void AutomaticToolsFindEdgesCirclesAndGrains()
        {
            var auto = XCommandCreator.CreateAutoCommandToolManager().Commands;
            var stripe = Make(200, 200, g => g.FillRectangle(Brushes.Black, 0, 60, 200, 80));
            // The drags run along the stripe's top edge at y=60 and its bottom edge at y=140.
            // GetDistance is compared in pixels, around 80.
            var distance = new ToolDriver(auto.OfType<XAutoDistanceCommand>().Single(), stripe).Drag(20, 60, 180, 60).Drag(20, 140, 180, 140);
            Assert.InRange(((XDistance)distance.Results.Single().Result).GetDistance(), 78, 82);

            var disc = Make(200, 200, g => g.FillEllipse(Brushes.Black, 60, 60, 80, 80));
            // The clicks fall on the top, right and bottom of the 80-pixel disc. The fitted circle
            // comes back as an XRectangle whose width is the diameter.
            var circle = new ToolDriver(auto.OfType<XAutoCircleCommand>().Single(), disc).Clicks(100, 60, 140, 100, 100, 140);
            Assert.InRange(((XRectangle)circle.Results.Single().Result).Width, 78, 82);

            var block = Make(200, 100, g => g.FillRectangle(Brushes.Black, 50, 20, 100, 60));
            var edge = new ToolDriver(auto.OfType<XEdgeCommand>().Single(), block).Drag(10, 10, 190, 90);
            Assert.Equal("自动边缘工具", ((IResult)edge.Results.Single().Result).getDescription());

            // Each 16-pixel disc covers about π×8²≈201 pixels, far above the minimum of 60, so all
            // twelve are counted.
            var grains = Make(200, 200, g => { for (int i = 0; i < 4; i++) for (int j = 0; j < 3; j++) g.FillEllipse(Brushes.Black, 20 + i * 40, 20 + j * 50, 16, 16); });
            ToolDriver.Answer<GrainCountForm>(f => { f.MinGrainArea = 60; f.ColorFlag = false; f.DialogResult = DialogResult.OK; });
            var count = new ToolDriver(auto.OfType<XGrainCountCommand>().Single(), grains).Drag(0, 0, 199, 199);
            Assert.Equal("颗粒数:12", count.Data()[0]);
        }

        [Fact]
        public void GrainCountUsesTheTypedMinimumArea()
        {
            // Twelve small dark grains, counted under 300 pixels, and four large ones, on white.
            var grains = Make(300, 300, g =>
            {
                // Each small disc covers about 201 pixels, and each 40×40 square covers 1600.
                for (int i = 0; i < 4; i++) for (int j = 0; j < 3; j++) g.FillEllipse(Brushes.Black, 20 + i * 40, 20 + j * 50, 16, 16);
                for (int i = 0; i < 4; i++) g.FillRectangle(Brushes.Black, 10 + i * 70, 200, 40, 40);
            });
            // The text of the numeric box's inner TextBox is set instead of its value, and the
            // form closes through its OK button. A count of 4 holds only if the minimum of 500 is
            // read from that text, which leaves out the twelve discs.
            ToolDriver.Answer<GrainCountForm>(f =>
            {
                // Typed into the box's text field, as a user types.
                f.Controls.Find("minAreaNumeric", true)[0].Controls.OfType<TextBox>().Single().Text = "500";
                ((RadioButton)f.Controls.Find("darkGrainRadio", true)[0]).Checked = true;
                ((Button)f.Controls.Find("okButton", true)[0]).PerformClick();
            });
            var count = new ToolDriver(XCommandCreator.CreateAutoCommandToolManager().Commands.OfType<XGrainCountCommand>().Single(), grains).Drag(0, 0, 299, 299);
            Assert.Equal("颗粒数:4", count.Data()[0]);
        }

        [Fact]
        public void AnnulusToolMeasuresRingGaps()
        {
            // The outer disc is 200 pixels across and the white hole 100, both centred on
            // (150,150), so the ring is 50 pixels wide.
            var ring = Make(300, 300, g => { g.FillEllipse(Brushes.Black, 50, 50, 200, 200); g.FillEllipse(Brushes.White, 100, 100, 100, 100); });
            // The first three clicks lie on the inner edge, the last three on the outer.
            var annulus = new ToolDriver(XCommandCreator.CreateAutoCommandToolManager().Commands.OfType<XAnnulusCommand>().Single(), ring)
                .Clicks(150, 100, 200, 150, 150, 200, 150, 50, 250, 150, 150, 250);
            string[] data = annulus.Data();
            // The inner and the outer circle, then the ring's gaps.
            Assert.Equal(9, data.Length);
            // The inner diameter is 100 pixels, 50mm.
            Assert.InRange(Value(data[0]), 49, 51);
            // The outer diameter is 200 pixels, 100mm.
            Assert.InRange(Value(data[3]), 99, 101);
            Assert.StartsWith("圆心距:", data[6]);
            // The 50-pixel ring width reads about 25mm.
            Assert.InRange(Value(data[7]), 23, 27);
        }

        static float Value(string data)
        {
            // Takes the text after the first colon and removes "mm"; an entry with no colon, or a
            // value in other units, fails to parse.
            return float.Parse(data.Split(':')[1].Replace("mm", ""));
        }

        [Fact]
        public void RegionCommandsProcessTheDraggedPiece()
        {
            var source = Make(200, 200, g => g.FillRectangle(Brushes.Black, 0, 0, 30, 200));
            var commands = XCommandCreator.CreateRegionCommandToolManager().Commands;
            Assert.Equal(new[] { "水平翻转", "高斯平滑", "锐化", "浮雕" }, commands.Select(c => c.Name));
            foreach (ICommandTool tool in commands)
            {
                // Each region command returns an NKImage of the dragged 60×40 piece, placed at the
                // drag start.
                var driver = new ToolDriver(tool.Command, source).Drag(10, 20, 70, 60);
                var piece = (NKImage)driver.Results.Single().Result;
                Assert.Equal(new Point(10, 20), piece.OrgPoint);
                Assert.Equal(new Size(60, 40), piece.Image.Size);
            }
            // The piece spans x from 10 to 70, so the black column, x below 30, fills its left 20
            // pixels. After the flip the black lies at 40 to 60, so x=55 is black (0) and x=5 is
            // white (255).
            var flipped = (Bitmap)((NKImage)new ToolDriver(commands[0].Command, source).Drag(10, 20, 70, 60).Results.Single().Result).Image;
            Assert.Equal(0, Gray(flipped, 55, 10));
            Assert.Equal(255, Gray(flipped, 5, 10));
        }

        [Fact]
        public void ManagersListTheirToolsOnToolbars()
        {
            var manual = XCommandCreator.CreateCommandToolManager();
            Assert.Equal(16, manual.Commands.Count);
            Assert.Equal("直线工具", manual.Commands[1].Name);
            var auto = XCommandCreator.CreateAutoCommandToolManager();
            Assert.Equal(new[] { "自动距离工具", "自动圆工具", "自动边缘工具", "自动圆环工具", "颗粒计数" }, auto.Commands.Select(c => c.Name));
            ToolStrip strip = UITool.UICreator.CreateToolBar(auto);
            Assert.Equal(5, strip.Items.Count);
            // Toolbar items and commands point at each other through their Tag properties, at
            // matching indices.
            Assert.Same(auto.Commands[2], strip.Items[2].Tag);
            Assert.Same(strip.Items[2], auto.Commands[2].Tag);
            Assert.NotNull(strip.Items[0].Image);
            // A manager with no commands gives no toolbar at all.
            Assert.Null(UITool.UICreator.CreateToolBar(new EmptyManager()));
        }

        class EmptyManager : ICommandToolManager
        {
            /// <summary>
            /// Every read returns a new empty list.
            /// </summary>
            public System.Collections.Generic.List<ICommandTool> Commands { get { return new System.Collections.Generic.List<ICommandTool>(); } }
        }
    }
}

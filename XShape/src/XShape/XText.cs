/*
 * Holds shapes that place text and marks. XText draws a string inside a box given by two corner
 * points. The XMarkBase family draws numbered squares, numbered circles and diamonds around a
 * point, with XMarkBase handing DrawShape to the subclass's drawBorder. XImage draws a picture at
 * an origin point. XRectPointList fills a 1x1 square per stored point, and NKEdgeFindResult adds a
 * block of result text to the right of its rectangle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using XResult;

namespace XShape
{
    public class XText : Shape
    {
        private String text;
        /// <summary>
        /// Trimming is set to Character in the constructor, so text that overflows the box is cut
        /// at a character boundary.
        /// </summary>
        private StringFormat textFormat = new StringFormat();
        
        private Point[] pointList = new Point[2];
        /// <summary>
        /// This font is separate from Shape's shared TextFont, and only FONT changes what XText
        /// draws with.
        /// </summary>
        private Font font = new Font("宋体",12);
        public XText() 
        {
            textFormat.Trimming = StringTrimming.Character;
        }
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public Point[] Points
        {
            set { pointList = value; }
            get { return pointList; }
        }
        public Font FONT
        {
            set { font = value; }
            get { return font; }
        }
        protected override void DrawShape(Graphics g)
        {
            if (!IsEmpty)
            {
                SolidBrush brush = new SolidBrush(BrushColor);
                // The box starts at pointList[0], and its size is pointList[1] minus pointList[0].
                // Points (10,20) and (110,60) give a 100 by 40 box.
                RectangleF rect = new RectangleF(pointList[0], new SizeF(pointList[1].X - pointList[0].X, pointList[1].Y - pointList[0].Y));
                g.DrawString(Text, font, brush, rect, textFormat);
                brush.Dispose();
            }
        }

        public override bool ShapeIsEmpty()
        {
            // Because && binds before ||, the text counts as empty when text equals "" or when the
            // first point has X at most 0 and Y at most 0. Both conditions hold after Empty.
            return ((text == "")||(pointList[0].X <= 0) && (!(pointList[0].Y > 0)));
        }

        public override void Empty()
        {
            text = String.Empty;
            pointList[0] = Point.Empty;
            pointList[1] = Point.Empty;
        }
    }

    /// <summary>
    /// 点标记类
    /// </summary>
    public class XMarkBase : Shape
    {
        /// <summary>
        /// These counters are static and shared by every mark. Each XRectMark or XCircleMark
        /// constructor takes the next value of its own counter, giving 0, 1, 2 in creation order.
        /// </summary>
        static protected int circleNum = 0;
        static protected int rectNum = 0;

        int num = 0;
        PointF pointList = PointF.Empty;
        StringFormat sf = new StringFormat();
        /// <summary>
        /// Half the side of the mark's border. It is 15 here, and XRectMark and XRhomMark replace
        /// it with 14 and 17.
        /// </summary>
        protected int offset = 15;
        public XMarkBase()
        {
            sf.Alignment = StringAlignment.Center;
        }

        public PointF Point
        {
            set { pointList = value; }
            get { return pointList; }
        }
        public int Num
        {
            set { num = value; }
            get { return num; }
        }
        protected override void DrawShape(Graphics g)
        {
            drawBorder(g);
        }

        protected virtual void drawBorder(Graphics grap)
        {
        }

        public override void Empty()
        {
            pointList = PointF.Empty;
        }
        public override bool ShapeIsEmpty()
        {
            return pointList == PointF .Empty;
        }
    }

    /// <summary>
    /// 方形标记
    /// </summary>
    public class XRectMark : XMarkBase
    {
        public XRectMark()
        {
            offset = 14;
            Num = rectNum++;
        }
        protected override void drawBorder(Graphics grap)
        {
            if (!IsEmpty)
            {
                Pen pen = new Pen(PenColor);
                grap.DrawRectangle(pen, getBorder());
                Font font = new Font("Verdana", 15.0f);
                Brush brush = new SolidBrush(BrushColor);
                // The number is drawn from the border's top-left corner.
                grap.DrawString(Num.ToString(), font, brush, getBorder().Location);
                pen.Dispose();
            }
        }
        private Rectangle getBorder()
        {
            Rectangle rect = new Rectangle();
            // The border is a square centred on Point after truncation. Point (100.6, 50.2) with
            // offset 14 gives X 86, Y 36 and sides of 28.
            rect.X = (int)Point.X - offset;
            rect.Y = (int)Point.Y - offset;
            rect.Width = offset * 2;
            rect.Height = offset * 2;
            return rect;  
        }

        public override void Empty()
        {
            Point = PointF.Empty;
        }
    }

    /// <summary>
    /// 圆形标记
    /// </summary>
    public class XCircleMark : XMarkBase
    {
        public XCircleMark()
        {
             Num = circleNum ++;
        }
        protected override void drawBorder(Graphics grap)
        {
            if (!IsEmpty)
            {
                Pen pen = new Pen(PenColor, 1.0f);
                grap.DrawEllipse(pen, getBorder());
                Font font = new Font("Verdana", 15.0f);
                Brush brush = new SolidBrush(BrushColor);
                grap.DrawString(Num.ToString(), font, brush, getBorder().Location);
                pen.Dispose();
            }
        }
        private Rectangle getBorder()
        {
            Rectangle rect = new Rectangle();
            rect.X = (int)Point.X - offset;
            rect.Y = (int)Point.Y - offset;
            rect.Width = offset * 2;
            rect.Height = offset * 2;
            return rect;
        }

        public override void Empty()
        {
            Point = PointF.Empty;
        }
    }

    /// <summary>
    /// 菱形标记
    /// </summary>
    public class XRhomMark : XMarkBase
    {
        public XRhomMark()
        {
            // This constructor takes no number from either counter.
            offset = 17; 
        }
        protected override void drawBorder(Graphics g)
        {
            if (!IsEmpty)
            {
                Pen pen = new Pen(PenColor, 1.0f);
                g.DrawLines(pen, getPoints());
                pen.Dispose();
            }
        }

        /// <summary>
        /// Returns the corners of a diamond, offset up, left, down and right of Point. The top
        /// corner is repeated at the end so DrawLines closes the outline.
        /// </summary>
        private PointF[] getPoints()
        {
            PointF pointList = Point;
            PointF[] pts = new PointF[5];
            pts[0] = new PointF(pointList.X, pointList.Y - offset);
            pts[1] = new PointF(pointList.X - offset, pointList.Y);
            pts[2] = new PointF(pointList.X, pointList.Y + offset);
            pts[3] = new PointF(pointList.X + offset, pointList.Y);
            pts[4] = new PointF(pointList.X, pointList.Y - offset);
            return pts;
        }

        public override bool ShapeIsEmpty()
        {
            return Point == PointF.Empty;
        }

        public override void Empty()
        {
            Point = PointF.Empty;
        }

    }

    public class XImage : Shape
    {
        PointF orgPoint = PointF.Empty;
        public Image image;

        public XImage() { }
        public PointF OrgPoint
        {
            set { orgPoint = value; }
            get { return orgPoint; }
        }

        public Image Image
        {
            set { image = value; }
            get { return image; }
        }

        protected override void DrawShape(Graphics g)
        {
            if (!IsEmpty)
            {
                g.DrawImage(Image, orgPoint);
            }
        }

        public override bool ShapeIsEmpty()
        {
            // Emptiness depends only on the image, so Empty leaves OrgPoint unchanged. DrawImage
            // places the image's top-left corner at OrgPoint.
            return image == null;
        }
        public override void Empty()
        {
            image = null;
        }
    }

    //点集合类，用于边缘检测轮廓描点、区域描点
    public class XRectPointList :Shape
    {
        List<Point> pointS = new List<Point>();
        Rectangle rect = Rectangle.Empty;
        public XRectPointList(){ }
        public XRectPointList(List<Point> points,Rectangle _rect)
        {
            // The list passed in is stored as is, so the caller and this shape share it.
            pointS = points;
            rect = _rect;
        }
        public List<Point> PointList 
        {
            set { pointS = value; }
            get { return pointS; }
        }
        public Rectangle Rect
        {
            set { rect = value; }
            get { return rect; }
        }

        public void Add(Point pt)
        {
            PointList .Add (pt);
        }

        protected override void DrawShape(Graphics g)
        {
            Brush brush = new SolidBrush(BrushColor);
            
            foreach (Point point in pointS)
            {
                g.FillRectangle(brush , new Rectangle (point , new Size(1, 1)));
            }
            brush.Dispose();
        }
        public override void Empty()
        {
            // Empty keeps the list's length and moves every point to the origin. ShapeIsEmpty then
            // reports empty because every point is the origin, a test that also holds for a list
            // with no points.
            for (int i = 0; i < pointS.Count ; i++)
            {
                pointS[i] = Point.Empty;
            }
        }
        public override bool ShapeIsEmpty()
        {
            bool isEmpty = true;
            foreach (Point point in pointS)
            {
                if (!point.IsEmpty)
                {
                    isEmpty = false;
                }
            }
            return isEmpty;
        }
    }

    //NK 边缘检测结果类
    public class NKEdgeFindResult :XRectPointList,IResult 
    {
        string description;
        int ptNum;//点数
        XCalibration.ICalibration caliUnit = XCalibration.UnitCalibration.UnitCalibrationU;
        public string getDescription()
        {
            return MultiLanguge.StringManager.Instance.GetString(description);
        }

        public string Description
        {
            set { description = value; }
            get { return description; }
        }

        public int PtNum
        {
            set { ptNum = value; }
        }

        public List<IResultData> getData()
        {
            List<IResultData> datas = new List<IResultData>();
            // The list holds exactly one item: an AreaResultData built from the count set through
            // PtNum and the unit from GetUnit.
            datas.Add(new AreaResultData(ptNum, GetUnit()));
            return datas;
        }

        protected override void DrawShape(System.Drawing.Graphics g)
        {
            base .DrawShape (g);
            Font font = TextFont;
            Brush brush = new SolidBrush(BrushColor);
            // The text starts at the rectangle's right edge. Its Y is (Top + Bottom) * 2 / 5 in
            // integer arithmetic, so Top 100 and Bottom 200 give 120.
            Point point = new Point(Rect.Right, (Rect.Top + Rect.Bottom) * 2 / 5);
            StringBuilder builder = new StringBuilder();
            // Each result becomes one line of the form Description:DataDescription.
            foreach (IResultData data in getData())
            {
                builder.Append(data.Description);
                builder.Append(":");
                builder.Append(data.DataDescription);
                builder.Append("\n");
            }
            g.DrawString(builder.ToString() , font, brush, point );
            font.Dispose();
            brush.Dispose();
        }

    }
}

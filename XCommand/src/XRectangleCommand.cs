/*
 * A left-button drag tool builds an axis-aligned rectangle. The press anchors one corner. Each
 * move and the release rebuild rect from the anchor and the cursor. The release passes a result
 * copy to OnProcessed and calls Reset to empty the preview. The Rectangle property exposes the
 * current box in integer coordinates.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using XShape;
using GeometryLib;

namespace XCommand
{
    public class XRectangleCommand : XCommandBase
    {

        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                orgLeftTop = pt;
                // The box starts at zero size on the press point, so a click without a drag gives
                // a zero-size rectangle.
                rect.Rectangle = new Rectangle(pt, Size.Empty);
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {                
                adjustRectangle(pt);
            }
        }

        public override void OnMouseUp(MouseButtons mbtn, Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {                
                adjustRectangle(pt);
                process();
            }
        }

        
        public override void Draw(Graphics grap)
        {
            rect.PenColor = ComColor;
            rect.BrushColor = ComTextColor;
            rect.SetUnit(GetUnit());
            rect.Draw(grap);
        }

        protected override void process()
        {
            XRectangle rectangle = new NKRectangleResult();
            // The result gets its own rectangle value built from location and size, so the Reset
            // that follows does not touch it.
            rectangle.Rectangle = new RectangleF(rect.Rectangle.Location, rect.Rectangle.Size);
            rectangle.PenColor = ResultColor;
            rectangle.BrushColor = ResultTextColor;
            #region 处理结果参数
            ProcessedEventArgs pe = new ProcessedEventArgs(rectangle.IsEmpty ? null : rectangle, true);
            OnProcessed(this, pe);
            #endregion

            Reset();
        }

        public override void Reset()
        {
            rect.Empty();
        }

        public override string getName()
        {
            return MultiLanguge.StringManager.Instance.GetString("strRecTool");   
        }

        public override Image getImage()
        {
            return Properties.Resources._25;
        }

        #region 内部方法
        /// <summary>
        /// Normalises any drag direction: anchor (10,40) and cursor (4,20) give the box (4,20) with
        /// width 6 and height 20.
        /// </summary>
        private void adjustRectangle(Point curPt)
        {
            PointF leftTop = new PointF();
            leftTop.X = Math.Min(orgLeftTop.X, curPt.X);
            leftTop.Y = Math.Min(orgLeftTop.Y, curPt.Y);
            int right = (int)Math.Max(orgLeftTop.X, curPt.X);
            int bottom = (int)Math.Max(orgLeftTop.Y, curPt.Y);
            int width = (int)(right - leftTop.X);
            int height = (int)(bottom - leftTop.Y);

            Rectangle rt = new Rectangle((int)leftTop.X, (int)leftTop.Y, width, height);
            rect.Rectangle = rt;
        }
        #endregion

        #region 内部变量
        protected XRectangle rect = new NKRectangleResult();        
        /// <summary>
        /// Stored as PointF although only integer mouse points are ever assigned to it.
        /// </summary>
        private PointF orgLeftTop = (PointF)Point.Empty;
        #endregion

        #region 公开属性
        /// <summary>
        /// The int casts truncate toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                RectangleF rt = rect.Rectangle;
                return new Rectangle((int)rt.Left, (int)rect.Rectangle.Top, (int)rect.Width, (int)rect.Height);
            }
        }
        #endregion
    }
}

/*
 * Point-mark tools. XMarkCommandBase moves a single preview mark with the left mouse button and
 * commits it on left release through process, which the rectangle and circle commands override.
 * Each subclass must assign mark in its constructor, because every base handler dereferences it.
 * On commit, a new result mark copies the preview's point and takes ResultTextColor for both pen
 * and brush. It is raised through OnProcessed, and Reset then empties the preview.
 */
using AlgorithmLib;
using MultiLanguge;
using System.Drawing;
using System.Windows.Forms;
using XShape;

namespace XCommand
{
    public class XMarkCommandBase:XCommandBase
    {
        /// <summary>
        /// Preview shape shown while dragging; it stays null until a subclass constructor assigns
        /// it.
        /// </summary>
        protected  XMarkBase mark;


        public override void OnMouseDown(MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                mark.Point = pt;
            }
        }

        public override void OnMouseMove(MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left == mbtn)
            {
                mark.Point = pt;
            }
        }

        /// <summary>
        /// Only the left button commits, and it commits the point set by the last press or move; pt
        /// itself is not applied here.
        /// </summary>
        public override void OnMouseUp(MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (MouseButtons.Left== mbtn)
            {
                process();
            }
        }

        public override void Draw(System.Drawing.Graphics grap)
        {
            mark.Draw(grap);
        }

        /// <summary>
        /// Empty in the base, so a subclass that does not override it only moves the preview.
        /// </summary>
        protected override void process()
        {

        }

        public override void Reset()
        {
            mark.Empty();
        }
    }
    public class XRectMarkCommand : XMarkCommandBase       
    {
        public XRectMarkCommand()
        {
            mark = new XRectMark();
        }

        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {
            
            base.OnMouseDown(mbtn, pt);
        }

        
        protected override void process()
        {
            // A separate result object is built, so Reset can empty the preview in mark right
            // after the event without altering what was handed out.
            XRectMark nResult = new NKRectMark();//结果
            nResult.Point = mark.Point;
            nResult.PenColor = ResultTextColor;
            nResult.BrushColor = ResultTextColor;

            OnProcessed(this, new ProcessedEventArgs(nResult, true));
            // Reset follows the event so the preview disappears once the mark has been committed.
            Reset();
        }


        public override string getName()
        {
            return StringManager.Instance.GetString("strRectMarkTool");
        }

        public override Image getImage()
        {
            return global::XCommand.Properties.Resources._38;
        }

    }

    public class XCircleMarkCommand : XMarkCommandBase
    {
        public XCircleMarkCommand()
        {
            mark = new XCircleMark();
        }

        public override void OnMouseDown(MouseButtons mbtn, Point pt)
        {

            base.OnMouseDown(mbtn, pt);
        }
        
        protected override void process()
        {
            XCircleMark nResult = new NKCircleMark();//结果
            nResult.Point = mark.Point;
            nResult.PenColor = ResultTextColor;
            nResult.BrushColor = ResultTextColor;

            OnProcessed(this, new ProcessedEventArgs(nResult, true));
            Reset();
        }


        public override string getName()
        {
            return StringManager.Instance.GetString("strCirMarkTool");
        }

        public override Image getImage()
        {
            return global::XCommand.Properties.Resources._37;
        }

    }

}

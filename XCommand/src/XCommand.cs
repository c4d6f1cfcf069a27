/*
 * Defines the abstract base for interactive image commands, a no-op settings command, the result
 * event arguments, a point marker and a line tool. A host forwards mouse events to OnMouseDown,
 * OnMouseMove and OnMouseUp, calls Draw to paint the shape in progress, and listens to Processed
 * for finished results. The base keeps a source image copy, a calibration unit and a per-command
 * Color. The tool and result color properties read and write the shared ColorHelp values, so a
 * change made through one command applies to all commands.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using XCalibration;
using XShape;
using static DataHelper.ColorH;

namespace XCommand
{
    #region 命令基类
    /// <summary>
    /// 命令基类
    /// </summary>
    public abstract class XCommandBase : ICommand, ICommandTool, XResult.ICalibrated
    {
        /// <summary>
        /// 当前命令关联的图像
        /// </summary>
        protected Image sourceImage;

        /// <summary>
        /// 当前命令颜色
        /// </summary>
        protected Color color = Color.Red;

        /// <summary>
        /// 当前命令关联的单位
        /// </summary>
        private ICalibration unit = UnitCalibration.UnitCalibrationU;

        protected int [] interval;

        /// <summary>
        /// 当前命令颜色
        /// </summary>
        [Browsable(false)]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        private static Color comColor = ColorHelp.CommColor;

        [DisplayName("工具颜色")]
        [Browsable(false)]
        public Color ComColor
        {
            // Reads and writes the shared ColorHelp value rather than an instance field, so a
            // value set on any command is seen by every command. The three properties below behave
            // the same way.
            get { return ColorHelp.CommColor; }
            set { ColorHelp.CommColor = value; }
        }

        private static Color comTextColor = ColorHelp.CommTextColor;

        [DisplayName("工具文本颜色")]
        [Browsable(false)]
        public Color ComTextColor
        {
            get { return ColorHelp.CommTextColor; }
            set { ColorHelp.CommTextColor = value; }
        }

        private static Color resultColor = ColorHelp.ResultColor;

        [Browsable(false)]
        [DisplayName("结果颜色")]
        public Color ResultColor
        {
            get { return ColorHelp.ResultColor; }
            set { ColorHelp.ResultColor = value; }
        }
        private static Color resultTextColor = ColorHelp.ResultTextColor;

        [Browsable(false)]
        [DisplayName("结果文本颜色")]
        public Color ResultTextColor
        {
            get { return ColorHelp.ResultTextColor; }
            set { ColorHelp.ResultTextColor = value; }
        }

        /// <summary>
        /// 当前命令源图像属性，设置它
        /// </summary>
        [Browsable(false)]
        public Image SourceImage
        {
            // Write-only, and it stores the given image directly. SetSourceImage, by contrast,
            // disposes the previous image and keeps a clone.
            set { sourceImage = value; }
        }

        [Browsable(false)]
        public int Interval
        {
            // Delegates to the overridable getInterval and setInterval pair. The base versions
            // return 0 and ignore the value.
            get { return getInterval(); }
            set { setInterval(value); }
        }

        /// <summary>
        /// 当前命令的名称
        /// </summary>
        [Browsable(false)]
        public string Name
        {
            // Comes from getName, which returns null unless a subclass overrides it. Image is
            // backed by getImage in the same way.
            get { return getName(); }
        }

        /// <summary>
        /// 当前命令图示
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get { return getImage(); }
        }

        /// <summary>
        /// 当前命令标记
        /// </summary>
        [Browsable(false)]
        public object Tag { get; set; }

        /// <summary>
        /// 返回当前命令的接口，使具体的命令能够提供给对象使用
        /// </summary>
        [Browsable(false)]
        public ICommand Command
        {
            // Returns this instance, so a tool taken from a manager's list is also its own
            // command.
            get { return this; }
        }

        /// <summary>
        /// 鼠标左键按下结束事件
        /// </summary>
        public event EventHandler LMouseDown;

        /// <summary>
        /// 调用左键点击结束事件
        /// </summary>
        protected virtual void OnLMouseDown()
        {
            // Raised with null event args, so handlers must not read members of e.
            if (LMouseDown != null)
                LMouseDown(this, null);
        }

        public event EventHandler LMouseUp;

        /// <summary>
        /// 调用左键弹起结束事件
        /// </summary>
        protected virtual void OnLMouseUp()
        {
            if (LMouseUp != null)
                LMouseUp(this, null);
        }

        public event ProcessedEventHandler Processed;

        /// <summary>
        /// Forwards the given sender unchanged instead of fixing it to this. XLineCommand passes
        /// itself.
        /// </summary>
        protected virtual void OnProcessed(object sender, ProcessedEventArgs e)
        {
            if (Processed != null)
                Processed(sender, e);
        }

        public  abstract void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt);

        public abstract void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt);

        public abstract void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt);

        /// <summary>
        /// 绘制接口，由子类实现
        /// </summary>
        /// <param name="grap">绘图图面</param>
        public abstract void Draw(Graphics grap);

        /// <summary>
        /// 执行处理逻辑，由子类实现
        /// </summary>
        protected abstract void process();

        /// <summary>
        /// 重置，由子类实现
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// 返回当前单位
        /// </summary>
        /// <returns>当前单位</returns>
        public ICalibration GetUnit()
        {
            return unit;
        }

        /// <summary>
        /// 设置当前单位
        /// </summary>
        /// <param name="unit">单位</param>
        public void SetUnit(ICalibration unit)
        {
            this.unit = unit;
        }

        /// <summary>
        /// 设置原始图像
        /// </summary>
        /// <param name="image">原始图像</param>
        public void SetSourceImage(Image image)
        {
            // Serializes image swaps with any other code that locks on this command instance.
            lock (this)
            {
                // The previous image is disposed before anything else is stored. Passing null
                // therefore just clears it.
                if (sourceImage != null)
                {
                    sourceImage.Dispose();
                    sourceImage = null;
                }

                if (image != null)
                {
                    // Stores a clone, so the caller keeps ownership of the image passed in and may
                    // dispose it.
                    sourceImage = (Image)image.Clone();
                }
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        protected XCommandBase()
        { }

        /// <summary>
        /// Base default is null. XLineCommand overrides this with a localized name.
        /// </summary>
        public virtual string getName()
        {
            return null;
        }

        public virtual Image getImage()
        {
            return null;
        }

        protected virtual void setInterval(int v) { }

        protected virtual int getInterval()
        {
            return 0;
        }

    }
    #endregion

    #region 设置
    /// <summary>
    /// A command with no behavior of its own. Its mouse, draw, process and reset methods are empty,
    /// and its event raisers only call the base. It exposes the inherited color properties without
    /// drawing anything.
    /// </summary>
    public class CommmandToolSetting : XCommandBase
    {
        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
           
        }

        protected override void OnLMouseUp()
        {
            base.OnLMouseUp();
        }

        protected override void OnProcessed(object sender, ProcessedEventArgs e)
        {
            base.OnProcessed(sender, e);
        }

        protected override void process()
        {
        }

        protected override void OnLMouseDown()
        {
            base.OnLMouseDown();
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
        }

        public override void Draw(System.Drawing.Graphics grap)
        {
        }

        public override void Reset()
        {
        }
    }

    #endregion

    #region 事件参数
    /// <summary>
    /// 执行完毕事件参数
    /// </summary>
    public class ProcessedEventArgs : EventArgs
    {
        /// <summary>
        /// Which fields are set depends on the constructor used, so either may be null.
        /// XLineCommand passes a null shape when the segment is empty.
        /// </summary>
        private IShape result;
        private Image resultImage;

        public ProcessedEventArgs(IShape sr, bool isNew)
        {
            result = sr;
        }

        public ProcessedEventArgs(IShape shape)
        {
            result = shape;
        }

        public ProcessedEventArgs(Image image)
        {
            resultImage = image;
        }

        public ProcessedEventArgs(IShape shape, Image image)
        {
            resultImage = image;
            result = shape;
        }
        /// <summary>
        /// 执行后的结果
        /// </summary>
        public IShape Result
        {
            get { return result; }
        }

        public Image ResultImage
        {
            get { return resultImage; }
        }
    }
    #endregion

    #region 坐标点提取
    /// <summary>
    /// Point rounds each coordinate of the marker up with Point.Ceiling, so (3.2, 4.7) becomes (4,
    /// 5).
    /// </summary>
    public class XPointCommand : XCommandBase//坐标提取
    {
        /// <summary>
        /// 获取最后坐标
        /// </summary>
        public Point Point { get { return Point.Ceiling(crossPoint.Point); } }

        /// <summary>
        /// Holds the marker position. Every left-button press, drag and release moves it to the
        /// pointer, and Reset empties it.
        /// </summary>
        private XCrossPoint crossPoint = new XCrossPoint();

        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                crossPoint.Point = pt;
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                crossPoint.Point = pt;
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                crossPoint.Point = pt;
            }
        }

        public override void Draw(Graphics grap)
        {
            crossPoint.Draw(grap);
        }

        /// <summary>
        /// Does nothing, so this command never raises Processed. Its position is read through Point
        /// instead.
        /// </summary>
        protected override void process()
        {
        }

        public override void Reset()
        {
            crossPoint.Empty();
        }
    }
    #endregion

    #region 线段
    /// <summary>
    /// 线段
    /// </summary>
    public class XLineCommand : XCommandBase
    {
        /// <summary>
        /// The segment being drawn. Reset swaps in a new NKDistanceResult, which clears it after
        /// each finished segment.
        /// </summary>
        private XDistance line = new NKDistanceResult();

        public override void OnMouseDown(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                // Start and end coincide until the first drag, so a click with no movement gives a
                // zero-length segment.
                line.StartPoint = line.EndPoint = pt;
            }
        }

        public override void OnMouseMove(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                line.EndPoint = pt;
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseButtons mbtn, System.Drawing.Point pt)
        {
            if (System.Windows.Forms.MouseButtons.Left == mbtn)
            {
                line.EndPoint = pt;
                // Only a left-button release finishes the segment; other buttons leave it in
                // progress.
                process();
            }
        }

        public override void Draw(Graphics grap)
        {
            // The unit and colors are reapplied on every paint, so a SetUnit call or color change
            // shows on the next redraw without restarting the segment.
            line.SetUnit(GetUnit());
            line.PenColor = ComColor;
            line.BrushColor = ComTextColor;
            line.Draw(grap);
        }

        /// <summary>
        /// Copies the endpoints into a separate result object that uses the result colors. The
        /// shape handed to Processed is therefore not the one Reset replaces. When the copy reports
        /// IsEmpty, null is sent instead. Reset runs after the handlers return, leaving the tool
        /// ready for the next press.
        /// </summary>
        protected override void process()
        {
            XDistance sr = new NKDistanceResult()
            {
                StartPoint = line.StartPoint,
                EndPoint = line.EndPoint,
                PenColor = ResultColor,
                BrushColor = ResultTextColor
            };

            OnProcessed(this, new ProcessedEventArgs(sr.IsEmpty ? null : sr, true)); 
            
            Reset();
        }

        public override void Reset()
        {
            line = new NKDistanceResult();
        }

        /// <summary>
        /// 返回显示Image
        /// </summary>
        /// <returns>Image</returns>
        public override Image getImage()
        {
            // Toolbar icon from the project resources.
            return Properties.Resources._30;
        }

        /// <summary>
        /// 返回名称
        /// </summary>
        /// <returns>string</returns>
        public override string getName()
        {
            // Looked up by key on every call, so it follows the string manager's current language.
            return MultiLanguge.StringManager.Instance.GetString("strLineTool");
        }
    }
    #endregion
}

/*
 * Declares the contract for drawable shapes (visibility, emptiness, three colors, clearing and
 * drawing onto a Graphics) and, in XResult, a loosely typed record of a description, a value and a
 * unit.
 */
using System.Drawing;
using XCalibration;


namespace XShape
{
    public interface IShape
    {
        /// <summary>
        /// 形状是否可见
        /// </summary>
        bool Visible { get; set; }
        /// <summary>
        /// 形状是否为空
        /// </summary>
        bool IsEmpty { get; }
        /// <summary>
        /// 形状笔颜色
        /// </summary>
        Color PenColor { get; set; }
        /// <summary>
        /// 形状填充颜色
        /// </summary>
        Color BrushColor { get; set; }
        /// <summary>
        /// 形状文本颜色
        /// </summary>
        Color TextColor { get; set; }
        /// <summary>
        /// 清空数据
        /// </summary>
        void Empty();
        /// <summary>
        /// 画形状
        /// </summary>
        /// <param name="g"></param>
        void Draw(Graphics g);
    }
}

namespace XResult
{
    /// <summary>
    /// Values are held as object and cannot change after construction.
    /// </summary>
    public class ResultData
    {
        string description;
        object data;
        object unit;
        /// <summary>
        /// Leaves Unit null, so readers of Unit must allow for it.
        /// </summary>
        public ResultData(string description, object data) { this.description = description; this.data = data; }
        public ResultData(string description, object data, object unit) { this.description = description; this.data = data;this.unit = unit; }
        public string Description { get { return description; } }
        public object Data { get { return data; } }
        public object Unit { get { return unit;} }
    }
}

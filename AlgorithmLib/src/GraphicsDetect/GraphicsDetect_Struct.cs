using System.Drawing;

namespace GraphicsDetect
{
    /// <summary>
    /// A circle given by an integer centre point and its radius.
    /// </summary>
    public struct AfCircle  //定义一个圆形结构
    {
        public Point cp;   //圆心
        public double rad;  //半径
    }
    public struct CircleParam   //定义圆参数
    {
        public PointF pt;  //圆心
        public double rad;  //半径
    }
}

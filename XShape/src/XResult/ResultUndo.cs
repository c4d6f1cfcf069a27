using System.Drawing;


namespace XResult
{
    /// <summary>
    /// 撤销单元
    /// </summary>
    public class ResultUndo
    {
        /// <summary>
        /// 要撤销的结果数据
        /// </summary>
        IResult result;
        /// <summary>
        /// 撤销后显示的图像
        /// </summary>
        Image image;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="result">要撤销的结果数据</param>
        /// <param name="image">撤销后显示的图像</param>
        public ResultUndo(IResult result, Image image)
        {
            // Both references are stored as given, so the Image is shared with the caller and is
            // not disposed by this class.
            this.result = result;
            this.image = image;  
        }

        /// <summary>
        /// 要撤销的结果数据
        /// </summary>
        public IResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// 撤销后显示的图像
        /// </summary>
        public Image Image
        {
            get { return image; }
        }
    }
}

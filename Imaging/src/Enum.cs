/*
 * Declares the option sets for filtering, binarization, image combining and median direction.
 */
namespace Imaging
{
    /// <summary>
    /// 滤波窗口类型
    /// </summary>
    public enum TemplateType
    {
        TemplateSmoothBox,
        TemplateSmoothGauss,
        TemplateSharpenLaplacian,
    }

    /// <summary>
    /// 二值化类型
    /// </summary>
    public enum BinaryzationType
    {
        Custom,
        Iterative,
        Ostu,
        OneDEntropy,
        TwoDEntropy,
        Statistics,       
    }

    public enum ComboImageProcessType
    {
        /// <summary>
        /// Add is pinned to 0 and Sub to 1. The values after them follow on: And is 2, and so on up
        /// to Average at 6.
        /// </summary>
        Add = 0,
        Sub = 1,
        And,
        Or,
        Max,
        Min,
        Average,
    }

    public enum MedianType
    {
        MedianHorizontal,
        MedianVertical,
    }
}

/*
 * Lists two median direction options, horizontal and vertical, for callers to choose.
 */
namespace AlgorithmLib
{
    public enum MedianType
    {
        MedianHorizontal,
        MedianVertical
    }
}

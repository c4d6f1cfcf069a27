/*
 * Edge pixel position; FindLine sets nFlag to 1 on Hough inliers.
 */
namespace AlgorithmLib
{
    class SListPoint
    {
        public int X;
        public int Y;
        public int nFlag;
        public int dValue;
    }
}

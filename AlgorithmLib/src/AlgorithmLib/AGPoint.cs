/*
 * Holds a point with double-precision x and y coordinates.
 */
namespace AlgorithmLib
{
    //点
    class AGPoint
    {
        public double x;
        public double y;
    };
}

/*
 * Holds a line segment as floating-point start and end points.
 */
using System.Drawing;

namespace AlgorithmLib
{
    public class AFLine
    {
        public PointF sp;
        public PointF ep;
    }
}

/*
 * Holds a circle as an integer centre point and radius.
 */
using System.Drawing;
namespace AlgorithmLib
{
    public class AFCircle
    {
        public Point cp;
        public double rad;
    }
}

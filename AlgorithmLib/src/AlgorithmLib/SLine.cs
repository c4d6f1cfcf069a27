/*
 * Holds a line as a list of points.
 */
using System.Collections.Generic;
namespace AlgorithmLib
{
    //直线
    class SLine
    {
        public  List<AGPoint> point = new List<AGPoint>();
    };

}

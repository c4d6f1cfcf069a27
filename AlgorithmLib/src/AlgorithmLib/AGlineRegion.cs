/*
 * Search band: points within dAppendValue of line's two-point line.
 */
using System.Collections.Generic;
namespace AlgorithmLib
{
    //记录平行四边行搜寻区域的结构体
    class AGlineRegion
    {
        public double dAppendValue;
        public List<AGPoint> line = new List<AGPoint>();
    };

}

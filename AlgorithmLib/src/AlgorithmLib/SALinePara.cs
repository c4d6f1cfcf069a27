/*
 * Coefficients of the line a*y + b*x + c = 0 fitted by FindLine.
 */
namespace AlgorithmLib
{
    class SALinePara
    {
        //直线方程
        public double a;
        public double b;
        public double c;
    }
}

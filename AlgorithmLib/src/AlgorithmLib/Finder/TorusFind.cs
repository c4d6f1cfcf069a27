/*
 * Looks for two circles with CircleandEdgeDetect.GetCircle: first with pt1 and radius bounds
 * ir-interval to ir+interval, then with pt2 and or-interval to or+interval (ir 20, interval 3
 * gives 17 to 23). A result is accepted only if its centre is not the origin or its radius is
 * nonzero. The first also needs a radius above 2, and the second a radius above the first's.
 * Accepted results fill the two-slot array; a null image or any exception returns null.
 */
using System;
using GraphicsDetect;
using System.Drawing;
using AForge.Imaging;
using AForge.Imaging.Filters;
using AlgorithmLib.Tool;

namespace AlgorithmLib.Finder
{
    public class TorusFind
    {
        public static AfCircle[] FindTorus(Bitmap image, Point pt1, Point pt2, int ir, int interval,int or)
        {
            try
            {
                if (image == null)
                {
                    return null;
                }
                AfCircle[] circle = new AfCircle[2];
                CircleandEdgeDetect AVG_Circ = new CircleandEdgeDetect();
                CircleParam[] avg = new CircleParam[2];
                avg[0] = AVG_Circ.GetCircle(image, pt1, ir - interval, ir + interval);
                if (avg[0].pt != new Point(0,0) || avg[0].rad!= 0)
                {
                    if (avg[0].rad > 2)
                    {
                        circle[0].cp = new Point((int)avg[0].pt.X, (int)avg[0].pt.Y);
                        circle[0].rad = avg[0].rad;
                    }
                }
                avg[1] = AVG_Circ.GetCircle(image, pt2, or - interval, or + interval);
                if (avg[1].pt != new Point(0, 0) || avg[1].rad != 0)
                {
                    if (avg[1].rad > avg[0].rad)
                    {
                        circle[1].cp = new Point((int)avg[1].pt.X, (int)avg[1].pt.Y);
                        circle[1].rad = avg[1].rad;
                    }
                }
                return circle;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}

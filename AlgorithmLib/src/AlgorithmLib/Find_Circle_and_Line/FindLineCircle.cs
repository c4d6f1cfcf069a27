/*
 * Finds a line and a circle in one image and computes the shortest segment from that line to the
 * circle's edge. GetLineCircle runs both detectors and stores the segment's ends; GetLine and
 * GetCircle return the last stored results, so they only mean something after GetLineCircle has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AlgorithmLib.FindLineTEST;
using GraphicsDetect;

namespace AlgorithmLib.Find_Circle_and_Line
{
    class FindLineCircle
    {
        private FindLine findLine = new FindLine();
        private CircleandEdgeDetect cd = new CircleandEdgeDetect();
        private CircleParam circle = new CircleParam();
        /// <summary>
        /// Two points reused on every call; GetLine hands out this same list, so each new run
        /// overwrites what earlier callers hold.
        /// </summary>
        private List<AGPoint> m_lineResult = new List<AGPoint> { new AGPoint(), new AGPoint() };

        public void GetLineCircle(Bitmap image, AGPoint point1, AGPoint point2, int LineValue, Point pp, double dRadiusIn, double dRadiusOut)
        {
            findLine.Detect(image, point1, point2, LineValue);
            List<AGPoint> m_line = findLine.GetLine();
            circle = cd.GetCircle(image, pp, dRadiusIn, dRadiusOut);


            double deltaY = m_line[0].y - m_line[1].y;
            double deltaX = m_line[0].x - m_line[1].x;
            double deltaCY = circle.pt.Y - m_line[0].y;
            double deltaCX = circle.pt.X - m_line[0].x;

            double tempModul = (deltaY * deltaCY + deltaX * deltaCX) / Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
            double lineLength;
            double M1;
            M1 = deltaCY * deltaCY + deltaCX * deltaCX - tempModul * tempModul;
            M1 = Math.Sqrt(M1);
            lineLength = Math.Sqrt(deltaY * deltaY + deltaX * deltaX);
            deltaY = deltaY / lineLength;
            deltaX = deltaX / lineLength;
            // The first end is the foot of the perpendicular from the circle center onto the line,
            // and the second moves from there toward the center by M1 - rad, landing on the
            // circle. Example: line (0,0)-(10,0), center (5,8), rad 3 gives tempModul -5, M1 8,
            // and ends (5,0) and (5,5). An M1 of zero yields NaN or infinity.
            m_lineResult[0].y = m_line[0].y + tempModul * deltaY;
            m_lineResult[0].x = m_line[0].x + tempModul * deltaX;
            m_lineResult[1].y = m_lineResult[0].y + (circle.pt.Y - m_lineResult[0].y) * (M1 - circle.rad) / M1;
            m_lineResult[1].x = m_lineResult[0].x + (circle.pt.X - m_lineResult[0].x) * (M1 - circle.rad) / M1;
        }

        public List<AGPoint> GetLine()
        {
            return m_lineResult;
        }

        public CircleParam GetCircle()
        {
            return circle;
        }
    }
}

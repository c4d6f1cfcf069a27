/*
 * Static plane-geometry helpers for System.Drawing points: distances, angles, areas and perimeters
 * of rectangles, circles, sectors, ellipses and polygons, plus line constructions. Most Point
 * overloads convert their arguments to PointF, call the PointF version, and round back with
 * Point.Ceiling where a Point is returned. Line work goes through getLine, which writes two points
 * as a·x + b·y = c with one of a or b fixed at 1. changeSegmentToStraight turns that form back
 * into two far-apart points with whole coordinates. MathBase.Gauss solves linear systems in place
 * on a row-major augmented matrix, and MathBase.Round rounds half away from zero.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace GeometryLib
{
    public class Geometry
    {
        public static PointF PointToPointF(Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }

        /// <summary>
        /// Two points closer than 2 units in straight-line distance count as too short; (0,0) to
        /// (1,1) is about 1.41 and so is too short.
        /// </summary>
        public static bool IsTooShort(PointF pt1, PointF pt2)
        {
            return GetDistanceBetween2Points(pt1, pt2) < 2;
        }
        public static bool IsTooShort(Point pt1, Point pt2)
        {
            return IsTooShort(PointToPointF(pt1), PointToPointF(pt2));
        }
        /// <summary>
        /// Unlike IsTooShort, this checks each axis on its own: (0,0) to (50,1) is too small
        /// because the height is 1, though the points are 50 apart.
        /// </summary>
        public static bool IsTooSmall(PointF pt1, PointF pt2)
        {
            return Math.Abs(pt1.X - pt2.X) < 2 || Math.Abs(pt1.Y - pt2.Y) < 2;
        }
        public static bool IsTooSmall(Point pt1, Point pt2)
        {
            return IsTooSmall(PointToPointF(pt1), PointToPointF(pt2));
        }
        public static bool IsTooSmall(double r)
        {
            return r < 2;
        }

        public static double GetDistanceBetween2Points(PointF pt1, PointF pt2)
        {
            double distance = Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
            return distance;
        }
        public static double GetDistanceBetween2Points(Point pt1, Point pt2)
        {
            return GetDistanceBetween2Points(PointToPointF(pt1), PointToPointF(pt2));
        }
        public static double GetRectangleArea(double length, double width)
        {
            return length * width;
        }
        public static double GetRectangleGirth(double length, double width)
        {
            return length * 2.0 + width * 2.0;
        }

        /// <summary>
        /// Describes a circular sector centred on centerPoint with edges through point1 and point2,
        /// and point3 selects which of the two sectors is meant. The radius comes from point1
        /// alone, so point2 only gives a direction. Girth is the arc plus both straight edges. For
        /// radius 10 and a 90 degree sector, area = 0.25·π·100 ≈ 78.54 and girth = 5π + 20 ≈ 35.71.
        /// </summary>
        public static void GetPieRadiusAreaGirth(PointF centerPoint, PointF point1, PointF point2, PointF point3, 
            out double radius, out double angle, out double area, out double girth)
        {
            PointF pieP1 = new PointF();
            PointF pieP2 = new PointF();

            pieP1 = point1;
            pieP2 = point2;
            //angle of two dots
            double checkAngle = Geometry.GetAngleFrom3Points(point3, point1, point2);
            angle = Geometry.GetAngleFrom3Points(centerPoint, pieP1, pieP2);
            // GetAngleFrom3Points yields only 0 to 180 degrees, so the central angle is the
            // smaller one. When point3 sees the chord point1-point2 at under 90 degrees, the
            // larger sector is taken instead: a central 90 with checkAngle 45 becomes 270.
            if (checkAngle < 90)
            {
                angle = 360 - angle;
            }

            //radius
            radius = Geometry.GetDistanceBetween2Points(centerPoint, point1);
            //area
            area = (angle / 360) * Math.PI * radius * radius;
            //circumference
            girth = Math.PI * 2 * radius * (angle / 360) + radius * 2.0;
        }
        public static void GetPieRadiusAreaGirth(Point centerPoint, Point point1, Point point2, Point point3,
            out double radius, out double angle, out double area, out double girth)
        {
            GetPieRadiusAreaGirth(PointToPointF(centerPoint), PointToPointF(point1), PointToPointF(point2), PointToPointF(point3), 
                out radius, out angle, out area, out girth);
        }

        public static double GetCircleArea(double radius)
        {
            return radius * radius * Math.PI;
        }
        public static double GetCircleGirth(double radius)
        {
            return 2.0 * radius * Math.PI;
        }
        /// <summary>
        /// lt and rb are opposite corners of the bounding box in either order, since only absolute
        /// differences are used, and dX and dY are the semi-axes. A 10 by 4 box gives 5·2·π ≈
        /// 31.42.
        /// </summary>
        public static double GetEllipseArea(PointF lt, PointF rb)
        {
            double dX = Math.Abs(lt.X - rb.X) / 2;
            double dY = Math.Abs(lt.Y - rb.Y) / 2;
            return dX * dY * Math.PI;
        }
        public static double GetEllipseArea(Point lt, Point rb)
        {
            return GetEllipseArea(PointToPointF(lt), PointToPointF(rb));
        }
        /// <summary>
        /// Returns the full length of the longer bounding-box side, not a semi-axis;
        /// GetEllipseShort below likewise returns the shorter side.
        /// </summary>
        public static double GetEllipseLong(PointF lt, PointF rb)
        {
            double distance = Math.Max(Math.Abs(lt.X - rb.X), Math.Abs(lt.Y - rb.Y));
            return distance;
        }
        public static double GetEllipseLong(Point lt, Point rb)
        {
            return GetEllipseLong(PointToPointF(lt), PointToPointF(rb));
        }
        public static double GetEllipseShort(PointF lt, PointF rb)
        {
            double distance = Math.Min(Math.Abs(lt.X - rb.X), Math.Abs(lt.Y - rb.Y));
            return distance;
        }
        public static double GetEllipseShort(Point lt, Point rb)
        {
            return GetEllipseShort(PointToPointF(lt), PointToPointF(rb));
        }
        public static double GetEllipseGirth(PointF lt, PointF rb)
        {
            double dX = Math.Abs(lt.X - rb.X) / 2;
            double dY = Math.Abs(lt.Y - rb.Y) / 2;
            // Closed-form perimeter approximation from the semi-axes. For a circle, dX = dY = r
            // and it gives π(3r − r) = 2πr exactly. A 10 by 4 box (5 and 2) gives π(10.5 − 3.162)
            // ≈ 23.05.
            double dGirth = (1.5 * (dX + dY) - Math.Sqrt(dX * dY)) * Math.PI;
            return dGirth;
        }
        public static double GetEllipseGirth(Point lt, Point rb)
        {
            return GetEllipseGirth(PointToPointF(lt), PointToPointF(rb));
        }
        /// <summary>
        /// Returns the angle at anglePt between the rays to pt1 and pt2 in degrees, 0 to 180 with
        /// no direction, as the arccosine of the normalised dot product. For anglePt (0,0), pt1
        /// (1,0) and pt2 (0,1), the dot product is 0 and the result is 90. If either point equals
        /// anglePt, a length is zero, the division gives NaN and so does the result.
        /// </summary>
        public static double GetAngleFrom3Points(PointF anglePt, PointF pt1, PointF pt2)
        {
            PointF Pt1 = new PointF(pt1.X - anglePt.X, pt1.Y - anglePt.Y);
            PointF Pt2 = new PointF(pt2.X - anglePt.X, pt2.Y - anglePt.Y);
            double ModPt1 = Math.Sqrt(Pt1.X * Pt1.X + Pt1.Y * Pt1.Y);
            double ModPt2 = Math.Sqrt(Pt2.X * Pt2.X + Pt2.Y * Pt2.Y);
            double cosValue = (Pt1.X * Pt2.X + Pt1.Y * Pt2.Y) / (ModPt1 * ModPt2);

            //cos(x) = cosValue , x=?
            return Math.Acos(cosValue) / Math.PI * 180;
        }
        public static double GetAngleFrom3Points(Point anglePt, Point pt1, Point pt2)
        {
            return GetAngleFrom3Points(PointToPointF(anglePt), PointToPointF(pt1), PointToPointF(pt2));
        }
        /// <summary>
        /// Measures to the infinite line through lpt1 and lpt2, not to the segment, because the
        /// foot from GetPlumbPoint is not limited to the segment.
        /// </summary>
        public static double GetDistancePointToLine(PointF pt, PointF lpt1, PointF lpt2)
        {
            double distance = 0.0;
            // For a vertical line the distance is just the horizontal gap, so no foot point is
            // computed.
            if (lpt1.X - lpt2.X == 0)
            {
                distance = Math.Abs(pt.X - lpt1.X);
                return distance;
            }

            PointF plumbPt = GetPlumbPoint(pt, lpt1, lpt2);
            distance = Geometry.GetDistanceBetween2Points(pt, plumbPt);
            return distance;
        }
        public static double GetDistancePointToLine(Point pt, Point lpt1, Point lpt2)
        {
            return GetDistancePointToLine(PointToPointF(pt), PointToPointF(lpt1), PointToPointF(lpt2));
        }
        /// <summary>
        /// Returns the foot of the perpendicular from pt onto the line through lpt1 and lpt2,
        /// not snapped to whole units. r is the foot's fraction along the line from lpt1 to lpt2. For
        /// lpt1 (0,0), lpt2 (10,0) and pt (3,5): r = 0.5 + (34 - 74) / 200 = 0.3, giving (3,0).
        /// </summary>
        public static PointF GetPlumbPoint(PointF pt, PointF lpt1, PointF lpt2)
        {
            // Equal endpoints would make dtSquared zero in the division below, so that single
            // point is returned as the foot.
            if (lpt1 == lpt2)
            {
                return lpt1;
            }

            double dtSquared = (lpt1.X - lpt2.X) * (lpt1.X - lpt2.X) + (lpt1.Y - lpt2.Y) * (lpt1.Y - lpt2.Y);
            double dtp1Squared = (lpt1.X - pt.X) * (lpt1.X - pt.X) + (lpt1.Y - pt.Y) * (lpt1.Y - pt.Y);
            double dtp2Squared = (lpt2.X - pt.X) * (lpt2.X - pt.X) + (lpt2.Y - pt.Y) * (lpt2.Y - pt.Y);

            PointF ppt = new PointF();
            // r drops below 0 or rises above 1 when the foot lies beyond lpt1 or lpt2; it is not
            // clamped.
            double r = 0.5 + (dtp1Squared - dtp2Squared) / (2 * dtSquared);
            ppt.X = (float)(lpt1.X + r * (lpt2.X - lpt1.X));
            ppt.Y = (float)(lpt1.Y + r * (lpt2.Y - lpt1.Y));

            return ppt;
        }
        /// <summary>
        /// Shoelace formula: half the cross products of consecutive vertices, with the last vertex
        /// joined back to the first. The absolute value makes clockwise and counter-clockwise order
        /// give the same area. For the unit square (0,0),(1,0),(1,1),(0,1) the terms are 0, 0.5,
        /// 0.5 and 0, giving 1. An empty list makes the closing index −1, and the indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static double GetPolygonArea(System.Collections.Generic.List<System.Drawing.PointF> points)
        {
            double area = 0;
            for (int i = 0; i < points.Count - 1; i++)
            {
                area += (points[i].X * points[i + 1].Y - points[i + 1].X * points[i].Y) / 2;
            }

            area += (points[points.Count - 1].X * points[0].Y - points[0].X * points[points.Count - 1].Y) / 2;

            return Math.Abs(area);
        }

        /// <summary>
        /// Finds the circle through three points as the crossing of the perpendicular bisectors of
        /// two chords. It returns false, leaving centerPt and radius untouched, when isPointsInLine
        /// treats the points as collinear. For (0,0), (4,0) and (0,4), the center is (2,2) and the
        /// radius √8 ≈ 2.83.
        /// </summary>
        public static bool GetCircleCenterPointFrom3Points(PointF pt1, PointF pt2, PointF pt3, 
            ref PointF centerPt, ref double radius)
        {
            if (isPointsInLine(pt1, pt2, pt3))
            {
                return false;
            }

            // The bisector slopes below divide by y2 − y1 and y3 − y2, so the points are reordered
            // so that neither chord is horizontal. Collinear triples are already rejected, so at
            // most one pair can share a Y. When pt1 and pt2 share it, the chords become pt1-pt3
            // and pt3-pt2.
            double x1 = pt1.X;
            double x2 = pt2.X;
            double x3 = pt3.X;
            double y1 = pt1.Y;
            double y2 = pt2.Y;
            double y3 = pt3.Y;

            //same y
            if (pt1.Y == pt2.Y)
            {
                x1 = pt1.X;
                x2 = pt3.X;
                x3 = pt2.X;
                y1 = pt1.Y;
                y2 = pt3.Y;
                y3 = pt2.Y;
            }
            //same y
            if (pt1.Y == pt3.Y)
            {
                x1 = pt1.X;
                x2 = pt2.X;
                x3 = pt3.X;
                y1 = pt1.Y;
                y2 = pt2.Y;
                y3 = pt3.Y;
            }
            //same y
            if (pt2.Y == pt3.Y)
            {
                x1 = pt2.X;
                x2 = pt1.X;
                x3 = pt3.X;
                y1 = pt2.Y;
                y2 = pt1.Y;
                y3 = pt3.Y;
            }

            // (m1, n1) and (m2, n2) are the chord midpoints, and each k and b gives a bisector as
            // y = k·x + b. In the example, the reordered points (0,0), (0,4), (4,0) give k1 = 0,
            // b1 = 2, k2 = 1 and b2 = 0, so centerX = 2 and centerY = 2.
            double m1 = (x1 + x2) / 2;
            double n1 = (y1 + y2) / 2;
            double m2 = (x2 + x3) / 2;
            double n2 = (y2 + y3) / 2;

            double k1 = -(x2 - x1) / (y2 - y1);
            double b1 = n1 - k1 * m1;

            double k2 = -(x3 - x2) / (y3 - y2);
            double b2 = n2 - k2 * m2;

            double centerX = (b2 - b1) / (k1 - k2);
            double centerY = k1 * centerX + b1;

            // The center is rounded to whole units by adding 0.5 and truncating toward zero, so
            // 3.6 becomes 4 and −2.7 becomes −2. The radius is then measured from this rounded
            // center to pt1.
            centerPt.X = (int)(centerX + 0.5);
            centerPt.Y = (int)(centerY + 0.5);
            radius = GetDistanceBetween2Points(centerPt, pt1);

            return true;
        }
        public static bool GetCircleCenterPointFrom3Points(Point pt1, Point pt2, Point pt3,
            ref Point centerPt, ref double radius)
        {
            // testCenterPt starts at (0,0) and is not written on failure, so a false result still
            // sets centerPt to (0,0) while radius keeps its old value. On success the center is
            // already whole, and Point.Ceiling only converts it.
            PointF testCenterPt = new PointF();
            bool ret = GetCircleCenterPointFrom3Points(PointToPointF(pt1), PointToPointF(pt2), PointToPointF(pt3), 
                ref testCenterPt, ref radius);
            centerPt = Point.Ceiling(testCenterPt);
            return ret;
        }

        /// <summary>
        /// Replaces lpt1 and lpt2 with two far-apart whole-number points on the line through pt1
        /// and pt2. When pt1 equals pt2 no line is defined, so it returns false and leaves them
        /// unchanged.
        /// </summary>
        public static bool ChangeSegmentToStraight(PointF pt1, PointF pt2, ref PointF lpt1, ref PointF lpt2)
        {
            if (pt1 == pt2)
            {
                return false;
            }

            double k = 0.0;
            double m = 0.0;
            double t = 0.0;
            getLine(pt1, pt2, out k, out m, out t);
            changeSegmentToStraight(k, m, t, ref lpt1, ref lpt2);

            return true;
        }
        /// <summary>
        /// Works on PointF copies of lpt1 and lpt2 and converts back with Point.Ceiling; the
        /// coordinates are already whole, so the values carry over unchanged.
        /// </summary>
        public static bool ChangeSegmentToStraight(Point pt1, Point pt2, ref Point lpt1, ref Point lpt2)
        {
            if (pt1 == pt2)
            {
                return false;
            }

            double k = 0.0;
            double m = 0.0;
            double t = 0.0;
            getLine((PointF)pt1, (PointF)pt2, out k, out m, out t);
            PointF testLpt1 = new PointF((float)lpt1.X, (float)lpt1.Y);
            PointF testLpt2 = new PointF((float)lpt2.X, (float)lpt2.Y);
            changeSegmentToStraight(k, m, t, ref testLpt1, ref testLpt2);
            lpt1 = Point.Ceiling(testLpt1);
            lpt2 = Point.Ceiling(testLpt2);

            return true;
        }
        /// <summary>
        /// Both inputs are infinite lines through their point pairs, stored as rows [a, b, c] of a
        /// 2-by-3 augmented system. For lines through (0,0),(1,1) and (0,2),(2,0), getLine gives −x
        /// + y = 0 and x + y = 2. Elimination leaves rows [−1, 0, −1] and [0, 2, 2], so interPt is
        /// (1,1).
        /// </summary>
        public static bool GetIntersectionOf2Lines(PointF pt11, PointF pt12, PointF pt21, PointF pt22, ref PointF interPt)
        {
            double a1 = 0.0;
            double a2 = 0.0;
            double t1 = 0.0;
            getLine(pt11, pt12, out a1, out a2, out t1);

            double b1 = 0.0;
            double b2 = 0.0;
            double t2 = 0.0;
            getLine(pt21, pt22, out b1, out b2, out t2);

            double[] pEquation = new double[2 * (2 + 1)];
            pEquation[0] = a1;
            pEquation[1] = a2;
            pEquation[2] = t1;

            pEquation[3] = b1;
            pEquation[4] = b2;
            pEquation[5] = t2;

            // After elimination, row 0 holds only x and row 1 holds only y, so each coordinate is
            // its constant divided by its pivot. Both coordinates are rounded to whole units.
            // Parallel or coincident lines leave no solution, and interPt is left as it was.
            if (!MathBase.Gauss(pEquation, 2))
            {
                return false;
            }

            interPt.X = MathBase.Round(pEquation[2] / pEquation[0]);
            interPt.Y = MathBase.Round(pEquation[5] / pEquation[4]);

            return true;
        }
        /// <summary>
        /// Keeps a and b from the line through lpt1 and lpt2, so the direction is unchanged, and
        /// resets c so that knowPt satisfies a·x + b·y = c. The line is then written to pt1 and pt2
        /// as two far points, as in ChangeSegmentToStraight. It returns true in every case.
        /// </summary>
        public static bool GetParallelLine(PointF lpt1, PointF lpt2, PointF knowPt, ref PointF pt1, ref PointF pt2)
        {
            double a = 0.0;
            double b = 0.0;
            double t = 0.0;
            getLine(lpt1, lpt2, out a, out b, out t);

            t = a * knowPt.X + b * knowPt.Y;
            changeSegmentToStraight(a, b, t, ref pt1, ref pt2);

            return true;
        }
        /// <summary>
        /// Shifts the segment sideways by interval units along its perpendicular, keeping its
        /// length, and the sign of interval picks the side. For (0,0)-(10,0) and interval 5: d =
        /// 10, xl = 0 and yl = 5, giving (0,5)-(10,5). The (int) casts truncate the new coordinates
        /// toward zero.
        /// </summary>
        public static PointF[] GetTranslatoryLine(System.Drawing.PointF lpt1, System.Drawing.PointF lpt2, int interval)
        {
            System.Drawing.PointF[] pt = new System.Drawing.PointF[2] { new System.Drawing.PointF(0, 0), new System.Drawing.PointF(0, 0) };

            double d = Math.Sqrt((lpt1.X - lpt2.X) * (lpt1.X - lpt2.X) + (lpt1.Y - lpt2.Y) * (lpt1.Y - lpt2.Y));

            double xl = interval * (lpt1.Y - lpt2.Y) / d;
            double yl = -interval * (lpt1.X - lpt2.X) / d;

            pt[0] = new System.Drawing.PointF((int)(lpt1.X + xl), (int)(lpt1.Y + yl));
            pt[1] = new System.Drawing.PointF((int)(lpt2.X + xl), (int)(lpt2.Y + yl));

            return pt;
        }
        public static PointF Center2Point(PointF pt1, PointF pt2)
        {
            return new PointF((pt1.X + pt2.X) / 2.0f, (pt1.Y + pt2.Y) / 2.0f);
        }

        /// <summary>
        /// Tests collinearity with the triangle inequality: the points count as on a line when one
        /// side equals the sum of the other two within an absolute 0.01. For (0,0),(1,0),(2,0), 1 +
        /// 1 − 2 = 0, so the result is true. Coincident points also pass, since a zero side makes
        /// the other two equal.
        /// </summary>
        private static bool isPointsInLine(PointF pt1, PointF pt2, PointF pt3)
        {
            if ((pt1 == pt2) || (pt1 == pt2) || (pt1 == pt2))
            {
                return true;
            }

            double s1_2 = GetDistanceBetween2Points(pt1, pt2);
            double s2_3 = GetDistanceBetween2Points(pt2, pt3);
            double s1_3 = GetDistanceBetween2Points(pt1, pt3);

            if (Math.Abs(s1_2 + s2_3 - s1_3) < 0.01 || Math.Abs(s1_2 + s1_3 - s2_3) < 0.01 || Math.Abs(s2_3 + s1_3 - s1_2) < 0.01)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes the line through pt1 and pt2 as a·x + b·y = c by fixing one coefficient at 1 and
        /// solving a 2-by-2 system for the other two, each being a row constant over its pivot. For
        /// (0,0) and (4,2), rows [0, −1, 0] and [4, −1, −2] reduce to [4, 0, −2] and [0, −1, 0], so
        /// a = −0.5 and c = 0, which is y = 0.5x.
        /// </summary>
        private static void getLine(PointF pt1, PointF pt2, out double dA, out double dB, out double dC)
        {
            // y = kx + m;  -->  ax + by = c;
            double[] pLine = new double[2 * (2 + 1)];
            // Choosing by the larger extent lets a vertical line (b = 0, solving b·y − c = −x) and
            // a horizontal one (a = 0, solving a·x − c = −y) both be expressed.
            if (Math.Abs(pt1.X - pt2.X) < Math.Abs(pt1.Y - pt2.Y))
            {
                dA = 1;
                pLine[0] = pt1.Y;
                pLine[1] = -1;
                pLine[2] = -pt1.X;

                pLine[3] = pt2.Y;
                pLine[4] = -1;
                pLine[5] = -pt2.X;

                MathBase.Gauss(pLine, 2);

                dB = pLine[2] / pLine[0];
                dC = pLine[5] / pLine[4];
                return;
            }

            dB = 1;
            pLine[0] = pt1.X;
            pLine[1] = -1;
            pLine[2] = -pt1.Y;

            pLine[3] = pt2.X;
            pLine[4] = -1;
            pLine[5] = -pt2.Y;

            MathBase.Gauss(pLine, 2);

            dA = pLine[2] / pLine[0];
            dC = pLine[5] / pLine[4];
        }
        /// <summary>
        /// Turns a·x + b·y = c into two points with whole coordinates. When a is 1, as getLine sets
        /// for steep lines, y is fixed at −10 and 10250 and x is solved. Otherwise x is fixed at
        /// −10 and 12810 and y is solved. For −0.5x + y = 0 this gives (−10, −5) and (12810, 6405).
        /// </summary>
        private static void changeSegmentToStraight(double dA, double dB, double dC, ref PointF point1, ref PointF point2)
        {
            if (Math.Abs(dA - 1) < 1e-7)
            {
                point1.Y = -10f;
                point1.X = MathBase.Round((dC - point1.Y * dB) / dA);
                point2.Y = 10250f;
                point2.X = MathBase.Round((dC - point2.Y * dB) / dA);
                return;
            }

            point1.X = -10f;
            point1.Y = MathBase.Round((dC - point1.X * dA) / dB);
            point2.X = 12810f;
            point2.Y = MathBase.Round((dC - point2.X * dA) / dB);
        }
    }

    public class MathBase
    {
        /// <summary>
        /// Rounds half away from zero: 2.5 gives 3 and −2.5 gives −3.
        /// </summary>
        public static int Round(double d)
        {
            int ret = d >= 0 ? (int)(d + 0.5) : (int)(d - 0.5);
            return ret;
        }

        /// <summary>
        /// Solves n linear equations in place. pMatrix holds n rows of n + 1 values, the
        /// coefficients followed by the constant. On success it is left diagonal, so unknown i is
        /// pMatrix[i·(n+1)+n] / pMatrix[i·(n+1)+i].
        /// </summary>
        public static bool Gauss(double[] pMatrix, long n)
        {
            // A single equation is already in solved form, so it returns true at once, even when
            // its coefficient is zero.
            if (n == 1)
            {
                return true;
            }

            if (n < 1)
            {
                return false;
            }

            long i, j;
            long exchangeRow = -1;
            // The pivot is the first row whose leading coefficient exceeds 1e-7 in size, not the
            // largest one, and it is swapped into row 0.
            for (i = 0; i < n; i++)
            {
                if (Math.Abs(pMatrix[i * (n + 1)]) > 1e-7)
                {
                    exchangeRow = i;
                    break;
                }
            }

            if (exchangeRow < 0)
            {
                return false;
            }

            for (i = 0; i < n + 1; i++)
            {
                double temp = pMatrix[i];
                pMatrix[i] = pMatrix[exchangeRow * (n + 1) + i];
                pMatrix[exchangeRow * (n + 1) + i] = temp;
            }

            // Clears column 0 below the pivot; rows whose entry there is exactly 0 are left alone.
            for (i = 1; i < n; i++)
            {
                if (pMatrix[i * (n + 1)] != 0)
                {
                    for (j = 1; j < n + 1; j++)
                    {
                        pMatrix[i * (n + 1) + j] = pMatrix[i * (n + 1) + j] - pMatrix[j] * pMatrix[i * (n + 1)] / pMatrix[0];
                    }
                    pMatrix[i * (n + 1)] = 0;
                }
            }

            // The lower-right block, rows 1 to n−1 and columns 1 to n, is copied out, solved
            // recursively and copied back.
            double[] pSubMatrix = new double[n * (n - 1)];
            for (i = 0; i < n - 1; i++)
            {
                for (j = 0; j < n; j++)
                {
                    pSubMatrix[i * n + j] = pMatrix[(i + 1) * (n + 1) + (j + 1)];
                }
            }

            if (!Gauss(pSubMatrix, n - 1))
            {
                return false;
            }

            for (i = 0; i < n - 1; i++)
            {
                for (j = 0; j < n; j++)
                {
                    pMatrix[(i + 1) * (n + 1) + (j + 1)] = pSubMatrix[i * n + j];
                }
            }
            // Back-substitution for row 0 only. Each lower row now holds one coefficient and its
            // constant, so subtracting a multiple of it clears that column from row 0 and adjusts
            // row 0's constant.
            for (i = 1; i < n; i++)
            {
                if (Math.Abs(pMatrix[i * (n + 1) + i]) < 1e-7)
                {
                    continue;
                }

                pMatrix[n] = pMatrix[n] - pMatrix[i * (n + 1) + n] * pMatrix[i] / pMatrix[i * (n + 1) + i];
                pMatrix[i] = 0;
            }

            // The last diagonal entry is the only pivot not picked by the search above, so it is
            // tested here; near zero means the equations have no single solution.
            if (Math.Abs(pMatrix[(n - 1) * (n + 1) + n - 1]) < 1e-7)
            {
                return false;
            }

            return true;
        }
    }
}

/*
 * Checks GeometryLib's point, circle, polygon, ellipse and line helpers on small figures whose
 * answers are known in closed form, each compared to a few decimal places.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GeometryLib;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        [Fact]
        public void DistanceAndAngleFromPoints()
        {
            Assert.Equal(5.0, Geometry.GetDistanceBetween2Points(new PointF(0, 0), new PointF(3, 4)), 6);
            // The vectors from (0,0) to the other two points are perpendicular, so the expected 90
            // degrees places the angle at the first point.
            double angle = Geometry.GetAngleFrom3Points(new PointF(0, 0), new PointF(10, 0), new PointF(0, 10));
            Assert.Equal(90.0, angle, 3);
        }

        [Fact]
        public void CircleThroughThreePoints()
        {
            PointF center = new PointF();
            double radius = 0;
            // The circle through (10,0), (0,10) and (-10,0) is centred on the origin with radius
            // 10.
            Assert.True(Geometry.GetCircleCenterPointFrom3Points(new PointF(10, 0), new PointF(0, 10), new PointF(-10, 0), ref center, ref radius));
            Assert.Equal(0, center.X, 3);
            Assert.Equal(0, center.Y, 3);
            Assert.Equal(10, radius, 3);
        }

        [Fact]
        public void PolygonAreaAndEllipse()
        {
            var square = new List<PointF> { new PointF(0, 0), new PointF(4, 0), new PointF(4, 3), new PointF(0, 3) };
            // Abs is taken because the sign follows the winding order of the points; the 4 by 3
            // rectangle has area 12.
            Assert.Equal(12, Math.Abs(Geometry.GetPolygonArea(square)), 6);
            // The two points span a 10 by 4 box, so the semi-axes are 5 and 2 and the area is
            // π·5·2, while the long and short values are the full widths 10 and 4.
            Assert.Equal(Math.PI * 5 * 2, Geometry.GetEllipseArea(new PointF(0, 0), new PointF(10, 4)), 3);
            Assert.Equal(10, Geometry.GetEllipseLong(new PointF(0, 0), new PointF(10, 4)), 6);
            Assert.Equal(4, Geometry.GetEllipseShort(new PointF(0, 0), new PointF(10, 4)), 6);
        }

        [Fact]
        public void ParallelAndPerpendicularLines()
        {
            PointF p1 = new PointF(), p2 = new PointF();
            Assert.True(Geometry.GetParallelLine(new PointF(0, 0), new PointF(10, 0), new PointF(3, 5), ref p1, ref p2));
            Assert.Equal(5, p1.Y, 3);
            Assert.Equal(5, p2.Y, 3);
            // The foot of the perpendicular from (3,5) onto the x axis is (3,0), five units away.
            PointF plumb = Geometry.GetPlumbPoint(new PointF(3, 5), new PointF(0, 0), new PointF(10, 0));
            Assert.Equal(3, plumb.X, 3);
            Assert.Equal(0, plumb.Y, 3);
            Assert.Equal(5, Geometry.GetDistancePointToLine(new PointF(3, 5), new PointF(0, 0), new PointF(10, 0)), 3);
            // Parallel lines have no crossing.
            PointF crossing = PointF.Empty;
            // Both lines are horizontal, so the call returns false and leaves crossing at its
            // starting value.
            Assert.False(Geometry.GetIntersectionOf2Lines(new PointF(0, 0), new PointF(10, 0), new PointF(0, 5), new PointF(10, 5), ref crossing));
            Assert.Equal(PointF.Empty, crossing);
        }
    }
}

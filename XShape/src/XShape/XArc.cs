/*
 * Draws the arc of the circle through three points as a pie wedge, with radii to the centre.
 * pointList[0] and pointList[1] are the arc's ends, and pointList[2] is a point the arc must pass
 * through, which picks one of the two arcs joining the ends. DrawShape first calls getRange, which
 * finds the centre and radius and returns the bounding square. It then calls getPieParams, which
 * turns the ends into a GDI+ start angle and a clockwise sweep.
 */
using System;
using System.Drawing;

namespace XShape
{
    public class XArc: Shape
    {
        double radius;
        PointF centerPt = PointF.Empty;
        PointF[] pointList = new PointF[3];
       
        public XArc()
        {
            pointList = new PointF[3];
        }

        public PointF[] PointList
        {
            get { return pointList; }
        }

        public override void Empty()
        {
            for (int i = 0; i < pointList.Length; i++)
            {
                pointList[i] = PointF.Empty;
            }
            radius = 0.0;
            centerPt = PointF.Empty ;
        }
        /// <summary>
        /// Any point equal to PointF.Empty, the origin, makes the arc empty. A point placed exactly
        /// at (0,0) therefore keeps the arc from being drawn.
        /// </summary>
        public override bool ShapeIsEmpty()
        {
            for (int i = 0; i < PointList.Length; i++)
            {
                if (PointList[i] == PointF.Empty)
                    return true;
            }
            return false;
        }

        protected override void DrawShape(Graphics g)
        {
            Rectangle pieRect = getRange();
            // Three points on one line have no circle through them, so there is no arc to draw.
            if (pieRect.IsEmpty)
                return;
            Pen pen = new Pen(PenColor);
            float startAngle = 0.0f, rotateAngle = 0.0f;
            getPieParams (ref startAngle ,ref rotateAngle);
            g.DrawPie(pen, pieRect, startAngle, rotateAngle);
            pen.Dispose();
        }

        /// <summary>
        /// This recomputes centerPt and radius as a side effect; getPieParams reads them, so it has
        /// to run after this. It is empty when the three points have no circle through them.
        /// </summary>
        Rectangle getRange()
        {
            if (!GeometryLib.Geometry.GetCircleCenterPointFrom3Points(pointList[0], pointList[1], pointList[2], ref centerPt, ref radius))
                return Rectangle.Empty;
           // Centre and radius are truncated to int separately. Centre (10.7, 5.2) with radius 3.9
           // gives the square at (7, 2) with sides of 6.
           return new Rectangle((int)centerPt.X - (int)radius,(int)centerPt.Y - (int)radius,(int)radius * 2,(int)radius * 2);
        }

        void getPieParams(ref float startAngle, ref float rotateAngle)
        {
            // refPt lies on the horizontal through the centre, to its right, so each angle below
            // is measured from the ray GDI+ calls 0 degrees.
            PointF refPt=new PointF(centerPt.X+(int)radius,centerPt.Y);           
            // Angles are truncated to whole degrees, so an end less than one degree from that ray
            // tests equal to 0 in the branches below. The branches read each angle as unsigned: an
            // end above the centre (smaller Y) maps to GDI+ angle 360 minus it, and an end below
            // maps to the angle itself.
            float angle1 = (int)GeometryLib.Geometry.GetAngleFrom3Points(centerPt, refPt, pointList[0]);
            float angle2 = (int)GeometryLib.Geometry.GetAngleFrom3Points(centerPt,refPt,pointList[1]);

            //判断夹角在第几象限[1,4]
            if (pointList[0].Y < centerPt.Y && pointList[1].Y < centerPt.Y)
            {
                //夹角在一象限
                float tmpAngle1, tmpAngle2;
                // Both ends lie above the centre here. Sorting puts the smaller angle, which
                // belongs to the end nearer the 0 degree ray, in angle1.
                tmpAngle1 = Math.Min(angle1, angle2);
                tmpAngle2 = Math.Max(angle1, angle2);
                angle1 = tmpAngle1;
                angle2 = tmpAngle2;
                // The short upper arc is used when the middle point lies above the lower end and
                // strictly between the ends in X. Example: ends at 30 and 150 give start 210 with
                // sweep 120, ending at 330. Otherwise the arc starts at 330 with sweep 240 and
                // runs round the bottom to 210.
                if (pointList[2].Y < Math.Max(pointList[0].Y, pointList[1].Y) && pointList[2].X < Math.Max(pointList[0].X, pointList[1].X) &&
                    pointList[2].X > Math.Min(pointList[0].X, pointList[1].X))
                {
                    startAngle = 360 - angle2;
                    rotateAngle = angle2 - angle1;
                    return;
                }
                else
                {                   
                    startAngle = 360 - angle1;
                    rotateAngle = (360 - angle2) + angle1;
                    return;
                }
            }
            else
            {
                // Here both ends lie below the centre. After sorting, the short lower arc from
                // angle1 clockwise to angle2 is used when the middle point lies below the higher
                // end and strictly between the ends in X. Example: ends at 30 and 150 give start
                // 30 with sweep 120. Otherwise the arc starts at 150 with sweep 240 and runs over
                // the top back to 30.
                if (pointList[0].Y > centerPt.Y && pointList[1].Y > centerPt.Y)
                {
                    //夹角在四象限
                    float tmpAng1, tmpAng2;
                    tmpAng1 = Math.Min(angle1, angle2);
                    tmpAng2 = Math.Max(angle1, angle2);
                    angle1 = tmpAng1;
                    angle2 = tmpAng2;
                    if (pointList[2].Y > Math.Min(pointList[0].Y, pointList[1].Y) && pointList[2].X < Math.Max(pointList[0].X, pointList[1].X) &&
                        pointList[2].X > Math.Min(pointList[0].X, pointList[1].X))
                    {
                        startAngle = angle1;
                        rotateAngle = Math.Abs(angle1 - angle2);

                        return;
                    }
                    else
                    {                       
                        startAngle = angle2;
                        rotateAngle = 360 - Math.Abs(angle1 - angle2);
                        return;
                    }
                }
                else
                {
                    // Here the ends lie on opposite sides of the centre's Y. After the swap,
                    // angle1 belongs to the upper end. The right arc holds the middle point when
                    // its angle is within the end's angle on its own side of the centre.
                    if ((pointList[0].Y - centerPt.Y) * (pointList[1].Y - centerPt.Y) < 0)
                    {
                        //夹角在2象限和3象限
                        if (pointList[0].Y > centerPt.Y)
                        {
                            //交换2个数值
                            float temp;
                            temp = angle1;
                            angle1 = angle2;
                            angle2 = temp;
                        }

                        float angle3 = (int)GeometryLib.Geometry.GetAngleFrom3Points(centerPt, refPt, pointList[2]);
                        // Example: the upper end is at 60 (GDI+ 300) and the lower end at 45. A
                        // middle point on the centre line at 0 degrees compares against 45 and
                        // fails, giving start 300 with sweep 105 through 0. A middle point above
                        // at 170 compares against 60 and passes, giving start 45 with sweep 255
                        // through 180.
                        if (angle3 > (pointList[2].Y < centerPt.Y ? angle1 : angle2))
                        {
                            startAngle = angle2;
                            rotateAngle = 360 - (angle1 + angle2);
                            return;
                        }
                        else
                        {
                            startAngle = 360 - angle1;
                            rotateAngle = (angle1 + angle2);
                            return;
                        }
                    }//左上和左下
                    else
                    {
                        // From here at least one end lies exactly on the centre's horizontal, and
                        // an angle of 0 marks an end to its right. If pointList[0] is above and
                        // pointList[1] is at 0, a middle point right of pointList[0] picks the arc
                        // from 360 minus angle1 up to 360. Otherwise the arc runs from 0 through
                        // the bottom and left back to pointList[0].
                        if (pointList[0].Y < centerPt.Y && angle2 == 0)
                        {
                            if (pointList[2].X > pointList[0].X)
                            {
                                startAngle = 360 - angle1;
                                rotateAngle = angle1;
                                return;
                            }
                            else
                            {
                                startAngle = 0;
                                rotateAngle = 360 - angle1;
                                return;
                            }
                        }
                        else
                        {
                            // This is the same case with pointList[0] below. Start 0 with sweep
                            // angle1 covers the lower right part; otherwise the arc runs from
                            // pointList[0] the rest of the way round to 360.
                            if (pointList[0].Y > centerPt.Y && angle2 == 0)
                            {
                                if (pointList[2].X > pointList[0].X)
                                {
                                    startAngle = 0;
                                    rotateAngle = angle1;
                                    return;
                                }
                                else
                                {
                                    startAngle = angle1;
                                    rotateAngle = 360 - angle1;
                                    return;
                                }
                            }
                            else
                            {
                                // The next two branches repeat the last two with the ends' roles
                                // swapped, so pointList[0] is the end at 0 degrees.
                                if (pointList[1].Y < centerPt.Y && angle1 == 0)
                                {
                                    if (pointList[2].X > pointList[1].X)
                                    {
                                        startAngle = 360 - angle2;
                                        rotateAngle = angle2;
                                        return;
                                    }
                                    else
                                    {
                                        startAngle = 0;
                                        rotateAngle = 360 - angle2;
                                        return;
                                    }

                                }
                                else
                                {
                                    if (pointList[1].Y > centerPt.Y && angle1 == 0)//右中和右下
                                    {
                                        if (pointList[2].X > pointList[1].X)
                                        {
                                            startAngle = 0;
                                            rotateAngle = angle2;
                                            return;
                                        }
                                        else
                                        {
                                            startAngle = angle2;
                                            rotateAngle = 360 - angle2;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // Any remaining layout becomes a half circle chosen by the
                                        // middle point. Above the centre gives 180 to 360, below
                                        // gives 0 to 180, and a middle point on the centre line
                                        // gives a zero sweep. For ends at 0 and 180, these are the
                                        // two halves through the middle point.
                                        if (pointList[2].Y < centerPt.Y)
                                        {
                                            startAngle = 180;
                                            rotateAngle = 180;
                                            return;
                                        }
                                        else
                                        {
                                            if (pointList[2].Y > centerPt.Y)
                                            {
                                                startAngle = 0;
                                                rotateAngle = 180;
                                                return;
                                            }
                                            else
                                            {
                                                startAngle = 0;
                                                rotateAngle = 0;
                                                return;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }   
    }
}

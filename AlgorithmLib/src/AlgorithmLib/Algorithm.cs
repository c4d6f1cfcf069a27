using System.Collections.Generic;
using System.Drawing;
using Imaging;
using AlgorithmLib.Function;
using AlgorithmLib.Process;
using AlgorithmLib.FindLineTEST;
using AlgorithmLib.Finder;


namespace AlgorithmLib
{
    /// <summary>
    /// 
    /// ImageProcessing:Comprehensive class
    /// File name: Algorithm.cs
    /// Description: Image Box information processing
    /// Function List: 
    ///     1.public static Bitmap Crop(Bitmap image,Point lt,Point rb) // zoom  image algorithm interface
    ///     2.public static Bitmap Brightness(Bitmap image, double value)//  Brightness in adjustment image   algorithm api
    ///     3.public static Bitmap Contrast(Bitmap image, double value)//   Contrast adjustment image  algorithm api
    ///     4.public static Bitmap Rotate(Bitmap image, double angle, bool keepSize) //rotate image   algorithm api
    ///     5.public static Bitmap Relievo(Bitmap image) //  Relievo image  algorithm api
    ///     6.public static Bitmap MedianFilter(Bitmap image, MedianType medianType)//    medianfilter algorithm api
    ///     7.public static Bitmap TemplateProcess(Bitmap image, TemplateType templateType)//   morphological   algorithm api
    ///     8.public static Bitmap Binarization(Bitmap image)//      image binarization   algorithm api
    ///     9.public static Bitmap ComboImageProcess(Bitmap image1,Bitmap image2,ComboImageProcessType type) //  Comprehensive image processing algorithm api
    ///     10.public static List<Rectangle>GrainCounter(Bitmap image,Rectangle rect,ref int count,int minGrainArea,bool colorflag)//   Encapsulation of a way algorithm:Grain Counter
    ///     11.public static List<Point> FindEdge(Bitmap image,Rectangle rect)//Length/width determination algorithm interface
    ///     12. FindLine(Bitmap image,PointF pt1,PointF pt2,int offset) //Point  Find straight line algorithm interface
    ///     13.public static AFCircle FindCircle(Bitmap image,Point pt,double oRadius, double iRadius)// Find Circle algorithm interface
    /// </summary>
    public class Algorithm
    {
        /// <summary>
        /// zoom  image algorithm interface
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="lt">Left Up closest to the pt</param>
        /// <param name="rb">Right Down closest to the pt </param>
        /// <returns>result image</returns>
        public static Bitmap Crop(Bitmap image,Point lt,Point rb)
        {
            if (image == null)
            {
                return null;
            }
             // The crop rectangle is lt to rb with rb excluded; rb must lie right of and below lt.
             AForge.Imaging.Filters.IFilter filter =
                    new AForge.Imaging.Filters.Crop(new Rectangle(lt.X, lt.Y, rb.X - lt.X, rb.Y - lt.Y));
            return filter.Apply(image);
        }

        /// <summary>
        /// Brightness in adjustment image   algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="value">Brightness pixel value</param>
        /// <returns>result image</returns>
        public static Bitmap Brightness(Bitmap image, double value)
        {
            if (image == null)
            {
                return null;
            }
            AForge.Imaging.Filters.BrightnessCorrection brightnessCorrection = new
                AForge.Imaging.Filters.BrightnessCorrection();
            brightnessCorrection.AdjustValue = value;

            return brightnessCorrection.Apply(image);
        }

        /// <summary>
        ///  Contrast adjustment image  algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="value">Contrast parameter</param>
        /// <returns>result image</returns>
        public static Bitmap Contrast(Bitmap image, double value)
        {
            if (image == null)
            {
                return null;
            }

            AForge.Imaging.Filters.ContrastCorrection contrastCorrection = new
              AForge.Imaging.Filters.ContrastCorrection();
            contrastCorrection.Factor = value;

            return contrastCorrection.Apply(image);
        }

        /// <summary>
        /// rotate image   algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="angle">rotation angle</param>
        /// <param name="keepSize">keep size</param>
        /// <returns></returns>
        public static Bitmap Rotate (Bitmap image, double angle, bool keepSize)
        {
            if (image == null)
            {
                return null;
            }

            AForge.Imaging.Filters.RotateNearestNeighbor rotateNearestNeighbor = 
                new AForge.Imaging.Filters.RotateNearestNeighbor(angle);

            rotateNearestNeighbor.KeepSize = keepSize;

            return rotateNearestNeighbor.Apply(image);
        }

        /// <summary>
        ///  Relievo image  algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <returns>result image</returns>
        public static Bitmap Relievo(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }
            ImageProcess process = new ImageProcess();
            return process.Relievo(image);
        }
        
        /// <summary>
        ///  medianfilter algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="medianType">filter type</param>
        /// <returns>result image</returns>
        public static Bitmap MedianFilter(Bitmap image, MedianType medianType)
        {
            if (image == null)
            {
                return null;
            }
            ImageProcess process = new ImageProcess();
            return process.MedianFilter(image, medianType);
        }

        /// <summary>
        /// morphological opening 'open operation' algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="templateType">operation type</param>
        /// <returns>result image</returns>
        public static Bitmap TemplateProcess(Bitmap image, TemplateType templateType)
        {
            if (image == null)
            {
                return null;
            }
            ImageProcess process = new ImageProcess();
            return process.TemplateProcess(image, templateType);

        }

        /// <summary>
        /// image binarization   algorithm api
        /// </summary>
        /// <param name="image">image to process</param>
        /// <returns>result image</returns>
        public static Bitmap Binarization(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }
            AForge.Imaging.Filters.SISThreshold filter = new AForge.Imaging.Filters.SISThreshold();
            return filter.Apply(image);
        }

        /// <summary>
        ///  Comprehensive image processing algorithm api
        /// </summary>
        /// <param name="image1">image1 to process</param>
        /// <param name="image2">image2 to process</param>
        /// <param name="type">method type</param>
        /// <returns>result image</returns>
        public static Bitmap ComboImageProcess(Bitmap image1,Bitmap image2,ComboImageProcessType type)
        {
            if (image1 == null || image2 == null)
            {
                return null;
            }
            ImageFunct imageFunct=new ImageFunct();
            // Any type not listed returns null.
            switch (type)
            {
                case ComboImageProcessType.Add:
                    return imageFunct.add(image1, image2);
                case ComboImageProcessType.Sub:
                    return imageFunct.sub(image1, image2);
                case ComboImageProcessType.And:
                    return imageFunct.and(image1, image2);
                case ComboImageProcessType.Or:
                    return imageFunct.or(image1, image2);
                case ComboImageProcessType.Max:
                    return imageFunct.max(image1, image2);
                case ComboImageProcessType.Min:
                    return imageFunct.min(image1, image2);
                case ComboImageProcessType.Average:
                    return imageFunct.average(image1, image2);
                default:
                    return null;
            }

        }

        /// <summary>
        /// Encapsulation of a way algorithm:Grain Counter
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="rect">image rect</param>
        /// <param name="count">blob num </param>
        /// <param name="minGrainArea">minGrainArea</param>
        /// <param name="colorflag">true:the image color don't change, false:black and white image display</param>
        /// <returns>blob list</returns>
        public static List<Rectangle>GrainCounter(Bitmap image,Rectangle rect,ref int count,int minGrainArea,bool colorflag)
        {
            if (image == null)
            {
                return null;
            }
            GrainCounter g = new GrainCounter();
            // count receives -1 when no blob is found at all, and the list is then null.
            count = g.GetCount(image, rect,minGrainArea,colorflag);
            return g.BlobRectList; 
        }



        /// <summary>
        /// Length/width determination algorithm
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="rect">image rect</param>
        /// <returns>list points</returns>
        public static List<Point> FindEdge(Bitmap image, Rectangle rect)
        {
            if (image == null)
            {
                return null;
            }
            EdgeFind edge = new EdgeFind();
            return edge.GetEdge(image, rect);
        }

        /// <summary>
        /// Length/width determination algorithm
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="rect">image rect</param>
        /// <param name="RegionPisNum">number of Region</param>
        /// <returns>list points</returns>
        public static List<Point> FindEdge(Bitmap image, Rectangle rect,ref int RegionPisNum)
        {
            if (image == null)
            {
                return null;
            }
            EdgeAreaFind edge = new EdgeAreaFind();
            return edge.GetEdge(image, rect,ref RegionPisNum);
        }

        /// <summary>
        /// Point  Find straight line algorithm
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="pt1">start point</param>
        /// <param name="pt2">end point</param>
        /// <param name="offset">the search range</param>
        /// <returns>result line</returns>
        public static AFLine FindLine(Bitmap image,PointF pt1,PointF pt2,int offset)
        {
            if (image == null)
            {
                return null;
            }
            FindLine findLine = new FindLine();
            AGPoint point1 = new AGPoint();
            AGPoint point2 = new AGPoint();
            point1.x = pt1.X;
            point1.y = pt1.Y;
            point2.x = pt2.X;
            point2.y = pt2.Y;
            findLine.Detect(image, point1, point2, offset);
            List<AGPoint> result = findLine.GetLine();
            // Anything but exactly two endpoints is treated as no line found.
            if (result.Count != 2)
            {
                return null;
            }
            AFLine tmpLine = new AFLine();
            tmpLine.sp.X = (float)result[0].x;
            tmpLine.sp.Y = (float)result[0].y;
            tmpLine.ep.X = (float)result[1].x;
            tmpLine.ep.Y = (float)result[1].y;
            return tmpLine;
        }

        /// <summary>
        /// Find Circle algorithm
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="pt">center</param>
        /// <param name="oRadius">outer radius</param>
        /// <param name="iRadius">inner radius</param>
        /// <returns></returns>
        public static AFCircle FindCircle(Bitmap image, Point pt, double oRadius, double iRadius)
        {
            if (image == null)
            {
                return null;
            }
            GraphicsDetect.CircleandEdgeDetect gc = new GraphicsDetect.CircleandEdgeDetect();
            GraphicsDetect.CircleParam circle=gc.GetCircle(image,pt,oRadius,iRadius);
            Point cp1 = new Point();
            // The circle centre is truncated to integer pixels.
            cp1.X = (int)circle.pt.X;
            cp1.Y = (int)circle.pt.Y;
            AFCircle tc = new AFCircle();
            tc.cp = cp1;
            tc.rad = circle.rad;
            return tc;
        }

        /// <summary>
        /// Find Circle algorithm
        /// </summary>
        /// <param name="image">image to process</param>
        /// <param name="pt">center</param>
        /// <param name="oRadius">outer radius</param>
        /// <param name="iRadius">inner radius</param>
        /// <returns></returns>
        public static AFCircle[] FindCircleSet(Bitmap image, Point pt, double oRadius, double iRadius)
        {
            return null;
        }
    }

}

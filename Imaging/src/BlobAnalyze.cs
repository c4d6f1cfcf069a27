/*
 * Finds connected dark regions in a colour bitmap and measures each one. process grays and
 * thresholds the image and marks pixels that come out 0 as foreground in the int map tempsrc.
 * connect then labels that map with 8-connected union-find labelling, drops tiny regions and sorts
 * the rest by pixel count. For each kept region, largest first, getDot collects horizontal run
 * endpoints and a scan-line area, and getEdge finds boundary pixels, a perimeter estimate and the
 * boundary's mean position. None of the result lists is ever cleared, so a second call to process
 * appends a second set of results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Imaging
{
    public class BlobAnalyze
    {
        /// <summary>
        /// Count of regions that survived the size filter in connect; process uses it as the loop
        /// bound for getDot and getEdge.
        /// </summary>
        private int number;
        private int w;
        private int h;
        /// <summary>
        /// One int per pixel, row-major with width w and no stride padding. It first holds 255 for
        /// foreground and 0 for background; after connect it holds each pixel's root label, with 0
        /// for background.
        /// </summary>
        private int[] tempsrc;
        private Bitmap cimage;
        /// <summary>
        /// connect appends each kept region's pixel count in descending order, then every getDot
        /// call appends that region's run-length sum, so after process this list holds 2*number
        /// entries.
        /// </summary>
        private List<int> area = new List<int>();
        /// <summary>
        /// One entry per region from getEdge, in the same order as list.
        /// </summary>
        private List<double> perimeter = new List<double>();
        /// <summary>
        /// Mean position of each region's boundary pixels, one per region, in list order.
        /// </summary>
        private List<Point> cog = new List<Point>();
        /// <summary>
        /// Shared across all regions: getDot's run endpoints and getEdge's boundary pixels are both
        /// appended here in call order.
        /// </summary>
        private List<Point> pointslist = new List<Point>();
        /// <summary>
        /// One Point per kept region, with X holding its pixel count and Y its label, sorted by X
        /// descending; an index into this list is the serialnum that getDot and getEdge take.
        /// </summary>
        private List<Point> list = new List<Point>();
        /// <summary>
        /// Run endpoints of the region getDot is currently handling; cleared at the start of each
        /// call.
        /// </summary>
        private List<Point> dot = new List<Point>();
        /// <summary>
        /// Only captures the size and allocates the label map; no pixel work happens until process
        /// is called.
        /// </summary>
        public BlobAnalyze(Bitmap image)
        {
            cimage = image;
            this.w = image.Width;
            this.h = image.Height;
            this.tempsrc = new int[this.w * this.h];
        }
        public int BlobNum
        {
            get { return this.number; }
        }
        public List<int> Area
        {
            get { return this.area; }
        }
        public List<double> Perimeter
        {
            get { return this.perimeter; }
        }
        public List<Point> Position
        {
            get { return this.cog; }
        }
        public List<Point> PointsOfEdge
        {
            get { return this.pointslist; }
        }
        public unsafe void process()
        {
            Bitmap newimage = new Bitmap(w, h, PixelFormat.Format8bppIndexed);
            newimage = RGB2Gray.Grayscale(cimage);
            Threshold process=new Threshold();
            newimage=process.GetThreshold(newimage);
            // The loops read one byte per pixel at row offset i*Stride, which can exceed w because
            // bitmap rows are padded; tempsrc drops that padding.
            BitmapData srcData = newimage.LockBits(new Rectangle(0, 0, this.w, this.h),ImageLockMode.ReadWrite, newimage.PixelFormat);
            System.IntPtr scan0 = srcData.Scan0;
            byte* ptr=(byte*)scan0.ToPointer();
            for (int i = 0; i < this.h; i++)
            {
                for (int j = 0; j < this.w; j++)
                {

                    // Inverting here makes dark pixels the nonzero foreground that connect labels;
                    // every other value in the thresholded image becomes background.
                    if (ptr[i * srcData.Stride + j] == 0)//如果像素点为黑色
                    {
                        this.tempsrc[i * this.w + j] = 255;//改为白色 为了容易显示
                    }
                    else
                    {
                        this.tempsrc[i * this.w + j] = 0;
                    }
                    
                }
            }
            // connect has to run first because it fills list and number, which getDot and getEdge
            // index by serialnum.
            connect();
            for (int i = 0; i < this.number; i++)
            {
                // i is the rank in list, so region 0 is the one with the most pixels.
                getDot(i);
                getEdge(i);
            }
            int sum = pointslist.Count;

        }
        /// <summary>
        /// Two-pass labelling. The first raster pass gives each foreground pixel the root label of
        /// an already visited neighbour (left, top, top-left or top-right) or a fresh label, and
        /// records merges in link. Later passes resolve every label to its root, count pixels per
        /// root and build list.
        /// </summary>
        private void connect()//标注
        {
            // link is first the union-find parent array (label to parent) and is later reused as a
            // per-label pixel histogram.
            int[] link = new int[this.w * this.h];
            for (int i = 0; i < this.w * this.h; i++)
            {
                link[i] = 0;
            }
            int count = 0;
            for (int i = 0; i < this.h; i++)
            {
                for (int j = 0; j < this.w; j++)
                {
                    // Only neighbours already visited in raster order are read, and those already
                    // hold labels, so the 255 marker of unvisited foreground pixels is never
                    // passed to find.
                    if (tempsrc[i * this.w + j] != 0)
                    {
                        int left;//左邻域
                        int top;//上邻域
                        int lefttop;
                        int topRight;
                        int temp;
                        // A neighbour outside the image counts as label 0. find(link, 0) also
                        // returns 0 because link[0] stays 0, so background and missing neighbours
                        // look the same.
                        if (j == 0)
                        {
                            left = 0;
                        }
                        else
                        {
                            left = find(link, tempsrc[i * this.w + j - 1]);
                        }
                        if (i == 0)
                        {
                            top = 0;
                        }
                        else
                        {
                            top = find(link, tempsrc[(i - 1) * this.w + j]);
                        }
                        if (i == 0 || j == 0)
                        {
                            lefttop = 0;
                        }
                        else
                        {
                            lefttop = find(link, tempsrc[(i - 1) * this.w + (j - 1)]);
                        }
                        if (i == 0 || j == this.w - 1)
                        {
                            topRight = 0;
                        }
                        else
                        {
                            topRight = find(link, tempsrc[(i - 1) * this.w + j + 1]);
                        }
                        if (left != 0 || top != 0 || lefttop != 0 || topRight != 0)
                        {
                            // The first nonzero root in the order left, top, top-left, top-right
                            // becomes this pixel's label, and every other differing neighbour root
                            // is pointed at it. Example: left root 3 and top root 5 give the pixel
                            // label 3 and set link[5] = 3.
                            temp = left;
                            if (left != 0)
                            {
                                temp = left;
                            }
                            else if (top != 0)
                            {
                                temp = top;
                            }
                            else if (lefttop != 0)
                            {
                                temp = lefttop;
                            }
                            else if (topRight != 0)
                            {
                                temp = topRight;
                            }
                            this.tempsrc[i * this.w + j] = temp;
                            // Each of these values came from find and is therefore a root, so
                            // writing link[root] = temp moves that whole tree under temp in one
                            // step.
                            if (left != 0 && left != temp)
                            {
                                link[left] = temp;
                            }
                            if (top != 0 && top != temp)
                            {
                                link[top] = temp;
                            }
                            if (lefttop != 0 && lefttop != temp)
                            {
                                link[lefttop] = temp;
                            }
                            if (topRight != 0 && topRight != temp)
                            {
                                link[topRight] = temp;
                            }
                        }
                        else
                        {
                            // No labelled neighbour: start a new label whose parent is itself,
                            // which makes it a root for find.
                            count++;
                            this.tempsrc[i * this.w + j] = count;
                            link[count] = count;
                        }
                    }
                }
            }
            // After this pass link maps every label straight to its final root, so relabelling
            // each pixel takes one lookup.
            for (int i = 0; i <= count; i++)
            {
                link[i] = find(link, i);
            }
            for (int i = 0; i < this.h; i++)
            {
                for (int j = 0; j < this.w; j++)
                {
                    this.tempsrc[i * this.w + j] = link[this.tempsrc[i * this.w + j]];
                }
            }
            // link now becomes a histogram indexed by root label; label 0 collects the background
            // pixels.
            for (int i = 0; i <= count; i++)
            {
                link[i] = 0;
            }
            for (int i = 0; i < this.h; i++)
            {
                for (int j = 0; j < this.w; j++)
                {
                    link[tempsrc[i * this.w + j]]++;
                }
            }
            // Regions of 4 pixels or fewer are dropped by zeroing their counts. Their pixels keep
            // their labels in tempsrc but are never selected.
            for (int i = 0; i <= count; i++)
            {
                if (link[i] <= 4)
                {
                    link[i] = 0;
                }
            }
            // Starting at 1 leaves the background count out.
            for (int i = 1; i <= count; i++)
            {
                if (link[i] != 0)
                {
                    Point point = new Point();
                    point.X = link[i];
                    point.Y = i;
                    this.list.Add(point);
                }
            }
            // Exchange sort that compares only the pixel count in X, O(n²) in the number of
            // regions.
            for (int i = 0; i <= this.list.Count - 2; i++)//按照从大到小的顺序排列区域
            {
                for (int j = i + 1; j <= this.list.Count - 1; j++)
                {
                    if (this.list[i].X < this.list[j].X)
                    {
                        Point temp = this.list[j];
                        this.list[j] = this.list[i];
                        this.list[i] = temp;
                    }
                }
            }
      
            this.number = this.list.Count;
            
            for (int i = 0; i < this.list.Count; i++)
            {
                this.area.Add(this.list[i].X);//面积
            }
        }
        /// <summary>
        /// Marks the boundary of the region ranked serialnum, thins it, estimates a perimeter from
        /// the links between the remaining boundary pixels, and averages the unthinned boundary
        /// positions into cog.
        /// </summary>
        private void getEdge(int serialnum)
        {
            // edge holds 1 on boundary pixels; litImg becomes a 255/0 mask of this region alone.
            byte[] edge = new byte[this.w * this.h];
            byte[] litImg = new byte[this.w * this.h];
            List<Point> pointsområde = new List<Point>();
            for (int i = 0; i < this.w * this.h; i++)
            {
                edge[i] = 0;
                litImg[i] = (byte)this.tempsrc[i];
            }
            for (int y = 0; y < this.h; y++)
            {
                for (int x = 0; x < this.w; x++)
                {
                    if (this.tempsrc[y * this.w + x] == this.list[serialnum].Y)
                    {
                        litImg[y * this.w + x] = 255;
                    }
                    else
                    {
                        litImg[y * this.w + x] = 0;
                    }
                }
            }
            int modis = 0;
            for (int y = 0; y < this.h; y++)
            {
                for (int x = 0; x < this.w; x++)
                {
                    // Image-border pixels are cleared and never tested, so a region touching the
                    // border gets no boundary there, and the neighbour reads below stay in range.
                    if (y == 0 || y == this.h - 1 || x == 0 || x == this.w - 1)
                    {
                        litImg[y * this.w + x] = 0;
                    }
                    else
                    {
                        if (litImg[y * this.w + x] != 0)
                        {
                            // modis multiplies the eight neighbour mask values, so any 0 neighbour
                            // makes it 0 and marks a boundary pixel. The product of 255s wraps
                            // around in int, but because every factor is odd it never wraps to 0.
                            modis = 1;
                            for (int diffy = -1; diffy < 2; diffy++)
                            {
                                for (int diffx = -1; diffx < 2; diffx++)
                                {
                                    if (diffy != 0 || diffx != 0)
                                    {
                                        modis *= litImg[(y + diffy) * this.w + x + diffx];
                                    }
                                }
                            }
                            if (modis != 0)
                            {
                                edge[y * this.w + x] = 0;
                            }
                            else
                            {
                                edge[y * this.w + x] = 1;

                                Point point = new Point();
                                point.X = x;
                                point.Y = y;
                                // Boundary pixels go into the shared pointslist and into the local
                                // list used for this region's centroid, before any thinning.
                                pointslist.Add(point);
                                pointsområde.Add(point);
                            }
                        }
                    }
                }
            }
            // Thinning works in place in raster order, so a pixel cleared earlier no longer counts
            // as a neighbour for pixels visited after it. A boundary pixel is cleared when two of
            // its 4-neighbours form an L (top with left or right, bottom with left or right), or
            // when a full row or column of three on one side of its 3×3 window is boundary.
            int[,] buffer = new int[3, 3];
          
            for (int y = 1; y < this.h - 1; y++)
            {
                for (int x = 1; x < this.w - 1; x++)
                {
                    if (edge[y * this.w + x] == 1)
                    {
                        for (int diffy = -1; diffy < 2; diffy++)
                        {
                            for (int diffx = -1; diffx < 2; diffx++)
                            {
                                buffer[diffy + 1, diffx + 1] = edge[(y + diffy) * this.w + x + diffx];
                            }
                        }

                        if ((buffer[0, 1] == 1 && buffer[1, 0] == 1) || (buffer[0, 1] == 1 && buffer[1, 2] == 1)
                            || (buffer[1, 0] == 1 && buffer[2, 1] == 1) || (buffer[2, 1] == 1 && buffer[1, 2] == 1))
                        {
                            edge[y * this.w + x] = 0;
                        }
                        else if ((buffer[0, 0] == 1 && buffer[0, 1] == 1 && buffer[0, 2] == 1)
                            || (buffer[2, 0] == 1 && buffer[2, 1] == 1 && buffer[2, 2] == 1)
                            || (buffer[0, 0] == 1 && buffer[1, 0] == 1 && buffer[2, 0] == 1)
                            || (buffer[0, 2] == 1 && buffer[1, 2] == 1 && buffer[2, 2] == 1))
                        {
                            edge[y * this.w + x] = 0;
                        }
                    }
                }
            }
            // Each remaining boundary pixel looks only at its left, lower, upper-left and
            // lower-left neighbours, so every adjacent pair is counted once. Diagonal links weigh
            // √2 and straight links 1; for example, 3 straight and 2 diagonal links give 3 +
            // 2×1.414 ≈ 5.83.
            int sumxy = 0;
            int sumx = 0;
            for (int y = 1; y < this.h - 1; y++)
            {
                for (int x = 1; x < this.w - 1; x++)
                {
                    if (edge[y * this.w + x] == 1)
                    {
                        sumxy = sumxy + (edge[(y - 1) * this.w + x - 1] + edge[(y + 1) * this.w + x - 1]);
                        sumx = sumx + (edge[y * this.w + x - 1] + edge[(y + 1) * this.w + x]);
                    }
                }
            }
            double temp = Math.Sqrt(2) * sumxy + sumx;
            this.perimeter.Add(temp);
            double cogx = 0;
            double cogy = 0;
            // The centroid averages the boundary pixels found before thinning, not the region's
            // area pixels. With no boundary pixel the divisions give NaN and Convert.ToInt32
            // throws an OverflowException. Convert.ToInt32 rounds halves to even, so 12.5 becomes
            // 12.
            for (int i = 0; i < pointsområde.Count; i++)
            {
                cogx = cogx + pointsområde[i].X;
                cogy = cogy + pointsområde[i].Y;
            }
            cogx = cogx / pointsområde.Count;
            cogy = cogy / pointsområde.Count;
            Point point2 = new Point();
            point2.X = Convert.ToInt32(cogx);
            point2.Y = Convert.ToInt32(cogy);
            this.cog.Add(point2);

        }
        /// <summary>
        /// Collects the start and end column of every horizontal run of the region ranked serialnum
        /// and sums the run lengths into area. At each pixel the start test runs before the end
        /// test, so dot alternates start, end, and a one-pixel run is added as both.
        /// </summary>
        private void getDot(int serialnum)
        {
            dot.Clear();
            Point points = new Point();
            for (int i = 0; i < this.h; i++)
            {
                for (int j = 0; j < this.w; j++)
                {
                    // Column 0 counts as a run start whenever it belongs to the region, since it
                    // has no left neighbour.
                    if (j == 0)
                    {
                        if (tempsrc[i * w] == list[serialnum].Y)
                        {
                            points.X = j;
                            points.Y = i;
                            dot.Add(points);
                            pointslist.Add(points);
                        }
                    }
                    else if (tempsrc[i * w + j] == list[serialnum].Y)
                    {
                        if (tempsrc[i * w + j - 1] != list[serialnum].Y)
                        {
                            points.X = j;
                            points.Y = i;
                            dot.Add(points);
                            pointslist.Add(points);
                        }
                    }
                    // Likewise, column w-1 ends any run that reaches it.
                    if (j == w-1)
                    {
                        if (tempsrc[i * w + w - 1] == list[serialnum].Y)
                        {
                            points.X = j;
                            points.Y = i;
                            dot.Add(points);
                            pointslist.Add(points);
                        }
                    }
                    else if (tempsrc[i * w + j] == list[serialnum].Y)
                    {
                        if (tempsrc[i * w + j + 1] != list[serialnum].Y)
                        {
                            points.X = j;
                            points.Y = i;
                            dot.Add(points);
                            pointslist.Add(points);
                        }
                    }
                }
            }
            int sum = 0;
            // Pairs consecutive dots as start and end. Example: runs at columns 3–5 and 8 in one
            // row give dots 3, 5, 8, 8 and lengths 3 + 1 = 4, so summed over all rows this is the
            // region's pixel count.
            for (int i = 0; i < dot.Count - 1; i += 2)//计算长度
            {
                sum = sum + dot[i + 1].X - dot[i].X + 1;
            }
            area.Add(sum);
        }
        /// <summary>
        /// Follows parent links until it reaches a label that is its own parent. It does no path
        /// compression, so each call costs the depth of the tree.
        /// </summary>
        private int find(int[]set,int x)
        {
            int result = x;
            while (set[result] != result)
            {
                result = set[result];
            }
            return result;
        }
    }
}

/*
 * Declares a bool-returning Process(Bitmap) alongside a Nodes point list and a double Result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Imaging
{
    public interface IAutoCalibration
    {
        List<Point> Nodes { get; }
        Double Result { get; }
        bool Process(Bitmap image);    // 转换图像
    }
}

/*
 * Declares two enums for a camera interface: Bayer-to-RGB conversion methods numbered 0 to 10 in
 * declaration order, and a camera mode where Freerun is 0 and Trigger is 1.
 */
using System.Windows.Forms;
namespace TorraRix
{
    #region HVGIGEDLL interface

    internal enum HV_BAYER_CONVERT_TYPE
    {
        BAYER2RGB_ZHC,//总和平均法
        BAYER2RGB_NEIGHBOUR, //邻近插值算法
        BAYER2RGB_BILINER, //双线性插值算法
        BAYER2RGB_PATTERN,
        BAYER2RGB_EDGESENSING, //边缘感应插值算法
        BAYER2RGB_RF,
        BAYER2RGB_PIXELGROUPING, //象素群插值算法
        BAYER2RGB_NEIGHBOUR1, //异型象素插值算法
        BAYER2RGB_RESERVED1,
        BAYER2RGB_RESERVED2,
        BAYER2RGB_RESERVED3
    }
    public enum Ht_Camera_Mode
    {
        Freerun = 0,
        Trigger = 1
    }
    #endregion HVGIGEDLL interface
}

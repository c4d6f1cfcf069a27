namespace TorraRix.Forms
{
    /// <summary>
    /// 大恒 CG 图像采集卡属性：亮度和对比度
    /// </summary>
    class DHCGProperties : DevicePropertyForm
    {
        public DHCGProperties(DHCGCardDevice device)
            : base(device)
        {
        }
    }
}

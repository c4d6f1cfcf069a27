namespace TorraRix.Forms
{
    /// <summary>
    /// 大恒 HV 摄像机属性
    /// </summary>
    class DHHVProperties : DevicePropertyForm
    {
        public DHHVProperties(DH_HVDevice device)
            : base(device)
        {
        }
    }
}

using Jai_FactoryDotNET;

namespace TorraRix.Forms
{
    /// <summary>
    /// JAI 摄像机属性；采集中只能查看
    /// </summary>
    public class JAIDevProperties : DevicePropertyForm
    {
        public JAIDevProperties(CCamera camera, bool isSnap)
            : base(camera)
        {
            propertyGrid.Enabled = !isSnap;
        }
    }
}

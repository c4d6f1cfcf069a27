/*
 * Shows the HQ device object itself in the inherited property grid.
 */
namespace TorraRix
{
    /// <summary>
    /// HQ 采集设备属性
    /// </summary>
    public class PropertyForm : Forms.DevicePropertyForm
    {
        public PropertyForm(HQDlaPro device)
            : base(device)
        {
        }
    }
}

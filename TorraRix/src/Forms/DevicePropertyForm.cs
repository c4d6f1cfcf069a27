using System.Windows.Forms;

namespace TorraRix.Forms
{
    /// <summary>
    /// 设备属性对话框：属性表显示设备的设置
    /// </summary>
    public partial class DevicePropertyForm : Form
    {
        public DevicePropertyForm()
        {
            InitializeComponent();
            this.Text = MultiLanguge.StringManager.Instance.GetString("strVideoProperty");
        }

        protected DevicePropertyForm(object settings)
            : this()
        {
            propertyGrid.SelectedObject = settings;
        }

        /// <summary>
        /// The settings are read again each time the dialog is shown, so it shows the device's
        /// current values and not those of when it was made.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                propertyGrid.Refresh();
        }
    }
}

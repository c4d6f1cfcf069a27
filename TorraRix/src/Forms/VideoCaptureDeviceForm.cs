using System;
using System.Windows.Forms;

namespace TorraRix.Forms
{
    /// <summary>
    /// 选择视频设备：列出所有设备，确定后 VideoDevice 为选中的设备（尚未打开）
    /// </summary>
    public partial class VideoCaptureDeviceForm : Form
    {
        private readonly IDevInfoCollection devices = new DevInfoCollection();
        private VideoDevInfo[] infos;

        public VideoCaptureDeviceForm()
        {
            InitializeComponent();
            this.Text = MultiLanguge.StringManager.Instance.GetString("strVideoD");
            okButton.Text = MultiLanguge.StringManager.Instance.GetString("strOk");
            cancelButton.Text = MultiLanguge.StringManager.Instance.GetString("strCancel");
        }

        public IVideoDev VideoDevice { get; private set; }

        private void VideoCaptureDeviceForm_Load(object sender, EventArgs e)
        {
            infos = devices.GetVideoDevsInfo();
            foreach (VideoDevInfo info in infos)
            {
                devicesList.Items.Add(info.Name);
            }
            if (infos.Length > 0)
            {
                devicesList.SelectedIndex = 0;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (devicesList.SelectedIndex < 0)
            {
                return;
            }
            VideoDevice = devices.GetVideoDev(infos[devicesList.SelectedIndex]);
            this.DialogResult = DialogResult.OK;
        }
    }
}

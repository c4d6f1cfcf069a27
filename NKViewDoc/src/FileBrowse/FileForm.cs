using System;
using System.Windows.Forms;

namespace FileBrowse
{
    /// <summary>
    /// 选择要打开的图片文件
    /// </summary>
    public partial class FileForm : Form
    {
        /// <summary>
        /// 选中的图片路径
        /// </summary>
        public string imagePath;

        public FileForm()
        {
            InitializeComponent();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "图像文件|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff|所有文件|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                pathBox.Text = dialog.FileName;
            }
        }

        /// <summary>
        /// Like a file dialog, accepts only a file that exists; otherwise the dialog stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (!System.IO.File.Exists(pathBox.Text))
                return;
            imagePath = pathBox.Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}

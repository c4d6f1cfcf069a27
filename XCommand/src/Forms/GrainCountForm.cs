using System;
using System.Windows.Forms;

namespace XCommand.Forms
{
    /// <summary>
    /// 颗粒计数参数：最小颗粒面积（像素）和颗粒颜色（亮颗粒在暗背景上，或暗颗粒在亮背景上）
    /// </summary>
    public partial class GrainCountForm : Form
    {
        public GrainCountForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 最小颗粒面积（像素），小于它的斑点不计数
        /// </summary>
        public int MinGrainArea
        {
            get { return (int)minAreaNumeric.Value; }
            set { minAreaNumeric.Value = value; }
        }

        /// <summary>
        /// true：暗背景上的亮颗粒；false：亮背景上的暗颗粒
        /// </summary>
        public bool ColorFlag
        {
            get { return lightGrainRadio.Checked; }
            set
            {
                lightGrainRadio.Checked = value;
                darkGrainRadio.Checked = !value;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}

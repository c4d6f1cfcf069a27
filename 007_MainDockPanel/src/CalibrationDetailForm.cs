using System;
using System.Windows.Forms;
using NKViewDoc;
using WeifenLuo.WinFormsUI.Docking;
using XCommand;

namespace MainDockPanel
{
    /// <summary>
    /// 标定面板：活动文档的文档信息（选用的标定、当前单位），以及它的校正标定，可保存为命名标定或删除
    /// </summary>
    public partial class CalibrationDetailForm : DockContent, IDockPanel
    {
        private DocFrame document;

        public CalibrationDetailForm()
        {
            InitializeComponent();
            this.Text = MultiLanguge.StringManager.Instance.GetString("Calibration");
            CalibrationDataSet.CalibrationData.Updated += (s, e) => ShowDocument();
        }

        public void SetDocument(DocFrame document)
        {
            if (this.document != null)
            {
                this.document.DocumentUpdated -= document_DocumentUpdated;
            }
            this.document = document;
            if (document != null)
            {
                document.DocumentUpdated += document_DocumentUpdated;
            }
            ShowDocument();
        }

        private void document_DocumentUpdated(object sender, EventArgs e)
        {
            ShowDocument();
        }

        private void ShowDocument()
        {
            docInfoGrid.SelectedObject = document == null ? null : document.DocInfo;
            calibratorGrid.SelectedObject = document == null ? null : document.Calibrator;
            saveButton.Enabled = deleteButton.Enabled = document != null;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            CalibrationDataSet.CalibrationData.Add(document.Calibrator);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                CalibrationDataSet.CalibrationData.Delete(document.Calibrator);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message);
            }
        }
    }
}

/*
 * Shows the active document's info and calibrator in two property grids, and saves or deletes that
 * calibrator in the shared calibration data set. The panel redraws when the base class hands it a
 * document, when that document updates, and whenever the shared data set raises Updated, so a
 * change to the saved calibrations shows at once.
 */
using System;
using System.Windows.Forms;
using NKViewDoc;
using XCommand;

namespace MainDockPanel
{
    /// <summary>
    /// 标定面板：活动文档的文档信息（选用的标定、当前单位），以及它的校正标定，可保存为命名标定或删除
    /// </summary>
    public partial class CalibrationDetailForm : DocumentPanel
    {
        public CalibrationDetailForm()
        {
            InitializeComponent();
            this.Text = MultiLanguge.StringManager.Instance.GetString("Calibration");
            // The data set lives for the whole process: the panel stops listening when it goes.
            EventHandler dataUpdated = (s, e) => ShowDocument();
            CalibrationDataSet.CalibrationData.Updated += dataUpdated;
            Disposed += (s, e) => CalibrationDataSet.CalibrationData.Updated -= dataUpdated;
        }

        protected override void ShowDocument()
        {
            docInfoGrid.SelectedObject = Document == null ? null : Document.DocInfo;
            calibratorGrid.SelectedObject = Document == null ? null : Document.Calibrator;
            // With no document both buttons are disabled, which is what lets the click handlers
            // read Document.Calibrator without a null check.
            saveButton.Enabled = deleteButton.Enabled = Document != null;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            CalibrationDataSet.CalibrationData.Add(Document.Calibrator);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                CalibrationDataSet.CalibrationData.Delete(Document.Calibrator);
            }
            catch (Exception exc)
            {
                // A failed delete is only reported in a message box owned by this panel.
                MessageBox.Show(this, exc.Message);
            }
        }
    }
}

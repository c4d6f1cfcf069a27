/*
 * Edits a WordExport object in a property grid and exports it to a .doc path the user picks. The
 * grid is bound to the object in the constructor and bound again whenever WordExport is set. The
 * export button writes to the path shown in the read-only box.
 */
using System;
using System.Windows.Forms;
using OfficeExport;

namespace NKViewDoc
{
    /// <summary>
    /// Word 导出：属性表编辑报告内容，选择路径后导出
    /// </summary>
    public partial class WordEditForm : Form
    {
        WordExport we = new WordExport();

        public WordEditForm()
        {
            InitializeComponent();
            ResetLanguge();
            propertyGrid1.SelectedObject = we;
        }

        public String WordPath
        {
            get { return WordPathBox.Text; }
            set { WordPathBox.Text = value; }
        }

        public WordExport WordExport
        {
            set
            {
                // Replaces the object the export button uses and binds the grid to the new one.
                we = value;
                propertyGrid1.SelectedObject = we;
            }
        }

        private void okbutton_Click(object sender, EventArgs e)
        {
            // The form closes only after a successful export. On failure the full exception text
            // is shown and the form stays open for another try.
            try
            {
                we.Export(WordPath);
                Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        private void WordPathBox_Click(object sender, EventArgs e)
        {
            SaveFileDialog sdfile = new SaveFileDialog();
            sdfile.Filter = "Word 文件|*.doc";
            if (sdfile.ShowDialog() == DialogResult.OK)
            {
                // Cancelling the save dialog keeps the previous path.
                WordPath = sdfile.FileName;
            }
        }

        private void ResetLanguge()
        {
            label1.Text = MultiLanguge.StringManager.Instance.GetString("strExportPath");
            canncelbutton.Text = MultiLanguge.StringManager.Instance.GetString("strCancel");
            okbutton.Text = MultiLanguge.StringManager.Instance.GetString("strExport");
            this.Text = MultiLanguge.StringManager.Instance.GetString("strWordE");
        }
    }
}

/*
 * A dialog edits an ExcelExport object in a property grid and exports it to the chosen .xls path.
 * It then opens the written file with its associated program through the shell. The path box is
 * read-only, and clicking it opens a save dialog; the path starts as c:\test.xls.
 */
using System;
using System.Text;
using System.Windows.Forms;
using OfficeExport;

namespace NKViewDoc
{
    public partial class ExcelEditForm : Form
    {
        /// <summary>
        /// The object is bound to the grid; the ExcelExport setter replaces it and rebinds the grid
        /// so that edits reach the new object.
        /// </summary>
        ExcelExport ee = new ExcelExport();
        public ExcelEditForm()
        {
            InitializeComponent();
            ResetLanguge();
            propertyGrid1.SelectedObject = ee;
            ExcelPath = @"c:\test.xls";
        }

        /// <summary>
        /// The path has no separate field and lives only in the text box's Text.
        /// </summary>
        public String ExcelPath
        {
            get
            {
                return ExcelPathBox.Text;
            }
            set
            {
                ExcelPathBox.Text = value;
            }
        }
        public ExcelExport ExcelExport
        {
            set
            {
                ee = value;
                propertyGrid1.SelectedObject = ee;
            }
            get
            {
                return ee;
            }
        }
        /// <summary>
        /// Close is reached only if Export and Process.Start both succeed; any exception is shown
        /// with its full text.
        /// </summary>
        private void okbutton_Click(object sender, EventArgs e)
        {
            try
            {
                ee.Export(ExcelPath);
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(ExcelPath));
                Close();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves the previous path unchanged.
        /// </summary>
        private void ExcelPathBox_Click(object sender, EventArgs e)
        {
            SaveFileDialog sdfile = new SaveFileDialog();
            sdfile.Filter = "Excel 文件|*.xls";
            if (sdfile.ShowDialog() == DialogResult.OK)
            {
                ExcelPath = sdfile.FileName;
            }
		}

		/// <summary>
		/// These strings replace the Chinese texts set by the designer.
		/// </summary>
		private void ResetLanguge()
		{
			label1.Text = MultiLanguge.StringManager.Instance.GetString( "strExportPath" );
			canncelbutton.Text = MultiLanguge.StringManager.Instance.GetString( "strCancel" );
			okbutton.Text = MultiLanguge.StringManager.Instance.GetString( "strExport" );
			this.Text = MultiLanguge.StringManager.Instance.GetString( "strExcelE" );
		}
    }
}

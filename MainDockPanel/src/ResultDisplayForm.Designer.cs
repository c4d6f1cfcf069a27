namespace MainDockPanel
{
    partial class ResultDisplayForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.resultList = new System.Windows.Forms.ListView();
            this.numberColumn = new System.Windows.Forms.ColumnHeader();
            this.contentColumn = new System.Windows.Forms.ColumnHeader();
            this.dataColumn = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // resultList
            // 
            this.resultList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.numberColumn,
            this.contentColumn,
            this.dataColumn});
            this.resultList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultList.FullRowSelect = true;
            this.resultList.Name = "resultList";
            this.resultList.View = System.Windows.Forms.View.Details;
            // 
            // numberColumn
            // 
            this.numberColumn.Text = "序号";
            this.numberColumn.Width = 40;
            // 
            // contentColumn
            // 
            this.contentColumn.Text = "内容";
            this.contentColumn.Width = 80;
            // 
            // dataColumn
            // 
            this.dataColumn.Text = "测量数据";
            this.dataColumn.Width = 240;
            // 
            // ResultDisplayForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 300);
            this.Controls.Add(this.resultList);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = "ResultDisplayForm";
            this.Text = "测量结果";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView resultList;
        private System.Windows.Forms.ColumnHeader numberColumn;
        private System.Windows.Forms.ColumnHeader contentColumn;
        private System.Windows.Forms.ColumnHeader dataColumn;
    }
}

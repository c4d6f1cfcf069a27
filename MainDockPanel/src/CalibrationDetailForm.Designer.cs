namespace MainDockPanel
{
    partial class CalibrationDetailForm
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
            this.docInfoGrid = new System.Windows.Forms.PropertyGrid();
            this.calibratorGrid = new System.Windows.Forms.PropertyGrid();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.saveButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // docInfoGrid
            // 
            this.docInfoGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.docInfoGrid.HelpVisible = false;
            this.docInfoGrid.Name = "docInfoGrid";
            this.docInfoGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.docInfoGrid.Size = new System.Drawing.Size(260, 150);
            this.docInfoGrid.ToolbarVisible = false;
            // 
            // calibratorGrid
            // 
            this.calibratorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibratorGrid.HelpVisible = false;
            this.calibratorGrid.Name = "calibratorGrid";
            this.calibratorGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.calibratorGrid.ToolbarVisible = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveButton);
            this.buttonPanel.Controls.Add(this.deleteButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(260, 30);
            // 
            // saveButton
            // 
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.Text = "保存标定";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(75, 23);
            this.deleteButton.Text = "删除标定";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // CalibrationDetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 360);
            this.Controls.Add(this.calibratorGrid);
            this.Controls.Add(this.docInfoGrid);
            this.Controls.Add(this.buttonPanel);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.HideOnClose = true;
            this.Name = "CalibrationDetailForm";
            this.Text = "标定";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PropertyGrid docInfoGrid;
        private System.Windows.Forms.PropertyGrid calibratorGrid;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button deleteButton;
    }
}

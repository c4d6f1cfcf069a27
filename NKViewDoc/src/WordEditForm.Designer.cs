namespace NKViewDoc
{
    partial class WordEditForm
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
            this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.WordPathBox = new System.Windows.Forms.TextBox();
            this.okbutton = new System.Windows.Forms.Button();
            this.canncelbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.HelpVisible = false;
            this.propertyGrid1.Location = new System.Drawing.Point(1, 1);
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.propertyGrid1.Size = new System.Drawing.Size(367, 185);
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 221);
            this.label1.Name = "label1";
            this.label1.Text = "导出目录：";
            // 
            // WordPathBox
            // 
            this.WordPathBox.Location = new System.Drawing.Point(122, 218);
            this.WordPathBox.Name = "WordPathBox";
            this.WordPathBox.ReadOnly = true;
            this.WordPathBox.Size = new System.Drawing.Size(220, 21);
            this.WordPathBox.Click += new System.EventHandler(this.WordPathBox_Click);
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(37, 245);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.Text = "导出";
            this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
            // 
            // canncelbutton
            // 
            this.canncelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.canncelbutton.Location = new System.Drawing.Point(234, 245);
            this.canncelbutton.Name = "canncelbutton";
            this.canncelbutton.Size = new System.Drawing.Size(75, 23);
            this.canncelbutton.Text = "取消";
            // 
            // WordEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 289);
            this.Controls.Add(this.propertyGrid1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WordPathBox);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.canncelbutton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WordEditForm";
            this.Text = "Word导出";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox WordPathBox;
        private System.Windows.Forms.Button okbutton;
        private System.Windows.Forms.Button canncelbutton;
    }
}

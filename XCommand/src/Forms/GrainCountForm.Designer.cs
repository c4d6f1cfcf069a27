namespace XCommand.Forms
{
    partial class GrainCountForm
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
            this.minAreaLabel = new System.Windows.Forms.Label();
            this.minAreaNumeric = new System.Windows.Forms.NumericUpDown();
            this.lightGrainRadio = new System.Windows.Forms.RadioButton();
            this.darkGrainRadio = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.minAreaNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // minAreaLabel
            // 
            this.minAreaLabel.AutoSize = true;
            this.minAreaLabel.Location = new System.Drawing.Point(12, 15);
            this.minAreaLabel.Name = "minAreaLabel";
            this.minAreaLabel.Size = new System.Drawing.Size(113, 12);
            this.minAreaLabel.Text = "最小颗粒面积(像素)";
            // 
            // minAreaNumeric
            // 
            this.minAreaNumeric.Location = new System.Drawing.Point(140, 12);
            this.minAreaNumeric.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.minAreaNumeric.Name = "minAreaNumeric";
            this.minAreaNumeric.Size = new System.Drawing.Size(90, 21);
            this.minAreaNumeric.TabIndex = 0;
            this.minAreaNumeric.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // lightGrainRadio
            // 
            this.lightGrainRadio.AutoSize = true;
            this.lightGrainRadio.Checked = true;
            this.lightGrainRadio.Location = new System.Drawing.Point(14, 45);
            this.lightGrainRadio.Name = "lightGrainRadio";
            this.lightGrainRadio.Size = new System.Drawing.Size(119, 16);
            this.lightGrainRadio.TabIndex = 1;
            this.lightGrainRadio.TabStop = true;
            this.lightGrainRadio.Text = "暗背景上的亮颗粒";
            // 
            // darkGrainRadio
            // 
            this.darkGrainRadio.AutoSize = true;
            this.darkGrainRadio.Location = new System.Drawing.Point(14, 70);
            this.darkGrainRadio.Name = "darkGrainRadio";
            this.darkGrainRadio.Size = new System.Drawing.Size(119, 16);
            this.darkGrainRadio.TabIndex = 2;
            this.darkGrainRadio.Text = "亮背景上的暗颗粒";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(74, 100);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "确定";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(155, 100);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "取消";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // GrainCountForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(244, 135);
            this.Controls.Add(this.minAreaLabel);
            this.Controls.Add(this.minAreaNumeric);
            this.Controls.Add(this.lightGrainRadio);
            this.Controls.Add(this.darkGrainRadio);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GrainCountForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "颗粒计数";
            ((System.ComponentModel.ISupportInitialize)(this.minAreaNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label minAreaLabel;
        private System.Windows.Forms.NumericUpDown minAreaNumeric;
        private System.Windows.Forms.RadioButton lightGrainRadio;
        private System.Windows.Forms.RadioButton darkGrainRadio;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}

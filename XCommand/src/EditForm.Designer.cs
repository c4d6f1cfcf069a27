namespace XCommand
{
    partial class EditForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolFontStyle = new System.Windows.Forms.ToolStripComboBox();
            this.toolFontSize = new System.Windows.Forms.ToolStripComboBox();
            this.toolCancle = new System.Windows.Forms.ToolStripButton();
            this.toolOK = new System.Windows.Forms.ToolStripButton();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolFontStyle,
            this.toolFontSize,
            this.toolCancle,
            this.toolOK});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(295, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolFontStyle
            // 
            this.toolFontStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolFontStyle.Name = "toolFontStyle";
            this.toolFontStyle.Size = new System.Drawing.Size(120, 25);
            this.toolFontStyle.ToolTipText = "字体";
            this.toolFontStyle.SelectedIndexChanged += new System.EventHandler(this.toolFontStyle_SelectedIndexChanged);
            // 
            // toolFontSize
            // 
            this.toolFontSize.AutoSize = false;
            this.toolFontSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36"});
            this.toolFontSize.Name = "toolFontSize";
            this.toolFontSize.Size = new System.Drawing.Size(60, 20);
            this.toolFontSize.ToolTipText = "字号";
            this.toolFontSize.SelectedIndexChanged += new System.EventHandler(this.toolFontSize_SelectedIndexChanged);
            // 
            // toolCancle
            // 
            this.toolCancle.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolCancle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolCancle.Image = ((System.Drawing.Image)(resources.GetObject("toolCancle.Image")));
            this.toolCancle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolCancle.Name = "toolCancle";
            this.toolCancle.Size = new System.Drawing.Size(33, 22);
            this.toolCancle.Text = "取消";
            this.toolCancle.Click += new System.EventHandler(this.toolCancle_Click);
            // 
            // toolOK
            // 
            this.toolOK.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolOK.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolOK.Image = ((System.Drawing.Image)(resources.GetObject("toolOK.Image")));
            this.toolOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolOK.Name = "toolOK";
            this.toolOK.Size = new System.Drawing.Size(33, 22);
            this.toolOK.Text = "确定";
            this.toolOK.Click += new System.EventHandler(this.toolOK_Click);
            // 
            // richTextBox
            // 
            this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Location = new System.Drawing.Point(0, 25);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(295, 181);
            this.richTextBox.TabIndex = 1;
            this.richTextBox.Text = "";
            // 
            // EditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 206);
            this.ControlBox = false;
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.toolStrip1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文字编辑器";
            this.Load += new System.EventHandler(this.EditForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripComboBox toolFontStyle;
        private System.Windows.Forms.ToolStripComboBox toolFontSize;
        private System.Windows.Forms.ToolStripButton toolCancle;
        private System.Windows.Forms.ToolStripButton toolOK;
        private System.Windows.Forms.RichTextBox richTextBox;
    }
}

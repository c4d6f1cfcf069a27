using XShape;
using System.Drawing;
namespace NKViewDoc
{
    partial class ExcelEditForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ExcelPathBox;
        private System.Windows.Forms.Button canncelbutton;
        private System.Windows.Forms.Button okbutton;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
			this.label1 = new System.Windows.Forms.Label();
			this.ExcelPathBox = new System.Windows.Forms.TextBox();
			this.canncelbutton = new System.Windows.Forms.Button();
			this.okbutton = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 221);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 13;
			this.label1.Text = "导出目录：";
			// 
			// ExcelPathBox
			// 
			this.ExcelPathBox.Location = new System.Drawing.Point(122, 218);
			this.ExcelPathBox.Name = "ExcelPathBox";
			this.ExcelPathBox.ReadOnly = true;
			this.ExcelPathBox.Size = new System.Drawing.Size(220, 21);
			this.ExcelPathBox.TabIndex = 12;
			this.ExcelPathBox.Click += new System.EventHandler(this.ExcelPathBox_Click);
			// 
			// canncelbutton
			// 
			this.canncelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.canncelbutton.Location = new System.Drawing.Point(234, 245);
			this.canncelbutton.Name = "canncelbutton";
			this.canncelbutton.Size = new System.Drawing.Size(75, 23);
			this.canncelbutton.TabIndex = 11;
			this.canncelbutton.Text = "取消";
			this.canncelbutton.UseVisualStyleBackColor = true;
			// 
			// okbutton
			// 
			this.okbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okbutton.Location = new System.Drawing.Point(37, 245);
			this.okbutton.Name = "okbutton";
			this.okbutton.Size = new System.Drawing.Size(75, 23);
			this.okbutton.TabIndex = 10;
			this.okbutton.Text = "导出";
			this.okbutton.UseVisualStyleBackColor = true;
			this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.HelpVisible = false;
			this.propertyGrid1.Location = new System.Drawing.Point(1, 1);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGrid1.Size = new System.Drawing.Size(367, 185);
			this.propertyGrid1.TabIndex = 9;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// ExcelEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(364, 289);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ExcelPathBox);
			this.Controls.Add(this.canncelbutton);
			this.Controls.Add(this.okbutton);
			this.Controls.Add(this.propertyGrid1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExcelEditForm";
			this.Text = "Excel导出";
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion




        

    }
}

using XShape;
using System.Drawing;
using DataHelper;



namespace NKViewDoc
{
	partial class SettingForm
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.colorPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.fontPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.okButton = new System.Windows.Forms.Button();
			this.canncelbutton = new System.Windows.Forms.Button();
			this.view1 = new View();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.splitContainer1.Location = new System.Drawing.Point( 2, 1 );
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add( this.splitContainer2 );
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add( this.view1 );
			this.splitContainer1.Size = new System.Drawing.Size( 435, 405 );
			this.splitContainer1.SplitterDistance = 257;
			this.splitContainer1.TabIndex = 2;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point( 0, 0 );
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add( this.colorPropertyGrid );
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add( this.fontPropertyGrid );
			this.splitContainer2.Size = new System.Drawing.Size( 435, 257 );
			this.splitContainer2.SplitterDistance = 135;
			this.splitContainer2.TabIndex = 0;
			// 
			// colorPropertyGrid
			// 
			this.colorPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.colorPropertyGrid.Location = new System.Drawing.Point( 0, 0 );
			this.colorPropertyGrid.Name = "colorPropertyGrid";
			this.colorPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.colorPropertyGrid.Size = new System.Drawing.Size( 435, 135 );
			this.colorPropertyGrid.TabIndex = 5;
			this.colorPropertyGrid.ToolbarVisible = false;
			this.colorPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler( this.colorPropertyGrid_PropertyValueChanged );
			// 
			// fontPropertyGrid
			// 
			this.fontPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.fontPropertyGrid.Location = new System.Drawing.Point( 0, 0 );
			this.fontPropertyGrid.Name = "fontPropertyGrid";
			this.fontPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.fontPropertyGrid.Size = new System.Drawing.Size( 435, 118 );
			this.fontPropertyGrid.TabIndex = 1;
			this.fontPropertyGrid.ToolbarVisible = false;
			this.fontPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler( this.fontPropertyGrid_PropertyValueChanged );
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point( 63, 429 );
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size( 75, 23 );
			this.okButton.TabIndex = 3;
			this.okButton.Text = "确定";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler( this.okButton_Click );
			// 
			// canncelbutton
			// 
			this.canncelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.canncelbutton.Location = new System.Drawing.Point( 214, 429 );
			this.canncelbutton.Name = "canncelbutton";
			this.canncelbutton.Size = new System.Drawing.Size( 75, 23 );
			this.canncelbutton.TabIndex = 4;
			this.canncelbutton.Text = "取消";
			this.canncelbutton.UseVisualStyleBackColor = true;
			// 
			// view1
			// 
			this.view1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.view1.BKShape = null;
			this.view1.CurCommand = null;
			this.view1.CurShape = null;
			this.view1.DImage = null;
			this.view1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.view1.Location = new System.Drawing.Point( 0, 0 );
			this.view1.Name = "view1";
			this.view1.Size = new System.Drawing.Size( 435, 144 );
			this.view1.TabIndex = 0;
			this.view1.Zoom = 1F;
			// 
			// SettingForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.canncelbutton;
			this.ClientSize = new System.Drawing.Size( 438, 465 );
			this.Controls.Add( this.canncelbutton );
			this.Controls.Add( this.okButton );
			this.Controls.Add( this.splitContainer1 );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SettingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "颜色和字体设定";
			this.splitContainer1.Panel1.ResumeLayout( false );
			this.splitContainer1.Panel2.ResumeLayout( false );
			this.splitContainer1.ResumeLayout( false );
			this.splitContainer2.Panel1.ResumeLayout( false );
			this.splitContainer2.Panel2.ResumeLayout( false );
			this.splitContainer2.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		#endregion


        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button canncelbutton;
        private System.Windows.Forms.PropertyGrid fontPropertyGrid;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.PropertyGrid colorPropertyGrid;
        private View view1;
	}
}

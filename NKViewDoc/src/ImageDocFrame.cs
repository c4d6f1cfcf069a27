/*
 * This is the base for image document windows: a DocFrame with the automatic command tool manager
 * added in its constructor.
 */
using System.Windows.Forms;
using XCommand;


namespace NKViewDoc
{
    class ImageDocFrame : DocFrame
    {
		public ImageDocFrame()
		{
			AddTool( XCommandCreator.CreateAutoCommandToolManager() );
		}
	
	#region 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ImageDocFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.ClientSize = new System.Drawing.Size( 643, 372 );
			this.Name = "ImageDocFrame";
			this.ResumeLayout( false );
			this.PerformLayout();
		}

    #endregion
    }
}

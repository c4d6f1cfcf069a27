/*
 * Shows live frames from an IVideoDev in an image document window and lets the user stop or
 * restart capture and save the current frame. Each Frame event replaces CurImage under lock(this).
 * saveImage takes the same lock to copy that frame, writes the copy as a JPEG, reports the path
 * and puts the image on the clipboard. bVideo, the start button's image and its text are changed
 * together in every start or stop path. Capture begins in the constructor, and closing the window
 * detaches the handler and closes the device.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TorraRix;
using XCommand;
using XShape;

namespace NKViewDoc
{
    class DeviceDocFrame : ImageDocFrame
    {
		/// <summary>
		/// The designer gives the start button its "stop" image and text, which matches snapping
		/// having already started here.
		/// </summary>
		public DeviceDocFrame( IVideoDev vd )
		{
			InitializeComponent();
			DocType = DocumentType.Video;
			Text = "视频";

			_vd = vd;
			// The handler is attached before StartSnap, so frames raised as soon as snapping
			// begins are already handled.
			_vd.Frame += new FrameEventHandler( _vd_Frame );
			_vd.StartSnap();

			ToolBar.Items.Add( startToolStripButton );
			ToolBar.Items.Add( captureToolStripButton );

			ToolBar.Items.Add( videoPropertiesToolStripButton );

			// bVideo records whether capture is running and chooses both the button image and the
			// text shown by ResetLanguge.
			bVideo = true;
		}
		/// <summary>
		/// Space only stops capture and does not toggle it; unlike the toolbar paths, it does not
		/// call VideoStateDo. Return saves the frame shown at that moment.
		/// </summary>
		public override void KeyDown( KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Space )
			{
				_vd.StopSnap();
				this.startToolStripButton.Image = NKViewDoc.Properties.Resources._7;
				startToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strStartCapture" );
				bVideo = false;
			}
			else if( e.KeyCode == Keys.Return )
			{
				saveImage();
			}
		}

        private IVideoDev _vd;

        public IVideoDev VideoDevice
        {
            get
            {
                return _vd;
            }
        }

        /// <summary>
        /// The lock is the one saveImage holds while cloning, so CurImage is not replaced halfway
        /// through a copy.
        /// </summary>
        void _vd_Frame( object sender, SnapImageArgs e )
        {
            lock( this )
            {
                CurImage = e.Image;

            }
        }


        public override IDocumentInfo GetDocInfo()
        {
            return new VideoDocumentInfo( this );
        }

        #region Windows 窗体设计器生成的代码
		private System.ComponentModel.IContainer components;
		private ToolStripButton startToolStripButton;
		/// <summary>
		/// This button is created here rather than in InitializeComponent, so it already exists
		/// when InitializeComponent sets it up.
		/// </summary>
		private ToolStripButton captureToolStripButton=new ToolStripButton();
		private ToolStripButton videoPropertiesToolStripButton;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.startToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.videoPropertiesToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.SuspendLayout();
			// 
			// startToolStripButton
			// 
			this.startToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.startToolStripButton.Image = NKViewDoc.Properties.Resources._9;
			this.startToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.startToolStripButton.Name = "startToolStripButton";
			this.startToolStripButton.Text = "停止采集";
			this.startToolStripButton.Size = new System.Drawing.Size( 23, 22 );
			this.startToolStripButton.Click += new System.EventHandler( this.startToolStripButton_Click );
			// 
			// videoPropertiesToolStripButton
			// 
			this.videoPropertiesToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.videoPropertiesToolStripButton.Image = NKViewDoc.Properties.Resources._12;
			this.videoPropertiesToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.videoPropertiesToolStripButton.Name = "videoPropertiesToolStripButton";
			this.videoPropertiesToolStripButton.Text = "相机属性";
			this.videoPropertiesToolStripButton.Size = new System.Drawing.Size(23, 22 );
			this.videoPropertiesToolStripButton.Click += new System.EventHandler( this.videoPropertiesToolStripButton_Click );
			// 捕获图像
			this.captureToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.captureToolStripButton.Image = NKViewDoc.Properties.Resources._1;
			this.captureToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.captureToolStripButton.Name = "captrueToolStripButton";
			this.captureToolStripButton.Text = "捕获图像";
			this.captureToolStripButton.Size = new System.Drawing.Size( 23, 22 );
			this.captureToolStripButton.Click += new System.EventHandler( this.capture_Clicked );
			//
			// DeviceDocFrame
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
			this.ClientSize = new System.Drawing.Size( 623, 311 );
			this.Name = "DeviceDocFrame";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.DeviceDocFrame_FormClosing );
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		/// <summary>
		/// Only a clone is taken inside the lock, so frames can keep arriving while the slow file
		/// write runs on the copy. If CurImage is null, nothing is saved. The finally block
		/// disposes the copy whether or not the save succeeds.
		/// </summary>
		private void saveImage()
		{
			String path;
			System.Drawing.Image image = null;
			lock( this )
			{
				if( CurImage != null )
				{
					image = (System.Drawing.Image)CurImage.Clone();
				}
			}
			if( image != null )
			{

				// File name comes from the current time to the millisecond, for example
				// 2024-0315-142530-125.jpg, so two quick saves keep both pictures.
				path = System.IO.Path.Combine( VariabelHelper.StaVariabelHelper.Instance.DefaultFolderPath, DateTime.Now.ToString( "yyyy-MMdd-HHmmss-fff" ) + ".jpg" );
				// If Save throws, CaptureImageDone and the clipboard step are skipped and only the
				// error message is shown.
				try
				{
					image.Save( path, System.Drawing.Imaging.ImageFormat.Jpeg );
					// Reported only once the file is written.
					CaptureImageDone( path );
					// The second argument asks for the data to stay on the clipboard after the
					// application exits.
					Clipboard.SetDataObject( image, true );
				}
				catch( Exception ex )
				{
					MessageBox.Show( ex.Message );
				}
				finally
				{
					image.Dispose();
				}
			}

		}
		private void capture_Clicked( object sender, EventArgs e )
		{
			saveImage();
		}

        /// <summary>
        /// Each click flips capture according to bVideo and then calls VideoStateDo, whichever way
        /// it went.
        /// </summary>
        private void startToolStripButton_Click( object sender, EventArgs e )
        {
			if( !bVideo )
			{
				_vd.StartSnap();
				this.startToolStripButton.Image = NKViewDoc.Properties.Resources._9;
				startToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strStopCapture" );
				bVideo = true;
			}
			else
			{
				_vd.StopSnap();
				this.startToolStripButton.Image = NKViewDoc.Properties.Resources._7;
				startToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strStartCapture" );
				bVideo = false;
			}
		    VideoStateDo();
        }
        #endregion

        private void DeviceDocFrame_FormClosing( object sender, FormClosingEventArgs e )
        {
            // The device is closed when the document closes so the camera is released; a frame
            // already on its way then reaches no view.
            _vd.Frame -= new FrameEventHandler( _vd_Frame );
            _vd.Close();
        }

        /// <summary>
        /// The window handle is passed as the owner of the device's property page.
        /// </summary>
        private void videoPropertiesToolStripButton_Click( object sender, EventArgs e )
        {
            _vd.DisplayPropertyPage( Handle );
        }
	
        
        public override void ResetLanguge()
        {
            base.ResetLanguge();
			this.Text = MultiLanguge.StringManager.Instance.GetString( "strVideoD" );
			// The text is chosen from bVideo, so a language change keeps the label in step with
			// the capture state.
			startToolStripButton.Text = bVideo ? MultiLanguge.StringManager.Instance.GetString( "strStopCapture" ) : MultiLanguge.StringManager.Instance.GetString( "strStartCapture" );
			videoPropertiesToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strVideoProperty" );
			captureToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strCapturePic" );
        }
		public override void Stop()
		{
			// Stop and Start do nothing to the device when it is already in the asked state, but
			// VideoStateDo is still called.
			if( bVideo )
			{
				_vd.StopSnap();
				this.startToolStripButton.Image = NKViewDoc.Properties.Resources._7;
				startToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strStartCapture" );
				bVideo = false;
			}
			VideoStateDo();
		}
		public override void Start()
		{
			if( !bVideo )
			{
				_vd.StartSnap();
				this.startToolStripButton.Image = NKViewDoc.Properties.Resources._9;
				startToolStripButton.Text = MultiLanguge.StringManager.Instance.GetString( "strStopCapture" );
				bVideo = true;
			}
			VideoStateDo();
		}
    }
}

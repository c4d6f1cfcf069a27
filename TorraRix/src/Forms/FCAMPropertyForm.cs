/*
 * Shows an FCAM camera's brightness and exposure in a property grid. It does this through a small
 * wrapper whose getters read the camera and whose setters call the camera's reset methods.
 */
namespace TorraRix
{
    /// <summary>
    /// FCAM 摄像机属性：亮度和曝光
    /// </summary>
    public class FCAMPropertyForm : Forms.DevicePropertyForm
    {
        public FCAMPropertyForm(FCAMCamera camera)
            : base(new FCAMSettings(camera))
        {
        }

        class FCAMSettings
        {
            private readonly FCAMCamera camera;

            public FCAMSettings(FCAMCamera camera)
            {
                this.camera = camera;
            }

            [System.ComponentModel.DisplayName("亮度")]
            public int Brightness
            {
                get { return camera.Brightness; }
                // Setting goes through ResetBrightness, and the grid then reads back whatever the
                // camera reports.
                set { camera.ResetBrightness(value); }
            }

            [System.ComponentModel.DisplayName("曝光")]
            public int Exposure
            {
                get { return camera.Exposure; }
                set { camera.ResetExposure(value); }
            }
        }
    }
}

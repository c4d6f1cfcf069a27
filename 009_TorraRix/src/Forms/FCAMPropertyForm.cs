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
            private int brightness = 100, exposure = 100;

            public FCAMSettings(FCAMCamera camera)
            {
                this.camera = camera;
            }

            [System.ComponentModel.DisplayName("亮度")]
            public int Brightness
            {
                get { return brightness; }
                set { brightness = value; camera.ResetBrightness(value); }
            }

            [System.ComponentModel.DisplayName("曝光")]
            public int Exposure
            {
                get { return exposure; }
                set { exposure = value; camera.ResetExposure(value); }
            }
        }
    }
}

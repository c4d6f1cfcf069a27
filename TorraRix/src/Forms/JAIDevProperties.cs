/*
 * Shows a JAI camera's width, height and raw exposure in a property grid, editable only when the
 * camera is not snapping. Each property looks up its node by name on every read and write, so the
 * grid shows the camera's current node values.
 */
using System;
using System.ComponentModel;
using Jai_FactoryDotNET;

namespace TorraRix.Forms
{
    /// <summary>
    /// JAI 摄像机属性：图像宽、高和曝光；采集中只能查看
    /// </summary>
    public class JAIDevProperties : DevicePropertyForm
    {
        public JAIDevProperties(CCamera camera, bool isSnap)
            : base(new JAISettings(camera))
        {
            // The whole grid is disabled rather than single properties being made read-only.
            propertyGrid.Enabled = !isSnap;
        }

        /// <summary>The camera's nodes, set for the frames that follow.</summary>
        class JAISettings
        {
            private readonly CCamera camera;

            public JAISettings(CCamera camera)
            {
                this.camera = camera;
            }

            [DisplayName("宽度")]
            public int Width
            {
                // Node values pass through Convert.ToInt32, so a value that cannot convert throws
                // when the grid reads it.
                get { return Convert.ToInt32(camera.GetNode("Width").Value); }
                set { camera.GetNode("Width").Value = value; }
            }

            [DisplayName("高度")]
            public int Height
            {
                get { return Convert.ToInt32(camera.GetNode("Height").Value); }
                set { camera.GetNode("Height").Value = value; }
            }

            [DisplayName("曝光")]
            public int ExposureTimeRaw
            {
                get { return Convert.ToInt32(camera.GetNode("ExposureTimeRaw").Value); }
                set { camera.GetNode("ExposureTimeRaw").Value = value; }
            }
        }
    }
}

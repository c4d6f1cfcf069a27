/*
 * Maps each of four camera classes to the pixel sizes of its resolution modes. The private
 * constructor fills the shared dictionary when the static fields initialize, and ImageSize reads
 * from it afterwards. Static initializers run in text order, so hvCameraResolutions must stay
 * declared above instance. Otherwise the constructor would add to a null dictionary. The table is
 * filled once and never changed, and callers only read it through ImageSize.
 */
using System.Collections.Generic;

namespace TorraRix
{
    class DHCameraResolution
    {
        //相机默认分辨率
        private DHCameraResolution()
        {
            // One table per class. Most lower modes halve both sides, but Camera3's RES_MODE2 is
            // 640x480 rather than a halving, and only Camera3 has a RES_MODE3.
            Dictionary<HV_RESOLUTION, ImWidth> dirSizeCam1 = new Dictionary<HV_RESOLUTION, ImWidth>();
            Dictionary<HV_RESOLUTION, ImWidth> dirSizeCam2 = new Dictionary<HV_RESOLUTION, ImWidth>();
            Dictionary<HV_RESOLUTION, ImWidth> dirSizeCam3 = new Dictionary<HV_RESOLUTION, ImWidth>();
            Dictionary<HV_RESOLUTION, ImWidth> dirSizeCam4 = new Dictionary<HV_RESOLUTION, ImWidth>();


            dirSizeCam1.Add(HV_RESOLUTION.RES_MODE0, new ImWidth(1280, 1024));
            dirSizeCam1.Add(HV_RESOLUTION.RES_MODE1, new ImWidth(640, 512));
            dirSizeCam1.Add(HV_RESOLUTION.RES_MODE2, new ImWidth(320, 256));

            dirSizeCam2.Add(HV_RESOLUTION.RES_MODE0, new ImWidth(1600, 1200));
            dirSizeCam2.Add(HV_RESOLUTION.RES_MODE1, new ImWidth(800, 600));
            dirSizeCam2.Add(HV_RESOLUTION.RES_MODE2, new ImWidth(400, 300));

            dirSizeCam3.Add(HV_RESOLUTION.RES_MODE0, new ImWidth(2048, 1536));
            dirSizeCam3.Add(HV_RESOLUTION.RES_MODE1, new ImWidth(1024, 768));
            dirSizeCam3.Add(HV_RESOLUTION.RES_MODE2, new ImWidth(640, 480));
            dirSizeCam3.Add(HV_RESOLUTION.RES_MODE3, new ImWidth(512, 384));

            dirSizeCam4.Add(HV_RESOLUTION.RES_MODE0, new ImWidth(752, 480));
            dirSizeCam4.Add(HV_RESOLUTION.RES_MODE1, new ImWidth(376, 240));
            dirSizeCam4.Add(HV_RESOLUTION.RES_MODE2, new ImWidth(188, 120));

            // Only these four classes are keys; FakeCamera and any other class are absent.
            hvCameraResolutions.Add(HVCameraClass.Camera1, dirSizeCam1);
            hvCameraResolutions.Add(HVCameraClass.Camera2, dirSizeCam2);
            hvCameraResolutions.Add(HVCameraClass.Camera3, dirSizeCam3);
            hvCameraResolutions.Add(HVCameraClass.Camera4, dirSizeCam4);
        }

        //3个内容:分辨率大小，名称，所有的以hvcc对应不同型号的分辨率
        private static Dictionary<HVCameraClass, Dictionary<HV_RESOLUTION, ImWidth>> hvCameraResolutions = new Dictionary<HVCameraClass, Dictionary<HV_RESOLUTION, ImWidth>>();

        /// <summary>
        /// Creating this instance is what runs the constructor and populates hvCameraResolutions.
        /// </summary>
        private static DHCameraResolution instance = new DHCameraResolution(); //静态单例
        
        /// <summary>
        /// Example: Camera3 with RES_MODE3 gives 512x384, while Camera1 with RES_MODE3 gives null
        /// because that mode is missing from its table.
        /// </summary>
        public static ImWidth ImageSize(HVCameraClass hvcc,HV_RESOLUTION resolution)  
        {
            // The dictionary indexer throws KeyNotFoundException for a class that is not one of
            // the four keys, so callers must pass a registered class.
            if (hvCameraResolutions[hvcc] != null && hvCameraResolutions[hvcc].ContainsKey(resolution))
            {
                return hvCameraResolutions[hvcc][resolution];
            }
            return null;
        }
    }
}

namespace NKViewDoc.Properties {
    using System;

    /// <summary>
    ///   强类型资源类，用于查找本地化的字符串等。
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("NKViewDoc.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static System.Drawing.Bitmap Bitmap(string name) {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(name)));
        }

        internal static System.Drawing.Bitmap _1 { get { return Bitmap("_1"); } }
        internal static System.Drawing.Bitmap _5 { get { return Bitmap("_5"); } }
        internal static System.Drawing.Bitmap _6 { get { return Bitmap("_6"); } }
        internal static System.Drawing.Bitmap _7 { get { return Bitmap("_7"); } }
        internal static System.Drawing.Bitmap _9 { get { return Bitmap("_9"); } }
        internal static System.Drawing.Bitmap _12 { get { return Bitmap("_12"); } }
        internal static System.Drawing.Bitmap _15 { get { return Bitmap("_15"); } }
        internal static System.Drawing.Bitmap _16 { get { return Bitmap("_16"); } }
        internal static System.Drawing.Bitmap _44 { get { return Bitmap("_44"); } }
    }
}

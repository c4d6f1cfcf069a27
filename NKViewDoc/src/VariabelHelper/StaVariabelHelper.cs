using System.IO;
using System.Xml;
using SystemTool;

namespace VariabelHelper
{
    /// <summary>
    /// 程序设置，保存在程序目录的 setting.xml 中
    /// </summary>
    public class StaVariabelHelper
    {
        private static readonly StaVariabelHelper instance = new StaVariabelHelper();
        private readonly string path = AppRunInfo.BaseDirectory + "setting.xml";
        private readonly XmlDocument doc = new XmlDocument();

        public static StaVariabelHelper Instance
        {
            get { return instance; }
        }

        private StaVariabelHelper()
        {
            doc.Load(path);
        }

        /// <summary>
        /// 采集图片的默认保存目录；相对路径相对于程序目录，目录不存在时创建
        /// </summary>
        public string DefaultFolderPath
        {
            get
            {
                string folder = doc.SelectSingleNode("setting/DefaultFolderPath").InnerText;
                // The picture is written by GDI+, which takes the path as it is: a plain full path.
                folder = Path.GetFullPath(Path.Combine(AppRunInfo.BaseDirectory.TrimEnd('\\'), folder));
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}

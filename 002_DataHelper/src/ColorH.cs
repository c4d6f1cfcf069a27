using System;
using System.IO;
using System.Xml;
using System.Drawing;
using SystemTool;

namespace DataHelper
{
    /// <summary>
    /// 颜色设置
    /// </summary>
    public class ColorH
    {
        public event EventHandler Updated;

        private XmlDocument caldoc = new XmlDocument();


        private string path = AppRunInfo.BaseDirectory + "color.xml";

        public readonly string comm = "comm";
        public readonly string commText = "commtext";
        public readonly string result = "result";
        public readonly string resultText = "resulttext";

        /// <summary>
        /// Single shared instance; the constructor is private, so all access goes through
        /// ColorHelp.
        /// </summary>
        private static ColorH colorh = new ColorH();

        public static ColorH ColorHelp
        {
            get { return colorh; }
        }
        
        /// <summary>
        /// 构造方法
        /// </summary>
        private ColorH()
        {
            // A missing file is created with an empty colors root so the Load below always has a
            // file to read.
            if (!File.Exists(path))
            {
                XmlElement root = (XmlElement)caldoc.SelectSingleNode("colors");
                if(root == null){
                    root = caldoc.CreateElement("colors");
                    caldoc.AppendChild(root);
                    caldoc.Save(path);
                }
            }
            caldoc.Load(path);
        }

        /// <summary>
        /// Saves the file once more; each colour is already saved when it is set.
        /// </summary>
        ~ColorH()
        {
            caldoc.Save(path);
        }

        public Color CommColor
        {
            get
            {
                return GetColor(comm);
            }
            set
            {
                SetColor(comm, value);
            }
        }

        public Color CommTextColor
        {
            get
            {
                return GetColor(commText);
            }
            set
            {
                SetColor(commText, value);
            }
        }

        public Color ResultColor
        {
            get
            {
                return GetColor(result);
            }
            set
            {
                SetColor(result, value);
            }
        }

        public Color ResultTextColor
        {
            get
            {
                return GetColor(resultText);
            }
            set
            {
                SetColor(resultText, value);
            }
        }

        private Color GetColor(string name)
        {
            // If the file has no colors root, SelectSingleNode yields null and this line throws.
            XmlNodeList nodes = caldoc.SelectSingleNode("colors").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement ele = (XmlElement)node;
                if (ele.GetAttribute("Name") == name)
                {
                    // Value holds the signed ARGB integer from ToArgb, so opaque white is stored
                    // as -1.
                    return Color.FromArgb(int.Parse(ele.GetAttribute("Value")));
                }
            }
            // An unknown name gets a black entry added, so the next read finds it instead of
            // adding again.
            Add(name);
            return Color.Black;
        }

        private void Add(string nameC, Color color)
        {
            XmlElement root = (XmlElement)caldoc.SelectSingleNode("colors");
            XmlElement ele = caldoc.CreateElement(nameC);

            XmlAttribute elel = caldoc.CreateAttribute("Name");
            elel.Value = nameC;
            ele.Attributes.Append(elel);

            elel = caldoc.CreateAttribute("Value");
            elel.Value = color.ToArgb().ToString();
            ele.Attributes.Append(elel);

            root.AppendChild(ele);
        }

        private void Add(string name)
        {
            Add(name, Color.Black);
        }
        #region 方法
        /// <summary>
        /// An existing entry is updated in place; a name not yet present is appended as a new
        /// element.
        /// </summary>
        private void SetColor(string name, Color color)
        {
            XmlNodeList nodes = caldoc.SelectSingleNode("colors").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement ele = (XmlElement)node;
                if (ele.GetAttribute("Name") == name)
                {
                    ele.SetAttribute("Value", color.ToArgb().ToString());
                    caldoc.Save(path);
                    return;
                }
            }
            Add(name, color);
            caldoc.Save(path);
        }
        #endregion
    }
}

/*
 * Keeps four named colours in an XML file under the application base directory, reached through
 * one instance held in a static field. Each colour is an element under a colors root, with a Name
 * attribute and a Value attribute that holds the colour's ARGB integer as decimal text. The four
 * properties map to fixed keys and go through GetColor and SetColor, which scan the root's
 * children for a matching Name. Setting a colour writes the file at once, while reading a missing
 * key adds a black entry only in memory.
 */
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

        private XmlDocument doc = new XmlDocument();


        private string path = AppRunInfo.BaseDirectory + "color.xml";

        public readonly string comm = "comm";
        public readonly string commText = "commtext";
        public readonly string result = "result";
        public readonly string resultText = "resulttext";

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
            // When the file is absent, an empty colors root is written first so that the Load
            // below always has a file to read; an existing file is loaded as it is.
            if (!File.Exists(path))
            {
                XmlElement root = (XmlElement)doc.SelectSingleNode("colors");
                if(root == null){
                    root = doc.CreateElement("colors");
                    doc.AppendChild(root);
                    doc.Save(path);
                }
            }
            doc.Load(path);
        }

        /// <summary>
        /// Saves the file once more; each colour is already saved when it is set.
        /// </summary>
        ~ColorH()
        {
            doc.Save(path);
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

        /// <summary>
        /// Returns the first child whose Name matches; for example, a stored Value of "-65536"
        /// parses to opaque red. With no match, a black entry is appended in memory and black is
        /// returned, and that entry reaches the disk only through a later SetColor or the
        /// finalizer.
        /// </summary>
        private Color GetColor(string name)
        {
            XmlNodeList nodes = doc.SelectSingleNode("colors").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement ele = (XmlElement)node;
                if (ele.GetAttribute("Name") == name)
                {
                    return Color.FromArgb(int.Parse(ele.GetAttribute("Value")));
                }
            }
            Add(name);
            return Color.Black;
        }

        private void Add(string name, Color color)
        {
            XmlElement root = (XmlElement)doc.SelectSingleNode("colors");
            // The element's tag is the key itself and the Name attribute repeats it; lookups use
            // only the attribute.
            XmlElement ele = doc.CreateElement(name);

            XmlAttribute attribute = doc.CreateAttribute("Name");
            attribute.Value = name;
            ele.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("Value");
            // ToArgb packs alpha, red, green and blue into one signed int, so black is stored as
            // "-16777216".
            attribute.Value = color.ToArgb().ToString();
            ele.Attributes.Append(attribute);

            root.AppendChild(ele);
        }

        private void Add(string name)
        {
            Add(name, Color.Black);
        }
        #region 方法
        /// <summary>
        /// Updates the first matching entry, or appends a new one, and saves the whole document in
        /// either case.
        /// </summary>
        private void SetColor(string name, Color color)
        {
            XmlNodeList nodes = doc.SelectSingleNode("colors").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement ele = (XmlElement)node;
                if (ele.GetAttribute("Name") == name)
                {
                    ele.SetAttribute("Value", color.ToArgb().ToString());
                    doc.Save(path);
                    return;
                }
            }
            Add(name, color);
            doc.Save(path);
        }
        #endregion
    }
}

/*
 * Keeps one text font, its family name and size, in font.xml under the application base directory,
 * exposed through the static Instance. The file has a font root with exactly two children, family
 * name first and size second, each with Name and Value attributes, and both reading and writing
 * address them by position. The constructor rebuilds the file with defaults when it is missing or
 * not in that shape, and every set of TextFont saves the file at once.
 */
using System;
using System.IO;
using System.Xml;
using MultiLanguge.GlobalizedPropertyGrid;
using SystemTool;
using System.Drawing;

namespace DataHelper
{
    public class FontHelper : GlobalizedObject
    {
        public static readonly FontHelper Instance = new FontHelper();

        private XmlDocument doc = new XmlDocument();

        private string path = AppRunInfo.BaseDirectory + "font.xml";

        private readonly string familyName = "familyName";
        private readonly string emSize = "emSize";

        private FontHelper()
        {
            LoadFont();
        }

        public Font TextFont
        {
            set
            {
                SetFont(value);
            }
            get
            {
                return GetFont();
            }
        }

        /// <summary>
        /// Each value is written only if the element at that position still has the expected Name,
        /// but the file is saved regardless.
        /// </summary>
        private void SetFont(Font font)
        {
            XmlNodeList nodes = doc.SelectSingleNode("font").ChildNodes;
            XmlElement ele = (XmlElement)nodes[0];
            if (ele.GetAttribute("Name") == familyName)
            {
                ele.SetAttribute("Value", font.FontFamily.Name);
            }

            ele = (XmlElement)nodes[1];
            if (ele.GetAttribute("Name") == emSize)
            {
                ele.SetAttribute("Value",font.Size.ToString());
            }
            doc.Save(path);
        }

        private Font GetFont()
        {
            XmlNodeList nodes = doc.SelectSingleNode("font").ChildNodes;
                        
            // The two-argument Font constructor reads the size as points, whatever unit the font
            // passed to SetFont used.
            Font newFont =
                new Font(
                    ((XmlElement)nodes[0]).GetAttribute("Value"),
                    (float)Convert.ToDouble(((XmlElement)nodes[1]).GetAttribute("Value")));
            if (newFont != null)
            {
                return newFont;
            }
            return new Font("宋体", 12);

        }

        private void LoadFont()
        {
            if (!File.Exists(path))
            {
                CreateFontXml();
            }
            doc.Load(path);

            XmlNodeList nodes = doc.SelectSingleNode("font").ChildNodes;
            // Any file that does not have exactly two children named familyName and then emSize,
            // in that order, is replaced with the default one.
            if (nodes == null || nodes.Count != 2 || ((XmlElement)nodes[0]).GetAttribute("Name") != familyName
                || ((XmlElement)nodes[1]).GetAttribute("Name") != emSize)
            {
                File.Delete(path);
                // The loaded document is emptied first, so CreateFontXml adds the only font root.
                doc.RemoveAll();
                CreateFontXml();
                doc.Load(path);

                nodes = doc.SelectSingleNode("font").ChildNodes;
            }
        }


        private void CreateFontXml()
        {
            XmlElement ele = doc.CreateElement("font");
            doc.AppendChild(ele);

            // The defaults are the family name given here and a size of 12.
            Add(familyName, "宋体");
            Add(emSize, "12");

            doc.Save(path);
        }

        private void Add(string name,string value)
        {
            XmlElement root = (XmlElement)doc.SelectSingleNode("font");
            XmlElement ele = doc.CreateElement(name);

            XmlAttribute attribute = doc.CreateAttribute("Name");
            attribute.Value = name;
            ele.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("Value");
            attribute.Value = value;
            ele.Attributes.Append(attribute);

            root.AppendChild(ele);
        }
        /// <summary>
        /// Saves the file once more; each change to TextFont is already saved when it is set.
        /// </summary>
        ~FontHelper()
        {
            doc.Save(path);
        }
    }
}

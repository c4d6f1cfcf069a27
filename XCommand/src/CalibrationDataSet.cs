/*
 * Keeps named calibration records (name, unit, X and Y values) as "caldata" elements under a
 * "caldatas" root in one XML document, stored in data.xml in the application's base directory. One
 * static instance is created when the class is first used; its constructor loads the file and its
 * finalizer saves it back. Add, Delete and Update change the in-memory document and then call
 * DataUpdated, which writes the file and raises Updated. GetItems turns the elements back into
 * ICalibration objects, with UnitCalibration.UnitCalibrationU always first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SystemTool;
using XCalibration;

namespace XCommand
{
    public class CalibrationDataSet
    {
        /// <summary>
        /// The only instance; the private constructor means callers reach it only through
        /// CalibrationData.
        /// </summary>
        static private CalibrationDataSet cds = new CalibrationDataSet();

        public event EventHandler Updated;

        /// <summary>
        /// Every method reads and writes this one document, so it is the shared state behind all
        /// edits.
        /// </summary>
        private XmlDocument caldoc = new XmlDocument();

        private CalibrationDataSet()
        {
            Open(AppRunInfo.BaseDirectory + "data.xml");
        }
        /// <summary>
        /// Runs when the runtime finalizes the instance, not at a point the code chooses, so
        /// DataUpdated is what saves each change right away.
        /// </summary>
        ~CalibrationDataSet()
        {
            Save(AppRunInfo.BaseDirectory + "data.xml");
        }
        static public CalibrationDataSet CalibrationData { get { return cds; } }

        public void Open(string path)
        {
            // When the file is missing and the document has no root yet, an empty root is written
            // to the path first so the Load below has a file to read.
            if (!File.Exists(path))
            {
                XmlElement root = (XmlElement)caldoc.SelectSingleNode("caldatas");
                if (root == null)
                {
                    root = caldoc.CreateElement("caldatas");
                    caldoc.AppendChild(root);
                    caldoc.Save(path);
                }
            }
            caldoc.Load(path);
        }

        public void Save(string path)
        {
            caldoc.Save(path);
        }

        public List<ICalibration> GetCalidata()
        {
            List<ICalibration> calidata = new List<ICalibration>();

            using (XmlNodeReader reader = new XmlNodeReader(caldoc))
            {
                while (reader.Read())
                {
                    Console.WriteLine(reader.Value);
                }
            }

            return calidata;
        }

        /// <summary>
        /// Unit is stored as the enum's integer and the values through ToString, matching the
        /// Int32.Parse and Single.Parse calls in GetItems. The Name is not checked, so a repeated
        /// Name gives two elements, and Delete and Update only ever reach the first one in document
        /// order.
        /// </summary>
        public void Add(ICalibration Calibration)
        {
            XmlElement root = (XmlElement)caldoc.SelectSingleNode("caldatas");
            if (root == null)
            {
                root = caldoc.CreateElement("caldatas");
                caldoc.AppendChild(root);
            }
            XmlElement data = caldoc.CreateElement("caldata");

            XmlAttribute nameattr = caldoc.CreateAttribute("Name");
            nameattr.Value = Calibration.Name;
            data.Attributes.Append(nameattr);
            XmlAttribute unitattr = caldoc.CreateAttribute("Unit");
            unitattr.Value = ((int)Calibration.Unit).ToString();
            data.Attributes.Append(unitattr);
            XmlAttribute valueXattr = caldoc.CreateAttribute("ValueX");
            valueXattr.Value = Calibration.ValueX.ToString();
            data.Attributes.Append(valueXattr);
            XmlAttribute valueYattr = caldoc.CreateAttribute("ValueY");
            valueYattr.Value = Calibration.ValueY.ToString();
            data.Attributes.Append(valueYattr);

            root.AppendChild(data);
            DataUpdated();
        }

        /// <summary>
        /// Matches on the Name attribute alone and expects the root to exist and every child to be
        /// an element. It removes the first match and returns at once; if nothing matches it
        /// throws.
        /// </summary>
        public void Delete(ICalibration delCalibration)
        {
            XmlElement root = (XmlElement)caldoc.SelectSingleNode("caldatas");
            XmlNodeList nodelist = caldoc.SelectSingleNode("caldatas").ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                XmlElement data = (XmlElement)node;

                if (data.GetAttribute("Name") == delCalibration.Name)
                {
                    root.RemoveChild(node);
                    DataUpdated();
                    return;
                }
            }
            throw new Exception("No data delete");
        }

        /// <summary>
        /// Finds the first element whose Name equals the old record's Name and overwrites all four
        /// attributes, including Name, from the new record. It throws when no element matches.
        /// </summary>
        public void Update(ICalibration oldCalibration, ICalibration newCalibration)
        {
            XmlNodeList nodelist = caldoc.SelectSingleNode("caldatas").ChildNodes;
            foreach (XmlNode node in nodelist)
            {
                XmlElement data = (XmlElement)node;

                if (data.GetAttribute("Name") == oldCalibration.Name)
                {
                    data.SetAttribute("Name", newCalibration.Name);
                    data.SetAttribute("Unit", ((int)newCalibration.Unit).ToString());
                    data.SetAttribute("ValueX", newCalibration.ValueX.ToString());
                    data.SetAttribute("ValueY", newCalibration.ValueY.ToString());
                    DataUpdated();
                    return;
                }
            }
            throw new Exception("No data update");
        }

        /// <summary>
        /// The unit calibration is added before any stored entries, so the list is never empty,
        /// even when the document has no root.
        /// </summary>
        public List<ICalibration> GetItems()
        {
            List<ICalibration> source = new List<ICalibration>();

            source.Add(UnitCalibration.UnitCalibrationU);

            if (caldoc.SelectSingleNode("caldatas") != null)
            {
                XmlNodeList xnl = caldoc.SelectSingleNode("caldatas").ChildNodes;
                foreach (XmlNode node in xnl)
                {
                    XmlElement caldata = (XmlElement)node;
                    source.Add(new XCalibrationBase(caldata.GetAttribute("Name"),
                                                     (CalibrationUint)Int32.Parse(caldata.GetAttribute("Unit")),
                                                     Single.Parse(caldata.GetAttribute("ValueX")), Single.Parse(caldata.GetAttribute("ValueY"))));
                }
            }
            return source;
        }

        /// <summary>
        /// The file is written before Updated is raised, so handlers that reload data.xml already
        /// see the change. The event arguments are null.
        /// </summary>
        private void DataUpdated()
        {
            Save(AppRunInfo.BaseDirectory + "data.xml");
            if (Updated != null)
            {
                Updated(this, null);
            }
        }
    }
}

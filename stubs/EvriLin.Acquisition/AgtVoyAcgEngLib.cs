// Stand-in for the AgtVoyAcgEngLib COM interop library (the acquisition engine). It answers the
// plate information of the autosampler trays from the instrument configuration file it is given.
using System;
using System.Collections.Generic;
using System.Xml;

namespace AgtVoyAcgEngLib
{
    /// <summary>
    /// The acquisition engine interface.
    /// </summary>
    public interface IAgtVoyAcqEng
    {
        string GetPlateInfoListXML(string bstrInstrConfigPath, ref Array fieldList);
    }

    /// <summary>
    /// Reads the instrument configuration, an XML file of
    /// &lt;Field Name="Tray_Type" Value="..."/&gt; entries, and lists its trays and plates.
    /// </summary>
    public class AgtVoyAcqEng : IAgtVoyAcqEng
    {
        #region Constants

        private const string NOTRAY = "NoTray";
        private static readonly string[] TRAYS = { "Tray", "Tray2", "Tray3" };
        private static readonly string[] PLATES = { "_Wellplate", "_Wellplate2" };

        #endregion

        #region IAgtVoyAcqEng

        /// <summary>
        /// Builds a PlateInfoList with one PlateInfo node per configured plate (Name,
        /// PlateNumber P1, P2, ...) and per vial tray (Name, TrayType). Only the requested fields
        /// are read from the configuration.
        /// </summary>
        public string GetPlateInfoListXML(string bstrInstrConfigPath, ref Array fieldList)
        {
            Dictionary<string, string> config = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            XmlDocument configDoc = new XmlDocument();
            configDoc.Load(bstrInstrConfigPath);
            List<string> wanted = new List<string>();
            foreach (object field in fieldList)
            {
                wanted.Add(Convert.ToString(field));
            }
            foreach (XmlElement element in configDoc.SelectNodes("//Field"))
            {
                string name = element.GetAttribute("Name");
                if (wanted.Contains(name))
                {
                    config[name] = element.GetAttribute("Value");
                }
            }

            XmlDocument doc = new XmlDocument();
            XmlElement list = doc.CreateElement("PlateInfoList");
            doc.AppendChild(list);
            int plateNumber = 0;
            foreach (string tray in TRAYS)
            {
                string trayType = GetConfig(config, tray + "_Type");
                if (string.IsNullOrEmpty(trayType) || string.Compare(trayType, NOTRAY, true) == 0)
                {
                    continue;
                }
                if (trayType.IndexOf("Wellplate", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    foreach (string plate in PLATES)
                    {
                        string identifier = GetConfig(config, tray + plate + "_Identifier");
                        if (string.IsNullOrEmpty(identifier))
                        {
                            continue;
                        }
                        plateNumber++;
                        list.AppendChild(CreateInfo(doc, identifier, "P" + plateNumber, NOTRAY));
                    }
                }
                else
                {
                    list.AppendChild(CreateInfo(doc, trayType, string.Empty, trayType));
                }
            }
            return doc.OuterXml;
        }

        #endregion

        #region Private functions

        private static string GetConfig(Dictionary<string, string> config, string name)
        {
            string value;
            return config.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static XmlElement CreateInfo(XmlDocument doc, string name, string plateNumber, string trayType)
        {
            XmlElement info = doc.CreateElement("PlateInfo");
            info.AppendChild(CreateField(doc, "Name", name));
            if (!string.IsNullOrEmpty(plateNumber))
            {
                info.AppendChild(CreateField(doc, "PlateNumber", plateNumber));
            }
            info.AppendChild(CreateField(doc, "TrayType", trayType));
            return info;
        }

        private static XmlElement CreateField(XmlDocument doc, string name, string value)
        {
            XmlElement field = doc.CreateElement("Field");
            XmlElement nameElement = doc.CreateElement("FieldName");
            nameElement.InnerText = name;
            XmlElement valueElement = doc.CreateElement("Value");
            valueElement.InnerText = value;
            field.AppendChild(nameElement);
            field.AppendChild(valueElement);
            return field;
        }

        #endregion
    }
}

// Stand-in for the acquisition method folder (*.m) of the acquisition system: the plain XML file
// AcqMethod.xml inside the folder, defined by this stand-in:
// <AcqMethod>
//   <Polarity>Positive|Negative</Polarity> <IonSource>ESI</IonSource> <IonMode>ESI</IonMode>
//   <ScanType>MRM|DynamicMRM|MS2Scan|ProductIon|...</ScanType> <FastScan>true|false</FastScan>
//   <Transition> <CompoundName/> <PrecursorIon/> <ProductIon/> <Fragmentor/> <CollisionEnergy/>
//                <CellAcceleratorVoltage/> <RetentionTime/> <RTWindow/> </Transition> ...
// </AcqMethod>
using System;
using System.Collections.Generic;
using System.Xml;

namespace Instrument
{
    /// <summary>
    /// What an acquisition method folder holds.
    /// </summary>
    public class AcqMethodFile
    {
        #region Properties

        /// <summary>Polarity of the method: Positive or Negative.</summary>
        public string Polarity { get; set; }

        /// <summary>Name of the ion source the method was written for.</summary>
        public string IonSource { get; set; }

        /// <summary>Mode the ion source runs in.</summary>
        public string IonMode { get; set; }

        /// <summary>Scan type of the method, e.g. MRM or DynamicMRM.</summary>
        public string ScanType { get; set; }

        /// <summary>True when the method scans faster than the optimizer can measure.</summary>
        public bool FastScan { get; set; }

        /// <summary>The MRM transitions of the method, one dictionary of field values each.</summary>
        public List<Dictionary<string, string>> Transitions { get; private set; }

        #endregion

        /// <summary>
        /// Reads the method description file.
        /// </summary>
        public static AcqMethodFile Load(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;

            AcqMethodFile method = new AcqMethodFile();
            method.Polarity = Text(root, "Polarity");
            method.IonSource = Text(root, "IonSource");
            method.IonMode = Text(root, "IonMode");
            method.ScanType = Text(root, "ScanType");
            method.FastScan = string.Equals(Text(root, "FastScan"), "true", StringComparison.OrdinalIgnoreCase);
            method.Transitions = new List<Dictionary<string, string>>();
            foreach (XmlNode node in root.SelectNodes("Transition"))
            {
                Dictionary<string, string> transition = new Dictionary<string, string>();
                foreach (XmlNode field in node.ChildNodes)
                {
                    if (field.NodeType == XmlNodeType.Element)
                    {
                        transition[field.Name] = field.InnerText.Trim();
                    }
                }
                method.Transitions.Add(transition);
            }
            return method;
        }

        private static string Text(XmlElement root, string name)
        {
            XmlNode node = root.SelectSingleNode(name);
            return node == null ? "" : node.InnerText.Trim();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Instrument;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// Reads the MRM transitions of acquisition methods so that they can be imported as compounds.
    /// </summary>
    public class MethodImporter
    {
        /// <summary>
        /// Scan type of an acquisition method; SCANTYPE_OTHER for other scans or a folder that is
        /// not a method.
        /// </summary>
        public static METHOD_SCANTYPE GetMethodScanType(string methodPath)
        {
            AcqMethodFile method;
            try
            {
                method = new AcquisitionSystem().ReadMethod(methodPath);
            }
            catch (Exception)
            {
                return METHOD_SCANTYPE.SCANTYPE_OTHER;
            }
            if (string.Equals(method.ScanType, "MRM", StringComparison.OrdinalIgnoreCase))
            {
                return METHOD_SCANTYPE.SCANTYPE_MRM;
            }
            if (string.Equals(method.ScanType, "DynamicMRM", StringComparison.OrdinalIgnoreCase))
            {
                return METHOD_SCANTYPE.SCANTYPE_MRM_DYNAMIC;
            }
            return METHOD_SCANTYPE.SCANTYPE_OTHER;
        }

        /// <summary>
        /// Writes the transitions of the methods as XML, one row per transition with the method's
        /// name, polarity, ion source and mode, and returns how many there are.
        /// </summary>
        public int GetMRMTrasitionsFromMethods(List<string> methodPaths, ref string resultXml)
        {
            AcquisitionSystem acquisition = new AcquisitionSystem();
            DataTable table = new DataTable("Transition");
            foreach (string column in new string[] { "MethodName", "Polarity", "IonSource", "IonMode" })
            {
                table.Columns.Add(column);
            }
            List<AcqMethodFile> methods = new List<AcqMethodFile>();
            foreach (string methodPath in methodPaths)
            {
                AcqMethodFile method = acquisition.ReadMethod(methodPath);
                methods.Add(method);
                foreach (Dictionary<string, string> transition in method.Transitions)
                {
                    foreach (string field in transition.Keys)
                    {
                        if (!table.Columns.Contains(field))
                        {
                            table.Columns.Add(field);
                        }
                    }
                }
            }
            for (int i = 0; i < methods.Count; i++)
            {
                foreach (Dictionary<string, string> transition in methods[i].Transitions)
                {
                    DataRow row = table.NewRow();
                    row["MethodName"] = methodPaths[i];
                    row["Polarity"] = methods[i].Polarity;
                    row["IonSource"] = methods[i].IonSource;
                    row["IonMode"] = methods[i].IonMode;
                    foreach (KeyValuePair<string, string> field in transition)
                    {
                        row[field.Key] = field.Value;
                    }
                    table.Rows.Add(row);
                }
            }
            DataSet dataSet = new DataSet("Transitions");
            dataSet.Tables.Add(table);
            StringWriter writer = new StringWriter();
            dataSet.WriteXml(writer);
            resultXml = writer.ToString();
            return table.Rows.Count;
        }
    }
}

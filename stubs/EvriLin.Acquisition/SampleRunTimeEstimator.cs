// Stand-in for Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator. It estimates a
// worklist's run time from the acquisition methods of its samples.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator
{
    /// <summary>
    /// The estimator interface.
    /// </summary>
    public interface IAgtSampleRuntimeEstimator
    {
        double GetEstSampleRuntimeFromWorklist(string bstrWorklistPath);
    }

    /// <summary>
    /// Sums, over the samples of a worklist, the end of the last retention window of each
    /// sample's method (192_1.xml, minutes).
    /// </summary>
    public class SampleRunTimeEstimator : IAgtSampleRuntimeEstimator
    {
        /// <summary>
        /// Estimated run time of all samples of the worklist, in minutes.
        /// </summary>
        public double GetEstSampleRuntimeFromWorklist(string bstrWorklistPath)
        {
            AGTPICWORKLISTLib.IAgtPicWklDataManager wdm = new AGTPICWORKLISTLib.AgtPicWklDataManager();
            AGTPICWORKLISTLib.SWkl_WorklistExecutionInfo execInfo;
            wdm.Initialize();
            wdm.LoadWorklist(bstrWorklistPath, out execInfo);
            double total = 0.0;
            for (int i = 0; i < wdm.GetJobCount(0); i++)
            {
                total += GetMethodRunTime(wdm.GetJob(i).m_bstrAcqMethod);
            }
            return total;
        }

        /// <summary>
        /// Latest scheduledTime + timeWindow / 2 over the method's scan segments; 0 without a
        /// method file.
        /// </summary>
        private static double GetMethodRunTime(string methodFolder)
        {
            string file = Path.Combine(methodFolder ?? string.Empty, "192_1.xml");
            if (!File.Exists(file))
            {
                return 0.0;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            double end = 0.0;
            foreach (XmlNode segment in doc.SelectNodes("*/timeSegments/timeSegment/scanSegments/scanSegment"))
            {
                double time = double.Parse(segment.SelectSingleNode("scheduledTime").InnerText, CultureInfo.InvariantCulture);
                double window = double.Parse(segment.SelectSingleNode("timeWindow").InnerText, CultureInfo.InvariantCulture);
                end = Math.Max(end, time + window / 2.0);
            }
            return end;
        }
    }
}

// Stand-in for the AGTPICWORKLISTLib COM interop library (the acquisition worklist data manager).
// It keeps one worklist in memory, starts it from a template file and saves and loads it as an
// XML file with one Job element per sample.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace AGTPICWORKLISTLib
{
    /// <summary>
    /// Where the worklist in memory came from (the callers read none of it).
    /// </summary>
    public struct SWkl_WorklistExecutionInfo
    {
    }

    /// <summary>
    /// Summary of the jobs of a loaded worklist (the callers read none of it).
    /// </summary>
    public struct SWkl_JobInfo
    {
    }

    /// <summary>
    /// One worklist row.
    /// </summary>
    public struct SWkl_SampleInfo
    {
        public string m_bstrAcqMethod;
        public string m_bstrDataFileName;
        public string m_bstrSamplePosition;
        public string m_bstrMethodExecutionType;
        public string m_bstrBarcode;
        public string m_bstrDAMethod;
        public string m_bstrSampleType;
        public string m_bstrDescription;
        public string m_bstrLabel;
        public string m_bstrPlateCode;
        public string m_bstrPlatePosition;
        public string m_bstrRackCode;
        public string m_bstrRackPosition;
        public string m_bstrReserved1;
        public string m_bstrReserved2;
        public string m_bstrReserved3;
        public double m_dReserved4;
        public double m_dReserved5;
        public double m_dReserved6;
        public string m_bstrSampleID;
        public string m_bstrSampleName;
        public double m_dDilutionFactor;
        public double m_dEquilibrationTime;
        public double m_dInjectionVolume;
        public double m_dWeightPerVolume;
        public string m_bstrBalanceType;
        public string m_bstrCalibLevelName;
        public string m_bstrSampleGroup;
        public string m_bstrSampleInformation;
    }

    /// <summary>
    /// The worklist data manager interface.
    /// </summary>
    public interface IAgtPicWklDataManager
    {
        void Initialize();
        void LoadWorklistTemplate(string bstrTemplatePath, ref SWkl_WorklistExecutionInfo execInfo);
        void AddJob(ref SWkl_SampleInfo sampleInfo);
        void SaveWorklist(string bstrWorklistPath);
        SWkl_JobInfo LoadWorklist(string bstrWorklistPath, out SWkl_WorklistExecutionInfo execInfo);
        int GetJobCount(int nStartIndex);
        SWkl_SampleInfo GetJob(int nIndex);
    }

    /// <summary>
    /// Holds the samples of one worklist.
    /// </summary>
    public class AgtPicWklDataManager : IAgtPicWklDataManager
    {
        #region Fields

        private List<SWkl_SampleInfo> m_jobs = new List<SWkl_SampleInfo>();
        private bool m_initialized = false;

        #endregion

        #region IAgtPicWklDataManager

        /// <summary>
        /// Starts with an empty worklist.
        /// </summary>
        public void Initialize()
        {
            m_jobs.Clear();
            m_initialized = true;
        }

        /// <summary>
        /// Starts a new, empty worklist from a template file; the template must exist.
        /// </summary>
        public void LoadWorklistTemplate(string bstrTemplatePath, ref SWkl_WorklistExecutionInfo execInfo)
        {
            CheckInitialized();
            if (!File.Exists(bstrTemplatePath))
            {
                throw new FileNotFoundException("Worklist template not found: " + bstrTemplatePath);
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(bstrTemplatePath);
            m_jobs.Clear();
            execInfo = new SWkl_WorklistExecutionInfo();
        }

        /// <summary>
        /// Appends one sample row.
        /// </summary>
        public void AddJob(ref SWkl_SampleInfo sampleInfo)
        {
            CheckInitialized();
            m_jobs.Add(sampleInfo);
        }

        /// <summary>
        /// Writes every row to the worklist file.
        /// </summary>
        public void SaveWorklist(string bstrWorklistPath)
        {
            CheckInitialized();
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Worklist");
            doc.AppendChild(root);
            foreach (SWkl_SampleInfo job in m_jobs)
            {
                XmlElement element = doc.CreateElement("Job");
                foreach (System.Reflection.FieldInfo field in typeof(SWkl_SampleInfo).GetFields())
                {
                    object value = field.GetValue(job);
                    element.SetAttribute(field.Name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
                }
                root.AppendChild(element);
            }
            doc.Save(bstrWorklistPath);
        }

        /// <summary>
        /// Replaces the rows in memory by those of a worklist file.
        /// </summary>
        public SWkl_JobInfo LoadWorklist(string bstrWorklistPath, out SWkl_WorklistExecutionInfo execInfo)
        {
            CheckInitialized();
            XmlDocument doc = new XmlDocument();
            doc.Load(bstrWorklistPath);
            m_jobs.Clear();
            foreach (XmlElement element in doc.SelectNodes("/Worklist/Job"))
            {
                object job = new SWkl_SampleInfo();
                foreach (System.Reflection.FieldInfo field in typeof(SWkl_SampleInfo).GetFields())
                {
                    string text = element.GetAttribute(field.Name);
                    if (field.FieldType == typeof(double))
                    {
                        field.SetValue(job, string.IsNullOrEmpty(text) ? 0.0 : double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        field.SetValue(job, text);
                    }
                }
                m_jobs.Add((SWkl_SampleInfo)job);
            }
            execInfo = new SWkl_WorklistExecutionInfo();
            return new SWkl_JobInfo();
        }

        /// <summary>
        /// Number of rows from nStartIndex on.
        /// </summary>
        public int GetJobCount(int nStartIndex)
        {
            CheckInitialized();
            return Math.Max(0, m_jobs.Count - nStartIndex);
        }

        /// <summary>
        /// One row of the worklist in memory.
        /// </summary>
        public SWkl_SampleInfo GetJob(int nIndex)
        {
            CheckInitialized();
            return m_jobs[nIndex];
        }

        #endregion

        #region Private functions

        private void CheckInitialized()
        {
            if (!m_initialized)
            {
                throw new InvalidOperationException("The worklist data manager is not initialized.");
            }
        }

        #endregion
    }
}

// Stand-in for Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW (the study record reader
// and writer). It keeps the study fields and operations and saves them as StudyInfo.xml in the
// study folder.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW
{
    /// <summary>
    /// The study record interface.
    /// </summary>
    public interface IAgtStudyInfoRW
    {
        void CreateStudy();
        void SaveStudy(string bstrStudyFolder);
        void GetStudyXML(ref string bstrStudyXml);
        void SetStudyInfoField(string bstrName, string bstrValue);
        void AddStudyOperation(string bstrAction, string bstrInputFile, double dStartTime, double dDuration);
    }

    /// <summary>
    /// One study: named fields and a list of operations.
    /// </summary>
    public class AgtStudyInfoRW : IAgtStudyInfoRW
    {
        #region Constants

        /// <summary>
        /// File name of the study record inside the study folder.
        /// </summary>
        private const string STUDY_FILE = "StudyInfo.xml";

        #endregion

        #region Fields

        private XmlDocument m_study = null;

        #endregion

        #region IAgtStudyInfoRW

        /// <summary>
        /// Starts an empty study record.
        /// </summary>
        public void CreateStudy()
        {
            m_study = new XmlDocument();
            XmlElement root = m_study.CreateElement("Study");
            root.AppendChild(m_study.CreateElement("StudyInfo"));
            root.AppendChild(m_study.CreateElement("Operations"));
            m_study.AppendChild(root);
        }

        /// <summary>
        /// Writes the record to StudyInfo.xml in the folder, creating the folder.
        /// </summary>
        public void SaveStudy(string bstrStudyFolder)
        {
            CheckCreated();
            Directory.CreateDirectory(bstrStudyFolder);
            m_study.Save(Path.Combine(bstrStudyFolder, STUDY_FILE));
        }

        /// <summary>
        /// The record as XML text.
        /// </summary>
        public void GetStudyXML(ref string bstrStudyXml)
        {
            CheckCreated();
            bstrStudyXml = m_study.OuterXml;
        }

        /// <summary>
        /// Sets or replaces one field.
        /// </summary>
        public void SetStudyInfoField(string bstrName, string bstrValue)
        {
            CheckCreated();
            XmlNode info = m_study.DocumentElement.SelectSingleNode("StudyInfo");
            XmlElement field = (XmlElement)info.SelectSingleNode("Field[@Name='" + bstrName.Replace("'", string.Empty) + "']");
            if (field == null)
            {
                field = m_study.CreateElement("Field");
                field.SetAttribute("Name", bstrName);
                info.AppendChild(field);
            }
            field.InnerText = bstrValue ?? string.Empty;
        }

        /// <summary>
        /// Appends one operation.
        /// </summary>
        public void AddStudyOperation(string bstrAction, string bstrInputFile, double dStartTime, double dDuration)
        {
            CheckCreated();
            XmlElement operation = m_study.CreateElement("Operation");
            operation.SetAttribute("Action", bstrAction);
            operation.SetAttribute("InputFile", bstrInputFile);
            operation.SetAttribute("StartTime", dStartTime.ToString(CultureInfo.InvariantCulture));
            operation.SetAttribute("Duration", dDuration.ToString(CultureInfo.InvariantCulture));
            m_study.DocumentElement.SelectSingleNode("Operations").AppendChild(operation);
        }

        #endregion

        #region Private functions

        private void CheckCreated()
        {
            if (m_study == null)
            {
                throw new InvalidOperationException("No study has been created.");
            }
        }

        #endregion
    }
}

/*
 * Carries the main window's settings as simple properties backed by private fields, along with
 * three public dictionaries of per-method-type parameters keyed by the KEY_ constants. Clone
 * copies every field and builds new dictionaries, so edits to the clone's entries do not reach the
 * original.
 */
using System.Collections.Generic;
using System;

using System.Windows;
using System.Windows.Controls;

namespace EvriLin
{
    /// <summary>
    /// Sets main Windows parameters. 
    /// </summary>
    public class MainWindowParams : ICloneable
    {
        //Dictionary keys
        public const string KEY_METHODTYPE = "methodType";
        /// <summary>
        /// Dictionary keys; the same keys appear in more than one of the three parameter
        /// dictionaries.
        /// </summary>
        public const string KEY_TEMPLATEMETHOD = "templateMethod";
        public const string KEY_EXPORTFILE = "exportFile";
        public const string KEY_STRATEGY = "Strategy";
        public const string KEY_OPTIMIZING = "Optimizing";
        public const string KEY_MAXTRANS = "MaxTrans";
        public const string KEY_DWELLTIME = "DwellTime";
        public const string KEY_IGNNOPROTIEN = "ignoreProteins";

        //Methodtype options, strings used repeatedly in this automation, changing in future may be very helpful. 
        public const string TYPE_STANDARD = "Standard";
        /// <summary>
        /// TYPE_ values are what the dictionaries store under KEY_METHODTYPE.
        /// </summary>
        public const string TYPE_SCHEDULE = "Scheduled";
        public const string TYPE_TRIGGER = "Triggered";
        /// <summary>
        /// Used as a key only in triggerMethodParams, where it takes the place of KEY_OPTIMIZING.
        /// </summary>
        public const string KEY_PRIMARYCOUNTS = "PrimaryCount";
        /// <summary>
        /// Method folder names; OPTIMIZEMETHOD has the same text as the bridge's postMethod
        /// default.
        /// </summary>
        public const string STANDARDMETHOD = "Standard.m";
        public const string SCHEDULEMETHOD = "Scheduled.m";
        public const string OPTIMIZEMETHOD = "Optimized.m";
        public const string TRIGGERMETHOD = "Triggered.m";
        #region properties
        /// <summary>
        /// Every property simply passes its value through, with no check, so null or empty values
        /// are accepted.
        /// </summary>
        public string Title
        {
            get { return this.m_Title; }
            set { this.m_Title = value; }
        }

        public string methodType
        {
            get { return this.m_methodType; }
            set { this.m_methodType = value; }
        }

        public string methodDir
        {
            get { return this.m_methodDir; }
            set { this.m_methodDir = value; }
        }

        public string skylineDocument
        {
            get { return this.m_skylineDocument; }
            set { this.m_skylineDocument = value; }
        }

        public string templateMethod
        {
            get { return this.m_templateMethod; }
            set { this.m_templateMethod = value; }
        }

        public string projectPath
        {
            get { return this.m_projectPath; }
            set { this.m_projectPath = value; }
        }

        public string customerHome
        {
            get { return this.m_customerHome; }
            set { this.m_customerHome = value; }
        }

        public string sampleNamePrefix
        {
            get { return this.m_sampleNamePrefix; }
            set { this.m_sampleNamePrefix = value; }
        }

        public string OptsampleNamePrefix
        {
            get { return this.m_OptsampleNamePrefix; }
            set { this.m_OptsampleNamePrefix = value; }
        }

        public string samplePosition
        {
            get { return this.m_samplePosition; }
            set { this.m_samplePosition = value; }
        }

        public string OptsamplePosition
        {
            get { return this.m_OptsamplePosition; }
            set { this.m_OptsamplePosition = value; }
        }

        public bool allSampleinSamePos
        {
            get { return this.m_allSampleinSamePos; }
            set { this.m_allSampleinSamePos = value; }
        }

        public bool executeWorklist
        {
            get { return this.m_executeWorklist; }
            set { this.m_executeWorklist = value; }
        }

        public string exportMethodDir
        {
            get { return this.m_exportMethodDir; }
            set { this.m_exportMethodDir = value; }
        }

        public String ExportedMethodName
        {
            get { return this.m_ExportedMethodName; }
            set { this.m_ExportedMethodName = value; }
        }

        #endregion

        /// <summary>
        /// implement interface function
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            MainWindowParams clone = new MainWindowParams();

            // The dictionaries differ: only the standard set has DwellTime, and the trigger set
            // has PrimaryCount instead of Optimizing and stores TYPE_SCHEDULE as its method type.
            // A dictionary field set to null makes the copy constructor throw
            // ArgumentNullException.
            clone.stdMethodParams = new Dictionary<string, string>(this.stdMethodParams);
            clone.scheldMethodParams = new Dictionary<string, string>(this.scheldMethodParams);
            clone.triggerMethodParams = new Dictionary<string, string>(this.triggerMethodParams);

            clone.m_Title = this.m_Title;
            clone.m_methodType = this.m_methodType;
            clone.m_methodDir = this.m_methodDir;
            clone.m_projectPath = this.m_projectPath;
            clone.m_skylineDocument = this.m_skylineDocument;
            clone.m_templateMethod = this.m_templateMethod;
            clone.m_customerHome = this.m_customerHome;
            clone.m_allSampleinSamePos = this.m_allSampleinSamePos;
            clone.m_sampleNamePrefix = this.m_sampleNamePrefix;
            clone.m_executeWorklist = this.m_executeWorklist;
            clone.m_samplePosition = this.m_samplePosition;
            clone.m_OptsamplePosition = this.m_OptsamplePosition;
            // Reads through the property, which returns the same field value.
            clone.m_OptsampleNamePrefix = this.OptsampleNamePrefix;

            clone.m_exportMethodDir = this.m_exportMethodDir;
            clone.m_ExportedMethodName = this.m_ExportedMethodName;
            return clone;
        }

        /// <summary>
        /// Strings start as "" rather than null, so getters return empty text until they are set.
        /// </summary>
        private String m_Title = string.Empty;
        private string m_methodType = string.Empty;
        private string m_methodDir = string.Empty;
        private string m_skylineDocument = string.Empty;
        private string m_templateMethod = string.Empty;
        private string m_exportMethodDir = string.Empty;
        private string m_projectPath = string.Empty;
        private string m_customerHome = string.Empty;
        private string m_sampleNamePrefix = string.Empty;
        private string m_OptsampleNamePrefix = string.Empty;
        private string m_samplePosition = string.Empty;
        private string m_OptsamplePosition = string.Empty;
        private string m_ExportedMethodName = string.Empty;

        private bool m_allSampleinSamePos = false;
        /// <summary>
        /// Defaults to true, unlike allSampleinSamePos, which defaults to false.
        /// </summary>
        private bool m_executeWorklist = true;

        //parameters for a standard method
        public Dictionary<string, string> stdMethodParams = new Dictionary<string, string>{
                    {KEY_METHODTYPE,TYPE_STANDARD},
                    {KEY_TEMPLATEMETHOD,string.Empty},
                    {KEY_EXPORTFILE,string.Empty},
                    {KEY_STRATEGY,string.Empty},
                    {KEY_OPTIMIZING,string.Empty},
                    {KEY_MAXTRANS,string.Empty},
                    {KEY_DWELLTIME,string.Empty },
                    {KEY_IGNNOPROTIEN,string.Empty}
        };

        //parameters for schedule method
        public Dictionary<string, string> scheldMethodParams = new Dictionary<string, string>{
                    {KEY_METHODTYPE,TYPE_SCHEDULE},
                    {KEY_TEMPLATEMETHOD,string.Empty},
                    {KEY_EXPORTFILE,string.Empty},
                    {KEY_STRATEGY,string.Empty},
                    {KEY_OPTIMIZING,string.Empty},
                    {KEY_MAXTRANS,string.Empty},
                    {KEY_IGNNOPROTIEN,string.Empty}
             };

        //parameters for trigger method
        public Dictionary<string, string> triggerMethodParams = new Dictionary<string, string>{
                    {KEY_METHODTYPE,TYPE_SCHEDULE},//didn't change to TYPE_TRIGGER intendedly
                    {KEY_TEMPLATEMETHOD,string.Empty},
                    {KEY_EXPORTFILE,string.Empty},
                    {KEY_STRATEGY,string.Empty},
                    {KEY_PRIMARYCOUNTS,string.Empty},
                    {KEY_MAXTRANS,string.Empty},
                    {KEY_IGNNOPROTIEN,string.Empty}
            };
    }
}

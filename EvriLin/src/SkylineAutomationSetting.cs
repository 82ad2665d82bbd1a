/*
 * Defines the classes that XmlSerializer maps to and from the settings XML. A root element with no
 * namespace holds one SetupInfo, which in turn holds project options and a list written as
 * repeated StepSetting elements. Each value travels through a public read-write property backed by
 * a private field.
 */
namespace EvriLin {
    using System.Collections.Generic;
    using System.Xml.Serialization;


    /// <summary>
    /// AnonymousType means these types get no named schema type of their own; IsNullable=false
    /// means the root is never written as a nil element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class SkylineAutomationSetting {
        
        private SkylineAutomationSettingSetupInfo setupInfoField = null;
        
        public SkylineAutomationSetting() {
            // The serializer calls this constructor before reading elements, so a document with no
            // SetupInfo element still yields a non-null, default SetupInfo.
            this.setupInfoField = new SkylineAutomationSettingSetupInfo();
        }
        
        public SkylineAutomationSettingSetupInfo SetupInfo {
            get {
                return this.setupInfoField;
            }
            set {
                // Accepts null; a null SetupInfo is left out when serializing.
                this.setupInfoField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SkylineAutomationSettingSetupInfo {
        
        /// <summary>
        /// String fields start as null, so they are omitted from the output until they are set.
        /// </summary>
        private string projectNameField;
        
        private string projectDirectoryField;
        
        private string templateMethodNameField;
        
        /// <summary>
        /// Booleans start as false and, being value types, are always written.
        /// </summary>
        private bool useTimeStampField;
        
        private bool stepAField;
        
        private bool stepBField;
        
        private bool stepCField;
        
        private bool stepCRunWorklistField;
        
        /// <summary>
        /// Created up front so that deserializing can add items to it and new settings can be added
        /// to without a null check.
        /// </summary>
        private List<SkylineAutomationSettingSetupInfoStepSetting> stepSettingField = new List<SkylineAutomationSettingSetupInfoStepSetting>();
        
        public string ProjectName {
            get {
                return this.projectNameField;
            }
            set {
                this.projectNameField = value;
            }
        }
        
        public string ProjectDirectory {
            get {
                return this.projectDirectoryField;
            }
            set {
                this.projectDirectoryField = value;
            }
        }
        
        public string TemplateMethodName {
            get {
                return this.templateMethodNameField;
            }
            set {
                this.templateMethodNameField = value;
            }
        }
        
        public bool UseTimeStamp {
            get {
                return this.useTimeStampField;
            }
            set {
                this.useTimeStampField = value;
            }
        }
        
        public bool StepA {
            get {
                return this.stepAField;
            }
            set {
                this.stepAField = value;
            }
        }
        
        public bool StepB {
            get {
                return this.stepBField;
            }
            set {
                this.stepBField = value;
            }
        }
        
        public bool StepC {
            get {
                return this.stepCField;
            }
            set {
                this.stepCField = value;
            }
        }
        
        public bool StepCRunWorklist {
            get {
                return this.stepCRunWorklistField;
            }
            set {
                this.stepCRunWorklistField = value;
            }
        }
        
        /// <summary>
        /// Each list item becomes a sibling StepSetting element directly under SetupInfo, with no
        /// wrapping list element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("StepSetting")]
        public List<SkylineAutomationSettingSetupInfoStepSetting> StepSetting {
            get {
                return this.stepSettingField;
            }
            set {
                this.stepSettingField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SkylineAutomationSettingSetupInfoStepSetting {
        
        /// <summary>
        /// Per-step options; the string fields are null until set, and the numeric fields default
        /// to 0.
        /// </summary>
        private string stepNameField;
        
        private string methodNamePrefxField;
        
        private string sampleNamePrefxField;
        
        private string sampleStartPositionField;
        
        private bool samplesInSamePositionField;
        
        /// <summary>
        /// Stored as a plain int, with no range check.
        /// </summary>
        private int eMethodFormatField;
        
        private bool ignoreProteinField;
        
        /// <summary>
        /// Text in these int elements that is not a whole number makes Deserialize throw
        /// InvalidOperationException.
        /// </summary>
        private int maxConcurrentTansField;
        
        private string optimizeTypeField;
        
        private string methodTypeField;
        
        private int dwellTimeField;
        
        private int topAsPrimaryField;
        
        public string StepName {
            get {
                return this.stepNameField;
            }
            set {
                this.stepNameField = value;
            }
        }
        
        public string MethodNamePrefx {
            get {
                return this.methodNamePrefxField;
            }
            set {
                this.methodNamePrefxField = value;
            }
        }
        
        public string SampleNamePrefx {
            get {
                return this.sampleNamePrefxField;
            }
            set {
                this.sampleNamePrefxField = value;
            }
        }
        
        public string SampleStartPosition {
            get {
                return this.sampleStartPositionField;
            }
            set {
                this.sampleStartPositionField = value;
            }
        }
        
        public bool SamplesInSamePosition {
            get {
                return this.samplesInSamePositionField;
            }
            set {
                this.samplesInSamePositionField = value;
            }
        }
        
        public int EMethodFormat {
            get {
                return this.eMethodFormatField;
            }
            set {
                this.eMethodFormatField = value;
            }
        }
        
        public bool IgnoreProtein {
            get {
                return this.ignoreProteinField;
            }
            set {
                this.ignoreProteinField = value;
            }
        }
        
        public int MaxConcurrentTans {
            get {
                return this.maxConcurrentTansField;
            }
            set {
                this.maxConcurrentTansField = value;
            }
        }
        
        /// <summary>
        /// OptimizeType and MethodType are stored as free text; nothing here checks them against a
        /// fixed set of values.
        /// </summary>
        public string OptimizeType {
            get {
                return this.optimizeTypeField;
            }
            set {
                this.optimizeTypeField = value;
            }
        }
        
        public string MethodType {
            get {
                return this.methodTypeField;
            }
            set {
                this.methodTypeField = value;
            }
        }
        
        public int DwellTime {
            get {
                return this.dwellTimeField;
            }
            set {
                this.dwellTimeField = value;
            }
        }
        
        public int TopAsPrimary {
            get {
                return this.topAsPrimaryField;
            }
            set {
                this.topAsPrimaryField = value;
            }
        }
    }
}

/*
 * Drives one study through Skyline method export, checks on the exported methods, worklist
 * creation and study bookkeeping. ExportSkylineMethod1 must run first. It stores the
 * MainWindowParams that the later steps read and runs a Skyline export command. For non-standard
 * methods it then checks each exported .m folder's 192_1.xml against a dynamic MRM schedule and
 * raises scan settings that fall below the schedule's cycle time. CreateWorklist1 turns the method
 * folders into one sample each, creates the engine bridge on first use and writes the worklist. It
 * records operations and values in a study-info object that all Update*InSampleInfoRW methods
 * share. SubmitToStudyManager, LaunchStudyManager and IsStudyExisted go through that bridge and
 * skip their work while it does not exist.
 */
namespace EvriLin
{
    using Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.IO;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Keeps currentParams, the engine bridge and the study-info object between calls, so one
    /// instance carries one study from export to submission.
    /// </summary>
    public class CommandManager
    {
        /// <summary>
        /// Operation keys that BuildSkylineCommands compares to pick a command template; they are
        /// never passed to Skyline themselves.
        /// </summary>
        private string SKYLINE_CREATE_DATAFILEINPUT = "InputDatafile";
        private string SKYLINE_CREATE_OPTIMIZEDMETHOD = "ExportOptimizedMethod";
        private string SKYLINE_CREATE_STANDARDMETHOD = "ExportMethod";
        private string SKYLINE_CREATE_TRIGGEREDMETHOD = "ExportTriggerMethod";
        /// <summary>
        /// Set only by ExportSkylineMethod1; CreateWorklist1, CreateSkylineAutomationInfo,
        /// SubmitToStudyManager and the export and worklist helpers read it, so they need that call
        /// first.
        /// </summary>
        private MainWindowParams currentParams = null;
        /// <summary>
        /// Templates filled by string.Format in BuildSkylineCommands. {0} to {2} receive the .sky
        /// document, template method and export file after GetNormalizeParameters; later
        /// placeholders receive parameter values as given, quoted only where the template itself
        /// has quotes.
        /// </summary>
        private string exportOptimizedMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"scheduled\" --exp-strategy=\"{3}\" {4} {5} {6}";
        /// <summary>
        /// The dwell time sits at {4}, so the unquoted option values here move to {5} to {7}.
        /// </summary>
        private string exportStandardMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"standard\" --exp-strategy=\"{3}\"  --exp-dwell-time=\"{4}\" {5} {6} {7} ";
        /// <summary>
        /// The primary transition count sits at {4}; this template has no slot for the Optimizing
        /// value.
        /// </summary>
        private string exportTriggeredMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"triggered\" --exp-strategy=\"{3}\" --exp-primary-count=\"{4}\" {5} {6}";
        /// <summary>
        /// Created only by CreateWorklist1, on first use; GetTotalsWorklistSamples calls it without
        /// a null check, so it needs that call first.
        /// </summary>
        private AgtEnginesBridger engExecutor = null;
        /// <summary>
        /// Returned as is by BuildSkylineCommands, with its two placeholders left unfilled.
        /// </summary>
        private string importResultcmdLine = " --in={0} --import-file={1}";
        /// <summary>
        /// Set once in the constructor; only UpdateStudyManagerWKInformation saves to it, while the
        /// other study-info writes use the folder they are given.
        /// </summary>
        private string m_StudyPath = string.Empty;
        /// <summary>
        /// Shared study-info object. Any of the three Update*InSampleInfoRW methods creates it when
        /// null; CreateStudyFolders clears it so that a new study is started.
        /// </summary>
        private Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.IAgtStudyInfoRW pStudyInfoRW = null;
        /// <summary>
        /// Resolves the method-type names that the export, cycle-time and automation-XML code
        /// compare against.
        /// </summary>
        private System.Resources.ResourceManager ResManager = null;
        /// <summary>
        /// Cached from currentParams by ExportSkylineMethod1 for use as {0} and, for scheduled and
        /// triggered methods, {1} of the command templates.
        /// </summary>
        private string skyFileName = string.Empty;
        private string smethodPath = string.Empty;
        /// <summary>
        /// Read from the IsSimilatorMode app setting; in BuildWorklistSampleList it only gates the
        /// vial-position check block.
        /// </summary>
        private bool bSimilatorMode = false;
        /// <summary>
        /// Start vial number as text, left over from the last vial-position build.
        /// </summary>
        private string sPlate1StartWith = string.Empty;
        /// <summary>
        /// Refilled by each BuildWorklistSampleList call and handed to
        /// CreateWorklistFromSampleInfoList; a build that fails partway keeps the entries added
        /// before the error.
        /// </summary>
        private List<WKSampleInfo> wkSampleList = new List<WKSampleInfo>();

        /// <summary>
        /// Only the config value "Yes", in any letter case, turns simulator mode on; a missing or
        /// other value leaves it off.
        /// </summary>
        public CommandManager(string studyPath)
        {
            this.m_StudyPath = studyPath;
            this.ResManager = new ResourceManager("EvriLin.Properties.Resources", base.GetType().Assembly);
            string simulatorModeSetting = ConfigurationManager.AppSettings["IsSimilatorMode"];
            if (!string.IsNullOrEmpty(simulatorModeSetting) && (string.Compare(simulatorModeSetting, "Yes", true) == 0))
            {
                this.bSimilatorMode = true;
            }
        }

        /// <summary>
        /// Builds one WKSampleInfo per subfolder of currentParams.methodDir. A position starting
        /// with 'P' is a plate well that advances one column per sample. Anything else is a vial
        /// number, given bare or as the second word, that advances by one per sample. With bSamepos
        /// true every sample keeps the start position. sWkName is not read.
        /// </summary>
        private bool BuildWorklistSampleList(string userStudyDir, string sWkName, string SamplePosition, string samplePrefix, bool bSamepos)
        {
            bool isValid = true;
            bool isPlate = false;
            string path = userStudyDir;
            string methodDir = this.currentParams.methodDir;
            string pSelectedMethodPath = string.Empty;
            char plateSeparator = '-';
            char wordSeparator = ' ';
            char[] rowChars = null;
            char rowLetter = '0';
            int rowCode = 0;
            int column = 0;
            string[] positionParts = null;
            string plateName = string.Empty;
            string wellName = string.Empty;
            string lastPosition = string.Empty;
            string columnText = string.Empty;
            // This runs outside the try, so a missing method folder throws to the caller instead
            // of reaching the message box.
            string[] methodFolders = Directory.GetDirectories(methodDir);
            // Errors below are shown in a message box and not rethrown; the return value is isValid
            // as it stood.
            try
            {
                // Upper-cased once so that a row letter such as 'b' becomes 'B' before its char
                // code is taken.
                SamplePosition = SamplePosition.ToUpper();
                this.wkSampleList.Clear();
                // "P1-A5" splits into plate "P1", row 'A' (char code 65) and column 5. rowCode
                // carries the row as a char code so it can be stepped.
                if ((SamplePosition[0].CompareTo('P') == 0) || (SamplePosition[0].CompareTo('p') == 0))
                {
                    isPlate = true;
                    // Only the text on each side of the first '-' is used. A position such as "P1"
                    // with no dash throws IndexOutOfRangeException, and a non-numeric column makes
                    // int.Parse throw; the outer catch shows either.
                    positionParts = SamplePosition.Split(new char[] { plateSeparator });
                    plateName = positionParts[0].Trim();
                    wellName = positionParts[1].Trim();
                    rowChars = wellName.Substring(0, 1).ToCharArray();
                    rowCode = rowChars[0];
                    rowLetter = (char)rowCode;
                    columnText = wellName.Substring(1, wellName.Length - 1);
                    column = int.Parse(columnText);
                }
                for (int i = 0; i < methodFolders.Length; i++)
                {
                    // The sample keeps the full method folder path, and its data file is named
                    // after that folder.
                    WKSampleInfo item = new WKSampleInfo {
                        method = methodFolders[i]
                    };
                    if (methodFolders.Length == 1)
                    {
                        pSelectedMethodPath = methodFolders[i].Replace(".m", ".d");
                    }
                    else
                    {
                        pSelectedMethodPath = methodFolders[i].Replace(".m", ".d");
                    }
                    // Example: folder ...\Opt1.m with Title "Step-A" becomes data file
                    // Step-A_Opt1.d under userStudyDir.
                    pSelectedMethodPath = Path.GetFileName(pSelectedMethodPath);
                    pSelectedMethodPath = this.currentParams.Title + "_" + pSelectedMethodPath;
                    item.dataFile = Path.Combine(path, pSelectedMethodPath);
                    item.sampleName = samplePrefix;
                    if (isPlate)
                    {
                        string position = plateName + '-' + rowLetter + column;
                        item.samplePosition = position;
                        if (!bSamepos)
                        {
                            bool positionSet = false;
                            // The body always sets positionSet, so it runs at most once per sample
                            // and only serves to wrap to the next row once the column has passed
                            // 24. If the start row is already past 'P' (code 80), the body is
                            // skipped and that sample is not added.
                            while (!positionSet && (rowCode <= 80))
                            {
                                this.bSimilatorMode = true;
                                positionSet = true;
                                // Example: a start of P1-A23 with three folders gives P1-A23,
                                // P1-A24, P1-B1. The third sample arrives with column 25, above 24
                                // (0x18), so rowCode goes from 65 to 66 and column resets to 1.
                                if (column > 0x18)
                                {
                                    rowCode++;
                                    // Once rows run past 'P', the sample reuses the last assigned
                                    // position (lastPosition).
                                    if (rowCode > 80)
                                    {
                                        rowCode = 80;
                                        item.samplePosition = lastPosition;
                                    }
                                    else
                                    {
                                        column = 1;
                                        rowLetter = (char)rowCode;
                                        position = plateName + '-' + rowLetter + column;
                                        item.samplePosition = position;
                                    }
                                }
                            }
                            if (positionSet)
                            {
                                this.wkSampleList.Add(item);
                                lastPosition = item.samplePosition;
                                // The column advances only after a sample is stored, and the next
                                // sample starts from it.
                                column++;
                            }
                        }
                        else
                        {
                            // Same-position mode stores every sample at the start well, with no
                            // column or row limits applied.
                            this.wkSampleList.Add(item);
                        }
                    }
                    else
                    {
                        int result = 0;
                        isValid = true;
                        // A bare number such as "5" is the start vial. Otherwise the second
                        // space-separated word is used, so "VIAL 5" gives "5". Text without a
                        // space throws and ends the build through the outer catch.
                        if (int.TryParse(SamplePosition, out result))
                        {
                            this.sPlate1StartWith = SamplePosition;
                        }
                        else
                        {
                            positionParts = SamplePosition.Split(new char[] { wordSeparator });
                            this.sPlate1StartWith = positionParts[1].Trim();
                        }
                        if (!bSamepos)
                        {
                            // Vial numbers follow the folder index: start 5 with three folders
                            // gives Vial 5, Vial 6, Vial 7. A non-numeric start makes int.Parse
                            // throw here.
                            item.samplePosition = "Vial " + (i + int.Parse(this.sPlate1StartWith));
                        }
                        else
                        {
                            item.samplePosition = "Vial " + this.sPlate1StartWith;
                        }
                        if (!this.bSimilatorMode)
                        {
                            try
                            {
                                isValid = true;
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Validate Sample Position error on: " + SamplePosition + " " + ex.Message);
                            }
                        }
                        if (isValid)
                        {
                            this.wkSampleList.Add(item);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            return isValid;
        }

        /// <summary>
        /// Drops any cached study-info object so that UpdateParametersInSampleInfoRW creates and
        /// saves a new study in sStudyFolderName with fresh identity fields. Errors are rethrown
        /// with the method name as prefix.
        /// </summary>
        public bool CreateStudyFolders(string sStudyFolderName)
        {
            bool succeeded = true;
            try
            {
                this.pStudyInfoRW = null;
                string sProjectPath = sStudyFolderName;
                string path = Path.Combine(sProjectPath, "system\\methods");
                this.UpdateParametersInSampleInfoRW(sStudyFolderName);
            }
            catch (Exception exception)
            {
                succeeded = false;
                throw new Exception("CreateStudyFolders: " + exception.Message);
            }
            return succeeded;
        }

        /// <summary>
        /// Sums GetWorklistSamplecount over each .wkl file in sProjDir\system and returns 0 when
        /// sProjDir does not exist. If sProjDir exists but has no system folder, Directory.GetFiles
        /// throws.
        /// </summary>
        public int GetTotalsWorklistSamples(string sProjDir)
        {
            int totalSamples = 0;
            if (Directory.Exists(sProjDir))
            {
                string path = Path.Combine(sProjDir, "system");
                foreach (string worklistFile in Directory.GetFiles(path, "*.wkl"))
                {
                    int worklistSamplecount = this.engExecutor.GetWorklistSamplecount(worklistFile);
                    totalSamples += worklistSamplecount;
                }
            }
            return totalSamples;
        }

        /// <summary>
        /// Hands the samples to the engine bridge, which writes the worklist to
        /// projectPath\system\wkFileName. An empty list returns false without calling the bridge.
        /// </summary>
        private bool CreateWorklistFromSampleInfoList(string wkFileName, List<WKSampleInfo> wkSampleList)
        {
            bool succeeded = true;
            if (wkSampleList.Count < 1)
            {
                return false;
            }
            try
            {
                string sWkName = wkFileName;
                string path = Path.Combine(this.currentParams.projectPath, "system");
                path = Path.Combine(path, sWkName);
                succeeded = this.engExecutor.BuildWorklistFromWKInfoList(wkSampleList, path, this.currentParams.projectPath, this.currentParams.sampleNamePrefix);
            }
            catch (Exception exception)
            {
                succeeded = false;
                throw new Exception("CreateWorklistFromSampleInfoList: " + exception.Message);
            }
            return succeeded;
        }

        /// <summary>
        /// Writes &lt;Title&gt;.wkl for the current parameters and records it in the study info.
        /// The order is fixed: build samples, create and initialize the bridge on first use, write
        /// the worklist, then add study operations and values. A false result stops the later
        /// steps, and a thrown error is rethrown with the method name as prefix.
        /// </summary>
        public bool CreateWorklist1()
        {
            bool succeeded = true;
            string sWkName = this.currentParams.Title + ".wkl";
            try
            {
                succeeded = this.BuildWorklistSampleList(this.currentParams.projectPath, sWkName, this.currentParams.samplePosition, this.currentParams.sampleNamePrefix, this.currentParams.allSampleinSamePos);
                if (succeeded)
                {
                    if (this.engExecutor == null)
                    {
                        // Initialize runs once per bridge; later calls reuse the same initialized
                        // instance.
                        this.engExecutor = new AgtEnginesBridger(this.currentParams.customerHome);
                        this.engExecutor.Initialize();
                    }
                    succeeded = this.CreateWorklistFromSampleInfoList(sWkName, this.wkSampleList);
                    if (succeeded)
                    {
                        // Every title except "Step-C" registers both the worklist and the
                        // automation XML under the same <Title>_SkylineAutomation.XML name that
                        // CreateSkylineAutomationInfo writes. "Step-C" registers only the
                        // worklist, and only when executeWorklist is set.
                        if (!this.currentParams.Title.Equals("Step-C"))
                        {
                            string automationFile = Path.Combine(this.currentParams.projectPath, "system");
                            string automationFileName = this.currentParams.Title + "_SkylineAutomation.XML";
                            automationFile = Path.Combine(automationFile, automationFileName);
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "ACQUISITION", sWkName);
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "SKYLINEAUTOMATION", automationFile);
                        }
                        else if (this.currentParams.executeWorklist)
                        {
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "ACQUISITION", sWkName);
                        }
                        // Fixed estimate written for every title; 2.0 is stored as the text "2".
                        // PlateLocation stores the raw position text, whether plate or vial.
                        double estimatedRunTime = 2.0;
                        this.UpdateValuePairsInSampleInfoRW(this.currentParams.projectPath, "PlateLocation", this.currentParams.samplePosition);
                        this.UpdateValuePairsInSampleInfoRW(this.currentParams.projectPath, "EstimatedRunTime", estimatedRunTime.ToString());
                    }
                }
            }
            catch (Exception exception)
            {
                succeeded = false;
                throw new Exception("CreateWorklist1: " + exception.Message);
            }
            return succeeded;
        }

        /// <summary>
        /// Writes &lt;Title&gt;_SkylineAutomation.XML into projectPath\system to describe the next
        /// Skyline step. Paths come from currentParams, and the template method and export settings
        /// come from NextParams. Errors go to a message box and are not rethrown, so the caller
        /// gets no failure signal.
        /// </summary>
        public void CreateSkylineAutomationInfo(MainWindowParams NextParams)
        {
            try
            {
                string projectPath = this.currentParams.projectPath;
                string path = Path.Combine(projectPath, "system");
                string automationFileName = this.currentParams.Title + "_SkylineAutomation.XML";
                path = Path.Combine(path, automationFileName);
                XmlDocument automationDoc = new XmlDocument();
                XmlDeclaration declaration = automationDoc.CreateXmlDeclaration("1.0", null, null);
                automationDoc.AppendChild(declaration);
                XmlElement rootElement = automationDoc.CreateElement("SkylineAutmation");
                automationDoc.AppendChild(rootElement);
                XmlElement actionItemElement = automationDoc.CreateElement("ActionItem");
                XmlElement actionElement = automationDoc.CreateElement("Action");
                actionElement.InnerText = "SKYLINEAUTOMATION";
                XmlElement skylineDocumentElement = automationDoc.CreateElement("SkylineDocument");
                skylineDocumentElement.InnerText = this.currentParams.skylineDocument;
                XmlElement rootFolderElement = automationDoc.CreateElement("RootFolder");
                rootFolderElement.InnerText = projectPath;
                XmlElement worklistElement = automationDoc.CreateElement("WorklistOptimized");
                // Follows the <Title>.wkl and <Title>_<folder>.d names that CreateWorklist1 and
                // BuildWorklistSampleList produce. "Step-A*.d" is a pattern that matches files
                // such as Step-A_Opt1.d, not a single file.
                worklistElement.InnerText = this.currentParams.Title + ".wkl";
                XmlElement dataFileElement = automationDoc.CreateElement("DataFileOptimized");
                dataFileElement.InnerText = this.currentParams.Title + "*.d";
                XmlElement exportedMethodElement = automationDoc.CreateElement("ExportedMethod");
                exportedMethodElement.InnerText = this.currentParams.exportMethodDir;
                XmlElement plateTypeElement = automationDoc.CreateElement("PlateType");
                plateTypeElement.InnerText = "Plate";
                XmlElement templateMethodElement = automationDoc.CreateElement("TemplateMethod");
                templateMethodElement.InnerText = NextParams.templateMethod;
                string strategy = string.Empty;
                string ceSelection = string.Empty;
                string methodType = string.Empty;
                string primaryCount = string.Empty;
                string ignoreProteins = string.Empty;
                string maxTrans = string.Empty;
                XmlElement strategyElement = automationDoc.CreateElement("Strategy");
                XmlElement ceSelectionElement = automationDoc.CreateElement("CEselection");
                XmlElement methodTypeElement = automationDoc.CreateElement("MethodType");
                XmlElement topPrimaryElement = automationDoc.CreateElement("TopPrimary");
                XmlElement ignoreProteinElement = automationDoc.CreateElement("IgnoreProtein");
                XmlElement maxTransElement = automationDoc.CreateElement("Maxtrans");
                XmlElement dwellTimeElement = automationDoc.CreateElement("DwellTime");
                methodType = NextParams.methodType;
                // These defaults come from scheldMethodParams before the type is checked, so those
                // entries are read for every type. They stay in effect when the type matches none
                // of the three names.
                ignoreProteins = NextParams.scheldMethodParams["ignoreProteins"];
                maxTrans = NextParams.scheldMethodParams["MaxTrans"];
                // Only the standard type fills DwellTime and only the trigger type fills
                // TopPrimary; the trigger type leaves CEselection empty.
                if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_STANDARD")))
                {
                    dwellTimeElement.InnerText = NextParams.stdMethodParams["DwellTime"];
                    ceSelection = NextParams.stdMethodParams["Optimizing"];
                    strategy = NextParams.stdMethodParams["Strategy"];
                    ignoreProteins = NextParams.stdMethodParams["ignoreProteins"];
                    maxTrans = NextParams.stdMethodParams["MaxTrans"];
                }
                else if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
                {
                    ceSelection = NextParams.scheldMethodParams["Optimizing"];
                    strategy = NextParams.scheldMethodParams["Strategy"];
                    ignoreProteins = NextParams.scheldMethodParams["ignoreProteins"];
                    maxTrans = NextParams.scheldMethodParams["MaxTrans"];
                }
                else if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
                {
                    primaryCount = NextParams.triggerMethodParams["PrimaryCount"];
                    strategy = NextParams.triggerMethodParams["Strategy"];
                    ignoreProteins = NextParams.triggerMethodParams["ignoreProteins"];
                    maxTrans = NextParams.triggerMethodParams["MaxTrans"];
                }
                strategyElement.InnerText = strategy;
                ceSelectionElement.InnerText = ceSelection;
                methodTypeElement.InnerText = methodType;
                topPrimaryElement.InnerText = primaryCount;
                ignoreProteinElement.InnerText = ignoreProteins;
                maxTransElement.InnerText = maxTrans;
                // The append order is fixed and empty values still produce empty elements, so each
                // file has the same fifteen children in the same order.
                actionItemElement.AppendChild(templateMethodElement);
                actionItemElement.AppendChild(plateTypeElement);
                actionItemElement.AppendChild(dataFileElement);
                actionItemElement.AppendChild(exportedMethodElement);
                actionItemElement.AppendChild(worklistElement);
                actionItemElement.AppendChild(rootFolderElement);
                actionItemElement.AppendChild(skylineDocumentElement);
                actionItemElement.AppendChild(actionElement);
                actionItemElement.AppendChild(strategyElement);
                actionItemElement.AppendChild(ceSelectionElement);
                actionItemElement.AppendChild(methodTypeElement);
                actionItemElement.AppendChild(topPrimaryElement);
                actionItemElement.AppendChild(ignoreProteinElement);
                actionItemElement.AppendChild(maxTransElement);
                actionItemElement.AppendChild(dwellTimeElement);
                rootElement.AppendChild(actionItemElement);
                automationDoc.Save(path);
            }
            catch (Exception exception)
            {
                MessageBox.Show("CreateSkylineAutomationInfo: " + exception.Message);
            }
        }

        /// <summary>
        /// Entry point for a study step. It stores EmthodParams as currentParams and caches the
        /// Skyline document and template path for BuildSkylineCommands. UpdateMethodCycleTime runs
        /// after the export whether or not the export reported success; only a thrown error stops
        /// it, and that error is rethrown with the method name as prefix.
        /// </summary>
        public bool ExportSkylineMethod1(MainWindowParams EmthodParams)
        {
            bool succeeded = true;
            try
            {
                this.currentParams = EmthodParams;
                this.skyFileName = this.currentParams.skylineDocument;
                this.smethodPath = this.currentParams.templateMethod;
                succeeded = this.ExportSkylineMethods(this.currentParams.methodType);
                // Works on the .m folders in methodDir, which the export in the line above writes
                // into.
                this.UpdateMethodCycleTime(this.currentParams.methodType);
            }
            catch (Exception exception)
            {
                throw new Exception("ExportSkylineMethod1: " + exception.Message);
            }
            return succeeded;
        }

        /// <summary>
        /// Maps the method-type display name from resources to an operation key, then runs the
        /// built command through the shared Skyline runner. A type that matches none of the three
        /// names builds no command, runs nothing and returns true.
        /// </summary>
        private bool ExportSkylineMethods(string sType)
        {
            bool succeeded = true;
            try
            {
                string sInput = string.Empty;
                if (sType.Equals(this.ResManager.GetString("IDS_METHODTYPE_STANDARD")))
                {
                    sInput = this.BuildSkylineCommands(this.SKYLINE_CREATE_STANDARDMETHOD);
                }
                else if (sType.Equals(this.ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
                {
                    sInput = this.BuildSkylineCommands(this.SKYLINE_CREATE_OPTIMIZEDMETHOD);
                }
                else if (sType.Equals(this.ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
                {
                    sInput = this.BuildSkylineCommands(this.SKYLINE_CREATE_TRIGGEREDMETHOD);
                }
                if (!string.IsNullOrEmpty(sInput))
                {
                    SkylineRunnerAdaptor skyplineRunner = SkylineRunnerAdaptor.GetSkyplineRunner();
                    succeeded = skyplineRunner.PerformSkylineOperation(sInput);
                }
            }
            catch (Exception exception)
            {
                throw new Exception("ExportMethods: " + exception.Message);
            }
            return succeeded;
        }

        /// <summary>
        /// Fills the template for the operation from its type-specific parameter set. The standard
        /// method takes its template from stdMethodParams["templateMethod"], while scheduled and
        /// triggered use the cached smethodPath. Optimizing goes last for standard and scheduled
        /// and is not used for triggered. methodDir is created first if it is missing.
        /// </summary>
        private string BuildSkylineCommands(string operation)
        {
            string commandLine = string.Empty;
            string methodDir = this.currentParams.methodDir;
            try
            {
                if (!Directory.Exists(methodDir))
                {
                    Directory.CreateDirectory(methodDir);
                }
                if (string.Compare(operation, this.SKYLINE_CREATE_STANDARDMETHOD) == 0)
                {
                    commandLine = string.Format(this.exportStandardMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.currentParams.stdMethodParams["templateMethod"]), this.GetNormalizeParameters(this.currentParams.stdMethodParams["exportFile"]), this.currentParams.stdMethodParams["Strategy"], this.currentParams.stdMethodParams["DwellTime"], this.currentParams.stdMethodParams["ignoreProteins"], this.currentParams.stdMethodParams["MaxTrans"], this.currentParams.stdMethodParams["Optimizing"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_OPTIMIZEDMETHOD) == 0)
                {
                    commandLine = string.Format(this.exportOptimizedMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.smethodPath), this.GetNormalizeParameters(this.currentParams.scheldMethodParams["exportFile"]), this.currentParams.scheldMethodParams["Strategy"], this.currentParams.scheldMethodParams["ignoreProteins"], this.currentParams.scheldMethodParams["MaxTrans"], this.currentParams.scheldMethodParams["Optimizing"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_TRIGGEREDMETHOD) == 0)
                {
                    commandLine = string.Format(this.exportTriggeredMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.smethodPath), this.GetNormalizeParameters(this.currentParams.triggerMethodParams["exportFile"]), this.currentParams.triggerMethodParams["Strategy"], this.currentParams.triggerMethodParams["PrimaryCount"], this.currentParams.triggerMethodParams["ignoreProteins"], this.currentParams.triggerMethodParams["MaxTrans"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_DATAFILEINPUT) == 0)
                {
                    // No values are filled in for the import template.
                    commandLine = this.importResultcmdLine;
                }
            }
            catch (Exception exception)
            {
                throw new Exception("BuildSkylineCommands: " + exception.Message);
            }
            return commandLine;
        }

        /// <summary>
        /// Prepares a path argument. It trims whitespace, strips double quotes at either end, then
        /// wraps the value in quotes only when it contains a space. Example: "C:\My Data\a.sky"
        /// with quotes and a trailing space comes back with one pair of quotes, and C:\data\a.sky
        /// comes back bare. Null or empty input is returned unchanged.
        /// </summary>
        private string GetNormalizeParameters(string sInput)
        {
            try
            {
                char[] trimChars = new char[] { '"' };
                if (!string.IsNullOrEmpty(sInput))
                {
                    sInput = sInput.Trim();
                    sInput = sInput.TrimStart(trimChars);
                    sInput = sInput.TrimEnd(trimChars);
                    if (sInput.Contains(" "))
                    {
                        sInput = "\"" + sInput + "\"";
                    }
                }
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            return sInput;
        }

        /// <summary>
        /// Does nothing until CreateWorklist1 has created the engine bridge.
        /// </summary>
        public void LaunchStudyManager()
        {
            if (this.engExecutor != null)
            {
                this.engExecutor.LaunchStudyManager();
            }
        }

        /// <summary>
        /// Returns false without asking while the engine bridge does not exist.
        /// </summary>
        public bool IsStudyExisted(string sStudyName)
        {
            bool exists = false;
            if (this.engExecutor != null)
            {
                exists = this.engExecutor.IsStudyExisted(sStudyName);
            }
            return exists;
        }

        /// <summary>
        /// Reads the method folder's 192_1.xml and turns each scanElement into one transition row.
        /// Each row carries the index, scheduled time, window and polarity of its time and scan
        /// segments, with ms1LowMz as precursor and ms2LowMz as product. The rows go into a cleared
        /// DMRMScheduler, whose generated schedule gives the MaxConcurrentMRMs and CycleTime read
        /// by UpdateMethodCycleTime. A missing node makes the next access throw, and a non-numeric
        /// value makes Parse throw.
        /// </summary>
        private DMRMScheduler getDMRMScheduler(string smethod)
        {
            long elementCount = 0L;
            long timeSegmentIndex = 0L;
            long scanSegmentIndex = 0L;
            DataTable transitionTable = new DataTable();
            transitionTable.Columns.Add("timesegID", typeof(long));
            transitionTable.Columns.Add("scansegID", typeof(long));
            transitionTable.Columns.Add("compoundName", typeof(string));
            transitionTable.Columns.Add("precursorIon", typeof(double));
            transitionTable.Columns.Add("productIon", typeof(double));
            transitionTable.Columns.Add("retTime", typeof(double));
            transitionTable.Columns.Add("window", typeof(double));
            transitionTable.Columns.Add("polarity", typeof(string));
            DMRMScheduler scheduler = new DMRMScheduler();
            XmlDocument methodDoc = new XmlDocument();
            string filename = Path.Combine(smethod, "192_1.xml");
            try
            {
                methodDoc.Load(filename);
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            // Selects timeSegment elements under a timeSegments child of the root element,
            // whatever the root is named.
            XmlNodeList timeSegments = methodDoc.SelectNodes("*/timeSegments/timeSegment");
            foreach (XmlNode timeSegment in timeSegments)
            {
                string compoundName = string.Empty;
                double precursorIon = 0.0;
                double productIon = 0.0;
                double timeWindow = 0.0;
                string polarity = string.Empty;
                double retTime = 0.0;
                XmlNode valueNode = timeSegment.SelectSingleNode("index");
                timeSegmentIndex = long.Parse(valueNode.InnerText);
                XmlNode scanSegmentsNode = timeSegment.SelectSingleNode("scanSegments");
                XmlNodeList scanSegments = scanSegmentsNode.SelectNodes("scanSegment");
                foreach (XmlNode scanSegment in scanSegments)
                {
                    valueNode = scanSegment.SelectSingleNode("index");
                    scanSegmentIndex = long.Parse(valueNode.InnerText);
                    valueNode = scanSegment.SelectSingleNode("timeWindow");
                    timeWindow = double.Parse(valueNode.InnerText);
                    valueNode = scanSegment.SelectSingleNode("ionPolarity");
                    polarity = valueNode.InnerText;
                    valueNode = scanSegment.SelectSingleNode("scheduledTime");
                    retTime = double.Parse(valueNode.InnerText);
                    XmlNode scanElementsNode = scanSegment.SelectSingleNode("scanElements");
                    XmlNodeList scanElements = scanElementsNode.SelectNodes("scanElement");
                    foreach (XmlNode scanElement in scanElements)
                    {
                        DataRow newRow = transitionTable.NewRow();
                        valueNode = scanElement.SelectSingleNode("compoundName");
                        compoundName = valueNode.InnerText.ToString();
                        valueNode = scanElement.SelectSingleNode("ms1LowMz");
                        precursorIon = double.Parse(valueNode.InnerText);
                        valueNode = scanElement.SelectSingleNode("ms2LowMz");
                        productIon = double.Parse(valueNode.InnerText);
                        newRow.SetField<long>("timesegID", timeSegmentIndex);
                        newRow.SetField<long>("scansegID", scanSegmentIndex);
                        newRow.SetField<string>("compoundName", compoundName);
                        newRow.SetField<double>("precursorIon", precursorIon);
                        newRow.SetField<double>("productIon", productIon);
                        newRow.SetField<double>("retTime", retTime);
                        newRow.SetField<double>("window", timeWindow);
                        newRow.SetField<string>("polarity", polarity);
                        transitionTable.Rows.Add(newRow);
                        elementCount++;
                    }
                }
            }
            scheduler.RemoveAll();
            int addedCount = 0;
            foreach (DataRow transitionRow in transitionTable.Rows)
            {
                scheduler.AddMRM((long) transitionRow["timesegID"], (long) transitionRow["scansegID"], transitionRow["compoundName"].ToString(), (double) transitionRow["precursorIon"], (double) transitionRow["productIon"], (double) transitionRow["retTime"], (double) transitionRow["window"], transitionRow["polarity"].ToString());
                addedCount++;
            }
            scheduler.GenerateDynamicMRM();
            return scheduler;
        }

        /// <summary>
        /// Returns the next multiple of resulation strictly above num. With 10, 347 gives 340 + 10
        /// = 350, and 350 gives 360, not 350. A resulation of 0 throws DivideByZeroException.
        /// </summary>
        private int getRoundedUpNumber(int num, int resulation)
        {
            int remainder = num % resulation;
            return ((num - remainder) + resulation);
        }

        /// <summary>
        /// Counts the samples in userStudyDir\system\preWorklist, stores the count as SampleCount
        /// in the study info under currentParams.projectPath, then submits. Nothing happens while
        /// the engine bridge does not exist.
        /// </summary>
        public void SubmitToStudyManager(string userStudyDir, string preWorklist)
        {
            if (this.engExecutor != null)
            {
                string sSystemDir = Path.Combine(userStudyDir, "system");
                string sPreWklFullName = Path.Combine(sSystemDir, preWorklist);
                int samplecount = engExecutor.GetWorklistSamplecount(sPreWklFullName);
                this.UpdateValuePairsInSampleInfoRW(this.currentParams.projectPath, "SampleCount", samplecount.ToString());
                this.engExecutor.SubmitToStudyManager(userStudyDir, preWorklist);
            }
        }

        /// <summary>
        /// Skips standard methods. For other types it checks each *.m folder in methodDir against
        /// its dynamic MRM schedule, then raises scheduledSetting values in 192_1.xml that are
        /// below the schedule's cycle time.
        /// </summary>
        private void UpdateMethodCycleTime(string methodType)
        {
            bool settingRaised = false;
            string filename = string.Empty;
            if (!methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_STANDARD")))
            {
                // One XmlDocument is reused; each Load replaces its contents with the next
                // folder's file.
                XmlDocument methodDoc = new XmlDocument();
                string[] directories = Directory.GetDirectories(this.currentParams.methodDir, "*.m");
                foreach (string methodFolder in directories)
                {
                    DMRMScheduler scheduler = getDMRMScheduler(methodFolder);
                    if (scheduler.MaxConcurrentMRMs > 200)
                    {
                        // Over 200 concurrent transitions deletes the whole project folder,
                        // recursively, and throws, so later folders are not processed.
                        Directory.Delete(currentParams.projectPath, true);
                        string st1 = "The Maximum Concurrent Transitions is 200. The current Maximum Concurrent Transitions is ";
                        string st2 = st1 + scheduler.MaxConcurrentMRMs.ToString();
                        throw new Exception(st2 + ".");
                    }
                    filename = Path.Combine(methodFolder, "192_1.xml");
                    try
                    {
                        methodDoc.Load(filename);
                    }
                    catch (Exception exception)
                    {
                        throw new Exception(exception.Message);
                    }
                    XmlNodeList timeSegments = methodDoc.SelectNodes("*/timeSegments/timeSegment");
                    // Scan segments are checked in document order until the first one whose value
                    // already reaches the cycle time; that segment and all after it, across time
                    // segments, stay as they are.
                    bool keepChecking = true;
                    foreach (XmlNode timeSegment in timeSegments)
                    {
                        if (!keepChecking)
                        {
                            break;
                        }
                        XmlNode scanSegmentsNode = timeSegment.SelectSingleNode("scanSegments");
                        XmlNodeList scanSegments = scanSegmentsNode.SelectNodes("scanSegment");
                        char settingSeparator = '=';
                        foreach (XmlNode scanSegment in scanSegments)
                        {
                            if (!keepChecking)
                            {
                                break;
                            }
                            XmlNode scanElementsNode = scanSegment.SelectSingleNode("scanElements");
                            XmlNodeList scanElements = scanElementsNode.SelectNodes("scanElement");
                            XmlNode scheduledSettingNode = scanSegment.SelectSingleNode("scheduledSetting");
                            string scheduledSetting = scheduledSettingNode.InnerText;
                            // The setting is name=value. Text without '=' is passed over without
                            // ending the check, and a value that is not an integer makes int.Parse
                            // throw.
                            string[] settingParts = scheduledSetting.Split(new char[] { settingSeparator });
                            if (settingParts.Length > 1)
                            {
                                double settingValue = int.Parse(settingParts[1]);
                                if (settingValue < scheduler.CycleTime)
                                {
                                    // Example: value 300 with CycleTime 347.2; Convert.ToInt32
                                    // gives 347, getRoundedUpNumber gives 350, and the text
                                    // becomes name=350.
                                    settingValue = this.getRoundedUpNumber(Convert.ToInt32(scheduler.CycleTime), 10);
                                    scheduledSetting = settingParts[0] + "=" + settingValue.ToString();
                                    scheduledSettingNode.InnerText = scheduledSetting;
                                    settingRaised = true;
                                }
                                else
                                {
                                    keepChecking = false;
                                }
                            }
                        }
                    }
                    // settingRaised is not reset per folder, so once one value has been raised,
                    // every later folder's file is saved as well.
                    if (settingRaised)
                    {
                        methodDoc.Save(filename);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one operation for a file under sStudyFolderName\system to the shared study info and
        /// saves it, with the current Windows user name as Submitter. With no cached study-info
        /// object, a new study is created and saved first.
        /// </summary>
        private void UpdateOperationInSampleInfoRW(string sStudyFolderName, string action, string inputFile)
        {
            string path = sStudyFolderName;
            try
            {
                path = Path.Combine(path, "system");
                if (this.pStudyInfoRW == null)
                {
                    this.pStudyInfoRW = new Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.AgtStudyInfoRW();
                    this.pStudyInfoRW.CreateStudy();
                    this.pStudyInfoRW.SaveStudy(sStudyFolderName);
                }
                string userName = Environment.UserName;
                this.pStudyInfoRW.SetStudyInfoField("Submitter", userName);
                // Path.Combine returns inputFile alone when it is rooted, such as a full
                // automation file path passed by CreateWorklist1.
                this.pStudyInfoRW.AddStudyOperation(action, Path.Combine(path, inputFile), 0.0, -1.0);
                this.pStudyInfoRW.SaveStudy(sStudyFolderName);
            }
            catch (Exception exception)
            {
                throw new Exception("UpdateOperationInSampleInfoRW: " + exception.Message);
            }
        }

        /// <summary>
        /// Sets the study identity: a new braced GUID as StudyID on every call, StudyName from the
        /// last path segment and StudyPath from its parent. Example: D:\Studies\Run7 gives
        /// StudyName Run7 and StudyPath D:\Studies. A new study is created and saved first if none
        /// is cached.
        /// </summary>
        private void UpdateParametersInSampleInfoRW(string sStudyFolderName)
        {
            string sProjectPath = sStudyFolderName;
            string studyType = "Skyline";
            string studyName = Path.GetFileName(sProjectPath);
            string studyPath = Path.GetDirectoryName(sProjectPath);
            string sContents = string.Empty;
            string studyCreatorPath = string.Empty;

            if (this.pStudyInfoRW == null)
            {
                this.pStudyInfoRW = new Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.AgtStudyInfoRW();
                this.pStudyInfoRW.CreateStudy();
                this.pStudyInfoRW.SaveStudy(sStudyFolderName);
            }
            this.pStudyInfoRW.GetStudyXML(ref sContents);
            this.pStudyInfoRW.SetStudyInfoField("StudyID", "{" + Guid.NewGuid().ToString() + "}");
            this.pStudyInfoRW.SetStudyInfoField("StudyName", studyName);
            this.pStudyInfoRW.SetStudyInfoField("StudyPath", studyPath);
            this.pStudyInfoRW.SetStudyInfoField("StudyType", studyType);
            this.pStudyInfoRW.SetStudyInfoField("StudyCreatorPath", studyCreatorPath);
            this.pStudyInfoRW.SaveStudy(sStudyFolderName);
        }

        /// <summary>
        /// Sets one named field and saves at once, creating the study-info object first if needed;
        /// each call writes the study again.
        /// </summary>
        private void UpdateValuePairsInSampleInfoRW(string sStudyFolderName, string sname, string svalue)
        {
            string sProjectPath = sStudyFolderName;
            if (this.pStudyInfoRW == null)
            {
                this.pStudyInfoRW = new Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.AgtStudyInfoRW();
                this.pStudyInfoRW.CreateStudy();
                this.pStudyInfoRW.SaveStudy(sProjectPath);
            }
            this.pStudyInfoRW.SetStudyInfoField(sname, svalue);
            this.pStudyInfoRW.SaveStudy(sProjectPath);
        }

        /// <summary>
        /// Totals sample counts and estimated run times over the given worklist paths and writes
        /// them into the SampleCount and EstimatedRunTime fields that CreateWorklist1 and
        /// SubmitToStudyManager also set. It saves to the constructor's study path. An empty list
        /// or a missing study-info object writes nothing; without the engine bridge, zeros are
        /// written.
        /// </summary>
        public void UpdateStudyManagerWKInformation(List<string> wkList)
        {
            int totalSamples = 0;
            double totalRunTime = 0.0;
            string sContents = string.Empty;
            if (wkList.Count >= 1)
            {
                foreach (string worklistFile in wkList)
                {
                    if (this.engExecutor != null)
                    {
                        int sampleCount = this.engExecutor.GetWorklistSamplecount(worklistFile);
                        totalSamples += sampleCount;
                        // A worklist whose run time cannot be estimated adds nothing to the
                        // run-time total, but its samples are still counted.
                        try
                        {
                            Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator.IAgtSampleRuntimeEstimator estimator = new Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator.SampleRunTimeEstimator();
                            double runTime = estimator.GetEstSampleRuntimeFromWorklist(worklistFile);
                            totalRunTime += runTime;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                if (this.pStudyInfoRW != null)
                {
                    this.pStudyInfoRW.GetStudyXML(ref sContents);
                    this.pStudyInfoRW.SetStudyInfoField("SampleCount", totalSamples.ToString());
                    this.pStudyInfoRW.SetStudyInfoField("EstimatedRunTime", totalRunTime.ToString());
                    this.pStudyInfoRW.SaveStudy(this.m_StudyPath);
                }
            }
        }
    }
}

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
    /// Drives one study through method export, cycle-time capping, worklist building and
    /// study-record updates. Most members read currentParams, which only ExportSkylineMethod1
    /// assigns, so that call has to come first.
    /// </summary>
    public class CommandManager
    {
        private string SKYLINE_CREATE_DATAFILEINPUT = "InputDatafile";
        private string SKYLINE_CREATE_OPTIMIZEDMETHOD = "ExportOptimizedMethod";
        private string SKYLINE_CREATE_STANDARDMETHOD = "ExportMethod";
        private string SKYLINE_CREATE_TRIGGEREDMETHOD = "ExportTriggerMethod";
        private MainWindowParams currentParams = null;
        /// <summary>
        /// {0} is the document, {1} the template, {2} the export file and {3} the strategy. {4} to
        /// {6} are placed verbatim, so each must already hold its full option text or be empty.
        /// </summary>
        private string exportOptimizedMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"scheduled\" --exp-strategy=\"{3}\" {4} {5} {6}";
        /// <summary>
        /// Same layout as the scheduled template, with {4} the dwell time and {5} to {7} placed
        /// verbatim.
        /// </summary>
        private string exportStandardMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"standard\" --exp-strategy=\"{3}\"  --exp-dwell-time=\"{4}\" {5} {6} {7} ";
        /// <summary>
        /// {4} is the primary count; {5} and {6} are placed verbatim.
        /// </summary>
        private string exportTriggeredMethodcmdLine = " --in={0} --exp-method-instrument=\"Agilent 6400 Series\" --exp-template={1} --exp-file={2} --exp-method-type=\"triggered\" --exp-strategy=\"{3}\" --exp-primary-count=\"{4}\" {5} {6}";
        private AgtEnginesBridger engExecutor = null;
        /// <summary>
        /// BuildSkylineCommands returns this unformatted, so the {0} and {1} placeholders still
        /// need filling.
        /// </summary>
        private string importResultcmdLine = " --in={0} --import-file={1}";
        private string m_StudyPath = string.Empty;
        /// <summary>
        /// Shared study record. Each Update* method creates and saves it on first use, and
        /// CreateStudyFolders clears it so the next write starts a new study.
        /// </summary>
        private Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.IAgtStudyInfoRW pStudyInfoRW = null;
        private System.Resources.ResourceManager ResManager = null;
        private string skyFileName = string.Empty;
        private string smethodPath = string.Empty;
        private bool bSimilatorMode = false;
        private string sPlate1StartWith = string.Empty;
        /// <summary>
        /// Cleared at the start of every BuildWorklistSampleList call, so it holds only the latest
        /// build.
        /// </summary>
        private List<WKSampleInfo> wkSampleList = new List<WKSampleInfo>();

        public CommandManager(string studyPath)
        {
            this.m_StudyPath = studyPath;
            this.ResManager = new ResourceManager("EvriLin.Properties.Resources", base.GetType().Assembly);
            // Simulator mode is on only when the setting is "Yes" in any letter case; a missing or
            // different value leaves it off.
            string a = ConfigurationManager.AppSettings["IsSimilatorMode"];
            if (!string.IsNullOrEmpty(a) && (string.Compare(a, "Yes", true) == 0))
            {
                this.bSimilatorMode = true;
            }
        }

        /// <summary>
        /// Fills wkSampleList with one entry per subdirectory of methodDir, naming each data file
        /// after its method folder and assigning plate or vial positions. A position starting with
        /// P is a plate well such as "P1-A5". Anything else is a vial number, either bare ("5") or
        /// as the second space-separated word ("Vial 5").
        /// </summary>
        private bool BuildWorklistSampleList(string userStudyDir, string sWkName, string SamplePosition, string samplePrefix, bool bSamepos)
        {
            bool p = true;
            bool r = false;
            string path = userStudyDir;
            string str3 = this.currentParams.methodDir;
            string pSelectedMethodPath = string.Empty;
            char ch2 = '-';
            char ch3 = ' ';
            char[] chArray3 = null;
            char ch4 = '0';
            int num2 = 0;
            int num3 = 0;
            string[] strArray = null;
            string str7 = string.Empty;
            string str8 = string.Empty;
            string str9 = string.Empty;
            string str11 = string.Empty;
            // Read before the try block, so a missing methodDir throws to the caller instead of
            // reaching the message box.
            string[] strArray2 = Directory.GetDirectories(str3);
            // Errors below are shown in a message box and not rethrown; the return value is p as
            // it stood.
            try
            {
                SamplePosition = SamplePosition.ToUpper();
                this.wkSampleList.Clear();
                // "P1-A5" splits into plate "P1", row 'A' (char code 65) and column 5. num2
                // carries the row as a char code so it can be stepped.
                if ((SamplePosition[0].CompareTo('P') == 0) || (SamplePosition[0].CompareTo('p') == 0))
                {
                    r = true;
                    strArray = SamplePosition.Split(new char[] { ch2 });
                    str7 = strArray[0].Trim();
                    str8 = strArray[1].Trim();
                    chArray3 = str8.Substring(0, 1).ToCharArray();
                    num2 = chArray3[0];
                    ch4 = (char)num2;
                    str11 = str8.Substring(1, str8.Length - 1);
                    num3 = int.Parse(str11);
                }
                for (int i = 0; i < strArray2.Length; i++)
                {
                    WKSampleInfo item = new WKSampleInfo {
                        method = strArray2[i]
                    };
                    if (strArray2.Length == 1)
                    {
                        pSelectedMethodPath = strArray2[i].Replace(".m", ".d");
                    }
                    else
                    {
                        pSelectedMethodPath = strArray2[i].Replace(".m", ".d");
                    }
                    // Example: method folder "Opt1.m" with Title "Run" gives data file
                    // "Run_Opt1.d" under userStudyDir.
                    pSelectedMethodPath = Path.GetFileName(pSelectedMethodPath);
                    pSelectedMethodPath = this.currentParams.Title + "_" + pSelectedMethodPath;
                    item.dataFile = Path.Combine(path, pSelectedMethodPath);
                    item.sampleName = samplePrefix;
                    if (r)
                    {
                        string str14 = str7 + '-' + ch4 + num3;
                        item.samplePosition = str14;
                        // Positions advance one column per sample. Past column 24 (0x18) they move
                        // to column 1 of the next row, up to row 'P' (char code 80). Example:
                        // P1-A24 is followed by P1-B1.
                        if (!bSamepos)
                        {
                            bool flag2 = false;
                            while (!flag2 && (num2 <= 80))
                            {
                                this.bSimilatorMode = true;
                                flag2 = true;
                                if (num3 > 0x18)
                                {
                                    num2++;
                                    // Once rows run past 'P', the sample reuses the last assigned
                                    // position (str9).
                                    if (num2 > 80)
                                    {
                                        num2 = 80;
                                        item.samplePosition = str9;
                                    }
                                    else
                                    {
                                        num3 = 1;
                                        ch4 = (char)num2;
                                        str14 = str7 + '-' + ch4 + num3;
                                        item.samplePosition = str14;
                                    }
                                }
                            }
                            if (flag2)
                            {
                                this.wkSampleList.Add(item);
                                str9 = item.samplePosition;
                                // The column advances after the add, so the next sample starts one
                                // column further on.
                                num3++;
                            }
                        }
                        else
                        {
                            // With bSamepos, every sample keeps the starting well.
                            this.wkSampleList.Add(item);
                        }
                    }
                    else
                    {
                        int result = 0;
                        p = true;
                        // A bare number is used as the start vial. Otherwise the second
                        // space-separated word is used, which fails when there is no second word.
                        if (int.TryParse(SamplePosition, out result))
                        {
                            this.sPlate1StartWith = SamplePosition;
                        }
                        else
                        {
                            strArray = SamplePosition.Split(new char[] { ch3 });
                            this.sPlate1StartWith = strArray[1].Trim();
                        }
                        if (!bSamepos)
                        {
                            // Example: start vial 5 gives "Vial 5", "Vial 6" and so on, in
                            // directory order.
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
                                p = true;
                            }
                            catch (Exception exception2)
                            {
                                Exception ex = exception2;
                                throw new Exception("Validate Sample Position error on: " + SamplePosition + " " + ex.Message);
                            }
                        }
                        if (p)
                        {
                            this.wkSampleList.Add(item);
                        }
                    }
                }
            }
            catch (Exception exception3)
            {
                Exception exception4 = exception3;
                MessageBox.Show(exception4.Message);
            }
            return p;
        }

        /// <summary>
        /// Writes the study identity fields for a new study folder, starting from a fresh study
        /// record. Errors are rethrown with the method name prefixed.
        /// </summary>
        public bool CreateStudyFolders(string sStudyFolderName)
        {
            bool flag = true;
            try
            {
                // Dropping the previous record makes UpdateParametersInSampleInfoRW create and
                // save a new study in this folder.
                this.pStudyInfoRW = null;
                string sProjectPath = sStudyFolderName;
                string str2 = string.Empty;
                string path = Path.Combine(sProjectPath, "system\\methods");
                this.UpdateParametersInSampleInfoRW(sStudyFolderName);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                flag = false;
                throw new Exception("CreateStudyFolders: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// Sums the sample counts over every .wkl file in the project's system folder, giving 0
        /// when the project folder does not exist. engExecutor has to exist first; CreateWorklist1
        /// creates it.
        /// </summary>
        public int GetTotalsWorklistSamples(string sProjDir)
        {
            int num = 0;
            if (Directory.Exists(sProjDir))
            {
                string path = Path.Combine(sProjDir, "system");
                foreach (string str2 in Directory.GetFiles(path, "*.wkl"))
                {
                    int worklistSamplecount = this.engExecutor.GetWorklistSamplecount(str2);
                    num += worklistSamplecount;
                }
            }
            return num;
        }

        /// <summary>
        /// Writes the sample list as a worklist named wkFileName in the project's system folder. An
        /// empty list returns false without calling the engine.
        /// </summary>
        private bool CreateWorklistFromSampleInfoList(string wkFileName, List<WKSampleInfo> wkSampleList)
        {
            bool flag = true;
            if (wkSampleList.Count < 1)
            {
                return false;
            }
            try
            {
                string sWkName = wkFileName;
                string path = Path.Combine(this.currentParams.projectPath, "system");
                path = Path.Combine(path, sWkName);
                flag = this.engExecutor.BuildWorklistFromWKInfoList(wkSampleList, path, this.currentParams.projectPath, this.currentParams.sampleNamePrefix);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                flag = false;
                throw new Exception("CreateWorklistFromSampleInfoList: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// Builds the sample list, writes the worklist named after Title, and records the study
        /// operations and plate details. The engine is created on first use and reused afterwards.
        /// </summary>
        public bool CreateWorklist1()
        {
            bool flag = true;
            string sWkName = this.currentParams.Title + ".wkl";
            try
            {
                flag = this.BuildWorklistSampleList(this.currentParams.projectPath, sWkName, this.currentParams.samplePosition, this.currentParams.sampleNamePrefix, this.currentParams.allSampleinSamePos);
                if (flag)
                {
                    // The engine is started only after the list build reports true, so a false
                    // result leaves it uncreated.
                    if (this.engExecutor == null)
                    {
                        this.engExecutor = new AgtEnginesBridger(this.currentParams.customerHome);
                        this.engExecutor.Initialize();
                    }
                    flag = this.CreateWorklistFromSampleInfoList(sWkName, this.wkSampleList);
                    if (flag)
                    {
                        // Any title other than "Step-C" records both acquisition and the
                        // automation file for the next step. "Step-C" records acquisition only
                        // when executeWorklist is set.
                        if (!this.currentParams.Title.Equals("Step-C"))
                        {
                            string str2 = Path.Combine(this.currentParams.projectPath, "system");
                            // Must match the file name written by CreateSkylineAutomationInfo.
                            string str3 = this.currentParams.Title + "_SkylineAutomation.XML";
                            str2 = Path.Combine(str2, str3);
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "ACQUISITION", sWkName);
                            // When projectPath is absolute, this path is absolute too, and
                            // Path.Combine in UpdateOperationInSampleInfoRW returns an absolute
                            // second argument unchanged.
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "SKYLINEAUTOMATION", str2);
                        }
                        else if (this.currentParams.executeWorklist)
                        {
                            this.UpdateOperationInSampleInfoRW(this.currentParams.projectPath, "ACQUISITION", sWkName);
                        }
                        // EstimatedRunTime is a fixed value here; ToString on 2.0 writes "2".
                        double num = 2.0;
                        this.UpdateValuePairsInSampleInfoRW(this.currentParams.projectPath, "PlateLocation", this.currentParams.samplePosition);
                        this.UpdateValuePairsInSampleInfoRW(this.currentParams.projectPath, "EstimatedRunTime", num.ToString());
                    }
                }
            }
            catch (Exception exception3)
            {
                Exception exception = exception3;
                flag = false;
                throw new Exception("CreateWorklist1: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// Writes Title_SkylineAutomation.XML in the project's system folder, describing the next
        /// step. Paths and worklist names come from currentParams, while the template and method
        /// settings come from NextParams. Errors are shown in a message box, not thrown.
        /// </summary>
        public void CreateSkylineAutomationInfo(MainWindowParams NextParams)
        {
            try
            {
                string projectPath = this.currentParams.projectPath;
                string path = Path.Combine(projectPath, "system");
                string str3 = this.currentParams.Title + "_SkylineAutomation.XML";
                path = Path.Combine(path, str3);
                XmlDocument document1 = new XmlDocument();
                XmlDeclaration declaration = document1.CreateXmlDeclaration("1.0", null, null);
                document1.AppendChild(declaration);
                XmlElement element = document1.CreateElement("SkylineAutmation");
                document1.AppendChild(element);
                XmlElement newChild = document1.CreateElement("ActionItem");
                XmlElement element3 = document1.CreateElement("Action");
                element3.InnerText = "SKYLINEAUTOMATION";
                XmlElement element4 = document1.CreateElement("SkylineDocument");
                element4.InnerText = this.currentParams.skylineDocument;
                XmlElement element5 = document1.CreateElement("RootFolder");
                element5.InnerText = projectPath;
                XmlElement element6 = document1.CreateElement("WorklistOptimized");
                element6.InnerText = this.currentParams.Title + ".wkl";
                XmlElement element7 = document1.CreateElement("DataFileOptimized");
                element7.InnerText = this.currentParams.Title + "*.d";
                XmlElement element8 = document1.CreateElement("ExportedMethod");
                element8.InnerText = this.currentParams.exportMethodDir;
                XmlElement element9 = document1.CreateElement("PlateType");
                element9.InnerText = "Plate";
                XmlElement element10 = document1.CreateElement("TemplateMethod");
                element10.InnerText = NextParams.templateMethod;
                string str5 = string.Empty;
                string str6 = string.Empty;
                string str7 = string.Empty;
                string str8 = string.Empty;
                string str9 = string.Empty;
                string str10 = string.Empty;
                XmlElement element11 = document1.CreateElement("Strategy");
                XmlElement element12 = document1.CreateElement("CEselection");
                XmlElement element13 = document1.CreateElement("MethodType");
                XmlElement element14 = document1.CreateElement("TopPrimary");
                XmlElement element15 = document1.CreateElement("IgnoreProtein");
                XmlElement element16 = document1.CreateElement("Maxtrans");
                XmlElement element17 = document1.CreateElement("DwellTime");
                str7 = NextParams.methodType;
                // Taken from the scheduled settings first, so they remain as defaults when
                // methodType matches none of the three types.
                str9 = NextParams.scheldMethodParams["ignoreProteins"];
                str10 = NextParams.scheldMethodParams["MaxTrans"];
                if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_STANDARD")))
                {
                    // Only standard methods carry a dwell time; for other types DwellTime stays
                    // empty.
                    element17.InnerText = NextParams.stdMethodParams["DwellTime"];
                    str6 = NextParams.stdMethodParams["Optimizing"];
                    str5 = NextParams.stdMethodParams["Strategy"];
                    str9 = NextParams.stdMethodParams["ignoreProteins"];
                    str10 = NextParams.stdMethodParams["MaxTrans"];
                }
                else if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
                {
                    str6 = NextParams.scheldMethodParams["Optimizing"];
                    str5 = NextParams.scheldMethodParams["Strategy"];
                    str9 = NextParams.scheldMethodParams["ignoreProteins"];
                    str10 = NextParams.scheldMethodParams["MaxTrans"];
                }
                else if (NextParams.methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
                {
                    // Triggered methods supply no Optimizing value, so CEselection stays empty.
                    str8 = NextParams.triggerMethodParams["PrimaryCount"];
                    str5 = NextParams.triggerMethodParams["Strategy"];
                    str9 = NextParams.triggerMethodParams["ignoreProteins"];
                    str10 = NextParams.triggerMethodParams["MaxTrans"];
                }
                element11.InnerText = str5;
                element12.InnerText = str6;
                element13.InnerText = str7;
                element14.InnerText = str8;
                element15.InnerText = str9;
                element16.InnerText = str10;
                newChild.AppendChild(element10);
                newChild.AppendChild(element9);
                newChild.AppendChild(element7);
                newChild.AppendChild(element8);
                newChild.AppendChild(element6);
                newChild.AppendChild(element5);
                newChild.AppendChild(element4);
                newChild.AppendChild(element3);
                newChild.AppendChild(element11);
                newChild.AppendChild(element12);
                newChild.AppendChild(element13);
                newChild.AppendChild(element14);
                newChild.AppendChild(element15);
                newChild.AppendChild(element16);
                newChild.AppendChild(element17);
                element.AppendChild(newChild);
                document1.Save(path);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                MessageBox.Show("CreateSkylineAutomationInfo: " + exception.Message);
            }
        }

        /// <summary>
        /// Stores the parameters for all later calls, exports the methods through the external
        /// tool, then caps cycle times. Errors are rethrown with the method name prefixed.
        /// </summary>
        public bool ExportSkylineMethod1(MainWindowParams EmthodParams)
        {
            bool flag = true;
            try
            {
                this.currentParams = EmthodParams;
                this.skyFileName = this.currentParams.skylineDocument;
                this.smethodPath = this.currentParams.templateMethod;
                flag = this.ExportSkylineMethods(this.currentParams.methodType);
                // Runs after the export and works on the *.m folders found in methodDir.
                this.UpdateMethodCycleTime(this.currentParams.methodType);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                throw new Exception("ExportSkylineMethod1: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// An unrecognised method type builds no command, runs nothing and returns true.
        /// </summary>
        private bool ExportSkylineMethods(string sType)
        {
            bool flag = true;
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
                    flag = skyplineRunner.PerformSkylineOperation(sInput);
                }
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                throw new Exception("ExportMethods: " + exception.Message);
            }
            return flag;
        }

        /// <summary>
        /// Returns the argument string for one operation; an unknown operation gives an empty
        /// string.
        /// </summary>
        private string BuildSkylineCommands(string operation)
        {
            string str;
            string str2 = string.Empty;
            string methodDir = this.currentParams.methodDir;
            try
            {
                // methodDir is created before any command is built, whichever operation is asked
                // for.
                if (!Directory.Exists(methodDir))
                {
                    Directory.CreateDirectory(methodDir);
                }
                if (string.Compare(operation, this.SKYLINE_CREATE_STANDARDMETHOD) == 0)
                {
                    // Standard methods take the template from stdMethodParams, while scheduled and
                    // triggered ones use currentParams.templateMethod through smethodPath.
                    str2 = string.Format(this.exportStandardMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.currentParams.stdMethodParams["templateMethod"]), this.GetNormalizeParameters(this.currentParams.stdMethodParams["exportFile"]), this.currentParams.stdMethodParams["Strategy"], this.currentParams.stdMethodParams["DwellTime"], this.currentParams.stdMethodParams["ignoreProteins"], this.currentParams.stdMethodParams["MaxTrans"], this.currentParams.stdMethodParams["Optimizing"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_OPTIMIZEDMETHOD) == 0)
                {
                    str2 = string.Format(this.exportOptimizedMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.smethodPath), this.GetNormalizeParameters(this.currentParams.scheldMethodParams["exportFile"]), this.currentParams.scheldMethodParams["Strategy"], this.currentParams.scheldMethodParams["ignoreProteins"], this.currentParams.scheldMethodParams["MaxTrans"], this.currentParams.scheldMethodParams["Optimizing"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_TRIGGEREDMETHOD) == 0)
                {
                    str2 = string.Format(this.exportTriggeredMethodcmdLine, new object[] { this.GetNormalizeParameters(this.skyFileName), this.GetNormalizeParameters(this.smethodPath), this.GetNormalizeParameters(this.currentParams.triggerMethodParams["exportFile"]), this.currentParams.triggerMethodParams["Strategy"], this.currentParams.triggerMethodParams["PrimaryCount"], this.currentParams.triggerMethodParams["ignoreProteins"], this.currentParams.triggerMethodParams["MaxTrans"] });
                }
                else if (string.Compare(operation, this.SKYLINE_CREATE_DATAFILEINPUT) == 0)
                {
                    str2 = this.importResultcmdLine;
                }
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                throw new Exception("BuildSkylineCommands: " + exception.Message);
            }
            finally
            {
                str = str2;
            }
            return str;
        }

        /// <summary>
        /// Strips surrounding whitespace and every leading or trailing double quote, then quotes
        /// the value again only if it contains a space. Example: C:\My Data\a.sky comes back quoted
        /// once, while C:\data\a.sky comes back bare. Null or empty input is returned unchanged.
        /// </summary>
        private string GetNormalizeParameters(string sInput)
        {
            string str;
            string str2 = string.Empty;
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
            catch (Exception exception1)
            {
                throw new Exception(exception1.Message);
            }
            finally
            {
                str = sInput;
            }
            return str;
        }

        /// <summary>
        /// Does nothing until CreateWorklist1 has created the engine.
        /// </summary>
        public void LaunchStudyManager()
        {
            if (this.engExecutor != null)
            {
                this.engExecutor.LaunchStudyManager();
            }
        }

        /// <summary>
        /// Reports false while no engine exists, whatever the study name.
        /// </summary>
        public bool IsStudyExisted(string sStudyName)
        {
            bool flag = false;
            if (this.engExecutor != null)
            {
                flag = this.engExecutor.IsStudyExisted(sStudyName);
            }
            return flag;
        }

        /// <summary>
        /// Loads 192_1.xml from a method folder and flattens its time segments, scan segments and
        /// scan elements into one row per element. The scheduler then computes its layout from
        /// those rows. A missing or unreadable file throws.
        /// </summary>
        private DMRMScheduler getDMRMScheduler(string smethod)
        {
            long num = 0L;
            long num2 = 0L;
            long num3 = 0L;
            DataTable table1 = new DataTable();
            table1.Columns.Add("timesegID", typeof(long));
            table1.Columns.Add("scansegID", typeof(long));
            table1.Columns.Add("compoundName", typeof(string));
            table1.Columns.Add("precursorIon", typeof(double));
            table1.Columns.Add("productIon", typeof(double));
            table1.Columns.Add("retTime", typeof(double));
            table1.Columns.Add("window", typeof(double));
            table1.Columns.Add("polarity", typeof(string));
            DMRMScheduler scheduler = new DMRMScheduler();
            XmlDocument document = new XmlDocument();
            string filename = Path.Combine(smethod, "192_1.xml");
            try
            {
                document.Load(filename);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                throw new Exception(exception.Message);
            }
            // Every scan element shares its scan segment's time window, polarity and scheduled
            // time.
            XmlNodeList list = document.SelectNodes("*/timeSegments/timeSegment");
            foreach (XmlNode node in list)
            {
                string xpath = string.Empty;
                double num4 = 0.0;
                double num5 = 0.0;
                double num6 = 0.0;
                string str2 = string.Empty;
                double num7 = 0.0;
                XmlNode node2 = node.SelectSingleNode("index");
                num2 = long.Parse(node2.InnerText);
                XmlNode node3 = node.SelectSingleNode("scanSegments");
                XmlNodeList list2 = node3.SelectNodes("scanSegment");
                foreach (XmlNode node4 in list2)
                {
                    node2 = node4.SelectSingleNode("index");
                    num3 = long.Parse(node2.InnerText);
                    node2 = node4.SelectSingleNode("timeWindow");
                    num6 = double.Parse(node2.InnerText);
                    node2 = node4.SelectSingleNode("ionPolarity");
                    str2 = node2.InnerText;
                    node2 = node4.SelectSingleNode("scheduledTime");
                    num7 = double.Parse(node2.InnerText);
                    XmlNode node5 = node4.SelectSingleNode("scanElements");
                    XmlNodeList list3 = node5.SelectNodes("scanElement");
                    foreach (XmlNode node6 in list3)
                    {
                        DataRow row = table1.NewRow();
                        node2 = node6.SelectSingleNode("compoundName");
                        xpath = node2.InnerText.ToString();
                        node2 = node6.SelectSingleNode("ms1LowMz");
                        num4 = double.Parse(node2.InnerText);
                        node2 = node6.SelectSingleNode("ms2LowMz");
                        num5 = double.Parse(node2.InnerText);
                        row.SetField<long>("timesegID", num2);
                        row.SetField<long>("scansegID", num3);
                        row.SetField<string>("compoundName", xpath);
                        row.SetField<double>("precursorIon", num4);
                        row.SetField<double>("productIon", num5);
                        row.SetField<double>("retTime", num7);
                        row.SetField<double>("window", num6);
                        row.SetField<string>("polarity", str2);
                        table1.Rows.Add(row);
                        num++;
                    }
                }
            }
            scheduler.RemoveAll();
            int num8 = 0;
            foreach (DataRow row2 in table1.Rows)
            {
                scheduler.AddMRM((long) row2["timesegID"], (long) row2["scansegID"], row2["compoundName"].ToString(), (double) row2["precursorIon"], (double) row2["productIon"], (double) row2["retTime"], (double) row2["window"], row2["polarity"].ToString());
                num8++;
            }
            // UpdateMethodCycleTime reads MaxConcurrentMRMs and CycleTime after this call.
            scheduler.GenerateDynamicMRM();
            return scheduler;
        }

        /// <summary>
        /// Rounds up to the next multiple of resulation, adding a full step even to exact
        /// multiples. Example: 487 with 10 gives 490, and 490 gives 500. A resulation of 0 throws
        /// DivideByZeroException.
        /// </summary>
        private int getRoundedUpNumber(int num, int resulation)
        {
            int num2 = 0;
            int num3 = resulation;
            int num4 = num;
            int num5 = num4 % num3;
            return ((num4 - num5) + num3);
        }

        /// <summary>
        /// Records the pre-worklist sample count in the study before handing the study over. Does
        /// nothing while no engine exists.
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
        /// For scheduled and triggered methods, checks each *.m folder in methodDir and raises any
        /// scheduledSetting value below the computed cycle time. Standard methods are left
        /// untouched.
        /// </summary>
        private void UpdateMethodCycleTime(string methodType)
        {
            bool flag = false;
            string filename = string.Empty;
            if (!methodType.Equals(this.ResManager.GetString("IDS_METHODTYPE_STANDARD")))
            {
                XmlDocument document = new XmlDocument();
                string[] directories = Directory.GetDirectories(this.currentParams.methodDir, "*.m");
                foreach (string str3 in directories)
                {
                    DMRMScheduler scheduler = getDMRMScheduler(str3);
                    // More than 200 concurrent transitions deletes the whole project folder,
                    // recursively, before the error is thrown.
                    if (scheduler.MaxConcurrentMRMs > 200)
                    {
                        Directory.Delete(currentParams.projectPath, true);
                        string st1 = "The Maximum Concurrent Transitions is 200. The current Maximum Concurrent Transitions is ";
                        string st2 = st1 + scheduler.MaxConcurrentMRMs.ToString();
                        throw new Exception(st2 + ".");
                    }
                    filename = Path.Combine(str3, "192_1.xml");
                    try
                    {
                        document.Load(filename);
                    }
                    catch (Exception exception1)
                    {
                        Exception exception = exception1;
                        throw new Exception(exception.Message);
                    }
                    XmlNodeList list = document.SelectNodes("*/timeSegments/timeSegment");
                    bool flag2 = true;
                    foreach (XmlNode node in list)
                    {
                        if (!flag2)
                        {
                            break;
                        }
                        XmlNode node2 = node.SelectSingleNode("scanSegments");
                        XmlNodeList list2 = node2.SelectNodes("scanSegment");
                        char ch = '=';
                        foreach (XmlNode node3 in list2)
                        {
                            if (!flag2)
                            {
                                break;
                            }
                            XmlNode node4 = node3.SelectSingleNode("scanElements");
                            XmlNodeList list3 = node4.SelectNodes("scanElement");
                            XmlNode node5 = node3.SelectSingleNode("scheduledSetting");
                            string str5 = node5.InnerText;
                            // Settings have the form "name=value". Ones without '=' are skipped,
                            // and a value that is not a whole number throws FormatException.
                            string[] strArray = str5.Split(new char[] { ch });
                            if (strArray.Length > 1)
                            {
                                double num = int.Parse(strArray[1]);
                                if (num < scheduler.CycleTime)
                                {
                                    // Example: a cycle time of 487.3 converts to 487 and is
                                    // written as 490.
                                    num = this.getRoundedUpNumber(Convert.ToInt32(scheduler.CycleTime), 10);
                                    str5 = strArray[0] + "=" + num.ToString();
                                    node5.InnerText = str5;
                                    flag = true;
                                }
                                else
                                {
                                    // The first value at or above the cycle time stops the scan of
                                    // this method's remaining segments.
                                    flag2 = false;
                                }
                            }
                        }
                    }
                    // Saved only once some setting has been raised.
                    if (flag)
                    {
                        document.Save(filename);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one operation to the study record and saves it at once, creating the study first if
        /// needed. Submitter is set to the current Windows user on every call. inputFile is
        /// resolved against the study's system folder, but an absolute inputFile is kept as given.
        /// </summary>
        private void UpdateOperationInSampleInfoRW(string sStudyFolderName, string action, string inputFile)
        {
            string path = sStudyFolderName;
            try
            {
                path = Path.Combine(path, "system");
                string str2 = string.Empty;
                string str3 = string.Empty;
                if (this.pStudyInfoRW == null)
                {
                    // A new study is saved into the folder before anything is added to it.
                    this.pStudyInfoRW = new Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.AgtStudyInfoRW();
                    this.pStudyInfoRW.CreateStudy();
                    this.pStudyInfoRW.SaveStudy(sStudyFolderName);
                }
                string userName = Environment.UserName;
                this.pStudyInfoRW.SetStudyInfoField("Submitter", userName);
                this.pStudyInfoRW.AddStudyOperation(action, Path.Combine(path, inputFile), 0.0, -1.0);
                this.pStudyInfoRW.SaveStudy(sStudyFolderName);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                throw new Exception("UpdateOperationInSampleInfoRW: " + exception.Message);
            }
        }

        /// <summary>
        /// Writes the study identity fields, splitting the folder path into name and parent.
        /// Example: C:\Studies\Run1 gives StudyName "Run1" and StudyPath "C:\Studies"; with a
        /// trailing backslash, StudyName would be empty. Every call stamps a new StudyID.
        /// </summary>
        private void UpdateParametersInSampleInfoRW(string sStudyFolderName)
        {
            string sProjectPath = sStudyFolderName;
            string str2 = "Skyline";
            string str3 = Path.GetFileName(sProjectPath);
            string str4 = Path.GetDirectoryName(sProjectPath);
            string sContents = string.Empty;
            string str6 = string.Empty;

            if (this.pStudyInfoRW == null)
            {
                this.pStudyInfoRW = new Agilent.MassSpectrometry.LCMSAcquisition.AgtStudyInfoRW.AgtStudyInfoRW();
                this.pStudyInfoRW.CreateStudy();
                this.pStudyInfoRW.SaveStudy(sStudyFolderName);
            }
            this.pStudyInfoRW.GetStudyXML(ref sContents);
            this.pStudyInfoRW.SetStudyInfoField("StudyID", "{" + Guid.NewGuid().ToString() + "}");
            this.pStudyInfoRW.SetStudyInfoField("StudyName", str3);
            this.pStudyInfoRW.SetStudyInfoField("StudyPath", str4);
            this.pStudyInfoRW.SetStudyInfoField("StudyType", str2);
            this.pStudyInfoRW.SetStudyInfoField("StudyCreatorPath", str6);
            this.pStudyInfoRW.SaveStudy(sStudyFolderName);
        }

        /// <summary>
        /// Sets one study field and saves immediately, creating the study first if needed.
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
        /// Totals sample counts and estimated run times over the given worklists and writes both to
        /// the study at m_StudyPath. An empty list changes nothing, and nothing is written until a
        /// study record exists.
        /// </summary>
        public void UpdateStudyManagerWKInformation(List<string> wkList)
        {
            int num = 0;
            double num2 = 0.0;
            string sContents = string.Empty;
            if (wkList.Count >= 1)
            {
                foreach (string str2 in wkList)
                {
                    // Without an engine no worklist is counted, so both totals are written as
                    // zero.
                    if (this.engExecutor != null)
                    {
                        int num3 = this.engExecutor.GetWorklistSamplecount(str2);
                        num += num3;
                        // A worklist whose run time cannot be estimated still adds its sample
                        // count, just no run time.
                        try
                        {
                            Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator.IAgtSampleRuntimeEstimator estimator = new Agilent.MassSpectrometry.LCMSAcquisition.SampleRunTimeEstimator.SampleRunTimeEstimator();
                            double num5 = estimator.GetEstSampleRuntimeFromWorklist(str2);
                            num2 += num5;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                if (this.pStudyInfoRW != null)
                {
                    this.pStudyInfoRW.GetStudyXML(ref sContents);
                    this.pStudyInfoRW.SetStudyInfoField("SampleCount", num.ToString());
                    this.pStudyInfoRW.SetStudyInfoField("EstimatedRunTime", num2.ToString());
                    // Saved to the path given to the constructor, not to
                    // currentParams.projectPath.
                    this.pStudyInfoRW.SaveStudy(this.m_StudyPath);
                }
            }
        }
    }
}

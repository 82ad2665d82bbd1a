/*
 * Wraps the engines handed out by an engine launcher (acquisition, worklist and study) so the
 * application can build acquisition worklists, read the tray and plate layout, and queue studies.
 * Initialize must run first: it starts the engines and stores them in fields, takes the worklist
 * data manager from the worklist engine, and loads the default template into that manager. The
 * worklist builders turn method folders or caller-supplied sample descriptions into the shared
 * wkSampleList and hand it to the data manager to save. For studies, LaunchStudyManager sets a
 * static flag, SubmitToStudyManager adds a study directory, and StartStudyRun starts the queue
 * only when that flag is set. Public methods rethrow failures as a plain Exception whose message
 * starts with the method name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

/// <summary>
/// Bridge class to get access to Acq engine, worklistEng, pic engine and studyEng api.
/// 
/// </summary>
namespace EvriLin
{
    public partial class AgtEnginesBridger : IAgtEnginesBridger
    {
        #region For showWindows API
        /// <summary>
        /// Win32 constants for window placement and show state; the ShowWindow calls in
        /// LaunchStudyManager pass the SW_ values as nCmdShow.
        /// </summary>
        const int HWND_TOPMOST = -1;
        const int SWP_NOSIZE = 0x0001;
        const int SWP_NOMOVE = 0x0002;
        const int SWP_SHOWWINDOW = 0x0040;
        const int SW_NORMAL = 1;
        const int SW_SHOW = 5;
        const int SW_MINIMIZE = 6;
        const int SW_RESTORE = 9;

        /// <summary>
        /// The window handle is passed as a 32-bit int, so the caller narrows
        /// Process.MainWindowHandle with ToInt32 before the call.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ShowWindow(int hwnd, int nCmdShow);
        #endregion

        //plate info xml field names
        const string NAME = "Name";
        /// <summary>
        /// PLATENUM and TRAYTYPE are the field labels HasWantedField looks for, VALUE is the child
        /// element whose text is read, and NOTRAY is the tray type that GetPlateAssignMentList
        /// skips; every comparison ignores case.
        /// </summary>
        const string PLATENUM = "PlateNumber";
        const string VALUE = "Value";
        const string NOTRAY = "NoTray";
        const string TRAYTYPE = "TrayType";

        /// <summary>
        /// Allocated on the study engine in SetAcqWKEngines and freed by StartStudyRun once the
        /// queue has been started, so the engine object stays reachable in between.
        /// </summary>
        private System.Runtime.InteropServices.GCHandle studyHandle;

        /// <summary>
        /// Filled by reference when the template is loaded, and overwritten by the out parameter
        /// each time GetWorklistSamplecount loads a worklist file.
        /// </summary>
        private AGTPICWORKLISTLib.SWkl_WorklistExecutionInfo wklExecInfo;

        /// <summary>
        /// These engines stay null until Initialize runs, and also stay null if the launcher
        /// returns an object that is not of the expected type, because the assignment uses an "as"
        /// cast.
        /// </summary>
        private AgtVoyAcgEngLib.AgtVoyAcqEng m_AcqEng = null;
        private AgtVoyWklsEngLib.AgtVoyWklsEng m_WklsEng = null;
        private AgtStudyEngLib.AgtStudyEng m_studyEng = null;

        /// <summary>
        /// Comes from the worklist engine in SetWorklistWDM; the worklist builders call it without
        /// a null check, so they depend on Initialize having succeeded.
        /// </summary>
        private AGTPICWORKLISTLib.AgtPicWklDataManager m_WDM = null;

        /// <summary>
        /// BuildWorklistFromWKInfoList stores the caller's list object itself here, so changes the
        /// caller makes to that list afterwards change GetPreWorklistSampleCount.
        /// </summary>
        List<WKSampleInfo> wkSampleList = new List<WKSampleInfo>();//the preacquisition worklist

        /// <summary>
        /// Base folder for both the instrument configuration path in GetPlateXml and the worklist
        /// template path in SetWorklistUI.
        /// </summary>
        string customerHome = string.Empty;
        /// <summary>
        /// Replaced by each build call; data file paths for BuildPreWorklist are built under it.
        /// </summary>
        string studyDir = string.Empty;

        string postWorklistName = string.Empty;
        string postMethod = "Optimized.m";
        /// <summary>
        /// GetPlateAssignMentList clears and returns this same instance, so a list a caller got
        /// earlier is emptied and refilled by the next call.
        /// </summary>
        List<String> plateList = new List<string>();
        /// <summary>
        /// Static, so it is shared by every instance; LaunchStudyManager sets it, and StartStudyRun
        /// checks it before starting the queue.
        /// </summary>
        private static bool bStudyLaunched = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="cusHome">customerHome</param>
        public AgtEnginesBridger(string cusHome)
        {
            // Only stores the path; no engine work happens until Initialize.
            customerHome = cusHome;
        }

        /// <summary>
        /// set workList engine, WDM, UI objects.
        /// </summary>
        public void Initialize()
        {
            // The order matters: the data manager is obtained from the worklist engine, and the
            // template is loaded into the data manager. If no worklist engine came back, m_WDM
            // stays null and the template load fails, which surfaces as "Initialize:
            // SetWorklistUI: ...".
            try
            {
                //Gets objects that used in optimization, including Acq,WLS, study engines
                SetAcqWKEngines();
                //Sets WorklistDataManager
                SetWorklistWDM();
                SetWorklistUI();
            }
            catch (Exception ex)
            {
                // Messages nest, for example "Initialize: SetAcqWKEngines: <COM error>"; no inner
                // exception is attached, so only the text of the original error survives.
                throw new Exception("Initialize: " + ex.Message);
            }
        }
       

        /// <summary>
        /// Used to build optimize worklist
        /// </summary> 
        /// <param name="wkinfolist">worklist info</param>
        /// <param name="worklistName">worklist name</param>
        /// <param name="userStudyDir"> studydir</param>
        /// <param name="samplePrefix">optimized sample prefix</param>
        /// <returns></returns>
        public bool BuildWorklistFromWKInfoList(List<WKSampleInfo> wkinfolist, string worklistName,
            string userStudyDir,string samplePrefix)
        {
            // A null list throws at the Count check below, before the try block, so that exception
            // carries no prefix; an empty list returns false and leaves studyDir unchanged.
            bool isSuccess = true;

            if (wkinfolist.Count < 1)
                return false;

            try
            {
                studyDir = userStudyDir;

                if (wkinfolist.Count > 0)
                {
                    wkSampleList = wkinfolist;
                    // The worklist is saved under worklistName exactly as given, whereas
                    // BuildPreWorklist prefixes studyDir\system.
                    AddSmaplesInWDM(wkinfolist, m_WDM, worklistName);
                    ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).SaveWorklist(worklistName);
                }
                else
                    isSuccess = false;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildWorklistFromWKInfoList: " + ex.Message);
            }

            return isSuccess;
        }

        /// <summary>
        /// Builds one sample for each subdirectory of studyDir\system\methods, saves the worklist
        /// as studyDir\system\sWkName, and returns false when that folder has no subdirectories. A
        /// missing methods folder makes GetDirectories throw, which reaches the caller as
        /// "BuildPreWorklist: ...".
        /// </summary>
        public bool BuildPreWorklist(string userStudyDir, string sWkName,
            string sPlate1Name, string sPlate1StartWith, string samplePrefix,bool bSamepos)
        {
            bool bSamePlate = true;
            bool isSuccess = true;

            try
            {
                studyDir = userStudyDir;
                //read all methods in methodefolder to build worklist
                //Use the name of each method as the DataFile name, and the prefix from UI as the Sample name
                string methodFoder = System.IO.Path.Combine(studyDir, "system\\methods");
                // The directories are not sorted, so the order GetDirectories returns decides
                // which sample gets which position offset i.
                string[] files = System.IO.Directory.GetDirectories(methodFoder);

                string dataName = string.Empty;

                string worklistSample = string.Empty;

                // A plate name containing an upper-case "P" selects plate mode, where the start
                // position is a row letter followed by a number; for example "A3" gives
                // worklistSample "3". Any other name selects vial mode, where the whole start text
                // must be a number.
                if (sPlate1Name.Contains("P"))
                {
                    worklistSample = sPlate1StartWith.Substring(1);
                }
                else
                {
                    worklistSample = sPlate1StartWith;
                    bSamePlate = false;
                }


                // Earlier samples are discarded, so each call replaces the list that
                // GetPreWorklistSampleCount reports.
                this.wkSampleList.Clear();

                for (int i = 0; i < files.Length; i++)
                {
                    WKSampleInfo sampleInfo;

                    sampleInfo.method = files[i];

                    // Every ".m" in the path becomes ".d", and then only the last segment is kept.
                    // For example, "C:\S\system\methods\Standard.m" becomes "Standard.d", which is
                    // then placed under studyDir as "C:\S\Standard.d".
                    if (files.Length == 1)
                        dataName = files[i].Replace(".m", ".d");
                    else
                        dataName = files[i].Replace(".m", ".d");

                    dataName = System.IO.Path.GetFileName(dataName);
                    sampleInfo.dataFile = System.IO.Path.Combine(studyDir, dataName);

                    // Every sample gets the same name, the prefix itself, with no counter.
                    sampleInfo.sampleName = samplePrefix;

                    if (bSamePlate)
                    {
                        // Only the number advances and the row letter stays the same. With plate
                        // "P1" and start "A3", samples 0, 1 and 2 get "P1-A3", "P1-A4" and
                        // "P1-A5"; a non-numeric remainder makes int.Parse throw, and the catch
                        // wraps the error.
                        if (bSamepos == false)
                        {
                            //plate mode, not same pos mode 
                            sampleInfo.samplePosition = sPlate1Name + "-" + sPlate1StartWith[0] + (i + (int.Parse(worklistSample))).ToString();
                        }
                        else
                        {
                            //plate mode, same pos mode
                            sampleInfo.samplePosition = sPlate1Name + "-" + sPlate1StartWith;
                        }

                    }
                    else
                    {
                        // With start "5", the vial numbers run "Vial 5", "Vial 6", and so on; in
                        // same-position mode every sample gets "Vial 5".
                        if (bSamepos == false)
                        {
                            //vial, not same pos mode
                            sampleInfo.samplePosition = "Vial " + (i + (int.Parse(sPlate1StartWith))).ToString();
                        }
                        else
                        {
                            //vial, same pos mode
                            sampleInfo.samplePosition = "Vial " + (sPlate1StartWith).ToString();
                        }
                    }

                    this.wkSampleList.Add(sampleInfo);
                }

                if (this.wkSampleList.Count > 0)
                {
                    AddSmaplesInWDM(this.wkSampleList, m_WDM, sWkName);
                    // SubmitToStudyManager builds this same studyDir\system\name path.
                    string tempworklistPath = System.IO.Path.Combine(studyDir, "system");
                    ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).SaveWorklist(System.IO.Path.Combine(tempworklistPath, sWkName));
                }
                else
                    isSuccess = false;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildPreWorklist: " + ex.Message);
            }

            return isSuccess;
        }


        /// <summary>
        /// get sample count from worklist
        /// </summary>
        /// <returns></returns>
        public int GetPreWorklistSampleCount()
        {
            // Counts the samples of the most recent build, or of the list assigned by
            // BuildWorklistFromWKInfoList, not the samples of a saved file.
            int nSampleCount = 0;
            nSampleCount = this.wkSampleList.Count;

            return nSampleCount;
        }

        /// <summary>
        /// get saved worklist sample number
        /// </summary>
        /// <param name="wkFileName"></param>
        /// <returns></returns>
        public int GetWorklistSamplecount(string wkFileName)
        {
            // Returns 0 when there is no data manager. Otherwise loading replaces what the manager
            // holds and overwrites wklExecInfo, and the count comes from GetJobCount(0) after the
            // load.
            int wkSampleCount = 0;

            if (m_WDM != null)
            {
                AGTPICWORKLISTLib.SWkl_JobInfo jobInfo = ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).LoadWorklist(wkFileName, out wklExecInfo);

                //get the total sample account
                wkSampleCount = ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).GetJobCount(0);
            }

            return wkSampleCount;
        }

        /// <summary>
        /// Submit study project.
        /// </summary>
        /// <returns></returns>
        public void SubmitToStudyManager(string userStudyDir, string sWkName)
        {
            // Does nothing, without any error, when Initialize produced no study engine; only the
            // study directory is passed to AddStudy.
            try
            {
                if (this.m_studyEng == null)
                    return;

                string studyWkDir = System.IO.Path.Combine(userStudyDir, "system");
                string wkFileName = System.IO.Path.Combine(studyWkDir, sWkName);
                ((AgtStudyEngLib.IAgtStudyEng)m_studyEng).AddStudy(userStudyDir);
            }
            catch (Exception ex)
            {
                throw new Exception("SubmitToStudyManager: " + ex.Message);
            }

        }

        /// <summary>
        /// Launch study Manager but not start it . 
        /// If launched already,just show it
        /// </summary>
        public void LaunchStudyManager()
        {
            // Brings an existing AgtStudyManager window to the front if one is found, and starts
            // the executable otherwise; in both cases bStudyLaunched ends up true.
            bool IsLaunched = false;
            string tempDir = string.Empty;

            try
            {
                Process[] p = System.Diagnostics.Process.GetProcessesByName("AgtStudyManager");

                foreach (Process tempProcess in p)
                {
                    if (string.Compare("AgtStudyManager", tempProcess.ProcessName, true) == 0)
                    {
                        IntPtr handle = tempProcess.Handle;

                        Int32 tempInt = tempProcess.MainWindowHandle.ToInt32();
                        // A matching process whose main window handle is still 0 does not count as
                        // launched, so the code falls through to starting another process.
                        if (tempInt > 0)//first time this is 0
                        {
                            // Minimizing and then restoring the window reactivates it, so it comes
                            // to the front even if it was hidden behind other windows.
                            ShowWindow(tempInt, SW_NORMAL);
                            ShowWindow(tempInt, SW_MINIMIZE);
                            ShowWindow(tempInt, SW_RESTORE);

                            IsLaunched = true;
                            break;
                        }
                    }
                }

                if (!IsLaunched)
                {
                    // Registry.GetValue returns the "" default when the Home value is missing, and
                    // null when the key is missing; a null value makes Path.Combine throw, which
                    // is reported as "LaunchStudyManager: ...".
                    tempDir = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Agilent\MassHunter\Workstation\Acq", "Home", "") as string;
                    tempDir = System.IO.Path.Combine(tempDir, "bin");
                    // The child process starts in the parent's current directory because no
                    // WorkingDirectory is set, so the bin folder becomes the current directory for
                    // the whole application from here on.
                    System.IO.Directory.SetCurrentDirectory(tempDir);
                    tempDir = System.IO.Path.Combine(tempDir, "AgtStudyManager.exe");
                    Process studyProcess = new Process();
                    studyProcess.StartInfo.UseShellExecute = false;
                    studyProcess.StartInfo.FileName = tempDir;
                    studyProcess.StartInfo.CreateNoWindow = false;
                    studyProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    studyProcess.Start();
                }


                // Set without waiting for the started process to finish loading.
                bStudyLaunched = true;
            }
            catch (Exception ex)
            {
                throw new Exception("LaunchStudyManager: " + ex.Message);
            }
        }

        /// <summary>
        /// call StartStudyQuque to start it.
        /// </summary>
        public void StartStudyRun()
        {
            // Does nothing unless a study engine exists and LaunchStudyManager has run; the
            // 3-second sleep blocks whichever thread called this method.
            try
            {
                if (this.m_studyEng == null)
                    return;

                if (bStudyLaunched            )
                {
                    this.StartStudyQueue();

                    System.Threading.Thread.Sleep(3000);

                    // The handle is freed only after the 3 s wait. A second call without a new
                    // Initialize finds the handle already freed and leaves it.
                    if (studyHandle.IsAllocated)
                        studyHandle.Free();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("StartStudyRun: " + ex.Message);
            }


        }

        /// <summary>
        /// get sample position info
        /// </summary>
        /// <returns></returns>
        public List<string> GetPlateAssignMentList()
        {
            //get plate info xml from the acquisition engine
            string plateXml = this.GetPlateXml();
            // Cleared before any check, so the return value is empty on every early exit.
            plateList.Clear();

            if (m_AcqEng == null || string.IsNullOrEmpty(plateXml))
                return plateList;

            XmlDocument doc;
            try
            {
                doc = new XmlDocument();

                try
                {
                    // A parse error is rethrown with its message only, and the outer catch then
                    // prefixes "GetPlateAssignmentList: ".
                    doc.LoadXml(plateXml);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }

                // The first PlateInfoList element anywhere in the document is used; if there is
                // none, the result is an empty list.
                XmlNode xNodePlateInfoList = doc.SelectSingleNode("//PlateInfoList");
                if (xNodePlateInfoList == null)
                    return plateList;

                XmlNodeList xNodeList = xNodePlateInfoList.ChildNodes;

                if (xNodeList != null)
                {
                    // First pass: collects each distinct, non-empty PlateNumber value from the
                    // children of PlateInfoList.
                    foreach (XmlNode node in xNodeList)
                    {
                        string plateType = GetValueFromFields(PLATENUM, node);

                        if (string.IsNullOrEmpty(plateType))
                            continue;

                        if (!plateList.Contains(plateType))
                            plateList.Add(plateType);
                    }

                    // Second pass: vailNum counts every child node, including those with no tray
                    // type or the NoTray type, so labels follow node position. For tray types [X,
                    // NoTray, Y], the labels added are "Vial1" and "Vial3".
                    int vailNum = 1;
                    List<string> vailList = new List<string>();
                    vailList.Clear();

                    foreach (XmlNode node in xNodeList)
                    {
                        string vialType = GetValueFromFields(TRAYTYPE, node);

                        if (!string.IsNullOrEmpty(vialType) && string.Compare(vialType, NOTRAY, true) != 0)
                        {
                            // A tray type already seen adds no label, but the counter still
                            // advances.
                            if (!vailList.Contains(vialType))
                            {
                                vailList.Add(vialType);

                                vialType = "Vial" + vailNum.ToString();

                                if (!plateList.Contains(vialType))
                                    plateList.Add(vialType);
                            }
                        }

                        vailNum++;
                    }

                    // Plate numbers and vial labels are sorted together as plain strings, so
                    // "Vial10" sorts before "Vial2".
                    plateList.Sort();
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetPlateAssignmentList: " + ex.Message);
            }

            return plateList;
        }

        /// <summary>
        /// Looks only at queued studies, ignoring selected ones, and matches by substring, so
        /// "Study1" also matches a queued "Study10"; returns false when there is no study engine or
        /// no queue array.
        /// </summary>
        public bool IsStudyExisted(string studyName)
        {
            bool bResult = false;

            try
            {
                if (this.m_studyEng == null)
                    return bResult;

                Array selectedStudies = null;
                Array queuedStudies = null;

                ((AgtStudyEngLib.IAgtStudyEng)m_studyEng).GetStudyQueue(ref selectedStudies, ref queuedStudies);

                if (queuedStudies == null)
                    return bResult;

                // Each element is cast to string by foreach; an element of another type throws,
                // and the error comes back as "IsStudyExisted: ...".
                foreach (string temStudy in queuedStudies)
                {
                    if (temStudy.Contains(studyName))
                    {
                        bResult = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("IsStudyExisted: " + ex.Message);
            }

            return bResult;
        }
        #region Private functions

        /// <summary>
        /// gets plate info xml from the acquisition engine
        /// </summary>
        /// <returns></returns>
        private string GetPlateXml()
        {
            // Requests the listed tray and well-plate fields for the configuration at
            // customerHome\Instr\default\InstrConfig.xml, and returns "" when there is no
            // acquisition engine.
            string resultXml = string.Empty;

            string[] FldtypeList = new string[]
            {
                "Tray_Type",
                "Tray_Wellplate_Identifier",
                "Tray_Wellplate_NumberOfRows",
                "Tray_Wellplate_NumberOfColumns",
                "Tray_Wellplate_WellVolume",

                "Tray_Wellplate2_Identifier",
                "Tray_Wellplate2_NumberOfRows",
                "Tray_Wellplate2_NumberOfColumns",
                "Tray_Wellplate2_WellVolume",

                "Tray2_Type",

                "Tray2_Wellplate_Identifier",
                "Tray2_Wellplate_NumberOfRows",
                "Tray2_Wellplate_NumberOfColumns",
                "Tray2_Wellplate_WellVolume",

                "Tray3_Type"
            };

            string s_ConfigFilePath;

            try
            {
                if (m_AcqEng != null)
                {
                    s_ConfigFilePath = System.IO.Path.Combine(customerHome, "Instr");
                    s_ConfigFilePath = System.IO.Path.Combine(s_ConfigFilePath, "default");
                    s_ConfigFilePath = System.IO.Path.Combine(s_ConfigFilePath, "InstrConfig.xml");

                    string[] CDSInfo = { s_ConfigFilePath };
                    if (CDSInfo.Count() > 0)
                    {
                        Array fieldList = FldtypeList;
                        // The field list is passed by reference as an Array, so the engine
                        // receives the same names listed above.
                        resultXml = ((AgtVoyAcgEngLib.IAgtVoyAcqEng)m_AcqEng).GetPlateInfoListXML(CDSInfo[0], ref fieldList);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetPalteXml: " + ex.Message);

            }

            return resultXml;
        }

        /// <summary>
        /// used to extract plate position  from xml doc
        /// </summary>
        /// <param name="sFieldName"></param>
        /// <param name="infoNode"></param>
        /// <returns></returns>
        private string GetValueFromFields(string sFieldName, XmlNode infoNode)
        {
            // For each child of the plate node that HasWantedField accepts, returns the text of
            // that child's first Value element. For example, a field with children Name
            // "PlateNumber" and Value "P1" yields "P1". There is no break after a matching field,
            // so the last match wins, and "" is returned when nothing matches.
            string resultValue = string.Empty;

            XmlNode xNode = infoNode;
            XmlNodeList xList = xNode.ChildNodes;

            try
            {
                //NOTE:XmlNodeList properity is readonly, we can only operate Node here
                if (xList != null)
                {
                    foreach (XmlNode node in xList)
                    {
                        if (HasWantedField(sFieldName, node))
                        {
                            XmlNodeList nodeList = node.ChildNodes;

                            foreach (XmlNode childNode in nodeList)
                            {
                                if (string.Compare(childNode.Name, VALUE, true) == 0)
                                {
                                    resultValue = childNode.InnerText;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetValueFromFields: " + ex.Message);
            }

            return resultValue;
        }

        /// <summary>
        /// True when any direct child's full InnerText equals the field name, ignoring case; this
        /// can be the Value child as well as a name element.
        /// </summary>
        private bool HasWantedField(string sNodetype, XmlNode node)
        {
            bool isExist = false;

            XmlNodeList childNodes = node.ChildNodes;

            if (childNodes != null)
            {
                foreach (XmlNode childNode in childNodes)
                {
                    if (string.Compare(childNode.InnerText, sNodetype, true) == 0)
                    {
                        isExist = true;
                        break;
                    }
                }
            }

            return isExist;
        }

        /// <summary>
        /// Starts the queue for any status other than running or failed; a failed queue is left as
        /// it is, and no error is raised.
        /// </summary>
        private void StartStudyQueue()
        {
            try
            {
                if (this.m_studyEng == null)
                    return;

                if (((AgtStudyEngLib.IAgtStudyEng)m_studyEng).QueueStatus != AgtStudyEngLib.EnumQueueStatus.eQueueRunning &&
                    ((AgtStudyEngLib.IAgtStudyEng)m_studyEng).QueueStatus != AgtStudyEngLib.EnumQueueStatus.eQueueFailed)
                {
                    ((AgtStudyEngLib.IAgtStudyEng)m_studyEng).StartStudyQueue(AgtStudyEngLib.EnumQueueStartType.eStudyQueue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("StartStudyQueue: " + ex.Message);
            }
        }

        #region prepare Acq Engine & worklist engine
        /// <summary>
        /// StartupEngines must run before GetEngine. The launcher is released after the three
        /// engines are fetched, while the engines stay in fields; a fetched object of the wrong
        /// type leaves its field null without an error.
        /// </summary>
        private void SetAcqWKEngines()
        {
            try
            {
                object ObjAcqEng = null;
                object ObjWklsEng = null;
                object ObjStudyEng = null;

                AgtVoyEngLauncherLib.IAgtVoyEngLauncher VoyEngLauncher = new AgtVoyEngLauncherLib.AgtVoyEngLauncherClass();

                VoyEngLauncher.StartupEngines();

                VoyEngLauncher.GetEngine("AcqEng", out ObjAcqEng);
                m_AcqEng = ObjAcqEng as AgtVoyAcgEngLib.AgtVoyAcqEng;

                VoyEngLauncher.GetEngine("WklsEng", out ObjWklsEng);
                m_WklsEng = ObjWklsEng as AgtVoyWklsEngLib.AgtVoyWklsEng;

                VoyEngLauncher.GetEngine("StudyEng", out ObjStudyEng);
                m_studyEng = ObjStudyEng as AgtStudyEngLib.AgtStudyEng;

                //Clear up 
                if (VoyEngLauncher != null && System.Runtime.InteropServices.Marshal.IsComObject(VoyEngLauncher))
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(VoyEngLauncher);
                    VoyEngLauncher = null;
                }

                //To keep a reference to the m_studyEng object.
                studyHandle = System.Runtime.InteropServices.GCHandle.Alloc(m_studyEng);

            }
            catch (Exception ex)
            {
                throw new Exception("SetAcqWKEngines: " + ex.Message);
            }
            finally
            {

            }
        }

        /// <summary>
        /// When there is no worklist engine this does nothing, and m_WDM stays null.
        /// </summary>
        private void SetWorklistWDM()
        {
            if (m_WklsEng != null)
            {
                try
                {
                    object objIDM = ((AgtVoyWklsEngLib.IAgtVoyWklsEng)m_WklsEng).GetWorklistDataManager();

                    //Gets the worklist data manager object.
                    m_WDM = objIDM as AGTPICWORKLISTLib.AgtPicWklDataManager;

                    //Initializes the object.
                    ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).Initialize();
                }
                catch (Exception ex)
                {
                    throw new Exception("SetWorklistWDM: " + ex.Message);
                }
            }
        }

        private void SetWorklistUI()
        {
            try
            {
                //Loads a worklist template.
                string wkTemplate = null;
                // The template is read from customerHome\Worklist Templates\default.wkt and fills
                // wklExecInfo by reference.
                wkTemplate = System.IO.Path.Combine(customerHome, "Worklist Templates\\default.wkt");

                ((AGTPICWORKLISTLib.IAgtPicWklDataManager)m_WDM).LoadWorklistTemplate(wkTemplate, ref wklExecInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("SetWorklistUI: " + ex.Message);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Resets every field of the caller's struct in place, through ref, so no value from an
        /// earlier sample carries over into the next one.
        /// </summary>
        private void InitializeSampleInfo(ref AGTPICWORKLISTLib.SWkl_SampleInfo SampleInfo)
        {
            try
            {
                //Initial worklist
                SampleInfo.m_bstrAcqMethod = "";
                SampleInfo.m_bstrDataFileName = "";
                SampleInfo.m_bstrSamplePosition = "-1";
                SampleInfo.m_bstrMethodExecutionType = "Acquisition Only";

                SampleInfo.m_bstrBarcode = "";
                SampleInfo.m_bstrDAMethod = "";
                SampleInfo.m_bstrSampleType = "Sample";
                SampleInfo.m_bstrDescription = "";

                SampleInfo.m_bstrLabel = "";
                SampleInfo.m_bstrPlateCode = "";
                SampleInfo.m_bstrPlatePosition = "";
                SampleInfo.m_bstrRackCode = "";
                SampleInfo.m_bstrRackPosition = "";
                SampleInfo.m_bstrReserved1 = "";
                SampleInfo.m_bstrReserved2 = "";
                SampleInfo.m_bstrReserved3 = "";
                SampleInfo.m_dReserved4 = 0;
                SampleInfo.m_dReserved5 = 0;
                SampleInfo.m_dReserved6 = 0;

                SampleInfo.m_bstrSampleID = "";
                SampleInfo.m_bstrSampleName = "";
                SampleInfo.m_dDilutionFactor = 1;
                SampleInfo.m_dEquilibrationTime = 0;
                SampleInfo.m_dInjectionVolume = -1;

                SampleInfo.m_dWeightPerVolume = 0;
                SampleInfo.m_bstrBalanceType = "No Override";
                SampleInfo.m_bstrCalibLevelName = "";
                SampleInfo.m_bstrSampleGroup = "";
                SampleInfo.m_bstrSampleInformation = "";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion
    }

}

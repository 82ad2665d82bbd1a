/*
 * Partial form class holding the Optimizer window's settings, validation and status helpers.
 * CheckForRequiredDirectoriesAndFiles resolves the install and data paths, checks the required
 * folders, files and schemas, then loads grid layout lists, transition counts and mass precision
 * from OptSettings.xml. SetOptSettings and GetOptSettings each reload that same file on every
 * call, so the startup loader can write back missing defaults while it reads. The two range
 * validators walk the compound → method → fragmentor → product row hierarchy of the grid to decide
 * whether the coarse ramp text boxes must hold a valid range. The status setter, error log writer
 * and row highlighter keep the UI in step with a running optimization.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;
using System.Xml;
using ResourceOpti = Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource;

#endregion

#pragma warning disable 0612
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        #region Form member variables

        /// <summary>
        /// Setting the status stores it, calls UpdateOptimatorStatus, then shows a word for it in
        /// the status bar panel. Both OPTIMATORPROC_ONGOING and OPTIMIZATION_STARTED show
        /// "Running". Any other status leaves the text empty, so the panel keeps its previous text.
        /// </summary>
        OPTIMATOR_STATUS_TYPE OptimatorStatus
        {
            get { return m_currentOptimatorStatus; }
            set
            {
                m_currentOptimatorStatus = value;
                UpdateOptimatorStatus(value);
                string status = "";
                switch (m_currentOptimatorStatus)
                {
                    case OPTIMATOR_STATUS_TYPE.OPTSTATUS_INIT:
                        status = "Initializing";
                        break;
                    case OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ONGOING:
                        status = "Running"; break;
                    case OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE:
                        status = "Complete";
                        break;
                    case OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR:
                        status = "Error"; break;
                    case OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE:
                        status = "Ready"; break;
                    case OPTIMATOR_STATUS_TYPE.OPTIMIZATION_STARTED:
                        status = "Running";
                        break;
                }

                if (!string.IsNullOrEmpty(status))
                {
                    SetStatusBarPanelText(STATUSBAR_PANEL.OPTIMATOR_STATUS, status);
                }
            }
        }

        #endregion

        /// <summary>
        /// Check for prequsite directories and files
        /// </summary>
        private void CheckForRequiredDirectoriesAndFiles()
        {
            // Reused as the out target of each transition-count TryParse below. A failed parse
            // leaves the matching Globals value as it was.
            int intTempValue = 0;
            m_voyagerCustomerHome = m_voyagerAdaptor.VoyagerCustomerHome;
            m_optimatorDataHome = m_voyagerAdaptor.OptimatorDataHome;
            m_voyagerMethodHome = m_voyagerAdaptor.VoyagerMethodHome;
            // The data-relative paths below are built by plain string concatenation, so these
            // homes are expected to end with a path separator.
            m_MHInstallHome = m_voyagerAdaptor.GetMHInstallHome();
            m_OptInstallHome = m_voyagerAdaptor.GetOptimatorInstallHome();

            // When the adaptor gives no Optimizer install home, the HOME value under the
            // MassHunter acquisition key in HKLM is used instead. A missing key or value throws
            // inside the try and is ignored, so the path stays empty and the help path is built
            // from an empty prefix.
            if (string.IsNullOrEmpty(m_OptInstallHome))
            {
                try
                {
                    // An empty machine name opens the local machine's hive.
                    RegistryKey rk = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, "");
                    RegistryKey optimizerRegPath =
                        rk.OpenSubKey(@"SOFTWARE\Agilent\MassHunter\Workstation\Acq");
                    string paths = (string)optimizerRegPath.GetValue("HOME");
                    m_OptInstallHome = paths;
                }
                catch (Exception)
                {
                }
            }

            // Both settings files live under the customer home. The schemas live under the
            // MassHunter install home, and the help file lives under the Optimizer install home.
            m_projectSettingFilePath = m_voyagerCustomerHome + @"Configuration\Optimizer\OptConfig.xml";
            m_optimatorSettingFilePath = m_voyagerCustomerHome + @"Configuration\Optimizer\OptSettings.xml";
            m_optimizerCompoundSchemaPath = m_MHInstallHome + @"Schemas\QQQ\Optimizer\CompoundList.xsd";
            m_optimizerMethodInfoSchemaPath = m_MHInstallHome + @"Schemas\QQQ\Optimizer\MethodInfo.xsd";
            m_compoundBrowserSchemaPath = m_MHInstallHome + @"Schemas\QQQ\Optimizer\CompoundsBrowser.xsd";
            m_helpFilePath = m_OptInstallHome + @"Help\EN-US\Optimizer.chm";

            // The customer, method and install homes must already exist. The first missing one
            // throws, and no setting below is loaded.
            if (!Directory.Exists(m_voyagerCustomerHome))
            {
                throw new DirectoryNotFoundException(ResourceOpti.ERR_PATHNOTFOUND_CUSTHOME);
            }
            if (!Directory.Exists(m_voyagerMethodHome))
            {
                throw new DirectoryNotFoundException(ResourceOpti.ERR_PATHNOTFOUND_MHMETHODHOME);
            }
            if (!Directory.Exists(m_MHInstallHome))
            {
                throw new DirectoryNotFoundException(ResourceOpti.ERR_PATHNOTFOUND_MHINSTALLHOME);
            }
            
            // A missing data home is created rather than reported. If creation fails,
            // CreateDirectory throws its own exception.
            if (!Directory.Exists(m_optimatorDataHome) && Directory.CreateDirectory(m_optimatorDataHome) == null)
            {
                throw new DirectoryNotFoundException(ResourceOpti.ERR_PATHNOTFOUND_OPTDATAHOME);
            }
            // A missing configuration file throws with the same create-error message for both
            // OptConfig.xml and OptSettings.xml. The compound browser schema path is built but not
            // checked here.
            if (!File.Exists(m_projectSettingFilePath))
            {
                throw new FileNotFoundException(ResourceOpti.ERR_CONFIGFILE_CREATE);
            }

            if(!File.Exists(m_optimatorSettingFilePath))
            {
                throw new FileNotFoundException(ResourceOpti.ERR_CONFIGFILE_CREATE);
            }

            if (!File.Exists(m_optimizerCompoundSchemaPath))
            {
                throw new FileNotFoundException(ResourceOpti.ERR_FILENOTFOUND_OPTMZRSCHEMA);
            }

            if (!File.Exists(m_optimizerMethodInfoSchemaPath))
            {
                throw new FileNotFoundException(ResourceOpti.ERR_FILENOTFOUND_OPTMZRSCHEMA);
            }
            // The settings file is read once into memory here. Later SetOptSettings calls rewrite
            // the file on disk but do not change this in-memory copy.
            XmlDocument doc = new XmlDocument();
            doc.Load(m_optimatorSettingFilePath);

            // Each of these elements must exist in OptSettings.xml, or InnerText on a null node
            // throws out of this method. Each value is a comma-separated list split by
            // ExtractList.
            string key = doc.SelectSingleNode("//ShowGridColumns").InnerText;
            m_arrGridColumnVisible = ExtractList(key, ',');

            key = doc.SelectSingleNode("//ShowGridColumnsSummaryView").InnerText;
            m_arrGridColumnVisibleSummaryTable = ExtractList(key, ',');

            key = doc.SelectSingleNode("//ColumnSequence").InnerText;
            m_arrGridColumnSequence = ExtractList(key, ',');

            key = doc.SelectSingleNode("//ColumnSequenceSummaryView").InnerText;
            m_arrGridColumnSequenceSummaryView = ExtractList(key, ',');

            key = doc.SelectSingleNode("//MergeCellsInColumns").InnerText;
            m_arrMergeCellsInColumns = ExtractList(key, ',');

            key = doc.SelectSingleNode("//GridColumns").InnerText;
            m_arrGridColumns = ExtractList(key, ',');

            key = doc.SelectSingleNode("//CompoundTableColumnsForFillMenu").InnerText;
            m_arrCompTableColumnForFillmenu = ExtractList(key, ',');

            key = doc.SelectSingleNode("//SummaryTableColumnsForFillMenu").InnerText;
            m_arrSummaryTableColumnForFillmenu = ExtractList(key, ',');

            key = doc.SelectSingleNode("//MethodTableColumnsForFillMenu").InnerText;
            m_arrMethodTableColumnForFillmenu = ExtractList(key, ',');

            key = doc.SelectSingleNode("//DefaultChargeState").InnerText;
            m_arrDefaultChargeStates = ExtractList(key, ',');

            key = doc.SelectSingleNode("//PositiveAdduct").InnerText;
            m_arrMultiChrgStatePosAdducts = ExtractList(key, ',');

            key = doc.SelectSingleNode("//NegativeAdduct").InnerText;
            m_arrMultiChrgStateNegAdducts = ExtractList(key, ',');

            key = doc.SelectSingleNode("//ExportGridColumns").InnerText;
            m_arrExportGridColumns = ExtractList(key, ',');

            #region Load Transitions details
            // The three transition counts are optional. A missing element is written back into the
            // file with the current Globals default, so the next start finds it. A present but
            // non-integer value leaves the Globals default untouched.
            XmlNode keyNode = doc.SelectSingleNode("//MaxTransitionsTobeStored");

            if (keyNode == null)
            {
                SetOptSettings(XMLNODE_CONFIG_MAX_SAVE_TRANSITIONS,
                               Globals.MAX_TRANSITIONS_TOBE_STORED.ToString());
            }
            else
            {
                if (int.TryParse(keyNode.InnerText, out intTempValue))
                {
                    Globals.MAX_TRANSITIONS_TOBE_STORED = intTempValue;
                }
            }

            keyNode = doc.SelectSingleNode("//DefaultTransitionsTobeStored");
            if (keyNode == null)
            {
                SetOptSettings(XMLNODE_CONFIG_DEFAULT_SAVE_TRANSITIONS,
                               Globals.DEFAULT_TRANSITIONS_TOBE_STORED.ToString());
            }
            else
            {
                if (int.TryParse(keyNode.InnerText, out intTempValue))
                {
                    Globals.DEFAULT_TRANSITIONS_TOBE_STORED = intTempValue;
                }
            }

            keyNode = doc.SelectSingleNode("//TransitionsForMethodCreation");
            if (keyNode == null)
            {
                SetOptSettings(XMLNODE_CONFIG_TRANSITIONS_FOR_METHOD_CREATION,
                               Globals.DEFAULT_TRANSITIONS_FOR_METHODCREATION.ToString());
            }
            else
            {
                if (int.TryParse(keyNode.InnerText, out intTempValue))
                {
                    Globals.DEFAULT_TRANSITIONS_FOR_METHODCREATION = intTempValue;
                }
            }

            #endregion

            // This element is required like the list elements above, but its text may be blank,
            // which keeps the default format.
            key = doc.SelectSingleNode("//MassDecimalPrecision").InnerText;

			if (!string.IsNullOrEmpty(key.Trim()))
            {
                try
                {
                    // Builds one optional digit per decimal place. For example, "3" gives "0.###",
                    // so 12.5 shows as 12.5 and 12.34567 as 12.346. "0" or a negative value skips
                    // the loop and gives "#". Non-numeric text throws in Convert.ToInt16 before
                    // anything is assigned, so both the precision and the format stay unchanged.
                    Globals.MASS_DECIMALPRECISION = Convert.ToInt16(key);
                    StringBuilder sb = new StringBuilder();
                    int digits = 0;
                    for (; digits < Globals.MASS_DECIMALPRECISION; digits++)
                    {
                        sb.Append("#");
                    }
                    if (digits > 0)
                    {
                        m_massDecimalFormat = "0." + sb.ToString();
                    }
                    else
                    {
                        m_massDecimalFormat = "#";
                    }
                }
                catch (Exception)
                {
                    //eat the exception;
                }
            }

            // Column key to caption mapping for the grids; the peptide CSV mapping that follows is
            // filled separately.
            m_mapColKeyVsColCaption = GetHeaderMapping();

            //for PeptideList
            List<String> captions = new List<String>();

			//Peptide Name is "Compound Name" keyed by "CompoundName"
			captions.Add("Compound Name");
            // Each peptide CSV column key gets its own new list holding one caption, so no two
            // keys share a list instance. Some keys use constants and others use literal strings.
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add(OPTCMPINFO_COMPOUND_NAME, captions);

            //Formula is "Formula" keyed by "Formula"
            captions = new List<String>();
			captions.Add("Formula");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add(OPTCMPINFO_FORMULA, captions);

            //Nominal Mass is "Nominal Mass" keyed by "NominalMass"
            captions = new List<String>();
            captions.Add("Nominal Mass");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add(OPTCMPINFO_MASS, captions);

            //Precursor Ion is "Precursor Ion" keyed by "PrecursorIon"
            captions = new List<String>();
            captions.Add("Precursor Ion");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add(OPTCMPINFO_PRECURSORION, captions);
            //Precursor Ion Charge is "Precursor Ion Charge" keyed by "PrecursorIonCharge"
            captions = new List<String>();
            captions.Add("Precursor Ion Charge");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add("PrecursorIonCharge", captions);

            //Product Ion is "Product Ion" keyed by "ProductIon"
            captions = new List<String>();
            captions.Add("Product Ion");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add(OPTCMPINFO_PRODUCTION, captions);

            //Product Ion Charge is "Product Ion Charge" keyed by "ProductIonCharge"
            captions = new List<String>();
            captions.Add("Product Ion Charge");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add("ProductIonCharge", captions);

            //Product Ion Name is "Product Ion Name" keyed by "ProductIonName"
            captions = new List<String>();
            captions.Add("Product Ion Name");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add("ProductIonName", captions);

            //AANTerm is "AA N-term" keyed by "AANTerm"
            captions = new List<String>();
            captions.Add("AA N-term");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add("AANTerm", captions);

            //AACTerm is "AA C-term" keyed by "AACTerm"
            captions = new List<String>();
            captions.Add("AA C-term");
            m_mapColKeyVsColCaptionForPeptideCSVFile.Add("AACTerm", captions);
        }

        /// <summary>
        /// Returns true for an empty or null list, or for rows that are not top-level compound
        /// rows. It scans compounds from last to first. A compound or method row without children
        /// sets both the CE-empty and fragmentor-empty flags. A method row that has fragmentor rows
        /// turns on the grouping flag, and a parsable fragmentor cell sets the fragmentor flag and
        /// stops scanning that method. The coarse fragmentor range is checked only when no method
        /// row had child rows and some row lacked children. Then, unless a fixed fragmentor is
        /// checked, both boxes must be non-blank and pass ValidateProjectInfo. Any exception
        /// returns false.
        /// </summary>
        private bool ValidateFragmentorRange_(List<UltraGridRow> listGridRows)
        {
            try
            {
                if (listGridRows == null || listGridRows.Count <= 0)
                {
                    return true;
                }
                if (listGridRows[0].Band.Index != 0)
                {
                    return true;
                }
                bool isCEEmpty = false;
                bool isParentClassGroupingOn = false;
                bool isFragROrValuesExists = false;
                bool isFragmentorFieldEmpty = false;

                decimal tempdecimal=decimal.MinValue;
                for (int compRow = listGridRows.Count - 1; compRow >= 0; compRow--)
                {
                    if (listGridRows[compRow].HasChild() == false)
                    {
                        isFragmentorFieldEmpty = true;
                        isCEEmpty = true;
                        continue;
                    }
                    foreach (UltraGridRow methodRow in  listGridRows[compRow].ChildBands[0].Rows)
                    {
                        if (methodRow.HasChild() == false)
                        {
                            isFragmentorFieldEmpty = true;
                            isCEEmpty = true;
                            continue;
                        }
                        isParentClassGroupingOn = true;
                        foreach (UltraGridRow fragmRow in methodRow.ChildBands[0].Rows)
                        {
							if (decimal.TryParse(fragmRow.Cells[OPTCMPINFO_FRAGMENTOR].Text, out tempdecimal) == true)
                            {
                                isFragmentorFieldEmpty = true;
                                break;
                            }
                            isFragROrValuesExists = true;

                            // The three loops stop early only once all four flags are set, because
                            // nothing later can clear a flag.
                            if (isParentClassGroupingOn && isCEEmpty && isFragROrValuesExists && isFragmentorFieldEmpty)
                            {
                                break;
                            }
                        }

                        if (isParentClassGroupingOn && isCEEmpty && isFragROrValuesExists && isFragmentorFieldEmpty)
                        {
                            break;
                        }
                    }
                    if (isParentClassGroupingOn && isCEEmpty && isFragROrValuesExists && isFragmentorFieldEmpty)
                    {
                        break;
                    }
                }

                // For example, one compound with a method that has no fragmentor rows leaves
                // grouping off and CE-empty on, so blank coarse fragmentor boxes return false.
                if (isParentClassGroupingOn == false )
                {
                    if (isCEEmpty)
                    {
                        if (ckFixedFragmentor.Checked == true)
                        {
                            return true;
                        }
                        if (string.IsNullOrEmpty(txtFragCoarseFrom.Text.Trim()) == true ||
                            (string.IsNullOrEmpty(txtFragCoarseTo.Text.Trim()) == true) ||
                            ValidateProjectInfo(txtFragCoarseFrom, true) == false ||
                            ValidateProjectInfo(txtFragCoarseTo, true) == false)
                        {
                            return false;
                        }

                        return true;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// When both coarse CE boxes are non-blank and pass ValidateProjectInfo, the grid is not
        /// inspected and the result is true. Otherwise every compound must reach product rows
        /// through its method and fragmentor rows, and each product row must have both a product
        /// ion and a CE cell filled. Any gap returns false. When the grid supplies every CE, the
        /// range is accepted only if both boxes are blank. A half-filled or invalid range returns
        /// false. A null list or any exception also returns false.
        /// </summary>
        private bool ValidateCERange(List<UltraGridRow> listGridRows)
        {
            try
            {
                if ((ValidateProjectInfo(txtCECoarseFrom, true) == false) ||
                    (ValidateProjectInfo(txtCECoarseTo, true) == false) ||
                    string.IsNullOrEmpty(txtCECoarseFrom.Text.Trim()) ||
                    string.IsNullOrEmpty(txtCECoarseTo.Text.Trim()))
                {
                    bool isMissingCEValues = false;
                    
                    for (int compRow = listGridRows.Count - 1; compRow >= 0; compRow--)
                    {
                        if (listGridRows[compRow].HasChild() == false)
                        {
                            isMissingCEValues = true;
                            break;
                        }

                        foreach (UltraGridRow methodRow in listGridRows[compRow].ChildBands[0].Rows)
                        {
                            if (methodRow.HasChild() == false)
                            {
                                isMissingCEValues = true;
                                break;
                            }
                            foreach (UltraGridRow fragmRow in methodRow.ChildBands[0].Rows)
                            {
                                if (fragmRow.HasChild() == false)
                                {
                                    isMissingCEValues = true;
                                    break;
                                }
                                foreach (UltraGridRow prodRow in fragmRow.ChildBands[0].Rows)
                                {
                                    // Breaking here only leaves the product loop. The flag stays
                                    // set and is acted on after the fragmentor loop finishes.
                                    if (string.IsNullOrEmpty(prodRow.Cells[OPTCMPINFO_PRODUCTION].Text) ||
                                        string.IsNullOrEmpty(prodRow.Cells[OPTCMPINFO_CE].Text))
                                    {
                                        isMissingCEValues = true;
                                        break;
                                    }
                                }
                            }
                            if (isMissingCEValues)
                            {
                                break;
                            }
                        }
                        if (isMissingCEValues)
                        {
                            break;
                        }
                    }

                    if (isMissingCEValues)
                    {
                        return false;
                    }
                    if (string.IsNullOrEmpty(txtCECoarseFrom.Text.Trim()) &&
                        string.IsNullOrEmpty(txtCECoarseTo.Text.Trim()))
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one line per entry in m_failToSaveComoundDuringOptimization and writes them to
        /// C:\log.txt, replacing any earlier contents. Nothing is written when that list is empty.
        /// Entries are matched to the precursor and product ramp failure lists by the exact same
        /// string. Any exception, including a write failure, is ignored.
        /// </summary>
        private void CreateLogForErrors()
        {
            try
            {
                string strErrors = "";
                foreach (string str in m_failToSaveComoundDuringOptimization)
                {
                    StringBuilder sb = new StringBuilder("Compound result,");
                    if (m_failToSavePrecRampDuringOptimization.Contains(str))
                    {
                        sb.Append(" Fragmentor Ramp,");
                    }
                    if (m_failToSaveProdRampDuringOptimization.Contains(str))
                    {
                        sb.Append(" CollisionEnergy Ramp,");
                    }
                    // Drops the trailing comma left by the last appended part. For example, with
                    // only the fragmentor ramp failed, "Compound result, Fragmentor Ramp," becomes
                    // "Compound result, Fragmentor Ramp".
                    sb = new StringBuilder(sb.ToString().TrimEnd(new char[] { ',' }));
                    // The failure key is "compound,method" or just "compound". For example, "A,M1"
                    // gives "Fail to save Compound result for method 'M1' of compound 'A';". A key
                    // with three or more parts is logged with no name suffix.
                    List<String> nameArray = SharedGlobals.SplitString(str, ',');

                    if (nameArray.Count == 2)
                    {
                        sb.Append(" for method '" + nameArray[1].ToString() + "' of compound '" +
                                  nameArray[0].ToString() + "'");
                    }
                    if (nameArray.Count == 1)
                    {
                        sb.Append(" of '" + nameArray[0].ToString() + "'");
                    }
                    if (nameArray.Count > 0)
                    {
                        strErrors = strErrors + "Fail to save " + sb.ToString() + ";" + Environment.NewLine;
                    }
                }
                if (m_failToSaveComoundDuringOptimization.Count > 0)
                {
                    TextWriter tw = new StreamWriter("C:\\log.txt");
                    tw.WriteLine(strErrors);
                    tw.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// To set the value for the configurable deefault setting variable like transition count, peptide max number etc.
        /// </summary>
        /// <param name="key">Key Name; example -MaxTransitionsTobeStored</param>
        /// <param name="keyValue">Value of Key, example -8</param>
        /// <returns>true - on Success and false otherwise</returns>
        private bool SetOptSettings(string key, string keyValue)
        {
            try
            {
                if (string.IsNullOrEmpty(key) || keyValue == null)
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(m_optimatorSettingFilePath);

                XmlNode settingKey = doc.SelectSingleNode("//" + key);
                if (settingKey == null)
                {
                    #region Add Key

                    settingKey = doc.CreateElement(key);
                    settingKey.InnerText = keyValue;
                    doc.SelectSingleNode(XMLNODE_CONFIG_ROOT).AppendChild(settingKey);

                    #endregion
                }
                else
                {
                    settingKey.InnerText = keyValue;
                }

                doc.Save(m_optimatorSettingFilePath);
                return true;
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception in SetConfigDefaultSettingValue() : " + exception.Message);
            }

            return false;
        }

        /// <summary>
        /// To Get the value for the configurable deefault setting variable like transition count, peptide max number etc.
        /// </summary>
        /// <param name="key">Key Name; example -MaxTransitionsTobeStored</param>
        /// <param name="keyValue">out param; keyvalue will be fetched from the configuration file</param>
        /// <returns>true - on Success and false otherwise</returns>
        private bool GetOptSettings(string key, out string keyValue)
        {
            // Cleared first so that every false return leaves keyValue empty.
            keyValue = string.Empty;

            try
            {
                if (string.IsNullOrEmpty(key) || keyValue == null)
                {
                    return false;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(m_optimatorSettingFilePath);

                // Only the first element with this name anywhere in the file is read. Its absence
                // returns false, not an empty success.
                XmlNode settingKey = doc.SelectSingleNode("//" + key);
                if (settingKey == null)
                {
                    return false;
                }

                keyValue = settingKey.InnerText;

                return true;
            }
            catch (Exception exception)
            {
                Console.WriteLine("Exception in SetConfigDefaultSettingValue() : " + exception.Message);
            }

            return false;
        }

        /// <summary>
        /// Highlights the grid row of the given compound and resets the others
        /// </summary>
        /// <param name="compID">Compound ID of the row to highlight</param>
        private void HighLightGridRow(string compID)
        {
            // Rows are matched by the Compound ID cell of the top-level rows. Every matching row
            // gets the progress colour on its visible cells, and every other row has those cells
            // reset. Hidden columns are never touched. Exceptions are ignored.
            try
            {
                if (compID == null)
                {
                    return;
                }
                // A repeat call for the same compound returns without repainting. The last ID is
                // stored before the loop, so if the loop throws, a later call with the same ID
                // also skips the repaint.
                if (m_lastRowHighLighted == compID)
                {
                    return;
                }
                m_lastRowHighLighted = compID;
                for (int i = (ultraGrid.Rows.Count - 1); i >= 0; i--)
                {
                    if (ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text == compID)
                    {
                        foreach (UltraGridColumn col in ultraGrid.DisplayLayout.Bands[0].Columns)
                        {
                            if (!col.Hidden)
                            {
                                ultraGrid.Rows[i].Cells[col.Key].Appearance.BackColor =
                                    Globals.COLOR_OPTZ_PROGRESS;
                            }
                        }
                    }
                    else
                    {
                        foreach (UltraGridColumn col in ultraGrid.DisplayLayout.Bands[0].Columns)
                        {
                            if (!col.Hidden)
                            {
                                ultraGrid.Rows[i].Cells[col.Key].Appearance.ResetBackColor();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
#pragma warning restore 0612

/*
 * Builds and starts the Optimator main window: the constructor creates the optimizer and its
 * Voyager adaptor, picks the database folder, wires the data helpers, menus, toolbars and grids,
 * and adapts some controls to the instrument model. The static properties
 * OptimizerApplicationMode, OptimatorMode, OptimatorDatabase and OptimatorProject feed fields that
 * the constructor and InitializeUI read, so they have to be set before the form is created.
 * InitializeUI runs after construction. It reads the parameter limits into Globals from the
 * adaptor, or opens them wide when offline, then loads the saved, default or command-line project.
 * The Load and Resize handlers restore the saved window geometry and split the status bar into
 * quarters.
 */
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using System.Xml;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinStatusBar;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinGrid.ExcelExport;
    using Agilent.MassSpectrometry.LCMSAcquisition;
    using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyFileDialogPlugins;
    using System.IO.Ports;
    using System.Data;
    using Agilent.MassSpectrometry.Optimator.Shared;
    using AGTQQQSHAREDTYPESLib;
    using Agilent.MassSpectrometry.Optimator.Optimizer;
    using Agilent.MassSpectrometry.Optimator.CompoundsBrowser;
    using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
    using Agilent.MassSpectrometry.Optimator.DataSourceManager;
    
    /// <summary>
    /// Main UI.
    /// </summary>
    internal partial class OptimatorUI : Form {
        #region Private members
        /// <summary>
        /// Database folder chosen in the constructor: the command-line database if one was given,
        /// otherwise the compounds browser default, otherwise Databases\Optimizer under the
        /// customer home. It is then passed to the data source manager.
        /// </summary>
        private string m_optimizerDatabasePath = string.Empty;
        private string m_massDecimalFormat = string.Empty;
        /// <summary>
        /// One context menu shared by ultraGrid, ultraGridMultipleMethod and ultraGridSummaryView;
        /// its Opening event goes to contextmenuGrid_Opening.
        /// </summary>
        private ContextMenuStrip m_contextmenuGrid = new ContextMenuStrip();
        /// <summary>
        /// Menu and toolbar items keyed by name. The constructor indexes these with
        /// CONTEXT_MENU_ITEMS names, so those keys must exist once the Create*Items calls have run,
        /// or the indexer throws.
        /// </summary>
        private Dictionary<string, ToolStripMenuItem> m_mapContextMenuItems = new Dictionary<string, ToolStripMenuItem>();
        private Dictionary<string, ToolStripMenuItem> m_mapMainMenuItems = new Dictionary<string, ToolStripMenuItem>();
        private Dictionary<Keys, string> m_mapMenuShortcutKeys = new Dictionary<Keys, string>();
        private Dictionary<string, ButtonTool> m_mapToolbarItems = new Dictionary<string, ButtonTool>();
        /// <summary>
        /// Compounds, precursor ramps and product ramps that could not be saved during an
        /// optimization run, kept in separate lists.
        /// </summary>
        private ArrayList m_failToSaveComoundDuringOptimization = new ArrayList();
        private ArrayList m_failToSavePrecRampDuringOptimization = new ArrayList();
        private ArrayList m_failToSaveProdRampDuringOptimization = new ArrayList();
        /// <summary>
        /// Columns whose decimals are controlled; the constructor adds the mass, fragmentor,
        /// abundance, CE, cell accelerator voltage, Amount, RTWindow and ResponseFactor columns.
        /// </summary>
        private List<string> m_columnsValueRounded = new List<string>();
        /// <summary>
        /// Column name to a fixed number of decimals; the constructor adds RetentionTime with 3.
        /// </summary>
        private Dictionary<string, int> m_mapColumnRounded = new Dictionary<string, int>();
        /// <summary>
        /// Compounds browser; the constructor gives it the application mode and may take its
        /// DefaultDatabasePath as the database folder.
        /// </summary>
        ITallalorOptCompoundsBrowser m_pTallalorOptCompoundsBrowser = new TallalorOptCompoundsBrowser();
        /// <summary>
        /// Summary view columns the constructor marks as editable: precursor ion, fragmentor,
        /// abundance, product ion and CE.
        /// </summary>
        private List<string> m_EditableSummaryViewCols = new List<string>();
        /// <summary>
        /// Switches that let the matching event handlers know whether to run; the constructor turns
        /// the after-cell-update one on.
        /// </summary>
        private bool m_bRaiseEvent_ultraGridAfterCellUpdate = true;
        private bool m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
        private bool m_bRaiseEvent_txtOptimatorSetup_TextChanged = true;
        /// <summary>
        /// Column name lists for the compound, summary and method grids, covering order,
        /// visibility, merging, fill menus and export.
        /// </summary>
        private List<string> m_arrGridColumns = new List<string>();
        private List<string> m_arrMergeCellsInColumns = new List<string>();
        private List<string> m_arrGridColumnSequence = new List<string>();
        private List<string> m_arrGridColumnSequenceSummaryView = new List<string>();
        private List<string> m_arrGridColumnVisible = new List<string>();
        private List<string> m_arrGridColumnVisibleSummaryTable = new List<string>();
        private List<string> m_arrCompTableColumnForFillmenu = new List<string>();
        private List<string> m_arrSummaryTableColumnForFillmenu = new List<string>();
        private List<string> m_arrMethodTableColumnForFillmenu = new List<string>();
        private List<string> m_arrGridColumnExport = new List<string>();
        private List<string> m_arrDefaultChargeStates = new List<string>();
        private List<string> m_arrMultiChrgStatePosAdducts = new List<string>();
        private List<string> m_arrMultiChrgStateNegAdducts = new List<string>();
        private List<string> m_arrExportGridColumns = new List<string>();
        private Dictionary<string, List<string>> m_mapMultiValuedColumns = new Dictionary<string, List<string>>();
        /// <summary>
        /// Key is name of column in DB table
        /// Value is column name and column type. Eg: Key: MasterSrceScanParam
        /// Value: MasterSrceScanParam, txt Key: Method Value: Method, cmb
        /// </summary>
        private Dictionary<string, List<string>> m_mapColKeyVsColCaption = new Dictionary<string, List<string>>();
        /// <summary>
        /// Same shape as m_mapColKeyVsColCaption, used for the peptide CSV file.
        /// </summary>
        private Dictionary<string, List<string>> m_mapColKeyVsColCaptionForPeptideCSVFile = new Dictionary<string, List<string>>();
        /// <summary>
        /// Rows and text from the last copy, used by paste.
        /// </summary>
        private List<DataRowView> m_copiedDataRowViews = new List<DataRowView>();
        private string m_lastCopiedData = string.Empty;
        /// <summary>
        /// Per grid band, the fields used to find duplicate rows; InitializeDuplicateRowFieldList
        /// fills it during construction.
        /// </summary>
        private Dictionary<BAND, List<string>> m_mapDuplicateGridRowValidationFieldList = new Dictionary<BAND, List<string>>();
        /// <summary>
        /// Map of Compound Name vs List of Grid row indexed which corresponds to this compound
        /// </summary>
        private Dictionary<string, List<int>> m_mapCompNameVsGridRowIndexes = new Dictionary<string, List<int>>();
        /// <summary>
        /// Ion source type to display name, filled once in the constructor from the adaptor; if a
        /// type repeats, its first name is kept.
        /// </summary>
        private Dictionary<MSSourceType, string> m_mapIonSourceTypeVsIonSourceName = new Dictionary<MSSourceType, string>();

        //Optimizer Custom window
        ITallalorFileSelectionDialog m_AcqMethodSelectionDialog = new TallalorDialog();
        /// <summary>
        /// File dialogs for acquisition and data analysis methods; the constructor sets up the
        /// acquisition one fully, and the other only gets help file and help ID.
        /// </summary>
        ITallalorFileSelectionDialog m_DAMethodSelectionDialog = new TallalorDialog();
        /// <summary>
        /// Decides whether to optimizer or optimatorREx
        /// </summary>
        private OPTIMIZATION_TYPE m_runOptimizationType = OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION;
        private System.Windows.Forms.ToolTip m_toolTipErrorCycleTime = new System.Windows.Forms.ToolTip();
        //Menu
        MenuStrip m_mainMenu = new MenuStrip();

        #endregion Private members

        #region Constructors
        /// <summary>
        /// Main OptimatorUI class constructor
        /// </summary>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="Agilent.MassSpectrometry.Optimator.Optimizer.OptimizerException"></exception>
        /// <exception cref="Exception"></exception>
        public OptimatorUI() {
            // The trace module is set first, so tracing from the rest of construction carries this
            // module's key.
            LCMSAcquisition.TallalorVoyTrace.TraceMe.TR_SET_MODULE(TRACEKEY_OPTIMIZER_UI);
            
            // Each outer catch shows a message box and then rethrows, so a failed start reaches
            // whoever created the form.
            try {
                //Check the splash Screen
                try {
                    // Splash screen failures are swallowed, and startup continues without one.
                    m_splashScreenMgr = new SplashScreenManager();
                    m_splashScreenMgr.LoadSplashScreen();
                } catch {
                }

                // Variable initialization
                m_currentOptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                // The icon depends on the static mode field, so OptimatorMode must be set before
                // the form is created.
                if (m_optimatorMode == Shared.OPTIMATOR_MODE.SIMULATION)
                    Icon = Properties.Resources.OptimatorUI_Offline;
                else
                    Icon = Properties.Resources.OptimatorUI_Online;
                // Clipboard buffers for cut rows, copied cells and copied rows start empty.
                m_cutGridRows = new ArrayList();
                m_copyGridCells = new ArrayList();
                // Instantiate the dropdown control used to display values in the grid colmn,MethodName
                m_copiedDataRowViews = new List<DataRowView>();
                m_tableCopiedRows = new System.Data.DataTable();
                // Drop-down used for the method name column in the grid.
                m_dropdownForTableMethod = new UltraDropDown();
                #region Table Method Combo Drop down
                #region Column Settings
                // Dotted cell and row borders for the method drop-down.
                m_dropdownForTableMethod.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
                m_dropdownForTableMethod.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;

                #endregion
                #endregion Table Method Combo Drop down

                // Creates the designer controls; every later line that touches panels, grids,
                // labels or text boxes depends on it running first.
                InitializeComponent();
                // Initializes the internal value list of cell IDs on the grid.
                ResetValueListRowID();
                // The empty "no file" entry uses Int32.MinValue as its ID.
                AddValueToValueListRowID(Int32.MinValue, ""); // Add 1 empty item which indicates "no file".
                InitializeDuplicateRowFieldList();
                //Enable the AutoScroll flag
                panelPrecursorIonSelTab.AutoScroll = true;
                panelProductIonSelTab.AutoScroll = true;
                panelOptimatorSetupTab.AutoScroll = true;
                // Zero bounds keep the merged-cell text box on the form but out of sight.
                txtMergedCell.BorderStyle = System.Windows.Forms.BorderStyle.None;
                //Hide the textbox using bounds
                txtMergedCell.SetBounds(0, 0, 0, 0);
                
                // Both row IDs start at -1, before any row is chosen.
                m_rowIDForCompoundTable = -1;
                m_rowIDForMultipleMethodTable = -1;
                
                // Remember grid states in case we need to undo some action.
                m_gridLastOperationDone = new GRIDLASTOPERATION();
                // Clears the record used to undo the last grid operation.
                m_gridLastOperationDone.ResetToDefault();
                
                // Initialize the LastSavedProject value.
                m_bIsDefaultProject = true;
                // Stores the ID of last highlighted row on Optimator User interface
                m_lastRowHighLighted = "";
                m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                // Fill the columns for which decimal need to be controlled.
                m_columnsValueRounded.Add(OPTCMPINFO_MASS);
                m_columnsValueRounded.Add(OPTCMPINFO_FRAGMENTOR);
                m_columnsValueRounded.Add(OPTCMPINFO_ABUNDANCE);
                m_columnsValueRounded.Add(OPTCMPINFO_CE);
                m_columnsValueRounded.Add(OPTCMPINFO_CELLACCELV);
                m_columnsValueRounded.Add("Amount");
                m_columnsValueRounded.Add("RTWindow");
                m_columnsValueRounded.Add("ResponseFactor");
                // RetentionTime keeps 3 decimal places.
                m_mapColumnRounded.Add("RetentionTime", 3);

                // Only these summary view columns are listed as editable.
                m_EditableSummaryViewCols.Add(OPTCMPINFO_PRECURSORION);
                m_EditableSummaryViewCols.Add(OPTCMPINFO_FRAGMENTOR);
                m_EditableSummaryViewCols.Add(OPTCMPINFO_ABUNDANCE);
                m_EditableSummaryViewCols.Add(OPTCMPINFO_PRODUCTION);
                m_EditableSummaryViewCols.Add(OPTCMPINFO_CE);


                // Create an Optimizer Instance
                
                m_optimizer = new Optimizer();
                // Simulation starts the optimizer offline and every other mode starts it normally;
                // both then take the Voyager adaptor that the rest of the constructor and
                // InitializeUI use.
                if (m_optimatorMode == Shared.OPTIMATOR_MODE.SIMULATION) {
                    m_optimizer.InitOffline(OptimizerApplicationMode);
                    m_voyagerAdaptor = m_optimizer.GetVoyagerAdapter();
                } else {
                    m_optimizer.Init(OptimizerApplicationMode);
                    m_voyagerAdaptor = m_optimizer.GetVoyagerAdapter();
                }
                //Throws an exception if invalid format is given for vpos
                try {
                    // Any exception from validating the sample vial position "1" is discarded and
                    // the result is unused.
                    m_voyagerAdaptor.ValidateVialPositionString(("1"));
                } catch {
                    //Do Nothing
                }
                // The two arrays are paired by index; the count comes from the types array, so the
                // names array must be at least that long.
                Array ionSourceTypes, ionSourceNames;
                try {
                    //Get the available source information from voyager
                    m_voyagerAdaptor.GetAvailableSourceInfo(out ionSourceTypes, out ionSourceNames);
                    int count = ionSourceTypes.GetLength(0);
                    
                    m_mapCompNameVsGridRowIndexes.Clear();
                    MSSourceType msSrcType = (MSSourceType)(-1);
                    string msSrcName = "";
                    // Each type and name pair goes into the map; a type seen again keeps its first
                    // name.
                    for (int count1 = 0; count1 < count; count1++) {
                        msSrcType = (MSSourceType)ionSourceTypes.GetValue(count1);
                        msSrcName = (string)ionSourceNames.GetValue(count1);
                        //Add to list
                        //Check if already added which is not expected
                        if (!m_mapIonSourceTypeVsIonSourceName.ContainsKey(msSrcType)) {
                            m_mapIonSourceTypeVsIonSourceName.Add(msSrcType, msSrcName);
                        }
                    }
                } catch (Exception) {
                }
                
                
                // The browser learns the application mode before its DefaultDatabasePath is read
                // below.
                m_pTallalorOptCompoundsBrowser.OptimizerApplicationMode = OptimizerApplicationMode;
                // Create a Database Manager instance. When the folder holding the default Optimizer database can not be found,
                // TallalorDataSourceManager.DefaultDatabasePath will be null.
                // When starting OptimatorUI from command line, pass the database path to OptimatorUI,so that OptimatorUI will use it.
                if (m_startingDatabase != null) {
                    m_optimizerDatabasePath = m_startingDatabase;
                }else{
                    m_optimizerDatabasePath = m_pTallalorOptCompoundsBrowser.DefaultDatabasePath;
                }

                // If neither the command line nor the browser gave a folder, Databases\Optimizer
                // is appended under the adaptor's customer home.
                if (string.IsNullOrEmpty(m_optimizerDatabasePath)) {
                    m_optimizerDatabasePath = Path.Combine(m_voyagerAdaptor.GetMHCustomerHome(), "Databases\\Optimizer");
                }
                // Add an event handler to listen to status changes in the optimizator.
                m_optimizer.OptimatorStatusEvent += new Optimizer.OptimatorStatusEventHandler(OptimatorStatusEvent);
                // Create objects to access the Optimator database.
                m_pDataSourceMgr = new TallalorDataSourceManager();
                // The path is set before CompoundInfo and MultipleMethodInfo receive the manager
                // by ref.
                m_pDataSourceMgr.SetDatabasePath(m_optimizerDatabasePath);

                // Instantiate utility classes which provide database item information.
                m_compoundInfo = new CompoundInfo(ref m_voyagerAdaptor, ref m_pDataSourceMgr);
                m_adductInfo = new AdductInfo();
                m_exclusionInfo = new ExclusionInfo();
                m_projectInfo = new ProjectInfo();
                //Create a MultipleMethodInfo
                m_multipleMethodInfo = new MultipleMethodInfo(ref m_voyagerAdaptor, ref m_pDataSourceMgr);
                //Create a filter used by compound browser and multiple method table
                m_filterClause = new TallalorFilterClause();
                //Create a gmethod for multi- valued columns
                m_customMergedCellEvaluator = new CustomMergedCellEvaluator();
                //Create a gmethod for multi- valued columns
                RefreshMultiValuedColumns();
                                
                // Menus and toolbar items are built before the Opening handler is hooked up,
                // before the caption rewrites below and before the peptide tool lookups; those
                // lookups index the maps these calls fill.
                CreateMainMenuItems();
                CreateToolBarItems();
                CreateContextMenuItems();

                // Add event handler when context menu is opened.
                m_contextmenuGrid.Opening += new CancelEventHandler(contextmenuGrid_Opening);
                // Under Mono ContextMenuStrip.Show(control, point) leaves SourceControl empty, so the grids own the menu.
                ultraGrid.ContextMenuStrip = m_contextmenuGrid;
                ultraGridMultipleMethod.ContextMenuStrip = m_contextmenuGrid;
                ultraGridSummaryView.ContextMenuStrip = m_contextmenuGrid;

                // The main grid uses flat mode, multi-column sort on header click, free column
                // sizing and row and cell error display.
                ultraGrid.UseFlatMode = DefaultableBoolean.True;
                ultraGrid.UpdateMode = UpdateMode.OnUpdate;
                ultraGrid.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
                ultraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
                ultraGrid.DisplayLayout.Override.AllowColSizing = AllowColSizing.Free;
                // Users cannot customize the toolbars at run time.
                ultraToolbarsManager.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
                ultraGridMultipleMethod.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
                // Disable multiple column/row scroll regions.
                ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
                ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
                ultraGridSummaryView.DisplayLayout.MaxRowScrollRegions = 1;
                ultraGridSummaryView.DisplayLayout.MaxColScrollRegions = 1;
                ultraGridMultipleMethod.DisplayLayout.MaxRowScrollRegions = 1;
                ultraGridMultipleMethod.DisplayLayout.MaxColScrollRegions = 1;
                ultraGridSummaryView.UseFlatMode = DefaultableBoolean.True;
                // The summary view sits at the main grid's position, so both occupy the same
                // place.
                ultraGridSummaryView.Left = ultraGrid.Left;
                ultraGridSummaryView.Top = ultraGrid.Top;
                // The export grid stays hidden and is used only for Excel export.
                ultraGridExportToExcel.Visible = false;

                // Any exception from this check reaches the outer catches, which show it and
                // rethrow.
                CheckForRequiredDirectoriesAndFiles();

                // For each column key with a non-empty caption list, the last entry plus "..."
                // becomes the text of the matching context menu item; for a list {"A","B"} the
                // item reads "B...".
                string colKey = string.Empty;
                colKey = "ChemicalClass";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "GroupName";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Text = m_mapColKeyVsColCaption[colKey][m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "OtherNames";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "RegMethod";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "Synonym";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "TradeName";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";
                colKey = "UserDefinedList";
                if (this.m_mapColKeyVsColCaption.ContainsKey(colKey) && this.m_mapColKeyVsColCaption[colKey].Count > 0)
                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Text = this.m_mapColKeyVsColCaption[colKey][this.m_mapColKeyVsColCaption[colKey].Count - 1] + "...";

                // Runs after menus and captions are set up.
                MigrateFromConfigFileToDatabase();

                // The CSV-to-peptide and peptide extraction tools are hidden in both the toolbar
                // and the main menu unless the mode is PEPTIDE.
                if (OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE) {
                    this.ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.CSV_TO_PSQ.ToString()].SharedProps.Visible = false;
                    this.ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.EXTRACT_PEPTIDE.ToString()].SharedProps.Visible = false;
                    this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CSV_TO_PSQ.ToString()].Visible = false;
                    this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.EXTRACT_PEPTIDE.ToString()].Visible = false;
                }
                //Initilaize MethodInfoUC
                MethodInfoUC mInfoUC = new MethodInfoUC();
                //Acquisition Method Open Filter
                m_AcqMethodSelectionDialog.AppPlugIn = mInfoUC;
                m_AcqMethodSelectionDialog.DialogTitle = Properties.Resource.SELECT_METHOD;
                m_AcqMethodSelectionDialog.InitialDirectory = m_voyagerMethodHome;
                m_AcqMethodSelectionDialog.AllowMultiSelect = false;
                // Initialize runs after the plugin, title, folder and single-select option are
                // set; help file and help ID are set after it.
                m_AcqMethodSelectionDialog.Initialize(DialogMode.OPEN);
                m_AcqMethodSelectionDialog.HelpFile = m_helpFilePath;
                m_AcqMethodSelectionDialog.HelpId = GetHelpID("OpenMethodDialog");
                //Data Analysis Method Open Filter
                m_DAMethodSelectionDialog.HelpFile = m_helpFilePath;
                // The data analysis dialog reuses the acquisition dialog's help ID.
                m_DAMethodSelectionDialog.HelpId = m_AcqMethodSelectionDialog.HelpId;
                // Online, the model is MSModel without its last character; a 6-character string
                // keeps its first 5.
                if (m_optimatorMode == OPTIMATOR_MODE.ONLINE) {
                    m_instrumentModel = m_voyagerAdaptor.MSModel.Substring(0, m_voyagerAdaptor.MSModel.Length - 1);
                    // For models containing "6490", the tune file label is shown, the fragmentor
                    // range, fine step and fixed or overwrite controls are hidden, and their
                    // values are reset to 100 to 200, unchecked and empty.
                    if (m_instrumentModel.Contains("6490")) {
                        lblTuneFile.Visible = true;
                        lblFragRange.Visible = false;
                        lblFragFrom.Visible = false;
                        txtFragCoarseFrom.Visible = false;
                        lblFragTo.Visible = false;
                        txtFragCoarseTo.Visible = false;
                        ckFragFine.Visible = false;
                        lblFragStep.Visible = false;
                        txtFragFineStep.Visible = false;
                        lblPlusMinus.Visible = false;
                        ckFixedFragmentor.Visible = false;
                        txtFixedFrag.Visible = false;
                        ckOverWriteFrag.Visible = false;
                        txtFragCoarseFrom.Text = "100";
                        txtFragCoarseTo.Text = "200";
                        ckFragFine.Checked = false;
                        ckFixedFragmentor.Checked = false;
                        txtFixedFrag.Text = "";
                        ckOverWriteFrag.Checked = false;
                    }
                } else {
                    // Offline modes use a fixed model string.
                    m_instrumentModel = "G6420";
                }
            }catch (FileNotFoundException fex) {
                // Missing files and folders are printed to the console, shown with their own
                // message and rethrown.
                Console.WriteLine("Exception in : OptimatorUI()" + fex.Message);
                MessageBox.Show(fex.Message, Properties.Resource.MSG_TITLE_OPTIMATOR,MessageBoxButtons.OK,MessageBoxIcon.Error);
                throw;
            }catch (DirectoryNotFoundException dex) {
                Console.WriteLine("Exception in : OptimatorUI()" + dex.Message);
                MessageBox.Show(dex.Message, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;

            } catch (OptimizerException) {
                // Optimizer failures show a generic start failure message and rethrow.
                MessageBox.Show(Properties.Resource.ERR_FAIL_START_OPTIMATOR, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw;
            } catch (Exception) {
                // Any other exception shows the data file error message and rethrows.
                MessageBox.Show(Properties.Resource.MSG_DATAFILE_ERROR, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw;
            }

        }

        /// <summary>
        /// Runs after the constructor. It sets the Globals limits, loads a project and activates
        /// the editor pane; any exception is printed to the console and swallowed, so the form
        /// stays open even if the project did not load.
        /// </summary>
        public void InitializeUI()
        {
            try {
                // When starting UI, status is "not running" (OPTIMATORPROC_IDLE)
                // which means the optimator is not currently optimizing values
                // for the list of compounds in the current project.
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                SteppedRange optRange;
                // Online, limits come from the instrument: mass range only in peptide mode, then
                // the fragmentor, CE and DeltaEMCV ranges with their steps.
                if (OptimatorMode == Shared.OPTIMATOR_MODE.ONLINE) {
                    optRange = m_voyagerAdaptor.InstrumentMassRange;
                    if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE) {
                        Globals.MAX_MASS = optRange.high;
                        Globals.MIN_MASS = optRange.low;
                    }
                    optRange = m_voyagerAdaptor.GetParamRange(MSParameterType.FragmentorCoarse);
                    Globals.MAX_FRAG = optRange.high;
                    Globals.MIN_FRAG = optRange.low;
                    Globals.MIN_FRAG_STEP = optRange.step;
                    optRange = m_voyagerAdaptor.GetParamRange(MSParameterType.CellAccelV);
                    Globals.MAX_CE = optRange.high;
                    Globals.MIN_CE = optRange.low;
                    Globals.MIN_CE_STEP = optRange.step;
                    // Fine steps are set equal to the coarse steps.
                    Globals.MIN_FRAG_FINESTEP = Globals.MIN_FRAG_STEP;
                    Globals.MIN_CE_FINESTEP = Globals.MIN_CE_STEP;
                    // The DeltaEMCV range fills the CELLACCELV limits.
                    optRange = m_voyagerAdaptor.GetParamRange(MSParameterType.DeltaEMCV);
                    Globals.MAX_CELLACCELV = optRange.high;
                    Globals.MIN_CELLACCELV = optRange.low;
                } else {
                    // Offline, every range runs from 0 to Int32.MaxValue with zero steps.
                    Globals.MAX_MASS = Int32.MaxValue;
                    Globals.MIN_MASS = 0;
                    Globals.MAX_FRAG = Int32.MaxValue;
                    Globals.MIN_FRAG = 0;
                    Globals.MIN_FRAG_STEP = 0;
                    Globals.MAX_CE = Int32.MaxValue;
                    Globals.MIN_CE = 0;
                    Globals.MIN_CE_STEP = 0;
                    Globals.MIN_FRAG_FINESTEP = Globals.MIN_FRAG_STEP;
                    Globals.MIN_CE_FINESTEP = Globals.MIN_CE_STEP;
                    Globals.MAX_CELLACCELV = Int32.MaxValue;
                    Globals.MIN_CELLACCELV = 0;
                }
                // If LastSavedProject or DefaultProjectName is missing from the settings XML,
                // SelectSingleNode returns null and reading InnerText throws into the catch below.
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(m_projectSettingFilePath);
                string lastSavedProjectName = xDoc.SelectSingleNode("//LastSavedProject").InnerText;
                // An empty last saved name falls back to the default project name and marks the
                // project as the default.
                if (string.IsNullOrEmpty(lastSavedProjectName)) {
                    m_bIsDefaultProject = true;
                    lastSavedProjectName = xDoc.SelectSingleNode("//DefaultProjectName").InnerText;
                } else {
                    m_bIsDefaultProject = false;
                }
                // A command-line project replaces the last saved one.
                if (m_startingProject == null) {
                    LoadProject(lastSavedProjectName);
                } else {
                    // The project named on the command line is a saved one, not the default.
                    m_bIsDefaultProject = false;
                    LoadProject(m_startingProject);
                }
                // If the loaded name matches neither the saved name nor the command-line name, the
                // user is told the project was not found and the default was loaded.
                if (lastSavedProjectName != m_projectName &&
                    m_projectName != m_startingProject) {
                    MessageBox.Show(Properties.Resource.PROJECT_NOT_FOUND + " '" + lastSavedProjectName + "'. " + Properties.Resource.PROJECT_LOAD_DEFAULD, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                //Activate the Optimator Editor tab.
                this.ultraDockManager.ControlPanes[PANEL_OPTIMATOREDITOR_KEY].Activate();

            }catch(Exception ex1){
                Console.WriteLine("Exception in OptimatorUI.OptimatorUI_Load(): "+ex1.Message);
            }
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Get/Set's application mode
        /// </summary>
        public static OPTIMIZER_APPMODE OptimizerApplicationMode {
            // Static, shared by every instance; read by the constructor, so it must be set first.
            get { return m_optimizerAppMode; }
            set { m_optimizerAppMode = value; }
        }
        /// <summary>
        /// Get/Set's current running optimator mode
        /// </summary>
        public static OPTIMATOR_MODE OptimatorMode {
            // Static; selects offline or online start and the icon in the constructor.
            get { return m_optimatorMode; }
            set { m_optimatorMode = value; }
        }
        /// <summary>
        /// Get/Set's current Optimator DB
        /// </summary>
        public static string OptimatorDatabase {
            // Static; a non-null value overrides the default database folder in the constructor.
            get { return m_startingDatabase; }
            set { m_startingDatabase = value; }
        }
        /// <summary>
        /// Get/Set's current Optimator Project
        /// </summary>
        public static string OptimatorProject {
            // Static; a non-null value is loaded by InitializeUI instead of the last saved
            // project.
            get { return m_startingProject; }
            set { m_startingProject = value; }
        }
        #endregion Properties

        #region UI Events

        /// <summary>
        /// The OptimatorUI_Load event handler.
        /// Handles the OptimatorUI_Load event to support the visual studio 2005 implementation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains no event data.</param>
        private void OptimatorUI_Load(object sender, EventArgs e) {
            // Restores the saved size, position and state; any exception leaves whatever was set
            // before it.
            try {
                // The place is set here, so Mono must not centre the window after Load.
                this.StartPosition = FormStartPosition.Manual;
                this.Width = Properties.AppSettings.Default.WindowWidth;
                this.Height = Properties.AppSettings.Default.WindowHeight;
                this.Left = Properties.AppSettings.Default.WindowLocationX;
                this.Top = Properties.AppSettings.Default.WindowLocationY;
                //Sometimes when both 'WxH' and 'Maximized' are saved for UI,it becomes minimized upon UI load.
                //To avoid this do the following-- if it's minimized replace it with normal
                this.WindowState = (FormWindowState)Properties.AppSettings.Default.WindowState;
                if (this.WindowState == FormWindowState.Minimized) {
                    this.WindowState = FormWindowState.Normal;
                }
                // If any saved size is zero or less, or any position is negative, the window takes
                // the full working width and 75% of the working height, centered vertically; for a
                // working area 1000 high, Height is 750 and Top is 125.
                if (Properties.AppSettings.Default.WindowWidth <= 0
                    || Properties.AppSettings.Default.WindowHeight <= 0
                    || Properties.AppSettings.Default.WindowLocationX < 0
                    || Properties.AppSettings.Default.WindowLocationY < 0) {
                    Screen screen = Screen.PrimaryScreen;
                    this.Height = (int)(screen.WorkingArea.Height * 0.75);
                    this.Width = screen.WorkingArea.Width;
                    this.Left = 0;
                    this.Top = ((int)(screen.WorkingArea.Height - Height) / 2);
                }
            } catch {
                // Do nothing
            }
        }

        /// <summary>
        /// The OptimatorUI_Resize event handler.
        /// Handles the OptimatorUI_Resize event to support the visual studio 2005 implementation.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains no event data.</param>
        private void OptimatorUI_Resize(object sender, EventArgs e) {
            try {
                // Each of the four panels gets a quarter of the form width, so a 1200-pixel form
                // gives 300 each; a missing panel key is ignored.
                this.ultraStatusBar.Panels[STATUSBAR_PANEL_PROJECTNAME_KEY].Width = (int)(this.Width*(0.25));
                this.ultraStatusBar.Panels[STATUSBAR_PANEL_OPTSTATUS_KEY].Width = (int)(this.Width*(0.25));
                this.ultraStatusBar.Panels[STATUSBAR_PANEL_PROGRESSBAR1_KEY].Width = (int)(this.Width*(0.25));
                this.ultraStatusBar.Panels[STATUSBAR_PANEL_PROGRESSBAR2_KEY].Width = (int)(this.Width *(0.25));

            } catch (Exception) {
            }
        }
        #endregion UI Events
    }

}

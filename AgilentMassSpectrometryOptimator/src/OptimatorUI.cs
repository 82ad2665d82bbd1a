/*
 * Declares the fixed keys, captions and XML element names that the Optimizer main form uses to
 * address its status bar panels, tabs, grid columns, compound table fields and settings files. It
 * also declares the private state fields for paths, project data, grid row and cell buffers and
 * helper objects, plus four Win32 entry points from user32. Only declarations appear here. Each
 * string value is the actual text a lookup compares, so a key must match exactly the name it is
 * meant to find.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataAccessManager;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region members

        #region app setting config file members

        /// <summary>
        /// Kept as a named constant so every lookup of the editor panel uses the same text.
        /// </summary>
        private const string PANEL_OPTIMATOREDITOR_KEY = "Panel_OptimatorEditor";

        /// <summary>
        /// Of the status bar keys, only ProjectName and OptStatus pair with the _TEXT caption
        /// constants below; DatabaseName has no caption constant.
        /// </summary>
        private const string STATUSBAR_PANEL_DATABASENAME_KEY = "DatabaseName";

        private const string STATUSBAR_PANEL_PROJECTNAME_KEY = "ProjectName";

        private const string STATUSBAR_PANEL_OPTSTATUS_KEY = "OptStatus";

        /// <summary>
        /// The two progress bar keys differ, so each bar panel can be addressed on its own.
        /// </summary>
        private const string STATUSBAR_PANEL_PROGRESSBAR1_KEY = "PrgBarCurrentRecord";

        private const string STATUSBAR_PANEL_PROGRESSBAR2_KEY = "PrgBarAllRecords";

        private const string STATUSBAR_PANEL_PROJECTNAME_TEXT = "Project Name";

        private const string STATUSBAR_PANEL_OPTSTATUS_TEXT = "Optimizer Status";

        /// <summary>
        /// With an empty caption, the leading column shows no header text.
        /// </summary>
        public const string GRID_FIST_COLUMN_KEY = "RowSelector";

        public const string GRID_FIST_COLUMN_CAPTION = "";

        /// <summary>
        /// Shares the value "RowID" with OPTCMPINFO_ROWID and TABLEROWID_ROWIDKEY, so all three
        /// name the same text; changing one alone would make them differ.
        /// </summary>
        public const string GRID_ROWID_COLUMN_KEY = "RowID";

        public const string GRID_ROWID_COLUMN_CAPTION = "RowID";

        private const string TAB_COMPOUND_KEY = "CompoundTab";

        private const string TAB_PRECURSORIONSEL_KEY = "PrecursorIonSelTab";

        private const string TAB_PRODUCTIONSEL_KEY = "ProductIonSelTab";

        private const string TAB_OPTIMATORSETUP_KEY = "OptimatorTab";

        /// <summary>
        /// As public members of an internal class, these values can be reached from anywhere in the
        /// same assembly but not from outside it.
        /// </summary>
        public const string SAMPLEINTRODUCTIONMETHOD_MANUALINFUSION = "ManualInfusion";

        public const string SAMPLEINTRODUCTIONMETHOD_LOOPINJECTION = "LoopInjection";

        public const string SAMPLEINTRODUCTIONMETHOD_CHROMATOGRAPHICINJECTION = "ChromatographicInjection";

        #region compound table

        /// <summary>
        /// The string value, not the constant name, is what a column lookup compares; for example,
        /// OPTCMPINFO_MASS resolves to "NominalMass".
        /// </summary>
        private const string OPTCMPINFO_ROWID = "RowID";

        private const string OPTCMPINFO_COMPOUND_NAME = "CompoundName";

        private const string OPTCMPINFO_FORMULA = "Formula";

        private const string OPTCMPINFO_MASS = "NominalMass";

        private const string OPTCMPINFO_PRECURSORION = "PrecursorIon";

        private const string OPTCMPINFO_FRAGMENTOR = "Fragmentor";

        private const string OPTCMPINFO_PRODUCTION = "ProductIon";

        private const string OPTCMPINFO_CE = "CollisionEnergy";

        private const string OPTCMPINFO_CELLACCELV = "CellAcceleratorVoltage";

        private const string OPTCMPINFO_ISPRIMARYMRM = "IsPrimaryMRM";

        private const string OPTCMPINFO_ISTRIGGERMRM = "IsTriggerMRM";

        private const string OPTCMPINFO_TRIGGERENTRANCEDELAYTIME = "TriggerEntranceDelayTime";

        private const string OPTCMPINFO_TRIGGERDELAYTIME = "TriggerDelayTime";

        private const string OPTCMPINFO_TRIGGERWINDOW = "TriggerWindow";

        private const string OPTCMPINFO_TRIGGERMRMTHRESHOLD = "TriggerMRMThreshold";

        private const string OPTCMPINFO_VIALNUMBER = "VialNumber";

        private const string OPTCMPINFO_ABUNDANCE = "Abundance";

        private const string OPTCMPINFO_COMPOUNDID = "CompoundID";

        private const string OPTCMPINFO_METHODID = "ProjectMethodID";

        private const string OPTCMPINFO_FLAGGED = "Flagged";

        private const string OPTCMPINFO_INSTID = "InstrumentID";

        private const string OPTCMPINFO_INSTMODEL = "InstrumentModel";

        private const string OPTCMPINFO_FLAGID = "FlagID";

        private const string OPTCMPINFO_DATEOPTIMIZED = "DateOptimized";

        #endregion compound table

        #region application config file

        /// <summary>
        /// XML element names are case-sensitive, so "configuration" and "project" must stay
        /// lowercase while the other names begin with a capital.
        /// </summary>
        public const string XMLNODE_CONFIG_ROOT = "configuration";

        public const string XMLNODE_CONFIG_DEFAULTPROJECTNAME = "DefaultProjectName";

        public const string XMLNODE_CONFIG_LASTSAVEDPROJECT = "LastSavedProject";

        public const string XMLNODE_CONFIG_PROJECT = "project";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_EXPORT = "ExportGridColumns";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_SHOW = "ShowGridColumns";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_SHOW_SUMMARYVIEW = "ShowGridColumnsSummaryView";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_SEQUENCE = "ColumnSequence";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_SEQUENCE_SUMMARYVIEW = "ColumnSequenceSummaryView";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_FILLMENU_COMPOUNDTABLE = "CompoundTableColumnsForFillMenu";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_FILLMENU_SUMMARYTABLE = "SummaryTableColumnsForFillMenu";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS_FILLMENU_METHODTABLE = "MethodTableColumnsForFillMenu";

        public const string XMLNODE_CONFIG_DEFAULTCHARGESTATE = "DefaultChargeState";

        public const string XMLNODE_CONFIG_MULTICHAGESTATE_POSITIVEADDUCT = "PositiveAdduct";

        public const string XMLNODE_CONFIG_MULTICHAGESTATE_NEGATIVEADDUCT = "NegativeAdduct";

        public const string XMLNODE_CONFIG_MASSDECIMALPRECISION = "MassDecimalPrecision";

        public const string XMLNODE_CONFIG_MERGECELLSINCOLUMNS = "MergeCellsInColumns";

        public const string XMLNODE_CONFIG_GRIDCOLUMNS = "GridColumns";

        public const string XMLNODE_CONFIG_WINDOWSIZE = "WinSize";

        /// <summary>
        /// The two transitions node names pair by name with the int fields m_TransitionsTobeStore
        /// and m_TransitionsForMethodCreation declared below.
        /// </summary>
        public const string XMLNODE_CONFIG_DEFAULT_SAVE_TRANSITIONS = "DefaultTransitionsTobeStored";

        public const string XMLNODE_CONFIG_MAX_SAVE_TRANSITIONS = "MaxTransitionsTobeStored";

        public const string XMLNODE_CONFIG_TRANSITIONS_FOR_METHOD_CREATION = "TransitionsForMethodCreation";

        #endregion application config file

        #region optimator setting file

        /// <summary>
        /// These names share the XMLNODE_CONFIG_ prefix with the application config names, so only
        /// the enclosing region tells which file a name belongs to.
        /// </summary>
        public const string XMLNODE_CONFIG_PROJECTNAME = "Name";

        public const string XMLNODE_CONFIG_SHOWRESULT = "ShowResult";

        public const string XMLNODE_CONFIG_FINEFRAGMENTOR = "FineFragmentor";

        public const string XMLNODE_CONFIG_FINECE = "FineCE";

        public const string XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD = "SampleIntroductionMethod";

        public const string XMLNODE_CONFIG_SELECTEDCOMPOUNDIDS = "SelectedCompoundIDs";

        public const string XMLNODE_CONFIG_MULTICOMPOUNDMRMRUN = "MultiCompoundMRMRun";

        public const string XMLNODE_CONFIG_FIXEDFRAGMENTOR = "FixedFragmentor";

        public const string XMLNODE_CONFIG_INSTRUMENT_STANDBY = "InstrumentStandBy";

        public const string XMLNODE_CONFIG_FIXEDFRAGMENTOR_VALUE = "FixedFragmentorValue";

        public const string XMLNODE_CONFIG_USECEFORMULA = "UseCEFormula";

        public const string XMLNODE_CONFIG_CESLOPE = "CESlope";

        public const string XMLNODE_CONFIG_CEINTERCEPT = "CEIntercept";

        #endregion optimator setting file

        /// <summary>
        /// Gives the four BAND values role names: compound is BAND_0, method is BAND_1, precursor
        /// ion is BAND_2 and product ion is BAND_3; as const enum values, they are fixed at compile
        /// time.
        /// </summary>
        private const BAND BAND_COMPOUND = BAND.BAND_0;

        private const BAND BAND_METHOD = BAND.BAND_1;

        private const BAND BAND_PRECURSORION = BAND.BAND_2;

        private const BAND BAND_PRODUCTION = BAND.BAND_3;

        private const string GRID_DATABASE_RECORD = "DataBaseRecord";

        /// <summary>
        /// In file dialog filter syntax, the text before the bar is shown and the text after it is
        /// the pattern list, with patterns separated by semicolons; this filter accepts .xls, .xlsx
        /// and .csv, while the export filter below offers only .xls.
        /// </summary>
        private const string EXCELFILEFILTER = "Excel Worksheets(*.xls,*.xlsx,*.csv)|*.xls;*.xlsx;*.csv";

        private const string EXCELFILEFILTER_EXPORT = "Excel Worksheets(*.xls)|*.xls";

        private const string FILEFILTER_CSV = "Comma Seperated Files(*.csv)|*.csv";

        /// <summary>
        /// The default name and extension combine to CompoundData with the xls extension; the
        /// extension is stored without a leading dot.
        /// </summary>
        private const string EXCEL_DEFAULT_FILENAME = "CompoundData";

        private const string EXCEL_DEFAULT_EXT = "xls";

        /// <summary>
        /// The ampersand marks the next letter as the menu access key, so H and A are underlined in
        /// the system menu.
        /// </summary>
        private const string SYSTEMMENU_HELP_TEXT = "&Help Topics";

        private const string SYSTEMMENU_ABOUT_TEXT = "&About Optimizer...";

        /// <summary>
        /// These are the command IDs for the two items added to the system menu through AppendMenu,
        /// so they must differ from each other; Windows uses values from 0xF000 up for its own
        /// system commands, and 1000 and 1001 stay well below that.
        /// </summary>
        private const int SYSTEMMENU_HELP_ID = 1000;

        private const int SYSTEMMENU_ABOUT_ID = 1001;

        /// <summary>
        /// Show and hide captions come in pairs, one pair for each of the two panels.
        /// </summary>
        private const string PANEL_ISP_SHOW = "Show Intrument Status Panel";

        private const string PANEL_ISP_HIDE = "Hide Intrument Status Panel";

        private const string PANEL_PLOTCONTROL_SHOW = "Show Plot Control Panel";

        private const string PANEL_PLOTCONTROL_HIDE = "Hide Plot Control Panel";

        private const string TABLEROWID_ROWIDKEY = "RowID";

        private const string TABLEROWID_DISPLAYTEXTKEY = "DisplayVlaue";

        private const string GRPBOX_RUNSTEPS_TEXT1 = "Runs per compound =";

        private const string GRPBOX_RUNSTEPS_TEXT2 = "(Read Only)";

        private const string DLG_TITLE_SHOWHIDE_COLS = "Show/Hide Columns";

        private const string TRACEKEY_OPTIMIZER_UI = "OptimizerUI";

        #endregion app setting config file members

        #region private members

        /// <summary>
        /// Like any unassigned reference field, each path and name string is null until it is set.
        /// </summary>
        private string m_projectSettingFilePath;

        private string m_optimatorSettingFilePath;

        private string m_voyagerCustomerHome;

        private string m_optimatorDataHome;

        private string m_voyagerMethodHome;

        private string m_MHInstallHome;

        private string m_OptInstallHome;

        private string m_optimizerCompoundSchemaPath;

        private string m_optimizerMethodInfoSchemaPath;

        private string m_compoundBrowserSchemaPath;

        private string m_helpFilePath;

        private string m_projectName;

        private string m_projectType;

        private string m_instrumentModel;

        private string m_lastRowHighLighted;

        /// <summary>
        /// These bool flags, like all bool fields, start as false until assigned.
        /// </summary>
        private bool m_bBlockEvent_GridSummaryViewAfterCellUpdate;

        private bool m_bBlockEvent_ultraGridSummaryViewAfterColPosChanged;

        private bool m_bBlockEvent_txtExclusions_TextChanged;

        private bool m_bBlockEvent_ultraGrid_CellChange;

        private bool m_bBlockEvent_GridSummaryViewBeforeCellUpdate;

        private bool m_bDonotCalculateCycleTime;

        private bool m_bProjectLoaded;

        /// <summary>
        /// Both transition counts start at 0 until assigned.
        /// </summary>
        private int m_TransitionsTobeStore;

        private int m_TransitionsForMethodCreation;

        /// <summary>
        /// ArrayList stores its elements as object, so reading back a row or cell needs a cast; the
        /// field stays null until a list is created.
        /// </summary>
        private ArrayList m_cutGridRows;

        private DataTable m_tableCopiedRows;

        private ArrayList m_copyGridCells;

        private DataTable m_tableRowID;

        /// <summary>
        /// The row ID counters start at 0; as long values, they can grow far past the int maximum
        /// of 2,147,483,647.
        /// </summary>
        private long m_rowIDForCompoundTable;

        private long m_rowIDForMultipleMethodTable;

        private bool m_bIsDefaultProject;

        private UltraCombo m_comboForTableRowID;

        private UltraDropDown m_dropdownForTableMethod;

        /// <summary>
        /// The array is null until assigned, and its length is fixed once it is created.
        /// </summary>
        private UltraGridCell[] m_mergedCells;

        private GRIDLASTOPERATION m_gridLastOperationDone;

        private CompoundInfo m_compoundInfo;

        private ProjectInfo m_projectInfo;

        private AdductInfo m_adductInfo;

        private ExclusionInfo m_exclusionInfo;

        private MultipleMethodInfo m_multipleMethodInfo;

        /// <summary>
        /// None of these interface and helper fields is created in its declaration, so each stays
        /// null until set.
        /// </summary>
        private Agilent.MassSpectrometry.Optimator.DataSourceManager.ITallalorDataSourceManager m_pDataSourceMgr;

        private Agilent.MassSpectrometry.Optimator.Optimizer.Optimizer m_optimizer;

        private Agilent.MassSpectrometry.Optimator.Optimizer.IOptVoyagerAdapter m_voyagerAdaptor;

        /// <summary>
        /// Because this field is static, one mode value is shared by every instance of the form,
        /// unlike the other fields, which belong to a single instance.
        /// </summary>
        private static OPTIMATOR_MODE m_optimatorMode;

        private Agilent.MassSpectrometry.Optimator.Shared.CheckBoxOnHeader m_checkBoxOnHeader;

        private Agilent.MassSpectrometry.Optimator.Shared.CustomMergedCellEvaluator m_customMergedCellEvaluator;

        private Agilent.MassSpectrometry.Optimator.DataSourceManager.ITallalorFilterClause m_filterClause;

        private Agilent.MassSpectrometry.Optimator.Optimizer.OPTIMATOR_STATUS_TYPE m_currentOptimatorStatus;

        private SplashScreenManager m_splashScreenMgr;

        private Infragistics.Win.UIElement m_UIElement;

        #endregion private members

        #endregion members

        #region win32 dll import

        /// <summary>
        /// Moves the cursor to screen coordinates x, y; the Win32 BOOL result comes back as int,
        /// nonzero on success and zero on failure.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetCursorPos")]


        public extern static int SetCursorPos(int x,
        int y);

        /// <summary>
        /// Synthesizes mouse motion and button actions: the dwFlags bits choose the action, dx and
        /// dy are relative moves unless the absolute flag is set, and dwExtraInfo is passed along
        /// with the event.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "mouse_event")]


        public extern static void mouse_event(int dwFlags,
        int dx,
        int dy,
        int cButtons,
        int dwExtraInfo);

        /// <summary>
        /// Binds the Unicode entry point directly: ExactSpelling stops the marshaler from trying
        /// name variants, CharSet.Unicode passes Item as UTF-16, and SetLastError keeps the Win32
        /// error code so Marshal.GetLastWin32Error can read it after a zero return.
        /// </summary>
        [DllImport("USER32", EntryPoint = "AppendMenuW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]


        private static extern int AppendMenu(System.IntPtr MenuHandle,
        int Flags,
        int NewID,
        string Item);

        /// <summary>
        /// With bReset 0, returns a handle to a modifiable copy of the window menu, which
        /// AppendMenu can then extend with the Help and About IDs above; a nonzero value restores
        /// the default menu instead.
        /// </summary>
        [DllImport("USER32", EntryPoint = "GetSystemMenu", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]


        private static extern System.IntPtr GetSystemMenu(System.IntPtr WindowHandle,
        int bReset);
        #endregion win32 dll import
    }
}

using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;
using System.CodeDom.Compiler;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        /// <summary>
        /// Startup options are static so Main can set them from the command line before the form
        /// exists; Optimizer is the mode when no switch is given.
        /// </summary>
        static OPTIMIZER_APPMODE m_optimizerAppMode = OPTIMIZER_APPMODE.SMALLMOL;
        /// <summary>
        /// Null means no database was named at startup.
        /// </summary>
        static string m_startingDatabase = null;
        /// <summary>
        /// Null means no project was named at startup.
        /// </summary>
        static string m_startingProject = null;

        #region Private members
        /// <summary>
        /// Records the last copy, cut or paste on a grid so a later paste knows its source table,
        /// band and kind. It is a struct, so callers that copy it get a separate record and must
        /// write it back to keep a change.
        /// </summary>
        private struct GRIDLASTOPERATION
        {
            #region Fields
            public GRIDTABLE m_gridTableName;
            public GRIDOPERATION m_gridOperationPerformed;
            public BAND m_gridBand;
            #endregion

            #region Public methods
            /// <summary>
            /// NONE in all three fields means no grid operation is pending.
            /// </summary>
            public void ResetToDefault()
            {
                m_gridTableName = GRIDTABLE.NONE;
                m_gridOperationPerformed = GRIDOPERATION.NONE;
                m_gridBand = BAND.NONE;
            }

            /// <summary>
            /// Set datagrid operation 
            /// </summary>
            /// <param name="gridTable"></param>
            /// <param name="gridOperation"></param>
            /// <param name="gridBand"></param>
            public void SetOperation(GRIDTABLE gridTable, GRIDOPERATION gridOperation, BAND gridBand)
            {
                m_gridTableName = gridTable;
                m_gridOperationPerformed = gridOperation;
                m_gridBand = gridBand;
            }
            #endregion

            #region Public properties
            /// <summary>
            /// Grid Table
            /// </summary>
            public GRIDTABLE GridTable
            {
                get
                {
                    return m_gridTableName;
                }
            }

            /// <summary>
            /// Grid Operation
            /// </summary>
            public GRIDOPERATION GridOperationPerformed
            {
                get
                {
                    return m_gridOperationPerformed;
                }
            }

            /// <summary>
            /// Grid Band
            /// </summary>
            public BAND GridBand
            {
                get
                {
                    return m_gridBand;
                }
            }
            #endregion
        }

        /// <summary>
        /// Holds the per-project option values as plain fields, with checkbox states as bools and
        /// the compound IDs, sample introduction and fragmentor value as strings.
        /// </summary>
        private class ConfigProjectSetting
        {
            public bool FineFragChecked;
            public string SelectedCompoundIDs;
            public string SampleIntroductionMethod;
            public bool MultiCompoundMRMRun;
            public bool InstrumentStandBy;
            public bool FixedFragmentorChecked;
            public string FixedFragmentorValue;
            public bool UseCEFormulaChecked;
        }

        /// <summary>
        /// Toolbar tool key
        /// </summary>
        private enum CMD_HANDLE
        {
            CMD_NEW_PROJECT,
            CMD_SAVE_PROJECT,
            CMD_SAVEAS_PROJECT,
            CMD_LOAD_PROJECT,
            CMD_DELETE,
            CMD_DELETE_ROW,
            CMD_DELETE_PROJECT,
            CMD_SAVE_COMPOUNDS,
            CMD_CLEAR_RESULT,
            CMD_IMPORT_FROM_EXCEL,
            CMD_EXPORT_TO_EXCEL,
            CMD_IMPORT_FROM_COMPBROWSER,
            CMD_EXTRACTPEPTIDE,
            CMD_CSV_TO_PSQ,
            CMD_START_OPTIMIZATION,
            CMD_STOP_OPTIMIZATION,
            CMD_START_IBP,
            CMD_ADDNEW_RECORD,
            CMD_ADDNEW_CHILDRECORD,
            CMD_COPY,
            CMD_CUT,
            CMD_PASTE,
            CMD_EDIT,
            CMD_SELECTALL,
            CMD_CLOSE_APPLICATION,
            CMD_FILL_DOWN,
            CMD_FILL_COLUMN,
        }
        /// <summary>
        /// Panel name
        /// </summary>
        private enum PANEL_NAME
        {
            ISP,                     // Injector System Parameters
            PLOT_CONTROL            // Plot control
        }
        /// <summary>
        /// Status bar panel
        /// </summary>
        private enum STATUSBAR_PANEL
        {
            PROJECTNAME,                             //  Project name
            OPTIMATOR_STATUS,                       // Optimator process status
            PROGRESSBAR_CURRENTRECORD,               // Current record progress
            PROGRESSBAR_ALLRECORDS,                  // All record progress
        }
        /// <summary>
        /// Optimization type
        /// </summary>
        private enum OPTIMIZATION_TYPE
        {
            NONE,
            ION_BREAKDOWN_PROFILE,
            NORMAL_OPTIMIZATION
        }

        /// <summary>
        /// Adduct or neutral loss type
        /// </summary>
        private enum IONTYPE
        {
            ADDUCT_POSTIVE_ION,
            ADDUCT_NEGATIVE_ION,
            NEUTRAL_LOSSES
        }
        /// <summary>
        /// Exclusion mass type
        /// </summary>
        private enum EXCLUSIONMASSTYPE
        {
            EXCLUSION_PRECURSOR_MASSES = 0,
            EXCLUSION_PRODUCT_MASSES = 1,
        }

        /// <summary>
        /// Datagrid operation 
        /// </summary>
        private enum GRIDOPERATION
        {
            NONE,
            COPYROWS,
            COPYCELLS,
            CUTROWS,
            CUTCELLS,
            PASTE
        }

        /// <summary>
        /// Windows messages that WndProc looks at
        /// </summary>
        private enum WindowsMsg
        {
            SysCommand = 0x0112                     // WM_SYSCOMMAND
        }

        /// <summary>
        /// Command IDs of the items AddMenuItemsToSystemMenu appends to the system menu
        /// </summary>
        private enum SysCommand
        {
            HELP_CONTENT = SYSTEMMENU_HELP_ID,
            ABOUT = SYSTEMMENU_ABOUT_ID
        }

        /// <summary>
        /// Trace points of the UI, passed to TraceMe as the trace level
        /// </summary>
        private enum TracePointID
        {
            OUI_TP_ID_SHOW_COMPOUND_BROWSER = 1
        }
        #endregion

        /// <summary>
        /// Define an event delegate function for Optimizer event to the application 
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="agrs"></param>
        private delegate void DelegateOptimizerEvent(object obj, Optimizer.Optimizer.OptimatorStatusEventArgs agrs);

    }
}

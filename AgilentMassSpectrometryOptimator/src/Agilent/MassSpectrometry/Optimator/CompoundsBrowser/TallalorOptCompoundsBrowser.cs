using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataAccessManager;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.CompoundsBrowser
{
    /// <summary>
    /// The compounds browser: lists the compound records of the database (one per compound, method,
    /// precursor ion and product ion, down to the last level that has rows) through the data source
    /// manager, deletes records from the database and returns the picked ones as CompoundInfo XML.
    /// </summary>
    public class TallalorOptCompoundsBrowser : ITallalorOptCompoundsBrowser
    {
        #region Constants

        /// <summary>
        /// Name of the XML document element (the data set of CompoundsBrowser.xsd).
        /// </summary>
        private const string DATASET_COMPOUNDINFO = "CompoundInfo";

        /// <summary>
        /// Name of the record element (the table of CompoundsBrowser.xsd).
        /// </summary>
        private const string TABLE_RECORD = "Compound";

        /// <summary>
        /// Columns of a record, as in CompoundsBrowser.xsd.
        /// </summary>
        internal static readonly string[] RECORD_COLUMNS = new string[]
        {
            OptimatorGlobals.PROJCOMP_PROJNAME_COL, OptimatorGlobals.COMP_COMPNAME_COL, OptimatorGlobals.COMP_FORMULA_COL,
            OptimatorGlobals.COMP_NOMINALMASS_COL, OptimatorGlobals.COMP_GROUPNAME_COL, OptimatorGlobals.PROJCOMP_VIALNUM_COL,
            OptimatorGlobals.COMP_CHEMICALCLASS_COL, OptimatorGlobals.COMP_SYNONYM_COL, OptimatorGlobals.COMP_USERDEFINEDLIST_COL,
            OptimatorGlobals.COMP_TRADENAME_COL, OptimatorGlobals.COMP_OTHERNAMES_COL, OptimatorGlobals.COMP_CASNUMBER_COL,
            OptimatorGlobals.COMP_MOLECULARWEIGHT_COL, OptimatorGlobals.COMP_COMMENTS_COL,
            OptimatorGlobals.METHOD_METHODNAME_COL, OptimatorGlobals.METHOD_POLARITY_COL, OptimatorGlobals.METHOD_IONSOURCE_COL,
            OptimatorGlobals.METHOD_IONMODE_COL, OptimatorGlobals.METHOD_COMMENT_COL,
            OptimatorGlobals.COMPRESULT_INSTRUMENTID_COL, OptimatorGlobals.COMPRESULT_INSTRUMENTMODEL_COL,
            OptimatorGlobals.COMPRESULT_FLAGGED_COL, OptimatorGlobals.COMPRESULT_FLAGID_COL, OptimatorGlobals.COMPRESULT_DATEOPTIMIZED_COL,
            OptimatorGlobals.COMPRESULT_RETTIME_COL, OptimatorGlobals.COMPRESULT_RTWINDOW_COL, OptimatorGlobals.COMPRESULT_AMOUNT_COL,
            OptimatorGlobals.COMPRESULT_REGMETHOD_COL,
            OptimatorGlobals.MSRESULT_PRECURSORION_COL, OptimatorGlobals.MSRESULT_PRECIONCHARGE_COL, OptimatorGlobals.MSRESULT_FRAGMENTOR_COL,
            OptimatorGlobals.MSRESULT_IONSPECIES_COL, OptimatorGlobals.MSMSRESULT_ABUNDANCE_COL,
            OptimatorGlobals.MSMSRESULT_PRODUCTION_COL, OptimatorGlobals.MSMSRESULT_PRODIONCHARGE_COL, OptimatorGlobals.MSMSRESULT_PRODIONNAME_COL,
            OptimatorGlobals.MSMSRESULT_AAN_TERM_COL, OptimatorGlobals.MSMSRESULT_AAC_TERM_COL, OptimatorGlobals.MSMSRESULT_CE_COL,
            OptimatorGlobals.MSMSRESULT_CELLACCELV_COL, OptimatorGlobals.MSMSRESULT_ISPRIMARYMRM_COL, OptimatorGlobals.MSMSRESULT_ISTRIGGERMRM_COL,
            OptimatorGlobals.MSMSRESULT_TRIGGERENTRANCEDELAYTIME_COL, OptimatorGlobals.MSMSRESULT_TRIGGERDELAYTIME_COL,
            OptimatorGlobals.MSMSRESULT_TRIGGERWINDOW_COL, OptimatorGlobals.MSMSRESULT_TRIGGERMRMTHRESHOLD_COL,
            OptimatorGlobals.MSMSRESULT_RESPONSEFACTOR_COL
        };

        #endregion

        #region Fields

        private OPTIMIZER_APPMODE m_applicationMode = OPTIMIZER_APPMODE.SMALLMOL;
        private OPTIMATOR_MODE m_optimatorMode = OPTIMATOR_MODE.ONLINE;
        private COMPOUNDS_BROWSER_MODE m_browserMode = COMPOUNDS_BROWSER_MODE.COMPOUNDS_BROWSER_MODE_IMPORT;
        private bool m_isProjectSaved = true;
        private ITallalorDataSourceManager m_dataSourceManager = new TallalorDataSourceManager();
        private ITallalorDataViewerObject m_compoundsViewer;
        private List<DataRow[]> m_recordPaths = new List<DataRow[]>();
        private DataTable m_deletedRecords;

        #endregion

        #region ITallalorOptCompoundsBrowser

        /// <summary>
        /// Application mode of the form; only projects of this mode are listed.
        /// </summary>
        public OPTIMIZER_APPMODE OptimizerApplicationMode
        {
            set { m_applicationMode = value; }
        }

        /// <summary>
        /// Folder of the database the browser shows; null when that folder does not exist.
        /// </summary>
        public string DefaultDatabasePath
        {
            get
            {
                string path = m_dataSourceManager.GetDatabasePath();
                return Directory.Exists(path) ? path : null;
            }
        }

        /// <summary>
        /// False while the form's current project has unsaved changes.
        /// </summary>
        public bool IsOptimizerProjectSaved
        {
            set { m_isProjectSaved = value; }
        }

        /// <summary>
        /// Sets what the browser is opened for.
        /// </summary>
        public void SetBrowserMode(COMPOUNDS_BROWSER_MODE mode)
        {
            m_browserMode = mode;
        }

        /// <summary>
        /// Sets the operating mode of the form.
        /// </summary>
        public void SetOptimatorMode(OPTIMATOR_MODE mode)
        {
            m_optimatorMode = mode;
        }

        /// <summary>
        /// Shows the browser modally and returns the picked records as CompoundInfo XML, "" for none.
        /// </summary>
        public string ImportRecords()
        {
            m_deletedRecords = CreateRecordTable();
            string result = string.Empty;
            using (CompoundsBrowserDlg dialog = new CompoundsBrowserDlg(this))
            {
                if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedRecords.Count > 0)
                {
                    DataTable picked = CreateRecordTable();
                    foreach (DataRow record in dialog.SelectedRecords)
                    {
                        picked.ImportRow(record);
                    }
                    result = ToXml(picked);
                }
            }
            // Only this import's flag counts; the form sets it again before the next one.
            m_isProjectSaved = true;
            return result;
        }

        /// <summary>
        /// The records deleted during the last ImportRecords as CompoundInfo XML; "" for none.
        /// </summary>
        public string GetDeletedRecords()
        {
            if (m_deletedRecords == null || m_deletedRecords.Rows.Count == 0)
            {
                return string.Empty;
            }
            return ToXml(m_deletedRecords);
        }

        #endregion

        #region Internal members used by the dialog

        /// <summary>
        /// Window title of the browser for its mode.
        /// </summary>
        internal string Title
        {
            get
            {
                string title = (m_browserMode == COMPOUNDS_BROWSER_MODE.COMPOUNDS_BROWSER_MODE_IMPORT) ? "Import Compounds from Database" : "Compounds Browser";
                if (m_optimatorMode == OPTIMATOR_MODE.SIMULATION)
                {
                    title += " (Simulation)";
                }
                return title;
            }
        }

        /// <summary>
        /// Note shown while the current project has unsaved changes; empty otherwise.
        /// </summary>
        internal string ProjectNote
        {
            get { return m_isProjectSaved ? string.Empty : "The current project has unsaved changes; the database does not hold them yet."; }
        }

        /// <summary>
        /// The database folder of the data source manager.
        /// </summary>
        internal string DatabasePath
        {
            get { return m_dataSourceManager.GetDatabasePath(); }
        }

        /// <summary>
        /// Switches the browser (and the data source manager of the process) to another database.
        /// </summary>
        internal void SetDatabasePath(string databasePath)
        {
            m_dataSourceManager.SetDatabasePath(databasePath);
        }

        /// <summary>
        /// Reads the records of the database: the projects of the application mode and the compounds
        /// of no project, one row per compound, method, precursor ion and product ion.
        /// </summary>
        internal DataTable LoadRecords()
        {
            m_compoundsViewer = m_dataSourceManager.GetCompoundsView(new TallalorFilterClause());
            m_recordPaths = new List<DataRow[]>();
            List<string> otherModeProjects = GetOtherModeProjects();
            DataTable records = CreateRecordTable();
            DataTable compounds = m_compoundsViewer.GetDataView().Table;
            foreach (DataRow compound in compounds.Rows)
            {
                string projectName = compound[OptimatorGlobals.PROJCOMP_PROJNAME_COL].ToString();
                if (!otherModeProjects.Contains(projectName))
                {
                    AddRecords(records, new List<DataRow>(new DataRow[] { compound }), projectName);
                }
            }
            return records;
        }

        /// <summary>
        /// Deletes the records at the given rows of the last LoadRecords table from the database (the
        /// lowest level row of each: its product ion, precursor ion, method result or project entry);
        /// false when the database could not be written.
        /// </summary>
        internal bool DeleteRecords(DataTable records, List<DataRow> recordsToDelete)
        {
            foreach (DataRow record in recordsToDelete)
            {
                DataRow[] path = m_recordPaths[records.Rows.IndexOf(record)];
                DataRow leaf = path[path.Length - 1];
                if (leaf.RowState != DataRowState.Deleted && leaf.RowState != DataRowState.Detached)
                {
                    leaf.Delete();
                    m_deletedRecords.ImportRow(record);
                }
            }
            return m_compoundsViewer.Save();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Names of the projects whose type belongs to the other application mode.
        /// </summary>
        private List<string> GetOtherModeProjects()
        {
            List<string> names = new List<string>();
            DataView projects = m_dataSourceManager.GetProjectView(new TallalorFilterClause()).GetDataView();
            foreach (DataRowView project in projects)
            {
                if (SharedGlobals.GetProjectType(project[OptimatorGlobals.PROJ_PROJTYPE_COL].ToString()) != m_applicationMode)
                {
                    names.Add(project[OptimatorGlobals.PROJ_PROJNAME_COL].ToString());
                }
            }
            return names;
        }

        /// <summary>
        /// Adds the records below the last row of the path: one record when it has no child rows,
        /// otherwise the records of each child. Method results of another project are skipped.
        /// </summary>
        private void AddRecords(DataTable records, List<DataRow> path, string projectName)
        {
            DataRow row = path[path.Count - 1];
            List<DataRow> children = new List<DataRow>();
            if (row.Table.ChildRelations.Count > 0)
            {
                foreach (DataRow child in row.GetChildRows(row.Table.ChildRelations[0]))
                {
                    if (path.Count == 1 && child.Table.Columns.Contains(OptimatorGlobals.PROJ_PROJNAME_COL))
                    {
                        string methodProject = child[OptimatorGlobals.PROJ_PROJNAME_COL].ToString();
                        if (methodProject.Length > 0 && string.Compare(methodProject, projectName, true) != 0)
                        {
                            continue;
                        }
                    }
                    children.Add(child);
                }
            }
            if (children.Count == 0)
            {
                DataRow record = records.NewRow();
                // A lower level gives the value of a column that two levels have (Abundance).
                foreach (DataRow pathRow in path)
                {
                    foreach (string column in RECORD_COLUMNS)
                    {
                        if (pathRow.Table.Columns.Contains(column) && pathRow[column] != DBNull.Value)
                        {
                            record[column] = Convert.ToString(pathRow[column], CultureInfo.InvariantCulture);
                        }
                    }
                }
                records.Rows.Add(record);
                m_recordPaths.Add(path.ToArray());
                return;
            }
            foreach (DataRow child in children)
            {
                path.Add(child);
                AddRecords(records, path, projectName);
                path.RemoveAt(path.Count - 1);
            }
        }

        /// <summary>
        /// An empty record table in the shape of CompoundsBrowser.xsd.
        /// </summary>
        private static DataTable CreateRecordTable()
        {
            DataTable table = new DataTable(TABLE_RECORD);
            foreach (string column in RECORD_COLUMNS)
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }

        /// <summary>
        /// The records as CompoundInfo XML without schema.
        /// </summary>
        private static string ToXml(DataTable records)
        {
            DataSet dataSet = new DataSet(DATASET_COMPOUNDINFO);
            dataSet.Tables.Add(records);
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                dataSet.WriteXml(writer);
                dataSet.Tables.Remove(records);
                return writer.ToString();
            }
        }

        #endregion
    }
}

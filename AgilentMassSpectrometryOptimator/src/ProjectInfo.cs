/*
 * Holds one project record from the project data source as a DataView and exposes its columns by
 * name, plus static helpers that open their own data source managers to list, find and delete
 * projects. An instance loads a view through a filter clause, reads and writes cells of its first
 * row with GetValue and SetValue, and writes it back through the same viewer object with Save.
 * IsChanged reads pending row changes from the view's table, and EndEdit accepts them. LoadProject
 * and NewProject each replace the viewer object and view, so values set before either call are not
 * kept. Each member catches exceptions, logs them to the console and returns false or null, except
 * the constructor, which rethrows.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;

using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal class ProjectInfo
    {
        /// <summary>
        /// Column names of the project view; they serve both as keys for GetValue and SetValue and
        /// as field names in filter clauses.
        /// </summary>
        public const string ATTR_PROJECT_NAME = "ProjectName";
        public const string ATTR_PROJECT_TYPE = "ProjectType";
        public const string ATTR_COMPOUNDLIST = "CompoundList";
        public const string ATTR_COMPOUNDLIST_SELECTED = "SelectedCompoundList";
        public const string ATTR_EXCLUSIONLIST = "Exclusionlist";
        public const string ATTR_ADDUCTLIST = "AdductList";
        public const string ATTR_CHARGESTATE = "ChargeState";
        public const string ATTR_SELECTEDCHARGESTATE = "SelectedChargeState";
        public const string ATTR_IGNORE_ADDUCTPRIORITY = "IgnoreAdductPriority";
        public const string ATTR_MINLOWMASS = "MinLowMass";
        public const string ATTR_MINLOWMASS_PERCENTAGE = "MinLowMassInPercentage";
        public const string ATTR_FRAG_FROM = "FragmentorFrom";
        public const string ATTR_FRAG_TO = "FragmentorTo";
        public const string ATTR_FRAG_STEP = "FragmentorStep";
        public const string ATTR_FRAG_FINESTEP = "FragmentorFineStep";
        public const string ATTR_FRAG_FINESTEP_CHECKED = "FragmentorFineStepChecked";
        public const string ATTR_FIXED_FRAG = "FixedFragmentor";
        public const string ATTR_FIXED_FRAG_CHECKED = "FixedFragmentorChecked";
        public const string ATTR_FIXED_FRAG_OVERWRITE_CHECKED = "FixedFragmentorOverwriteChecked";
        public const string ATTR_CE_FROM = "CEFrom";
        public const string ATTR_CE_TO = "CETo";
        public const string ATTR_CE_STEP = "CEStep";
        public const string ATTR_CE_FINESTEP = "CEFineStep";
        public const string ATTR_CE_FINESTEP_CHECKED = "CEFineStepChecked";
        public const string ATTR_CE_FORMULA_CHECKED = "CEFormulaChecked";
        public const string ATTR_CE_FORMULA_OVERWRITE_CHECKED = "CEFormulaOverwriteChecked";
        public const string ATTR_CE_SLOPE = "CESlope";
        public const string ATTR_CE_INTERCEPT = "CEIntercept";
        public const string ATTR_OPTDWELLTIME = "OptDwellTime";
        public const string ATTR_METHODLIST = "MethodList";
        public const string ATTR_DATAFILEPATH = "DatafilePath";
        public const string ATTR_OUTPUTPATH = "OutputFilesPath";
        public const string ATTR_SAMPLE_INTRODUCTION_METHOD = "SampleIntroductionMethod";
        public const string ATTR_MULTICOMPOUND_MRM = "MultiCompoundMRMChecked";
        public const string ATTR_RUNMRMOPTION = "RunMRMOption";
        public const string ATTR_LOWMASSCUTOFF_CHECKED = "MinLowMassCutOffChecked";
        public const string ATTR_INSTRUMENT_STANDBY = "InstrumentStandByChecked";
        public const string ATTR_FIXED_CELLACEELV = "FixedCellAcceleratorVoltage";
        public const string ATTR_PEAKWIDTH = "PeakWidth";
        public const string ATTR_MIN_DATAPOINTS = "MinDataPoints";
        public const string ATTR_CYCLETIME = "CycleTime";
        public const string ATTR_MAX_DWELLTIME = "MaxDwellTime";

        /// <summary>
        /// Source of the project views; reused for every query this instance makes.
        /// </summary>
        private ITallalorDataSourceManager m_pDataSourceMgr;
        /// <summary>
        /// Viewer object that produced m_dataViewProject; Save writes through it, so it is replaced
        /// together with the view, as LoadProject and NewProject do.
        /// </summary>
        private ITallalorDataViewerObject m_pdataViewerObject;
        /// <summary>
        /// Rows of the current query; row 0 is the project that GetValue, SetValue and
        /// DeleteCurrentProject act on.
        /// </summary>
        private DataView m_dataViewProject;
        private ArrayList m_invalidFields;
        /// <summary>
        /// Shared by every query of this instance and cleared before each new filter is added, so
        /// conditions from earlier queries do not pile up.
        /// </summary>
        private ITallalorFilterClause m_pfilterClause;

        /// <summary>
        /// Starts with the same name filter that NewProject uses, so a view and its table columns
        /// exist before any project is loaded, and defaults are applied to it. Failures are logged
        /// and rethrown, so construction either yields a view or throws.
        /// </summary>
        public ProjectInfo()
        {
            try
            {
                m_pfilterClause = new TallalorFilterClause();
                
                m_pDataSourceMgr = new TallalorDataSourceManager();
                m_invalidFields = new ArrayList();
                m_pfilterClause.ClearFilter();

                m_pfilterClause.AddFilter(ATTR_PROJECT_NAME, OperatorType.IS_IN, "('')", ClauseCombinationOperator.AND);
                m_pdataViewerObject = m_pDataSourceMgr.GetProjectView(m_pfilterClause);
                m_dataViewProject = m_pdataViewerObject.GetDataView();

                // Passed by ref, so the helper may replace the view as well as fill it.
                SharedGlobals.AssignDefaultValues(ref m_dataViewProject);
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::ProjectInfo(): " + exp.Message);
                throw;
            }
        }

        /// <summary>
        /// True when the view's table holds any added, modified or deleted row since the last
        /// AcceptChanges. GetChanges returns null when there is none, which maps to false, as does
        /// any exception.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                try
                {
                    DataTable dataTable = m_dataViewProject.Table.GetChanges();
                    if (dataTable != null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception exp)
                {
                    Console.WriteLine("Exception in ProjectInfo::IsChanged.get(): " + exp.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Closes the table initialization opened by LoadProject, marks all rows unchanged so
        /// IsChanged turns false, then reopens initialization for later edits. Nothing is written
        /// to the data source here; that happens only in Save.
        /// </summary>
        public void EndEdit()
        {
            m_dataViewProject.Table.EndInit();
            m_dataViewProject.Table.AcceptChanges();
            m_dataViewProject.Table.BeginInit();
        }

        /// <summary>
        /// The row from AddNew is deleted at once, and deleting a row that was never committed to
        /// the table removes it, so the viewer object saves only the rows already present. Returns
        /// the viewer object's result, or false on an exception.
        /// </summary>
        public bool Save()
        {
            try
            {
                DataRowView addedRow = m_dataViewProject.AddNew();
                addedRow.Delete();
                return m_pdataViewerObject.Save();
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::Save(): " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns false for an existing name, compared without case. An empty name makes the
        /// default project's unnamed record. On success the loaded view is replaced, so unsaved
        /// edits to the former project are lost to this object.
        /// Nothing is stored until Save.
        /// </summary>
        public bool NewProject(string projectName)
        {
            try
            {
                // IsProjectExist returns false for a null or empty name, so such a name always
                // goes on to create a record.
                if (IsProjectExist(projectName) == false)
                {
                    // Reloads through the same name filter as the constructor, discarding the
                    // previously loaded view and its edits.
                    m_pfilterClause.ClearFilter();

                    m_pfilterClause.AddFilter(ATTR_PROJECT_NAME, OperatorType.IS_IN, "('')", ClauseCombinationOperator.AND);
                    m_pdataViewerObject = m_pDataSourceMgr.GetProjectView(m_pfilterClause);
                    m_dataViewProject = null;

                    m_dataViewProject = m_pdataViewerObject.GetDataView();

                    // Defaults are assigned to the fresh view before the row is created, as in the
                    // constructor.
                    SharedGlobals.AssignDefaultValues(ref m_dataViewProject);

                    // The row is added to the table directly and stays in the Added state, so
                    // IsChanged reports true until EndEdit accepts it.
                    DataRow newRow = m_dataViewProject.Table.NewRow();

                    newRow[ATTR_PROJECT_NAME] = projectName;
                    m_dataViewProject.Table.Rows.Add(newRow);
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::NewProject(): " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns false for a null or empty name without touching the current view. Otherwise the
        /// view is replaced before any check, so even a false return leaves this object holding the
        /// new query.
        /// </summary>
        public bool LoadProject(string projectName)
        {
            try
            {
                if (string.IsNullOrEmpty(projectName))
                {
                    return false;
                }
                // Invalid fields are reset on every load attempt that gets past the name check.
                m_invalidFields.Clear();
                
                m_pfilterClause.ClearFilter();

                // Apostrophes are doubled for the filter literal, so a'b becomes 'a''b'.
                m_pfilterClause.AddFilter(ATTR_PROJECT_NAME, OperatorType.Equal, "'" + projectName.Replace("'", "''") + "'", ClauseCombinationOperator.AND);
                m_pdataViewerObject = m_pDataSourceMgr.GetProjectView(m_pfilterClause);

                m_dataViewProject = m_pdataViewerObject.GetDataView();

                // Study projects load in any application mode; other types only when their mapped
                // type equals the current mode. When no row matched, indexing row 0 throws and the
                // catch returns false, so the count check below is reached only with a row
                // present.
                if ((m_dataViewProject[0][ATTR_PROJECT_TYPE].ToString() != "Study") && OptimatorUI.OptimizerApplicationMode !=
                    SharedGlobals.GetProjectType(m_dataViewProject[0][ATTR_PROJECT_TYPE].ToString()))
                {
                    return false;
                }

                if (m_dataViewProject.Count > 0)
                {
                    // Opens table initialization, which EndEdit closes and reopens.
                    m_dataViewProject.Table.BeginInit();
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::LoadProject(): " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Marks row 0 as deleted in the table only; the record leaves the data source when Save
        /// runs, and until then IsChanged reports true.
        /// </summary>
        public bool DeleteCurrentProject()
        {
            try
            {
                if (m_dataViewProject.Count > 0)
                {
                    m_dataViewProject[0].Delete();
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::DeleteCurrentProject(): " + exp.Message);
                return false;
            }
        }

        #region Static Methods


        /// <summary>
        /// Works on its own data source manager and view, independent of any instance, and saves at
        /// once; an instance with the same project loaded keeps its own rows. A null name is
        /// treated as an empty one, and the Save result is returned even when no row matched.
        /// </summary>
        public static bool DeleteProject(string projectName)
        {
            try
            {
                ITallalorDataSourceManager dataSrcMgr = new TallalorDataSourceManager();
                ITallalorDataViewerObject pdataViewerObject;
                ITallalorFilterClause pfilterClause = new TallalorFilterClause();

                pfilterClause.ClearFilter();

                pfilterClause.AddFilter(ATTR_PROJECT_NAME, OperatorType.Equal, "'" + (projectName ?? string.Empty).Replace("'", "''") + "'", ClauseCombinationOperator.AND);
                pdataViewerObject = dataSrcMgr.GetProjectView(pfilterClause);

                DataView dataViewProject = pdataViewerObject.GetDataView();

                // Runs from the last index down so that removing a row from the view cannot shift
                // a row not yet visited into an index the loop has already passed.
                for (int i = dataViewProject.Count - 1; i >= 0; i--)
                {
                    dataViewProject.Delete(i);
                }

                return pdataViewerObject.Save();
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo::DeleteProject(): " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// Names of every project, sorted with the default string comparer; null rather than an
        /// empty list when anything throws.
        /// </summary>
        public static List<string> GetProjectList()
        {
            try
            {
                List<string> projectNames = new List<string>();

                ITallalorDataSourceManager dataSrcMgr = new TallalorDataSourceManager();
                ITallalorDataViewerObject pdataViewerObject;
                ITallalorFilterClause pfilterClause = new TallalorFilterClause();

                pfilterClause.ClearFilter();

                pdataViewerObject = dataSrcMgr.GetProjectView(pfilterClause);
                DataView dataViewProject = pdataViewerObject.GetDataView();
                int count = dataViewProject.Count;
                for (int i = 0; i < count; i++)
                {
                    projectNames.Add(dataViewProject[i].Row[ATTR_PROJECT_NAME].ToString());
                }
                projectNames.Sort();
                return projectNames;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.GetProjectList(): " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Matches in code: each row's stored ProjectType text is mapped by
        /// SharedGlobals.GetProjectType and compared with the given mode.
        /// </summary>
        public static List<string> GetProjectList(OPTIMIZER_APPMODE projectType)
        {
            try
            {
                List<string> projectNames = new List<string>();

                ITallalorDataSourceManager dataSrcMgr = new TallalorDataSourceManager();
                ITallalorDataViewerObject pdataViewerObject;
                ITallalorFilterClause pfilterClause = new TallalorFilterClause();

                pfilterClause.ClearFilter();

                pdataViewerObject = dataSrcMgr.GetProjectView(pfilterClause);
                DataView dataViewProject = pdataViewerObject.GetDataView();
                int count = dataViewProject.Count;
                for (int i = 0; i < count; i++)
                {
                    if (projectType == SharedGlobals.GetProjectType(dataViewProject[i].Row[ATTR_PROJECT_TYPE].ToString()))
                    {
                        projectNames.Add(dataViewProject[i].Row[ATTR_PROJECT_NAME].ToString());
                    }
                }
                projectNames.Sort();
                return projectNames;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.GetProjectList(): " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Treats the argument as bit flags and builds a DataView RowFilter that ORs one clause per
        /// passing test. Multiple, or a value passing none of the three tests, leaves the filter
        /// empty, and every project is listed.
        /// </summary>
        public static List<string> GetProjectList(OPTIMIZER_PROJECT_TYPE projectType)
        {
            try
            {
                List<string> projectNames = new List<string>();

                int projectFlag = (int) projectType;

                ITallalorDataSourceManager dataSrcMgr = new TallalorDataSourceManager();
                ITallalorFilterClause pfilterClause = new TallalorFilterClause();

                pfilterClause.ClearFilter();
                ITallalorDataViewerObject pdataViewerObject = dataSrcMgr.GetProjectView(pfilterClause);
                DataView dataViewProject = pdataViewerObject.GetDataView();
                string filter = "";
                if (projectType != OPTIMIZER_PROJECT_TYPE.Multiple)
                {
                    // The None clause also takes rows whose ProjectType is null. When only the
                    // Peptide and Study tests pass, the filter becomes "ProjectType = 'Peptide'
                    // OR ProjectType = 'Study' ".
                    if ((projectFlag & (int) OPTIMIZER_PROJECT_TYPE.NONE) == (int) OPTIMIZER_PROJECT_TYPE.NONE)
                    {
                        filter = "ProjectType = 'None' OR ProjectType  is null ";
                    }
                    if ((projectFlag & (int)OPTIMIZER_PROJECT_TYPE.Peptide) == (int)OPTIMIZER_PROJECT_TYPE.Peptide)
                    {
                        if (filter.Length > 0)
                        {
                            filter += " OR ";
                        }
                        filter+="ProjectType = 'Peptide' ";
                    }
                    if ((projectFlag & (int)OPTIMIZER_PROJECT_TYPE.Study) == (int)OPTIMIZER_PROJECT_TYPE.Study)
                    {
                        if (filter.Length > 0)
                        {
                            filter += " OR ";
                        }
                        filter += "ProjectType = 'Study' ";
                    }
                }
                // Count is read in the loop condition after the filter is set, so only matching
                // rows are visited.
                dataViewProject.RowFilter = filter;

                for (int i = 0; i < dataViewProject.Count; i++)
                {
                    projectNames.Add(dataViewProject[i][ATTR_PROJECT_NAME].ToString());
                }
                projectNames.Sort();
                return projectNames;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.GetProjectList(): " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Scans every project and compares names without regard to case, so "ABC" matches a stored
        /// "abc". Null or empty names and any exception give false.
        /// </summary>
        public static bool IsProjectExist(string projectName)
        {
            try
            {
                if (string.IsNullOrEmpty(projectName))
                {
                    return false;
                }

                ITallalorDataSourceManager dataSrcMgr = new TallalorDataSourceManager();
                ITallalorDataViewerObject pdataViewerObject;
                ITallalorFilterClause pfilterClause = new TallalorFilterClause();

                pfilterClause.ClearFilter();

                pdataViewerObject = dataSrcMgr.GetProjectView(pfilterClause);
                DataView dataViewProject = pdataViewerObject.GetDataView();

                int count = dataViewProject.Count;
                for (int i = 0; i < count; i++)
                {
                    if (string.Compare(projectName, dataViewProject[i].Row[ATTR_PROJECT_NAME].ToString(), true) == 0)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.IsProjectExist(): " + exp.Message);
                return false;
            }
        }
        #endregion

        #region Get/Set Value

        /// <summary>
        /// Reads the named column of row 0; an unset column gives DBNull.Value. An empty name gives
        /// null, as does an unknown column or an empty view through the catch.
        /// </summary>
        public object GetValue(string colName)
        {
            try
            {
                object value = "";
                if (string.IsNullOrEmpty(colName))
                {
                    return null;
                }
                value = m_dataViewProject[0].Row[colName];

                return value;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.GetValue(): " + exp.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes to row 0 only when the text forms of old and new value differ, so an equal value
        /// leaves the row untouched; a stored 10 and a new "10" compare equal and the cell keeps
        /// its stored value. Returns true whenever a row exists, whether or not it wrote, and false
        /// for an empty name or empty view. A null value or an unknown column throws inside and
        /// yields false.
        /// </summary>
        public bool SetValue(string attrName, object value)
        {
            bool ret = false;
            try
            {
                if (string.IsNullOrEmpty(attrName))
                {
                    return false;
                }
                if (m_dataViewProject.Count > 0)
                {
                    if (m_dataViewProject[0].Row[attrName] != null && string.Compare(m_dataViewProject[0].Row[attrName].ToString(),
                        value.ToString()) != 0)
                    {
                        m_dataViewProject[0].Row[attrName] = value;
                    }
                    ret = true;
                }
                return ret;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in ProjectInfo.SetValue(): " + exp.Message);
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns a shallow copy, so callers cannot add to or remove from this object's own list.
        /// </summary>
        public ArrayList InvalidFields
        {
            get
            {
                return (ArrayList)m_invalidFields.Clone();
            }
        }
    }
}

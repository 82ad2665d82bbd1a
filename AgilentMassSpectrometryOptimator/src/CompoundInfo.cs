/*
 * Wraps the compound data behind an editing screen. It loads a filtered compound view and a
 * summary-results view from an injected data source manager, reports whether either view has
 * pending edits, saves the compound view, and validates or auto-fills values the user types.
 * LoadCompounds must run before the views, column list, auto-fill or Save give useful results,
 * because the constructor leaves only empty DataViews. Two lookups are kept. One maps a compound
 * name to its positions in the loaded view and is rebuilt on load, save, auto-fill and each row
 * add or delete. The other maps a name to its ID and is read with an empty filter at construction
 * and after a successful save.
 */
using System;
using System.Data;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using System.Collections.Generic;
using System.Collections;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// The constants name columns of the compound, method, precursor and product rows and serve as
    /// row indexers and filter field names. This class itself uses only CompoundID, CompoundName,
    /// Formula, NominalMass and GroupName.
    /// </summary>
    class CompoundInfo
    {
        //Compound Attributes
        public const string ATTR_CMPROW_COMPOUND_ID = "CompoundID";
        public const string ATTR_CMPROW_COMPOUND_NAME = "CompoundName";
        public const string ATTR_CMPROW_VIALNUMBER = "VialNumber";
        public const string ATTR_CMPROW_FORMULA = "Formula";
        public const string ATTR_CMPROW_NOMINALMASS = "NominalMass";
        public const string ATTR_CMPROW_GROUP = "GroupName";
        public const string ATTR_CMPROW_PROJECTNAME = "ProjectName";

        //Method Attributes
        public const string ATTR_METHODROW_PROJECTMETHODID = "ProjectMethodID";
        public const string ATTR_METHODROW_METHODNAME = "MethodName";

        public const string ATTR_METHODROW_POLARITY = "Polarity";
        public const string ATTR_METHODROW_IONSOURCE = "IonSource";
        public const string ATTR_METHODROW_IONMODE = "IonMode";

        public const string ATTR_METHODROW_INSTID = "InstrumentID";
        public const string ATTR_METHODROW_INSTMODEL = "InstrumentModel";

        public const string ATTR_METHODROW_FLAGGED = "Flagged";
        public const string ATTR_METHODROW_FLAGID = "FlagID";
        public const string ATTR_METHODROW_DATEOPTIMIZED = "DateOptimized";
        public const string ATTR_METHODROW_RETENTIONTIME = "RetentionTime";
        public const string ATTR_METHODROW_RTWINDOW = "RTWindow";

        //Precursor Attributes
        public const string ATTR_PRECROW_PRECURSOR_ION = "PrecursorIon";
        public const string ATTR_PRECROW_FRAGMENTOR = "Fragmentor";
        public const string ATTR_PRECROW_ABUNDANCE = "Abundance";
        public const string ATTR_PRECROW_PRECIONCHARGE = "PrecursorIonCharge";

        //Product Attributes
        public const string ATTR_PRODROW_PRODUCT_ION = "ProductIon";
        public const string ATTR_PRODROW_CE = "CollisionEnergy";
        /// <summary>
        /// Same string as ATTR_PRECROW_ABUNDANCE, so which column it means depends only on the
        /// table the row belongs to.
        /// </summary>
        public const string ATTR_PRODROW_ABUNDANCE = "Abundance";
        public const string ATTR_PRODROW_CELLACCELV = "CellAcceleratorVoltage";
        public const string ATTR_PRODROW_ISPRIMARYMRM = "IsPrimaryMRM";
        public const string ATTR_PRODROW_ISTRIGGERMRM = "IsTriggerMRM";
        public const string ATTR_PRODROW_TRIGGERENTRANCEDELAYTIME = "TriggerEntranceDelayTime";
        public const string ATTR_PRODROW_TRIGGERDELAYTIME = "TriggerDelayTime";
        public const string ATTR_PRODROW_TRIGGERWINDOW = "TriggerWindow";
        public const string ATTR_PRODROW_TRIGGERMRMTHRESHOLD = "TriggerMRMThreshold";
        public const string ATTR_PRODROW_PRODIONCHARGE = "ProductIonCharge";
        public const string ATTR_PRODROW_PRODIONNAME = "ProductIonName";
        public const string ATTR_PRODROW_AAC_TERM = "AACTerm";
        public const string ATTR_PRODROW_AAN_TERM = "AANTerm";

        //Member variables
        private ITallalorDataSourceManager m_pDataSourceMgr;
        private ITallalorDataViewerObject m_pdataViewerObject;
        private ITallalorDataViewerObject m_pdataViewerObjectSummaryView;
        /// <summary>
        /// Shared filter. The constructor and LoadCompounds() set the CompoundID condition on it,
        /// ResetDictCompNameVsCompID clears it, and AutoFillCompoundInfo replaces it with a name
        /// condition, so its contents depend on the last call made.
        /// </summary>
        private ITallalorFilterClause m_pfilterClause;
        IOptVoyagerAdapter m_voyagerAdaptor;
        private DataView m_dataViewCompounds;
        private DataView m_dataViewSummaryView;
        /// <summary>
        /// Column names in the compound table's column order, refilled by each LoadCompounds.
        /// AutoFillCompoundInfo relies on this order matching the item indexes of the row it fills.
        /// </summary>
        ArrayList m_columnNames;
        /// <summary>
        /// Maps a compound name to its positions in m_dataViewCompounds, each list in descending
        /// order. The positions are valid only until the view's rows change, and only the calls
        /// that run RefreshIndexDictionary bring them back in line.
        /// </summary>
        Dictionary<string, ArrayList> m_viewIndexesForCompName = new Dictionary<string, ArrayList>();
        /// <summary>
        /// Maps a compound name to its CompoundID. The keys use the default comparer, so lookups
        /// are exact and case-sensitive.
        /// </summary>
        Dictionary<string, string> m_mapCompNameVsCompID = new Dictionary<string, string>();

        #region IsChanged
        public bool IsCompoundViewChanged
        {
            get
            {
                // Before LoadCompounds the view has no table, so this dereference throws and the
                // getter returns false.
                try
                {
                    // Any pending row in the four tables of the compound view counts as a change.
                    // GetChanges is not used: it copies a table's unique keys (those of its
                    // relations), which fail on rows that share a key, such as two new precursors.
                    return m_dataViewCompounds.Table.DataSet.HasChanges();
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception in CompoundInfo::IsChanged.get: " + e.Message);
                    return false;
                }
            }
        }

        public bool IsSummaryViewChanged
        {
            get
            {
                try
                {
                    // GetChanges returns null when the table has no added, modified or deleted
                    // rows. Unlike the compound view, only this one table is checked.
                    System.Data.DataTable changesTable = m_dataViewSummaryView.Table.GetChanges();
                    if (null != changesTable && changesTable.Rows.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception e)
                {
                    System.Console.WriteLine("Exception in CompoundInfo::IsSummaryViewChanged.get: " + e.Message);
                    return false;
                }
            }
        }

        #endregion

        #region get column names
        public ArrayList ColumnList
        {
            get
            {
                // A copy is handed out so callers cannot alter the list whose order
                // AutoFillCompoundInfo depends on.
                return (ArrayList)m_columnNames.Clone();
            }
        }
        #endregion

        #region DataView
        public DataView DataView
        {
            // LoadCompounds and RefreshCompoundView replace this view, so a caller holding an
            // older reference keeps the earlier view.
            get { return m_dataViewCompounds; }
        }

        public DataView SummaryView
        {
            get { return m_dataViewSummaryView; }
        }
        #endregion

        #region CompoundInfo
        /// <summary>
        /// Takes the adapter and manager by ref but only stores the references. It fetches a
        /// compound view with the CompoundID filter, yet both DataView fields stay new empty views
        /// until LoadCompounds runs.
        /// </summary>
        public CompoundInfo(ref IOptVoyagerAdapter pVoyagerAdaptor, ref ITallalorDataSourceManager pDataSourceMgr)
        {
            try
            {
                m_voyagerAdaptor = pVoyagerAdaptor;
                m_viewIndexesForCompName = new Dictionary<string, ArrayList>();
                m_pfilterClause = new Agilent.MassSpectrometry.Optimator.DataSourceManager.TallalorFilterClause();
                m_pDataSourceMgr = pDataSourceMgr;
                // Filter values are passed already quoted, as AutoFillCompoundInfo also does.
                m_pfilterClause.AddFilter(ATTR_CMPROW_COMPOUND_ID, Agilent.MassSpectrometry.Optimator.DataSourceManager.OperatorType.Equal, "''", Agilent.MassSpectrometry.Optimator.DataSourceManager.ClauseCombinationOperator.AND);

                m_dataViewCompounds = new System.Data.DataView();
                m_dataViewSummaryView = new System.Data.DataView();

                m_pdataViewerObject = m_pDataSourceMgr.GetCompoundsView(m_pfilterClause);

                m_columnNames = new ArrayList();

                // This clears m_pfilterClause again, so after construction the shared filter is
                // empty rather than holding the CompoundID condition.
                ResetDictCompNameVsCompID();
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo::CompoundInfo(): " + e.Message);
                // Unlike the other members, the constructor rethrows after logging, so a failed
                // construction yields no object.
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the name-to-ID map from a query with no filter. Rows are walked from last to
        /// first and the first row seen for a name is kept, so with duplicates the highest view
        /// position wins: rows 2 and 7 both named X give X the ID of row 7.
        /// </summary>
        private void ResetDictCompNameVsCompID()
        {
            try
            {
                // The map is cleared first. If the query below throws, the exception is swallowed
                // without logging and the map stays empty or partly filled.
                m_mapCompNameVsCompID.Clear();
                m_pfilterClause.ClearFilter();
                ITallalorDataSourceManager datamanager = new TallalorDataSourceManager();
                ITallalorDataViewerObject compView = datamanager.GetCompoundsView(m_pfilterClause);
                DataView dvCpds = compView.GetDataView();
                string compName = "";

                if (dvCpds.Count > 0)
                {
                    for (int i = dvCpds.Count - 1; i >= 0; i--)
                    {
                        compName = dvCpds[i][CompoundInfo.ATTR_CMPROW_COMPOUND_NAME].ToString();
                        if (!m_mapCompNameVsCompID.ContainsKey(compName))
                        {
                            m_mapCompNameVsCompID.Add(compName, dvCpds[i][CompoundInfo.ATTR_CMPROW_COMPOUND_ID].ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Puts the CompoundID condition back on the shared filter, which other methods may have
        /// cleared or replaced, and loads with it.
        /// </summary>
        public bool LoadCompounds()
        {
            try
            {
                m_pfilterClause.ClearFilter();

                m_pfilterClause.AddFilter(ATTR_CMPROW_COMPOUND_ID, Agilent.MassSpectrometry.Optimator.DataSourceManager.OperatorType.Equal, "''", Agilent.MassSpectrometry.Optimator.DataSourceManager.ClauseCombinationOperator.AND);

                return LoadCompounds(m_pfilterClause);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo::LoadCompounds(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Fetches both views with the same filter, rebuilds the name index, hooks the row add and
        /// delete events on the new compound table, and records its column names. An exception part
        /// way leaves the fields partly updated and returns false.
        /// </summary>
        public bool LoadCompounds(ITallalorFilterClause filter)
        {
            bool bLoaded;
            try
            {
                m_pdataViewerObject = m_pDataSourceMgr.GetCompoundsView(filter);
                m_pdataViewerObjectSummaryView = m_pDataSourceMgr.GetCompoundsSummaryResultsView(filter);

                m_dataViewCompounds = m_pdataViewerObject.GetDataView();
                m_dataViewSummaryView = m_pdataViewerObjectSummaryView.GetDataView();

                // The index must be rebuilt here because positions taken from the earlier view
                // mean nothing in the new one.
                RefreshIndexDictionary();

                // Deleting a row shifts the positions of every later row in the view, so the index
                // has to be rebuilt on each add and delete.
                m_dataViewCompounds.Table.RowDeleted += new DataRowChangeEventHandler(Table_RowDeleted);
                m_dataViewCompounds.Table.TableNewRow += new DataTableNewRowEventHandler(Table_TableNewRow);

                // The list is cleared and refilled in place, so copies handed out earlier by
                // ColumnList are not affected.
                m_columnNames.Clear();

                foreach (System.Data.DataColumn column in m_dataViewCompounds.Table.Columns)
                {
                    m_columnNames.Add(column.ColumnName);
                }

                bLoaded = true;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.LoadCompounds(): " + e.Message);
                bLoaded = false;
            }

            return bLoaded;
        }

        /// <summary>
        /// Keeps whatever view the viewer object's Refresh returns. The name index is not rebuilt
        /// here, so its positions refer to the earlier rows until the next call that rebuilds it.
        /// </summary>
        public DataView RefreshCompoundView()
        {
            m_dataViewCompounds = m_pdataViewerObject.Refresh();
            return m_dataViewCompounds;
        }

        /// <summary>
        /// Both the compound and summary views are loaded with one filter elsewhere, but this takes
        /// its own filter for the summary view alone.
        /// </summary>
        public DataView RefreshSummaryView(ITallalorFilterClause filter)
        {
            m_pdataViewerObjectSummaryView = m_pDataSourceMgr.GetCompoundsSummaryResultsView(filter);
            m_dataViewSummaryView = m_pdataViewerObjectSummaryView.GetDataView();
            m_pdataViewerObjectSummaryView.Refresh();
            // The view is read again after Refresh, and this second result is the one kept and
            // returned.
            m_dataViewSummaryView = m_pdataViewerObjectSummaryView.GetDataView();
            return m_dataViewSummaryView;
        }

        /// <summary>
        /// On success both lookups are rebuilt, so the name index and the name-to-ID map reflect
        /// the saved data. Failures and exceptions return false.
        /// </summary>
        public bool Save()
        {
            try
            {
                // AddNew first ends any new row still being edited through the view, so that row
                // is included in the save. The blank row AddNew creates is deleted again at once.
                DataRowView newRow = m_dataViewCompounds.AddNew();
                newRow.Delete();

                if (m_pdataViewerObject.Save())
                {
                    RefreshIndexDictionary();
                    ResetDictCompNameVsCompID();
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.Save(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills a row the user has named from known data. A case-insensitive match in the loaded
        /// view copies every column except CompoundID and gives the row a new GUID. Otherwise the
        /// data source is queried by exact name, and only name, formula, nominal mass and group are
        /// copied. Returns whether anything matched.
        /// </summary>
        public bool AutoFillCompoundInfo(ref DataRowView dataRowView)
        {
            bool bValueMatched = false;
            string compName = dataRowView.Row[CompoundInfo.ATTR_CMPROW_COMPOUND_NAME].ToString();

            try
            {
                // Keys are compared upper-cased, so "ABC" typed by the user matches a stored
                // "Abc", and compName then takes the stored spelling so the index lookup below
                // succeeds.
                string[] keys = new string[m_viewIndexesForCompName.Keys.Count];
                m_viewIndexesForCompName.Keys.CopyTo(keys, 0);
                for (int i = keys.Length - 1; i >= 0; i--)
                {
                    if (keys[i].ToUpper() == compName.ToUpper())
                    {
                        bValueMatched = true;
                        compName = keys[i];
                        break;
                    }
                }
                if (bValueMatched)
                {
                    if (m_viewIndexesForCompName[compName].Count > 0)
                    {
                        // Position 0 is the highest view position for the name, because each list
                        // is built in descending order: rows at positions 3 and 8 give 8.
                        int index = (int)m_viewIndexesForCompName[compName][0];
                        object[] values = m_dataViewCompounds[index].Row.ItemArray;

                        // If CompoundID is not in m_columnNames, IndexOf gives -1 and every column
                        // is copied. The ID is overwritten right after anyway.
                        int excludedIndex = m_columnNames.IndexOf(ATTR_CMPROW_COMPOUND_ID);

                        for (int i = dataRowView.Row.ItemArray.Length - 1; i >= 0; i--)
                        {
                            if (i != excludedIndex)
                            {
                                dataRowView.Row[i] = m_dataViewCompounds[index].Row[i];
                            }
                        }
                        // A fresh ID keeps the copy from sharing the source row's CompoundID.
                        dataRowView[CompoundInfo.ATTR_CMPROW_COMPOUND_ID] = System.Guid.NewGuid().ToString();
                        bValueMatched = true;
                    }
                }
                else
                {
                    m_pfilterClause.ClearFilter();

                    // Single quotes in the name are doubled inside the quoted literal, so 5'-X
                    // becomes '5''-X'.
                    m_pfilterClause.AddFilter(ATTR_CMPROW_COMPOUND_NAME, Agilent.MassSpectrometry.Optimator.DataSourceManager.OperatorType.Equal, "'" + compName.Replace("'", "''") + "'", Agilent.MassSpectrometry.Optimator.DataSourceManager.ClauseCombinationOperator.AND);

                    ITallalorDataSourceManager datamanager = new TallalorDataSourceManager();
                    ITallalorDataViewerObject compView = datamanager.GetCompoundsView(m_pfilterClause);
                    DataView dataView = compView.GetDataView();
                    if (dataView.Count > 0)
                    {
                        // Only the first result is used, so with duplicate names the result order
                        // of the data source decides which row fills the fields.
                        dataRowView[CompoundInfo.ATTR_CMPROW_COMPOUND_NAME] = dataView[0][CompoundInfo.ATTR_CMPROW_COMPOUND_NAME];
                        dataRowView[CompoundInfo.ATTR_CMPROW_FORMULA] = dataView[0][CompoundInfo.ATTR_CMPROW_FORMULA];
                        dataRowView[CompoundInfo.ATTR_CMPROW_NOMINALMASS] = dataView[0][CompoundInfo.ATTR_CMPROW_NOMINALMASS];
                        dataRowView[CompoundInfo.ATTR_CMPROW_GROUP] = dataView[0][CompoundInfo.ATTR_CMPROW_GROUP];

                        bValueMatched = true;
                    }
                    else
                    {
                        bValueMatched = false;
                    }
                }
                // The index is rebuilt on every path, because the copied values can change names
                // in the view.
                RefreshIndexDictionary();
                return bValueMatched;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.AutoFillCompoundInfo(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// No query is made here. The answer comes from m_mapCompNameVsCompID, last rebuilt at
        /// construction or after a successful Save. Null, empty or unknown names give an empty
        /// string, and matching is case-sensitive.
        /// </summary>
        public string GetCompoundIDFromDatabase(string compoundName)
        {
            try
            {
                if (String.IsNullOrEmpty(compoundName))
                {
                    return "";
                }

                if (m_mapCompNameVsCompID.ContainsKey(compoundName))
                {
                    return m_mapCompNameVsCompID[compoundName];
                }

                return "";
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.GetCompoundIDFromDatabase(): " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// The out value starts as the input and is replaced by the adapter's returned string only
        /// when that call does not throw. An empty input or a throw returns false with the input
        /// left in place.
        /// </summary>
        public bool ValidateVialNumber(string vialNumber, out string outVialNumber)
        {
            outVialNumber = vialNumber;

            if (string.IsNullOrEmpty(vialNumber))
                return false;

            try
            {
                outVialNumber = m_voyagerAdaptor.ValidateVialPositionString(vialNumber);
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Rejects null, empty and whitespace-only names, then tests the pattern on the trimmed
        /// text, so leading or trailing spaces are ignored by the pattern check.
        /// </summary>
        public static bool ValidateCompoundName(string compName)
        {
            if (string.IsNullOrEmpty(compName)
                || string.IsNullOrEmpty(compName.Trim())
                || !Globals.RegExpCompoundName.IsMatch(compName.Trim()))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if nominal mass is valid. The value of nominal mass should be
        /// within the voyager allowable range. 
        /// And also the formula should match the mass with tolerence of 0.1.
        /// </summary>
        /// <param name="nominalMass"></param>
        /// <param name="formula"></param>
        /// <returns></returns>
        public bool ValidateNominalMass(double nominalMass, string formula)
        {
            try
            {
                double mass = (double)nominalMass;

                // Both limits are inclusive: a mass equal to low or high passes.
                if (mass < m_voyagerAdaptor.InstrumentMassRange.low ||
                    mass > m_voyagerAdaptor.InstrumentMassRange.high)
                {
                    return false;
                }

                // With no formula, only the instrument range is checked.
                if (!String.IsNullOrEmpty(formula))
                {
                    double formulaMass = 0;
                    formulaMass = Globals.CalculateMass(formula);

                    // Example: a formula mass of 181.2 against a nominal mass of 181 gives an
                    // absolute difference of 0.2, which fails if it exceeds
                    // MAX_MASS_DIFFERENCE_TOBEALLOWED. A CalculateMass failure lands in the catch
                    // and returns false.
                    double massDifference = formulaMass - mass;
                    if (massDifference < 0)
                        massDifference = -massDifference;

                    if (massDifference > Globals.MAX_MASS_DIFFERENCE_TOBEALLOWED)
                        return false;
                }

                return true;

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Maps each non-empty name to every position it holds in the current view. Walking from
        /// the end puts each list in descending order. A failure part way leaves the map partly
        /// filled.
        /// </summary>
        private void RefreshIndexDictionary()
        {
            try
            {
                m_viewIndexesForCompName.Clear();
                string cmpName = string.Empty;
                for (int i = m_dataViewCompounds.Count - 1; i >= 0; i--)
                {
                    cmpName = m_dataViewCompounds[i].Row[CompoundInfo.ATTR_CMPROW_COMPOUND_NAME].ToString();
                    if (!string.IsNullOrEmpty(cmpName))
                    {
                        if (m_viewIndexesForCompName.ContainsKey(cmpName))
                        {
                            if (!m_viewIndexesForCompName[cmpName].Contains(i))
                                m_viewIndexesForCompName[cmpName].Add(i);
                        }
                        else
                        {
                            ArrayList indexes = new ArrayList();
                            indexes.Add(i);
                            m_viewIndexesForCompName.Add(cmpName, indexes);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Exception in CompoundInfo.RefreshIndexDictionary(): " + e.Message);
            }
        }

        /// <summary>
        /// Both handlers rebuild the whole index, so each add or delete costs a pass over the
        /// entire view.
        /// </summary>
        private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            RefreshIndexDictionary();
        }

        private void Table_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            RefreshIndexDictionary();
        }
        #endregion
    }
}

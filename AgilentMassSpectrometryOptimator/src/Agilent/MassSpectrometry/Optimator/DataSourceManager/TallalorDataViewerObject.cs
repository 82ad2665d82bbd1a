using System;
using System.Collections.Generic;
using System.Data;

using Agilent.MassSpectrometry.Optimator.DataAccessManager;

namespace Agilent.MassSpectrometry.Optimator.DataSourceManager
{
    /// <summary>
    /// A view of the database returned by the Get*View methods of the data source manager.
    /// </summary>
    public interface ITallalorDataViewerObject
    {
        /// <summary>
        /// The rows of the view.
        /// </summary>
        DataView GetDataView();

        /// <summary>
        /// Writes the added, changed and deleted rows of the view back to the table files.
        /// </summary>
        bool Save();

        /// <summary>
        /// Brings the view up to date and returns it.
        /// </summary>
        DataView Refresh();
    }

    /// <summary>
    /// Rows read from one or more tables of the database into DataTables. Each view table knows
    /// which table files its columns come from, so Save can write its changes back.
    /// </summary>
    internal class TallalorDataViewerObject : ITallalorDataViewerObject
    {
        #region Types

        /// <summary>
        /// One table file behind a view table: the view columns stored in it, and whether it is
        /// written at all (joined columns of another table are only read).
        /// </summary>
        internal class TablePart
        {
            public string TableName;
            public bool ReadOnly;
            /// <summary>A row of this part is stored only when this column has a value.</summary>
            public string RequiredColumn;
            /// <summary>
            /// Rows shared by several projects (compounds): a view never renames them, and deletes
            /// them only when no project lists them any more.
            /// </summary>
            public bool Shared;
        }

        /// <summary>
        /// Builds the tables of the view again; used by Refresh.
        /// </summary>
        internal delegate DataSet ViewBuilder();

        #endregion

        #region Members

        private DataSet m_dataSet;
        private Dictionary<DataTable, List<TablePart>> m_parts = new Dictionary<DataTable, List<TablePart>>();
        private ViewBuilder m_builder;
        private TallalorDataViewerObject m_linkedSummary;
        private Dictionary<DataRow, Dictionary<string, DataRow>> m_summarySources;
        private bool m_keepsRowsOnRefresh;

        #endregion

        #region Construction

        /// <summary>
        /// A view over the tables of a data set built by the given builder.
        /// </summary>
        internal TallalorDataViewerObject(ViewBuilder builder)
        {
            m_builder = builder;
            m_dataSet = builder();
        }

        /// <summary>
        /// Tells which table files a view table is stored in.
        /// </summary>
        internal void SetParts(int tableIndex, params TablePart[] parts)
        {
            m_parts[m_dataSet.Tables[tableIndex]] = new List<TablePart>(parts);
        }

        /// <summary>
        /// The data set of the view.
        /// </summary>
        internal DataSet DataSet
        {
            get { return m_dataSet; }
        }

        /// <summary>
        /// For a summary view: the rows of the compound view each summary cell came from, so that
        /// edits of the summary can be carried into the compound view.
        /// </summary>
        internal Dictionary<DataRow, Dictionary<string, DataRow>> SummarySources
        {
            get { return m_summarySources; }
            set { m_summarySources = value; }
        }

        /// <summary>
        /// True for a compound view: Refresh keeps its rows and unsaved edits.
        /// </summary>
        internal bool KeepsRowsOnRefresh
        {
            get { return m_keepsRowsOnRefresh; }
            set { m_keepsRowsOnRefresh = value; }
        }

        /// <summary>
        /// For a compound view: the summary view made from it.
        /// </summary>
        internal TallalorDataViewerObject LinkedSummary
        {
            get { return m_linkedSummary; }
            set { m_linkedSummary = value; }
        }

        #endregion

        #region ITallalorDataViewerObject

        /// <summary>
        /// The rows of the first table of the view; the other tables hang below it through
        /// ChildRelations[0].
        /// </summary>
        public DataView GetDataView()
        {
            return m_dataSet.Tables[0].DefaultView;
        }

        /// <summary>
        /// Writes the changes of every view table to its table files, then accepts them.
        /// </summary>
        public bool Save()
        {
            try
            {
                Dictionary<string, DataTable> storeTables = new Dictionary<string, DataTable>();
                List<DataRow> deletedCompounds = new List<DataRow>();
                foreach (DataTable viewTable in m_dataSet.Tables)
                {
                    List<TablePart> parts;
                    if (!m_parts.TryGetValue(viewTable, out parts))
                    {
                        continue;
                    }
                    // A row still being added through the view is finished so that it is saved.
                    foreach (DataRowView rowView in viewTable.DefaultView)
                    {
                        if (rowView.IsNew || rowView.IsEdit)
                        {
                            rowView.EndEdit();
                        }
                    }
                    foreach (TablePart part in parts)
                    {
                        if (part.ReadOnly)
                        {
                            continue;
                        }
                        DataTable storeTable;
                        if (!storeTables.TryGetValue(part.TableName, out storeTable))
                        {
                            storeTable = OptimatorDataStore.LoadTable(part.TableName);
                            storeTables[part.TableName] = storeTable;
                        }
                        WriteChanges(viewTable, part, storeTable, deletedCompounds);
                    }
                }
                RemoveUnreferencedCompounds(storeTables, deletedCompounds);
                foreach (DataTable storeTable in storeTables.Values)
                {
                    OptimatorDataStore.WriteTable(storeTable);
                }
                m_dataSet.AcceptChanges();
                return true;
            }
            catch (Exception exp)
            {
                Console.WriteLine("Exception in TallalorDataViewerObject.Save(): " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// A compound view takes over the edits made in its summary view and stays as it is; a
        /// summary view is built again from its compound view; any other view is read again from
        /// the table files.
        /// </summary>
        public DataView Refresh()
        {
            if (m_keepsRowsOnRefresh)
            {
                if (m_linkedSummary != null)
                {
                    m_linkedSummary.CarrySummaryEdits();
                }
                return GetDataView();
            }
            DataSet dataSet = m_builder();
            if (m_summarySources == null)
            {
                // The parts refer to the old tables by position.
                Dictionary<DataTable, List<TablePart>> parts = new Dictionary<DataTable, List<TablePart>>();
                foreach (KeyValuePair<DataTable, List<TablePart>> entry in m_parts)
                {
                    parts[dataSet.Tables[m_dataSet.Tables.IndexOf(entry.Key)]] = entry.Value;
                }
                m_parts = parts;
            }
            m_dataSet = dataSet;
            return GetDataView();
        }

        #endregion

        #region Writing

        /// <summary>
        /// Applies the added, changed and deleted rows of a view table to one table file. Rows are
        /// found by the key columns of the table, or by all columns when it has none. Deleted
        /// compounds are only collected.
        /// </summary>
        private static void WriteChanges(DataTable viewTable, TablePart part, DataTable storeTable, List<DataRow> deletedCompounds)
        {
            List<string> columns = new List<string>();
            foreach (DataColumn column in storeTable.Columns)
            {
                if (viewTable.Columns.Contains(column.ColumnName))
                {
                    columns.Add(column.ColumnName);
                }
            }
            string[] keyColumns = OptimatorDataStore.GetKeyColumns(part.TableName);
            IList<string> keys = (keyColumns != null) ? (IList<string>)keyColumns : columns;
            foreach (string key in keys)
            {
                if (!viewTable.Columns.Contains(key))
                {
                    return;
                }
            }

            Dictionary<string, List<DataRow>> index = new Dictionary<string, List<DataRow>>();
            foreach (DataRow storeRow in storeTable.Rows)
            {
                AddToIndex(index, OptimatorDataStore.GetRowKey(storeRow, keys, DataRowVersion.Current), storeRow);
            }

            foreach (DataRow row in viewTable.Rows)
            {
                DataRow target = null;
                switch (row.RowState)
                {
                    case DataRowState.Added:
                    case DataRowState.Modified:
                        if (row.RowState == DataRowState.Modified && !part.Shared)
                        {
                            target = FindRow(index, OptimatorDataStore.GetRowKey(row, keys, DataRowVersion.Original));
                        }
                        if (target == null)
                        {
                            target = FindRow(index, OptimatorDataStore.GetRowKey(row, keys, DataRowVersion.Current));
                        }
                        if (target == null)
                        {
                            if (part.RequiredColumn != null && IsEmpty(row[part.RequiredColumn]))
                            {
                                break;
                            }
                            target = storeTable.NewRow();
                            CopyValues(row, target, columns);
                            storeTable.Rows.Add(target);
                        }
                        else
                        {
                            RemoveFromIndex(index, OptimatorDataStore.GetRowKey(target, keys, DataRowVersion.Current), target);
                            CopyValues(row, target, columns);
                        }
                        AddToIndex(index, OptimatorDataStore.GetRowKey(target, keys, DataRowVersion.Current), target);
                        break;

                    case DataRowState.Deleted:
                        string originalKey = OptimatorDataStore.GetRowKey(row, keys, DataRowVersion.Original);
                        target = FindRow(index, originalKey);
                        // A shared row leaves the database only with its last project (see
                        // RemoveUnreferencedCompounds); here only its project entry goes.
                        if (target != null && !part.Shared)
                        {
                            RemoveFromIndex(index, originalKey, target);
                            storeTable.Rows.Remove(target);
                        }
                        else if (target != null && !deletedCompounds.Contains(target))
                        {
                            deletedCompounds.Add(target);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Deletes the compounds deleted from a view that no project lists any more.
        /// </summary>
        private static void RemoveUnreferencedCompounds(Dictionary<string, DataTable> storeTables, List<DataRow> deletedCompounds)
        {
            if (deletedCompounds.Count == 0)
            {
                return;
            }
            DataTable compounds = storeTables[OptimatorGlobals.TABLE_COMPOUND];
            DataTable projectCompounds;
            if (!storeTables.TryGetValue(OptimatorGlobals.TABLE_PROJECTCOMPOUND, out projectCompounds))
            {
                projectCompounds = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_PROJECTCOMPOUND);
            }
            HashSet<string> referenced = new HashSet<string>();
            foreach (DataRow row in projectCompounds.Rows)
            {
                referenced.Add(row[OptimatorGlobals.PROJCOMP_COMPID_COL].ToString());
            }
            foreach (DataRow row in deletedCompounds)
            {
                if (!referenced.Contains(row[OptimatorGlobals.COMP_COMPID_COL].ToString()))
                {
                    compounds.Rows.Remove(row);
                }
            }
        }

        /// <summary>
        /// Copies the current values of the given columns.
        /// </summary>
        private static void CopyValues(DataRow source, DataRow target, List<string> columns)
        {
            foreach (string column in columns)
            {
                target[column] = source[column];
            }
        }

        /// <summary>
        /// True for null, DBNull and empty text.
        /// </summary>
        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Length == 0;
        }

        private static DataRow FindRow(Dictionary<string, List<DataRow>> index, string key)
        {
            List<DataRow> rows;
            if (index.TryGetValue(key, out rows) && rows.Count > 0)
            {
                return rows[0];
            }
            return null;
        }

        private static void AddToIndex(Dictionary<string, List<DataRow>> index, string key, DataRow row)
        {
            List<DataRow> rows;
            if (!index.TryGetValue(key, out rows))
            {
                rows = new List<DataRow>();
                index[key] = rows;
            }
            rows.Add(row);
        }

        private static void RemoveFromIndex(Dictionary<string, List<DataRow>> index, string key, DataRow row)
        {
            List<DataRow> rows;
            if (index.TryGetValue(key, out rows))
            {
                rows.Remove(row);
            }
        }

        #endregion

        #region Summary edits

        /// <summary>
        /// Copies every value changed in the summary view into the compound view row it came from,
        /// then accepts the summary changes.
        /// </summary>
        internal void CarrySummaryEdits()
        {
            if (m_summarySources == null)
            {
                return;
            }
            DataTable summary = m_dataSet.Tables[0];
            foreach (DataRowView rowView in summary.DefaultView)
            {
                if (rowView.IsEdit)
                {
                    rowView.EndEdit();
                }
            }
            foreach (DataRow row in summary.Rows)
            {
                Dictionary<string, DataRow> sources;
                if (row.RowState != DataRowState.Modified || !m_summarySources.TryGetValue(row, out sources))
                {
                    continue;
                }
                foreach (KeyValuePair<string, DataRow> source in sources)
                {
                    if (source.Value.RowState == DataRowState.Deleted || source.Value.RowState == DataRowState.Detached)
                    {
                        continue;
                    }
                    if (!object.Equals(row[source.Key, DataRowVersion.Original], row[source.Key]))
                    {
                        source.Value[source.Key] = row[source.Key];
                    }
                }
            }
            summary.AcceptChanges();
        }

        #endregion
    }
}

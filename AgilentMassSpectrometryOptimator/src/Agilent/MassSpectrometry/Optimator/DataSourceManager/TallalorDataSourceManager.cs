using System;
using System.Collections.Generic;
using System.Data;

using Agilent.MassSpectrometry.Optimator.DataAccessManager;

namespace Agilent.MassSpectrometry.Optimator.DataSourceManager
{
    /// <summary>
    /// Opens views of the project database.
    /// </summary>
    public interface ITallalorDataSourceManager
    {
        /// <summary>
        /// The database folder.
        /// </summary>
        string GetDatabasePath();

        /// <summary>
        /// Sets the database folder for the whole process and creates it when missing.
        /// </summary>
        void SetDatabasePath(string databasePath);

        /// <summary>Project rows.</summary>
        ITallalorDataViewerObject GetProjectView(ITallalorFilterClause filter);

        /// <summary>Compounds, their method results, precursor ions and product ions.</summary>
        ITallalorDataViewerObject GetCompoundsView(ITallalorFilterClause filter);

        /// <summary>One flat row per compound, method, precursor ion and product ion.</summary>
        ITallalorDataViewerObject GetCompoundsSummaryResultsView(ITallalorFilterClause filter);

        /// <summary>Acquisition methods of the projects.</summary>
        ITallalorDataViewerObject GetMethodView(ITallalorFilterClause filter);

        /// <summary>Adducts.</summary>
        ITallalorDataViewerObject GetAdductsView(ITallalorFilterClause filter);

        /// <summary>Exclusions and neutral losses.</summary>
        ITallalorDataViewerObject GetExclusionView(ITallalorFilterClause filter);

        /// <summary>Fragmentor ramp abundances.</summary>
        ITallalorDataViewerObject GetFragmentorRampView(ITallalorFilterClause filter);

        /// <summary>Collision energy ramp abundances.</summary>
        ITallalorDataViewerObject GetCollisionEnergyRampView(ITallalorFilterClause filter);
    }

    /// <summary>
    /// The data source manager over the folder database of OptimatorDataStore.
    /// </summary>
    public class TallalorDataSourceManager : ITallalorDataSourceManager
    {
        #region Constants

        private const string TABLE_SUMMARY = "SummaryResults";
        private const string RELATION_METHOD = "CompoundMethod";
        private const string RELATION_PRECURSOR = "MethodPrecursorIon";
        private const string RELATION_PRODUCT = "PrecursorIonProductIon";

        #endregion

        #region Members

        /// <summary>
        /// The last compound view of this manager; its summary view is made from it.
        /// </summary>
        private TallalorDataViewerObject m_compoundsViewer;

        #endregion

        #region Database path

        /// <summary>
        /// The database folder.
        /// </summary>
        public string GetDatabasePath()
        {
            return OptimatorDataStore.DatabasePath;
        }

        /// <summary>
        /// Sets the database folder for the whole process.
        /// </summary>
        public void SetDatabasePath(string databasePath)
        {
            OptimatorDataStore.DatabasePath = databasePath;
        }

        #endregion

        #region Single table views

        /// <summary>Project rows.</summary>
        public ITallalorDataViewerObject GetProjectView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_PROJECT, filter);
        }

        /// <summary>Acquisition methods of the projects.</summary>
        public ITallalorDataViewerObject GetMethodView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_METHOD, filter);
        }

        /// <summary>Adducts.</summary>
        public ITallalorDataViewerObject GetAdductsView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_ADDUCTS, filter);
        }

        /// <summary>Exclusions and neutral losses.</summary>
        public ITallalorDataViewerObject GetExclusionView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_EXCLUSION, filter);
        }

        /// <summary>Fragmentor ramp abundances.</summary>
        public ITallalorDataViewerObject GetFragmentorRampView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_MSFRAGMENTOR, filter);
        }

        /// <summary>Collision energy ramp abundances.</summary>
        public ITallalorDataViewerObject GetCollisionEnergyRampView(ITallalorFilterClause filter)
        {
            return GetTableView(OptimatorGlobals.TABLE_MSMSCOLLISIONENERGY, filter);
        }

        /// <summary>
        /// The rows of one table that pass the filter.
        /// </summary>
        private static ITallalorDataViewerObject GetTableView(string tableName, ITallalorFilterClause filter)
        {
            TallalorFilterClause clause = TallalorFilterClause.Copy(filter);
            TallalorDataViewerObject viewer = new TallalorDataViewerObject(delegate()
            {
                DataSet dataSet = new DataSet();
                DataTable table = OptimatorDataStore.LoadTable(tableName);
                dataSet.Tables.Add(ApplyFilter(table, GetExpressionText(clause, table.Columns)));
                return dataSet;
            });
            TallalorDataViewerObject.TablePart part = new TallalorDataViewerObject.TablePart();
            part.TableName = tableName;
            viewer.SetParts(0, part);
            return viewer;
        }

        #endregion

        #region Compound views

        /// <summary>
        /// Four related tables: compound (with its project entry), method result (with its method),
        /// precursor ion and product ion, each reached from the one above through ChildRelations[0].
        /// Each filter clause restricts the tables that have its column.
        /// </summary>
        public ITallalorDataViewerObject GetCompoundsView(ITallalorFilterClause filter)
        {
            TallalorFilterClause clause = TallalorFilterClause.Copy(filter);
            TallalorDataViewerObject viewer = new TallalorDataViewerObject(delegate()
            {
                return BuildCompoundsDataSet(clause);
            });
            viewer.KeepsRowsOnRefresh = true;
            TallalorDataViewerObject.TablePart compoundPart = Part(OptimatorGlobals.TABLE_COMPOUND, false, null);
            compoundPart.Shared = true;
            viewer.SetParts(0, Part(OptimatorGlobals.TABLE_PROJECTCOMPOUND, false, OptimatorGlobals.PROJCOMP_PROJNAME_COL), compoundPart);
            viewer.SetParts(1, Part(OptimatorGlobals.TABLE_COMPOUNDRESULT, false, null),
                               Part(OptimatorGlobals.TABLE_METHOD, true, null));
            viewer.SetParts(2, Part(OptimatorGlobals.TABLE_MSRESULTS, false, null));
            viewer.SetParts(3, Part(OptimatorGlobals.TABLE_MSMSRESULTS, false, null));
            m_compoundsViewer = viewer;
            return viewer;
        }

        /// <summary>
        /// One flat row per compound, method result, precursor ion and product ion (a row stops at
        /// the last level that has rows). It is made from the last compound view of this manager,
        /// which already holds the rows asked for, edits included; without one it is read from the
        /// database and filtered.
        /// </summary>
        public ITallalorDataViewerObject GetCompoundsSummaryResultsView(ITallalorFilterClause filter)
        {
            TallalorFilterClause clause = TallalorFilterClause.Copy(filter);
            TallalorDataViewerObject source = m_compoundsViewer;
            TallalorDataViewerObject viewer = null;
            viewer = new TallalorDataViewerObject(delegate()
            {
                Dictionary<DataRow, Dictionary<string, DataRow>> sources = new Dictionary<DataRow, Dictionary<string, DataRow>>();
                DataSet dataSet = new DataSet();
                if (source != null)
                {
                    dataSet.Tables.Add(BuildSummaryTable(source.DataSet, sources));
                }
                else
                {
                    DataTable summary = BuildSummaryTable(BuildCompoundsDataSet(clause), sources);
                    dataSet.Tables.Add(ApplyFilter(summary, GetExpressionText(clause, summary.Columns)));
                    sources.Clear();
                }
                if (viewer != null)
                {
                    viewer.SummarySources = sources;
                }
                return dataSet;
            });
            viewer.Refresh();
            if (source != null)
            {
                source.LinkedSummary = viewer;
            }
            return viewer;
        }

        /// <summary>
        /// The four tables of the compound view and their relations.
        /// </summary>
        private static DataSet BuildCompoundsDataSet(TallalorFilterClause clause)
        {
            DataSet dataSet = new DataSet();

            // Compound joined with its project entries; a compound of no project has one row with
            // no project name.
            DataTable compounds = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_COMPOUND);
            DataTable projectCompounds = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_PROJECTCOMPOUND);
            DataTable compoundTable = OptimatorDataStore.CreateTable(OptimatorGlobals.TABLE_COMPOUND);
            compoundTable.Columns.Add(OptimatorGlobals.PROJCOMP_PROJNAME_COL, typeof(string));
            compoundTable.Columns.Add(OptimatorGlobals.PROJCOMP_VIALNUM_COL, typeof(string));
            Dictionary<string, List<DataRow>> entries = GroupBy(projectCompounds, OptimatorGlobals.PROJCOMP_COMPID_COL);
            foreach (DataRow compound in compounds.Rows)
            {
                List<DataRow> compoundEntries;
                if (!entries.TryGetValue(compound[OptimatorGlobals.COMP_COMPID_COL].ToString(), out compoundEntries))
                {
                    compoundEntries = new List<DataRow>();
                    compoundEntries.Add(null);
                }
                foreach (DataRow entry in compoundEntries)
                {
                    compoundTable.Rows.Add(JoinRow(compoundTable, compound, entry));
                }
            }
            dataSet.Tables.Add(ApplyFilter(compoundTable, GetExpressionText(clause, compoundTable.Columns)));

            // Method results joined with their method.
            DataTable results = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_COMPOUNDRESULT);
            DataTable methods = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_METHOD);
            DataTable resultTable = OptimatorDataStore.CreateTable(OptimatorGlobals.TABLE_COMPOUNDRESULT);
            foreach (string column in new string[] { OptimatorGlobals.METHOD_METHODNAME_COL, OptimatorGlobals.METHOD_POLARITY_COL,
                                                     OptimatorGlobals.METHOD_IONSOURCE_COL, OptimatorGlobals.METHOD_IONMODE_COL,
                                                     OptimatorGlobals.PROJ_PROJNAME_COL })
            {
                resultTable.Columns.Add(column, typeof(string));
            }
            Dictionary<string, List<DataRow>> methodsById = GroupBy(methods, OptimatorGlobals.METHOD_METHODID_COL);
            foreach (DataRow result in results.Rows)
            {
                List<DataRow> method;
                methodsById.TryGetValue(result[OptimatorGlobals.COMPRESULT_METHODID_COL].ToString(), out method);
                resultTable.Rows.Add(JoinRow(resultTable, result, (method != null) ? method[0] : null));
            }
            dataSet.Tables.Add(ApplyFilter(resultTable, GetExpressionText(clause, resultTable.Columns)));

            DataTable precursors = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_MSRESULTS);
            dataSet.Tables.Add(ApplyFilter(precursors, GetExpressionText(clause, precursors.Columns)));
            DataTable products = OptimatorDataStore.LoadTable(OptimatorGlobals.TABLE_MSMSRESULTS);
            dataSet.Tables.Add(ApplyFilter(products, GetExpressionText(clause, products.Columns)));

            // The relations' constraints carry a changed key down to the child rows (update rule
            // cascade); a deleted row leaves its child rows alone (the browser deletes one project's
            // entry of a compound whose results other projects hold). They are not enforced, as a
            // view may list a compound once per project or hold rows whose parent it left out.
            dataSet.EnforceConstraints = false;
            dataSet.Relations.Add(RELATION_METHOD,
                new DataColumn[] { compoundTable.Columns[OptimatorGlobals.COMP_COMPID_COL] },
                new DataColumn[] { resultTable.Columns[OptimatorGlobals.COMPRESULT_COMPID_COL] }, true).ChildKeyConstraint.DeleteRule = Rule.None;
            dataSet.Relations.Add(RELATION_PRECURSOR,
                new DataColumn[] { resultTable.Columns[OptimatorGlobals.COMPRESULT_COMPID_COL], resultTable.Columns[OptimatorGlobals.COMPRESULT_METHODID_COL] },
                new DataColumn[] { precursors.Columns[OptimatorGlobals.MSRESULT_COMPID_COL], precursors.Columns[OptimatorGlobals.MSRESULT_METHODID_COL] }, true).ChildKeyConstraint.DeleteRule = Rule.None;
            dataSet.Relations.Add(RELATION_PRODUCT,
                new DataColumn[] { precursors.Columns[OptimatorGlobals.MSRESULT_COMPID_COL], precursors.Columns[OptimatorGlobals.MSRESULT_METHODID_COL], precursors.Columns[OptimatorGlobals.MSRESULT_PRECURSORION_COL] },
                new DataColumn[] { products.Columns[OptimatorGlobals.MSMSRESULT_COMPID_COL], products.Columns[OptimatorGlobals.MSMSRESULT_METHODID_COL], products.Columns[OptimatorGlobals.MSMSRESULT_PRECURSORION_COL] }, true).ChildKeyConstraint.DeleteRule = Rule.None;
            return dataSet;
        }

        /// <summary>
        /// Flattens the four tables of a compound view. Where two levels have a column of the same
        /// name (Abundance), the lower level gives the value. Each cell's source row is recorded:
        /// for a key column of the relation to the level above, the row above, whose relation
        /// carries an edit down (a precursor ion edit reaches the precursor and its products).
        /// </summary>
        private static DataTable BuildSummaryTable(DataSet compoundsDataSet, Dictionary<DataRow, Dictionary<string, DataRow>> sources)
        {
            DataTable summary = new DataTable(TABLE_SUMMARY);
            foreach (DataTable level in compoundsDataSet.Tables)
            {
                foreach (DataColumn column in level.Columns)
                {
                    if (!summary.Columns.Contains(column.ColumnName))
                    {
                        summary.Columns.Add(column.ColumnName, column.DataType);
                    }
                }
            }
            foreach (DataRowView compound in compoundsDataSet.Tables[0].DefaultView)
            {
                AddSummaryRows(summary, compound.Row, 0, new List<DataRow>(), sources);
            }
            summary.AcceptChanges();
            return summary;
        }

        /// <summary>
        /// Adds the flat rows below one row of a level.
        /// </summary>
        private static void AddSummaryRows(DataTable summary, DataRow row, int level, List<DataRow> path,
                                           Dictionary<DataRow, Dictionary<string, DataRow>> sources)
        {
            path.Add(row);
            DataRow[] children = (row.Table.ChildRelations.Count > 0) ? row.GetChildRows(row.Table.ChildRelations[0]) : new DataRow[0];
            if (children.Length == 0)
            {
                DataRow flat = summary.NewRow();
                Dictionary<string, DataRow> cellSources = new Dictionary<string, DataRow>();
                foreach (DataRow pathRow in path)
                {
                    foreach (DataColumn column in pathRow.Table.Columns)
                    {
                        flat[column.ColumnName] = pathRow[column];
                        if (!cellSources.ContainsKey(column.ColumnName) || Array.IndexOf(pathRow.Table.ParentRelations[0].ChildColumns, column) < 0)
                        {
                            cellSources[column.ColumnName] = pathRow;
                        }
                    }
                }
                summary.Rows.Add(flat);
                sources[flat] = cellSources;
            }
            foreach (DataRow child in children)
            {
                AddSummaryRows(summary, child, level + 1, path, sources);
            }
            path.RemoveAt(path.Count - 1);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A part of a view table stored in one table file.
        /// </summary>
        private static TallalorDataViewerObject.TablePart Part(string tableName, bool readOnly, string requiredColumn)
        {
            TallalorDataViewerObject.TablePart part = new TallalorDataViewerObject.TablePart();
            part.TableName = tableName;
            part.ReadOnly = readOnly;
            part.RequiredColumn = requiredColumn;
            return part;
        }

        /// <summary>
        /// The filter text for the given columns; empty for no filter.
        /// </summary>
        private static string GetExpressionText(TallalorFilterClause clause, DataColumnCollection columns)
        {
            return (clause == null) ? string.Empty : clause.GetExpression(columns);
        }

        /// <summary>
        /// Keeps the rows that pass the filter and accepts the table as read.
        /// </summary>
        private static DataTable ApplyFilter(DataTable table, string expression)
        {
            if (!string.IsNullOrEmpty(expression))
            {
                DataRow[] kept = table.Select(expression);
                HashSet<DataRow> keep = new HashSet<DataRow>(kept);
                for (int i = table.Rows.Count - 1; i >= 0; i--)
                {
                    if (!keep.Contains(table.Rows[i]))
                    {
                        table.Rows.RemoveAt(i);
                    }
                }
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// The rows of a table grouped by the text of one column.
        /// </summary>
        private static Dictionary<string, List<DataRow>> GroupBy(DataTable table, string column)
        {
            Dictionary<string, List<DataRow>> groups = new Dictionary<string, List<DataRow>>();
            foreach (DataRow row in table.Rows)
            {
                string key = row[column].ToString();
                List<DataRow> rows;
                if (!groups.TryGetValue(key, out rows))
                {
                    rows = new List<DataRow>();
                    groups[key] = rows;
                }
                rows.Add(row);
            }
            return groups;
        }

        /// <summary>
        /// A new row of the target table holding the values of both rows (the second may be null).
        /// </summary>
        private static DataRow JoinRow(DataTable target, DataRow first, DataRow second)
        {
            DataRow row = target.NewRow();
            foreach (DataRow source in new DataRow[] { first, second })
            {
                if (source == null)
                {
                    continue;
                }
                foreach (DataColumn column in source.Table.Columns)
                {
                    if (target.Columns.Contains(column.ColumnName) && (source == first || row[column.ColumnName] == DBNull.Value))
                    {
                        row[column.ColumnName] = source[column];
                    }
                }
            }
            return row;
        }

        #endregion
    }
}

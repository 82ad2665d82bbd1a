using System.Data;

using Agilent.MassSpectrometry.Optimator.DataSourceManager;

namespace Agilent.MassSpectrometry.Optimator.DataAccessManager
{
    /// <summary>
    /// Hands out whole-table access to the project database, by the table names of
    /// OptimatorGlobals.
    /// </summary>
    public class TallalorDataAccessManager
    {
        #region Types

        /// <summary>
        /// Reads one table of the database folder.
        /// </summary>
        private class TableDataAccess : IDataAccess
        {
            private string m_tableName;

            /// <summary>
            /// Access to the named table.
            /// </summary>
            public TableDataAccess(string tableName)
            {
                m_tableName = tableName;
            }

            /// <summary>
            /// A data set holding every row of the table as stored now.
            /// </summary>
            public DataSet GetDataSet()
            {
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(OptimatorDataStore.LoadTable(m_tableName));
                return dataSet;
            }
        }

        #endregion

        #region Members

        private static readonly object s_lock = new object();
        private static TallalorDataAccessManager s_instance;

        #endregion

        #region Methods

        private TallalorDataAccessManager()
        {
        }

        /// <summary>
        /// The one manager of the process.
        /// </summary>
        public static TallalorDataAccessManager Instance()
        {
            lock (s_lock)
            {
                if (s_instance == null)
                {
                    s_instance = new TallalorDataAccessManager();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Access to the named table, e.g. OptimatorGlobals.TABLE_PROJECT.
        /// </summary>
        public IDataAccess GetDataAccess(string tableName)
        {
            return new TableDataAccess(tableName);
        }

        #endregion
    }
}

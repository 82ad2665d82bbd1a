using System.Data;

namespace Agilent.MassSpectrometry.Optimator.DataAccessManager
{
    /// <summary>
    /// Access to one whole table of the project database.
    /// </summary>
    public interface IDataAccess
    {
        /// <summary>
        /// A data set whose first table holds every row of the table.
        /// </summary>
        DataSet GetDataSet();
    }
}

/*
 * Holds a DataView of project methods from a data source manager, keeps a map from lowercase
 * method names to ProjectMethodID values in step with it, and fills, validates and saves its rows.
 * LoadMethodTable must succeed first: it replaces the empty view made by the constructor with the
 * source's view, sets the project name, hooks row deletion to rebuild the map, clears table
 * constraints and records the column names. AddNewRecord and AutoFillRecord ask the voyager
 * adaptor for polarity, ion source and ion mode, and get IDs from GetMethodID. ValidateRecord
 * checks for duplicate rows and compares fields with the adaptor's method info, and Save commits
 * through the viewer object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// This class provides the dataView for multiple method tab.
    /// </summary>
    class MultipleMethodInfo
    {
        /// <summary>
        /// Column names of the method table; rows are indexed by these names throughout the class,
        /// so the loaded table must contain them.
        /// </summary>
        public const string ATTR_PROJECTMETHODID = "ProjectMethodID";
        public const string ATTR_METHOD = "MethodName";
        public const string ATTR_POLARITY = "Polarity";
        public const string ATTR_IONSOURCE = "IonSource";
        public const string ATTR_IONMODE = "IonMode";
        public const string ATTR_COMMENT = "Comments";
        public const string ATTR_PROJECTNAME = "ProjectName";

        /// <summary>
        /// Written into the ProjectName column of every row that AddNewRecord creates;
        /// "DefaultProject" until LoadMethodTable sets it.
        /// </summary>
        private string m_projectName;
        private DataSourceManager.ITallalorDataSourceManager m_pDataSourceMgr;
        private DataSourceManager.ITallalorDataViewerObject m_pdataViewerObject;
        private DataView m_dataViewMultipleMethods;
        private DataSourceManager.ITallalorFilterClause m_pfilterClause;
        /// <summary>
        /// LoadMethodTable appends each column name of the loaded table; ColumnList hands out
        /// copies.
        /// </summary>
        private ArrayList m_columnNames;		//string[]
        private Optimizer.IOptVoyagerAdapter m_voyagerAdaptor;
        private OptimizerDataValidator.IOptDataValidator m_dataValidator;
        /// <summary>
        /// Keys are lowercased method names and values are ProjectMethodID strings.
        /// RefreshMapMethodVsMethodID rebuilds it from the view, while GetMethodID and its private
        /// overload add to it or re-key it.
        /// </summary>
        private Dictionary<string, string> m_mapMethodVsMethodID = new Dictionary<string, string>();

        /// <summary>
        /// Constructor storing the voyager adaptor and the data source manager.
        /// </summary>
        /// <param name="voyagerAdaptor">voyager adaptor object</param>
        /// <param name="pDataSourceMgr">optimizer datasource manager object</param>
        public MultipleMethodInfo(ref Optimizer.IOptVoyagerAdapter voyagerAdaptor, ref DataSourceManager.ITallalorDataSourceManager pDataSourceMgr)
        {
            m_voyagerAdaptor = voyagerAdaptor;
            m_pDataSourceMgr = pDataSourceMgr;

            m_dataValidator = new OptimizerDataValidator.OptDataValidator(voyagerAdaptor);

            m_pfilterClause = new DataSourceManager.TallalorFilterClause();
            // Until LoadMethodTable succeeds, DataView returns this empty view, which has no
            // table.
            m_dataViewMultipleMethods = new DataView();
            m_columnNames = new ArrayList();
            m_projectName = "DefaultProject";
        }

        /// <summary>
        /// Gets actual DataView for multiple methods.
        /// </summary>
        public DataView DataView
        {
            get { return m_dataViewMultipleMethods; }
        }

        /// <summary>
        /// Gets column name for multiple methods.
        /// </summary>
        public ArrayList ColumnList
        {
            // A shallow copy, so callers can add or remove entries without changing the internal
            // list.
            get { return (ArrayList)m_columnNames.Clone(); }
        }

        /// <summary>
        /// Load method table that that contains list of methods.
        /// </summary>
        /// <param name="filter">filter string</param>
        /// <param name="projectName">project name</param>
        /// <returns>true or false</returns>
        public bool LoadMethodTable(DataSourceManager.ITallalorFilterClause filter, string projectName)
        {
            try
            {
                // An exception at any step is logged and false is returned; fields assigned before
                // the failure keep their new values.
                m_pdataViewerObject = m_pDataSourceMgr.GetMethodView(filter);
                m_dataViewMultipleMethods = m_pdataViewerObject.GetDataView();

                // Null, empty and whitespace-only names all fall back to "DefaultProject"; any
                // other name is trimmed, so "  P1 " becomes "P1".
                if (string.IsNullOrEmpty(projectName) || string.IsNullOrEmpty(projectName.Trim()))
                {
                    m_projectName = "DefaultProject";
                }
                else
                {
                    m_projectName = projectName.Trim();
                }

                //subscribe event handlers for deleted and newly added rows.
                m_dataViewMultipleMethods.Table.RowDeleted += new DataRowChangeEventHandler(Table_RowDeleted);
                // Table_RowDeleted rebuilds the name-to-ID map whenever a row of the table is
                // deleted.
                m_dataViewMultipleMethods.Table.TableNewRow += new DataTableNewRowEventHandler(Table_TableNewRow);
                try
                {
                    // Any error while clearing the constraints is swallowed, so the load still
                    // succeeds.
                    if (m_dataViewMultipleMethods.Table.Constraints.Count > 0)
                    {
                        m_dataViewMultipleMethods.Table.Constraints.Clear();
                    }
                }
                catch (Exception)
                { }

                // The map is built from the loaded rows here, so GetMethodID returns each existing
                // method's stored ID instead of a new GUID.
                RefreshMapMethodVsMethodID();

                //read column names into m_columnNames
                foreach (DataColumn column in m_dataViewMultipleMethods.Table.Columns)
                {
                    m_columnNames.Add(column.ColumnName);
                }

                return true;
            }
            catch (Exception error)
            {
                System.Console.WriteLine("Exception in CompoundInfo.LoadCompounds(): " + error.Message);
            }
            return false;
        }

        public Globals.RECORD_VALIDATION ValidateRecord(ref DataRow dataRow, ref ArrayList invalidFields)
        {
            try
            {
                // The count includes the row itself when it is in the view, so a result above 1
                // means at least one other row matches on all four compared fields. Example: two
                // view rows with the same method, polarity, ion source and ion mode give 2, which
                // is reported as DUPLICATE_RECORD.
                if (GetRecordFrequency(ref dataRow) > 1)
                {
                    return Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                }

                // Cleared only after the duplicate check, so on DUPLICATE_RECORD the caller's list
                // keeps its earlier contents.
                invalidFields.Clear();
                string methodName = dataRow[ATTR_METHOD].ToString();
                Optimizer.METHOD_INFO method = new Optimizer.METHOD_INFO();
                try
                {
                    m_voyagerAdaptor.GetMethodInfo(methodName, ref method);
                    // Comparisons ignore case. A polarity mismatch is recorded under ATTR_METHOD
                    // and an ion source mismatch under ATTR_IONSOURCE; ion mode is not compared.
                    if (String.Compare(dataRow[ATTR_POLARITY].ToString(), method.polarity, true) != 0)
                    {
                        invalidFields.Add(ATTR_METHOD);
                    }
                    if (String.Compare(dataRow[ATTR_IONSOURCE].ToString(), method.ionSource, true) != 0)
                    {
                        invalidFields.Add(ATTR_IONSOURCE);
                    }

                    //check the method conforms to optimzation spacifications
                    if (m_dataValidator.IsFastScanMethod(methodName))
                    {
                        // Returned before the invalid-field check, so a fast-scan method gives
                        // FASTSCAN_METHOD even when mismatches were already recorded.
                        return Globals.RECORD_VALIDATION.FASTSCAN_METHOD;
                    }
                }
                catch (Exception)
                {
                    // Any adaptor or validator failure, such as a lookup of a name it cannot
                    // resolve, marks the method field invalid.
                    invalidFields.Add(ATTR_METHOD);
                }

                if (invalidFields.Count > 0)
                {
                    return Globals.RECORD_VALIDATION.INVALID_FIELD;
                }

                return Globals.RECORD_VALIDATION.VALID_RECORD;
            }
            catch (Exception error)
            {
                System.Console.WriteLine(error.Message);
            }
            // Reached only if an exception escapes the inner checks, for example when a column is
            // missing from the row.
            return Globals.RECORD_VALIDATION.INVALID_RECORD;
        }
        /// <summary>
        /// Create AddNew row and return this row
        /// All empty field pre-assigned with associate default values
        /// </summary>
        /// <returns>DataRowView of a newly created row </returns>
        public DataRowView AddNewRecord(string methodName)
        {
            DataRowView newRow = null;
            try
            {
                //check empty methodname
                if (string.IsNullOrEmpty(methodName))
                {
                    // Null and empty names both take this path: a blank row gets a fresh GUID,
                    // which is not stored in the name-to-ID map.
                    newRow = m_dataViewMultipleMethods.AddNew();

                    newRow[ATTR_PROJECTNAME] = m_projectName;
                    newRow[ATTR_PROJECTMETHODID] = GetMethodID("");
                    newRow[ATTR_METHOD] = "";
                    newRow[ATTR_POLARITY] = "";
                    newRow[ATTR_IONSOURCE] = "";
                    newRow[ATTR_IONMODE] = "";

                    newRow.EndEdit();
                    return newRow;
                }

                //check whether the method name already exist
                if (IsMethodExist(methodName))
                {
                    // Returns null without adding a row when the name already exists, ignoring
                    // case and surrounding spaces.
                    return null;
                }

                newRow = m_dataViewMultipleMethods.AddNew();
                
                newRow[ATTR_PROJECTNAME] = m_projectName;
                newRow[ATTR_METHOD] = methodName;

                // The ID is assigned before the adaptor lookup, so the row has an ID even if that
                // lookup fails.
                newRow[ATTR_PROJECTMETHODID] = GetMethodID(methodName);

                //auto fill the field values based on the method name
                Optimizer.METHOD_INFO methodInfo;
                try
                {
                    methodInfo = new Optimizer.METHOD_INFO();
                    m_voyagerAdaptor.GetMethodInfo(methodName, ref methodInfo);
                    newRow[ATTR_POLARITY] = methodInfo.polarity;
                    newRow[ATTR_IONSOURCE] = methodInfo.ionSource;
                    newRow[ATTR_IONMODE] = methodInfo.ionMode;
                }
                catch (Exception)
                {
                }

                newRow.EndEdit();
            }
            catch (Exception)
            {
                if (newRow != null)
                {
                    // A failure after AddNew deletes the partly filled row, so no half-built
                    // record stays in the view.
                    newRow.Delete();
                }
                return null;
            }

            return newRow;
        }

        /// <summary>
        /// Whether method name is already exist.
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <returns>true or false</returns>
        public bool IsMethodExist(string methodName)
        {
            try
            {
                // Both sides are lowercased and trimmed, so "Method1 " matches a stored "method1".
                // A null name throws inside the loop and ends in the catch, which returns false.
                for (int row = m_dataViewMultipleMethods.Count - 1; row >= 0; row--)
                {
                    if (m_dataViewMultipleMethods[row][ATTR_METHOD].ToString().ToLower().Trim() == methodName.ToLower().Trim())
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Get method id.
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <returns>method id</returns>
        public string GetMethodID(string methodName)
        {
            //this function can be used to get method id for both new row and also existing row.
            if (String.IsNullOrEmpty(methodName))
            {
                // Empty names get a new GUID on every call and nothing is stored, so two blank
                // rows never share an ID.
                Guid guid = Guid.NewGuid();
                return guid.ToString();
            }
            else
            {
                // Names are lowercased but not trimmed, so "ABC" and "abc" share one ID while "abc
                // " gets its own.
                methodName = methodName.ToLower();
                if (!m_mapMethodVsMethodID.ContainsKey(methodName))
                {
                    m_mapMethodVsMethodID.Add(methodName, Guid.NewGuid().ToString());
                    return m_mapMethodVsMethodID[methodName];
                }
                else
                {
                    return m_mapMethodVsMethodID[methodName];
                }
            }
        }

        /// <summary>
        /// Refills a row from its current method name. If the adaptor lookup fails, the ID is still
        /// assigned and the other three fields are blanked; errors in that fallback are swallowed.
        /// </summary>
        public void AutoFillRecord(ref DataRowView dataRowView)
        {
            try
            {
                string methodName = dataRowView[ATTR_METHOD].ToString();

                //auto fill the field values based on the method name
                Optimizer.METHOD_INFO methodInfo;
                try
                {
                    methodInfo = new Optimizer.METHOD_INFO();
                    m_voyagerAdaptor.GetMethodInfo(methodName, ref methodInfo);
                    // Uses the private overload, which keeps a row's existing ID and re-keys the
                    // map to the row's new name.
                    dataRowView[ATTR_PROJECTMETHODID] = GetMethodID(ref dataRowView);
                    dataRowView[ATTR_POLARITY] = methodInfo.polarity;
                    dataRowView[ATTR_IONSOURCE] = methodInfo.ionSource;
                    dataRowView[ATTR_IONMODE] = methodInfo.ionMode;
                }
                catch
                {
                    dataRowView[ATTR_PROJECTMETHODID] = GetMethodID(ref dataRowView);
                    dataRowView[ATTR_POLARITY] = "";
                    dataRowView[ATTR_IONSOURCE] = "";
                    dataRowView[ATTR_IONMODE] = "";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets a value indicating whether anything in table was changed.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                try
                {
                    // GetChanges returns null when no row is added, modified or deleted, which
                    // gives false here.
                    DataTable changes = m_dataViewMultipleMethods.Table.GetChanges();
                    if (changes != null && changes.Rows.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception error)
                {
                    System.Console.WriteLine("Exception in MultipleMethodInfo::IsChanged.get(): " + error.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Save any modifications to the method table back to the database.
        /// </summary>
        public bool Save()
        {
            try
            {
                //hack, if we are not doing any of these, dataview.update would not commit the DB
                DataRowView rowView = m_dataViewMultipleMethods.AddNew();
                rowView.Delete();
                // Returns whatever the viewer object's Save reports; an exception in any step is
                // logged and gives false.
                return m_pdataViewerObject.Save();
            }
            catch (Exception error)
            {
                System.Console.WriteLine("Exception in MultipleMethodInfo.Save(): " + error.Message);
            }

            return false;
        }

        #region private methods
        /// <summary>
        /// Subscribed in LoadMethodTable; it takes no action.
        /// </summary>
        private void Table_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
        }

        /// <summary>
        /// remove method name 
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">data table arguments</param>
        private void Table_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            // Rebuilds the whole map, so names are mapped only for the rows the view then shows.
            RefreshMapMethodVsMethodID();
        }

        /// <summary>
        /// get frequency of a data row
        /// </summary>
        /// <param name="dataRow">data row</param>
        /// <returns>frequency integer value</returns>
        private int GetRecordFrequency(ref DataRow dataRow)
        {
            // Errors while scanning are swallowed, so the count so far is returned.
            int frequency = 0;
            try
            {
                int count = m_dataViewMultipleMethods.Count;
                for (int index = 0; index < count; index++)
                {
                    if (CompareRows(m_dataViewMultipleMethods[index].Row, dataRow))
                    {
                        frequency += 1;
                    }
                }
            }
            catch (Exception)
            {
            }
            return frequency;
        }

        /// <summary>
        /// Plain ordinal string comparison, so here "Method1" and "method1" differ, unlike in
        /// IsMethodExist. Any exception, such as a missing column, gives false.
        /// </summary>
        private static bool CompareRows(DataRow dataRow1, DataRow dataRow2)
        {
            try
            {
                if (dataRow1[ATTR_METHOD].ToString() != dataRow2[ATTR_METHOD].ToString()
                         || dataRow1[ATTR_POLARITY].ToString() != dataRow2[ATTR_POLARITY].ToString()
                         || dataRow1[ATTR_IONSOURCE].ToString() != dataRow2[ATTR_IONSOURCE].ToString()
                         || dataRow1[ATTR_IONMODE].ToString() != dataRow2[ATTR_IONMODE].ToString()
                    )
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void RefreshMapMethodVsMethodID()
        {
            try
            {
                // Walks the view from the last row to the first and skips rows with an empty
                // method name. If two rows share a lowercase name, Add throws; the exception is
                // swallowed, and rows the walk has not yet reached stay unmapped.
                m_mapMethodVsMethodID.Clear();
                string methodName = "";
                string methodID = "";
                for (int row = m_dataViewMultipleMethods.Count - 1; row >= 0; row--)
                {
                    methodName = m_dataViewMultipleMethods[row].Row[ATTR_METHOD].ToString();
                    methodID = m_dataViewMultipleMethods[row].Row[ATTR_PROJECTMETHODID].ToString();
                    if (!string.IsNullOrEmpty(methodName))
                    {
                        m_mapMethodVsMethodID.Add(methodName.ToLower(), methodID);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the map key holding the row's ID, removes it and adds the row's current lowercase
        /// name with that same ID, so a rename keeps its ID. Example: a row loaded as "a" with ID
        /// X, renamed to "B", turns {a: X} into {b: X}. Rows that are neither modified nor added
        /// fall back to the name-based lookup. If the new name is already a key, Add throws to the
        /// caller.
        /// </summary>
        private string GetMethodID(ref DataRowView dataRowView)
        {
            DataRow dataRow = dataRowView.Row;
            if (dataRowView.Row.RowState == DataRowState.Modified)
            {
                // The Original version is the ID as loaded or last accepted, before the current
                // edit.
                string methodID = dataRow[ATTR_PROJECTMETHODID, DataRowVersion.Original].ToString();
                string methodName = "";
                foreach (KeyValuePair<string, string> item in m_mapMethodVsMethodID)
                {
                    if (item.Value == methodID)
                    {
                        methodName = item.Key;
                        break;
                    }
                }
                if (m_mapMethodVsMethodID.ContainsKey(methodName))
                {
                    m_mapMethodVsMethodID.Remove(methodName);
                }
                m_mapMethodVsMethodID.Add(dataRow[ATTR_METHOD].ToString().ToLower(), methodID);
                return methodID;
            }
            else if (dataRowView.Row.RowState == DataRowState.Added)
            {
                // For an added row, the Default version is its current value, since it has no
                // original version.
                string methodID = dataRow[ATTR_PROJECTMETHODID, DataRowVersion.Default].ToString();
                string methodName = "";
                foreach (KeyValuePair<string, string> item in m_mapMethodVsMethodID)
                {
                    if (item.Value == methodID)
                    {
                        methodName = item.Key;
                        break;
                    }
                }
                if (m_mapMethodVsMethodID.ContainsKey(methodName))
                {
                    m_mapMethodVsMethodID.Remove(methodName);
                }
                m_mapMethodVsMethodID.Add(dataRow[ATTR_METHOD].ToString().ToLower(), methodID);
                return methodID;
            }
            return GetMethodID(dataRowView[ATTR_METHOD].ToString());
        }
        #endregion
    }
}

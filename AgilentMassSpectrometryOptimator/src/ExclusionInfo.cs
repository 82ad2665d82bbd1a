/*
 * Keeps an editable view of exclusion settings and changes it in memory until Save writes it back.
 * The constructor gets that view from the data source manager, and the instance methods read or
 * change it. Neutral losses are many named rows, each found by name, while every other exclusion
 * type is found by its type and UpdateRecord changes or creates a single row for it. ValidateField
 * checks values before they are stored, and AddNeutralLoss calls it too. A record cursor lets
 * callers walk the rows: call GetFirstRecord to start, then call GetNextRecord repeatedly.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal class ExclusionInfo
    {
        /// <summary>
        /// Results of AddNeutralLoss; DATASTORE_ERROR covers any exception thrown while checking,
        /// parsing or building the new row.
        /// </summary>
        public enum STATUS_ADD_EXCLUSION
        {
            SUCCESS = 0,
            NOTSUPPORTED_EXCLUSIONTYPE = 1,
            EXCLUSION_EXIST = 2,
            INVALID_EXCLUSIONRECORD = 3,
            DATASTORE_ERROR = 4
        }

        /// <summary>
        /// Results of UpdateRecord; NOTSUPPORTED_EXCLUSIONTYPE is returned only for neutral losses,
        /// which must go through AddNeutralLoss instead.
        /// </summary>
        public enum STATUS_UPDATE_EXCLUSION
        {
            SUCCESS = 0,
            NOTSUPPORTED_EXCLUSIONTYPE = 1,
            INVALID_EXCLUSIONRECORD = 2,
            DATASTORE_ERROR = 3
        }

        /// <summary>
        /// Copy of one view row filled by GetRecord; the mass stays as the stored text, and the
        /// abundance is -1 when the column text doesn't convert to a long.
        /// </summary>
        public struct ExclusionRecord
        {
            public string ExclusionID;
            public string ExclusionName;
            public string ExclusionMass;
            public long ExclusionAbundance;
            public ExclusionType ExclusionType;
        };

        #region Private members

        private ITallalorDataSourceManager m_pDataSourceMgr;
        private ITallalorDataViewerObject m_pdataViewerObject;
        /// <summary>
        /// New rows are added to this view's Table, so IsChanged sees them and Save writes them.
        /// </summary>
        private DataView m_dataViewExclusion = null;
        /// <summary>
        /// Cursor for GetFirstRecord/GetNextRecord: -1 before iteration or after an empty first
        /// read, -2 after running past the end.
        /// </summary>
        private int m_recordIndex = -1;

        private ITallalorFilterClause m_pfilterClause;

        #endregion Private members

        #region Public Constructor

        /// <summary>
        /// If any step throws, the error is logged and rethrown, so no instance exists without a
        /// view.
        /// </summary>
        public ExclusionInfo()
        {
            try
            {
                m_pfilterClause = new TallalorFilterClause();

                // Get data source manager
                m_pDataSourceMgr = new TallalorDataSourceManager();
                m_pfilterClause.ClearFilter();
                m_pdataViewerObject = m_pDataSourceMgr.GetExclusionView(m_pfilterClause);
                m_dataViewExclusion = m_pdataViewerObject.GetDataView();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::ExclusionInfo(): " + e.Message);
                throw;
            }
        }

        #endregion Public Constructor

        #region Public properties

        /// <summary>
        /// GetChanges returns null when the table has no added, modified or deleted rows pending;
        /// any exception while checking also reads as false.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                try
                {
                    DataTable dataTable = m_dataViewExclusion.Table.GetChanges();
                    if ((dataTable != null) && (dataTable.Rows.Count > 0))
                        return true;
                }
                catch (Exception) { }
                return false;
            }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Check order matters: a duplicate name returns EXCLUSION_EXIST here before ValidateField,
        /// which also rejects duplicates but could only report INVALID_EXCLUSIONRECORD.
        /// </summary>
        public STATUS_ADD_EXCLUSION AddNeutralLoss(string neutralLoss)
        {
            System.Data.DataRow newRow = null;
            try
            {
                if (string.IsNullOrEmpty(neutralLoss))
                    return STATUS_ADD_EXCLUSION.INVALID_EXCLUSIONRECORD;

                if (IsNeutralLossExists(neutralLoss))
                    return STATUS_ADD_EXCLUSION.EXCLUSION_EXIST;

                if (!ValidateField(ExclusionType.NeutralLosses, ATTR_EXCLUSION_MASS, neutralLoss))
                    return STATUS_ADD_EXCLUSION.INVALID_EXCLUSIONRECORD;

                // Numeric text is stored as the mass itself (for example "18.0106" gives 18.0106);
                // any other text is passed to Globals.CalculateMass, which returns the mass that
                // is stored.
                double massValue = -1.0D;
                if (!Double.TryParse(neutralLoss, out massValue))
                    massValue = Globals.CalculateMass(neutralLoss);

                // The abundance column is not set for neutral-loss rows; the name keeps the text
                // exactly as typed, and later lookups compare against it.
                newRow = m_dataViewExclusion.Table.NewRow();

                newRow[ATTR_EXCLUSION_ID] = Guid.NewGuid().ToString();
                newRow[ATTR_EXCLUSION_NAME] = neutralLoss;
                newRow[ATTR_EXCLUSION_TYPE] = GetExclusionType(ExclusionType.NeutralLosses);
                newRow[ATTR_EXCLUSION_MASS] = massValue;
                newRow[ATTR_EXCLUSION_FORMULA] = "";
                m_dataViewExclusion.Table.Rows.Add(newRow);
                return STATUS_ADD_EXCLUSION.SUCCESS;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::AddNeutralLoss(): " + e.Message);
                // The row from NewRow is deleted on failure before DATASTORE_ERROR is reported.
                if (newRow != null)
                    newRow.Delete();
                return STATUS_ADD_EXCLUSION.DATASTORE_ERROR;
            }
        }

        /// <summary>
        /// Matches only neutral-loss rows whose name equals the argument exactly; the index is a
        /// view position, which DataView.Delete expects.
        /// </summary>
        public bool DeleteRecord(string neutralLoss)
        {
            try
            {
                int index = IndexOfExclusion(ExclusionType.NeutralLosses, neutralLoss);
                if (index >= 0)
                {
                    m_dataViewExclusion.Delete(index);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::DeleteRecord(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// For any type other than NeutralLosses the name is ignored and the last row of that type
        /// in the view is used; "" means not found or an error.
        /// </summary>
        public string GetExclusionID(ExclusionType exclusionType, string exlusionName)
        {
            try
            {
                int index = IndexOfExclusion(exclusionType, exlusionName);
                if (index >= 0)
                    return m_dataViewExclusion[index].Row[ATTR_EXCLUSION_ID].ToString();
                return "";
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetExclusionID(): " + e.Message);
                return "";
            }
        }

        /// <summary>
        /// Returns -1 when the name is missing, the stored mass does not parse, or an exception
        /// occurs, so callers can't tell these cases apart.
        /// </summary>
        public double GetNeutralLossMass(string exlusionName)
        {
            try
            {
                double exclusionMass = -1.0D;
                int index = IndexOfExclusion(ExclusionType.NeutralLosses, exlusionName);
                if (index >= 0)
                {
                    if (!Double.TryParse(m_dataViewExclusion[index].Row[ATTR_EXCLUSION_MASS].ToString(), out exclusionMass))
                        return -1.0D; //failure
                    return exclusionMass; //success
                }
                return exclusionMass; //not found, just return the init value
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetNeutralLossMass(): " + e.Message);
                return -1.0D;
            }
        }

        /// <summary>
        /// Resets the cursor to the first view row; on an empty view it sets -1, so a following
        /// GetNextRecord moves to 0, finds 0 &gt;= Count and returns false.
        /// </summary>
        public bool GetFirstRecord(ref ExclusionRecord exclusionRecord)
        {
            try
            {
                if (m_dataViewExclusion.Count > 0)
                {
                    m_recordIndex = 0;
                    return GetRecord(m_recordIndex, ref exclusionRecord);
                }
                m_recordIndex = -1;
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetFirstRecord(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The index advances before the bounds check. Past the end it is set to -2, so each later
        /// call moves it to -1, fails the check and returns false again until GetFirstRecord resets
        /// it. If GetRecord fails on a row, the index stays there, so the next call skips that row.
        /// </summary>
        public bool GetNextRecord(ref ExclusionRecord exclusionRecord)
        {
            try
            {
                m_recordIndex++;
                if ((m_recordIndex >= m_dataViewExclusion.Count) || (m_recordIndex < 0))
                {
                    m_recordIndex = -2;
                    return false;
                }
                return GetRecord(m_recordIndex, ref exclusionRecord);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetFirstRecord(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Only writes the value when its text differs, so an unchanged value does not mark the row
        /// modified. It does not call ValidateField, so callers validate first. A null value throws
        /// and gives DATASTORE_ERROR.
        /// </summary>
        public STATUS_UPDATE_EXCLUSION UpdateRecord(ExclusionType exclusionType, string fieldName, object value)
        {
            try
            {
                if (exclusionType == ExclusionType.NeutralLosses)
                    return STATUS_UPDATE_EXCLUSION.NOTSUPPORTED_EXCLUSIONTYPE;
                int numRows = m_dataViewExclusion.Count;
                for (int i = 0; i < numRows; i++)
                {
                    // Scans from the first row, while IndexOfExclusion scans from the last, and
                    // updates only the first row of the requested type.
                    if (m_dataViewExclusion[i].Row[ATTR_EXCLUSION_TYPE].ToString() == GetExclusionType(exclusionType))
                    {
                        if (string.Compare(m_dataViewExclusion[i].Row[fieldName].ToString(), value.ToString()) != 0)
                            m_dataViewExclusion[i].Row[fieldName] = value.ToString();
                        return STATUS_UPDATE_EXCLUSION.SUCCESS;
                    }
                }

                // When no row of this type exists, a new one is created. Its name and type are
                // both the type string, its mass is empty and its abundance is 0, and then the
                // requested field is set.
                System.Data.DataRow newRow = m_dataViewExclusion.Table.NewRow();
                newRow[ATTR_EXCLUSION_ID] = Guid.NewGuid().ToString();
                newRow[ATTR_EXCLUSION_NAME] = GetExclusionType(exclusionType);
                newRow[ATTR_EXCLUSION_TYPE] = GetExclusionType(exclusionType);
                newRow[ATTR_EXCLUSION_MASS] = "";
                newRow[ATTR_EXCLUSION_ABUNDANCE] = 0;
                newRow[ATTR_EXCLUSION_FORMULA] = "";
                newRow[fieldName] = value.ToString();
                m_dataViewExclusion.Table.Rows.Add(newRow);
                return STATUS_UPDATE_EXCLUSION.SUCCESS;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::UpdateRecord(): " + e.Message);
                return STATUS_UPDATE_EXCLUSION.DATASTORE_ERROR;
            }
        }

        /// <summary>
        /// Returns true only for abundance, or for mass on the NeutralLosses, PrecursorIonMz or
        /// ProductIonMz types; any other field name or type, an empty field name or a null value
        /// gives false. For abundance, non-numeric text throws in Convert.ToInt64 and is caught as
        /// false, and 0 and above pass.
        /// </summary>
        public bool ValidateField(ExclusionType exclusionType, string fieldName, object value)
        {
            try
            {
                if (string.IsNullOrEmpty(fieldName) || (value == null))
                    return false;

                if (fieldName == ATTR_EXCLUSION_ABUNDANCE)
                {
                    long lValue = Convert.ToInt64(value.ToString());
                    return (lValue >= 0L) ? true : false;
                }
                else if (fieldName == ATTR_EXCLUSION_MASS)
                {
                    // A neutral loss must match the numeric-or-alphanumeric pattern and must not
                    // already exist. If the text parses as a number, it must lie within
                    // MIN_MASS..MAX_MASS with both limits allowed; otherwise it is checked as a
                    // formula.
                    if (exclusionType == ExclusionType.NeutralLosses)
                    {
                        string stringValue = value.ToString();
                        if (!Globals.RegExpNumericORAlphanumeric.IsMatch(stringValue))
                            return false;
                        if (IsNeutralLossExists(stringValue))
                            return false;
                        double massValue = -1.0D;
                        if (Double.TryParse(stringValue, out massValue))
                        {
                            if ((massValue > Globals.MAX_MASS) || (massValue < Globals.MIN_MASS))
                                return false;
                            else
                                return true;
                        }
                        return Globals.ValidateFormula(stringValue);
                    }
                    else if ((exclusionType == ExclusionType.PrecursorIonMz) ||
                             (exclusionType == ExclusionType.ProductIonMz))
                    {
                        // An m/z value is a comma-separated list whose items are single masses or
                        // "start-end" ranges. For example, "100, 150-200" becomes "100,150-200"
                        // and both items are checked against the mass limits, while "200-150"
                        // fails because the start is not below the end.
                        string massListValues = value.ToString();
                        // The length limit applies before spaces are removed, so spaces count
                        // toward MAX_STRING_LENGTH.
                        if (string.IsNullOrEmpty(massListValues.Trim()) || (massListValues.Length > Globals.MAX_STRING_LENGTH))
                            return false;
                        massListValues = massListValues.Replace(" ", "");
                        List<string> massList = SharedGlobals.SplitString(massListValues, Convert.ToChar(","));
                        bool isValid = true;
                        foreach (string mass in massList)
                        {
                            if (string.IsNullOrEmpty(mass))
                                return false;
                            if (!Globals.RegExpUnSignedReal.IsMatch(mass))
                            {
                                // An item that is not a single unsigned real must split into
                                // exactly two parts on '-', so "1-2-3" fails.
                                List<string> massRange = SharedGlobals.SplitString(mass, Convert.ToChar("-"));
                                if (massRange.Count != 2) { isValid = false; break; }

                                String startMass = massRange[0].ToString();
                                String endMass = massRange[1].ToString();
                                double startMassValue = 0.0D;
                                double endMassValue = 0.0D;
                                // The TryParse results are not checked here; a part that fails
                                // leaves 0, and the unsigned-real pattern checks below then reject
                                // the item.
                                Double.TryParse(startMass, out startMassValue);
                                Double.TryParse(endMass, out endMassValue);
                                if (!Globals.RegExpUnSignedReal.IsMatch(startMass) ||
                                    !Globals.RegExpUnSignedReal.IsMatch(endMass) ||
                                    (startMassValue >= endMassValue) ||
                                    (startMassValue > Globals.MAX_MASS) || (startMassValue < Globals.MIN_MASS) ||
                                    (endMassValue > Globals.MAX_MASS) || (endMassValue < Globals.MIN_MASS))
                                {
                                    isValid = false; break;
                                }
                                else
                                {
                                    isValid = true;
                                }
                            }
                            else
                            {
                                double massValue = 0.0D;
                                Double.TryParse(mass, out massValue);
                                if ((massValue > Globals.MAX_MASS) || (massValue < Globals.MIN_MASS))
                                {
                                    isValid = false; break;
                                }
                            }
                        }
                        // A break above leaves isValid false, so the first bad item makes the
                        // whole list invalid.
                        if (!isValid || string.IsNullOrEmpty(massListValues))
                            return false;
                        return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::ValidateField(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The result comes from the viewer object's Save; any exception, including from the
        /// AddNew/Delete step, is logged and returns false.
        /// </summary>
        public bool Save()
        {
            try
            {
                // A cheap trick to workaround the Validation issue:
                // To force dataset tables to be valid.
                // Well, data set tables can not validate themselves in case of Restoring Defaults from a file,
                // data set tables can not force themselvees to be valid. So we are forcing datasettables to do so
                // by calling AddNew and Delete functions
                DataRowView rowView = m_dataViewExclusion.AddNew();
                rowView.Delete();
                return m_pdataViewerObject.Save();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo.Save(): " + e.Message);
                return false;
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Maps the enum to the text stored in the EType column; a value with no case throws, and
        /// callers that catch exceptions, such as IndexOfExclusion, turn this into not-found.
        /// </summary>
        private static string GetExclusionType(ExclusionType type)
        {
            try
            {
                switch (type)
                {
                    case ExclusionType.NeutralLosses: return EXCLUSIONTYPE_NEUTRALLOSSES;
                    case ExclusionType.PrecursorIonAbd: return EXCLUSIONTYPE_PRECURSORION_ABUNDANCE;
                    case ExclusionType.PrecursorIonMz: return EXCLUSIONTYPE_PRECURSORION_MZ;
                    case ExclusionType.ProductIonAbd: return EXCLUSIONTYPE_PRODUCTION_ABUNDANCE;
                    case ExclusionType.ProductIonMz: return EXCLUSIONTYPE_PRODUCTION_MZ;
                    default: throw new Exception("Invalid Exclusion type");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetExclusionType(): " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Reverse of the enum mapping; null or unknown text throws, so GetRecord fails on a row
        /// whose type text is not one of the five constants.
        /// </summary>
        private static ExclusionType GetExclusionType(string type)
        {
            try
            {
                if (type == null)
                    throw new Exception("Invalid Exclusion type");

                switch (type)
                {
                    case EXCLUSIONTYPE_PRODUCTION_MZ: return ExclusionType.ProductIonMz;
                    case EXCLUSIONTYPE_PRECURSORION_ABUNDANCE: return ExclusionType.PrecursorIonAbd;
                    case EXCLUSIONTYPE_PRECURSORION_MZ: return ExclusionType.PrecursorIonMz;
                    case EXCLUSIONTYPE_PRODUCTION_ABUNDANCE: return ExclusionType.ProductIonAbd;
                    case EXCLUSIONTYPE_NEUTRALLOSSES: return ExclusionType.NeutralLosses;
                    default: throw new Exception("Invalid Exclusion type");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetExclusionType(): " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// The index is a view position; indexes outside 0..Count-1 return false without touching
        /// the record.
        /// </summary>
        private bool GetRecord(int recordIndex, ref ExclusionRecord exclusionRecord)
        {
            try
            {
                if (recordIndex >= m_dataViewExclusion.Count || (recordIndex < 0))
                    return false;
                exclusionRecord.ExclusionID = m_dataViewExclusion[recordIndex].Row[ATTR_EXCLUSION_ID].ToString();
                exclusionRecord.ExclusionName = m_dataViewExclusion[recordIndex].Row[ATTR_EXCLUSION_NAME].ToString();
                exclusionRecord.ExclusionMass = m_dataViewExclusion[recordIndex].Row[ATTR_EXCLUSION_MASS].ToString();
                // An unrecognized type text throws into the outer catch, so GetRecord returns
                // false, although the fields above have already been overwritten.
                exclusionRecord.ExclusionType = GetExclusionType(m_dataViewExclusion[recordIndex].Row[ATTR_EXCLUSION_TYPE].ToString());
                // The inner try turns an abundance that doesn't convert, such as empty text, into
                // -1 without failing the whole record.
                try
                {
                    exclusionRecord.ExclusionAbundance = Convert.ToInt64(m_dataViewExclusion[recordIndex].Row[ATTR_EXCLUSION_ABUNDANCE].ToString());
                }
                catch (Exception)
                {
                    exclusionRecord.ExclusionAbundance = -1L;
                }

                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetRecord(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// True only when a neutral-loss row has exactly this name; the comparison is
        /// case-sensitive and any error counts as absent.
        /// </summary>
        private bool IsNeutralLossExists(string neutralLoss)
        {
            try
            {
                int index = IndexOfExclusion(ExclusionType.NeutralLosses, neutralLoss);
                if (index >= 0)
                    return true;
                return false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::GetRecord(): " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Searches backward from the last view row, so with duplicates the highest position is
        /// returned. For example, with rows [NeutralLosses "H2O", NeutralLosses "NH3"], a search
        /// for "NH3" returns 1. Types other than NeutralLosses match any row of that type, whatever
        /// the name. It returns -1 when nothing matches or an exception occurs.
        /// </summary>
        private int IndexOfExclusion(ExclusionType exclusionType, string exlusionName)
        {
            try
            {
                for (int i = m_dataViewExclusion.Count - 1; i >= 0; i--)
                {
                    if (m_dataViewExclusion[i].Row[ATTR_EXCLUSION_TYPE].ToString() == GetExclusionType(exclusionType))
                    {
                        if ((exclusionType == ExclusionType.PrecursorIonAbd) ||
                             (exclusionType == ExclusionType.PrecursorIonMz) ||
                             (exclusionType == ExclusionType.ProductIonAbd) ||
                             (exclusionType == ExclusionType.ProductIonMz) ||
                             ((exclusionType == ExclusionType.NeutralLosses) &&
                              (m_dataViewExclusion[i].Row[ATTR_EXCLUSION_NAME].ToString() == exlusionName)))
                        {
                            return i;
                        }
                    }
                }
                return -1;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in ExclusionInfo::IndexOfExclusion(): " + e.Message);
                return -1;
            }
        }

        #endregion Private methods

        #region Constants

        /// <summary>
        /// Column names in the exclusion table; ATTR_EXCLUSION_TYPE names the column that holds one
        /// of the type texts below.
        /// </summary>
        public const string ATTR_EXCLUSION_ID = "ExclusionID";
        public const string ATTR_EXCLUSION_NAME = "ExclusionName";
        public const string ATTR_EXCLUSION_MASS = "ExclusionMass";
        public const string ATTR_EXCLUSION_ABUNDANCE = "ExclusionThresholdAbundance";
        public const string ATTR_EXCLUSION_FORMULA = "ExclusionFormula";
        public const string ATTR_EXCLUSION_TYPE = "EType";

        /// <summary>
        /// Type texts stored in the EType column; the two GetExclusionType overloads convert
        /// between them and ExclusionType.
        /// </summary>
        public const string EXCLUSIONTYPE_NEUTRALLOSSES = "NeutralLosses";
        public const string EXCLUSIONTYPE_PRECURSORION_MZ = "PrecursorIonMz";
        public const string EXCLUSIONTYPE_PRODUCTION_MZ = "ProductIonMz";
        public const string EXCLUSIONTYPE_PRECURSORION_ABUNDANCE = "PrecursorIonAbd";
        public const string EXCLUSIONTYPE_PRODUCTION_ABUNDANCE = "ProductIonAbd";

        #endregion Constants
    }
}

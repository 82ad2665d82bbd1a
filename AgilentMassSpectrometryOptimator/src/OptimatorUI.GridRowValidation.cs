using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Win32;

using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.DataAccessManager;


namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI
    {
        /// <summary>
        /// Validates data in compound field of the ultraGridRow passed for values entered in each cell as
        /// per respective regular expression values maintained.
        /// </summary>
        /// <param name="gridRow">UltraGrid Row whose cells are to be validated.</param>
        private Boolean ValidateCompoundGridRow(ref UltraGridRow gridRow, Int64 fieldsTobeValidate)
        {
            // Tag of a compound row holds an Int64 bit set of failing fields: 1 compound name, 4
            // formula, 8 nominal mass, 16 vial number. fieldsTobeValidate uses the same bits, and
            // 255 selects all of them. Each check sets its bit and the error colour on failure and
            // clears them on success. The result is false if any requested check fails or an
            // exception occurs.
            Boolean bReturn = true;
            try
            {
                if (gridRow == null) { return false; }

                // Only a full validation seeds Tag with 0, so that later checks can cast it to
                // Int64 and clear bits.
                if (255L == fieldsTobeValidate)
                {
                    if (gridRow.Tag == null) { gridRow.Tag = (Int64)0; }
                }
                String strCompound = gridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Text;
                String strCompoundLower = strCompound.ToLower();

                // Validation for Compound Name
                if (1L == (fieldsTobeValidate & 1L))
                {
                    if (CompoundInfo.ValidateCompoundName(strCompound))
                    {
                        if (gridRow.Tag != null)
                        {
                            // 254 clears the name bit. The clear masks keep only the low eight
                            // bits, so any bit above 128 is dropped as well.
                            Int64 xClearBits = (Int64)gridRow.Tag;
                            gridRow.Tag = (Int64)(xClearBits & 254L);
                        }

                        // A valid name with outer spaces is stored trimmed. The after-cell-update
                        // flag is lowered only around this write, so that handling does not run
                        // for a programmatic change.
                        if (strCompound != strCompound.Trim())
                        {
                            m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                            gridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Value = strCompound.Trim();
                            m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                        }

                        // A name shared by several rows keeps the error colour set for duplicate
                        // rows, so the cell colour is reset only when the name maps to at most one
                        // row. The same rule guards every reset below.
                        if (!m_mapCompNameVsGridRowIndexes.ContainsKey(strCompoundLower) ||
                            m_mapCompNameVsGridRowIndexes[strCompoundLower].Count <= 1)
                        {
                            gridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Appearance.ResetBackColor();
                        }

                        bReturn &= true;
                    }
                    else
                    {
                        if (gridRow.Tag == null)
                        {
                            gridRow.Tag = (Int64)1;
                        }
                        else
                        {
                            gridRow.Tag = (Int64)1 | (Int64)gridRow.Tag;
                        }

                        gridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Appearance.BackColor = Globals.COLOR_ERROR;
                        bReturn = false;
                    }
                }

                // Validation for Formula
                if (4L == (fieldsTobeValidate & 4L))
                {
                    bool bFormulaExists = true;

                    // Formula is checked only when the first method row has no precursor ion rows;
                    // bFormulaExists is false exactly when such rows exist. Only the first method
                    // row is looked at. The nominal mass check below uses the same rule.
                    if (gridRow.HasChild() &&
                        gridRow.ChildBands[0].Rows.Count > 0 &&
                        gridRow.ChildBands[0].Rows[0].HasChild() &&
                        gridRow.ChildBands[0].Rows[0].ChildBands[0].Rows.Count > 0)
                    {
                        bFormulaExists = false;
                    }

                    // In peptide mode the formula check never fails.
                    if (bFormulaExists &&
                        OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE && 
                        !Globals.ValidateFormula(gridRow.Cells[OPTCMPINFO_FORMULA].Text))
                    {
                        if (gridRow.Tag == null)
                        {
                            gridRow.Tag = 4L;
                        }
                        else
                        {
                            gridRow.Tag = 4L | (Int64)gridRow.Tag;
                        }

                        gridRow.Cells[OPTCMPINFO_FORMULA].Appearance.BackColor = Globals.COLOR_ERROR;
                        bReturn = false;
                    }
                    else
                    {
                        if (gridRow.Tag != null)
                        {
                            Int64 xClearBits = (Int64)gridRow.Tag;
                            gridRow.Tag = (Int64)(xClearBits & 251L);
                        }

                        if (!m_mapCompNameVsGridRowIndexes.ContainsKey(strCompoundLower) ||
                            m_mapCompNameVsGridRowIndexes[strCompoundLower].Count <= 1)
                        {
                            gridRow.Cells[OPTCMPINFO_FORMULA].Appearance.ResetBackColor();
                        }

                        bReturn &= true;
                    }
                }

                // Validation for Nominal mass
                if (8L == (fieldsTobeValidate & 8L))
                {
                    bool bFormulaExists = true;

                    if (gridRow.HasChild() &&
                        gridRow.ChildBands[0].Rows.Count > 0 &&
                        gridRow.ChildBands[0].Rows[0].HasChild() &&
                        gridRow.ChildBands[0].Rows[0].ChildBands[0].Rows.Count > 0)
                    {
                        bFormulaExists = false;
                    }

                    String strFormula = gridRow.Cells[OPTCMPINFO_FORMULA].Text;
                    Double dMass = -1;
                    // An unparsable mass is passed on as -1.
                    if (!Double.TryParse(gridRow.Cells[OPTCMPINFO_MASS].Text, out dMass))
                    {
                        dMass = -1;
                    }

                    if (!bFormulaExists ||
                        m_compoundInfo.ValidateNominalMass(dMass, strFormula))
                    {
                        if (gridRow.Tag != null)
                        {
                            Int64 xClearBits = (Int64)gridRow.Tag;
                            // A passing mass check clears both the mass bit and the formula bit
                            // and resets both cell colours. So when both checks are requested,
                            // this step decides the formula bit and colour, while bReturn keeps an
                            // earlier false.
                            xClearBits &= 247L;
                            xClearBits &= 251L;
                            gridRow.Tag = xClearBits;
                        }
                        if (!m_mapCompNameVsGridRowIndexes.ContainsKey(strCompoundLower) ||
                            m_mapCompNameVsGridRowIndexes[strCompoundLower].Count <= 1)
                        {
                            gridRow.Cells[OPTCMPINFO_MASS].Appearance.ResetBackColor();
                            gridRow.Cells[OPTCMPINFO_FORMULA].Appearance.ResetBackColor();
                        }

                        bReturn &= true;
                    }
                    else
                    {
                        if (gridRow.Tag == null)
                        {
                            gridRow.Tag = (Int64)8;
                        }
                        else
                        {
                            gridRow.Tag = (Int64)8 | (Int64)gridRow.Tag;
                        }

                        gridRow.Cells[OPTCMPINFO_MASS].Appearance.BackColor = Globals.COLOR_ERROR;
                        bReturn = false;
                    }
                }

                // Validation for Vial Number
                if (16L == (fieldsTobeValidate & 16L))
                {
                    String strVialNumber = String.Empty;
                    // ValidateVialNumber returns a text through strVialNumber. It is written back
                    // only when it differs, with the update flag lowered as for the name.
                    if (m_compoundInfo.ValidateVialNumber(gridRow.Cells[OPTCMPINFO_VIALNUMBER].Text, out strVialNumber))
                    {
                        if (gridRow.Tag != null)
                        {
                            Int64 xClearBits = (Int64)gridRow.Tag;
                            gridRow.Tag = (Int64)(xClearBits & 239L);
                        }

                        if (String.Compare(strVialNumber, gridRow.Cells[OPTCMPINFO_VIALNUMBER].Text) != 0)
                        {
                            m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                            gridRow.Cells[OPTCMPINFO_VIALNUMBER].Value = strVialNumber;
                            m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                        }

                        if (!m_mapCompNameVsGridRowIndexes.ContainsKey(strCompoundLower) ||
                            m_mapCompNameVsGridRowIndexes[strCompoundLower].Count <= 1)
                        {
                            gridRow.Cells[OPTCMPINFO_VIALNUMBER].Appearance.ResetBackColor();
                        }

                        bReturn &= true;
                    }
                    else
                    {
                        if (gridRow.Tag == null)
                        {
                            gridRow.Tag = (Int64)16;
                        }
                        else
                        {
                            gridRow.Tag = (Int64)16 | (Int64)gridRow.Tag;
                        }

                        gridRow.Cells[OPTCMPINFO_VIALNUMBER].Appearance.BackColor = Globals.COLOR_ERROR;
                        bReturn = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception returns false, and Tag and colours keep whatever was set before
                // it.
                System.Console.Write(ex.Message);
                return false;
            }

            return bReturn;
        }

        /// <summary>
        /// Validates all data in all rows of compound field for values entered in each cell of given compound name
        /// as per respective regular expression values maintained.
        /// </summary>
        /// <param name="compoundName">Compound Name.</param>
        private void ValidateCompoundGridRow(string compoundName)
        {
            try
            {
                if (compoundName == null)
                {
                    return;
                }

                // Map keys are lower-case names, matching strCompoundLower in the row check.
                compoundName = compoundName.ToLower();
                UltraGridRow gridRow = null;

                if (m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName))
                {
                    // A single row is reset to white and fully revalidated, so its cell colours
                    // reflect only its own errors.
                    if (m_mapCompNameVsGridRowIndexes[compoundName].Count == 1)
                    {
                        gridRow = this.ultraGrid.Rows[m_mapCompNameVsGridRowIndexes[compoundName][0]];
                        ChangeGridRowColor(ref gridRow, Color.White);

                        ValidateCompoundGridRow(ref gridRow, 255);
                    }
                    else if (m_mapCompNameVsGridRowIndexes[compoundName].Count > 1)
                    {
                        // Rows that share a name are all painted with the error colour and are not
                        // validated cell by cell. The indexes come from the map, so the map must
                        // match the current grid order.
                        foreach (int rowIndex in m_mapCompNameVsGridRowIndexes[compoundName])
                        {
                            gridRow = this.ultraGrid.Rows[rowIndex];
                            ChangeGridRowColor(ref gridRow, Globals.COLOR_ERROR);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Validates data in method field of the ultraGridRow passed for values entered in each cell as
        /// per respective regular expression values maintained.
        /// </summary>
        /// <param name="gridRow">UltraGrid Row whose cells are to be validated.</param>
        /// <param name="invalidFields">List of field names where regular expression is not matched.</param>
        private Globals.RECORD_VALIDATION ValidateMethodGridRow(ref UltraGridRow gridRow, ref ArrayList invalidFields)
        {
            try
            {
                // validate input parameters.
                if (gridRow == null || gridRow.Band.Index != 1)
                {
                    throw new System.Exception("Invalid Input parameter(s).");
                }

                if (invalidFields == null)
                {
                    invalidFields = new ArrayList();
                }
                else
                {
                    invalidFields.Clear();
                }

                invalidFields.Clear();

                // check if current row is duplicate in grid
                if (IsDuplicateGridRow(ref gridRow))
                {
                    return Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                }

                // Validate the Method name column value to ensure that the value is not empty.
                if (String.IsNullOrEmpty(gridRow.Cells["MethodName"].Text))
                {
                    invalidFields.Add("MethodName");
                    return Globals.RECORD_VALIDATION.INVALID_FIELD;
                }

                return Globals.RECORD_VALIDATION.VALID_RECORD;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Validates data in precursor ion field of the ultraGridRow passed for values entered in each cell as
        /// per respective regular expression values maintained.
        /// </summary>
        /// <param name="gridRow">UltraGrid Row whose cells are to be validated.</param>
        /// <param name="invalidFields">List of field names where regular expression is not matched.</param>
        private Globals.RECORD_VALIDATION ValidatePrecursorIonGridRow(ref UltraGridRow gridRow,
            ref ArrayList invalidFields)
        {
            try
            {
                // invalidFields is reset before the band check, so it is empty even when the call
                // throws.
                if (invalidFields == null)
                {
                    invalidFields = new ArrayList();
                }
                else
                {
                    invalidFields.Clear();
                }

                // validate input parameters.
                if (gridRow == null || gridRow.Band.Index != 2)
                {
                    throw new System.Exception("Invalid Input parameter(s).");
                }

                // check if current row is duplicate in grid
                if (IsDuplicateGridRow(ref gridRow))
                {
                    gridRow.Tag = Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                    return Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                }
                gridRow.Tag = null;

                double dPrecursorIon = -1;
                double dFragmentor = -1;

                RowsCollection siblingPrecursorIonRowCollection = gridRow.ParentCollection;
                int totalSiblingPRowCount = siblingPrecursorIonRowCollection.Count;

                //validate the value in the Precursor ion cell
                if (Globals.RegExpUnSignedReal.IsMatch(gridRow.Cells[OPTCMPINFO_PRECURSORION].Text))
                {
                    // parse and assign values if parsing fails.
                    double dPI = -1d;
                    double dFrag = -1d;

                    if (!Double.TryParse(gridRow.Cells[OPTCMPINFO_PRECURSORION].Text, out dPrecursorIon))
                    {
                        dPrecursorIon = -1;
                    }

                    if (!Double.TryParse(gridRow.Cells[OPTCMPINFO_FRAGMENTOR].Text, out dFragmentor))
                    {
                        dFragmentor = -1;
                    }

                    // Validate if PI+Fragmentor combination is duplicate in grid.
                    for (int siblingPrecurRowsCounter = 0; siblingPrecurRowsCounter < totalSiblingPRowCount; siblingPrecurRowsCounter++)
                    {
                        if (gridRow != siblingPrecursorIonRowCollection[siblingPrecurRowsCounter])
                        {
                            // parse and assign values if parsing fails.
                            dPI = -1d;
                            dFrag = -1d;

                            if (!Double.TryParse(siblingPrecursorIonRowCollection[siblingPrecurRowsCounter].Cells[
                                OPTCMPINFO_PRECURSORION].Text, out dPI))
                            {
                                dPI = -1;
                            }

                            if (!Double.TryParse(siblingPrecursorIonRowCollection[siblingPrecurRowsCounter].Cells[
                                OPTCMPINFO_FRAGMENTOR].Text, out dFrag))
                            {
                                dFrag = -1;
                            }

                            // Siblings are compared by exact equality, not by
                            // Globals.ION_DIFFERENCE, and only the first sibling with the same
                            // precursor ion is considered. With the same fragmentor only the
                            // precursor ion is flagged; with a different one both are. Example:
                            // this row at 250.1/380 against a sibling at 250.1/135 flags both
                            // fields. An unparsable fragmentor counts as -1 on both sides.
                            if (dPrecursorIon == dPI)
                            {
                                invalidFields.Add(OPTCMPINFO_PRECURSORION);

                                if (dFragmentor == dFrag)
                                {
                                    break;
                                }

                                invalidFields.Add(OPTCMPINFO_FRAGMENTOR);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    invalidFields.Add(OPTCMPINFO_PRECURSORION);
                }

                // Validate that the fragmentor value is in a valid range.
                double dValidate = 0d;

                // An empty or unparsable fragmentor is not flagged. The range check is skipped for
                // instrument models whose name contains "6490".
                if (double.TryParse(gridRow.Cells[OPTCMPINFO_FRAGMENTOR].Text.Trim(), out dValidate))
                {
                    if (dValidate > Globals.MAX_FRAG || dValidate < Globals.MIN_FRAG)
                    {
                        if (!m_instrumentModel.Contains("6490"))
                            invalidFields.Add(OPTCMPINFO_FRAGMENTOR);
                    }
                }

                if (invalidFields.Count > 0)
                {
                    return Globals.RECORD_VALIDATION.INVALID_FIELD;
                }

                return Globals.RECORD_VALIDATION.VALID_RECORD;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Validates data in product ion field of the ultraGridRow passed for values entered in each cell as
        /// per respective regular expression values maintained.
        /// </summary>
        /// <param name="gridRow">UltraGrid Row whose cells are to be validated.</param>
        /// <param name="invalidFields">List of field names where regular expression is not matched.</param>
        private Globals.RECORD_VALIDATION ValidateProductIonGridRow(ref UltraGridRow gridRow,
            ref ArrayList invalidFields)
        {
            // invalidFields is neither created nor cleared here, so the caller must pass a
            // non-null list. Any entries already in it make the result INVALID_FIELD.
            try
            {
                // validate input parameters.
                if (gridRow == null || gridRow.Band.Index != 3)
                {
                    throw new System.Exception("Invalid Input parameter(s).");
                }

                // check if current row is duplicate in grid
                if (IsDuplicateGridRow(ref gridRow))
                {
                    gridRow.Tag = Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                    return Globals.RECORD_VALIDATION.DUPLICATE_RECORD;
                }

                gridRow.Tag = null;

                RowsCollection siblingPIRowCollection = gridRow.ParentCollection;
                int totalSiblingPIRowCount = siblingPIRowCollection.Count;

                //validate the value in the Product ion cell
                if (!Globals.RegExpUnSignedReal.IsMatch(gridRow.Cells[OPTCMPINFO_PRODUCTION].Text))
                {
                    invalidFields.Add(OPTCMPINFO_PRODUCTION);
                }

                // Validate that collision energy is in range.
                double dValidate = 0d;
                // Collision energy and cell accelerator voltage are range-checked only when they
                // parse, so empty text passes.
                if (double.TryParse(gridRow.Cells[OPTCMPINFO_CE].Text.Trim(), out dValidate))
                {
                    if (dValidate > Globals.MAX_CE || dValidate < Globals.MIN_CE)
                    {
                        invalidFields.Add(OPTCMPINFO_CE);
                    }
                }

                // Validate if the cellacc voltage is in the valid range.
                dValidate = 0d;
                if (double.TryParse(gridRow.Cells[OPTCMPINFO_CELLACCELV].Text.Trim(), out dValidate))
                {
                    if (dValidate > Globals.MAX_CELLACCELV || dValidate < Globals.MIN_CELLACCELV)
                    {
                        invalidFields.Add(OPTCMPINFO_CELLACCELV);
                    }
                }

                if (invalidFields.Count > 0)
                {
                    return Globals.RECORD_VALIDATION.INVALID_FIELD;
                }

                return Globals.RECORD_VALIDATION.VALID_RECORD;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Round double values of specified columns in the given datatable as user specified decimal Precision
        /// </summary>
        /// <param name="dataTable">Reference to datatable.</param>
        /// <param name="columns">List of columns to be rounded.</param>
        /// <param name="decimalPrecisions">Decimal Points.</param>
        private void RoundValues(ref DataTable dataTable, List<string> columns, int decimalPrecisions)
        {
            // A decimalPrecisions of 0 rounds to whole numbers. Math.Round accepts at most 28
            // decimals; a larger value throws inside the try, is swallowed, and leaves earlier
            // columns rounded.
            if (dataTable == null || decimalPrecisions < 0 || columns == null)
                throw new ArgumentException("Invalid arguments");

            try
            {
                decimal dValue;
                string columnName = string.Empty;

                for (int columnCounter = dataTable.Columns.Count - 1; columnCounter >= 0; columnCounter--)
                {
                    columnName = dataTable.Columns[columnCounter].ColumnName;

                    if (columns.Contains(columnName))
                    {
                        for (int rowCounter = 0; rowCounter < dataTable.Rows.Count; rowCounter++)
                        {
                            dValue = 0;
                            // Values are parsed from their text, so non-numeric cells and DBNull
                            // are left as they are. Midpoints round away from zero: 2.345 to 2
                            // places gives 2.35, and -2.345 gives -2.35.
                            if (decimal.TryParse(dataTable.Rows[rowCounter][columnName].ToString(), out dValue))
                            {
                                dValue = Math.Round(dValue, decimalPrecisions, MidpointRounding.AwayFromZero);
                                dataTable.Rows[rowCounter][columnName] = dValue;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // AcceptChanges runs even after a swallowed exception, and it commits every pending
            // change in the table, not only the rounded values.
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Round double values of specified columns in the given datatable as user specified decimal Precision
        /// </summary>
        /// <param name="dataTable">Reference to datatable.</param>
        /// <param name="mapColumnsRounded">Dictionary of columnName vs decimal values.</param>
        private void RoundValues(ref DataTable dataTable, Dictionary<string, int> mapColumnsRounded)
        {
            if (dataTable == null || mapColumnsRounded == null)
                throw new ArgumentException("Invalid arguments");

            try
            {
                decimal dValue;
                string columnName = string.Empty;

                for (int columnCounter = dataTable.Columns.Count - 1; columnCounter >= 0; columnCounter--)
                {
                    columnName = dataTable.Columns[columnCounter].ColumnName;

                    // Unlike the list overload, a precision of 0 or less leaves the column
                    // unrounded.
                    if (mapColumnsRounded.ContainsKey(columnName) && mapColumnsRounded[columnName] > 0)
                    {
                        for (int rowCounter = 0; rowCounter < dataTable.Rows.Count; rowCounter++)
                        {
                            dValue = 0;
                            if (decimal.TryParse(dataTable.Rows[rowCounter][columnName].ToString(), out dValue))
                            {
                                dValue = Math.Round(dValue, mapColumnsRounded[columnName], MidpointRounding.AwayFromZero);
                                dataTable.Rows[rowCounter][columnName] = dValue;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Remove duplicate records from given datatable. Duplicate records are decided on following columns,
        /// Compound cell values
        /// Method name cell values, 
        /// Precursor ion cell values and 
        /// Producrion ion cell values.
        /// </summary>
        /// <param name="dataTable">Reference to DataTable.</param>
        private void RemoveDuplicateRecords(ref DataTable dataTable)
        {
            if (dataTable == null)
                throw new ArgumentException("Invalid arguments");

            try
            {
                List<DataRow> lstValidRecords = new List<DataRow>();
                List<string> listColName = new List<string>();
                listColName.Add(OPTCMPINFO_COMPOUND_NAME);
                listColName.Add("MethodName");
                listColName.Add(OPTCMPINFO_PRECURSORION);
                listColName.Add(OPTCMPINFO_PRODUCTION);

                List<int> rowIndexesTobeRemoved = new List<int>();
                // The first row of each group is kept and later matches are removed. Rows are
                // compared on the four columns in listColName, with Globals.ION_DIFFERENCE passed
                // to the comparison.
                for (int rowCounter = 0; rowCounter < dataTable.Rows.Count; rowCounter++)
                {
                    if (!SharedGlobals.IsListContainsValue(ref lstValidRecords, dataTable.Rows[rowCounter],
                        listColName, Globals.ION_DIFFERENCE))
                    {
                        lstValidRecords.Add(dataTable.Rows[rowCounter] as DataRow);
                    }
                    else
                    {
                        rowIndexesTobeRemoved.Add(rowCounter);
                    }
                }

                // Removing from the highest index down keeps the stored indexes of rows not yet
                // removed valid.
                for (int counter = rowIndexesTobeRemoved.Count - 1; counter >= 0; counter--)
                {
                    dataTable.Rows.RemoveAt(rowIndexesTobeRemoved[counter]);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // This commits in finally, so after a swallowed exception the rows removed so far
                // stay removed.
                dataTable.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds Compound records to CompoundTable/UltraGrid from given dataset.
        /// </summary>
        /// <param name="viewImportedRecords">DataTable containing Compound records to be Added to CompoundTable.</param>
        private void AddCompoundRecordsToCompoundTable(ref DataView viewImportedRecords, bool bCompoundsFromCompoundsBrowser)
        {
            try
            {
                if (viewImportedRecords == null)
                {
                    return;
                }

                List<string> listColumns = new List<string>();

                int totalRecords = viewImportedRecords.Count;

                foreach (DataColumn column in viewImportedRecords.Table.Columns)
                {
                    listColumns.Add(column.ColumnName);
                }

                DataTable tempTable = null;

                string[] columnNames = new string[listColumns.Count];
                listColumns.CopyTo(columnNames);

                // ToTable with distinct set to true drops imported rows that are identical in
                // every column. viewImportedRecords is passed by ref, so the caller's variable now
                // points to this distinct view.
                tempTable = viewImportedRecords.ToTable(true, columnNames);
                string Compound = "";
                string MethodName = "";
                viewImportedRecords = tempTable.DefaultView;

                // One throwaway row is added per band, parent first, only to reach the DataView of
                // each band's bound table through its ListObject. The four rows are deleted again
                // below without prompting.
                UltraGridRow gridRow = this.ultraGrid.DisplayLayout.Bands[0].AddNew();
                gridRow.Cells[OPTCMPINFO_COMPOUNDID].Value = Guid.NewGuid().ToString();

                UltraGridRow gridMethodRow = gridRow.ChildBands[0].Band.AddNew();
                gridMethodRow.Cells[OPTCMPINFO_METHODID].Value = Guid.NewGuid().ToString();

                UltraGridRow gridPIRow = gridMethodRow.ChildBands[0].Band.AddNew();
                gridPIRow.Cells[OPTCMPINFO_PRECURSORION].Value = 1;

                UltraGridRow gridPRRow = gridPIRow.ChildBands[0].Band.AddNew();
                gridPRRow.Cells[OPTCMPINFO_PRODUCTION].Value = 1;

                DataView cmp = ((DataRowView)(gridRow.ListObject)).DataView.Table.DefaultView;
                DataView method = ((DataRowView)(gridMethodRow.ListObject)).DataView.Table.DefaultView;
                DataView pi = ((DataRowView)(gridPIRow.ListObject)).DataView.Table.DefaultView;
                DataView pr = ((DataRowView)(gridPRRow.ListObject)).DataView.Table.DefaultView;

                gridPRRow.Delete(false);
                gridPIRow.Delete(false);
                gridMethodRow.Delete(false);
                gridRow.Delete(false);

                bool bCompoundExists = false;
                bool bPIExists = false;
                bool bPRExists = false;
                bool bMethodExists = false;

                DataRowView newGridRow = null;
                DataRowView dataViewMethodRow = null;
                DataRowView newGridPRRow = null;
                DataRowView newGridPIRow = null;
                DataRowView dataViewPIRow = null;
                DataRowView newRow = null;
                string compoundId = "";
                decimal curPrecursorIon = -1;
                decimal curProductIon = -1;
                decimal dttblPrecursorIon = -1;
                decimal dttblProductIon = -1;
                string methodGuid = "";
                
                MessageBoxEx msgBoxEx = new MessageBoxEx();
                MessageBoxExResult msgBoxResult = MessageBoxExResult.None;
                List<string> listCompNamesAdded = new List<string>();
                List<string> listCompNamesReplacedOrSkipped = new List<string>();
                DataRowView[] drvMethodGuidRows;
                DataRowView[] drvPIGuidRows;
                DataRowView[] drvPRGuidRows;
                int methodGuidCounter;
                int pcounter;
                int prcounter;

                // This counts the distinct view, which may hold fewer rows than the one passed in.
                totalRecords = viewImportedRecords.Count;
                for (int recordCounter = 0; recordCounter < totalRecords; recordCounter++)
                {

                    // Null the used variables , so as not to break the code, this being after the for loop/
                    newGridRow = null;
                    dataViewMethodRow = null;
                    newGridPRRow = null;
                    newGridPIRow = null;
                    dataViewPIRow = null;
                    compoundId = "";
                    MethodName = "";
                    methodGuid = "";
                    newRow = viewImportedRecords[recordCounter];
                    MethodName = newRow["MethodName"].ToString().Trim();
                    newRow.EndEdit();

                    // Records without a compound name are skipped. Records without a method name
                    // only add or match the compound.
                    if (newRow[OPTCMPINFO_COMPOUND_NAME] != DBNull.Value)
                    {
                        Compound = newRow[OPTCMPINFO_COMPOUND_NAME].ToString().Trim();

                        bCompoundExists = false;

                        // check if compound exists in View
                        for (int viewCounter = cmp.Count - 1; viewCounter >= 0; viewCounter--)
                        {
                            // Compound names match ignoring case, and scanning from the end reuses
                            // the last matching row.
                            if (string.Compare(cmp[viewCounter][OPTCMPINFO_COMPOUND_NAME].ToString(),
                                Compound, true) == 0)
                            {
                                newGridRow = cmp[viewCounter];
                                bCompoundExists = true;
                                compoundId = newGridRow[OPTCMPINFO_COMPOUNDID].ToString();
                                break;
                            }
                        }

                        // if compound doesn't exist in View then add compound to the View
                        if (!bCompoundExists)
                        {
                            listCompNamesAdded.Add(Compound);

                            newGridRow = cmp.AddNew();
                            compoundId = Guid.NewGuid().ToString();
                            newGridRow[OPTCMPINFO_COMPOUNDID] = compoundId;
                            
                            CopyCompoundInfo(ref newRow, ref newGridRow, ref listColumns);
                            // A compound imported by name only (from a method) takes the formula,
                            // mass and group the database holds for that name, as a typed name does.
                            if (!listColumns.Contains(OPTCMPINFO_FORMULA))
                            {
                                m_compoundInfo.AutoFillCompoundInfo(ref newGridRow);
                            }
                        }

                        if (!string.IsNullOrEmpty(newRow["MethodName"].ToString()))
                        {

                            bMethodExists = false;

                            // FindRows needs the view sorted on the searched column. Methods of
                            // the compound are then matched by trimmed name, ignoring case.
                            method.Sort = OPTCMPINFO_COMPOUNDID;
                            drvMethodGuidRows = method.FindRows(compoundId);

                            for (methodGuidCounter = drvMethodGuidRows.Length - 1; methodGuidCounter >= 0; methodGuidCounter--)
                            {

                                if (string.Compare(drvMethodGuidRows[methodGuidCounter]["MethodName"].ToString().Trim(), MethodName, true) == 0)
                                {
                                    dataViewMethodRow = drvMethodGuidRows[methodGuidCounter];
                                    methodGuid = dataViewMethodRow.Row[OPTCMPINFO_METHODID].ToString();
                                    bMethodExists = true;
                                    break;
                                }
                            }
                            //if method is not exists then add a method
                            if (!bMethodExists)
                            {
                                dataViewMethodRow = method.AddNew();
                                dataViewMethodRow[OPTCMPINFO_COMPOUNDID] = compoundId;
                                CopyMethodInfo(ref newRow, ref dataViewMethodRow, ref listColumns);
                                methodGuid = dataViewMethodRow.Row[OPTCMPINFO_METHODID].ToString();
                            }

                            // DataView.AddNew first ends the edit on the row this view added last.
                            // This commits the method row added above. The throwaway row is then
                            // deleted, which cancels it, so the method row is in the table before
                            // the next lookup on this view.
                            newGridPIRow = method.AddNew();
                            newGridPIRow.Delete();

                            // Without a precursor ion the record stops at the method level.
                            // Without a product ion it stops at the precursor ion level.
                            if (!string.IsNullOrEmpty(newRow[OPTCMPINFO_PRECURSORION].ToString()))
                            {
                                curPrecursorIon = -1;
                                // decimal.TryParse sets the result to 0 on failure, so an
                                // unparsable precursor ion is used as 0, not -1.
                                decimal.TryParse(newRow[OPTCMPINFO_PRECURSORION].ToString(), out curPrecursorIon);
                                bPIExists = false;

                                // check if PrecursorIon exists in View
                                pi.Sort = OPTCMPINFO_COMPOUNDID;
                                drvPIGuidRows = pi.FindRows(compoundId);

                                for (pcounter = drvPIGuidRows.Length - 1; pcounter >= 0; pcounter--)
                                {
                                    dttblPrecursorIon = 0;
                                    decimal.TryParse(drvPIGuidRows[pcounter][OPTCMPINFO_PRECURSORION].ToString(), out dttblPrecursorIon);

                                    // A precursor ion matches only within the same method and when
                                    // it differs by less than Globals.ION_DIFFERENCE. The first
                                    // such row found from the end is reused.
                                    if (drvPIGuidRows[pcounter][OPTCMPINFO_METHODID].ToString() == methodGuid &&
                                        Math.Abs(dttblPrecursorIon - curPrecursorIon) < Globals.ION_DIFFERENCE)
                                    {
                                        dataViewPIRow = drvPIGuidRows[pcounter];
                                        bPIExists = true;
                                        break;
                                    }
                                }

                                if (!bPIExists)
                                {
                                    dataViewPIRow = pi.AddNew();
                                    dataViewPIRow[OPTCMPINFO_COMPOUNDID] = compoundId;
                                    dataViewPIRow[OPTCMPINFO_METHODID] = methodGuid;
                                    dataViewPIRow[OPTCMPINFO_PRECURSORION] = curPrecursorIon;
                                    CopyPrecursorIonInfo(ref newRow, ref dataViewPIRow, ref listColumns);
                                }

                                // Same commit-then-cancel step for the precursor ion row added
                                // above.
                                newGridPRRow = pi.AddNew();
                                newGridPRRow.Delete();

                                if (!string.IsNullOrEmpty(newRow[OPTCMPINFO_PRODUCTION].ToString()))
                                {
                                    curProductIon = 0;
                                    // An unparsable product ion is likewise used as 0.
                                    decimal.TryParse(newRow[OPTCMPINFO_PRODUCTION].ToString(), out curProductIon);
                                    bPRExists = false;

                                    // check if ProductIon exists in View
                                    pr.Sort = OPTCMPINFO_COMPOUNDID;
                                    drvPRGuidRows = pr.FindRows(compoundId);

                                    for (prcounter = drvPRGuidRows.Length - 1; prcounter >= 0; prcounter--)
                                    {
                                        dttblPrecursorIon = 0;
                                        decimal.TryParse(drvPRGuidRows[prcounter][OPTCMPINFO_PRECURSORION].ToString(), out dttblPrecursorIon);

                                        dttblProductIon = 0;
                                        decimal.TryParse(drvPRGuidRows[prcounter][OPTCMPINFO_PRODUCTION].ToString(), out dttblProductIon);

                                        // FindRows narrows by compound only, so the method and
                                        // both ion values are checked here. All three must match
                                        // for the imported row to count as an existing one.
                                        if (drvPRGuidRows[prcounter][OPTCMPINFO_METHODID].ToString() == methodGuid &&
                                            Math.Abs(dttblPrecursorIon - curPrecursorIon) < Globals.ION_DIFFERENCE &&
                                            (Math.Abs(dttblProductIon - curProductIon) < Globals.ION_DIFFERENCE) 
                                            )
                                        {
                                            bPRExists = true;
                                            newGridPRRow = drvPRGuidRows[prcounter];
                                            break;
                                        }
                                    }

                                    if (!bPRExists)
                                    {
                                        newGridPRRow = pr.AddNew();
                                        newGridPRRow[OPTCMPINFO_COMPOUNDID] = compoundId;
                                        newGridPRRow[OPTCMPINFO_METHODID] = methodGuid;
                                        newGridPRRow[OPTCMPINFO_PRECURSORION] = curPrecursorIon;
                                        newGridPRRow[OPTCMPINFO_PRODUCTION] = curProductIon;
                                        CopyProductIonInfo(ref newRow, ref newGridPRRow, ref listColumns);
                                    }
                                    else
                                    {
                                        // A prompt is shown only for compounds that were in the
                                        // project before this import, and only while no "to all"
                                        // answer has been given. Otherwise the answer kept in
                                        // msgBoxResult from the last prompt decides without
                                        // asking. Before any prompt that value is None, and
                                        // nothing is copied.
                                        if (!listCompNamesAdded.Contains(Compound) &&
                                            msgBoxResult != MessageBoxExResult.NoToAll && 
                                            msgBoxResult != MessageBoxExResult.YesToAll)
                                        {
                                            msgBoxResult = msgBoxEx.ShowDialogEx("Similar record for the compound '" + Compound + "' is already present in current project." +
                                                Environment.NewLine + Environment.NewLine + Resource.REPLACE_YESNO, Resource.MSG_TITLE_REPLACE);
                                        }

                                        // Yes overwrites every matched level with the imported
                                        // values. Adding the name stops further prompts for this
                                        // compound.
                                        if (msgBoxResult == MessageBoxExResult.Yes || msgBoxResult == MessageBoxExResult.YesToAll)
                                        {
                                            listCompNamesAdded.Add(Compound);

                                            if (bCompoundExists)
                                                CopyCompoundInfo(ref newRow, ref newGridRow, ref listColumns);
                                            if (bMethodExists)
                                                CopyMethodInfo(ref newRow, ref dataViewMethodRow, ref listColumns);
                                            if (bPIExists)
                                                CopyPrecursorIonInfo(ref newRow, ref dataViewPIRow, ref listColumns);

                                            CopyProductIonInfo(ref newRow, ref newGridPRRow, ref listColumns);
                                        }

                                        // Cancel leaves the record loop. Later records are not
                                        // imported, rows already committed stay, and the finally
                                        // block still revalidates.
                                        if (msgBoxResult == MessageBoxExResult.Cancel)
                                        {
                                            break;
                                        }

                                        // No marks the compound as handled so it is not asked
                                        // about again. The matched product ion row keeps its
                                        // values.
                                        if (msgBoxResult == MessageBoxExResult.No || msgBoxResult == MessageBoxExResult.NoToAll)
                                        {
                                            compoundId = newGridRow[OPTCMPINFO_COMPOUNDID].ToString();
                                            if (!listCompNamesAdded.Contains(Compound))
                                            {
                                                listCompNamesAdded.Add(Compound);
                                            }
                                            if (!listCompNamesReplacedOrSkipped.Contains(Compound))
                                            {
                                                listCompNamesReplacedOrSkipped.Add(Compound);
                                            }
                                        }
                                    }

                                    // Same commit-then-cancel step for the product ion row added
                                    // above, before the next record is read.
                                    newGridPRRow = pr.AddNew();
                                    newGridPRRow.Delete();
                                }   // End if (!string.IsNullOrEmpty(newRow[OPTCMPINFO_PRODUCTION].ToString()))
                            } // End if (!string.IsNullOrEmpty(newRow[OPTCMPINFO_PRECURSORION].ToString()))


                        }   // End if (!string.IsNullOrEmpty(newRow["MethodName"].ToString()))
                    } // End if (newRow[OPTCMPINFO_COMPOUND_NAME] != DBNull.Value)
                }   // End for loop

                // After the loop, this commits whatever row each view still has pending, children
                // before parents, and cancels the throwaway rows.
                newGridPRRow = pr.AddNew();
                newGridPRRow.Delete();
                newGridPIRow = pi.AddNew();
                newGridPIRow.Delete();
                dataViewMethodRow = method.AddNew();
                dataViewMethodRow.Delete();
                newGridRow = cmp.AddNew();
                newGridRow.Delete();

                for (int counter = this.ultraGrid.Rows.Count - 1; counter >= 0; counter--)
                {
                    this.ultraGrid.Rows[counter].Refresh(RefreshRow.ReloadData, true);
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            finally
            {

                // This runs even after an exception or Cancel. The name-to-row-index map is
                // rebuilt first because row indexes have changed and both ValidateCompoundGridRow
                // overloads read it. Then every top-level row is validated with all fields (255).
                ResetDictCompNameVsGridRowIndexes();
                UltraGridRow GridRow = null;
                for (int counter = this.ultraGrid.Rows.Count - 1; counter >= 0; counter--)
                {
                    GridRow = this.ultraGrid.Rows[counter];
                    ValidateCompoundGridRow(ref GridRow, 255);
                }
            }
        }

    }
}

/*
 * Rebuilds the layout of the main form's compound grid and summary grid after their data is
 * reloaded, and copies values from one DataRowView into another at compound, method and
 * precursor-ion level. RefreshCompoundTable rebinds ultraGrid, adds a checkbox column and a RowID
 * column, numbers and validates each row, then applies captions, visibility and column order.
 * RefreshSummaryTable reads the compound IDs of ultraGrid's top-level rows to filter the summary
 * view, so it depends on the compound grid being current. The copy methods share one pattern:
 * fields needing special handling are written first and listed in validatedField, then each other
 * non-empty source column that the target table also has is copied, rounded when listed in
 * m_columnsValueRounded or m_mapColumnRounded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Shared;


using System.Data.OleDb;

#region Name Space
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
#endregion

#region Plugin namespace
#endregion

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// OptimatorUI is the main form for Optimator, it contains two tab pages
    /// Compound tab page contains the list of compounds in current project
    /// Optimization tab page contains the information for processing the optimization for the selected compound
    /// </summary>
    internal partial class OptimatorUI : Form
    {
        /// <summary>
        /// Refresh Compound table
        /// </summary>
        private void RefreshCompoundTable()
        {
            # region "Configure the Compound Table"
            // Every step below sits in one try block, so an exception at any point, such as a
            // column key missing from a band, silently ends the rest of the configuration while
            // the steps already done stay applied.
            try
            {
                // Pending cell edits in both grids are committed to their data sources before the
                // DataSource is replaced, so values still being edited are written back rather
                // than dropped by the rebind.
                ultraGrid.UpdateData();
                ultraGridSummaryView.UpdateData();

                // Assigning a new DataSource rebuilds the bands and columns, which is why every
                // layout setting below is reapplied on each refresh rather than set once.
                ultraGrid.DataSource = m_compoundInfo.RefreshCompoundView();
                ResetDictCompNameVsGridRowIndexes();

                // An unbound column is inserted at position 0 of the top band and typed as bool so
                // it renders as a checkbox; its default is given as the string "false".
                ultraGrid.DisplayLayout.Bands[0].Columns.Insert(0, GRID_FIST_COLUMN_KEY);
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Style = ColumnStyle.CheckBox;
                ultraGrid.DisplayLayout.Bands[0].Columns[0].DataType = typeof(bool);
                ultraGrid.DisplayLayout.Bands[0].Columns[0].DefaultCellValue = "false";
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Header.Caption = "";
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Width = 80;                

                // Activation.NoEdit keeps the checkbox cell from entering edit mode when the user
                // clicks it.
                ultraGrid.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.NoEdit;
                // In band 1 the method name is chosen from the m_dropdownForTableMethod value list
                // with the dropdown button always shown, and the other method columns are
                // read-only; CopyMethodInfo, for its part, takes IonSource and Polarity from the
                // matching row of ultraGridMultipleMethod.
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].Style = ColumnStyle.DropDownList;
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].ValueList = m_dropdownForTableMethod;
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                ultraGrid.DisplayLayout.Bands[1].Columns["Polarity"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[1].Columns["IonSource"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_INSTID].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_INSTMODEL].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_DATEOPTIMIZED].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_FLAGGED].CellActivation = Activation.NoEdit;
                // Charge, ion name, AACTerm and AANTerm columns of the precursor band (2) and
                // product band (3) are read-only; outside peptide mode they are hidden further
                // down.
                ultraGrid.DisplayLayout.Bands[2].Columns["PrecursorIonCharge"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonCharge"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonName"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[3].Columns["AACTerm"].CellActivation = Activation.NoEdit;
                ultraGrid.DisplayLayout.Bands[3].Columns["AANTerm"].CellActivation = Activation.NoEdit;
                
                // The precursor and product ion columns get m_comboForTableRowID as value list but
                // keep the Edit style, so they stay text cells instead of becoming drop-downs.
                ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_PRECURSORION].ValueList = m_comboForTableRowID;
                ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_PRECURSORION].Style = ColumnStyle.Edit;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_PRODUCTION].ValueList = m_comboForTableRowID;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_PRODUCTION].Style = ColumnStyle.Edit;

                // The compound table's row-ID state is reset here, before the loop further down
                // hands a new ID to each row through GetNewRowID.
                ResetRowID(GRIDTABLE.COMPOUND_TABLE);
                //Create RowID column for each band
                for (int index = ultraGrid.DisplayLayout.Bands.Count - 1; index >= 0; index--)
                {
                    // If adding RowID throws for a band, for example because a column with that
                    // key is already present, the exception is ignored so the remaining bands
                    // still get their RowID column.
                    try
                    {
                        ultraGrid.DisplayLayout.Bands[index].Columns.Add("RowID");
                        ultraGrid.DisplayLayout.Bands[index].Columns["RowID"].Header.Caption = "RowID";
                    }
                    catch (Exception) { }
                    
                }
                #region Validate Data
                
                // ultraGridRow exists because a foreach iteration variable cannot be passed by
                // ref, and ValidateCompoundTableRow takes its row by ref; each row is copied into
                // it before the call.
                UltraGridRow ultraGridRow = null;
                // Rows of every band are visited, so child method, precursor and product rows also
                // get RowIDs and validation; an exception on one row is swallowed and the loop
                // moves on to the next row.
                foreach (UltraGridRow eachRow in SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid))
                {
                    try
                    {
                        DataRowView dataRowView = (DataRowView)eachRow.ListObject;
                        // Passing false as the second argument sets the RowID without recording
                        // the change in the grid's undo history.
                        eachRow.Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.COMPOUND_TABLE), false);
                        ultraGridRow = eachRow;
                        // The band index is cast to BAND, so the enum's values must match the band
                        // indexes for each row to be validated by the rules of its own band.
                        ValidateCompoundTableRow(ref ultraGridRow, (BAND)ultraGridRow.Band.Index);

                    }
                    catch (Exception) { }
                }
                #endregion
                // Of the three grids, users may copy blocks of cells from all of them, but only
                // the multiple-method grid also allows deleting a block of cells.
                ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
                ultraGridMultipleMethod.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Delete;
                ultraGridSummaryView.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;

                // Generic header names are applied before the peptide captions below, so in
                // peptide mode the sequence captions are the ones that remain.
                ChangeHeaderNameOfGridColumns(ref ultraGrid);
                // Column visibility from m_arrGridColumnVisible and the saved column order are
                // applied only after the checkbox and RowID columns have been added, so those
                // columns already exist when these run.
                SetGridColumnVisible(GRIDTABLE.COMPOUND_TABLE, m_arrGridColumnVisible);
                SetGridColumnSequence(GRIDTABLE.COMPOUND_TABLE);

                SharedGlobals.SetDefaultGridAppearace(ref ultraGrid);
                // ResetDictCompNameVsGridRowIndexes runs again here, after RowIDs, validation and
                // layout have been applied, as well as right after the rebind.
                ResetDictCompNameVsGridRowIndexes();

                // In peptide mode the name and formula columns of the top band are captioned from
                // the sequence-name and sequence resources.
                if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGrid.DisplayLayout.Bands[0].Columns[OPTCMPINFO_COMPOUND_NAME].Header.Caption = Properties.Resource.HDR_SEQUENCENAME;
                    ultraGrid.DisplayLayout.Bands[0].Columns[OPTCMPINFO_FORMULA].Header.Caption = Properties.Resource.HDR_SEQUENCE;
                }

                // Outside peptide mode the precursor charge, product ion name, product charge,
                // AACTerm and AANTerm columns are hidden.
                if (OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGrid.DisplayLayout.Bands[2].Columns["PrecursorIonCharge"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonName"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonCharge"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["AACTerm"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["AANTerm"].Hidden = true;                
                }

                // The fragmentor column of band 2 is hidden whenever the instrument model string
                // contains "6490"; the same test is repeated for the summary grid.
                if (m_instrumentModel.Contains("6490"))
                    ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_FRAGMENTOR].Hidden = true;
            }
            catch (Exception) { }

            # endregion
        }

        /// <summary>
        /// Refresh compound summary table 
        /// </summary>
        private void RefreshSummaryTable()
        {
            // As in RefreshCompoundTable, any exception ends the refresh silently, leaving the
            // summary grid with whatever had been applied before it.
            try
            {
                // The project's CompoundList value is handed to ExtractList with ',' as separator
                // right after the filter is cleared; the filter is cleared again before the
                // summary query is built, so the clause passed to RefreshSummaryView holds only
                // the two conditions added there.
                string compoundList = m_projectInfo.GetValue("CompoundList").ToString();

                m_filterClause.ClearFilter();
                
                ExtractList(compoundList, ',');
                StringBuilder strCompoundIDs = new StringBuilder();

                // The IN list comes from the top-level rows of ultraGrid only. Each ID is wrapped
                // in single quotes with embedded quotes doubled: IDs A1 and O'B give 'A1','O''B',
                // and after the trailing comma is trimmed and brackets added, ('A1','O''B').
                if (ultraGrid.Rows.Count > 0)
                {
                    var trimChars = new char[] { ',' };
                    foreach (UltraGridRow row in ultraGrid.Rows)
                    {
                        strCompoundIDs.Append("'" + row.Cells[OPTCMPINFO_COMPOUNDID].Value.ToString().Replace("'", "''") + "',");
                    }
                    strCompoundIDs = new StringBuilder(strCompoundIDs.ToString().TrimEnd(trimChars));
                    strCompoundIDs = new StringBuilder("(" + strCompoundIDs + ")");
                }
                else
                {
                    // With no compound rows the list becomes (''), which keeps the IN clause
                    // syntactically complete.
                    strCompoundIDs = new StringBuilder("('')");
                }

                m_filterClause.ClearFilter();
                // The two conditions are joined with AND, the last one carrying NONE since nothing
                // follows it; the project name is quoted and escaped like the IDs, with a null
                // name treated as empty.
                m_filterClause.AddFilter(OPTCMPINFO_COMPOUNDID, OperatorType.IS_IN, strCompoundIDs.ToString(),
                    ClauseCombinationOperator.AND);
                m_filterClause.AddFilter(STATUSBAR_PANEL_PROJECTNAME_KEY, OperatorType.Equal, "'" + (m_projectName ?? string.Empty).Replace("'", "''") + "'", ClauseCombinationOperator.NONE);
                m_compoundInfo.RefreshSummaryView(m_filterClause);
                // The grid binds to SummaryView after RefreshSummaryView has repopulated it with
                // the filter, and the column settings below are applied to this new binding.
                ultraGridSummaryView.DataSource = m_compoundInfo.SummaryView;

                // Nullable.Nothing sets how the grid stores the value of a precursor ion cell that
                // is emptied.
                ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_PRECURSORION].Nullable = Infragistics.Win.UltraWinGrid.Nullable.Nothing;
                ultraGridSummaryView.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;

                // Every column is made read-only except those whose keys appear in
                // m_EditableSummaryViewCols, which keep their existing activation.
                for (int colIndex = ultraGridSummaryView.DisplayLayout.Bands[0].Columns.Count - 1; colIndex >= 0; colIndex--)
                {
                    if (!m_EditableSummaryViewCols.Contains(ultraGridSummaryView.DisplayLayout.Bands[0].Columns[colIndex].Key))
                    {
                        ultraGridSummaryView.DisplayLayout.Bands[0].Columns[colIndex].CellActivation = Activation.NoEdit;
                    }
                }

                SetGridColumnVisible(GRIDTABLE.SUMMARY_TABLE, m_arrGridColumnVisibleSummaryTable);
                SetGridColumnSequence(GRIDTABLE.SUMMARY_TABLE);

                SharedGlobals.SetDefaultGridAppearace(ref ultraGridSummaryView);

                // Alternating row colours are set after SetDefaultGridAppearace, so these are the
                // colours in effect even if the default appearance sets row colours of its own.
                ultraGridSummaryView.DisplayLayout.Override.RowAppearance.BackColor = Globals.COLOR_ALTERNATEROW_COLOR1;

                ultraGridSummaryView.DisplayLayout.Override.RowAlternateAppearance.BackColor = Globals.COLOR_ALTERNATEROW_COLOR2;

                // Precursor and product ion masses are displayed with m_massDecimalFormat; this
                // changes the shown text, not the stored values.
                ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_PRECURSORION].Format = m_massDecimalFormat;
                ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_PRODUCTION].Format = m_massDecimalFormat;

                ChangeHeaderNameOfGridColumns(ref ultraGridSummaryView);

                // The same peptide captions and non-peptide hidden columns as in the compound grid
                // are applied here to the summary view's single band.
                if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_COMPOUND_NAME].Header.Caption = Properties.Resource.HDR_SEQUENCENAME;
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_FORMULA].Header.Caption = Properties.Resource.HDR_SEQUENCE;

                }
                if (OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns["PrecursorIonCharge"].Hidden = true;
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns["ProductIonName"].Hidden = true;
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns["ProductIonCharge"].Hidden = true;
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns["AACTerm"].Hidden = true;
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns["AANTerm"].Hidden = true;
                }
                if (m_instrumentModel.Contains("6490"))
                    ultraGridSummaryView.DisplayLayout.Bands[0].Columns[OPTCMPINFO_FRAGMENTOR].Hidden = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// This will merge cells with same values into one cell
        /// </summary>
        /// <param name="grid">A grid object</param>
        private void ApplyCellMerging(ref UltraGrid grid)
        {
            // A null grid leaves nothing to do; only top-band columns whose keys are listed in
            // m_arrMergeCellsInColumns are merged.
            if (grid == null) return;
            for (int colIndex = grid.DisplayLayout.Bands[0].Columns.Count - 1; colIndex >= 0; colIndex--)
            {
                if (m_arrMergeCellsInColumns.Contains(grid.DisplayLayout.Bands[0].Columns[colIndex].Key))
                {
                    // MergedCellStyle.Always merges whether or not the column is sorted,
                    // m_customMergedCellEvaluator decides whether two adjacent cells count as
                    // equal, and merged text is centred vertically.
                    grid.DisplayLayout.Bands[0].Columns[colIndex].MergedCellStyle = MergedCellStyle.Always;
                    grid.DisplayLayout.Bands[0].Columns[colIndex].MergedCellEvaluator = m_customMergedCellEvaluator;
                    grid.DisplayLayout.Bands[0].Columns[colIndex].MergedCellAppearance.TextVAlign = VAlign.Middle;
                }
            }
        }

        /// <summary>
        /// This function copy compound info from data row to data row as must as the column defined in column list
        /// </summary>
        /// <param name="dataRowFrom">Source data row</param>
        /// <param name="dataRowTo">Destination data row</param>
        /// <param name="columnList">Column list</param>
        private void CopyCompoundInfo1(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
        {
            // Only four names in columnList have any effect here: compound name, mass, vial number
            // and project name; any other falls through the switch. An exception, such as a mass
            // that is not a number, is written to the console and ends the copy for the names not
            // yet handled.
            try
            {
                string columnName = string.Empty;
                for (int columnIndex = columnList.Count - 1; columnIndex >= 0; columnIndex--)
                {
                    columnName = columnList[columnIndex];
                    if (columnList.Contains(columnName))
                    {
                        switch (columnName)
                        {
                            case OPTCMPINFO_COMPOUND_NAME:
                                dataRowTo[columnName] = dataRowFrom[columnName].ToString().Trim();
                                break;
                            case OPTCMPINFO_MASS:
                                // The formula tested is the one already in the target row, since
                                // this method never copies the formula itself.
                                if (dataRowTo[OPTCMPINFO_FORMULA] != DBNull.Value 
                                    && !string.IsNullOrEmpty(dataRowTo[OPTCMPINFO_FORMULA].ToString()))
                                {
                                    // With a target formula present, a blank or DBNull source mass
                                    // is replaced by the mass Globals.CalculateMass derives from
                                    // that formula; a given mass is rounded instead.
                                    if (dataRowFrom[OPTCMPINFO_MASS] == DBNull.Value || string.IsNullOrEmpty(dataRowFrom[OPTCMPINFO_MASS].ToString()))
                                    {
                                        double calcedMass = Globals.CalculateMass(dataRowTo[OPTCMPINFO_FORMULA].ToString());
                                        dataRowTo[OPTCMPINFO_MASS] = calcedMass;
                                    }
                                    else
                                    {
                                        // Rounding is to Globals.MASS_DECIMALPRECISION digits with
                                        // midpoints away from zero: at 4 digits, 180.06325 becomes
                                        // 180.0633, where banker's rounding would give 180.0632.
                                        dataRowTo[OPTCMPINFO_MASS] = Math.Round(Convert.ToDecimal(dataRowFrom[OPTCMPINFO_MASS].ToString()), Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                    }
                                }
                                else
                                {
                                    // Without a target formula a blank source mass is copied as it
                                    // is, DBNull included, since DBNull converts to an empty
                                    // string.
                                    if (string.IsNullOrEmpty(dataRowFrom[OPTCMPINFO_MASS].ToString()))
                                    {
                                        dataRowTo[OPTCMPINFO_MASS] = dataRowFrom[OPTCMPINFO_MASS];
                                    }
                                    else
                                    {
                                        dataRowTo[OPTCMPINFO_MASS] = Math.Round(Convert.ToDecimal(dataRowFrom[OPTCMPINFO_MASS].ToString()), Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                    }
                                }
                                break;
                            case OPTCMPINFO_VIALNUMBER:
                                // The raw vial text is written first, so if
                                // ValidateVialPositionString throws, the unvalidated value stays
                                // in the target; otherwise the adaptor's result replaces it.
                                dataRowTo[OPTCMPINFO_VIALNUMBER] = dataRowFrom[OPTCMPINFO_VIALNUMBER];
                                try 
                                {
                                    dataRowTo[OPTCMPINFO_VIALNUMBER] = m_voyagerAdaptor.ValidateVialPositionString(dataRowTo[OPTCMPINFO_VIALNUMBER].ToString());
                                }
                                catch (Exception) { }
                                break;
                            case STATUSBAR_PANEL_PROJECTNAME_KEY:
                                // The default project is stored under the literal name
                                // DefaultProject instead of m_projectName.
                                string projectName = "";
                                if (m_bIsDefaultProject)
                                    projectName = "DefaultProject";
                                else
                                    projectName = m_projectName;
                                dataRowTo[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies a compound row in two passes: named fields are handled first and recorded in
        /// validatedField, then the remaining source columns go through the generic loop. Any
        /// exception is written to the console and ends the copy at the point where it occurred.
        /// </summary>
        private void CopyCompoundInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
        {
            try
            {
                List<string> validatedField = new List<string>();
                if (columnList.Contains(OPTCMPINFO_COMPOUND_NAME))
                {
                    dataRowTo[OPTCMPINFO_COMPOUND_NAME] = dataRowFrom[OPTCMPINFO_COMPOUND_NAME].ToString().Trim();
                    validatedField.Add(OPTCMPINFO_COMPOUND_NAME);
                }
                // The formula is copied before the mass is handled, so when both are in columnList
                // the formula test below already sees the source formula, and a blank mass is
                // computed from it.
                if (columnList.Contains(OPTCMPINFO_FORMULA))
                {
                    dataRowTo[OPTCMPINFO_FORMULA] = dataRowFrom[OPTCMPINFO_FORMULA];
                    validatedField.Add(OPTCMPINFO_FORMULA);
                }
                if (columnList.Contains(OPTCMPINFO_MASS))
                {
                    if (dataRowTo[OPTCMPINFO_FORMULA] != DBNull.Value
                        && !string.IsNullOrEmpty(dataRowTo[OPTCMPINFO_FORMULA].ToString()))
                    {
                        if (dataRowFrom[OPTCMPINFO_MASS] == DBNull.Value || string.IsNullOrEmpty(dataRowFrom[OPTCMPINFO_MASS].ToString()))
                        {
                            double calcedMass = Globals.CalculateMass(dataRowTo[OPTCMPINFO_FORMULA].ToString());
                            dataRowTo[OPTCMPINFO_MASS] = calcedMass;
                        }
                        else
                        {
                            dataRowTo[OPTCMPINFO_MASS] = Math.Round(Convert.ToDecimal(dataRowFrom[OPTCMPINFO_MASS].ToString()), Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(dataRowFrom[OPTCMPINFO_MASS].ToString()))
                        {
                            dataRowTo[OPTCMPINFO_MASS] = dataRowFrom[OPTCMPINFO_MASS];
                        }
                        else
                        {
                            dataRowTo[OPTCMPINFO_MASS] = Math.Round(Convert.ToDecimal(dataRowFrom[OPTCMPINFO_MASS].ToString()), Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                        }
                    }
                    // Mass joins validatedField whichever branch ran, so the generic loop never
                    // overwrites the rounded or computed value.
                    validatedField.Add(OPTCMPINFO_MASS);
                }
                if (columnList.Contains(OPTCMPINFO_VIALNUMBER))
                {
                    dataRowTo[OPTCMPINFO_VIALNUMBER] = dataRowFrom[OPTCMPINFO_VIALNUMBER];
                    try
                    {
                        dataRowTo[OPTCMPINFO_VIALNUMBER] = m_voyagerAdaptor.ValidateVialPositionString(dataRowTo[OPTCMPINFO_VIALNUMBER].ToString());
                    }
                    catch (Exception) { }
                    validatedField.Add(OPTCMPINFO_VIALNUMBER);
                }
                // The project name is written whether or not columnList names it, with
                // DefaultProject used for the default project.
                string projectName = "";
                if (m_bIsDefaultProject)
                    projectName = "DefaultProject";
                else
                    projectName = m_projectName;
                dataRowTo[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                validatedField.Add(STATUSBAR_PANEL_PROJECTNAME_KEY);
                // The compound ID is excluded from the generic loop, so the target keeps its own
                // ID.
                validatedField.Add(OPTCMPINFO_COMPOUNDID);
                string columnName = string.Empty;
                // This loop goes by the source table's columns, not columnList: any column not in
                // validatedField that the target table also has is copied, so a name left out of
                // columnList, such as the formula, is still copied here when non-empty.
                for (int columnIndex = dataRowFrom.Row.Table.Columns.Count - 1; columnIndex >= 0; columnIndex--)
                {
                    columnName = dataRowFrom.Row.Table.Columns[columnIndex].ColumnName;
                    if (!validatedField.Contains(columnName))
                    {
                        if (dataRowTo.Row.Table.Columns.Contains(columnName))
                        {
                            // Empty values, DBNull among them since it converts to an empty
                            // string, are skipped, so a blank source cell never clears a target
                            // value.
                            if (!string.IsNullOrEmpty(dataRowFrom[columnName].ToString()))
                            {
                                // Columns in m_columnsValueRounded use the mass precision and
                                // columns in m_mapColumnRounded their own mapped digit count, so
                                // with a mapped count of 1, 12.45 becomes 12.5; a value in either
                                // set that fails decimal.TryParse leaves the target cell
                                // unchanged.
                                if (m_columnsValueRounded.Contains(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                    }
                                }
                                else if (m_mapColumnRounded.ContainsKey(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, m_mapColumnRounded[columnName], MidpointRounding.AwayFromZero);

                                    }
                                }
                                else
                                {

                                    dataRowTo[columnName] = dataRowFrom[columnName];
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies a method-level row: without MethodName in columnList it returns before writing
        /// anything; otherwise the method fields come from the matching row of
        /// ultraGridMultipleMethod and the rest go through the same generic loop as
        /// CopyCompoundInfo.
        /// </summary>
        private void CopyMethodInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
        {
            try
            {
                List<string> validatedField = new List<string>();
                string methodName = "";
                if (columnList.Contains("MethodName"))
                {
                    // The name is trimmed, and if m_multipleMethodInfo does not yet know it, a new
                    // method record is added before the grid is searched.
                    methodName = dataRowFrom["MethodName"].ToString().Trim();
                }
                else
                {
                    return;
                }
                string projectName = "";
                if (m_bIsDefaultProject)
                    projectName = "DefaultProject";
                else
                    projectName = m_projectName;

                if (!m_multipleMethodInfo.IsMethodExist(methodName))
                    m_multipleMethodInfo.AddNewRecord(methodName);

                UltraGridRow methodUltraGridRow = null;
                // Names are compared case-insensitively on trimmed text and rows are scanned from
                // the last one, so with duplicate names the last matching row is used; that row is
                // validated before its values are read.
                for (int gridRowIndex = ultraGridMultipleMethod.Rows.Count - 1; gridRowIndex >= 0; gridRowIndex--)
                {
                    if (String.Compare(ultraGridMultipleMethod.Rows[gridRowIndex].Cells["MethodName"].Text.Trim(), methodName, true) == 0)
                    {
                        methodUltraGridRow = ultraGridMultipleMethod.Rows[gridRowIndex];
                        ValidateMultipleMethodTableRow(ref methodUltraGridRow);
                        break;
                    }
                }

                // ID, name, ion source and polarity are taken from the method grid row, not the
                // source row, so the target gets that row's spelling: a source name lc1 matching a
                // grid row LC1 is stored as LC1.
                dataRowTo[OPTCMPINFO_METHODID] = methodUltraGridRow.Cells[OPTCMPINFO_METHODID].Value;
                dataRowTo["MethodName"] = methodUltraGridRow.Cells["MethodName"].Value;
                dataRowTo["IonSource"] = methodUltraGridRow.Cells["IonSource"].Value;
                dataRowTo["Polarity"] = methodUltraGridRow.Cells["Polarity"].Value;
                dataRowTo[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                validatedField.Add(OPTCMPINFO_METHODID);
                validatedField.Add("MethodName");
                validatedField.Add("IonSource");
                validatedField.Add("Polarity");
                validatedField.Add(STATUSBAR_PANEL_PROJECTNAME_KEY);
                // These six fields, compound ID included, are kept out of the generic loop below,
                // which, as in CopyCompoundInfo, skips empty source values.
                validatedField.Add(OPTCMPINFO_COMPOUNDID);

                string columnName = string.Empty;
                for (int columnIndex = dataRowFrom.Row.Table.Columns.Count - 1; columnIndex >= 0; columnIndex--)
                {
                    columnName = dataRowFrom.Row.Table.Columns[columnIndex].ColumnName;
                    if (!validatedField.Contains(columnName))
                    {
                        if (dataRowTo.Row.Table.Columns.Contains(columnName))
                        {
                            if (!string.IsNullOrEmpty(dataRowFrom[columnName].ToString()))
                            {
                                // Rounding follows the same rules as in CopyCompoundInfo: mass
                                // precision for m_columnsValueRounded, mapped digits for
                                // m_mapColumnRounded, and no write when the value does not parse.
                                if (m_columnsValueRounded.Contains(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                    }
                                }
                                else if (m_mapColumnRounded.ContainsKey(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, m_mapColumnRounded[columnName], MidpointRounding.AwayFromZero);

                                    }
                                }
                                else
                                {
                                    dataRowTo[columnName] = dataRowFrom[columnName];
                                }                                
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Copies a precursor-ion row with no named-field pass: compound ID, method ID, abundance
        /// and precursor ion stay as they are in the target, and every other shared, non-empty
        /// column is copied, rounded as in the other copy methods. The project name is not set
        /// here.
        /// </summary>
        private void CopyPrecursorIonInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
        {
            try
            {
                List<string> validatedField = new List<string>();
                validatedField.Add(OPTCMPINFO_COMPOUNDID);
                validatedField.Add(OPTCMPINFO_METHODID);
                validatedField.Add(OPTCMPINFO_ABUNDANCE);
                validatedField.Add(OPTCMPINFO_PRECURSORION);

                string columnName = string.Empty;
                for (int columnIndex = dataRowFrom.Row.Table.Columns.Count - 1; columnIndex >= 0; columnIndex--)
                {
                    columnName = dataRowFrom.Row.Table.Columns[columnIndex].ColumnName;
                    if (!validatedField.Contains(columnName))
                    {
                        if (dataRowTo.Row.Table.Columns.Contains(columnName))
                        {
                            // Blank source values are skipped, leaving the target's value in
                            // place.
                            if (!string.IsNullOrEmpty(dataRowFrom[columnName].ToString()))
                            {
                                if (m_columnsValueRounded.Contains(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                    }
                                }
                                else if (m_mapColumnRounded.ContainsKey(columnName))
                                {
                                    decimal rawVal;
                                    bool isDecimal = decimal.TryParse(dataRowFrom[columnName].ToString(), out rawVal);
                                    if (isDecimal)
                                    {
                                        dataRowTo[columnName] = Math.Round(rawVal, m_mapColumnRounded[columnName], MidpointRounding.AwayFromZero);

                                    }
                                }
                                else
                                {
                                    dataRowTo[columnName] = dataRowFrom[columnName];
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}

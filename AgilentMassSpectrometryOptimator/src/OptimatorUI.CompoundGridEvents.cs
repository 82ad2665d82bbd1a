/*
 * Event handlers for two Infragistics grids on the main form: the hierarchical compound grid
 * (ultraGrid, bands 0 to 3) and the multiple-method table (ultraGridMultipleMethod). The
 * compound-grid handlers autocomplete and clean up semicolon-separated multi-valued cells, round
 * numeric columns, and ask for confirmation before database-backed compound data is edited. They
 * also push edits down to child rows and across to rows of the same compound, and revalidate
 * sibling rows. The handlers share three form-level flags to switch off CellChange,
 * BeforeCellUpdate and AfterCellUpdate processing while they write cells themselves. Each flag
 * must be switched back on afterwards, or later edits are ignored. The method-table handlers add
 * keyboard behaviour: Delete, Tab past the last cell to add a row, typing to start editing, the
 * Apps key, and a file-picker cell button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win.UltraWinToolbars;


using Infragistics.Win.UltraWinDock;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region grid handler
        /// <summary>
        /// Runs on every keystroke in a cell. For the first (selection) column it saves the
        /// selected compounds to the project. For multi-valued columns it autocompletes the group
        /// name being typed. Any exception is discarded so that typing is never interrupted.
        /// </summary>
        private void ultraGrid_CellChange(object sender, CellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == GRID_FIST_COLUMN_KEY)
                {
                    // Cycle times only depend on the selection when a multi-compound MRM run is
                    // chosen.
                    if (ckMultiCompoundMRMRun.Checked)
                    {
                        CalculateCycleTimes();
                    }

                    // Widening and then narrowing by one pixel leaves the width unchanged. The two
                    // assignments only make the grid lay the column out again after the check
                    // change.
                    e.Cell.Column.Width += 1;
                    e.Cell.Column.Width -= 1;
                    //Save selected compound list to Project
                    m_projectInfo.SetValue("SelectedCompoundList", GetSelectedCompoundsFromGrid());
                    // The selection column needs none of the handling below, including the
                    // drop-down commit at the end.
                    return;
                }
                else if (m_mapMultiValuedColumns.ContainsKey(e.Cell.Column.Key))
                {
                    // SetValue further down raises CellChange again. This flag stops that nested
                    // call from autocompleting a second time.
                    if (m_bBlockEvent_ultraGrid_CellChange)
                        return;

                    // A trailing semicolon means the user has just finished a group and is
                    // starting the next one, so there is nothing to complete.
                    if (e.Cell.Text.Trim().EndsWith(";")) return;
    
                    string origCellText = e.Cell.Text;

                    // RemoveEmptyEntries drops the blanks between doubled semicolons, so the last
                    // array element is the last non-empty group typed.
                    string[] existingGroups = e.Cell.Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    string lastGroupEntered = string.Empty;
                    if (existingGroups != null && existingGroups.Length > 0)
                        lastGroupEntered = existingGroups[existingGroups.Length - 1];

                    if (String.IsNullOrEmpty(lastGroupEntered))
                        return;

                    // Finds the first known value for this column that starts with the typed
                    // fragment, ignoring case. Find returns null when there is no match.
                    string matchedGroup = m_mapMultiValuedColumns[e.Cell.Column.Key].Find(delegate(string str)
                    {
                        return str.StartsWith(lastGroupEntered, StringComparison.CurrentCultureIgnoreCase);
                    });

                    // Turns off the three handlers before the programmatic SetValue, so that the
                    // completion is not treated as a user edit. They are all switched back on once
                    // the selection is set.
                    m_bBlockEvent_ultraGrid_CellChange = true;
                    m_bRaiseEvent_ultraGrid_BeforeCellUpdate = false;
                    m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                    // Records the caret position (the length typed so far) before the text is
                    // extended, so the appended completion can be selected.
                    int indexInserted = e.Cell.Text.Length;

                    if (matchedGroup != null)
                        e.Cell.SetValue(origCellText.TrimEnd(lastGroupEntered.ToCharArray()) + matchedGroup, false);

                    e.Cell.SelStart = indexInserted;
                    e.Cell.SelLength = e.Cell.Text.Length - indexInserted;
                    m_bBlockEvent_ultraGrid_CellChange = false;
                    m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
                    m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                }

                // A drop-down list cell is complete as soon as a value is picked, so the row is
                // committed straight away instead of waiting for the row to be left.
                if (e.Cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
                {
                    e.Cell.Row.Update();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blanks the cycle-time and peak-width boxes while the active row changes.
        /// ultraGrid_AfterRowActivate then fills them in again for the new row.
        /// </summary>
        private void ultraGrid_BeforeRowDeactivate(object sender, CancelEventArgs e)
        {
            txtFragFineCycleTime.Text = "";
            txtFragCycleTime.Text = "";
            txtProductScanCycleTime.Text = "";
            txtCECycleTime.Text = "";
            txtRecommendedPeakWidth.Text = "";
        }

        private void ultraGrid_AfterRowActivate(object sender, EventArgs e)
        {
            CalculateCycleTimes();
        }

        private void ultraGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // The Clear items are only re-evaluated while no optimization is running, which leaves
            // the menu state set by a running process alone.
            if (OptimatorStatus == Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE)
            {
                RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR);
                RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_CE);
                RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR);
                RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_RESULT);
            }
        }

        /// <summary>
        /// Invalidates the cell being left so that it is redrawn without its edit-mode look.
        /// </summary>
        private void ultraGrid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            try
            {
                UltraGridCell activeCell = ultraGrid.ActiveCell;
                if (activeCell != null)
                    activeCell.GetUIElement().Invalidate(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Before the MethodName drop-down opens, hides entries that should not be offered for this
        /// row. It hides methods already used by sibling rows, "Unknown Method", entries that
        /// repeat an earlier method ID, and entries with blank names.
        /// </summary>
        private void ultraGrid_BeforeCellListDropDown(object sender, CancelableCellEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "MethodName")
                {
                    #region get already filled parent information, so that we will avoid duplicates

                    // Siblings are the other method rows under the same compound.
                    RowsCollection siblingRows = e.Cell.Row.ParentCollection;
                    List<string> lstMethods = new List<string>();
                    string methodName = "";
                    if (siblingRows != null)
                    {
                        foreach (UltraGridRow row in siblingRows)
                        {
                            //Skip current row
                            if (row == e.Cell.Row)
                                continue;

                            // A sibling's method only counts as taken when this row or that
                            // sibling has child rows. So two rows without children can still pick
                            // the same method.
                            if (e.Cell.Row.HasChild() || row.HasChild())
                            {
                                methodName = row.Cells["MethodName"].Text;

                                if (!lstMethods.Contains(methodName))
                                {
                                    lstMethods.Add(methodName);
                                }
                            }
                        }
                    }
                    #endregion

                    // Resets the Hidden state of every drop-down row on each opening, so methods
                    // that were freed since the last opening become visible again.
                    foreach (UltraGridRow row in m_dropdownForTableMethod.Rows)
                    {
                        methodName = row.Cells["MethodName"].Text;
                        if (lstMethods.Contains(methodName) || methodName == "Unknown Method")
                        {
                            row.Hidden = true;
                        }
                        else
                        {
                            row.Hidden = false;
                        }
                    }

                    //Hide duplicate and empty methods in the dropdown
                    {
                        int count = m_dropdownForTableMethod.Rows.Count;
                        // Pairwise pass: a still-visible row j is hidden when an earlier row i has
                        // the same method ID, whether or not row i is hidden, or when row j's name
                        // is blank. Example: with IDs A, B, A in that order, only the third row is
                        // hidden. Row 0 is never hidden by this pass.
                        for (int i = 0; i < count; i++)
                        {
                            for (int j = i + 1; j < count; j++)
                            {
                                if (m_dropdownForTableMethod.Rows[j].Hidden == false)
                                {
                                    if ((m_dropdownForTableMethod.Rows[j].Cells[OPTCMPINFO_METHODID].Text
                                        == m_dropdownForTableMethod.Rows[i].Cells[OPTCMPINFO_METHODID].Text)
                                        || (string.IsNullOrEmpty(m_dropdownForTableMethod.Rows[j].Cells["MethodName"].Text.Trim())))
                                    {
                                        m_dropdownForTableMethod.Rows[j].Hidden = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs before a cell value is committed. For compound-name and descriptive columns it asks
        /// the user to confirm changing data for a compound that is already in the database;
        /// answering No cancels the change.
        /// </summary>
        private void ultraGrid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            try
            {
                if (!m_bRaiseEvent_ultraGrid_BeforeCellUpdate)
                    return;

                // Keeps the pre-edit compound name in the cell's Tag. AfterCellUpdate reads it to
                // update the name-to-row-index dictionary. This happens before the edit-mode
                // check, so programmatic changes record the old name as well.
                if (e.Cell.Column.Key == OPTCMPINFO_COMPOUND_NAME)
                    e.Cell.Tag = e.Cell.Value;
                //If we are not in edit mode we should not do anything
                if (!e.Cell.IsInEditMode)
                    return;

                switch (e.Cell.Column.Key)
                {
                    case OPTCMPINFO_COMPOUND_NAME:
                        {
                            // Before the update, Cell.Value still holds the old name. The lookup
                            // therefore checks whether the compound being renamed already exists
                            // in the database.
                            string compoundID = m_compoundInfo.GetCompoundIDFromDatabase(e.Cell.Value.ToString());
                            if (!string.IsNullOrEmpty(compoundID))
                            {
                                DataRowView drv = (DataRowView)e.Cell.Row.ListObject;
                            
                                // Rows added in this session have never been saved, so they are
                                // edited without a prompt.
                                if (drv.Row.RowState != DataRowState.Added)
                                {
                                    if (DialogResult.Yes != MessageBox.Show(Properties.Resource.MSG_CHANGECMPDINFO_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                    {
                                        e.Cancel = true;
                                    }
                                }
                            }
                            break;
                        }
                    case OPTCMPINFO_FORMULA:
                    case OPTCMPINFO_MASS:
                    case "CASNumber":
                    case "MolecularWeight":
                    case "ChemSpider":
                    case "IUPAC Name":
                    case "Agilent ID":
                        {
                            // For descriptive columns, the database is searched by the row's
                            // current compound name instead of the cell being edited.
                            string compoundID = m_compoundInfo.GetCompoundIDFromDatabase(e.Cell.Row.Cells[OPTCMPINFO_COMPOUND_NAME].Text.Trim());
                            if (!string.IsNullOrEmpty(compoundID))
                            {
                                DataRowView drv = (DataRowView)e.Cell.Row.ListObject;
                                if (drv.Row.RowState != DataRowState.Added)
                                {
                                    if (DialogResult.Yes != MessageBox.Show(Properties.Resource.MSG_CHANGECMPDINFO_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                    {
                                        e.Cancel = true;
                                    }
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Before rows are deleted, removes each top-band row's index from the list kept under its
        /// lower-cased compound name. The loop runs from the last row to the first. Rows in child
        /// bands are not tracked in the dictionary.
        /// </summary>
        private void ultraGrid_BeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            UltraGridRow row = null;
            for (int i = e.Rows.Length - 1; i >= 0; i--)
            {
                row = e.Rows[i];
                if (row.Band.Index == 0)
                {
                    string compoundName = row.Cells[OPTCMPINFO_COMPOUND_NAME].Text.ToLower();
                    if (this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName) && m_mapCompNameVsGridRowIndexes[compoundName].Contains(row.Index))
                        this.m_mapCompNameVsGridRowIndexes[compoundName].Remove(row.Index);
                }
            }
        }

        /// <summary>
        /// Runs after a value is committed. It first rounds numeric columns, then cleans
        /// multi-valued columns, then pushes the change to related rows and revalidates them
        /// according to the band the edited cell is in.
        /// </summary>
        private void ultraGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Columns in m_columnsValueRounded use the global mass precision. Columns in
                // m_mapColumnRounded use their own number of decimal places, which the map holds.
                // When rounding changes the value, the rounded value is written back and the
                // handler returns. That write raises this handler again, and on that pass the
                // value is already rounded, so processing goes on. Example: at 2 places, 1.005
                // becomes 1.01 (midpoint away from zero) and the handler runs a second time.
                if (m_columnsValueRounded.Contains(e.Cell.Column.Key))
                {
                    decimal value = 0;
                    decimal roundedValue = 0;
                    if (decimal.TryParse(e.Cell.Value.ToString(), out value))
                    {
                        roundedValue = value;
                        value = Math.Round(value, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                        if (value != roundedValue)
                        {
                            e.Cell.Value = value;
                            return;
                        }
                    }
                }
                else if (m_mapColumnRounded.ContainsKey(e.Cell.Column.Key))
                {
                    decimal value = 0;
                    decimal roundedValue = 0;
                    if (decimal.TryParse(e.Cell.Value.ToString(), out value))
                    {
                        roundedValue = value;
                        value = Math.Round(value, m_mapColumnRounded[e.Cell.Column.Key], MidpointRounding.AwayFromZero);
                        if (value != roundedValue)
                        {
                            e.Cell.Value = value;
                            return;
                        }
                    }
                }
                
                string rowID = e.Cell.Row.Cells["RowID"].Text;
                string compoundID = e.Cell.Row.Cells[OPTCMPINFO_COMPOUNDID].Text;

                string keyCell = e.Cell.Column.Key;
                BAND iBandIndex = (BAND)e.Cell.Band.Index;

                // This check comes after rounding, so values are still rounded while propagation
                // is switched off.
                if (!m_bRaiseEvent_ultraGridAfterCellUpdate)
                    return;

                // Multi-valued cells are cleaned only when the user typed the value, not when code
                // set it.
                if (m_mapMultiValuedColumns.ContainsKey(keyCell))
                {
                    if (!e.Cell.IsInEditMode) return;

                    // Both update handlers are switched off because the cleaned value is written
                    // back below. They are switched on again even when the cleanup throws.
                    m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                    m_bRaiseEvent_ultraGrid_BeforeCellUpdate = false;
                    try
                    {
                        string[] existingGroups = e.Cell.Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        StringBuilder sb = new StringBuilder("");
                        List<string> validGroups = new List<string>();
                        // Trims each group and drops blanks and repeated groups (as judged by
                        // SharedGlobals.IsListContainsValue), keeping the first occurrence.
                        // Example: "a; b;;a;" becomes "a;b;", and the final Trim removes the
                        // trailing semicolon, giving "a;b".
                        for (int i = 0; i < existingGroups.Length; i++)
                        {
                            string str = existingGroups[i].Trim();
                            if (!String.IsNullOrEmpty(str) && !SharedGlobals.IsListContainsValue(ref validGroups, str, true))
                            {
                                validGroups.Add(str);
                                sb.Append(str);
                                sb.Append(";");
                            }
                        }

                        e.Cell.Value = sb.ToString().Trim(";".ToCharArray());
                    }
                    catch (Exception)
                    {
                    }

                    m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                    m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
                }

                switch (iBandIndex)
                {
                    #region case BAND.BAND_0:
                    case BAND.BAND_0:
                        {
                            UltraGridRow parentRow = e.Cell.Row;
                            switch (keyCell)
                            {
                                case OPTCMPINFO_COMPOUNDID:
                                    {
                                        #region CompoundId
                                        
                                        // Propagation is off while the new ID is pushed into the
                                        // row, so the cell changes that
                                        // ChangeCompoundIdOfCompoundGridRow makes do not come back
                                        // through this handler.
                                        m_bRaiseEvent_ultraGridAfterCellUpdate = false;

                                        UltraGridRow gridRow = e.Cell.Row;
                                        ChangeCompoundIdOfCompoundGridRow(ref gridRow, e.Cell.Row.Cells[OPTCMPINFO_COMPOUNDID].Value);

                                        m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                                        #endregion
                                        break;
                                    }
                                case OPTCMPINFO_COMPOUND_NAME:
                                    {
                                        #region Compound Name
                                        
                                        // Fills the row's other compound fields from the compound
                                        // database for the new name, writing directly into the
                                        // bound DataRowView.
                                        DataRowView drv = (DataRowView)e.Cell.Row.ListObject;
                                        m_compoundInfo.AutoFillCompoundInfo(ref drv);

                                        m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                            
                                        UltraGridRow gridRow = e.Cell.Row;

                                        // A renamed compound is given a fresh GUID. The GUID is
                                        // pushed to the row's dependents and then stored in the ID
                                        // cell, all with propagation off.
                                        string newID = System.Guid.NewGuid().ToString();
                                        ChangeCompoundIdOfCompoundGridRow(ref gridRow, newID);
                                        gridRow.Cells[OPTCMPINFO_COMPOUNDID].Value = newID;
                            
                                        m_bRaiseEvent_ultraGridAfterCellUpdate = true;

                                        // Commits the row before its children are revalidated, so
                                        // the checks see the new name and ID.
                                        e.Cell.Row.Update();

                                        if (e.Cell.Row.HasChild())
                                        {
                                            List<UltraGridRow> childRows = new List<UltraGridRow>();
                                            SharedGlobals.GetChildRows(e.Cell.Row, ref childRows);
                                
                                            UltraGridRow childRow = null;
                                            // Revalidates every descendant row, going from the
                                            // last row back to the first.
                                            for (int i = childRows.Count - 1; i >= 0; i--)
                                            {
                                                childRow = childRows[i];
                                                ValidateCompoundTableRow(ref childRow, (BAND)childRow.Band.Index);
                                            }
                                        }

                                        #region Dictionary
                                        string oldCompoundName = "";
                                        string newCompoundName = "";
                                        if (e.Cell.Tag != null)
                                            oldCompoundName = e.Cell.Tag.ToString().ToLower();
                                        newCompoundName = e.Cell.Text.ToLower();

                                        // Moves this row's index from the old name's list to the
                                        // new name's list. Both names are lower-cased, so the
                                        // dictionary ignores case.
                                        ResetDictCompNameVsGridRowIndexes(newCompoundName, oldCompoundName, e.Cell.Row.Index);

                                        // Revalidates the rows of both names. Rows that shared a
                                        // name with this row, or now share one, may have changed
                                        // validity.
                                        ValidateCompoundGridRow(oldCompoundName);
                                        ValidateCompoundGridRow(newCompoundName);
                                        #endregion


                                        #endregion
                                        break;
                                    }
                                case OPTCMPINFO_FORMULA:
                                    {
                                        #region Formula
                                        // A blank formula leaves the mass as it is. A formula that
                                        // is present is used to fill the mass cell.
                                        if (!string.IsNullOrEmpty(e.Cell.Row.Cells[OPTCMPINFO_FORMULA].Text.Trim()))
                                        {
                                            UltraGridCell massCell = e.Cell.Row.Cells[OPTCMPINFO_MASS];
                                            AutoFillMassCell(e.Cell, massCell);
                                            // Makes sure propagation is switched on again after
                                            // the mass cell has been filled.
                                            m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                                        }
                                        ValidateCompoundGridRow(ref parentRow, (long)VALIDATION_COMPOUNDROW.NOMINAL_MASS);
                                        ValidateCompoundGridRow(ref parentRow, (long)VALIDATION_COMPOUNDROW.FORMULA);
                                        break;
                                        #endregion
                                    }
                                case OPTCMPINFO_MASS:
                                    {
                                        #region mass
                                        // When the typed mass does not pass the formula check, the
                                        // formula is cleared, so the row does not keep a formula
                                        // that disagrees with its mass. A mass of "-1" is exempt
                                        // from this.
                                        if (!ValidateCompoundGridRow(ref parentRow, (long)VALIDATION_COMPOUNDROW.FORMULA)
                                            && e.Cell.Text != "-1")
                                        {
                                            parentRow.Cells[OPTCMPINFO_FORMULA].Value = "";
                                            m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                                        }
                                        break;
                                        #endregion
                                    }
                                case OPTCMPINFO_VIALNUMBER:
                                    {
                                        #region Vialnumber
                                        ValidateCompoundGridRow(ref parentRow, (long)VALIDATION_COMPOUNDROW.VIAL_NUMBER);
                                        break;
                                        #endregion
                                    }
                            }
                            // Group, vial, formula and mass are shared by all rows of the same
                            // compound. AutoChangeAllCompoundField copies the new value to those
                            // rows.
                            if (keyCell == "GroupName" ||
                                keyCell == OPTCMPINFO_VIALNUMBER ||
                                keyCell == OPTCMPINFO_FORMULA ||
                                keyCell == OPTCMPINFO_MASS)
                            {
                                string compoundName = e.Cell.Row.Cells[OPTCMPINFO_COMPOUND_NAME].Text;
                                AutoChangeAllCompoundField(compoundName, keyCell, e.Cell.Value);
                            }
                            break;
                        }
                    #endregion
                    #region case BAND.BAND_1:
                    case BAND.BAND_1:
                        {
                            if (keyCell == "MethodName")
                            {
                                #region Method name
                                UltraGridRow methodGridRow = e.Cell.Row;
                                // Copies polarity, ion source, method ID and project name from the
                                // drop-down row just picked. SetValue with false is used for the
                                // ID and the project name.
                                methodGridRow.Cells["Polarity"].Value = m_dropdownForTableMethod.ActiveRow.Cells["Polarity"].Value;
                                methodGridRow.Cells["IonSource"].Value = m_dropdownForTableMethod.ActiveRow.Cells["IonSource"].Value;
                                methodGridRow.Cells[OPTCMPINFO_METHODID].SetValue(m_dropdownForTableMethod.ActiveRow.Cells[OPTCMPINFO_METHODID].Value, false);
                                methodGridRow.Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].SetValue(m_dropdownForTableMethod.ActiveRow.Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].Value, false);
                                CalculateCycleTimes();
                                #endregion
                            }

                            // A changed method ID is pushed into the row's dependents with
                            // propagation switched off, so those writes do not come back here.
                            if (keyCell == OPTCMPINFO_METHODID)
                            {
                                #region Method name
                                m_bRaiseEvent_ultraGridAfterCellUpdate = false;

                                UltraGridRow methodGridRow = e.Cell.Row;
                                ChangeProjectMethodIdOfMethodGridRow(ref methodGridRow, e.Cell.Value);

                                m_bRaiseEvent_ultraGridAfterCellUpdate = true;

                                #endregion
                            }

                            // A method change can affect duplicate checks among sibling method
                            // rows, so every row in the same collection is revalidated, from the
                            // last to the first.
                            if (keyCell == OPTCMPINFO_METHODID || keyCell == "MethodName")
                            {
                                UltraGridRow compoundRow = null;
                                for (int i = e.Cell.Row.ParentCollection.Count - 1; i >= 0; i--)
                                {
                                    compoundRow = e.Cell.Row.ParentCollection[i];
                                    ValidateCompoundTableRow(ref compoundRow, BAND.BAND_1);
                                }
                            }
                            break;
                        }
                    #endregion
                    #region case BAND.BAND_2:
                    case BAND.BAND_2:
                        {
                            UltraGridRow precRow = e.Cell.Row;
                            if (keyCell == OPTCMPINFO_PRECURSORION)
                            {
                                #region Precursor ion
                                // With propagation off, the new precursor value is applied across
                                // the row, then the row is committed before its children are
                                // revalidated.
                                m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                                object precursorValueAfterEdit = e.Cell.Value;

                                ChangePrecursorIonOfPrecGridRow(ref precRow, precursorValueAfterEdit);

                                m_bRaiseEvent_ultraGridAfterCellUpdate = true;

                                e.Cell.Row.Update();

                                #endregion

                                #region Change Fragment of Child rows
                                if (e.Cell.Row.HasChild())
                                {
                                    List<UltraGridRow> childRows = new List<UltraGridRow>();
                                    SharedGlobals.GetChildRows(e.Cell.Row, ref childRows);

                                    UltraGridRow childRow = null;
                                    for (int i = childRows.Count - 1; i >= 0; i--)
                                    {
                                        childRow = childRows[i];
                                        ValidateCompoundTableRow(ref childRow, (BAND)childRow.Band.Index);
                                    }

                                }
                                #endregion
                            }
                            // Precursor, fragmentor and abundance values are checked against the
                            // sibling precursor rows, so every row in the collection is
                            // revalidated.
                            if (keyCell == OPTCMPINFO_PRECURSORION || keyCell == OPTCMPINFO_FRAGMENTOR ||
                                keyCell == OPTCMPINFO_ABUNDANCE)
                            {
                                UltraGridRow compoundRow = null;
                                for (int i = e.Cell.Row.ParentCollection.Count - 1; i >= 0; i--)
                                {
                                    compoundRow = e.Cell.Row.ParentCollection[i];
                                    ValidateCompoundTableRow(ref compoundRow, BAND.BAND_2);
                                }
                            }
                            break;
                        }
                    #endregion
                    #region case BAND.BAND_3:
                    // Any edit in the deepest band revalidates all of its sibling rows.
                    case BAND.BAND_3:
                        {
                            UltraGridRow compoundRow = null;
                            for (int i = e.Cell.Row.ParentCollection.Count - 1; i >= 0; i--)
                            {
                                compoundRow = e.Cell.Row.ParentCollection[i];
                                ValidateCompoundTableRow(ref compoundRow, BAND.BAND_3);
                            }

                            break;
                        }
                    #endregion
                }
            }
            catch (Exception exp)
            {
                // Errors are written to the console, and the grid keeps its current state.
                Console.WriteLine(exp.Message);
            }
        }

        /// <summary>
        /// When a MethodName cell in the method band becomes active in edit mode, sending F4 opens
        /// its drop-down list straight away.
        /// </summary>
        private void ultraGrid_AfterCellActivate(object sender, EventArgs e)
        {
            try
            {
                UltraGridCell activeCell = ultraGrid.ActiveCell;
                if (activeCell != null && activeCell.Band.Index == (int)BAND.BAND_1)
                {
                    if (activeCell.Column.Key == "MethodName" && activeCell.IsInEditMode)
                        System.Windows.Forms.SendKeys.Send("{F4}");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancels the grid's own error message. For a failed paste, the affected cells are
        /// reverted to their earlier values.
        /// </summary>
        private void ultraGrid_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
        {
            try
            {
                e.Cancel = true;

                if (e.MultiCellOperationErrorInfo != null)
                {
                    if (e.MultiCellOperationErrorInfo.Operation == MultiCellOperation.Paste)
                    {
                        e.MultiCellOperationErrorInfo.Action = Infragistics.Win.UltraWinGrid.MultiCellOperationErrorInfo.ErrorAction.Revert;
                        return;
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("Exception in OptimatorUI.ultraGrid_Error(): " + exc.Message);
            }
            // Cancels the error again here so that the grid's message stays suppressed even when
            // the block above throws.
            e.Cancel = true;
        }
        private void ultraGrid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            //Always enter edit mode when double click table cell.
            ultraGrid.PerformAction(UltraGridAction.EnterEditMode);
        }
        private void ultraGrid_AfterRowInsert(object sender, RowEventArgs e)
        {
        }

        /// <summary>
        /// Sorting changes the row indexes, so the compound-name-to-row-index dictionary is rebuilt
        /// from scratch.
        /// </summary>
        private void ultraGrid_AfterSortChange(object sender, BandEventArgs e)
        {
            ResetDictCompNameVsGridRowIndexes();
        }

        private void ultraGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
        }
        /// <summary>
        /// Delete removes selected rows. A Delete with only cells selected is swallowed, so cell
        /// contents are not cleared. Tab from the last visible column of the last row adds a new
        /// row.
        /// </summary>
        private void ultraGridMultipleMethod_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Delete)
                {
                    if (ultraGridMultipleMethod.Selected.Rows.Count > 0)
                    {
                        DeleteMultipleMethodTableRows();
                        e.SuppressKeyPress = true;
                    }
                    if (ultraGridMultipleMethod.Selected.Cells.Count > 0)
                    {
                        e.SuppressKeyPress = true;
                    }
                }

                //Add new row in the End by key.
                UltraGridCell activeCell = ultraGridMultipleMethod.ActiveCell;
                if (activeCell == null)
                    return;
                if (e.KeyCode == Keys.Tab && e.Shift == false)
                {
                    try
                    {
                        // Finds the highest header VisiblePosition among visible columns in band
                        // 0, which marks the right-most column the user can reach.
                        int lastVisiblePosition = 0;
                        ColumnsCollection columns = ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns;
                        for (int i = columns.Count - 1; i >= 0; i--)
                        {
                            if (!columns[i].Hidden && columns[i].Header.VisiblePosition > lastVisiblePosition)
                                lastVisiblePosition = columns[i].Header.VisiblePosition;
                        }

                        // A new row is only added from the last row's right-most visible cell. The
                        // key press is suppressed so that focus does not move past the new row.
                        if (activeCell.Row.Index == ultraGridMultipleMethod.Rows.Count - 1
                            && activeCell.Column.Header.VisiblePosition == lastVisiblePosition)
                        {
                            AddNewRowToMultipleMethodTable();
                            e.SuppressKeyPress = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Enter is turned into Tab, so Enter moves to the next cell. Typing a printable character
        /// into a cell that is not being edited starts editing with that character.
        /// </summary>
        private void ultraGridMultipleMethod_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {

                    System.Windows.Forms.SendKeys.Send("{TAB}");
                    return;
                }
                UltraGridCell activeCell = ultraGridMultipleMethod.ActiveCell;

                if (activeCell.Column.Key == "MethodName")
                {
                    // MethodName values must not contain '|', so that key is swallowed.
                    if (e.KeyChar == '|')
                    {
                        //don't allow typing of '|' for MethodName column
                        e.Handled = true;
                        return;
                    }
                }
                if (activeCell != null && !activeCell.IsInEditMode && activeCell.CanEnterEditMode && !char.IsControl(e.KeyChar))
                {
                    //Allow text entry to enter edit mode automatically, and then clear select text 
                    //in order to use the typed character as the replacement text.
                    ultraGridMultipleMethod.PerformAction(UltraGridAction.EnterEditMode);
                    // Checks that the same cell is still active and did enter edit mode before its
                    // editor is used.
                    if (ultraGridMultipleMethod.ActiveCell == activeCell && activeCell.IsInEditMode)
                    {
                        Infragistics.Win.EmbeddableEditorBase activeEditor = ultraGridMultipleMethod.ActiveCell.EditorResolved;

                        if (activeEditor.SupportsSelectableText)
                        {
                            // Selects all the text so that the typed character replaces the old
                            // value.
                            activeEditor.SelectionStart = 0;
                            activeEditor.SelectionLength = activeEditor.TextLength;

                            // for editors with EditMask, don't actually replace the text
                            if (activeEditor is Infragistics.Win.EditorWithMask)
                            {
                                // A masked editor is only cleared, and e.Handled stays false. The
                                // keystroke then goes on to the editor, which places it according
                                // to the mask.
                                activeEditor.SelectedText = string.Empty;
                            }
                            else
                            {
                                activeEditor.SelectedText = e.KeyChar.ToString();
                                e.Handled = true;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// In edit mode, Up and Down move to the cell above or below. The Apps key opens the grid's
        /// context menu at the centre of the first selected cell.
        /// </summary>
        private void ultraGridMultipleMethod_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                UltraGridCell activeCell = ultraGridMultipleMethod.ActiveCell;
                if (e.KeyCode == Keys.Up && activeCell != null && activeCell.IsInEditMode)
                {
                    ultraGridMultipleMethod.PerformAction(UltraGridAction.AboveCell);
                }
                if (e.KeyCode == Keys.Down && activeCell != null && activeCell.IsInEditMode)
                {
                    ultraGridMultipleMethod.PerformAction(UltraGridAction.BelowCell);
                }

                if (e.KeyValue == (int)Keys.Apps && ultraGridMultipleMethod.Selected.Cells.Count > 0)
                {
                    //User press the context menu key, display right-click menu

                    UltraGridCell selectedCell = ultraGridMultipleMethod.Selected.Cells[0];
                    Infragistics.Win.UIElement uiElement = selectedCell.GetUIElement();
                    m_contextmenuGrid.Show(ultraGridMultipleMethod, new Point(uiElement.Rect.Left + (uiElement.Rect.Width / 2), uiElement.Rect.Top + (uiElement.Rect.Height / 2)));
                }

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The cell button opens the acquisition-method chooser at m_voyagerMethodHome and allows
        /// one selection only. A cancelled dialog leaves the cell unchanged.
        /// </summary>
        private void ultraGridMultipleMethod_ClickCellButton(object sender, CellEventArgs e)
        {
            try
            {
                m_AcqMethodSelectionDialog.DialogTitle = Properties.Resource.SELECT_METHOD;
                m_AcqMethodSelectionDialog.InitialDirectory = m_voyagerMethodHome;
                m_AcqMethodSelectionDialog.AllowMultiSelect = false;

                if(m_AcqMethodSelectionDialog.ShowDialog())
                {
                    string selectedMethod = m_AcqMethodSelectionDialog.SelectedFilePaths[0].Trim();
                    // Writes the chosen path and refires InitializeRow so that the row's look is
                    // refreshed. Sending END then moves the caret to the end of the long path.
                    e.Cell.SetValue(selectedMethod,false);
                    e.Cell.Row.Refresh(RefreshRow.FireInitializeRow);
                    System.Windows.Forms.SendKeys.Send("{END}");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Double-clicking any cell of the method table starts editing it.
        /// </summary>
        private void ultraGridMultipleMethod_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            //Always enter edit mode when double click table cell.
            ultraGridMultipleMethod.PerformAction(UltraGridAction.EnterEditMode);
        }
        #endregion

    }
}

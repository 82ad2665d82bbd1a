/*
 * Drives the editing behavior of the main compound grid. Context-menu handlers gather the selected
 * cells of one multi-valued column and pass them to AssignValues, together with that column's list
 * of known values from m_mapMultiValuedColumns. AssignValues shows a tri-state check list and
 * rewrites each cell's semicolon-separated text. ShowHideColumns lets the user choose the visible
 * columns for the summary or compound view and saves the choice to the settings. The key and mouse
 * handlers add value cycling, numeric input filtering, Enter-as-Tab, new rows from the last cell,
 * and right-click selection before the context menu opens; around programmatic writes they set the
 * shared flags m_bBlockEvent_ultraGrid_CellChange and m_bRaiseEvent_ultraGridAfterCellUpdate so
 * the grid's update handlers stand aside.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {

        #region Context Menu & Column Support

        /// <summary>
        /// Opens the value chooser for the Synonym column. It runs only when the first selected row
        /// or the first selected cell belongs to the compound band. Selected cells take precedence
        /// over selected rows and are passed as they are, whatever column they sit in; with only
        /// rows selected, each row's Synonym cell is taken. Both loops walk the selection from its
        /// end, so listCells is in reverse order, which AssignValues accepts because it pairs
        /// values with cells by index. Any exception is caught and discarded.
        /// </summary>
        private void contextmenuGrid_Assign_Synonym_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_COMPOUND) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_COMPOUND))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["Synonym"]);
                        }
                    }

                    // The column's list of known values is passed as it is; AssignValues reads it
                    // to offer entries in the dialog that no selected cell holds yet.
                    List<string> listAvailable = m_mapMultiValuedColumns["Synonym"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Same flow as the Synonym handler, applied to the ChemicalClass column and its list of
        /// known values.
        /// </summary>
        private void contextmenuGrid_Assign_ChemicalClass_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_COMPOUND) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_COMPOUND))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["ChemicalClass"]);
                        }
                    }

                    List<string> listAvailable = m_mapMultiValuedColumns["ChemicalClass"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Same flow for the UserDefinedList column. The key used to pick each row's cell and the
        /// key into m_mapMultiValuedColumns name the same column and must stay in step.
        /// </summary>
        private void contextmenuGrid_Assign_UserDefinedList_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_COMPOUND) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_COMPOUND))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["UserDefinedList"]);
                        }
                    }

                    List<string> listAvailable = m_mapMultiValuedColumns["UserDefinedList"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Same flow for the TradeName column; the cell and list key is TradeName, singular, unlike
        /// the handler's name.
        /// </summary>
        private void contextmenuGrid_Assign_TradeNames_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_COMPOUND) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_COMPOUND))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["TradeName"]);
                        }
                    }

                    List<string> listAvailable = m_mapMultiValuedColumns["TradeName"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Same flow for the OtherNames column.
        /// </summary>
        private void contextmenuGrid_Assign_OtherNames_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_COMPOUND) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_COMPOUND))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["OtherNames"]);
                        }
                    }

                    List<string> listAvailable = m_mapMultiValuedColumns["OtherNames"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Same flow for the RegMethod column, except that the selection must lie in the method
        /// band rather than the compound band, because the RegMethod cells are taken from
        /// method-band rows.
        /// </summary>
        private void contextmenuGrid_Assign_RegMethods_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == (int)BAND_METHOD) ||
                    (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == (int)BAND_METHOD))
                {
                    List<UltraGridCell> listCells = new List<UltraGridCell>();
                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Cells.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Cells[n]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int n = ultraGrid.Selected.Rows.Count - 1; n >= 0; n--)
                        {
                            listCells.Add((UltraGridCell)ultraGrid.Selected.Rows[n].Cells["RegMethod"]);
                        }
                    }

                    List<string> listAvailable = m_mapMultiValuedColumns["RegMethod"];
                    AssignValues(listCells, ref listAvailable);
                }
            }
            catch (Exception)
            { }
        }

        #endregion

        #region Column Chooser - Common
        /// <summary>
        /// Lets the user pick the visible columns, but only while the compound tab is selected. The
        /// summary checkbox decides which table and which stored list change. When
        /// SelectGridColumnsToBeShown returns false nothing changes; when it returns true, the new
        /// list replaces the field, is saved to the settings as a comma-separated string, and is
        /// applied to the grid. Exceptions are swallowed.
        /// </summary>
        private void ShowHideColumns()
        {
            try
            {
                if (ultraTabCtrl.Tabs[OptimatorUI.TAB_COMPOUND_KEY].Selected == true)
                {
                    List<string> colsFinal;
                    if (ckSummaryView.Checked)
                    {
                        if (SelectGridColumnsToBeShown(GRIDTABLE.SUMMARY_TABLE, out colsFinal))
                        {
                            // When the instrument model string contains "6490" and the fragmentor
                            // column was visible before, it is appended to the new list so it
                            // stays shown. The test reads the old field, so it must run before the
                            // field is replaced.
                            if (m_instrumentModel.Contains("6490") && m_arrGridColumnVisibleSummaryTable.Contains(OPTCMPINFO_FRAGMENTOR))
                            {
                                colsFinal.Add(OPTCMPINFO_FRAGMENTOR);
                            }
                            m_arrGridColumnVisibleSummaryTable = colsFinal;
                            // The setting is written before the grid is updated, so it is saved
                            // even if SetGridColumnVisible then throws.
                            SetOptSettings(OptimatorUI.XMLNODE_CONFIG_GRIDCOLUMNS_SHOW_SUMMARYVIEW, SharedGlobals.GetCharSeparatedString(m_arrGridColumnVisibleSummaryTable, ',', false));

                            SetGridColumnVisible(GRIDTABLE.SUMMARY_TABLE, m_arrGridColumnVisibleSummaryTable);
                        }
                    }
                    else
                    {
                        if (SelectGridColumnsToBeShown(GRIDTABLE.COMPOUND_TABLE, out colsFinal))
                        {
                            // Same rule for the compound table, checked against
                            // m_arrGridColumnVisible before it is overwritten.
                            if (m_instrumentModel.Contains("6490") && m_arrGridColumnVisible.Contains(OPTCMPINFO_FRAGMENTOR))
                            {
                                colsFinal.Add(OPTCMPINFO_FRAGMENTOR);
                            }
                            m_arrGridColumnVisible = colsFinal;
                            SetOptSettings(OptimatorUI.XMLNODE_CONFIG_GRIDCOLUMNS_SHOW, SharedGlobals.GetCharSeparatedString(m_arrGridColumnVisible, ',', false));

                            SetGridColumnVisible(GRIDTABLE.COMPOUND_TABLE, m_arrGridColumnVisible);
                        }
                    }
                }
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Builds a tri-state check list over every value found in the given cells plus the known
        /// values, shows it, and writes the user's choice back to every cell. Each value is counted
        /// by how many cells hold it: zero gives Unchecked, all cells gives Checked, and anything
        /// between gives Indeterminate. Cells are matched to their value lists by index, so
        /// listCells must not change while the dialog is open. With an empty listCells the title
        /// stays empty, every value shows Unchecked, and nothing is written.
        /// </summary>
        private void AssignValues(List<UltraGridCell> listCells, ref List<string> listAvailable)
        {
            try
            {
                string strTitle = string.Empty;
                if (listCells.Count > 0)
                {
                    // Only the first cell's column header caption fills the title format.
                    strTitle = string.Format(Properties.Resource.DLG_TEXT_ASSIGN_VALUES, listCells[0].Column.Header.Caption);
                }

                // Known values are seeded with count 0 so they appear in the dialog even when no
                // cell holds them. The comparer ignores case, so "Foo" and "foo" in the list
                // become one entry with the spelling met first; the list is walked from its end,
                // so the later one wins.
                Dictionary<string, int> mapValueCount = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int m = listAvailable.Count - 1; m >= 0; m--)
                {
                    if (mapValueCount.ContainsKey(listAvailable[m]) == false)
                    {
                        mapValueCount.Add(listAvailable[m], 0);
                    }
                }

                Dictionary<int, List<string>> mapListBySelectedCells = new Dictionary<int, List<string>>();
                // Each cell's text is split on ';' with empty entries dropped, and each entry is
                // trimmed. A value is counted at most once per cell, so a count equal to
                // listCells.Count means every cell holds it. Example: known list [A, C] and cells
                // "A; B", "b", "". Cells are walked from the last, so "b" is met before "B" and
                // keeps its spelling. Counts end as C 0, b 2 and A 1, so C shows Unchecked while A
                // and b show Indeterminate.
                for (int l = listCells.Count - 1; l >= 0; l--)
                {
                    string[] arrStrs = listCells[l].Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    List<string> listGroups = new List<string>();

                    // The per-cell list is registered before it is filled; it holds the cell's
                    // current values and is later edited in place according to the dialog's
                    // result.
                    mapListBySelectedCells.Add(l, listGroups);

                    if (arrStrs != null && arrStrs.Length > 0)
                    {
                        string strValue = string.Empty;

                        for (int n = arrStrs.Length - 1; n >= 0; n--)
                        {
                            strValue = arrStrs[n].Trim();
                            
                            if (SharedGlobals.IsListContainsValue(ref listGroups, strValue, true) == false)
                            {
                                listGroups.Add(strValue);

                                if (mapValueCount.ContainsKey(strValue))
                                {
                                    mapValueCount[strValue]++;
                                }
                                else
                                {
                                    mapValueCount.Add(strValue, 1);
                                }
                            }
                        }
                    }
                }


                Dictionary<string, CheckState> mapValuesFinal = new Dictionary<string, CheckState>();
                foreach (KeyValuePair<string, int> kvpair in mapValueCount)
                {
                    if (kvpair.Value == 0)
                    {
                        mapValuesFinal.Add(kvpair.Key, CheckState.Unchecked);
                    }
                    else if (kvpair.Value == listCells.Count)
                    {
                        mapValuesFinal.Add(kvpair.Key, CheckState.Checked);
                    }
                    else
                    {
                        mapValuesFinal.Add(kvpair.Key, CheckState.Indeterminate);
                    }
                }

                // The dialog opens at the context menu's position. Closing it with anything other
                // than OK returns without touching any cell.
                using (ValueSelectorListDlg dlgSynonyms = new ValueSelectorListDlg(mapValuesFinal, true))
                {
                    dlgSynonyms.Text = strTitle;
                    dlgSynonyms.Location = new Point(m_contextmenuGrid.Left, m_contextmenuGrid.Top);
                    if (DialogResult.OK != dlgSynonyms.ShowDialog())
                        return;

                    // Only values the user leaves Checked or Unchecked change cells; an
                    // Indeterminate value keeps each cell's own state, so cells that had it keep
                    // it and the others still lack it.
                    mapValuesFinal = dlgSynonyms.GetSelectionMade();

                    foreach (KeyValuePair<string, CheckState> kvpair in mapValuesFinal)
                    {
                        if (kvpair.Value == CheckState.Checked)
                        {
                            for (int t = listCells.Count - 1; t >= 0; t--)
                            {
                                // Checked adds the value to every cell that lacks it. Unchecked
                                // removes it from every cell. Values are compared ignoring case.
                                List<string> cellValues = mapListBySelectedCells[t];
                                if (SharedGlobals.IsListContainsValue(ref cellValues, kvpair.Key, true) == false)
                                {
                                    cellValues.Add(kvpair.Key);
                                }
                            }
                        }
                        else if (kvpair.Value == CheckState.Unchecked)
                        {
                            for (int t = listCells.Count - 1; t >= 0; t--)
                            {
                                mapListBySelectedCells[t].RemoveAll(delegate (string str)
                                { return string.Equals(str, kvpair.Key, StringComparison.OrdinalIgnoreCase); });
                            }
                        }
                    }

                    // Cell-change and after-update handling is held off while the values are
                    // written programmatically. It is turned back on after the loop, even when a
                    // write fails.
                    m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                    m_bBlockEvent_ultraGrid_CellChange = true;
                    try
                    {
                        for (int n = listCells.Count - 1; n >= 0; n--)
                        {
                            // Each cell gets its edited list joined with ';', and its row is
                            // committed right away so the bound data holds the new text.
                            listCells[n].SetValue(SharedGlobals.GetCharSeparatedString(mapListBySelectedCells[n], ';', true), false);
                            listCells[n].Row.Update();
                        }
                    }
                    finally
                    {
                        m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                        m_bBlockEvent_ultraGrid_CellChange = false;
                    }
                }
            }
            catch (Exception)
            { }
        }
        #endregion

        #region Grid Events & Support

        /// <summary>
        /// Handles keys in two stages. The first applies only while the active cell is being edited
        /// in a multi-valued column: Delete and Backspace set the cell-change block and end the
        /// whole handler, any other key clears that block, and Ctrl+Down or Ctrl+Up replaces the
        /// last typed segment with the next or previous known value. The second stage covers Delete
        /// outside edit mode, the key with value 93, Escape, and Tab on the last cell.
        /// </summary>
        private void ultraGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                UltraGridCell activeCell = ultraGrid.ActiveCell;
                try
                {
                    if (activeCell != null && activeCell.IsInEditMode && m_mapMultiValuedColumns.ContainsKey(activeCell.Column.Key))
                    {
                        string strKey = activeCell.Column.Key;

                        if ((e.KeyCode == Keys.Delete) || (e.KeyCode == Keys.Back))
                        {
                            m_bBlockEvent_ultraGrid_CellChange = true;
                            return;
                        }
                        else
                        {
                            m_bBlockEvent_ultraGrid_CellChange = false;
                        }
                        if (e.KeyCode != Keys.Alt && e.Modifiers == Keys.Control && e.KeyCode != Keys.Shift)
                        {
                            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                            {
                                e.Handled = true;
                                // Only the text after the last ';' is completed. Example with
                                // known values [Alpha, Beta, Gamma] and text "x;Be": the segment
                                // "Be" first matches Beta at index 1, Ctrl+Down picks Gamma, the
                                // text becomes "x;Gamma", and selection starts at 4 - 2 = 2,
                                // covering the inserted value. With no match IndexOf gives -1, so
                                // Ctrl+Down takes the first known value and Ctrl+Up leaves the
                                // text alone.
                                string[] arrStrs = activeCell.Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                string lastGroupEntered = string.Empty;
                                if (arrStrs != null && arrStrs.Length > 0)
                                {
                                    lastGroupEntered = arrStrs[arrStrs.Length - 1];
                                }
                                if (String.IsNullOrEmpty(lastGroupEntered))
                                {
                                    return;
                                }
                                string strAdd = m_mapMultiValuedColumns[strKey].Find(delegate (string str)
                                { return (str.StartsWith(lastGroupEntered, StringComparison.CurrentCultureIgnoreCase)); });
                                int count = m_mapMultiValuedColumns[strKey].IndexOf(strAdd);

                                // All three update flags are switched so the programmatic SetValue
                                // below is not handled as user editing; they are restored once the
                                // selection has been set.
                                m_bBlockEvent_ultraGrid_CellChange = true;
                                m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                                m_bRaiseEvent_ultraGrid_BeforeCellUpdate = false;

                                int selStart = activeCell.Text.Length - lastGroupEntered.Length;
                                if (e.KeyCode == Keys.Down && (count + 1) < m_mapMultiValuedColumns[strKey].Count)
                                {
                                    strAdd = m_mapMultiValuedColumns[strKey][count + 1];
                                }
                                else if (e.KeyCode == Keys.Up && (count - 1) >= 0)
                                {
                                    strAdd = m_mapMultiValuedColumns[strKey][count - 1];
                                }

                                if (strAdd != null)
                                {
                                    activeCell.SetValue(activeCell.Text.TrimEnd(lastGroupEntered.ToCharArray()) + strAdd, false);
                                }
                                activeCell.SelStart = selStart;
                                activeCell.SelLength = activeCell.Text.Length;

                                m_bBlockEvent_ultraGrid_CellChange = false;
                                m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                                m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
                            }
                        }
                    }
                }
                catch (Exception)
                { }
                // Delete outside edit mode is marked suppressed, so it goes no further than this
                // handler.
                if (e.KeyCode == Keys.Delete && activeCell.IsInEditMode == false)
                {
                    e.SuppressKeyPress = true;
                }

                // The active cell is read again for the remaining checks; without an active cell
                // they are skipped.
                UltraGridCell activeCellForOthers = ultraGrid.ActiveCell;
                if (activeCellForOthers == null)
                    return;

                // Key value 93 with a cell selected opens the grid's context menu, the same one a
                // right click shows, centered on the first selected cell.
                if (e.KeyValue == 93 && ultraGrid.Selected.Cells.Count > 0)
                {
                    UltraGridCell selectedCell = (UltraGridCell)ultraGrid.Selected.Cells[0];
                    UIElement uiEle = selectedCell.GetUIElement();
                    m_contextmenuGrid.Show(ultraGrid, new Point(uiEle.Rect.Left + (uiEle.Rect.Width / 2), uiEle.Rect.Top + (uiEle.Rect.Height / 2)));
                }

                // Escape leaves edit mode and ends the handler, except when the cell's own style
                // is Edit.
                if (e.KeyCode == Keys.Escape && activeCellForOthers.Style != ColumnStyle.Edit)
                {
                    ultraGrid.PerformAction(UltraGridAction.ExitEditMode);
                    e.SuppressKeyPress = true;
                    return;
                }
                else if (activeCellForOthers.IsInEditMode && e.KeyCode == Keys.Tab && e.Shift == false)
                {
                    try
                    {
                        // Finds the highest visible position among the band's non-hidden columns.
                        // A Tab on the last row at that position means the caret is in the final
                        // cell, so a new row is added through AddNewRowToCompoundTable(false) and
                        // the Tab itself is suppressed.
                        int maxVisiblePosition = 0;
                        for (int n = activeCellForOthers.Band.Columns.Count - 1; n >= 0; n--)
                        {
                            if (activeCellForOthers.Band.Columns[n].Hidden == false &&
                                (activeCellForOthers.Band.Columns[n].Header.VisiblePosition > maxVisiblePosition))
                            {
                                maxVisiblePosition = activeCellForOthers.Band.Columns[n].Header.VisiblePosition;
                            }
                        }
                        if (activeCellForOthers.Row.Index == activeCellForOthers.Row.ParentCollection.Count - 1 &&
                            activeCellForOthers.Column.Header.VisiblePosition == maxVisiblePosition)
                        {
                            // Add new row
                            AddNewRowToCompoundTable(false);

                            e.SuppressKeyPress = true;
                        }

                    }
                    catch (Exception)
                    {
                    }

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts after the grid has handled an arrow key, on whichever cell is then active. For Edit
        /// or Default style columns that are not DateTime, Up performs EnterEditModeLeft and Down
        /// performs EnterEditModeRight while the cell is in edit mode. Ctrl+Up and Ctrl+Down are
        /// left out; KeyDown uses those to cycle values in multi-valued columns.
        /// </summary>
        private void ultraGrid_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                UltraGridCell activeCell = ultraGrid.ActiveCell;
                if (activeCell == null)
                    return;

                if ((activeCell.Column.Style == ColumnStyle.Edit) || (activeCell.Column.Style == ColumnStyle.Default))
                {
                    if (e.Modifiers != Keys.Control)
                    {
                        if (e.KeyCode == Keys.Up)
                        {
                            if (activeCell != null &&
                                activeCell.IsInEditMode &&
                                activeCell.Column.DataType != typeof(DateTime))
                            {
                                ultraGrid.PerformAction(UltraGridAction.EnterEditModeLeft);
                            }
                        }
                    }
                }
                if ((activeCell.Column.Style == ColumnStyle.Edit) || (activeCell.Column.Style == ColumnStyle.Default))
                {
                    if (e.Modifiers != Keys.Control)
                    {
                        if (e.KeyCode == Keys.Down)
                        {
                            if (activeCell != null &&
                                activeCell.IsInEditMode &&
                                activeCell.Column.DataType != typeof(DateTime))
                            {
                                ultraGrid.PerformAction(UltraGridAction.EnterEditModeRight);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Filters typed characters by column type and decimal precision, then starts editing on
        /// the first printable key. Enter is turned into a Tab key press, so it moves on like Tab
        /// and can trigger the new-row rule in KeyDown. Backspace, character 8, is never filtered.
        /// </summary>
        private void ultraGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    SendKeys.Send("{TAB}");
                    return;
                }


                UltraGridCell activeCell1 = this.ultraGrid.ActiveCell;
                if (e.KeyChar != 8 && activeCell1 != null)
                {
                    // Integer columns accept only digits, so signs and separators are refused.
                    if (activeCell1.Column.DataType == typeof(int) ||
                        activeCell1.Column.DataType == typeof(Int64))
                    {
                        if (char.IsDigit(e.KeyChar) == false)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                if (e.KeyChar != 8 && activeCell1 != null)
                {
                    if (activeCell1.Column.DataType == typeof(decimal) ||
                        activeCell1.Column.DataType == typeof(double) ||
                        activeCell1.Column.DataType == typeof(float))
                    {
                        // Floating-point columns accept digits and a single '.'; a second '.' is
                        // refused when the text already holds one.
                        if (activeCell1.Text.Contains(".") && e.KeyChar == '.')
                        {
                            e.Handled = true;
                            return;
                        }
                        else if (char.IsDigit(e.KeyChar) == false && e.KeyChar != '.')
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                // Limits decimals in rounded columns. strStoring is the text from the last '.'
                // onward, dot included, and the key is refused once its length exceeds the
                // precision, that is once that many decimals are typed. Example with a precision
                // of 4: "12.3456" gives ".3456", and 5 + 1 > 4 + 1, so the key is refused unless
                // the whole text is selected and about to be replaced. Columns in
                // m_columnsValueRounded use Globals.MASS_DECIMALPRECISION and take precedence over
                // m_mapColumnRounded.
                if (activeCell1 != null && activeCell1.IsInEditMode && e.KeyChar != 8 && m_columnsValueRounded.Contains(activeCell1.Column.Key))
                {
                    string strText = activeCell1.Text;
                    string strStoring = "";
                    if (strText.Contains("."))
                    {
                        strStoring = activeCell1.Text.Substring((activeCell1.Text.LastIndexOf('.')));
                    }
                    if ((strStoring.Length + 1) > Globals.MASS_DECIMALPRECISION + 1 && string.Compare(activeCell1.SelText, activeCell1.Text) != 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else if (activeCell1 != null && activeCell1.IsInEditMode && e.KeyChar != 8 && m_mapColumnRounded.ContainsKey(activeCell1.Column.Key))
                {
                    // Same rule using the column's own precision from m_mapColumnRounded.
                    string strText = activeCell1.Text;
                    string strStoring = "";
                    if (strText.Contains("."))
                    {
                        strStoring = activeCell1.Text.Substring((activeCell1.Text.LastIndexOf('.')));
                    }
                    if ((strStoring.Length + 1) > m_mapColumnRounded[activeCell1.Column.Key] + 1 && string.Compare(activeCell1.SelText, activeCell1.Text) != 0)
                    {
                        e.Handled = true;
                        return;
                    }

                }

                // A printable key on a cell that is not yet editing enters edit mode. If that same
                // cell is now editing and its editor allows text selection, all text is selected.
                // A masked editor has its text cleared and the key is left unhandled so it
                // continues to the editor; any other editor has its text replaced by the typed
                // character, and the key is marked handled so it is not typed twice.
                if (activeCell1 != null && !activeCell1.IsInEditMode && activeCell1.CanEnterEditMode && !char.IsControl(e.KeyChar))
                {
                    this.ultraGrid.PerformAction(UltraGridAction.EnterEditMode);
                    if (this.ultraGrid.ActiveCell == activeCell1 && activeCell1.IsInEditMode)
                    {
                        EmbeddableEditorBase editorResolved = this.ultraGrid.ActiveCell.EditorResolved;
                        if (editorResolved.SupportsSelectableText)
                        {
                            editorResolved.SelectionStart = 0;
                            editorResolved.SelectionLength = editorResolved.TextLength;
                            if (editorResolved is EditorWithMask)
                            {
                                editorResolved.SelectedText = string.Empty;
                            }
                            else
                            {
                                editorResolved.SelectedText = new string(e.KeyChar, 1);
                                e.Handled = true;
                            }
                        }
                    }
                }



            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Records the element under the pointer in m_UIElement. On a right-button press it
        /// prepares the selection that the context menu will act on. A press outside any cell or
        /// row clears the selection, a press on an unselected cell in an unselected row makes that
        /// cell the only selection, and a press on a row outside its cells makes that row the only
        /// selection. An item that is already selected keeps the current multi-selection, so the
        /// Assign handlers see all of it. The grid is focused, and exceptions are written to the
        /// console.
        /// </summary>
        private void ultraGrid_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                UIElement element = ultraGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
                UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                UltraGridRow row = element.GetContext(typeof(UltraGridRow)) as UltraGridRow;

                this.m_UIElement = element;

                // Determine cell clicked for MouseDown
                if (e.Button == MouseButtons.Right)
                {
                    // If user has right clicked anywhere but cell or row, then clear selections
                    if (cell == null && row == null)
                    {
                        this.ultraGrid.Selected.Cells.Clear();
                        this.ultraGrid.Selected.Rows.Clear();
                    }

                    // Perform selections when the context menu is opened
                    if (cell != null)
                    {
                        cell.Activated = true;
                    }
                    if (row != null)
                    {
                        row.Activated = true;
                    }
                    if (cell != null && !cell.Selected && !cell.Row.Selected)
                    {
                        this.ultraGrid.Selected.Cells.Clear();
                        this.ultraGrid.Selected.Rows.Clear();
                        cell.Activated = true;
                        cell.Selected = true;
                    }
                    if (row != null && !row.Selected && cell == null)
                    {
                        this.ultraGrid.Selected.Cells.Clear();
                        this.ultraGrid.Selected.Rows.Clear();
                        row.Activated = true;
                        row.Selected = true;
                    }

                    if (this.ActiveControl != this.ultraGrid)
                        this.ultraGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.ultraGrid_MouseDown(): " + ex.Message);
            }
        }
        /// <summary>
        /// MouseDown runs before this handler, so a right click shows the context menu at the
        /// pointer over the selection already arranged there. A left click on a cell or row first
        /// recalculates cycle times. When the click lands on a checkbox glyph, the cell is flipped:
        /// an empty cell becomes false, and any other cell has its value inverted, which expects
        /// that value to be a bool.
        /// </summary>
        private void ultraGrid_MouseClick(object sender, MouseEventArgs e)
        {
            // Determine cell clicked and value of mouse-button clicked
            UIElement element = ultraGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
            UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            UltraGridRow row = element.GetContext(typeof(UltraGridRow)) as UltraGridRow;

            if (e.Button == MouseButtons.Left)
            {
                if (cell != null || row != null)
                {
                    // Calculate cycle times
                    CalculateCycleTimes();

                    // Select check box for a cell
                    if (element is CheckIndicatorUIElement && cell != null)
                    {
                        // Toggle between checked and unchecked
                        if (String.IsNullOrEmpty(cell.Text))
                        {
                            cell.Value = false;
                        }
                        else
                        {
                            cell.Value = !(bool)cell.Value;
                        }
                    }
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                m_contextmenuGrid.Show(this.ultraGrid, new Point(e.X, e.Y));
            }
        }
        /// <summary>
        /// Raised when entered text cannot be committed to the cell; the cell reverts to its value
        /// from before editing instead of keeping the rejected text.
        /// </summary>
        private void ultraGrid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            // Restore the original value
            e.RestoreOriginalValue = true;
        }

        #endregion
    }
}

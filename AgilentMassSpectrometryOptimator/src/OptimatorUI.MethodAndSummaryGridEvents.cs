/*
 * Handles events for two Infragistics grids on the form: the multiple-method grid and the summary
 * view grid. On the multiple-method grid, a method rename is checked before it is accepted: the
 * name cannot be blanked while band-1 rows of ultraGrid still use it, and it cannot duplicate
 * another method's name. After the rename is accepted, the new name is copied into those band-1
 * rows by method ID, every method row is revalidated, and cycle times are recalculated whenever
 * rows change. On the summary view, merged cells are edited through the overlay textbox
 * txtMergedCell instead of the grid editor, keystrokes are filtered by column type and decimal
 * precision, and precursor ion or fragmentor edits are copied to sibling rows. State passes
 * between handlers through Cell.Tag (the value before an edit), m_mergedCells, txtMergedCell.Tag,
 * and the m_bBlockEvent_* flags that stop handlers from re-entering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        #region multiple method grid event handler functions

        /// <summary>
        /// Only edits to the MethodName column are checked; returning without setting e.Cancel lets
        /// any other edit, or a run that throws, go through unchanged.
        /// </summary>
        private void ultraGridMultipleMethod_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "MethodName")
                {
                    ArrayList updatedRecord = new ArrayList();
                    DataRow dr = ((DataRowView)e.Cell.Row.ListObject).Row;
                    // Keeps the name as it was before the edit in the cell's Tag, since
                    // e.Cell.Value still holds the old value at this point.
                    e.Cell.Tag = e.Cell.Value;
                    string strMethodName = e.Cell.Value.ToString();
                    // Rows from every band of the main grid are gathered so that band 1, whose
                    // rows carry a MethodName, can be searched.
                    List<UltraGridRow> allRows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);
                    // A blank or whitespace-only name is refused only while some band-1 row still
                    // shows the current name, compared without regard to case. For example,
                    // blanking "M1" is cancelled if any band-1 row reads "m1"; a method that no
                    // band-1 row references may be blanked.
                    if (string.IsNullOrEmpty(e.NewValue.ToString().Trim()))
                    {
                        for (int i = (allRows.Count - 1); i >= 0; i--)
                        {
                            if (allRows[i].Band.Index == 1)
                            {
                                if (e.Cell.Value.ToString().ToLower() == allRows[i].Cells["MethodName"].Text.ToLower())
                                {
                                    MessageBox.Show(Resource.MSG_CANT_BLANK_METHOD, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                    }

                    // The new name must not match, ignoring case, any other row of the
                    // multiple-method grid. The edited row itself is skipped, so renaming
                    // "MethodA" to "methoda" is allowed, while renaming "MethodB" to "methoda"
                    // next to an existing "MethodA" is cancelled.
                    for (int i = (ultraGridMultipleMethod.Rows.Count - 1); i >= 0; i--)
                    {
                        if (e.Cell.Row != ultraGridMultipleMethod.Rows[i])
                        {
                            if (e.NewValue.ToString().ToLower() == ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text.ToLower())
                            {
                                MessageBox.Show(Resource.MSG_CANT_CHANGE_METHOD, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Runs after a MethodName edit has been accepted by
        /// ultraGridMultipleMethod_BeforeCellUpdate.
        /// </summary>
        private void ultraGridMultipleMethod_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                string strRowID = e.Cell.Row.Cells["RowID"].Text;
                string strColumnName = e.Cell.Column.Key;

                if (strColumnName == "MethodName")
                {
                    e.Cell.Column.PerformAutoResize();

                    DataRowView drv = (DataRowView)e.Cell.Row.ListObject;
                    // Commits the edited grid row to its DataRowView before AutoFillRecord
                    // receives that view, so the record is filled from the new name.
                    e.Cell.Row.Update();

                    m_multipleMethodInfo.AutoFillRecord(ref drv);

                    // to solve problem : if there are no data for this row, methodid will not copy to optimatorui datasource
                    m_bRaiseEvent_ultraGridAfterCellUpdate = false;

                    List<UltraGridRow> allRows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);
                    for (int i = (allRows.Count - 1); i >= 0; i--)
                    {
                        if (allRows[i].Band.Index == 1)
                        {
                            // Band-1 rows are matched by method ID rather than by name, so each
                            // row belonging to this method receives the new name even though its
                            // old text no longer matches.
                            if (e.Cell.Row.Cells[OPTCMPINFO_METHODID].Text == allRows[i].Cells[OPTCMPINFO_METHODID].Text)
                            {
                                allRows[i].Cells["MethodName"].Value = e.Cell.Value;
                            }
                        }
                    }
                    m_bRaiseEvent_ultraGridAfterCellUpdate = true;

                    UltraGridRow ugr = null;

                    // Every method row is revalidated, not only the edited one, because a rename
                    // can change the outcome for other rows as well.
                    for (int i = (ultraGridMultipleMethod.Rows.Count - 1); i >= 0; i--)
                    {
                        ugr = ultraGridMultipleMethod.Rows[i];
                        ValidateMultipleMethodTableRow(ref ugr);
                    }

                    ultraGridMultipleMethod.Refresh();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ultraGridMultipleMethod_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
        }

        /// <summary>
        /// Inserting, deleting or updating a method row each triggers CalculateCycleTimes, so the
        /// totals follow every row change.
        /// </summary>
        private void ultraGridMultipleMethod_AfterRowInsert(object sender, RowEventArgs e)
        {
            CalculateCycleTimes();
        }

        private void ultraGridMultipleMethod_AfterRowsDeleted(object sender, EventArgs e)
        {
            CalculateCycleTimes();
        }

        private void ultraGridMultipleMethod_AfterRowUpdate(object sender, RowEventArgs e)
        {
            CalculateCycleTimes();
        }

        private void ultraGridMultipleMethod_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
        {
            try
            {
                // Only a failed multi-cell paste that follows a cut (according to
                // m_gridLastOperationDone) is handled here; any other error is left to the grid's
                // default handling.
                if ((e.ErrorType == Infragistics.Win.UltraWinGrid.ErrorType.MultiCellOperation) &&
                    (e.MultiCellOperationErrorInfo.Operation == Infragistics.Win.UltraWinGrid.MultiCellOperation.Paste) &&
                    (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS))
                {
                    MessageBox.Show(Resource.ERR_CANT_PASTE, Resource.MSG_TITLE_OPTIMATOR);
                    // Continue lets the rest of the paste proceed after the message has been
                    // shown.
                    e.MultiCellOperationErrorInfo.Action = Infragistics.Win.UltraWinGrid.MultiCellOperationErrorInfo.ErrorAction.Continue; 
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ultraGridMultipleMethod_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                m_UIElement = null;
                // Re-fires InitializeRow for every row on each mouse press, before the
                // right-button handling below.
                ultraGridMultipleMethod.Rows.Refresh(Infragistics.Win.UltraWinGrid.RefreshRow.FireInitializeRow);

                // On a right click, the selection is adjusted first so that the context menu
                // opened in MouseClick acts on what was clicked.
                if (e.Button == MouseButtons.Right)
                {
                    UIElement fieldElement = ((UIElement)ultraGridMultipleMethod.DisplayLayout.UIElement).ElementFromPoint(new Point(e.X, e.Y));
                    UltraGridCell cell = fieldElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                    UltraGridRow row = fieldElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                    // A right click on empty grid area, where neither a cell nor a row was hit,
                    // clears the whole selection.
                    if ((cell == null) && (row== null))
                    {
                        this.ultraGridMultipleMethod.Selected.Cells.Clear();
                        this.ultraGridMultipleMethod.Selected.Rows.Clear();
                    }
                    // A right click on a cell that is not already selected, and whose row is not
                    // selected, replaces the selection with that single cell. A click inside an
                    // existing selection keeps it intact.
                    if ((cell != null) && !cell.Selected && !cell.Row.Selected)
                    {
                        this.ultraGridMultipleMethod.Selected.Cells.Clear();
                        this.ultraGridMultipleMethod.Selected.Rows.Clear();
                        cell.Activated = true;
                        cell.Selected = true;
                    }
                    // A hit on a row with no cell (for example its row selector) selects the whole
                    // row instead.
                    if ((row != null) && !row.Selected && (cell == null))
                    {
                        this.ultraGridMultipleMethod.Selected.Cells.Clear();
                        this.ultraGridMultipleMethod.Selected.Rows.Clear();
                        row.Activated = true;
                        row.Selected = true;
                    }
                    if (this.ActiveControl != ultraGridMultipleMethod)
                    {
                        ultraGridMultipleMethod.Focus();
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ultraGridMultipleMethod_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Opens the grid context menu at the click point; MouseDown has already set the
            // selection by the time this runs.
            if (e.Button == MouseButtons.Right)
            {
                m_contextmenuGrid.Show(ultraGridMultipleMethod, new Point(e.X, e.Y));
                return;
            }
        }

         private void ultraGridMultipleMethod_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
             
         }
        #endregion
        #region summary view grid event handler functions

        private void ultraGridSummaryView_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // The block flag lets other code change cells without the previous value being
            // recorded.
            if (m_bBlockEvent_GridSummaryViewBeforeCellUpdate)
            {
                return;
            }
            string strColumnName = e.Cell.Column.Key;
            switch (strColumnName)
            {
                // The precursor ion value before the edit is kept in Tag;
                // ultraGridSummaryView_AfterCellUpdate compares sibling rows against it and then
                // clears it.
                case OPTCMPINFO_PRECURSORION:
                    e.Cell.Tag = e.Cell.Value;
                    break;

                default:
                    break;
            }

        }//end f-n

        /// <summary>
        /// Merged cells are not edited in place; this handler cancels grid edit mode for them and
        /// lays txtMergedCell over the merged block instead.
        /// </summary>
        private void ultraGridSummaryView_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                UltraGridCell aCell = ultraGridSummaryView.ActiveCell;
                if (aCell == null)
                {
                    return;
                }
                // Columns whose click action is RowSelect never enter edit mode.
                if (aCell.Column.CellClickAction == CellClickAction.RowSelect)
                {
                    e.Cancel = true;
                    return;
                }
                // GetMergedCells returns null for a cell that is not merged, and in that case the
                // normal grid editor is used.
                m_mergedCells = aCell.GetMergedCells();

                if (m_mergedCells != null)
                {
                    int iNewWidth;
                    int iNewHeight;

                    // Height is one cell's inner height times the number of merged cells; for
                    // example, three merged cells of 20 px each give a 60 px textbox. The width is
                    // trimmed by 5 px to stay inside the borders.
                    iNewWidth = aCell.GetUIElement().RectInsideBorders.Width - 5;
                    iNewHeight = aCell.GetUIElement().RectInsideBorders.Height * m_mergedCells.GetLength(0);
                    txtMergedCell.BackColor = aCell.Row.Appearance.BackColor;
                    // The textbox is enabled only when the column allows editing, so read-only
                    // merged cells still show their text but cannot be changed.
                    if (aCell.Column.CellActivation == Activation.AllowEdit)
                    {
                        txtMergedCell.Enabled = true;
                    }
                    else
                    {
                        txtMergedCell.Enabled = false;
                    }
                    // The first merged cell is stored in Tag; txtMergedCell_KeyUp reads it to
                    // return focus to the grid at that cell.
                    txtMergedCell.Tag = m_mergedCells[0];
                    txtMergedCell.Text = aCell.Text;
                    // The first merged cell's rectangle is relative to the grid, so the grid's
                    // Left and Top are added to place the textbox over it.
                    txtMergedCell.SetBounds(m_mergedCells[0].GetUIElement().Rect.X + ultraGridSummaryView.Left + 2,
                                            m_mergedCells[0].GetUIElement().Rect.Y + ultraGridSummaryView.Top,
                                            iNewWidth,
                                            iNewHeight);
                    txtMergedCell.Focus();
                    txtMergedCell.BringToFront();
                    // Cancelling the grid editor leaves txtMergedCell as the only editor showing.
                    e.Cancel = true;
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
        }//end f-n

        private void ultraGridSummaryView_CellChange(object sender, CellEventArgs e)
        {
        }//end f-n

        private void ultraGridSummaryView_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // The flag is set while sibling rows are being written below, which stops the
                // SetValue calls from running this handler again.
                if (m_bBlockEvent_GridSummaryViewAfterCellUpdate)
                {
                    return;
                }
             
                string strColumnName = string.Empty;
                int i = 0;

                strColumnName = e.Cell.Column.Key;

                switch (strColumnName)
                {
                    // A precursor ion change is copied to every other row with the same compound
                    // ID and method ID that still held the old value kept in Tag. For example, if
                    // C1/M1 rows hold 500.2 and one is changed to 500.3, the other C1/M1 rows
                    // holding 500.2 become 500.3, while C1/M1 rows with a different precursor stay
                    // as they are.
                    case OPTCMPINFO_PRECURSORION:
                        {
                            m_bBlockEvent_GridSummaryViewAfterCellUpdate = true;
                            try
                            {
                                for (i = (ultraGridSummaryView.Rows.Count - 1); i >= 0; i--)
                                {
                                    if (ultraGridSummaryView.Rows[i] != e.Cell.Row &&
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text == e.Cell.Row.Cells[OPTCMPINFO_COMPOUNDID].Text &&
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_METHODID].Text == e.Cell.Row.Cells[OPTCMPINFO_METHODID].Text &&
                                        object.Equals(ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_PRECURSORION].Value, e.Cell.Tag))
                                    {
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_PRECURSORION].SetValue(e.Cell.Value, false);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            // The flag is cleared outside the inner try so that a failure in the
                            // loop does not leave the handler blocked for later edits.
                            m_bBlockEvent_GridSummaryViewAfterCellUpdate = false;
                            e.Cell.Tag = null;
                        }
                        break;
                    // A fragmentor change is copied to every other row that shares the edited
                    // row's compound ID, method ID and precursor ion text, keeping one fragmentor
                    // value per precursor within a compound and method.
                    case OPTCMPINFO_FRAGMENTOR:
                        {
                            
                            m_bBlockEvent_GridSummaryViewAfterCellUpdate = true;
                            try
                            {
                                for (i = (ultraGridSummaryView.Rows.Count - 1); i >= 0; i--)
                                {
                                    if (ultraGridSummaryView.Rows[i] != e.Cell.Row &&
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text == e.Cell.Row.Cells[OPTCMPINFO_COMPOUNDID].Text &&
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_METHODID].Text == e.Cell.Row.Cells[OPTCMPINFO_METHODID].Text &&
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_PRECURSORION].Text == e.Cell.Row.Cells[OPTCMPINFO_PRECURSORION].Text)
                                    {
                                        ultraGridSummaryView.Rows[i].Cells[OPTCMPINFO_FRAGMENTOR].SetValue(e.Cell.Value, false);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            m_bBlockEvent_GridSummaryViewAfterCellUpdate = false;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void ultraGridSummaryView_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
        }

        private void ultraGridSummaryView_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // Double-click goes through ultraGridSummaryView_BeforeEnterEditMode, which sends
            // merged cells to txtMergedCell.
            this.ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
        }

        private void ultraGridSummaryView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                m_UIElement = null;
                UIElement elementPoint = ((UIElement)ultraGridSummaryView.DisplayLayout.UIElement).ElementFromPoint(new Point(e.X, e.Y));
                UltraGridCell cell = null;
                UltraGridRow row = null;
                // The hit element can be null, for example outside the grid layout, so cell and
                // row then stay null.
                if (elementPoint != null)
                {
                    cell = elementPoint.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                    row = elementPoint.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                }
                if (e.Button == MouseButtons.Right)
                {
                    // A right click on empty area clears both the selection and the active cell
                    // and row.
                    if ((cell == null) && (row== null))
                    {
                        ultraGridSummaryView.Selected.Cells.Clear();
                        ultraGridSummaryView.Selected.Rows.Clear();
                        ultraGridSummaryView.ActiveCell = null;
                        ultraGridSummaryView.ActiveRow = null;
                    }
                    if (cell != null && !cell.Row.Selected)
                    {
                        // For a merged cell, the cell actually clicked is chosen by dividing the
                        // click's offset below the element's top by the element's height. For
                        // example, with top 100, height 20 and a click at y 145, the index is 2,
                        // which selects mergedCells[2].
                        UltraGridCell[] mergedCells = cell.GetMergedCells();
                        if (mergedCells != null)
                        {
                            Rectangle myRect = cell.GetUIElement().Rect;
                            int rowIndex = (e.Y - myRect.Y) / myRect.Height;

                            if (!mergedCells[rowIndex].Selected)
                            {
                                ultraGridSummaryView.Selected.Cells.Clear();
                                ultraGridSummaryView.Selected.Rows.Clear();
                                mergedCells[rowIndex].Activated = true;
                                mergedCells[rowIndex].Selected = true;
                            }
                        }
                        else
                        {
                            if (!cell.Selected)
                            {
                                this.ultraGridSummaryView.Selected.Cells.Clear();
                                this.ultraGridSummaryView.Selected.Rows.Clear();
                                cell.Activated = true;
                                cell.Selected = true;
                            }
                        }
                    }
                    // A hit on a row with no cell, such as its row selector, selects that row
                    // alone.
                    if ((row != null) && !row.Selected && (cell == null))
                    {
                        this.ultraGridSummaryView.Selected.Cells.Clear();
                        this.ultraGridSummaryView.Selected.Rows.Clear();
                        row.Activated = true;
                        row.Selected = true;
                    }
                    if (this.ActiveControl != ultraGridSummaryView)
                    {
                        ultraGridSummaryView.Focus();
                    }
                }

            }
            catch (Exception ee)
            {
                // Exceptions are written to the console and the click is otherwise ignored.
                Console.WriteLine("Exception in OptimatorUI.ultraGridSummaryView_MouseDown(): " + ee.Message);
                return;
            }
        }

        private void ultraGridSummaryView_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                m_contextmenuGrid.Show(ultraGridSummaryView, new Point(e.X, e.Y));
                return;
            }
            else
            {
                // For left and other button clicks, checkbox cells are toggled here by hand when
                // the click lands on the check indicator itself.
                UIElement fieldElement = ((UIElement)ultraGridSummaryView.DisplayLayout.UIElement).ElementFromPoint(new Point(e.X, e.Y));
                UltraGridCell cell = fieldElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;

                if ((fieldElement is CheckIndicatorUIElement) && (cell != null))
                {
                    // An empty cell becomes false on its first click; a cell that has a value is
                    // flipped.
                    if (string.IsNullOrEmpty(cell.Text))
                    {
                        cell.Value = false;
                        return;
                    }
                    else
                    {
                        cell.Value = !(bool)cell.Value;
                        return;
                    }
                }
            }
        }

        private void ultraGridSummaryView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            
            try
            {
                // Enter is turned into Tab, so pressing Enter moves to the next cell.
                if (e.KeyChar == '\r')
                {
                    SendKeys.Send("{TAB}");
                    return;
                }

                UltraGridCell cell = ultraGridSummaryView.ActiveCell;

                // Backspace (char 8) is exempt from every filter below. In integer and long
                // columns only digits are accepted, so a sign character is also rejected.
                if (e.KeyChar != (char)8 && cell != null)
                {
                    if ((cell.Column.DataType == typeof(int)) || (cell.Column.DataType == typeof(long)))
                    {
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }

                if (e.KeyChar != (char)8 && cell != null)
                {
                    // Floating and decimal columns accept digits and a single '.'; a second point
                    // is rejected once the text already contains one.
                    if ((cell.Column.DataType == typeof(decimal)) || (cell.Column.DataType == typeof(double)) || (cell.Column.DataType == typeof(float)))
                    {
                        if (cell.Text.Contains(".") && e.KeyChar == '.')
                        {
                            e.Handled=true;
                            return;
                        }
                        if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                        {
                            e.Handled=true;
                            return;
                        }
                    }
                }

                // Limits digits after the decimal point while editing. decimalPointStr includes
                // the '.', so the test works out to "digits after the point are at least the
                // limit". For example, with a limit of 2 and text "12.34", ".34" has length 3 and
                // any further key is refused, unless the whole text is selected and will be
                // replaced.
                if (cell != null && cell.IsInEditMode && e.KeyChar != (char)8 )               
                {
                    // Columns in m_columnsValueRounded use Globals.MASS_DECIMALPRECISION as the
                    // limit; columns in m_mapColumnRounded use their own mapped digit count.
                    if (m_columnsValueRounded.Contains(cell.Column.Key))
                    {
                        string txt = cell.Text;
                        string decimalPointStr = "";
                        if (txt.Contains("."))
                        {
                            decimalPointStr = cell.Text.Substring(cell.Text.LastIndexOf('.'));
                        }

                        if ((decimalPointStr.Length + 1) > (Globals.MASS_DECIMALPRECISION + 1) && string.Compare(cell.SelText, cell.Text) != 0)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (m_mapColumnRounded.ContainsKey(cell.Column.Key))
                    {
                        string txt = cell.Text;
                        string decimalPointStr = "";
                        if (txt.Contains("."))
                        {
                            decimalPointStr = cell.Text.Substring(cell.Text.LastIndexOf('.'));
                        }

                        if ((decimalPointStr.Length + 1) > (m_mapColumnRounded[cell.Column.Key] + 1) && string.Compare(cell.SelText, cell.Text) != 0)
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }


                // A printable key typed on a cell that is not being edited starts editing, so the
                // user can type over a cell without double-clicking.
                if (cell != null && !cell.IsInEditMode && cell.CanEnterEditMode && !Char.IsControl(e.KeyChar))
                {
                    ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
                    // For a merged cell, EnterEditMode goes to
                    // ultraGridSummaryView_BeforeEnterEditMode, which shows and focuses
                    // txtMergedCell; the key is then re-sent so that it lands in the textbox.
                    if (cell.GetMergedCells() != null)
                    {
                        //if the cell is merged, ultraGridSummaryView will not enter the edit mode, so here we try to
                        //send the key to the textbox previously we put on the cell
                        SendKeys.Send(e.KeyChar.ToString());
                        return;
                    }
                    else
                    {
                        Infragistics.Win.EmbeddableEditorBase editor;
                        if ((ultraGridSummaryView.ActiveCell == cell) && cell.IsInEditMode)
                        {
                            editor = ultraGridSummaryView.ActiveCell.EditorResolved;
                            // All of the editor's text is selected and replaced with the typed
                            // character, so the first key overwrites the old value. Masked editors
                            // only have their text cleared, and the keystroke is left unhandled.
                            if (editor.SupportsSelectableText)
                            {
                                editor.SelectionStart = 0;
                                editor.SelectionLength = editor.TextLength;
                                if (editor is Infragistics.Win.EditorWithMask)
                                {
                                    editor.SelectedText = string.Empty;
                                }
                                else
                                {
                                    editor.SelectedText = e.KeyChar.ToString();
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ultraGridSummaryView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                UltraGridCell cell = ultraGridSummaryView.ActiveCell;
                // While a plain edit or default-style cell is in edit mode, Up and Down move to
                // the cell above or below; date columns are excluded.
                if (cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Edit || cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Default)
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        if ((cell != null) && cell.IsInEditMode && (cell.Column.DataType != typeof(DateTime)))
                        {
                            ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.AboveCell);
                        }
                    }
                }
                if (cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Edit || cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Default)
                {
                    if (e.KeyCode == Keys.Down)
                    {
                        if ((cell != null) && cell.IsInEditMode && (cell.Column.DataType != typeof(DateTime)))
                        {
                            ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.BelowCell);
                        }
                    }
                }

                // Key value 93 is the Apps (context menu) key; the menu opens at the centre of the
                // first selected cell, which mirrors the right-click behaviour.
                if (e.KeyValue == 93)
                {
                    if (ultraGridSummaryView.Selected.Cells.Count > 0)
                    {
                        UltraGridCell activeCell = ultraGridSummaryView.Selected.Cells[0];
                        UIElement cellElement = activeCell.GetUIElement();
                        m_contextmenuGrid.Show(ultraGridSummaryView, new System.Drawing.Point(cellElement.Rect.Left + cellElement.Rect.Width / 2, cellElement.Rect.Top + cellElement.Rect.Height / 2));
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ultraGridSummaryView_Error(object sender, Infragistics.Win.UltraWinGrid.ErrorEventArgs e)
        {
            try
            {
                // e.Cancel is set both inside the try and after it, so every grid error is
                // cancelled even when this body throws. Paste errors additionally get the default
                // action.
                e.Cancel=true;
                if ((e.MultiCellOperationErrorInfo != null && (e.MultiCellOperationErrorInfo.Operation == MultiCellOperation.Paste)))
                {
                    e.MultiCellOperationErrorInfo.Action = MultiCellOperationErrorInfo.ErrorAction.Default;
                }
            }
            catch (Exception ee)
            {
                Console.WriteLine("Exception in OptimatorUI.ultraGrid_Error(): " + ee.Message);
            }
            e.Cancel=true;
        }

        private void ultraGridSummaryView_AfterSortChange(object sender, BandEventArgs e)
        {
        }

        private void ultraGridSummaryView_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            try
            {
                // The block flag lets code rearrange columns without saving each intermediate
                // order.
                if (m_bBlockEvent_ultraGridSummaryViewAfterColPosChanged)
                {
                    return;
                }

                // The column order is read as one comma-separated string, saved to settings under
                // the summary-view sequence key, and cached as an array. An empty result leaves
                // both the saved setting and the cache unchanged.
                string strGridColumnSequenceSummaryView = SharedGlobals.GetGridColumnSequence(ref ultraGridSummaryView);
                if (!string.IsNullOrEmpty(strGridColumnSequenceSummaryView))
                {
                    SetOptSettings(XMLNODE_CONFIG_GRIDCOLUMNS_SEQUENCE_SUMMARYVIEW, strGridColumnSequenceSummaryView);
                    m_arrGridColumnSequenceSummaryView = SharedGlobals.SplitString(strGridColumnSequenceSummaryView, ',');
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Keys in the merged-cell textbox act on the merged cell stored in its Tag by
        /// ultraGridSummaryView_BeforeEnterEditMode.
        /// </summary>
        private void txtMergedCell_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Escape returns focus to the grid at the merged cell.
                if (e.KeyCode == Keys.Escape)
                {
                    UltraGridCell aCell = (UltraGridCell)txtMergedCell.Tag;
                    ultraGridSummaryView.ActiveCell = aCell;
                    ultraGridSummaryView.Focus();
                }
                // Return moves to the next cell, or to the previous one with Shift, and starts
                // editing there. If that cell is also merged, the textbox is placed over it again.
                if (e.KeyCode == Keys.Return)
                {
                    UltraGridCell aCell = (UltraGridCell)txtMergedCell.Tag;
                    ultraGridSummaryView.ActiveCell = aCell;
                    ultraGridSummaryView.Focus();
                    if (!(e.Shift))
                    {
                        ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.NextCellByTab);
                    }
                    else
                    {
                        ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.PrevCellByTab);
                    }
                    ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
                }
                // Up and Down leave the textbox and move vertically in the grid, under the same
                // column-style and non-date rules as ultraGridSummaryView_KeyUp.
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
                {
                    UltraGridCell aCell = (UltraGridCell)txtMergedCell.Tag;
                    if (aCell != null)
                    {
                        if (aCell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Edit || aCell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.Default)
                        {
                            if (aCell.Column.DataType != typeof(DateTime))
                            {
                                ultraGridSummaryView.ActiveCell = aCell;
                                ultraGridSummaryView.Focus();
                                if (e.KeyCode == Keys.Up)
                                {
                                    ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.AboveCell);
                                }
                                if (e.KeyCode == Keys.Down)
                                {
                                    ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.BelowCell);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        private void txtMergedCell_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }
        #endregion
    }
}

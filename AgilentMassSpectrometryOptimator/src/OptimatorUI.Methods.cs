/*
 * Implements delete, copy, cut and paste for the form's three Infragistics grids: the hierarchical
 * compound grid (compound, method, precursor ion and product ion bands), the multiple-method grid
 * and the summary grid. Copy and cut mostly record state for a later paste: the table, operation
 * and band go into m_gridLastOperationDone, selected rows are imported into the schema clone
 * m_tableCopiedRows with their source views in m_copiedDataRowViews, and cut cells are kept in
 * m_copyGridCells. PasteCompoundTableRowsOrCells reads that state and writes rows or cells into
 * the compound grid. After a cut it also removes the source rows or cells and resets the record.
 * Deletions remove parent rows left empty and then call validation helpers. Each method catches
 * all exceptions itself, so a failure ends the operation without reaching the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    using System.Windows.Forms;
    using System;
    using Infragistics.Win.UltraWinGrid;
    using System.Collections.Generic;
    using System.Data;

    internal partial class OptimatorUI : Form
    {
        #region Private Methods

        /// <summary>
        /// Deletes selected rows from the compound grid and clean up non selected children if deleted parents don't have rows
        /// </summary>
        private void DeleteCompoundTableRows()
        {
            try
            {
                // The guard runs only when rows are selected, the multi-compound MRM check box is
                // on and the first selected row is below the compound band; otherwise control goes
                // straight to the confirmation prompt.
                if (this.ultraGrid.Selected.Rows.Count > 0 && this.ckMultiCompoundMRMRun.Checked == true &&
                    this.ultraGrid.Selected.Rows[0].Band.Index != (int)BAND_COMPOUND)
                {
                    UltraGridRow selectedRow = null;
                    UltraGridRow parentRow = null;
                    BAND band = BAND.NONE;

                    // Walks the selection from the end. The first selected row that would leave
                    // its protected compound without children shows a message and returns before
                    // anything is deleted.
                    for (int rowIter = this.ultraGrid.Selected.Rows.Count - 1; rowIter >= 0; rowIter--)
                    {
                        selectedRow = this.ultraGrid.Selected.Rows[rowIter];
                        band = BAND.NONE;
                        band = (BAND)selectedRow.Band.Index;

                        // Climbs to the compound-level ancestor: one level up from a method row,
                        // two from a precursor row and three from a product row. A compound row
                        // matches no case and keeps the ancestor found for the previous row.
                        switch (band)
                        {
                            case BAND_METHOD:
                                parentRow = selectedRow.ParentRow;
                                break;
                            case BAND_PRECURSORION:
                                parentRow = selectedRow.ParentRow.ParentRow;
                                break;
                            case BAND_PRODUCTION:
                                parentRow = selectedRow.ParentRow.ParentRow.ParentRow;
                                break;
                        } //switch

                        // Only compounds whose first column reads exactly "True" (the casing of
                        // bool.ToString) are protected. Other compounds may lose all their
                        // children.
                        if (parentRow.Cells[GRID_FIST_COLUMN_KEY].Text == true.ToString())
                        {
                            // A selected method passes if at least one unselected sibling method
                            // still has children, for example three methods, two selected and the
                            // third holding precursors. Otherwise the whole deletion is refused.
                            if (band == BAND_METHOD)
                            {
                                int unSelectedItems = 0;

                                foreach (UltraGridRow row in selectedRow.ParentCollection)
                                {
                                    if (row.Selected == false && row.HasChild())
                                    {
                                        unSelectedItems++;
                                    }
                                }
                                if (unSelectedItems > 0)
                                {
                                    continue;
                                }
                                MessageBox.Show(Resource.MSG_CANT_DELETE_ALL_PRODROWS, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            else if (band == BAND_PRECURSORION)
                            {
                                // Same test one level down: an unselected sibling precursor that
                                // has product rows must remain.
                                int unSelectedItems = 0;

                                foreach (UltraGridRow row in selectedRow.ParentCollection)
                                {
                                    if (row.Selected == false && row.HasChild())
                                    {
                                        unSelectedItems++;
                                    }
                                }
                                if (unSelectedItems > 0)
                                {
                                    continue;
                                }
                                MessageBox.Show(Resource.MSG_CANT_DELETE_ALL_PRODROWS, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            else if (band == BAND_PRODUCTION)
                            {
                                int unSelectedItems = 0;

                                // Product rows need only one unselected sibling, with or without
                                // children. For example, two of three products selected passes,
                                // while all three selected is refused.
                                foreach (UltraGridRow row in selectedRow.ParentCollection)
                                {
                                    if (row.Selected == false)
                                    {
                                        unSelectedItems++;
                                    }
                                }
                                if (unSelectedItems <= 0)
                                {
                                    MessageBox.Show(Resource.MSG_CANT_DELETE_ALL_PRODROWS, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }
                            }
                        }
                    }
                }
                // The prompt appears whether or not the guard ran. Answering No deletes nothing,
                // but cycle times are still recalculated below.
                if (DialogResult.Yes ==
                        MessageBox.Show(Resource.MSG_DEL_GRIDROW_YESNO,
                                        Resource.MSG_TITLE_OPTIMATOR,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Exclamation))
                {
                    List<UltraGridRow> alRowsToDelete = new List<UltraGridRow>();
                    RowsCollection rowsCollection = this.ultraGrid.Selected.Rows[0].ParentCollection;
                    SelectedRowsCollection selectedRowsCol = this.ultraGrid.Selected.Rows;
                    Cursor cursor = Cursor.Current;
                    // A wait cursor is shown during the deletion, and the cursor saved above is
                    // put back afterwards.
                    Cursor.Current = Cursors.WaitCursor;
                    List<UltraGridRow> listOfParentRows = new List<UltraGridRow>();
                    UltraGridRow rowToDelete = null;
                    // Visits the selection from the last entry to the first, deleting one row at a
                    // time through DeleteCompoundTableRow.
                    for (int i = selectedRowsCol.Count - 1; i >= 0; i--)
                    {
                        rowToDelete = selectedRowsCol[i];
                        // For each precursor row, its compound row (the grandparent) is remembered
                        // so it can be validated once all deletions are done.
                        if (rowToDelete.Band.Index == (int)BAND_PRECURSORION)
                        {
                            listOfParentRows.Add(rowToDelete.ParentRow.ParentRow);
                        }
                        DeleteCompoundTableRow(ref rowToDelete);
                    }

                    // A remembered compound may itself have been deleted, so only those still
                    // among the grid's top-level rows are validated at the compound band. A
                    // compound listed twice is validated twice.
                    for (int j = listOfParentRows.Count - 1; j >= 0; j--)
                    {
                        if (ultraGrid.Rows.Contains(listOfParentRows[j]))
                        {
                            rowToDelete = listOfParentRows[j];
                            ValidateCompoundTableRow(ref rowToDelete, BAND_COMPOUND);
                        }
                    }
                    Cursor.Current = cursor;
                }
                //set cycttime text
                CalculateCycleTimes();

            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// Deletes the grid row matching the given data row and removes parents left without children
        /// </summary>
        /// <param name="dataRow"></param>
        private void DeleteCompoundTableRows(DataRow dataRow)
        {
            // Finds the matching row at each level from the compound down and deletes the deepest
            // level the data row names. It then deletes, bottom up, each ancestor that has no
            // children left.
            try
            {
                // The grid rows are located by the text of the compound and method and by the
                // unformatted precursor and product values. An empty precursor or product value
                // means the data row describes a higher level of the tree.
                string compound     = dataRow[OPTCMPINFO_COMPOUND_NAME].ToString();
                string method       = dataRow["MethodName"].ToString();
                string precursorion = dataRow[OPTCMPINFO_PRECURSORION].ToString();
                string production   = dataRow[OPTCMPINFO_PRODUCTION].ToString();

                UltraGridRow compoundRow = null;
                UltraGridRow methodRow = null;
                UltraGridRow precursorRow = null;
                UltraGridRow productRow = null;

                // Scans top-level rows from the end, so with duplicate compound names the last one
                // is used. String.Compare here is case-sensitive and culture-aware.
                for (int rowIndex = ultraGrid.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                {
                    if (String.Compare(compound, ultraGrid.Rows[rowIndex].Cells[OPTCMPINFO_COMPOUND_NAME].Text) == 0)
                    {
                        compoundRow = ultraGrid.Rows[rowIndex];
                        break;
                    }
                }
                // Nothing is deleted when no compound matches or when the match has no method
                // rows.
                if (compoundRow == null || compoundRow.HasChild() == false)
                {
                    return;
                }
                // The method is matched by its displayed MethodName text within the compound's
                // first child band; scanning from the end, the last match wins.
                for (int compoundChildrenIndex = compoundRow.ChildBands[0].Rows.Count - 1; compoundChildrenIndex >= 0; compoundChildrenIndex--)
                {
                    if (String.Compare(method, compoundRow.ChildBands[0].Rows[compoundChildrenIndex].Cells["MethodName"].Text) == 0)
                    {
                        methodRow = compoundRow.ChildBands[0].Rows[compoundChildrenIndex];
                        break;
                    }
                }

                // An empty precursor value together with a childless matching method means the
                // data row describes the method itself. The method is deleted, and the compound
                // too if that was its last method.
                if (methodRow != null && methodRow.HasChild() == false && String.IsNullOrEmpty(precursorion))
                {
                    // Delete(false) removes the row without the grid's own confirmation prompt.
                    methodRow.Delete(false);
                    if (compoundRow.HasChild() == false)
                    {
                        compoundRow.Delete(false);
                    }
                    return;
                }

                for (int methodChildrenIndex = methodRow.ChildBands[0].Rows.Count - 1; methodChildrenIndex >= 0; methodChildrenIndex--)
                {
                    if (String.Compare(precursorion, methodRow.ChildBands[0].Rows[methodChildrenIndex].Cells[OPTCMPINFO_PRECURSORION].Value.ToString()) == 0)
                    {
                        precursorRow = methodRow.ChildBands[0].Rows[methodChildrenIndex];
                        break;
                    }
                }

                // Same rule one level down: an empty product value with a childless matching
                // precursor deletes the precursor, then the method and compound if each is left
                // empty.
                if (precursorRow != null && precursorRow.HasChild() == false && String.IsNullOrEmpty(production))
                {
                    precursorRow.Delete(false);
                    if (methodRow.HasChild() == false)
                    {
                        methodRow.Delete(false);
                        if (compoundRow.HasChild() == false)
                        {
                            compoundRow.Delete(false);
                        }
                    }
                    return;
                }

                for (int precChildrenIndex = precursorRow.ChildBands[0].Rows.Count - 1; precChildrenIndex >= 0; precChildrenIndex--)
                {
                    if (String.Compare(production, precursorRow.ChildBands[0].Rows[precChildrenIndex].Cells[OPTCMPINFO_PRODUCTION].Value.ToString()) == 0)
                    {
                        productRow = precursorRow.ChildBands[0].Rows[precChildrenIndex];
                        break;
                    }
                }
                // With no matching product row, nothing is deleted.
                if (productRow == null)
                {
                    return;
                }
                productRow.Delete(false);
                
                // After the product row goes, precursor, method and compound are removed in turn,
                // stopping at the first level that still has children.
                if (precursorRow.HasChild() == false)
                {
                    precursorRow.Delete(false);
                    if (methodRow.HasChild() == false)
                    {
                        methodRow.Delete(false);
                        if (compoundRow.HasChild() == false)
                        {
                            compoundRow.Delete(false);
                        }
                    }
                }
            }//try
            catch (Exception)
            {
            }//catch
        }


        /// <summary>
        /// Deletes selected rows from the multiple method grid and clean up non selected children if deleted parents don't have rows
        /// </summary>
        private void DeleteMultipleMethodTableRows()
        {
            try
            {
                // Without a selection nothing happens, not even a prompt.
                if (this.ultraGridMultipleMethod.Selected.Rows.Count <= 0)
                    return;
                if (DialogResult.Yes ==
                    MessageBox.Show(Resource.MSG_DEL_MULTIMETHODGRIDROWS_YESNO,
                                    Resource.MSG_TITLE_OPTIMATOR,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Exclamation))
                {
                    // The sibling collection of the first selected row is captured before any
                    // deletion, so the rows that remain can be revalidated afterwards.
                    RowsCollection rowsCollection = this.ultraGridMultipleMethod.Selected.Rows[0].ParentCollection;
                    SelectedRowsCollection selectedRowsCol = this.ultraGridMultipleMethod.Selected.Rows;
                    UltraGridRow rowToDelete = null;

                    List<string> methodIdsToDel = new List<string>();

                    // Each row's method id is read as displayed text before that row is deleted.
                    for (int i = selectedRowsCol.Count - 1; i >= 0; i--)
                    {
                        rowToDelete = selectedRowsCol[i];
                        methodIdsToDel.Add(rowToDelete.Cells[OPTCMPINFO_METHODID].Text);
                        rowToDelete.Delete(false);
                    }
                    // All collected ids are handed to DeleteMethodRowsFromCompoundTable in one
                    // call, after every grid deletion is done.
                    DeleteMethodRowsFromCompoundTable(methodIdsToDel);

                    // Every row left in the captured collection is then revalidated, last to
                    // first.
                    for (int j = rowsCollection.Count - 1; j >= 0; j--)
                    {
                        rowToDelete = rowsCollection[j];
                        ValidateMultipleMethodTableRow(ref rowToDelete);
                    }

                }//yes
            }//try
            catch (Exception)
            {
            }//catch
        }


        /// <summary>
        /// stores rows or cell in the copy buffer for pasting
        /// </summary>
        private void CopyCompoundTableRowsOrCells()
        {
            try
            {
                // A row selection takes priority over a cell selection.
                if (this.ultraGrid.Selected.Rows.Count > 0)
                {
                    // Clone gives an empty table with the source schema. Each row copy therefore
                    // starts a fresh buffer and drops rows buffered before.
                    this.m_tableCopiedRows = ((DataRowView)(this.ultraGrid.Selected.Rows[0].ListObject)).DataView.Table.Clone();
                    // The band of the first selected row is recorded for the whole copy. Paste
                    // uses it to decide whether rows go to the top level or under the active row.
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.COMPOUND_TABLE, GRIDOPERATION.COPYROWS,
                                (BAND)(this.ultraGrid.Selected.Rows[0].Band.Index));
                    // Clearing these lists makes the grid forget an earlier cut, so a later paste
                    // deletes no source rows.
                    this.m_cutGridRows.Clear();
                    this.m_copiedDataRowViews.Clear();
                    // Rows are buffered in selection order. Entry i of m_copiedDataRowViews and
                    // row i of m_tableCopiedRows come from the same source row, which paste relies
                    // on.
                    for (int i = 0, j = this.ultraGrid.Selected.Rows.Count; i < j; i++)
                    {
                        DataRowView dataView = (DataRowView)(this.ultraGrid.Selected.Rows[i].ListObject);
                        this.m_copiedDataRowViews.Add(dataView);
                        this.m_tableCopiedRows.ImportRow(dataView.Row);
                    }
                }
                else if (this.ultraGrid.Selected.Cells.Count > 0)
                {
                    // A cell copy keeps no buffer of its own; paste relies on the clipboard filled
                    // below.
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.COMPOUND_TABLE, GRIDOPERATION.COPYCELLS,
                                (BAND)(this.ultraGrid.Selected.Cells[0].Band.Index));
                }
                // The grid's Copy runs for rows and cells alike, and the resulting clipboard text
                // is stored in m_lastCopiedData.
                this.ultraGrid.PerformAction(UltraGridAction.Copy);
                m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// stores rows or cell in the copy buffer for pasting
        /// </summary>
        private void CopyMultipleMethodTableRowsOrCells()
        {
            try
            {
                // Same buffering as the compound grid copy, but recorded against the
                // multiple-method table.
                if (this.ultraGridMultipleMethod.Selected.Rows.Count > 0)
                {
                    this.m_tableCopiedRows = ((DataRowView)(this.ultraGridMultipleMethod.Selected.Rows[0].ListObject)).DataView.Table.Clone();
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.MULTIPLEMETHOD_TABLE, GRIDOPERATION.COPYROWS,
                                (BAND)(this.ultraGridMultipleMethod.Selected.Rows[0].Band.Index));
                    this.m_cutGridRows.Clear();
                    this.m_copiedDataRowViews.Clear();
                    for (int i = 0; i < this.ultraGridMultipleMethod.Selected.Rows.Count; i++)
                    {
                        DataRowView dataView = (DataRowView)(this.ultraGridMultipleMethod.Selected.Rows[i].ListObject);
                        this.m_copiedDataRowViews.Add(dataView);
                        this.m_tableCopiedRows.ImportRow(dataView.Row);
                    }
                }
                else if (this.ultraGridMultipleMethod.Selected.Cells.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.MULTIPLEMETHOD_TABLE, GRIDOPERATION.COPYCELLS,
                                (BAND)(this.ultraGridMultipleMethod.Selected.Cells[0].Band.Index));
                }
                this.ultraGridMultipleMethod.PerformAction(UltraGridAction.Copy);
                m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// stores rows or cell in the copy buffer for pasting
        /// </summary>
        private void CopySummaryViewTableRowsOrCells()
        {
            try
            {
                // The summary grid has no row buffer. Both cell and row selections are recorded as
                // a cell copy, and when both exist the row selection's band wins because it is
                // recorded last.
                if (this.ultraGridSummaryView.Selected.Cells.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.SUMMARY_TABLE, GRIDOPERATION.COPYCELLS,
                                (BAND)(this.ultraGridSummaryView.Selected.Cells[0].Band.Index));
                }
                if (this.ultraGridSummaryView.Selected.Rows.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.SUMMARY_TABLE, GRIDOPERATION.COPYCELLS,
                                (BAND)(this.ultraGridSummaryView.Selected.Rows[0].Band.Index));
                }
                this.ultraGridSummaryView.PerformAction(UltraGridAction.Copy);
                m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// stores rows or cell in the copy buffer
        /// </summary>
        private void CutCompoundTableRowsOrCells()
        {
            try
            {
                // A row cut buffers rows like a copy but deletes nothing yet. The source rows are
                // removed only when the rows are pasted.
                if (this.ultraGrid.Selected.Rows.Count > 0)
                {
                    this.m_tableCopiedRows = ((DataRowView)(this.ultraGrid.Selected.Rows[0].ListObject)).DataView.Table.Clone();
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.COMPOUND_TABLE, GRIDOPERATION.CUTROWS,
                                (BAND)(this.ultraGrid.Selected.Rows[0].Band.Index));
                    this.m_cutGridRows.Clear();
                    this.m_copiedDataRowViews.Clear();
                    // Rows are buffered from the last selected to the first, so a paste writes
                    // them in reverse selection order. For example, rows selected as A, B, C
                    // arrive as C, B, A.
                    for (int i = this.ultraGrid.Selected.Rows.Count - 1; i >= 0; i--)
                    {
                        DataRowView dataView = (DataRowView)(this.ultraGrid.Selected.Rows[i].ListObject);
                        this.m_copiedDataRowViews.Add(dataView);
                        this.m_tableCopiedRows.ImportRow(dataView.Row);
                    }
                }
                else if (this.ultraGrid.Selected.Cells.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.COMPOUND_TABLE, GRIDOPERATION.CUTCELLS,
                                (BAND)(this.ultraGrid.Selected.Cells[0].Band.Index));
                    // Cut cells are kept as cell references so the paste can blank them once it
                    // succeeds. Only this cell branch runs the grid's Copy, so a row cut leaves
                    // the clipboard and m_lastCopiedData as they were.
                    this.m_copyGridCells.Clear();
                    foreach (UltraGridCell cell in this.ultraGrid.Selected.Cells)
                    {
                        this.m_copyGridCells.Add(cell);
                    }
                    this.ultraGrid.PerformAction(UltraGridAction.Copy);
                    m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
                }
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// stores rows or cell in the copy buffer
        /// </summary>
        private void CutMultipleMethodTableRowsOrCells()
        {
            try
            {
                // Same as the compound grid cut, except that rows are buffered in selection order.
                if (this.ultraGridMultipleMethod.Selected.Rows.Count > 0)
                {
                    this.m_tableCopiedRows = ((DataRowView)(this.ultraGridMultipleMethod.Selected.Rows[0].ListObject)).DataView.Table.Clone();
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.MULTIPLEMETHOD_TABLE, GRIDOPERATION.CUTROWS,
                                (BAND)(this.ultraGridMultipleMethod.Selected.Rows[0].Band.Index));
                    this.m_cutGridRows.Clear();
                    this.m_copiedDataRowViews.Clear();
                    for (int i = 0; i < this.ultraGridMultipleMethod.Selected.Rows.Count; i++)
                    {
                        DataRowView dataView = (DataRowView)(this.ultraGridMultipleMethod.Selected.Rows[i].ListObject);
                        this.m_copiedDataRowViews.Add(dataView);
                        this.m_tableCopiedRows.ImportRow(dataView.Row);
                    }
                }
                else if (this.ultraGridMultipleMethod.Selected.Cells.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.MULTIPLEMETHOD_TABLE, GRIDOPERATION.CUTCELLS,
                                (BAND)(this.ultraGridMultipleMethod.Selected.Cells[0].Band.Index));
                    this.m_copyGridCells.Clear();
                    foreach (UltraGridCell cell in this.ultraGridMultipleMethod.Selected.Cells)
                    {
                        this.m_copyGridCells.Add(cell);
                    }
                    this.ultraGridMultipleMethod.PerformAction(UltraGridAction.Copy);
                    m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
                }
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// stores rows or cell in the copy buffer
        /// </summary>
        private void CutSummaryViewTableRowsOrCells()
        {
            try
            {
                // Only cell cuts exist for the summary grid; a row selection alone records
                // nothing.
                if (this.ultraGridSummaryView.Selected.Cells.Count > 0)
                {
                    this.m_gridLastOperationDone.SetOperation(GRIDTABLE.SUMMARY_TABLE, GRIDOPERATION.CUTCELLS,
                                       (BAND)(this.ultraGridSummaryView.Selected.Cells[0].Band.Index));
                    this.m_copyGridCells.Clear();
                    foreach (UltraGridCell cell in this.ultraGridSummaryView.Selected.Cells)
                    {
                        this.m_copyGridCells.Add(cell);
                    }
                    this.ultraGridSummaryView.PerformAction(UltraGridAction.Copy);
                    m_lastCopiedData = Clipboard.GetText(TextDataFormat.Text);
                }
            }//try
            catch (Exception)
            {
            }//catch
        }

        /// <summary>
        /// Pastes cell or rows copied
        /// </summary>
        private void PasteCompoundTableRowsOrCells()
        {
            // Paste is switched on for the grid's multi-cell operations here and set back to
            // copy-with-headers at the end of the method.
            this.ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.CopyWithHeaders | AllowMultiCellOperation.Paste;
            try
            {
                // Row paste writes through the grid band, so the grid creates and binds each new
                // row.
                if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYROWS ||
                    this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS)
                {
                    UltraGridBand ultraGridBand = null;
                    DataRowView targetRowView = null;
                    RowsCollection rowsCollection = null;
                    BAND bandIndex = BAND.NONE;
                    // A recorded compound band pastes at the top level. Any other band pastes into
                    // the collection of the active cell's row, or of the active row if no cell is
                    // active, whatever band that turns out to be.
                    if (this.m_gridLastOperationDone.GridBand == BAND_COMPOUND)
                    {
                        ultraGridBand = this.ultraGrid.Rows[0].Band;
                        rowsCollection = this.ultraGrid.Rows;
                    }
                    else
                    {
                        if (ultraGridBand == null && this.ultraGrid.ActiveCell != null)
                        {
                            ultraGridBand = this.ultraGrid.ActiveCell.Band;
                            rowsCollection = this.ultraGrid.ActiveCell.Row.ParentCollection;
                        }
                        if (ultraGridBand == null && this.ultraGrid.ActiveRow != null)
                        {
                            ultraGridBand = this.ultraGrid.ActiveRow.Band;
                            rowsCollection = this.ultraGrid.ActiveRow.ParentCollection;
                        }
                    }
                    // The target band, not the recorded one, decides the method handling and the
                    // validation below.
                    bandIndex = (BAND)ultraGridBand.Index;
                    int count = rowsCollection.Count;
                    int selectedRowIdx = -1;

                    if (this.ultraGrid.Selected.Rows.Count > 0)
                    {
                        selectedRowIdx = this.ultraGrid.Selected.Rows[0].Index;
                    }

                    if (selectedRowIdx == -1)
                    {
                        selectedRowIdx = count;
                    }

                    if ((bandIndex == BAND_PRODUCTION) && ((selectedRowIdx + this.m_copiedDataRowViews.Count) > int.MaxValue))
                    {
                        MessageBox.Show(Resource.MSG_MAX_PROD_ALLOWED, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    if ((bandIndex == BAND_PRECURSORION) && ((selectedRowIdx + this.m_copiedDataRowViews.Count) > int.MaxValue))
                    {
                        MessageBox.Show(Resource.MSG_MAX_PREC_ALLOWED, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    // Copied rows overwrite existing rows from the first selected one onwards and
                    // are appended once the original count is passed. For example, with 5 rows,
                    // row 2 selected and 4 rows copied, rows 2, 3 and 4 are overwritten and the
                    // fourth copy is appended. Without a selection, all copies are appended.
                    int rowsIndexToInsert = count;
                    if (this.ultraGrid.Selected.Rows.Count > 0)
                    {
                        rowsIndexToInsert = this.ultraGrid.Selected.Rows[0].Index;
                    }
                    DataRowView copiedRowView = null;
                    UltraGridRow ultraGridRow = null;
                    // availMethodVec holds the indexes of copied methods skipped as duplicates, so
                    // a cut keeps their source rows. methodAlreadyExists stays true until the
                    // duplicate message has been shown once.
                    List<int> availMethodVec = new List<int>();
                    bool methodAlreadyExists = true;

                    for (int i = 0; i < this.m_copiedDataRowViews.Count; i++)
                    {
                        // Buffer rows are read at the same index as m_copiedDataRowViews.
                        copiedRowView = this.m_tableCopiedRows.DefaultView[i];

                        if (bandIndex == BAND_METHOD)
                        {
                            // A temporary row is added and removed only to reach the parent row
                            // and sibling collection that a new method row would get. The parent
                            // is then re-activated.
                            ultraGridRow = ultraGridBand.AddNew();
                            UltraGridRow one = ultraGridRow.ParentRow;
                            RowsCollection rowsCollection2 = ultraGridRow.ParentCollection;
                            ultraGridRow.Delete(false);
                            one.Activated = true;

                            if (rowsCollection2 != null)
                            {
                                bool foundMatch = false;

                                // A copied method whose METHODID text equals a sibling's is
                                // skipped, for example a method pasted back into its own compound.
                                for (int j = rowsCollection2.Count - 1; j >= 0; j--)
                                {
                                    if (copiedRowView[OPTCMPINFO_METHODID].ToString() == rowsCollection2[j].Cells[OPTCMPINFO_METHODID].Text)
                                    {
                                        foundMatch = true;
                                        if (methodAlreadyExists == true)
                                        {
                                            MessageBox.Show(Resource.MSG_METHOD_EXISTS, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            methodAlreadyExists = false;
                                        }
                                        break;
                                    }
                                }
                                if (foundMatch == true)
                                {
                                    availMethodVec.Add(i);
                                    continue;
                                }
                            }
                        }
                        // To overwrite, a throwaway new row shows which columns start as DBNull,
                        // and only those columns of the target are replaced with the copied
                        // values. Columns that a new row fills by default keep the target's
                        // values.
                        if (rowsIndexToInsert < count)
                        {
                            targetRowView = (DataRowView)(rowsCollection[rowsIndexToInsert].ListObject);
                            ultraGridRow = ultraGridBand.AddNew();
                            DataRowView newRowView = (DataRowView)(ultraGridRow.ListObject);
                            for (int j = newRowView.Row.ItemArray.GetLength(0) - 1; j >= 0; j--)
                            {
                                if (newRowView.Row[j] == DBNull.Value)
                                {
                                    targetRowView.Row[j] = copiedRowView.Row[j];
                                }
                            }
                            // A pasted compound gets a fresh GUID, so it does not share an id with
                            // its source.
                            if (ultraGridRow.Band.Index == (int)BAND_COMPOUND)
                            {
                                targetRowView.Row[OPTCMPINFO_COMPOUNDID] = Guid.NewGuid().ToString();
                            }
                            ultraGridRow.Delete(false);
                            // The overwritten row gets a new RowID from GetNewRowID and becomes
                            // active, and the index moves on to the next row.
                            rowsCollection[rowsIndexToInsert].Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.COMPOUND_TABLE).ToString(), false);
                            rowsCollection[rowsIndexToInsert].Activated = true;
                            rowsIndexToInsert++;
                        }
                        else
                        {
                            // To append, each DBNull column of the new row takes the copied value.
                            ultraGridRow = ultraGridBand.AddNew();
                            targetRowView = (DataRowView)(ultraGridRow.ListObject);
                            for (int j = targetRowView.Row.ItemArray.GetLength(0) - 1; j >= 0; j--)
                            {
                                if (targetRowView.Row[j] == DBNull.Value)
                                {
                                    targetRowView.Row[j] = copiedRowView.Row[j];
                                }
                            }
                            if (ultraGridRow.Band.Index == (int)BAND_COMPOUND)
                            {//sets different ID than the copied one

                                targetRowView.Row[OPTCMPINFO_COMPOUNDID] = Guid.NewGuid().ToString();
                            }
                            ultraGridRow.Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.COMPOUND_TABLE).ToString(), false);
                        }
                    }
                    // To complete a cut, source rows are deleted from their table, last to first.
                    // Methods skipped as duplicates are left where they were.
                    if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS)
                    {
                        for (int i2 = this.m_copiedDataRowViews.Count - 1; i2 >= 0; i2--)
                        {
                            if (!availMethodVec.Contains(i2))
                            {
                                this.m_copiedDataRowViews[i2].Delete();
                            }
                        }
                    }
                    // A top-level paste rebuilds the compound-name map and validates per compound
                    // name. Lower levels validate each row of the target collection at the target
                    // band.
                    if (rowsCollection.Band.Index == (int)BAND_COMPOUND)
                    {
                        this.ResetDictCompNameVsGridRowIndexes();

                        foreach (KeyValuePair<string, List<int>> compNameVs in m_mapCompNameVsGridRowIndexes)
                        {
                            this.ValidateCompoundGridRow(compNameVs.Key);
                        }
                    }
                    else
                    {
                        foreach (UltraGridRow rowG in rowsCollection)
                        {
                            ultraGridRow = rowG;
                            ValidateCompoundTableRow(ref ultraGridRow, bandIndex);
                        }
                    }
                }

                List<UltraGridRow> ultraGridRows = new List<UltraGridRow>();

                if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYCELLS ||
                    this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS)
                {
                    // Cell paste uses the grid's own clipboard paste. The recorded table is not
                    // checked, so cells cut in another grid are pasted here and then blanked in
                    // that grid.
                    if (this.ultraGrid.PerformAction(UltraGridAction.Paste) == true)
                    {
                        if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS)
                        {
                            foreach (UltraGridCell cell in this.m_copyGridCells)
                            {
                                // The source cells of a cut are emptied only when the paste
                                // reports success.
                                cell.SetValue(DBNull.Value, false);
                            }
                        }
                    }
                }
                //Reset the flags
                if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS ||
                    this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS)
                {
                    // After a cut, the record and both buffers are cleared so the cut is pasted
                    // only once. A copy keeps its record and can be pasted again.
                    this.m_gridLastOperationDone.ResetToDefault();
                    this.m_cutGridRows.Clear();
                    this.m_copyGridCells.Clear();
                }
                // With no recorded operation the grid pastes whatever the clipboard holds. This
                // does not run just after a cut paste has reset it, so a cut is pasted only once.
                else if (this.m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.NONE)
                {
                    this.ultraGrid.PerformAction(UltraGridAction.Paste);
                }

            }//try
            catch (Exception ex)
            {
                // Errors are written to the console, not shown to the user, and the logged text
                // names the context-menu handler.
                Console.WriteLine("Exception in OptimatorUI.contextmenuGrid_Paste_Click() :" + ex.Message);
            }//catch
            this.ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.CopyWithHeaders;
        }

        #endregion Private Methods
    }
}

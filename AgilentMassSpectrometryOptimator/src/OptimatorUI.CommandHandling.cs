/*
 * Routes the form's menu, toolbar and shortcut commands to the project, compound-table,
 * multiple-method and summary-view handlers. It also implements grid paste, row ID numbering and a
 * few validation helpers. PerformAction is the single dispatcher: it shows a wait cursor, switches
 * on the command, and for clipboard commands picks the handler by which control has focus. Copy,
 * cut and paste work together through shared state: m_gridLastOperationDone records the pending
 * grid operation, while m_copiedDataRowViews, m_tableCopiedRows, m_copyGridCells and m_cutGridRows
 * hold what was copied or cut. Text-box copy and cut clear that state, so a later grid paste falls
 * back to the grid's own clipboard paste; row IDs come from two per-table counters that ResetRowID
 * restarts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;

using Agilent.MassSpectrometry.Optimator.Shared;

using System.IO;
using Infragistics.Win.UltraWinDock;
using System.Windows.Forms.VisualStyles;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI {
    partial class OptimatorUI 
    {
        /// <summary>
        /// Pastes into the multiple-method grid according to the last recorded grid operation.
        /// Copied or cut rows are written row by row into the data source, copied or cut cells go
        /// through the grid's own Paste action, and with nothing pending the clipboard is pasted as
        /// it is. Paste and Undo are allowed only for the length of this call. The setting goes
        /// back to Copy and Delete afterwards even when an exception was caught, because the catch
        /// only writes to the console.
        /// </summary>
        private void PasteMultipleMethodTableRowsOrCells()
        {
            //lets enable all multicell operations
            this.ultraGridMultipleMethod.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Delete | AllowMultiCellOperation.Paste | AllowMultiCellOperation.Undo;
            try {
                // Row paste. Each pasted row gets its own fresh method ID and RowID instead of
                // keeping those of the row it was copied from.
                if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYROWS ||
                     m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS) {
                    int nRowCount = this.ultraGridMultipleMethod.Rows.Count;
                    // Pasting starts at the first selected row, or after the last row when nothing
                    // is selected. Example: with 5 rows, row 3 selected and 4 copied rows, rows 3
                    // and 4 are overwritten and 2 rows are appended.
                    int rowIndex = nRowCount;
                    if (this.ultraGridMultipleMethod.Selected.Rows.Count > 0) {
                        rowIndex = this.ultraGridMultipleMethod.Selected.Rows[0].Index;
                    }
                    // The loop count comes from m_copiedDataRowViews, while the values are read
                    // from m_tableCopiedRows.DefaultView by the same index. The copy step must
                    // therefore fill both with the same rows in the same order.
                    for (int i = 0; i < m_copiedDataRowViews.Count; i++) {
                        DataRowView dataRowFrom = m_tableCopiedRows.DefaultView[i];
                        if (rowIndex < nRowCount) {
                            DataRowView dataRowTo = (DataRowView)this.ultraGridMultipleMethod.Rows[rowIndex].ListObject;
                            // Overwriting an existing row copies only the columns listed in
                            // ColumnList and keeps the method ID column out. The row then receives
                            // a new method ID and a new RowID.
                            foreach (string strColumnName in m_multipleMethodInfo.ColumnList) {
                                if (strColumnName != Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_METHODID) {
                                    dataRowTo[strColumnName] = dataRowFrom[strColumnName];
                                }
                            }
                            dataRowTo[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_METHODID] = m_multipleMethodInfo.GetMethodID("");
                            this.ultraGridMultipleMethod.Rows[rowIndex].Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.MULTIPLEMETHOD_TABLE).ToString(), false);
                            rowIndex++;
                        } else {
                            // Past the end of the grid, AddNewRecord creates the row together with
                            // its method ID. The whole ItemArray is then copied from the source,
                            // which also overwrites the method ID, so the new ID is saved first
                            // and written back afterwards.
                            DataRowView dataRowTo = m_multipleMethodInfo.AddNewRecord("");
                            String strMethodID = dataRowTo[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_METHODID].ToString();
                            dataRowTo.Row.ItemArray = dataRowFrom.Row.ItemArray;
                            dataRowTo[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_METHODID] = strMethodID;
                            // The new record is taken to be the grid's last row, which then
                            // receives a fresh RowID. The check skips this when the grid shows no
                            // rows at all.
                            int nLastRowIndex = this.ultraGridMultipleMethod.Rows.Count - 1;
                            if (nLastRowIndex >= 0) {
                                this.ultraGridMultipleMethod.Rows[nLastRowIndex].Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.MULTIPLEMETHOD_TABLE).ToString(), false);
                            }
                        }
                    }
                    // For a cut, the original rows held in m_copiedDataRowViews are deleted from
                    // the end of the list back to the start, only after every copy has been
                    // written.
                    if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS) {
                        for (int i = m_copiedDataRowViews.Count - 1; i >= 0; i--) {
                            m_copiedDataRowViews[i].Delete();
                        }
                    }
                    ValidateMultipleMethodTableRows();
                }
                if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYCELLS ||
                    m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS) {
                    // Cell paste uses the grid's Paste action. Only when that action returns true
                    // are the cut source cells cleared to DBNull, so a failed paste leaves the cut
                    // cells unchanged.
                    if (ultraGridMultipleMethod.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Paste)) {
                        if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS) {
                            foreach (UltraGridCell ultracell in m_copyGridCells) {
                                ultracell.SetValue(DBNull.Value, false);
                            }
                        }
                    }
                    ValidateMultipleMethodTableRows();
                }

                //we have performed operation, pasted the cells or rows, so reset the last operation we are storing
                if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS ||
                    m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS) {
                    // Only a cut is reset after pasting. A copy is left pending, so the same
                    // copied rows or cells can be pasted again by later calls.
                    m_gridLastOperationDone.ResetToDefault();
                    m_cutGridRows.Clear();
                    m_copyGridCells.Clear();
                }
                // With no pending copy or cut, the grid handles whatever is on the clipboard. This
                // does not run just after a cut has been reset above, so a cut is pasted only once
                // in the same call.
                else if ((m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.NONE)) {
                    //just handle the new multi-cell operation option now we support only if no copy rows or operations are performed
                    ultraGridMultipleMethod.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Paste);
                }
            } catch (Exception ex) {
                System.Console.WriteLine("Exception in OptimatorUI.PasteMultipleMethodTableRowsOrCells() :" + ex.Message);
            }
            //lets set back the multicell operations to default spreadsheet style options - group by row range and block cell ranges.
            this.ultraGridMultipleMethod.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Delete;
        }

        /// <summary>
        /// Pastes into the summary-view grid, where only cell operations apply. Copied or cut cells
        /// go through the grid's Paste action, and cut source cells are cleared to DBNull when that
        /// paste succeeds. With no pending operation, the clipboard is pasted directly. Paste and
        /// Undo are enabled just for this call and are turned off again after the catch. Pending
        /// row operations match neither branch and do nothing, and the pending state is not reset
        /// here.
        /// </summary>
        private void PasteSummaryViewTableRowsOrCells()
        {
            //lets enable all multicell operations
            this.ultraGridSummaryView.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Delete | AllowMultiCellOperation.Paste | AllowMultiCellOperation.Undo;
            try {
                if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYCELLS ||
                    m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS) {
                    if (ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Paste)) {
                        if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS) {
                            foreach (UltraGridCell ultracell in m_copyGridCells) {
                                ultracell.SetValue(DBNull.Value, false);
                            }
                        }
                    }
                }
                if ((m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.NONE)) {
                    //just handle the new multi-cell operation option now we support only if no copy rows or operations are performed
                    ultraGridSummaryView.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.Paste);
                }
            } catch (Exception ex) {
                System.Console.WriteLine("Exception in OptimatorUI.PasteMultipleMethodTableRowsOrCells() :" + ex.Message);
            }
            //lets set back the multicell operations to default spreadsheet style options - group by row range and block cell ranges.
            this.ultraGridSummaryView.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Delete;
        }

        /// <summary>
        /// Hands out the next row ID for the compound or multiple-method table by pre-incrementing
        /// that table's own counter. After ResetRowID sets a counter to -1, the first ID is 0, then
        /// 1, 2 and so on. Any other table value returns -1 and leaves both counters unchanged.
        /// </summary>
        private long GetNewRowID(GRIDTABLE gridTable)
        {
            if (gridTable == GRIDTABLE.COMPOUND_TABLE) {
                return ++m_rowIDForCompoundTable;                
            } else if (gridTable == GRIDTABLE.MULTIPLEMETHOD_TABLE) {
                return ++m_rowIDForMultipleMethodTable;
            }
            return -1;
        }

        /// <summary>
        /// Restarts one table's row ID counter at -1, so that the next GetNewRowID call for that
        /// table yields 0. The other table's counter is not touched.
        /// </summary>
        private void ResetRowID(GRIDTABLE gridTable)
        {
            if (gridTable == GRIDTABLE.COMPOUND_TABLE) {
                m_rowIDForCompoundTable = -1;
            }
            if (gridTable == GRIDTABLE.MULTIPLEMETHOD_TABLE) {
                m_rowIDForMultipleMethodTable = -1;
            }
        }

        /// <summary>
        /// Runs one command. A wait cursor is shown for the duration, and the previous cursor is
        /// put back in the finally block, which also covers the early returns inside the cases. Any
        /// exception thrown by a handler is caught and dropped, so a failing command shows no
        /// message from here.
        /// </summary>
        private void PerformAction(CMD_HANDLE action)
        {
            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                switch (action)
                {
                    case CMD_HANDLE.CMD_NEW_PROJECT:
                        CreateNewProject(true);
                        break;

                    case CMD_HANDLE.CMD_LOAD_PROJECT:
                        LoadProject();
                        break;

                    case CMD_HANDLE.CMD_SAVE_PROJECT:
                        {
                            // In summary view, UpdateData commits pending edits in the summary
                            // grid first. IsSummaryViewChanged then reflects them, and the
                            // compound table is refreshed from them before the project is saved.
                            if (ckSummaryView.Checked)
                            {
                                this.ultraGridSummaryView.UpdateData();
                                if (m_compoundInfo.IsSummaryViewChanged)
                                {
                                    // parameters for summary view table were changed
                                    RefreshCompoundTable();
                                }
                            }
                            
                            // The summary table is refreshed only when SaveProject reports
                            // success, but the multi-valued columns are refreshed either way.
                            if (SaveProject(m_projectName))
                            {
                                // Save successful
                                RefreshSummaryTable();
                            }

                            RefreshMultiValuedColumns();
                        }
                        break;

                    case CMD_HANDLE.CMD_SAVEAS_PROJECT:
                        {
                            if (SaveAsProject())
                            {
                                // Save successful
                                RefreshSummaryTable();
                            }

                            RefreshMultiValuedColumns();
                        }
                        break;

                    case CMD_HANDLE.CMD_SAVE_COMPOUNDS:
                        {
                            // [Begin] While saving compound records make sure to update the "current row" in the grid.
                            // if user edited compund beyond expected character limit we should stop him.
                            // It happens when user uses 'Tab' key for cell editting
                            if (this.ultraGrid.ActiveRow != null)
                            {
                                // Update commits the active row's pending edits in each grid, so
                                // that validation and saving below see the values just typed.
                                this.ultraGrid.ActiveRow.Update();
                            }
                            if (this.ultraGridMultipleMethod.ActiveRow != null)
                            {
                                this.ultraGridMultipleMethod.ActiveRow.Update();
                            } 
                            // [End] 
                            if (ValidateCompoundSetupTab())
                            {
                                // save the multiple method table for the project.
                                m_multipleMethodInfo.Save();
                                // The multiple-method table is saved before the compound records
                                // and stays saved even if the compound save then fails. The
                                // summary table is refreshed only when the compound save succeeds.
                                if (!SaveCompoundRecordsInDataBase(ref m_compoundInfo, m_projectName))
                                {
                                    MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ERR_SAVECALL_COMPOUND, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                else
                                {
                                    RefreshSummaryTable();
                                }
                            }
                            else
                            {
                                MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ERR_IN_COMPOUNDTAB, Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.DATA_ERROR,MessageBoxButtons.OK,MessageBoxIcon.Error);
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_DELETE_PROJECT:
                        {
                            // The dialog's help requests go to the main window's help handler.
                            // Cancelling returns at once, and the finally block still restores the
                            // cursor.
                            ProjectDialog deleteProjectDialog = new ProjectDialog(ProjectDialog.DIALOGTYPE.DELETEPROJECT);
                            deleteProjectDialog.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);

                            if (DialogResult.OK != deleteProjectDialog.ShowDialog())
                            {
                                return; // nothing was deleted
                            }
                            
                            // Repaints the form after the dialog closes and before the deletion
                            // starts.
                            this.Refresh();

                            // delete the projects
                            DeleteProjects(deleteProjectDialog.ProjectNames);
                        }
                        break;

                    case CMD_HANDLE.CMD_CLEAR_RESULT:
                        ClearResult();
                        break;

                    case CMD_HANDLE.CMD_START_OPTIMIZATION:
                        StartOptimizationProcess();
                        break;

                    case CMD_HANDLE.CMD_STOP_OPTIMIZATION:
                        {
                            // The Stop toolbar tool and the matching main menu item are disabled
                            // only when stopping succeeded, so a failed stop can be tried again.
                            bool succeed = StopOptimizationProcess();
                            if (succeed)
                            {
                                ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].SharedProps.Enabled = false;
                                m_mapMainMenuItems[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].Enabled = false;
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_START_IBP:
                        StartIonBreakdownProfile();
                        break;

                    case CMD_HANDLE.CMD_IMPORT_FROM_EXCEL:
                        {
                            // The command does nothing while its toolbar tool is disabled. The
                            // same check guards the other import, export, extraction and
                            // conversion commands below.
                            if (false == ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.IMPORT_FR_EXCEL.ToString()].SharedProps.Enabled)
                            {
                                return;
                            }

                            // Counting rows across all bands before and after the import shows
                            // whether the count changed. Only then is the summary view rebuilt
                            // through its checkbox handler and the compound tab brought to the
                            // front. Example: 10 rows before and 14 after triggers the refresh,
                            // while 10 and 10 does not.
                            int nRowCount = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count;

                            ImportCompoundsFromExcel();

                            if (nRowCount != SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count)
                            {
                                // New rows are imported!
                                ckSummaryView_CheckedChanged(null, null);
                                this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_EXPORT_TO_EXCEL:
                        {
                            if (false == ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.EXPORT_TO_EXCEL.ToString()].SharedProps.Enabled)
                            {
                                return;
                            }

                            ExportCompoundsToExcel();
                        }
                        break;

                    case CMD_HANDLE.CMD_IMPORT_FROM_COMPBROWSER:
                        {
                            if (false == ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.IMPORT_FR_DB.ToString()].SharedProps.Enabled)
                            {
                                return;
                            }

                            int nRowCount = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count;

                            ImportCompoundsFromCompoundsBrowser();

                            if (nRowCount != SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count)
                            {
                                // New row are imported!
                                ckSummaryView_CheckedChanged(null, null);
                                this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_EXTRACTPEPTIDE:
                        {
                            if (false == ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.EXTRACT_PEPTIDE.ToString()].SharedProps.Enabled)
                            {
                                return;
                            }
                            
                            int nRowCount = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count;                            
                            // The application mode is read before the extraction and used
                            // afterwards to decide how the compound grid columns are set up.
                            Agilent.MassSpectrometry.Optimator.Shared.OPTIMIZER_APPMODE appMode = OptimatorUI.OptimizerApplicationMode;
                            ExtraPeptideFromDAMethod();

                            if (nRowCount != SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count)
                            {
                                // New row are imported!
                                ckSummaryView_CheckedChanged(null, null);
                                this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                                // The comparison is against SMALLMOL, so every other application
                                // mode takes this branch.
                                if (appMode != Agilent.MassSpectrometry.Optimator.Shared.OPTIMIZER_APPMODE.SMALLMOL) {
                                    //if mode is not MRM, then we need to reset the compound table grid to make sequence name and sequence columns editable.
                                    this.SetGridColumnVisible(GRIDTABLE.COMPOUND_TABLE, m_arrGridColumnVisible);
                                    //update the sequence and sequencename column headers as we just enable these two columns.
                                    this.ultraGrid.DisplayLayout.Bands[0].Columns[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_COMPOUND_NAME].Header.Caption = Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.HDR_SEQUENCENAME;
                                    this.ultraGrid.DisplayLayout.Bands[0].Columns[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_FORMULA].Header.Caption = Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.HDR_SEQUENCE;
                                }
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_CSV_TO_PSQ:
                        {
                            if (false == ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.CSV_TO_PSQ.ToString()].SharedProps.Enabled)
                            {
                                return;
                            }                       

                            ConvertCSVtoPSQ();
                            
                        }
                        break;

                    case CMD_HANDLE.CMD_ADDNEW_RECORD:
                        {
                            // Which grid gets the new row depends on the focused control. With any
                            // other control focused, the command does nothing.
                            if (this.ActiveControl == this.ultraGrid)
                            {
                                AddNewRowToCompoundTable(false);
                            }
                            else if (this.ActiveControl == this.ultraGridMultipleMethod)
                            {
                                AddNewRowToMultipleMethodTable();
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_ADDNEW_CHILDRECORD:
                        {
                            if (this.ActiveControl == this.ultraGrid)
                            {
                                // A child record can only be added through the compound grid. The
                                // command is ignored for every other control.
                                AddNewRowToCompoundTable(true);
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_COPY:
                        {
                            if (this.ActiveControl == this.ultraGrid)
                            {
                                CopyCompoundTableRowsOrCells();
                            }
                            else if (this.ActiveControl == this.ultraGridMultipleMethod)
                            {
                                CopyMultipleMethodTableRowsOrCells();
                            }
                            else if (this.ActiveControl == this.ultraGridSummaryView)
                            {
                                CopySummaryViewTableRowsOrCells();
                            }
                            else if (this.ActiveControl is TextBoxBase)
                            {
                                // Copying from a text box puts its selected text on the clipboard
                                // and clears every pending grid copy or cut. A later grid paste
                                // then takes the NONE path and pastes this text through the grid's
                                // own Paste action. The true argument keeps the data on the
                                // clipboard after the application exits.
                                TextBoxBase txt = (TextBoxBase)this.ActiveControl;
                                Clipboard.SetDataObject(txt.SelectedText, true);
                                if (m_tableCopiedRows != null && m_tableCopiedRows.Rows.Count > 0)
                                {
                                    m_tableCopiedRows.Rows.Clear();
                                }
                                m_gridLastOperationDone.SetOperation(GRIDTABLE.NONE, GRIDOPERATION.NONE, BAND.NONE);
                                m_cutGridRows.Clear();
                                m_copiedDataRowViews.Clear();
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_CUT:
                        {
                            if (this.ActiveControl == this.ultraGrid)
                            {
                                // Only the compound grid supports cut. The multiple-method and
                                // summary grids ignore the command.
                                CutCompoundTableRowsOrCells();
                            }
                            else if (this.ActiveControl == this.ultraGridMultipleMethod)
                            {
                                // do nothing.
                            }
                            else if (this.ActiveControl is TextBoxBase)
                            {
                                TextBoxBase txt = (TextBoxBase)this.ActiveControl;
                                Clipboard.SetDataObject(txt.SelectedText, true);
                                // The selection is removed after its text reaches the clipboard.
                                // The pending grid state is then cleared, as for a text-box copy.
                                txt.SelectedText = string.Empty;
                                if (m_tableCopiedRows != null && m_tableCopiedRows.Rows.Count > 0)
                                {
                                    m_tableCopiedRows.Rows.Clear();
                                }
                                m_gridLastOperationDone.SetOperation(GRIDTABLE.NONE, GRIDOPERATION.NONE, BAND.NONE);
                                m_cutGridRows.Clear();
                                m_copiedDataRowViews.Clear();
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_PASTE:
                        {
                            if (this.ActiveControl == this.ultraGrid)
                            {
                                PasteCompoundTableRowsOrCells();
                            }
                            else if (this.ActiveControl == this.ultraGridMultipleMethod)
                            {
                                //just handle the new multi-cell operation
                                PasteMultipleMethodTableRowsOrCells();
                            }
                            else if (this.ActiveControl == this.ultraGridSummaryView)
                            {
                                PasteSummaryViewTableRowsOrCells();
                            }
                            else if (this.ActiveControl is TextBoxBase)
                            {
                                TextBoxBase txt = (TextBoxBase)this.ActiveControl;
                                // Only plain text on the clipboard is inserted, replacing the text
                                // box selection. Other clipboard formats are ignored.
                                IDataObject data = Clipboard.GetDataObject();
                                if (data.GetDataPresent(DataFormats.Text))
                                {
                                    txt.SelectedText = (string)data.GetData(DataFormats.Text);
                                }
                            }
                        }
                        break;
                    
                    case CMD_HANDLE.CMD_DELETE:
                        {
                            if (this.ActiveControl is UltraGrid)
                            {
                                UltraGrid activeGrid = (UltraGrid)this.ActiveControl;
                                // Selected rows take priority over selected cells. Rows are
                                // deleted as records in the compound or multiple-method grid,
                                // while selected rows in any other grid lead to no action.
                                if (activeGrid.Selected.Rows.Count > 0)
                                {
                                    if (activeGrid == this.ultraGrid)
                                    {
                                        DeleteCompoundTableRows();
                                    }
                                    else if (activeGrid == this.ultraGridMultipleMethod)
                                    {
                                        DeleteMultipleMethodTableRows();
                                    }
                                }
                                else if (activeGrid.Selected.Cells.Count > 0)
                                {
                                    // Delete contents of cells in grid.
                                    try
                                    {
                                        // Delete is added to the allowed multi-cell operations
                                        // just for this action. The XOR in the finally block
                                        // clears that flag again, since the |= here has made sure
                                        // it is set. Errors from the delete are swallowed.
                                        activeGrid.DisplayLayout.Override.AllowMultiCellOperations |= Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Delete;
                                        activeGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.DeleteCellContents);

                                        // something changed, re-calculate cycle time
                                        if (activeGrid == this.ultraGrid)
                                        {
                                            CalculateCycleTimes();
                                        }
                                    }
                                    catch (System.Exception)
                                    {

                                    }
                                    finally
                                    {
                                        activeGrid.DisplayLayout.Override.AllowMultiCellOperations ^= Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Delete;
                                    }
                                }
                            }
                            else if (this.ActiveControl is TextBoxBase)
                            {
                                // In a text box, Delete removes the selected text unless the box
                                // is read-only.
                                TextBoxBase txt = (TextBoxBase)this.ActiveControl;
                                if (txt.ReadOnly == false)
                                {
                                    txt.SelectedText = String.Empty;
                                }
                            }
                            
                        }
                        break;

                    case CMD_HANDLE.CMD_DELETE_ROW:
                        {
                            // Works like the Delete command for grids, but a focused text box is
                            // ignored here.
                            if (this.ActiveControl is UltraGrid)
                            {
                                UltraGrid activeGrid = (UltraGrid)this.ActiveControl;
                                if (activeGrid.Selected.Rows.Count > 0)
                                {
                                    if (activeGrid == this.ultraGrid)
                                    {
                                        DeleteCompoundTableRows();
                                    }
                                    else if (activeGrid == this.ultraGridMultipleMethod)
                                    {
                                        DeleteMultipleMethodTableRows();
                                    }
                                }
                                else if (activeGrid.Selected.Cells.Count > 0)
                                {
                                    try
                                    {
                                        activeGrid.DisplayLayout.Override.AllowMultiCellOperations |= Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Delete;
                                        activeGrid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.DeleteCellContents);

                                        // something changed, re-calculate cycle time
                                        if (activeGrid == this.ultraGrid)
                                        {
                                            CalculateCycleTimes();
                                        }
                                    }
                                    catch (System.Exception)
                                    {

                                    }
                                    finally
                                    {
                                        activeGrid.DisplayLayout.Override.AllowMultiCellOperations ^= Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Delete;
                                    }
                                }
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_FILL_DOWN:
                        {
                            // RefreshMenuItem runs first for the Fill item. The command proceeds
                            // only if the Fill main menu item is enabled afterwards, and the
                            // fill-column case uses the same check.
                            RefreshMenuItem(CONTEXT_MENU_ITEMS.FILL);
                            if (false == m_mapMainMenuItems[CONTEXT_MENU_ITEMS.FILL.ToString()].Enabled)
                            {
                                return;
                            }

                            FillDown();
                        }
                        break;

                    case CMD_HANDLE.CMD_FILL_COLUMN:
                        {
                            RefreshMenuItem(CONTEXT_MENU_ITEMS.FILL);
                            if (false == m_mapMainMenuItems[CONTEXT_MENU_ITEMS.FILL.ToString()].Enabled)
                            {
                                return;
                            }

                            FillColumn();
                        }
                        break;

                    case CMD_HANDLE.CMD_SELECTALL:
                        {
                            if (this.ActiveControl is UltraGrid)
                            {
                                UltraGrid activeGrid = (UltraGrid)this.ActiveControl;
                                // Every row in the grid's top-level Rows collection is marked as
                                // selected, one at a time.
                                int nRowCount = activeGrid.Rows.Count;
                                for (int i = 0; i < nRowCount; i++)
                                {
                                    activeGrid.Rows[i].Selected = true;
                                }
                            }
                            else if (this.ActiveControl is TextBoxBase)
                            {
                                TextBoxBase txt = (TextBoxBase)this.ActiveControl;
                                txt.SelectAll();
                            }
                        }
                        break;

                    case CMD_HANDLE.CMD_CLOSE_APPLICATION:
                        {
                            // Closing the form from here raises its normal closing events.
                            Close();
                        }
                        break; 
                    // Commands not listed above are ignored.
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {

            }
            finally
            {
                Cursor.Current = cursor;
            }
        }
        /// <summary>
        /// Splits a delimited string into its parts. Null, empty or all-whitespace input yields an
        /// empty list. Only the whole string is trimmed, not each part, and empty parts are kept.
        /// Example: with ',' the input ' a, ,b ' gives 'a', ' ' and 'b', and 'a,,b' gives 'a', ''
        /// and 'b'. Any exception is swallowed, and the items collected so far are returned.
        /// </summary>
        private static List<string> ExtractList(string strList, char delimiterChar)
        {
            List<string> listItem = new List<string>();

            try
            {
                if (string.IsNullOrEmpty(strList) || string.IsNullOrEmpty(strList.Trim()))
                {
                    return listItem;
                }
                // Trimming here keeps leading and trailing spaces out of the first and last parts.
                strList = strList.Trim();

                if (string.IsNullOrEmpty(strList))
                {
                    return listItem;
                }

                string[] arrStrings = strList.Split(new char[] { delimiterChar });

                int nStringCount = arrStrings.Length;
                for (int nIndex = 0; nIndex < nStringCount; ++nIndex)
                {
                    listItem.Add(arrStrings[nIndex]);
                }
            }
            catch (Exception)
            {
            }

            return listItem;
        }
        /// <summary>
        /// Accepts a folder only if it exists and is not the root of its drive. Root and path are
        /// compared case-insensitively after trimming backslashes from both ends. So 'C:\' fails,
        /// because both become 'C:', while an existing 'C:\Methods\' passes. Exceptions from
        /// GetDirectoryRoot on invalid input are not caught here.
        /// </summary>
        private static bool ValidateFolderPath(string methodFilePath)
        {
            char[] charSeparator = new char[] { '\\' };
            string strRootFolder = Directory.GetDirectoryRoot(methodFilePath);
            if (false == Directory.Exists(methodFilePath) ||
                string.Compare(strRootFolder.Trim(charSeparator),
                    methodFilePath.Trim(charSeparator), true) == 0)
            {
                // invalid path
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks that the given compound rows can be used together in a multi-compound run. Every
        /// row must share the first row's vial number, and each row must have child rows down three
        /// band levels, with a non-empty product ion in every row of the deepest level. The first
        /// failure returns false. With bShowErrorMessagebox set, a vial mismatch shows its message
        /// at once, while band failures set bUnknownProducIon and get their message from the
        /// finally block. Null or empty input returns true, and so does any exception.
        /// </summary>
        private bool DoMultiCompoundValidation(List<UltraGridRow> listGridRows, bool bShowErrorMessagebox)
        {
            // Start to check
            bool bResult = true;
            bool bWrongFragmentor = false;
            bool bUnknownProducIon = false;
            try
            {
                if (listGridRows == null || listGridRows.Count <= 0)
                {
                    bResult = true;
                    return true;
                }

                string strVialNumber = listGridRows[0].Cells[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_VIALNUMBER].Text.Trim();
                // 1) all vial position should be same
                for (int i = listGridRows.Count - 1; i >= 0; i--)
                {
                    string strInnerVialNumber = listGridRows[i].Cells[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_VIALNUMBER].Text.Trim();
                    // Vial numbers are trimmed and compared ignoring case, so ' A1 ' and 'a1'
                    // count as the same vial.
                    if (string.Compare(strVialNumber, strInnerVialNumber, true) != 0)
                    {
                        if (bShowErrorMessagebox)
                        {
                            MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_NOT_SAME_VIALPOSITION, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        // bResult is still true here, so the finally block adds no second message
                        // after this one.
                        return false;
                    }

                    // 2) check first band
                    if (listGridRows[i].HasChild() == false)
                    {
                        // A row without children fails as an unknown product ion. Clearing bResult
                        // lets the finally block show that message.
                        bResult = false;
                        bUnknownProducIon = true;
                        return false;
                    }

                    // 3) check for second band
                    foreach (UltraGridRow gridRow1 in listGridRows[i].ChildBands[0].Rows)
                    {
                        if (gridRow1.HasChild() == false)
                        {
                            bResult = false;
                            bUnknownProducIon = true;
                            return false;
                        }

                        // 4) check 3rd band
                        foreach (UltraGridRow gridRow2 in gridRow1.ChildBands[0].Rows)
                        {
                            if (gridRow2.HasChild() == false)
                            {
                                bUnknownProducIon = true;
                                bResult = false;
                                return false;
                            }

                            // The product ion is read from these deepest rows. An empty or
                            // whitespace-only value fails the whole check.
                            foreach (UltraGridRow gridRow3 in gridRow2.ChildBands[0].Rows)
                            {
                                // not using product ion / unknown product ion
                                if (string.IsNullOrEmpty(gridRow3.Cells[Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OPTCMPINFO_PRODUCTION].Text.Trim()))
                                {
                                    bUnknownProducIon = true;
                                    bResult = false;
                                    return false;
                                }
                            }
                        }
                    }
                }

                bResult = true;
                return true;
            }
            catch (System.Exception)
            {
                // An exception counts as passing the check. bResult is still true in that case, so
                // no message is shown.
                return true;
            }
            finally
            {
                // The finally block runs on every return from the try, so this is where band-check
                // failures get their message.
                if (bShowErrorMessagebox && !bResult)
                {
                    if (bWrongFragmentor)
                    {
                        MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_MULTICMPD_KNOWN_FRAGMENTOR, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                if (bShowErrorMessagebox && !bResult)
                {
                    if (bUnknownProducIon)
                    {
                        MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_CANT_SELECT_COMP_UNKNWON_PRODUCT_FOR_MULTIMRM, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the length of the longest method file name, with its folder path removed, among
        /// the visible rows of the multiple-method grid. Rows whose MethodName text is exactly
        /// 'Unknown Method' are skipped. Example: 'Methods\abc.m' counts as 5. With no qualifying
        /// rows the result is 0, and an exception is traced and also returns 0. The trace entry and
        /// exit are paired through the finally block.
        /// </summary>
        private int FindLongestMethodNameInMultiMethodControl()
        {
            string srcName = "OptimatorUI.FindLongestMethodNameInMultiMethodControl";
            TraceMe.Entry(3, srcName);
            try
            {
                UltraGridRow gridRow = null;
                int rowCount = this.ultraGridMultipleMethod.Rows.Count;
                int maxLength = 0;
                for (int i = 0; i < rowCount; i++)
                {
                    gridRow = this.ultraGridMultipleMethod.Rows[i];
                    if (gridRow.Hidden == false && gridRow.Cells["MethodName"].Text != "Unknown Method")
                    {
                        string methodName = System.IO.Path.GetFileName(gridRow.Cells["MethodName"].Text);
                        if (methodName.Length >= maxLength)
                        {
                            maxLength = methodName.Length;
                        }
                    }
                }
                return maxLength;
            }
            catch (Exception ex)
            {
                TraceMe.TraceException(3, srcName, ex);
                return 0;
            }
            finally
            {
                TraceMe.Exit(3, srcName);
            }
        }

    }
}

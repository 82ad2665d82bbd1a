/*
 * Drives the compound grid's context menu and its row adding and deleting. RefreshGridContextMenu
 * first enables the ten menu items it manages, then turns some off according to the band under the
 * mouse, the cell or row selection in ultraGrid, and the column names listed in
 * m_arrGridColumnVisible. AddNewRowToCompoundTable finds the target band from the active cell or
 * row, adds a row there and fills band-specific defaults. It then revalidates the matching sibling
 * rows and, for band 2, the band 0 row above; for band 1 it may first create a method through
 * contextmenuGrid_AddNewMethod_Click and ultraGridMultipleMethod. AddNewRowToMultipleMethodTable
 * appends a method record and revalidates the method rows whose name is blank.
 * DeleteCompoundTableRow removes a row and up to three levels of descendants, deepest first, and
 * then revalidates what is left at that level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Microsoft.Win32;

using System.Security.Permissions;

using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;


using Agilent.MassSpectrometry.Optimator.DataAccessManager;

using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;




namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        #region Utility methods

        /// <summary>
        /// Items are looked up in m_mapContextMenuItems by the enum value's name as a string. Only
        /// a COMPOUND_TABLE call can disable anything; for any other gridTable value all ten items
        /// end up enabled.
        /// </summary>
        private void RefreshGridContextMenu(GRIDTABLE gridTable)
        {
            // An exception ends the refresh without being rethrown, and items already set keep the
            // state they reached.
            try
            {
                // NONE stays when the mouse is over neither a cell nor a row, for example empty
                // grid space; the band-based add checks are then skipped, but the selection-based
                // assign checks below still run.
                BAND currentBand = BAND.NONE;

                // Every item starts enabled so that each call begins from the same state. All
                // checks below only set items to false, so the order of the checks does not
                // matter.
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_NEW_METHOD.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_ROW.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_CHILDROW.ToString()].Enabled = true;

                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = true;
                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = true;

                if (gridTable == GRIDTABLE.COMPOUND_TABLE)
                {
                    // Hit-tests at the current cursor position converted to grid client
                    // coordinates, so the result follows where the mouse is now rather than the
                    // active cell.
                    UIElement elementUnderMouse = this.ultraGrid.DisplayLayout.UIElement.ElementFromPoint(this.ultraGrid.PointToClient(Cursor.Position));
                    UltraGridCell gridCell = elementUnderMouse.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                    UltraGridRow gridRow = elementUnderMouse.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                    HeaderUIElement headerElement = elementUnderMouse.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;

                    // The sibling count is the size of the row's own collection, the row included;
                    // the child count reads only the first child band of the row.
                    int selRowSiblingCount = 0;
                    int selRowChildCount = 0;
                    if (gridCell != null)
                    {
                        currentBand = (BAND)gridCell.Band.Index;
                        selRowSiblingCount = gridCell.Row.ParentCollection.Count;
                        if (gridCell.Row.HasChild())
                        {
                            selRowChildCount = gridCell.Row.ChildBands[0].Rows.Count;
                        }
                    }

                    // The row context is applied after the cell context, so when both are found
                    // the row's band and counts are the ones kept.
                    if (gridRow != null)
                    {
                        currentBand = (BAND)gridRow.Band.Index;
                        selRowSiblingCount = gridRow.ParentCollection.Count;
                        if (gridRow.HasChild())
                        {
                            selRowChildCount = gridRow.ChildBands[0].Rows.Count;
                        }
                    }

                    if (currentBand != BAND.NONE)
                    {
                        // On band 1, Add New Method stays enabled only when no whole rows are
                        // selected, exactly one cell is selected, and the cell under the mouse is
                        // in the MethodName column. Example: one selected MethodName cell under
                        // the mouse keeps it on; a second selected cell or a selected row turns it
                        // off.
                        if ((currentBand == BAND.BAND_1) &&
                            ((this.ultraGrid.Selected.Rows.Count > 0) ||
                             (this.ultraGrid.Selected.Cells.Count != 1) || (gridCell == null) || (gridCell.Column.Key != "MethodName")))
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_NEW_METHOD.ToString()].Enabled = false;
                        }

                        // The add checks compare counts against int.MaxValue: ADD_ROW uses the
                        // sibling count for bands 2 and 3, and ADD_CHILDROW uses the child count
                        // for bands 1 and 2. AddNewRowToCompoundTable repeats the same comparisons
                        // before it adds.
                        if (currentBand == BAND.BAND_2 && selRowSiblingCount >= int.MaxValue)
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_ROW.ToString()].Enabled = false;
                        }

                        if (currentBand == BAND.BAND_1 && selRowChildCount >= int.MaxValue)
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_CHILDROW.ToString()].Enabled = false;
                        }

                        if (currentBand == BAND.BAND_3 && selRowSiblingCount >= int.MaxValue)
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_ROW.ToString()].Enabled = false;
                        }

                        if (currentBand == BAND.BAND_2 && selRowChildCount >= int.MaxValue)
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ADD_CHILDROW.ToString()].Enabled = false;
                        }
                    }

                    // Only the band of the first selected cell decides whether this cell branch is
                    // taken. In it, each assign item stays enabled only if its column is listed as
                    // visible and every selected cell is in that same column.
                    if ((this.ultraGrid.Selected.Cells.Count > 0) &&
                        ((this.ultraGrid.Selected.Cells[0].Band.Index == (int)BAND.BAND_0) ||
                         (this.ultraGrid.Selected.Cells[0].Band.Index == (int)BAND.BAND_1)))
                    {
                        if (this.m_arrGridColumnVisible.Contains("GroupName"))
                        {
                            // Walks the selected cells from the last one down, and stops at the
                            // first cell in another column. Example: selecting two Synonym cells
                            // and one GroupName cell disables both ASSIGNGROUPS and ASSIGNSYNONYM,
                            // because each scan meets a cell of the other column.
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "GroupName") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The column is not in the visible list, so the item is off whatever
                            // cells are selected.
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = false;
                        }

                        if (this.m_arrGridColumnVisible.Contains("Synonym"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "Synonym") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = false;
                        }

                        if (this.m_arrGridColumnVisible.Contains("ChemicalClass"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "ChemicalClass") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = false;
                        }

                        if (this.m_arrGridColumnVisible.Contains("UserDefinedList"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "UserDefinedList") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = false;
                        }

                        if (this.m_arrGridColumnVisible.Contains("TradeName"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "TradeName") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = false;
                        }

                        if (this.m_arrGridColumnVisible.Contains("OtherNames"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "OtherNames") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = false;
                        }

                        // RegMethod follows the same rule as the other columns in this branch. For
                        // row selections it is handled differently below, where band 0 and band 1
                        // rows treat it in opposite ways.
                        if (this.m_arrGridColumnVisible.Contains("RegMethod"))
                        {
                            for (int selCellIndex = this.ultraGrid.Selected.Cells.Count - 1; selCellIndex >= 0; selCellIndex--)
                            {
                                if (string.Compare(this.ultraGrid.Selected.Cells[selCellIndex].Column.Key, "RegMethod") != 0)
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = false;
                        }
                    }
                    else
                    {
                        // This branch covers no selected cells, or cells whose first one lies
                        // outside bands 0 and 1. With no selected rows either, all seven assign
                        // items are turned off; the add items are left as decided above.
                        if (this.ultraGrid.Selected.Rows.Count <= 0)
                        {
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = false;
                            this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = false;
                        }
                        else if (this.ultraGrid.Selected.Rows.Count > 0)
                        {
                            // With rows selected, only the band of the first selected row decides.
                            // Band 0 rows never allow ASSIGNREGMETHOD, and each of the other six
                            // assign items stays on only while its column is visible.
                            if (this.ultraGrid.Selected.Rows[0].Band.Index == (int)BAND.BAND_0)
                            {
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = false;
                                if (!this.m_arrGridColumnVisible.Contains("GroupName"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = false;
                                }

                                if (!this.m_arrGridColumnVisible.Contains("Synonym"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = false;
                                }

                                if (!this.m_arrGridColumnVisible.Contains("ChemicalClass"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = false;
                                }

                                if (!this.m_arrGridColumnVisible.Contains("UserDefinedList"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = false;
                                }

                                if (!this.m_arrGridColumnVisible.Contains("TradeName"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = false;
                                }

                                if (!this.m_arrGridColumnVisible.Contains("OtherNames"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = false;
                                }
                            }
                            else if (this.ultraGrid.Selected.Rows[0].Band.Index == (int)BAND.BAND_1)
                            {
                                // Band 1 rows are the reverse: the six other assign items are off,
                                // and ASSIGNREGMETHOD stays on only if RegMethod is visible. A
                                // first selected row in band 2 or 3 matches neither branch, so all
                                // seven assign items stay enabled.
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNGROUPS.ToString()].Enabled = false;
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNSYNONYM.ToString()].Enabled = false;
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNUSERDEFINEDLIST.ToString()].Enabled = false;
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNCHEMICALCLASS.ToString()].Enabled = false;
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNTRADENAMES.ToString()].Enabled = false;
                                this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNOTHERNAMES.ToString()].Enabled = false;
                                if (!this.m_arrGridColumnVisible.Contains("RegMethod"))
                                {
                                    this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.ASSIGNREGMETHOD.ToString()].Enabled = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { 
            }
        }

        /// <summary>
        /// Adds a row and leaves its first visible cell in edit mode. With bChildRow false the row
        /// is a sibling in the band of the active cell or row; with true it goes one band deeper.
        /// It returns without adding when no band is found, when a count check fails, or when band
        /// 1 needs a method and none exists even after trying to create one.
        /// </summary>
        private void AddNewRowToCompoundTable(bool bChildRow)
        {
            string sTraceHandler = "OptimatorUI.AddNewRowToCompoundTable";

            // Entry is paired with Exit in the finally block, so every return path, the early ones
            // included, is traced.
            TraceMe.Entry((int)TracePointID.OUI_TP_ID_SHOW_COMPOUND_BROWSER, sTraceHandler);

            try
            {
                UltraGridRow newGridRow = null;

                // Stays -1 only when the else branch below finds neither an active cell nor an
                // active row, which ends the method. The two counts stay 0 on the band 0 path.
                int bandIndex = -1;
                int siblingRowCount = 0;
                int childRowCount = 0;

                // If there is no active cell and no selected row, that means, the table is empty.
                // So, add new row in band 0.
                // Or, if the selected row is by double-clicking on an empty row, 
                // then, ActiveCell is null, but the text in some cells are still "Add Compound" 
                // but not in edit mode. This is also considered as an action to add new row at band 0.
                if ((this.ultraGrid.ActiveCell == null && this.ultraGrid.Selected.Rows.Count <= 0) ||
                    (this.ultraGrid.ActiveCell != null && 
                     !this.ultraGrid.ActiveCell.IsInEditMode && 
                     !this.m_contextmenuGrid.Items.Contains(this.m_mapContextMenuItems["ADD_CHILDROW"]) && 
                     this.m_mapContextMenuItems["ADD_ROW"].Text == "Add Compound" && 
                     !bChildRow))
                {
                    // Counts stay 0 on this path. If bChildRow is true and the grid has no active
                    // cell and no selection, the increment below turns this into band 1.
                    bandIndex = (int)BAND.BAND_0;
                }
                else
                {
                    // If there is active cell, get the corresponding properties.
                    if (this.ultraGrid.ActiveCell != null)
                    {
                        // The active cell wins over the active row; the counts are read from the
                        // active element's row, not from the new row, which does not exist yet.
                        bandIndex = this.ultraGrid.ActiveCell.Band.Index;
                        siblingRowCount = this.ultraGrid.ActiveCell.Row.ParentCollection.Count;
                        if (this.ultraGrid.ActiveCell.Row.HasChild())
                        {
                            childRowCount = this.ultraGrid.ActiveCell.Row.ChildBands[0].Rows.Count;
                        }
                    }
                    // Or, if there is no active cell, but there is current selected row, get the corresponding properties from it.
                    else if (this.ultraGrid.ActiveRow != null)
                    {
                        bandIndex = this.ultraGrid.ActiveRow.Band.Index;
                        siblingRowCount = this.ultraGrid.ActiveRow.ParentCollection.Count;
                        if (this.ultraGrid.ActiveRow.HasChild())
                        {
                            childRowCount = this.ultraGrid.ActiveRow.ChildBands[0].Rows.Count;
                        }
                    }
                }

                // If the selection is neither a cell nor a row, return.
                if (bandIndex < 0)
                {
                    return;
                }

                // For adding a new child row, since we are adding a child to the selected row in the parent band (sibling band),
                // so the band index is the parent band's index + 1.
                if (bChildRow == true)
                {
                    // Example: an active cell in band 1 with bChildRow true gives bandIndex 2. The
                    // childRowCount read above counts that band 1 row's children, which become the
                    // new row's siblings.
                    bandIndex++;
                }

                #region Check if new rows can be added.

                // A sibling add compares siblingRowCount and a child add compares childRowCount
                // with int.MaxValue, both measured on the active row. Bands 0 and 1 have no such
                // check.
                if (bandIndex == (int)BAND.BAND_2)
                {
                    // Check if new precursor ion can be added
                    // Number of sibling rows of the newly added row should not exceed the allowed max number. (precursor ion)
                    if (bChildRow == false)
                    {
                        if (siblingRowCount >= int.MaxValue)
                        {
                            return;
                        }
                    }
                    // Check if new product ion can be added.
                    // Number of child rows of the newly added row should not exceed the allowed max number. (products ion)
                    else
                    {
                        if (childRowCount >= int.MaxValue)
                        {
                            return;
                        }
                    }
                }

                if (bandIndex == (int)BAND.BAND_3)
                {
                    // Check if new precursor ion can be added
                    // Number of sibling rows of the newly added row should not exceed the allowed max number. (precursor ion)
                    if (bChildRow == false)
                    {
                        if (siblingRowCount >= int.MaxValue)
                        {
                            return;
                        }
                    }
                    // Check if new product ion can be added.
                    // Number of child rows of the newly added row should not exceed the allowed max number. (products ion)
                    else
                    {
                        if (childRowCount >= int.MaxValue)
                        {
                            return;
                        }
                    }
                }

                #endregion Check if new rows can be added.

                // A row at band 1 needs a method in the multiple method table.
                if (bandIndex == (int)BAND.BAND_1)
                {
                    // If there is no visible row in the table, that implies there is no method at all.
                    // Add a new method!
                    if (this.ultraGridMultipleMethod.Rows.VisibleRowCount <= 0)
                    {
                        // Null sender and arguments run the same handler as the Add New Method
                        // menu item. The visible count is tested again because that handler may
                        // finish without adding a method.
                        this.contextmenuGrid_AddNewMethod_Click(null, null);
                        // If still no method has been added, return.
                        if (this.ultraGridMultipleMethod.Rows.VisibleRowCount <= 0)
                        {
                            return;
                        }
                    }
                }

                // Add a row into grid table
                TraceMe.TraceInfo((int)TracePointID.OUI_TP_ID_SHOW_COMPOUND_BROWSER, 
                                  sTraceHandler, "Band Index: " + bandIndex.ToString());
                // The new row is created in the layout band bandIndex. The cases below read its
                // ParentCollection and ParentRow, so they rely on where the grid placed it.
                newGridRow = this.ultraGrid.DisplayLayout.Bands[bandIndex].AddNew();
                
                // Pre-define some inherent attributes
                long lNewRowID = this.GetNewRowID(GRIDTABLE.COMPOUND_TABLE);
                // Every new row gets a fresh ID from GetNewRowID for the compound table, stored as
                // text.
                newGridRow.Cells["RowID"].SetValue(lNewRowID.ToString(), false);

                // The bound DataRowView is read in bands 1 to 3 to test whether the key column
                // holds DBNull or an empty string before a placeholder is written.
                DataRowView gridDataRow = (DataRowView)newGridRow.ListObject;

                BAND currentBand = (BAND)bandIndex;
                switch (currentBand)
                {
                    case BAND.BAND_0:
                        {
                            // A band 0 row gets a new GUID string as its compound ID, false in the
                            // first grid column, and the project name, with "DefaultProject" when
                            // m_bIsDefaultProject is set.
                            newGridRow.Cells[OPTCMPINFO_COMPOUNDID].SetValue(System.Guid.NewGuid().ToString(), false);

                            newGridRow.Cells[GRID_FIST_COLUMN_KEY].SetValue(false, false);

                            if (this.m_bIsDefaultProject)
                            {
                                newGridRow.Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].SetValue("DefaultProject", false);
                            }
                            else
                            {
                                newGridRow.Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].SetValue(this.m_projectName, false);
                            }

                            // The name-to-row-index map is reset with the new row's index before
                            // the duplicate check runs.
                            this.ResetDictCompNameVsGridRowIndexes(string.Empty, string.Empty, newGridRow.Index);

                            // A duplicate runs the name-based validation with an empty name;
                            // otherwise only this row is validated, through the overload that
                            // takes the row and 255.
                            if (this.IsDuplicateGridRow(ref newGridRow))
                            {
                                this.ValidateCompoundGridRow(string.Empty);
                            }
                            else
                            {
                                this.ValidateCompoundGridRow(ref newGridRow, 255);
                            }
                        }
                        break;

                    case BAND.BAND_1:
                        {
                            // A new method row must not be flagged, so force a value.
                            newGridRow.Cells[OPTCMPINFO_FLAGGED].Value = false.ToString();

                            // When there is only 1 visible method and the compound row has no other method rows,
                            // pre-populate the new row with the meta info of this acq method, including the method ID, 
                            // method name, ion source and polarity.

                            // Visible rows count in the multiple method table 
                            // Count of all sibling rows of the new row including itself.
                            int iVisibleMethodRows = this.ultraGridMultipleMethod.Rows.VisibleRowCount;
                            // Example: with one visible method and the new row alone under its
                            // compound (sibling count 1, the row itself), the method's ID, name,
                            // polarity, ion source and project-name column are copied in. With two
                            // visible methods, or an existing method row, only a blank method ID
                            // is filled, with int.MinValue.
                            int iMethodSiblingRows = newGridRow.ParentCollection.Count;
                            if ((iVisibleMethodRows == 1) && (iMethodSiblingRows <= 1))
                            {
                                int index = 0;
                                // Finds the first row that is not hidden. Since exactly one row is
                                // visible, the loop stops on it before reaching Count.
                                for (index = 0; index < this.ultraGridMultipleMethod.Rows.Count; index++)
                                {
                                    if (!this.ultraGridMultipleMethod.Rows[index].Hidden)
                                    {
                                        // find the first available row in the multiple method table.
                                        break;
                                    }
                                }

                                newGridRow.Cells[OPTCMPINFO_METHODID].Value = this.ultraGridMultipleMethod.Rows[index].Cells[OPTCMPINFO_METHODID].Value;
                                // Not a pick from the drop-down, so the pick logic of AfterCellUpdate
                                // stays out; the method's own values are copied here.
                                m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                                newGridRow.Cells["MethodName"].Value = this.ultraGridMultipleMethod.Rows[index].Cells["MethodName"].Value;
                                // Only the MethodName assignment runs with the flag false; it is
                                // set back before Polarity, IonSource and the project-name column
                                // are written.
                                m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                                newGridRow.Cells["Polarity"].Value = this.ultraGridMultipleMethod.Rows[index].Cells["Polarity"].Value;
                                newGridRow.Cells["IonSource"].Value = this.ultraGridMultipleMethod.Rows[index].Cells["IonSource"].Value;
                                // Add method name as project name
                                newGridRow.Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].Value = this.ultraGridMultipleMethod.Rows[index].Cells[STATUSBAR_PANEL_PROJECTNAME_KEY].Value;
                            }
                            else
                            {
                                if (gridDataRow[OPTCMPINFO_METHODID] == DBNull.Value ||
                                    string.IsNullOrEmpty(gridDataRow[OPTCMPINFO_METHODID].ToString()))
                                {
                                    // int.MinValue is the placeholder written for a blank method
                                    // ID. Bands 2 and 3 use the same placeholder for blank
                                    // precursor and product ions.
                                    newGridRow.Cells[OPTCMPINFO_METHODID].SetValue(int.MinValue, false);
                                }
                            }

                            // Validate the method cell of previous siblings
                            UltraGridRow siblingRow;
                            // Every sibling whose method ID text equals the new row's is
                            // revalidated as band 1; the new row is in ParentCollection, so it is
                            // checked too.
                            for (int rowIndex = newGridRow.ParentCollection.Count - 1; rowIndex >= 0; rowIndex--)
                            {
                                siblingRow = newGridRow.ParentCollection[rowIndex];
                                if (newGridRow.Cells[OPTCMPINFO_METHODID].Text == siblingRow.Cells[OPTCMPINFO_METHODID].Text)
                                {
                                    this.ValidateCompoundTableRow(ref siblingRow, BAND.BAND_1);
                                }
                            }
                        }
                        break;

                    case BAND.BAND_2:
                        {
                            if (gridDataRow[OPTCMPINFO_PRECURSORION] == DBNull.Value ||
                                string.IsNullOrEmpty(gridDataRow[OPTCMPINFO_PRECURSORION].ToString()))
                            {
                                newGridRow.Cells[OPTCMPINFO_PRECURSORION].SetValue(int.MinValue, false);
                            }

                            // Validate the precursor cell of previous siblings
                            UltraGridRow siblingRow;
                            for (int rowIndex = newGridRow.ParentCollection.Count - 1; rowIndex >= 0; rowIndex--)
                            {
                                siblingRow = newGridRow.ParentCollection[rowIndex];
                                // Matching is by displayed text, so the int.MinValue placeholder
                                // matches any sibling that shows the same placeholder text.
                                if (newGridRow.Cells[OPTCMPINFO_PRECURSORION].Text == siblingRow.Cells[OPTCMPINFO_PRECURSORION].Text)
                                {
                                    this.ValidateCompoundTableRow(ref siblingRow, BAND.BAND_2);
                                }
                            }

                            // after adding new row at BAND_2, the row at BAND_0 must be updated.
                            UltraGridRow parentRow = newGridRow.ParentRow.ParentRow;
                            this.ValidateCompoundTableRow(ref parentRow, BAND.BAND_0);
                        }
                        break;

                    case BAND.BAND_3:
                        {
                            if (gridDataRow[OPTCMPINFO_PRODUCTION] == DBNull.Value ||
                                string.IsNullOrEmpty(gridDataRow[OPTCMPINFO_PRODUCTION].ToString()))
                            {
                                newGridRow.Cells[OPTCMPINFO_PRODUCTION].SetValue(int.MinValue, false);
                            }

                            // Validate the product cell of previous siblings.
                            UltraGridRow siblingRow;
                            for (int rowIndex = newGridRow.ParentCollection.Count - 1; rowIndex >= 0; rowIndex--)
                            {
                                siblingRow = newGridRow.ParentCollection[rowIndex];
                                // Same pattern as bands 1 and 2: siblings showing the same product
                                // ion text, the new row included, are revalidated as band 3.
                                if (newGridRow.Cells[OPTCMPINFO_PRODUCTION].Text == siblingRow.Cells[OPTCMPINFO_PRODUCTION].Text)
                                {
                                    this.ValidateCompoundTableRow(ref siblingRow, BAND.BAND_3);
                                }
                            }

                            // The cell accelerator voltage column is disabled for editing.
                            newGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellActivation = Activation.Disabled;
                            // CellActivation and CellAppearance are set on the Column, so this
                            // disables and greys the cell accelerator voltage cell in every band 3
                            // row, not only the new one.
                            newGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellAppearance.BackColor = Color.LightGray;

                            // Initialize the primary and trigger MRM flags.
                            newGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM].Value = false.ToString();
                            // Both MRM flags are stored as the string form of false, as the band 1
                            // flagged cell is.
                            newGridRow.Cells[OPTCMPINFO_ISTRIGGERMRM].Value = false.ToString();
                        }
                        break;

                    default:
                        break;
                }

                // Add the parent color to the newly added child row
                if (newGridRow.HasParent())
                {
                    // The child copies its parent row's background colour. A band 0 row has no
                    // parent and keeps the grid's default appearance.
                    newGridRow.Appearance.BackColor = newGridRow.ParentRow.Appearance.BackColor;
                }

                // The first visible column of the new row's band is looked up, and its cell is
                // activated before edit mode is entered, so typing starts there.
                int visColFirstPos = newGridRow.Band.GetFirstVisibleCol(null, false).Index;
                newGridRow.Cells[visColFirstPos].Activate();

                this.ultraGrid.PerformAction(UltraGridAction.EnterEditMode);
            }
            catch (Exception ex)
            {
                TraceMe.TraceException((int)TracePointID.OUI_TP_ID_SHOW_COMPOUND_BROWSER, sTraceHandler, ex);
                // The exception is traced and then rethrown unchanged, so callers still see the
                // failure.
                throw;
            }
            finally
            {
                TraceMe.Exit((int)TracePointID.OUI_TP_ID_SHOW_COMPOUND_BROWSER, sTraceHandler);
            }
        }

        /// <summary>
        /// This function is used to add new row into multiple method table.
        /// In addition, after adding a new row, the empty row in the multiple method table will 
        /// be valdiated.
        /// </summary>
        /// <returns>The new added row in multiple method table.</returns>
        private UltraGridRow AddNewRowToMultipleMethodTable()
        {
            // Any exception is swallowed and null is returned, so callers must handle a null row.
            try
            {
                // The index of the new added row is the current row count.
                int newMethodRowIndex = this.ultraGridMultipleMethod.Rows.Count;
                this.m_multipleMethodInfo.AddNewRecord("");

                // Activates whichever of MethodName and Comments has the lower visible position,
                // so editing begins at the leftmost of the two.
                if (this.ultraGridMultipleMethod.Rows[newMethodRowIndex].Cells["MethodName"].Column.Header.VisiblePosition <
                    this.ultraGridMultipleMethod.Rows[newMethodRowIndex].Cells["Comments"].Column.Header.VisiblePosition)
                {
                    this.ultraGridMultipleMethod.Rows[newMethodRowIndex].Cells["MethodName"].Activate();
                }
                else
                {
                    this.ultraGridMultipleMethod.Rows[newMethodRowIndex].Cells["Comments"].Activate();
                }

                UltraGridRow emptyMethodRow = null;
                // Revalidates every method row whose MethodName text is blank or only whitespace,
                // scanning from the last row down.
                for (int rowPosition = this.ultraGridMultipleMethod.Rows.Count - 1; rowPosition >= 0; rowPosition--)
                {
                    if (string.IsNullOrEmpty(this.ultraGridMultipleMethod.Rows[rowPosition].Cells["MethodName"].Text.Trim()))
                    {
                        emptyMethodRow = this.ultraGridMultipleMethod.Rows[rowPosition];
                        this.ValidateMultipleMethodTableRow(ref emptyMethodRow);
                    }
                }

                // Edit mode is entered on the cell activated above, before the new row is
                // returned.
                this.ultraGridMultipleMethod.PerformAction(UltraGridAction.EnterEditMode); 

                return this.ultraGridMultipleMethod.Rows[newMethodRowIndex];
            }
            catch (Exception ex)
            {
                return null;
            }
        }       

        /// <summary>
        /// Delete the selected row and all its children if it has.
        /// </summary>
        /// <param name="gridRow">The row to delete.</param>
        private void DeleteCompoundTableRow(ref UltraGridRow gridRow)
        {
            try
            {
                // gridRow is passed by ref but never reassigned here; currUltraGridRow holds the
                // row and is later reused as the loop variable for revalidation.
                UltraGridRow currUltraGridRow = gridRow;

                // If the row to be deleted has child/childrows, delete the child/childrow first.
                if (gridRow.HasChild())
                {
                    // Descendants are deleted bottom-up for three levels below gridRow, each
                    // collection walked from its end so that deleting does not shift rows not yet
                    // visited. Delete(false) removes a row without a confirmation prompt.
                    for (int childIndex = currUltraGridRow.ChildBands[0].Rows.Count - 1; childIndex >= 0; childIndex--)
                    {
                        UltraGridRow childGridRow = currUltraGridRow.ChildBands[0].Rows[childIndex];
                        if (childGridRow.HasChild())
                        {
                            for (int grandChildIndex = childGridRow.ChildBands[0].Rows.Count - 1; grandChildIndex >= 0; grandChildIndex--)
                            {
                                UltraGridRow grandChildGridRow = childGridRow.ChildBands[0].Rows[grandChildIndex];
                                if (grandChildGridRow.HasChild())
                                {
                                    for (int grandGrandChildIndex = grandChildGridRow.ChildBands[0].Rows.Count - 1; grandGrandChildIndex >= 0; grandGrandChildIndex--)
                                    {
                                        grandChildGridRow.ChildBands[0].Rows[grandGrandChildIndex].Delete(false);
                                    }
                                }
                                
                                grandChildGridRow.Delete(false);
                            }
                        }
                        childGridRow.Delete(false);
                    }
                }

                // Get the compound name from the row at band 0 which will be deleted.
                string sCompoundName = null;
                // The compound name is read before the row is deleted, so it can drive the
                // name-based validation afterwards; rows in other bands leave it null.
                if (currUltraGridRow.Band.Index == (int)BAND.BAND_0)
                {
                    sCompoundName = currUltraGridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Text;
                }

                // If we delete a row at band 1, 2 or 3, we need to validate other rows at the same level.
                // Get the parent collection of the row to be deleted for validateing the remaining rows at the same level.
                RowsCollection parentRowCollection = currUltraGridRow.ParentCollection;

                currUltraGridRow.Delete(false);

                if (parentRowCollection != null)
                {
                   // After a band 0 delete, the name-to-row-index map is rebuilt and validation is
                   // run for the deleted row's name.
                   if (parentRowCollection.Band.Index == (int)BAND.BAND_0)
                    {
                        this.ResetDictCompNameVsGridRowIndexes();

                        if(sCompoundName != null)
                        {
                            this.ValidateCompoundGridRow(sCompoundName);
                        }
                    }
                    else
                    {
                        // After a band 1, 2 or 3 delete, every remaining sibling is revalidated
                        // against its own band, from the last one down.
                        for (int rowPosition = parentRowCollection.Count - 1; rowPosition >= 0; rowPosition--)
                        {
                            currUltraGridRow = parentRowCollection[rowPosition];
                            this.ValidateCompoundTableRow(ref currUltraGridRow, (BAND)currUltraGridRow.Band.Index);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // The exception is rethrown unchanged, so callers handle a failed delete.
                throw;
            }
        }
        #endregion Utility functions
    }
}

/*
 * Keeps the edit-related menu commands of the main form in step with whatever has focus, and
 * handles keyboard and system-menu input, context help, a report workbook and a RowID lookup list.
 * OnKeyDown maps a shortcut key to a CONTEXT_MENU_ITEMS value, calls RefreshMenuItem and may then
 * call PerformAction. RefreshMenuItem reads ActiveControl, the grids' selections, the clipboard
 * and m_gridLastOperationDone, then writes an Enabled flag under the item's name into
 * m_mapMainMenuItems and m_mapContextMenuItems. Help comes from F1 in ProcessCmdKey, HelpRequested
 * from inner dialogs and the help-contents system command in WndProc, all using the file at
 * m_helpFilePath; the first two resolve control names to topic IDs through DisplayHelp.
 * ResetValueListRowID creates or empties the RowID table and its bound combo, and must run before
 * AddValueToValueListRowID adds or updates entries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Agilent.MassSpectrometry.Optimator.DataAccessManager;



namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI : Form
    {

        #region Private Methods

        /// <summary>
        /// Opens the report workbook in reportLocation in Excel and shows it in print preview. If
        /// the file is absent nothing happens, and any failure while starting Excel or opening the
        /// file ends silently in the catch.
        /// </summary>
        private void DisplayReport(string reportLocation )
        {   
            string objName = null;
            Microsoft.Office.Interop.Excel.ApplicationClass objApp = null;
            Microsoft.Office.Interop.Excel.Workbook outputWorkbook = null;
            try
            {
                // The file name is fixed, so reportLocation must be the folder that holds the
                // report, not the report file itself.
                objName = Path.Combine(reportLocation, "MHOptimizer_Report.xlsx");
                if (File.Exists(objName))
                {
                    objApp = new Microsoft.Office.Interop.Excel.ApplicationClass();

                    // The arguments are positional, in the order Workbooks.Open takes them; the
                    // third, false, opens the workbook writable rather than read-only.
                    outputWorkbook = objApp.Workbooks.Open(
                        objName,
                        0,
                        false,
                        5,
                        "",
                        "",
                        false,
                        Microsoft.Office.Interop.Excel.XlPlatform.xlWindows,
                        "",
                        true,
                        false,
                        0,
                        true,
                        true,
                        false);


                    // Excel started through automation is not visible, so it has to be made
                    // visible before the user can see the preview.
                    objApp.Visible = true;
                    objApp.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMaximized;
                    // Quit follows the preview, so Excel is closed once the preview call returns;
                    // no Save call is made here.
                    outputWorkbook.PrintPreview(true);
                    objApp.Quit();
                }
            }
            catch (Exception Exc)
            { }
            finally
            {
                // The workbook is released before the application, child reference first. Both
                // variables are null-checked because an exception may occur before either one is
                // assigned.
                if (outputWorkbook != null && Marshal.IsComObject(outputWorkbook)) Marshal.ReleaseComObject(outputWorkbook);

                if (objApp != null)
                {
                    if (Marshal.IsComObject(objApp))
                        Marshal.ReleaseComObject(objApp);
                    else
                        objApp.Quit();
                }



            }
        }

        /// <summary>
        /// Help handler for inner dialogs. The dialog whose text equals the select-project
        /// update-RT title is looked up under the fixed key "EligibleProjectsDialog", and any other
        /// control is looked up under its Name. When DisplayHelp throws because the help file is
        /// missing, that exception ends in the catch here after its message box.
        /// </summary>
        private void InnerDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                Control currentControl = sender as Control;

                if (sender == null)
                {
                    DisplayHelp("");
                    return;
                }

                if (String.Compare(currentControl.Text, Properties.Resource.MSG_TITLE_SELECTPROJECT_UPDATE_RT) == 0)
                {

                    DisplayHelp("EligibleProjectsDialog");
                }
                else
                {
                    DisplayHelp(currentControl.Name);
                }
            }
            catch (Exception Exc)
            { }
        }

        /// <summary>
        /// Intercepts keys before the focused control sees them. Tab and Shift+Tab in the
        /// merged-cell text box move editing to the neighbouring summary-view cell, and F1 shows
        /// context help. Any other key, or any exception, falls through to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Only keys sent to the merged-cell text box are redirected, and its Tag must hold
                // the UltraGridCell it is editing, or the cast below throws into the catch.
                if (msg.HWnd == txtMergedCell.Handle)
                {
                    // if Shift+Tab or Tab key is pressed.

                    if (keyData == (Keys.Shift | Keys.LButton | Keys.Back) || keyData == Keys.Tab)
                    {
                        UltraGridCell activeCell = (UltraGridCell)txtMergedCell.Tag;
                        // Re-activating the original cell first makes PrevCell or NextCell move
                        // relative to that cell, and EnterEditMode then opens the new cell for
                        // typing. Returning true stops the key from also moving focus between form
                        // controls.
                        ultraGridSummaryView.ActiveCell = activeCell;

                        ultraGridSummaryView.Focus();

                        // Keys.LButton (1) combined with Keys.Back (8) equals Keys.Tab (9), so
                        // this combined value is Shift+Tab.
                        if (keyData == (Keys.Shift | Keys.LButton | Keys.Back))
                        {
                            ultraGridSummaryView.PerformAction(UltraGridAction.PrevCell);
                        }
                        else if (keyData == Keys.Tab)
                        {
                            ultraGridSummaryView.PerformAction(UltraGridAction.NextCell);
                        }

                        ultraGridSummaryView.PerformAction(UltraGridAction.EnterEditMode);
                        return true;
                    }
                }

                if (keyData == Keys.F1)
                {
                    #region context help

                    string dialogVariableName = "";
                    // Starts at the control that owns the focused window handle and walks up the
                    // Parent chain, so the nearest control whose Name has a mapped topic wins. For
                    // example, a text box with no mapping inside a mapped panel shows the panel's
                    // topic; if the panel has no mapping either, the search goes on to the form.
                    Control currentControl = Control.FromChildHandle(msg.HWnd);

                    while (currentControl != null)
                    {
                        dialogVariableName = currentControl.Name;

                        if (DisplayHelp(dialogVariableName)) break;
                        currentControl = currentControl.Parent;
                    }

                    // The loop ends with null only when no control in the chain mapped to a topic,
                    // and then the help file opens at its default topic.
                    if (currentControl == null)
                    {
                        DisplayHelp("");
                    }

                    // Returning true marks F1 as handled. If DisplayHelp throws because the help
                    // file is missing, the catch skips this return and the key goes to the base
                    // handler.
                    return true;
                    #endregion
                }
            }
            catch { }

            return (base.ProcessCmdKey(ref msg, keyData));
        }

        //CMM118

        /// <summary>
        /// Deals with windows message received. Mainly detects WM_SYSCOMMAND.
        /// </summary>
        /// <param name="msg">Mesage details</param>
        protected override void WndProc(ref Message msg)
        {
            try
            {
                // For WM_SYSCOMMAND, WParam carries the chosen system-menu command, and only the
                // ABOUT and HELP_CONTENT IDs of SysCommand are acted on. base.WndProc still runs
                // afterwards for every message, so default handling such as move, close or
                // minimise is kept.
                if (msg.Msg == (int)WindowsMsg.SysCommand)
                {
                    //detect if abotut is being opened
                    try
                    {
                        IntPtr temp = msg.WParam;
                        switch (temp.ToInt32())
                        {

                            case ((int)SysCommand.ABOUT):
                                {
                                    // No About box is shown if the splash-screen manager has not
                                    // been created.
                                    if (m_splashScreenMgr != null) m_splashScreenMgr.ShowAboutBox(); 
                                    break;
                                }
                            case ((int)SysCommand.HELP_CONTENT):
                                {
                                    //we are using HtmlHelp 1.0 for which content window is always displayed. If in the upcoming release we use 1.1 we will start getting
                                    //complications, with O/S settings etc., in that case filesetting.xml may help. Note that in case of 1.1 we would also have to use
                                    //HELP_FINDER for displaying content window. However, most important is that the help content must be displayed when help is invoked
                                    if (!File.Exists(m_helpFilePath))
                                    {
                                        MessageBox.Show(Properties.Resource.ERR_HELP_FAIL, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                    }
                                    else
                                    {
                                        // Opens the help file at its table of contents. Unlike
                                        // DisplayHelp, a missing file here only shows the message
                                        // and does not throw.
                                        Help.ShowHelp(this, m_helpFilePath, HelpNavigator.TableOfContents, "");
                                    }
                                    break;
                                }
                        }
                    }
                    catch (Exception Exc){ }
                }
                base.WndProc(ref msg);
            }
            catch (Exception){ }

        }

        /// <summary>
        /// Detects if any shortcut is pressed, if so then perform the defined action
        /// </summary>
        /// <param name="e">Key details</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // m_mapMenuShortcutKeys maps a key combination to a menu item whose string form must
            // also parse, case-insensitively, as a CONTEXT_MENU_ITEMS value.
            if (m_mapMenuShortcutKeys.ContainsKey(e.KeyData))
            {
                CONTEXT_MENU_ITEMS menuItem = CONTEXT_MENU_ITEMS.NONE;
                try
                {
                    menuItem = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), m_mapMenuShortcutKeys[e.KeyData].ToString(), true);
                    // The action runs from here only when the main-menu entry exists and is
                    // currently disabled: the item's state is recomputed first, then PerformAction
                    // is called for it. A parse failure skips straight to the final refresh below.
                    if (m_mapMainMenuItems.ContainsKey(m_mapMenuShortcutKeys[e.KeyData].ToString()) && !m_mapMainMenuItems[m_mapMenuShortcutKeys[e.KeyData].ToString()].Enabled) //if menu item is not enabled
                    {
                        RefreshMenuItem(menuItem);                                                                  //first refresh the item
                        PerformAction(menuItem);                                                                    //then perform the action
                    }
                }
                catch (Exception ex) { }

                //Refresh the item to make sure right status is there
                RefreshMenuItem(m_mapMenuShortcutKeys[e.KeyData].ToString());
            }

            // base.OnKeyDown runs for every key, whether or not it was a mapped shortcut.
            base.OnKeyDown(e);
        }

        protected override void OnShown(EventArgs e)
        {
            // Closes the splash screen when the form is first displayed. There is no null check,
            // so m_splashScreenMgr must already be set by this point.
            m_splashScreenMgr.CloseSplashScreen();
            base.OnShown(e);
        }


        /// <summary>
        /// Entry point for refreshing by name: the name is parsed case-insensitively, so "copy"
        /// becomes COPY. A name that matches no value makes Enum.Parse throw, and nothing is
        /// refreshed.
        /// </summary>
        private void RefreshMenuItem(string menuItemName)
        {
            CONTEXT_MENU_ITEMS menuItem = CONTEXT_MENU_ITEMS.NONE;
            try
            {
                menuItem = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), menuItemName, true);
                RefreshMenuItem(menuItem);
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Refreshes the enabled 
        /// </summary>
        /// <param name="menuItem">Menu item for which the state is to be refreshed</param>
        private void RefreshMenuItem(CONTEXT_MENU_ITEMS menuItem)
        {
            // Each case works out one bool from the focused control and writes it to the entry of
            // the same name in both m_mapMainMenuItems and m_mapContextMenuItems, so both
            // dictionaries must hold every item handled here. At most one of activeGrid and
            // activeTextBox is non-null, and both are null when focus is on any other kind of
            // control.
            UltraGrid activeGrid = this.ActiveControl as UltraGrid;
            TextBoxBase activeTextBox = this.ActiveControl as TextBoxBase;

            // The band is taken from the active cell, then overwritten by the active row's band
            // when there is one, and the index is cast straight to BAND. With neither an active
            // cell nor an active row, it stays NONE.
            BAND activeGridBand = BAND.NONE;

            if (activeGrid != null)
            {
                if (activeGrid.ActiveCell != null)
                    activeGridBand = (BAND)activeGrid.ActiveCell.Band.Index;
                // This will ensure all cases of copy, paste
                if (activeGrid.ActiveRow != null)
                    activeGridBand = (BAND)activeGrid.ActiveRow.Band.Index;
            }

            bool commandState = false;
            switch (menuItem)
            {
                // Copy is enabled by any selected rows or cells in a grid, or by non-empty
                // selected text in a text box.
                case CONTEXT_MENU_ITEMS.COPY:

                    {
                        #region copy menu items

                        if (activeGrid != null)
                        {
                            if (activeGrid.Selected.Rows.Count > 0 || activeGrid.Selected.Cells.Count > 0)
                            {
                                commandState = true;
                            }
                        }
                        else if (activeTextBox != null)
                        {
                            if (!string.IsNullOrEmpty(activeTextBox.SelectedText))
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.COPY.ToString()].Enabled = commandState;
                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.COPY.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.CUT:
                    {
                        #region cut menu items
                        //no cut for summary view
                        if (activeGrid != null)
                        {
                            // Cut follows the copy rule, except that the summary-view and
                            // multiple-method grids never allow it.
                            if (activeGrid == ultraGridSummaryView || activeGrid == ultraGridMultipleMethod)
                                commandState = false;
                            else if (activeGrid.Selected.Rows.Count > 0 || activeGrid.Selected.Cells.Count > 0)
                            {
                                commandState = true;
                            }

                        }
                        else if (activeTextBox != null)
                        {
                            if (!string.IsNullOrEmpty(activeTextBox.SelectedText))
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CUT.ToString()].Enabled = commandState;
                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CUT.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.PASTE:
                    {
                        commandState = false; //always set to false and then as per condition instated.

                        #region paste menu items
                        if (activeGrid != null)
                        {
                            // Paste is never enabled in the multiple-method grid. For other grids,
                            // the state is settled by the first of three checks that applies: a
                            // pending cell copy or cut, then a pending row copy or cut in the
                            // matching table and band, then the clipboard contents.
                            if(activeGrid == ultraGridMultipleMethod)
                            {
                                commandState = false;
                            }
                            else
                            {
                                bool stateDecided = false;

                                if ((m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYCELLS || (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTCELLS))
                                    && activeGrid.Selected.Cells.Count > 0)
                                {
                                    stateDecided = true;
                                    // In the summary view, every selected cell must belong to an
                                    // editable column. One cell in a non-editable column among
                                    // three selected cells disables paste.
                                    if (activeGrid == ultraGridSummaryView)
                                    {
                                        commandState = true;
                                        for (int i = ultraGridSummaryView.Selected.Cells.Count - 1; i >= 0; i--)
                                        {
                                            if (m_EditableSummaryViewCols.Contains(ultraGridSummaryView.Selected.Cells[i].Column.Key) == false)
                                            {
                                                commandState = false;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        commandState = true;
                                    }
                                }

                                //if either of the cell or row operation is performed for optimization table , then row paste operation should be enabled
                                //copy paste in optimization table
                                if (!stateDecided && ((m_gridLastOperationDone.GridTable == GRIDTABLE.COMPOUND_TABLE) && (activeGrid == this.ultraGrid) ||
                                    (m_gridLastOperationDone.GridTable == GRIDTABLE.MULTIPLEMETHOD_TABLE) && (activeGrid == this.ultraGridMultipleMethod)))
                                {
                                    // The active band must match the band the rows were copied
                                    // from; rows copied from BAND_2 can be pasted only while a
                                    // BAND_2 row or cell is active. With no active row or cell,
                                    // only rows copied from BAND_0 qualify.
                                    if ((activeGridBand == m_gridLastOperationDone.GridBand) || (activeGridBand == BAND.NONE && m_gridLastOperationDone.GridBand == BAND.BAND_0))
                                    {
                                        if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.COPYROWS || m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.CUTROWS)
                                        {
                                            if (activeGrid.Selected.Rows.Count > 0)
                                            {
                                                commandState = true;
                                                stateDecided = true;
                                            }
                                        }
                                    }
                                }

                                if (!stateDecided)
                                {
                                    // Comma-separated clipboard text enables paste unless rows
                                    // were last copied. It also records the pending operation as a
                                    // compound-table cell copy with no band, so refreshing this
                                    // item changes m_gridLastOperationDone as a side effect.
                                    if (Clipboard.ContainsText(System.Windows.Forms.TextDataFormat.CommaSeparatedValue) && m_gridLastOperationDone.GridOperationPerformed != GRIDOPERATION.COPYROWS)
                                    {
                                        commandState = true;
                                        m_gridLastOperationDone.SetOperation(GRIDTABLE.COMPOUND_TABLE, GRIDOPERATION.COPYCELLS, BAND.NONE);
                                    }
                                    else if (Clipboard.ContainsText(TextDataFormat.Text))
                                    {
                                        // For plain text, the summary view needs only one selected
                                        // cell in an editable column, whereas the cell-copy branch
                                        // above requires every selected cell to be in one.
                                        if ((activeGrid != null) && (activeGrid == ultraGridSummaryView))
                                        {
                                            commandState = false;
                                            for (int i = ultraGridSummaryView.Selected.Cells.Count - 1; i >= 0; i--)
                                            {
                                                if (m_EditableSummaryViewCols.Contains(ultraGridSummaryView.Selected.Cells[i].Column.Key))
                                                {
                                                    commandState = true;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Clipboard text that differs from m_lastCopiedData
                                            // clears the recorded grid operation, and paste is
                                            // then enabled only when exactly one cell is selected.
                                            // New text with one cell selected enables paste, while
                                            // with two cells it stays disabled. Text still equal
                                            // to m_lastCopiedData after a row copy keeps COPYROWS
                                            // recorded and leaves paste disabled.
                                            if (string.Compare(Clipboard.GetText(TextDataFormat.Text), m_lastCopiedData) != 0)
                                            {
                                                //For single cell item this will need to be done
                                                m_gridLastOperationDone.SetOperation(GRIDTABLE.NONE, GRIDOPERATION.NONE, BAND.NONE);
                                            }

                                            // for case of immediate CUT and Paste.
                                            if (m_gridLastOperationDone.GridOperationPerformed == GRIDOPERATION.NONE && activeGrid.Selected.Cells.Count == 1)
                                            {
                                                commandState = true;
                                            }
                                        }


                                    }
                                }
                            }
                        }
                        else if ((Clipboard.ContainsText(System.Windows.Forms.TextDataFormat.Text) && (activeTextBox != null)))
                        {
                            // Outside grids, a focused text box accepts paste whenever the
                            // clipboard holds text.
                            commandState = true;
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.PASTE.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.PASTE.ToString()].Enabled = commandState;

                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.DELETE:
                    {
                        commandState = false;
                        #region delete menu items

                        if (activeGrid != null)
                        {
                            // In grids other than the summary view, any selected rows or cells
                            // enable delete. In the summary view, every selected cell must be in
                            // an editable column, and selected rows alone do not count.
                            if (activeGrid != ultraGridSummaryView)
                            {
                                //delete row if it is selected, if cell is selected then look for the editable setting
                                if (activeGrid.Selected.Rows.Count > 0 || activeGrid.Selected.Cells.Count > 0)
                                {
                                    commandState = true;
                                }
                            }
                            if ((activeGrid == ultraGridSummaryView) && (ultraGridSummaryView.Selected.Cells.Count > 0))
                            {
                                commandState = true;
                                //check if the cell object is editable or not.
                                for (int i = ultraGridSummaryView.Selected.Cells.Count - 1; i >= 0; i--)
                                {
                                    if (m_EditableSummaryViewCols.Contains(ultraGridSummaryView.Selected.Cells[i].Column.Key) == false)
                                    {
                                        commandState = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (activeTextBox != null)
                        {
                            if (!string.IsNullOrEmpty(activeTextBox.SelectedText))
                            {
                                commandState = true;
                            }
                        }
                        
                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.DELETE.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.DELETE.ToString()].Enabled = commandState;

                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.DELETE_ROW:
                    {
                        commandState = false;
                        #region deleterow menu items

                        // Row deletion needs selected rows and is never offered in the summary
                        // view; selected cells alone do not enable it.
                        if (activeGrid != null && activeGrid != ultraGridSummaryView)
                        {
                            //delete row if it is selected, if cell is selected then look for the editable setting
                            if (activeGrid.Selected.Rows.Count > 0)
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.DELETE_ROW.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.DELETE_ROW.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.SELECT_ALL:
                    {
                        commandState = false;

                        #region select all

                        // Select all needs at least one top-level row in the focused grid, or any
                        // text at all in the focused text box.
                        if (activeGrid != null && (activeGrid.Rows.Count > 0))
                        {
                            commandState = true;
                        }
                        else if (activeTextBox != null)
                        {
                            if (!string.IsNullOrEmpty(activeTextBox.Text))
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.SELECT_ALL.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.SELECT_ALL.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                // The three fill commands share one state and are always enabled or disabled
                // together in both menus.
                case CONTEXT_MENU_ITEMS.FILL:
                case CONTEXT_MENU_ITEMS.FILLDOWN:
                case CONTEXT_MENU_ITEMS.FILLCOLUMN:
                    {
                        #region fillstuff
                        commandState = false;


                        if (activeGrid != null)
                        {
                            commandState = true;
                            // Only the compound grid and the multiple-method grid can fill, and
                            // only with selected cells whose columns are all in that grid's fill
                            // list and not read-only. Any other focused grid, either of these
                            // grids with no selected cells, or focus outside a grid leaves fill
                            // disabled.
                            if ((activeGrid == ultraGrid) && (ultraGrid.Selected.Cells.Count > 0))
                            {
                                string columnName = "";
                                for (int i = activeGrid.Selected.Cells.Count - 1; i >= 0; i--)
                                {
                                    columnName = activeGrid.Selected.Cells[i].Column.Key;
                                    //if any of the value fail, then return false
                                    if (!m_arrCompTableColumnForFillmenu.Contains(columnName) || activeGrid.Selected.Cells[i].Column.IsReadOnly)
                                    {
                                        commandState = false;
                                        break;
                                    }
                                }
                            }
                            else if ((activeGrid == ultraGridMultipleMethod) && (ultraGridMultipleMethod.Selected.Cells.Count > 0))
                            {
                                string columnName = "";
                                for (int i = activeGrid.Selected.Cells.Count - 1; i >= 0; i--)
                                {
                                    columnName = activeGrid.Selected.Cells[i].Column.Key;
                                    //if any of the value fail, then return false
                                    if (!m_arrMethodTableColumnForFillmenu.Contains(columnName) || activeGrid.Selected.Cells[i].Column.IsReadOnly)
                                    {
                                        commandState = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                commandState = false;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILL.ToString()].Enabled = commandState;
                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLDOWN.ToString()].Enabled = commandState;
                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLCOLUMN.ToString()].Enabled = commandState;

                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.FILL.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.FILLDOWN.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.FILLCOLUMN.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.CLEAR:
                    {
                        commandState = false;
                        #region clear menu item

                        // Clear needs rows in the compound grid and either focus in that grid or,
                        // with no grid focused, the compound tab selected. A focused text box on
                        // the compound tab therefore still enables it.
                        if (activeGrid != null && activeGrid == this.ultraGrid && (this.ultraGrid.Rows.Count > 0))
                        {
                            commandState = true;
                        }
                        else if (activeGrid == null && ultraTabCtrl.SelectedTab == ultraTabCtrl.Tabs[TAB_COMPOUND_KEY] && (this.ultraGrid.Rows.Count > 0))
                        {
                            //if focus id not in the ultra grid but if its tab page is optimization table, then return true
                            commandState = true;
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CLEAR.ToString()].Enabled = commandState;

                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.CLEAR_RESULT:
                    {
                        #region clear result
                        commandState = false;
                        // grid and summery view will have result in band 0 - 1
                        if ((activeGrid != null && activeGrid == ultraGrid) || (ultraTabCtrl.SelectedTab == ultraTabCtrl.Tabs[TAB_COMPOUND_KEY]) && !(ckSummaryView.Checked))
                        {
                            // Only the first selected row, or failing that the first selected
                            // cell, is checked for band 0 or 1. With no selection, any row in the
                            // compound grid is enough.
                            if (ultraGrid.Selected.Rows.Count > 0)
                            {
                                if (ultraGrid.Selected.Rows[0].Band.Index == 0 || ultraGrid.Selected.Rows[0].Band.Index == 1)
                                {
                                    commandState = true;
                                }
                            }
                            else if (ultraGrid.Selected.Cells.Count > 0)
                            {
                                if (ultraGrid.Selected.Cells[0].Band.Index == 0 || ultraGrid.Selected.Cells[0].Band.Index == 1)
                                {
                                    commandState = true;
                                }
                            }
                            else if (ultraGrid.Rows.Count > 0)
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_RESULT.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CLEAR_RESULT.ToString()].Enabled = commandState;
                        // This item also drives a toolbar button, so m_mapToolbarItems must
                        // contain it as well.
                        this.m_mapToolbarItems[CONTEXT_MENU_ITEMS.CLEAR_RESULT.ToString()].SharedProps.Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR:
                    {
                        #region clear frag
                        commandState = false;
                        // grid and summery view will have result in band 0 - 1
                        if ((activeGrid != null && activeGrid == ultraGrid) || (ultraTabCtrl.SelectedTab == ultraTabCtrl.Tabs[TAB_COMPOUND_KEY]) && !ckSummaryView.Checked)
                        {
                            if (ultraGrid.Selected.Rows.Count > 0)
                            {

                                // Clearing the fragmentor is refused only when the first selected
                                // row is in BAND_3. For selected cells, the band computed above
                                // from the focused grid's active cell or row is used rather than
                                // the selected cell's own band.
                                if (ultraGrid.Selected.Rows[0].Band.Index != (int)BAND.BAND_3)
                                {
                                    commandState = true;
                                }
                            }
                            else if (ultraGrid.Selected.Cells.Count > 0)
                            {
                                if (activeGridBand != BAND.BAND_3)
                                {
                                    commandState = true;
                                }
                            }
                            else if (ultraGrid.Rows.Count > 0)
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR.ToString()].Enabled = commandState;

                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.CLEAR_CE:
                    {
                        #region clear ce
                        commandState = false;
                        // grid and summery view will have result in band 0 - 1
                        if ((activeGrid != null && activeGrid == ultraGrid) || (ultraTabCtrl.SelectedTab == ultraTabCtrl.Tabs[TAB_COMPOUND_KEY]) && !ckSummaryView.Checked)
                        {
                            // Clearing CE uses the same focus and tab test, then needs only a
                            // selection or any row in the compound grid, with no band restriction.
                            if (ultraGrid.Selected.Rows.Count > 0)
                            {
                                commandState = true;
                            }
                            else if (ultraGrid.Selected.Cells.Count > 0)
                            {
                                commandState = true;
                            }
                            else if (ultraGrid.Rows.Count > 0)
                            {
                                commandState = true;
                            }
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_CE.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.CLEAR_CE.ToString()].Enabled = commandState;

                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.SHOW_HIDE_COLS:
                    {
                        #region show hide cols menu
                        commandState = false;
                        // Show or hide columns depends only on the compound tab being selected,
                        // not on which control has focus.
                        if (this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected)
                        {
                            commandState = true;
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.SHOW_HIDE_COLS.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.SHOW_HIDE_COLS.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                case CONTEXT_MENU_ITEMS.TOGGLE_ROW_EXPANSION:
                    {
                        #region toggle row expansion

                        commandState = false;
                        // Toggling row expansion also requires the summary view to be unchecked.
                        if (this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected && !ckSummaryView.Checked)
                        {
                            commandState = true;
                        }

                        this.m_mapContextMenuItems[CONTEXT_MENU_ITEMS.TOGGLE_ROW_EXPANSION.ToString()].Enabled = commandState;
                        this.m_mapMainMenuItems[CONTEXT_MENU_ITEMS.TOGGLE_ROW_EXPANSION.ToString()].Enabled = commandState;
                        break;
                        #endregion
                    }
                // Items without a case here keep their current enabled state.
                default:
                    {
                        break;
                    }
            }

        }

        /// <summary>
        /// Records, for each grid band, the column keys whose values identify a duplicate row:
        /// OPTCMPINFO_COMPOUND_NAME for BAND_0, "MethodName" for BAND_1, OPTCMPINFO_PRECURSORION
        /// for BAND_2 and OPTCMPINFO_PRODUCTION for BAND_3. A second call throws on the first
        /// Dictionary.Add, the catch swallows it, and the map keeps its first contents.
        /// </summary>
        private void InitializeDuplicateRowFieldList()
        {
            try
            {
                List<string> columnList0 = new List<string>();
                columnList0.Add(OPTCMPINFO_COMPOUND_NAME);
                m_mapDuplicateGridRowValidationFieldList.Add(BAND.BAND_0, columnList0);

                List<string> columnList1 = new List<string>();
                columnList1.Add("MethodName");
                m_mapDuplicateGridRowValidationFieldList.Add(BAND.BAND_1, columnList1);

                List<string> columnList2 = new List<string>();
                columnList2.Add(OPTCMPINFO_PRECURSORION);
                m_mapDuplicateGridRowValidationFieldList.Add(BAND.BAND_2, columnList2);

                List<string> columnList3 = new List<string>();
                columnList3.Add(OPTCMPINFO_PRODUCTION);
                m_mapDuplicateGridRowValidationFieldList.Add(BAND.BAND_3, columnList3);
            }
            catch (Exception exc)
            { }
        }

        //CMM__118 ValueList for rowid
        /// <summary>
        /// Reinitializes the value used for Valuelist
        /// </summary>
        private void ResetValueListRowID()
        {
            // Builds the RowID table and its combo only once; later calls just empty the rows, so
            // the columns, primary key and data binding survive every reset. This must run before
            // AddValueToValueListRowID, which needs the table to exist.
            try
            {
                if (m_tableRowID == null)
                {
                    m_tableRowID = new DataTable();
                    DataColumn idMethod = m_tableRowID.Columns.Add("RowID", typeof(System.Int64));
                    m_tableRowID.Columns.Add(TABLEROWID_DISPLAYTEXTKEY, typeof(System.String));
                    // The primary key on RowID is what lets Rows.Find look a row up by id in
                    // AddValueToValueListRowID.
                    m_tableRowID.PrimaryKey = new DataColumn[1] { idMethod };
                }
                else
                {
                    m_tableRowID.Rows.Clear();
                }

                if (m_comboForTableRowID == null)
                {
                    m_comboForTableRowID = new UltraCombo();
                    m_comboForTableRowID.SetDataBinding(m_tableRowID, null);
                    m_comboForTableRowID.DisplayLayout.Bands[0].ColHeadersVisible = false;
                    m_comboForTableRowID.DisplayLayout.Bands[0].Columns["RowID"].Hidden = true;
                    m_comboForTableRowID.DisplayLayout.Bands[0].Columns[TABLEROWID_DISPLAYTEXTKEY].Hidden = true;
                    // The combo stores the RowID as its value and shows the matching display text,
                    // with both columns and the headers hidden from its drop-down.
                    m_comboForTableRowID.ValueMember = "RowID";
                    m_comboForTableRowID.DisplayMember = TABLEROWID_DISPLAYTEXTKEY;
                }
            }
            catch (Exception Exc)
            { }
        }
        /// <summary>
        /// Add the rowid to the dataTableRunMethod
        /// </summary>
        /// <param name="value">Id of from table </param>
        /// <param name="displayText">Method name</param>
        private void AddValueToValueListRowID(Int64 value, string displayText)
        {
            try
            {
                // Works as add-or-update by primary key: an unknown id adds a row, and a known id
                // only replaces its text. Adding (7, "A") and then (7, "B") leaves one row showing
                // "B". AcceptChanges marks the rows unchanged either way, and if the table has not
                // been created yet, the catch drops the value.
                DataRow newRow = m_tableRowID.Rows.Find(value);
                if (newRow == null)
                {
                    m_tableRowID.Rows.Add(new Object[] { value, displayText });
                    m_tableRowID.AcceptChanges();
                }
                else
                {
                    newRow[TABLEROWID_DISPLAYTEXTKEY] = displayText;
                    m_tableRowID.AcceptChanges();
                }
            }
            catch (Exception Exc)
            { }
        }

        //Fix for bug no.CMM_120 showing context help
        /// <summary>
        /// Displays the context help 
        /// </summary>
        /// <param name="dialogVariableName">DialogVariable mapping of mapped in map.xml</param>
        /// <returns></returns>
        private bool DisplayHelp(string dialogVariableName)
        {
            // A missing help file shows a message and then throws, so callers get an exception
            // rather than false; ProcessCmdKey and InnerDialog_HelpRequested both catch it.
            if (!File.Exists(m_helpFilePath))
            {
                MessageBox.Show(Properties.Resource.ERR_HELP_FAIL, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                throw new Exception(Properties.Resource.ERR_HELP_FAIL);
            }
            //displaying generic help 
            try
            {
                // An empty name opens the file at its default topic; the lookup below still runs
                // for it and finds no topic, so the method returns false.
                if (String.IsNullOrEmpty(dialogVariableName))
                {
                    Help.ShowHelp(this, m_helpFilePath, HelpNavigator.TopicId, "");
                }
                long contextID = -1;
                string topicID = "";

                XmlNode xnode;
                XmlDocument xdoc = new XmlDocument();
                // The mapping is an XML document stored as a resource string and parsed again on
                // every call. "//" plus the name selects the first element with that name anywhere
                // in it, and its inner text is the numeric context ID. A name that is not valid in
                // an XPath expression makes SelectSingleNode throw, which ends in false.
                System.IO.StringReader xmlStream = new System.IO.StringReader(Properties.Resource.HelpIDMapping);
                xdoc.Load(xmlStream);
                xnode = xdoc.SelectSingleNode("//" + dialogVariableName);

                if(xnode != null && !string.IsNullOrEmpty(xnode.InnerText))
                { 
                    contextID = Convert.ToInt64(xnode.InnerText);

                    // Only a positive ID opens a topic and returns true. Zero, a negative value, a
                    // missing or empty node, or text that Convert.ToInt64 rejects all lead to
                    // false, which makes the F1 search in ProcessCmdKey try the parent control
                    // next.
                    if (contextID > 0)
                    {
                        topicID = contextID.ToString();
                        Help.ShowHelp(this, m_helpFilePath, HelpNavigator.TopicId, topicID);
                        return true;
                    }
                }
            }
            catch (Exception Exc)
            { }
            return false;
        }
        #endregion Private Methods
    }
}

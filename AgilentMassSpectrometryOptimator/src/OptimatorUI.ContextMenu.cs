/*
 * Runs the main form's closing sequence and the grid context menu. Closing is refused while an
 * optimization runs; otherwise the user may save unsaved project data, and the window size,
 * position and state are written to app settings. Each time a grid's context menu opens, it is
 * rebuilt. The grid that was clicked and the band under the click select a layout node in an XML
 * resource, and pre-built items from m_mapContextMenuItems are added in that order and refreshed.
 * Clicks parse the item's Name into CONTEXT_MENU_ITEMS and PerformAction routes it to a command or
 * a local handler. FillDown and FillColumn copy the first selected value for each row collection
 * and column into other cells, then revalidate the changed rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Infragistics.Win.UltraWinGrid.ExcelExport;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region FormMethods

        /// <summary>
        /// The checks run in a fixed order: a running optimization, then unsaved data, then saving
        /// settings. Any cancel returns at once, so window settings are saved only when the close
        /// really goes ahead.
        /// </summary>
        private void OptimatorUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // if optimization is running, do not close the Optimator
                if (OptimatorStatus != OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE)
                {
                    MessageBox.Show(Properties.Resource.MSG_STOPRUN_BEFORE_CLOSE,
                            Properties.Resource.MSG_TITLE_OPTIMATOR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    // Setting Cancel keeps the form open. The return also skips the save prompt,
                    // so a running optimization never reaches project saving.
                    e.Cancel = true;
                    return;
                }

                // if the grid contains data that is not saved to project, prompt user to save
                if (IsProjectDataChanged())
                {
                    // Button2 is "No", so pressing Enter on this prompt closes without saving. The
                    // user has to choose "Yes" to save.
                    DialogResult result = MessageBox.Show(Properties.Resource.PROJECT_SAVE_YESNO,
                         Properties.Resource.MSG_TITLE_OPTIMATOR,
                         MessageBoxButtons.YesNoCancel,
                         MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );

                    // Cancel on the prompt aborts the close and leaves the unsaved data in the
                    // grid.
                    if (result == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (DialogResult.Yes == result)
                    {
                        // A default project has no project name yet, so saving goes through the
                        // save-as path. If SaveAsProject returns false, the close is aborted so
                        // the data stays on screen.
                        if (m_bIsDefaultProject) // this is an unsaved default project
                        {
                            if (!SaveAsProject())
                            {
                                e.Cancel = true;
                                return;
                            }
                        } // NOT a default project - hence we need to save the existing working project
                        else if (!SaveProject(m_projectName))
                        {
                            // A failed save of the named project also keeps the form open, rather
                            // than closing with the changes lost.
                            e.Cancel = true;
                            return;
                        }
                    }

                }

                // Width and Height are read as they are at close time, so a maximized window
                // records its maximized size. WindowState is stored as its int value.
                Properties.AppSettings.Default.WindowWidth = this.Width;
                Properties.AppSettings.Default.WindowHeight = this.Height;
                Properties.AppSettings.Default.WindowLocationX = this.Location.X;
                Properties.AppSettings.Default.WindowLocationY = this.Location.Y;
                Properties.AppSettings.Default.WindowState = (int)this.WindowState;
                Properties.AppSettings.Default.Save();
            }
            catch (Exception exp)
            {
                // An exception here is only written to the console. The finally block still runs
                // with e.Cancel as set so far, so a failure before any cancel lets the form close.
                Console.WriteLine("Exception in OptimatorUI.OptimatorUI_FormClosing(): " + exp.Message);
            }
            finally
            {
                // References are released only when the close proceeds. A cancelled close keeps
                // the form alive, and it may still use these objects.
                if (!e.Cancel)
                {
                    m_voyagerAdaptor = null;
                    m_pDataSourceMgr = null;
                    m_pTallalorOptCompoundsBrowser = null;
                }
            }
        }

        private void OptimatorUI_KeyUp(object sender, KeyEventArgs e)
        {
        }

        #endregion FormMethods

        #region Context menu

        private void contextmenuGrid_Opened(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// This click handler is shared by the menu items. Each item's Name must match a
        /// CONTEXT_MENU_ITEMS member, ignoring case, to be dispatched.
        /// </summary>
        private void menuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            //have to refresh it to check. This might not be required if shortcut key is not used
            if (menuItem.ShortcutKeys != Keys.None)
            {
                // RefreshMenuItem recomputes the item's enabled state for the current grid state.
                // The action is then dropped if the item turns out to be disabled.
                RefreshMenuItem(menuItem.Name);

                if (!menuItem.Enabled)
                {
                    return;
                }
            }

            // Since the click event is handled here itself, we should not over ride the behaviuor for any other sub menu item
            CONTEXT_MENU_ITEMS menuKey = CONTEXT_MENU_ITEMS.NONE;
            try
            {
                // Enum.Parse throws for a Name that is not a CONTEXT_MENU_ITEMS member, so such
                // items do nothing. Exceptions raised inside PerformAction end in the same empty
                // catch.
                menuKey = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), menuItem.Name, true);
                PerformAction(menuKey);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Before a submenu is shown, each child item's enabled state is refreshed by its Name. The
        /// submenu then reflects the current selection.
        /// </summary>
        private void menuItem_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                if (menuItem == null)
                {
                    return;
                }

                try
                {
                    CONTEXT_MENU_ITEMS parent = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), menuItem.Name, true);
                }
                catch (Exception) { }

                if (menuItem.DropDownItems.Count > 0)
                {
                    for (int i = menuItem.DropDownItems.Count - 1; i >= 0; i--)
                    {
                        RefreshMenuItem(menuItem.DropDownItems[i].Name);
                    }
                }
            }
            catch (Exception exp)
            {
                Console.Write(exp.Message);
            }
        }

        /// <summary>
        /// Maps a context-menu key to its handler. Most keys forward to the CMD_HANDLE overload of
        /// PerformAction. The clear, show/hide, toggle-expansion, import-from-methods and update-RT
        /// keys call local methods directly. Help and About are handled inline, and NONE or any
        /// unlisted key does nothing.
        /// </summary>
        private void PerformAction(CONTEXT_MENU_ITEMS menuKey)
        {
            switch (menuKey)
            {
                case CONTEXT_MENU_ITEMS.NEW_PROJECT:
                    PerformAction(CMD_HANDLE.CMD_NEW_PROJECT);
                    break;
                case CONTEXT_MENU_ITEMS.LOAD_PROJECT:
                    PerformAction(CMD_HANDLE.CMD_LOAD_PROJECT);
                    break;
                case CONTEXT_MENU_ITEMS.SAVE_PROJECT:
                    PerformAction(CMD_HANDLE.CMD_SAVE_PROJECT);
                    break;
                case CONTEXT_MENU_ITEMS.SAVEAS_PROJECT:
                    PerformAction(CMD_HANDLE.CMD_SAVEAS_PROJECT);
                    break;
                case CONTEXT_MENU_ITEMS.SAVE_COMPOUNDS:
                    PerformAction(CMD_HANDLE.CMD_SAVE_COMPOUNDS);
                    break;
                case CONTEXT_MENU_ITEMS.DELETE_PROJECT:
                    PerformAction(CMD_HANDLE.CMD_DELETE_PROJECT);
                    break;
                case CONTEXT_MENU_ITEMS.EXIT:
                    PerformAction(CMD_HANDLE.CMD_CLOSE_APPLICATION);
                    break;

                case CONTEXT_MENU_ITEMS.COPY:
                    PerformAction(CMD_HANDLE.CMD_COPY);
                    break;

                case CONTEXT_MENU_ITEMS.CUT:
                    PerformAction(CMD_HANDLE.CMD_CUT);
                    break;

                case CONTEXT_MENU_ITEMS.PASTE:
                    PerformAction(CMD_HANDLE.CMD_PASTE);
                    break;

                case CONTEXT_MENU_ITEMS.DELETE:
                    PerformAction(CMD_HANDLE.CMD_DELETE);
                    break;

                case CONTEXT_MENU_ITEMS.DELETE_ROW:
                    PerformAction(CMD_HANDLE.CMD_DELETE_ROW);
                    break;

                case CONTEXT_MENU_ITEMS.SELECT_ALL:
                    PerformAction(CMD_HANDLE.CMD_SELECTALL);
                    break;

                case CONTEXT_MENU_ITEMS.FILLDOWN:
                    PerformAction(CMD_HANDLE.CMD_FILL_DOWN);
                    break;

                 case CONTEXT_MENU_ITEMS.FILLCOLUMN:
                    PerformAction(CMD_HANDLE.CMD_FILL_COLUMN);
                    break;

                case CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR:
                    ClearFragmentor();
                    break;

                case CONTEXT_MENU_ITEMS.CLEAR_CE:
                    ClearCE();
                    break;

                case CONTEXT_MENU_ITEMS.CLEAR_RESULT:
                    ClearResult();
                    break;

                case CONTEXT_MENU_ITEMS.SHOW_HIDE_COLS:
                    ShowHideColumns();
                    break;

                case CONTEXT_MENU_ITEMS.TOGGLE_ROW_EXPANSION:
                    ToggleRowExpansion();
                    break;

                case CONTEXT_MENU_ITEMS.IMPORT_FR_DB:
                    PerformAction(CMD_HANDLE.CMD_IMPORT_FROM_COMPBROWSER);
                    break;

                case CONTEXT_MENU_ITEMS.IMPORT_FR_EXCEL:
                    PerformAction(CMD_HANDLE.CMD_IMPORT_FROM_EXCEL);
                    break;

                case CONTEXT_MENU_ITEMS.IMPORT_FR_METHODS:
                    ImportFromAcqMethods();
                    break;

                case CONTEXT_MENU_ITEMS.EXPORT_TO_EXCEL:

                    PerformAction(CMD_HANDLE.CMD_EXPORT_TO_EXCEL);
                    break;

                case CONTEXT_MENU_ITEMS.START_OPTIMIZATION:

                    PerformAction(CMD_HANDLE.CMD_START_OPTIMIZATION);
                    break;

                case CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION:
                    PerformAction(CMD_HANDLE.CMD_STOP_OPTIMIZATION);
                    break;

                case CONTEXT_MENU_ITEMS.ION_BREAKDOWN_PROFILE:

                    PerformAction(CMD_HANDLE.CMD_START_IBP);
                    break;

                case CONTEXT_MENU_ITEMS.EXTRACT_PEPTIDE:

                    PerformAction(CMD_HANDLE.CMD_EXTRACTPEPTIDE);
                    break;

                case CONTEXT_MENU_ITEMS.CSV_TO_PSQ:

                    PerformAction(CMD_HANDLE.CMD_CSV_TO_PSQ);
                    break;

                case CONTEXT_MENU_ITEMS.ADD_ROW:
                    PerformAction(CMD_HANDLE.CMD_ADDNEW_RECORD);
                    break;

                case CONTEXT_MENU_ITEMS.ADD_CHILDROW:
                    PerformAction(CMD_HANDLE.CMD_ADDNEW_CHILDRECORD);
                    break;

                case CONTEXT_MENU_ITEMS.UPDATE_RTS:
                    UpdateRTimesAndRtWindows();
                    break;

                case CONTEXT_MENU_ITEMS.HELP_TOPICS:
                    // The file is checked first so that a missing help file produces a warning box
                    // instead of calling ShowHelp with that path.
                    if (!File.Exists(m_helpFilePath))
                    {
                        MessageBox.Show(Properties.Resource.ERR_HELP_FAIL,
                            Properties.Resource.MSG_TITLE_OPTIMATOR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        break;
                    }
                    Help.ShowHelp(this, m_helpFilePath, HelpNavigator.TableOfContents, "");
                    break;

                case CONTEXT_MENU_ITEMS.ABOUT_OPTIMIZER:

                    // When there is no splash screen manager, About does nothing.
                    if (null != m_splashScreenMgr)
                    {
                        //show the about box
                        m_splashScreenMgr.ShowAboutBox();
                    }
                    break;

                default:
                    break;

            } // end of switch
        }

        /// <summary>
        /// Opens the contextmenu for the grid
        /// </summary>
        private void contextmenuGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is rebuilt on every opening. It is cleared, the source grid and the band
            // under the click are found, items are laid out from the XML resource, the items are
            // refreshed, and the fill and clear items are tagged with the grid they act on.
            string sProc = "OptimatorUI.contextmenuGrid_Opening";
            TraceMe.Entry(1, sProc);

            try
            {
                m_contextmenuGrid = sender as ContextMenuStrip;
                // Clearing first means items from the previous layout, possibly for another grid
                // or band, do not remain. The same pre-built items are re-added below.
                m_contextmenuGrid.Items.Clear();
                e.Cancel = false;

                // if the source control is not one of the grids, don't show the context menu
                GRIDTABLE gridTable = GRIDTABLE.NONE;
                Infragistics.Win.UltraWinGrid.UltraGrid grid = null;

                // SourceControl is the control the menu was opened on, and each of the three grids
                // maps to a GRIDTABLE value. For any other control, Cancel is set and no menu
                // appears.
                if (m_contextmenuGrid.SourceControl == ultraGrid)
                {
                    grid = ultraGrid;
                    gridTable = GRIDTABLE.COMPOUND_TABLE;
                }
                else if (m_contextmenuGrid.SourceControl == ultraGridMultipleMethod)
                {
                    grid = ultraGridMultipleMethod;
                    gridTable = GRIDTABLE.MULTIPLEMETHOD_TABLE;
                }
                else if (m_contextmenuGrid.SourceControl == ultraGridSummaryView)
                {
                    grid = ultraGridSummaryView;
                    gridTable = GRIDTABLE.SUMMARY_TABLE;
                }
                else
                {
                    e.Cancel = true;
                    return;
                }

                BAND gridBand = BAND.NONE;

                UltraGridCell gridCell = null;
                UltraGridRow gridRow = null;

                try
                {
                    UIElement uiElement = null;

                    // A UI element stored in m_UIElement takes priority over hit-testing. The
                    // finally block resets it, so it applies to this one opening only. Otherwise
                    // the menu's top-left corner, converted from screen to grid client
                    // coordinates, is used as the click point.
                    if (null != m_UIElement)
                    {
                        uiElement = m_UIElement;
                    }
                    else
                    {
                        uiElement = grid.DisplayLayout.UIElement.ElementFromPoint(grid.PointToClient(new System.Drawing.Point(m_contextmenuGrid.Left, m_contextmenuGrid.Top)));
                    }

                    // GetContext looks for a cell or row in the element's context, so a click on a
                    // header or an empty area leaves gridCell and gridRow null.
                    gridCell = uiElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                    gridRow = uiElement.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                    HeaderUIElement gridCol = uiElement.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;
                }
                catch (Exception exp)
                {
                    // A hit-test failure is only traced. gridBand then stays NONE, and the NONE
                    // layout for this grid table is used.
                    TraceMe.TraceException(1, sProc, exp);
                }

                // if the click was on a cell, get the index of the band containing that cell
                if (gridCell != null)
                {
                    // Band.Index is cast directly to BAND, so BAND's numeric values must match the
                    // grid's band indexes, where the top band is 0. A cell takes priority over a
                    // row when both are found.
                    gridBand = (BAND)gridCell.Band.Index;
                    TraceMe.TraceInfo(1, sProc, " Cell Grid Band : " + gridBand);
                }
                else if (gridRow != null)
                {
                    // if the click was on a grid row, get the index of the band containing that row
                    // this is same as the column group header
                    gridBand = (BAND)gridRow.Band.Index;
                    TraceMe.TraceInfo(1, sProc, " row Grid Band : " + gridBand);
                }

                // The menu layout is kept as an XML string resource. It is parsed again on every
                // opening.
                String menuConfig = Properties.Resource.ContextMenuItems;

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(menuConfig);

                // For example, a right-click on the compound grid outside any cell or row gives
                // "//Mapping//COMPOUND_TABLE//NONE". If no node matches, SelectSingleNode returns
                // null and the foreach below throws. The outer catch then shows an error box.
                string xPath = "//Mapping//" + gridTable.ToString() + "//" + gridBand.ToString();
                string itemName = "";

                //load menu item names from xml config and add the menu items in that order
                foreach (System.Xml.XmlNode node in doc.SelectSingleNode(xPath).ChildNodes)
                {
                    // A child node whose XMLNODE_CONFIG_PROJECTNAME attribute is missing or empty
                    // becomes a separator. A named node whose name has no entry in
                    // m_mapContextMenuItems is skipped without a separator.
                    if (node.Attributes[XMLNODE_CONFIG_PROJECTNAME] == null || string.IsNullOrEmpty(node.Attributes[XMLNODE_CONFIG_PROJECTNAME].Value))
                    {
                        m_contextmenuGrid.Items.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        itemName = node.Attributes[XMLNODE_CONFIG_PROJECTNAME].Value;

                        if (m_mapContextMenuItems.ContainsKey(itemName))
                        {
                            if (node.Attributes["Text"] != null && !string.IsNullOrEmpty(node.Attributes["Text"].Value))
                            {
                                // The optional Text attribute changes the shared item's caption.
                                // The change stays on that item for later openings until another
                                // layout node sets Text again.
                                m_mapContextMenuItems[itemName].Text = node.Attributes["Text"].Value;
                            }
                            m_contextmenuGrid.Items.Add(m_mapContextMenuItems[itemName]);

                            // The item and each of its direct submenu items are refreshed so their
                            // enabled states match the current grid and selection.
                            RefreshMenuItem(itemName);
                            foreach (ToolStripItem subMenuItem in m_mapContextMenuItems[itemName].DropDownItems)
                            {
                                RefreshMenuItem(subMenuItem.Name);
                            }
                        }
                    }
                }


                // Each grid leaves edit mode before its commands can run. Tag records which table
                // the fill and clear items act on. The multiple-method and summary grids tag only
                // the two fill items, so the clear items keep whatever Tag was set earlier.
                if (m_contextmenuGrid.SourceControl == ultraGrid)
                {
                    ultraGrid.PerformAction(UltraGridAction.ExitEditMode);
                    RefreshGridContextMenu(GRIDTABLE.COMPOUND_TABLE);
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLDOWN.ToString()].Tag = GRIDTABLE.COMPOUND_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLCOLUMN.ToString()].Tag = GRIDTABLE.COMPOUND_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR.ToString()].Tag = GRIDTABLE.COMPOUND_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_CE.ToString()].Tag = GRIDTABLE.COMPOUND_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.CLEAR_RESULT.ToString()].Tag = GRIDTABLE.COMPOUND_TABLE;
                }
                else if (m_contextmenuGrid.SourceControl == ultraGridMultipleMethod)
                {
                    ultraGridMultipleMethod.PerformAction(UltraGridAction.ExitEditMode);
                    RefreshGridContextMenu(GRIDTABLE.MULTIPLEMETHOD_TABLE);
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLDOWN.ToString()].Tag = GRIDTABLE.MULTIPLEMETHOD_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLCOLUMN.ToString()].Tag = GRIDTABLE.MULTIPLEMETHOD_TABLE;
                }
                else if (m_contextmenuGrid.SourceControl == ultraGridSummaryView)
                {
                    ultraGridSummaryView.PerformAction(UltraGridAction.ExitEditMode);
                    RefreshGridContextMenu(GRIDTABLE.SUMMARY_TABLE);
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLDOWN.ToString()].Tag = GRIDTABLE.SUMMARY_TABLE;
                    m_mapContextMenuItems[CONTEXT_MENU_ITEMS.FILLCOLUMN.ToString()].Tag = GRIDTABLE.SUMMARY_TABLE;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception exp)
            {
                TraceMe.TraceException(1, sProc, exp);
                // This box appears for any failure while building the menu, including a layout
                // path missing from the XML.
                MessageBox.Show("Exception occured while opening context menu", "MassHunter Optimizer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Clearing m_UIElement makes the next opening hit-test again, unless the field is
                // set anew before it.
                m_UIElement = null;
                TraceMe.Exit(1, sProc);
            }
        }

        /// <summary>
        /// Uses m_contextmenuGrid as stored by contextmenuGrid_Opening to find which grid the menu
        /// was opened on. The compound grid adds a top-level row, the multiple-method grid adds a
        /// method row, and the summary grid does nothing.
        /// </summary>
        private void contextmenuGrid_AddRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_contextmenuGrid.SourceControl == null)
                {
                    return;
                }

                if (m_contextmenuGrid.SourceControl == ultraGrid)
                {
                    // false adds a top-level row. The child-row handler below passes true instead.
                    AddNewRowToCompoundTable(false);
                }
                else if (m_contextmenuGrid.SourceControl == ultraGridMultipleMethod)
                {
                    AddNewRowToMultipleMethodTable();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Child rows exist only in the compound grid, so for the other grids this handler does
        /// nothing.
        /// </summary>
        private void contextmenuGrid_AddChildRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_contextmenuGrid.SourceControl == null)
                {
                    return;
                }

                if (m_contextmenuGrid.SourceControl == ultraGrid)
                {
                    AddNewRowToCompoundTable(true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Lets the user pick one acquisition method file, starting in m_voyagerMethodHome. The
        /// file is rejected if its path already appears in the method dropdown. Otherwise it is
        /// added through m_multipleMethodInfo, and the new grid row is validated.
        /// </summary>
        private void contextmenuGrid_AddNewMethod_Click(object sender, EventArgs e)
        {
            try
            {
                // select a method to add
                m_AcqMethodSelectionDialog.DialogTitle = Properties.Resource.SELECT_METHOD;
                m_AcqMethodSelectionDialog.InitialDirectory = this.m_voyagerMethodHome;
                m_AcqMethodSelectionDialog.AllowMultiSelect = false;
                // AllowMultiSelect is false, so only SelectedFilePaths[0] is read. Nothing happens
                // when the dialog returns false.
                if (m_AcqMethodSelectionDialog.ShowDialog()) //this should configure the default directory for voyager methods
                {
                    //check if the method fully qualified path is present in the dropdown - meaning - does the method with same name exist            
                    string methodToBeAdded = m_AcqMethodSelectionDialog.SelectedFilePaths[0].Trim();

                    // Both paths are trimmed and compared ignoring case. For example, "C:\M\a.m "
                    // in the dropdown matches a selected "c:\m\A.M", so the method is rejected.
                    for (int rowIndex = m_dropdownForTableMethod.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                    {
                        string methodName = m_dropdownForTableMethod.Rows[rowIndex].Cells["MethodName"].Text;
                        if (string.Compare(methodName.Trim(), methodToBeAdded, true) == 0)
                        {
                            MessageBox.Show(Properties.Resource.MSG_METHOD_EXIST_ADDNEW,
                                 Properties.Resource.MSG_TITLE_OPTIMATOR,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Information);
                            return;
                        }
                    }

                    // Below code added to give visibility to row that is added using 'Add New Method' option
                    int totalMethodCount = ultraGridMultipleMethod.Rows.Count;

                    // if it is the first row added, an empty row is still added to the dropdown
                    // need to check for this condition if do checking of row count after add new operation
                    if (null == m_multipleMethodInfo.AddNewRecord(methodToBeAdded))
                    {
                        // A null return from AddNewRecord means the record was not added, and the
                        // user gets the same already-exists message.
                        MessageBox.Show(Properties.Resource.MSG_METHOD_EXIST_ADDNEW,
                               Properties.Resource.MSG_TITLE_OPTIMATOR,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Information);
                    }
                    else
                    {
                        // The new row's index is taken to be the old row count only when the count
                        // grew by exactly one. For example, 3 rows before and 4 after means index
                        // 3 is validated. Any other change skips validation.
                        if (ultraGridMultipleMethod.Rows.Count - 1 == totalMethodCount)
                        {
                            UltraGridRow rowToProcess = ultraGridMultipleMethod.Rows[totalMethodCount];
                            //In order to update the column merging, the Validation must be triggered explicitly from here
                            ValidateMultipleMethodTableRow(ref rowToProcess);
                        }
                    }
                }
            }// try
            catch (Exception) { }
        } //contextmenu_AddNewMethod_Click

        /// <summary>
        /// Works on whichever grid has focus. The first pass records, for each row collection and
        /// column, the value of the first selected cell. The second pass writes that value into
        /// every selected cell with the same pair, including the source cell. The changed rows are
        /// then revalidated.
        /// </summary>
        private void FillDown()
        {
            try
            {
                UltraGrid grid = this.ActiveControl as UltraGrid;
                if (null == grid)
                {
                    return;
                }

                // Sorting puts the selection in grid order, so the "first" cell is the topmost one
                // rather than the first one clicked.
                grid.Selected.Cells.Sort();
                int nSelectedCellsCount = grid.Selected.Cells.Count;
                Dictionary<RowsCollection, Dictionary<int, object>> mapFillDownValues = new Dictionary<RowsCollection, Dictionary<int, object>>();

                // ALL the selected cells should be within the same row collection and same column - e.g. they should be within a group and a column. Not considering any other cases for now
                // Basically - if a background cell gets selected due to some pre filters - the user can't select it again, so not checking for it here.
                RowsCollection parentRowCollection = null;

                for (int i = 0; i < nSelectedCellsCount; i++)
                {
                    // get the value and put it in the map
                    parentRowCollection = grid.Selected.Cells[i].Row.ParentCollection;
                    // Values are keyed by ParentCollection, so selections under different parent
                    // rows fill separately. For example, cells in column 3 under parents P1
                    // (values A, B) and P2 (values C, D) give A, A under P1 and C, C under P2.
                    if (!mapFillDownValues.ContainsKey(parentRowCollection))
                    {
                        Dictionary<int, object> columnFillDownValues = new Dictionary<int, object>();
                        int columnIndex = grid.Selected.Cells[i].Column.Index;
                        columnFillDownValues.Add(columnIndex, grid.Selected.Cells[i].Value);
                        mapFillDownValues.Add(parentRowCollection, columnFillDownValues);
                    }
                    else
                    {
                        // Get the column fill down collection for this parent
                        Dictionary<int, object> columnFillDownValues = mapFillDownValues[parentRowCollection];
                        int columnIndex = grid.Selected.Cells[i].Column.Index;
                        if (!columnFillDownValues.ContainsKey(columnIndex))
                        {
                            columnFillDownValues.Add(columnIndex, grid.Selected.Cells[i].Value);
                        }
                    }
                }

                List<UltraGridRow> rowsToProcess = new List<UltraGridRow>();

                // Now we have the fill down values, set 'em for all the selected cells
                Dictionary<int, object> columnFillDownVals = new Dictionary<int, object>();
                UltraGridRow rowTemp = null;
                for (int i = 0; i < nSelectedCellsCount; i++)
                {

                    // get the fill values for this parent
                    parentRowCollection = grid.Selected.Cells[i].Row.ParentCollection;
                    columnFillDownVals = mapFillDownValues[parentRowCollection];

                    // for a column from this band, check if the fill value is initalized. If yes blindly set the values
                    int columnIndex = grid.Selected.Cells[i].Column.Index;
                    if (!columnFillDownVals.ContainsKey(columnIndex))
                    {
                        columnFillDownVals.Add(columnIndex, grid.Selected.Cells[i].Value);
                    }
                    else
                    {
                        // When set value is called, grid event are not fired. The row is not updated.
                        // Need to call UpdaData to refresh the grid - It does not help. Only set value and then row.update() in sequence works.                    
                        rowTemp = grid.Selected.Cells[i].Row;
                        grid.Selected.Cells[i].SetValue(columnFillDownVals[columnIndex], false /*Dont honor sorting*/);
                        grid.Selected.Cells[i].Row.Update();

                        if (!rowsToProcess.Contains(rowTemp))
                        {
                            rowsToProcess.Add(rowTemp);
                        }
                    }
                }

                // Now update the row, trigger validation explicitly
                // Fill out other values on the grid based on the above changes
                UltraGridRow row = null;
                // Validation runs after all cells are written, so each changed row is validated
                // once, with its final values.
                for (int i = rowsToProcess.Count - 1; i >= 0; i--)
                {
                    row = rowsToProcess[i];
                    // The row's band index is cast to BAND so that validation uses the rules for
                    // that band.
                    ValidateCompoundTableRow(ref row, (BAND)row.Band.Index);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Collects the first selected value per row collection and column, as FillDown does. Each
        /// value is then written to every row of that collection, not only the selected ones. For
        /// example, selecting one cell in column 2 of a group of five rows sets column 2 in all
        /// five rows.
        /// </summary>
        private void FillColumn()
        {
            try
            {
                UltraGrid grid = this.ActiveControl as UltraGrid;
                if (null == grid)
                {
                    return;
                }

                grid.Selected.Cells.Sort();

                int nSelectedCellsCount = grid.Selected.Cells.Count;
                Dictionary<RowsCollection, Dictionary<int, object>> mapFillDownValues = new Dictionary<RowsCollection, Dictionary<int, object>>();

                // ALL the selected cells should be within the same row collection and same column - e.g. they should be within a group and a column. Not considering any other cases for now
                // Basically - if a background cell gets selected due to some pre filters - the user can't select it again, so not checking for it here.
                RowsCollection parentRowCollection = null;

                for (int i = 0; i < nSelectedCellsCount; i++)
                {
                    // get the value and put it in the map
                    parentRowCollection = grid.Selected.Cells[i].Row.ParentCollection;
                    if (!mapFillDownValues.ContainsKey(parentRowCollection))
                    {
                        Dictionary<int, object> columnFillDownValues = new Dictionary<int, object>();
                        int columnIndex = grid.Selected.Cells[i].Column.Index;
                        columnFillDownValues.Add(columnIndex, grid.Selected.Cells[i].Value);
                        mapFillDownValues.Add(parentRowCollection, columnFillDownValues);
                    }
                    else
                    {
                        // Get the column fill down collection for this parent
                        Dictionary<int, object> columnFillDownValues = mapFillDownValues[parentRowCollection];
                        int columnIndex = grid.Selected.Cells[i].Column.Index;
                        if (!columnFillDownValues.ContainsKey(columnIndex))
                        {
                            columnFillDownValues.Add(columnIndex, grid.Selected.Cells[i].Value);
                        }
                    }
                }

                List<UltraGridRow> rowsToProcess = new List<UltraGridRow>();

                // Now we have the fill down values, set 'em for entire column for each parent
                Dictionary<int, object> columnFillDownVals = new Dictionary<int, object>();

                foreach (KeyValuePair<RowsCollection, Dictionary<int, object>> fillDownValuesForParentCollection in mapFillDownValues)
                {
                    parentRowCollection = fillDownValuesForParentCollection.Key;
                    columnFillDownVals = fillDownValuesForParentCollection.Value;

                    foreach (KeyValuePair<int, object> fillDownValueForColumn in columnFillDownVals)
                    {
                        // Each cell is set and its row updated, and each row is recorded once for
                        // validation.
                        for (int j = parentRowCollection.Count - 1; j >= 0; j--)
                        {
                            // When set value is called, grid event are not fired. The row is not updated.
                            // Need to call UpdaData to refresh the grid - It does not help. Only set value and then row.update() in sequence works.
                            parentRowCollection[j].Cells[fillDownValueForColumn.Key].SetValue(fillDownValueForColumn.Value, false /*Dont honor sorting*/);
                            parentRowCollection[j].Cells[fillDownValueForColumn.Key].Row.Update();

                            if (!rowsToProcess.Contains(parentRowCollection[j].Cells[fillDownValueForColumn.Key].Row))
                            {
                                rowsToProcess.Add(parentRowCollection[j].Cells[fillDownValueForColumn.Key].Row);
                            }
                        }
                    }
                }

                // Now update the row, trigger validation explicitly
                // Fill out other values on the grid based on the above changes

                UltraGridRow row = null;
                // The changed rows are validated after all columns are filled, so rows that
                // received several fill values are validated with all of them.
                for (int i = rowsToProcess.Count - 1; i >= 0; i--)
                {
                    row = rowsToProcess[i];
                    ValidateCompoundTableRow(ref row, (BAND)row.Band.Index);
                }

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Acts only on the compound grid, and only when the selection lies in the top band (index
        /// 0). Selected cells take priority. Otherwise each selected row contributes its GroupName
        /// cell. The group names in m_mapMultiValuedColumns["GroupName"] are passed by ref to
        /// AssignValues with those cells.
        /// </summary>
        private void contextmenuGrid_Assign_Groups_Click(object sender, EventArgs e)
        {
            try
            {
                if ((ultraGrid.Selected.Rows.Count > 0 && ultraGrid.Selected.Rows[0].Band.Index == 0)
                    || (ultraGrid.Selected.Cells.Count > 0 && ultraGrid.Selected.Cells[0].Band.Index == 0))
                {
                    List<UltraGridCell> cellsToAssign = new List<UltraGridCell>();

                    if (ultraGrid.Selected.Cells.Count > 0)
                    {
                        // Cells are added from the end of the selection, so the list holds them in
                        // reverse selection order.
                        for (int i = ultraGrid.Selected.Cells.Count - 1; i >= 0; i--)
                        {
                            cellsToAssign.Add(ultraGrid.Selected.Cells[i]);
                        }
                    }
                    else if (ultraGrid.Selected.Rows.Count > 0)
                    {
                        for (int i = ultraGrid.Selected.Rows.Count - 1; i >= 0; i--)
                        {
                            cellsToAssign.Add(ultraGrid.Selected.Rows[i].Cells["GroupName"]);
                        }
                    }

                    // The indexer throws when no "GroupName" entry exists, and the catch below
                    // then ends the handler without assigning anything.
                    List<string> valuesToAssign = m_mapMultiValuedColumns["GroupName"];
                    AssignValues(cellsToAssign, ref valuesToAssign);
                }

            }
            catch (Exception) { }
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Drawing;

using Microsoft.Win32;
using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;


using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        /// <summary>
        /// Filters keys typed into the overlay box that edits the cell stored in its Tag. The
        /// checks run in order, and the first one that rejects a key sets Handled and returns:
        /// integer columns take digits only, floating columns take digits and one point, rounded
        /// columns cap the digits after the point, and a typed character replaces the whole text
        /// while the grid's active cell is in edit mode. Backspace passes every filter. Any
        /// exception is caught and ignored, which lets the key through unless Handled was already
        /// set.
        /// </summary>
        private void txtMergedCell_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Tag holds the grid cell the overlay is editing; it can be null, and each check
                // below tests for that.
                UltraGridCell activeCell = (UltraGridCell)txtMergedCell.Tag;
                //check for numeric field(only numbers are allowed)
                if (e.KeyChar != (char)Keys.Back && activeCell != null)
                {
                    // Integer and long columns accept no sign and no point, so typing '-' or '.'
                    // is rejected here.
                    if (activeCell.Column.DataType == typeof(int) || activeCell.Column.DataType == typeof(long))
                    {
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                if (e.KeyChar != (char)Keys.Back && activeCell != null)
                {
                    if (activeCell.Column.DataType == typeof(decimal) || activeCell.Column.DataType == typeof(double) || activeCell.Column.DataType == typeof(float))
                    {
                        // A second point is refused: with text "1.5", typing '.' is dropped, while
                        // '3' goes on to the rounding checks below.
                        if (txtMergedCell.Text.Contains(".") && e.KeyChar == '.')
                        {
                            e.Handled = true;
                            return;
                        }
                        else if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                //check for fragmentor and declustering potential columns, therefore atmpting to allowing only 1 
                //decimal point for these columns since they are set only to display  digits
                if (activeCell != null && e.KeyChar != (char)Keys.Back && m_columnsValueRounded.Contains(activeCell.Column.Key))
                {
                    string sText = txtMergedCell.Text;
                    // Stays empty when the text has no point, so with a non-negative limit, text
                    // without a point is not capped here.
                    string sDecimalPart = "";
                    if (sText.Contains("."))
                    {
                        sDecimalPart = txtMergedCell.Text.Substring(txtMergedCell.Text.LastIndexOf('.'));
                    }
                    // sDecimalPart includes the point. With a limit of 2 and text "12.34" it is
                    // ".34", of length 3, and 3 + 1 > 2 + 1 rejects the key. The cap is skipped
                    // when all of the text is selected, because the typed key then replaces the
                    // whole text.
                    if (sDecimalPart.Length + 1 > (Globals.MASS_DECIMALPRECISION + 1) &&
                        string.Compare(txtMergedCell.SelectedText, txtMergedCell.Text) != 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                //check for map column, therefore atmpting to allowing only restricted decimal places
                else if (activeCell != null && e.KeyChar != (char)Keys.Back && m_mapColumnRounded.ContainsKey(activeCell.Column.Key))
                {
                    // Same cap as above, but the number of allowed decimal places is looked up per
                    // column in m_mapColumnRounded. Because this is an else-if, a column in
                    // m_columnsValueRounded never reaches this map.
                    string sText = txtMergedCell.Text;
                    string sDecimalPart = "";
                    if (sText.Contains("."))
                    {
                        sDecimalPart = txtMergedCell.Text.Substring(txtMergedCell.Text.LastIndexOf('.'));
                    }
                    if (sDecimalPart.Length + 1 > (m_mapColumnRounded[activeCell.Column.Key] + 1) &&
                        string.Compare(txtMergedCell.SelectedText, txtMergedCell.Text) != 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // Only non-control keys reach this, and only when the grid's active cell is the
                // one the overlay edits. In edit mode the whole text is selected and replaced by
                // the typed character, so typing '7' over "123.4" leaves "7". Setting Handled
                // stops the box from inserting the key a second time.
                if (activeCell != null && !char.IsControl(e.KeyChar) && ultraGridSummaryView.ActiveCell == activeCell)
                {
                    if (activeCell.IsInEditMode)
                    {
                        txtMergedCell.SelectionStart = 0;
                        txtMergedCell.SelectionLength = txtMergedCell.TextLength;
                        txtMergedCell.SelectedText = new string(e.KeyChar, 1);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Commits the overlay text to the grid when focus leaves the box. The overlay is first
        /// moved behind the grid, and the grid's active cell is set back to the edited cell. If the
        /// text differs from that cell, the same value goes to every cell in m_mergedCells whose
        /// text differs, and an empty text is stored as DBNull. Exceptions are caught and ignored.
        /// </summary>
        private void txtMergedCell_Leave(object sender, EventArgs e)
        {
            try
            {
                txtMergedCell.SendToBack();
                // With no merged cell group there is nothing to write, although the overlay has
                // already been sent back.
                if (m_mergedCells == null)
                {
                    return;
                }
                UltraGridCell sourceCell = (UltraGridCell)txtMergedCell.Tag;
                ultraGridSummaryView.ActiveCell = sourceCell;

                if (sourceCell.Text != txtMergedCell.Text)
                {
                    try
                    {
                        // Set before any cell is written so that the grid's after-update handling
                        // ignores these writes. The finally block clears it on every exit,
                        // including the early return below.
                        m_bBlockEvent_GridSummaryViewAfterCellUpdate = true;
                        List<UltraGridCell> mergedCellsList = new List<UltraGridCell>();
                        mergedCellsList.AddRange(m_mergedCells);
                        if (string.IsNullOrEmpty(txtMergedCell.Text))
                        {
                            if (sourceCell.Column.Key == OPTCMPINFO_PRECURSORION || sourceCell.Column.Key == OPTCMPINFO_PRODUCTION)
                            {
                                // For the precursor and product ion columns an empty value is not
                                // committed, and their cells keep their old values.
                                return;
                                //dont clear the values since clearing this value will create issues while execution
                            }
                        }
                        // Values are written only when the edited cell is itself one of the merged
                        // cells.
                        if (mergedCellsList.Contains(sourceCell))
                        {
                            foreach (UltraGridCell cell in m_mergedCells)
                            {
                                // Cells that already show the new text are left untouched; the
                                // others get either DBNull or the text.
                                if (cell.Text != txtMergedCell.Text)
                                {
                                    if (string.IsNullOrEmpty(txtMergedCell.Text))
                                    {
                                        cell.Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        cell.Value = txtMergedCell.Text;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        m_bBlockEvent_GridSummaryViewAfterCellUpdate = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Switches between the summary grid and the compound grid and shows a wait cursor while it
        /// works. Checking the box rebuilds the summary table and brings it forward. Unchecking
        /// rebuilds the compound table only when m_compoundInfo reports a change in the summary
        /// view, then brings the compound grid forward. When the optimator is idle, the four clear
        /// menu items are refreshed.
        /// </summary>
        private void ckSummaryView_CheckedChanged(object sender, EventArgs e)
        {
            Cursor sCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (ckSummaryView.Checked)
                {
                    RefreshSummaryTable();
                    ultraGridSummaryView.BringToFront();
                }
                else
                {
                    // With a null sender, unchecking returns before the compound grid is refreshed
                    // or shown and before the menu items are refreshed.
                    if (sender == null)
                    {
                        return;
                    }
                    if (m_compoundInfo.IsSummaryViewChanged)
                    {
                        RefreshCompoundTable();
                    }
                    ultraGrid.BringToFront();
                }
                if (this.OptimatorStatus == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE)
                {
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_CE);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_RESULT);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.ckFragmentorCEvalues_CheckedChanged(): " + ex.Message);
            }
            // Restores the cursor that was saved on entry.
            Cursor.Current = sCursor;
        }

        /// <summary>
        /// Turns the multi-compound MRM run on or off. When it is on, the run type group is
        /// enabled, and MRM is chosen if neither type is selected. The product ion selection panel
        /// and the exclude-precursor option are disabled, and both exclusions are reset to "do not
        /// exclude" with the precursor group disabled. Once a project is loaded, the mode-dependent
        /// fields are validated again and the cycle times are recalculated.
        /// </summary>
        private void ckMultiCompoundMRMRun_CheckedChanged(object sender, EventArgs e)
        {
            if (ckMultiCompoundMRMRun.Checked == true)
            {
                grpRunTypes.Enabled = true;
                if (rdoMRM.Checked == false && rdoDMRM.Checked == false)
                {
                    rdoMRM.Checked = true;
                }
            }
            if (ckMultiCompoundMRMRun.Checked == false)
            {
                grpRunTypes.Enabled = false;
            }
            panelProductIonSelTab.Enabled = !ckMultiCompoundMRMRun.Checked;
            rdoExcludePrecIon.Enabled = !ckMultiCompoundMRMRun.Checked;
            // Enabled is false exactly when the multi-compound run is checked, so both exclusion
            // radios are reset only in that mode.
            if (rdoExcludePrecIon.Enabled == false)
            {
                rdoNotExcludePrecIon.Checked = true;
                rdoNotExcludeProdIon.Checked = true;
                grpPrecursorIon.Enabled = false;
            }

            // Low-mass and fragmentor limits depend on the run mode, so they are validated again
            // and cycle times recalculated after every change.
            // While a project loads, the boxes are not filled yet; LoadProject validates them.
            if (!m_bProjectLoaded)
            {
                return;
            }
            ValidateProjectInfo(txtLowMass, true);
            ValidateProjectInfo(txtLowMassInPercentage, true);
            ValidateProjectInfo(txtFragCoarseFrom, true);
            ValidateProjectInfo(txtFragCoarseTo, true);
            ValidateProjectInfo(txtFixedFrag, true);
            CalculateCycleTimes();
        }

        #region "Adducts"

        /// <summary>
        /// A selection change in the positive list refreshes its remove and move buttons and
        /// rewrites AdductList from GetAdductIDs. This is the same key and the same call that the
        /// negative list's handler uses.
        /// </summary>
        private void chklstPositiveIons_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.EnableDisableButtons(ref chklstPositiveIons, ref btnRemovePosIons, ref btnUpPosIons, ref btnDownPosIons);
            m_projectInfo.SetValue("AdductList", GetAdductIDs());
        }

        private void chklstNegativeIons_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.EnableDisableButtons(ref chklstNegativeIons, ref btnRemoveNegIons, ref btnUpNegIons, ref btnDownNegIons);
            m_projectInfo.SetValue("AdductList", GetAdductIDs());
        }

        /// <summary>
        /// Writes two project values from one helper: ChargeState with the argument false and
        /// SelectedChargeState with the argument true.
        /// </summary>
        private void chklstChargeState_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.EnableDisableButtons(ref chklstChargeState, ref btnRemoveChargeState, ref btnUpChargeState, ref btnDownChargeState);
            m_projectInfo.SetValue("ChargeState", GetChargeStateList(false));
            m_projectInfo.SetValue("SelectedChargeState", GetChargeStateList(true));
        }


        /// <summary>
        /// Runs before a positive adduct's check state changes, so CheckedItems still holds the old
        /// state, and resetting e.NewValue cancels the change. The rules are a maximum number of
        /// checked adducts, a minimum while the method grid has a positive row, and compatibility
        /// with the checked charge states.
        /// </summary>
        private void chklstPositiveIons_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // A non-null Tag means chklstChargeState_ItemCheck is rechecking this list, so none of
            // the rules below apply.
            if (chklstPositiveIons.Tag != null)
            {
                return;
            }
            // The count is taken before the change. With a maximum of N and N items already
            // checked, checking one more is refused.
            if (e.NewValue == CheckState.Checked && chklstPositiveIons.CheckedItems.Count >= Globals.MAX_SELECTED_ADDUCT_IONS)
            {
                e.NewValue = e.CurrentValue;
                MessageBox.Show(Resource.MSG_ADDUCT_POS_MAX, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                bool foundPositiveRow = false;

                // Scans the method grid from the last row and stops at the first row whose
                // Polarity cell reads "Positive".
                for (int rowIndex = ultraGridMultipleMethod.Rows.Count - 1; rowIndex >= 0; --rowIndex)
                {
                    if (ultraGridMultipleMethod.Rows[rowIndex].Cells["Polarity"].Text == "Positive")
                    {
                        foundPositiveRow = true;
                        break;
                    }
                }

                // The minimum applies only when some grid row is positive; with no such row, the
                // last positive adduct can be unchecked.
                if (foundPositiveRow && e.NewValue == CheckState.Unchecked && chklstPositiveIons.CheckedItems.Count <= Globals.MIN_SELECTED_ADDUCT_IONS)
                {
                    // positive rows exist - at least 1 positive adduct must be present
                    e.NewValue = e.CurrentValue;

                    MessageBox.Show(Resource.MSG_ADDUCT_POS_MIN, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    // The change is held back when the adduct is not in
                    // m_arrMultiChrgStatePosAdducts and more than one charge state is checked, or
                    // when charge states are checked and "1" is not among them. Because e.NewValue
                    // is set to the current value, the item keeps its state whether it was being
                    // checked or unchecked. For example, with "1" and "2" checked, an adduct
                    // outside the multi-charge list cannot change.
                    if ((!m_arrMultiChrgStatePosAdducts.Contains(chklstPositiveIons.Items[e.Index].ToString()) &&
                            chklstChargeState.CheckedItems.Count > 1) ||
                        (chklstChargeState.CheckedItems.Count > 0 && !chklstChargeState.CheckedItems.Contains((1).ToString()))
                       )
                    {
                        e.NewValue = e.CurrentValue;
                        //block the ui from checking this value since this can never be with multichargestate adducts
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same rules as the positive list, here to the negative list,
        /// m_arrMultiChrgStateNegAdducts and the grid rows whose Polarity is "Negative".
        /// </summary>
        private void chklstNegativeIons_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (chklstNegativeIons.Tag != null)
            {
                return;
            }
            if (e.NewValue == CheckState.Checked && chklstNegativeIons.CheckedItems.Count >= Globals.MAX_SELECTED_ADDUCT_IONS)
            {
                e.NewValue = e.CurrentValue;
                MessageBox.Show(Resource.MSG_ADDUCT_NEG_MAX, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                bool foundNegativeRow = false;

                for (int rowIndex = ultraGridMultipleMethod.Rows.Count - 1; rowIndex >= 0; --rowIndex)
                {
                    if (ultraGridMultipleMethod.Rows[rowIndex].Cells["Polarity"].Text == "Negative")
                    {
                        foundNegativeRow = true;
                        break;
                    }
                }

                if (foundNegativeRow && e.NewValue == CheckState.Unchecked && chklstNegativeIons.CheckedItems.Count <= Globals.MIN_SELECTED_ADDUCT_IONS)
                {
                    // negative rows exist - at least 1 negative adduct must be present
                    e.NewValue = e.CurrentValue;

                    MessageBox.Show(Resource.MSG_ADDUCT_NEG_MIN, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    if ((!m_arrMultiChrgStateNegAdducts.Contains(chklstNegativeIons.Items[e.Index].ToString()) &&
                            chklstChargeState.CheckedItems.Count > 1) ||
                        (chklstChargeState.CheckedItems.Count > 0 && !chklstChargeState.CheckedItems.Contains((1).ToString()))
                        )
                    {
                        e.NewValue = e.CurrentValue;

                        //block the ui from checking this value since this can never be with multichargestate adducts
                    }
                }
            }
        }

        /// <summary>
        /// Keeps between one and four charge states checked. The counts are taken before the
        /// change, so with four checked another check is refused, and with one checked the uncheck
        /// is refused. When a check is added while others are checked, or while the selected item
        /// is not "1", both adduct lists are rewritten so that only adducts from the multi-charge
        /// arrays stay checked. For example, checking "2" while "1" is checked takes that path.
        /// Exceptions are caught and ignored.
        /// </summary>
        private void chklstChargeState_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                if (e.NewValue == CheckState.Checked && chklstChargeState.CheckedItems.Count >= 4.0)
                {
                    e.NewValue = e.CurrentValue;
                    MessageBox.Show(Resource.MSG_CHARGESTATE_MAX, Resource.MSG_TITLE_OPTIMATOR,
                                      MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (e.NewValue == CheckState.Unchecked && chklstChargeState.CheckedItems.Count <= 1.0)
                {
                    e.NewValue = e.CurrentValue;
                    MessageBox.Show(Resource.MSG_CHARGESTATE_MIN, Resource.MSG_TITLE_OPTIMATOR,
                                      MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (e.NewValue == CheckState.Checked && 
                         (chklstChargeState.CheckedItems.Count > 0 ||
                         (chklstChargeState.SelectedItem != null && chklstChargeState.SelectedItem.ToString() != (1).ToString()) )
                        )
                {
                    //this code has to get execute only when user this modifying it
                    chklstPositiveIons.Tag = true;    //This is used for blocking OnItemCheckChanged event for PosIons and NegIons checked list control
                    chklstNegativeIons.Tag = true;    //This is used for blocking OnItemCheckChanged event for PosIons and NegIons checked list control

                    // Both polarities are in this list, so the Contains tests below reduce to
                    // membership in the multi-charge arrays. Each adduct list is walked by index
                    // from the end. Every SetItemChecked call raises that list's ItemCheck, which
                    // returns at once because Tag is set.
                    List<string> eIonPolarity = new List<string>();
                    eIonPolarity.Add("Positive");
                    eIonPolarity.Add("Negative");
                    for (int i = chklstPositiveIons.Items.Count - 1; i >= 0; --i)
                    {
                        if (eIonPolarity.Contains("Positive") &&
                            m_arrMultiChrgStatePosAdducts.Contains(chklstPositiveIons.Items[i].ToString()))
                        {
                            chklstPositiveIons.SetItemChecked(i, true);
                        }
                        else
                        {
                            chklstPositiveIons.SetItemChecked(i, false);
                        }
                    }

                    for (int i = chklstNegativeIons.Items.Count - 1; i >= 0; --i)
                    {
                        if (eIonPolarity.Contains("Negative") &&
                            m_arrMultiChrgStateNegAdducts.Contains(chklstNegativeIons.Items[i].ToString()))
                        {
                            chklstNegativeIons.SetItemChecked(i, true);
                        }
                        else
                        {
                            chklstNegativeIons.SetItemChecked(i, false);
                        }
                    }
                    // Clearing the Tags makes user checks on the adduct lists go through their
                    // rules again.
                    chklstPositiveIons.Tag = null;
                    chklstNegativeIons.Tag = null;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Delete removes the selected adduct while the remove button is enabled. Ctrl+Alt+Up or
        /// Ctrl+Alt+Down moves it, and SuppressKeyPress keeps the key from reaching the list after
        /// this handler.
        /// </summary>
        private void chklstPositiveIons_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && btnRemovePosIons.Enabled)
            {
                btnRemovePosIons_Click(null, null);
            }
            if (e.KeyCode == Keys.Up && e.Control && e.Alt)
            {
                MoveListBoxItems(ref chklstPositiveIons,
                    "UP");
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Down && e.Control && e.Alt)
            {
                MoveListBoxItems(ref chklstPositiveIons,
                    "Down");
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Same shortcuts as the positive list, except that moving uses Ctrl+Up or Ctrl+Down
        /// without Alt.
        /// </summary>
        private void chklstNegativeIons_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && btnRemoveNegIons.Enabled)
            {
                btnRemoveNegIons_Click(null, null);
            }
            if (e.KeyCode == Keys.Up && e.Control)
            {
                MoveListBoxItems(ref chklstNegativeIons,
                    "UP");
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Down && e.Control)
            {
                MoveListBoxItems(ref chklstNegativeIons,
                    "Down");
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Delete removes the selected charge state through the remove button's guards, and Ctrl+Up
        /// or Ctrl+Down moves it.
        /// </summary>
        private void chklstChargeState_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && btnRemoveChargeState.Enabled)
            {
                btnRemoveChargeState_Click(null, null);
            }
            if (e.KeyCode == Keys.Up && e.Control)
            {
                MoveListBoxItems(ref chklstChargeState,
                    "UP");
                e.SuppressKeyPress = true;
            }
            if (e.KeyCode == Keys.Down && e.Control)
            {
                MoveListBoxItems(ref chklstChargeState,
                    "Down");
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Surrounding spaces are trimmed before AddAdduct gets the text; any exception it throws
        /// is ignored.
        /// </summary>
        private void btnAddPosIons_Click(object sender, EventArgs e)
        {
            try
            {
                string positiveAdduct = txtPositiveIon.Text;
                positiveAdduct = positiveAdduct.Trim();
                AddAdduct(positiveAdduct, IonPolarity.Positive, ref chklstPositiveIons, ref txtPositiveIon);
            }
            catch (Exception)
            {
            }
        }

        private void btnAddNegIons_Click(object sender, EventArgs e)
        {
            try
            {
                string negativeAdduct = txtNegativeIon.Text;
                negativeAdduct = negativeAdduct.Trim();
                AddAdduct(negativeAdduct, IonPolarity.Negative, ref chklstNegativeIons, ref txtNegativeIon);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a trimmed charge state only once; empty text and values already listed are ignored.
        /// The new item is selected, and clearing the box raises txtChargeState_TextChanged, whose
        /// empty-text branch disables the add button again.
        /// </summary>
        private void btnAddChargeState_Click(object sender, EventArgs e)
        {
            try
            {
                string chargeState = txtChargeState.Text.Trim();
                if (string.IsNullOrEmpty(chargeState))
                {
                    return;
                }
                if (!chklstChargeState.Items.Contains(chargeState))
                {
                    int index = chklstChargeState.Items.Add(chargeState);
                    chklstChargeState.SelectedIndex = index;
                    txtChargeState.Text = "";                    
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnRemovePosIons_Click(object sender, EventArgs e)
        {
            DeleteAdduct(IonPolarity.Positive, ref chklstPositiveIons);
        }

        private void btnRemoveNegIons_Click(object sender, EventArgs e)
        {
            DeleteAdduct(IonPolarity.Negative, ref chklstNegativeIons);
        }

        /// <summary>
        /// Removes the selected charge state after three guards run in order: default charge states
        /// cannot be removed, the only checked charge state cannot be removed, and the user must
        /// confirm with Yes, where No is the default button.
        /// </summary>
        private void btnRemoveChargeState_Click(object sender, EventArgs e)
        {
            // The selected item is compared as text with m_arrDefaultChargeStates.
            if (m_arrDefaultChargeStates.Contains(chklstChargeState.SelectedItem.ToString()))
            {
                MessageBox.Show(Resource.MSG_CANT_DEL_DEFAULTCHARGESTATE,
                    Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            //DO NOT DELETE CHARGE STATE WHEN IT IS CHECKED AND NO OTHER CHARGE STATE IS CHECKED.
            if (chklstChargeState.CheckedItems.Count == 1 && chklstChargeState.GetItemChecked(chklstChargeState.SelectedIndex))
            {
                MessageBox.Show(Resource.MSG_CANNOT_DELETE_CHARGESTATE + Environment.NewLine + Resource.MSG_CHARGESTATE_MISSING_OPTZN,
                Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // prompt user before deleting checked charge state
            if (DialogResult.Yes !=
                MessageBox.Show(Resource.MSG_CHARGESTATE_DEL_YESNO,
                    Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2))
            {
                return;
            }

            int selIndex = chklstChargeState.SelectedIndex;
            // RemoveAt is called only for a real selection, because an index of -1 would throw.
            if (selIndex >= 0)
            {
                chklstChargeState.Items.RemoveAt(selIndex);
            }
        }

        /// <summary>
        /// Up buttons pass "UP" and down buttons pass "Down" to MoveListBoxItems, the same strings
        /// the KeyDown shortcuts use.
        /// </summary>
        private void btnUpPosIons_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstPositiveIons, "UP");
        }

        private void btnUpNegIons_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstNegativeIons, "UP");
        }

        private void btnUpChargeState_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstChargeState, "UP");
        }

        private void btnDownPosIons_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstPositiveIons, "Down");
        }

        private void btnDownNegIons_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstNegativeIons, "Down");
        }

        private void btnDownChargeState_Click(object sender, EventArgs e)
        {
            MoveListBoxItems(ref chklstChargeState, "Down");
        }

        /// <summary>
        /// Enter adds the typed adduct only while the add button is enabled, so it follows the
        /// state that text validation left on the button.
        /// </summary>
        private void txtPositiveIon_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (btnAddPosIons.Enabled)
                {
                    btnAddPosIons_Click(null, null);
                }
            }
        }

        private void txtNegativeIon_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (btnAddNegIons.Enabled)
                {
                    btnAddNegIons_Click(null, null);
                }
            }
        }

        private void txtChargeState_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                if (btnAddChargeState.Enabled)
                {
                    btnAddChargeState_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Only numeric characters and backspace get through, so no sign or point can be typed.
        /// </summary>
        private void txtChargeState_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Back)
            {
                if (!Char.IsNumber(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
        }

        private void txtPositiveIon_TextChanged(object sender, EventArgs e)
        {
            // call PositiveAdduct Validation
            ValidateAdductField(txtPositiveIon.Text, IonPolarity.Positive, ref txtPositiveIon, ref chklstPositiveIons,
                                ref btnAddPosIons);
        }

        private void txtNegativeIon_TextChanged(object sender, EventArgs e)
        {
            // call NegativeAdduct Validation
            ValidateAdductField(txtNegativeIon.Text, IonPolarity.Negative, ref txtNegativeIon, ref chklstNegativeIons,
                                ref btnAddNegIons);
        }

        /// <summary>
        /// Sets the box colour and the add button for the typed charge state. Empty text is neutral
        /// and cannot be added. A zero value or a value already listed is marked as an error. Text
        /// that does not match Globals.RegExpUnSignedInteger is also an error, and anything else
        /// can be added.
        /// </summary>
        private void txtChargeState_TextChanged(object sender, EventArgs e)
        {
            int chargeStateCount = chklstChargeState.Items.Count;
            string chargeState = txtChargeState.Text.Trim();
            int uintChargeState;
            // A failed parse, including an overflow, leaves 0. When the list has items, such text
            // is also flagged by the zero test below.
            int.TryParse(chargeState,out uintChargeState);
            
            if (string.IsNullOrEmpty(chargeState))
            {
                txtChargeState.BackColor = Color.White;
                btnAddChargeState.Enabled = false;
                return;
            }
            for (int index = 0; index < chargeStateCount; index++)
            {
                // Items are compared as text; the zero test sits inside the loop, so it runs only
                // when the list has at least one item.
                if (uintChargeState == Globals.ZERO || chargeState == chklstChargeState.Items[index].ToString())
                {
                    txtChargeState.BackColor = Globals.COLOR_ERROR;
                    btnAddChargeState.Enabled = false;
                    return;
                }
            }
            if (!Globals.RegExpUnSignedInteger.IsMatch(chargeState))
            {
                btnAddChargeState.Enabled = false;
                txtChargeState.BackColor = Globals.COLOR_ERROR;
                return;
            }
            btnAddChargeState.Enabled = true;
            txtChargeState.BackColor = Color.White;
        }

        #endregion "Adducts"

        #region "Precursor Ion Exclusion"

        /// <summary>
        /// The precursor exclusion group is enabled only while exclusion is chosen. Both precursor
        /// fields are validated again unless m_bBlockEvent_txtExclusions_TextChanged is set.
        /// </summary>
        private void rdoExcludePrecIon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdoExcludePrecIon.Checked)
                {
                    grpPrecursorIon.Enabled = true;
                }
                else
                {
                    grpPrecursorIon.Enabled = false;
                }
                if (m_bBlockEvent_txtExclusions_TextChanged == false)
                {
                    ValidateExclusionSetupInfoField(txtPrecursorIonMZVals);
                    ValidateExclusionSetupInfoField(txtPrecursorIonMinAbund);
                }
            }
            catch (Exception) { }
        }

        #endregion "Precursor Ion Exclusion"

        /// <summary>
        /// The m/z values box is enabled only while its check box is checked, and is then validated
        /// again unless the block flag is set.
        /// </summary>
        private void ckPrecursorIonMZVals_CheckedChanged(object sender, EventArgs e)
        {
            if (ckPrecursorIonMZVals.Checked)
            {
                txtPrecursorIonMZVals.Enabled = true;
            }
            else
            {
                txtPrecursorIonMZVals.Enabled = false;
            }
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(txtPrecursorIonMZVals);
            }
        }

        /// <summary>
        /// Same pattern for the minimum abundance box.
        /// </summary>
        private void ckPrecursorIonMinAbund_CheckedChanged(object sender, EventArgs e)
        {
            if (ckPrecursorIonMinAbund.Checked)
            {
                txtPrecursorIonMinAbund.Enabled = true;
            }
            else
            {
                txtPrecursorIonMinAbund.Enabled = false;
            }
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(txtPrecursorIonMinAbund);
            }
        }

        /// <summary>
        /// Leave and TextChanged both validate the sender, so the field is checked while the user
        /// types and again when the box loses focus.
        /// </summary>
        private void txtPrecursorIonMZVals_Leave(object sender, EventArgs e)
        {
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(sender);
            }
        }

        private void txtPrecursorIonMZVals_TextChanged(object sender, EventArgs e)
        {
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(sender);
            }
        }


        private void txtPrecursorIonMinAbdnce_TextChanged(object sender, EventArgs e)
        {
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(sender);
            }
        }


        /// <summary>
        /// Digits and backspace only, so the abundance is entered as a whole number with no sign or
        /// point.
        /// </summary>
        private void txtPrecursorIonMinAbdnce_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Back)
            {
                if (!Char.IsNumber(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Exactly one of the two cutoff boxes is enabled at a time, and the choice is stored as
        /// MinLowMassCutOffChecked. Both boxes are then validated again.
        /// </summary>
        private void rdoLowMass_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoLowMass.Checked)
            {
                txtLowMass.Enabled = true;
                txtLowMassInPercentage.Enabled = false;
                m_projectInfo.SetValue("MinLowMassCutOffChecked", Globals.RDO_MINMASS);
            }
            else
            {
                txtLowMass.Enabled = false;
                txtLowMassInPercentage.Enabled = true;
                m_projectInfo.SetValue("MinLowMassCutOffChecked", Globals.RDO_MINMASS_INPERCENTAGE);
            }

            ValidateProjectInfo(txtLowMass, true);
            ValidateProjectInfo(txtLowMassInPercentage, true);
        }

        /// <summary>
        /// Each call reads all three radios, so the stored value is the same whichever radio raised
        /// the event. If none is checked, an empty string is stored.
        /// </summary>
        private void rdoSampleIntroductionMethod_CheckedChanged(object sender, EventArgs e)
        {
            string method = "";
            if (rdoManualInfusion.Checked)
            {
                method = SAMPLEINTRODUCTIONMETHOD_MANUALINFUSION;
            }
            else if (rdoAutoInfusion.Checked)
            {
                method = SAMPLEINTRODUCTIONMETHOD_LOOPINJECTION;
            }
            else if (rdoInjection.Checked)
            {
                method = SAMPLEINTRODUCTIONMETHOD_CHROMATOGRAPHICINJECTION;
            }

            m_projectInfo.SetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD, method);
        }

        private void txtLowMass_TextChanged(object sender, EventArgs e)
        {
            ValidateProjectInfo(sender, true);
        }

        /// <summary>
        /// When the low mass text is not a number, it is read as a formula with an optional leading
        /// sign and replaced by its mass. Text that parses as a double stays as typed, and text
        /// that fails Globals.ValidateFormula is left unchanged. For example, "-H2O" becomes "-"
        /// followed by what Globals.CalculateMass returns for "H2O", while "H2O" and "+H2O" both
        /// get a "+" prefix.
        /// </summary>
        private void txtLowMass_Leave(object sender, EventArgs e)
        {
            int iSign = 0;
            string sLowMass = txtLowMass.Text.Trim();
            double dNum = -1;
            try
            {
                dNum = Convert.ToDouble(sLowMass);
                return;
            }
            catch (Exception)
            {
            }

            // Only a sign in the first position is removed. Without one, iSign stays 0, which the
            // output treats the same as '+'.
            if (0 == sLowMass.IndexOf('-'))
            {
                iSign = -1;
                sLowMass = sLowMass.Remove(0, 1);
            }
            else if (0 == sLowMass.IndexOf('+'))
            {
                iSign = 1;
                sLowMass = sLowMass.Remove(0, 1);
            }
            if (!Globals.ValidateFormula(sLowMass))
            {
                return;
            }
            dNum = Globals.CalculateMass(sLowMass);

            if (iSign == -1)
            {
                sLowMass = "-" + dNum.ToString();
            }
            else
            {
                sLowMass = "+" + dNum.ToString();
            }
            // The converted text is written back and then validated as the new low mass value.
            txtLowMass.Text = sLowMass;
            ValidateProjectInfo(sender, true);
        }

        private void txtLowMassInPercentage_TextChanged(object sender, EventArgs e)
        {
            ValidateProjectInfo(sender, true);
        }


        /// <summary>
        /// Digits and backspace only, so the percentage is typed as a whole number.
        /// </summary>
        private void txtLowMassInPercentage_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != (char)Keys.Back)
            {
                if (!Char.IsNumber(e.KeyChar))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Mirrors the precursor handler: the product ion group follows the radio, and both product
        /// fields are validated again unless the block flag is set.
        /// </summary>
        private void rdoExcludeProdIon_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdoExcludeProdIon.Checked)
                {
                    grpProductIon.Enabled = true;
                }
                else
                {
                    grpProductIon.Enabled = false;
                }
                if (m_bBlockEvent_txtExclusions_TextChanged == false)
                {
                    ValidateExclusionSetupInfoField(txtProductIonMZVals);
                    ValidateExclusionSetupInfoField(txtProductIonMinAbund);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The product m/z box is enabled only while its check box is checked, and is validated
        /// again unless the block flag is set.
        /// </summary>
        private void ckProductIonMZVals_CheckedChanged(object sender, EventArgs e)
        {
            if (ckProductIonMZVals.Checked)
            {
                txtProductIonMZVals.Enabled = true;
            }
            else
            {
                txtProductIonMZVals.Enabled = false;
            }
            if (m_bBlockEvent_txtExclusions_TextChanged == false)
            {
                ValidateExclusionSetupInfoField(txtProductIonMZVals);
            }
        }
    }
}

/*
 * Handles the form's setup-control events, the neutral-loss list editor, toolbar commands,
 * grid-to-Excel export tweaks and optimizer status updates. Key-press handlers filter what can be
 * typed into numeric boxes. Text-change and check-change handlers then validate the boxes, enable
 * or disable paired controls and store check states in m_projectInfo. Some text-change handlers
 * skip validation while m_bBlockEvent_txtExclusions_TextChanged is set or
 * m_bRaiseEvent_txtOptimatorSetup_TextChanged is cleared. Optimizer status events are passed
 * through Invoke to OptimatorStatusEventFun, which updates OptimatorStatus, the two progress
 * panels, the highlighted grid row and the per-run save-failure lists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region Set/Refresh NLIncrements and Product ion controls
        
        /// <summary>
        /// Keeps the minimum-abundance box's enabled state equal to the check box. It then re-runs
        /// ValidateExclusionSetupInfoField on the box, so the validation sees the new enabled
        /// state.
        /// </summary>
        private void ckProductIonMinAbund_CheckedChanged(object sender, EventArgs e)
        {
            // If this check box is checked, enable the text box;
            // Otherwise, disable the text box
            if (ckProductIonMinAbund.Checked)
            {
                this.txtProductIonMinAbund.Enabled = true;
            }
            else
            {
                this.txtProductIonMinAbund.Enabled = false;
            }
            // While the block flag is set, the box is enabled or disabled but not validated.
            if (!m_bBlockEvent_txtExclusions_TextChanged)
            {
                ValidateExclusionSetupInfoField(txtProductIonMinAbund);
            }
        }
               
        /// <summary>
        /// Validates whichever control raised the event, so one handler can serve several boxes.
        /// </summary>
        private void txtProductIonMZVals_TextChanged(object sender, EventArgs e)
        {
            if (!m_bBlockEvent_txtExclusions_TextChanged)
            {
                ValidateExclusionSetupInfoField(sender);
            }
        }
        
        private void txtProductIonMinAbund_TextChanged(object sender, EventArgs e)
        {
            if (!m_bBlockEvent_txtExclusions_TextChanged)
            {
                ValidateExclusionSetupInfoField(sender);
            }
        }

        /// <summary>
        /// Allows only digits and Backspace (character code 8); setting Handled drops every other
        /// key, including '.', so only whole numbers can be typed. Pasted text does not pass
        /// through KeyPress and reaches only the text-change validation.
        /// </summary>
        private void txtProductIonMinAbund_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8 && !Char.IsNumber(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region Neutral Loss Exclusion controls
       
        /// <summary>
        /// Delete acts like the Remove button, but only while that button is enabled. Null sender
        /// and args are passed because the click handler uses neither.
        /// </summary>
        private void chklstNeutralLosses_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Delete) && btnRemoveNeutralLosses.Enabled)
            {
                btnRemoveNeutralLosses_Click(null, null);
            }
        }

        /// <summary>
        /// Each selection change refreshes the Remove button through EnableDisableButtons.
        /// </summary>
        private void chklstNeutralLosses_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableButtons(ref chklstNeutralLosses, ref btnRemoveNeutralLosses);
        }

        /// <summary>
        /// Adds the trimmed entry to both the exclusion info and the list, in that order. Because
        /// the &amp;&amp; short-circuits, a string already in the list never reaches
        /// AddNeutralLoss. The list item is added only when AddNeutralLoss reports SUCCESS.
        /// </summary>
        private void btnAddNeutralLosses_Click(object sender, EventArgs e)
        {
            #region Add Neutral Loss
            try
            {
                string sItem = txtNeutralLosses.Text;
                sItem = sItem.Trim();
                // Blank or whitespace-only input is ignored silently.
                if (string.IsNullOrEmpty(sItem))
                {
                    return;
                }
                if (!chklstNeutralLosses.Items.Contains(sItem) 
                    && ExclusionInfo.STATUS_ADD_EXCLUSION.SUCCESS == m_exclusionInfo.AddNeutralLoss(sItem))
                {
                    // Validated OK
                    int index = chklstNeutralLosses.Items.Add(sItem);
                    // Items.Add returns the new item's index. If it is negative, the text stays in
                    // the box and nothing is selected, although the exclusion info has already
                    // accepted the value.
                    if (index < 0)
                    {
                        return;
                    }
                    // Clearing the text raises txtNeutralLosses_TextChanged, which sees empty text
                    // and disables the Add button again.
                    txtNeutralLosses.Text = "";
                    // Selecting the new item raises the list's SelectedIndexChanged, which
                    // refreshes the Remove button.
                    chklstNeutralLosses.SetSelected(index, true);
                }
            }
            catch (Exception exc)
            {
                // Failures are only written to the console; the list and the box keep whatever
                // state they reached.
                Console.WriteLine("Exception in OptimatorUI.btnAddNeutralLosses_Click(): " + exc.Message);
            }
            #endregion
        }
                
        /// <summary>
        /// Removes the selected neutral loss after a Yes/No question whose default is the second
        /// button (No), so pressing Enter in the dialog cancels. The list row is removed only when
        /// DeleteExclusion returns true, which keeps the list and the stored exclusions in step.
        /// </summary>
        private void btnRemoveNeutralLosses_Click(object sender, EventArgs e)
        {
            #region Remove Neutral Loss Setup

            int selectedIndex = chklstNeutralLosses.SelectedIndex;
            // SelectedIndex is -1 when nothing is selected.
            if (selectedIndex < 0)
            {
                return;
            }
            if (DialogResult.No ==
                    MessageBox.Show(Resource.MAG_EXCLUSION_DEL_YESNO,
                                    Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            if (DeleteExclusion(chklstNeutralLosses.Items[selectedIndex].ToString()))
            {
                chklstNeutralLosses.Items.RemoveAt(selectedIndex);
            }
            #endregion
        }
        
        /// <summary>
        /// Return adds the entry only when the Add button is enabled, that is, after the
        /// text-change check has accepted the current text.
        /// </summary>
        private void txtNeutralLosses_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) && btnAddNeutralLosses.Enabled)
            {
                btnAddNeutralLosses_Click(null, null);
            }
        }

        /// <summary>
        /// Checks the entry as it is typed and sets the box colour and the Add button together.
        /// Empty text gives white and disabled. A value rejected by ValidateField for NeutralLosses
        /// "ExclusionMass" gives the error colour and disabled. A duplicate gives the error colour
        /// and disabled. Any other value gives white and enabled.
        /// </summary>
        private void txtNeutralLosses_TextChanged(object sender, EventArgs e)
        {
            string newlyAddedItem = txtNeutralLosses.Text.Trim();
            if (string.IsNullOrEmpty(newlyAddedItem))
            {
                txtNeutralLosses.BackColor = Color.White;
                btnAddNeutralLosses.Enabled = false;
                return;
            }
            if (!(m_exclusionInfo.ValidateField(ExclusionType.NeutralLosses, "ExclusionMass", newlyAddedItem)))
            {
                txtNeutralLosses.BackColor = Globals.COLOR_ERROR;
                btnAddNeutralLosses.Enabled = false;
                return;
            }
            // Both sides are trimmed and compared ignoring case. For example, with "18.01" in the
            // list, typing " 18.01 " matches and the Add button stays disabled.
            int nItems = chklstNeutralLosses.Items.Count;
            for (int i = 0; i < nItems; i++)
            {
                if (string.Compare(newlyAddedItem, chklstNeutralLosses.Items[i].ToString().Trim(),true) == 0)
                {
                    txtNeutralLosses.BackColor = Globals.COLOR_ERROR;
                    btnAddNeutralLosses.Enabled = false;
                    return;
                }
            }
            btnAddNeutralLosses.Enabled = true;
            txtNeutralLosses.BackColor = Color.White;
        }
        #endregion

        #region Select Fragmentor/CE setup
       
        /// <summary>
        /// The fine-step box follows the check box. The check state is stored in the project info
        /// as "FragmentorFineStepChecked" before any validation runs.
        /// </summary>
        private void ckFragFine_CheckedChanged(object sender, EventArgs e)
        {
            if (ckFragFine.Checked)
            {
                this.txtFragFineStep.Enabled = true;
            }
            else
            {
                this.txtFragFineStep.Enabled = false;
            }

            m_projectInfo.SetValue("FragmentorFineStepChecked", this.ckFragFine.Checked);
            // While a project loads, the step box is not filled yet; LoadProject validates it.
            if (m_bProjectLoaded)
            {
                ValidateProjectInfo(txtFragFineStep, true);
            }
        }
        
        /// <summary>
        /// The fixed-fragmentor value and its overwrite option follow this check box. All four
        /// fragmentor boxes are then re-validated, each with true as the second argument.
        /// </summary>
        private void ckFixedFragmentor_CheckedChanged(object sender, EventArgs e)
        {
            this.txtFixedFrag.Enabled = ckFixedFragmentor.Checked;
            this.ckOverWriteFrag.Enabled = ckFixedFragmentor.Checked;

            // btnFillValues depends on both the fixed-fragmentor and the CE-formula check boxes.
            // Each of their handlers recomputes it from both boxes, not just its own.
            this.btnFillValues.Enabled = ckFixedFragmentor.Checked || this.ckCEUseInitialValue.Checked;
            
            ValidateProjectInfo(txtFixedFrag, true);
            ValidateProjectInfo(txtFragCoarseFrom, true);
            ValidateProjectInfo(txtFragCoarseTo, true);
            ValidateProjectInfo(txtFragFineStep, true);
        }

        private void ckOverWriteFrag_CheckedChanged(object sender, EventArgs e)
        {
            // Save overwrite fixed fragmentor check state.
            m_projectInfo.SetValue("FixedFragmentorOverwriteChecked", ckOverWriteFrag.Checked);
        }

        /// <summary>
        /// CE counterpart of the fixed-fragmentor handler: slope, intercept and the overwrite
        /// option follow the check box. The four CE boxes are validated with false, and the state
        /// is stored as "CEFormulaChecked" after validation.
        /// </summary>
        private void ckCEUseInitialValue_CheckedChanged(object sender, EventArgs e)
        {
            // Validate CE setup info
            this.txtCESlope.Enabled = this.ckCEUseInitialValue.Checked;
            this.txtCEIntercept.Enabled = this.ckCEUseInitialValue.Checked;
            this.ckOverWriteCE.Enabled = this.ckCEUseInitialValue.Checked;

            // Same two-box rule as in the fixed-fragmentor handler, so either check box alone
            // keeps btnFillValues enabled.
            this.btnFillValues.Enabled = ckFixedFragmentor.Checked || ckCEUseInitialValue.Checked;
            
            ValidateProjectInfo(txtCECoarseFrom, false);
            ValidateProjectInfo(txtCECoarseTo, false);
            ValidateProjectInfo(txtCESlope, false);
            ValidateProjectInfo(txtCEIntercept, false);

            m_projectInfo.SetValue("CEFormulaChecked", this.ckCEUseInitialValue.Checked);
        }

        // Save overwrite existing CE Formulae check state.
        private void ckOverWriteCE_CheckedChanged(object sender, EventArgs e)
        {
            m_projectInfo.SetValue("CEFormulaOverwriteChecked", this.ckOverWriteCE.Checked);
        }

        // Save state of ckInstStandBy check state.
        private void ckInstStandBy_CheckedChanged(object sender, EventArgs e)
        {
            m_projectInfo.SetValue("InstrumentStandByChecked", this.ckInstStandBy.Checked);
        }

        /// <summary>
        /// Shared key filter that chooses a rule set by sender. The coarse from/to and fine-step
        /// boxes accept whole numbers only. CE slope and dwell time also accept a single '.'. CE
        /// intercept also accepts a leading '-'. Senders not named here are not filtered.
        /// </summary>
        private void txtOptimatorSetup_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (sender == txtFragCoarseFrom || sender == txtFragCoarseTo || sender == txtCECoarseFrom
                    || sender == txtCECoarseTo || sender == txtFragFineStep)
                {
                    if (e.KeyChar != 8 && !Char.IsNumber(e.KeyChar))
                    {
                        e.Handled = true;
                    }
                }
                // Backspace (code 8) and digits always pass; '.' is refused while the text already
                // contains a '.'.
                if (sender == txtCESlope || sender == txtDwellTime)
                {
                    if (e.KeyChar != 8 && !Char.IsNumber(e.KeyChar) && e.KeyChar != '.')
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        if (e.KeyChar == '.')
                        {
                            TextBox txtBox = sender as TextBox;
                            if (txtBox != null)
                            {
                                // Handle multiple '.'
                                if (txtBox.Text.Contains("."))
                                {
                                    e.Handled = true;
                                }
                            }
                        }                         
                    }
                }
                if (sender == txtCEIntercept)
                {
                    if (e.KeyChar != 8 && !Char.IsNumber(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != '-')
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        TextBox txtBox = sender as TextBox;
                        // A '-' is accepted into a blank box, or when a non-empty selection starts
                        // at position 0 and the '-' replaces it. For example, with "1.5" and the
                        // caret in the middle, '-' is refused; with "1" selected at the start, '-'
                        // gives "-.5".
                        if (e.KeyChar == '-')
                        {
                            // make sure no other '-' in the string
                            if (txtBox.Text.Trim().Length > 0)
                            {
                                if (string.IsNullOrEmpty(txtBox.SelectedText) || txtBox.SelectionStart != 0)
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                        else if (e.KeyChar == '.')
                        {
                            if (txtBox != null)
                            {
                                // Handle multiple '.'
                                if (txtBox.Text.Contains("."))
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }        
            }
            catch(Exception)
            { }
        }

        /// <summary>
        /// Handling the rounding off for the optimizer textboxes based on there changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtOptimatorSetup_Leave(object sender, EventArgs e)
        {
            // On leaving a listed box, text that parses as a decimal is rewritten without trailing
            // fractional zeros. "12.500" becomes "12.5" (decimal keeps the typed scale, so the
            // zeros survive ToString and are trimmed here), "10.0" becomes "10." and then "10",
            // and "100" is untouched because it has no '.'. Text that does not parse is left as it
            // is.
            if (sender == txtFragCoarseFrom || sender == txtFragCoarseTo || sender == txtCECoarseFrom
                   || sender == txtCECoarseTo || sender == txtFragFineStep || sender == txtCESlope || sender == txtCEIntercept ||
                    sender == txtProductIonMinAbund || sender == txtPrecursorIonMinAbund)
            {
                TextBox txtBoxControl = sender as TextBox;
                if (txtBoxControl != null)
                {
                    decimal decOut;
                    if (decimal.TryParse(txtBoxControl.Text, out decOut))
                    {
                        string temp = Convert.ToString(decOut);
                        // Trimming is done only when a '.' is present, so the zeros of a whole
                        // number are never removed.
                        if (temp.Contains("."))
                        {
                            temp = temp.TrimEnd('0').TrimEnd('.');
                        }
                        txtBoxControl.Text = temp;
                    }
                }
            }
        }

        /// <summary>
        /// The folder dialog opens at m_optimatorDataHome when that folder exists, otherwise at the
        /// My Computer root. The New Folder button is hidden. A confirmed choice is written into
        /// txtDataFile, which raises its TextChanged check.
        /// </summary>
        private void btnDataBrowser_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDlg = new FolderBrowserDialog();
            string sSelectedPath = m_optimatorDataHome;
            if (Directory.Exists(sSelectedPath))
            {
                folderBrowserDlg.SelectedPath = sSelectedPath;
            }
            else
            {
                folderBrowserDlg.RootFolder = Environment.SpecialFolder.MyComputer;
            }
            folderBrowserDlg.ShowNewFolderButton = false;

            if (DialogResult.OK == folderBrowserDlg.ShowDialog())
            {
                txtDataFile.Text = folderBrowserDlg.SelectedPath;
            }
        }

        private void txtOptimatorSetup_TextChanged(object sender, EventArgs e)
        {
            // Validation runs only while m_bRaiseEvent_txtOptimatorSetup_TextChanged is set; when
            // it is cleared, text changes go unvalidated.
            if (m_bRaiseEvent_txtOptimatorSetup_TextChanged)
            {
                ValidateProjectInfo(sender, true);
            }
        }

        /// <summary>
        /// Colours the data-folder box by the result of ValidateFolderPath. If that call throws,
        /// the exception is swallowed and the previous colour stays.
        /// </summary>
        private void txtDataFile_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateFolderPath(txtDataFile.Text))
                {
                    txtDataFile.BackColor = Globals.COLOR_ERROR;
                }
                else
                {
                    txtDataFile.BackColor = Color.White;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Whole numbers only: digits and Backspace (code 8) pass, every other key is dropped.
        /// </summary>
        private void txtAnalysisParamSetup_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != 8 && !Char.IsNumber(e.KeyChar))
            {
                e.Handled = true;
            }

        }
        
        /// <summary>
        /// Unlike txtOptimatorSetup_TextChanged, this handler has no flag gate, so every change is
        /// validated.
        /// </summary>
        private void txtAnalysisParamSetup_TextChanged(object sender, EventArgs e)
        {
            ValidateProjectInfo(sender, true);
        }
    

        #region Validate page/tab functions
        
        /// <summary>
        /// A RadioButton raises CheckedChanged both when it gains and when it loses its check. This
        /// handler therefore also runs to disable its boxes when another option is picked. Both
        /// boxes are re-validated in either case.
        /// </summary>
        private void rdoPeakWidth_CheckedChanged(object sender, EventArgs e)
        {
            // If this check box is checked, enable the text box;
            // Otherwise, disable the text box
            if (this.rdoPeakWidth.Checked)
            {
                this.txtPeakWidth.Enabled = true;
                this.txtMinDataPoints.Enabled = true;
            }
            else
            {
                this.txtPeakWidth.Enabled = false;
                this.txtMinDataPoints.Enabled = false;
            }
            ValidateProjectInfo(txtPeakWidth, true);
            ValidateProjectInfo(txtMinDataPoints, true);
        }
        
        private void rdoCycleTime_CheckedChanged(object sender, EventArgs e)
        {
            // If this check box is checked, enable the text box;
            // Otherwise, disable the text box
             if (this.rdoCycleTime.Checked)
             {
                this.txtConstCycleTime.Enabled = true;
             }
             else
             {
                 this.txtConstCycleTime.Enabled = false;
             }
             // Validation runs whether the box was just enabled or disabled.
             ValidateProjectInfo(txtConstCycleTime, true);
        }
        
        private void rdoDwellTime_CheckedChanged(object sender, EventArgs e)
        {
            // If this check box is checked, enable the text box;
            // Otherwise, disable the text box
            if (this.rdoDwellTime.Checked)
            {
                this.txtConstDwellTime.Enabled = true;
            }
            else
            {
                this.txtConstDwellTime.Enabled = false;
            }
            // Validation runs whether the box was just enabled or disabled.
            ValidateProjectInfo(txtConstDwellTime, true);
        }
        #endregion
       #endregion

        #region Process Toolbar messages/commands
        /// <summary>
        /// Commits pending edits before running the toolbar command: it leaves the merged-cell
        /// editor if it is shown and focused, then calls Update on the active row of each of the
        /// three grids. This lets the command see the edited values. The tool key is then mapped to
        /// a CONTEXT_MENU_ITEMS member and passed to PerformAction.
        /// </summary>
        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            try
            {
                // finish editing as clicking buttons on toolbar
                if (ckSummaryView.Checked && txtMergedCell.Visible && txtMergedCell.Focused)
                {
                    txtMergedCell_Leave(null, null);
                }
                if (ultraGrid.ActiveRow != null)
                {
                    ultraGrid.ActiveRow.Update();
                }
                if (ultraGridSummaryView.ActiveRow != null)
                {
                    ultraGridSummaryView.ActiveRow.Update();
                }
                if (ultraGridMultipleMethod.ActiveRow != null)
                {
                    ultraGridMultipleMethod.ActiveRow.Update();
                }
                CONTEXT_MENU_ITEMS commandType = CONTEXT_MENU_ITEMS.NONE;
                try
                {
                    // Parsing ignores case, so a tool key such as "clear_ce" maps to CLEAR_CE. A
                    // key with no matching member throws, and the inner catch then skips the
                    // action without any message.
                    commandType = (CONTEXT_MENU_ITEMS)Enum.Parse(typeof(CONTEXT_MENU_ITEMS), e.Tool.Key, true);
                    PerformAction(commandType);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        private void ultraTabCtrl_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        #region Excel File creation

        /// <summary>
        /// Adds a worksheet named from the resources, makes it the export target, and selects it,
        /// so the workbook opens on that sheet.
        /// </summary>
        private void ultraGridExcelExporter_BeginExport(object sender, BeginExportEventArgs e)
        {
            e.CurrentWorksheet = e.Workbook.Worksheets.Add(Resource.EXCEL_SHEETNAME);
            e.Workbook.WindowOptions.SelectedWorksheet = e.CurrentWorksheet;
        }

        private void ultraGridExcelExporter_CellExported(object sender, CellExportedEventArgs e)
        {
        }

        /// <summary>
        /// The back colour is set on the grid row's own Appearance, so it stays Transparent in the
        /// grid after the export ends. If anything here throws, the exception is swallowed and the
        /// export goes on.
        /// </summary>
        private void ultraGridExcelExporter_CellExporting(object sender, CellExportingEventArgs e)
        {
            try
            {
                var format = e.CurrentWorksheet.Rows[e.CurrentRowIndex].Cells[e.CurrentColumnIndex].CellFormat;
                // On export the cell formatting gets disturbed, so set the row back color to transparent
                // to avoid falling back to the default appearance colors
                e.GridRow.Appearance.BackColor = Color.Transparent;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// The Tab key is not sent while Ctrl is held. The clear-related menu items are refreshed
        /// only when the optimizer is idle; during a run they keep their current state.
        /// </summary>
        private void ultraTabCtrl_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            try
            {
                // Move the focus to next so that the edited data can be shown in grid
                if ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) != Keys.Control)
                {
                    System.Windows.Forms.SendKeys.Send("{TAB}");
                }
                if (OptimatorStatus == Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE)
                {
                    // Refresh menu items according to the selected tab
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_CE);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR);
                    RefreshMenuItem(CONTEXT_MENU_ITEMS.CLEAR_RESULT);
                }
            }
            catch (Exception)
            {
            }
        }

        #region Optimizer status events handler

        /// <summary>
        /// Invoke runs OptimatorStatusEventFun on the form's UI thread and waits for it to return.
        /// The raising thread is therefore blocked while any message box that the handler shows is
        /// open. Exceptions from Invoke, including those from the handler itself, are swallowed.
        /// </summary>
        private void OptimatorStatusEvent(object sender, Optimizer.Optimizer.OptimatorStatusEventArgs args)
        {
            //  To avoid cross-thread error
            try
            {
                object[] myArray = new object[2] { sender, args };
                this.Invoke(new DelegateOptimizerEvent(OptimatorStatusEventFun), myArray);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Acts on one status report, chosen by its StatusType. Each case sets OptimatorStatus and
        /// the current-record and all-records progress panels. The highlighted grid row follows the
        /// active compound, and an empty ID clears it. Terminal statuses show a message, clear the
        /// save-failure lists and clear m_bDonotCalculateCycleTime.
        /// </summary>
        private void OptimatorStatusEventFun(object sender, Optimizer.Optimizer.OptimatorStatusEventArgs args)
        {
            string methodKey = "OptimatorUI.OptimatorStatusEventFun";
            TraceMe.Entry(1, methodKey);
            try
            {
                switch (args.pStatus.StatusType)
                {
                    // Idle resets both progress bars to 0, clears the row highlight and clears
                    // m_bDonotCalculateCycleTime.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE:
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                        // To set the progress bar value for the current record.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, 0);
                        // To set the progress bar value for entire optimator.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, 0);

                        HighLightGridRow("");
                        m_bDonotCalculateCycleTime = false;
                        break;
                    // While waiting for data, progress comes from the report and no row is
                    // highlighted.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_WAIT_FOR_DATA:
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_WAIT_FOR_DATA;
                        // To set the progress bar value for the current record.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, args.pStatus.CompoundProgressPercent);
                        // To set the progress bar value for entire optimator.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, args.pStatus.OptimatorProgressPercent);

                        HighLightGridRow("");
                        break;
                    // The grid row of the compound being worked on is highlighted by its ID.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ONGOING:
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ONGOING;
                        string sActiveCompoundID = args.pStatus.ActiveCompoundID;
                        // To set the progress bar value for the current record.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, args.pStatus.CompoundProgressPercent);
                        // To set the progress bar value for entire optimator.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, args.pStatus.OptimatorProgressPercent);
                        HighLightGridRow(sActiveCompoundID);
                        break;
                    // A stop sets OptimatorStatus to IDLE rather than to a stop state and clears
                    // the worklist-run flag. The message box is shown before the progress is
                    // reset, so the bars keep their last values until it is closed.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_STOP_REQUEST:
                        TraceMe.TraceInfo(1, methodKey, "Optimizer status Stopped");
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                        OptimatorRunData.IsOptimizerWorklistRun = false;
                        MessageBox.Show(this, Resource.MSG_OPTZN_STOP, Resource.MSG_TITLE_OPTIMATOR,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Refresh progress bar status
                        SetStatusBarPanelText(OptimatorUI.STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, 0);
                        SetStatusBarPanelText(OptimatorUI.STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, 0);

                        HighLightGridRow("");
                        m_bDonotCalculateCycleTime = false;
                        break;
                    // The three save-failure lists are cleared as soon as results are ready,
                    // before the result flags are updated.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_RESULTS_READY:
                        TraceMe.TraceInfo(1, methodKey, "Optimizer status Results ready");
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_RESULTS_READY;
                        m_failToSaveComoundDuringOptimization.Clear();
                        m_failToSavePrecRampDuringOptimization.Clear();
                        m_failToSaveProdRampDuringOptimization.Clear();

                        //updating status bar
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, args.pStatus.CompoundProgressPercent);
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, args.pStatus.OptimatorProgressPercent);

                        // Update result read flags
                        string sMethodID = string.Empty;
                        sMethodID = args.pStatus.ActiveMethodID;

                        // In a multi-compound run, the result flag is updated for every checked
                        // compound row, not just the reported one. Rows whose first column does
                        // not read "True" are skipped. For compound "C1" with method row "M2" and
                        // precursor rows "301.1" and "305.2", the calls are ("M2", "C1|301.1") and
                        // ("M2", "C1|305.2").
                        if (ckMultiCompoundMRMRun.Checked)
                        {
                            IOptRunData runData = m_optimizer.GetOptimatorRunDataObject();
                            int nWorkRows = ultraGrid.Rows.Count;
                            string compoundID = string.Empty;
                            for (int i = 0; i < nWorkRows; i++)
                            {
                                // Filters out unchecked compounds
                                if (ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].Text != "True")
                                    continue;

                                compoundID = ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text;
                                if (ultraGrid.Rows[i].HasChild())
                                {
                                    RowsCollection rowCol = ultraGrid.Rows[i].ChildBands[0].Rows;
                                    //gets the methodIDs
                                    foreach (UltraGridRow workRow in rowCol)
                                    {
                                        // Method rows without precursor child rows produce no
                                        // update.
                                        if (!workRow.HasChild()) continue;

                                        sMethodID = workRow.Cells[OPTCMPINFO_METHODID].Text;
                                        RowsCollection precIonRows = workRow.ChildBands[0].Rows;
                                        foreach (UltraGridRow workrow in precIonRows)
                                        {
                                            // Each precursor update has its own try, so a failure
                                            // is traced and the remaining precursors are still
                                            // processed.
                                            try
                                            {
                                                //gets the precursorIDs
                                                compoundID = ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text + "|" +
                                                             workrow.Cells[OPTCMPINFO_PRECURSORION].Text;
                                                TraceMe.TraceInfo(3, methodKey, "Update status result for compound : " + compoundID + " with method : " + sMethodID);
                                                UpdateOptimizerStatusResult(sMethodID, compoundID);
                                            }
                                            catch (Exception)
                                            {
                                                TraceMe.TraceError(3, methodKey,
                                                    "Exception occured while updating optimizer status results.");
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // A compound row with no child rows is updated with the
                                    // reported method ID and its plain compound ID.
                                    UpdateOptimizerStatusResult(args.pStatus.ActiveMethodID, compoundID);
                                }
                            }
                        }
                        else
                        {
                            string sCmpPrecID = String.Empty;
                            // A PrecursorIon of -1 means no precursor, so the key is the bare
                            // compound ID; otherwise it is "compound|precursor". For example, "C1"
                            // with 301 gives "C1|301".
                            if (args.pStatus.PrecursorIon != -1)
                            {
                                sCmpPrecID = args.pStatus.ActiveCompoundID + "|" +
                                             args.pStatus.PrecursorIon.ToString();
                            }
                            else
                            {
                                sCmpPrecID = args.pStatus.ActiveCompoundID;
                            }
                            UpdateOptimizerStatusResult(sMethodID, sCmpPrecID);
                        }
                        break;
                    // Only the status and the progress bars change here; the row highlight is left
                    // as it is.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_COMPOUND_DONE:
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_COMPOUND_DONE;
                        // To set the progress bar value for the current record.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, args.pStatus.CompoundProgressPercent);
                        // To set the progress bar value for entire optimator.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, args.pStatus.OptimatorProgressPercent);
                        break;
                    // Completion sets OptimatorStatus to IDLE, not to a done state. The summary
                    // table is refreshed only for a non-default project.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE:
                        TraceMe.TraceInfo(1, methodKey, "Optimizer status Done");
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                        // To set the progress bar value for the current record.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, args.pStatus.CompoundProgressPercent);
                        // To set the progress bar value for entire optimator.
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, args.pStatus.OptimatorProgressPercent);

                        if (!m_bIsDefaultProject)
                        {
                            RefreshSummaryTable();
                        }
                        OptimatorRunData.IsOptimizerWorklistRun = false;
                        // Load or embed the final optimization results report
                        IOptRunData data = m_optimizer.GetOptimatorRunDataObject();

                        // The report is shown only when ReportLocation names an existing folder.
                        // DisplayReport runs on a new thread, so it runs while the completion
                        // message box is open instead of waiting for it to close.
                        if (Directory.Exists(data.ReportLocation))
                        {
                            ThreadStart starter = delegate { DisplayReport(data.ReportLocation); };
                            Thread threa = new Thread(starter);
                            threa.Start();
                        }

                        MessageBox.Show(this, Resource.MSG_OPTZN_COMPLETE, Resource.MSG_TITLE_OPTIMATOR,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);

                        // Refresh progress bar status
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, 0);
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, 0);

                        HighLightGridRow("");
                        int failToSaveComoundDuringOptimization = m_failToSaveComoundDuringOptimization.Count;
                        m_failToSaveComoundDuringOptimization.Clear();
                        m_failToSavePrecRampDuringOptimization.Clear();
                        m_failToSaveProdRampDuringOptimization.Clear();
                        m_bDonotCalculateCycleTime = false;
                        break;
                    // OptimatorStatus stays ERROR while the modal error box is open and becomes
                    // IDLE only after it closes. Anything that reads OptimatorStatus meanwhile
                    // sees ERROR.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR:
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR;
                        OptimatorRunData.IsOptimizerWorklistRun = false;
                        MessageBox.Show(this, Resource.MSG_OPTZN_ERROR + Environment.NewLine + args.pStatus.ErrorText,
                            Resource.MSG_TITLE_OPTIMATOR,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        OptimatorStatus = Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;

                        // Refresh progress bar status
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD, 0);
                        SetStatusBarPanelText(STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS, 0);

                        HighLightGridRow("");
                        failToSaveComoundDuringOptimization = m_failToSaveComoundDuringOptimization.Count;
                        m_failToSaveComoundDuringOptimization.Clear();
                        m_failToSavePrecRampDuringOptimization.Clear();
                        m_failToSaveProdRampDuringOptimization.Clear();
                        m_bDonotCalculateCycleTime = false;
                        break;
                    // A lost connection leaves OptimatorStatus, the progress bars and the row
                    // highlight unchanged. Only the worklist-run flag and
                    // m_bDonotCalculateCycleTime are cleared.
                    case Optimizer.OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_LOST_ENGINE_CONNECTION:
                        OptimatorRunData.IsOptimizerWorklistRun = false;
                        MessageBox.Show(Resource.MSG_LOST_ENGINE_CONNECTION, Resource.MSG_TITLE_OPTIMATOR,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_bDonotCalculateCycleTime = false;
                        break;
                }
            }
            catch (Exception)
            {
                // Any exception in a case is traced and ends processing of that report; finally
                // traces the exit whether or not a case threw.
                TraceMe.TraceException(1, methodKey, "Exception occured while handling optimizer status events");
            }
            finally
            {
                TraceMe.Exit(1, methodKey);
            }
        }
        #endregion
    }//Class OptimatorUI ends
}

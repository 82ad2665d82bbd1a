/*
 * Runs the optimization and project lifecycle from the main form: it starts, stops and pauses the
 * optimizer, and it creates, loads and resets projects. Starting fills the run data, validates the
 * scan segments and asks for confirmation before it calls m_optimizer.Optimize.
 * m_bDonotCalculateCycleTime is set true at the start and cleared on every path that returns
 * false. Stopping picks its confirmation text from m_runOptimizationType, which starting records
 * after Optimize returns. Creating and loading a project both check IsProjectDataChanged and may
 * save the current project before replacing it. Both then select the setup tab.
 */
#region Using Directives
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;


using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;


using Agilent.MassSpectrometry.Optimator.DataAccessManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;

using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace.TallalorVoyageTrace;
#endregion

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI : Form
    {
        #region Private Functions

        /// <summary>
        /// Returns true only after m_optimizer.Optimize returns without throwing. Each
        /// cancellation, validation failure or exception returns false.
        /// </summary>
        private bool StartOptimizationProcess()
        {
            string sFuncName = "OptimatorUI.StartOptimizationProcess";
            TraceMe.Entry(OPTIMATORTRACELEVELS.UITRACE, sFuncName);

            try
            {
                // Suppresses cycle-time recalculation while the grid is committed and the run data
                // is filled. Every path that returns false resets it, but a successful start
                // leaves it set.
                m_bDonotCalculateCycleTime = true;

                // Commits pending grid edits so that FillOptimatorRunData reads the current cell
                // values.
                this.ultraGrid.UpdateData();

                // The three per-run failure lists are emptied before each attempt, so entries from
                // an earlier run do not carry into this one.
                m_failToSaveComoundDuringOptimization.Clear();
                m_failToSavePrecRampDuringOptimization.Clear();
                m_failToSaveProdRampDuringOptimization.Clear();

                // If the run data cannot be built for a normal optimization, the caller simply
                // gets false.
                if (!FillOptimatorRunData(OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION))
                {
                    m_bDonotCalculateCycleTime = false;
                    return false;
                }

                string sValidationMessage;
                // The validator's text is shown as an information message, and the optimizer is
                // not started.
                if (!m_optimizer.ValidateScanSegments(out sValidationMessage))
                {
                    MessageBox.Show(sValidationMessage,
                        Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_bDonotCalculateCycleTime = false;
                    return false;
                }

                // Answering No ends the attempt before the optimizer is touched.
                if (System.Windows.Forms.DialogResult.No == MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.MSG_START_OPTIMIZATION_YESNO,
                    Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    m_bDonotCalculateCycleTime = false;
                    return false;
                }

                // Only manual infusion adds a second OK/Cancel prompt about the syringe. Cancel,
                // or closing the box, aborts the start.
                if (this.rdoManualInfusion.Checked
                    && DialogResult.OK != MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.SYRINGE_START,
                    Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
                {
                    m_bDonotCalculateCycleTime = false;
                    return false;
                }

                // The status is set to running before Optimize is called. If Optimize throws, the
                // catch blocks set it back to idle.
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMIZATION_STARTED;

                m_optimizer.Optimize();
                // The type is recorded only after Optimize returns, so StopOptimizationProcess
                // then chooses the normal-optimization message. If Optimize throws, the previous
                // type is kept.
                m_runOptimizationType = OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION;
                return true;
            }
            catch (OptimizerException oEx)
            {
                // Both handlers do the same work; the separate OptimizerException clause only
                // changes the type passed to the trace call.
                TraceMe.TraceException(OPTIMATORTRACELEVELS.UITRACE, sFuncName, (Exception)oEx);
                MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.MSG_OTPZN_FAIL + Environment.NewLine + oEx.Message, 
                    Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                m_bDonotCalculateCycleTime = false;
                return false;
            }
            catch (Exception oEx)
            {
                TraceMe.TraceException(OPTIMATORTRACELEVELS.UITRACE, sFuncName, oEx);
                MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.MSG_OTPZN_FAIL + Environment.NewLine + oEx.Message, 
                    Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                m_bDonotCalculateCycleTime = false;
                return false;
            }
            finally
            {
                TraceMe.Exit(OPTIMATORTRACELEVELS.UITRACE, sFuncName);
            }
        }


        /// <summary>
        /// Asks the user to confirm and calls m_optimizer.Stop only on Yes. Returns true once Stop
        /// returns, and false on No or on any exception.
        /// </summary>
        private bool StopOptimizationProcess()
        {
            string sFuncName = "OptimatorUI.StopOptimizationProcess";
            TraceMe.Entry(OPTIMATORTRACELEVELS.UITRACE, sFuncName);

            try
            {
                // The two checks below replace this for normal optimization and ion breakdown
                // profile runs; any other run type keeps it empty.
                string sMessage = "";

                if ( m_runOptimizationType == OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION)
                {
                    sMessage = Optimator.OptimatorUI.Properties.Resource.MSG_STOP_OPTZN_YESNO;
                }

                if (m_runOptimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE)
                {
                    sMessage = Optimator.OptimatorUI.Properties.Resource.MSG_STOP_IBF_YESNO;
                }


                if (DialogResult.Yes != MessageBox.Show(sMessage,
                    Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                {
                    return false;
                }

                m_optimizer.Stop();
                return true;

                }
            catch (Exception)
            {
                // The trace records a fixed text instead of the exception details. Execution then
                // reaches the final return false.
                TraceMe.TraceException(OPTIMATORTRACELEVELS.UITRACE, sFuncName,
                    String.Format("Exception occured while stopping optimization process"));
            }
            finally
            {
                TraceMe.Exit(OPTIMATORTRACELEVELS.UITRACE, sFuncName);
            }
            return false;
        }

        /// <summary>
        /// Returns true if m_optimizer.Pause returns normally and false if it throws. The exception
        /// is dropped without a trace or a message.
        /// </summary>
        private bool PauseOptimizationProcess()
        {
            try
            {
                m_optimizer.Pause();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }


        /// <summary>
        /// Reports unsaved edits if any of the four project parts is marked changed, or either
        /// compound view is. CreateNewProject and LoadProject use this to decide whether to offer a
        /// save.
        /// </summary>
        private bool IsProjectDataChanged()
        {
            if (m_projectInfo.IsChanged
                || m_adductInfo.IsChanged
                || m_exclusionInfo.IsChanged
                || m_multipleMethodInfo.IsChanged
                || m_compoundInfo.IsCompoundViewChanged
                || m_compoundInfo.IsSummaryViewChanged)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the current project with DefaultProject. When bAskToSaveCurrentProject is
        /// false, current edits are discarded without a prompt. Any exception ends the method
        /// without loading or selecting anything further.
        /// </summary>
        private void CreateNewProject(bool bAskToSaveCurrentProject)
        {

            try
            {
                if (bAskToSaveCurrentProject)
                {
                    // Stays None when nothing has changed. None matches neither Yes nor Cancel, so
                    // the code goes straight to loading the default project.
                    System.Windows.Forms.DialogResult dlgResult = System.Windows.Forms.DialogResult.None;

                    if (IsProjectDataChanged())
                    {
                       dlgResult = MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.PROJECT_SAVE_YESNO,
                            Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_PROJECT_SAVE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    }

                    if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        // A default project goes through SaveAsProject, and a named one is saved
                        // under m_projectName. A false result from either keeps the current
                        // project loaded.
                        if (m_bIsDefaultProject)
                        {
                            if (!SaveAsProject())                  
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (!SaveProject(m_projectName))
                                return;
                        }
                    }
                    else if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }
                }
                // Set before loading so that later save prompts treat the new project as a default
                // one and take the SaveAsProject path.
                m_bIsDefaultProject = true;
                LoadProject("DefaultProject");

                // After the replacement, the setup tab is brought to the front.
                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// After the same save prompt as CreateNewProject, lets the user pick a project in a
        /// ProjectDialog and loads it. The chosen name is then stored as the last saved project in
        /// the configuration.
        /// </summary>
        private void LoadProject()
        {
            Cursor cursor = Cursor.Current;

            try
            {
                // Defaults to No, so an unchanged project skips the save step and goes straight to
                // the dialog.
                DialogResult result = System.Windows.Forms.DialogResult.No;
                if (IsProjectDataChanged())
                {
                    result = MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.PROJECT_SAVE_YESNO,
                        Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_PROJECT_SAVE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }

                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    if (m_bIsDefaultProject)
                    {
                        if (!SaveAsProject())
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (!SaveProject(m_projectName))
                            return;
                    }
                }
                else if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }


                ProjectDialog oDialog = new ProjectDialog(ProjectDialog.DIALOGTYPE.LOADPROJECT);
                // Help requests from the dialog are routed to the form's shared help handler.
                oDialog.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);

                // Cancelling here leaves the current project loaded, and any save already done
                // above stands.
                if (System.Windows.Forms.DialogResult.OK != oDialog.ShowDialog()) 
                    return;

                // The wait cursor is shown only for the load itself. The finally block restores
                // the cursor captured on entry on every exit path.
                Cursor.Current = Cursors.WaitCursor;
                // Cleared before loading so that later save prompts use SaveProject instead of
                // SaveAsProject.
                m_bIsDefaultProject = false;
                // Only the first entry of ProjectNames is loaded and then recorded in the
                // configuration.
                LoadProject(oDialog.ProjectNames[0]);
                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;

                SetConfigDefaultSettingValue(XMLNODE_CONFIG_LASTSAVEDPROJECT, oDialog.ProjectNames[0]);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on early returns and on exceptions too, so the cursor never stays as the
                // wait cursor.
                Cursor.Current = cursor;
            }
        }


        /// <summary>
        /// Clear out all the controls on UI
        /// </summary>
        private void InitializedControlsBeforeLoadProject()
        {
            // Text-changed handling is switched off while fields are cleared, so the resets do not
            // trigger setup change logic. It is switched back on after the try block; because the
            // catch does not rethrow, this happens even when a reset fails.
            m_bRaiseEvent_txtOptimatorSetup_TextChanged = false;
            try
            {

                this.txtFragFineCycleTime.Text = "";
                this.txtFragCycleTime.Text = "";
                this.txtProductScanCycleTime.Text = "";
                this.txtCECycleTime.Text = "";
                this.txtRecommendedPeakWidth.Text = "";

                this.txtPositiveIon.Text = "";
                this.txtNegativeIon.Text = "";
                this.txtChargeState.Text = "";
                this.txtNeutralLosses.Text = "";

                this.txtLowMass.Text = "";
                this.txtLowMassInPercentage.Text = "";
                this.txtProductIonMinAbund.Text = "";
                this.txtPrecursorIonMinAbund.Text = "";
                this.txtPrecursorIonMZVals.Text = "";
                this.txtProductIonMZVals.Text = "";


                this.btnAddPosIons.Enabled = false;
                this.btnAddNegIons.Enabled = false;
                this.btnAddChargeState.Enabled = false;
                this.btnAddNeutralLosses.Enabled = false;

                this.ckPrecursorIonMZVals.Checked = false;
                this.ckProductIonMZVals.Checked = false;
                this.ckProductIonMinAbund.Checked = false;
                this.ckPrecursorIonMinAbund.Checked = false;
                // Unlike the other check boxes, the CE use-initial-value option resets to checked.
                this.ckCEUseInitialValue.Checked = true;
                this.ckFixedFragmentor.Checked = false;

                this.rdoLowMassInPercentage.Checked = true;
                this.rdoLowMass.Checked = true;

                this.rdoExcludePrecIon.Checked = true;
                this.rdoNotExcludePrecIon.Checked = true;
                this.rdoExcludeProdIon.Checked = true;
                this.rdoNotExcludeProdIon.Checked = true;


                // An index of -1 clears the selection in each list. EnableDisableButtons is then
                // called so each list's buttons are updated for the empty selection.
                this.chklstPositiveIons.SelectedIndex  = -1;
                this.chklstNegativeIons.SelectedIndex = -1;
                this.chklstChargeState.SelectedIndex = -1;
                this.chklstNeutralLosses.SelectedIndex = -1;

                EnableDisableButtons(ref this.chklstPositiveIons, ref this.btnRemovePosIons, ref this.btnUpPosIons, ref this.btnDownPosIons);
                EnableDisableButtons(ref this.chklstNegativeIons, ref this.btnRemoveNegIons, ref this.btnUpNegIons, ref this.btnDownNegIons);
                EnableDisableButtons(ref this.chklstChargeState, ref this.btnRemoveChargeState, ref this.btnUpChargeState, ref this.btnDownChargeState);
                // The neutral losses list has only a remove button to update, so the two-button
                // overload is used.
                EnableDisableButtons(ref this.chklstNeutralLosses, ref this.btnRemoveNeutralLosses);

                this.ckFragFine.Checked = false;

                // Automatic infusion is the reset state, so StartOptimizationProcess shows no
                // syringe prompt until manual infusion is chosen again.
                this.rdoAutoInfusion.Checked = true;

                this.txtFragCoarseFrom.Text = "";
                this.txtFragCoarseTo.Text = "";
                this.txtFragFineStep.Text = "";

                
                this.txtCECoarseFrom.Text = "";
                this.txtCECoarseTo.Text = "";

                this.txtCESlope.Text = "";
                this.txtCEIntercept.Text = "";


                //MS Library
                string sMSLibraryPath = m_optimatorDataHome;

                //Create project folder if it doesnot exist
                if (false == ValidateFolderPath(sMSLibraryPath))
                {
                    // CreateDirectory also creates any missing parent folders along the path.
                    Directory.CreateDirectory(sMSLibraryPath);
                }

                rdoCycleTime.Checked = true;
                rdoDwellTime.Checked = true;
                rdoPeakWidth.Checked = true;

                // The status bar is reset to Ready along with the controls.
                SetStatusBarPanelText(STATUSBAR_PANEL.OPTIMATOR_STATUS, "Ready");
            }
            catch (Exception oEx)
            {
                // A failure is only written to the console. Controls after the failing statement
                // keep their previous values, and the method still goes on to re-enable
                // text-changed handling.
                Console.WriteLine("Exception in OptimatorUI.InitializedControlsBeforeLoadProject(): " + oEx.Message);
            }

            m_bRaiseEvent_txtOptimatorSetup_TextChanged = true; 
        }

        #endregion


    }
}

/*
 * Loads a project into the main form, or falls back to a default one, and rebuilds the form from
 * its stored values. LoadProject first creates new data-source, project, multiple-method and
 * compound objects, then builds an IN filter from the project's compound and method lists. It
 * loads the matching compounds, binds them to the four-band grid, and sets up each band's columns.
 * It then fills the charge-state, adduct and exclusion lists, the low-mass, run-type, dwell,
 * fragmentor and collision-energy boxes, and the transition counts. A saved project supplies these
 * values, and the default project uses built-in or configured ones. Change-event flags are raised
 * at the start and always restored in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    ///     Optimator User Interface.
    /// </summary>
    internal partial class OptimatorUI : Form
    {
        #region Methods

        /// <summary>
        /// Rebuilds the form's project state for projectName. A default project is used when
        /// m_bIsDefaultProject is already set, or when ProjectInfo.LoadProject returns false for
        /// the named project. In the second case the name becomes "DefaultProject" before anything
        /// is shown. Each step runs in order inside one try block, so a step that throws skips
        /// every later step. The event and loaded flags are still restored in the finally block.
        /// </summary>
        private void LoadProject(string projectName)
        {
            // dont want to trigger events when its happens
            m_bBlockEvent_txtExclusions_TextChanged = true;
            // Stays false while the form is being filled and is set to true only in the finally
            // block, even if loading failed part way.
            m_bProjectLoaded = false;
            try
            {
                // Resets the controls before any project value is written into them.
                InitializedControlsBeforeLoadProject();
                // The boxes are filled from the project below; their TextChanged handlers would
                // write a box that is still empty back into the project before it is filled.
                m_bRaiseEvent_txtOptimatorSetup_TextChanged = false;
                // A fresh data-source manager is passed by ref to the MultipleMethodInfo and
                // CompoundInfo built below, so both of them work against this new instance.
                m_pDataSourceMgr = null;
                m_pDataSourceMgr = new TallalorDataSourceManager();
                // A copy of rows or cells recorded as the last grid operation survives the reload,
                // so it can still be pasted afterwards. Any other recorded operation is reset.
                if (m_gridLastOperationDone.GridOperationPerformed != GRIDOPERATION.COPYROWS && m_gridLastOperationDone.GridOperationPerformed != GRIDOPERATION.COPYCELLS)
                {
                    m_gridLastOperationDone.ResetToDefault();
                }
                if (m_projectInfo != null)
                {
                    m_projectInfo = null;
                }
                m_projectInfo = new ProjectInfo();
                // Only a named project is read from storage. If that read fails, the method falls
                // back to the default-project path, and the status bar and filter below then use
                // "DefaultProject" as the name.
                if (!m_bIsDefaultProject)
                {
                    if (!m_projectInfo.LoadProject(projectName))
                    {
                        m_bIsDefaultProject = true;
                        projectName = "DefaultProject";
                    }
                }
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE;
                // Covers both an explicit default project and a failed load, giving m_projectInfo
                // an empty new project.
                if (m_bIsDefaultProject)
                {
                    // Since Default project, new project with empty file
                    m_projectInfo.NewProject("");
                }
                m_projectName = projectName;
                // The project type of the default project comes from the application mode, because
                // an empty new project has no stored ProjectType value.
                if (string.Compare(m_projectName, "DefaultProject") == 0)
                {
                    // set default project name to string
                    m_projectType = SharedGlobals.GetProjectType(OptimizerApplicationMode);
                }
                else
                {
                    m_projectType = m_projectInfo.GetValue("ProjectType").ToString();
                }
                // Shows the effective name, which is "DefaultProject" after a fallback.
                SetStatusBarPanelText(STATUSBAR_PANEL.PROJECTNAME, projectName);
                m_multipleMethodInfo = new MultipleMethodInfo(ref m_voyagerAdaptor, ref m_pDataSourceMgr);
                ResetMultipleMethodTable();

                /////////Compound info

                string compoundList = m_projectInfo.GetValue("CompoundList").ToString(); // Compound List
                // The compound filter is rebuilt from scratch for every load, so no clause from a
                // previously loaded project remains.
                m_filterClause.ClearFilter();
                // The stored compound list is a comma-separated string of IDs, and ExtractList
                // splits it on the commas.
                List<string> compoundIDs = ExtractList(compoundList, ',');
                string compoundIDClause = "";
                // Each ID is quoted and any single quote inside it is doubled. For example, the
                // IDs A1 and B'2 become ('A1','B''2').
                if (compoundIDs.Count > 0)
                {
                    foreach (string compoundID in compoundIDs)
                    {
                        // Doubling a single quote keeps an ID such as B'2 inside its literal
                        // instead of ending the literal early.
                        compoundIDClause = compoundIDClause + "'" + compoundID.Replace("'", "''") + "'" + ",";
                    }
                    // Removes the comma left after the last quoted ID before the list is wrapped
                    // in parentheses.
                    compoundIDClause = compoundIDClause.TrimEnd(',');
                    compoundIDClause = "(" + compoundIDClause + ")";
                }
                else
                {
                    // An empty list becomes (''), so the IN clause always has one value and is
                    // never written as an empty pair of parentheses.
                    compoundIDClause = "('')";
                }
                string methodList = m_projectInfo.GetValue("MethodList").ToString(); // Method List
                // The method IDs go through the same quoting as the compound IDs. For example, the
                // IDs M1 and M2 give ('M1','M2'), and an empty list gives ('').
                List<string> methodIDs = ExtractList(methodList, ',');
                string methodIDClause = "";
                if (methodIDs.Count > 0)
                {
                    foreach (string methodID in methodIDs)
                    {
                        methodIDClause = methodIDClause + "'" + methodID.Replace("'", "''") + "'" + ",";
                    }
                    methodIDClause = methodIDClause.TrimEnd(',');
                    methodIDClause = "(" + methodIDClause + ")";
                }
                else
                {
                    methodIDClause = "('')";
                }
                // Three conditions are added: the compound ID is in the compound list, the method
                // ID is in the method list, and the project-name key equals the quoted project
                // name.
                m_filterClause.ClearFilter();
                m_filterClause.AddFilter(OPTCMPINFO_COMPOUNDID, OperatorType.IS_IN, compoundIDClause, ClauseCombinationOperator.AND);
                m_filterClause.AddFilter(OPTCMPINFO_METHODID, OperatorType.IS_IN, methodIDClause, ClauseCombinationOperator.NONE);
                // The name is quoted the same way as the IDs, and a null name is treated as an
                // empty string.
                m_filterClause.AddFilter(STATUSBAR_PANEL_PROJECTNAME_KEY, OperatorType.Equal, "'" + (projectName ?? "").Replace("'", "''") + "'", ClauseCombinationOperator.NONE);

                m_compoundInfo = null;
                m_compoundInfo = new CompoundInfo(ref m_voyagerAdaptor, ref m_pDataSourceMgr);
                // Compounds are loaded through the filter before the grid is bound. The band and
                // column settings below depend on the bands that this data view creates.
                m_compoundInfo.LoadCompounds(m_filterClause);
                ultraGrid.DataSource = m_compoundInfo.DataView;
                var vBands = new List<UltraGridRow>();
                //add bands from grid
                for (int i = 0, vBandCount = ultraGrid.Rows.Count; i < vBandCount; i++)
                {
                    vBands.Add(ultraGrid.Rows[i]);
                }
                // Rebuilds the compound-name-to-row lookup and the summary table from the freshly
                // bound grid.
                ResetDictCompNameVsGridRowIndexes();
                RefreshSummaryTable();
                // Inserts a check-box column at position 0 of the top band, so Columns[0] in the
                // lines below refers to it. The column is given header text and a check box later,
                // near the end of the method.
                ultraGrid.DisplayLayout.Bands[0].Columns.Insert(0, GRID_FIST_COLUMN_KEY); // add a column for check box
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Style = ColumnStyle.CheckBox;
                ultraGrid.DisplayLayout.Bands[0].Columns[0].DataType = typeof (bool);
                ultraGrid.DisplayLayout.Bands[0].Columns[0].DefaultCellValue = "false";
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Header.Caption = "";
                ultraGrid.DisplayLayout.Bands[0].Columns[0].Width = 80; // sets the width of the column
                // Cells in the check-box column start disabled. Later the same column is set to
                // CellClickAction.Edit when the header check box is attached.
                ultraGrid.DisplayLayout.Bands[0].Columns[0].CellActivation = Activation.Disabled;
                // In band 1 the method name is chosen from m_dropdownForTableMethod, and the ion
                // and instrument columns that follow are made read-only.
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].Style = ColumnStyle.DropDownList;
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].ValueList = m_dropdownForTableMethod;
                ultraGrid.DisplayLayout.Bands[1].Columns["MethodName"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                ultraGrid.DisplayLayout.Bands[1].Columns["Polarity"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[1].Columns["IonSource"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_INSTID].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_INSTMODEL].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_DATEOPTIMIZED].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[1].Columns[OPTCMPINFO_FLAGGED].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[2].Columns["PrecursorIonCharge"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonCharge"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonName"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[3].Columns["AACTerm"].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[3].Columns["AANTerm"].CellActivation = Activation.Disabled;
                // The format "0.###" shows at most three decimals and drops trailing zeros. For
                // example, 12.34567 is shown as 12.346 and 5 is shown as 5.
                ultraGrid.DisplayLayout.Bands[1].Columns["RetentionTime"].Format = "0.###";
                // Precursor and product masses in bands 2 and 3 use the shared mass decimal
                // format. They stay editable, with m_comboForTableRowID attached as their value
                // list.
                ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_PRECURSORION].Format = m_massDecimalFormat;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_PRODUCTION].Format = m_massDecimalFormat;
                ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_PRECURSORION].ValueList = m_comboForTableRowID;
                ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_PRECURSORION].Style = ColumnStyle.Edit;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_PRODUCTION].ValueList = m_comboForTableRowID;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_PRODUCTION].Style = ColumnStyle.Edit;
                // The cell accelerator voltage column is read-only and shaded light gray.
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_CELLACCELV].CellActivation = Activation.Disabled;
                ultraGrid.DisplayLayout.Bands[3].Columns[OPTCMPINFO_CELLACCELV].CellAppearance.BackColor = Color.LightGray;

                // Restarts the compound-table row numbering before fresh RowIDs are handed out in
                // the loop further down.
                ResetRowID(GRIDTABLE.COMPOUND_TABLE);
                // Add other Columns for Each Band
                for (int i = ultraGrid.DisplayLayout.Bands.Count - 1; i >= 0; i--)
                {
                    try
                    {
                        // Every band, from the last index down to 0, gets a RowID column. An
                        // exception from a band is swallowed, and the loop then goes on to the
                        // next band.
                        ultraGrid.DisplayLayout.Bands[i].Columns.Add("RowID");
                        ultraGrid.DisplayLayout.Bands[i].Columns["RowID"].Header.Caption = "RowID";
                    }
                    catch (Exception vException)
                    {
                    }
                }
                SharedGlobals.SetDefaultGridAppearace(ref ultraGrid);
                UltraGridRow vCurrentGridRow = null;
                // Rows from every band get a new ID from GetNewRowID in the order they are
                // enumerated, and each row is then validated for its band. The band index is cast
                // straight to BAND, which depends on the enum values matching the band positions 0
                // to 3.
                foreach (UltraGridRow vGridRow in SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid))
                {
                    try
                    {
                        // The second argument to SetValue is false. An exception on one row skips
                        // only the validation of that row.
                        vGridRow.Cells["RowID"].SetValue(GetNewRowID(GRIDTABLE.COMPOUND_TABLE), false);
                        vCurrentGridRow = vGridRow;
                        ValidateCompoundTableRow(ref vCurrentGridRow, (BAND) vCurrentGridRow.Band.Index);
                    }
                    catch (Exception vException)
                    {
                    }
                }
                // The compound and summary grids allow only multi-cell copy, while the
                // multiple-method grid allows both copy and paste.
                ultraGrid.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
                ultraGridMultipleMethod.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy | AllowMultiCellOperation.Paste;
                ultraGridSummaryView.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;

                // Since ColumnHeaders are changed by user in summary before close the optimizer if user saved project then need to show the same headers
                ChangeHeaderNameOfGridColumns(ref ultraGrid);
                // Column visibility and column order are applied after the headers are renamed,
                // using the stored m_arrGridColumnVisible settings.
                SetGridColumnVisible(GRIDTABLE.COMPOUND_TABLE, m_arrGridColumnVisible);
                SetGridColumnSequence(GRIDTABLE.COMPOUND_TABLE);

                // dont want to handle checkbox events when the underlying container object is created
                //Positive Adducts
                chklstPositiveIons.ItemCheck -= new ItemCheckEventHandler(this.chklstPositiveIons_ItemCheck);
                // All three ItemCheck handlers are detached here and attached again only after the
                // three lists are filled, so checking items during the load does not run them.
                chklstNegativeIons.ItemCheck -= new ItemCheckEventHandler(this.chklstNegativeIons_ItemCheck);
                chklstChargeState.ItemCheck -= new ItemCheckEventHandler(this.chklstChargeState_ItemCheck);
                // The available charge states and the selected ones are separate comma-separated
                // values. For example, ChargeState 1,2,3 with SelectedChargeState 2 lists 1, 2 and
                // 3 with only 2 checked.
                string chargeStates = m_projectInfo.GetValue("ChargeState").ToString();
                List<string> lstChargeStates = ExtractList(chargeStates, ',');
                string selectedChargeStates = m_projectInfo.GetValue("SelectedChargeState").ToString();
                List<string> lstSelChargeStates = ExtractList(selectedChargeStates, ',');
                chklstChargeState.Items.Clear();
                if (m_bIsDefaultProject == true)
                {
                    //its the default project so just use the charge state of the ctf file
                    foreach (string strDefChargeState in m_arrDefaultChargeStates)
                    {
                        // The default project lists every charge state in
                        // m_arrDefaultChargeStates, each one checked.
                        chklstChargeState.Items.Add(strDefChargeState, true);
                    }
                }
                else
                {
                    foreach (string chargeState in lstChargeStates)
                    {
                        // Membership is an exact string match against the selected list.
                        if (lstSelChargeStates.Contains(chargeState))
                        {
                            chklstChargeState.Items.Add(chargeState, true);
                        }
                        else
                        {
                            chklstChargeState.Items.Add(chargeState, false);
                        }
                    }
                }
                chklstPositiveIons.Items.Clear();
                chklstNegativeIons.Items.Clear();
                AdductInfo.AdductRecord adductRecords = new AdductInfo.AdductRecord();
                string adducts = m_projectInfo.GetValue("AdductList").ToString(); // MW+H, MW+Na, MW+K
                List<string> lstAdducts = ExtractList(adducts, ',');
                if (m_bIsDefaultProject == true)
                {
                    // For the default project the whole adduct catalogue is listed. Default
                    // adducts are inserted at index 0 and checked, so they appear at the top in
                    // reverse order of enumeration. For example, defaults A then B give B, A. All
                    // other adducts are appended unchecked.
                    if (m_adductInfo.GetFirstRecord(ref adductRecords))
                    {
                        do
                        {
                            if (adductRecords.adductDafault)
                            {
                                if (adductRecords.adductPolarity == IonPolarity.Positive)
                                {
                                    // Inserting at 0 moves the earlier items down, so the newly
                                    // inserted item is the one at index 0 that gets checked.
                                    chklstPositiveIons.Items.Insert(0, adductRecords.adductName);
                                    chklstPositiveIons.SetItemChecked(0, true);
                                }
                                else
                                {
                                    chklstNegativeIons.Items.Insert(0, adductRecords.adductName);
                                    chklstNegativeIons.SetItemChecked(0, true);
                                }
                            }
                            else if (adductRecords.adductPolarity == IonPolarity.Positive)
                            {
                                chklstPositiveIons.Items.Add(adductRecords.adductName, false);
                            }
                            else
                            {
                                chklstNegativeIons.Items.Add(adductRecords.adductName, false);
                            }
                        } while (m_adductInfo.GetNextRecord(ref adductRecords));
                    }
                }
                else
                {
                    string adductName = string.Empty;
                    bool bChecked = false;
                    // A saved project keeps its own adduct order, and each entry is checked unless
                    // it ends with the marker ?false?. For example, MW+Na?false? is listed as
                    // MW+Na, unchecked.
                    for (int i = 0; i < lstAdducts.Count; i++)
                    {
                        bChecked = true;
                        if (lstAdducts[i].ToString().EndsWith("?false?"))
                        {
                            adductName = lstAdducts[i].ToString().Replace("?false?", "");
                            bChecked = false;
                        }
                        else
                        {
                            adductName = lstAdducts[i].ToString();
                        }
                        // An entry whose name GetRecord cannot find in the catalogue is dropped. A
                        // record that is neither positive nor negative is not listed.
                        if (m_adductInfo.GetRecord(adductName, ref adductRecords))
                        {
                            if (adductRecords.adductPolarity == IonPolarity.Positive)
                            {
                                chklstPositiveIons.Items.Add(adductRecords.adductName, bChecked);
                            }
                            else if (adductRecords.adductPolarity == IonPolarity.Negative)
                            {
                                chklstNegativeIons.Items.Add(adductRecords.adductName, bChecked);
                            }
                        }
                    } //for
                    // Every catalogue adduct that is not already in its polarity's list is
                    // appended unchecked after the project's own entries, so the lists always show
                    // the whole catalogue.
                    if (m_adductInfo.GetFirstRecord(ref adductRecords))
                    {
                        do
                        {
                            if (adductRecords.adductPolarity == IonPolarity.Positive)
                            {
                                if (!chklstPositiveIons.Items.Contains(adductRecords.adductName))
                                {
                                    chklstPositiveIons.Items.Add(adductRecords.adductName, false);
                                }
                            }
                            else if (adductRecords.adductPolarity == IonPolarity.Negative)
                            {
                                if (!chklstNegativeIons.Items.Contains(adductRecords.adductName))
                                {
                                    chklstNegativeIons.Items.Add(adductRecords.adductName, false);
                                }
                            }
                        } while (m_adductInfo.GetNextRecord(ref adductRecords));
                    }
                } //else
                // The handlers are attached again only now, after every item and check state has
                // been set.
                chklstPositiveIons.ItemCheck += new ItemCheckEventHandler(this.chklstPositiveIons_ItemCheck);
                chklstNegativeIons.ItemCheck += new ItemCheckEventHandler(this.chklstNegativeIons_ItemCheck);
                chklstChargeState.ItemCheck += new ItemCheckEventHandler(this.chklstChargeState_ItemCheck);
                try
                {
                    // The default project always ignores adduct priority. A saved value is passed
                    // to Convert.ToBoolean, and any exception, such as a value other than true or
                    // false, leaves the box unchecked.
                    if (m_bIsDefaultProject == true)
                    {
                        ckIgnoreAdductPriority.Checked = true;
                    }
                    else
                    {
                        m_projectInfo.GetValue("IgnoreAdductPriority");
                        ckIgnoreAdductPriority.Checked = Convert.ToBoolean(m_projectInfo.GetValue("IgnoreAdductPriority").ToString());
                    }
                }
                catch (Exception vException)
                {
                    ckIgnoreAdductPriority.Checked = false;
                }
                chklstNeutralLosses.Items.Clear();
                ExclusionInfo.ExclusionRecord exclusionRecords = new ExclusionInfo.ExclusionRecord();
                // The stored exclusion list holds exclusion IDs. These are matched against each
                // catalogue record's ExclusionID further down.
                string exclusions = m_projectInfo.GetValue("Exclusionlist").ToString(); // NL528
                List<string> lstexclusions = ExtractList(exclusions, ',');
                chklstNeutralLosses.Items.Clear();
                // Every catalogue record is visited. m/z and abundance records fill their text
                // boxes, so a later record of the same type overwrites an earlier one. Records of
                // any other type become neutral-loss items.
                if (m_exclusionInfo.GetFirstRecord(ref exclusionRecords))
                {
                    do
                    {
                        if (exclusionRecords.ExclusionType == ExclusionType.PrecursorIonMz)
                        {
                            txtPrecursorIonMZVals.Text = exclusionRecords.ExclusionMass;
                        }
                        else if (exclusionRecords.ExclusionType == ExclusionType.ProductIonMz)
                        {
                            txtProductIonMZVals.Text = exclusionRecords.ExclusionMass;
                        }
                        else if (exclusionRecords.ExclusionType == ExclusionType.PrecursorIonAbd)
                        {
                            txtPrecursorIonMinAbund.Text = exclusionRecords.ExclusionAbundance.ToString();
                        }
                        else if (exclusionRecords.ExclusionType == ExclusionType.ProductIonAbd)
                        {
                            txtProductIonMinAbund.Text = exclusionRecords.ExclusionAbundance.ToString();
                        }
                        else
                        {
                            chklstNeutralLosses.Items.Add(exclusionRecords.ExclusionName.ToString());
                        }
                        // A record whose ID is in the project's list turns on the control that
                        // matches its type. A neutral loss is found by name, and an index of -1 is
                        // skipped.
                        if (lstexclusions.Contains(exclusionRecords.ExclusionID)) // is in the projectList. so add to the checkbox
                        {
                            if (exclusionRecords.ExclusionType == ExclusionType.NeutralLosses)
                            {
                                var index = chklstNeutralLosses.Items.IndexOf(exclusionRecords.ExclusionName);
                                if (index >= 0)
                                {
                                    chklstNeutralLosses.SetItemChecked(index, true);
                                }
                            }
                            else if (exclusionRecords.ExclusionType == ExclusionType.PrecursorIonMz)
                            {
                                ckPrecursorIonMZVals.Checked = true;
                            }
                            else if (exclusionRecords.ExclusionType == ExclusionType.ProductIonMz)
                            {
                                ckProductIonMZVals.Checked = true;
                            }
                            else if (exclusionRecords.ExclusionType == ExclusionType.PrecursorIonAbd)
                            {
                                ckPrecursorIonMinAbund.Checked = true;
                            }
                            else if (exclusionRecords.ExclusionType == ExclusionType.ProductIonAbd)
                            {
                                ckProductIonMinAbund.Checked = true;
                            }
                        }
                    } while (m_exclusionInfo.GetNextRecord(ref exclusionRecords));
                }
                // The precursor exclusion radio is on if either precursor check was set. Otherwise
                // the matching "do not exclude" radio is selected.
                if (ckPrecursorIonMZVals.Checked || ckPrecursorIonMinAbund.Checked)
                {
                    rdoExcludePrecIon.Checked = true;
                }
                else
                {
                    rdoNotExcludePrecIon.Checked = true;
                }

                // The product exclusion radio is on if a product m/z check, a product abundance
                // check or any checked neutral loss is present.
                if (ckProductIonMZVals.Checked || ckProductIonMinAbund.Checked || (chklstNeutralLosses.CheckedItems.Count > 0))
                {
                    rdoExcludeProdIon.Checked = true;
                }
                else
                {
                    rdoNotExcludeProdIon.Checked = true;
                }
                // For example, a MinLowMassInPercentage value that is not empty selects the
                // percentage radio at first. The stored MinLowMassCutOffChecked value decides the
                // final choice further down.
                string minLowMass = m_projectInfo.GetValue("MinLowMass").ToString();
                string minLowMassInPercentage = m_projectInfo.GetValue("MinLowMassInPercentage").ToString();
                // Read before the radios below are set, because their handler writes it.
                string minLowMassCutOffChecked = m_projectInfo.GetValue("MinLowMassCutOffChecked").ToString();
                txtLowMass.Text = minLowMass;
                txtLowMassInPercentage.Text = minLowMassInPercentage;
                if ((!string.IsNullOrEmpty(txtLowMassInPercentage.Text.Trim())))
                {
                    rdoLowMassInPercentage.Checked = true;
                }
                else
                {
                    rdoLowMass.Checked = true;
                }
                // Both low-mass boxes are passed to ValidateProjectInfo with true after their text
                // is set.
                ValidateProjectInfo(txtLowMass, true);
                ValidateProjectInfo(txtLowMassInPercentage, true);

                // Validates the precursor and product ion selection tabs after their exclusion
                // controls and radios have been set.
                ValidatePrecursorIonSelTab();
                ValidateProductIonSelTab();
                // Peptide mode relabels the name and formula headers of the top band as sequence
                // name and sequence. Every other mode hides the peptide-only charge, ion-name and
                // amino-acid columns in bands 2 and 3.
                if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGrid.DisplayLayout.Bands[0].Columns[OPTCMPINFO_COMPOUND_NAME].Header.Caption = Properties.Resource.HDR_SEQUENCENAME;
                    ultraGrid.DisplayLayout.Bands[0].Columns[OPTCMPINFO_FORMULA].Header.Caption = Properties.Resource.HDR_SEQUENCE;
                }
                //Hide the Columns
                if (OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE)
                {
                    ultraGrid.DisplayLayout.Bands[2].Columns["PrecursorIonCharge"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonName"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["ProductIonCharge"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["AACTerm"].Hidden = true;
                    ultraGrid.DisplayLayout.Bands[3].Columns["AANTerm"].Hidden = true;
                }
                // Online with an instrument model containing 6490, the fragmentor column of band 2
                // is hidden. The fragmentor controls for this case are reset further down.
                if (m_optimatorMode == OPTIMATOR_MODE.ONLINE && m_instrumentModel.Contains("6490"))
                {
                    ultraGrid.DisplayLayout.Bands[2].Columns[OPTCMPINFO_FRAGMENTOR].Hidden = true;
                }
                // Stored flags are compared with true.ToString(), which is "True". For example,
                // "True" gives true, while "true" or an empty value gives false.
                bool bToggle = (true.ToString() == m_projectInfo.GetValue("MultiCompoundMRMChecked").ToString());
                // When the flag is false, grpRunTypes.Enabled is not changed. It is set to true
                // only when the flag is true.
                if (bToggle == false)
                {
                    ckMultiCompoundMRMRun.Checked = false;
                }
                else
                {
                    ckMultiCompoundMRMRun.Checked = true;
                    grpRunTypes.Enabled = true;
                }
                object obj = m_projectInfo.GetValue("RunMRMOption");
                // A stored value of "True" selects MRM and any other non-empty value selects DMRM.
                // A null or empty value falls back to MRM.
                if ((obj != null) && (!string.IsNullOrEmpty(obj.ToString())))
                {
                    bToggle = (true.ToString() == obj.ToString());
                    if (bToggle == true)
                    {
                        rdoMRM.Checked = true;
                        rdoDMRM.Checked = false;
                    }
                    else
                    {
                        rdoMRM.Checked = false;
                        rdoDMRM.Checked = true;
                    }
                }
                else
                {
                    rdoMRM.Checked = true;
                    rdoDMRM.Checked = false;
                }
                // An empty dwell time defaults to 5 in peptide mode and to 20 in the other mode.
                if (!string.IsNullOrEmpty(m_projectInfo.GetValue("OptDwellTime").ToString()))
                {
                    txtDwellTime.Text = m_projectInfo.GetValue("OptDwellTime").ToString();
                }
                else
                {
                    if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                    {
                        txtDwellTime.Text = "5";
                    }
                    else
                    {
                        txtDwellTime.Text = "20";
                    }
                }
                // Restores the compound selection from the stored comma-separated list after the
                // grid has been bound and validated.
                SetSelectedCompoundsFromGrid(m_projectInfo.GetValue("SelectedCompoundList").ToString());
                // The final low-mass radio comes from the value read before the radios were first
                // set. When the two strings match exactly, this replaces the choice made from the
                // text box earlier.
                if (string.Compare((Globals.RDO_MINMASS_INPERCENTAGE).ToString(), minLowMassCutOffChecked) == 0)
                {
                    rdoLowMassInPercentage.Checked = true;
                }
                else
                {
                    rdoLowMass.Checked = true;
                }
                String configKey = null;
                try
                {
                    configKey = m_projectInfo.GetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD).ToString();
                    // A stored value that matches neither constant selects injection only for the
                    // default project in peptide mode, and automatic infusion otherwise. The name
                    // check here ignores case, unlike the earlier one. Any exception leaves the
                    // radios unchanged.
                    if (configKey == SAMPLEINTRODUCTIONMETHOD_MANUALINFUSION)
                    {
                        rdoManualInfusion.Checked = true;
                    }
                    else if (configKey == SAMPLEINTRODUCTIONMETHOD_CHROMATOGRAPHICINJECTION)
                    {
                        rdoInjection.Checked = true;
                    }
                    else if ((string.Compare(m_projectName, "DefaultProject", true) == 0) && (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE))
                    {
                        rdoInjection.Checked = true;
                    }
                    else
                    {
                        rdoAutoInfusion.Checked = true;
                    }
                }
                catch (Exception)
                {
                }
                // Fragmentor and collision-energy ranges, steps and formula values are copied into
                // their boxes as stored. Each related check box is on only when its stored flag is
                // "True".
                txtFragCoarseFrom.Text = m_projectInfo.GetValue("FragmentorFrom").ToString();
                txtFragCoarseTo.Text = m_projectInfo.GetValue("FragmentorTo").ToString();
                if (true.ToString() == m_projectInfo.GetValue("FragmentorFineStepChecked").ToString())
                {
                    ckFragFine.Checked = true;
                }
                else
                {
                    ckFragFine.Checked = false;
                }
                txtFragFineStep.Text = m_projectInfo.GetValue("FragmentorFineStep").ToString();
                txtFixedFrag.Text = m_projectInfo.GetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR).ToString();
                if (true.ToString() == m_projectInfo.GetValue("FixedFragmentorChecked").ToString())
                {
                    ckFixedFragmentor.Checked = true;
                }
                else
                {
                    ckFixedFragmentor.Checked = false;
                }
                if (true.ToString() == m_projectInfo.GetValue("FixedFragmentorOverwriteChecked").ToString())
                {
                    ckOverWriteFrag.Checked = true;
                }
                else
                {
                    ckOverWriteFrag.Checked = false;
                }
                txtCECoarseFrom.Text = m_projectInfo.GetValue("CEFrom").ToString();
                txtCECoarseTo.Text = m_projectInfo.GetValue("CETo").ToString();
                txtCESlope.Text = m_projectInfo.GetValue(XMLNODE_CONFIG_CESLOPE).ToString();
                txtCEIntercept.Text = m_projectInfo.GetValue(XMLNODE_CONFIG_CEINTERCEPT).ToString();
                if (true.ToString() == m_projectInfo.GetValue("CEFormulaChecked").ToString())
                {
                    ckCEUseInitialValue.Checked = true;
                }
                else
                {
                    ckCEUseInitialValue.Checked = false;
                }
                if (true.ToString() == m_projectInfo.GetValue("CEFormulaOverwriteChecked").ToString())
                {
                    ckOverWriteCE.Checked = true;
                }
                else
                {
                    ckOverWriteCE.Checked = false;
                }
                if (true.ToString() == m_projectInfo.GetValue("InstrumentStandByChecked").ToString())
                {
                    ckInstStandBy.Checked = true;
                }
                else
                {
                    ckInstStandBy.Checked = false;
                }
                // Default projects take cell accelerator voltage from the optimizer config (the
                // peptide value in peptide mode). Saved projects leave the box unchanged when the
                // value is null.
                if (m_bIsDefaultProject)
                {
                    if (OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                    {
                        txtCellAccelV.Text = Optimizer.Optimizer.pConfig.cellAccelVoltageForPeptide.ToString();
                    }
                    else
                    {
                        txtCellAccelV.Text = Optimizer.Optimizer.pConfig.cellAccelVoltage.ToString();
                    }
                }
                else
                {
                    // The null check applies only to this key. Every other GetValue result in the
                    // method is converted with ToString directly.
                    if (m_projectInfo.GetValue("FixedCellAcceleratorVoltage") != null) // could be null for project
                    {
                        txtCellAccelV.Text = m_projectInfo.GetValue("FixedCellAcceleratorVoltage").ToString();
                    }
                }
                // An empty stored data file path falls back to m_optimatorDataHome.
                string dataFilePath = m_projectInfo.GetValue("DatafilePath").ToString();
                if (!string.IsNullOrEmpty(dataFilePath))
                {
                    txtDataFile.Text = dataFilePath;
                }
                else
                {
                    txtDataFile.Text = m_optimatorDataHome;
                }
                int transTobeStore = 0;
                string transToStore = m_projectInfo.GetValue("TransitionsTobeStored").ToString();
                // A value that does not parse, such as an empty string or "abc", gives
                // Globals.DEFAULT_TRANSITIONS_TOBE_STORED. The method-creation count below falls
                // back to its own default in the same way.
                if (int.TryParse(transToStore, out transTobeStore))
                {
                    m_TransitionsTobeStore = transTobeStore;
                }
                else
                {
                    m_TransitionsTobeStore = Globals.DEFAULT_TRANSITIONS_TOBE_STORED;
                }
                transToStore = m_projectInfo.GetValue(XMLNODE_CONFIG_TRANSITIONS_FOR_METHOD_CREATION).ToString();
                if (int.TryParse(transToStore, out transTobeStore))
                {
                    m_TransitionsForMethodCreation = transTobeStore;
                }
                else
                {
                    m_TransitionsForMethodCreation = Globals.DEFAULT_TRANSITIONS_FOR_METHODCREATION;
                }

                // Each range, step, CE and cell-voltage box is passed to ValidateProjectInfo with
                // true after the project values are in place.
                ValidateProjectInfo(txtFragCoarseFrom, true);
                ValidateProjectInfo(txtFragCoarseTo, true);
                ValidateProjectInfo(txtFragFineStep, true); // uses isIntegerValid. hence no need to verify the value on close of startup window
                ValidateProjectInfo(txtCECoarseFrom, true);
                ValidateProjectInfo(txtCECoarseTo, true);
                ValidateProjectInfo(txtCESlope, true);
                ValidateProjectInfo(txtCEIntercept, true);
                ValidateProjectInfo(txtCellAccelV, true);

                // Runs after every box has been filled, with the effective project name.
                LoadProjectConfiguration(projectName);

                // The top band's check-box column gets an unchecked header check box through
                // m_checkBoxOnHeader, which is installed as the grid's creation filter.
                UltraGridColumn column = ultraGrid.DisplayLayout.Bands[0].Columns[GRID_FIST_COLUMN_KEY];
                column.CellClickAction = CellClickAction.Edit;
                m_checkBoxOnHeader = new CheckBoxOnHeader();
                m_checkBoxOnHeader.AddCheckBoxToHeader(column.Header, CheckState.Unchecked);
                ultraGrid.CreationFilter = m_checkBoxOnHeader;
                m_projectInfo.EndEdit();
                // For online 6490 instruments the default project always gets the fragmentor range
                // 100 to 200. A saved project gets that range only if either end is empty. In both
                // cases the fine step, the fixed fragmentor and the overwrite check are cleared.
                if (m_optimatorMode == OPTIMATOR_MODE.ONLINE && m_instrumentModel.Contains("6490"))
                {
                    if (m_projectName == "DefaultProject")
                    {
                        txtFragCoarseFrom.Text = "100";
                        txtFragCoarseTo.Text = "200";
                        m_projectInfo.EndEdit();
                    }
                    else if (string.IsNullOrEmpty(txtFragCoarseFrom.Text) || string.IsNullOrEmpty(txtFragCoarseTo.Text))
                    {
                        txtFragCoarseFrom.Text = "100";
                        txtFragCoarseTo.Text = "200";
                    }
                    ckFragFine.Checked = false;
                    ckFixedFragmentor.Checked = false;
                    txtFixedFrag.Text = "";
                    ckOverWriteFrag.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // Only the message is written to the console, and nothing is reported to the
                // caller. Any form state already set by earlier steps stays in place.
                Console.WriteLine("Exception in OptimatorUI.LoadProject(): " + ex.Message);
            }
            finally
            {
                // want to event handler for txtIgnoredExcluded to work fine
                m_bBlockEvent_txtExclusions_TextChanged = false;
                // Re-enables the text-change handlers and marks the project as loaded, whether or
                // not the try block finished.
                m_bRaiseEvent_txtOptimatorSetup_TextChanged = true;
                m_bProjectLoaded = true;
            }
        }
        #endregion
    }
}

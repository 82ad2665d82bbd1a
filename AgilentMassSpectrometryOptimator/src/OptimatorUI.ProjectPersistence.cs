#define OPTIMATOR_LOG_EXTERNAL_SERVICE_ERROR


using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Shared;

using System.Collections;
using Infragistics.Win.UltraWinToolbars;
using System.Data;


namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// This is the main UI holder form
    /// </summary>
    internal partial class OptimatorUI : Form
    {
        /// <summary>
        /// This function validate the value of exclusion setup info text boxs in "UI layer"
        /// and highlight the text box if the value is wrong type.
        /// </summary>
        /// <param name="sender">UltraTextEditor being clicked</param>
        /// <returns></returns>
        private bool ValidateExclusionSetupInfoField(object sender)
        {
            // Only TextBox senders are handled; any other sender, including null, returns false
            // and changes nothing.
            TextBox uicontrol = sender as TextBox;
            if (null == uicontrol)
                return false;

            // Each branch below follows one rule. The field is validated only when its radio
            // button and its check box are both on. When either is off, the box is reset to white
            // and true is returned without storing anything, so text in a disabled field never
            // blocks a save.
            try
            {
                // Precursor m/z list: checked against the ExclusionMass column of the
                // PFExcludePrecursorList record.
                if (uicontrol == txtPrecursorIonMZVals)
                {
                    if (rdoExcludePrecIon.Checked
                        && ckPrecursorIonMZVals.Checked
                        && !m_exclusionInfo.ValidateField(ExclusionType.PrecursorIonMz, "ExclusionMass", uicontrol.Text as string))
                    {
                        //Set error sign symbol
                        uicontrol.BackColor = Globals.COLOR_ERROR;
                        // A failed check leaves the box in the error colour and does not store the
                        // text, so m_exclusionInfo keeps its last accepted value.
                        return false;
                    }
                    else
                    {
                        uicontrol.BackColor = System.Drawing.Color.White;
                        if (rdoExcludePrecIon.Checked && ckPrecursorIonMZVals.Checked)
                        {
                            // The text is pushed into m_exclusionInfo only after it has passed
                            // validation while the field is enabled.
                            m_exclusionInfo.UpdateRecord(ExclusionType.PrecursorIonMz, "ExclusionMass", txtPrecursorIonMZVals.Text);
                        }
                        return true;
                    }

                }
                else if (uicontrol == txtProductIonMZVals)
                {
                    // Product m/z list: the same rule as the precursor list, using
                    // PFExcludeProductList.
                    if (rdoExcludeProdIon.Checked
                        && ckProductIonMZVals.Checked
                        && !m_exclusionInfo.ValidateField(ExclusionType.ProductIonMz, "ExclusionMass", uicontrol.Text as string))
                    {
                        //Set error sign symbol
                        uicontrol.BackColor = Globals.COLOR_ERROR;
                        return false;
                    }
                    else
                    {
                        uicontrol.BackColor = System.Drawing.Color.White;
                        if (rdoExcludeProdIon.Checked && ckProductIonMZVals.Checked)
                        {
                            m_exclusionInfo.UpdateRecord(ExclusionType.ProductIonMz, "ExclusionMass", txtProductIonMZVals.Text);
                        }
                        return true;
                    }
                }
                else if (uicontrol == txtPrecursorIonMinAbund)
                {
                    // Precursor minimum abundance: checked against ExclusionThresholdAbundance of
                    // PFExcludePrecursorAbundance.
                    if (rdoExcludePrecIon.Checked
                        && ckPrecursorIonMinAbund.Checked
                        && !m_exclusionInfo.ValidateField(ExclusionType.PrecursorIonAbd, "ExclusionThresholdAbundance", uicontrol.Text as string))
                    {
                        //Set error sign symbol
                        uicontrol.BackColor = Globals.COLOR_ERROR;
                        return false;
                    }
                    else
                    {
                        uicontrol.BackColor = System.Drawing.Color.White;
                        if (rdoExcludePrecIon.Checked && ckPrecursorIonMinAbund.Checked)
                        {
                            m_exclusionInfo.UpdateRecord(ExclusionType.PrecursorIonAbd, "ExclusionThresholdAbundance", txtPrecursorIonMinAbund.Text);
                        }
                        return true;
                    }
                }
                else if (uicontrol == txtProductIonMinAbund)
                {
                    // Product minimum abundance: checked against ExclusionThresholdAbundance of
                    // PFExcludeProductAbundance.
                    if (rdoExcludeProdIon.Checked
                        && ckProductIonMinAbund.Checked
                        && !m_exclusionInfo.ValidateField(ExclusionType.ProductIonAbd, "ExclusionThresholdAbundance", uicontrol.Text as string))
                    {
                        //Set error sign symbol
                        uicontrol.BackColor = Globals.COLOR_ERROR;
                        return false;
                    }
                    else
                    {
                        uicontrol.BackColor = System.Drawing.Color.White;
                        if (rdoExcludeProdIon.Checked && ckProductIonMinAbund.Checked)
                        {
                            m_exclusionInfo.UpdateRecord(ExclusionType.ProductIonAbd, "ExclusionThresholdAbundance", txtProductIonMinAbund.Text);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.ValidateExclusionSetupInfoField(): " + ex.Message);
            }
            // Reached when the sender is a TextBox other than the four handled ones, or when
            // validation or the update threw. Both cases count as invalid.
            return false;
        }


        /// <summary>
        /// Rewrites every multi-valued cell in bands 0 and 1 by splitting it on ';' and joining it
        /// again. Only cells whose rewritten text differs are changed, and only those rows are
        /// committed.
        /// </summary>
        private void RemovingSpacesFromMultiValuedColumnFields()
        {
            // Grid event handlers are muted while cells are rewritten, so these programmatic edits
            // do not trigger the handlers' own update and validation logic. The flags are restored
            // after the try/catch, so they come back on even when an exception is swallowed.
            m_bRaiseEvent_ultraGridAfterCellUpdate = false;
            m_bRaiseEvent_ultraGrid_BeforeCellUpdate = false;
            m_bBlockEvent_ultraGrid_CellChange = true;

            try
            {
                List<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);
                string sText = string.Empty;
                // Walks rows from last to first so that a row change during Update does not shift
                // the rows still to be visited.
                for (int i = (lstRows.Count - 1); i >= 0; i--)
                {
                    // Only the compound band (0) and method band (1) hold multi-valued columns.
                    // Fragmentor and collision energy rows are skipped.
                    if (lstRows[i].Band.Index == (int)BAND.BAND_0 || lstRows[i].Band.Index == (int)BAND.BAND_1)
                    {
                        bool bUpdate = false;
                        for (int j = (lstRows[i].Cells.Count - 1); j >= 0; j--)
                        {
                            if (m_mapMultiValuedColumns.ContainsKey(lstRows[i].Cells[j].Column.Key))
                            {
                                sText = lstRows[i].Cells[j].Text;
                                if (!string.IsNullOrEmpty(sText))
                                {
                                    List<string> lstTemp = SharedGlobals.SplitString(sText, ';');
                                    sText = SharedGlobals.GetCharSeparatedString(lstTemp, ';');
                                    // Cells that already match their rewritten form are left
                                    // untouched, so unchanged rows are never committed.
                                    if (string.Compare(sText, lstRows[i].Cells[j].Text) != 0)
                                    {
                                        // The second argument false writes the value without going
                                        // through the grid's own edit path.
                                        lstRows[i].Cells[j].SetValue(sText, false);
                                        bUpdate = true;
                                    }
                                }
                            }
                        }
                        if (bUpdate)
                        {
                            // Commits the row once, after all its cells are rewritten, rather than
                            // once per cell.
                            lstRows[i].Update();
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Eat-up any exception. This exception wouldn't impact on default project(*.opj) save operation
            }
            // Re-enables the handlers muted above. This must run on every path, so it sits outside
            // the try.
            m_bRaiseEvent_ultraGridAfterCellUpdate = true;
            m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
            m_bBlockEvent_ultraGrid_CellChange = false;
        }

        #region Save Compound and Adducts and Exclusions and Project to DataBase

        /// <summary>
        /// Save compound records into database(.cpd)
        /// </summary>
        /// <param name="compoundInfo"></param>
        /// <param name="projectName"></param>
        /// <returns></returns>
        private bool SaveCompoundRecordsInDataBase(ref CompoundInfo compoundInfo, string projectName)
        {
            // Stamps every compound row with the project name and then saves the compound store.
            // Returns false when an exception is thrown or when Save fails.
            try
            {

                // The default project is always stored under the fixed name "DefaultProject".
                // DeleteProjects reloads the project by that same name, so the two must stay in
                // step.
                if (m_bIsDefaultProject)
                {
                    //Save projectname as 'DefaultProject' in case of defaultProject(*.opj).
                    projectName = "DefaultProject";
                }
                // BeginInit/EndInit bracket the bulk stamping of rows. Multi-valued cleanup runs
                // inside the bracket, before the data is saved.
                compoundInfo.DataView.BeginInit();
                foreach (DataRowView rowView in compoundInfo.DataView)
                {
                    //Add projectName to each record.
                    //projectname will be used to identify the compunds corresponding to specific project.
                    rowView[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                }
                RemovingSpacesFromMultiValuedColumnFields();
                compoundInfo.DataView.EndInit();
                if (compoundInfo.Save())
                    return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Save Adducts records into data base(.adt)
        /// </summary>
        /// <returns></returns>
        private bool SaveAdductsRecordsInDataBase()
        {
            // Shows its own error box, so callers only need the return value.
            if (false == m_adductInfo.Save())
            {
                MessageBox.Show(Properties.Resource.ERR_SAVECALL_ADDUCT,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save all exclusion info into database(.eto)
        /// </summary>
        /// <returns></returns>
        private bool SaveExclusionsRecordsInDataBase()
        {
            // Copies the enabled exclusion text boxes into m_exclusionInfo once more before
            // saving. This covers values typed without leaving the box, when
            // ValidateExclusionSetupInfoField never ran. A field whose radio button or check box
            // is off is not copied, so its stored value stays as it was.
            try
            {
                if (rdoExcludePrecIon.Checked)
                {
                    if (ckPrecursorIonMZVals.Checked)
                    {
                        m_exclusionInfo.UpdateRecord(ExclusionType.PrecursorIonMz, "ExclusionMass", txtPrecursorIonMZVals.Text);
                    }
                    if (ckPrecursorIonMinAbund.Checked)
                    {
                        m_exclusionInfo.UpdateRecord(ExclusionType.PrecursorIonAbd, "ExclusionThresholdAbundance", txtPrecursorIonMinAbund.Text);
                    }
                }
                if (rdoExcludeProdIon.Checked)
                {
                    if (ckProductIonMZVals.Checked)
                    {
                        m_exclusionInfo.UpdateRecord(ExclusionType.ProductIonMz, "ExclusionMass", txtProductIonMZVals.Text);
                    }
                    if (ckProductIonMinAbund.Checked)
                    {
                        m_exclusionInfo.UpdateRecord(ExclusionType.ProductIonAbd, "ExclusionThresholdAbundance", txtProductIonMinAbund.Text);
                    }
                }

                if (false == m_exclusionInfo.Save())
                {
                    MessageBox.Show(Properties.Resource.ERR_SAVECALLEXCLUSION,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // An exception returns false without a message box, unlike a failed Save.
                return false;
            }
        }

        /// <summary>
        /// Save project setup info record into database(.opj)
        /// </summary>
        /// <returns></returns>
        private bool SaveProject(string projectName)
        {
            // Starts true and is only ever cleared, so one failed part makes the whole result
            // false while the remaining parts still get saved.
            bool bRetVal = true;

            try
            {
                // The default project has no name of its own, so Save is redirected to Save As.
                // The result of that call is returned directly.
                if (m_bIsDefaultProject)
                {
                    //'Save' part in case of *.opj.must be invoked with 'Save As ...' dialog.
                    //In other words, File>Save must be substituted with File>Save As> regarding to 'default project(*.opj).
                    return SaveAsProject();
                }

                //When user forgot to hit enter key to send out any change to BindingSource, 
                //the 'Save' might not store current compound because of this.
                //So we need to commit current row here.
                if (null != ultraGrid.ActiveRow)
                {
                    // Commits the grid's pending edit. Without it, a value typed without pressing
                    // Enter would not reach the data source before saving.
                    ultraGrid.ActiveRow.Update();
                }

                //update ultraGridMultipleMethod information
                if (null != ultraGridMultipleMethod.ActiveRow)
                {
                    ultraGridMultipleMethod.ActiveRow.Update();
                }

                if (ckSummaryView.Checked && m_compoundInfo.IsSummaryViewChanged)
                {
                    // The summary view can hold edits not yet in the compound table. They are
                    // merged back in before the table is saved.
                    RefreshCompoundTable();
                }

                // Validate all fields of all tabs before saving
                if (false == ValidateAllSetupTabs())
                {
                    // Nothing is written when any setup tab is invalid. This check runs before the
                    // project info is filled from the UI.
                    return false;
                }

                // Project info must be filled from the UI before the saves below, because
                // m_projectInfo.Save is called after them.
                SetValueAllToProjectInfo(ref m_projectInfo);

                if (false == SaveCompoundRecordsInDataBase(ref m_compoundInfo, projectName))
                {
                    MessageBox.Show(Properties.Resource.ERR_SAVECALL_COMPOUND,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                    bRetVal = false;
                }

                // Commits pending edits in the summary grid. This step runs whether or not the
                // compound save succeeded.
                ultraGridSummaryView.UpdateData();

                //If SaveCompoundRecordsInDataBase() returns false, bRetVal will be false.
                //Otherwise keep going('false' returned from function SaveAdductsRecordsInDataBase() also 
                //makes bRetVal false and keep going).
                bRetVal &= SaveAdductsRecordsInDataBase();
                // Adducts, exclusions and methods are all attempted even after an earlier failure.
                // Each failure clears bRetVal.
                bRetVal &= SaveExclusionsRecordsInDataBase();
                bRetVal &= m_multipleMethodInfo.Save();

                // The project record is saved after the compound, adduct, exclusion and method
                // stores.
                if (false == m_projectInfo.Save())
                {
                    MessageBox.Show(Properties.Resource.ERR_SAVECALLPROJECT,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Hand);
                    bRetVal = false;
                }

                // Add processing, when saving layout with slave or master tables,
                // they will be expanded, a configuration file will be created and 
                // their column widths wil be saved there
                if (!SaveProjectConfiguration())
                {
                    // A failed layout configuration save only informs the user. It does not change
                    // the return value.
                    MessageBox.Show(Properties.Resource.ERR_CONFIGFILE_SAVE,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.SaveProject(): " + ex.Message);
                bRetVal = false;
            }

            // An exception is logged, and false is returned.
            return bRetVal;
        }

        /// <summary>
        /// This function will be invoked when current project is default project(*.opj)
        /// Save project records into database(.opj)
        /// </summary>
        /// <returns></returns>
        private bool SaveAsProject()       
        {
            // The caller's cursor is captured here and restored in finally, on every path
            // including the early returns.
            Cursor csrCur = Cursor.Current;
            try
            {
                //When user forgot to hit enter key to send out any change to BindingSource, 
                //the 'Save' might not store current compound because of this.
                //So we need to commit current row here.
                if (null != ultraGrid.ActiveRow)
                {
                    ultraGrid.ActiveRow.Update();
                }

                if (null != ultraGridMultipleMethod.ActiveRow)
                {
                    ultraGridMultipleMethod.ActiveRow.Update();
                }

                // Validate all fields of all tabs before saving
                if (false == ValidateAllSetupTabs())
                {
                    // Validation runs before the dialog opens, so the user is never asked for a
                    // name when the data cannot be saved.
                    return false;
                }

                SetValueAllToProjectInfo(ref m_projectInfo);

                using (ProjectDialog dlg = new ProjectDialog(ProjectDialog.DIALOGTYPE.SAVEPROJECT))
                {
                    dlg.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);
                    // A named project can be saved under any name except its own, because both
                    // projects must exist after the operation.
                    if (false == m_bIsDefaultProject)
                    {
                        dlg.SetCurrentProjectName(m_projectName);
                        //we cannot do save-as a project with a name of current project
                        //because we should have both files existing at the end of the operation
                        dlg.ExcludeProject(m_projectName);
                    }

                    if (DialogResult.OK != dlg.ShowDialog())
                        return false;

                    //refreshing OptimatorUI main form fixes B#15441 - Browser should not show before the save project dialog is closed
                    Refresh();

                    // The wait cursor is set only after the dialog closes, so the dialog itself
                    // shows the normal cursor.
                    Cursor.Current = Cursors.WaitCursor;

                    //call funtion 'SaveAsProject' that directly stores data into database.
                    if (SaveAsProject(dlg.ProjectNames[0]))
                    {
                        //This overwrites g_DefaultProjectName with the real name of the project in which it is saved so that 
                        //it is easier to handle the case when the current project should be deleted.
                        //m_bIsDefaultProject is used for that ..
                        m_bIsDefaultProject = false;
                        // The new name becomes current only after the copy succeeded. On failure
                        // the form keeps the old name and the default-project flag.
                        m_projectName = dlg.ProjectNames[0];
                        SetStatusBarPanelText(OptimatorUI.STATUSBAR_PANEL.PROJECTNAME, m_projectName);

                        // Add processing, when saving layout with slave or master tables,
                        // they will be expanded, a configuration file will be created and 
                        // their column widths wil be saved there
                        if (!SaveProjectConfiguration())
                        {
                            // A failed layout configuration save is reported but does not undo the
                            // successful Save As.
                            MessageBox.Show(Properties.Resource.ERR_CONFIGFILE_SAVE,
                                Properties.Resource.MSG_TITLE_OPTIMATOR,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }

                        //We need this call to load data from Optimator and to fix B#15576 - Unable to verify the atual project after Optimator(Save project as->Restart the Optimoator
                        LoadProject(dlg.ProjectNames[0]);
                        
                        // LoadProject runs before returning, so the form now shows the data as
                        // read back from the new project.
                        return true;
                    }

                    // Also reached when SaveAsProject(string) returns false for an empty name or
                    // any store failure.
                    MessageBox.Show(Properties.Resource.ERR_SAVEAS_PROJECT,
                                    Properties.Resource.MSG_TITLE_OPTIMATOR,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    return false;
                }
                
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                Cursor.Current = csrCur;
            }
        }

        /// <summary>
        /// This function stores current data into database(.cpd/.opj/.eto).
        /// In other words, this method mainly makes up of parts of SavesAccordingToDataBase(...) methods.
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        private bool SaveAsProject(string projectName)
        {
            // Copies the whole current project (compounds with their method, fragmentor and
            // collision energy rows, plus methods and the project record) under projectName. An
            // empty name returns false. A name equal to the current one, compared
            // case-insensitively, becomes a plain SaveProject.
            try
            {
                // Cleanup runs before the empty-name check, so the grid cells are rewritten even
                // when the method then returns false.
                RemovingSpacesFromMultiValuedColumnFields();

                if (string.IsNullOrEmpty(projectName))
                {
                    return false;
                }

                ProjectInfo newProjectInfo = null;

                // We don't want to operate myself.
                if (false == string.Equals(projectName, m_projectName, StringComparison.OrdinalIgnoreCase))
                {
                    // An existing project with the target name is deleted with all its compounds
                    // and methods before the copy is made. If the copy then fails, that project is
                    // not restored.
                    newProjectInfo = new ProjectInfo();

                    // If existing project has the name, delete it first.
                    if (ProjectInfo.IsProjectExist(projectName))
                    {
                        List<string> list = new List<string>();
                        list.Add(projectName);
                        DeleteProjects(list);
                    }

                    if (false == newProjectInfo.NewProject(projectName))
                    {
                        return false;
                    }
                }
                else
                {
                    return SaveProject(m_projectName);
                }

                // Maps a lower-cased method name to the method ID used in the copy. Names that
                // differ only in case therefore share one ID. For example, "Pos" and "pos" both
                // map to the same entry.
                Dictionary<string, string> mapOfMethodIdWithMethodName = new Dictionary<string, string>();
                for (int iMethodRow = (ultraGridMultipleMethod.Rows.Count - 1); iMethodRow >= 0; iMethodRow--)
                {
                    string sMethodName = ultraGridMultipleMethod.Rows[iMethodRow].Cells["MethodName"].Text.ToLower();
                    string sRowMethodID = "";
                    if (false == mapOfMethodIdWithMethodName.ContainsKey(sMethodName))
                    {
                        // The default project keeps its existing method IDs. A named project gets
                        // fresh GUIDs, so the copy never shares method IDs with the source
                        // project, which still exists after the copy.
                        if (m_bIsDefaultProject)
                        {
                            sRowMethodID = ultraGridMultipleMethod.Rows[iMethodRow].Cells[OPTCMPINFO_METHODID].Text;
                            mapOfMethodIdWithMethodName.Add(sMethodName, sRowMethodID);
                        }
                        else
                        {
                            mapOfMethodIdWithMethodName.Add(sMethodName, Guid.NewGuid().ToString());
                        }
                    }
                    sRowMethodID = mapOfMethodIdWithMethodName[sMethodName];
                    // Writes the chosen ID back into the method grid, so m_multipleMethodInfo and
                    // GetMethodIDs see the same IDs used below.
                    ultraGridMultipleMethod.Rows[iMethodRow].Cells[OPTCMPINFO_METHODID].Value = sRowMethodID;
                }

                ITallalorDataSourceManager tempTallalorDataSourceManager = new TallalorDataSourceManager();
                CompoundInfo newCompoundInfo = new CompoundInfo(ref m_voyagerAdaptor, ref tempTallalorDataSourceManager);
                //Following function invoke gets empty DataView with no actual data within.
                //Because function 'SaveAsProject' is not like previous ones such as SaveAsShortProject(...), SaveAsStandardProject(...).
                if (false == newCompoundInfo.LoadCompounds())
                {
                    return false;
                }
                DataView tempDataView = newCompoundInfo.DataView;

                //Considering compounds have multiple methods,
                //Mulitple methods and its fragmentor and collision energies also needs to be stored
                //I thought the hierarchical structure of newCompoundInfo.DataView looks like this.
                //No wonder using code to go through each data grid row can't get realtime, accurate UI values.
                //DataView(DataView(BAND_0)-DataView(BAND_1)-DataView(BAND_2)-DataView(BAND_3))
                //Following codes here are intended to give above structure with desired data. 
                DataView methodDataView = tempDataView.Table.ChildRelations[0].ChildTable.DefaultView;                
                // This assumes each table has its first child relation pointing at the next band:
                // compound, then method, then fragmentor, then collision energy.
                DataView fragmentorDataView = methodDataView.Table.ChildRelations[0].ChildTable.DefaultView;                
                DataView collisionEnergyDataView = fragmentorDataView.Table.ChildRelations[0].ChildTable.DefaultView;

                ArrayList alCompoundIDs = new ArrayList();
                string sMethodID = "";

                List<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRows = new List<Infragistics.Win.UltraWinGrid.UltraGridRow>();
                lstRows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);

                BAND curBand = BAND.NONE;
                DataRowView rowViewOld = null;
                DataRowView rowViewNew = null;

                // This relies on GetAllRowsFromAllBands returning each parent before its children.
                // sMethodID is set by the most recent method row (band 1) and then stamped onto
                // the fragmentor and collision energy rows that follow it.
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in lstRows)
                {
                    curBand = (BAND)row.Band.Index;
                    switch (curBand)
                    {
                        case BAND.BAND_0:
                            rowViewNew = tempDataView.AddNew();
                            rowViewOld = (DataRowView)row.ListObject;
                            rowViewNew.BeginEdit();
                            // ItemArray copies every column value. The project name and method ID
                            // are then overwritten so the copy points at the new project.
                            rowViewNew.Row.ItemArray = rowViewOld.Row.ItemArray;
                            rowViewNew[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                            rowViewNew.EndEdit();
                            break;
                        case BAND.BAND_1:
                            rowViewNew = methodDataView.AddNew();
                            rowViewOld = (DataRowView)row.ListObject;
                            rowViewNew.BeginEdit();
                            rowViewNew.Row.ItemArray = rowViewOld.Row.ItemArray;
                            rowViewNew[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;

                            string sMethodName = row.Cells["MethodName"].Text;
                            // A method name not seen in the method grid gets a new GUID and is
                            // added to the map, so later rows with that name reuse it.
                            if (false == mapOfMethodIdWithMethodName.ContainsKey(sMethodName.ToLower()))
                            {
                                sMethodID = Guid.NewGuid().ToString();
                                rowViewNew[OPTCMPINFO_METHODID] = sMethodID;
                                mapOfMethodIdWithMethodName.Add(sMethodName.ToLower(), sMethodID);
                            }
                            else
                            {
                                sMethodID = mapOfMethodIdWithMethodName[sMethodName.ToLower()];
                                rowViewNew[OPTCMPINFO_METHODID] = sMethodID;
                            }
                            rowViewNew.EndEdit();
                            break;
                        case BAND.BAND_2:
                            rowViewNew = fragmentorDataView.AddNew();
                            rowViewOld = (DataRowView)row.ListObject;
                            rowViewNew.BeginEdit();
                            rowViewNew.Row.ItemArray = rowViewOld.Row.ItemArray;
                            rowViewNew[OPTCMPINFO_METHODID] = sMethodID;
                            rowViewNew.EndEdit();
                            break;
                        case BAND.BAND_3:
                            rowViewNew = collisionEnergyDataView.AddNew();
                            rowViewOld = (DataRowView)row.ListObject;
                            rowViewNew.BeginEdit();
                            rowViewNew.Row.ItemArray = rowViewOld.Row.ItemArray;
                            rowViewNew[OPTCMPINFO_METHODID] = sMethodID;
                            rowViewNew.EndEdit();
                            break;
                        default: break;
                    }
                }

                //Let data source bind with its source in case of save without loading project after setup the multiple methods.
                collisionEnergyDataView.EndInit();
                fragmentorDataView.EndInit();
                methodDataView.EndInit();
                tempDataView.EndInit();

                // If the compound save fails, the new project record created above is left in
                // place without compounds.
                if (false == newCompoundInfo.Save())
                {
                    return false;
                }

                //Saving Adducts info. into database(.adt).
                //Save adducts table content
                //This is just Copy(Default project file) to-be project file thing.
                m_filterClause.ClearFilter();
                // The filter asks for method ID equal to an empty string, so the load is meant to
                // bring back an empty method table to append copies into. "''" is the quoted empty
                // literal.
                m_filterClause.AddFilter(OPTCMPINFO_METHODID, OperatorType.Equal, "''", ClauseCombinationOperator.NONE);

                {
                    MultipleMethodInfo tmpMultipleMethodInfo = new MultipleMethodInfo(ref m_voyagerAdaptor, ref tempTallalorDataSourceManager);
                    if (tmpMultipleMethodInfo.LoadMethodTable(m_filterClause, projectName))
                    {
                        object oFragmentorFrom = m_projectInfo.GetValue("FragmentorFrom");
                        object oFragmentorTo = m_projectInfo.GetValue("FragmentorTo");
                        object oFragmentorStep = m_projectInfo.GetValue("FragmentorStep");
                        object oCEFrom = m_projectInfo.GetValue("CEFrom");
                        object oCETo = m_projectInfo.GetValue("CETo");
                        object oCEStep = m_projectInfo.GetValue("CEStep");

                        foreach (DataRowView defaultRowView in m_multipleMethodInfo.DataView)
                        {
                            // Each method row of the current project is copied with its method ID
                            // taken from the same map, so the methods line up with the compound
                            // rows saved above.
                            rowViewNew = tmpMultipleMethodInfo.DataView.AddNew();
                            rowViewNew.Row.ItemArray = defaultRowView.Row.ItemArray;

                            string sMethodName = defaultRowView["MethodName"].ToString();
                            if (false == mapOfMethodIdWithMethodName.ContainsKey(sMethodName.ToLower()))
                            {
                                sMethodID = Guid.NewGuid().ToString();
                                rowViewNew[OPTCMPINFO_METHODID] = sMethodID;
                                mapOfMethodIdWithMethodName.Add(sMethodName.ToLower(), sMethodID);
                            }
                            else
                            {
                                rowViewNew[OPTCMPINFO_METHODID] = mapOfMethodIdWithMethodName[sMethodName.ToLower()];
                            }
                            rowViewNew[STATUSBAR_PANEL_PROJECTNAME_KEY] = projectName;
                            rowViewNew.EndEdit();
                        }
                        // The result of this Save is not checked, so a failure here does not stop
                        // the project record from being saved.
                        tmpMultipleMethodInfo.Save();
                    }

                    SaveAdductsRecordsInDataBase();
                    SaveExclusionsRecordsInDataBase();
                }

                // memo : #14270
                {
                    // Remembers the flag so it can be put back if the project record save fails.
                    bool bIsDefaultProject = m_bIsDefaultProject;
                    SaveAdductsRecordsInDataBase();
                    SaveExclusionsRecordsInDataBase();
                    SetValueAllToProjectInfo(ref newProjectInfo);

                    //Currently project methods exists in memory(field of class OptimatorUI) only.
                    //In order to save the current project methods, we need to update it in memory first before saving the project.
                    newProjectInfo.SetValue("MethodList", GetMethodIDs());

                    ArrayList listFields = m_projectInfo.InvalidFields;
                    if (listFields.Count == 0)
                    {
                        listFields = newProjectInfo.InvalidFields;
                    }

                    if (newProjectInfo.Save())
                    {
                        // From here on the form is treated as a named project. SaveAsProject()
                        // then sets the name and reloads.
                        m_bIsDefaultProject = false;
                        return true;
                    }
                    else
                    {
                        if (bIsDefaultProject)
                        {
                            m_bIsDefaultProject = true;
                        }
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Escapes single quotes of a value that is placed between quotes in a filter clause
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeFilterValue(string value)
        {
            // A null value is returned as null. Otherwise each quote is doubled, for example
            // O'Brien becomes O''Brien, so the value stays inside its quotes in the filter text.
            return (null == value) ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Delete the specific project
        /// </summary>
        /// <param name="projectList"></param>
        /// <returns></returns>
        private bool DeleteProjects(List<string> projectList)
        {
            //memo : #11618
            Cursor csrCursor = Cursor.Current;
            // The wait cursor is shown for the whole batch and the caller's cursor is restored in
            // finally.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // A null or empty list returns false without touching anything.
                if (null == projectList || (0 >= projectList.Count))
                {
                    return false;
                }

                bool bDeleteCurrentProject = false;
                ITallalorFilterClause tempFilterClause = new TallalorFilterClause();
                foreach (string prj in projectList)
                {
                    // Deleting the open named project is only noted here. The form switches to the
                    // default project after the loop, once every deletion is done.
                    if (false == m_bIsDefaultProject && prj == m_projectName)
                    {
                        bDeleteCurrentProject = true;
                    }

                    ProjectInfo projectInfo = new ProjectInfo();
                    projectInfo.LoadProject(prj);
                    // CompoundList and MethodList hold comma-separated IDs. For example, a, b
                    // becomes ('a','b') in the IN clause built below.
                    string sCompoundIDs = projectInfo.GetValue("CompoundList").ToString();

                    tempFilterClause.ClearFilter();

                    List<string> compoundIDList = ExtractList(sCompoundIDs, ',');
                    string compoundIds = "";
                    if (compoundIDList.Count > 0)
                    {
                        foreach (string compId in compoundIDList)
                        {
                            compoundIds += "'" + EscapeFilterValue(compId) + "',";
                        }
                        compoundIds = compoundIds.TrimEnd(new char[] { ',' });
                        compoundIds = "(" + compoundIds + ")";
                    }
                    else
                    {
                        //just to avoid an empty where clause
                        compoundIds = "('')";
                    }

                    string sMethodIDs = projectInfo.GetValue("MethodList").ToString();
                    List<string> methodIDList = ExtractList(sMethodIDs, ',');
                    string methodIds = "";
                    if (methodIDList.Count > 0)
                    {
                        foreach (string methodId in methodIDList)
                        {
                            methodIds += "'" + EscapeFilterValue(methodId) + "',";
                        }
                        methodIds = methodIds.TrimEnd(new char[] { ',' });
                        methodIds = "(" + methodIds + ")";
                    }
                    else
                    {
                        //just to avoid an empty where clause
                        methodIds = "('')";
                    }

                    tempFilterClause.ClearFilter();
                    // Compound rows are selected when the compound ID OR the method ID is in the
                    // list, AND the row carries the project name, so another project holding the
                    // same compound keeps its rows.
                    tempFilterClause.AddFilter(OPTCMPINFO_COMPOUNDID, OperatorType.IS_IN, compoundIds, ClauseCombinationOperator.NONE);
                    tempFilterClause.AddFilter(OPTCMPINFO_METHODID, OperatorType.IS_IN, methodIds, ClauseCombinationOperator.OR);
                    tempFilterClause.AddFilter(STATUSBAR_PANEL_PROJECTNAME_KEY, OperatorType.Equal, "'" + EscapeFilterValue(prj) + "'", ClauseCombinationOperator.AND);
                    ITallalorDataSourceManager tempTallalorDataSourceManager = new TallalorDataSourceManager();
                    CompoundInfo tempCompoundInfo = new CompoundInfo(ref m_voyagerAdaptor, ref tempTallalorDataSourceManager);
                    tempCompoundInfo.LoadCompounds(tempFilterClause);

                    tempFilterClause.ClearFilter();
                    tempFilterClause.AddFilter(OPTCMPINFO_METHODID, OperatorType.IS_IN, methodIds, ClauseCombinationOperator.NONE);

                    MultipleMethodInfo tempMultipleMethodInfo = new MultipleMethodInfo(ref m_voyagerAdaptor, ref tempTallalorDataSourceManager);
                    tempMultipleMethodInfo.LoadMethodTable(tempFilterClause, prj);

                    #region Delete Compounds

                    // The rows are deleted through a hidden grid bound to the loaded view, so rows
                    // in every band are reached. Iterating from last to first keeps the indexes
                    // valid while rows are removed.
                    ultraGridExportToExcel.DataSource = tempCompoundInfo.DataView;
                    List<Infragistics.Win.UltraWinGrid.UltraGridRow> lstRows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGridExportToExcel);
                    for (int i = (lstRows.Count - 1); i >= 0; i--)
                    {
                        // false deletes without the grid's confirmation prompt.
                        lstRows[i].Delete(false);
                    }
                    tempCompoundInfo.Save();
                    #endregion

                    #region Delete Methods

                    // Deletes method rows from the end so the remaining indexes do not shift.
                    for (int i = tempMultipleMethodInfo.DataView.Count - 1; i >= 0; i--)
                    {
                        tempMultipleMethodInfo.DataView.Delete(i);
                    }
                    tempMultipleMethodInfo.Save();
                    #endregion

                    // The record is saved, marked deleted, and saved again. The return values are
                    // not checked, so the method returns true unless an exception is thrown.
                    projectInfo.Save();
                    projectInfo.DeleteCurrentProject();
                    projectInfo.Save();

                    //Following lines are just for cleanup
                    //In case of user deleting the project in which any single configuration was not done at all.
                    DeleteProjectConfiguration(prj);
                }

                if (bDeleteCurrentProject)
                {
                    // Runs once, after every listed project is gone, so the form never shows a
                    // deleted project.
                    LoadProject("DefaultProject");
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            finally
            {
                Cursor.Current = csrCursor;
            }
        }
        #endregion


    }
}

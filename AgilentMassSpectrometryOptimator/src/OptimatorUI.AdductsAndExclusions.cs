/*
 * Builds the comma-separated ID strings that describe the form's current selections: distinct
 * method IDs from the multiple-method grid, charge states, adducts with an inline unchecked
 * marker, and checked exclusions. It also adds, deletes and reorders adducts and exclusions in the
 * checked list boxes, working through the m_adductInfo and m_exclusionInfo objects. Before
 * deleting an adduct or exclusion, it loads every stored project through ProjectInfo and scans
 * each project's saved list. It refuses the deletion when any project other than m_projectName
 * refers to the ID. Most methods catch every exception and fall back to an empty string, false or
 * no action. AutoChangeAllCompoundField writes one value into every grid row of a compound and
 * clears the m_bRaiseEvent_ultraGridAfterCellUpdate flag while it does so.
 */
#region "Using Directives"

using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Text;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Excel;

using System.Drawing.Drawing2D;


using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.DataAccessManager;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using System.Security.Principal;

#endregion

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        #region "UI Methods"

        #region "Private Utility functions"
        /// <summary>
        /// method : GetMethodIDs
        /// </summary>
        string GetMethodIDs()
        {
            // Any exception while reading the grid, such as a null cell value reaching ToString,
            // is written to the console, and the method returns an empty string rather than a
            // partial list.
            try
            {
                // The ArrayList acts as an ordered set: IDs keep their first-seen order and
                // repeats are dropped by exact string comparison. For example, rows with method
                // IDs 3, 5, 3 give "3,5".
                ArrayList dupCmpCheckerList = new ArrayList();
                StringBuilder methodIDs = new StringBuilder();
                string tempText = "";

                int rows = this.ultraGridMultipleMethod.Rows.Count;

                for (int rowIndex = 0; rowIndex < rows; rowIndex++)
                {
                    tempText = this.ultraGridMultipleMethod.Rows[rowIndex].Cells[OPTCMPINFO_METHODID].Value.ToString();
                    if (!dupCmpCheckerList.Contains(tempText))
                    {
                        dupCmpCheckerList.Add(tempText);
                    }
                }
                foreach (string item in dupCmpCheckerList)
                {
                    // Each ID is followed by a separator, and the trailing one is trimmed
                    // afterwards. With no rows the result is an empty string.
                    methodIDs.Append(item + Globals.GUI_COMMASEPERATOR);
                }
                methodIDs = new StringBuilder(methodIDs.ToString().TrimEnd(Globals.GUI_COMMASEPERATOR));
                return (methodIDs.ToString());
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetCompoundIDs(): " + e.Message);
            }
            return "";
        }

        /// <summary>
        /// method : GetChargeStateList
        /// </summary>
        string GetChargeStateList(bool bOnlySelected)
        {
            try
            {
                StringBuilder chargeList = new StringBuilder();
                int itemCount = this.chklstChargeState.Items.Count;
                for (int index = 0; index < itemCount; index++)
                {
                    // When bOnlySelected is false, every item is included whatever its check
                    // state. For example, with items 1, 2, 3 and only 2 checked, true gives "2"
                    // and false gives "1,2,3".
                    if (!bOnlySelected || this.chklstChargeState.GetItemChecked(index))
                    {
                        chargeList.Append(this.chklstChargeState.Items[index].ToString() + Globals.GUI_COMMASEPERATOR);
                    }
                }
                chargeList = new StringBuilder(chargeList.ToString().TrimEnd(Globals.GUI_COMMASEPERATOR));
                return (chargeList.ToString());
            }
            catch (System.Exception)
            {
                // Any failure yields an empty string, with nothing logged.
                return "";
            }
        }

        /// <summary>
        /// method : GetAdductIDs
        /// </summary>
        string GetAdductIDs()
        {
            // The builder lives outside the try, so an exception part-way returns whatever had
            // been appended up to then, without the final trim.
            StringBuilder adductIDs = new StringBuilder();
            try
            {
                string tempText = "";
                int itemCount = this.chklstPositiveIons.Items.Count;
                for (int index = 0; index < itemCount; index++)
                {
                    // The displayed text is mapped back to the stored adduct ID by name and
                    // polarity. Items with no ID are left out entirely, so they appear neither as
                    // checked nor as unchecked.
                    tempText = this.m_adductInfo.GetAdductID(this.chklstPositiveIons.Items[index].ToString(), IonPolarity.Positive);
                    if (!String.IsNullOrEmpty(tempText))
                    {
                        if (!this.chklstPositiveIons.GetItemChecked(index))
                        {
                            // Unchecked adducts stay in the string with "?false?" after the ID, so
                            // the string records the whole list in order plus each check state.
                            // For example, positive IDs 1 (checked) and 2 (unchecked), then
                            // negative ID 7 (checked), give "1,2?false?,7".
                            adductIDs.Append(tempText + "?false?" + Globals.GUI_COMMASEPERATOR);
                        }
                        else
                        {
                            adductIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                        }
                    }
                }
                // Negative adducts follow the positive ones and are encoded the same way.
                itemCount = this.chklstNegativeIons.Items.Count;

                for (int index = 0; index < itemCount; index++)
                {
                    tempText = this.m_adductInfo.GetAdductID(this.chklstNegativeIons.Items[index].ToString(), IonPolarity.Negative);
                    if (!String.IsNullOrEmpty(tempText))
                    {
                        if (!this.chklstNegativeIons.GetItemChecked(index))
                        {
                            adductIDs.Append(tempText + "?false?" + Globals.GUI_COMMASEPERATOR);
                        }
                        else
                        {
                            adductIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                        }
                    }
                }
                adductIDs = new StringBuilder(adductIDs.ToString().TrimEnd(Globals.GUI_COMMASEPERATOR));
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetAdductIDs(): " + e.Message);
            }
            return (adductIDs.ToString());
        }

        /// <summary>
        /// method : GetExclusionIDs
        /// </summary>
        string GetExclusionIDs()
        {
            StringBuilder exclusionIDs = new StringBuilder();
            try
            {
                string tempText = "";
                // Only checked neutral losses are included; unchecked ones are omitted rather than
                // tagged as adducts are. Each item is cast to string by the foreach.
                foreach (string item in this.chklstNeutralLosses.CheckedItems)
                {
                    tempText = this.m_exclusionInfo.GetExclusionID(ExclusionType.NeutralLosses, item);
                    // IDs that are empty or whitespace are skipped.
                    if (!string.IsNullOrEmpty(tempText.Trim()))
                    {
                        exclusionIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                    }
                }

                // Precursor-ion exclusions count only while the exclude-precursor option is
                // checked. Each sub-option adds the single ID stored for its type, looked up with
                // an empty name and appended without an empty check.
                if (this.rdoExcludePrecIon.Checked)
                {
                    if (this.ckPrecursorIonMZVals.Checked)
                    {
                        tempText = this.m_exclusionInfo.GetExclusionID(ExclusionType.PrecursorIonMz, "");
                        exclusionIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                    }
                    if (this.ckPrecursorIonMinAbund.Checked)
                    {
                        tempText = this.m_exclusionInfo.GetExclusionID(ExclusionType.PrecursorIonAbd, "");
                        exclusionIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                    }
                }

                // The product-ion block is tested separately from the precursor block, so both can
                // contribute if both options read as checked.
                if (this.rdoExcludeProdIon.Checked)
                {
                    if (this.ckProductIonMZVals.Checked)
                    {
                        tempText = this.m_exclusionInfo.GetExclusionID(ExclusionType.ProductIonMz, "");
                        exclusionIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                    }
                    if (this.ckProductIonMinAbund.Checked)
                    {
                        tempText = this.m_exclusionInfo.GetExclusionID(ExclusionType.ProductIonAbd, "");
                        exclusionIDs.Append(tempText + Globals.GUI_COMMASEPERATOR);
                    }
                }

                exclusionIDs = new StringBuilder(exclusionIDs.ToString().TrimEnd(Globals.GUI_COMMASEPERATOR));
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetExclusionIDs(): " + e.Message);
            }
            return (exclusionIDs.ToString());
        }

        /// <summary>
        /// method : AddAdduct
        /// </summary>
        bool AddAdduct(string adductName, IonPolarity polarity, ref CheckedListBox listBox, ref TextBox textBox)
        {
            try
            {
                // A null name throws on Trim, and the catch turns that into false.
                adductName = adductName.Trim();
                if (string.IsNullOrEmpty(adductName) || listBox == null || textBox == null)
                {
                    return false;
                }

                int index = -1;
                AdductInfo.AdductRecord record;
                // For an adduct that already exists, no new record is created and the name from
                // the stored record is listed rather than the typed text. If that name is already
                // in the list, nothing changes and the text box keeps its text, yet the method
                // still returns true.
                if (this.m_adductInfo.IsAdductExist(adductName, polarity))
                {
                    record = new AdductInfo.AdductRecord();
                    this.m_adductInfo.GetRecord(adductName, polarity, ref record);
                    if (!listBox.Items.Contains(record.adductName))
                    {
                        index = listBox.Items.Add(record.adductName);
                        if (index >= 0)
                        {
                            // The text box is cleared and the new item selected only when Add
                            // returns a valid index.
                            textBox.Text = "";
                            listBox.SetSelected(index, true);
                        }
                    }
                }
                else if (AdductInfo.STATUS_ADD_ADDUCT.SUCCESS == this.m_adductInfo.AddNewRecord(adductName, polarity))
                {
                    index = listBox.Items.Add(adductName);
                    if (index >= 0)
                    {
                        textBox.Text = "";
                        listBox.SetSelected(index, true);
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// method : DeleteAdduct
        /// </summary>
        void DeleteAdduct(IonPolarity polarity, ref CheckedListBox chklstBox)
        {
            try
            {
                if (chklstBox == null)
                {
                    return;
                }
                string str = "";
                // firstAttempt is a local that starts true on every call, so the default-adduct
                // message appears each time DEFAULT_ADDUCT is returned.
                bool firstAttempt = true;
                int selIndex = chklstBox.SelectedIndex;
                // With no selected item there is nothing to delete, and no prompt is shown.
                if (selIndex < 0)
                {
                    return;
                }
                str = (string)chklstBox.Items[selIndex];
                string strConfirmation = "";
                // The prompt text depends on polarity; any other polarity value leaves it empty.
                if (polarity == IonPolarity.Positive)
                {
                    strConfirmation = Resource.MSG_ADDUCT_POS_DEL_YESNO;
                }
                if (polarity == IonPolarity.Negative)
                {
                    strConfirmation = Resource.MSG_ADDUCT_NEG_DEL_YESNO;
                }
                // The default button is No, so pressing Enter cancels the deletion.
                if (DialogResult.No == MessageBox.Show(strConfirmation, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    return;
                }
                string adductId = this.m_adductInfo.GetAdductID(str, polarity);
                ArrayList projectName = OptimatorUI.GetListOfProjectNameHavingAdduct(adductId);

                // Deletion is blocked when two or more projects use the adduct, or when exactly
                // one project does and it is not the current one. For example, use by only the
                // current project is allowed; use by the current project and one other gives Count
                // 2 and is blocked; no use at all is allowed.
                if (projectName.Count > 1 || (projectName.Count == 1 && !projectName.Contains(this.m_projectName)))
                {
                    MessageBox.Show(Resource.MSG_ADDUCT_USED, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // The stored record is deleted first, and the list item is removed only on
                // SUCCESS, so a refused deletion leaves the list as it was. Statuses other than
                // SUCCESS and DEFAULT_ADDUCT show no message.
                AdductInfo.STATUS_DELETE_ADDUCT deleteStatus = this.m_adductInfo.DeleteRecord(str, polarity);
                if (deleteStatus == AdductInfo.STATUS_DELETE_ADDUCT.SUCCESS)
                {
                    chklstBox.Items.RemoveAt(selIndex);
                }
                else if (firstAttempt && deleteStatus == AdductInfo.STATUS_DELETE_ADDUCT.DEFAULT_ADDUCT)
                {
                    firstAttempt = false;
                    MessageBox.Show(Resource.MSG_ADDUCT_DEFAULT_REC, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.DeleteAdduct(): " + e.Message);
            }
        }

        /// <summary>
        /// method : ValidateAdductField
        /// </summary>
        void ValidateAdductField(string adductName, IonPolarity adductType, ref TextBox textBox, ref CheckedListBox listBox, ref Button addAdductButton)
        {
            try
            {
                if (adductName == null || textBox == null || listBox == null)
                {
                    return;
                }

                bool bIsAdductValid = true;
                // bIsAdductValid starts true, so after this line it simply holds the
                // ValidateAdduct result, which the duplicate scan below can then only turn false.
                bIsAdductValid &= m_adductInfo.ValidateAdduct(adductName, adductType);
                int count = listBox.Items.Count;

                for (int index = 0; index < count; index++)
                {
                    // The duplicate check uses the text box contents, trimmed and compared
                    // case-insensitively, not the adductName argument. For example, typing "M+Na"
                    // while "m+na " is listed marks the entry invalid.
                    if (string.Compare(textBox.Text.Trim(), listBox.Items[index].ToString().Trim(), true) == 0)
                    {
                        bIsAdductValid = false;
                        break;
                    }
                }

                if (!bIsAdductValid)
                {
                    // An empty name disables the add button but keeps a white background, so a
                    // blank box is not shown as an error.
                    if (string.IsNullOrEmpty(adductName))
                    {
                        textBox.BackColor = Color.White;
                    }
                    else
                    {
                        textBox.BackColor = Globals.COLOR_ERROR;
                    }
                    addAdductButton.Enabled = false;
                }
                else
                {
                    addAdductButton.Enabled = true;
                    textBox.BackColor = Color.White;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// method : MoveListBoxItems
        /// </summary>
        static void MoveListBoxItems(ref CheckedListBox listBox, string direction)
        {
            // The direction is compared case-insensitively against "UP" and "DOWN". Any other
            // value moves nothing, but the update and Tag handling below still run.
            if (listBox == null || direction == null)
            {
                return;
            }

            int selIndex = listBox.SelectedIndex;
            if (selIndex < 0)
            {
                return;
            }

            listBox.BeginUpdate();
            Object selItem = listBox.SelectedItem;
            // The check state is read before RemoveAt, because removing the item loses it; it is
            // reapplied at the new position.
            bool bSelItemState = listBox.GetItemChecked(selIndex);
            // Tag holds false for the whole move and null afterwards. Anything reading Tag during
            // the events raised by the remove, insert and re-check sees false only while a move is
            // under way.
            listBox.Tag = false;

            // The first item cannot move up and the last cannot move down. For example, with three
            // items and index 2 selected, DOWN tests 2 < 2 and does nothing.
            if (string.Compare(direction, "UP", true) == 0 && selIndex > 0)
            {
                listBox.Items.RemoveAt(selIndex);
                listBox.Items.Insert(selIndex - 1, selItem);
                listBox.SetItemChecked(selIndex - 1, bSelItemState);
                // The selection follows the moved item, so repeated clicks keep moving the same
                // entry.
                listBox.SelectedIndex = selIndex - 1;
            }

            if (string.Compare(direction, "DOWN", true) == 0 && selIndex < (listBox.Items.Count - 1))
            {
                listBox.Items.RemoveAt(selIndex);
                listBox.Items.Insert(selIndex + 1, selItem);
                listBox.SetItemChecked(selIndex + 1, bSelItemState);
                listBox.SelectedIndex = selIndex + 1;
            }

            listBox.EndUpdate();
            listBox.Tag = null;
        }
        
        /// <summary>
        /// method : DeleteExclusion
        /// </summary>
        bool DeleteExclusion(string exclusionName)
        {
            try
            {
                if (string.IsNullOrEmpty(exclusionName))
                {
                    return false;
                }
                // Only neutral-loss exclusions are looked up by name here.
                string exclusionId = this.m_exclusionInfo.GetExclusionID(ExclusionType.NeutralLosses, exclusionName);
                ArrayList projectName = OptimatorUI.GetListOfProjectNameHavingExclusion(exclusionId);

                // This uses the same usage rule as DeleteAdduct: blocked if two or more projects
                // use the exclusion, or one project that is not the current one.
                if (projectName.Count > 1 || (projectName.Count == 1 && !projectName.Contains(this.m_projectName)))
                {
                    MessageBox.Show(Resource.MSG_EXCLUSION_USED, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                // Only the stored record is removed here. The caller decides from the return value
                // whether to change the list box.
                if (this.m_exclusionInfo.DeleteRecord(exclusionName))
                {
                    return true;
                }
                MessageBox.Show(Resource.MSG_EXLUSION_CANT_DEL, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.DeleteExclusion(): " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// method : GetListOfProjectNameHavingAdduct
        /// used in : DeleteAdduct()
        /// </summary>
        static ArrayList GetListOfProjectNameHavingAdduct(string adductID)
        {
            List<string> projectList = new List<string>();
            ArrayList alProjects = new ArrayList();
            try
            {
                // Each project is loaded by name into one reused ProjectInfo, and projects that
                // fail to load are skipped. A project that uses the adduct but cannot be loaded
                // does not block deletion.
                projectList = ProjectInfo.GetProjectList();

                ProjectInfo projInfo = new ProjectInfo();
                string adductListString = "";
                List<string> arrAdducts;

                foreach (string projectName in projectList)
                {
                    if (projInfo.LoadProject(projectName))
                    {
                        adductListString = "";
                        // The AdductList value is split on the comma separator and matched
                        // exactly. The "?false?" tag is removed first, so unchecked entries still match.
                        adductListString = projInfo.GetValue("AdductList").ToString().Replace("?false?", "");
                        arrAdducts = OptimatorUI.ExtractList(adductListString, Globals.GUI_COMMASEPERATOR);

                        if (arrAdducts.Contains(adductID))
                        {
                            alProjects.Add(projectName);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetListOfProjectNameHavingAdduct(): " + e.Message);
            }
            return alProjects;
        }

        /// <summary>
        /// method : GetListOfProjectNameHavingExclusion
        /// used in : DeleteExclusion()
        /// </summary>
        static ArrayList GetListOfProjectNameHavingExclusion(string exclusionID)
        {
            List<string> projectList = new List<string>();
            ArrayList alProjects = new ArrayList();
            try
            {
                projectList = ProjectInfo.GetProjectList();

                ProjectInfo projInfo = new ProjectInfo();
                string exclusionListString = "";
                List<string> arrExclusions;

                foreach (string projectName in projectList)
                {
                    if (projInfo.LoadProject(projectName))
                    {
                        exclusionListString = "";
                        // No "?false?" tag is stripped here, which matches GetExclusionIDs, since
                        // that method writes only checked exclusions with no tag.
                        exclusionListString = projInfo.GetValue("Exclusionlist").ToString();
                        arrExclusions = OptimatorUI.ExtractList(exclusionListString, Globals.GUI_COMMASEPERATOR);

                        // Matching is exact and case-sensitive against the ID returned by
                        // m_exclusionInfo.
                        if (arrExclusions.Contains(exclusionID))
                        {
                            alProjects.Add(projectName);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetListOfProjectNameHavingExclusion(): " + e.Message);
            }
            return alProjects;
        }

        /// <summary>
        /// method : GetProjectList of a particular type
        /// </summary>
        static List<string> GetProjectList(OPTIMIZER_APPMODE projectType)
        {
            try
            {
                List<string> lstProjectsList = new List<string>();

                // Projects are read from the first table of the "Project" data set supplied by the
                // data access manager.
                IDataAccess accessInstance = TallalorDataAccessManager.Instance().GetDataAccess("Project");
                DataTable dtProject = accessInstance.GetDataSet().Tables[0];
                DataRow[] drProjectList;
                // Peptide mode selects only rows typed 'Peptide'. Every other mode selects rows
                // typed 'None' or with no type.
                if (projectType == OPTIMIZER_APPMODE.PEPTIDE)
                {
                    drProjectList = dtProject.Select("ProjectType = 'Peptide'");
                }
                else
                    drProjectList = dtProject.Select("ProjectType = 'None' OR ProjectType is null");
                // The reverse loop order has no effect on the result, because the list is sorted
                // before it is returned.
                for (int i = drProjectList.Length - 1; i >= 0; i--)
                {
                    lstProjectsList.Add(drProjectList[i][STATUSBAR_PANEL_PROJECTNAME_KEY].ToString());
                }
                // hardcode to keep Default Project in the list
                lstProjectsList.Add("DefaultProject");

                // DefaultProject is added in every mode before sorting. If the table also holds a
                // row with that name, it appears twice.
                lstProjectsList.Sort();
                return lstProjectsList;
            }
            catch (System.Exception e)
            {
                Console.WriteLine("Exception in ProjectInfo.GetProjectList(): " + e.Message);
                // Unlike the other helpers, failure here returns null rather than an empty list,
                // so callers must handle null.
                return null;
            }
        }

        /// <summary>
        /// method : EnableDisableButtons
        /// </summary>
        static void EnableDisableButtons(ref CheckedListBox listBox, ref Button removeButton)
        {
            // This overload only enables the remove button, and does so for any selection.
            if (listBox.SelectedIndex >= 0)
            {
                removeButton.Enabled = true;
            }
            else
            {
                removeButton.Enabled = false;
            }
        }

        /// <summary>
        /// method : EnableDisableButtons
        /// </summary>
        void EnableDisableButtons(ref CheckedListBox listBox, ref Button removeButton, ref Button upButton, ref Button downButton)
        {
            if (listBox.SelectedIndex >= 0)
            {
                bool bDefaultAdduct = false;
                // Reference comparison identifies which list box was passed. Default adducts and
                // default charge states cannot be removed, so their selection keeps the remove
                // button disabled.
                if (listBox == this.chklstPositiveIons)
                {
                    bDefaultAdduct = this.m_adductInfo.IsDefaultAdduct(listBox.Items[listBox.SelectedIndex].ToString(), IonPolarity.Positive);
                }
                else if (listBox == this.chklstNegativeIons)
                {
                    bDefaultAdduct = m_adductInfo.IsDefaultAdduct(listBox.Items[listBox.SelectedIndex].ToString(), IonPolarity.Negative);
                }
                else if (listBox == this.chklstChargeState)
                {
                    // The charge-state test reads chklstChargeState.SelectedItem directly rather
                    // than going through the listBox parameter.
                    bDefaultAdduct = this.m_arrDefaultChargeStates.Contains(chklstChargeState.SelectedItem.ToString());
                }
                if (!bDefaultAdduct)
                {
                    removeButton.Enabled = true;
                }
                else
                {
                    removeButton.Enabled = false;
                }
                // Up and down are enabled whenever there are at least two items, even when the
                // selection sits at an edge; MoveListBoxItems ignores moves past either end.
                if (listBox.Items.Count > 1)
                {
                    upButton.Enabled = true;
                    downButton.Enabled = true;
                }
                else
                {
                    upButton.Enabled = false;
                    downButton.Enabled = false;
                }
            }
            else
            {
                removeButton.Enabled = false;
                upButton.Enabled = false;
                downButton.Enabled = false;
            }
        }
        #endregion

        #region "Charge State - Ion Appearance Selection - Code"

        /// <summary>
        /// method : CountTotalIonItemSelected
        /// </summary>
        int CountTotalIonItemSelected()
        {
            // This counts checked entries across all three lists. For example, 2 charge states, 1
            // negative and 3 positive ions give 6.
            int totalItemsSelected = this.chklstChargeState.CheckedItems.Count + this.chklstNegativeIons.CheckedItems.Count + this.chklstPositiveIons.CheckedItems.Count;
            return totalItemsSelected;
        }
        #endregion

        #region "Compound Information General - Functions"
        /// <summary>
        /// method : AutoChangeAllCompoundField
        /// </summary>
        void AutoChangeAllCompoundField(string compName, string fieldName, object value)
        {
            try
            {
                ArrayList colList = this.m_compoundInfo.ColumnList;
                // A null field name, or one not among the compound columns, returns without
                // changing anything.
                if (fieldName == null || !colList.Contains(fieldName))
                {
                    return;
                }
                 //make compName lowercase to prevent matching errors due to some compound names
                 //having different upper/lowercase variants
                compName = compName.ToLower();

                // The flag is cleared so that the grid's after-cell-update handling can tell that
                // these values were written here rather than edited.
                this.m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                // Keys in m_mapCompNameVsGridRowIndexes are compared with the lowercased name. A
                // compound missing from the map changes no rows.
                if (m_mapCompNameVsGridRowIndexes.ContainsKey(compName))
                {
                    foreach (int rowIndex in m_mapCompNameVsGridRowIndexes[compName])
                    {
                        // Cells currently in edit mode are skipped, so a user's in-progress entry
                        // is not overwritten. The false argument keeps each change out of the
                        // grid's undo history.
                        if (!this.ultraGrid.Rows[rowIndex].Cells[fieldName].IsInEditMode)
                        {
                            this.ultraGrid.Rows[rowIndex].Cells[fieldName].SetValue(value, false);
                        }
                    }
                }
                // The flag is restored once every row has been written.
                this.m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                return;
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        #endregion "UI Methods"

    }
}

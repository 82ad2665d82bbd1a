/*
 * Imports compound records and merges them into the four-level compound grid, whose levels are
 * compound, method, precursor ion and product ion. The parameterless UpdateRTimesAndRtWindows
 * reads records from acquisition methods, asks which project to update, may load or create a
 * project, and then calls the overload that matches each record level by level. That overload
 * updates retention times and RT windows or adds new rows. The two import methods read records
 * from the compounds browser or from an Excel table, round them, drop duplicates and pass them to
 * AddCompoundRecordsToCompoundTable. The m_bRaiseEvent_ultraGridAfterCellUpdate flag is turned off
 * during these bulk edits and turned back on afterwards.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using System.IO.Compression;
using System.Data;
using System.Runtime.InteropServices;

using Infragistics.Excel;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;


using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.CompoundsBrowser;

using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;

using Infragistics.Win.OptimatorPlugins.TallalorProjectMgmt;






namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
	internal partial class OptimatorUI : Form
	{
        #region Calculated RT operation

        /// <summary>
        /// Matches each imported record against existing grid data in four steps. The compound is
        /// matched by name, ignoring case. The method is matched by file name within that compound.
        /// The precursor is matched by method ID and an ion value within Globals.ION_DIFFERENCE.
        /// The product is matched by method ID and both ion values. A matched method gets
        /// RetentionTime, and also RTWindow unless bUpdateOnlyRetentionTime is set. When
        /// bAddUnMathingRecords is false, a record that fails to match at any level is skipped from
        /// that level down; when true, the missing rows are created.
        /// </summary>
        private void UpdateRTimesAndRtWindows(ref DataView viewImportedRecords, bool bUpdateOnlyRetentionTime,
            bool bAddUnMathingRecords)
        {
            // The first visible row is saved here so the finally block can restore the scroll
            // position after the grid reloads.
            UltraGridRow rowTop = null;
            // Holds the column names of the imported table; the Copy*Info helpers receive it to
            // decide which columns to copy.
            List<string> colsDataSource = null; 
            int iRecordsCount = 0;

            UltraGridRow rowNew = null, methodRow = null, precursorRow = null, productRow = null;
            DataView viewCompound = null, viewMethod = null, viewPrecursorIon = null, viewProductIon = null;

            bool isFound = false, isMethodFound = false, isPrecursorIonFound = false, isProductIonFound = false;
            DataRowView drvCompoundInfo = null, drvMethodInfo = null, drvPrecursorIonInfo = null, drvProductIonInfo = null, resultRow = null;
            string compoundID = "";
            decimal precursorIon = -1, rowPrecursorIon = -1, productIon = -1, rowProductIon = -1;
            string strMethodID = "", compoundName = "", methodName = "";
            // Gathers the names of compounds added as new rows in this pass.
            List<string> imortedCompoundList = new List<string>();            

            try
            {
                // Turns off the after-cell-update handler while many cells change; the finally
                // block turns it back on even when an exception is thrown.
                m_bRaiseEvent_ultraGridAfterCellUpdate = false;

                // A null view returns before any grid data is touched, but the finally block still
                // runs.
                if (viewImportedRecords == null)
                {
                    return;
                }

                colsDataSource = new List<string>();
                iRecordsCount = viewImportedRecords.Count;

                foreach (DataColumn column in viewImportedRecords.Table.Columns)
                {
                    colsDataSource.Add(column.ColumnName);
                }

                #region Load data into grid

                // Stops grid painting during the bulk changes; EndUpdate(true) in the finally
                // block resumes it.
                ultraGrid.BeginUpdate();

                rowTop = ultraGrid.DisplayLayout.RowScrollRegions[0].FirstRow;

                {
                    //Add parent Row
                    rowNew = ultraGrid.DisplayLayout.Bands[0].AddNew();
                    // A temporary compound row, with one child row in each lower band, is created
                    // only so each band's ListObject can give access to its DataTable. All four
                    // temporary rows are deleted right after.
                    rowNew.Cells[OPTCMPINFO_COMPOUNDID].Value = Guid.NewGuid().ToString();
                    {
                        //Child band
                        methodRow = rowNew.ChildBands[0].Band.AddNew();
                        methodRow.Cells[OPTCMPINFO_METHODID].Value = Guid.NewGuid().ToString();

                        precursorRow = methodRow.ChildBands[0].Band.AddNew();
                        precursorRow.Cells[OPTCMPINFO_PRECURSORION].Value = 1;

                        productRow = precursorRow.ChildBands[0].Band.AddNew();
                        productRow.Cells[OPTCMPINFO_PRODUCTION].Value = 1;

                        // Each view is the table's DefaultView, so later searches cover every row
                        // at that level across all parents, not just the children of one grid row.
                        viewCompound = ((DataRowView)(rowNew.ListObject)).DataView.Table.DefaultView;
                        viewMethod = ((DataRowView)(methodRow.ListObject)).DataView.Table.DefaultView;
                        viewPrecursorIon = ((DataRowView)(precursorRow.ListObject)).DataView.Table.DefaultView;
                        viewProductIon = ((DataRowView)(productRow.ListObject)).DataView.Table.DefaultView;

                        // Rows are deleted from the deepest band up; passing false deletes them
                        // without showing a confirmation prompt.
                        productRow.Delete(false);
                        precursorRow.Delete(false);
                        methodRow.Delete(false);
                    }

                    //Remove temp row
                    rowNew.Delete(false);
                }

                // Resets the match state once before the loop; the per-record fields are cleared
                // again at the start of each iteration.
                isFound = false;
                isMethodFound = false;
                isPrecursorIonFound = false;
                isProductIonFound = false;

                drvCompoundInfo = drvMethodInfo = drvPrecursorIonInfo = drvProductIonInfo = null;
                compoundID = "";
                precursorIon = -1;
                productIon = -1;
                rowPrecursorIon = -1;
                rowProductIon = -1;
                strMethodID = "";
                methodName = "";
                compoundName = "";

                iRecordsCount = viewImportedRecords.Count;

                // Processes the imported records in view order; each record can add or update at
                // most one row per level.
                for (int i = 0; i < iRecordsCount; i++)
                {
                    drvCompoundInfo = null;
                    drvMethodInfo = null;
                    drvPrecursorIonInfo = null;
                    drvProductIonInfo = null;
                    resultRow = null;
                    compoundID = "";
                    methodName = "";
                    strMethodID = "";

                    //Compound Info
                    drvCompoundInfo = viewImportedRecords[i];
                    methodName = drvCompoundInfo["MethodName"].ToString().Trim();
                    // Commits any pending edit on the imported row before its values are read and
                    // copied.
                    drvCompoundInfo.EndEdit();

                    // Records with a null compound name are skipped entirely, including their
                    // method and ion data.
                    if (drvCompoundInfo[OPTCMPINFO_COMPOUND_NAME] != System.DBNull.Value)
                    {
                        compoundName = drvCompoundInfo[OPTCMPINFO_COMPOUND_NAME].ToString().Trim();

                        //Validate if compound Information is present in current row -> for all Identified Row
                        isFound = false;
                        // Searches from the end, so if two rows share a name (ignoring case), the
                        // one nearest the end of the view is used and its COMPOUNDID identifies
                        // the compound for the lower levels.
                        for (int row = viewCompound.Count - 1; row >= 0; row--)
                        {
                            if (string.Compare(viewCompound[row][OPTCMPINFO_COMPOUND_NAME].ToString(), compoundName, true) == 0)
                            {
                                resultRow = viewCompound[row];
                                isFound = true;
                                compoundID = resultRow[OPTCMPINFO_COMPOUNDID].ToString();
                                break;
                            }
                        }

                        // An unknown compound is either skipped (no adding allowed) or created
                        // with a new GUID as its ID, with the imported columns copied in by
                        // CopyCompoundInfo.
                        if (!isFound)
                        {
                            if (!bAddUnMathingRecords) continue;

                            imortedCompoundList.Add(compoundName);

                            resultRow = viewCompound.AddNew();
                            compoundID = Guid.NewGuid().ToString();
                            resultRow[OPTCMPINFO_COMPOUNDID] = compoundID;

                            CopyCompoundInfo(ref drvCompoundInfo, ref resultRow, ref colsDataSource);
                        }

                        // Without a method name nothing below the compound level is matched or
                        // added for this record.
                        if (!string.IsNullOrEmpty(drvCompoundInfo["MethodName"].ToString()))
                        {
                            //Method Info
                            isMethodFound = false;
                            // Sorting by COMPOUNDID is required before FindRows, which searches on
                            // the sort key; it returns all method rows of this compound.
                            viewMethod.Sort = OPTCMPINFO_COMPOUNDID;
                            DataRowView[] drvCompoundIDs = viewMethod.FindRows(compoundID);
                            for (int method = drvCompoundIDs.Length - 1; method >= 0; method--)
                            {
                                // Only the file-name part of each path is compared, ignoring case.
                                // For example, "C:\Methods\A.m" and "D:\Other\a.m" count as the
                                // same method.
                                if ((string.Compare(System.IO.Path.GetFileName(drvCompoundIDs[method]["MethodName"].ToString().Trim()), System.IO.Path.GetFileName(methodName), true) == 0))
                                {
                                    drvMethodInfo = drvCompoundIDs[method];
                                    strMethodID = drvMethodInfo.Row[OPTCMPINFO_METHODID].ToString();
                                    isMethodFound = true;
                                    break;
                                }
                            }

                            // Values are overwritten only when both the compound and its method
                            // already existed; a method found under a compound created just now is
                            // left alone.
                            if (isFound)
                            {
                                if (isMethodFound)
                                {
                                    drvMethodInfo["RetentionTime"] = drvCompoundInfo["RetentionTime"];

                                    if (!bUpdateOnlyRetentionTime)
                                    {
                                        decimal result;
                                        // RTWindow is parsed and rounded away from zero. With a
                                        // precision of 2, 0.125 becomes 0.13. Text that cannot be
                                        // parsed, including empty text, clears the cell to DBNull.
                                        if (decimal.TryParse(drvCompoundInfo["RTWindow"].ToString(), out result))
                                        {
                                            result = decimal.Round(result, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                                            drvMethodInfo["RTWindow"] = result;
                                        }
                                        else
                                        {
                                            drvMethodInfo["RTWindow"] = System.DBNull.Value;
                                        }
                                    }

                                    //Remove latest row after updation
                                    resultRow = viewMethod.AddNew();
                                    resultRow.Delete();
                                }
                            }

                            // Reached both for a new compound and for an existing compound that
                            // lacks this method file.
                            if (!isMethodFound)
                            {
                                if (!bAddUnMathingRecords) continue;

                                drvMethodInfo = viewMethod.AddNew();
                                drvMethodInfo[OPTCMPINFO_COMPOUNDID] = compoundID;
                                CopyMethodInfo(ref drvCompoundInfo, ref drvMethodInfo, ref colsDataSource);
                                // METHODID is not assigned in this method; the value read is
                                // whatever the new row holds after CopyMethodInfo. The ion rows
                                // below use it to link to this method.
                                strMethodID = drvMethodInfo.Row[OPTCMPINFO_METHODID].ToString();

                                //Remove latest row after updation
                                resultRow = viewMethod.AddNew();
                                resultRow.Delete();
                            }

                            if (!string.IsNullOrEmpty(drvCompoundInfo[OPTCMPINFO_PRECURSORION].ToString()))
                            {
                                precursorIon = -1;
                                // When parsing fails, TryParse sets the value to 0, so the -1
                                // above never survives. The value is then rounded the same way as
                                // the stored values it is compared with.
                                decimal.TryParse(drvCompoundInfo[OPTCMPINFO_PRECURSORION].ToString(), out precursorIon);
                                precursorIon = Math.Round(precursorIon, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);

                                //Validate if Precursor Ion is present in current method
                                isPrecursorIonFound = false;

                                // FindRows returns the precursor rows of every method of the
                                // compound; the loop keeps only those whose METHODID matches this
                                // method.
                                viewPrecursorIon.Sort = OPTCMPINFO_COMPOUNDID;
                                DataRowView[] drvMethods = viewPrecursorIon.FindRows(compoundID);
                                for (int pIon = drvMethods.Length - 1; pIon >= 0; pIon--)
                                {
                                    rowPrecursorIon = 0;
                                    decimal.TryParse(drvMethods[pIon][OPTCMPINFO_PRECURSORION].ToString(), out rowPrecursorIon);
                                    rowPrecursorIon = Math.Round(rowPrecursorIon, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);

                                    // Both sides are rounded before comparing. For example, stored
                                    // 100.1 and imported 100.1 differ by 0 and match whenever
                                    // ION_DIFFERENCE is positive.
                                    if ((drvMethods[pIon][OPTCMPINFO_METHODID].ToString() == strMethodID) &&
                                       (Math.Abs(rowPrecursorIon - precursorIon) < Globals.ION_DIFFERENCE))
                                    {
                                        drvPrecursorIonInfo = drvMethods[pIon];
                                        isPrecursorIonFound = true;
                                        break;
                                    }
                                }



                                // A new precursor row stores the rounded precursor value together
                                // with the compound and method IDs that link it to its parents.
                                if (!isPrecursorIonFound)
                                {
                                    // Continuing here also skips the product ion, since it depends
                                    // on this precursor.
                                    if (!bAddUnMathingRecords) continue;
                                    drvPrecursorIonInfo = viewPrecursorIon.AddNew();
                                    drvPrecursorIonInfo[OPTCMPINFO_COMPOUNDID] = compoundID;
                                    drvPrecursorIonInfo[OPTCMPINFO_METHODID] = strMethodID;
                                    drvPrecursorIonInfo[OPTCMPINFO_PRECURSORION] = precursorIon;
                                    CopyPrecursorIonInfo(ref drvCompoundInfo, ref drvPrecursorIonInfo, ref colsDataSource);

                                    //Remove latest row after updation
                                    resultRow = viewPrecursorIon.AddNew();
                                    resultRow.Delete();
                                }

                                // A product ion is handled only inside the precursor branch, so a
                                // record without a precursor value never adds or matches a
                                // product.
                                if (!string.IsNullOrEmpty(drvCompoundInfo[OPTCMPINFO_PRODUCTION].ToString()))
                                {
                                    productIon = 0;
                                    decimal.TryParse(drvCompoundInfo[OPTCMPINFO_PRODUCTION].ToString(), out productIon);
                                    productIon = Math.Round(productIon, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);

                                    //Validate if Product Ion is present in current method and Precursor Ion
                                    isProductIonFound = false;

                                    viewProductIon.Sort = OPTCMPINFO_COMPOUNDID;
                                    DataRowView[] drvIons = viewProductIon.FindRows(compoundID);
                                    // A product row matches only when its method ID, its rounded
                                    // precursor value and its rounded product value all agree with
                                    // the record.
                                    for (int pIon = drvIons.Length - 1; pIon >= 0; pIon--)
                                    {
                                        rowPrecursorIon = 0;
                                        decimal.TryParse(drvIons[pIon][OPTCMPINFO_PRECURSORION].ToString(), out rowPrecursorIon);
                                        rowPrecursorIon = Math.Round(rowPrecursorIon, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);

                                        rowProductIon = 0;
                                        decimal.TryParse(drvIons[pIon][OPTCMPINFO_PRODUCTION].ToString(), out rowProductIon);
                                        rowProductIon = Math.Round(rowProductIon, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);

                                        if ((drvIons[pIon][OPTCMPINFO_METHODID].ToString() == strMethodID) &&
                                            (Math.Abs(rowPrecursorIon - precursorIon) < Globals.ION_DIFFERENCE) &&
                                            (Math.Abs(rowProductIon - productIon) < Globals.ION_DIFFERENCE))
                                        {
                                            drvProductIonInfo = drvIons[pIon];
                                            isProductIonFound = true;
                                            break;
                                        }
                                    }

                                    if (!isProductIonFound)
                                    {
                                        // When adding is off, an unmatched product ion ends this
                                        // record; any rows updated above it stay updated.
                                        if (!bAddUnMathingRecords) continue;
                                        drvProductIonInfo = viewProductIon.AddNew();
                                        drvProductIonInfo[OPTCMPINFO_COMPOUNDID] = compoundID;
                                        drvProductIonInfo[OPTCMPINFO_METHODID] = strMethodID;
                                        drvProductIonInfo[OPTCMPINFO_PRECURSORION] = precursorIon;
                                        drvProductIonInfo[OPTCMPINFO_PRODUCTION] = productIon;
                                        CopyProductIonInfo(ref drvCompoundInfo, ref drvProductIonInfo, ref colsDataSource);

                                        //Remove latest row after updation
                                        resultRow = viewProductIon.AddNew();
                                        resultRow.Delete();
                                    }
                                }
                            }
                        }
                    }
                }

                //Remove latest row after updation
                resultRow = viewProductIon.AddNew();
                resultRow.Delete();
                resultRow = viewPrecursorIon.AddNew();
                resultRow.Delete();
                resultRow = viewMethod.AddNew();
                resultRow.Delete();
                resultRow = viewCompound.AddNew();
                resultRow.Delete();

                // Reloads each top-level row and its descendants so the grid shows the rows that
                // were added or changed in the tables.
                for (int row = ultraGrid.Rows.Count - 1; row >= 0; row--)
                {
                    ultraGrid.Rows[row].Refresh(RefreshRow.ReloadData, true);
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The message is logged and the exception is thrown again, so the calling method's
                // handler sees it; the finally block runs first.
                Console.WriteLine(ex.Message);
                throw;
            }
            finally
            {
                m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                // Puts back the top row saved before the update, then resumes painting.
                ultraGrid.DisplayLayout.RowScrollRegions[0].FirstRow = rowTop;
                ultraGrid.EndUpdate(true);

                // Runs after rows may have been added and before each top-level row is validated
                // again.
                ResetDictCompNameVsGridRowIndexes();

                UltraGridRow parentRow = null;
                for (int row = ultraGrid.Rows.Count - 1; row >= 0; row--)
                {
                    parentRow = ultraGrid.Rows[row];
                    // Each top-level row is validated with the same flag value, working from the
                    // last row to the first.
                    ValidateCompoundGridRow(ref parentRow, 255L);
                }
            }
        }

        /// <summary>
        /// Runs the retention-time update from start to finish. It offers to save unsaved work,
        /// imports records from acquisition methods, normalizes them and asks the user which target
        /// to update. The target is either the current project or a project in the database that
        /// holds the same compound and method. Any exception is logged and swallowed, and the
        /// cursor is always restored.
        /// </summary>
        private void UpdateRTimesAndRtWindows()
        {
            System.Windows.Forms.Cursor originalCursor = System.Windows.Forms.Cursor.Current;
            try
            {
                // Counts rows in all bands before the update; a different count at the end brings
                // the compound tab to the front.
                int iOldRowCount = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count;
                DialogResult dlgResult = System.Windows.Forms.DialogResult.None;
                // The save question appears only when project data has changed; otherwise
                // dlgResult stays None and the flow goes on. Yes saves the project (Save As for
                // the default project), No continues without saving, and Cancel stops.
                if (IsProjectDataChanged())
                {
                    dlgResult = MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.PROJECT_SAVE_YESNO, Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_PROJECT_SAVE, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }

                if (dlgResult == System.Windows.Forms.DialogResult.Yes)
                {
                    if (m_bIsDefaultProject)
                    {
                        if (!SaveAsProject()) return;
                    }
                    else
                    {
                        if (!SaveProject(m_projectName)) return;
                    }
                }
                else if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }

                System.Data.DataTable tblRecords = null;
                // Stops when the acquisition-method import returns false; otherwise tblRecords
                // holds the imported rows.
                if (!ImportFromAcqMethods(true, out tblRecords)) return;

                // Every record gets the same vial position, which the adaptor checks from the text
                // "1".
                tblRecords.Columns.Add(OPTCMPINFO_VIALNUMBER);
                string vailVailPosition = m_voyagerAdaptor.ValidateVialPositionString("1");
                for (int i = tblRecords.Rows.Count - 1; i >= 0; i--)
                {
                    tblRecords.Rows[i][OPTCMPINFO_VIALNUMBER] = vailVailPosition;
                }

                // Rounding happens before RemoveDuplicateRecords, so duplicates are judged on the
                // rounded values.
                RoundValues(ref tblRecords, m_columnsValueRounded, Globals.MASS_DECIMALPRECISION);
                RoundValues(ref tblRecords, m_mapColumnRounded);

                RemoveDuplicateRecords(ref tblRecords);

                RTimeOptionDlg dlg = new RTimeOptionDlg();
                dlg.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);

                if (System.Windows.Forms.DialogResult.Cancel == dlg.ShowDialog()) return;


                this.Refresh();
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                // Updating the current project skips the database search below and applies the
                // records directly.
                if (dlg.UpdateInCurrentProject)
                {
                    // With adding turned off and an empty grid, no record could match anything, so
                    // the user is told and nothing runs.
                    if (!dlg.AddUnMatchingRecords && ultraGrid.Rows.Count <= 0)
                    {
                        MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.MSG_NO_RECORD_TO_UPDATE_RTS, 
                            Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR, 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Asterisk);
                        return;
                    }
                    
                    DataView importedView = tblRecords.DefaultView;
                    // The dialog's RT-window option is inverted because the overload's flag means
                    // update the retention time only.
                    UpdateRTimesAndRtWindows(ref importedView, !dlg.UpdateRtWidnows, dlg.AddUnMatchingRecords);

                    return;
                }

                ITallalorFilterClause filterClause = new TallalorFilterClause();
                ITallalorDataSourceManager dataSourceMgr = new TallalorDataSourceManager();
                ITallalorDataViewerObject viewer = dataSourceMgr.GetCompoundsView(filterClause);

                DataView databaseView = viewer.GetDataView();
                ITallalorDataViewerObject viewer1 = dataSourceMgr.GetMethodView(filterClause);
                DataView methodsView = viewer1.GetDataView();

                // Uses the compounds table's first child relation; its rows carry CompoundID,
                // MethodName, METHODID and ProjectName, which the filters below use.
                DataView relationDataView = databaseView.Table.ChildRelations[0].ChildTable.DefaultView;

                string drvCompound = string.Empty;
                string methodName = string.Empty;
                string methodID = string.Empty;
                string filterStr = string.Empty;
                string drvProject = string.Empty;
                List<string> projectLst = new List<string>();
                DataView importedRecords = tblRecords.DefaultView;

                List<string> sourProjectList = GetProjectList(m_optimizerAppMode);

                StringBuilder sb = new StringBuilder();
                // Builds a quoted SQL-style list of project names for an "in" filter, with
                // apostrophes doubled and null names treated as empty. For example, names [A,
                // Proj'1] become ('Proj''1','A'), in reverse order because the loop runs backward.
                for (int i = sourProjectList.Count - 1; i >= 0; i--)
                {
                    sb.Append("'");
                    sb.Append((sourProjectList[i] ?? string.Empty).Replace("'", "''"));
                    sb.Append("',");
                }

                // TrimEnd removes the comma left after the last quoted name.
                string projFilter = "(" + sb.ToString().TrimEnd(",".ToCharArray()) + ")";

                // Gathers, for every imported record, the distinct names of projects that already
                // hold its compound and method.
                for (int i = importedRecords.Count - 1; i >= 0; i--)
                {
                    drvCompound = importedRecords[i][OPTCMPINFO_COMPOUND_NAME].ToString();
                    // Apostrophes in the name are doubled so the name stays a valid string literal
                    // in RowFilter.
                    databaseView.RowFilter = "CompoundName ='" + drvCompound.Replace("'", "''") + "'";

                    if (databaseView.Count > 0)
                    {
                        // At this point methodID holds the first matching compound's COMPOUNDID;
                        // inside the loop below it is reassigned to method IDs.
                        methodID = databaseView[0][OPTCMPINFO_COMPOUNDID].ToString();
                        drvProject = databaseView[0][STATUSBAR_PANEL_PROJECTNAME_KEY].ToString();

                        methodName = importedRecords[i]["MethodName"].ToString();
                        // Only the file name is kept. The pattern "like '%name'" then matches
                        // stored method paths that end with that name, whatever their folder.
                        methodName = System.IO.Path.GetFileName(methodName);

                        if (methodName.Contains("'"))
                        {
                            methodName = methodName.Replace("'", "''");
                        }

                        filterStr = "CompoundID='" + methodID + "'";
                        filterStr += " and MethodName like '%" + methodName + "'";
                        filterStr += " and ProjectName in " + projFilter;
                        relationDataView.RowFilter = filterStr;

                        for (int k = relationDataView.Count - 1; k >= 0; k--)
                        {
                            // Each matching relation row's METHODID is looked up as
                            // ProjectMethodID in the methods view, again limited to the same
                            // method file name.
                            methodID = relationDataView[k][OPTCMPINFO_METHODID].ToString();
                            filterStr = "ProjectMethodID='" + methodID + "'";
                            filterStr += " and MethodName like '%" + methodName + "'";
                            methodsView.RowFilter = filterStr;

                            for (int j = methodsView.Count - 1; j >= 0; j--)
                            {
                                drvProject = methodsView[j][STATUSBAR_PANEL_PROJECTNAME_KEY].ToString();

                                // The Contains check is case-sensitive, while DefaultProject is
                                // excluded regardless of case.
                                if (projectLst.Contains(drvProject) == false && string.Compare(drvProject, "DefaultProject", true) != 0)
                                {
                                    projectLst.Add(drvProject);
                                }
                            }
                        }
                    }
                }

                // When no project holds any of the records, the user chooses between the current
                // project and a new one. Anything other than current-only creates a new project
                // first and updates it.
                if (projectLst.Count <= 0)
                {
                    ProjectOptionDlg dialog = new ProjectOptionDlg();
                    dialog.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);

                    if (System.Windows.Forms.DialogResult.OK != dialog.ShowDialog()) return;

                    DataView tblView = tblRecords.DefaultView;

                    if (dialog.AddRecordsIntoCurrentProject && !dialog.AddRecordsIntoNewProject)
                    {
                        UpdateRTimesAndRtWindows(ref tblView, !dlg.UpdateRtWidnows, dlg.AddUnMatchingRecords);
                    }
                    else
                    {
                        CreateNewProject(false);
                        UpdateRTimesAndRtWindows(ref tblView, !dlg.UpdateRtWidnows, dlg.AddUnMatchingRecords);
                    }
                }
                else
                {
                    // Lets the user pick one of the projects found; only the first selected name
                    // is used.
                    ProjectDialog pd = new ProjectDialog(projectLst);
                    pd.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);
                    pd.Text = Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_SELECTPROJECT_UPDATE_RT;

                    if (DialogResult.OK != pd.ShowDialog()) return;

                    this.Refresh();
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                    drvProject = pd.ProjectNames[0];

                    // An empty selection ends the update without any change.
                    if (string.IsNullOrEmpty(drvProject))
                    {
                        return;
                    }

                    DataView tblRecordsView = tblRecords.DefaultView;

                    // Choosing DefaultProject in this dialog leaves the data unchanged.
                    if (string.Compare(drvProject, "DefaultProject", true) != 0)
                    {
                        // A different project is loaded, updated and then saved, and the summary
                        // view is checked. When the chosen name equals the current project (a
                        // case-sensitive comparison), the data is updated but not saved here.
                        if (string.Compare(m_projectName, drvProject) != 0)
                        {
                            m_bIsDefaultProject = false;
                            LoadProject(drvProject);
                            UpdateRTimesAndRtWindows(ref tblRecordsView, !dlg.UpdateRtWidnows, dlg.AddUnMatchingRecords);
                            PerformAction(OptimatorUI.CMD_HANDLE.CMD_SAVE_PROJECT);

                            ckSummaryView.Checked = true;
                        }
                        else
                        {
                            UpdateRTimesAndRtWindows(ref tblRecordsView, !dlg.UpdateRtWidnows, dlg.AddUnMatchingRecords);
                        }
                    }
                }

                if (iOldRowCount != SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid).Count)
                {
                    ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step are logged and swallowed; the finally block restores
                // the cursor.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = originalCursor;
            }
        }

        #endregion

        #region Import operation

        /// <summary>
        /// Runs the compounds browser in import mode and takes three results from it: XML with the
        /// imported records, the database path it used, and XML with the deleted records. A change
        /// of database resets adduct and exclusion data and reloads DefaultProject. Deleted records
        /// that belong to the current project are then removed, and the imported XML is expanded to
        /// the full compound schema, rounded, cleared of duplicates and added to the compound
        /// table. Exceptions are logged and swallowed.
        /// </summary>
        private void ImportCompoundsFromCompoundsBrowser()
        {
            System.Windows.Forms.Cursor originalCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                //Set Compounds Browser mode first
                m_pTallalorOptCompoundsBrowser.SetBrowserMode(COMPOUNDS_BROWSER_MODE.COMPOUNDS_BROWSER_MODE_IMPORT);
                // The browser mode and the optimizer modes must be set before ImportRecords, which
                // opens the browser with them.
                m_pTallalorOptCompoundsBrowser.SetOptimatorMode(m_optimatorMode);
                m_pTallalorOptCompoundsBrowser.OptimizerApplicationMode = OptimizerApplicationMode;

                // Tells the browser the current project has unsaved changes.
                if (IsProjectDataChanged())
                {
                    m_pTallalorOptCompoundsBrowser.IsOptimizerProjectSaved = false;
                }

                string strImportedValues = m_pTallalorOptCompoundsBrowser.ImportRecords();
                string strCompoundsDBPath = m_pTallalorOptCompoundsBrowser.DefaultDatabasePath;
                string xmlDeletedRecord = m_pTallalorOptCompoundsBrowser.GetDeletedRecords();

                // The browser used a different database. Adduct and exclusion data are reset and
                // the optimizer switches to that database with DefaultProject loaded. An empty
                // import stops there; otherwise the user is warned and the records are imported
                // into the freshly loaded DefaultProject.
                if (!string.IsNullOrEmpty(strCompoundsDBPath) && string.Compare(strCompoundsDBPath, m_optimizerDatabasePath, true) != 0)
                {
                    m_adductInfo = new AdductInfo();
                    m_exclusionInfo = new ExclusionInfo();
                    RefreshMultiValuedColumns();

                    if (string.IsNullOrEmpty(strImportedValues.Trim()))
                    {
                        m_optimizerDatabasePath = strCompoundsDBPath;
                        LoadProject("DefaultProject");
                        return;
                    }

                    MessageBox.Show(Optimator.OptimatorUI.Properties.Resource.MSG_DBCHANGED_IMPORTFROM_DB,
                        Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);

                    m_optimizerDatabasePath = strCompoundsDBPath;
                    LoadProject("DefaultProject");
                }
                else
                {
                    // Same database: the data source manager is pointed back at the optimizer's
                    // database path if it differs, ignoring case.
                    if (string.Compare(m_optimizerDatabasePath, m_pDataSourceMgr.GetDatabasePath(), true) != 0)
                    {
                        m_pDataSourceMgr.SetDatabasePath(m_optimizerDatabasePath);
                    }
                }

                // These settings apply to both XML strings: a DTD causes the read to throw, and no
                // external resources are resolved.
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                xmlSettings.DtdProcessing = DtdProcessing.Prohibit;
                xmlSettings.XmlResolver = null;

                if (!string.IsNullOrEmpty(xmlDeletedRecord))
                {
                    DataSet setDeletedCompounds = new System.Data.DataSet();
                    // The XML string is read as UTF-8 bytes, and InferSchema builds the tables
                    // from the XML itself.
                    using (XmlReader deletedReader = XmlReader.Create(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(xmlDeletedRecord)), xmlSettings))
                    {
                        setDeletedCompounds.ReadXml(deletedReader, XmlReadMode.InferSchema);
                    }

                    // MethodName and both ion columns are added when the XML lacked them, so every
                    // deleted row has these fields when DeleteCompoundTableRows receives it.
                    if (setDeletedCompounds.Tables[0].Rows.Count > 0)
                    {
                        if (!setDeletedCompounds.Tables[0].Columns.Contains("MethodName"))
                        {
                            setDeletedCompounds.Tables[0].Columns.Add("MethodName");
                        }

                        if (!setDeletedCompounds.Tables[0].Columns.Contains(OPTCMPINFO_PRECURSORION))
                        {
                            setDeletedCompounds.Tables[0].Columns.Add(OPTCMPINFO_PRECURSORION);
                        }

                        if (!setDeletedCompounds.Tables[0].Columns.Contains(OPTCMPINFO_PRODUCTION))
                        {
                            setDeletedCompounds.Tables[0].Columns.Add(OPTCMPINFO_PRODUCTION);
                        }
                    }

                    foreach (DataRow row in setDeletedCompounds.Tables[0].Rows)
                    {
                        // Only deleted records whose project name equals the current project
                        // (ignoring case) are removed from the grid tables.
                        if (string.Compare(m_projectName, row[STATUSBAR_PANEL_PROJECTNAME_KEY].ToString(), true) == 0)
                        {
                            DeleteCompoundTableRows(row);
                        }
                    }
                }

                DataSet setImportedCompounds = new System.Data.DataSet();
                using (XmlReader importedReader = XmlReader.Create(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(strImportedValues)), xmlSettings))
                {
                    setImportedCompounds.ReadXml(importedReader, XmlReadMode.InferSchema);
                }

                System.Data.DataTable tableImportedCompounds = setImportedCompounds.Tables[0];

                DataSet setCompoundSchema = new System.Data.DataSet("CompoundInfo");
                // Every column in the compound browser schema that the imported table lacks is
                // added as a string column, so later steps can read all expected fields.
                setCompoundSchema.ReadXmlSchema(m_compoundBrowserSchemaPath);

                foreach (DataColumn dataColumn in setCompoundSchema.Tables[0].Columns)
                {
                    if (!tableImportedCompounds.Columns.Contains(dataColumn.ColumnName))
                    {
                        tableImportedCompounds.Columns.Add(dataColumn.ColumnName);
                    }
                }

                // Values are rounded first and then duplicates removed, the same order used for
                // the other import paths.
                RoundValues(ref tableImportedCompounds, m_columnsValueRounded, Globals.MASS_DECIMALPRECISION);
                RoundValues(ref tableImportedCompounds, m_mapColumnRounded);

                RemoveDuplicateRecords(ref tableImportedCompounds);

                DataView viewImportedCompounds = tableImportedCompounds.DefaultView;
                AddCompoundRecordsToCompoundTable(ref viewImportedCompounds, true);
            }
            catch (System.Exception exCompoundsBrowserImport)
            {
                Console.WriteLine(exCompoundsBrowserImport.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = originalCursor;
            }
        }

        /// <summary>
        /// Adds an Excel table of compound records to the project. When some rows lack a method
        /// name, one method is chosen for them. If there are no usable methods, the user picks an
        /// acquisition method file; otherwise the user picks from existing methods. Cancelling
        /// either dialog falls back to a hidden "Unknown Method" row. That method's name, polarity
        /// and ion source are copied into rows that lack a method but have a precursor ion, and the
        /// records are then rounded, cleared of duplicates and added.
        /// </summary>
        private void ImportCompoundsFromExcel(System.Data.DataTable dtFromExcel)
        {
            System.Windows.Forms.Cursor originalCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Changes are made to a copy, so the caller's table stays as it was; scanning the
                // original below is the same as scanning the copy.
                System.Data.DataTable dtExcelInfo = dtFromExcel.Copy();
                UltraGridRow gridRowMethod = null;
                bool bDoesMethodValueExist = false;

                // The flag becomes true as soon as one row has a null or empty MethodName.
                for (int i = dtFromExcel.Rows.Count - 1; i >= 0; i--)
                {
                    if (dtFromExcel.Rows[i]["MethodName"] == System.DBNull.Value || string.IsNullOrEmpty(dtFromExcel.Rows[i]["MethodName"].ToString()))
                    {
                        bDoesMethodValueExist = true;
                        break;
                    }
                }

                // An empty method grid, or one with just a single hidden row, is treated as having
                // no method to offer.
                if (ultraGridMultipleMethod.Rows.Count <= 0 ||
                    (ultraGridMultipleMethod.Rows.Count == 1 && ultraGridMultipleMethod.Rows[0].Hidden))
                {
                    if (bDoesMethodValueExist)
                    {
                        m_AcqMethodSelectionDialog.DialogTitle = Optimator.OptimatorUI.Properties.Resource.SELECT_METHOD;
                        m_AcqMethodSelectionDialog.InitialDirectory = m_voyagerMethodHome;
                        m_AcqMethodSelectionDialog.AllowMultiSelect = false;

                        // Multi-select is off, so only the first selected path is used; the new
                        // method is added to the method table before its grid row is looked up.
                        if (m_AcqMethodSelectionDialog.ShowDialog())
                        {
                            string newMethod = m_AcqMethodSelectionDialog.SelectedFilePaths[0].Trim();

                            this.Refresh();
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                            m_multipleMethodInfo.AddNewRecord(newMethod);
                            gridRowMethod = GetMethodTableGridRowFromMethodName(newMethod);
                        }
                        else
                        {
                            this.Refresh();
                            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                            // The "Unknown Method" placeholder is created only if it does not
                            // exist yet, and its grid row is hidden.
                            if (!m_multipleMethodInfo.IsMethodExist("Unknown Method"))
                            {
                                m_multipleMethodInfo.AddNewRecord("Unknown Method");
                            }

                            gridRowMethod = GetMethodTableGridRowFromMethodName("Unknown Method");
                            gridRowMethod.Hidden = true;
                        }
                    }
                }
                else if (bDoesMethodValueExist)
                {
                    // Clone copies only the schema; every method row except "Unknown Method"
                    // (ignoring case) is then imported into the copy shown in the dialog.
                    System.Data.DataTable dtMethods = m_multipleMethodInfo.DataView.Table.Clone();
                    int iCount = m_multipleMethodInfo.DataView.Count;

                    for (int i = iCount - 1; i >= 0; i--)
                    {
                        if (string.Compare(m_multipleMethodInfo.DataView[i]["MethodName"].ToString(),
                            "Unknown Method", true) != 0)
                        {
                            dtMethods.ImportRow(m_multipleMethodInfo.DataView[i].Row);
                        }
                    }

                    string convertedColKey;
                    // Each mapped column's caption is set to the last entry in its caption list.
                    // For example, a list of "a" then "b" gives the caption "b".
                    for (int i = dtMethods.Columns.Count - 1; i >= 0; i--)
                    {
                        if (m_mapColKeyVsColCaption.ContainsKey(dtMethods.Columns[i].ColumnName) &&
                            m_mapColKeyVsColCaption[dtMethods.Columns[i].ColumnName].Count > 0)
                        {
                            convertedColKey = m_mapColKeyVsColCaption[dtMethods.Columns[i].ColumnName]
                                [m_mapColKeyVsColCaption[dtMethods.Columns[i].ColumnName].Count - 1];

                            dtMethods.Columns[i].Caption = convertedColKey;
                        }
                    }

                    MethodSelectionDialog methodSelectionDialog =
                        new MethodSelectionDialog(dtMethods.DefaultView);
                    methodSelectionDialog.HelpRequested +=
                        new HelpEventHandler(InnerDialog_HelpRequested);
                    methodSelectionDialog.Text = Optimator.OptimatorUI.Properties.Resource.MSG_LINKMETHOD_SEL;

                    if (methodSelectionDialog.ShowDialog() == DialogResult.OK)
                    {
                        this.Refresh();
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                        // The method picked in the dialog is found in the grid by its
                        // ProjectMethodID.
                        gridRowMethod = GetMethodTableGridRowFromMethodID(methodSelectionDialog.ProjectMethodID);
                    }
                    else
                    {
                        this.Refresh();
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                        if (!m_multipleMethodInfo.IsMethodExist("Unknown Method"))
                        {
                            m_multipleMethodInfo.AddNewRecord("Unknown Method");
                        }

                        gridRowMethod = GetMethodTableGridRowFromMethodName("Unknown Method");
                        gridRowMethod.Hidden = true;
                    }
                }

                // Only rows with an empty method name and a non-empty precursor ion get the chosen
                // method's display text; rows without a precursor keep an empty method name.
                foreach (DataRow dtRow in dtExcelInfo.Rows)
                {
                    if (gridRowMethod != null &&
                        string.IsNullOrEmpty(dtRow["MethodName"].ToString()) &&
                        !string.IsNullOrEmpty(dtRow[OPTCMPINFO_PRECURSORION].ToString()))
                    {
                        dtRow["MethodName"] = gridRowMethod.Cells["MethodName"].Text;
                        dtRow["Polarity"] = gridRowMethod.Cells["Polarity"].Text;
                        dtRow["IonSource"] = gridRowMethod.Cells["IonSource"].Text;
                    }
                }

                // Marks every row of the copy as unchanged after the method fields are filled in.
                dtExcelInfo.AcceptChanges();

                RoundValues(ref dtExcelInfo, m_columnsValueRounded, Globals.MASS_DECIMALPRECISION);
                RoundValues(ref dtExcelInfo, m_mapColumnRounded);

                RemoveDuplicateRecords(ref dtExcelInfo);

                // The after-cell-update handler is off only while the records are added, and is
                // turned back on after a normal return.
                m_bRaiseEvent_ultraGridAfterCellUpdate = false;

                DataView excelView = dtExcelInfo.DefaultView;
                AddCompoundRecordsToCompoundTable(ref excelView, false);

                m_bRaiseEvent_ultraGridAfterCellUpdate = true;
            }
            catch (System.Exception exMergeFile)
            {
                // Exceptions are logged and swallowed; the finally block restores the cursor.
                Console.WriteLine(exMergeFile.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = originalCursor;
            }
        }

        #endregion
    }
}

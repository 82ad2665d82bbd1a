/*
 * Turns the form's state into a run request for the optimizer, for either a normal optimization or
 * an ion breakdown profile. FillOptimatorRunData first validates in a fixed order: checked
 * compounds, fragmentor, CE and cell accelerator values, setup tabs, adduct polarities, method
 * rows, ion source, data path length and data folder. Each failure shows a message, often after
 * bringing the relevant tab forward, and returns false. It then parses the voltage ranges, builds
 * compound and method XML, and pushes each setting into the IOptRunData object obtained from
 * m_optimizer. For named projects it finally persists project, compound, adduct, exclusion and
 * method records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.Shared;
using AGTQQQSHAREDTYPESLib;

using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
           
//Added for V2 Migration
using System.Security.Policy;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// Provides main UI of Optimator.
    /// </summary>
    internal partial class OptimatorUI : Form
    {
        ///--------------------------------------------------------------------------------------------- 
        /// <summary>
        /// Validates the setup and fills the optimizer run data from the UI.
        /// </summary>
        /// <param name="optimizationType"></param>
        /// <returns>true if the run data was filled.</returns>
        ///--------------------------------------------------------------------------------------------- 
        private bool FillOptimatorRunData( OPTIMIZATION_TYPE optimizationType )
        { 
            // Label passed to TraceMe on entry, on error and on exit in the finally block, so
            // every path through the method is bracketed in the trace.
            const string strTrace = "OptimatorUI.FindLongestCompoundNameInSelectedGridRows";
            TraceMe.Entry(1, strTrace);
            string strOptMsgTitle = Properties.Resource.MSG_TITLE_OPTIMATOR;

            try
            {                   
                // Only the two optimization types handled below are accepted; any other type
                // returns false at once with no message, so the later conditions testing for these
                // two types always hold.
                if( optimizationType != OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE && 
                    optimizationType != OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION ) 
                { 
                    return false;
                }

                bool hasChargeStates;

                //Tell how many row in compound list that are selected.
                int selectedCompounds = 0;

                // Collects the compound rows whose first-column cell reads the text of
                // true.ToString(); rows are visited from last to first, so selectedRows holds them
                // in reverse grid order.
                List<UltraGridRow> selectedRows = new List<UltraGridRow>();
                for( int i = ultraGrid.Rows.Count - 1; i >= 0; i-- )
                {
                    if( ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].Text == true.ToString() ) 
                    {
                        selectedRows.Add( ultraGrid.Rows[i] );
                    }
                }

                selectedCompounds = selectedRows.Count;
                // With nothing checked the compound tab is brought forward, and the message
                // distinguishes an empty compound table from a table with no checked rows.
                if (selectedCompounds == 0)
                {
                    ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                    if (ultraGrid.Rows.Count <= 0)
                    {
                        MessageBox.Show(Properties.Resource.MSG_EMPTY_COMP_TABLE, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resource.MSG_OPTZN_NOCOMP_SELECTED, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }                        
                    return false;
                }

                //Throw error if more than one compound is selected in the compound list
                if( optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE &&
                        selectedCompounds > 1 )
                {
                    // An ion breakdown profile works on one compound, so two or more checked rows
                    // stop the run here.
                    MessageBox.Show( Properties.Resource.MSG_OPTZN_SELECT_ONLYONE, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                string strFindComp = "";

                // The three validators run in turn on the checked rows, each with its second
                // argument set to true; the first one that fails ends the method with false.
                if( !ValidateFragmentorsForOptimization( selectedRows, true, out strFindComp ) )
                {
                    return false;
                }

                if( !ValidateCEsForOptimization( selectedRows, true, out strFindComp ) )
                {
                    return false;
                }

                if( !ValidateCellAccelVoltageForOptimization( selectedRows, true, out strFindComp ) )
                {
                    return false;
                }

                if( optimizationType == OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION || 
                        optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE ) 
                {                  
                    // Every setup tab is validated; the enclosing condition always holds after the
                    // entry check.
                    if( !ValidateAllSetupTabs() )
                    {
                        return false;
                    }
                }
                
                //Added V2 Migration
                if (ckMultiCompoundMRMRun.Checked && !DoMultiCompoundValidation(selectedRows, true))
                    return false;

                // For a normal run the distinct non-empty polarities are gathered from all method
                // rows, hidden or not, and the scan stops once two are found, since only
                // "Negative" and "Positive" are tested afterwards.
                if( optimizationType == OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION ) 
                {
                    //Tell how many polarities of the selected methods
                    List<string> listPolarities = new List<string>();
                    for( int i = ultraGridMultipleMethod.Rows.Count - 1; i >= 0; i-- )
                    {
                        if( !string.IsNullOrEmpty( ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text ) ) 
                        { 
                            if( listPolarities.Count < 2 && !listPolarities.Contains(ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text) )
                            {
                                listPolarities.Add( ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text );
                            }

                            if( listPolarities.Count >= 2 )
                            {
                                break;
                            }
                        }
                    }
                    // A polarity in use needs at least one checked adduct of that sign. For
                    // example, methods whose only polarity is "Negative" fail here when no
                    // negative adduct is checked, while an empty positive adduct list is then
                    // accepted.
                    if( chklstNegativeIons.CheckedItems.Count <= 0 && listPolarities.Contains( "Negative" ) )
                    {
                        ultraTabCtrl.Tabs[TAB_PRECURSORIONSEL_KEY].Selected = true;

                        MessageBox.Show( Properties.Resource.MSG_NEGATIVE_ADDUCT_MISSING_OPTZN, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                        return false;
                    }

                    if( chklstPositiveIons.CheckedItems.Count <= 0 && listPolarities.Contains( "Positive" ) )
                    {
                        ultraTabCtrl.Tabs[TAB_PRECURSORIONSEL_KEY].Selected = true;

                        MessageBox.Show( Properties.Resource.MSG_POSITIVE_ADDUCT_MISSING_OPTZN, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                        return false;
                    }
                }
                else if( optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE ) 
                {
                    //Tell the polarity of the selected methods
                    List<string> listLocalPolarities = new List<string>();
                    // For an ion breakdown profile only selected method rows count, or the sole
                    // visible row, which is selected below. The first such row with a polarity
                    // decides the result.
                    for( int i = ultraGridMultipleMethod.Rows.Count - 1; i >= 0; i-- )
                    {
                        if( ( ultraGridMultipleMethod.Rows[i].Selected ||
                              ( ultraGridMultipleMethod.Rows.VisibleRowCount == 1 && !ultraGridMultipleMethod.Rows[i].Hidden ) ) && 
                            !string.IsNullOrEmpty( ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text ) ) 
                        { 
                            if( listLocalPolarities.Count < 1 && !listLocalPolarities.Contains(ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text) )
                            {
                                listLocalPolarities.Add( ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text );
                            }

                            if( listLocalPolarities.Count >= 1 )
                            {
                                break;
                            }
                        }
                    }
                    // The same adduct rule as for a normal run, applied to the single polarity
                    // found above.
                    if( chklstNegativeIons.CheckedItems.Count <= 0 && listLocalPolarities.Contains( "Negative" ) )
                    {
                        ultraTabCtrl.Tabs[TAB_PRECURSORIONSEL_KEY].Selected = true;

                        MessageBox.Show( Properties.Resource.MSG_NEGATIVE_ADDUCT_MISSING_OPTZN, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                        return false;
                    }

                    if( chklstPositiveIons.CheckedItems.Count <= 0 && listLocalPolarities.Contains( "Positive" ) )
                    {
                        ultraTabCtrl.Tabs[TAB_PRECURSORIONSEL_KEY].Selected = true;

                        MessageBox.Show( Properties.Resource.MSG_POSITIVE_ADDUCT_MISSING_OPTZN, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                        return false;
                    }
                }

                // Method table, ion source, path length and data folder checks follow; this
                // condition also always holds after the entry check.
                if( optimizationType == OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION || 
                        optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE ) 
                {                    
                    // Walks all method rows top to bottom, skipping hidden rows and the "Unknown
                    // Method" placeholder; invalidRows holds the total row count, and visibleRows
                    // counts only the rows actually validated.
                    UltraGridRow firstRow = null;
                    int invalidRows = ultraGridMultipleMethod.Rows.Count;
                    int visibleRows = 0;
                            
                    for( int i = 0; i < invalidRows; i++ )
                    {
                        firstRow = ultraGridMultipleMethod.Rows[i];
                        if( firstRow.Hidden || firstRow.Cells["MethodName"].Text == "Unknown Method" ) 
                        { 
                            continue; 
                        }
                        visibleRows++;
                        // On the first row that fails ValidateMultipleMethodTableRow, the grid
                        // scrolls that row to the top of its first scroll region and the setup tab
                        // is shown before returning false.
                        if( !ValidateMultipleMethodTableRow( ref firstRow ) )
                        {
                            ultraGridMultipleMethod.DisplayLayout.RowScrollRegions[0].FirstRow = ultraGridMultipleMethod.Rows[i];
                            ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;

                            MessageBox.Show( Properties.Resource.MSG_METHOD_NOT_EXIST, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                            return false;
                        }
                    }

                    // At least one method must remain after the skips above; a grid holding only
                    // hidden or placeholder rows is treated as having no method at all.
                    if (visibleRows == 0)
                    {
                        ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;

                        MessageBox.Show(Properties.Resource.MSG_ADD_METHOD, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }



                    // Name of the installed source looked up by SourceInstalled. If the map has no
                    // entry or the lookup throws, it stays empty, and then in the non-multimode
                    // branch below only rows with an empty IonSource cell can match.
                    string trimmedIonSourceName = "";
                    {
                        try
                        {
                            if (m_mapIonSourceTypeVsIonSourceName.ContainsKey(m_voyagerAdaptor.SourceInstalled))
                            {
                                trimmedIonSourceName = m_mapIonSourceTypeVsIonSourceName[m_voyagerAdaptor.SourceInstalled];
                            }
                        }
                        catch (Exception /*nx*/)
                        {
                            // Ref. #921a. Suppress this Info. Voyager seems to contain some obsolete MS source types.
                        }
                    }


                    string strLocalMessage = "";
                    // The ion source message differs only by optimization type.
                    if (optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE)
                    {
                        strLocalMessage = Properties.Resource.MSG_INVDT_IONSOURCE_IBP;
                    }
                    else 
                    {
                        strLocalMessage = Properties.Resource.MSG_INVDT_IONSOURCE_OPT;
                    }

                    // Every visible, non-placeholder method row must name a compatible source; the
                    // comparison with trimmedIonSourceName is exact and case-sensitive, while
                    // "Multimode" is matched ignoring case.
                    for (int i = ultraGridMultipleMethod.Rows.Count - 1; i >= 0; i--)
                    {
                        if ((ultraGridMultipleMethod.Rows[i].Hidden == false) && ( ! (ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text == "Unknown Method") ) )
                        {
                            string methodIonSourceNameExtracted = ultraGridMultipleMethod.Rows[i].Cells["IonSource"].Text;
                 
                            if (m_voyagerAdaptor.SourceInstalled == MSSourceType.Multimode)
                            {
                                // Ref. #921a. With a multimode source, methods for the installed source or for multimode are accepted.
                                if ((methodIonSourceNameExtracted != trimmedIonSourceName) && (string.Compare(methodIonSourceNameExtracted, ("Multimode"), true) != 0) ) 
                                {
                                    MessageBox.Show(strLocalMessage, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    return false;
                                }
                            }
                            else
                            {
                                // Ref. #921a. For other sources enforce compatibility by returning on Incompatible.
                                if( methodIonSourceNameExtracted != trimmedIonSourceName ) 
                                {
                                    MessageBox.Show( strLocalMessage, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                                    return false;
                                }
                            }
                        }
                    }

                    int nMaxDataPathLength = 254;
                    // Both helpers return character counts that feed only the path length estimate
                    // below.
                    int iLongestNameLength = FindLongestCompoundNameInSelectedGridRows( selectedRows ) ;
                    int iLongestMethodNameLength = FindLongestMethodNameInMultiMethodControl();

                    // Data File path length = 2 * longest compound name + 2 * (longest method name - 2)
                    //                         + number of letters in data folder + number of letters in project name
                    int iDataFilePathLength = 2 * iLongestNameLength + 
                                                2 * ( iLongestMethodNameLength - 2) + 
                                                txtDataFile.Text.Length + m_projectName.Length;

                    int iMaxFileNameLength = 70;

                    // Worked example: a longest compound name of 20, a longest method name of 12,
                    // a 30-character data folder and a 10-character project name give 40 + 20 + 30
                    // + 10 = 100, and 100 + 70 = 170 passes. The check fails only when the sum is
                    // greater than 254, so with the same other values a 62-character compound name
                    // gives exactly 254 and still passes, while 63 gives 256 and fails.
                    if( (iDataFilePathLength + iMaxFileNameLength) > nMaxDataPathLength)
                    {
                        MessageBox.Show(string.Format(Optimator.OptimatorUI.Properties.Resource.ERR_DATA_FILE_PATH_WILL_EXCEED_LIMIT,(iDataFilePathLength + iMaxFileNameLength), nMaxDataPathLength), strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
            
                    #region Checks whether the Provided directory name is valid or not
                    // If the data folder fails ValidateFolderPath the user may create it:
                    // answering No shows a message and returns false, while answering Yes creates
                    // the folder and validation carries on.
                    if( !ValidateFolderPath( txtDataFile.Text ) )
                    {
                        ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;

                        if( DialogResult.Yes == MessageBox.Show( Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_CREATE_DATAFOLDER_YESNO,
                                                                strOptMsgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) )
                        {
                            if( System.IO.Directory.CreateDirectory( txtDataFile.Text ) == null )
                            {
                                MessageBox.Show( Optimator.OptimatorUI.Properties.Resource.MSG_CANT_CREATE_FOLDER + " " + Optimator.OptimatorUI.Properties.Resource.MSG_SEL_VALID_DATAFOLDER,
                                                    strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show( Optimator.OptimatorUI.Properties.Resource.MSG_SEL_VALID_DATAFOLDER,
                                                strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information );
                            return false;
                        }
                    }
                    #endregion
                }
        
                //Save baseline value
                int nFragSteps = m_optimizer.MaxFragmentorSteps, nCESteps = m_optimizer.MaxCESteps;
                // The coarse fragmentor bounds start at -1, so a blank or unparsable text box
                // fails the greater-than-zero test further down and yields a disabled range; the
                // fine step falls back to the optimizer's fragmentor step count if its box cannot
                // be parsed.
                float fBaselineFragVoltage_coarse_From = -1f, fBaselineFragVoltage_coarse_To = -1f, fBaselineFragVoltage_coarse_Step = nFragSteps;
                float fFragVoltageFineStep = nFragSteps;
                try {
                    fBaselineFragVoltage_coarse_From = (float)Convert.ToDouble( txtFragCoarseFrom.Text );
                } catch(Exception /*nx*/) { }
                try {
                    fBaselineFragVoltage_coarse_To = (float)Convert.ToDouble( txtFragCoarseTo.Text );
                } catch(Exception /*nx*/) { }

                // The coarse step is the span divided into MaxFragmentorSteps - 1 intervals and
                // truncated to a whole number. From 100 to 200 with 5 steps gives 100 / 4 = 25;
                // from 100 to 195 with 4 steps gives 95 / 3 = 31.67, stored as 31. With both boxes
                // unparsable the bounds are -1 and -1, giving a step of 0.
                fBaselineFragVoltage_coarse_Step = ( int ) ( ( fBaselineFragVoltage_coarse_To - fBaselineFragVoltage_coarse_From ) / ( nFragSteps - 1 ) );

                try {
                    fFragVoltageFineStep = (float)Convert.ToDouble( txtFragFineStep.Text );
                } catch(Exception /*nx*/) { }

                // Collision energy bounds start at 0, so an unparsable box leaves that end at 0.
                float fCollisionEnergy_coarse_From = 0f, fCollisionEnergy_coarse_To = 0f, fCollisionEnergy_coarse_Step = nCESteps, fCollisionEnergy_fine_Step = nCESteps;
                try {
                    fCollisionEnergy_coarse_From = (float)Convert.ToDouble( txtCECoarseFrom.Text );
                } catch(Exception /*nx*/) { }
                try {
                    fCollisionEnergy_coarse_To = (float)Convert.ToDouble( txtCECoarseTo.Text );
                } catch(Exception /*nx*/) { }
                // Same truncating formula as the fragmentor step: 0 to 40 with MaxCESteps of 5
                // gives 40 / 4 = 10.
                fCollisionEnergy_coarse_Step = (int) ( ( fCollisionEnergy_coarse_To - fCollisionEnergy_coarse_From ) / ( nCESteps - 1 ) );
                // The fine CE step is fixed at 4 and does not read any text box.
                fCollisionEnergy_fine_Step = 4f;

                string methodXml = string.Empty;

                if (optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE)
                {
                    // When exactly one method row is visible it is selected automatically,
                    // matching the earlier polarity loop, which treats a sole visible row as
                    // chosen. Otherwise the user's own selection must contain exactly one row, or
                    // the method returns false.
                    if (ultraGridMultipleMethod.Rows.VisibleRowCount == 1)
                    {
                        foreach (UltraGridRow r in ultraGridMultipleMethod.Rows)
                        {
                            if (!r.Hidden)
                            {
                                r.Selected = true;// Marking it selected.
                                break;// Only valid row detected. Break.
                            }
                        }
                    }
                    if (ultraGridMultipleMethod.Selected.Rows.Count <= 0)
                    {
                        MessageBox.Show(Properties.Resource.MSG_SELECT_METHOD, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    if (ultraGridMultipleMethod.Selected.Rows.Count > 1)
                    {
                        MessageBox.Show(Properties.Resource.MSG_SELECT_ONLYONE_METHOD, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }

                    // The true argument is passed only for the ion breakdown profile, after the
                    // single-selection check.
                    methodXml = GenerateXmlStringForMethodInformation(true);
                }
                else
                {
                    methodXml = GenerateXmlStringForMethodInformation(false);
                }

                string selectedCompoundXml = "";

                DataTable dataTableSelectedCompoundsInfo;
                if (optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE)
                {
                    // Index 0 exists because the checks above leave exactly one selected method
                    // row; its method ID is passed to the compound XML builder.
                    string selectedMethodID = ultraGridMultipleMethod.Selected.Rows[0].Cells[OPTCMPINFO_METHODID].Text;
                    selectedCompoundXml = GenerateXmlStringForSelectedCoumpounds(selectedMethodID, out dataTableSelectedCompoundsInfo);
                }
                else
                {
                    selectedCompoundXml = GenerateXmlStringForSelectedCoumpounds(out dataTableSelectedCompoundsInfo);
                }

                // Multi-charged optimization is turned on only when every selected compound row
                // has precursor ion, fragmentor and product ion filled in. One blank field in any
                // row turns it off, and an empty table leaves it true.
                hasChargeStates = true;
                foreach (DataRow dr in dataTableSelectedCompoundsInfo.Rows)
                {
                    if (string.IsNullOrEmpty(dr[OPTCMPINFO_PRECURSORION].ToString())
                        || string.IsNullOrEmpty(dr[OPTCMPINFO_FRAGMENTOR].ToString())
                        || string.IsNullOrEmpty(dr[OPTCMPINFO_PRODUCTION].ToString()))
                    {
                        hasChargeStates = false;
                        break;
                    }
                }


                // A null run data object ends the method with false and no message.
                IOptRunData optRunData = m_optimizer.GetOptimatorRunDataObject();
                if (optRunData == null)
                {
                    return false;
                }

                // Optimator project type
                optRunData.ProjectType = OPTIMIZER_PROJECT_TYPE.LCMS_PROJECT;
                // Optimator project name
                if (m_bIsDefaultProject)
                {
                    // The default project sends an empty project name, and it is also skipped by
                    // the database save at the end.
                    optRunData.ProjectName = "";
                }
                else
                {
                    optRunData.ProjectName = m_projectName;
                }

                //Set data
                float[] arrPosIons = GetSelectedIons(IONTYPE.ADDUCT_POSTIVE_ION);
                float[] arrNegIons = GetSelectedIons(IONTYPE.ADDUCT_NEGATIVE_ION);
                // The checked positive and negative adduct values are passed together in one call.
                optRunData.SetAdductIons(arrPosIons, arrNegIons);

                float[] arrCharges = GetChargeState();
                optRunData.SetChargeStates(arrCharges);
                // The checkbox for ignoring adduct priority maps to using the most abundant
                // precursor ion.
                optRunData.UseMostAbundantPrecursorIon = ckIgnoreAdductPriority.Checked;

                // Each exclusion detail counts only when its own checkbox and the matching
                // exclusion radio button are both checked; the neutral-loss detail needs at least
                // one checked neutral loss instead of a checkbox.
                bool excludePrecMZVal = (rdoExcludePrecIon.Checked && ckPrecursorIonMZVals.Checked);
                bool excludePrecMinAbund = (rdoExcludePrecIon.Checked && ckPrecursorIonMinAbund.Checked);
                bool excludeProdMZValWinow = (rdoExcludeProdIon.Checked && ckProductIonMZVals.Checked);
                bool excludeProdMinAbund = (rdoExcludeProdIon.Checked && ckProductIonMinAbund.Checked);
                bool excludeProdNeutralLoss = (rdoExcludeProdIon.Checked && chklstNeutralLosses.CheckedItems.Count > 0);

                // The overall flags are true only when the radio button is on and at least one
                // detail of that kind is on; they are passed alongside the mass lists to
                // SetExclusionMasses.
                bool bExcludePrecurors = (rdoExcludePrecIon.Checked && (excludePrecMZVal || excludePrecMinAbund));
                bool bExcludeProducts = (rdoExcludeProdIon.Checked && (excludeProdMZValWinow || excludeProdMinAbund || excludeProdNeutralLoss));

                optRunData.SetPrecExclusionDetails(excludePrecMZVal, excludePrecMinAbund);
                optRunData.SetProdExclusionDetails(excludeProdMZValWinow, excludeProdMinAbund, excludeProdNeutralLoss);

                float[] arrPrecursorMasses = GetExclusionMasses(EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES);
                float[] arrPrductMasses = GetExclusionMasses(EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES);

                optRunData.SetExclusionMasses( bExcludePrecurors, arrPrecursorMasses, bExcludeProducts, arrPrductMasses );

                // The out arrays receive the lower and upper ends of the precursor and product
                // exclusion ranges, which are then passed to the run data in a single call.
                float[] exclPrecLowerMassValue = null;
                float[] exclPrecHigherMassValue = null;
                float[] exclProdLowerMassValue = null;
                float[] exclProdHigherMassValue = null;
                GetExclusionRanges(EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES, out exclPrecLowerMassValue, out exclPrecHigherMassValue);
                GetExclusionRanges(EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES, out exclProdLowerMassValue, out exclProdHigherMassValue);
                optRunData.SetExclusionRanges(exclPrecLowerMassValue, exclPrecHigherMassValue,
                                            exclProdLowerMassValue, exclProdHigherMassValue);

                // The precursor minimum abundance is read when either the exclusion radio button
                // or the abundance checkbox is checked, and is converted to a 64-bit integer; text
                // that fails to convert gives 0. The product value below follows the same rule but
                // converts to a 32-bit integer.
                if (rdoExcludePrecIon.Checked || ckPrecursorIonMinAbund.Checked)
                {
                    try
                    {
                        optRunData.MinimumPrecursorAbundance = Convert.ToInt64(txtPrecursorIonMinAbund.Text);
                    }
                    catch (Exception /*nx*/)
                    {
                        optRunData.MinimumPrecursorAbundance = 0;
                    }
                }

                if (rdoExcludeProdIon.Checked || ckProductIonMinAbund.Checked)
                {
                    try
                    {
                        optRunData.MinimumProductAbundance = Convert.ToInt32(txtProductIonMinAbund.Text);
                    }
                    catch (Exception /*nx*/)
                    {
                        optRunData.MinimumProductAbundance = 0;
                    }
                }

                // Neutral losses are sent only when product exclusion is on and at least one loss
                // is checked.
                if (excludeProdNeutralLoss)
                {
                    float[] arrNeutLossIons = GetSelectedIons(IONTYPE.NEUTRAL_LOSSES);
                    optRunData.SetNeutralLosses(arrNeutLossIons);
                }

                double lowMassAbsolute = 0;
                // The low mass limit is either absolute or a percentage, chosen by radio button.
                // Unparsable text sets the chosen limit to 0, and with neither radio button
                // checked no limit is written.
                if (rdoLowMass.Checked)
                {
                    try
                    {
                        lowMassAbsolute = Convert.ToDouble(txtLowMass.Text);
                        optRunData.MinimumScanMassAbsolute = (float)lowMassAbsolute;
                    }
                    catch (Exception /*nx*/)
                    {
                        optRunData.MinimumScanMassAbsolute = 0;
                    }
                }
                else if (rdoLowMassInPercentage.Checked)
                {
                    int lowMassInPercentage = 0;
                    try
                    {
                        lowMassInPercentage = Convert.ToInt32(txtLowMassInPercentage.Text);
                        optRunData.MinimumScanMassPercent = lowMassInPercentage;
                    }
                    catch (Exception /*nx*/)
                    {
                        optRunData.MinimumScanMassPercent = 0;
                    }
                }

                // The data folder text is passed as typed, after the folder check above may have
                // created it.
                optRunData.OptimatorDataPath = txtDataFile.Text;

                // Sample introduction falls back to HPLC whenever neither infusion radio button is
                // checked.
                if (rdoManualInfusion.Checked)
                {
                    optRunData.SampleIntroductionMethod = SampleIntroductionMethod.MANUAL_INFUSION;
                }
                else if (rdoAutoInfusion.Checked)
                {
                    optRunData.SampleIntroductionMethod = SampleIntroductionMethod.AUTOMATIC_INFUSION;
                }
                else
                {
                    optRunData.SampleIntroductionMethod = SampleIntroductionMethod.HPLC;
                }

                optRunData.EnableFineFragOptimization = ckFragFine.Checked;
                // With fine fragmentor optimization off, the fine step is forced to 0 before the
                // range is set.
                if (!ckFragFine.Checked)
                {
                    fFragVoltageFineStep = 0f;
                }

                // An enabled fragmentor range needs both coarse bounds to be positive and both
                // boxes to be non-blank; otherwise a 0-to-1 placeholder is sent with the last
                // argument false. For example, From 100 with To left blank takes the placeholder
                // branch.
                if (fBaselineFragVoltage_coarse_From > 0 && fBaselineFragVoltage_coarse_To > 0 &&
                    !string.IsNullOrEmpty(txtFragCoarseFrom.Text.Trim()) && !string.IsNullOrEmpty(txtFragCoarseTo.Text.Trim()))
                {
                    optRunData.SetFragmentorRange(fBaselineFragVoltage_coarse_From, fBaselineFragVoltage_coarse_To, fBaselineFragVoltage_coarse_Step,
                                                  0, 0, fFragVoltageFineStep, true);
                }
                else
                {
                    optRunData.SetFragmentorRange(0f, 1f, fBaselineFragVoltage_coarse_Step, 0f, 1f, fFragVoltageFineStep, false);
                }

                float fixedFragmentor = -1;
                // float.TryParse sets the value to 0 when parsing fails, so the -1 start is
                // overwritten; the checkbox state is passed separately.
                float.TryParse(txtFixedFrag.Text, out fixedFragmentor);
                optRunData.SetFixedFragmentor(fixedFragmentor, ckFixedFragmentor.Checked);

                // Fine CE optimization is always requested. The CE range is sent as disabled only
                // when both coarse ends are 0 or below, so one positive end is enough: From 0 and
                // To 40 gives an enabled range of 0 to 40 with step 10.
                optRunData.EnableFineCEOptimization = true;
                if (fCollisionEnergy_coarse_From <= 0 && fCollisionEnergy_coarse_To <= 0)
                {
                    optRunData.SetCollisionEnergyRange(0f, 1f, fCollisionEnergy_coarse_Step, 0f, 0f, 1f, false);
                }
                else
                {
                    optRunData.SetCollisionEnergyRange(fCollisionEnergy_coarse_From, fCollisionEnergy_coarse_To, fCollisionEnergy_coarse_Step, 0f, 0f, fCollisionEnergy_fine_Step, true);
                }

                // The CE formula is sent with both coefficients 0; only the use-initial-value
                // checkbox varies.
                optRunData.SetCEFormula(0.0f, 0.0f, ckCEUseInitialValue.Checked);

                float fixedCellAccelV = -1;
                // Unparsable cell accelerator text becomes 0 through TryParse.
                float.TryParse(txtCellAccelV.Text, out fixedCellAccelV);
                optRunData.SetFixedCellAccelV(fixedCellAccelV);

                //Added V2 Migration

                optRunData.PerformMultiCompoundMRMRun = ckMultiCompoundMRMRun.Checked;
                optRunData.RunMRMOption = rdoMRM.Checked;

                // Multiple Compound Run Methodld
                if (optRunData.PerformMultiCompoundMRMRun)
                {
                    // IsMultiCompoundMRMRun mirrors the MRM radio button, the same value already
                    // assigned to RunMRMOption.
                    if (rdoMRM.Checked)
                        optRunData.IsMultiCompoundMRMRun = true;
                    else
                        optRunData.IsMultiCompoundMRMRun = false;

                    // Distinct method IDs are read back from the compound XML built earlier. Each
                    // Compound element's child named by OPTCMPINFO_METHODID is trimmed, blank IDs
                    // are skipped, and duplicates are dropped with a case-sensitive match.
                    XmlDocument compoundXml = new XmlDocument();
                    compoundXml.LoadXml(selectedCompoundXml);

                    List<string> methodList = new List<string>();
                    foreach (XmlNode compNode in compoundXml.SelectNodes("//Compound"))
                    {
                        string methodId = compNode.SelectSingleNode(OPTCMPINFO_METHODID).InnerText.Trim();

                        if (String.IsNullOrEmpty(methodId) == false && (methodList.Contains(methodId) == false))
                            methodList.Add(methodId.ToString());
                    }

                    // Compounds spread over two or more methods require the user to pick one
                    // method for the multi-compound run; one method or none skips the dialog and
                    // clears the method ID.
                    if (methodList.Count > 1)
                    {
                        // Multiple Methods
                        MessageBox.Show(Properties.Resource.MSG_MULTICMPD_SELECT_METHOD, Properties.Resource.SELECT_METHOD, MessageBoxButtons.OK);
                        // Clone copies only the table schema; matching rows from the method view
                        // are then imported, comparing IDs without regard to case. Because the
                        // view is walked from its end, the dialog lists them in reverse view
                        // order.
                        System.Data.DataTable dt = m_multipleMethodInfo.DataView.Table.Clone();

                        int drCount = m_multipleMethodInfo.DataView.Count;
                        for (int i = drCount - 1; i >= 0; i--)
                        {
                            foreach (string strMethid in methodList)
                            {
                                if (String.Compare(m_multipleMethodInfo.DataView[i][OPTCMPINFO_METHODID].ToString(), strMethid, true) == 0)
                                {
                                    dt.ImportRow(m_multipleMethodInfo.DataView[i].Row);
                                    break;
                                }
                            }
                        }

                        // The dialog routes its help requests to InnerDialog_HelpRequested and
                        // takes its title from the resource string.
                        MethodSelectionDialog dlg = new MethodSelectionDialog(dt.DefaultView);
                        dlg.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);
                        dlg.Text = Properties.Resource.MSG_OPT_SELECTMETHOD;

                        // OK stores the chosen method ID, marks a multi-method run and shows the
                        // wait cursor for the work that follows; Cancel clears both values and
                        // returns false, ending the optimization request.
                        if (DialogResult.OK == dlg.ShowDialog())
                        {
                            Refresh();
                            Cursor.Current = Cursors.WaitCursor;
                            optRunData.MultiCompoundMethodId = dlg.ProjectMethodID;
                            optRunData.MultiCompoundMultiMethodRun = true;
                        }
                        else
                        {
                            // User selected cancel, Cancelling Optimize
                            optRunData.MultiCompoundMethodId = string.Empty;
                            optRunData.MultiCompoundMultiMethodRun = false;
                            return false;
                        }
                    }
                    else
                    {
                        // Single method for Multiple compound run
                        // or No method
                        optRunData.MultiCompoundMethodId = string.Empty;
                        optRunData.MultiCompoundMultiMethodRun = false;
                    }
                }

                optRunData.PerformMultiChargedOptimization = hasChargeStates;
                optRunData.GoIntoStandbyModeAfterOptimization = ckInstStandBy.Checked;

                //code to set dwell time constant
                int uiDwellTime = 0;
                // Unparsable dwell time becomes 0 through int.TryParse.
                int.TryParse(txtDwellTime.Text, out uiDwellTime);
                optRunData.DwellTimeConstant = uiDwellTime;
                //Enabling the print preview parameter
                optRunData.PrintPreviewReport = true;

                // Compound and method XML are handed over last, after all other run settings are
                // in place.
                optRunData.SetCompoundsInfo(selectedCompoundXml, methodXml);

                // Only named projects are saved, and only once the run data is complete. Project
                // fields are copied into m_projectInfo first; then compound, adduct and exclusion
                // records are written, method and project info are saved, and the configuration
                // comes last. An exception from any of these steps is handled by the catch below,
                // so the method then returns false.
                if (!m_bIsDefaultProject)
                {
                    if (optimizationType == OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION ||
                        optimizationType == OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE)
                    {

                        SetValueAllToProjectInfo(ref m_projectInfo);
                        SaveCompoundRecordsInDataBase(ref m_compoundInfo, m_projectName);

                        SaveAdductsRecordsInDataBase();
                        SaveExclusionsRecordsInDataBase();

                        m_multipleMethodInfo.Save();
                        m_projectInfo.Save();

                        SaveProjectConfiguration();
                    }
                }

                return true;
            }
            catch (System.Exception e )
            {
                // Any exception during validation or filling is traced and written to the console.
                // The user sees a message only for ion breakdown profiles, so a normal
                // optimization fails without one.
                TraceMe.TraceError(1, strTrace, "Exception : " + e.Message);
                Console.WriteLine( "Exception in OptimatorUI.FillOptimatorRunData(): " + e.Message );
                if (optimizationType != OPTIMIZATION_TYPE.NORMAL_OPTIMIZATION)
                {
                    MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_OPTZN_FILL_DATA_FAIL, strOptMsgTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                TraceMe.Exit(1, strTrace);
            }

            // Reached only after an exception, since every other path returns inside the try
            // block.
            return false;           
        }
    }
}

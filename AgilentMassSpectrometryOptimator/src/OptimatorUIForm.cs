/*
 * Turns the form's settings and the selected compound grid rows into the run-settings object that
 * drives an optimizer run. FillOptimatorRunData reads text boxes, check boxes and radio buttons,
 * parses numbers with fallback values, and writes everything onto the IOptRunData object obtained
 * from m_optimizer. GetExclusionRanges, GetExclusionMasses, GetSelectedIons and GetChargeState
 * turn control contents into float arrays. Each returns empty arrays when its option is off or on
 * failure. GenerateXmlStringForSelectedCoumpounds and the four Copy helpers flatten the grid's
 * compound, method, precursor ion and product ion bands (0 to 3) into rows built from a schema
 * file, then serialize them to XML. Most exceptions are caught and written to the console.
 */
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    using Agilent.MassSpectrometry.Optimator.Optimizer;
    using Agilent.MassSpectrometry.Optimator.Shared;

    using Infragistics.Win.UltraWinGrid;

    using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

    /// <summary>
    /// Class implementing Optimator UI. 
    /// </summary>
    internal partial class OptimatorUI : Form
    {
        #region Private Methods

        /// <summary>
        /// Fill the optimator run data object from the UI settings and the selected grid rows.
        /// </summary>
        /// <param name="listGridRows">The list of selected grid rows(sample lines).</param>
        /// <returns>True if the optimator run data object created successfully</returns>
        private bool FillOptimatorRunData(List<UltraGridRow> listGridRows)
        {
            // Any exception inside this block is caught below, written to the console, and turned
            // into a false return, so callers see only a bool and never the cause.
            try
            {
                // With no selected rows the compound tab is brought to the front so the user can
                // pick compounds, and the method returns before any run data object is fetched or
                // changed.
                if (listGridRows == null || listGridRows.Count <= 0)
                {
                    this.ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                    return false;
                }
         
                bool isPrimaryMRMSelected = true;
                
                // The optimizer's maximum step counts set how many coarse points the fragmentor
                // and collision energy ramps are split into (steps minus one intervals, see the
                // step size lines below).
                int nMaxFragmentorSteps = m_optimizer.MaxFragmentorSteps;
                int nMaxCESteps = m_optimizer.MaxCESteps;
                
                float stepSize, fineStepSize, fApproximateDwellTime;
                // The -1 values act as "not parsed" markers: a box that fails to parse leaves its
                // bound at -1, and the negative check before SetFragmentorRange then disables the
                // coarse fragmentor range.
                float minPrecursor = -1;
                float maxPrecursor = -1;

                fineStepSize = nMaxFragmentorSteps;

                try { minPrecursor = (float)Convert.ToDouble(this.txtFragCoarseFrom.Text); } catch (Exception) {/*do nothing */}
                try { maxPrecursor = (float)Convert.ToDouble(this.txtFragCoarseTo.Text); }  catch (Exception) { }

                // The range is split into (steps - 1) intervals and truncated to a whole number by
                // the int cast. Example: 50 to 200 with 7 steps gives 150 / 6 = 25; 50 to 200 with
                // 5 steps gives 37.5, stored as 37. If both boxes failed, -1 - -1 gives a step of
                // 0.
                stepSize = (int)((maxPrecursor - minPrecursor) / (nMaxFragmentorSteps - 1));

                // When the fine step box does not parse, fineStepSize keeps the value assigned
                // above. It is forced to 0 later if fine fragmentor optimization is unchecked.
                try { fineStepSize = (float)Convert.ToDouble(this.txtFragFineStep.Text); } catch (Exception) { }

                float ceMinPrecursor, ceMaxPrecursor, ceStepSize;
                // Collision energy bounds default to 0 rather than -1, so the enable check further
                // down tests for values at or below zero instead of negatives.
                ceMinPrecursor = ceMaxPrecursor = 0;

                try { ceMinPrecursor = (float)Convert.ToDouble(this.txtCECoarseFrom.Text); } catch (Exception) {/*do nothing */}
                try { ceMaxPrecursor = (float)Convert.ToDouble(this.txtCECoarseTo.Text); }   catch (Exception) {/*do nothing */}

                // Same truncated division as the fragmentor step. Example: 0 to 40 with 5 CE steps
                // gives 40 / 4 = 10.
                ceStepSize = (int)((ceMaxPrecursor - ceMinPrecursor) / (nMaxCESteps - 1));

                // Passed as the last argument of SetCollisionEnergyRange only when the collision
                // energy range is enabled. The disabled call passes 1 instead.
                fApproximateDwellTime = 4;

                string projectMethodID = string.Empty;
                string strXmlCompoundInfo = string.Empty;
                float[] fChargeStates = this.GetChargeState();
                DataTable dtCompounds;
                
                // Produces the compound XML and the dtCompounds table scanned just below. A null
                // table would throw in the loop and end up in the outer catch, returning false.
                strXmlCompoundInfo = this.GenerateXmlStringForCoumpounds(listGridRows, out dtCompounds);
                // The resulting ID is handed to SetCompoundsInfo together with the compound XML as
                // the last step of the fill.
                projectMethodID = this.GenerateXmlStringForMethodInformation(false);

                // The flag stays true only if every compound row has non-empty precursor ion,
                // fragmentor and product ion text. The first row missing any of the three clears
                // it and stops the scan. An empty table leaves it true. The result becomes
                // PerformMultiCompoundMRMRun's neighbour, PerformMultiChargedOptimization.
                isPrimaryMRMSelected = true;
                foreach (DataRow dr in dtCompounds.Rows)
                {
                    if (string.IsNullOrEmpty(dr[OPTCMPINFO_PRECURSORION].ToString()) || string.IsNullOrEmpty(dr[OPTCMPINFO_FRAGMENTOR].ToString()) || string.IsNullOrEmpty(dr[OPTCMPINFO_PRODUCTION].ToString()))
                    {
                        isPrimaryMRMSelected = false;
                        break;
                    }
                }
                             
                //Additional conditions
                if (string.IsNullOrEmpty(strXmlCompoundInfo))
                {
                    // An empty compound XML means there is nothing to run. Returning here, before
                    // the run data object is fetched, leaves that object untouched.
                    return false;
                }

                // Every setting below is written onto this single object from the optimizer. If it
                // is null, nothing is set and the fill reports failure.
                IOptRunData OptRunDataObject = m_optimizer.GetOptimatorRunDataObject();
                if (OptRunDataObject == null)
                {
                    return false;
                }

                // The default project is stored with an empty name instead of m_projectName.
                if (this.m_bIsDefaultProject)
                {
                    OptRunDataObject.ProjectName = "";
                }
                else
                {
                    OptRunDataObject.ProjectName = this.m_projectName;
                }
                
                float[] fPositiveAdd;
                float[] fNegativeAdd;
                
                // Positive and negative adduct masses come from separate checked lists. Checked
                // items that are plain numbers are used as they are; named adducts are looked up
                // by polarity in GetSelectedIons.
                fPositiveAdd = GetSelectedIons(IONTYPE.ADDUCT_POSTIVE_ION);
                fNegativeAdd = GetSelectedIons(IONTYPE.ADDUCT_NEGATIVE_ION);
                
                OptRunDataObject.SetAdductIons(fPositiveAdd, fNegativeAdd);
                fChargeStates = this.GetChargeState();
                OptRunDataObject.SetChargeStates(fChargeStates);

                // A checked "ignore adduct priority" box maps directly to using the most abundant
                // precursor ion.
                OptRunDataObject.UseMostAbundantPrecursorIon = this.ckIgnoreAdductPriority.Checked;

                // Each sub-option only counts while its section's exclude radio button is
                // selected. A box left checked under an inactive section therefore has no effect
                // on the run.
                bool bExcludePrecMZ = ((rdoExcludePrecIon.Checked == true) && (ckPrecursorIonMZVals.Checked == true));
                bool bExcludePrecAbund = ((this.rdoExcludePrecIon.Checked == true) && (ckPrecursorIonMinAbund.Checked == true));

                bool bExcludeProdMZ = ((this.rdoExcludeProdIon.Checked == true) && (this.ckProductIonMZVals.Checked == true));
                bool bExcludeProdAbund = ((this.rdoExcludeProdIon.Checked == true) && (this.ckProductIonMinAbund.Checked == true));
                bool bExcludeNeutral = ((this.rdoExcludeProdIon.Checked == true) && (this.chklstNeutralLosses.CheckedItems.Count > 0));

                // The overall flags are true when the section is active and at least one
                // sub-option applies. Example: product exclusion selected with only neutral losses
                // checked gives bExcludeProd true while bExcludeProdMZ and bExcludeProdAbund stay
                // false.
                bool bExcludePrec = ((this.rdoExcludePrecIon.Checked == true) && ((bExcludePrecMZ == true) || (bExcludePrecAbund == true)));
                bool bExcludeProd = ((this.rdoExcludeProdIon.Checked == true) && ((bExcludeProdMZ == true) || (bExcludeProdAbund == true) || (bExcludeNeutral == true)));

                OptRunDataObject.SetPrecExclusionDetails(bExcludePrecMZ, bExcludePrecAbund);
                OptRunDataObject.SetProdExclusionDetails(bExcludeProdMZ, bExcludeProdAbund, bExcludeNeutral);

                // Single masses and mass ranges are both read from the same m/z text box.
                // GetExclusionMasses keeps the items that parse as plain numbers, and
                // GetExclusionRanges keeps the "from-to" items. Each therefore skips the other's
                // entries.
                float[] fPrecExclusionMasses = this.GetExclusionMasses(EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES);
                float[] fProdExclusionMasses = this.GetExclusionMasses(EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES);

                OptRunDataObject.SetExclusionMasses(bExcludePrec, fPrecExclusionMasses, bExcludeProd, fProdExclusionMasses);

                float[] dStartMZRanges = null;
                float[] dEndMZRanges = null;
                float[] dProdStartMZRanges = null;
                float[] dProdEndMZRanges = null;

                this.GetExclusionRanges(EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES, out dStartMZRanges, out dEndMZRanges);
                this.GetExclusionRanges(EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES, out dProdStartMZRanges, out dProdEndMZRanges);
                OptRunDataObject.SetExclusionRanges(dStartMZRanges, dEndMZRanges, dProdStartMZRanges, dProdEndMZRanges);

                // The minimum abundance is read when either the radio button or the check box is
                // on, not only when both are. Text that fails to parse stores 0.
                if ((rdoExcludePrecIon.Checked == true) || (ckPrecursorIonMinAbund.Checked == true))
                {
                    try
                    {
                        OptRunDataObject.MinimumPrecursorAbundance = Convert.ToInt64(this.txtPrecursorIonMinAbund.Text);
                    }
                    catch (Exception)
                    {
                        OptRunDataObject.MinimumPrecursorAbundance = 0;
                    }
                }

                if ((rdoExcludeProdIon.Checked == true) || (ckProductIonMinAbund.Checked == true))
                {
                    try
                    {
                        // The product abundance is parsed as a 32-bit integer, while the precursor
                        // abundance above uses Int64. A value beyond the Int32 range throws and
                        // stores 0.
                        OptRunDataObject.MinimumProductAbundance = Convert.ToInt32(this.txtProductIonMinAbund.Text);
                    }
                    catch (Exception)
                    {
                        OptRunDataObject.MinimumProductAbundance = 0;
                    }
                }

                // Neutral loss masses are only sent when product exclusion is active and at least
                // one neutral loss is checked. Otherwise SetNeutralLosses is not called at all.
                if (bExcludeNeutral)
                {
                    float[] selectedIonsMasses = GetSelectedIons(IONTYPE.NEUTRAL_LOSSES);
                    OptRunDataObject.SetNeutralLosses(selectedIonsMasses);
                }


                // The low mass limit is absolute or a percentage depending on which radio button
                // is selected. If neither is selected, neither property is set. The percentage is
                // parsed as an integer, so "12.5" throws and stores 0.
                double dLowMass = 0;
                if (this.rdoLowMass.Checked == true)
                {
                    try
                    {
                        dLowMass = Convert.ToDouble(this.txtLowMass.Text);
                        OptRunDataObject.MinimumScanMassAbsolute = (float)dLowMass;
                    }
                    catch (Exception)
                    {
                        OptRunDataObject.MinimumScanMassAbsolute = 0;
                    }
                }
                else if (this.rdoLowMassInPercentage.Checked == true)
                {
                    int nLowMassPC = 0;
                    try
                    {
                        nLowMassPC = Convert.ToInt32(this.txtLowMassInPercentage.Text);

                        OptRunDataObject.MinimumScanMassPercent = nLowMassPC;
                    }
                    catch (Exception)
                    {
                        OptRunDataObject.MinimumScanMassPercent = 0;
                    }
                }

                // The data path is copied from the text box as typed, with no check here.
                OptRunDataObject.OptimatorDataPath = this.txtDataFile.Text;
                // HPLC is the fallback whenever neither infusion radio button is selected.
                if (this.rdoManualInfusion.Checked == true)
                {
                    OptRunDataObject.SampleIntroductionMethod = SampleIntroductionMethod.MANUAL_INFUSION;
                }
                else if (this.rdoAutoInfusion.Checked == true)
                {
                    OptRunDataObject.SampleIntroductionMethod = SampleIntroductionMethod.AUTOMATIC_INFUSION;
                }
                else
                {
                    OptRunDataObject.SampleIntroductionMethod = SampleIntroductionMethod.HPLC;
                }

                OptRunDataObject.EnableFineFragOptimization = this.ckFragFine.Checked;
                // With fine optimization off, the fine step is sent as 0 whatever the text box
                // held.
                if (this.ckFragFine.Checked == false)
                {
                    fineStepSize = 0;
                }

                // The coarse fragmentor range is disabled (sent as 0 to 1 with the flag false)
                // when either bound is negative or either box is blank or whitespace. Example: an
                // empty "From" box leaves minPrecursor at -1 and takes this branch.
                if ((minPrecursor < 0) || (maxPrecursor < 0) ||
                    this.txtFragCoarseFrom.Text.Trim().Length == 0 || this.txtFragCoarseTo.Text.Trim().Length == 0)
                {
                    OptRunDataObject.SetFragmentorRange(0f, 1f, stepSize, 0f, 1, fineStepSize, false);
                }
                else
                {
                    OptRunDataObject.SetFragmentorRange(minPrecursor, maxPrecursor, stepSize, 0f, 0, fineStepSize, true);
                }

                float fFixedFrag = -1;
                // float.TryParse sets the output to 0 when parsing fails, so a blank fixed
                // fragmentor box sends 0 rather than the -1 written on the line above. The same
                // applies to the cell accelerator voltage and dwell time below.
                float.TryParse(this.txtFixedFrag.Text, out fFixedFrag);
                OptRunDataObject.SetFixedFragmentor(fFixedFrag, ckFixedFragmentor.Checked);

                // The collision energy range is disabled only when both bounds are at or below
                // zero. One positive bound enables it. Example: 0 to 40 is sent with step 10 and 4
                // as the final argument.
                if ((ceMinPrecursor <= 0) && (ceMaxPrecursor <= 0))
                {
                    OptRunDataObject.SetCollisionEnergyRange(0f, 1f, ceStepSize, 0, 0, 1, false);
                }
                else
                {
                    OptRunDataObject.SetCollisionEnergyRange(ceMinPrecursor, ceMaxPrecursor, ceStepSize, 0, 0, fApproximateDwellTime, true);
                }
                // Both formula coefficients are sent as zero; only the "use initial value" flag
                // comes from the form.
                OptRunDataObject.SetCEFormula(0f, 0f, this.ckCEUseInitialValue.Checked);

                OptRunDataObject.PerformMultiCompoundMRMRun = this.ckMultiCompoundMRMRun.Checked;
                OptRunDataObject.RunMRMOption = this.rdoMRM.Checked;
                // Multi-charged optimization follows the compound scan above: it is on only when
                // every compound row has precursor, fragmentor and product values.
                OptRunDataObject.PerformMultiChargedOptimization = isPrimaryMRMSelected;

                float fCellAccelV = -1;
                float.TryParse(this.txtCellAccelV.Text, out fCellAccelV);
                OptRunDataObject.SetFixedCellAccelV(fCellAccelV);

                OptRunDataObject.GoIntoStandbyModeAfterOptimization = this.ckInstStandBy.Checked;

                int dwellTime = 0;
                int.TryParse(txtDwellTime.Text, out dwellTime);
                OptRunDataObject.DwellTimeConstant = dwellTime;

                // The compound data goes in last. Reaching the next line means every setter above
                // completed without throwing.
                OptRunDataObject.SetCompoundsInfo(strXmlCompoundInfo, projectMethodID);

                return true;
            }
            catch (Exception e)
            {
                // Only the message is kept, on the console. The caller gets false with the run
                // data object possibly partly filled.
                System.Console.WriteLine("Exception in OptimatorUI.FillOptimatorRunData(): " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Get exclusion ranges from text box
        /// </summary>
        /// <param name="exclusionMassType">Exclusion Mass type</param>
        /// <param name="fromRange">From Range ( from where exclusion ranges to be taken)</param>
        /// <param name="toRange">To Ranges (limited to this range)</param>
        private void GetExclusionRanges(EXCLUSIONMASSTYPE exclusionMassType, out float[] fromRange, out float[] toRange)
        {
            // Parses "from-to" items from the comma-separated m/z box into two parallel arrays,
            // where index i of each forms one range. Every path assigns both out arrays, with
            // empty arrays as the fallback.
            try
            {
                ArrayList arrFromRange = new ArrayList();
                ArrayList arrToRange = new ArrayList();

                string entryText = "";

                // Text is only taken when the requested type, its section radio button and its m/z
                // check box all agree. Any other combination yields empty arrays.
                if ((exclusionMassType == EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES) && (rdoExcludePrecIon.Checked == true) && (ckPrecursorIonMZVals.Checked == true))
                {
                    entryText = txtPrecursorIonMZVals.Text;
                }
                else if ((exclusionMassType == EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES) && (rdoExcludeProdIon.Checked == true) && (ckProductIonMZVals.Checked == true))
                {
                    entryText = txtProductIonMZVals.Text;
                }
                else
                {
                    fromRange = new float[0];
                    toRange = new float[0];

                    return;
                }

                List<string> splittedString = SharedGlobals.SplitString(entryText, ',');

                try
                {
                    foreach (string massRange in splittedString)
                    {

                        // Only items containing '-' are treated as ranges. Plain masses such as
                        // "150" are skipped here and picked up by GetExclusionMasses instead.
                        if (!string.IsNullOrEmpty(massRange) && massRange.IndexOf('-') >= 0)
                        {
                            List<string> eachRange = SharedGlobals.SplitString(massRange, '-');
                            // An item must split into exactly two parts. Anything producing more
                            // or fewer parts is dropped.
                            if (eachRange.Count == 2)
                            {
                                string sFromRange = eachRange[0].ToString().Trim();
                                string sToRange = eachRange[1].ToString().Trim();
                                // -1 marks a bound that did not parse. Example: "100-abc" leaves
                                // dbRange2 at -1, so the pair is dropped. An entered value of
                                // exactly -1 is indistinguishable and is also dropped.
                                double dbRange1 = -1;
                                double dbRange2 = -1;

                                try { dbRange1 = (float)Convert.ToDouble(sFromRange); }
                                catch (Exception) { /* do nothing */ }
                                try { dbRange2 = (float)Convert.ToDouble(sToRange); }
                                catch (Exception) { /* do nothing */ }

                                // Both bounds must have parsed for the pair to be stored. Their
                                // order is not compared, so "200-100" is stored as from 200, to
                                // 100.
                                if ((dbRange1 != -1) && (dbRange2 != -1))
                                {
                                    arrFromRange.Add(dbRange1);
                                    arrToRange.Add(dbRange2);
                                }
                            }
                        }
                    }
                }
                catch (Exception) { /* do nothing  - skip the errorneous mass ranges*/ }

                // The ArrayLists hold boxed doubles, because dbRange1 and dbRange2 are declared
                // double. Each value must be unboxed as double before the float cast; unboxing
                // straight to float would throw InvalidCastException.
                fromRange = new float[arrFromRange.Count];
                toRange = new float[arrToRange.Count];

                // The reverse loop writes each value to its own index, so the order in which the
                // ranges were entered is preserved.
                for (int cnt = arrToRange.Count - 1; cnt >= 0; cnt--)
                {
                    fromRange[cnt] = (float)(double)arrFromRange[cnt];
                    toRange[cnt] = (float)(double)arrToRange[cnt];
                }
            }
            catch (Exception)
            {
                fromRange = new float[0];
                toRange = new float[0];
            }
        }

        /// <summary>
        /// Get exclusion masses from the exlcusion list
        /// </summary>
        /// <param name="exclusionMassType">Exclusion list type</param>
        /// <returns></returns>
        private float[] GetExclusionMasses(EXCLUSIONMASSTYPE exclusionMassType)
        {
            // Same selection rule as GetExclusionRanges: the text is only used when the type,
            // section radio button and m/z check box all match. Otherwise an empty array is
            // returned.
            try
            {
                string entryText = "";

                if ((exclusionMassType == EXCLUSIONMASSTYPE.EXCLUSION_PRECURSOR_MASSES) && (rdoExcludePrecIon.Checked == true) && (ckPrecursorIonMZVals.Checked == true))
                {
                    entryText = txtPrecursorIonMZVals.Text;
                }
                else if ((exclusionMassType == EXCLUSIONMASSTYPE.EXCLUSION_PRODUCT_MASSES) && (rdoExcludeProdIon.Checked == true) && (ckProductIonMZVals.Checked == true))
                {
                    entryText = txtProductIonMZVals.Text;
                }
                else
                {
                    return new float[0];
                }
                
                string[] massRanges = entryText.Split(new[] {','});
                
                ArrayList arrMasses = new ArrayList();
                
                try
                {
                    foreach (string massRange in massRanges)
                    {
                        if (!string.IsNullOrEmpty(massRange))
                        {
                            double mass = 0;
                            try { mass = (float)Convert.ToDouble(massRange); }
                            catch (Exception) { continue; }
                            // The float-rounded value is widened back and boxed as a double, which
                            // is why the copy loop below unboxes with (double) first.
                            arrMasses.Add(mass);
                        }
                    }
                }
                catch (Exception) { /* do nothing  - skip the errorneous mass ranges*/ }

                float[] masses = new float[arrMasses.Count];

                for (int cnt = arrMasses.Count - 1; cnt >= 0; cnt--)
                {
                    masses[cnt] = (float)(double)arrMasses[cnt];
                }

                return masses;
            }
            catch (Exception)
            {
                return new float[0];
            }
        }

        /// <summary>
        /// Get Selected Precusor/Product or Neutral loss masses from the adduct/formula list
        /// </summary>
        /// <param name="ionType">Adduct/Formula type</param>
        /// <returns>Array of selected Precusor/Product or Neutral losses</returns>
        private float[] GetSelectedIons(IONTYPE ionType)
        {
            try
            {
                // Chooses one of the three checked lists by ion type. An unrecognised type returns
                // an empty array.
                CheckedListBox checkListBox;

                if (ionType == IONTYPE.ADDUCT_POSTIVE_ION)
                {
                    checkListBox = this.chklstPositiveIons;
                }
                else if (ionType == IONTYPE.ADDUCT_NEGATIVE_ION)
                {
                    checkListBox = this.chklstNegativeIons;
                }
                else if (ionType == IONTYPE.NEUTRAL_LOSSES)
                {
                    checkListBox = this.chklstNeutralLosses;
                }
                else
                {
                    return new float[0];
                }

                // The array has one slot per checked item. Each slot is filled either by parsing
                // the item text as a number or by a name lookup.
                float[] values = new float[checkListBox.CheckedItems.Count];
                int iItemCount = checkListBox.CheckedItems.Count;

                // A checked neutral loss that is already a number is used directly, for example
                // "18" gives 18. Any other text is resolved through
                // m_exclusionInfo.GetNeutralLossMass.
                if (ionType == IONTYPE.NEUTRAL_LOSSES) // For getting neutral loss mass we need not to do any calculation
                {
                    string str = "";
                    double result;
                    for (int i = 0; i < iItemCount; i++)
                    {
                        str = checkListBox.CheckedItems[i].ToString();
                        result = 0;
                        if (double.TryParse(str, out result))
                        {
                            values[i] = (float)result;
                            continue;
                        }

                        values[i] = (float)m_exclusionInfo.GetNeutralLossMass(str);
                    }
                }
                else // This step is required because for getting adduct mass we need to get the checked charge type
                {
                    string strFormula = "";
                    // Adduct lookups need the polarity, which is taken from the requested list.
                    // Numeric item text bypasses the lookup, just as for neutral losses.
                    IonPolarity ionPolarity = (ionType == IONTYPE.ADDUCT_NEGATIVE_ION) ? IonPolarity.Negative : IonPolarity.Positive;
                    double result;
                    for (int i = 0; i < iItemCount; i++)
                    {
                        strFormula = checkListBox.CheckedItems[i].ToString();
                        result = 0;
                        if (double.TryParse(strFormula, out result))
                        {
                            values[i] = (float)result;
                            continue;
                        }
                        values[i] = (float)m_adductInfo.GetAdductMass(strFormula, ionPolarity);
                    }
                }

                return values;
            }
            catch (Exception)
            {
                // An exception from a lookup discards the partly filled array and returns an empty
                // one, so no masses are sent for that list.
                return new float[0];
            }
        }

        /// <summary>
        /// Get selected Charge state from the list box
        /// </summary>
        /// <returns>Array of selected charge state</returns>
        private float[] GetChargeState()
        {
            // Each checked charge state is parsed as a number. Unparsable text becomes 0 instead
            // of being skipped, so the array length always equals the checked count. Example: "1",
            // "2", "x" gives [1, 2, 0].
            try
            {
                CheckedListBox checkListBox = this.chklstChargeState;

                float[] values = new float[checkListBox.CheckedItems.Count];

                int iItemCount = checkListBox.CheckedItems.Count;

                for (int i = 0; i < iItemCount; i++)
                {
                    float value = 0;
                    try { value = (float)Convert.ToDouble(checkListBox.CheckedItems[i].ToString()); }
                    catch (Exception) { /* do nothing */ }
                    values[i] = value;
                }

                return values;
            }
            catch (Exception)
            {
                return new float[0];
            }
        }
        #endregion

        #region Copy Grids data

        /// <summary>
        /// Copy Compound row info to OptCompoundRecord data row
        /// </summary>
        /// <param name="dataRow">data row object OptCompoundRecord</param>
        /// <param name="compoundGridRow">Compound row - from the grid</param>
        private static void CopyCompoundInfoToOptCompoundRecord(ref DataRowView dataRow,
            ref UltraGridRow compoundGridRow)
        {
            string srtName = "OptimatorUI.CopyCompoundInfoToOptCompoundRecord";
            
            // Entry is paired with the Exit in the finally block, so the trace is closed even on
            // the early return or after an exception.
            TraceMe.Entry(1, srtName);
            
            try
            {
                // Each Copy helper accepts only one grid band (compound 0, method 1, precursor ion
                // 2, product ion 3) and silently does nothing for any other band. This keeps a row
                // from the wrong level from overwriting columns.
                if (compoundGridRow.Band.Index != 0)
                {
                    return;
                }

                // Column - 0  Compound id / name / etc
                dataRow["RowID"] = compoundGridRow.Cells["RowID"].Text;
                // Values are copied as the cells' displayed Text strings into the data row columns
                // of the same name.
                dataRow[OPTCMPINFO_COMPOUND_NAME] = compoundGridRow.Cells[OPTCMPINFO_COMPOUND_NAME].Text;
                dataRow[OPTCMPINFO_FORMULA] = compoundGridRow.Cells[OPTCMPINFO_FORMULA].Text;
                dataRow[OPTCMPINFO_MASS] = compoundGridRow.Cells[OPTCMPINFO_MASS].Text;
                dataRow[OPTCMPINFO_VIALNUMBER] = compoundGridRow.Cells[OPTCMPINFO_VIALNUMBER].Text;

                dataRow[OPTCMPINFO_COMPOUNDID] = compoundGridRow.Cells[OPTCMPINFO_COMPOUNDID].Text;
            }
            catch (Exception e)
            {
                TraceMe.TraceException(1, srtName, e);

                Console.WriteLine(e.Message);
            }
            finally
            {
                TraceMe.Exit(1, srtName);
            }
        }

        /// <summary>
        /// Copy Method row info to OptCompoundRecord data row
        /// </summary>
        /// <param name="dataRow">data row object to which the method grid row will be copied</param>
        /// <param name="methodGridRow">method row object - from the grid</param>
        private static void CopyMethodInfoToOptCompoundRecord(ref DataRowView dataRow,
            ref UltraGridRow methodGridRow)
        {
            try
            {
                // Method rows are band 1. A row from another band leaves the data row unchanged.
                if (methodGridRow.Band.Index != 1)
                {
                    return;
                }
                
                // Column for Method
                dataRow[OPTCMPINFO_METHODID] = methodGridRow.Cells[OPTCMPINFO_METHODID].Text;
                dataRow["RetentionTime"] = methodGridRow.Cells["RetentionTime"].Text;
                dataRow["RTWindow"] = methodGridRow.Cells["RTWindow"].Text;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Copy Precursor ion row info to OptCompoundRecord data row
        /// </summary>
        /// <param name="dataRow">data row object</param>
        /// <param name="precursorIonGridRow">Precursor ion row - from the grid</param>
        private static void CopyPrecursorIonInfoToOptCompoundRecord(ref DataRowView dataRow,
            ref UltraGridRow precursorIonGridRow)
        {
            try
            {
                // Precursor ion rows are band 2. These two columns are the ones
                // FillOptimatorRunData checks when deciding multi-charged optimization.
                if (precursorIonGridRow.Band.Index != 2)
                {
                    return;
                }

                dataRow[OPTCMPINFO_PRECURSORION] = precursorIonGridRow.Cells[OPTCMPINFO_PRECURSORION].Text;
                dataRow[OPTCMPINFO_FRAGMENTOR] = precursorIonGridRow.Cells[OPTCMPINFO_FRAGMENTOR].Text;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary> 
        /// Copy Product ion column row info to OptCompoundRecord data row
        /// </summary>
        /// <param name="dataRow">Data row object</param>
        /// <param name="productIonGridRow">Product ion grid row - from teh grid</param>
        private static void CopyProductIonInfoToOptCompoundRecord(ref DataRowView dataRow,
            ref UltraGridRow productIonGridRow)
        {
            try
            {
                // Product ion rows are band 3. The optional columns below are only copied when
                // their cell lookup is non-null; otherwise the new row keeps its default value.
                if (productIonGridRow.Band.Index != 3)
                {
                    return;
                }

                // Column - ProductIon/CE
                dataRow[OPTCMPINFO_PRODUCTION] = productIonGridRow.Cells[OPTCMPINFO_PRODUCTION].Text;
                dataRow[OPTCMPINFO_CE] = productIonGridRow.Cells[OPTCMPINFO_CE].Text;
                dataRow[OPTCMPINFO_ABUNDANCE] = productIonGridRow.Cells[OPTCMPINFO_ABUNDANCE].Text;


                if (productIonGridRow.Cells[OPTCMPINFO_CELLACCELV] != null)
                {
                    dataRow[OPTCMPINFO_CELLACCELV] =
                        productIonGridRow.Cells[OPTCMPINFO_CELLACCELV].Text;
                }
                
                // IsPrimaryMRM has three outcomes: a present but blank cell gives true, a present
                // cell with text copies that text, and a missing cell gives false.
                if (productIonGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM] != null)
                {
                    if (string.IsNullOrEmpty(productIonGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM].Text))
                    {
                        //for new .mth file and no data input
                        dataRow[OPTCMPINFO_ISPRIMARYMRM] = true;
                    }
                    else
                    {
                        dataRow[OPTCMPINFO_ISPRIMARYMRM] = productIonGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM].Text;
                    }
                }
                else
                {
                    //for the old .mth file without IsPrimaryMRM field - to make it back compatible
                    dataRow[OPTCMPINFO_ISPRIMARYMRM] = false;
                }

                if (productIonGridRow.Cells[OPTCMPINFO_ISTRIGGERMRM] != null)
                {
                    dataRow[OPTCMPINFO_ISTRIGGERMRM] = productIonGridRow.Cells[OPTCMPINFO_ISTRIGGERMRM].Text;
                }

                if (productIonGridRow.Cells[OPTCMPINFO_TRIGGERENTRANCEDELAYTIME] != null)
                {
                    dataRow[OPTCMPINFO_TRIGGERENTRANCEDELAYTIME] =
                        productIonGridRow.Cells[OPTCMPINFO_TRIGGERENTRANCEDELAYTIME].Text;
                }
                
                if (productIonGridRow.Cells[OPTCMPINFO_TRIGGERDELAYTIME] != null)
                {
                    dataRow[OPTCMPINFO_TRIGGERDELAYTIME] =
                        productIonGridRow.Cells[OPTCMPINFO_TRIGGERDELAYTIME].Text;
                }

                if (productIonGridRow.Cells[OPTCMPINFO_TRIGGERWINDOW] != null)
                {
                    dataRow[OPTCMPINFO_TRIGGERWINDOW] =
                        productIonGridRow.Cells[OPTCMPINFO_TRIGGERWINDOW].Text;
                }
                
                if (productIonGridRow.Cells[OPTCMPINFO_TRIGGERMRMTHRESHOLD] != null)
                {
                    dataRow[OPTCMPINFO_TRIGGERMRMTHRESHOLD] =
                        productIonGridRow.Cells[OPTCMPINFO_TRIGGERMRMTHRESHOLD].Text;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Generate the Xml string for the Selected Compound Info.
        /// </summary>
        /// <param name="projectMethodID">Project Method ID</param>
        /// <param name="dtTable">Data Table</param>
        /// <returns>OptCompoundRecord Xml</returns>
        private string GenerateXmlStringForSelectedCoumpounds(string projectMethodID, out DataTable dtTable)
        {
            // An empty table is assigned first so the out parameter is set on every return path,
            // including the null ID check and exceptions.
            dtTable = new DataTable();
            
            try
            {
                // null aborts with an empty string. An empty (non-null) ID is different: it
                // disables the method filter below, so every method row is accepted.
                if (projectMethodID == null)
                {
                    return "";
                }

                DataSet dataSetCompounds = new DataSet();

                // The table columns come from the schema file at m_optimizerCompoundSchemaPath.
                // Rows are added through the first table's default view.
                dataSetCompounds.ReadXmlSchema(this.m_optimizerCompoundSchemaPath);

                int iRows = this.ultraGrid.Rows.Count;

                DataView dataView = dataSetCompounds.Tables[0].DefaultView;

                UltraGridRow compoundGridRow = null;
                DataRowView dataRow = null;
                int iRow = 0;
                for (iRow = 0; iRow < iRows; iRow++)
                {
                    // Continueed only if the row is selected
                    if (this.ultraGrid.Rows[iRow].Cells[GRID_FIST_COLUMN_KEY].Text != true.ToString())
                    {
                        // A compound row counts as selected only when its first column's text
                        // equals true.ToString(), which is "True". The comparison is case
                        // sensitive.
                        continue;
                    }

                    // For each selected Compound row, retrive the child Method row
                    if (this.ultraGrid.Rows[iRow].HasChild())
                    {
                        // Records whether any method row passed the ID filter. If none did, the
                        // compound still gets one row of its own after the loop.
                        bool bMethodFound = false;
                        foreach (UltraGridRow methodGridRow in this.ultraGrid.Rows[iRow].ChildBands[0].Rows)
                        {
                            // With a non-empty ID, only the method whose MethodID text matches
                            // contributes rows; every other method row of this compound is
                            // skipped.
                            if (!string.IsNullOrEmpty(projectMethodID) && projectMethodID != methodGridRow.Cells[OPTCMPINFO_METHODID].Text)
                            {
                                continue;
                            }

                            bMethodFound = true;

                            // For each selected Method row, retrive the child Precursor Ion row
                            if (methodGridRow.HasChild())
                            {
                                // One data row is produced per product ion, or one per precursor
                                // ion that has no product ions. Example: a method with two
                                // precursors, the first having three products and the second none,
                                // gives 3 + 1 = 4 rows, each repeating the compound and method
                                // columns.
                                foreach (UltraGridRow preIonGridRow in methodGridRow.ChildBands[0].Rows)
                                {
                                    if (preIonGridRow.HasChild())
                                    {
                                        // Add a new data row
                                        foreach (UltraGridRow rowProductIon in preIonGridRow.ChildBands[0].Rows)
                                        {
                                            dataRow = dataView.AddNew();

                                            // Transfer all rows (values) from the compound grid to the data row
                                            compoundGridRow = this.ultraGrid.Rows[iRow];
                                            CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                            // Transfer all rows (values) from the method grid to the data row
                                            compoundGridRow = methodGridRow;
                                            // compoundGridRow is reused as a holder for each level
                                            // because the Copy helpers take the row by ref. Each
                                            // helper checks the band index, so a row from the
                                            // wrong level copies nothing.
                                            CopyMethodInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                            // Transfer all rows (values) from the precursor ion grid to the data row
                                            compoundGridRow = preIonGridRow;
                                            CopyPrecursorIonInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                            // Transfer all rows (values) from the Product Ion grid to the data row
                                            compoundGridRow = rowProductIon;
                                            CopyProductIonInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);
                                        }
                                    }
                                    else
                                    {
                                        // Add a new data row
                                        dataRow = dataView.AddNew();

                                        // Transfer all rows (values) from the compound grid to the data row
                                        compoundGridRow = this.ultraGrid.Rows[iRow];
                                        CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                        // Transfer all rows (values) from the method grid to the data row
                                        compoundGridRow = methodGridRow;
                                        CopyMethodInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                        // Transfer all rows (values) from the precursor ion grid to the data row
                                        compoundGridRow = preIonGridRow;
                                        CopyPrecursorIonInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);
                                    }
                                }
                            }
                            else
                            {
                                // Add a new data row
                                dataRow = dataView.AddNew();

                                // Transfer all rows (values) from the compound grid to the data row
                                compoundGridRow = this.ultraGrid.Rows[iRow];
                                CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);

                                // Transfer all rows (values) from the method grid to the data row
                                compoundGridRow = methodGridRow;
                                // A method with no precursor ions still yields one row carrying
                                // only compound and method columns.
                                CopyMethodInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);
                            }
                        }

                        if (!bMethodFound)
                        {
                            dataRow = dataView.AddNew();

                            // Transfer all rows (values) from the compound grid to the data row
                            compoundGridRow = this.ultraGrid.Rows[iRow];
                            CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);
                        }
                    }
                    else
                    {
                        dataRow = dataView.AddNew();

                        // Transfer all rows (values) from the compound grid to the data row
                        compoundGridRow = this.ultraGrid.Rows[iRow];
                        // A compound with no child methods yields one row carrying only compound
                        // columns.
                        CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref compoundGridRow);
                    }
                }

                // Add an extra dummy data row, so that we can delete it and thereby make sure that
                // the internal auto-increment counter is set to the correct value
                dataRow = dataView.AddNew();
                dataRow.Delete();

                // XML is produced only when at least one real row was added. Otherwise the method
                // falls through to an empty string, and dtTable stays the empty table created at
                // the start.
                if (dataSetCompounds.Tables[0].Rows.Count > 0)
                {
                    StringWriter schemaWriter = new StringWriter();
                    // WriteXml on a TextWriter writes the table's data without an inline schema,
                    // so strSchema holds row data despite its name.
                    dataView.Table.WriteXml(schemaWriter);
                    string strSchema = schemaWriter.ToString();

                    // The caller receives the populated table only on this success path.
                    // FillOptimatorRunData scans a table like this for missing precursor,
                    // fragmentor and product ion values.
                    dtTable = dataView.Table;

                    return strSchema;
                }
            }
            catch (Exception e)
            {
                // The message goes to the console and the method returns an empty string, which
                // the caller treats as having no compound data.
                Console.WriteLine("Exception in OptimatorUI.GenerateXmlStringForSelectedCoumpounds(): " +
                                  e.Message);
            }

            return "";
        }
        #endregion
    }
}

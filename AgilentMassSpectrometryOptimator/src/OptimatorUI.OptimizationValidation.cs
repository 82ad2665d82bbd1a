/*
 * Checks, before an optimization starts, whether the fragmentor, collision energy and cell
 * accelerator voltage settings on the setup tab fit the values already in a hierarchical grid of
 * ions. Each of the three methods walks the grid rows passed in and classifies each ion as unknown
 * (a row that ends before the level that carries values) or known (a row whose child rows carry
 * values). It also notes whether any value cell is blank or non-numeric. The resulting flags are
 * combined with the setup text boxes and check boxes to return true, or false with a resource
 * message in errorString. When bDisplayErrorMessage is true the methods also select the setup tab,
 * show message boxes and may ask Yes/No questions; on Yes in the fill case they rewrite grid
 * values and recompute cycle times.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;



namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI : Form
    {
        /// <summary>
        /// Decides whether the fragmentor setup can be used with the given rows. listGridRows must
        /// hold top-band rows. A top row with no children, or a first-level child row with no
        /// children, marks an unknown ion. A first-level child row that has children marks a known
        /// ion, and its own child rows hold the fragmentor cells. Returns false for null, empty or
        /// wrong-band input, for any exception, and for each conflicting or incomplete mix of fixed
        /// value and range.
        /// </summary>
        bool ValidateFragmentorsForOptimization(List<UltraGridRow> listGridRows,
                                                bool bDisplayErrorMessage,
                                                out string errorString)
        {
            // errorString is assigned first so every return path leaves it set; the early,
            // exception and "No" answer paths leave it empty.
            errorString = string.Empty;
            try
            {
                // Only the first row's band is checked; the remaining rows are walked as top-level
                // rows without further checks. No message is shown here.
                if (listGridRows == null || listGridRows.Count <= 0 || listGridRows[0].Band.Index != 0 )
                {                    
                    return false;
                }

                // These flags only ever change from false to true, so the order in which rows are
                // scanned does not change the outcome.
                bool bUnknown = false; // true means have unknown ions.
                bool bKnown = false;  // true means have known ions.
                bool bProblemK = false; // true means some Fvalues are missing.
                bool bProblemU = false; // true means some Fvalues are present.
                bool bFragValueOK = false; // true means the fixed Fvalue is valid.
                bool bFragRangeOK = false; // true means the Frag Range is filled in.
                decimal decTemp;
                // Rows are walked last to first; because the flags only move from false to true,
                // the direction matters only for where the early exit happens.
                for( int iRow = listGridRows.Count-1; iRow >= 0; iRow-- )
                {
                    // A top-level row with no children counts as an unknown ion and, having no
                    // fragmentor cell to read, also as a missing value.
                    if (!listGridRows[iRow].HasChild())
                    {
                        bUnknown = true;
                        bProblemK = true;
                    }
                    else
                    {
                        // Only the first child band is walked at each level.
                        foreach (UltraGridRow gridRow1 in listGridRows[iRow].ChildBands[0].Rows)
                        {
                            // A first-level child row with no rows of its own is treated like a
                            // childless top row: an unknown ion with a missing value.
                            if (!gridRow1.HasChild())
                            {
                                bUnknown = true;
                                bProblemK = true;
                            }
                            else
                            {
                                // A child row with its own rows is a known ion; the fragmentor
                                // values sit in those rows.
                                bKnown = true;
                                foreach (UltraGridRow gridRow2 in gridRow1.ChildBands[0].Rows) 
                                {
                                    // A cell whose text does not parse as a decimal under the
                                    // current culture, blank text included, counts as missing, and
                                    // any parseable text counts as present. For example, "120"
                                    // sets bProblemU and "" sets bProblemK.
                                    if (decimal.TryParse(gridRow2.Cells[OPTCMPINFO_FRAGMENTOR].Text, out decTemp))
                                    {
                                        bProblemU = true;
                                    }
                                    else
                                    {
                                        bProblemK = true;
                                    }

                                    // Once all four flags are set, no further row can change the
                                    // result, so the scan stops.
                                    if( bKnown && bUnknown && bProblemU && bProblemK )
                                    {
                                        break;
                                    }
                                }
                            }

                            // This test is repeated at each enclosing loop because break leaves
                            // only the loop it is in.
                            if (bKnown && bUnknown && bProblemU && bProblemK)
                            {
                                break;
                            }
                        }

                        // Leaving the outer for loop here ends the whole scan.
                        if (bKnown && bUnknown && bProblemU && bProblemK)
                        {
                            break;
                        }
                    }
                }

                // bHaveFragmentor and bHaveFragRange record whether the user supplied each input,
                // while bFragValueOK and bFragRangeOK record whether it is usable.
                bool bHaveFragmentor = false; 
                bool bHaveFragRange = false;
                // The fixed fragmentor text box is validated only when its check box is on;
                // otherwise bFragValueOK stays false and the text box is ignored.
                if (ckFixedFragmentor.Checked)
                {
                    bHaveFragmentor = true;
                    if (ValidateProjectInfo(this.txtFixedFrag, true))
                    {
                        bFragValueOK = true;
                    }
                    else
                    {
                        bFragValueOK = false;
                    }
                }
                // A range counts only when both bounds are non-blank after trimming. Only their
                // presence is tested, not their numeric values or order, so bFragRangeOK ends up
                // true exactly when a range is present.
                if (!string.IsNullOrEmpty(txtFragCoarseFrom.Text.Trim()) && !string.IsNullOrEmpty(txtFragCoarseTo.Text.Trim()))
                {
                    bHaveFragRange = true;
                    if (string.IsNullOrEmpty(txtFragCoarseFrom.Text.Trim()) || string.IsNullOrEmpty(txtFragCoarseTo.Text.Trim()))
                    {
                        bFragRangeOK = false;
                    }
                    else
                    {
                        bFragRangeOK = true;
                    }
                }

                // Branches on the mix of ion kinds found. With only unknown ions, bProblemK is
                // always true, because every unknown ion sets it.
                if (false == bKnown && true == bUnknown) // only unknown ions
                {
                    // For unknown-only rows the fixed value and the range are mutually exclusive.
                    if (true == bHaveFragmentor) // have Fvalue
                    {
                        // Giving both a fixed value and a range is rejected as a conflict,
                        // whatever the value is.
                        if (true == bHaveFragRange) // have range
                        {
                            if (bDisplayErrorMessage)
                            {
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.MSG_FRAG_CONFLICT, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            // Here errorString carries the same resource the message box shows. In
                            // the other failure branches the box shows a generic setup-tab error,
                            // while errorString gets the more specific tooltip text.
                            errorString = Properties.Resource.MSG_FRAG_CONFLICT;
                            return false; // fragments can only use either range or value, not both.
                        }
                        else
                        {
                            // don't have range
                            if (true == bFragValueOK)
                            {
                                // A valid fixed value alone is enough for unknown ions, even
                                // though they have no fragmentor cells of their own.
                                return true; // no error with F value input.
                            }
                            else
                            {
                                // Reached when the fixed value fails ValidateProjectInfo and no
                                // range was given.
                                if (bDisplayErrorMessage)
                                {
                                    this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                    MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // don't have Fvalue
                        if (false == bFragRangeOK && true == bProblemK)
                        {
                            // Without a fixed value, unknown ions need a range. The range boxes
                            // are colored as errors only when messages are shown.
                            if (bDisplayErrorMessage)
                            {
                                txtFragCoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtFragCoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            // Since bProblemK is always true for unknown-only rows, this is
                            // reached only when a range is present.
                            return true; // valid input because we have a range or no missing values.
                        }
                    }
                }
                else if (true == bKnown && false == bUnknown) // only known ions
                {
                    // With only known ions, a fixed value and a range may both be given. bProblemK
                    // here means at least one known ion has a blank or non-numeric fragmentor
                    // cell.
                    if (true == bHaveFragmentor) // have Fvalue
                    {
                        if (true == bHaveFragRange) // have range
                        {
                            if (false == bFragRangeOK && true == bProblemK)
                            {
                                // Unlike the other failure branches, the range boxes are colored
                                // here even when messages are suppressed.
                                txtFragCoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtFragCoarseTo.BackColor = Globals.COLOR_ERROR;
                                if (bDisplayErrorMessage)
                                {
                                    this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                    MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                                return false;
                            }
                            else
                            {
                                // When some values are missing, the user is asked whether to go on
                                // with the range; No returns false with errorString still empty.
                                if (bDisplayErrorMessage && true == bProblemK)
                                {
                                    if (DialogResult.Yes == MessageBox.Show(Properties.Resource.MSG_CONTINUE_WITH_FRAGRANGE_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // Without messages, or with no missing values, the check
                                    // passes silently.
                                    return true;
                                }

                            }
                        }
                        else
                        {
                            // don't have range
                            if (false == bFragValueOK)
                            {
                                // With a fixed value but no range, that value must pass
                                // ValidateProjectInfo.
                                if (bDisplayErrorMessage)
                                {
                                    this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                    MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                                return false;
                            }
                            else
                            {
                                // missing Fvalues get filled with the fixed F value
                                if (bDisplayErrorMessage && true == bProblemK)
                                {
                                    // On Yes, missing fragmentor cells are filled from the fixed
                                    // value and the collision energies are rewritten. Cycle times
                                    // are then recomputed after the grid has changed. On No the
                                    // method returns false with errorString empty.
                                    if (DialogResult.Yes == MessageBox.Show(Properties.Resource.MSG_CONTINUE_AFTER_FILLVALUE_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {
                                        // listGridRows is passed by ref; the third argument is the
                                        // inverse of the overwrite check box.
                                        ReplaceFragmentorValue(ref listGridRows, this.txtFixedFrag.Text, (!this.ckOverWriteFrag.Checked));
                                        ReplaceCEValues(ref listGridRows, true); // true means need overwrite existing CE.
                                        CalculateCycleTimes();
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // When messages are suppressed, the method returns true
                                    // without filling the missing cells, so a caller passing false
                                    // gets no grid changes.
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // don't have Fvalue
                        if (false == bFragRangeOK && true == bProblemK)
                        {
                            // Same rule as for unknown-only rows: with no fixed value, any missing
                            // cell requires a range, while fully populated rows pass without one.
                            if (bDisplayErrorMessage)
                            {
                                txtFragCoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtFragCoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because we have a range or no missing values.
                        }
                    }
                }
                else if (true == bUnknown && true == bKnown ) // known and unknown ions
                {
                    // Mixed known and unknown ions reject a fixed value outright, even when a
                    // range is also present.
                    if (true == bHaveFragmentor) // have Fvalue
                    {
                        if (bDisplayErrorMessage)
                        {
                            this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                            MessageBox.Show(Properties.Resource.MSG_KNOWN_UNKNOWN_ION_CAN_USE_ONLY_RANGE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                        errorString = Properties.Resource.MSG_KNOWN_UNKNOWN_ION_CAN_USE_ONLY_RANGE;
                        return false; // known and unknown ions can only use a range.
                    }
                    else
                    {
                        // don't have Fvalue
                        if (false == bFragRangeOK && true == bProblemK)
                        {
                            // Example: one unknown ion and one known ion whose cell reads "120",
                            // with no fixed value and both range boxes blank. bProblemK is true
                            // and there is no range, so this error is shown and false is returned.
                            if (bDisplayErrorMessage)
                            {
                                txtFragCoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtFragCoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_FRAG_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because we have a range or no missing values.
                        }
                    }
                }
                else
                {
                    // Reached when no ion flag was set, for example when every top-level row has a
                    // child band with no rows; such input passes.
                    return true; // no feasible selections, but don't block.
                }
            }
            catch ( Exception x ) 
            {
                // Any exception raised during the scan or the UI calls yields false, with
                // errorString empty and no message.
                return false;
            }
        }

        /// <summary>
        /// Follows the fragmentor check, but one level deeper. A second-level child row with its
        /// own rows is a known ion, and its rows carry the CE cells. A row with no children at any
        /// of the first three levels marks an unknown ion. The initial slope and intercept take the
        /// place of the fixed value, and unknown ions may not use them at all.
        /// </summary>
        bool ValidateCEsForOptimization(List<UltraGridRow> listGridRows,
                                        bool bDisplayErrorMessage,
                                        out string errorString)
        {
            errorString = string.Empty;
            try
            {
                // Same input guard as the fragmentor check; no message is shown and errorString
                // stays empty.
                if (listGridRows == null || listGridRows.Count <= 0 || listGridRows[0].Band.Index != 0)
                {
                    return false;
                }

                bool bUnknown = false; // true means have unknown ions.
                bool bKnown = false;  // true means have known ions.
                bool bProblemK = false; // true means some CEs are missing.
                bool bProblemU = false; // true means some CEs are present.
                bool bCEParaOK = false; // true means slope and intercept are valid.
                bool bCERangeOK = false; // true means the CE range is filled in.
                decimal decTemp;
                for (int iRow = listGridRows.Count - 1; iRow >= 0; iRow--)
                {
                    if (!listGridRows[iRow].HasChild())
                    {
                        bUnknown = true;
                        bProblemK = true;
                    }
                    else
                    {
                        // The walk follows only the first child band at each level and stops early
                        // once all four flags are set.
                        foreach (UltraGridRow gridRow1 in listGridRows[iRow].ChildBands[0].Rows)
                        {
                            if (!gridRow1.HasChild())
                            {
                                bUnknown = true;
                                bProblemK = true;
                            }
                            else
                            {
                                foreach (UltraGridRow gridRow2 in gridRow1.ChildBands[0].Rows)
                                {
                                    // At this depth a row with no children is also treated as an
                                    // unknown ion with a missing CE.
                                    if (!gridRow2.HasChild())
                                    {
                                        bUnknown = true;
                                        bProblemK = true;
                                    }
                                    else
                                    {
                                        // Known ions are detected one level deeper here than in
                                        // the fragmentor check, so the two checks can classify the
                                        // same row differently.
                                        bKnown = true;
                                        foreach (UltraGridRow gridRow3 in gridRow2.ChildBands[0].Rows)
                                        {
                                            // Blank or non-numeric CE text counts as missing, as
                                            // in the fragmentor check.
                                            if (decimal.TryParse(gridRow3.Cells[OPTCMPINFO_CE].Text, out decTemp))
                                            {
                                                bProblemU = true;
                                            }
                                            else
                                            {
                                                bProblemK = true;
                                            }

                                            if (bKnown && bUnknown && bProblemU && bProblemK)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    if (bKnown && bUnknown && bProblemU && bProblemK)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (bKnown && bUnknown && bProblemU && bProblemK)
                            {
                                break;
                            }
                        }

                        // Each loop level repeats the all-flags test because break exits only the
                        // loop it is in.
                        if (bKnown && bUnknown && bProblemU && bProblemK)
                        {
                            break;
                        }
                    }
                }

                bool bHaveCEPara = false; // true means that the user check CE's linear equation's initial parameters in UI (slope & intercept)
                bool bHaveCERange = false;
                // bCEParaOK needs both slope and intercept to pass ValidateProjectInfo. Because &&
                // short-circuits, the intercept is validated only if the slope passes.
                if (ckCEUseInitialValue.Checked)
                {
                    bHaveCEPara = true;
                    if (ValidateProjectInfo(this.txtCESlope, true) && ValidateProjectInfo(this.txtCEIntercept, true))
                    {
                        bCEParaOK = true;
                    }
                    else
                    {
                        bCEParaOK = false;
                    }
                }
                // As with the fragmentor range, only the presence of both bounds is tested, so
                // bCERangeOK is true exactly when a range exists.
                if (!string.IsNullOrEmpty(txtCECoarseFrom.Text.Trim()) && !string.IsNullOrEmpty(txtCECoarseTo.Text.Trim()))
                {
                    bHaveCERange = true;
                    if (string.IsNullOrEmpty(txtCECoarseFrom.Text.Trim()) || string.IsNullOrEmpty(txtCECoarseTo.Text.Trim()))
                    {
                        bCERangeOK = false;
                    }
                    else
                    {
                        bCERangeOK = true;
                    }
                }

                // With only unknown ions, bProblemK is always true, because each unknown ion sets
                // it.
                if (false == bKnown && true == bUnknown) // only unknown ions
                {
                    // Unlike the fixed fragmentor value, slope and intercept are refused for
                    // unknown-only rows even when a range is also given.
                    if (true == bHaveCEPara) // have CE's linear equation's initial parameters
                    {
                        if (bDisplayErrorMessage)
                        {
                            this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                            MessageBox.Show(Properties.Resource.MSG_UNKNOWNION_CANUSE_ONLY_CERANGE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        errorString = Properties.Resource.MSG_UNKNOWNION_CANUSE_ONLY_CERANGE;
                        return false; // unknown ions can only use a CE range.
                    }
                    else
                    {
                        // don't have CE linear equation's parameters(slope & intercept)
                        if (false == bCERangeOK && true == bProblemK)
                        {
                            // This branch therefore fails whenever no range is entered; the range
                            // boxes are colored only when messages are shown.
                            if (bDisplayErrorMessage)
                            {
                                txtCECoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtCECoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CE_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because we have a range or no missing values.
                        }
                    }
                }
                else if (true == bKnown && false == bUnknown) // only known ions
                {
                    // With only known ions, slope/intercept and range may both be given.
                    if (true == bHaveCEPara) // have CE's linear equation's initial parameters
                    {
                        if (true == bHaveCERange) // have range
                        {
                            if (false == bCERangeOK && true == bProblemK)
                            {
                                // As in the fragmentor check, the range boxes are colored here
                                // even when messages are suppressed.
                                txtCECoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtCECoarseTo.BackColor = Globals.COLOR_ERROR;
                                if (bDisplayErrorMessage)
                                {
                                    this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                    MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                errorString = Properties.Resource.TTIP_MISSING_CE_AND_RANGE;
                                return false;
                            }
                            else
                            {
                                // A Yes answer proceeds with the range; a No returns false with
                                // errorString empty.
                                if (bDisplayErrorMessage && true == bProblemK)
                                {
                                    if (DialogResult.Yes == MessageBox.Show(Properties.Resource.MSG_CONTINUE_WITH_CERANGE_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return true;
                                }

                            }
                        }
                        else
                        {
                            // don't have range
                            if (false == bCEParaOK)
                            {
                                // Without a range, both slope and intercept must be valid.
                                if (bDisplayErrorMessage)
                                {
                                    this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                    MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                errorString = Properties.Resource.TTIP_MISSING_CE_AND_RANGE;
                                return false;
                            }
                            else
                            {
                                // missing CEs get filled from the initial parameters
                                if (bDisplayErrorMessage && true == bProblemK)
                                {
                                    // On Yes the grid is rewritten before returning. The fixed
                                    // fragmentor is applied too if its check box is on, then CEs
                                    // are overwritten and cycle times recomputed.
                                    if (DialogResult.Yes == MessageBox.Show(Properties.Resource.MSG_CONTINUE_AFTER_FILLVALUE_YN, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {
                                        // The fragmentor fill runs before the CE fill, the same
                                        // order the fragmentor check uses.
                                        if (ckFixedFragmentor.Checked)
                                            ReplaceFragmentorValue(ref listGridRows, this.txtFixedFrag.Text, (!this.ckOverWriteFrag.Checked));
                                        ReplaceCEValues(ref listGridRows, true); // true means need overwrite existing CE.
                                        CalculateCycleTimes();
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    // Without messages, or with no missing CE, nothing is filled
                                    // and the check passes.
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // don't have CE's initial linear equation parameters
                        if (false == bCERangeOK && true == bProblemK)
                        {
                            // Example: two known ions whose CE cells read "15" and "", with no
                            // slope/intercept and no range. bProblemK is true, so the range boxes
                            // are marked and false is returned.
                            if (bDisplayErrorMessage)
                            {
                                txtCECoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtCECoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CE_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because we have a range or all CE values are defined.
                        }
                    }
                }
                else if (true == bUnknown && true == bKnown) // known and unknown ions
                {
                    // Mixed ion kinds may use only a CE range, so checked slope/intercept fail
                    // whatever the other inputs are.
                    if (true == bHaveCEPara) // have CE's initial linear equation parameters
                    {
                        if (bDisplayErrorMessage)
                        {
                            this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                            MessageBox.Show(Properties.Resource.MSG_KNOWN_UNKNOWN_ION_CAN_USE_ONLY_RANGE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                        errorString = Properties.Resource.MSG_KNOWN_UNKNOWN_ION_CAN_USE_ONLY_RANGE;
                        return false; // known and unknown ions can only use a range.
                    }
                    else
                    {
                        // don't have CE's initial linear equation parameters
                        if (false == bCERangeOK && true == bProblemK)
                        {
                            if (bDisplayErrorMessage)
                            {
                                txtCECoarseFrom.BackColor = Globals.COLOR_ERROR;
                                txtCECoarseTo.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CE_AND_RANGE;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because we have a range or all CE values are defined.
                        }
                    }
                }
                else
                {
                    // Reached only when no ion of either kind was found; the input is not blocked.
                    return true; // no feasible selections, but don't block.
                }
            }
            catch (Exception x)
            {
                // Any exception yields false with an empty errorString and no message.
                return false;
            }
        }

        /// <summary>
        /// Checks the cell accelerator voltage using the same three-level classification as the CE
        /// check. There is no range here. A single text box either supplies a value, which lets
        /// every ion mix pass, or, when blank, any missing or non-numeric grid value causes a
        /// failure with TTIP_MISSING_CELLACCELV.
        /// </summary>
        bool ValidateCellAccelVoltageForOptimization(List<UltraGridRow> listGridRows,
                                                     bool bDisplayErrorMessage,
                                                     out string errorString)
        {
            errorString = string.Empty;
            try
            {
                // Same input guard as the other two checks.
                if (listGridRows == null || listGridRows.Count <= 0 || listGridRows[0].Band.Index != 0)
                {
                    return false;
                }

                bool bUnknown = false; // true means have unknown ions.
                bool bKnown   = false;  // true means have known ions.
                bool bProblemK = false; // true means some CellAcceleratorVoltages are missing.
                bool bProblemU = false; // true means some CellAcceleratorVoltages are present.
                decimal decTemp;
                // The scan uses the same sticky flags and early exit as the CE check.
                for (int iRow = listGridRows.Count - 1; iRow >= 0; iRow--)
                {
                    if (!listGridRows[iRow].HasChild())
                    {
                        bUnknown = true;
                        bProblemK = true;
                    }
                    else
                    {
                        foreach (UltraGridRow gridRow1 in listGridRows[iRow].ChildBands[0].Rows)
                        {
                            if (!gridRow1.HasChild())
                            {
                                bUnknown = true;
                                bProblemK = true;
                            }
                            else
                            {
                                foreach (UltraGridRow gridRow2 in gridRow1.ChildBands[0].Rows)
                                {
                                    // A childless row at this depth marks an unknown ion with a
                                    // missing voltage.
                                    if (!gridRow2.HasChild())
                                    {
                                        bUnknown = true;
                                        bProblemK = true;
                                    }
                                    else
                                    {
                                        bKnown = true;
                                        foreach (UltraGridRow gridRow3 in gridRow2.ChildBands[0].Rows)
                                        {
                                            // Blank or non-numeric voltage text counts as missing.
                                            if (decimal.TryParse(gridRow3.Cells[OPTCMPINFO_CELLACCELV].Text, out decTemp))
                                            {
                                                bProblemU = true;
                                            }
                                            else
                                            {
                                                bProblemK = true;
                                            }

                                            if (bKnown && bUnknown && bProblemU && bProblemK)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    if (bKnown && bUnknown && bProblemU && bProblemK)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (bKnown && bUnknown && bProblemU && bProblemK)
                            {
                                break;
                            }
                        }

                        // The all-flags test is repeated at each level because break leaves only
                        // the innermost loop.
                        if (bKnown && bUnknown && bProblemU && bProblemK)
                        {
                            break;
                        }
                    }
                }

                bool bHaveCleaAccVoltage = false; // true means that the user entered a CellAcceleratorVoltage in UI
                // Only non-blank text is required; the voltage text box is not parsed or
                // range-checked here.
                if (!string.IsNullOrEmpty(txtCellAccelV.Text.Trim()))
                {
                    bHaveCleaAccVoltage = true;
                }
                else
                {
                    bHaveCleaAccVoltage = false;
                }

                // The three ion-mix branches apply the same rule, so the outcome depends only on
                // whether the box is filled and whether any value is missing.
                if (false == bKnown && true == bUnknown) // only unknown ions
                {
                    if (true == bHaveCleaAccVoltage) // have CellAcceleratorVoltage
                    {
                        return true; // valid input because we have a value.
                    }
                    else
                    {
                        // With only unknown ions, bProblemK is always true, so a blank voltage box
                        // always fails here.
                        if (true == bProblemK)
                        {
                            // The text box is colored as an error only when messages are shown.
                            if (bDisplayErrorMessage)
                            {
                                txtCellAccelV.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CELLACCELV;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because no values are missing.
                        }
                    }
                }
                else if (true == bKnown && false == bUnknown) // only known ions
                {
                    if (true == bHaveCleaAccVoltage) // have CellAcceleratorVoltage
                    {
                        return true; // valid input because we have a value.
                    }
                    else
                    {
                        // Example: two known ions whose cells read "4" and "5" and a blank voltage
                        // box. bProblemK stays false, so the check passes without a box value.
                        if (true == bProblemK)
                        {
                            if (bDisplayErrorMessage)
                            {
                                txtCellAccelV.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CELLACCELV;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because all CellAcceleratorVoltage values are defined.
                        }
                    }
                }
                else if (true == bUnknown && true == bKnown) // known and unknown ions
                {
                    if (true == bHaveCleaAccVoltage) // have CellAcceleratorVoltage
                    {
                        return true; // valid input because we have a value.
                    }
                    else
                    {
                        // Mixed rows always contain an unknown ion, which sets bProblemK, so a
                        // blank voltage box always fails here.
                        if (true == bProblemK)
                        {
                            if (bDisplayErrorMessage)
                            {
                                txtCellAccelV.BackColor = Globals.COLOR_ERROR;
                                this.ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                                MessageBox.Show(Properties.Resource.ERR_IN_OPTIMATORSETUPTAB, Properties.Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            errorString = Properties.Resource.TTIP_MISSING_CELLACCELV;
                            return false;
                        }
                        else
                        {
                            return true; // valid input because no values are missing.
                        }
                    }
                }
                else
                {
                    // Reached only when no ion was classified; the input passes.
                    return true; // no feasible selections, but don't block.
                }
            }
            catch (Exception x)
            {
                // Any exception yields false with errorString empty and no message.
                return false;
            }
        }
    }
}

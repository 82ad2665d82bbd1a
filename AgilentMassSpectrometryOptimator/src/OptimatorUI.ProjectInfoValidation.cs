/*
 * Copies product-ion values between grid rows with rounding, gathers the form's settings into a
 * ProjectInfo, and validates individual settings text boxes. ValidateProjectInfo checks one text
 * box, chosen by the sender it gets. Each result is cached in that box's Tag as a bool, and the
 * box is coloured white or Globals.COLOR_ERROR. Accepted or entered text is written into the
 * shared m_projectInfo. Later calls that are not explicit reuse the cached Tag and only recolour
 * the box. SetValueAllToProjectInfo instead fills a caller-supplied ProjectInfo from every control
 * in one pass, storing DBNull for numeric fields whose text does not pass the shared number
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Security.Principal;

using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {    
        /// <summary>
        /// Copies each source column into the target row when the target has a column of that name
        /// and the source value is not empty. Columns listed in m_columnsValueRounded or
        /// m_mapColumnRounded are parsed as decimal and rounded before they are stored. Other
        /// columns are assigned unchanged.
        /// </summary>
        private void CopyProductIonInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
        {
            try
            {
                // Avoid copy some columns
                List<string> doNotCopyColumns = new List<string>();
                // These identifying columns keep the target row's own values, so a copy never
                // changes which compound, method or ion pair the target row describes.
                doNotCopyColumns.Add(OPTCMPINFO_COMPOUNDID);
                doNotCopyColumns.Add(OPTCMPINFO_METHODID);
                doNotCopyColumns.Add(OPTCMPINFO_PRECURSORION);
                doNotCopyColumns.Add(OPTCMPINFO_PRODUCTION);

                string strColumnName = string.Empty;
                // Each column is handled on its own, so the descending loop order does not change
                // the result.
                for (int jj = dataRowFrom.Row.Table.Columns.Count - 1; jj >= 0; jj--)
                {
                    strColumnName = dataRowFrom.Row.Table.Columns[jj].ColumnName;
                    // A DBNull source value gives an empty ToString, so missing source values
                    // never clear a value already in the target row.
                    if (!doNotCopyColumns.Contains(strColumnName) && dataRowTo.Row.Table.Columns.Contains(strColumnName) && !String.IsNullOrEmpty(dataRowFrom[strColumnName].ToString()))
                    {
                        // m_columnsValueRounded is checked before m_mapColumnRounded, so a column
                        // in both is rounded to the mass precision.
                        if (m_columnsValueRounded.Contains(strColumnName))
                        {
                            decimal value;
                            // If the text does not parse as a decimal, nothing is assigned and the
                            // target keeps its previous value.
                            if (decimal.TryParse(dataRowFrom[strColumnName].ToString(), out value))
                            {
                                // AwayFromZero rounds midpoints outward. With a precision of 4,
                                // 123.45665 becomes 123.4567, where banker's rounding would give
                                // 123.4566.
                                dataRowTo[strColumnName] = Math.Round(value, Globals.MASS_DECIMALPRECISION, MidpointRounding.AwayFromZero);
                            }
                        }
                        else if (m_mapColumnRounded.ContainsKey(strColumnName))
                        {
                            decimal value;
                            if (decimal.TryParse(dataRowFrom[strColumnName].ToString(), out value))
                            {
                                // The map value gives the number of decimal places for this
                                // column. For example, 2 places turns 12.345 into 12.35.
                                dataRowTo[strColumnName] = Math.Round(value, m_mapColumnRounded[strColumnName], MidpointRounding.AwayFromZero);
                            }
                        }
                        else
                        {
                            // Columns without a rounding rule copy the raw cell value, whatever
                            // its type.
                            dataRowTo[strColumnName] = dataRowFrom[strColumnName];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception only goes to the console. Columns assigned before the failure stay
                // changed in the target row.
                Console.WriteLine(e.Message); 
            }            
        }

        //Get project definition from controls and dataset.
        private void SetValueAllToProjectInfo(ref ProjectInfo projectInfo)
        {
            // Numeric fields are stored as their original text when SharedGlobals.IsRealNumber or
            // IsInterger accepts them, and as DBNull otherwise. An entry that fails the check is
            // therefore recorded as missing rather than kept as bad text. If any step throws, the
            // remaining keys are not set, and the keys already set stay in projectInfo.
            try
            {
                projectInfo.SetValue("ProjectType", m_projectType);
                projectInfo.SetValue("CompoundList", this.GetCompoundIDs());
                projectInfo.SetValue("SelectedCompoundList", this.GetSelectedCompoundsFromGrid());
                projectInfo.SetValue("Exclusionlist", this.GetExclusionIDs());
                projectInfo.SetValue("AdductList", this.GetAdductIDs());
                projectInfo.SetValue("MethodList", this.GetMethodIDs());
                // The same getter fills two keys: with false for ChargeState and with true for
                // SelectedChargeState.
                projectInfo.SetValue("ChargeState", this.GetChargeStateList(false));
                projectInfo.SetValue("SelectedChargeState", this.GetChargeStateList(true));
                projectInfo.SetValue("IgnoreAdductPriority", ckIgnoreAdductPriority.Checked);
                projectInfo.SetValue("MultiCompoundMRMChecked", ckMultiCompoundMRMRun.Checked);
                projectInfo.SetValue("RunMRMOption", rdoMRM.Checked);

                if (SharedGlobals.IsRealNumber(txtLowMass.Text))
                {
                    projectInfo.SetValue("MinLowMass", txtLowMass.Text);
                }
                else
                {
                    projectInfo.SetValue("MinLowMass", DBNull.Value);
                }
                if (SharedGlobals.IsRealNumber(txtLowMassInPercentage.Text))
                {
                    projectInfo.SetValue("MinLowMassInPercentage", txtLowMassInPercentage.Text);
                }
                else
                {
                    projectInfo.SetValue("MinLowMassInPercentage", DBNull.Value);
                }
                // MinLowMassCutOffChecked is written only when one of the two radio buttons is
                // checked. If neither is checked, the value already in projectInfo is left as it
                // was.
                if (rdoLowMass.Checked)
                {
                    projectInfo.SetValue("MinLowMassCutOffChecked", Globals.RDO_MINMASS);
                }
                if (rdoLowMassInPercentage.Checked)
                {
                    projectInfo.SetValue("MinLowMassCutOffChecked", Globals.RDO_MINMASS_INPERCENTAGE);
                }
                // The else-if chain takes the first checked radio button. If none is checked, an
                // empty string is stored as the sample introduction method.
                string sampleIntroductionMethod = "";
                if (rdoManualInfusion.Checked)
                {
                    sampleIntroductionMethod = SAMPLEINTRODUCTIONMETHOD_MANUALINFUSION;
                }
                else if (rdoAutoInfusion.Checked)
                {
                    sampleIntroductionMethod = SAMPLEINTRODUCTIONMETHOD_LOOPINJECTION;
                }
                else if (rdoInjection.Checked)
                {
                    sampleIntroductionMethod = SAMPLEINTRODUCTIONMETHOD_CHROMATOGRAPHICINJECTION;
                }
                projectInfo.SetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD, sampleIntroductionMethod);                
                if (SharedGlobals.IsRealNumber(txtFragCoarseFrom.Text))
                {
                    projectInfo.SetValue("FragmentorFrom", txtFragCoarseFrom.Text);
                }
                else
                {
                    projectInfo.SetValue("FragmentorFrom", DBNull.Value);
                }
                if (SharedGlobals.IsRealNumber(txtFragCoarseTo.Text))
                {
                    projectInfo.SetValue("FragmentorTo",txtFragCoarseTo.Text);
                }
                else
                {
                    projectInfo.SetValue("FragmentorTo", DBNull.Value);
                }
                projectInfo.SetValue("FragmentorFineStepChecked", ckFragFine.Checked);
                // The fine step and the fixed fragmentor must pass the integer check, while the
                // coarse from/to ends only need to be real numbers.
                if (SharedGlobals.IsInterger(txtFragFineStep.Text))
                {
                    projectInfo.SetValue("FragmentorFineStep", txtFragFineStep.Text);
                }
                else
                {
                    projectInfo.SetValue("FragmentorFineStep", DBNull.Value);
                }               
                if (SharedGlobals.IsInterger(txtFixedFrag.Text))
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR, txtFixedFrag.Text);
                }
                else
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR, DBNull.Value);
                }
                projectInfo.SetValue("FixedFragmentorChecked", ckFixedFragmentor.Checked);
                projectInfo.SetValue("FixedFragmentorOverwriteChecked", ckOverWriteFrag.Checked);               
                if (SharedGlobals.IsRealNumber(txtCECoarseFrom.Text))
                {
                    projectInfo.SetValue("CEFrom", txtCECoarseFrom.Text);
                }
                else
                {
                    projectInfo.SetValue("CEFrom", DBNull.Value);
                }
                if (SharedGlobals.IsRealNumber(txtCECoarseTo.Text))
                {
                    projectInfo.SetValue("CETo", txtCECoarseTo.Text);
                }
                else
                {
                    projectInfo.SetValue("CETo", DBNull.Value);
                }
                projectInfo.SetValue("CEFormulaChecked", ckCEUseInitialValue.Checked);
                projectInfo.SetValue("CEFormulaOverwriteChecked", ckOverWriteCE.Checked);               
                if (SharedGlobals.IsRealNumber(txtCESlope.Text))
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_CESLOPE, txtCESlope.Text);
                }
                else
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_CESLOPE, DBNull.Value);
                }
                if (SharedGlobals.IsRealNumber(txtCEIntercept.Text))
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_CEINTERCEPT, txtCEIntercept.Text);
                }
                else
                {
                    projectInfo.SetValue(XMLNODE_CONFIG_CEINTERCEPT, DBNull.Value);
                }
                projectInfo.SetValue("InstrumentStandByChecked", ckInstStandBy.Checked);                
                // The data file path is stored as typed, with no check.
                projectInfo.SetValue("DatafilePath", txtDataFile.Text);
                if (SharedGlobals.IsRealNumber(txtDwellTime.Text))
                {
                    projectInfo.SetValue("OptDwellTime", txtDwellTime.Text);
                }
                else
                {
                    projectInfo.SetValue("OptDwellTime", DBNull.Value);
                }
                // Both transition settings come from form fields rather than from controls.
                projectInfo.SetValue("TransitionsTobeStored", m_TransitionsTobeStore);                
                projectInfo.SetValue(XMLNODE_CONFIG_TRANSITIONS_FOR_METHOD_CREATION, m_TransitionsForMethodCreation);
                if (SharedGlobals.IsInterger(txtCellAccelV.Text))
                {
                    projectInfo.SetValue("FixedCellAcceleratorVoltage", txtCellAccelV.Text);
                }
                else
                {
                    projectInfo.SetValue("FixedCellAcceleratorVoltage", DBNull.Value);
                }
            }
            catch (Exception)
            {
                // Ignore error here
            }
        }        

        /// <summary>
        /// Dispatches on which text box is the sender. When bDoExplicitValidation is true, or the
        /// box's Tag is still null, it fully parses and range-checks the text, colours the box,
        /// stores the result in Tag and writes the text into m_projectInfo. Otherwise it reuses the
        /// cached Tag and mostly only recolours. A sender that is not one of the handled text
        /// boxes, including a non-TextBox sender, reaches the final return false.
        /// </summary>
        private bool ValidateProjectInfo(object sender, bool bDoExplicitValidation)
        {
            // The as cast yields null for senders that are not TextBoxes, and null matches none of
            // the comparisons below.
            TextBox tbox = sender as TextBox;
            bool bRet = false;

            //Validate Low Mass Cutoff
            if (tbox == txtLowMass)
            {
                bRet = false;
                //Called by other controls indirectly.
                if (bDoExplicitValidation || tbox.Tag == null)
                {
                    bRet = false;
                    double value = 0.0;

                    //mass or formula
                    string txtvalue = txtLowMass.Text;
                    // Text that is not a number is treated as a chemical formula. One leading '+'
                    // or '-' is removed before Globals.ValidateFormula, so "-C6H12O6" is checked
                    // as "C6H12O6".
                    if (!double.TryParse(txtvalue, out value))
                    {
                        if (txtvalue.IndexOf('-') == 0)
                        {
                            txtvalue = txtvalue.Remove(0, 1);
                        }
                        else if (txtvalue.IndexOf('+') == 0)
                        {
                            txtvalue = txtvalue.Remove(0, 1);
                        }
                        bRet = Globals.ValidateFormula(txtvalue);
                    }
                    else
                    {
                        // A negative mass is range-checked by its absolute value, so -250 is
                        // tested as 250 against MIN_MASS and MAX_MASS.
                        if (value < 0)
                        {
                            value = -value;
                        }
                        // In a multi-compound MRM run, any numeric value is accepted and the mass
                        // range is not applied.
                        if (ckMultiCompoundMRMRun.Checked)
                        {
                            bRet = true;
                        }
                        else if (value < Globals.MIN_MASS || value > Globals.MAX_MASS)
                        {
                            bRet = false;
                        }
                        else
                        {
                            bRet = true;
                        }
                    }

                    // The box turns white, and its text is stored, when it is valid, when the
                    // absolute-mass radio button is not selected, or in an MRM run. Tag and the
                    // return value still hold the real validity result bRet.
                    if (bRet || (!rdoLowMass.Checked) || ckMultiCompoundMRMRun.Checked)
                    {
                        tbox.BackColor = System.Drawing.Color.White;

                        m_projectInfo.SetValue("MinLowMass", txtLowMass.Text);
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    tbox.Tag = bRet;
                    return bRet;
                }
                else            //Make UI update only.
                {
                    // In this recolour-only path, the method returns true whenever the box is
                    // shown white. This can differ from the explicit path, which returns bRet even
                    // when the box is white.
                    bRet = (bool)tbox.Tag;
                    if (bRet || (ckMultiCompoundMRMRun.Checked) || (!rdoLowMass.Checked))
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                        bRet = true;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }

            if (tbox == txtLowMassInPercentage)
            {
                bRet = false;
                if (bDoExplicitValidation || tbox.Tag == null)  
                {
                    bRet = false;

                    decimal decnum = 0;

                    // In an MRM run the percentage is accepted without parsing. Otherwise it must
                    // be in (0, 100]: 0 fails, 100 passes and 100.5 fails.
                    if (ckMultiCompoundMRMRun.Checked)
                    {
                        bRet = true;
                    }
                    else if (decimal.TryParse(txtLowMassInPercentage.Text, out decnum))
                    {
                        if (decnum > 0 && decnum <= 100)
                        {
                            bRet = true;
                        }
                    }

                    // The percentage text is written to m_projectInfo only when the box ends up
                    // white.
                    if (bRet || (!rdoLowMassInPercentage.Checked))
                    {
                        txtLowMassInPercentage.BackColor = System.Drawing.Color.White;
                        m_projectInfo.SetValue("MinLowMassInPercentage", txtLowMassInPercentage.Text);
                    }
                    else
                    {
                        txtLowMassInPercentage.BackColor = Globals.COLOR_ERROR;
                    }
                    txtLowMassInPercentage.Tag = bRet;
                    return bRet;
                }
                else            //Make UI update only.
                {
                    // The recolour path ORs in the current MRM checkbox, so checking it later
                    // makes a cached false count as valid.
                    bRet = (bool)tbox.Tag || (ckMultiCompoundMRMRun.Checked);
                    if (bRet || (!rdoLowMassInPercentage.Checked))
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }
            

            //Validate Fragmentor from and to box
            if (tbox == txtFragCoarseFrom || tbox == txtFragCoarseTo)
            {
                // When the instrument model string contains "6490", the method returns true at
                // once, without touching colour, Tag or m_projectInfo.
                if (m_instrumentModel.Contains("6490"))
                {
                    return true;
                }
                bRet = false;
                //Called by other controls indirectly.
                if (bDoExplicitValidation || tbox.Tag == null) 
                {
                    double from = 0;
                    double to = 0;
                    // Both boxes are parsed on every call, so validating either box checks the
                    // pair. The bounds must be strictly ordered: from 100 and to 100 fail, while
                    // from 80 and to 200 pass if they lie inside MIN_FRAG..MAX_FRAG.
                    if (double.TryParse(txtFragCoarseFrom.Text.Trim(), out from) && double.TryParse(txtFragCoarseTo.Text.Trim(), out to) && from < to
                        && to <= Globals.MAX_FRAG && from >= Globals.MIN_FRAG)
                    {
                        bRet = true;
                    }
                    // Leaving both boxes empty counts as valid and returns true.
                    if (bRet || (string.IsNullOrEmpty(txtFragCoarseFrom.Text.Trim()) && string.IsNullOrEmpty(txtFragCoarseTo.Text.Trim())))
                    {
                        txtFragCoarseFrom.BackColor = System.Drawing.Color.White;
                        txtFragCoarseTo.BackColor = System.Drawing.Color.White;
                        bRet = true;
                    }
                    else
                    {
                        txtFragCoarseFrom.BackColor = Globals.COLOR_ERROR;
                        txtFragCoarseTo.BackColor = Globals.COLOR_ERROR;
                    }
                    // Both Tags get the pair result, so a later recolour-only call on either box
                    // reflects the same check.
                    txtFragCoarseFrom.Tag = bRet;
                    txtFragCoarseTo.Tag = bRet;
                    // The text of both boxes is stored even when the pair is invalid.
                    m_projectInfo.SetValue("FragmentorFrom", txtFragCoarseFrom.Text);
                    m_projectInfo.SetValue("FragmentorTo", txtFragCoarseTo.Text);

                    //Make the fine step box validate too.
                    if (bRet)
                    {
                        // The fine step depends on the from/to values, so it is revalidated here.
                        // This happens only when the range is valid, so after an invalid range the
                        // fine step keeps its previous Tag and colour.
                        ValidateProjectInfo(txtFragFineStep, true);
                    }
                    return bRet;
                }
                else            //Make UI update only.
                {
                    bRet = (bool)tbox.Tag;
                    if (bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }

            if (tbox == txtFragFineStep)
            {
                if (m_instrumentModel.Contains("6490"))
                {
                    return true;
                }
                bRet = false;
                if (bDoExplicitValidation || tbox.Tag == null)
                {
                    bRet = false;
                    int from = 0;
                    int to = 0;
                    int step = 0;
                    int diff = 0;
                    // Here the bounds must parse as integers. A range such as 80.5 to 200 passes
                    // the double-based range check but makes the fine step invalid.
                    if (int.TryParse(txtFragCoarseFrom.Text.Trim(), out from) && int.TryParse(txtFragCoarseTo.Text.Trim(), out to) && int.TryParse(txtFragFineStep.Text.Trim(), out step))
                    {
                        diff = to - from;
                        // The step must exceed MIN_FRAG_STEP and not exceed the span. For from 80
                        // and to 200 the span is 120, so a step of 130 fails and a step of 20
                        // passes if it is above MIN_FRAG_STEP.
                        if (step > Globals.MIN_FRAG_STEP && step <= diff)
                        {
                            bRet = true;
                        }
                    }
                    // With fine stepping unchecked, the box is white whatever its content, but Tag
                    // and the return value keep the real result.
                    if (bRet || (!ckFragFine.Checked))
                    {
                        txtFragFineStep.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        txtFragFineStep.BackColor = Globals.COLOR_ERROR;
                    }
                    txtFragFineStep.Tag = bRet;
                    m_projectInfo.SetValue("FragmentorFineStep", txtFragFineStep.Text);
                    return bRet;
                }
                else            //Make UI update only.
                {
                    bRet = (bool)tbox.Tag;
                    if ((!ckFragFine.Checked) || bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }

            
            //Validate fixed fragmentor
            if (tbox == txtFixedFrag)
            {
                bRet = false;
                if (m_instrumentModel.Contains("6490"))
                {
                    return true;
                }
                //Called by other controls indirectly.
                if (bDoExplicitValidation || tbox.Tag == null) 
                {
                    int val = 0;
                    // The return value and Tag show only whether the text parses as an integer.
                    // The MIN_FRAG..MAX_FRAG bounds and the checkbox affect only the colour.
                    bRet = int.TryParse(tbox.Text.Trim(), out val);
                    if ((bRet && val <= Globals.MAX_FRAG && val >= Globals.MIN_FRAG) || (!ckFixedFragmentor.Checked))
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    tbox.Tag = bRet;
                    m_projectInfo.SetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR, txtFixedFrag.Text);
                    return bRet;
                }
                else            //Make UI update only.
                {
                    // Recolouring uses only the cached parse result and the current checkbox
                    // state; the range is not checked again here.
                    bRet = (bool)tbox.Tag;
                    if ((!ckFixedFragmentor.Checked) || bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }

            //Validate CE From and To
            if (tbox == txtCECoarseFrom || tbox == txtCECoarseTo)
            {
                bRet = false;
                //Called by other controls indirectly.
                if (bDoExplicitValidation || tbox.Tag == null)  
                {
                    double from = 0;
                    double to = 0;
                    // Uses the same pair logic as the fragmentor range with MIN_CE and MAX_CE, but
                    // has no instrument-model shortcut and no chained check of another box.
                    if (double.TryParse(txtCECoarseFrom.Text.Trim(), out from) && double.TryParse(txtCECoarseTo.Text.Trim(), out to) && from < to
                        && to <= Globals.MAX_CE && from >= Globals.MIN_CE)
                    {
                        bRet = true;
                    }
                    if (bRet || (string.IsNullOrEmpty(txtCECoarseFrom.Text.Trim()) && string.IsNullOrEmpty(txtCECoarseTo.Text.Trim())))
                    {
                        txtCECoarseFrom.BackColor = System.Drawing.Color.White;
                        txtCECoarseTo.BackColor = System.Drawing.Color.White;
                        bRet = true;
                    }
                    else
                    {
                        txtCECoarseFrom.BackColor = Globals.COLOR_ERROR;
                        txtCECoarseTo.BackColor = Globals.COLOR_ERROR;
                    }
                    txtCECoarseFrom.Tag = bRet;
                    txtCECoarseTo.Tag = bRet;
                    m_projectInfo.SetValue("CEFrom", txtCECoarseFrom.Text);
                    m_projectInfo.SetValue("CETo", txtCECoarseTo.Text);
                    return bRet;
                }
                else         //Make UI update only.
                {
                    bRet = (bool)tbox.Tag;
                    if (bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }

            //Validate CE Slope and CE Intercept
            if (tbox == txtCESlope || tbox == txtCEIntercept)
            {
                bRet = false;
                //Called by other controls indirectly.
                if (bDoExplicitValidation || tbox.Tag == null) 
                {
                    decimal val;
                    // Slope and intercept only need to parse as decimals; there is no range check.
                    // Each box keeps its own Tag.
                    if (decimal.TryParse(tbox.Text, out val))
                    {
                        bRet = true;
                    }
                    if ((!ckCEUseInitialValue.Checked) || bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    tbox.Tag = bRet;
                    // Both slope and intercept texts are stored, whichever of the two boxes
                    // triggered the call.
                    m_projectInfo.SetValue(XMLNODE_CONFIG_CESLOPE, txtCESlope.Text);
                    m_projectInfo.SetValue(XMLNODE_CONFIG_CEINTERCEPT, txtCEIntercept.Text);
                    return bRet;
                }
                else            //Make UI update only.
                {
                    bRet = (bool)tbox.Tag;
                    if ((!ckCEUseInitialValue.Checked) || bRet)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }

                    return bRet;
                }
            }                        

            //Validate dwell time has to be a interger
            if (tbox == txtDwellTime)
            {
                bRet = false;
                // When the Tag is already set and the call is not explicit, the cached Tag is
                // returned and the colour is left as it is.
                if (bDoExplicitValidation || tbox.Tag == null) 
                {
                    int val = 0;
                    bRet = int.TryParse(tbox.Text.Trim(), out val);
                    // The dwell time must be a positive integer for the box to be white,
                    // regardless of any checkbox. Tag and the return value hold only the parse
                    // result, so "0" returns true while the box shows the error colour.
                    if (bRet && val > 0)
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    tbox.Tag = bRet;
                    m_projectInfo.SetValue("OptDwellTime", txtDwellTime.Text);
                    return bRet;
                }
                else            //Make UI update only.
                {
                    return (bool)tbox.Tag;
                }
            }

            //Validate Fixed Cell accelerator voltage has to be a interger
            if (tbox == txtCellAccelV)
            {
                bRet = false;
                if (bDoExplicitValidation || tbox.Tag == null)
                {
                    int val = 0;

                    // An empty voltage box is accepted: it returns true, is coloured white, and
                    // stores the empty text.
                    if (tbox.Text.Trim() != string.Empty)
                    {
                        bRet = int.TryParse(tbox.Text.Trim(), out val);
                    }
                    else
                    {
                        bRet = true;
                    }

                    // The MIN_CELLACCELV..MAX_CELLACCELV range affects only the colour. Tag and
                    // the return value reflect whether the text is empty or parses as an integer.
                    if ((bRet && val <= Globals.MAX_CELLACCELV && val >= Globals.MIN_CELLACCELV) || (tbox.Text.Trim() == string.Empty))
                    {
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    tbox.Tag = bRet;
                    m_projectInfo.SetValue("FixedCellAcceleratorVoltage", txtCellAccelV.Text);
                    return bRet;
                }
                else            //Make UI update only.
                {
                    bRet = (bool)tbox.Tag;
                    if (bRet)
                    {                        
                        tbox.BackColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        tbox.BackColor = Globals.COLOR_ERROR;
                    }
                    return bRet;
                }
            }
            
            // Reached only when the sender is none of the text boxes handled above.
            return false;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;

using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        #region OptimatorUI_Methods

        /// <summary>
        /// Clears the result related columns at the boundaries of
        ///   - Precursor Ion
        ///   - Product Ion
        ///   - Compound
        ///   - Method
        /// </summary>
        private void ClearResult()
        {
            try
            {
                // Order of columns that will be cleared at the result level
                UltraGridRow rowResult = null;
                UltraGridRow rowCompoundInfo = null;

                // Initial list of UltrawinGridRows to be resulted.
                List<UltraGridRow> gridRowList = new List<UltraGridRow>();

                // Do we have any Result data?
                bool bFoundResult = false;

                // Check whether there are some rows selected, if so, the command will only applicable on those rows. Otherwise, it will be applied on all the rows.
                if (ultraGrid.Selected.Rows.Count > 0)
                {
                    // Check Selected Row Band Level
                    //    - Compound Level
                    if (ultraGrid.Selected.Rows[0].Band.Index == (int)BAND.BAND_0)
                    {
                        // Move backward to avoid index "resetting"
                        // since Result level wont be available when we remove the compound info
                        for (int i = ultraGrid.Selected.Rows.Count - 1; i >= 0; i--)
                        {
                            if (!bFoundResult)
                            {
                                if (ultraGrid.Selected.Rows[i].HasChild())
                                {
                                    foreach (UltraGridRow rowMethod in ultraGrid.Selected.Rows[i].ChildBands[0].Rows)
                                    {
                                        if (rowMethod.HasChild())
                                        {
                                            bFoundResult = true;
                                            break;
                                        }
                                    } // rowMethod
                                }
                            }

                            gridRowList.Add(ultraGrid.Selected.Rows[i]);

                        } // i
                    }

                    // Check Selected Row Band Level
                    //    - Method Level
                    else if ((int)BAND.BAND_1 == ultraGrid.Selected.Rows[0].Band.Index)
                    {
                        // Move backward to avoid index "resetting"
                        // since Result level wont be available when we remove the compound info
                        for (int i = ultraGrid.Selected.Rows.Count - 1; i >= 0; i--)
                        {
                            if (!bFoundResult)
                            {
                                if (ultraGrid.Selected.Rows[i].HasChild())
                                {
                                    bFoundResult = true;
                                }
                            }

                            gridRowList.Add(ultraGrid.Selected.Rows[i]);

                        } // i
                    }
                }

                else if (ultraGrid.Selected.Cells.Count > 0)
                {
                    // Check Selected Row Band Level
                    //    - Compound Level
                    if (ultraGrid.Selected.Cells[0].Band.Index == (int)BAND.BAND_0)
                    {
                        // Move backward to avoid index "resetting"
                        // since Result level wont be available when we remove the compound info
                        for (int i = ultraGrid.Selected.Cells.Count - 1; i >= 0; i--)
                        {
                            if (!gridRowList.Contains(ultraGrid.Selected.Cells[i].Row))
                            {
                                if (!bFoundResult)
                                {
                                    if (ultraGrid.Selected.Cells[i].Row.HasChild())
                                    {
                                        foreach (UltraGridRow rowMethod in ultraGrid.Selected.Cells[i].Row.ChildBands[0].Rows)
                                        {
                                            if (rowMethod.HasChild())
                                            {
                                                bFoundResult = true;
                                                break;
                                            }
                                        } // rowMethod
                                    }
                                }

                                gridRowList.Add(ultraGrid.Selected.Cells[i].Row);
                            }

                        } // i
                    }

                    // Check Selected Row Band Level
                    //    - Method Level
                    else if (1 == ultraGrid.Selected.Cells[0].Band.Index)
                    {
                        // Move backward to avoid index "resetting"
                        // since Result level wont be available when we remove the compound info
                        for (int i = ultraGrid.Selected.Cells.Count - 1; i >= 0; i--)
                        {
                            if (!gridRowList.Contains(ultraGrid.Selected.Cells[i].Row))
                            {
                                if (!bFoundResult)
                                {
                                    if (ultraGrid.Selected.Cells[i].Row.HasChild())
                                    {
                                        bFoundResult = true;
                                    }
                                }

                                gridRowList.Add(ultraGrid.Selected.Cells[i].Row);
                            }
                        } // i
                    }
                }

                // No row or cell selected across the grid. Hence, treat the clear command's scope as "All" Compounds
                else
                {
                    // Move backward to avoid index "resetting"
                    // since at least method level will be available when we remove the method info
                    for (int rowIndex = ultraGrid.Rows.Count - 1; rowIndex >= 0; rowIndex--)
                    {
                        if (!bFoundResult)
                        {
                            if (ultraGrid.Rows[rowIndex].HasChild())
                            {
                                foreach (UltraGridRow rowMethod in ultraGrid.Rows[rowIndex].ChildBands[0].Rows)
                                {
                                    if (rowMethod.HasChild())
                                    {
                                        bFoundResult = true;
                                        break;
                                    }
                                } // rowMethod
                            }
                        }

                        // Add the compounds (rows at the first band) to the list
                        gridRowList.Add(ultraGrid.Rows[rowIndex]);
                    }
                }
                
                // Check whether there is result or not, before asking it from the user.
                if (bFoundResult)
                {
                    // Ask from the user
                    if (System.Windows.Forms.DialogResult.Yes != MessageBox.Show(Resource.MSG_CLEARRESULT_YESNO, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(Resource.MSG_NO_RESULT_FOUND, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                for (int i = gridRowList.Count - 1; i >= 0; i--)
                {
                    rowCompoundInfo = gridRowList[i];

                    if (rowCompoundInfo.HasChild())
                    {
                        for (int rid = rowCompoundInfo.ChildBands[0].Rows.Count - 1; rid >= 0; rid--)
                        {
                            rowResult = rowCompoundInfo.ChildBands[0].Rows[rid];

                            // Remove the result instance for this the compound in the corresponding project method
                            DeleteCompoundTableRow(ref rowResult);

                        } // rid
                    }

                } // i
            }
            catch (Exception ex)
            {
                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ClearResult(). \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        /// Clears the fragmentor columns at the boundaries of Compound 
        ///   - FragmentorPrecursor
        ///   - FragmentorProduct
        ///   - CE_vs_Frag_Precursor
        ///   - CE_vs_Frag_Product
        /// </summary>
        private void ClearFragmentor()
        {
            // Do this operation only when the "Focus" is on the grid,
            // since the Delete function is also a "button" whose local context might be different than this one.
            if (this.ActiveControl != ultraGrid)
            {
                return;
            }

            try
            {
                List<UltraGridRow> gridRowList = new List<UltraGridRow>();

                if (ultraGrid.Selected.Rows.Count > 0)
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Selected.Rows.Count - 1; j >= 0; j--)
                    {
                        gridRowList.Add(ultraGrid.Selected.Rows[j]);
                    }
                }
                else if (ultraGrid.Selected.Cells.Count > 0)
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Selected.Cells.Count - 1; j >= 0; j--)
                    {
                        if (!gridRowList.Contains(ultraGrid.Selected.Cells[j].Row))
                        {
                            gridRowList.Add(ultraGrid.Selected.Cells[j].Row);
                        }
                    }
                }
                else
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Rows.Count - 1; j >= 0; j--)
                    {
                        gridRowList.Add(ultraGrid.Rows[j]);
                    }
                }

                ReplaceFragmentorValue(ref gridRowList, DBNull.Value, false, true);
            }
            catch (Exception ex)
            {
                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ClearFragmentor(). \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        /// Clears the CE related columns at the boundaries of - CollisionEnergy
        /// </summary>
        private void ClearCE()
        {
            // Do this operation only when the "Focus" is on the grid,
            // since the Delete function is also a "button" whose local context might be different than this one.
            if (this.ActiveControl != ultraGrid)
            {
                return;
            }

            try
            {
                List<UltraGridRow> gridRowList = new List<UltraGridRow>();

                if (ultraGrid.Selected.Rows.Count > 0)
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Selected.Rows.Count - 1; j >= 0; j--)
                    {
                        gridRowList.Add(ultraGrid.Selected.Rows[j]);
                    }
                }
                else if (ultraGrid.Selected.Cells.Count > 0)
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Selected.Cells.Count - 1; j >= 0; j--)
                    {
                        if (!gridRowList.Contains(ultraGrid.Selected.Cells[j].Row))
                        {
                            gridRowList.Add(ultraGrid.Selected.Cells[j].Row);
                        }
                    }
                }
                else
                {
                    // Move backward to avoid index "resetting" on possible removals by the collection.
                    for (int j = ultraGrid.Rows.Count - 1; j >= 0; j--)
                    {
                        gridRowList.Add(ultraGrid.Rows[j]);
                    }
                }

                ReplaceCEValues(ref gridRowList, DBNull.Value, false, true);
            }
            catch (Exception ex)
            {
                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ClearCE(). \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        /// Replace ALL the values of CollisionEnergy w.r.t. the values of Precuror Ion
        /// 
        ///  Using simple formular:
        ///    Collision Energy = (Slope * Precursor Ion / 100) + Intercept
        /// </summary>
        /// <param name="gridRowList">A list of grid rows, </param>
        /// <param name="newValueFromUsingCEFormula">Whether the new value comes from the CE formula.</param>
        private void ReplaceCEValues(ref List<UltraGridRow> gridRowList, bool newValueFromUsingCEFormula)
        {
            try
            {
                if (gridRowList != null && gridRowList.Count > 0)
                {
                    decimal dCE = 0;
                    decimal dSlope = Convert.ToDecimal(txtCESlope.Text);
                    decimal dIntercept = Convert.ToDecimal(txtCEIntercept.Text);

                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {

                        if (gridRowList[i].Band.Index == (int)BAND.BAND_0)
                        {
                            // If it has method level inside, Apply the CE formula
                            if (gridRowList[i].HasChild())
                            {
                                foreach (UltraGridRow rowMethod in gridRowList[i].ChildBands[0].Rows)
                                {
                                    decimal dEnergy;
                                    // Check Method level to have the Result columns
                                    if (rowMethod.HasChild())
                                    {
                                        foreach (UltraGridRow rowResult in rowMethod.ChildBands[0].Rows)
                                        {
                                            if (rowResult.HasChild())
                                            {
                                                
                                                dEnergy = 0;
                                                decimal.TryParse(rowResult.Cells[OPTCMPINFO_PRECURSORION].Text, out dEnergy);

                                                // Formula: ( m_dSlope * dPrecursorIon ) / 100.0 + m_dIntercept;
                                                dCE = Math.Round((dEnergy * dSlope / 100) + dIntercept, 0);
                                                if (dCE < 0)
                                                {
                                                    dCE = 0;
                                                }
                                                
                                                // Iterate over the result columns
                                                foreach (UltraGridRow row in rowResult.ChildBands[0].Rows)
                                                {
                                                    // The value will be applied _always_ or for te empty ones.
                                                    if (ckOverWriteCE.Checked 
                                                        || string.IsNullOrEmpty(row.Cells[OPTCMPINFO_CE].Text))
                                                    {

                                                        if (dEnergy > 0)
                                                        {
                                                            row.Cells[OPTCMPINFO_CE].Value = dCE;
                                                        }
                                                        else
                                                        {
                                                            row.Cells[OPTCMPINFO_CE].Value = DBNull.Value;
                                                        }

                                                        row.Cells[OPTCMPINFO_CE].Row.Update();
                                                    }
                                                }
                                            }

                                        } // rowResult

                                    } // if has child

                                } // rowMethod

                            } // if has child

                        } // if band = 0 (compound level)

                    } // end of i - gridRowList

                } // end of gridRowList != null

            } // end of try
            catch (Exception ex)
            {

                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ReplaceCEValues(). \nReplacing is failed!! \n{0}\n", ex.Message);
                #endif

            } // end of catch
        }

        /// <summary>
        /// Clears or Replace the CE values.
        /// </summary>
        /// <param name="gridRowList"></param>
        /// <param name="newValue"></param>
        /// <param name="bReplaceForEmptyValues"></param>
        private void ReplaceCEValues(ref List<UltraGridRow> gridRowList, object newValue, bool bReplaceForEmptyValues)
        {
            ReplaceCEValues(ref gridRowList, newValue, bReplaceForEmptyValues, false);
        }

        /// <summary>
        /// Replaces the CE values.
        /// </summary>
        /// <param name="gridRowList"></param>
        /// <param name="newValue"></param>
        /// <param name="bReplaceForEmptyValues"></param>
        /// <param name="bReplaceAbundanceAsWell"></param>
        private void ReplaceCEValues(ref List<UltraGridRow> gridRowList, object newValue, bool bReplaceForEmptyValues, bool bReplaceAbundanceAsWell)
        {
            try
            {
                if (gridRowList != null && gridRowList.Count > 0 && newValue != null)
                {
                    UltraGridRow row = null;
                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {
                        row = gridRowList[i];

                        // For a parent level row the operation moves down to the corresponding
                        // product ion rows below.
                        BAND nLevel = (BAND)row.Band.Index;
                        switch (nLevel)
                        {
                            // Compound Level
                            case BAND.BAND_0:
                                if (row.HasChild())
                                {
                                    foreach (UltraGridRow rowMethod in row.ChildBands[0].Rows)
                                    {
                                        // Check Method level to have the related Precursor Ion rows
                                        if (rowMethod.HasChild())
                                        {
                                            foreach (UltraGridRow rowResult in rowMethod.ChildBands[0].Rows)
                                            {
                                                // Check Precursor Ion level to have the Product Ion rows
                                                if (rowResult.HasChild())
                                                {
                                                    foreach (UltraGridRow r in rowResult.ChildBands[0].Rows)
                                                    {
                                                        if (!bReplaceForEmptyValues || string.IsNullOrEmpty(r.Cells[OPTCMPINFO_CE].Text))
                                                        {
                                                            r.Cells[OPTCMPINFO_CE].Value = newValue;
                                                            if (bReplaceAbundanceAsWell)
                                                            {
                                                                r.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                                            }
                                                            r.Update();
                                                        }
                                                    }
                                                }
                                            } // rowResult

                                        } // if has child

                                    } // rowMethod

                                } // if has child

                                break; // BAND.BAND_0

                            // Method Level
                            case BAND.BAND_1:
                                if (row.HasChild())
                                {
                                    foreach (UltraGridRow rowResult in row.ChildBands[0].Rows)
                                    {
                                        // Check Precursor Ion level to have the Product Ion rows
                                        if (rowResult.HasChild())
                                        {
                                            foreach (UltraGridRow r in rowResult.ChildBands[0].Rows)
                                            {
                                                if (!bReplaceForEmptyValues || string.IsNullOrEmpty(r.Cells[OPTCMPINFO_CE].Text))
                                                {
                                                    r.Cells[OPTCMPINFO_CE].Value = newValue;
                                                    if (bReplaceAbundanceAsWell)
                                                    {
                                                        r.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                                    }
                                                    r.Update();
                                                }
                                            }
                                        }
                                    } // rowResult
                                }

                                break; // BAND.BAND_1

                            // Precursor Ion Level
                            case BAND.BAND_2:
                                if (row.HasChild())
                                {
                                    foreach (UltraGridRow r in row.ChildBands[0].Rows)
                                    {
                                        if (!bReplaceForEmptyValues  || string.IsNullOrEmpty(r.Cells[OPTCMPINFO_CE].Text))
                                        {
                                            r.Cells[OPTCMPINFO_CE].Value = newValue;
                                            if (bReplaceAbundanceAsWell)
                                            {
                                                r.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                            }
                                            r.Update();
                                        }
                                    }
                                }
                                break; // BAND.BAND_2


                            // Product Ion Level
                            case BAND.BAND_3:
                                if (!bReplaceForEmptyValues || string.IsNullOrEmpty(row.Cells[OPTCMPINFO_CE].Text))
                                {
                                    row.Cells[OPTCMPINFO_CE].Value = newValue;
                                    if (bReplaceAbundanceAsWell)
                                    {
                                        row.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                    }
                                    row.Update();

                                } // Replacement operation
                                break; // BAND.BAND_3


                        } // end of switch - band
                    }

                } // end of gridRowList != null

            } // end of try
            catch (Exception ex)
            {

                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ReplaceCEValues(). \nClearing or Replacing is failed!! \n{0}\n", ex.Message);
                #endif

            } // end of catch
        }


        /// <summary>
        /// Replaces ALL the values of Fragmentor Product w.r.t. the rows in the button pressed.
        /// </summary>
        /// <param name="gridRowList">A list of rows to be set into</param>
        /// <param name="newValue">New fragmentor value for the product</param>
        /// <param name="bReplaceForEmptyValues">Whether to replace all the viable values or _only_ the empty ones.</param>
        private void ReplaceFragmentorValue(ref List<UltraGridRow> gridRowList, object newValue, bool bReplaceForEmptyValues)
        {
            ReplaceFragmentorValue(ref gridRowList, newValue, bReplaceForEmptyValues, false);
        }

        /// <summary>
        /// Replaces either all or the empty values (using in ClearEmptyFragmentor method call) of Fragmentor Product column.
        /// </summary>
        /// <param name="gridRowList"></param>
        /// <param name="newValue"></param>
        /// <param name="bReplaceForEmptyValues"></param>
        /// <param name="bReplaceAbundanceAsWell"></param>
        private void ReplaceFragmentorValue(ref List<UltraGridRow> gridRowList, object newValue, bool bReplaceForEmptyValues, bool bReplaceAbundanceAsWell)
        {
            try
            {
                if (gridRowList != null && gridRowList.Count > 0)
                {
                    UltraGridRow row = null;
                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {
                        row = gridRowList[i];

                        // For a parent level row the operation moves down to the corresponding
                        // precursor ion rows below.
                        BAND nLevel = (BAND)row.Band.Index;
                        switch (nLevel)
                        {
                            // Compound Level
                            case BAND.BAND_0:
                                if (row.HasChild())
                                {
                                    foreach (UltraGridRow rowMethod in row.ChildBands[0].Rows)
                                    {
                                        // Check Method level to have the Precursor Ion rows
                                        if (rowMethod.HasChild())
                                        {
                                            foreach (UltraGridRow r in rowMethod.ChildBands[0].Rows)
                                            {
                                                if (!bReplaceForEmptyValues || string.IsNullOrEmpty(r.Cells[OPTCMPINFO_FRAGMENTOR].Text))
                                                {
                                                    r.Cells[OPTCMPINFO_FRAGMENTOR].Value = newValue;
                                                    if (bReplaceAbundanceAsWell)
                                                    {
                                                        r.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                                    }
                                                    r.Update();

                                                } // Replacement operation

                                            }

                                        } // if HasChild

                                    } // rowMethod

                                } // if has child
                                break; // BAND.BAND_0

                            // Method Level
                            case BAND.BAND_1:
                                // The value will be applied on the non null ones _only_ or null ones.
                                if (row.HasChild())
                                {
                                    foreach (UltraGridRow r in row.ChildBands[0].Rows)
                                    {
                                        if (!bReplaceForEmptyValues || string.IsNullOrEmpty(r.Cells[OPTCMPINFO_FRAGMENTOR].Text))
                                        {
                                            r.Cells[OPTCMPINFO_FRAGMENTOR].Value = newValue;
                                            if (bReplaceAbundanceAsWell)
                                            {
                                                r.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                            }
                                            r.Update();
                                        }
                                    }
                                }
                                break; // BAND.BAND_1


                            // Precursor Ion Level
                            case BAND.BAND_2:
                                if (!bReplaceForEmptyValues || string.IsNullOrEmpty(row.Cells[OPTCMPINFO_FRAGMENTOR].Text))
                                {
                                    row.Cells[OPTCMPINFO_FRAGMENTOR].Value = newValue;
                                    if (bReplaceAbundanceAsWell)
                                    {
                                        row.Cells[OPTCMPINFO_ABUNDANCE].Value = newValue;
                                    }
                                    row.Update();

                                } // Replacement operation
                                break; // BAND.BAND_2
                        } // end of switch - band
                    }

                } // end of gridRowList != null

            } // end of try
            catch (Exception ex)
            {

                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ReplaceFragmentorValue(). \nClearing or Replacing is failed!! \n{0}\n", ex.Message);
                #endif

            } // end of catch
        }

        /// <summary>
        /// Toggles the row expansion operation (either collapse all or expand all) w.r.t. 
        /// the current status of the compound rows within the user interface.
        /// </summary>
        private void ToggleRowExpansion()
        {
            if (this.ActiveControl != ultraGrid && (ultraTabCtrl.ActiveTab.Key != TAB_COMPOUND_KEY || ckSummaryView.Checked))
            {
                return;
            }

            // If no rows selected, toggle on the cells; if no cells selected, operate on all rows in the grid
            object[] rowsToEvaluate = null;

            if (ultraGrid.Selected.Rows.Count > 0)
            {
                rowsToEvaluate = ultraGrid.Selected.Rows.All;
            }
            else
            {
                if (ultraGrid.Selected.Cells.Count > 0)
                {
                    // Add only the unique and avoid multiple entry of the same row into the map
                    List<UltraGridRow> enumRows = new List<UltraGridRow>();

                    // Remove duplicate rows
                    foreach (UltraGridCell cell in ultraGrid.Selected.Cells)
                    {
                        if (!enumRows.Contains(cell.Row))
                        {
                            enumRows.Add(cell.Row);
                        }
                    } // cell in ultraGrid.Selected.Cells

                    rowsToEvaluate = enumRows.ToArray();
                }
                else if (ultraGrid.Rows.Count > 0)
                {
                    rowsToEvaluate = ultraGrid.Rows.All;
                }
                else
                    return;
            }

            // Determine which action to be taken
            long expandCount = 0;
            long collapseCount = 0;
            long OneHalf = rowsToEvaluate.Length / 2;
            foreach (UltraGridRow row in rowsToEvaluate)
            {
                if (row.IsExpanded)
                    ++expandCount;
                else
                    ++collapseCount;

                if ((expandCount > OneHalf) || (collapseCount > OneHalf))
                    break;
            }

            // Perform the appropriate action
            foreach (UltraGridRow row in rowsToEvaluate)
            {
                if (collapseCount >= expandCount)
                    row.ExpandAll();
                else
                    row.CollapseAll();
            }

        }

        /// <summary>
        /// Changes the Compound ID of the given grid row (the one and its whole child) to the given new compound id.
        ///  A situation when the detachment of a row from the current compound is the case.
        /// </summary>
        /// <param name="compGridRow"></param>
        /// <param name="newValue"></param>
        private static void ChangeCompoundIdOfCompoundGridRow(ref UltraGridRow compGridRow, object newValue)
        {
            try
            {
                if (compGridRow != null && compGridRow.Band.Index == (int)BAND.BAND_0)
                {
                    List<UltraGridRow> gridRowList = new List<UltraGridRow>();
                    Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.GetChildRows(compGridRow, ref gridRowList);

                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {
                        gridRowList[i].Cells[OPTCMPINFO_COMPOUNDID].Value = newValue;
                        gridRowList[i].Update();
                    }

                    // Also update the root
                    compGridRow.Cells[OPTCMPINFO_COMPOUNDID].Value = newValue;

                }
            }
            catch (Exception ex)
            {

                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ChangeCompoundIdOfCompoundGridRow(). \nChanging is failed!! \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        /// Changes the Method ID of the given grid row (the one and its whole child) to the given new method id value.
        ///  A situation when the detachment of a row from the current compound - method is the case.
        /// </summary>
        /// <param name="methodGridRow"></param>
        /// <param name="newValue"></param>
        private static void ChangeProjectMethodIdOfMethodGridRow(ref UltraGridRow methodGridRow, object newValue)
        {
            try
            {
                if (methodGridRow != null && methodGridRow.Band.Index == (int)BAND.BAND_1)
                {
                    List<UltraGridRow> gridRowList = new List<UltraGridRow>();
                    Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.GetChildRows(methodGridRow, ref gridRowList);

                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {
                        gridRowList[i].Cells[OPTCMPINFO_METHODID].Value = newValue;
                        gridRowList[i].Update();
                    }
                }
            }
            catch (Exception ex)
            {

                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ChangeProjectMethodIdOfMethodGridRow(). \nChanging is failed!! \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        ///  A situation whenever when the Precursor Ion (property) is changed with the given new value.
        /// </summary>
        /// <param name="precGridRow"></param>
        /// <param name="newValue"></param>
        private static void ChangePrecursorIonOfPrecGridRow(ref UltraGridRow precGridRow, object newValue)
        {
            try
            {
                if (precGridRow != null && precGridRow.Band.Index == (int)BAND.BAND_2)
                {
                    List<UltraGridRow> gridRowList = new List<UltraGridRow>();
                    Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.GetChildRows(precGridRow, ref gridRowList);

                    for (int i = gridRowList.Count - 1; i >= 0; i--)
                    {
                        gridRowList[i].Cells[OPTCMPINFO_PRECURSORION].Value = newValue;
                        gridRowList[i].Update();
                    }
                }
            }
            catch (Exception ex)
            {
                #if _DEBUG
                Console.WriteLine("Exception in OptimatorUI.ChangePrecursorIonOfPrecGridRow(). \nChanging is failed!! \n{0}\n", ex.Message);
                #endif
            }
        }

        /// <summary>
        /// Gets the string representation of all the unique CID's in the grid.
        /// </summary>
        /// <returns></returns>
        private String GetCompoundIDs()
        {
            ArrayList arr = new ArrayList();
            String temp = "";
            StringBuilder CompoundIDs = new StringBuilder();

            try
            {

                for (int i = 0, j = ultraGrid.Rows.Count; i < j; i++)
                {
                    temp = ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text;
                    if (!arr.Contains(temp))
                    {
                        arr.Add(temp);
                    }
                }

                foreach (String token in arr)
                {
                    CompoundIDs.Append(token + ",");
                }

                CompoundIDs = new StringBuilder(CompoundIDs.ToString().TrimEnd(new char[] { ',' }));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.GetCompoundIDs(): " + ex.Message);
            }

            return CompoundIDs.ToString();
        }

        /// <summary>
        /// Refreshes the multi-valued column entries using the current Compound (DB) Context.
        /// </summary>
        private void RefreshMultiValuedColumns()
        {
            // Group Name
            if (m_mapMultiValuedColumns.ContainsKey("GroupName"))
            {
                m_mapMultiValuedColumns["GroupName"] = GetGroupList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("GroupName", GetGroupList());
            }

            // Chemical Class
            if (m_mapMultiValuedColumns.ContainsKey("ChemicalClass"))
            {
                m_mapMultiValuedColumns["ChemicalClass"] = GetChemicalClassList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("ChemicalClass", GetChemicalClassList());
            }

            // Synonym
            if (m_mapMultiValuedColumns.ContainsKey("Synonym"))
            {
                m_mapMultiValuedColumns["Synonym"] = GetSynonymList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("Synonym", GetSynonymList());
            }

            // User Defined List
            if (m_mapMultiValuedColumns.ContainsKey("UserDefinedList"))
            {
                m_mapMultiValuedColumns["UserDefinedList"] = GetUserDefinedList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("UserDefinedList", GetUserDefinedList());
            }

            // Trade Name
            if (m_mapMultiValuedColumns.ContainsKey("TradeName"))
            {
                m_mapMultiValuedColumns["TradeName"] = GetTradeNameList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("TradeName", GetTradeNameList());
            }

            // Other Names
            if (m_mapMultiValuedColumns.ContainsKey("OtherNames"))
            {
                m_mapMultiValuedColumns["OtherNames"] = GetOtherNameList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("OtherNames", GetOtherNameList());
            }

            // Regression Methods
            if (m_mapMultiValuedColumns.ContainsKey("RegMethod"))
            {
                m_mapMultiValuedColumns["RegMethod"] = GetRegMethodList();
            }
            else
            {
                m_mapMultiValuedColumns.Add("RegMethod", GetRegMethodList());
            }

        }

        /// <summary>
        /// Gets the distinct group names from db.
        /// </summary>
        /// <returns></returns>
        private static List<string> GetGroupList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "GroupName", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        private static List<string> GetChemicalClassList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "ChemicalClass", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }


        private static List<string> GetSynonymList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "Synonym", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        private static List<string> GetUserDefinedList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "UserDefinedList", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        private static List<string> GetTradeNameList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "TradeName", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        private static List<string> GetOtherNameList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("Compound").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "OtherNames", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        private static List<string> GetRegMethodList()
        {
            List<string> retList = new System.Collections.Generic.List<string>();

            try
            {

                DataTable dt = Agilent.MassSpectrometry.Optimator.DataAccessManager.TallalorDataAccessManager.Instance().GetDataAccess("CompoundResult").GetDataSet().Tables[0];


                retList.AddRange(Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SplitValues(dt, "RegMethod", ';', true));
                retList.Sort();
            }
            catch (Exception)
            {
            }

            return retList;
        }

        #endregion
    }
}

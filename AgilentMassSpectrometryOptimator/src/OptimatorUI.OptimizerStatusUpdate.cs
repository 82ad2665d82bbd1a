/*
 * Applies one compound's optimization results to a three-level compound grid and stores the run's
 * ramp data. UpdateOptimizerStatusResult gets an XML result string and two float ramp matrices
 * from the optimizer's run-data object. It loads the XML into a DataSet shaped by the compound
 * schema and drops rows with no positive precursor ion. For each remaining row it finds or adds
 * the method, precursor and product child rows under the compound's grid row and fills their
 * cells, then saves compound records and writes both matrices through data-source views, logging
 * "compound,method" names on failed saves. UpdateOptimatorStatus enables or disables menus and
 * tabs around a run, and StartIonBreakdownProfile validates, confirms and starts an ion breakdown
 * profile run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using System.Data;
using System.Drawing;
using System.Text;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        #region UI Function definations

        /// <summary>
        /// Updates the compound grid with the optimization results of a compound
        /// and saves the fragmentor and collision energy ramp data.
        /// </summary>
        /// <param name="methodID">Project method ID</param>
        /// <param name="compoundID">Compound ID</param>
        private void UpdateOptimizerStatusResult(string methodID, string compoundID)
        {
            // The constant names this method in the entry, exception and exit trace calls; the
            // finally block makes the exit trace run on every path, including the two early
            // returns.
            const string methodName = "OptimatorUI.UpdateOptimizerStatusResult";

            TraceMe.Entry(1, methodName);

            try
            {
                // The run-data object is fetched on each call, so every update reads the
                // optimizer's current results for the given method and compound.
                IOptRunData optRunDataObject = m_optimizer.GetOptimatorRunDataObject();

                // The ref arguments start empty and GetResults fills the XML string and both ramp
                // matrices; the ramp-saving code at the end calls GetLength on both matrices, so
                // it relies on them being filled whenever the result string is not blank.
                string optimizationResult = "";
                float[,] strFragmentRampInfo = null;
                float[,] strCERampInfo = null;

                //get optimization results
                optRunDataObject.GetResults(methodID, compoundID, ref optimizationResult, ref strFragmentRampInfo, ref strCERampInfo);


                // A null, empty or whitespace-only result ends the method with the grid untouched
                // and no ramp rows saved.
                if ((optimizationResult == null) || (string.IsNullOrEmpty(optimizationResult.Trim())))
                {
                    return;
                }


                // Reading the schema first fixes the tables and column types; ReadXml with
                // InferSchema then only extends that schema with tables or columns it lacks.
                DataSet resultDataSet = new DataSet();
                resultDataSet.ReadXmlSchema(m_optimizerCompoundSchemaPath);

                // With DTD processing prohibited and no resolver, an XML result containing a
                // DOCTYPE makes the reader throw, which reaches the outer catch and is rethrown to
                // the caller.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                readerSettings.XmlResolver = null;
                // The string is encoded as UTF-8 bytes so the reader can consume it from a memory
                // stream; the using block disposes the reader once ReadXml is done.
                using (XmlReader resultReader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(optimizationResult)), readerSettings))
                {
                    resultDataSet.ReadXml(resultReader, XmlReadMode.InferSchema);
                }

                // Only the first table is read; its rows are the per-transition result rows.
                System.Data.DataTable dataTable = resultDataSet.Tables[0];
                float fPrecursorIon = 0;
                // The loop runs from the last row to the first because deleting rows freshly
                // loaded by ReadXml removes them from the collection, and walking forward would
                // skip the row after each deletion. For example, precursor values "500.2", "" and
                // "0" leave only the first row, since the empty one fails TryParse and zero fails
                // the positive test.
                for (int i = dataTable.Rows.Count - 1; i >= 0; i--)
                {                    
                    if (!Single.TryParse(dataTable.Rows[i][OPTCMPINFO_PRECURSORION].ToString(), out fPrecursorIon) ||(fPrecursorIon <= 0))
                    {
                        dataTable.Rows[i].Delete();
                    }                   
                }

                // Only the rows that passed the precursor filter are counted; if none remain,
                // nothing is shown and no ramp data is saved either.
                DataView dataView = dataTable.DefaultView;
                int optimatorListCount = dataView.Count;

                if (optimatorListCount <= 0)
                {
                    // Don't have anything to show
                    return;
                }

                // The four grid rows hold the compound, method, precursor and product levels of
                // the grid's band hierarchy, reset for each result row.
                UltraGridRow compoundGridRow = null;
                UltraGridRow methodGridRow = null;
                UltraGridRow precursorGridRow = null;
                UltraGridRow productGridRow = null;
                RowsCollection childbandRows = null;
                string optimizedCompoundID = "";
                // The compound and method names end up holding the last processed row's values,
                // and they are only used to build the failure-list entries.
                string optimizedCompoundName = "";
                string optimizedCompoundMethoID = "";
                string optimizedMethodName = "";
                //the method and compound of the first result row are used for the ramp data
                optimizedCompoundMethoID = dataView[0][OPTCMPINFO_METHODID].ToString();
                // optimizedCompoundID is overwritten for every result row below, so the ramp rows
                // get the last row's compound ID, while optimizedCompoundMethoID keeps the first
                // row's method ID read here.
                optimizedCompoundID = dataView[0][OPTCMPINFO_COMPOUNDID].ToString();
                // Each result row describes one precursor-to-product transition and is applied
                // top-down: compound, then method, then precursor, then product, reusing existing
                // child rows where they match.
                foreach (DataRowView tableRow in dataView)
                {
                    compoundGridRow = null;
                    methodGridRow = null;
                    precursorGridRow = null;
                    productGridRow = null;

                    #region  CompoundLevel

                    if (compoundGridRow == null)
                    {
                        optimizedCompoundID = tableRow[OPTCMPINFO_COMPOUNDID].ToString();
                        optimizedCompoundName = tableRow[OPTCMPINFO_COMPOUND_NAME].ToString();
                        // Only compound rows whose first column reads "True" are searched, so the
                        // result's compound must be a checked row; if it is not, the null returned
                        // here makes the next line throw, and the outer catch traces and rethrows.
                        compoundGridRow = GetCompoundGridRow(OPTCMPINFO_COMPOUNDID, optimizedCompoundID, true);
                    }

                    // Method child rows are matched by exact method ID text, and the first match
                    // is taken.
                    if (compoundGridRow.HasChild())
                    {
                        methodGridRow = null;
                        childbandRows = compoundGridRow.ChildBands[0].Rows;

                        int iRowCount = childbandRows.Count;
                        for (int iRowIndex = 0; iRowIndex < iRowCount; iRowIndex++)
                        {
                            if (tableRow[OPTCMPINFO_METHODID].ToString() == childbandRows[iRowIndex].Cells[OPTCMPINFO_METHODID].Text)
                            {
                                methodGridRow = childbandRows[iRowIndex];
                                break;
                            }
                        }
                    }

                    // With no matching child, the compound row is made active before AddNew on its
                    // child band, so the new method row is created under this compound.
                    if (methodGridRow == null)
                    {
                        compoundGridRow.Activated = true;
                        methodGridRow = compoundGridRow.ChildBands[0].Band.AddNew();
                    }

                    UltraGridRow currentRow = null;

                    // The method's ID, name, polarity and ion source are copied from the
                    // multiple-method grid row with the same method ID; if that grid has no such
                    // row, currentRow is null and the next line throws.
                    currentRow = GetMethodTableGridRowFromMethodID(tableRow[OPTCMPINFO_METHODID].ToString());
                    methodGridRow.Cells[OPTCMPINFO_METHODID].Value = currentRow.Cells[OPTCMPINFO_METHODID].Value;
                    // The method-pick logic of AfterCellUpdate reads the drop-down's ActiveRow,
                    // which a value set here does not move; the method's own values follow below.
                    m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                    methodGridRow.Cells["MethodName"].Value = currentRow.Cells["MethodName"].Value;
                    m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                    // The display text rather than the cell value is kept, because it only feeds
                    // the failure-list entries.
                    optimizedMethodName = currentRow.Cells["MethodName"].Text;
                    methodGridRow.Cells["Polarity"].Value = currentRow.Cells["Polarity"].Value;
                    methodGridRow.Cells["IonSource"].Value = currentRow.Cells["IonSource"].Value;

                    // A null or DBNull date leaves the cell unchanged; otherwise only the date
                    // part is stored, with the time of day dropped.
                    if (tableRow[OPTCMPINFO_DATEOPTIMIZED] != null && tableRow[OPTCMPINFO_DATEOPTIMIZED] != DBNull.Value)
                    {
                        methodGridRow.Cells[OPTCMPINFO_DATEOPTIMIZED].Value = Convert.ToDateTime(tableRow[OPTCMPINFO_DATEOPTIMIZED]).Date;
                    }

                    // Only text equal to true.ToString(), that is "True", sets the flag; DBNull,
                    // empty and any other text, including lowercase "true", all give false.
                    if ((tableRow[OPTCMPINFO_FLAGGED] == DBNull.Value) || (string.IsNullOrEmpty(tableRow[OPTCMPINFO_FLAGGED].ToString())))
                    {
                        methodGridRow.Cells[OPTCMPINFO_FLAGGED].Value = false;
                    }
                    else if (tableRow[OPTCMPINFO_FLAGGED].ToString() == true.ToString())
                    {
                        methodGridRow.Cells[OPTCMPINFO_FLAGGED].Value = true;
                    }
                    else
                    {
                        methodGridRow.Cells[OPTCMPINFO_FLAGGED].Value = false;
                    }

                    // Errors in this block are swallowed, so a non-numeric flag ID that makes
                    // Convert.ToInt32 throw leaves the cells set before it in place, and the row
                    // is still committed below.
                    try
                    {
                        if (!string.IsNullOrEmpty(tableRow[OPTCMPINFO_INSTID].ToString()))
                        {
                            methodGridRow.Cells[OPTCMPINFO_INSTID].Value = tableRow[OPTCMPINFO_INSTID].ToString();
                        }
                        if (!string.IsNullOrEmpty(tableRow[OPTCMPINFO_INSTMODEL].ToString()))
                        {
                            methodGridRow.Cells[OPTCMPINFO_INSTMODEL].Value = tableRow[OPTCMPINFO_INSTMODEL].ToString();
                        }
                        if (!string.IsNullOrEmpty(tableRow[OPTCMPINFO_FLAGID].ToString()))
                        {
                            methodGridRow.Cells[OPTCMPINFO_FLAGID].Value = Convert.ToInt32(tableRow[OPTCMPINFO_FLAGID]);
                        }

                    }
                    catch (Exception) { }
                    // Update commits this row's cell edits before its child rows are searched or
                    // added.
                    methodGridRow.Update();

                    this.ValidateCompoundTableRow(ref methodGridRow, BAND.BAND_1);

                    #endregion

                    #region PrecursorIon Ramp Level

                    // The flag records that an existing precursor row was matched, so that row's
                    // ion value is left as it is and only its fragmentor is refreshed.
                    precursorGridRow = null;
                    bool hasAlreadyAssignedPrecursorRampInfo = false;

                    if (methodGridRow.HasChild())
                    {
                        childbandRows = methodGridRow.ChildBands[0].Rows;

                        int iRowCount = childbandRows.Count;

                        // When the precursor column is in the rounded set, the incoming value is
                        // rounded to the mass precision before comparing it with grid values that
                        // were stored rounded. If the precision were 2, 500.126 would become
                        // 500.13 and would match a grid row showing 500.13 exactly.
                        object objPrecIonValue = tableRow[OPTCMPINFO_PRECURSORION];
                        decimal decPrecIonValue = 0;
                        //to avoid cumulative effect.
                        if (m_columnsValueRounded.Contains(OPTCMPINFO_PRECURSORION) &&
                            !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_PRECURSORION]))
                        {
                            decPrecIonValue = Convert.ToDecimal(tableRow[OPTCMPINFO_PRECURSORION]);
                            decPrecIonValue = Math.Round(decPrecIonValue, Globals.MASS_DECIMALPRECISION);
                            objPrecIonValue = decPrecIonValue;
                        }

                        for (int iRowIndex = 0; iRowIndex < iRowCount; iRowIndex++)
                        {
                            // Each child row's display text is parsed, and rows whose text does
                            // not parse are skipped. A row matches when the absolute difference is
                            // below ION_DIFFERENCE, and the first match wins, so two precursors
                            // closer than that share one grid row.
                            decPrecIonValue = 0;
                            if (Decimal.TryParse(childbandRows[iRowIndex].Cells[OPTCMPINFO_PRECURSORION].Text, out decPrecIonValue))
                            {
                                decimal decDiffernce = Math.Abs(decPrecIonValue - Convert.ToDecimal(objPrecIonValue));

                                if (decDiffernce < Globals.ION_DIFFERENCE)
                                {
                                    precursorGridRow = childbandRows[iRowIndex];
                                    hasAlreadyAssignedPrecursorRampInfo = true;
                                    break;
                                }
                            }
                        }
                    }

                    // With no matching precursor, the method row is activated so AddNew places the
                    // new precursor row under it.
                    if (precursorGridRow == null)
                    {
                        methodGridRow.Activated = true;
                        precursorGridRow = methodGridRow.ChildBands[0].Band.AddNew();
                    }
                    // The ion value is written only into a newly added row, either rounded to the
                    // mass precision or copied unrounded when the column is not in the rounded set
                    // or the value is empty.
                    if (m_columnsValueRounded.Contains(OPTCMPINFO_PRECURSORION) &&
                        !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_PRECURSORION]))
                    {
                        if (!hasAlreadyAssignedPrecursorRampInfo)
                        {
                            double doublePrecIonValue = Convert.ToDouble(tableRow[OPTCMPINFO_PRECURSORION]);
                            doublePrecIonValue = Math.Round(doublePrecIonValue, Globals.MASS_DECIMALPRECISION);
                            precursorGridRow.Cells[OPTCMPINFO_PRECURSORION].Value = doublePrecIonValue;
                        }
                    }
                    else
                    {
                        if (!hasAlreadyAssignedPrecursorRampInfo)
                        {
                            precursorGridRow.Cells[OPTCMPINFO_PRECURSORION].Value = tableRow[OPTCMPINFO_PRECURSORION];
                        }
                    }
                    
                    // The fragmentor is written whether the precursor row was matched or new, so
                    // the latest result's fragmentor replaces an earlier one.
                    if (m_columnsValueRounded.Contains(OPTCMPINFO_FRAGMENTOR) &&
                        !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_FRAGMENTOR]))
                    {
                        double doubleFragmentor = Convert.ToDouble(tableRow[OPTCMPINFO_FRAGMENTOR]);
                        doubleFragmentor = Math.Round(doubleFragmentor, Globals.MASS_DECIMALPRECISION);
                        precursorGridRow.Cells[OPTCMPINFO_FRAGMENTOR].Value = doubleFragmentor;
                    }
                    else
                    {
                        precursorGridRow.Cells[OPTCMPINFO_FRAGMENTOR].Value = tableRow[OPTCMPINFO_FRAGMENTOR];
                    }
                    precursorGridRow.Update();

                    #endregion

                    #region Product Ramp Level
                    // The product ion is parsed into fPrecursorIon, reusing that variable. Text
                    // that does not parse skips the whole product block, and a zero or negative
                    // value continues to the next result row, so the precursor row is kept without
                    // a product row.
                    bool hasAlreadyAssignedProductRampInfo = false;
                    productGridRow = null;
                    if (Single.TryParse(tableRow[OPTCMPINFO_PRODUCTION].ToString(), out fPrecursorIon))
                    {
                        if (fPrecursorIon <= 0)
                        {
                            continue;
                        }


                        if (precursorGridRow.HasChild())
                        {
                            // As with the precursor, the incoming product ion is rounded first
                            // when its column is in the rounded set, so it compares like-for-like
                            // with the rounded values shown in the grid.
                            object objProdIonValue = tableRow[OPTCMPINFO_PRODUCTION];
                            decimal decProdIonValue = 0;
                            //to avoid cumulative effect.
                            if (m_columnsValueRounded.Contains(OPTCMPINFO_PRODUCTION) &&
                                !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_PRODUCTION]))
                            {

                                decProdIonValue = Convert.ToDecimal(tableRow[OPTCMPINFO_PRODUCTION]);
                                decProdIonValue = Math.Round(decProdIonValue, Globals.MASS_DECIMALPRECISION);
                                objProdIonValue = decProdIonValue;
                            }

                            childbandRows = precursorGridRow.ChildBands[0].Rows;
                            int iRowCount = childbandRows.Count;

                            for (int iRowIndex = 0; iRowIndex < iRowCount; iRowIndex++)
                            {
                                // The first product child row within ION_DIFFERENCE of the
                                // incoming ion is reused, and rows whose text does not parse are
                                // skipped.
                                if (Decimal.TryParse(childbandRows[iRowIndex].Cells[OPTCMPINFO_PRODUCTION].Text, out decProdIonValue))
                                {
                                    decimal decDiffernce = Math.Abs(decProdIonValue - Convert.ToDecimal(objProdIonValue));

                                    if (decDiffernce < Globals.ION_DIFFERENCE)
                                    {
                                        productGridRow = childbandRows[iRowIndex];
                                        hasAlreadyAssignedProductRampInfo = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // With no match, the precursor row is activated so the new product row
                        // lands under it.
                        if (productGridRow == null)
                        {
                            precursorGridRow.Activated = true;
                            productGridRow = precursorGridRow.ChildBands[0].Band.AddNew();
                        }

                        // As at the precursor level, the product ion is written only into a new
                        // row; a matched row keeps the value it already shows.
                        if (m_columnsValueRounded.Contains(OPTCMPINFO_PRODUCTION) &&
                            !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_PRODUCTION]))
                        {
                            if (!hasAlreadyAssignedProductRampInfo)
                            {
                                double doubleProductIon = Convert.ToDouble(tableRow[OPTCMPINFO_PRODUCTION]);
                                doubleProductIon = Math.Round(doubleProductIon, Globals.MASS_DECIMALPRECISION);
                                productGridRow.Cells[OPTCMPINFO_PRODUCTION].Value = doubleProductIon;
                            }


                        }
                        else
                        {
                            if (!hasAlreadyAssignedProductRampInfo)
                            {
                                productGridRow.Cells[OPTCMPINFO_PRODUCTION].Value = tableRow[OPTCMPINFO_PRODUCTION].ToString();
                            }
                        }

                        // A negative collision energy is not shown. Instead the result row's
                        // abundance is set to "-1", so the abundance step below writes -1 and the
                        // CE cell keeps its earlier value. For example, a CE of -5 leaves the CE
                        // cell as it was and puts -1 in the abundance cell.
                        if (m_columnsValueRounded.Contains(OPTCMPINFO_CE) &&
                        !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_CE]))
                        {
                            double doubleCE = Convert.ToDouble(tableRow[OPTCMPINFO_CE]);
                            doubleCE = Math.Round(doubleCE, Globals.MASS_DECIMALPRECISION);

                            if (doubleCE < 0)
                            {
                                tableRow[OPTCMPINFO_ABUNDANCE] = "-1";
                            }
                            else
                            {
                                productGridRow.Cells[OPTCMPINFO_CE].Value = doubleCE;
                            }
                        }
                        else
                        {
                            // On this path, CE text that does not parse leaves doubleCE at 0, so
                            // the raw cell value, possibly empty, is copied into the grid.
                            double doubleCE = 0;
                            Double.TryParse(tableRow[OPTCMPINFO_CE].ToString(), out doubleCE);
                            if (doubleCE < 0)
                            {
                                tableRow[OPTCMPINFO_ABUNDANCE] = "-1";
                            }
                            else
                            {
                                productGridRow.Cells[OPTCMPINFO_CE].Value = tableRow[OPTCMPINFO_CE];
                            }
                        }                            

                        // The abundance is rounded to the mass precision when its column is in the
                        // rounded set; a "-1" set above converts to -1.
                        if (m_columnsValueRounded.Contains(OPTCMPINFO_ABUNDANCE) &&
                            !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_ABUNDANCE]))
                        {
                            double doubleAbundance = Convert.ToDouble(tableRow[OPTCMPINFO_ABUNDANCE]);
                            doubleAbundance = Math.Round(doubleAbundance, Globals.MASS_DECIMALPRECISION);
                            productGridRow.Cells[OPTCMPINFO_ABUNDANCE].Value = doubleAbundance;
                        }
                        else
                        {
                            productGridRow.Cells[OPTCMPINFO_ABUNDANCE].Value = tableRow[OPTCMPINFO_ABUNDANCE];
                        }

                        // On both branches the cell acceleration column is made read-only and
                        // grey. These are column settings, so they apply to every row of the
                        // product band, not just this one.
                        if (m_columnsValueRounded.Contains(OPTCMPINFO_CELLACCELV) &&
                           !SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_CELLACCELV]))
                        {
                            double doubleCellAcceler = Convert.ToDouble(tableRow[OPTCMPINFO_CELLACCELV]);
                            doubleCellAcceler = Math.Round(doubleCellAcceler, Globals.MASS_DECIMALPRECISION);
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Value = doubleCellAcceler;
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellActivation = Activation.NoEdit;
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellAppearance.BackColor = Color.LightGray;
                        }
                        else
                        {
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Value = tableRow[OPTCMPINFO_CELLACCELV];
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellActivation = Activation.NoEdit;
                            productGridRow.Cells[OPTCMPINFO_CELLACCELV].Column.CellAppearance.BackColor = Color.LightGray;
                        }

                        // A missing primary MRM value defaults to true, and a missing trigger MRM
                        // value defaults to false.
                        if (!SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_ISPRIMARYMRM]))
                        {
                            productGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM].Value = tableRow[OPTCMPINFO_ISPRIMARYMRM];
                        }
                        else
                        {
                            productGridRow.Cells[OPTCMPINFO_ISPRIMARYMRM].Value = true;
                        }

                        if (!SharedGlobals.IsObjectNullOrEmpty(tableRow[OPTCMPINFO_ISTRIGGERMRM]))
                        {
                            productGridRow.Cells[OPTCMPINFO_ISTRIGGERMRM].Value = tableRow[OPTCMPINFO_ISTRIGGERMRM];
                        }
                        else
                        {
                            productGridRow.Cells[OPTCMPINFO_ISTRIGGERMRM].Value = false;
                        }

                        // The product row's edits are committed before the next result row is
                        // handled.
                        productGridRow.Update();

                    }
                    #endregion

                }//end of foreach(DataRowView tableRow in dataView)



                // Compound records are saved only outside the default project. A false return
                // records the last processed compound and method names rather than throwing.
                if (!m_bIsDefaultProject)
                {
                    if (!SaveCompoundRecordsInDataBase(ref m_compoundInfo, this.m_projectName))
                    {
                        m_failToSaveComoundDuringOptimization.Add(optimizedCompoundName + "," + optimizedMethodName);
                    }
                }


                // A new manager and an empty filter clause are used for each call; rows added to
                // the returned view are written by its Save call below.
                ITallalorDataSourceManager dataBaseManager = new TallalorDataSourceManager();
                ITallalorFilterClause filterClause = new TallalorFilterClause();
                ITallalorDataViewerObject dataViewObj    = dataBaseManager.GetFragmentorRampView(filterClause);

                DataView view                                     =  dataViewObj.GetDataView();
                // The fragmentor matrix's row 0 holds fragmentor values from column 1 on, column 0
                // holds precursor ions from row 1 on, and each inner cell holds an abundance. Cell
                // [0,0] is never read. A 3-by-4 matrix gives 2 precursors times 3 fragmentor
                // values, so 6 rows are added.
                int lengthOfMinRampFragments                =  strFragmentRampInfo.GetLength(1);
                int lengthOfMaxRampFragments                 =  strFragmentRampInfo.GetLength(0);
                
                float fragRampPrecIons                           =  0f;
                float fragRampFragments                       =  0f;
                float fragRampAbundance                      =  0f;

                // With the table's constraints cleared, the added rows are not checked against
                // keys or unique constraints, so a row that repeats an existing key does not throw
                // when it is added.
                view.Table.Constraints.Clear();
                DataRowView viewRow = null;

                // Both loops start at 1 to skip the header row and column, and each inner cell
                // becomes one view row with the compound and method IDs attached.
                for (int fragmentIndex = 1; fragmentIndex < lengthOfMaxRampFragments; fragmentIndex++)
                {
                    fragRampPrecIons = strFragmentRampInfo[fragmentIndex, 0];

                    for (int fragmentorIndex = 1; fragmentorIndex < lengthOfMinRampFragments; fragmentorIndex++)
                    {
                        fragRampFragments = strFragmentRampInfo[0, fragmentorIndex];
                        fragRampAbundance = strFragmentRampInfo[fragmentIndex, fragmentorIndex];
                        viewRow = view.AddNew();
                        viewRow[OPTCMPINFO_COMPOUNDID] = optimizedCompoundID;
                        viewRow[OPTCMPINFO_METHODID] = optimizedCompoundMethoID;
                        viewRow[OPTCMPINFO_PRECURSORION] = fragRampPrecIons;
                        viewRow[OPTCMPINFO_FRAGMENTOR] = fragRampFragments;
                        viewRow[OPTCMPINFO_ABUNDANCE] = fragRampAbundance;
                    }
                }

                view.EndInit();

                // A failed save only adds "compound,method" to the precursor-ramp failure list;
                // the collision energy ramp is still saved afterwards.
                if (!dataViewObj.Save())
                {
                    m_failToSavePrecRampDuringOptimization.Add(optimizedCompoundName + "," + optimizedMethodName);
                }

                // The same filter clause is cleared and reused for the collision energy ramp view.
                filterClause.ClearFilter();

                dataViewObj = dataBaseManager.GetCollisionEnergyRampView(filterClause);

                DataView collisionEnergyView = dataViewObj.GetDataView();
                // The collision energy matrix has the same layout: row 0 holds CE values from
                // column 1 on, column 0 holds product ions from row 1 on, and inner cells hold
                // abundances.
                int lengthOfMinRampProductions  = strCERampInfo.GetLength(1);
                int lengthOfMaxRampProductions   = strCERampInfo.GetLength(0);

                float   ceRampPrecIons          =  0f;
                float   ceRampCE                   =   0f;
                float ceRampAbundance           =  0f;

                collisionEnergyView.Table.Constraints.Clear();

                collisionEnergyView.Table.Constraints.Clear();

                DataRowView collisionEnergyViewRow = null;

                for (int iRowIndex = 1; iRowIndex < lengthOfMaxRampProductions; iRowIndex++)
                {
                    ceRampPrecIons = strCERampInfo[iRowIndex, 0];
                    // The product ion's precursor is the one of its own result row.
                    float ceRampPrecursor = 0f;
                    // The filtered result rows are scanned for the first one whose product ion is
                    // within ION_DIFFERENCE of this ramp row's ion, and its precursor is taken.
                    // For example, a ramp ion of 185.1 matching a result row with product 185.1
                    // and precursor 500.2 gives 500.2. If nothing matches, the precursor stays 0.
                    foreach (DataRowView resultRow in dataView)
                    {
                        if (Single.TryParse(resultRow[OPTCMPINFO_PRODUCTION].ToString(), out fPrecursorIon) &&
                            Math.Abs((decimal)fPrecursorIon - (decimal)ceRampPrecIons) < Globals.ION_DIFFERENCE)
                        {
                            Single.TryParse(resultRow[OPTCMPINFO_PRECURSORION].ToString(), out ceRampPrecursor);
                            break;
                        }
                    }

                    // Each CE column from index 1 on becomes one row carrying the product ion, its
                    // matched precursor, the CE value and its abundance.
                    for (int iColIndex = 1; iColIndex < lengthOfMinRampProductions; iColIndex++)
                    {
                        ceRampCE = strCERampInfo[0, iColIndex];
                        ceRampAbundance = strCERampInfo[iRowIndex, iColIndex];

                        collisionEnergyViewRow = collisionEnergyView.AddNew();
                        collisionEnergyViewRow[OPTCMPINFO_COMPOUNDID] = optimizedCompoundID;
                        collisionEnergyViewRow[OPTCMPINFO_METHODID] = optimizedCompoundMethoID;
                        collisionEnergyViewRow[OPTCMPINFO_PRECURSORION] = ceRampPrecursor;
                        collisionEnergyViewRow[OPTCMPINFO_PRODUCTION] = ceRampPrecIons;
                        collisionEnergyViewRow[OPTCMPINFO_CE] = ceRampCE;
                        collisionEnergyViewRow[OPTCMPINFO_ABUNDANCE] = ceRampAbundance;
                    }
                }



                collisionEnergyView.EndInit();
                // A failed save adds "compound,method" to the product-ramp failure list instead of
                // throwing.
                if (!dataViewObj.Save())
                {
                    m_failToSaveProdRampDuringOptimization.Add(optimizedCompoundName + "," + optimizedMethodName);
                }
            }
            catch (Exception ex)
            {
                // Any exception is traced and rethrown to the caller; grid rows already added or
                // changed before the failure are kept.
                TraceMe.TraceException(1, methodName, ex);
                throw;
            }
            finally
            {
                TraceMe.Exit(1, methodName);
            }
            }

        /// <summary>
        /// Get the Compound grid row
        /// </summary>
        /// <param name="columnName">Column name</param>
        /// <param name="value">value of the column to match</param>
        /// <param name="bOnlySelectedCompoundRow">whether only selected compound rows are searched</param>
        /// <returns>the matching row, or null</returns>
        private UltraGridRow GetCompoundGridRow(string columnName, string value, bool bOnlySelectedCompoundRow)
        {
            // Top-level compound rows are scanned in order and the first match is returned. With
            // bOnlySelectedCompoundRow set, rows whose first column text is not "True" are
            // skipped. The compound name column is compared case-insensitively, and other columns
            // by exact display text. No match returns null, and so does any exception, such as an
            // unknown column key.
            try
            {
                int rowCount = ultraGrid.Rows.Count;

                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    if (bOnlySelectedCompoundRow)
                    {
                        if (ultraGrid.Rows[rowIndex].Cells[GRID_FIST_COLUMN_KEY].Text != true.ToString())
                        {
                            // The Compound is not selected
                            continue;
                        }
                    }

                    if (columnName == OPTCMPINFO_COMPOUND_NAME)
                    {
                        if (string.Compare(ultraGrid.Rows[rowIndex].Cells[columnName].Text, value, true) == 0)
                        {
                            return ultraGrid.Rows[rowIndex];
                        }
                    }
                    else
                    {
                        if (ultraGrid.Rows[rowIndex].Cells[columnName].Text == value)
                        {
                            return ultraGrid.Rows[rowIndex];
                        }
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Get the method grid row of the given project method ID
        /// </summary>
        /// <param name="projectMethodID">Project method ID</param>
        /// <returns>the matching row, or null</returns>
        private UltraGridRow GetMethodTableGridRowFromMethodID(string projectMethodID)
        {
            // The scan takes the first row of the multiple-method grid whose method ID text equals
            // the argument exactly, case included, and returns null when there is none or when an
            // exception is raised.
            try
            {
                int rowCount = ultraGridMultipleMethod.Rows.Count;

                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    if (ultraGridMultipleMethod.Rows[rowIndex].Cells[OPTCMPINFO_METHODID].Text ==
                        projectMethodID)
                    {
                        return ultraGridMultipleMethod.Rows[rowIndex];
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first row of the multiple-method grid whose MethodName text matches the
        /// given name, compared case-insensitively, for example "Method A" matching "method a". It
        /// returns null when no row matches or when reading the grid throws.
        /// </summary>
        UltraGridRow GetMethodTableGridRowFromMethodName(string methodName)
        {
            int rowCount;

            try
            {
                rowCount = ultraGridMultipleMethod.Rows.Count;

                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    if (string.Compare(ultraGridMultipleMethod.Rows[rowIndex].Cells["MethodName"].Text ,
                                                              methodName ,true) == 0  )
                    {
                        return ultraGridMultipleMethod.Rows[rowIndex];
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// All the UI updation should be done here.
        /// </summary>
        /// <param name="status">Current Optimator Status</param>
        private void UpdateOptimatorStatus(OPTIMATOR_STATUS_TYPE status)
        {
            try
            {
                // When optimization starts, every toolbar tool and main-menu item is disabled,
                // Stop Optimization is then re-enabled on its own, and all four setup tab panels
                // are disabled while the run lasts.
                if (OPTIMATOR_STATUS_TYPE.OPTIMIZATION_STARTED == status)
                {
                    // Disable the MenuItems of the Optimator UI
                    for (int itemIndex = ultraToolbarsManager.Tools.Count - 1; itemIndex >= 0; itemIndex--)
                    {
                        ultraToolbarsManager.Tools[itemIndex].SharedProps.Enabled = false;
                    }

                    foreach (KeyValuePair<string, ToolStripMenuItem> mapItem in m_mapMainMenuItems)
                    {
                        mapItem.Value.Enabled = false;
                    }

                    // Enable the Stop Optimization MenuItem
                    ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString ()].SharedProps.Enabled = true;
                    m_mapMainMenuItems[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].Enabled = true;

                    // Disable the Optimizer tab
                    this.panelCompoundSetupTab.Enabled = false;
                    this.panelPrecursorIonSelTab.Enabled = false;
                    this.panelProductIonSelTab.Enabled = false;
                    this.panelOptimatorSetupTab.Enabled = false;
                }

                // Done, error and idle all restore the UI the same way: everything is enabled,
                // then the stop item and, in simulation mode, start and ion breakdown are turned
                // off again. Other status values leave the UI unchanged.
                if ((OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE == status) ||
                    (OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR == status) ||
                    (OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE == status))
                {
                    // Enable the MenuItems of the Optimator UI
                    for (int itemIndex = ultraToolbarsManager.Tools.Count - 1; itemIndex >= 0; itemIndex--)
                    {
                        ultraToolbarsManager.Tools[itemIndex].SharedProps.Enabled = true;
                    }

                    foreach (KeyValuePair<string, ToolStripMenuItem> mapItem in m_mapMainMenuItems)
                    {
                        mapItem.Value.Enabled = true;
                    }

                    // In simulation mode, Start and Ion Breakdown Profile stay disabled even after a
                    // run ends.
                    if (OptimatorMode == OPTIMATOR_MODE.SIMULATION)
                    {
                        // Disable the Start, Ion Breakdown Profile and Stop Optimization MenuItems
                        ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.START_OPTIMIZATION.ToString()].SharedProps.Enabled = false;
                        m_mapMainMenuItems[CONTEXT_MENU_ITEMS.START_OPTIMIZATION.ToString()].Enabled = false;
                        ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.ION_BREAKDOWN_PROFILE.ToString()].SharedProps.Enabled = false;
                        m_mapMainMenuItems[CONTEXT_MENU_ITEMS.ION_BREAKDOWN_PROFILE.ToString()].Enabled = false;
                        ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].SharedProps.Enabled = false;
                        m_mapMainMenuItems[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].Enabled = false;
                    }
                    else
                    {
                        // Disable the Stop Optimization MenuItem
                        ultraToolbarsManager.Tools[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].SharedProps.Enabled = false;
                        m_mapMainMenuItems[CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION.ToString()].Enabled = false;
                    }

                    this.panelCompoundSetupTab.Enabled = true;
                    this.panelPrecursorIonSelTab.Enabled = true;
                    this.panelProductIonSelTab.Enabled = true;
                    this.panelOptimatorSetupTab.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the console. A key missing from
                // m_mapMainMenuItems, for example, throws and skips the rest of that status's
                // updates, such as re-enabling the tab panels.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Starts an ion breakdown profile run after filling the run data, validating scan segments
        /// and getting the user's confirmation, and returns true only when the optimizer has
        /// started. m_bDonotCalculateCycleTime is set true at entry and reset to false on every
        /// failing or cancelled path, so it stays true only after a successful start.
        /// </summary>
        private bool StartIonBreakdownProfile()
        {
            m_bDonotCalculateCycleTime = true;

            if (!FillOptimatorRunData(OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE))
            {
                m_bDonotCalculateCycleTime = false;
                return false;
            }

            string validateMessage;

            // Scan segment validation runs after the run data is filled, and its message is shown
            // to the user when it fails.
            if (!m_optimizer.ValidateScanSegments(out validateMessage))
            {
                MessageBox.Show(
                    validateMessage,
                    Resource.MSG_TITLE_OPTIMATOR,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                m_bDonotCalculateCycleTime = false;
                return false;
            }

            // Answering No cancels before the optimizer is touched.
            if (MessageBox.Show(
                Resource.MSG_START_IBP_YESNO,
                Resource.MSG_TITLE_OPTIMATOR,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
            {
                m_bDonotCalculateCycleTime = false;
                return false;
            }

            //for syringe pump configurations, ask for user to turn on the pump.
            if (rdoManualInfusion.Checked)
            {
                // This extra prompt appears only when manual infusion is selected, and any answer
                // other than OK, including closing the dialog, cancels the start.
                if (MessageBox.Show(
                    Resource.SYRINGE_START_IBDP,
                    Resource.MSG_TITLE_OPTIMATOR,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Asterisk) != DialogResult.OK)
                {
                    m_bDonotCalculateCycleTime = false;
                    return false;
                }
            }

            try
            {
                // The run type and status are set only after IonBreakdownProfile returns, so if it
                // throws, neither changes.
                m_optimizer.IonBreakdownProfile();
                m_runOptimizationType = OPTIMIZATION_TYPE.ION_BREAKDOWN_PROFILE;
                OptimatorStatus = OPTIMATOR_STATUS_TYPE.OPTIMIZATION_STARTED;

                return true;
            }
            catch (Exception e)
            {
                // The failure message appends the exception text, then execution falls through to
                // return false with the flag reset.
                MessageBox.Show(
                    Resource.MSG_OTPZN_FAIL + Environment.NewLine + e.Message,
                    Resource.MSG_TITLE_IONBREAKDOWN,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                m_bDonotCalculateCycleTime = false;
            }
            m_bDonotCalculateCycleTime = false;
            return false;
        }

        #endregion

       

    }
}

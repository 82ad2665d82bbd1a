/*
 * Turns a comma-separated list of sequence definitions into one PSQ file per line, and keeps the
 * cycle-time and peak-width fields in step with the compound grid. Each usable CSV line fills a
 * freshly loaded XML template: its name, its sequence and its name/position modification pairs.
 * The result is saved as name.psq in an OutputPSQFiles folder next to the CSV, and rejected lines
 * are collected for review in Notepad. The parameterless CalculateCycleTimes picks the grid rows
 * and the method row, then calls its overload, which loads them through FillOptimatorRunData
 * before reading the three cycle times from m_optimizer. Later validation can overwrite those
 * results with "N/A" and a tooltip. Other handlers clean up semicolon lists after a grid edit and
 * recalculate after fill-in or dwell-time changes.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Excel;
using Infragistics.Shared;
using Infragistics.Win;

using Infragistics.Win.UltraWinGrid.ExcelExport;


using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;




#endregion

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI

{
    internal partial class OptimatorUI : Form
    {
        #region  "Convert CSV File to PSQ"

        /// <summary>
        /// Reads the chosen CSV line by line. A line is rejected when it has fewer than two fields,
        /// a sequence not matching Globals.RegExpSequence, or a position that is neither a number
        /// nor A followed by a number. Every other non-blank line becomes a saved or offered PSQ
        /// file, unless the user cancels an overwrite prompt.
        /// </summary>
        private void ConvertCSVtoPSQ()
        {
            // The previous cursor is kept so it can be put back after the normal path and after a
            // caught exception.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                OpenFileDialog fileDlg = new OpenFileDialog();
                fileDlg.Filter = FILEFILTER_CSV;

                // Dismissing the dialog ends the conversion before any file is read or written.
                if (fileDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                string sequenceName = string.Empty;
                string sequenceValue = string.Empty;

                bool bCreatePSQ = true;

                XmlNode nodeInPSQDoc = null;
                XmlNode nodeParams = null;
                XmlNode nodeModification = null;
                XmlNode nodeModParams = null;
                XmlNode nodePSQContent = null;

                string sSequenceName = string.Empty;

                // The install home is joined by plain concatenation, so it must already end with a
                // path separator for the template path to resolve.
                string psqTemplate = m_MHInstallHome + @"Schemas\QQQ\Optimizer\PSQFile_Template.xml";

                // Holds the raw text of every rejected line, one per line, for the report shown
                // after the loop.
                StringBuilder strBuilderInvalidLines = new StringBuilder();

                System.IO.FileInfo fileinfo = new System.IO.FileInfo(fileDlg.FileName);

                System.IO.StreamReader stmreader = new System.IO.StreamReader(fileDlg.FileName);

                // Counts lines that produced a PSQ document. It also decides when the output
                // folder is created and which final message appears.
                int totCreated = 0;

                string psqFolder = string.Empty;

                string line = null;
                string[] arrFields = null;

                XmlDocument xmldocPSQFile = new XmlDocument();
                // With no resolver, loading the template does not fetch external DTDs or entities.
                xmldocPSQFile.XmlResolver = null;

                MessageBoxEx msgBox = new MessageBoxEx();

                // Lives outside the loop, so a YesToAll or NoToAll answer covers every later file
                // that already exists.
                MessageBoxExResult msgresult = MessageBoxExResult.None;

                while ((line = stmreader.ReadLine()) != null)
                {
                    // Splitting is on bare commas with no quote handling, so a comma inside a
                    // field starts a new field.
                    arrFields = line.Split(",".ToCharArray());

                    if (arrFields != null && arrFields.Length > 0)
                    {
                        bool bLineEmpty = true;

                        // The scan stops at the first non-empty field. Lines such as ",,," count
                        // as blank and are skipped without being reported, but a field holding
                        // only spaces is not blank.
                        for (int i = 0; i < arrFields.Length && bLineEmpty != false; i++)
                        {
                            if (arrFields[i].Length > 0)
                            {
                                bLineEmpty = false;
                            }
                        }

                        if (bLineEmpty)
                        {
                            continue;
                        }

                        // Reloading the template for every line means modifications and values
                        // written for an earlier line never carry into the next file.
                        xmldocPSQFile.Load(psqTemplate);

                        // If the template lacks this path, SelectSingleNode returns null and the
                        // resulting exception ends the whole conversion through the outer catch.
                        XmlNodeList xmlnodelist = xmldocPSQFile.SelectSingleNode("//ParameterSet//Parameters").ChildNodes;

                        // When the parameter list is empty, the line is neither saved nor reported
                        // as invalid.
                        if (xmlnodelist != null && xmlnodelist.Count > 0)
                        {
                            // get the sequencename and sequence values
                            string seqName = string.Empty;
                            string sequence = string.Empty;

                            sequenceName = string.Empty;
                            sequenceValue = string.Empty;

                            if (arrFields.Length > 0)
                            {
                                sequenceName = arrFields[0].Trim();
                                seqName = sequenceName;
                            }

                            // A line with only a name and no sequence field is reported through
                            // the else branch further down.
                            if (arrFields.Length > 1)
                            {
                                sequenceValue = arrFields[1].Trim();

                                if (Globals.RegExpSequence.IsMatch(sequenceValue))
                                {
                                    string sType = string.Empty;

                                    foreach (XmlNode nodeParam in xmlnodelist)
                                    {
                                        sType = nodeParam.Attributes["id"].InnerText;

                                        switch (sType)
                                        {
                                            case "SequenceName":
                                                nodeInPSQDoc = nodeParam;
                                                // The XPath starts with "//", so it finds the first
                                                // Value element anywhere in the template document
                                                // rather than searching only inside this parameter.
                                                nodePSQContent = nodeInPSQDoc.SelectSingleNode("//Value");

                                                if (nodePSQContent != null)
                                                {
                                                    nodePSQContent.InnerText = sequenceName;
                                                }
                                                break;

                                            case "ChainSequences":
                                                nodeParams = nodeParam;
                                                nodePSQContent = null;
                                                // Fixed child indexes are used: the sequence text
                                                // sits in the first child of the parameter's third
                                                // child. A template with a different layout throws
                                                // here and stops the conversion.
                                                nodePSQContent = nodeParams.ChildNodes[2].ChildNodes[0];

                                                if (nodePSQContent != null)
                                                {
                                                    nodePSQContent.InnerText = sequenceValue;
                                                }
                                                break;

                                            case "Modification":
                                                nodeModification = nodeParam;
                                                // The first existing modification entry is cloned as
                                                // a prototype before the list is emptied below. Each
                                                // name/position pair gets a fresh copy of it.
                                                nodeModParams = nodeModification.ChildNodes[1].ChildNodes[0].Clone();
                                                break;
                                        }
                                    }

                                    // Empties the modification list so only this line's pairs
                                    // appear. XmlNode.RemoveAll on an element also drops that
                                    // element's attributes. A template with no Modification
                                    // parameter leaves this null and throws.
                                    nodeModification.ChildNodes[1].RemoveAll();

                                    string modName = string.Empty;
                                    string modValue = string.Empty;
                                    int iModValue = 0;

                                    // Reset for each line, because one bad pair on an earlier line
                                    // must not block later lines.
                                    bCreatePSQ = true;

                                    // Columns from the third onwards are read as name/position
                                    // pairs, e.g. "Pep1,PEPTIDE,Oxidation,3" yields one
                                    // modification named Oxidation at position A3. With an odd
                                    // field count the last name has no value and is skipped as a
                                    // pair with a blank part.
                                    for (int i = 2; i < arrFields.Length; i += 2)
                                    {
                                        modName = string.Empty;
                                        modValue = string.Empty;

                                        modName = arrFields[i].Trim();
                                        // A trailing name with no value becomes an empty value, so
                                        // the pair is skipped by the check below.
                                        modValue = (i + 1 < arrFields.Length) ? arrFields[i + 1].Trim() : string.Empty;

                                        // Pairs with either part blank are ignored without
                                        // rejecting the line, e.g. "Pep1,PEPTIDE,,4" writes no
                                        // modification.
                                        if (string.IsNullOrEmpty(modName) == false && string.IsNullOrEmpty(modValue) == false)
                                        {
                                            // Both "3" and "A3" are accepted and normalised to
                                            // "A3". "A07" parses to 7 and becomes "A7", while "B3"
                                            // or "x" fail and reject the line.
                                            if (int.TryParse(modValue, out iModValue) || (modValue.Length > 0 && modValue[0] == 'A' && int.TryParse(modValue.Substring(1), out iModValue)))
                                            {
                                                modValue = "A" + iModValue.ToString();
                                            }
                                            else
                                            {
                                                // The whole line is recorded and no PSQ is written
                                                // for it. The break skips its remaining pairs, and
                                                // the partly filled document is discarded by the
                                                // reload for the next line.
                                                strBuilderInvalidLines.Append(line + Environment.NewLine);
                                                bCreatePSQ = false;
                                                break;
                                            }

                                            // Cloning the prototype again for each pair keeps
                                            // every appended entry independent of the others.
                                            nodeInPSQDoc = nodeModParams.Clone();
                                            nodeModification.ChildNodes[1].AppendChild(nodeInPSQDoc);

                                            XmlNodeList ModValNodes = nodeInPSQDoc.ChildNodes[0].ChildNodes;

                                            foreach (XmlNode node in ModValNodes)
                                            {
                                                nodeParams = node;
                                                sType = nodeParams.Attributes["id"].InnerText;

                                                switch (sType)
                                                {
                                                    case "ModificationName":
                                                        nodeParams.ChildNodes[1].InnerText = modName;
                                                        break;
                                                    case "Position":
                                                        // The position is written as inner XML, which is
                                                        // safe for values normalised to the "A" plus digits
                                                        // form above.
                                                        nodeParams.ChildNodes[0].InnerXml = modValue;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    {
                                        {
                                            if (bCreatePSQ)
                                            {
                                                // The output folder is created only on the first
                                                // successful line, so a CSV with no valid lines
                                                // leaves no folder behind.
                                                if (totCreated == 0)
                                                {
                                                    psqFolder = System.IO.Path.Combine(fileinfo.DirectoryName, "OutputPSQFiles");

                                                    if (!System.IO.Directory.Exists(psqFolder))
                                                    {
                                                        System.IO.Directory.CreateDirectory(psqFolder);
                                                    }
                                                }

                                                // Incremented before the overwrite prompt, so files
                                                // the user declines to replace still count toward
                                                // the final total.
                                                totCreated++;

                                                // The file name comes from the first field. A name
                                                // repeated in the same CSV meets the overwrite
                                                // prompt for its later line.
                                                sSequenceName = seqName + ".psq";

                                                string sFilePath = System.IO.Path.Combine(psqFolder, sSequenceName);

                                                if (System.IO.File.Exists(sFilePath))
                                                {
                                                    // The prompt appears only until the user gives a "to
                                                    // all" answer, which then stays in force.
                                                    if (msgresult != MessageBoxExResult.NoToAll && msgresult != MessageBoxExResult.YesToAll)
                                                    {
                                                        msgresult = msgBox.ShowDialogEx("File '" + sSequenceName + "' is already exists." + Environment.NewLine + Environment.NewLine + Resource.REPLACE_YESNO, Resource.MSG_TITLE_REPLACE);
                                                    }

                                                    // No and NoToAll leave the existing file untouched.
                                                    if (msgresult == MessageBoxExResult.Yes || msgresult == MessageBoxExResult.YesToAll)
                                                    {
                                                        xmldocPSQFile.Save(sFilePath);
                                                    }
                                                    // Cancel leaves the line-reading loop entirely, so
                                                    // lines not yet read are neither converted nor
                                                    // reported.
                                                    if (msgresult == MessageBoxExResult.Cancel)
                                                    {
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    xmldocPSQFile.Save(sFilePath);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    strBuilderInvalidLines.Append(line + Environment.NewLine);
                                }
                            }
                            else
                            {
                                strBuilderInvalidLines.Append(line + Environment.NewLine);
                            }
                        }
                    }
                }

                // The reader is closed only after the loop; an exception inside the loop skips
                // this call.
                stmreader.Close();
                stmreader = null;

                {
                    {
                        {
                            // When nothing was created, the generic invalid-file message appears
                            // even if specific lines were rejected.
                            if (totCreated == 0)
                            {
                                MessageBox.Show(Resource.MSG_INVLD_CSVFILE_SEQUENCE, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                // Any rejected line replaces the created-count message with the
                                // option to view the rejected lines.
                                if (!string.IsNullOrEmpty(strBuilderInvalidLines.ToString()))
                                {
                                    // If the user answers No, the temporary file holding the
                                    // rejected lines is not deleted.
                                    string tmpFilePath = System.IO.Path.GetTempFileName();

                                    System.IO.StreamWriter stmWriter = new System.IO.StreamWriter(tmpFilePath);
                                    stmWriter.Write(strBuilderInvalidLines);
                                    stmWriter.Flush();

                                    stmWriter.Close();
                                    stmWriter = null;

                                    if (DialogResult.Yes == MessageBox.Show(Resource.MSG_SEQCE_PARCING_ERROR, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                                    {
                                        // WaitForExit blocks the UI thread until Notepad closes,
                                        // so the temporary file is deleted only after the user is
                                        // done with it.
                                        System.Diagnostics.Process nodes = System.Diagnostics.Process.Start("notepad.exe", tmpFilePath);
                                        nodes.WaitForExit();

                                        System.IO.File.Delete(tmpFilePath);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(string.Format(Resource.MSG_PSQ_FILES_CREATED, totCreated.ToString()), Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including template layout problems and I/O errors, ends the
                // conversion and is reported to the user in a dialog.
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached after both the normal path and the catch; the early return on a cancelled
            // file dialog does not reach it.
            Cursor.Current = currentCursor;
        }

        #endregion

        /// <summary>
        /// Gets the Row representing the active Method
        /// </summary>
        private UltraGridRow GetActiveMethodRow()
        {
            // The method row is taken to be a band-1 row. A band-0 row maps to the first row of
            // its first child band, or to null if it has no children. A band-2 row maps to its
            // parent and a band-3 row to its grandparent, while band 1 and any other band pass
            // through unchanged.
            UltraGridRow activeRow;

            try
            {
                // get the active row
                activeRow = ultraGrid.ActiveRow;

                // The active cell's row is the fallback when the grid has an active cell but no
                // active row.
                if (activeRow == null)
                {
                    if (ultraGrid.ActiveCell != null)
                    {
                        activeRow = ultraGrid.ActiveCell.Row;
                    }
                }

                if (activeRow == null)
                {
                    return null;
                }

                BAND currBand = (BAND)activeRow.Band.Index;

                switch (currBand)
                {
                    case BAND.BAND_0:
                        if (activeRow.HasChild())
                        {
                            // If the child band has no rows, this indexing throws and the catch
                            // below turns that into a null result.
                            activeRow = activeRow.ChildBands[0].Rows[0];
                        }
                        else
                        {
                            activeRow = null;
                        }
                        break;
                    case BAND.BAND_2:
                        activeRow = activeRow.ParentRow;
                        break;
                    case BAND.BAND_3:
                        activeRow = activeRow.ParentRow.ParentRow;
                        break;
                }
                return activeRow;
            }
            catch (Exception)
            {
            }
            // Reached only after a swallowed exception, so any failure reads as "no method row".
            return null;
        }

        /// <summary>
        /// Refreshes the fragmentor, fine fragmentor, CE cycle time and recommended peak width
        /// fields. It first chooses the compound rows and the method, then computes values, then
        /// lets validation overwrite them with "N/A".
        /// </summary>
        private void CalculateCycleTimes()
        {
            // Nothing is cleared or computed until a project is loaded, so the fields keep their
            // previous text.
            if (!m_bProjectLoaded)
            {
                return;
            }

            try
            {
                // Calculation is skipped while the optimizer is not idle or while
                // m_bDonotCalculateCycleTime suppresses it.
                if (OptimatorStatus != OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_IDLE || m_bDonotCalculateCycleTime)
                {
                    return;
                }

                // clear values
                txtFragFineCycleTime.Text = "";
                // Clearing first means a failed or skipped calculation below leaves empty fields
                // rather than stale numbers.
                txtFragCycleTime.Text = "";
                txtProductScanCycleTime.Text = "";
                txtCECycleTime.Text = "";
                txtRecommendedPeakWidth.Text = "";

                {
                    List<UltraGridRow> listGridRows = new List<UltraGridRow>();

                    // In multi-compound mode every row whose first column reads "True"
                    // (bool.ToString) is used, collected from the bottom of the grid upward.
                    if (ckMultiCompoundMRMRun.Checked)
                    {
                        for (int i = ultraGrid.Rows.Count - 1; i >= 0; i--)
                        {
                            if (ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].Text == true.ToString())
                            {
                                listGridRows.Add(ultraGrid.Rows[i]);
                            }
                        }
                    }
                    else
                    {
                        UltraGridRow selRow = null;

                        if (ultraGrid.ActiveRow != null)
                        {
                            selRow = ultraGrid.ActiveRow;
                        }

                        if (selRow == null)
                        {
                            if (ultraGrid.ActiveCell != null)
                            {
                                selRow = ultraGrid.ActiveCell.Row;
                            }
                        }

                        if (selRow == null)
                        {
                            return;
                        }

                        // Otherwise only the compound under the cursor is used: a row in a child
                        // band is walked up to its band-0 ancestor.
                        BAND currBand = (BAND)selRow.Band.Index;

                        switch (currBand)
                        {
                            case BAND.BAND_1:
                                selRow = selRow.ParentRow;
                                break;
                            case BAND.BAND_2:
                                selRow = selRow.ParentRow.ParentRow;
                                break;
                            case BAND.BAND_3:
                                selRow = selRow.ParentRow.ParentRow.ParentRow;
                                break;
                        }
                        listGridRows.Add(selRow);
                    }

                    bool bCalculateCES = true;
                    // Tooltips are cleared together with the text so messages from an earlier
                    // calculation do not outlive it.
                    m_toolTipErrorCycleTime.SetToolTip(this.txtFragCycleTime, "");
                    m_toolTipErrorCycleTime.SetToolTip(this.txtFragFineCycleTime, "");
                    m_toolTipErrorCycleTime.SetToolTip(this.txtCECycleTime, "");
                    m_toolTipErrorCycleTime.SetToolTip(this.txtRecommendedPeakWidth, "");

                    UltraGridRow activeMethodRow = GetActiveMethodRow();

                    // Without a named active method, the single visible row of the multiple-method
                    // grid stands in. With zero or several visible rows, every field shows "N/A"
                    // with an explanatory tooltip.
                    if (activeMethodRow == null || string.IsNullOrEmpty(activeMethodRow.Cells["MethodName"].Text))
                    {
                        if (ultraGridMultipleMethod.Rows.VisibleRowCount == 1)
                        {
                            // Since exactly one row is visible, scanning from the end finds that
                            // same row.
                            for (int i = ultraGridMultipleMethod.Rows.Count - 1; i >= 0; i--)
                            {
                                if (ultraGridMultipleMethod.Rows[i].Hidden == false)
                                {
                                    activeMethodRow = ultraGridMultipleMethod.Rows[i];

                                    break;
                                }
                            }
                        }
                        else
                        {
                            m_toolTipErrorCycleTime.SetToolTip(this.txtFragCycleTime, Resource.TTIP_CANT_CALCULATE_CYCLETIME_FOR_MULTIMETHODS);
                            m_toolTipErrorCycleTime.SetToolTip(this.txtFragFineCycleTime, Resource.TTIP_CANT_CALCULATE_CYCLETIME_FOR_MULTIMETHODS);
                            m_toolTipErrorCycleTime.SetToolTip(this.txtCECycleTime, Resource.TTIP_CANT_CALCULATE_CYCLETIME_FOR_MULTIMETHODS);
                            m_toolTipErrorCycleTime.SetToolTip(this.txtRecommendedPeakWidth, Resource.TTIP_CANT_CALCULATE_CYCLETIME_FOR_MULTIMETHODS);

                            txtRecommendedPeakWidth.Text = "N/A";
                            txtFragCycleTime.Text = "N/A";
                            txtFragFineCycleTime.Text = "N/A";
                            txtCECycleTime.Text = "N/A";
                        }
                    }

                    // An unnamed but non-null method row still continues. The overload then
                    // returns at once on the empty name, so the "N/A" values set above remain.
                    if (activeMethodRow == null)
                    {
                        return;
                    }

                    string methodName = activeMethodRow.Cells["MethodName"].Text;

                    // The numbers are computed before validation, so a failed validation below can
                    // overwrite them with "N/A".
                    CalculateCycleTimes(listGridRows, methodName);

                    string ttmessage;

                    // A failed fragmentor check replaces the fragmentor and peak-width results.
                    // bCalculateCES then only decides whether the CE message may also take over
                    // the peak-width tooltip; when false, the fragmentor message is kept there.
                    if (ValidateFragmentorsForOptimization(listGridRows, false, out ttmessage) == false)
                    {
                        m_toolTipErrorCycleTime.SetToolTip(this.txtFragCycleTime, ttmessage);
                        m_toolTipErrorCycleTime.SetToolTip(this.txtFragFineCycleTime, ttmessage);
                        m_toolTipErrorCycleTime.SetToolTip(this.txtRecommendedPeakWidth, ttmessage);

                        txtRecommendedPeakWidth.Text = "N/A";
                        txtFragCycleTime.Text = "N/A";
                        txtFragFineCycleTime.Text = "N/A";

                        bCalculateCES = false;
                    }

                    // A failed CE check always blanks the CE time and the peak width, since the
                    // peak width depends on all three times.
                    if (ValidateCEsForOptimization(listGridRows, false, out ttmessage) == false)
                    {
                        m_toolTipErrorCycleTime.SetToolTip(this.txtCECycleTime, ttmessage);
                        if (bCalculateCES)
                        {
                            m_toolTipErrorCycleTime.SetToolTip(this.txtRecommendedPeakWidth, ttmessage);
                        }

                        txtRecommendedPeakWidth.Text = "N/A";
                        txtCECycleTime.Text = "N/A";
                    }

                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the chosen rows into the optimizer's run-data object and shows the three cycle
        /// times it reports for the named method. The recommended peak width is derived from the
        /// largest of them.
        /// </summary>
        private void CalculateCycleTimes(List<UltraGridRow> listGridRows, string methodName)
        {
            try
            {
                float fragCycleTime = 0;
                // Starting the maximum at zero means negative cycle times never raise it, and the
                // peak width is at least zero.
                float maxCycleTime = 0;

                int cycleTimeUsedSpectra = 0;
                int cycleTimeAllSpectra = 0;

                // An empty method name or a null list leaves the fields as the caller left them.
                if (string.IsNullOrEmpty(methodName) || listGridRows == null)
                {
                    return;
                }

                // The run-data object reads its cycle times from data loaded here, so this call
                // must come first. On false, nothing is written.
                if (FillOptimatorRunData(listGridRows))
                {
                    fragCycleTime = m_optimizer.GetOptimatorRunDataObject().GetFragCycleTime(methodName, ref cycleTimeUsedSpectra);

                    txtFragCycleTime.Text = fragCycleTime.ToString();
                    if (fragCycleTime > maxCycleTime)
                    {
                        maxCycleTime = fragCycleTime;
                    }

                    fragCycleTime = m_optimizer.GetOptimatorRunDataObject().GetFineFragCycleTime(methodName, ref cycleTimeUsedSpectra);

                    txtFragFineCycleTime.Text = fragCycleTime.ToString();
                    if (fragCycleTime > maxCycleTime)
                    {
                        maxCycleTime = fragCycleTime;
                    }

                    fragCycleTime = m_optimizer.GetOptimatorRunDataObject().GetCECycleTime(methodName, ref cycleTimeAllSpectra, ref cycleTimeUsedSpectra);

                    txtCECycleTime.Text = fragCycleTime.ToString();
                    if (fragCycleTime > maxCycleTime)
                    {
                        maxCycleTime = fragCycleTime;
                    }

                    // The peak width is the largest cycle time times 10 divided by 1000, rounded
                    // to two decimals with halves away from zero. For example, 437.5 becomes
                    // 4.375, which shows as 4.38.
                    txtRecommendedPeakWidth.Text = Convert.ToString(System.Math.Round(maxCycleTime * 10 / 1000, 2, System.MidpointRounding.AwayFromZero));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A null sender acts as a silent call: it shows no message and does not fill values,
        /// whatever the selection.
        /// </summary>
        private void btnFillValues_Click(object sender, EventArgs e)
        {
            if (GetSelectedCompoundsFromGrid().Length == 0)
            {
                if (sender != null)
                {
                    // The message tells apart an empty compound table from a table with nothing
                    // ticked.
                    if (ultraGrid.Rows.Count > 0)
                    {
                        MessageBox.Show(Resource.MSG_NOCOMP_SELECTED, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Resource.MSG_EMPTY_COMP_TABLE, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                return;
            }

            if (sender != null)
            {
                FillFragCEValues();
            }
        }

        /// <summary>
        /// Applies the fixed fragmentor and initial CE options to every ticked compound row, then
        /// recalculates the cycle times. Exceptions are swallowed, so a failure partway leaves
        /// earlier replacements in place.
        /// </summary>
        private void FillFragCEValues()
        {
            try
            {
                List<UltraGridRow> listGridRows = new List<UltraGridRow>();

                for (int i = ultraGrid.Rows.Count - 1; i >= 0; i--)
                {
                    if (ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].Text == true.ToString())
                    {
                        listGridRows.Add(ultraGrid.Rows[i]);
                    }
                }

                if (ckFixedFragmentor.Checked && !string.IsNullOrEmpty(txtFixedFrag.Text.Trim()))
                {
                    // The untrimmed text is passed on, and the last argument is the inverse of the
                    // overwrite checkbox.
                    ReplaceFragmentorValue(ref listGridRows, txtFixedFrag.Text, !ckOverWriteFrag.Checked);
                }

                if (ckCEUseInitialValue.Checked)
                {
                    ReplaceCEValues(ref listGridRows, true);
                }

                // Recalculation comes last so the displayed times reflect the values just written.
                CalculateCycleTimes();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For the four list columns, the edited text is normalised before the edit is committed,
        /// then the row is checked for the rule matching that column.
        /// </summary>
        private void ultraGrid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            try
            {
                UltraGridCell activeCell = this.ultraGrid.ActiveCell;
                if (activeCell == null) { return; }

                switch (activeCell.Column.Key)
                {
                    case "GroupName":
                    case "ChemicalClass":
                    case "Synonym":
                    case "UserDefinedList":
                        // Leaving when the cell is not in edit mode also skips the row validation
                        // further down.
                        if (activeCell.IsInEditMode == false) { return; }

                        // Both update handlers are muted so assigning the cleaned value below does
                        // not fire them. They are turned back on even if cleaning throws, since
                        // the inner catch swallows the error.
                        m_bRaiseEvent_ultraGridAfterCellUpdate = false;
                        m_bRaiseEvent_ultraGrid_BeforeCellUpdate = false;

                        try
                        {
                            // Entries are split on semicolons, trimmed, stripped of blanks and
                            // duplicates, and kept in first-seen order. For example, "a; b;;a ; c"
                            // becomes "a;b;c".
                            string[] arrFields = activeCell.Text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                            StringBuilder strBuilder = new StringBuilder("");

                            List<string> stringsList = new List<string>();
                            string fieldValue;

                            for (int i = 0; i < arrFields.Length; i++)
                            {
                                fieldValue = arrFields[i].Trim();

                                if (!string.IsNullOrEmpty(fieldValue))
                                {
                                    if (!(SharedGlobals.IsListContainsValue(ref stringsList, fieldValue, true)))
                                    {
                                        stringsList.Add(fieldValue);

                                        strBuilder.Append(fieldValue);
                                        strBuilder.Append(";");
                                    }
                                }
                            }
                            // Trimming semicolons removes the separator appended after the last
                            // entry.
                            activeCell.Value = strBuilder.ToString().Trim(";".ToCharArray());
                        }
                        catch (Exception)
                        {
                        }

                        m_bRaiseEvent_ultraGridAfterCellUpdate = true;
                        m_bRaiseEvent_ultraGrid_BeforeCellUpdate = true;
                        break;
                }

                // The row goes by ref because ValidateCompoundGridRow takes it that way; the flag
                // selects which rule it applies.
                UltraGridRow activeRow = activeCell.Row;

                switch (activeCell.Column.Key)
                {
                    case "GroupName":
                        ValidateCompoundGridRow(ref activeRow, (long)VALIDATION_COMPOUNDROW.GROUP_NAME);
                        break;
                    case "ChemicalClass":
                        ValidateCompoundGridRow(ref activeRow, (long)VALIDATION_COMPOUNDROW.CHEMICAL_CLASS);
                        break;
                    case "Synonym":
                        ValidateCompoundGridRow(ref activeRow, (long)VALIDATION_COMPOUNDROW.SYNONYMS);
                        break;
                    case "UserDefinedList":
                        ValidateCompoundGridRow(ref activeRow, (long)VALIDATION_COMPOUNDROW.USER_DEFINED_LIS);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every dwell-time edit revalidates the project fields and then refreshes the cycle times,
        /// which the calculation guards may skip.
        /// </summary>
        private void txtDwellTime_TextChanged(object sender, EventArgs e)
        {
            ValidateProjectInfo(sender, true);
            CalculateCycleTimes();
        }

        #region IDisposable implementation

        /// <summary>
        /// Managed components are released only on an explicit dispose, and the base form is
        /// disposed in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}

/*
 * Drives the main form through its import, export, PSQ and retention-time menu items and checks
 * what lands in its grids, its saved projects and its output files. Each test first writes its
 * inputs under the harness's Home with the helpers: method folders from MakeMethod, saved projects
 * from SeedProject, and sheet tables from SheetTable. It then starts the form on the UI thread and
 * always closes it in a finally block with Close. Dialogs are answered by handlers that are
 * chained with ||, and PickMethods returns false on any dialog that is not the method picker. The
 * exported workbook is only read once RunOnUiThread has returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win.UltraWinGrid;
using Instrument;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The import and export jobs of the main form, run from its menu items on files the test makes.
    /// </summary>
    public class ImportExportTests
    {
        /// <summary>
        /// Import from acquisition methods: the MRM method's transitions become a compound with its
        /// method, precursor and product ion, shown in the results summary too; a full-scan method
        /// picked with it is left out, and picked alone it is refused with its message.
        /// </summary>
        [Fact]
        public void ImportFromMethodsAddsTransitions()
        {
            using (FormHarness h = new FormHarness())
            {
                // Both transitions take the MakeMethod format "name,precursor,product,rt". The
                // scan method gets ScanType MS2Scan, so that the import has a non-MRM method to
                // leave out.
                string mrm = MakeMethod(h, "Pos.m", "MRM", "Caffeine,195.0877,138.0662,2.5");
                string scan = MakeMethod(h, "Scan.m", "MS2Scan", "Other,300.1,200.1,1");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        // The summary view is ticked before the import, so that the summary grid
                        // can be checked for the imported compound.
                        FormHarness.AllControls(form).OfType<CheckBox>().First(box => box.Name == "ckSummaryView").Checked = true;
                        // PickMethods puts both folders into the file-name box joined by ';'. That
                        // is how MRM and full-scan methods end up picked together.
                        h.AnswerDialogs(form, dialog => PickMethods(dialog, mrm, scan), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                        Assert.Equal("Caffeine", FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == "ultraGridSummaryView").Rows.Cast<UltraGridRow>().Single().Cells["CompoundName"].Text);
                        UltraGrid grid = Grid(form);
                        Assert.Equal(new[] { "Caffeine" }, grid.Rows.Cast<UltraGridRow>().Select(row => row.Cells["CompoundName"].Text).ToArray());
                        // The main grid nests compound, method, precursor and product rows, each
                        // level under ChildBands[0] of the level above.
                        UltraGridRow method = grid.Rows[0].ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal(mrm, method.Cells["MethodName"].Text);
                        // "Positive" comes from the Polarity element that MakeMethod writes into
                        // every method it creates.
                        Assert.Equal("Positive", method.Cells["Polarity"].Text);
                        UltraGridRow precursor = method.ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal(195.0877m, Convert.ToDecimal(precursor.Cells["PrecursorIon"].Value));
                        Assert.Equal(138.0662m, Convert.ToDecimal(precursor.ChildBands[0].Rows.Cast<UltraGridRow>().Single().Cells["ProductIon"].Value));

                        // This time the scan method is picked alone. The refusal message must
                        // appear, and the row count stays 1, so the earlier Caffeine is kept and
                        // nothing is added.
                        h.AnswerDialogs(form, dialog => PickMethods(dialog, scan), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                        Assert.Contains(h.Answered, text => text.Contains("Select MRM or dynamic MRM methods"));
                        Assert.Equal(1, grid.Rows.Count);
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
        }

        /// <summary>
        /// Export to Excel: the compounds go flattened, one row per transition, under a caption header
        /// (summary-view columns first) on the sheet named Compounds, into the file picked in the save
        /// dialog.
        /// </summary>
        [Fact]
        public void ExportWritesOneRowPerTransition()
        {
            using (FormHarness h = new FormHarness())
            {
                // Caffeine has two transitions that share one precursor. The export must therefore
                // give three rows (one per transition) rather than two (one per compound).
                string mrm = MakeMethod(h, "Pos.m", "MRM", "Caffeine,195.0877,138.0662,2.5", "Caffeine,195.0877,110.0713,2.5", "Atrazine,216.1010,174.0541,4.1");
                string file = Path.Combine(h.Home, "Compounds.xls");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        h.AnswerDialogs(form, dialog => PickMethods(dialog, mrm), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                        h.AnswerDialogs(form, dialog => FormHarness.AnswerFileDialog(dialog, file), () => FormHarness.Click(form, "EXPORT_TO_EXCEL"));
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
                // The workbook is opened only after the UI-thread block has returned, so the form
                // has already closed.
                using (FileStream stream = File.OpenRead(file))
                {
                    // HSSFWorkbook reads the binary .xls format that is written to Compounds.xls.
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheet("Compounds");
                    List<string> header = sheet.GetRow(0).Cells.Select(cell => cell.ToString()).ToList();
                    Assert.Equal(new[] { "Compound Name", "Formula", "Nominal Mass" }, header.Take(3).ToArray());
                    // Column positions are fixed: Abundance is at index 13 and Chemical Class at
                    // index 14 of the header row.
                    Assert.Equal(new[] { 13, 14 }, new[] { header.IndexOf("Abundance"), header.IndexOf("Chemical Class") });
                    Assert.DoesNotContain("Product Ion Name", header);
                    // LastRowNum is zero-based. Header row 0 plus three transition rows gives 3.
                    Assert.Equal(3, sheet.LastRowNum);
                    // Looks a column up by its header caption, so the assertions below do not
                    // depend on column order.
                    Func<int, string, string> cell = (row, caption) => sheet.GetRow(row).GetCell(header.IndexOf(caption)).ToString();
                    Assert.Equal(new[] { "Caffeine/138.0662", "Caffeine/110.0713", "Atrazine/174.0541" },
                        new[] { 1, 2, 3 }.Select(row => cell(row, "Compound Name") + "/" + cell(row, "Product Ion")).ToArray());
                    // Row 3 is Atrazine, the third transition, whose retention time 4.1 was
                    // written into the method.
                    Assert.Equal("4.1", cell(3, "Retention Time"));
                }
            }
        }

        /// <summary>
        /// Import from the compounds browser: the records picked are added with their four levels, a
        /// level shared by two records once; the record of the open project deleted in the browser
        /// leaves the grid.
        /// </summary>
        [Fact]
        public void BrowserImportAddsPickedAndDropsDeleted()
        {
            using (FormHarness h = new FormHarness())
            {
                // Lib holds Caffeine twice with the same precursor, so it is seeded as one
                // compound with one precursor and two product ions. The browser import must keep
                // that shared level once.
                SeedProject(h, "Lib", "Caffeine,195.08774,138.0662", "Caffeine,195.08774,110.0713", "Atrazine,216.1010,174.0541");
                SeedProject(h, "Work", "Glucose,181.0707,163.0601");
                // The static project name is set before StartForm, so the form opens Work and
                // shows only Glucose.
                OptimatorUI.OptimatorProject = "Work";
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        UltraGrid grid = Grid(form);
                        Assert.Equal(new[] { "Glucose" }, Names(grid));
                        h.AnswerDialogs(form, dialog =>
                        {
                            DataGridView records = FormHarness.AllControls(dialog).OfType<DataGridView>().FirstOrDefault();
                            // Dialogs without a records grid are the browser's confirmations, and
                            // they are answered Yes.
                            if (records == null)
                            {
                                return FormHarness.ClickButton(dialog, "Yes");
                            }
                            // The browser actions are queued with BeginInvoke and the handler
                            // returns true at once. The selections and clicks then run from the
                            // browser's own message loop while it is open.
                            dialog.BeginInvoke((Action)(() =>
                            {
                                Select(records, "Glucose");
                                FormHarness.ClickButton(dialog, "Delete");
                                Select(records, "Caffeine", "Atrazine");
                                FormHarness.ClickButton(dialog, "Import");
                            }));
                            return true;
                        }, () => FormHarness.Click(form, "IMPORT_FR_DB"));
                        Assert.Equal(new[] { "Caffeine", "Atrazine" }, Names(grid));
                        // Walks down to Caffeine's single method and single precursor. Its two
                        // product ions are sorted before comparing, because their order is not
                        // asserted.
                        UltraGridRow precursor = grid.Rows[0].ChildBands[0].Rows.Cast<UltraGridRow>().Single().ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal("195.09", precursor.Cells["PrecursorIon"].Text);
                        Assert.Equal(new[] { 110.0713m, 138.0662m }, precursor.ChildBands[0].Rows.Cast<UltraGridRow>().Select(row => Convert.ToDecimal(row.Cells["ProductIon"].Value)).OrderBy(ion => ion).ToArray());
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
        }

        /// <summary>
        /// CSV to PSQ (peptide mode): each line gives OutputPSQFiles\&lt;SeqName&gt;.psq from the template
        /// with its sequence and modifications; an existing file is replaced after Yes.
        /// </summary>
        [Fact]
        public void CsvToPsqWritesOneFilePerLine()
        {
            using (FormHarness h = new FormHarness())
            {
                string csv = Path.Combine(h.Home, "Peptides.csv");
                // The lines are name, sequence, then modification/position pairs. Pep1's position
                // "3" is expected back as "A3" and Pep2's "A2" stays "A2"; the middle line "," has
                // empty fields.
                File.WriteAllText(csv, "Pep1,PEPTIDE,Oxidation,3\r\n,\r\nPep2,ACDK,Phospho,A2,Amide,4\r\n");
                string output = Path.Combine(h.Home, "OutputPSQFiles");
                Directory.CreateDirectory(output);
                // A Pep1.psq already exists, so the overwrite question is raised, and
                // RunPeptideMode answers it Yes.
                File.WriteAllText(Path.Combine(output, "Pep1.psq"), "old");
                RunPeptideMode(h, csv, dialog => FormHarness.ClickButton(dialog, "Yes"));
                Assert.Contains(h.Answered, text => text.Contains("'Pep1.psq' is already exists"));
                // Psq flattens the XML into "name sequence mod=position…", so the whole content is
                // checked with one string.
                Assert.Equal("Pep1 PEPTIDE Oxidation=A3", Psq(Path.Combine(output, "Pep1.psq")));
                Assert.Equal("Pep2 ACDK Phospho=A2 Amide=A4", Psq(Path.Combine(output, "Pep2.psq")));
            }
        }

        /// <summary>
        /// A CSV line whose sequence holds a letter outside the amino-acid alphabet is listed as
        /// invalid and makes no file; the valid line still does.
        /// </summary>
        [Fact]
        public void CsvToPsqListsLineWithForeignLetter()
        {
            using (FormHarness h = new FormHarness())
            {
                string csv = Path.Combine(h.Home, "Peptides.csv");
                // PEPXIDE holds X, which is outside the amino-acid alphabet. ACDK is a valid line
                // and must still produce its file.
                File.WriteAllText(csv, "Good,ACDK\r\nBad,PEPXIDE\r\n");
                RunPeptideMode(h, csv, dialog => FormHarness.ClickButton(dialog, "No"));
                Assert.Contains(h.Answered, text => text.Contains("Some lines of the CSV file could not be read"));
                Assert.True(File.Exists(Path.Combine(h.Home, "OutputPSQFiles", "Good.psq")));
                Assert.False(File.Exists(Path.Combine(h.Home, "OutputPSQFiles", "Bad.psq")));
            }
        }

        /// <summary>
        /// Update retention times, searching the database: the dynamic MRM method's retention time
        /// and window go into the method row of the saved project that holds the compound with that
        /// method, which is opened and saved.
        /// </summary>
        [Fact]
        public void UpdateRtsSearchesDatabaseAndSavesProject()
        {
            using (FormHarness h = new FormHarness())
            {
                SeedProject(h, "Work", "Caffeine,195.0877,138.0662");
                // The fifth field, 0.8, becomes the RT window; without it MakeMethod writes "1".
                string dmrm = MakeMethod(h, "Optimizer_Positive.m", "DynamicMRM", "Caffeine,195.0877,138.0662,3.7,0.8");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        h.AnswerDialogs(form, dialog =>
                        {
                            // Dialogs are told apart by Name. The option dialog picks the database
                            // search, the project list picks Work, and any other dialog is tried
                            // as the method picker.
                            if (dialog.Name == "RTimeOptionDlg")
                            {
                                FormHarness.AllControls(dialog).OfType<RadioButton>().Single(button => button.Name == "rdoSeachDBforProjects").Checked = true;
                                return FormHarness.ClickButton(dialog, "OK");
                            }
                            if (dialog.Name == "ProjectDialog")
                            {
                                FormHarness.AllControls(dialog).OfType<ListBox>().Single().SelectedItem = "Work";
                                return FormHarness.ClickButton(dialog, "OK");
                            }
                            // When the dialog is not the method picker, PickMethods returns false
                            // and the || falls through to answering No.
                            return PickMethods(dialog, dmrm) || FormHarness.ClickButton(dialog, "No");
                        }, () => FormHarness.Click(form, "UPDATE_RTS"));
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
                // The form is started a second time on Work, so the asserted values must come from
                // the saved project rather than from the first form's memory.
                OptimatorUI.OptimatorProject = "Work";
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        UltraGridRow method = Grid(form).Rows[0].ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal("3.7/0.8", method.Cells["RetentionTime"].Text + "/" + method.Cells["RTWindow"].Text);
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
        }

        /// <summary>
        /// Import from Excel after the provider read (OLE DB is missing here): the sheet's rows,
        /// as GetDataFromXLS returns them, are linked to the method picked for rows without one and
        /// added to the grid; a row naming its own method keeps it.
        /// </summary>
        [Fact]
        public void ExcelRowsAreLinkedToPickedMethod()
        {
            using (FormHarness h = new FormHarness())
            {
                // No transitions are passed, so this method folder holds only its header elements.
                string own = MakeMethod(h, "Own.m", "MRM");
                string picked = Path.Combine(h.CustomerHome, "Methods", "Optimizer_Positive.m");
                // Caffeine and Atrazine leave MethodName and Polarity empty and must take the
                // picked method. Ibuprofen names its own folder and must keep it.
                DataTable sheet = SheetTable(h, "CompoundName,MethodName,Polarity,PrecursorIon,ProductIon",
                    "Caffeine,,,195.0877,138.0662", "Atrazine,,,216.1010,174.0541", "Ibuprofen," + own + ",Positive,205.1234,161.1336");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        // Calls the form's non-public ImportCompoundsFromExcel directly with the
                        // prepared table, starting the import after the workbook read.
                        h.AnswerDialogs(form, dialog => PickMethods(dialog, picked), () => Invoke(form, "ImportCompoundsFromExcel", sheet));
                        UltraGrid grid = Grid(form);
                        Assert.Equal(new[] { "Caffeine", "Atrazine", "Ibuprofen" }, Names(grid));
                        Assert.Equal(new[] { "Optimizer_Positive.m/Positive", "Optimizer_Positive.m/Positive", "Own.m/Positive" }, grid.Rows.Cast<UltraGridRow>()
                            .Select(row => row.ChildBands[0].Rows[0]).Select(method => Path.GetFileName(method.Cells["MethodName"].Text) + "/" + method.Cells["Polarity"].Text).ToArray());
                        // Rows[1] is Atrazine, followed down through method, precursor and product
                        // to its product ion.
                        Assert.Equal(174.0541m, Convert.ToDecimal(grid.Rows[1].ChildBands[0].Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0].Cells["ProductIon"].Value));
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
        }

        /// <summary>
        /// Extract peptide after the provider read: the fragment ions of the peptide CSV, filtered to
        /// y ions in PeptideInfoDialog, ticked and added, become the compound's product ions in the grid.
        /// </summary>
        [Fact]
        public void PeptideYIonsChosenInDialogAreImported()
        {
            using (FormHarness h = new FormHarness())
            {
                string picked = Path.Combine(h.CustomerHome, "Methods", "Optimizer_Positive.m");
                DataTable ions = SheetTable(h, "CompoundName,Formula,NominalMass,PrecursorIon,PrecursorIonCharge,ProductIon,ProductIonCharge,ProductIonName,AANTerm,AACTerm",
                    "PEPA,PEPA,400.2,401.2,1,317.1,1,y3,E,A", "PEPA,PEPA,400.2,401.2,1,187.1,1,y2,P,A", "PEPA,PEPA,400.2,401.2,1,227.1,1,b2,P,E");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        PeptideInfoDialog dialog = new PeptideInfoDialog(ions);
                        // The Shown handler runs inside ShowDialog's loop. It filters, ticks and
                        // clicks Add, which must end the dialog with OK.
                        dialog.Shown += delegate
                        {
                            FormHarness.AllControls(dialog).OfType<CheckBox>().Single(box => box.Name == "ckShowOnlyYIons").Checked = true;
                            UltraGrid grid = (UltraGrid)dialog.Controls["ultraGridPeptideInfo"];
                            // Ticks every product row still shown under the first precursor once
                            // the filter is on.
                            foreach (UltraGridRow product in grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows)
                            {
                                product.Cells["RowSelector"].Value = true;
                            }
                            FormHarness.ClickButton(dialog, "Add");
                        };
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                        // SelectedRows goes through the same private import. Invoke matches the
                        // overload on the argument's runtime type.
                        h.AnswerDialogs(form, answer => PickMethods(answer, picked), () => Invoke(form, "ImportCompoundsFromExcel", dialog.SelectedRows));
                        UltraGridRow precursor = Grid(form).Rows.Cast<UltraGridRow>().Single().ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                        // Only the two y ions are expected; 227.1 from b2 must not be there.
                        Assert.Equal(new[] { 187.1m, 317.1m }, precursor.ChildBands[0].Rows.Cast<UltraGridRow>()
                            .Select(row => Convert.ToDecimal(row.Cells["ProductIon"].Value)).OrderBy(ion => ion).ToArray());
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
        }

        #region Helpers

        /// <summary>
        /// A sheet as GetDataFromXLS returns it: text columns named by the header line, plus the
        /// CompoundsBrowser.xsd columns the file lacks; one row per further line.
        /// </summary>
        private static DataTable SheetTable(FormHarness h, string header, params string[] lines)
        {
            DataTable sheet = new DataTable("Sheet");
            foreach (string column in header.Split(','))
            {
                // The header columns come first and in order, so the positional row[i] below fills
                // them field by field.
                sheet.Columns.Add(column);
            }
            DataSet schema = new DataSet();
            schema.ReadXmlSchema(Path.Combine(h.Home, "Install", "Schemas", "QQQ", "Optimizer", "CompoundsBrowser.xsd"));
            // Schema columns the header already has are skipped, and the others are appended as
            // string columns after them.
            foreach (DataColumn column in schema.Tables[0].Columns)
            {
                if (!sheet.Columns.Contains(column.ColumnName))
                {
                    sheet.Columns.Add(column.ColumnName);
                }
            }
            foreach (string line in lines)
            {
                DataRow row = sheet.NewRow();
                string[] fields = line.Split(',');
                // A line with fewer fields leaves the remaining columns DBNull. A line with more
                // fields than columns makes the indexer throw.
                for (int i = 0; i < fields.Length; i++)
                {
                    row[i] = fields[i];
                }
                sheet.Rows.Add(row);
            }
            return sheet;
        }

        /// <summary>Calls one of the form's own methods, as the form calls it.</summary>
        private static object Invoke(OptimatorUI form, string method, params object[] arguments)
        {
            // The overload is picked from each argument's runtime type, so no argument may be
            // null. GetType on null throws before any lookup.
            return typeof(OptimatorUI).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                arguments.Select(argument => argument.GetType()).ToArray(), null).Invoke(form, arguments);
        }

        /// <summary>A PSQ file as "name sequence mod=position ...".</summary>
        private static string Psq(string file)
        {
            System.Xml.XmlDocument psq = new System.Xml.XmlDocument();
            psq.Load(file);
            string text = psq.SelectSingleNode("//Parameter[@id='SequenceName']/Value").InnerText + " " + psq.SelectSingleNode("//Parameter[@id='ChainSequences']/Values/Value").InnerText;
            // Each Entry adds " name=position" in document order.
            foreach (System.Xml.XmlNode entry in psq.SelectNodes("//Entry"))
            {
                text += " " + entry.SelectSingleNode(".//Field[@id='ModificationName']/Value").InnerText + "=" + entry.SelectSingleNode(".//Field[@id='Position']/Value").InnerText;
            }
            return text;
        }

        /// <summary>
        /// Starts the form in peptide mode, picks the CSV for CSV to PSQ and answers the questions
        /// that follow with the given answer.
        /// </summary>
        private static void RunPeptideMode(FormHarness h, string csv, Func<Form, bool> answer)
        {
            // The application mode is static and is read when the form starts. The finally block
            // puts back SMALLMOL so that later tests start in small-molecule mode.
            OptimatorUI.OptimizerApplicationMode = OPTIMIZER_APPMODE.PEPTIDE;
            try
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        // The file dialog gets the CSV path. Every other dialog falls through ||
                        // to the caller's answer.
                        h.AnswerDialogs(form, dialog => FormHarness.AnswerFileDialog(dialog, csv) || answer(dialog), () => FormHarness.Click(form, "CSV_TO_PSQ"));
                    }
                    finally
                    {
                        Close(h, form);
                    }
                });
            }
            finally
            {
                OptimatorUI.OptimizerApplicationMode = OPTIMIZER_APPMODE.SMALLMOL;
            }
        }

        /// <summary>
        /// Saves a project with one method and compounds "name,precursor,product" (one transition
        /// each) through the data classes, as the form saves them.
        /// </summary>
        private static void SeedProject(FormHarness h, string projectName, params string[] transitions)
        {
            IOptVoyagerAdapter adapter = new OptVoyagerAdapter(new AcquisitionSystem());
            ITallalorDataSourceManager manager = new TallalorDataSourceManager();
            manager.SetDatabasePath(h.DatabasePath);
            TallalorFilterClause filter = new TallalorFilterClause();
            filter.AddFilter("ProjectMethodID", OperatorType.Equal, "''", ClauseCombinationOperator.NONE);
            MultipleMethodInfo methods = new MultipleMethodInfo(ref adapter, ref manager);
            Assert.True(methods.LoadMethodTable(filter, projectName));
            // The method is added from AcquisitionSystem.MethodHome, and its ProjectMethodID ties
            // the compound, precursor and product rows below to it.
            DataRowView method = methods.AddNewRecord(AcquisitionSystem.MethodHome + "Optimizer_Positive.m");
            string methodId = method["ProjectMethodID"].ToString();
            Assert.True(methods.Save());

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref manager);
            ITallalorFilterClause none = new TallalorFilterClause();
            none.AddFilter("CompoundID", OperatorType.IS_IN, "('')", ClauseCombinationOperator.NONE);
            Assert.True(compounds.LoadCompounds(none));
            // The four levels are reached by following the first child relation from the compound
            // table: compound, method, precursor, product.
            DataTable[] levels = new DataTable[4];
            levels[0] = compounds.DataView.Table;
            for (int i = 1; i < 4; i++)
            {
                levels[i] = levels[i - 1].ChildRelations[0].ChildTable;
            }
            Dictionary<string, string> ids = new Dictionary<string, string>();
            foreach (string transition in transitions)
            {
                string[] f = transition.Split(',');
                // The dictionary adds the compound, method and precursor rows only for a name's
                // first transition, while each transition adds a product row. Lib's two Caffeine
                // lines give one compound row and two product rows.
                if (!ids.ContainsKey(f[0]))
                {
                    ids[f[0]] = Guid.NewGuid().ToString();
                    levels[0].Rows.Add(FormHarness.Row(levels[0], "CompoundID", ids[f[0]], "CompoundName", f[0], "ProjectName", projectName, "VialNumber", "Vial 1"));
                    levels[1].Rows.Add(FormHarness.Row(levels[1], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "MethodName", method["MethodName"],
                        "Polarity", method["Polarity"], "IonSource", method["IonSource"], "ProjectName", projectName));
                    // The precursor is taken from the name's first transition only; a later
                    // transition of that name adds just its product.
                    levels[2].Rows.Add(FormHarness.Row(levels[2], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "PrecursorIon", Number(f[1]), "Fragmentor", 120));
                }
                levels[3].Rows.Add(FormHarness.Row(levels[3], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "PrecursorIon", Number(f[1]),
                    "ProductIon", Number(f[2]), "CollisionEnergy", 20));
            }
            Assert.True(compounds.Save());

            ProjectInfo project = new ProjectInfo();
            Assert.True(project.NewProject(projectName));
            project.SetValue("ProjectType", "None");
            // The project lists every generated compound ID, comma-joined, and the one method ID.
            project.SetValue("CompoundList", string.Join(",", ids.Values));
            project.SetValue("MethodList", methodId);
            project.SetValue("MinLowMass", "50");
            Assert.True(project.Save());
        }

        private static decimal Number(string text)
        {
            // InvariantCulture parses "195.0877" with '.' as the decimal separator whatever the
            // current culture is.
            return decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Selects the browser's records of the named compounds only.</summary>
        private static void Select(DataGridView records, params string[] names)
        {
            // Rows not named end up unselected, so the earlier Glucose selection is dropped before
            // Caffeine and Atrazine are selected.
            records.ClearSelection();
            foreach (DataGridViewRow row in records.Rows)
            {
                row.Selected = names.Contains(row.Cells["CompoundName"].Value.ToString());
            }
        }

        private static string[] Names(UltraGrid grid)
        {
            return grid.Rows.Cast<UltraGridRow>().Select(row => row.Cells["CompoundName"].Text).ToArray();
        }

        /// <summary>Writes an acquisition method folder with transitions "name,precursor,product,rt[,rt window]".</summary>
        private static string MakeMethod(FormHarness h, string name, string scanType, params string[] transitions)
        {
            string folder = Path.Combine(h.Home, "Methods", name);
            Directory.CreateDirectory(folder);
            string xml = "<AcqMethod><Polarity>Positive</Polarity><IonSource>ESI</IonSource><IonMode>ESI</IonMode><ScanType>" + scanType + "</ScanType>";
            foreach (string transition in transitions)
            {
                string[] f = transition.Split(',');
                // Each transition needs at least four fields, because f[3] is read
                // unconditionally; the RT window defaults to "1".
                xml += "<Transition><CompoundName>" + f[0] + "</CompoundName><PrecursorIon>" + f[1] + "</PrecursorIon><ProductIon>" + f[2] +
                    "</ProductIon><Fragmentor>120</Fragmentor><CollisionEnergy>20</CollisionEnergy><RetentionTime>" + f[3] + "</RetentionTime><RTWindow>" +
                    (f.Length > 4 ? f[4] : "1") + "</RTWindow></Transition>";
            }
            File.WriteAllText(Path.Combine(folder, "AcqMethod.xml"), xml + "</AcqMethod>");
            return folder;
        }

        /// <summary>Answers the method selection dialog with the given method folders.</summary>
        private static bool PickMethods(Form dialog, params string[] methods)
        {
            // Returning false on dialogs without this box lets callers chain other answers with
            // ||.
            TextBox name = FormHarness.AllControls(dialog).OfType<TextBox>().FirstOrDefault(box => box.Name == "textBoxFileName");
            if (name == null)
            {
                return false;
            }
            name.Text = string.Join(";", methods);
            return FormHarness.ClickButton(dialog, "OK");
        }

        /// <summary>Closes the form, declining to save the changed project.</summary>
        private static void Close(FormHarness h, OptimatorUI form)
        {
            // form.Close runs as the action, and any save prompt it raises is answered No, so the
            // project is left unsaved.
            h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "No"), form.Close);
        }

        private static UltraGrid Grid(OptimatorUI form)
        {
            // The main grid is the one named ultraGrid, as opposed to ultraGridSummaryView.
            return FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == "ultraGrid");
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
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
        /// method, precursor and product ion; a full-scan method picked with it is left out.
        /// </summary>
        [Fact]
        public void ImportFromMethodsAddsTransitions()
        {
            using (FormHarness h = new FormHarness())
            {
                string mrm = MakeMethod(h, "Pos.m", "MRM", "Caffeine,195.0877,138.0662,2.5");
                string scan = MakeMethod(h, "Scan.m", "MS2Scan", "Other,300.1,200.1,1");
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        h.AnswerDialogs(form, dialog => PickMethods(dialog, mrm, scan), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                        UltraGrid grid = Grid(form);
                        Assert.Equal(new[] { "Caffeine" }, grid.Rows.Cast<UltraGridRow>().Select(row => row.Cells["CompoundName"].Text).ToArray());
                        UltraGridRow method = grid.Rows[0].ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal(mrm, method.Cells["MethodName"].Text);
                        Assert.Equal("Positive", method.Cells["Polarity"].Text);
                        UltraGridRow precursor = method.ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                        Assert.Equal(195.0877m, Convert.ToDecimal(precursor.Cells["PrecursorIon"].Value));
                        Assert.Equal(138.0662m, Convert.ToDecimal(precursor.ChildBands[0].Rows.Cast<UltraGridRow>().Single().Cells["ProductIon"].Value));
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
        /// on the sheet named Compounds, into the file picked in the save dialog.
        /// </summary>
        [Fact]
        public void ExportWritesOneRowPerTransition()
        {
            using (FormHarness h = new FormHarness())
            {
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
                using (FileStream stream = File.OpenRead(file))
                {
                    NPOI.SS.UserModel.ISheet sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheet("Compounds");
                    List<string> header = sheet.GetRow(0).Cells.Select(cell => cell.ToString()).ToList();
                    Assert.Equal(new[] { "Compound Name", "Formula", "Nominal Mass" }, header.Take(3).ToArray());
                    Assert.DoesNotContain("Product Ion Name", header);
                    Assert.Equal(3, sheet.LastRowNum);
                    Func<int, string, string> cell = (row, caption) => sheet.GetRow(row).GetCell(header.IndexOf(caption)).ToString();
                    Assert.Equal(new[] { "Caffeine/138.0662", "Caffeine/110.0713", "Atrazine/174.0541" },
                        new[] { 1, 2, 3 }.Select(row => cell(row, "Compound Name") + "/" + cell(row, "Product Ion")).ToArray());
                    Assert.Equal("4.1", cell(3, "Retention Time"));
                }
            }
        }

        /// <summary>
        /// Import from the compounds browser: the records picked are added with their four levels,
        /// rounded and once only; the record of the open project deleted in the browser leaves the grid.
        /// </summary>
        [Fact]
        public void BrowserImportAddsPickedAndDropsDeleted()
        {
            using (FormHarness h = new FormHarness())
            {
                SeedProject(h, "Lib", "Caffeine,195.08774,138.0662", "Caffeine,195.08774,110.0713", "Atrazine,216.1010,174.0541");
                SeedProject(h, "Work", "Glucose,181.0707,163.0601");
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
                            if (records == null)
                            {
                                return FormHarness.ClickButton(dialog, "Yes");
                            }
                            dialog.BeginInvoke((Action)(() =>
                            {
                                Select(records, "Glucose");
                                FormHarness.ClickButton(dialog, "Delete");
                                Select(records, "Caffeine", "Atrazine");
                                FormHarness.ClickButton(dialog, "Import");
                            }));
                            return true;
                        }, () => FormHarness.Click(form, "IMPORT_FR_DB"));
                        Console.WriteLine(string.Join("|", h.Answered));
                        Assert.Equal(new[] { "Caffeine", "Atrazine" }, Names(grid));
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
            DataRowView method = methods.AddNewRecord(AcquisitionSystem.MethodHome + "Optimizer_Positive.m");
            string methodId = method["ProjectMethodID"].ToString();
            Assert.True(methods.Save());

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref manager);
            ITallalorFilterClause none = new TallalorFilterClause();
            none.AddFilter("CompoundID", OperatorType.IS_IN, "('')", ClauseCombinationOperator.NONE);
            Assert.True(compounds.LoadCompounds(none));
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
                if (!ids.ContainsKey(f[0]))
                {
                    ids[f[0]] = Guid.NewGuid().ToString();
                    levels[0].Rows.Add(Row(levels[0], "CompoundID", ids[f[0]], "CompoundName", f[0], "ProjectName", projectName, "VialNumber", "1"));
                    levels[1].Rows.Add(Row(levels[1], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "MethodName", method["MethodName"],
                        "Polarity", method["Polarity"], "IonSource", method["IonSource"], "ProjectName", projectName));
                    levels[2].Rows.Add(Row(levels[2], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "PrecursorIon", Number(f[1]), "Fragmentor", 120));
                }
                levels[3].Rows.Add(Row(levels[3], "CompoundID", ids[f[0]], "ProjectMethodID", methodId, "PrecursorIon", Number(f[1]),
                    "ProductIon", Number(f[2]), "CollisionEnergy", 20));
            }
            Assert.True(compounds.Save());

            ProjectInfo project = new ProjectInfo();
            Assert.True(project.NewProject(projectName));
            project.SetValue("ProjectType", "None");
            project.SetValue("CompoundList", string.Join(",", ids.Values));
            project.SetValue("MethodList", methodId);
            Assert.True(project.Save());
        }

        private static decimal Number(string text)
        {
            return decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static DataRow Row(DataTable table, params object[] values)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            return row;
        }

        /// <summary>Selects the browser's records of the named compounds only.</summary>
        private static void Select(DataGridView records, params string[] names)
        {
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

        /// <summary>Writes an acquisition method folder with transitions "name,precursor,product,rt".</summary>
        private static string MakeMethod(FormHarness h, string name, string scanType, params string[] transitions)
        {
            string folder = Path.Combine(h.Home, "Methods", name);
            Directory.CreateDirectory(folder);
            string xml = "<AcqMethod><Polarity>Positive</Polarity><IonSource>ESI</IonSource><IonMode>ESI</IonMode><ScanType>" + scanType + "</ScanType>";
            foreach (string transition in transitions)
            {
                string[] f = transition.Split(',');
                xml += "<Transition><CompoundName>" + f[0] + "</CompoundName><PrecursorIon>" + f[1] + "</PrecursorIon><ProductIon>" + f[2] +
                    "</ProductIon><Fragmentor>120</Fragmentor><CollisionEnergy>20</CollisionEnergy><RetentionTime>" + f[3] + "</RetentionTime><RTWindow>1</RTWindow></Transition>";
            }
            File.WriteAllText(Path.Combine(folder, "AcqMethod.xml"), xml + "</AcqMethod>");
            return folder;
        }

        /// <summary>Answers the method selection dialog with the given method folders.</summary>
        private static bool PickMethods(Form dialog, params string[] methods)
        {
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
            h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "No"), form.Close);
        }

        private static UltraGrid Grid(OptimatorUI form)
        {
            return FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == "ultraGrid");
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win.UltraWinGrid;
using Instrument;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// Optimization runs from the running form: a saved project with two compounds and the shipped
    /// positive method is opened (as "-s DB PROJ" opens it), its compounds ticked, and Start, Stop or
    /// the ion breakdown profile pressed and confirmed as a user would.
    /// </summary>
    public class OptimizationTests
    {
        private const string PROJECT = "RunProject";
        private const double PROTON = 1.0073;
        private static readonly double[] s_masses = { 194.0804, 180.0634 };

        /// <summary>
        /// Start with both compounds ticked: each compound's protonated precursor gets the fragmentor
        /// of its ramp's highest abundance and its product ions the collision energy of theirs (every
        /// ramp point measured), in the grid rows and in the database; at the end the summary view
        /// lists the eight transitions and the tools come back.
        /// </summary>
        [Fact]
        public void StartOptimizesCheckedCompoundsIntoGridAndDatabase()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 0, 1);
                Run(h, form, "START_OPTIMIZATION", Resource.MSG_OPTZN_COMPLETE);

                DataTable fragmentorRamp = Table(h, "MSFragmentor");
                DataTable energyRamp = Table(h, "MSMSCollisionEnergy");
                DataTable products = Table(h, "MSMSResult");
                for (int i = 0; i < 2; i++)
                {
                    UltraGridRow precursor = Assert.Single(Children(Assert.Single(Children(grid.Rows[i]))));
                    Assert.Equal(s_masses[i] + PROTON, Number(precursor, "PrecursorIon"), 2);
                    string compoundID = grid.Rows[i].Cells["CompoundID"].Text;
                    DataRow best = fragmentorRamp.Select("CompoundID = '" + compoundID + "'", "Abundance DESC")[0];
                    Assert.Equal((double)best["Fragmentor"], Number(precursor, "Fragmentor"));
                    Assert.Equal(4, Children(precursor).Count);
                    foreach (UltraGridRow product in Children(precursor))
                    {
                        double mz = Number(product, "ProductIon");
                        string near = "CompoundID = '" + compoundID + "' AND ProductIon > " + Text(mz - 0.01) + " AND ProductIon < " + Text(mz + 0.01);
                        double energy = Number(product, "CollisionEnergy");
                        double top = (double)energyRamp.Select(near, "Abundance DESC")[0]["Abundance"];
                        Assert.Equal(top, (double)Assert.Single(energyRamp.Select(near + " AND CollisionEnergy = " + Text(energy)))["Abundance"]);
                        Assert.Equal(energy, (double)Assert.Single(products.Select(near))["CollisionEnergy"]);
                    }
                }
                Assert.DoesNotContain(energyRamp.Rows.Cast<DataRow>(), row => (double)row["Abundance"] == 0);
                UltraGrid summary = FormHarness.AllControls(form).OfType<UltraGrid>().First(control => control.Name == "ultraGridSummaryView");
                Assert.Equal(8, summary.Rows.Count);
                Assert.True(Item(form, "START_OPTIMIZATION").Enabled);
                Assert.False(Item(form, "STOP_OPTIMIZATION").Enabled);
            });
        }

        /// <summary>
        /// Stop pressed while the second compound runs (after the tools were locked and closing the
        /// window was refused): the run ends with the stopped message, the first compound keeps its
        /// results and the second has none.
        /// </summary>
        [Fact]
        public void StopDuringRunKeepsFinishedCompoundsResults()
        {
            RunOnProject(30, (h, form, grid) =>
            {
                Tick(grid, 0, 1);
                bool lockedWhileRunning = false;
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes") || FormHarness.ClickButton(d, "OK"), () =>
                {
                    FormHarness.Click(form, "START_OPTIMIZATION");
                    WaitFor(() => Children(grid.Rows[0]).Any(method => Children(method).Count > 0));
                    lockedWhileRunning = !Item(form, "START_OPTIMIZATION").Enabled;
                    form.Close();
                    FormHarness.Click(form, "STOP_OPTIMIZATION");
                    WaitFor(() => h.Answered.Any(text => text.Contains(Resource.MSG_OPTZN_STOP)));
                });

                Assert.True(lockedWhileRunning);
                Assert.False(form.IsDisposed);
                Assert.Contains(h.Answered, text => text.Contains(Resource.MSG_STOPRUN_BEFORE_CLOSE));
                Assert.DoesNotContain(h.Answered, text => text.Contains(Resource.MSG_OPTZN_COMPLETE));
                Assert.NotEmpty(Children(Children(grid.Rows[0])[0]));
                Assert.Empty(Children(Children(grid.Rows[1])[0]));
                Assert.Equal(new[] { grid.Rows[0].Cells["CompoundID"].Text },
                    Table(h, "MSResult").Rows.Cast<DataRow>().Select(row => (string)row["CompoundID"]).Distinct().ToArray());
            });
        }

        /// <summary>
        /// The ion breakdown profile of one ticked compound ramps its precursor's fragmentor and
        /// picks no product ions.
        /// </summary>
        [Fact]
        public void IonBreakdownProfileRampsOneCompoundsFragmentor()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 1);
                Run(h, form, "ION_BREAKDOWN_PROFILE", Resource.MSG_OPTZN_COMPLETE);

                Assert.Empty(Children(Children(grid.Rows[0])[0]));
                UltraGridRow precursor = Assert.Single(Children(Children(grid.Rows[1])[0]));
                Assert.Empty(Children(precursor));
                DataRow best = Table(h, "MSFragmentor").Select("", "Abundance DESC")[0];
                Assert.Equal(grid.Rows[1].Cells["CompoundID"].Text, best["CompoundID"]);
                Assert.Equal((double)best["Fragmentor"], Number(precursor, "Fragmentor"));
            });
        }

        /// <summary>
        /// At the end of a run the engine's report workbook, which lists the optimized transitions,
        /// is opened in the spreadsheet's print preview.
        /// </summary>
        [Fact]
        public void FinishedRunsReportIsShownInPrintPreview()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 0);
                Run(h, form, "START_OPTIMIZATION", Resource.MSG_OPTZN_COMPLETE);
                string report = Directory.GetFiles(h.Home, "MHOptimizer_Report.xlsx", SearchOption.AllDirectories).Single();
                Assert.Contains("MHOptimizer_Report.xlsx", Previews().Single().Text);
                NPOI.SS.UserModel.ISheet sheet;
                using (FileStream stream = File.OpenRead(report))
                {
                    sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                }
                NPOI.SS.UserModel.DataFormatter formatter = new NPOI.SS.UserModel.DataFormatter();
                List<string[]> lines = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(row => row != null)
                    .Select(row => row.Cells.Select(formatter.FormatCellValue).ToArray()).ToList();

                UltraGridRow precursor = Children(Children(grid.Rows[0])[0])[0];
                foreach (UltraGridRow product in Children(precursor))
                {
                    Assert.Contains(lines, line => line.Length > 9 && line[0] == "Caffeine" && line[5] == precursor.Cells["Fragmentor"].Text &&
                        line[7] == product.Cells["CollisionEnergy"].Text && line[9] == product.Cells["Abundance"].Text);
                }
            });
        }

        /// <summary>
        /// A compound with an entered transition is optimized on it: its precursor row gets the
        /// fragmentor and its product row the collision energy and abundance of their ramps' best,
        /// and no other ion row is added.
        /// </summary>
        [Fact]
        public void StartOptimizesEnteredTransitionInItsRows()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 0);
                Run(h, form, "START_OPTIMIZATION", Resource.MSG_OPTZN_COMPLETE);

                UltraGridRow precursor = Assert.Single(Children(Assert.Single(Children(grid.Rows[0]))));
                UltraGridRow product = Assert.Single(Children(precursor));
                Assert.Equal((double)Table(h, "MSFragmentor").Select("", "Abundance DESC")[0]["Fragmentor"], Number(precursor, "Fragmentor"));
                DataRow top = Table(h, "MSMSCollisionEnergy").Select("", "Abundance DESC")[0];
                Assert.Equal((double)top["CollisionEnergy"], Number(product, "CollisionEnergy"));
                Assert.Equal((double)top["Abundance"], Number(product, "Abundance"));
            }, 20.0);
        }

        /// <summary>
        /// With "Start from predicted value" and no CE range, the entered product's missing CE is
        /// predicted from the precursor (slope 20, intercept 0: 39), far from the transition's peak;
        /// its ramp goes on from there to the energy of the instrument's highest signal.
        /// </summary>
        [Fact]
        public void StartFromPredictedValueRampsAroundPredictedEnergy()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 0);
                Run(h, form, "START_OPTIMIZATION", Resource.MSG_OPTZN_COMPLETE);

                UltraGridRow precursor = Assert.Single(Children(Assert.Single(Children(grid.Rows[0]))));
                UltraGridRow product = Assert.Single(Children(precursor));
                AcquisitionSystem instrument = new AcquisitionSystem();
                double peak = Enumerable.Range(0, 131).OrderByDescending(energy => instrument.MeasureTransition("Positive",
                    Number(precursor, "PrecursorIon"), Number(precursor, "Fragmentor"), Number(product, "ProductIon"), energy, 0)).First();
                Assert.Equal(peak, Number(product, "CollisionEnergy"));
            }, DBNull.Value, false, "CEFrom", "", "CETo", "", "CEFormulaChecked", "True", "CESlope", "20", "CEIntercept", "0");
        }

        /// <summary>
        /// A compound with an entered transition on the first method and a method row without ions
        /// on a second one is optimized with both: the entered transition, and the ions found with the second.
        /// </summary>
        [Fact]
        public void StartOptimizesBareMethodRowBesideEnteredTransition()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                Tick(grid, 0);
                Run(h, form, "START_OPTIMIZATION", Resource.MSG_OPTZN_COMPLETE);

                List<UltraGridRow> methods = Children(grid.Rows[0]);
                Assert.Equal(2, methods.Count);
                Assert.Single(Children(Assert.Single(Children(methods[0]))));
                Assert.Equal(4, Children(Assert.Single(Children(methods[1]))).Count);
            }, 20.0, true);
        }

        /// <summary>
        /// Start with no compound ticked shows its message and starts nothing.
        /// </summary>
        [Fact]
        public void StartWithoutTickedCompoundShowsMessageAndStartsNothing()
        {
            RunOnProject(1, (h, form, grid) =>
            {
                h.AnswerDialogs(form, d => false, () => FormHarness.Click(form, "START_OPTIMIZATION"));

                Assert.Equal(new[] { Resource.MSG_TITLE_OPTIMATOR + ": " + Resource.MSG_OPTZN_NOCOMP_SELECTED }, h.Answered.ToArray());
                Assert.True(Item(form, "START_OPTIMIZATION").Enabled);
                Assert.Empty(Table(h, "MSResult").Rows);
            });
        }

        #region Helpers

        /// <summary>
        /// Saves the project (dwell time in ms, the first compound's entered transition, second method
        /// and setting pairs as in SaveProject) on a temporary home, starts the form on it, runs the
        /// steps and closes the form without saving.
        /// </summary>
        private static void RunOnProject(int dwellTime, Action<FormHarness, OptimatorUI, UltraGrid> steps, object enteredEnergy = null, bool secondMethod = false, params string[] settings)
        {
            using (FormHarness h = new FormHarness())
            {
                SaveProject(h.DatabasePath, dwellTime, enteredEnergy, secondMethod, settings);
                OptimatorUI.OptimatorProject = PROJECT;
                try
                {
                    FormHarness.RunOnUiThread(() =>
                    {
                        OptimatorUI form = FormHarness.StartForm();
                        try
                        {
                            UltraGrid grid = FormHarness.AllControls(form).OfType<UltraGrid>().First(control => control.Name == "ultraGrid");
                            Assert.Equal(2, grid.Rows.Count);
                            steps(h, form, grid);
                        }
                        finally
                        {
                            ClosePreviews();
                            h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "No"), () => form.Close());
                        }
                    });
                }
                finally
                {
                    OptimatorUI.OptimatorProject = null;
                }
            }
        }

        /// <summary>
        /// The project with the shipped positive method and two compounds, saved through the data
        /// classes as the form saves them; ramps kept short. With an entered energy (a value or
        /// DBNull) the first compound has the transition of its protonated precursor to its water
        /// loss; with secondMethod a copy of the method is the project's second one, and the first
        /// compound has a row of it without ions; the settings are project value pairs that replace the defaults.
        /// </summary>
        private static void SaveProject(string databasePath, int dwellTime, object enteredEnergy, bool secondMethod, string[] settings)
        {
            IOptVoyagerAdapter adapter = new OptVoyagerAdapter(new AcquisitionSystem());
            ITallalorDataSourceManager manager = new TallalorDataSourceManager();
            manager.SetDatabasePath(databasePath);
            ITallalorFilterClause none = new TallalorFilterClause();
            none.AddFilter("ProjectMethodID", OperatorType.Equal, "''", ClauseCombinationOperator.NONE);
            MultipleMethodInfo methods = new MultipleMethodInfo(ref adapter, ref manager);
            Assert.True(methods.LoadMethodTable(none, PROJECT));
            DataRowView method = methods.AddNewRecord(AcquisitionSystem.MethodHome + "Optimizer_Positive.m");
            string methodList = method["ProjectMethodID"].ToString();
            DataRowView second = null;
            if (secondMethod)
            {
                Directory.CreateDirectory(AcquisitionSystem.MethodHome + "Second.m");
                File.Copy(AcquisitionSystem.MethodHome + @"Optimizer_Positive.m\AcqMethod.xml", AcquisitionSystem.MethodHome + @"Second.m\AcqMethod.xml");
                second = methods.AddNewRecord(AcquisitionSystem.MethodHome + "Second.m");
                methodList += "," + second["ProjectMethodID"];
            }
            Assert.True(methods.Save());

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref manager);
            Assert.True(compounds.LoadCompounds(none));
            DataTable compoundTable = compounds.DataView.Table;
            DataTable resultTable = compoundTable.ChildRelations[0].ChildTable;
            string[] names = { "Caffeine", "Glucose" };
            for (int i = 0; i < 2; i++)
            {
                compoundTable.Rows.Add(FormHarness.Row(compoundTable, "CompoundID", "c" + i, "CompoundName", names[i], "NominalMass", s_masses[i],
                    "ProjectName", PROJECT, "VialNumber", "Vial 1"));
                resultTable.Rows.Add(FormHarness.Row(resultTable, "CompoundID", "c" + i, "ProjectMethodID", method["ProjectMethodID"],
                    "MethodName", method["MethodName"], "Polarity", method["Polarity"], "IonSource", method["IonSource"]));
            }
            if (second != null)
            {
                resultTable.Rows.Add(FormHarness.Row(resultTable, "CompoundID", "c0", "ProjectMethodID", second["ProjectMethodID"],
                    "MethodName", second["MethodName"], "Polarity", second["Polarity"], "IonSource", second["IonSource"]));
            }
            if (enteredEnergy != null)
            {
                DataTable precursors = resultTable.ChildRelations[0].ChildTable;
                DataTable products = precursors.ChildRelations[0].ChildTable;
                double mz = Math.Round(s_masses[0] + PROTON, 4);
                precursors.Rows.Add(FormHarness.Row(precursors, "CompoundID", "c0", "ProjectMethodID", method["ProjectMethodID"], "PrecursorIon", mz, "Fragmentor", 110.0));
                products.Rows.Add(FormHarness.Row(products, "CompoundID", "c0", "ProjectMethodID", method["ProjectMethodID"], "PrecursorIon", mz,
                    "ProductIon", Math.Round(mz - 18.0106, 4), "CollisionEnergy", enteredEnergy));
            }
            Assert.True(compounds.Save());

            AdductInfo.AdductRecord protonated = new AdductInfo.AdductRecord();
            Assert.True(new AdductInfo().GetRecord("+H", IonPolarity.Positive, ref protonated));
            ProjectInfo project = new ProjectInfo();
            Assert.True(project.NewProject(PROJECT));
            string[] values = { "ProjectType", "None", "CompoundList", "c0,c1", "MethodList", methodList,
                "AdductList", protonated.adductID, "FragmentorFrom", "100", "FragmentorTo", "140", "CEFrom", "10", "CETo", "30",
                "OptDwellTime", dwellTime.ToString(), "FixedCellAcceleratorVoltage", "4", "MinLowMass", "20", "MinLowMassInPercentage", "10" };
            values = values.Concat(settings).ToArray();
            for (int i = 0; i < values.Length; i += 2)
            {
                Assert.True(project.SetValue(values[i], values[i + 1]));
            }
            Assert.True(project.Save());
        }

        /// <summary>Ticks the compounds' check boxes.</summary>
        private static void Tick(UltraGrid grid, params int[] rows)
        {
            foreach (int row in rows)
            {
                grid.Rows[row].Cells["RowSelector"].Value = true;
            }
        }

        /// <summary>
        /// Clicks the tool, answers Yes/OK and waits for the run's last message and its report preview (left open).
        /// </summary>
        private static void Run(FormHarness h, Form form, string tool, string lastMessage)
        {
            h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes") || FormHarness.ClickButton(d, "OK"), () =>
            {
                FormHarness.Click(form, tool);
                WaitFor(() => h.Answered.Any(text => text.Contains(lastMessage) || text.Contains(Resource.MSG_OPTZN_ERROR)));
            });
            Assert.DoesNotContain(h.Answered, text => text.Contains(Resource.MSG_OPTZN_ERROR));
            WaitFor(() => Previews().Count > 0);
        }

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < 60, "timed out");
                FormHarness.Pump();
            }
        }

        private static List<UltraGridRow> Children(UltraGridRow row)
        {
            return row.ChildBands[0].Rows.Cast<UltraGridRow>().ToList();
        }

        private static double Number(UltraGridRow row, string column)
        {
            return double.Parse(row.Cells[column].Text, CultureInfo.CurrentCulture);
        }

        private static string Text(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static ToolStripItem Item(Form form, string name)
        {
            return FormHarness.AllControls(form).OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>()).First(item => item.Name == name);
        }

        /// <summary>A table of the project database as saved.</summary>
        private static DataTable Table(FormHarness h, string name)
        {
            DataSet data = new DataSet();
            data.ReadXml(Path.Combine(h.DatabasePath, name + ".xml"));
            return data.Tables[0];
        }

        /// <summary>The open print preview windows of the spreadsheet stand-in.</summary>
        private static List<Form> Previews()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Text.Contains("MHOptimizer_Report")).ToList();
        }

        /// <summary>Closes the report previews the finished runs opened.</summary>
        private static void ClosePreviews()
        {
            foreach (Form preview in Previews())
            {
                preview.BeginInvoke((Action)preview.Close);
            }
            WaitFor(() => Previews().Count == 0);
        }

        #endregion
    }
}

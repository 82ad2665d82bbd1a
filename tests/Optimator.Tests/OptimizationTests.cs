using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Instrument;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// Optimization runs from the running form: a saved project with two compounds and the shipped
    /// positive method is opened, its compounds ticked, and Start, Stop or the ion breakdown
    /// profile pressed and confirmed as a user would.
    /// </summary>
    public class OptimizationTests
    {
        private const string PROJECT = "RunProject";

        [Fact]
        public void Explore()
        {
            using (FormHarness h = new FormHarness())
            {
                SeedProject(h.DatabasePath);
                OptimatorUI.OptimatorProject = PROJECT;
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        UltraGrid grid = (UltraGrid)FormHarness.AllControls(form).First(c => c.Name == "ultraGrid");
                        Console.WriteLine("rows " + grid.Rows.Count);
                        foreach (UltraGridRow row in grid.Rows)
                        {
                            row.Cells["RowSelector"].Value = true;
                        }
                        h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () =>
                        {
                            FormHarness.Click(form, "START_OPTIMIZATION");
                            Stopwatch watch = Stopwatch.StartNew();
                            while (watch.Elapsed.TotalSeconds < 60 && Status(form) == "Running")
                            {
                                FormHarness.Pump();
                            }
                        });
                        Console.WriteLine("status " + Status(form));
                        foreach (string a in h.Answered) Console.WriteLine("dialog " + a);
                    }
                    finally
                    {
                        form.Close();
                    }
                });
            }
        }

        private static string Status(Form form)
        {
            UltraStatusBar statusBar = FormHarness.AllControls(form).OfType<UltraStatusBar>().First();
            return statusBar.Panels["OptStatus"].Text;
        }

        /// <summary>
        /// Saves the project with its method and two compounds through the data classes, as the form saves them.
        /// </summary>
        private static void SeedProject(string databasePath)
        {
            IOptVoyagerAdapter adapter = new OptVoyagerAdapter(new AcquisitionSystem());
            ITallalorDataSourceManager manager = new TallalorDataSourceManager();
            manager.SetDatabasePath(databasePath);
            TallalorFilterClause filter = new TallalorFilterClause();
            filter.AddFilter("ProjectMethodID", OperatorType.Equal, "''", ClauseCombinationOperator.NONE);
            MultipleMethodInfo methods = new MultipleMethodInfo(ref adapter, ref manager);
            Assert.True(methods.LoadMethodTable(filter, PROJECT));
            DataRowView method = methods.AddNewRecord(AcquisitionSystem.MethodHome + "Optimizer_Positive.m");
            string methodId = method["ProjectMethodID"].ToString();
            Assert.True(methods.Save());

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref manager);
            ITallalorFilterClause none = new TallalorFilterClause();
            none.AddFilter("CompoundID", OperatorType.IS_IN, "('')", ClauseCombinationOperator.NONE);
            Assert.True(compounds.LoadCompounds(none));
            DataTable compoundTable = compounds.DataView.Table;
            DataTable resultTable = compoundTable.ChildRelations[0].ChildTable;
            string[,] seeds = { { "c1", "Caffeine", "C8H10N4O2", "194.0804" }, { "c2", "Glucose", "C6H12O6", "180.0634" } };
            for (int i = 0; i < 2; i++)
            {
                compoundTable.Rows.Add(Row(compoundTable, "CompoundID", seeds[i, 0], "CompoundName", seeds[i, 1], "Formula", seeds[i, 2],
                    "NominalMass", double.Parse(seeds[i, 3], System.Globalization.CultureInfo.InvariantCulture), "ProjectName", PROJECT, "VialNumber", "1"));
                resultTable.Rows.Add(Row(resultTable, "CompoundID", seeds[i, 0], "ProjectMethodID", methodId, "MethodName", method["MethodName"],
                    "Polarity", method["Polarity"], "IonSource", method["IonSource"]));
            }
            Assert.True(compounds.Save());

            ProjectInfo project = new ProjectInfo();
            Assert.True(project.NewProject(PROJECT));
            project.SetValue("ProjectType", "None");
            project.SetValue("CompoundList", "c1,c2");
            project.SetValue("MethodList", methodId);
            project.SetValue("AdductList", "+H");
            project.SetValue("FragmentorFrom", "100");
            project.SetValue("FragmentorTo", "140");
            project.SetValue("CEFrom", "10");
            project.SetValue("CETo", "30");
            project.SetValue("CEStep", "10");
            project.SetValue("OptDwellTime", "1");
            Assert.True(project.Save());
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
    }
}

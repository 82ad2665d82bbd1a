using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Optimator.Tests
{
    public class ProjectJobsTests
    {
        [Fact]
        public void Explore()
        {
            using (FormHarness h = new FormHarness())
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    UltraGrid grid = FormHarness.AllControls(form).OfType<UltraGrid>().First(g => g.Name == "ultraGrid");
                    grid.Focus();
                    form.ActiveControl = grid;
                    Console.WriteLine("active " + form.ActiveControl?.Name);
                    FormHarness.Click(form, "ADD_ROW");
                    Console.WriteLine("rows " + grid.Rows.Count);
                    grid.Rows[0].Cells["CompoundName"].Value = "Caffeine";
                    grid.Rows[0].Cells["Formula"].Value = "C8H10N4O2";
                    grid.UpdateData();
                    h.AnswerDialogs(form, d =>
                    {
                        Console.WriteLine("dialog " + d.Text + " " + FormHarness.MessageOf(d));
                        TextBox t = FormHarness.AllControls(d).OfType<TextBox>().FirstOrDefault(x => x.Name == "txtProjectName");
                        if (t != null) { t.Text = "Alpha"; return FormHarness.ClickButton(d, "Save"); }
                        return false;
                    }, () => FormHarness.Click(form, "SAVEAS_PROJECT"));
                    foreach (string a in h.Answered) Console.WriteLine("answered " + a);
                    foreach (string f in Directory.GetFiles(h.DatabasePath)) Console.WriteLine(f + " " + new FileInfo(f).Length);
                    Console.WriteLine(File.ReadAllText(Path.Combine(h.CustomerHome, "Configuration", "Optimizer", "OptConfig.xml")));
                    form.Close();
                });
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The methods table, the setup tabs, the cycle times and fill/clear, driven through the running
    /// form on a temporary home with method folders the test makes; values are saved to a project and
    /// read back after a new start.
    /// </summary>
    public class SetupTabsTests
    {
        /// <summary>
        /// The optimizer setup values typed into the tab reach the project and come back on the next start.
        /// </summary>
        [Fact]
        public void OptimizerSetupValuesAreSavedAndReopened()
        {
            using (FormHarness h = new FormHarness())
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    Type(form, "txtFragCoarseFrom", "90");
                    Type(form, "txtFragCoarseTo", "190");
                    Type(form, "txtCECoarseFrom", "4");
                    Type(form, "txtCECoarseTo", "44");
                    SaveAs(h, form, "SetupP");
                    form.Close();

                    form = FormHarness.StartForm();
                    try
                    {
                        Assert.Equal("90|190|4|44", string.Join("|", new[] { "txtFragCoarseFrom", "txtFragCoarseTo", "txtCECoarseFrom", "txtCECoarseTo" }.Select(n => Control<TextBox>(form, n).Text)));
                    }
                    finally
                    {
                        form.Close();
                    }
                });
                Console.WriteLine(string.Join("\n", h.Answered));
            }
        }

        #region Helpers

        /// <summary>A control of the form by its field name.</summary>
        private static T Control<T>(OptimatorUI form, string name)
        {
            return (T)typeof(OptimatorUI).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Types the text into a text box of the form and leaves it.</summary>
        private static void Type(OptimatorUI form, string name, string text)
        {
            TextBox box = Control<TextBox>(form, name);
            box.Focus();
            box.Text = text;
            form.SelectNextControl(box, true, true, true, true);
            FormHarness.Pump();
        }

        /// <summary>Saves the open project under a new name through the Save As dialog.</summary>
        private static void SaveAs(FormHarness h, OptimatorUI form, string name)
        {
            h.AnswerDialogs(form, dialog =>
            {
                if (!(dialog is ProjectDialog))
                {
                    return false;
                }
                AllText(dialog, "txtProjectName", name);
                return FormHarness.ClickButton(dialog, "OK");
            }, () => FormHarness.Click(form, "SAVEAS_PROJECT"));
        }

        private static void AllText(Form dialog, string name, string text)
        {
            FormHarness.AllControls(dialog).First(c => c.Name == name).Text = text;
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The project jobs of the File menu and the toolbar (new, open, save, save as, delete, save compounds)
    /// on the running form, with ProjectDialog and the message boxes answered as a user would; results are
    /// read back from the database folder, OptConfig.xml and the form.
    /// </summary>
    public class ProjectJobsTests
    {
        #region Tests

        /// <summary>
        /// Save As of the default project writes the project, its compound and the configuration entry, and
        /// opens the new project; saving it again under an existing name replaces that project, after asking,
        /// also when it is a peptide project, which the list does not show.
        /// </summary>
        [Fact]
        public void SaveAsWritesProjectAndOpensIt()
        {
            Run((h, form) =>
            {
                AddCompoundWithResults(h, form);
                SaveAs(h, form, "Alpha");
                Assert.Equal("Alpha", ProjectShown(form));
                Assert.Equal(new[] { "Caffeine" }, CompoundsOf(h, "Alpha"));
                Assert.Equal("Alpha", LastSavedProject(h));

                SaveAs(h, form, "Beta");
                SaveAs(h, form, "alpha");
                Assert.Contains(h.Answered, text => text.Contains("A project with this name already exists."));
                Assert.Equal("alpha", ProjectShown(form));
                Assert.Equal(new[] { "Beta", "alpha" }, Names(Table(h, "Project"), "ProjectName"));
                Assert.Equal(new[] { "Caffeine" }, CompoundsOf(h, "alpha"));
                DataTable methods = Table(h, "Method");
                Assert.Equal(new[] { "Beta", "alpha" }, Names(methods, "ProjectName"));
                Assert.Equal(2, Names(methods, "ProjectMethodID").Distinct().Count());
                Assert.Equal(Names(methods, "ProjectMethodID"), Names(Table(h, "MSMSResult"), "ProjectMethodID"));

                ProjectInfo peptide = new ProjectInfo();
                Assert.True(peptide.NewProject("Gamma") && peptide.SetValue("ProjectType", "Peptide") && peptide.Save());
                SaveAs(h, form, "gamma");
                Assert.Equal(2, h.Answered.Count(text => text.Contains("A project with this name already exists.")));
            });
        }

        /// <summary>
        /// A compound typed into a new project under a name the database already holds takes the saved
        /// ID on Save As, and its method, precursor and product rows go with it; imported from a method under
        /// that name, it takes the stored formula and mass, which the save keeps.
        /// </summary>
        [Fact]
        public void SaveAsKeepsTransitionsOfCompoundNameAlreadySaved()
        {
            Run((h, form) =>
            {
                AddCompoundWithResults(h, form);
                SaveAs(h, form, "Alpha");
                FormHarness.Click(form, "NEW_PROJECT");
                AddCompoundWithResults(h, form);
                SaveAs(h, form, "Beta");

                DataRow compound = Assert.Single(Table(h, "Compound").Rows.Cast<DataRow>());
                string id = compound["CompoundID"].ToString();
                Assert.Equal(new[] { id, id }, Names(Table(h, "MSMSResult"), "CompoundID"));
                Assert.Equal(Names(Table(h, "Method"), "ProjectMethodID"), Names(Table(h, "MSMSResult"), "ProjectMethodID"));

                string stored = compound["Formula"] + "|" + compound["NominalMass"];
                FormHarness.Click(form, "NEW_PROJECT");
                h.AnswerDialogs(form, PickShippedMethod, () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                Assert.Equal("C8H10N4O2", Grid(form).Rows[0].Cells["Formula"].Text);
                SaveAs(h, form, "Gamma");
                compound = Assert.Single(Table(h, "Compound").Rows.Cast<DataRow>());
                Assert.Equal(stored, compound["Formula"] + "|" + compound["NominalMass"]);
                Assert.Equal(new[] { id, id, id }, Names(Table(h, "MSMSResult"), "CompoundID"));
            });
        }

        /// <summary>
        /// An empty name, a name the pattern refuses and "DefaultProject" leave Save disabled; cancelling
        /// the dialog writes nothing.
        /// </summary>
        [Fact]
        public void SaveAsRefusesEmptyOrInvalidName()
        {
            Run((h, form) =>
            {
                AddCompound(form, "Caffeine", "C8H10N4O2");
                string before = File.ReadAllText(Path.Combine(h.DatabasePath, "Project.xml"));
                bool[] saveEnabled = null;
                h.AnswerDialogs(form, dialog =>
                {
                    saveEnabled = new[] { "", "a/b", "Default?", "defaultproject" }.Select(name => TypeName(dialog, name)).ToArray();
                    return FormHarness.ClickButton(dialog, "Cancel");
                }, () => FormHarness.Click(form, "SAVEAS_PROJECT"));

                Assert.Equal(new[] { false, false, false, false }, saveEnabled);
                Assert.Equal(before, File.ReadAllText(Path.Combine(h.DatabasePath, "Project.xml")));
                Assert.Equal("DefaultProject", ProjectShown(form));
                Assert.Equal("", LastSavedProject(h));
            });
        }

        /// <summary>
        /// Open lists the saved projects; the chosen one fills the grid (all four levels), the methods and the
        /// setup tabs, and OptConfig.xml names it as the last saved project, which the next start opens.
        /// </summary>
        [Fact]
        public void OpenFillsGridAndTabsAndRemembersProject()
        {
            Run((h, form) =>
            {
                AddCompoundWithResults(h, form);
                SelectTab(form, "PrecursorIonSelTab");
                Control<TextBox>(form, "txtChargeState").Text = "2";
                Control<Button>(form, "btnAddChargeState").PerformClick();
                Control<CheckedListBox>(form, "chklstPositiveIons").SetItemChecked(0, false);
                SelectTab(form, "ProductIonSelTab");
                Control<TextBox>(form, "txtLowMass").Text = "60";
                Control<RadioButton>(form, "rdoExcludeProdIon").Checked = true;
                Control<CheckBox>(form, "ckProductIonMZVals").Checked = true;
                Control<TextBox>(form, "txtProductIonMZVals").Text = "100.5";
                SaveAs(h, form, "Alpha");
                FormHarness.Click(form, "NEW_PROJECT");
                Assert.Equal(0, Grid(form).Rows.Count);
                LastSavedProject(h, "");

                string[] listed = null;
                h.AnswerDialogs(form, dialog =>
                {
                    ListBox list = Control<ListBox>(dialog, "lstProjectList");
                    listed = list.Items.Cast<string>().ToArray();
                    list.SelectedItem = "Alpha";
                    return FormHarness.ClickButton(dialog, "Open");
                }, () => FormHarness.Click(form, "LOAD_PROJECT"));

                Assert.Equal(new[] { "Alpha" }, listed);
                Assert.Equal("Alpha", ProjectShown(form));
                UltraGridRow compound = Grid(form).Rows.Cast<UltraGridRow>().Single();
                UltraGridRow precursor = compound.ChildBands[0].Rows.Cast<UltraGridRow>().Single().ChildBands[0].Rows.Cast<UltraGridRow>().Single();
                Assert.Equal("Caffeine 195.09 120 138.07 24", string.Join(" ", compound.Cells["CompoundName"].Text, precursor.Cells["PrecursorIon"].Text,
                    precursor.Cells["Fragmentor"].Text, precursor.ChildBands[0].Rows[0].Cells["ProductIon"].Text, precursor.ChildBands[0].Rows[0].Cells["CollisionEnergy"].Text));
                Assert.Equal(1, Control<UltraGrid>(form, "ultraGridMultipleMethod").Rows.Count);
                Assert.Equal("60", Control<TextBox>(form, "txtLowMass").Text);
                Assert.Equal(new object[] { "1", "2" }, Control<CheckedListBox>(form, "chklstChargeState").Items.Cast<object>().ToArray());
                Assert.False(Control<CheckedListBox>(form, "chklstPositiveIons").GetItemChecked(0));
                Assert.Equal("100.5", Control<TextBox>(form, "txtProductIonMZVals").Text);
                Assert.Equal("Alpha", LastSavedProject(h));

                OptimatorUI next = FormHarness.StartForm();
                Assert.Equal("Alpha", ProjectShown(next));
                h.AnswerDialogs(next, dialog => FormHarness.ClickButton(dialog, "No"), () => next.Close());
            });
        }

        /// <summary>
        /// Save of the default project goes to Save As; Save of the named project writes the edited setup
        /// value and a new compound; an invalid setup value shows its message and writes nothing.
        /// </summary>
        [Fact]
        public void SaveWritesChangesAndRefusesInvalidSetupValue()
        {
            Run((h, form) =>
            {
                AddCompound(form, "Caffeine", "C8H10N4O2");
                h.AnswerDialogs(form, dialog => TypeName(dialog, "Alpha") && Later(dialog, "Save"), () => FormHarness.Click(form, "SAVE_PROJECT"));
                Assert.Equal("Alpha", ProjectShown(form));
                AddCompound(form, "Aspirin", "C9H8O4");
                SelectTab(form, "ProductIonSelTab");
                Control<TextBox>(form, "txtLowMass").Text = "70";
                h.AnswerDialogs(form, dialog => false, () => FormHarness.Click(form, "SAVE_PROJECT"));
                Assert.Equal("70", ProjectValue(h, "Alpha", "MinLowMass"));
                Assert.Equal(new[] { "Aspirin", "Caffeine" }, CompoundsOf(h, "Alpha"));

                string before = File.ReadAllText(Path.Combine(h.DatabasePath, "Project.xml"));
                Control<TextBox>(form, "txtLowMass").Text = "x!";
                h.AnswerDialogs(form, dialog => false, () => FormHarness.Click(form, "SAVE_PROJECT"));
                Assert.Contains(h.Answered, text => text.Contains("The Product Ion Selection tab has missing or invalid values."));
                Assert.Equal(before, File.ReadAllText(Path.Combine(h.DatabasePath, "Project.xml")));
            });
        }

        /// <summary>
        /// New with unsaved changes: Cancel keeps them, Yes saves the named project first, No drops them;
        /// the default project is then shown empty.
        /// </summary>
        [Fact]
        public void NewAsksToSaveChangesThenShowsDefaultProject()
        {
            Run((h, form) =>
            {
                AddCompound(form, "Caffeine", "C8H10N4O2");
                SaveAs(h, form, "Alpha");
                AddCompound(form, "Aspirin", "C9H8O4");

                h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "Cancel"), () => FormHarness.Click(form, "NEW_PROJECT"));
                Assert.Equal("Alpha", ProjectShown(form));
                Assert.Equal(2, Grid(form).Rows.Count);

                h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "Yes"), () => FormHarness.Click(form, "NEW_PROJECT"));
                Assert.Equal("DefaultProject", ProjectShown(form));
                Assert.Equal(0, Grid(form).Rows.Count);
                Assert.Equal(new[] { "Aspirin", "Caffeine" }, CompoundsOf(h, "Alpha"));

                AddCompound(form, "Glucose", "C6H12O6");
                h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "No"), () => FormHarness.Click(form, "NEW_PROJECT"));
                Assert.Equal(0, Grid(form).Rows.Count);
                Assert.Equal(new[] { "Alpha" }, Names(Table(h, "Project"), "ProjectName"));
                Assert.Equal(3, h.Answered.Count(text => text.Contains("Do you want to save it?")));
            });
        }

        /// <summary>
        /// Two precursor rows added under a saved method (both still without a value) are unsaved
        /// changes: New asks to save them.
        /// </summary>
        [Fact]
        public void NewAsksToSaveNewPrecursorRows()
        {
            Run((h, form) =>
            {
                AddCompoundWithResults(h, form);
                SaveAs(h, form, "Alpha");
                UltraGridRow method = Grid(form).Rows[0].ChildBands[0].Rows[0];
                AddChild(form, method);
                AddChild(form, method);
                h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "Cancel"), () => FormHarness.Click(form, "NEW_PROJECT"));
                Assert.Contains(h.Answered, text => text.Contains("Do you want to save it?"));
            });
        }

        /// <summary>
        /// Delete removes the chosen projects with their compound links, methods, results and configuration
        /// entries, and leaves the other project that holds the same compound; the open project was among
        /// them, so the default project is shown.
        /// </summary>
        [Fact]
        public void DeleteRemovesChosenProjectsAndOpensDefault()
        {
            Run((h, form) =>
            {
                AddCompoundWithResults(h, form);
                SaveAs(h, form, "Alpha");
                SaveAs(h, form, "Beta");
                SaveAs(h, form, "Gamma");

                h.AnswerDialogs(form, dialog =>
                {
                    ListBox list = Control<ListBox>(dialog, "lstProjectList");
                    if (list == null)
                    {
                        return FormHarness.ClickButton(dialog, "Yes");
                    }
                    list.SetSelected(list.Items.IndexOf("Alpha"), true);
                    list.SetSelected(list.Items.IndexOf("Gamma"), true);
                    return Later(dialog, "Delete");
                }, () => FormHarness.Click(form, "DELETE_PROJECT"));

                Assert.Equal(new[] { "Beta" }, Names(Table(h, "Project"), "ProjectName"));
                Assert.Equal(new[] { "Beta" }, Names(Table(h, "ProjectCompound"), "ProjectName"));
                DataTable methods = Table(h, "Method");
                Assert.Equal(new[] { "Beta" }, Names(methods, "ProjectName"));
                foreach (string results in new[] { "CompoundResult", "MSResult", "MSMSResult" })
                {
                    Assert.Equal(Names(methods, "ProjectMethodID"), Names(Table(h, results), "ProjectMethodID"));
                }
                Assert.DoesNotContain("<Name>Gamma</Name>", File.ReadAllText(ConfigPath(h)));
                Assert.Equal("DefaultProject", ProjectShown(form));
            });
        }

        /// <summary>
        /// Save Compounds writes the compound table and the methods of the open project but not its edited
        /// settings.
        /// </summary>
        [Fact]
        public void SaveCompoundsWritesCompoundsOnly()
        {
            Run((h, form) =>
            {
                AddCompound(form, "Caffeine", "C8H10N4O2");
                SaveAs(h, form, "Alpha");
                AddCompound(form, "Aspirin", "C9H8O4");
                AddMethod(h, form);
                SelectTab(form, "ProductIonSelTab");
                Control<TextBox>(form, "txtLowMass").Text = "70";

                h.AnswerDialogs(form, dialog => false, () => FormHarness.Click(form, "SAVE_COMPOUNDS"));

                Assert.Equal(new[] { "Aspirin", "Caffeine" }, CompoundsOf(h, "Alpha"));
                Assert.Equal(new[] { "Alpha" }, Names(Table(h, "Method"), "ProjectName"));
                Assert.Equal("50", ProjectValue(h, "Alpha", "MinLowMass"));
            });
        }

        #endregion

        #region Helpers

        /// <summary>Starts the form on a temporary home, runs the steps and closes it without saving.</summary>
        private static void Run(Action<FormHarness, OptimatorUI> steps)
        {
            using (FormHarness h = new FormHarness())
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        steps(h, form);
                    }
                    finally
                    {
                        h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "No"), () => form.Close());
                    }
                });
            }
        }

        /// <summary>Adds a compound on the Compound tab through Edit > Add Row and types its cells.</summary>
        private static void AddCompound(OptimatorUI form, string name, string formula)
        {
            SelectTab(form, "CompoundTab");
            UltraGrid grid = Grid(form);
            grid.Focus();
            grid.ActiveCell = null;
            grid.Selected.Rows.Clear();
            FormHarness.Click(form, "ADD_ROW");
            UltraGridRow row = grid.Rows[grid.Rows.Count - 1];
            TypeCell(grid, row.Cells["CompoundName"], name);
            TypeCell(grid, row.Cells["Formula"], formula);
            TypeCell(grid, row.Cells["VialNumber"], "1");
        }

        /// <summary>Adds the shipped acquisition method through the context-menu item Add New Method.</summary>
        private static void AddMethod(FormHarness h, OptimatorUI form)
        {
            var items = (Dictionary<string, ToolStripMenuItem>)typeof(OptimatorUI)
                .GetField("m_mapContextMenuItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            h.AnswerDialogs(form, PickShippedMethod, () => items["ADD_NEW_METHOD"].PerformClick());
        }

        /// <summary>Picks the shipped acquisition method in the method selection dialog.</summary>
        private static bool PickShippedMethod(Form dialog)
        {
            Control<TextBox>(dialog, "textBoxFileName").Text = "Optimizer_Positive.m";
            return FormHarness.ClickButton(dialog, "OK");
        }

        /// <summary>Adds a row below the parent row through Edit > Add Child Row.</summary>
        private static UltraGridRow AddChild(OptimatorUI form, UltraGridRow parent)
        {
            UltraGrid grid = Grid(form);
            grid.PerformAction(UltraGridAction.ExitEditMode);
            grid.Focus();
            grid.ActiveCell = parent.Cells[parent.Band.GetFirstVisibleCol(null, false).Key];
            FormHarness.Click(form, "ADD_CHILDROW");
            return parent.ChildBands[0].Rows[parent.ChildBands[0].Rows.Count - 1];
        }

        /// <summary>Brings the tab of that key to the front, as a click on it does.</summary>
        private static void SelectTab(OptimatorUI form, string key)
        {
            FormHarness.AllControls(form).OfType<UltraTabControl>().First().Tabs[key].Selected = true;
            FormHarness.Pump();
        }

        /// <summary>
        /// Adds a compound with the shipped method, a precursor ion and a product ion, as a user types them.
        /// </summary>
        private static void AddCompoundWithResults(FormHarness h, OptimatorUI form)
        {
            AddCompound(form, "Caffeine", "C8H10N4O2");
            AddMethod(h, form);
            SelectTab(form, "CompoundTab");
            UltraGrid grid = Grid(form);
            UltraGridRow precursor = AddChild(form, AddChild(form, grid.Rows[0]));
            TypeCell(grid, precursor.Cells["PrecursorIon"], "195.09");
            TypeCell(grid, precursor.Cells["Fragmentor"], "120");
            UltraGridRow product = AddChild(form, precursor);
            TypeCell(grid, product.Cells["ProductIon"], "138.07");
            TypeCell(grid, product.Cells["CollisionEnergy"], "24");
        }

        /// <summary>Types a value into a cell the way the keyboard does.</summary>
        private static void TypeCell(UltraGrid grid, UltraGridCell cell, string text)
        {
            grid.ActiveCell = cell;
            grid.PerformAction(UltraGridAction.EnterEditMode);
            cell.EditorResolved.SelectedText = text;
            grid.PerformAction(UltraGridAction.ExitEditMode);
        }

        /// <summary>Save As under that name, replacing a project of that name if asked.</summary>
        private static void SaveAs(FormHarness h, OptimatorUI form, string name)
        {
            h.AnswerDialogs(form, dialog => dialog is ProjectDialog ? TypeName(dialog, name) && Later(dialog, "Save")
                : FormHarness.ClickButton(dialog, "Yes"), () => FormHarness.Click(form, "SAVEAS_PROJECT"));
        }

        /// <summary>
        /// Clicks the button once the answering timer has returned, so that a message box the click opens
        /// is answered too.
        /// </summary>
        private static bool Later(Form dialog, string button)
        {
            dialog.BeginInvoke((Action)(() => FormHarness.ClickButton(dialog, button)));
            return true;
        }

        /// <summary>Types the name into ProjectDialog; true when Save is then enabled.</summary>
        private static bool TypeName(Form dialog, string name)
        {
            Control<TextBox>(dialog, "txtProjectName").Text = name;
            return Control<Button>(dialog, "btnOK").Enabled;
        }

        private static T Control<T>(Control parent, string name) where T : Control
        {
            return FormHarness.AllControls(parent).OfType<T>().FirstOrDefault(c => c.Name == name);
        }

        private static UltraGrid Grid(OptimatorUI form)
        {
            return Control<UltraGrid>(form, "ultraGrid");
        }

        /// <summary>The project name the status bar shows.</summary>
        private static string ProjectShown(OptimatorUI form)
        {
            string text = FormHarness.AllControls(form).OfType<UltraStatusBar>().First().Panels["ProjectName"].Text;
            return text.Substring(text.IndexOf(':') + 1).Trim();
        }

        /// <summary>A table of the database folder as written.</summary>
        private static DataTable Table(FormHarness h, string table)
        {
            DataSet data = new DataSet();
            data.ReadXml(Path.Combine(h.DatabasePath, table + ".xml"));
            return data.Tables[table];
        }

        private static string ProjectValue(FormHarness h, string project, string column)
        {
            return Table(h, "Project").Rows.Cast<DataRow>().Single(r => r["ProjectName"].ToString() == project)[column].ToString();
        }

        /// <summary>The values of a column, in ordinal order.</summary>
        private static string[] Names(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => r[column].ToString()).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Names of the compounds the database links to the project.</summary>
        private static string[] CompoundsOf(FormHarness h, string project)
        {
            DataTable compounds = Table(h, "Compound");
            return Table(h, "ProjectCompound").Rows.Cast<DataRow>().Where(r => r["ProjectName"].ToString() == project)
                .Select(r => compounds.Rows.Cast<DataRow>().Single(c => c["CompoundID"].Equals(r["CompoundID"]))["CompoundName"].ToString())
                .OrderBy(n => n).ToArray();
        }

        private static string ConfigPath(FormHarness h)
        {
            return Path.Combine(h.CustomerHome, "Configuration", "Optimizer", "OptConfig.xml");
        }

        /// <summary>LastSavedProject of OptConfig.xml; set first when a value is given.</summary>
        private static string LastSavedProject(FormHarness h, string value = null)
        {
            XmlDocument config = new XmlDocument();
            config.Load(ConfigPath(h));
            XmlNode node = config.SelectSingleNode("//LastSavedProject");
            if (value != null)
            {
                node.InnerText = value;
                config.Save(ConfigPath(h));
            }
            return node.InnerText.Trim();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The methods table, the setup tabs, the cycle times and fill/clear, driven through the running
    /// form on a temporary home with method folders the test makes; values are saved to a project and
    /// come back when the form starts again.
    /// </summary>
    public class SetupTabsTests
    {
        private const string TRANSITION = "<Transition><CompoundName>Caffeine</CompoundName><PrecursorIon>195.1</PrecursorIon><ProductIon>138</ProductIon><Fragmentor>100</Fragmentor><CollisionEnergy>20</CollisionEnergy></Transition>";

        /// <summary>
        /// ADD_NEW_METHOD adds the picked method with what the folder says; renaming it to a folder
        /// that is no method marks it, the cell button picks another one; deleting a method removes its rows from the compounds; the
        /// table comes back on the next start.
        /// </summary>
        [Fact]
        public void MethodsAreAddedEditedDeletedAndSaved()
        {
            Run((h, form) =>
            {
                string pos = MakeMethod(h, "Pos.m", "Positive", "");
                string neg = MakeMethod(h, "Neg.m", "Negative", "");
                UltraGrid methods = Field<UltraGrid>(form, "ultraGridMultipleMethod");
                AddMethod(h, form, pos);
                AddMethod(h, form, neg);
                Assert.Equal(pos + "|Positive|ESI|ESI", Cells(methods.Rows[0], "MethodName", "Polarity", "IonSource", "IonMode"));

                Edit(methods, methods.Rows[1].Cells["MethodName"], Path.Combine(h.CustomerHome, "Methods"));
                Assert.Equal("|", Cells(methods.Rows[1], "Polarity", "IonSource"));
                Assert.Equal(Globals.COLOR_ERROR, methods.Rows[1].Cells["MethodName"].Appearance.BackColor);
                h.AnswerDialogs(form, d => PickMethod(d, neg), () => ClickCellButton(methods, methods.Rows[1].Cells["MethodName"]));
                Assert.Equal(neg + "|Negative", Cells(methods.Rows[1], "MethodName", "Polarity"));

                UltraGrid compounds = Field<UltraGrid>(form, "ultraGrid");
                AddCompound(form, "Caffeine", "C8H10N4O2");
                FormHarness.Click(form, "ADD_CHILDROW");
                UltraGridRow methodRow = compounds.Rows[0].ChildBands[0].Rows[0];
                Edit(compounds, methodRow.Cells["MethodName"], neg);
                Assert.Equal("Negative", methodRow.Cells["Polarity"].Text);
                ShowTab(form, "OptimatorTab");
                form.ActiveControl = methods;
                methods.Selected.Rows.Clear();
                methods.Rows[1].Selected = true;
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => FormHarness.Click(form, "DELETE_ROW"));
                Assert.Equal(1, methods.Rows.Count);
                Assert.Equal(0, compounds.Rows[0].ChildBands[0].Rows.Count);
                form = SaveAndRestart(h, form);
                methods = Field<UltraGrid>(form, "ultraGridMultipleMethod");
                Assert.Equal(pos + "|Positive", Cells(methods.Rows[0], "MethodName", "Polarity"));
                return form;
            });
        }

        /// <summary>
        /// Adducts are added, ticked and reordered, charge states added and removed, the precursor
        /// exclusions checked as typed, and all of them come back; a system default adduct or charge
        /// state cannot be removed, nor an adduct another project uses, ticked or not.
        /// </summary>
        [Fact]
        public void PrecursorIonTabValuesAreSaved()
        {
            Run((h, form) =>
            {
                ShowTab(form, "PrecursorIonSelTab");
                Type(form, "txtPositiveIon", "+Li");
                Field<Button>(form, "btnAddPosIons").PerformClick();
                Field<Button>(form, "btnUpPosIons").PerformClick();
                CheckedListBox positive = Field<CheckedListBox>(form, "chklstPositiveIons");
                positive.SetItemChecked(0, false);
                positive.SetItemChecked(3, true);
                Type(form, "txtPositiveIon", "+Ag");
                Field<Button>(form, "btnAddPosIons").PerformClick();
                positive.SelectedIndex = positive.Items.IndexOf("+H");
                Assert.False(Field<Button>(form, "btnRemovePosIons").Enabled);
                CheckedListBox charges = Field<CheckedListBox>(form, "chklstChargeState");
                foreach (string charge in new[] { "2", "3" })
                {
                    Type(form, "txtChargeState", charge);
                    Field<Button>(form, "btnAddChargeState").PerformClick();
                }
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => Field<Button>(form, "btnRemoveChargeState").PerformClick());
                charges.SelectedIndex = 0;
                Assert.False(Field<Button>(form, "btnRemoveChargeState").Enabled);
                Field<CheckBox>(form, "ckIgnoreAdductPriority").Checked = true;
                Field<RadioButton>(form, "rdoExcludePrecIon").Checked = true;
                Field<CheckBox>(form, "ckPrecursorIonMZVals").Checked = true;
                Type(form, "txtPrecursorIonMZVals", "100,x");
                Assert.Equal(Globals.COLOR_ERROR, Field<TextBox>(form, "txtPrecursorIonMZVals").BackColor);
                Type(form, "txtPrecursorIonMZVals", "100,200-210");
                Field<CheckBox>(form, "ckPrecursorIonMinAbund").Checked = true;
                Type(form, "txtPrecursorIonMinAbund", "500");

                form = SaveAndRestart(h, form);
                positive = Field<CheckedListBox>(form, "chklstPositiveIons");
                Assert.Equal("+K|+NH4|+Na|+Li|+H|+Ag", string.Join("|", positive.Items.Cast<string>()));
                Assert.Equal("+NH4|+Na|+Li|+H", string.Join("|", positive.CheckedItems.Cast<string>()));
                Assert.Equal("1|2", string.Join("|", Field<CheckedListBox>(form, "chklstChargeState").Items.Cast<string>()));
                Assert.True(Field<CheckBox>(form, "ckIgnoreAdductPriority").Checked);
                Assert.Equal("100,200-210|500", Texts(form, "txtPrecursorIonMZVals", "txtPrecursorIonMinAbund"));

                // A new project may not delete the adducts that project P uses, ticked or not.
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "No"), () => FormHarness.Click(form, "NEW_PROJECT"));
                ShowTab(form, "PrecursorIonSelTab");
                positive = Field<CheckedListBox>(form, "chklstPositiveIons");
                foreach (string adduct in new[] { "+Li", "+Ag" })
                {
                    positive.SelectedIndex = positive.Items.IndexOf(adduct);
                    h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => Field<Button>(form, "btnRemovePosIons").PerformClick());
                }
                Assert.Equal(2, h.Answered.Count(text => text.Contains(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_ADDUCT_USED)));
                Assert.Equal("+K|+NH4|+Na|+H|+Li|+Ag", string.Join("|", positive.Items.Cast<string>()));
                return form;
            });
        }

        /// <summary>
        /// A neutral loss, the product exclusion m/z and the low-mass cut-off in percent come back,
        /// and so does the m/z cut-off chosen again; a neutral loss another project uses cannot be removed.
        /// </summary>
        [Fact]
        public void ProductIonTabValuesAreSaved()
        {
            Run((h, form) =>
            {
                ShowTab(form, "ProductIonSelTab");
                Field<RadioButton>(form, "rdoExcludeProdIon").Checked = true;
                Type(form, "txtNeutralLosses", "H2O");
                Field<Button>(form, "btnAddNeutralLosses").PerformClick();
                Field<CheckedListBox>(form, "chklstNeutralLosses").SetItemChecked(0, true);
                Field<CheckBox>(form, "ckProductIonMZVals").Checked = true;
                Type(form, "txtProductIonMZVals", "55.5");
                Field<RadioButton>(form, "rdoLowMassInPercentage").Checked = true;
                Type(form, "txtLowMassInPercentage", "12");

                form = SaveAndRestart(h, form);
                Assert.Equal("H2O", string.Join("|", Field<CheckedListBox>(form, "chklstNeutralLosses").Items.Cast<string>()));
                Assert.Equal("55.5", Field<TextBox>(form, "txtProductIonMZVals").Text);
                Assert.True(Field<RadioButton>(form, "rdoLowMassInPercentage").Checked);
                Assert.Equal("12", Field<TextBox>(form, "txtLowMassInPercentage").Text);
                // Back to the m/z cut-off, the percentage still in its box: the m/z cut-off comes back.
                Field<RadioButton>(form, "rdoLowMass").Checked = true;
                h.AnswerDialogs(form, d => false, () => FormHarness.Click(form, "SAVE_PROJECT"));
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "No"), () => form.Close());
                form = FormHarness.StartForm();
                Assert.True(Field<RadioButton>(form, "rdoLowMass").Checked);

                // Its copy Q may not delete the neutral loss that project P uses.
                SaveAs(h, form, "Q");
                ShowTab(form, "ProductIonSelTab");
                CheckedListBox losses = Field<CheckedListBox>(form, "chklstNeutralLosses");
                losses.SelectedIndex = losses.Items.IndexOf("H2O");
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => Field<Button>(form, "btnRemoveNeutralLosses").PerformClick());
                Assert.Contains(h.Answered, text => text.Contains(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_EXCLUSION_USED));
                Assert.Contains("H2O", losses.Items.Cast<string>());
                return form;
            });
        }

        /// <summary>
        /// The optimizer setup values typed into the tab come back; a fragmentor "from" above "to",
        /// or (in the default, online start) a range above the instrument's highest fragmentor (400),
        /// is marked and the save is refused with its message.
        /// </summary>
        [Fact]
        public void OptimizerSetupValuesAreSavedAndWrongRangeRefused()
        {
            Run((h, form) =>
            {
                Type(form, "txtFragCoarseFrom", "250");
                Type(form, "txtFragCoarseTo", "190");
                Assert.Equal(Globals.COLOR_ERROR, Field<TextBox>(form, "txtFragCoarseFrom").BackColor);
                SaveAs(h, form, "Wrong");
                Assert.Contains(h.Answered, text => text.Contains(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ERR_IN_OPTIMATORSETUPTAB));
                Assert.DoesNotContain(h.Answered, text => text.StartsWith("Save Project As"));
                Type(form, "txtFragCoarseFrom", "10");
                Type(form, "txtFragCoarseTo", "500");
                Assert.Equal(Globals.COLOR_ERROR, Field<TextBox>(form, "txtFragCoarseTo").BackColor);
                SaveAs(h, form, "Wrong");
                Assert.Equal(2, h.Answered.Count(text => text.Contains(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ERR_IN_OPTIMATORSETUPTAB)));
                Assert.DoesNotContain("(Wrong)", form.Text);

                Type(form, "txtFragCoarseFrom", "90");
                Type(form, "txtFragCoarseTo", "190");
                Field<CheckBox>(form, "ckFragFine").Checked = true;
                Type(form, "txtFragFineStep", "7");
                Type(form, "txtCECoarseFrom", "4");
                Type(form, "txtCECoarseTo", "44");
                Type(form, "txtCellAccelV", "5");
                Field<RadioButton>(form, "rdoInjection").Checked = true;
                Field<CheckBox>(form, "ckInstStandBy").Checked = true;
                Field<CheckBox>(form, "ckMultiCompoundMRMRun").Checked = true;
                Field<RadioButton>(form, "rdoDMRM").Checked = true;
                Field<CheckBox>(form, "ckFixedFragmentor").Checked = true;
                Type(form, "txtFixedFrag", "120");
                Field<CheckBox>(form, "ckCEUseInitialValue").Checked = true;
                Field<CheckBox>(form, "ckOverWriteCE").Checked = true;
                Type(form, "txtCESlope", "2.5");
                Type(form, "txtCEIntercept", "7");
                Type(form, "txtDwellTime", "40");
                Type(form, "txtDataFile", Path.Combine(h.Home, "nowhere"));
                Assert.Equal(Globals.COLOR_ERROR, Field<TextBox>(form, "txtDataFile").BackColor);
                Type(form, "txtDataFile", h.Home);

                form = SaveAndRestart(h, form);
                Assert.Equal("90|190|7|4|44|5", Texts(form, "txtFragCoarseFrom", "txtFragCoarseTo", "txtFragFineStep", "txtCECoarseFrom", "txtCECoarseTo", "txtCellAccelV"));
                Assert.True(Field<RadioButton>(form, "rdoInjection").Checked && Field<CheckBox>(form, "ckInstStandBy").Checked);
                Assert.True(Field<CheckBox>(form, "ckMultiCompoundMRMRun").Checked && Field<RadioButton>(form, "rdoDMRM").Checked);
                Assert.Equal("120|2.5|7|40|" + h.Home, Texts(form, "txtFixedFrag", "txtCESlope", "txtCEIntercept", "txtDwellTime", "txtDataFile"));
                Assert.True(Field<CheckBox>(form, "ckFixedFragmentor").Checked && Field<CheckBox>(form, "ckCEUseInitialValue").Checked && Field<CheckBox>(form, "ckOverWriteCE").Checked);
                return form;
            });
        }

        /// <summary>
        /// With a method and a compound the engine's cycle times and the recommended peak width
        /// are shown; a longer dwell time gives longer cycles. With the method's transition imported
        /// into it, the compound counts its one precursor and product (205 ms scans at 5 fragmentors, 7 energies);
        /// a multi-compound run with another method leaves it out.
        /// </summary>
        [Fact]
        public void CycleTimesFollowDwellTime()
        {
            Run((h, form) =>
            {
                string pos = MakeMethod(h, "Pos.m", "Positive", TRANSITION);
                AddMethod(h, form, pos);
                AddCompound(form, "Caffeine", "C8H10N4O2");
                Type(form, "txtDwellTime", "20");
                string shortDwell = Texts(form, "txtFragCycleTime", "txtFragFineCycleTime", "txtCECycleTime", "txtRecommendedPeakWidth");
                Type(form, "txtDwellTime", "200");
                string longDwell = Texts(form, "txtFragCycleTime", "txtFragFineCycleTime", "txtCECycleTime", "txtRecommendedPeakWidth");
                Assert.True(float.Parse(longDwell.Split('|')[0]) > float.Parse(shortDwell.Split('|')[0]), shortDwell + " / " + longDwell);
                Assert.Equal(Math.Round(longDwell.Split('|').Take(3).Max(float.Parse) / 100, 2).ToString(), longDwell.Split('|')[3]);
                h.AnswerDialogs(form, d => PickMethod(d, pos), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                Field<UltraGrid>(form, "ultraGrid").ActiveRow = Field<UltraGrid>(form, "ultraGrid").Rows[0];
                Assert.Equal("1025|0|1435|14.35", Texts(form, "txtFragCycleTime", "txtFragFineCycleTime", "txtCECycleTime", "txtRecommendedPeakWidth"));

                string neg = MakeMethod(h, "Neg.m", "Negative", "");
                AddMethod(h, form, neg);
                AddCompound(form, "Nicotine", "C10H14N2");
                FormHarness.Click(form, "ADD_CHILDROW");
                UltraGrid compounds = Field<UltraGrid>(form, "ultraGrid");
                UltraGridRow negRow = compounds.Rows[1].ChildBands[0].Rows[0];
                Edit(compounds, negRow.Cells["MethodName"], neg);
                Field<CheckBox>(form, "ckMultiCompoundMRMRun").Checked = true;
                compounds.Rows[0].Cells["RowSelector"].Value = true;
                compounds.Rows[1].Cells["RowSelector"].Value = true;
                compounds.ActiveRow = compounds.Rows[1];
                compounds.ActiveRow = negRow;
                // Nicotine's two negative adducts with four products each; Caffeine, entered on Pos only, does not run with Neg.
                Assert.Equal("2050|0|11480|114.8", Texts(form, "txtFragCycleTime", "txtFragFineCycleTime", "txtCECycleTime", "txtRecommendedPeakWidth"));
                return form;
            });
        }

        /// <summary>
        /// Fill writes the fixed fragmentor and the CE formula into the ticked compounds; Clear
        /// fragmentor and Clear CE empty them again, Clear results (confirmed) drops the results.
        /// </summary>
        [Fact]
        public void FillAndClearFragmentorAndCE()
        {
            Run((h, form) =>
            {
                string method = MakeMethod(h, "Mrm.m", "Positive", TRANSITION);
                h.AnswerDialogs(form, d => PickMethod(d, method), () => FormHarness.Click(form, "IMPORT_FR_METHODS"));
                UltraGrid compounds = Field<UltraGrid>(form, "ultraGrid");
                compounds.Rows[0].Cells["RowSelector"].Value = true;
                ShowTab(form, "CompoundTab");
                Field<CheckBox>(form, "ckFixedFragmentor").Checked = true;
                Field<CheckBox>(form, "ckOverWriteFrag").Checked = true;
                Type(form, "txtFixedFrag", "150");
                Field<CheckBox>(form, "ckCEUseInitialValue").Checked = true;
                Field<CheckBox>(form, "ckOverWriteCE").Checked = true;
                Type(form, "txtCESlope", "10");
                Type(form, "txtCEIntercept", "3");
                Field<Button>(form, "btnFillValues").PerformClick();
                UltraGridRow precursor = compounds.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                UltraGridRow product = precursor.ChildBands[0].Rows[0];
                Assert.Equal("150|23", precursor.Cells["Fragmentor"].Text + "|" + product.Cells["CollisionEnergy"].Text);

                form.ActiveControl = compounds;
                compounds.ActiveRow = compounds.Rows[0];
                compounds.Rows[0].Selected = true;
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => FormHarness.Click(form, "CLEAR_FRAGMENTOR"));
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => FormHarness.Click(form, "CLEAR_CE"));
                Assert.Equal("|", precursor.Cells["Fragmentor"].Text + "|" + product.Cells["CollisionEnergy"].Text);
                h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "Yes"), () => FormHarness.Click(form, "CLEAR_RESULT"));
                Assert.Contains(h.Answered, text => text.Contains(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_CLEARRESULT_YESNO));
                Assert.Equal(0, compounds.Rows[0].ChildBands[0].Rows.Count);
                return form;
            });
        }

        #region Helpers

        /// <summary>Starts the form on a new home, runs the steps and closes the form they return.</summary>
        private static void Run(Func<FormHarness, OptimatorUI, OptimatorUI> steps)
        {
            using (FormHarness h = new FormHarness())
            {
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        form = steps(h, form);
                    }
                    finally
                    {
                        h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "No"), () => form.Close());
                    }
                });
            }
        }

        /// <summary>Brings a tab of the form to the front, as a click on its header does.</summary>
        private static void ShowTab(OptimatorUI form, string key)
        {
            Field<Infragistics.Win.UltraWinTabControl.UltraTabControl>(form, "ultraTabCtrl").Tabs[key].Selected = true;
            FormHarness.Pump();
        }

        /// <summary>A method folder in the method home, with its AcqMethod.xml.</summary>
        private static string MakeMethod(FormHarness h, string name, string polarity, string transitions)
        {
            string folder = Path.Combine(h.CustomerHome, "Methods", name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "AcqMethod.xml"), "<AcqMethod><Polarity>" + polarity + "</Polarity><IonSource>ESI</IonSource><IonMode>ESI</IonMode><ScanType>MRM</ScanType>" + transitions + "</AcqMethod>");
            return folder;
        }

        /// <summary>Picks a method in the method selection dialog.</summary>
        private static bool PickMethod(Form dialog, string method)
        {
            Control name = FormHarness.AllControls(dialog).FirstOrDefault(c => c.Name == "textBoxFileName");
            if (name == null)
            {
                return false;
            }
            name.Text = method;
            return FormHarness.ClickButton(dialog, "OK");
        }

        /// <summary>Adds a method through the grid's context menu item ADD_NEW_METHOD.</summary>
        private static void AddMethod(FormHarness h, OptimatorUI form, string method)
        {
            Dictionary<string, ToolStripMenuItem> items = Field<Dictionary<string, ToolStripMenuItem>>(form, "m_mapContextMenuItems");
            h.AnswerDialogs(form, d => PickMethod(d, method), () => items["ADD_NEW_METHOD"].PerformClick());
        }

        /// <summary>Adds a compound row (Edit, Add Row) and types its name and formula.</summary>
        private static void AddCompound(OptimatorUI form, string name, string formula)
        {
            UltraGrid compounds = Field<UltraGrid>(form, "ultraGrid");
            ShowTab(form, "CompoundTab");
            form.ActiveControl = compounds;
            FormHarness.Click(form, "ADD_ROW");
            UltraGridRow row = compounds.Rows[compounds.Rows.Count - 1];
            Edit(compounds, row.Cells["CompoundName"], name);
            Edit(compounds, row.Cells["Formula"], formula);
            Edit(compounds, row.Cells["VialNumber"], "1");
            compounds.ActiveRow = row;
        }

        /// <summary>Types a new value into a grid cell: edit mode, then the text into the editor shown (text box or list).</summary>
        private static void Edit(UltraGrid grid, UltraGridCell cell, string text)
        {
            grid.PerformAction(UltraGridAction.ExitEditMode);
            grid.ActiveCell = cell;
            grid.PerformAction(UltraGridAction.EnterEditMode);
            Control editor = grid.Controls.Cast<Control>().First(c => c.Visible && (c is TextBoxBase || c is ComboBox));
            ComboBox list = editor as ComboBox;
            int item = list == null ? -1 : list.FindStringExact(text);
            if (item >= 0)
            {
                // A pick from the list, as the mouse makes it.
                list.SelectedIndex = item;
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
            }
            else
            {
                editor.Text = text;
            }
            grid.PerformAction(UltraGridAction.ExitEditMode);
            FormHarness.Pump();
        }

        /// <summary>Narrows the cell's column so its button is in view and clicks the button with the mouse.</summary>
        private static void ClickCellButton(UltraGrid grid, UltraGridCell cell)
        {
            cell.Column.Width = 150;
            Infragistics.Win.UIElement button = cell.GetUIElement().ChildElements.OfType<CellButtonUIElement>().First();
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, button.Rect.X + button.Rect.Width / 2, button.Rect.Y + button.Rect.Height / 2, 0);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { click });
        }

        private static string Cells(UltraGridRow row, params string[] keys)
        {
            return string.Join("|", keys.Select(key => row.Cells[key].Text));
        }

        private static string Texts(OptimatorUI form, params string[] names)
        {
            return string.Join("|", names.Select(name => Field<TextBox>(form, name).Text));
        }

        /// <summary>A field (control or member) of the form.</summary>
        private static T Field<T>(OptimatorUI form, string name)
        {
            return (T)typeof(OptimatorUI).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>Types the text into a text box of the form and leaves it.</summary>
        private static void Type(OptimatorUI form, string name, string text)
        {
            TextBox box = Field<TextBox>(form, name);
            box.Focus();
            box.Text = text;
            form.SelectNextControl(box, true, true, true, true);
            FormHarness.Pump();
        }

        /// <summary>Saves the open project under a new name through File, Save Project As.</summary>
        private static void SaveAs(FormHarness h, OptimatorUI form, string name)
        {
            h.AnswerDialogs(form, dialog =>
            {
                if (!(dialog is ProjectDialog))
                {
                    return false;
                }
                FormHarness.AllControls(dialog).First(c => c.Name == "txtProjectName").Text = name;
                return FormHarness.ClickButton(dialog, "Save");
            }, () => FormHarness.Click(form, "SAVEAS_PROJECT"));
        }

        /// <summary>Saves the project as "P", closes the form and starts it again (it opens the last saved project).</summary>
        private static OptimatorUI SaveAndRestart(FormHarness h, OptimatorUI form)
        {
            SaveAs(h, form, "P");
            Assert.Contains("(P)", form.Text);
            h.AnswerDialogs(form, d => FormHarness.ClickButton(d, "No"), () => form.Close());
            return FormHarness.StartForm();
        }

        #endregion
    }
}

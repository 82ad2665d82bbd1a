using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The dialogs that pick from a grid: the method picker and the peptide fragment ion predictor,
    /// bound to tables the test makes and answered from their Shown event as a user would.
    /// </summary>
    public class GridTests
    {
        /// <summary>
        /// Opens a dialog modally, runs the user's steps once it shows and closes it if they did not.
        /// </summary>
        private static DialogResult Answer(Form dialog, Action<UltraGrid> steps, string gridName)
        {
            UltraGrid grid = (UltraGrid)dialog.Controls[gridName];
            dialog.Shown += (s, e) =>
            {
                try
                {
                    steps(grid);
                }
                finally
                {
                    if (dialog.Visible)
                    {
                        dialog.Close();
                    }
                }
            };
            return dialog.ShowDialog();
        }

        /// <summary>
        /// The picker shows the caller's methods; selecting the second row and pressing OK returns
        /// its hidden ProjectMethodID.
        /// </summary>
        [Fact]
        public void MethodSelectionReturnsSelectedRowsId()
        {
            DataTable methods = new DataTable("Method");
            foreach (string column in new[] { "ProjectMethodID", "MethodName", "Polarity", "IonSource", "IonMode" })
            {
                methods.Columns.Add(column);
            }
            methods.Rows.Add("7", "MethA", "Positive", "ESI", "MRM");
            methods.Rows.Add("9", "MethB", "Negative", "APCI", "MRM");
            MethodSelectionDialog dialog = new MethodSelectionDialog(methods.DefaultView);
            bool idHidden = false;

            DialogResult result = Answer(dialog, grid =>
            {
                idHidden = grid.DisplayLayout.Bands[0].Columns["ProjectMethodID"].Hidden;
                grid.Rows[1].Selected = true;
                ((Button)dialog.Controls["btnOK"]).PerformClick();
            }, "ultraGridMultipleMethod");

            Assert.True(idHidden);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("9", dialog.ProjectMethodID);
        }

        /// <summary>
        /// The predictor splits the ions into compound, precursor and product bands; a name edited
        /// into a duplicate is marked on both rows and cleared when made unique, ticking a precursor
        /// ticks its product ions, and Add returns them under the edited name.
        /// </summary>
        [Fact]
        public void PeptideDialogEditsTicksAndAddsIons()
        {
            DataTable ions = new DataTable("Ions");
            foreach (string column in new[] { "CompoundName", "Formula", "NominalMass", "PrecursorIon", "PrecursorIonCharge",
                "ProductIon", "ProductIonCharge", "ProductIonName", "AANTerm", "AACTerm" })
            {
                ions.Columns.Add(column);
            }
            ions.Rows.Add("PEPA", "PEPA", "400.2", "401.2", "1", "200.1", "1", "y2", "P", "A");
            ions.Rows.Add("PEPA", "PEPA", "400.2", "401.2", "1", "150.1", "1", "b2", "P", "E");
            ions.Rows.Add("KLM", "KLM", "300.2", "301.2", "1", "100.1", "1", "y1", "K", "M");
            PeptideInfoDialog dialog = new PeptideInfoDialog(ions);
            List<object> seen = new List<object>();

            DialogResult result = Answer(dialog, grid =>
            {
                seen.Add(grid.DisplayLayout.Bands.Count);
                UltraGridRow klm = grid.Rows[0];
                Rename(grid, klm.Cells["CompoundName"], "pepa");
                seen.Add(klm.Cells["CompoundName"].Appearance.BackColor == Globals.COLOR_ERROR &&
                    grid.Rows[1].Cells["CompoundName"].Appearance.BackColor == Globals.COLOR_ERROR);
                Rename(grid, klm.Cells["CompoundName"], "KLM2");
                seen.Add(klm.Cells["CompoundName"].Appearance.BackColor == Globals.COLOR_ERROR);

                UltraGridRow precursor = grid.Rows[1].ChildBands[0].Rows[0];
                grid.ActiveCell = precursor.Cells["RowSelector"];
                grid.PerformAction(UltraGridAction.ToggleCheckbox);
                grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0].Cells["RowSelector"].Value = true;
                seen.Add(precursor.ChildBands[0].Rows.Count + ":" + precursor.ChildBands[0].Rows[1].Cells["RowSelector"].Text);
                ((Button)dialog.Controls["btnAdd"]).PerformClick();
            }, "ultraGridPeptideInfo");

            Assert.Equal(new object[] { 3, true, false, "2:True" }, seen.ToArray());
            Assert.Equal(DialogResult.OK, result);
            List<string> added = new List<string>();
            foreach (DataRow row in dialog.SelectedRows.Rows)
            {
                added.Add(row["CompoundName"] + "/" + row["ProductIonName"]);
            }
            added.Sort();
            Assert.Equal(new[] { "KLM2/y1", "PEPA/b2", "PEPA/y2" }, added.ToArray());
        }

        /// <summary>
        /// Types a new value into a cell the way the keyboard does: activate, edit, replace, leave.
        /// </summary>
        private static void Rename(UltraGrid grid, UltraGridCell cell, string text)
        {
            grid.ActiveCell = cell;
            grid.PerformAction(UltraGridAction.EnterEditMode);
            cell.EditorResolved.SelectedText = text;
            grid.PerformAction(UltraGridAction.ExitEditMode);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The compound table of the started form on a project the test saves first (one method and
    /// its compounds), driven as a user drives it: clicks, typing and the grid's context menu.
    /// </summary>
    public class CompoundTableTests
    {
        private const string METHOD = @"D:\Methods\Pos.m";
        private const string NEG_METHOD = @"D:\Methods\Neg.m";

        /// <summary>The harness of the test that runs; it answers the dialogs.</summary>
        private static FormHarness s_harness;

        /// <summary>
        /// "Add Compound" on the empty table gives a compound with a new ID; "Add Method" under it
        /// takes the project's only method, and the child rows of precursor and product ion follow.
        /// </summary>
        [Fact]
        public void AddRowsBuildsCompoundMethodAndIonRows()
        {
            Run(grid =>
            {
                ContextClick(grid, new Point(grid.Width / 2, grid.Height - 20), "ADD_ROW");
                UltraGridRow compound = Assert.Single(grid.Rows.Cast<UltraGridRow>());
                Guid id;
                Assert.True(Guid.TryParse(compound.Cells["CompoundID"].Text, out id));

                ContextClick(grid, Center(grid, compound.Cells["CompoundName"]), "ADD_CHILDROW");
                UltraGridRow method = Assert.Single(compound.ChildBands[0].Rows.Cast<UltraGridRow>());
                Assert.Equal(METHOD, method.Cells["MethodName"].Text);
                Assert.Equal("Positive", method.Cells["Polarity"].Text);

                ContextClick(grid, Center(grid, method.Cells["MethodName"]), "ADD_CHILDROW");
                UltraGridRow precursor = Assert.Single(method.ChildBands[0].Rows.Cast<UltraGridRow>());
                ContextClick(grid, Center(grid, precursor.Cells["PrecursorIon"]), "ADD_CHILDROW");
                Assert.Single(precursor.ChildBands[0].Rows.Cast<UltraGridRow>());
                Assert.Equal(id.ToString(), ((DataRowView)precursor.ChildBands[0].Rows[0].ListObject)["CompoundID"]);
            }, 1);
        }

        /// <summary>
        /// "Add Method" sets the method name by code, which is no pick from the drop-down: the
        /// cell-update logic must not read the drop-down's row (it has none) and fail.
        /// </summary>
        [Fact]
        public void AddMethodRowDoesNotFailInCellUpdate()
        {
            Run(grid =>
            {
                ContextClick(grid, new Point(grid.Width / 2, grid.Height - 20), "ADD_ROW");
                TextWriter console = Console.Out;
                StringWriter output = new StringWriter();
                Console.SetOut(output);
                try
                {
                    ContextClick(grid, Center(grid, grid.Rows[0].Cells["CompoundName"]), "ADD_CHILDROW");
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Equal(METHOD, grid.Rows[0].ChildBands[0].Rows[0].Cells["MethodName"].Text);
                Assert.DoesNotContain("Object reference", output.ToString());
            }, 1);
        }

        /// <summary>
        /// A name the database knows fills the compound's formula and mass; a typed formula fills
        /// the mass; a bad vial position is marked; choosing the other method copies its polarity
        /// and ion source; a mass beyond the instrument's range is marked.
        /// </summary>
        [Fact]
        public void EditingCellsFillsAndValidatesCompound()
        {
            Run(grid =>
            {
                UltraGridRow compound = grid.Rows[0];
                Type(grid, compound.Cells["CompoundName"], "caffeine");
                Assert.Contains(s_harness.Answered, text => text.Contains("saved in the database"));
                Assert.Equal("C8H10N4O2", compound.Cells["Formula"].Text);
                Assert.Equal(194.08, Convert.ToDouble(compound.Cells["NominalMass"].Value), 2);

                Type(grid, compound.Cells["Formula"], "C6H12O6");
                Assert.Equal(180.06, Convert.ToDouble(compound.Cells["NominalMass"].Value), 2);

                Type(grid, compound.Cells["VialNumber"], "no vial");
                Assert.Equal(Globals.COLOR_ERROR, compound.Cells["VialNumber"].Appearance.BackColor);
                Type(grid, compound.Cells["VialNumber"], "7");
                Assert.NotEqual(Globals.COLOR_ERROR, compound.Cells["VialNumber"].Appearance.BackColor);

                compound.Expanded = true;
                UltraGridRow method = compound.ChildBands[0].Rows[0];
                Type(grid, method.Cells["MethodName"], NEG_METHOD);
                Assert.Equal("Negative", method.Cells["Polarity"].Text);
                Assert.Equal("APCI", method.Cells["IonSource"].Text);

                ContextClick(grid, new Point(grid.Width / 2, grid.Height - 20), "ADD_ROW");
                UltraGridRow heavy = grid.Rows[1];
                Type(grid, heavy.Cells["CompoundName"], "Heavy");
                Type(grid, heavy.Cells["NominalMass"], "2000");
                Assert.Equal(Globals.COLOR_ERROR, heavy.Cells["NominalMass"].Appearance.BackColor);
            }, 2, "Glucose");
        }

        /// <summary>
        /// A formula that is no formula, typed for a new compound, is marked with the error colour
        /// and gives no mass; saving reports the invalid value and stores nothing of it.
        /// </summary>
        [Fact]
        public void InvalidFormulaIsMarkedAndGivesNoMass()
        {
            Run(grid =>
            {
                ContextClick(grid, new Point(grid.Width / 2, grid.Height - 20), "ADD_ROW");
                UltraGridRow compound = grid.Rows[0];
                Type(grid, compound.Cells["CompoundName"], "Unknown");
                Type(grid, compound.Cells["Formula"], "Qz2");
                Assert.Equal(Globals.COLOR_ERROR, compound.Cells["Formula"].Appearance.BackColor);
                Assert.Equal("-1", compound.Cells["NominalMass"].Text);

                s_harness.AnswerDialogs(grid.FindForm(), dialog => false, () => FormHarness.Click(grid.FindForm(), "SAVE_PROJECT"));
                Assert.Contains(s_harness.Answered, text => text.Contains("Compound Setup tab has missing or invalid values"));
                Assert.False(File.ReadAllText(Path.Combine(s_harness.DatabasePath, "Compound.xml")).Contains("Qz2"));
            }, 1);
        }

        /// <summary>
        /// Delete Rows removes the selected compound with its method and ion rows; Delete on a
        /// selected cell clears it.
        /// </summary>
        [Fact]
        public void DeleteRemovesRowsWithChildrenAndClearsCells()
        {
            Run(grid =>
            {
                DataSet data = ((DataView)grid.DataSource).Table.DataSet;
                Point selector = RowSelector(grid, grid.Rows[0]);
                Mouse(grid, "OnMouseDown", MouseButtons.Left, selector);
                ContextClick(grid, selector, "DELETE_ROW");
                Assert.Equal("Fructose", Assert.Single(grid.Rows.Cast<UltraGridRow>()).Cells["CompoundName"].Text);
                foreach (DataTable table in data.Tables)
                {
                    Assert.DoesNotContain(table.Rows.Cast<DataRow>(), row => row.RowState != DataRowState.Deleted && row.Table.Columns.Contains("CompoundID") && "c0".Equals(row["CompoundID"]));
                }

                grid.Rows[0].ExpandAll();
                UltraGridCell fragmentor = grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0].Cells["Fragmentor"];
                Assert.Equal("110", fragmentor.Text);
                ContextClick(grid, Center(grid, fragmentor), "DELETE");
                Assert.Equal("", fragmentor.Text);
            }, 1, "Glucose", "Fructose");
        }

        /// <summary>
        /// Assign Group Name offers the groups the database holds; the one ticked is written into
        /// every selected compound and reaches the database when the project is saved.
        /// </summary>
        [Fact]
        public void AssignWritesChosenGroupIntoSelectedCompounds()
        {
            Run(grid =>
            {
                Point cell = Center(grid, grid.Rows[0].Cells["CompoundName"]);
                ContextClick(grid, cell, "SELECT_ALL");
                string[] offered = null;
                ContextClick(grid, cell, "ASSIGNGROUPS", dialog =>
                {
                    CheckedListBox list = FormHarness.AllControls(dialog).OfType<CheckedListBox>().FirstOrDefault();
                    if (null == list)
                    {
                        return false;
                    }
                    offered = list.Items.Cast<object>().Select(item => item.ToString()).OrderBy(item => item).ToArray();
                    list.SetItemChecked(list.Items.IndexOf("Alkaloid"), true);
                    return FormHarness.ClickButton(dialog, "OK");
                });
                Assert.Equal(new[] { "Alkaloid", "Stimulant" }, offered);
                Assert.All(grid.Rows.Cast<UltraGridRow>(), row => Assert.Equal("Alkaloid", row.Cells["GroupName"].Text));

                s_harness.AnswerDialogs(grid.FindForm(), dialog => false, () => FormHarness.Click(grid.FindForm(), "SAVE_PROJECT"));
                TallalorFilterClause filter = new TallalorFilterClause();
                filter.AddFilter("ProjectName", OperatorType.Equal, "'P1'", ClauseCombinationOperator.NONE);
                DataView saved = new TallalorDataSourceManager().GetCompoundsView(filter).GetDataView();
                Assert.Equal(2, saved.Count);
                Assert.All(saved.Cast<DataRowView>(), row => Assert.Equal("Alkaloid", row["GroupName"]));
            }, 1, "Glucose", "Fructose");
        }

        /// <summary>
        /// The column chooser hides the column the user unticks, and OptSettings.xml keeps the
        /// shown columns without it.
        /// </summary>
        [Fact]
        public void ShowHideColumnsHidesUntickedColumnAndKeepsIt()
        {
            Run(grid =>
            {
                Assert.False(grid.DisplayLayout.Bands[0].Columns["Formula"].Hidden);
                ContextClick(grid, new Point(grid.Width / 2, grid.Height - 20), "SHOW_HIDE_COLS", dialog =>
                {
                    CheckedListBox list = FormHarness.AllControls(dialog).OfType<CheckedListBox>().First();
                    int formula = list.Items.Cast<object>().ToList().FindIndex(item => item.ToString() == "Formula");
                    list.SetItemChecked(formula, false);
                    return FormHarness.ClickButton(dialog, "OK");
                });
                Assert.True(grid.DisplayLayout.Bands[0].Columns["Formula"].Hidden);
                Assert.False(grid.DisplayLayout.Bands[0].Columns["NominalMass"].Hidden);
                XmlDocument settings = new XmlDocument();
                settings.Load(Path.Combine(s_harness.CustomerHome, "Configuration", "Optimizer", "OptSettings.xml"));
                string[] shown = settings.SelectSingleNode("//ShowGridColumns").InnerText.Split(',');
                Assert.DoesNotContain("Formula", shown);
                Assert.Contains("NominalMass", shown);
            }, 1, "Glucose");
        }

        /// <summary>
        /// Copy and Paste carry a vial, Cut and Paste a group from one compound to the other, and
        /// a precursor-ion row copied from one compound is pasted over the other's.
        /// </summary>
        [Fact]
        public void CopyCutAndPasteCarryCellsAndRowsBetweenCompounds()
        {
            Run(grid =>
            {
                UltraGridRow first = grid.Rows[0], second = grid.Rows[1];
                Type(grid, first.Cells["VialNumber"], "5");
                ContextClick(grid, Center(grid, first.Cells["VialNumber"]), "COPY");
                ContextClick(grid, Center(grid, second.Cells["VialNumber"]), "PASTE");
                Assert.Equal("Vial 5", second.Cells["VialNumber"].Text);

                Type(grid, second.Cells["GroupName"], "Sugar");
                ContextClick(grid, Center(grid, second.Cells["GroupName"]), "CUT");
                ContextClick(grid, Center(grid, first.Cells["GroupName"]), "PASTE");
                Assert.Equal("Sugar", first.Cells["GroupName"].Text);
                Assert.Equal("", second.Cells["GroupName"].Text);

                first.ExpandAll();
                second.ExpandAll();
                UltraGridRow precursor = first.ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                Point from = RowSelector(grid, precursor);
                Mouse(grid, "OnMouseDown", MouseButtons.Left, from);
                ContextClick(grid, from, "COPY");
                RowsCollection target = second.ChildBands[0].Rows[0].ChildBands[0].Rows;
                Point to = RowSelector(grid, target[0]);
                Mouse(grid, "OnMouseDown", MouseButtons.Left, to);
                ContextClick(grid, to, "PASTE");
                UltraGridRow pasted = Assert.Single(target.Cast<UltraGridRow>());
                Assert.Equal("100", pasted.Cells["PrecursorIon"].Text);
                Assert.Equal("c1", ((DataRowView)pasted.ListObject)["CompoundID"]);
            }, 1, "Glucose", "Fructose");
        }

        /// <summary>
        /// Fill Down copies a group into the cells dragged over below it, Fill Column a synonym
        /// into the whole column; Expand/Collapse toggles the clicked
        /// compound; the header check box ticks every compound.
        /// </summary>
        [Fact]
        public void FillToggleAndHeaderCheckBoxWork()
        {
            Run(grid =>
            {
                UltraGridRow first = grid.Rows[0], second = grid.Rows[1];
                Type(grid, first.Cells["GroupName"], "Sugar");
                Point top = Center(grid, first.Cells["GroupName"]);
                Mouse(grid, "OnMouseDown", MouseButtons.Left, top);
                Mouse(grid, "OnMouseMove", MouseButtons.Left, Center(grid, second.Cells["GroupName"]));
                Mouse(grid, "OnMouseUp", MouseButtons.Left, Center(grid, second.Cells["GroupName"]));
                ContextClick(grid, top, "FILLDOWN");
                Assert.Equal("Sugar", second.Cells["GroupName"].Text);

                Type(grid, first.Cells["Synonym"], "Dextrose");
                ContextClick(grid, Center(grid, first.Cells["Synonym"]), "FILLCOLUMN");
                Assert.Equal("Dextrose", second.Cells["Synonym"].Text);

                ContextClick(grid, Center(grid, first.Cells["CompoundName"]), "TOGGLE_ROW_EXPANSION");
                Assert.True(first.IsExpanded);
                Assert.False(second.IsExpanded);
                ContextClick(grid, Center(grid, first.Cells["CompoundName"]), "TOGGLE_ROW_EXPANSION");
                Assert.False(first.IsExpanded);

                Center(grid, first.Cells["RowSelector"]);
                UIElement check = Descendants(grid.DisplayLayout.UIElement)
                    .First(element => element is CheckIndicatorUIElement && null != element.GetAncestor(typeof(HeaderUIElement)));
                Point point = new Point(check.Rect.X + check.Rect.Width / 2, check.Rect.Y + check.Rect.Height / 2);
                Mouse(grid, "OnMouseDown", MouseButtons.Left, point);
                Mouse(grid, "OnMouseUp", MouseButtons.Left, point);
                Mouse(grid, "OnMouseClick", MouseButtons.Left, point);
                Assert.All(grid.Rows.Cast<UltraGridRow>(), row => Assert.Equal("True", row.Cells["RowSelector"].Text));
            }, 1, "Glucose", "Fructose");
        }

        /// <summary>
        /// The summary view shows one flat line per product ion; a fragmentor typed there shows in
        /// the compound table when the view is left.
        /// </summary>
        [Fact]
        public void SummaryViewEditShowsInCompoundTable()
        {
            Run(grid =>
            {
                Form form = grid.FindForm();
                SummaryView(form).Checked = true;
                FormHarness.Pump();
                UltraGrid summary = Grid(form, "ultraGridSummaryView");
                UltraGridRow line = Assert.Single(summary.Rows.Cast<UltraGridRow>());
                Assert.Equal("Glucose", line.Cells["CompoundName"].Text);
                Assert.Equal("50", line.Cells["ProductIon"].Text);
                Type(summary, line.Cells["Fragmentor"], "135");

                SummaryView(form).Checked = false;
                FormHarness.Pump();
                UltraGridRow precursor = grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                Assert.Equal("135", precursor.Cells["Fragmentor"].Text);
            }, 1, "Glucose");
        }

        /// <summary>A letter typed on a selected cell goes into the cell, not to a menu's access key.</summary>
        [Fact]
        public void TypingOnSelectedCellEditsIt()
        {
            Run(grid =>
            {
                grid.ActiveCell = grid.Rows[0].Cells["VialNumber"];
                // As the message loop does: pre-processing (access keys), then the grid's own handling.
                Message message = Message.Create(grid.Handle, 0x0102, (IntPtr)'H', IntPtr.Zero);
                Assert.Equal(PreProcessControlState.MessageNeeded, grid.PreProcessControlMessage(ref message));
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { message });
                Assert.Equal("H", grid.ActiveCell.Text);
            }, 1, "Glucose");
        }

        /// <summary>
        /// A precursor typed in the summary view reaches the other line of the same precursor (also
        /// from a value with more decimals than shown) and keeps the typed value; the tree view and
        /// the database keep both product ions under the new precursor.
        /// </summary>
        [Fact]
        public void SummaryViewPrecursorEditReachesSiblingLines()
        {
            Run(grid =>
            {
                grid.Rows[0].ExpandAll();
                UltraGridRow precursor = grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                ContextClick(grid, Center(grid, precursor.Cells["PrecursorIon"]), "ADD_CHILDROW");
                Type(grid, precursor.ChildBands[0].Rows[1].Cells["ProductIon"], "60");
                SummaryView(grid.FindForm()).Checked = true;
                FormHarness.Pump();
                UltraGrid summary = Grid(grid.FindForm(), "ultraGridSummaryView");
                Type(summary, summary.Rows[0].Cells["PrecursorIon"], "100.125");
                Type(summary, summary.Rows[1].Cells["PrecursorIon"], "100.5");
                Assert.Equal(new[] { "100.5", "100.5" }, summary.Rows.Cast<UltraGridRow>().Select(row => row.Cells["PrecursorIon"].Text).ToArray());

                SummaryView(grid.FindForm()).Checked = false;
                FormHarness.Pump();
                precursor = grid.Rows[0].ChildBands[0].Rows[0].ChildBands[0].Rows[0];
                Assert.Equal("100.5 50 60", string.Join(" ", new[] { precursor.Cells["PrecursorIon"].Text }
                    .Concat(precursor.ChildBands[0].Rows.Cast<UltraGridRow>().Select(row => row.Cells["ProductIon"].Text))));
                s_harness.AnswerDialogs(grid.FindForm(), dialog => false, () => FormHarness.Click(grid.FindForm(), "SAVE_PROJECT"));
                DataSet saved = new DataSet();
                saved.ReadXml(Path.Combine(s_harness.DatabasePath, "MSResult.xml"));
                saved.ReadXml(Path.Combine(s_harness.DatabasePath, "MSMSResult.xml"));
                Assert.Equal(new[] { "100.5", "100.5", "100.5" }, saved.Tables.Cast<DataTable>().SelectMany(table => table.Rows.Cast<DataRow>())
                    .Select(row => row["PrecursorIon"].ToString()).ToArray());
            }, 1, "Glucose");
        }

        #region Project and form

        /// <summary>
        /// Saves project P1 (one positive ESI method; per name a compound with that method, a
        /// precursor and a product ion), starts the form on it, shows the compound tab and runs the
        /// steps on the compound grid; the form is closed without saving.
        /// </summary>
        private static void Run(Action<UltraGrid> steps, int methodCount, params string[] compoundNames)
        {
            using (FormHarness h = new FormHarness())
            {
                MakeProject(h.DatabasePath, methodCount, compoundNames);
                s_harness = h;
                OptimatorUI.OptimatorProject = "P1";
                FormHarness.RunOnUiThread(() =>
                {
                    OptimatorUI form = FormHarness.StartForm();
                    try
                    {
                        FormHarness.AllControls(form).OfType<UltraTabControl>().First().Tabs["CompoundTab"].Selected = true;
                        // The compound table, not the summary of results.
                        SummaryView(form).Checked = false;
                        FormHarness.Pump();
                        steps(Grid(form, "ultraGrid"));
                    }
                    finally
                    {
                        h.AnswerDialogs(form, dialog => FormHarness.ClickButton(dialog, "No"), form.Close);
                    }
                });
            }
        }

        private static void MakeProject(string databasePath, int methodCount, string[] compoundNames)
        {
            ITallalorDataSourceManager manager = new TallalorDataSourceManager();
            manager.SetDatabasePath(databasePath);
            IOptVoyagerAdapter adapter = null;
            TallalorFilterClause filter = new TallalorFilterClause();
            filter.AddFilter("ProjectMethodID", OperatorType.Equal, "''", ClauseCombinationOperator.NONE);
            MultipleMethodInfo methods = new MultipleMethodInfo(ref adapter, ref manager);
            methods.LoadMethodTable(filter, "P1");
            DataRowView method = methods.AddNewRecord(METHOD);
            method["Polarity"] = "Positive";
            method["IonSource"] = "ESI";
            string methodId = method["ProjectMethodID"].ToString();
            string methodList = methodId;
            if (methodCount > 1)
            {
                DataRowView negative = methods.AddNewRecord(NEG_METHOD);
                negative["Polarity"] = "Negative";
                negative["IonSource"] = "APCI";
                methodList += "," + negative["ProjectMethodID"];
            }
            methods.Save();

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref manager);
            compounds.LoadCompounds();
            DataTable compound = compounds.DataView.Table;
            DataTable result = compound.ChildRelations[0].ChildTable;
            DataTable precursor = result.ChildRelations[0].ChildTable;
            DataTable product = precursor.ChildRelations[0].ChildTable;
            // A compound of another project, which a typed name finds in the database.
            compound.Rows.Add(FormHarness.Row(compound, "CompoundID", "lib", "CompoundName", "Caffeine", "ProjectName", "Library", "Formula", "C8H10N4O2", "NominalMass", 194.0804, "GroupName", "Stimulant;Alkaloid"));
            for (int i = 0; i < compoundNames.Length; i++)
            {
                string id = "c" + i;
                compound.Rows.Add(FormHarness.Row(compound, "CompoundID", id, "CompoundName", compoundNames[i], "ProjectName", "P1", "VialNumber", "Vial 1"));
                result.Rows.Add(FormHarness.Row(result, "CompoundID", id, "ProjectMethodID", methodId, "ProjectName", "P1"));
                precursor.Rows.Add(FormHarness.Row(precursor, "CompoundID", id, "ProjectMethodID", methodId, "PrecursorIon", 100.0 + i, "Fragmentor", 110.0));
                product.Rows.Add(FormHarness.Row(product, "CompoundID", id, "ProjectMethodID", methodId, "PrecursorIon", 100.0 + i, "ProductIon", 50.0 + i, "CollisionEnergy", 20.0));
            }
            compounds.Save();

            ProjectInfo project = new ProjectInfo();
            project.NewProject("P1");
            project.SetValue("ProjectType", SharedGlobals.GetProjectType(OPTIMIZER_APPMODE.SMALLMOL));
            project.SetValue("MethodList", methodList);
            project.SetValue("CompoundList", string.Join(",", compoundNames.Select((name, i) => "c" + i)));
            project.Save();
        }

        #endregion

        #region User actions

        private static CheckBox SummaryView(Form form)
        {
            return FormHarness.AllControls(form).OfType<CheckBox>().First(box => box.Name == "ckSummaryView");
        }

        private static UltraGrid Grid(Form form, string name)
        {
            return FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == name);
        }

        /// <summary>The middle of the cell on screen, after scrolling the grid sideways to it.</summary>
        private static Point Center(UltraGrid grid, UltraGridCell cell)
        {
            Rectangle rect = cell.GetUIElement().Rect;
            HScrollBar bar = grid.Controls.OfType<HScrollBar>().First();
            if (bar.Visible && (rect.X < 0 || rect.Right > grid.ClientSize.Width - 20))
            {
                bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum - bar.LargeChange + 1, bar.Value + rect.X - 40));
                typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, bar.Value) });
                rect = cell.GetUIElement().Rect;
            }
            Assert.False(rect.IsEmpty, "cell not shown: " + cell.Column.Key);
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>The row selector left of the row's first cell.</summary>
        private static Point RowSelector(UltraGrid grid, UltraGridRow row)
        {
            Point first = Center(grid, row.Cells[row.Band.GetFirstVisibleCol(null, false)]);
            return new Point(first.X - row.Cells[row.Band.GetFirstVisibleCol(null, false)].GetUIElement().Rect.Width / 2 - 4, first.Y);
        }

        private static void Mouse(Control control, string handler, MouseButtons button, Point point)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, point.X, point.Y, 0) });
        }

        /// <summary>
        /// Right-clicks the grid at the point (mouse down and up, then the context-menu message the
        /// system sends) and chooses the item of the menu that opens.
        /// </summary>
        private static void ContextClick(UltraGrid grid, Point point, string itemName, Func<Form, bool> answer = null)
        {
            s_harness.AnswerDialogs(grid.FindForm(), answer ?? (dialog => FormHarness.ClickButton(dialog, "Yes")), () => ContextClickCore(grid, point, itemName));
        }

        private static void ContextClickCore(UltraGrid grid, Point point, string itemName)
        {
            Cursor.Position = grid.PointToScreen(point);
            Mouse(grid, "OnMouseDown", MouseButtons.Right, point);
            Mouse(grid, "OnMouseUp", MouseButtons.Right, point);
            Point screen = grid.PointToScreen(point);
            Message message = Message.Create(grid.Handle, 0x007B, grid.Handle, (IntPtr)((screen.Y << 16) | (screen.X & 0xFFFF)));
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { message });
            ContextMenuStrip menu = grid.ContextMenuStrip;
            FormHarness.Pump();
            ToolStripItem item = Find(menu.Items, itemName);
            Assert.True(item != null && item.Enabled, "no enabled context-menu item " + itemName);
            menu.Close();
            item.PerformClick();
            FormHarness.Pump();
        }

        /// <summary>
        /// Clicks the cell, types the text into its editor (or picks it from the drop-down) and
        /// presses Enter, answering Yes when asked.
        /// </summary>
        private static void Type(UltraGrid grid, UltraGridCell cell, string text)
        {
            Point point = Center(grid, cell);
            Mouse(grid, "OnMouseDown", MouseButtons.Left, point);
            Mouse(grid, "OnMouseUp", MouseButtons.Left, point);
            Mouse(grid, "OnMouseClick", MouseButtons.Left, point);
            Control editor = grid.Controls.Cast<Control>().First(control => control.Visible && (control is TextBox || control is ComboBox));
            ComboBox list = editor as ComboBox;
            if (null != list)
            {
                list.SelectedIndex = list.FindStringExact(text);
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
            }
            else
            {
                editor.Text = text;
            }
            s_harness.AnswerDialogs(grid.FindForm(), dialog => FormHarness.ClickButton(dialog, "Yes"), () =>
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(Keys.Enter) }));
        }

        /// <summary>Every element below the parent element.</summary>
        private static IEnumerable<UIElement> Descendants(UIElement parent)
        {
            foreach (UIElement child in parent.ChildElements)
            {
                yield return child;
                foreach (UIElement grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string itemName)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == itemName)
                {
                    return item;
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem found = null == dropDown ? null : Find(dropDown.DropDownItems, itemName);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion
    }
}

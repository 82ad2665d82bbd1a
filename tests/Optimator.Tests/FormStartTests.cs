/*
 * Starts the main form on FormHarness's temporary home and checks what the start path produces.
 * Each test runs its form work through RunOnUiThread, which runs it on an STA thread and rethrows
 * any failure, and StartForm creates, initializes, shows and pumps the form. The tests read the
 * state back by control name: the status bar's ProjectName panel, named text boxes, grid column
 * captions, tool strip item names, and a private context-menu map reached by reflection. The form
 * is always closed in a finally block, so the UI thread can end within RunOnUiThread's wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The start path of the main form, on the temporary home of FormHarness.
    /// </summary>
    public class FormStartTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own copied home,
        /// environment settings and database path.
        /// </summary>
        private readonly FormHarness m_harness = new FormHarness();

        public void Dispose()
        {
            // OptimatorProject is static and one test sets it, so it is cleared before the harness
            // restores the environment.
            OptimatorUI.OptimatorProject = null;
            m_harness.Dispose();
        }

        /// <summary>
        /// The default project is loaded, and every command PerformAction(CONTEXT_MENU_ITEMS)
        /// handles is offered by the main menu, the toolbar or the grid's context menu.
        /// </summary>
        [Fact]
        public void StartLoadsDefaultProjectAndOffersEveryCommand()
        {
            FormHarness.RunOnUiThread(() =>
            {
                OptimatorUI form = FormHarness.StartForm();
                try
                {
                    // The harness sets no project, so the form falls back to the default project.
                    Assert.Contains("DefaultProject", StatusBarText(form));
                    // The project's ranges reach their boxes: filling one box of a pair must not
                    // write the other, still empty box back into the project.
                    Assert.NotEqual("", BoxText(form, "txtFragCoarseFrom"));
                    Assert.NotEqual("", BoxText(form, "txtFragCoarseTo"));
                    Assert.NotEqual("", BoxText(form, "txtCECoarseTo"));
                    // A plain start is in small-molecule mode: the compound grid names compounds.
                    ColumnsCollection columns = FormHarness.AllControls(form).OfType<UltraGrid>().First(grid => grid.Name == "ultraGrid").DisplayLayout.Bands[0].Columns;
                    // Both captions are joined into one string so a single assertion reports both.
                    Assert.Equal("Compound Name|Formula", columns["CompoundName"].Header.Caption + "|" + columns["Formula"].Header.Caption);

                    HashSet<string> offered = new HashSet<string>();
                    foreach (ToolStrip strip in FormHarness.AllControls(form).OfType<ToolStrip>())
                    {
                        AddItemNames(strip.Items, offered);
                    }
                    // The grid's context menu items sit in this private map, keyed by name.
                    var contextItems = (Dictionary<string, ToolStripMenuItem>)typeof(OptimatorUI)
                        .GetField("m_mapContextMenuItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    offered.UnionWith(contextItems.Keys);

                    // Compared by enum name, so every menu, toolbar or context item handling a
                    // command must be named exactly like the enum member.
                    CONTEXT_MENU_ITEMS[] handled =
                    {
                        CONTEXT_MENU_ITEMS.NEW_PROJECT, CONTEXT_MENU_ITEMS.LOAD_PROJECT, CONTEXT_MENU_ITEMS.SAVE_PROJECT,
                        CONTEXT_MENU_ITEMS.SAVEAS_PROJECT, CONTEXT_MENU_ITEMS.SAVE_COMPOUNDS, CONTEXT_MENU_ITEMS.DELETE_PROJECT,
                        CONTEXT_MENU_ITEMS.EXIT, CONTEXT_MENU_ITEMS.COPY, CONTEXT_MENU_ITEMS.CUT, CONTEXT_MENU_ITEMS.PASTE,
                        CONTEXT_MENU_ITEMS.DELETE, CONTEXT_MENU_ITEMS.DELETE_ROW, CONTEXT_MENU_ITEMS.SELECT_ALL,
                        CONTEXT_MENU_ITEMS.FILLDOWN, CONTEXT_MENU_ITEMS.FILLCOLUMN, CONTEXT_MENU_ITEMS.CLEAR_FRAGMENTOR,
                        CONTEXT_MENU_ITEMS.CLEAR_CE, CONTEXT_MENU_ITEMS.CLEAR_RESULT, CONTEXT_MENU_ITEMS.SHOW_HIDE_COLS,
                        CONTEXT_MENU_ITEMS.TOGGLE_ROW_EXPANSION, CONTEXT_MENU_ITEMS.IMPORT_FR_DB, CONTEXT_MENU_ITEMS.IMPORT_FR_EXCEL,
                        CONTEXT_MENU_ITEMS.IMPORT_FR_METHODS, CONTEXT_MENU_ITEMS.EXPORT_TO_EXCEL, CONTEXT_MENU_ITEMS.START_OPTIMIZATION,
                        CONTEXT_MENU_ITEMS.STOP_OPTIMIZATION, CONTEXT_MENU_ITEMS.ION_BREAKDOWN_PROFILE, CONTEXT_MENU_ITEMS.ADD_ROW,
                        CONTEXT_MENU_ITEMS.ADD_CHILDROW, CONTEXT_MENU_ITEMS.UPDATE_RTS, CONTEXT_MENU_ITEMS.HELP_TOPICS,
                        CONTEXT_MENU_ITEMS.ABOUT_OPTIMIZER
                    };
                    // Fails if any handled command has no offered item with its name.
                    Assert.DoesNotContain(handled, item => !offered.Contains(item.ToString()));
                }
                finally
                {
                    form.Close();
                }
            });
        }

        /// <summary>
        /// "-s DB PROJ" opens that saved project, also when no project was saved last.
        /// </summary>
        [Fact]
        public void StartWithProjectOpensSavedProject()
        {
            // The project is saved into the same database folder the harness gives the form,
            // before the form starts.
            new TallalorDataSourceManager().SetDatabasePath(m_harness.DatabasePath);
            ProjectInfo project = new ProjectInfo();
            Assert.True(project.NewProject("Caffeine"));
            Assert.True(project.SetValue("ProjectType", SharedGlobals.GetProjectType(OPTIMIZER_APPMODE.SMALLMOL)));
            // A value unlike the defaults, so the check below shows the saved project's values
            // reached the box.
            Assert.True(project.SetValue("CETo", 42));
            Assert.True(project.Save());
            // Set only after the save succeeded; Dispose clears it again.
            OptimatorUI.OptimatorProject = "Caffeine";
            FormHarness.RunOnUiThread(() =>
            {
                OptimatorUI form = FormHarness.StartForm();
                try
                {
                    Assert.Contains("Caffeine", StatusBarText(form));
                    Assert.Equal("42", BoxText(form, "txtCECoarseTo"));
                }
                finally
                {
                    form.Close();
                }
            });
        }

        /// <summary>
        /// Closing the window stores its size and place, and the next start restores them.
        /// </summary>
        [Fact]
        public void ClosingStoresGeometryThatNextStartRestores()
        {
            // A size and position unlike the form's own start-up bounds, so only a restore can
            // match them.
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(40, 30, 900, 600);
            FormHarness.RunOnUiThread(() =>
            {
                OptimatorUI first = FormHarness.StartForm();
                first.Bounds = bounds;
                FormHarness.Pump();
                first.Close();
                // Closing a shown, non-modal form disposes it; the assertion confirms the close
                // went through and the geometry had its chance to be stored.
                Assert.True(first.IsDisposed);

                OptimatorUI second = FormHarness.StartForm();
                try
                {
                    // A fresh instance has only the stored geometry to take these bounds from.
                    Assert.Equal(bounds, second.Bounds);
                }
                finally
                {
                    second.Close();
                }
            });
        }

        #region Helpers

        private static string StatusBarText(Control form)
        {
            UltraStatusBar statusBar = FormHarness.AllControls(form).OfType<UltraStatusBar>().First();
            // The project name is read from the panel keyed ProjectName of the first status bar
            // found.
            return statusBar.Panels["ProjectName"].Text;
        }

        private static string BoxText(Control form, string name)
        {
            // First throws when no control has the name, so a renamed box fails the test.
            return FormHarness.AllControls(form).First(c => c.Name == name).Text;
        }

        /// <summary>
        /// Collects every item name, including those of drop-down children at any depth; unlike
        /// FormHarness.Find, disabled items count too.
        /// </summary>
        private static void AddItemNames(ToolStripItemCollection items, HashSet<string> names)
        {
            foreach (ToolStripItem item in items)
            {
                names.Add(item.Name);
                if (item is ToolStripDropDownItem dropDown)
                {
                    AddItemNames(dropDown.DropDownItems, names);
                }
            }
        }

        #endregion
    }
}

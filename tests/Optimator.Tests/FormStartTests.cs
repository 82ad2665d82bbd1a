using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Infragistics.Win.UltraWinStatusBar;
using Instrument;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The main form started as SingletonApp.Run starts it (new OptimatorUI(), InitializeUI(), shown)
    /// on a temporary home copied from the homes shipped beside OptimatorUI.exe.
    /// </summary>
    public class FormStartTests : IDisposable
    {
        private readonly string m_home = Path.Combine(Path.GetTempPath(), "FormStart_" + Guid.NewGuid().ToString("N"));
        private readonly string m_previousCustomerHome = Environment.GetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING);
        private readonly string m_previousInstallHome = Environment.GetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING);

        public FormStartTests()
        {
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Customer"), Path.Combine(m_home, "Customer"));
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install"), Path.Combine(m_home, "Install"));
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, Path.Combine(m_home, "Customer"));
            Environment.SetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING, Path.Combine(m_home, "Install"));
            // As "-s DB PROJ" would, without a project: the form opens the database of this home.
            OptimatorUI.OptimatorDatabase = Path.Combine(m_home, "Customer", "Databases", "Optimizer");
            OptimatorUI.OptimatorProject = null;
        }

        public void Dispose()
        {
            OptimatorUI.OptimatorDatabase = null;
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, m_previousCustomerHome);
            Environment.SetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING, m_previousInstallHome);
            try
            {
                Directory.Delete(m_home, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The default project is loaded, and every command PerformAction(CONTEXT_MENU_ITEMS)
        /// handles is offered by the main menu, the toolbar or the grid's context menu.
        /// </summary>
        [Fact]
        public void StartLoadsDefaultProjectAndOffersEveryCommand()
        {
            RunOnUiThread(() =>
            {
                OptimatorUI form = StartForm();
                try
                {
                    Assert.Contains("DefaultProject", StatusBarText(form));

                    HashSet<string> offered = new HashSet<string>();
                    foreach (ToolStrip strip in AllControls(form).OfType<ToolStrip>())
                    {
                        AddItemNames(strip.Items, offered);
                    }
                    var contextItems = (Dictionary<string, ToolStripMenuItem>)typeof(OptimatorUI)
                        .GetField("m_mapContextMenuItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    offered.UnionWith(contextItems.Keys);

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
                    Assert.DoesNotContain(handled, item => !offered.Contains(item.ToString()));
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
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(40, 30, 900, 600);
            RunOnUiThread(() =>
            {
                OptimatorUI first = StartForm();
                first.Bounds = bounds;
                Pump();
                first.Close();
                Assert.True(first.IsDisposed);

                OptimatorUI second = StartForm();
                try
                {
                    Assert.Equal(bounds, second.Bounds);
                }
                finally
                {
                    second.Close();
                }
            });
        }

        #region Helpers

        private static OptimatorUI StartForm()
        {
            OptimatorUI form = new OptimatorUI();
            form.InitializeUI();
            form.Show();
            Pump();
            return form;
        }

        private static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static void RunOnUiThread(Action action)
        {
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the form did not finish (a message box left open?)");
            if (failure != null)
            {
                throw new Exception("UI thread failed", failure);
            }
        }

        private static string StatusBarText(Control form)
        {
            UltraStatusBar statusBar = AllControls(form).OfType<UltraStatusBar>().First();
            return statusBar.Panels["ProjectName"].Text;
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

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

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }

        #endregion
    }
}

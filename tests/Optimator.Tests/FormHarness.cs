using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Instrument;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// A temporary home (copied from the homes shipped beside OptimatorUI.exe) and the main form started on it
    /// as SingletonApp.Run starts it; dialogs and message boxes are answered as a user would.
    /// </summary>
    internal sealed class FormHarness : IDisposable
    {
        #region Fields

        private readonly string m_previousCustomerHome = Environment.GetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING);
        private readonly string m_previousInstallHome = Environment.GetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING);

        /// <summary>The temporary home; Customer and Install below it.</summary>
        public readonly string Home = Path.Combine(Path.GetTempPath(), "OptimatorHome_" + Guid.NewGuid().ToString("N"));

        /// <summary>Texts of the message boxes and dialogs that were answered.</summary>
        public readonly List<string> Answered = new List<string>();

        #endregion

        public FormHarness()
        {
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Customer"), CustomerHome);
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Install"), Path.Combine(Home, "Install"));
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, CustomerHome);
            Environment.SetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING, Path.Combine(Home, "Install"));
            // As "-s DB PROJ" would, without a project: the form opens the database of this home.
            OptimatorUI.OptimatorDatabase = DatabasePath;
            OptimatorUI.OptimatorProject = null;
        }

        /// <summary>The customer home of the temporary home.</summary>
        public string CustomerHome
        {
            get { return Path.Combine(Home, "Customer"); }
        }

        /// <summary>The database folder the form opens.</summary>
        public string DatabasePath
        {
            get { return Path.Combine(CustomerHome, "Databases", "Optimizer"); }
        }

        public void Dispose()
        {
            OptimatorUI.OptimatorDatabase = null;
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, m_previousCustomerHome);
            Environment.SetEnvironmentVariable(AcquisitionSystem.INSTALL_HOME_SETTING, m_previousInstallHome);
            try
            {
                Directory.Delete(Home, true);
            }
            catch (IOException)
            {
            }
        }

        #region Form

        /// <summary>Creates, initializes and shows the main form.</summary>
        public static OptimatorUI StartForm()
        {
            OptimatorUI form = new OptimatorUI();
            form.InitializeUI();
            form.Show();
            Pump();
            return form;
        }

        /// <summary>Lets the form process its pending messages.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs the action on a UI (STA) thread and rethrows its failure.</summary>
        public static void RunOnUiThread(Action action)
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
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the form did not finish (a dialog left open?)");
            if (failure != null)
            {
                throw new Exception("UI thread failed", failure);
            }
        }

        /// <summary>Every control below the parent.</summary>
        public static IEnumerable<Control> AllControls(Control parent)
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

        /// <summary>Clicks the main-menu or toolbar item of that name, as a user would.</summary>
        public static void Click(Form form, string itemName)
        {
            ToolStripItem item = AllControls(form).OfType<ToolStrip>().Select(strip => Find(strip.Items, itemName)).FirstOrDefault(found => found != null);
            Assert.True(item != null, "no menu or toolbar item " + itemName);
            item.PerformClick();
            Pump();
        }

        private static ToolStripItem Find(ToolStripItemCollection items, string itemName)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Name == itemName && item.Enabled)
                {
                    return item;
                }
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                ToolStripItem found = dropDown == null ? null : Find(dropDown.DropDownItems, itemName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Answers every modal dialog (message box or the program's own dialogs) that opens while the action runs:
        /// the answer function gets the dialog and returns true once it has answered it (e.g. by setting
        /// DialogResult or clicking a button); a message box it leaves alone is answered with its first button.
        /// </summary>
        public void AnswerDialogs(Form owner, Func<Form, bool> answer, Action action)
        {
            HashSet<Form> seen = new HashSet<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (dialog == owner || !dialog.Visible || !dialog.Modal || seen.Contains(dialog))
                    {
                        continue;
                    }
                    seen.Add(dialog);
                    Answered.Add(dialog.Text + ": " + MessageOf(dialog));
                    if (!answer(dialog))
                    {
                        Button first = AllControls(dialog).OfType<Button>().FirstOrDefault();
                        if (first != null)
                        {
                            first.PerformClick();
                        }
                        else
                        {
                            dialog.Close();
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                Pump();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>The text a dialog shows: its labels, or the message Mono's message box draws itself.</summary>
        public static string MessageOf(Form dialog)
        {
            System.Reflection.FieldInfo text = dialog.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return text != null ? (string)text.GetValue(dialog) : string.Join(" ", AllControls(dialog).OfType<Label>().Select(label => label.Text));
        }

        /// <summary>Clicks the dialog's button with that text (mnemonics ignored); false when it has none.</summary>
        public static bool ClickButton(Form dialog, string text)
        {
            Button button = AllControls(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null)
            {
                return false;
            }
            button.PerformClick();
            return true;
        }

        /// <summary>
        /// Answers Mono's open or save file dialog: types the path into its file name box and presses
        /// Open or Save; false when the dialog is no file dialog.
        /// </summary>
        public static bool AnswerFileDialog(Form dialog, string path)
        {
            ComboBox fileName = AllControls(dialog).OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
            if (fileName == null)
            {
                return false;
            }
            // Mono's dialog falls back to the desktop folder when the folder it used last (a temporary
            // home of an earlier test) is gone, and refuses to open a file while that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            fileName.Text = path;
            return ClickButton(dialog, "Open") || ClickButton(dialog, "Save");
        }

        #endregion

        /// <summary>A new row of the table with the given column, value pairs.</summary>
        public static DataRow Row(DataTable table, params object[] values)
        {
            DataRow row = table.NewRow();
            for (int i = 0; i < values.Length; i += 2)
            {
                row[(string)values[i]] = values[i + 1];
            }
            return row;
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
    }
}

// Stand-in for TallalorNetWKCtrl.TallalorNetWKCtrl (the acquisition worklist control). A WinForms
// grid that shows a saved worklist, checks plate start positions and gives the acquisition homes.
// The homes come from the environment variables QQQ_CUSTOMER_HOME and QQQ_INSTALL_HOME, by
// default the folders CustomerHome and InstallHome beside the program.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace TallalorNetWKCtrl
{
    /// <summary>
    /// Worklist grid.
    /// </summary>
    public class TallalorNetWKCtrl : UserControl
    {
        #region Constants

        private const int MAX_ROWS = 16;
        private const int MAX_COLUMNS = 24;

        #endregion

        #region Fields

        private DataGridView m_grid = new DataGridView();

        #endregion

        /// <summary>
        /// Raised when a worklist is displayed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds the empty grid.
        /// </summary>
        public TallalorNetWKCtrl()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.Columns.Add("SampleName", "Sample Name");
            m_grid.Columns.Add("SamplePosition", "Sample Position");
            m_grid.Columns.Add("Method", "Method");
            m_grid.Columns.Add("DataFile", "Data File");
            this.Controls.Add(m_grid);
        }

        #region Homes

        /// <summary>
        /// The customer (data) home, ending in a directory separator.
        /// </summary>
        public static string GetQQQCustomerHome()
        {
            return GetHome("QQQ_CUSTOMER_HOME", "CustomerHome");
        }

        /// <summary>
        /// The install home, ending in a directory separator.
        /// </summary>
        public static string GetQQQInstallHome()
        {
            return GetHome("QQQ_INSTALL_HOME", "InstallHome");
        }

        private static string GetHome(string setting, string defaultFolder)
        {
            string home = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(home))
            {
                home = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, defaultFolder);
            }
            if (!home.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                home += Path.DirectorySeparatorChar;
            }
            return home;
        }

        #endregion

        #region Worklist

        /// <summary>
        /// Makes the grid read-only or editable.
        /// </summary>
        public void DisableEditWorklist(bool disable)
        {
            m_grid.ReadOnly = disable;
        }

        /// <summary>
        /// Shows the samples of a saved worklist.
        /// </summary>
        public void DisplayWorklist(string wklPath)
        {
            AGTPICWORKLISTLib.IAgtPicWklDataManager wdm = new AGTPICWORKLISTLib.AgtPicWklDataManager();
            AGTPICWORKLISTLib.SWkl_WorklistExecutionInfo execInfo;
            wdm.Initialize();
            wdm.LoadWorklist(wklPath, out execInfo);
            m_grid.Rows.Clear();
            for (int i = 0; i < wdm.GetJobCount(0); i++)
            {
                AGTPICWORKLISTLib.SWkl_SampleInfo job = wdm.GetJob(i);
                m_grid.Rows.Add(job.m_bstrSampleName, job.m_bstrSamplePosition, job.m_bstrAcqMethod, job.m_bstrDataFileName);
            }
            OnPropertyChanged("Worklist");
        }

        /// <summary>
        /// Empties the grid. Raises no PropertyChanged: the totals are updated when a worklist is displayed.
        /// </summary>
        public void ClearSampleList()
        {
            m_grid.Rows.Clear();
        }

        /// <summary>
        /// Number of samples shown.
        /// </summary>
        public int GetSampleCountinWorklist()
        {
            return m_grid.Rows.Count;
        }

        /// <summary>
        /// Checks a start position: a well "P&lt;n&gt;-&lt;row A-P&gt;&lt;column 1-24&gt;" or a vial
        /// "&lt;n&gt;" / "Vial &lt;n&gt;". platePos receives the plate ("P1") or "Vial".
        /// </summary>
        public bool ValidatePlateStartPosition(string start, ref string msg, ref string platePos)
        {
            string position = (start ?? string.Empty).Trim().ToUpper();
            int number;
            if (position.StartsWith("P"))
            {
                string[] parts = position.Split('-');
                if (parts.Length == 2 && int.TryParse(parts[0].Substring(1), out number) && number > 0 &&
                    parts[1].Length > 1 && parts[1][0] >= 'A' && parts[1][0] < 'A' + MAX_ROWS &&
                    int.TryParse(parts[1].Substring(1), out number) && number >= 1 && number <= MAX_COLUMNS)
                {
                    platePos = parts[0];
                    return true;
                }
            }
            else
            {
                string vial = position.StartsWith("VIAL") ? position.Substring(4).Trim() : position;
                if (int.TryParse(vial, out number) && number > 0)
                {
                    platePos = "Vial";
                    return true;
                }
            }
            msg = "Invalid start position: " + start;
            return false;
        }

        #endregion

        private void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}

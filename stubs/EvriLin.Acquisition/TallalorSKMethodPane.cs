// Stand-in for Agilent.TallalorSKMethodPane.TallalorSKMethodPane (the WPF pane holding one step's
// method export settings): method type, format, optimization, method name and limits.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Agilent.TallalorSKMethodPane
{
    /// <summary>
    /// Method export settings of one step.
    /// </summary>
    public class TallalorSKMethodPane : UserControl
    {
        /// <summary>
        /// Layout of the exported method.
        /// </summary>
        public enum EXPMETHODFORMAT
        {
            METHOD_TABULAR = 0,
            METHOD_TRIGGER = 1,
            METHOD_PLATFORM = 2
        }

        #region Fields

        private string m_stitle;
        private string m_expFileName = string.Empty;
        private string m_customeHome = string.Empty;
        private ComboBox m_methodTypeBox = new ComboBox();
        private ComboBox m_formatBox = new ComboBox();
        private ComboBox m_optimizeBox = new ComboBox();
        private TextBox m_nameBox = new TextBox();
        private TextBox m_dwellBox = new TextBox();
        private TextBox m_maxTransBox = new TextBox();
        private TextBox m_primaryBox = new TextBox();
        private CheckBox m_ignoreProteinBox = new CheckBox();

        #endregion

        /// <summary>
        /// Raised with the new method name as PropertyName when the method name changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds the pane of one step.
        /// </summary>
        public TallalorSKMethodPane(string stepTitle)
        {
            m_stitle = stepTitle;
            m_methodTypeBox.ItemsSource = new string[] { "Standard", "Scheduled", "Triggered" };
            m_formatBox.ItemsSource = new EXPMETHODFORMAT[] { EXPMETHODFORMAT.METHOD_TABULAR, EXPMETHODFORMAT.METHOD_TRIGGER, EXPMETHODFORMAT.METHOD_PLATFORM };
            m_optimizeBox.ItemsSource = new string[] { "None", "Collision Energy" };
            m_ignoreProteinBox.Content = "Ignore proteins";
            MethodType = "Standard";
            eMethodFormat = EXPMETHODFORMAT.METHOD_TABULAR;
            OptimizeType = "None";
            ExpFileName = stepTitle;
            Dwelltime = 20;
            MaxTrans = 100;
            NumTopasPrimary = 2;

            StackPanel panel = new StackPanel();
            AddRow(panel, "Method type:", m_methodTypeBox);
            AddRow(panel, "Method format:", m_formatBox);
            AddRow(panel, "Optimizing:", m_optimizeBox);
            AddRow(panel, "Method name:", m_nameBox);
            AddRow(panel, "Dwell time (ms):", m_dwellBox);
            AddRow(panel, "Max concurrent transitions:", m_maxTransBox);
            AddRow(panel, "Top as primary:", m_primaryBox);
            panel.Children.Add(m_ignoreProteinBox);
            this.Content = panel;
            m_nameBox.TextChanged += delegate { ExpFileName = m_nameBox.Text; };
        }

        #region Properties

        /// <summary>
        /// The step title given at construction.
        /// </summary>
        public string stitle
        {
            get { return m_stitle; }
        }

        /// <summary>
        /// Customer home of the methods.
        /// </summary>
        public string customeHome
        {
            set { m_customeHome = value; }
        }

        /// <summary>
        /// Standard, Scheduled or Triggered.
        /// </summary>
        public string MethodType
        {
            get { return m_methodTypeBox.SelectedItem as string; }
            set { m_methodTypeBox.SelectedItem = value; }
        }

        /// <summary>
        /// None or Collision Energy.
        /// </summary>
        public string OptimizeType
        {
            get { return m_optimizeBox.SelectedItem as string; }
            set { m_optimizeBox.SelectedItem = value; }
        }

        /// <summary>
        /// Format of the exported method.
        /// </summary>
        public EXPMETHODFORMAT eMethodFormat
        {
            get { return (EXPMETHODFORMAT)m_formatBox.SelectedIndex; }
            set { m_formatBox.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// Dwell time of a standard method, ms.
        /// </summary>
        public int Dwelltime
        {
            get { return ReadNumber(m_dwellBox); }
            set { m_dwellBox.Text = value.ToString(); }
        }

        /// <summary>
        /// Maximum concurrent transitions.
        /// </summary>
        public int MaxTrans
        {
            get { return ReadNumber(m_maxTransBox); }
            set { m_maxTransBox.Text = value.ToString(); }
        }

        /// <summary>
        /// Number of transitions used as primary in a triggered method.
        /// </summary>
        public int NumTopasPrimary
        {
            get { return ReadNumber(m_primaryBox); }
            set { m_primaryBox.Text = value.ToString(); }
        }

        /// <summary>
        /// Whether proteins are ignored when bucketing.
        /// </summary>
        public bool IgnoreProtein
        {
            get { return m_ignoreProteinBox.IsChecked == true; }
            set { m_ignoreProteinBox.IsChecked = value; }
        }

        /// <summary>
        /// Name of the exported method; a change is announced through PropertyChanged.
        /// </summary>
        public string ExpFileName
        {
            get { return m_expFileName; }
            set
            {
                if (value != m_expFileName)
                {
                    m_expFileName = value ?? string.Empty;
                    if (m_nameBox.Text != m_expFileName)
                    {
                        m_nameBox.Text = m_expFileName;
                    }
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs(m_expFileName));
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks the settings shown; msg tells the first fault.
        /// </summary>
        public bool ValidateSettings(ref string msg)
        {
            if (string.IsNullOrEmpty(ExpFileName.Trim()))
            {
                msg = m_stitle + ": the method name cannot be empty.";
                return false;
            }
            if (MethodType == "Standard" && Dwelltime < 1)
            {
                msg = m_stitle + ": the dwell time must be at least 1 ms.";
                return false;
            }
            if (eMethodFormat != EXPMETHODFORMAT.METHOD_TRIGGER && MaxTrans < 1)
            {
                msg = m_stitle + ": the maximum concurrent transitions must be at least 1.";
                return false;
            }
            if (MethodType == "Triggered" && NumTopasPrimary < 1)
            {
                msg = m_stitle + ": the number of primary transitions must be at least 1.";
                return false;
            }
            return true;
        }

        /// <summary>
        /// The properties read and write the controls, so there is nothing to copy either way.
        /// </summary>
        public void UpdateLayoutFromSettings(bool toSettings)
        {
        }

        #endregion

        private static void AddRow(StackPanel panel, string label, Control control)
        {
            panel.Children.Add(new Label() { Content = label });
            panel.Children.Add(control);
        }

        private static int ReadNumber(TextBox box)
        {
            int value;
            return int.TryParse(box.Text, out value) ? value : 0;
        }
    }
}

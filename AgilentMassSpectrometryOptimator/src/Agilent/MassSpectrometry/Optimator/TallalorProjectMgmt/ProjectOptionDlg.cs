namespace Infragistics.Win.OptimatorPlugins.TallalorProjectMgmt
{
    // The usings sit inside the namespace so that the WinForms names are found before those of the
    // enclosing Infragistics.Win namespace.
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks whether imported records go into the current project or into a new one; the help button
    /// and F1 raise HelpRequested with the dialog as sender.
    /// </summary>
    internal class ProjectOptionDlg : Form
    {
        #region Fields

        private RadioButton m_radioCurrentProject;
        private RadioButton m_radioNewProject;
        private Button m_btnOK;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the dialog with the current project chosen.
        /// </summary>
        public ProjectOptionDlg()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the records go into the project open now.
        /// </summary>
        public bool AddRecordsIntoCurrentProject
        {
            get { return m_radioCurrentProject.Checked; }
        }

        /// <summary>
        /// True when a new project is created for the records.
        /// </summary>
        public bool AddRecordsIntoNewProject
        {
            get { return m_radioNewProject.Checked; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lays out the two choices and the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            Label labelQuestion = new Label();
            labelQuestion.Text = "No saved project holds these compounds with these methods. Add the records to:";
            labelQuestion.Location = new Point(12, 12);
            labelQuestion.Size = new Size(330, 32);

            m_radioCurrentProject = new RadioButton();
            m_radioCurrentProject.Name = "radioCurrentProject";
            m_radioCurrentProject.Text = "The current project";
            m_radioCurrentProject.Location = new Point(24, 50);
            m_radioCurrentProject.Size = new Size(300, 22);
            m_radioCurrentProject.Checked = true;

            m_radioNewProject = new RadioButton();
            m_radioNewProject.Name = "radioNewProject";
            m_radioNewProject.Text = "A new project";
            m_radioNewProject.Location = new Point(24, 76);
            m_radioNewProject.Size = new Size(300, 22);

            m_btnOK = new Button();
            m_btnOK.Name = "btnOK";
            m_btnOK.Text = "OK";
            m_btnOK.DialogResult = DialogResult.OK;
            m_btnOK.Location = new Point(186, 112);
            m_btnOK.Size = new Size(75, 25);

            m_btnCancel = new Button();
            m_btnCancel.Name = "btnCancel";
            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(267, 112);
            m_btnCancel.Size = new Size(75, 25);

            this.Name = "ProjectOptionDlg";
            this.Text = "Add Records";
            this.ClientSize = new Size(354, 149);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.HelpButton = true;
            this.ShowInTaskbar = false;
            this.AcceptButton = m_btnOK;
            this.CancelButton = m_btnCancel;
            this.Controls.AddRange(new Control[] { labelQuestion, m_radioCurrentProject, m_radioNewProject, m_btnOK, m_btnCancel });
        }

        #endregion
    }
}

/*
 * Shows the compound records supplied by the browser object in a read-only, multi-select grid and
 * hands the user's choice back through SelectedRecords. The constructor takes the title, the note
 * and the first list of records from the browser. LoadRecords rebinds the grid whenever the
 * database changes, which happens after a delete or a folder switch, and clears the selection each
 * time. UpdateButtons keeps Import and Delete enabled only while rows are selected. Delete passes
 * the selected rows, together with the bound table, to the browser, which maps each row to its
 * database row; the grid then reloads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.Optimator.CompoundsBrowser
{
    /// <summary>
    /// Window of the compounds browser: a grid of the database's records, from which the user picks
    /// the records to import or deletes records from the database.
    /// </summary>
    internal class CompoundsBrowserDlg : Form
    {
        #region Fields

        private TallalorOptCompoundsBrowser m_browser;
        /// <summary>
        /// The table bound to the grid. DeleteRecords needs this same instance, because the browser
        /// finds each selected row by its index in it.
        /// </summary>
        private DataTable m_records;
        /// <summary>
        /// Starts as an empty list, so SelectedRecords is never null when the window closes through
        /// Cancel or the close box.
        /// </summary>
        private List<DataRow> m_selectedRecords = new List<DataRow>();
        private Label m_lblDatabase;
        private Label m_lblNote;
        private DataGridView m_gridRecords;
        private Button m_btnDatabase;
        private Button m_btnDelete;
        private Button m_btnImport;
        private Button m_btnCancel;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the window and lists the records of the browser's database.
        /// </summary>
        public CompoundsBrowserDlg(TallalorOptCompoundsBrowser browser)
        {
            m_browser = browser;
            // Must run before the label and the grid are used below, because it creates them.
            InitializeComponent();
            this.Text = browser.Title;
            m_lblNote.Text = browser.ProjectNote;
            LoadRecords();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The records picked when the window closed with OK.
        /// </summary>
        public List<DataRow> SelectedRecords
        {
            get { return m_selectedRecords; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lays out the grid and the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            m_lblDatabase = new Label();
            m_lblDatabase.Name = "lblDatabase";
            m_lblDatabase.Location = new Point(12, 12);
            m_lblDatabase.Size = new Size(660, 18);
            m_lblDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_btnDatabase = new Button();
            m_btnDatabase.Name = "btnDatabase";
            m_btnDatabase.Text = "Database...";
            m_btnDatabase.Location = new Point(682, 8);
            m_btnDatabase.Size = new Size(90, 25);
            m_btnDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_btnDatabase.Click += new EventHandler(btnDatabase_Click);

            m_gridRecords = new DataGridView();
            m_gridRecords.Name = "gridRecords";
            m_gridRecords.Location = new Point(12, 40);
            m_gridRecords.Size = new Size(760, 380);
            m_gridRecords.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_gridRecords.ReadOnly = true;
            m_gridRecords.AllowUserToAddRows = false;
            m_gridRecords.AllowUserToDeleteRows = false;
            m_gridRecords.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_gridRecords.MultiSelect = true;
            m_gridRecords.RowHeadersVisible = false;
            m_gridRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            m_gridRecords.SelectionChanged += new EventHandler(gridRecords_SelectionChanged);

            m_lblNote = new Label();
            m_lblNote.Name = "lblNote";
            m_lblNote.Location = new Point(12, 432);
            m_lblNote.Size = new Size(420, 30);
            m_lblNote.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            m_btnDelete = new Button();
            m_btnDelete.Name = "btnDelete";
            m_btnDelete.Text = "Delete";
            m_btnDelete.Location = new Point(442, 432);
            m_btnDelete.Size = new Size(100, 25);
            m_btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_btnDelete.Click += new EventHandler(btnDelete_Click);

            m_btnImport = new Button();
            m_btnImport.Name = "btnImport";
            m_btnImport.Text = "Import";
            m_btnImport.Location = new Point(562, 432);
            m_btnImport.Size = new Size(100, 25);
            m_btnImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_btnImport.Click += new EventHandler(btnImport_Click);

            m_btnCancel = new Button();
            m_btnCancel.Name = "btnCancel";
            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(672, 432);
            m_btnCancel.Size = new Size(100, 25);
            m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            this.Name = "CompoundsBrowserDlg";
            this.ClientSize = new Size(784, 469);
            this.MinimumSize = new Size(500, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.CancelButton = m_btnCancel;
            this.Controls.AddRange(new Control[] { m_lblDatabase, m_btnDatabase, m_gridRecords, m_lblNote, m_btnDelete, m_btnImport, m_btnCancel });
            this.Shown += new EventHandler(CompoundsBrowserDlg_Shown);
        }

        /// <summary>
        /// Reads the records again and shows them with nothing selected.
        /// </summary>
        private void LoadRecords()
        {
            m_lblDatabase.Text = "Database: " + m_browser.DatabasePath;
            m_records = m_browser.LoadRecords();
            // Binding a new table replaces the old rows. Rows taken from an earlier table no
            // longer match what the grid shows.
            m_gridRecords.DataSource = m_records;
            // Clears the selection so no record from the previous list stays picked. UpdateButtons
            // then disables Import and Delete until the user selects again.
            m_gridRecords.ClearSelection();
            UpdateButtons();
        }

        /// <summary>
        /// The records of the selected grid rows, in grid order.
        /// </summary>
        private List<DataRow> GetSelectedRecords()
        {
            List<DataRow> records = new List<DataRow>();
            // Walks all rows rather than SelectedRows, so the result follows the displayed order
            // and not the order in which rows were clicked.
            foreach (DataGridViewRow gridRow in m_gridRecords.Rows)
            {
                // Because the grid is bound to a DataTable, each row is backed by a DataRowView.
                // Rows without one are skipped.
                DataRowView rowView = gridRow.DataBoundItem as DataRowView;
                if (gridRow.Selected && rowView != null)
                {
                    records.Add(rowView.Row);
                }
            }
            return records;
        }

        /// <summary>
        /// Import and Delete need a selection.
        /// </summary>
        private void UpdateButtons()
        {
            // With FullRowSelect, every selection is a whole row, so SelectedRows counts
            // everything the user picked.
            bool hasSelection = m_gridRecords.SelectedRows.Count > 0;
            m_btnImport.Enabled = hasSelection;
            m_btnDelete.Enabled = hasSelection;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Starts with nothing selected (the grid selects its first row when shown).
        /// </summary>
        private void CompoundsBrowserDlg_Shown(object sender, EventArgs e)
        {
            m_gridRecords.ClearSelection();
            UpdateButtons();
        }

        /// <summary>
        /// Enables the buttons that act on the selection.
        /// </summary>
        private void gridRecords_SelectionChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Closes the window with the selected records.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            m_selectedRecords = GetSelectedRecords();
            // When nothing is selected, DialogResult stays unset and the window remains open.
            if (m_selectedRecords.Count > 0)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Deletes the selected records from the database after the user confirms.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<DataRow> records = GetSelectedRecords();
            // The check is short-circuited: with nothing selected, no question is asked. A "No"
            // answer leaves the database untouched.
            if (records.Count == 0 ||
                MessageBox.Show(this, "Delete the " + records.Count + " selected record(s) from the database?", this.Text,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The browser deletes each row's lowest-level database row and saves. False means the
            // save failed.
            if (!m_browser.DeleteRecords(m_records, records))
            {
                MessageBox.Show(this, "The database could not be written.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reloads whether or not the save succeeded, so the grid shows what the database now
            // returns.
            LoadRecords();
        }

        /// <summary>
        /// Lets the user browse another database folder.
        /// </summary>
        private void btnDatabase_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = "Select the Optimizer database folder";
                // The folder dialog opens at the current database folder.
                folderDialog.SelectedPath = m_browser.DatabasePath;
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the path creates any missing table files in the new folder before
                    // LoadRecords reads from it.
                    m_browser.SetDatabasePath(folderDialog.SelectedPath);
                    LoadRecords();
                }
            }
        }

        #endregion
    }
}

// Stands in for Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog (the method
// selection dialog of the acquisition suite), written from the callers in
// AgilentMassSpectrometryOptimator: a WinForms dialog that picks one or several acquisition
// method folders (*.m) or *.m files.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyFileDialogPlugins;

namespace Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog
{
    #region DialogMode

    /// <summary>
    /// What the dialog is opened for.
    /// </summary>
    public enum DialogMode
    {
        /// <summary>
        /// Pick existing methods.
        /// </summary>
        OPEN
    }

    #endregion

    #region ITallalorFileSelectionDialog

    /// <summary>
    /// Method selection dialog as the form uses it.
    /// </summary>
    public interface ITallalorFileSelectionDialog
    {
        /// <summary>
        /// Whether several methods may be picked.
        /// </summary>
        bool AllowMultiSelect { get; set; }

        /// <summary>
        /// Plug-in of the dialog: a <see cref="MethodInfoUC"/> that shows the method under the cursor,
        /// or a <see cref="DAMethodFilter"/> that lists only methods it accepts.
        /// </summary>
        object AppPlugIn { get; set; }

        /// <summary>
        /// Title of the dialog window.
        /// </summary>
        string DialogTitle { get; set; }

        /// <summary>
        /// Help file opened by the Help button.
        /// </summary>
        string HelpFile { get; set; }

        /// <summary>
        /// Topic of the help file.
        /// </summary>
        string HelpId { get; set; }

        /// <summary>
        /// Folder listed first.
        /// </summary>
        string InitialDirectory { get; set; }

        /// <summary>
        /// Sets the mode and clears the previous selection.
        /// </summary>
        void Initialize(DialogMode mode);

        /// <summary>
        /// Shows the dialog modally; true when methods were picked (see SelectedFilePaths).
        /// </summary>
        bool ShowDialog();

        /// <summary>
        /// Full paths of the picked methods after ShowDialog returned true.
        /// </summary>
        string[] SelectedFilePaths { get; }
    }

    #endregion

    #region TallalorDialog

    /// <summary>
    /// The method selection dialog: lists the folders and *.m methods of a folder, opens subfolders on
    /// a double click and returns the picked methods.
    /// </summary>
    public class TallalorDialog : ITallalorFileSelectionDialog
    {
        #region Constants

        /// <summary>
        /// Extension of acquisition and analysis methods.
        /// </summary>
        private const string METHOD_EXTENSION = ".m";

        #endregion

        #region Fields

        private string[] m_selectedFilePaths = new string[0];
        private string m_currentDirectory = string.Empty;
        private Form m_form;
        private TextBox m_textBoxDirectory;
        private ListView m_listView;
        private TextBox m_textBoxFileName;

        #endregion

        #region Properties

        /// <summary>
        /// Whether several methods may be picked.
        /// </summary>
        public bool AllowMultiSelect { get; set; }

        /// <summary>
        /// Plug-in of the dialog (MethodInfoUC or DAMethodFilter).
        /// </summary>
        public object AppPlugIn { get; set; }

        /// <summary>
        /// Title of the dialog window.
        /// </summary>
        public string DialogTitle { get; set; }

        /// <summary>
        /// Help file opened by the Help button.
        /// </summary>
        public string HelpFile { get; set; }

        /// <summary>
        /// Topic of the help file.
        /// </summary>
        public string HelpId { get; set; }

        /// <summary>
        /// Folder listed first.
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary>
        /// Full paths of the picked methods.
        /// </summary>
        public string[] SelectedFilePaths
        {
            get { return m_selectedFilePaths; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the previous selection; OPEN is the only mode.
        /// </summary>
        public void Initialize(DialogMode mode)
        {
            m_selectedFilePaths = new string[0];
        }

        /// <summary>
        /// Shows the dialog modally; true when at least one method was picked.
        /// </summary>
        public bool ShowDialog()
        {
            m_selectedFilePaths = new string[0];
            using (m_form = CreateForm())
            {
                string start = InitialDirectory;
                if (string.IsNullOrEmpty(start) || !Directory.Exists(start))
                {
                    start = Environment.CurrentDirectory;
                }
                ListDirectory(start);
                return m_form.ShowDialog() == DialogResult.OK && m_selectedFilePaths.Length > 0;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the dialog window.
        /// </summary>
        private Form CreateForm()
        {
            Form form = new Form();
            form.Text = string.IsNullOrEmpty(DialogTitle) ? "Open Method" : DialogTitle;
            form.Size = new Size(640, 440);
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.ShowInTaskbar = false;

            Label labelDirectory = new Label { Text = "Look in:", Location = new Point(8, 12), AutoSize = true };
            m_textBoxDirectory = new TextBox { Name = "textBoxDirectory", Location = new Point(70, 8), Width = 390, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_textBoxDirectory.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter && Directory.Exists(m_textBoxDirectory.Text))
                {
                    ListDirectory(m_textBoxDirectory.Text);
                    e.Handled = true;
                }
            };
            Button buttonUp = new Button { Name = "buttonUp", Text = "Up", Location = new Point(466, 7), Width = 60, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonUp.Click += delegate
            {
                DirectoryInfo parent = Directory.GetParent(m_currentDirectory.TrimEnd(Path.DirectorySeparatorChar, '\\'));
                if (parent != null)
                {
                    ListDirectory(parent.FullName);
                }
            };
            Button buttonBrowse = new Button { Name = "buttonBrowse", Text = "Browse...", Location = new Point(532, 7), Width = 84, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            buttonBrowse.Click += delegate
            {
                using (FolderBrowserDialog browser = new FolderBrowserDialog())
                {
                    browser.SelectedPath = m_currentDirectory;
                    if (browser.ShowDialog(m_form) == DialogResult.OK)
                    {
                        ListDirectory(browser.SelectedPath);
                    }
                }
            };

            MethodInfoUC methodInfo = AppPlugIn as MethodInfoUC;
            m_listView = new ListView { Name = "listViewMethods", View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = AllowMultiSelect };
            m_listView.Location = new Point(8, 38);
            m_listView.Size = new Size(methodInfo != null ? 400 : 608, 290);
            m_listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_listView.Columns.Add("Name", 260);
            m_listView.Columns.Add("Modified", 130);
            m_listView.SelectedIndexChanged += delegate
            {
                List<string> names = new List<string>();
                foreach (ListViewItem item in m_listView.SelectedItems)
                {
                    if (IsMethod((string)item.Tag))
                    {
                        names.Add(item.Text);
                    }
                }
                if (names.Count > 0)
                {
                    m_textBoxFileName.Text = string.Join(";", names.ToArray());
                }
                if (methodInfo != null && m_listView.SelectedItems.Count > 0)
                {
                    methodInfo.ShowMethod((string)m_listView.SelectedItems[0].Tag);
                }
            };
            m_listView.ItemActivate += delegate
            {
                string path = (string)m_listView.SelectedItems[0].Tag;
                if (IsMethod(path))
                {
                    Accept();
                }
                else
                {
                    ListDirectory(path);
                }
            };
            if (methodInfo != null)
            {
                methodInfo.Location = new Point(414, 38);
                methodInfo.Size = new Size(202, 290);
                methodInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
                form.Controls.Add(methodInfo);
            }

            Label labelFileName = new Label { Text = "Method:", Location = new Point(8, 342), AutoSize = true, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            m_textBoxFileName = new TextBox { Name = "textBoxFileName", Location = new Point(70, 338), Width = 546, Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };

            Button buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(370, 372), Width = 76, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonOK.Click += delegate { Accept(); };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(455, 372), Width = 76, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button buttonHelp = new Button { Name = "buttonHelp", Text = "Help", Location = new Point(540, 372), Width = 76, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            buttonHelp.Enabled = !string.IsNullOrEmpty(HelpFile);
            buttonHelp.Click += delegate
            {
                if (string.IsNullOrEmpty(HelpId))
                {
                    Help.ShowHelp(m_form, HelpFile);
                }
                else
                {
                    Help.ShowHelp(m_form, HelpFile, HelpNavigator.TopicId, HelpId);
                }
            };

            form.Controls.AddRange(new Control[] { labelDirectory, m_textBoxDirectory, buttonUp, buttonBrowse, m_listView, labelFileName, m_textBoxFileName, buttonOK, buttonCancel, buttonHelp });
            form.AcceptButton = buttonOK;
            form.CancelButton = buttonCancel;
            form.FormClosed += delegate
            {
                // The plug-in control outlives the window; it is shown again next time.
                if (methodInfo != null)
                {
                    form.Controls.Remove(methodInfo);
                }
            };
            return form;
        }

        /// <summary>
        /// Lists the subfolders and the methods of a folder.
        /// </summary>
        private void ListDirectory(string directory)
        {
            m_currentDirectory = Path.GetFullPath(directory);
            m_textBoxDirectory.Text = m_currentDirectory;
            m_listView.BeginUpdate();
            m_listView.Items.Clear();
            string[] folders = Directory.GetDirectories(m_currentDirectory);
            Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
            foreach (string folder in folders)
            {
                if (!IsMethod(folder) || IsAccepted(folder))
                {
                    AddItem(folder, Directory.GetLastWriteTime(folder));
                }
            }
            string[] files = Directory.GetFiles(m_currentDirectory, "*" + METHOD_EXTENSION);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                if (IsMethod(file) && IsAccepted(file))
                {
                    AddItem(file, File.GetLastWriteTime(file));
                }
            }
            m_listView.EndUpdate();
        }

        /// <summary>
        /// Adds one row to the list.
        /// </summary>
        private void AddItem(string path, DateTime modified)
        {
            ListViewItem item = new ListViewItem(Path.GetFileName(path));
            item.SubItems.Add(modified.ToString("g"));
            item.Tag = path;
            m_listView.Items.Add(item);
        }

        /// <summary>
        /// Takes the methods named in the text box (names in the listed folder or full paths,
        /// separated by ';') and closes the dialog when they all exist.
        /// </summary>
        private void Accept()
        {
            List<string> paths = new List<string>();
            foreach (string name in m_textBoxFileName.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string path = Path.Combine(m_currentDirectory, name.Trim());
                if (!IsMethod(path) || !(Directory.Exists(path) || File.Exists(path)) || !IsAccepted(path))
                {
                    MessageBox.Show(m_form, "'" + name.Trim() + "' is not a method.", m_form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                paths.Add(Path.GetFullPath(path));
            }
            if (paths.Count == 0 || (paths.Count > 1 && !AllowMultiSelect))
            {
                return;
            }
            m_selectedFilePaths = paths.ToArray();
            m_form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// True when the path names a method (*.m).
        /// </summary>
        private static bool IsMethod(string path)
        {
            return string.Equals(Path.GetExtension(path.TrimEnd(Path.DirectorySeparatorChar, '\\')), METHOD_EXTENSION, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True unless a DAMethodFilter plug-in rejects the method.
        /// </summary>
        private bool IsAccepted(string methodPath)
        {
            DAMethodFilter filter = AppPlugIn as DAMethodFilter;
            return filter == null || filter.IsDAMethod(methodPath);
        }

        #endregion
    }

    #endregion
}

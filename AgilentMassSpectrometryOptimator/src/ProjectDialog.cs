/*
 * A modal WinForms dialog that lets the user choose project names to open or delete, or type a
 * name to save under. The constructor that takes a dialog type sets the caption, the OK label,
 * whether the name box shows, and the list's selection mode, then fills the list from ProjectInfo.
 * The list-selection and text-change handlers decide whether OK is enabled. OK, also reached by
 * double-click or Enter, fills ProjectNames and closes with DialogResult.OK; the caller reads
 * ProjectNames after the dialog returns. Call ExcludeProject and SetCurrentProjectName after
 * construction and before showing the dialog, because save mode compares the typed name against
 * both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Agilent.MassSpectrometry.Optimator.Shared;


namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal class ProjectDialog : Form
    {
        /// <summary>
        /// The dialog's result. It is filled only by btnOK_Click just before closing with OK, and
        /// is left empty when the user declines to replace an existing project.
        /// </summary>
        List<string> m_projectNames = new List<string>();
        ToolTip m_toolTipError = new ToolTip();
        /// <summary>
        /// Name given to SetCurrentProjectName. In save mode it decides whether an existing name
        /// gets the replace prompt or the overwrite prompt.
        /// </summary>
        string m_currentProjectName = string.Empty;
        /// <summary>
        /// In save mode, a typed name equal to this one, ignoring case, does not get OK re-enabled
        /// by the list-match loop in txtProjectName_TextChanged.
        /// </summary>
        private string m_ExcludeProject = string.Empty;
        private DIALOGTYPE m_dialogtype;
        /// <summary>
        /// Unfiltered list of every project name. Save mode uses it to detect existing names, so a
        /// project of a type not shown in the list still counts as existing.
        /// </summary>
        private List<string> m_AllProjectsNamesFromDB = new List<string>();

        private System.ComponentModel.IContainer components = null;
        private ListBox lstProjectList;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtProjectName;
        private CheckBox chkShowStudies;

        public enum DIALOGTYPE
        {
            LOADPROJECT = 1,
            SAVEPROJECT,
            DELETEPROJECT
        }

        /// <summary>
        /// Fills the list box with the names for the current mode and caches the unfiltered names.
        /// It needs the controls that InitializeComponent creates, so it must run after that call.
        /// </summary>
        private void InitializeProjectList()
        {
            List<string> projectNames;

            // The list type depends on the application mode: Peptide for PEPTIDE, NONE
            // otherwise.
            if (OptimatorUI.OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                projectNames = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.Peptide);
            else
                projectNames = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.NONE);
            lstProjectList.Items.Clear();
            foreach (string sName in projectNames)
            {
                lstProjectList.Items.Add(sName);
            }

            m_AllProjectsNamesFromDB = ProjectInfo.GetProjectList();       
        }
		
        /// <summary>
        /// Load and delete modes hide the name box; delete mode also allows several selections. Any
        /// other value sets up save mode.
        /// </summary>
        public ProjectDialog(DIALOGTYPE type)
        {
            m_dialogtype = type;
            InitializeComponent();
            InitializeProjectList();
            if (type == DIALOGTYPE.LOADPROJECT)
            {
                this.Text = Properties.Resource.DLG_PROJECT_LOADTYPE;
                txtProjectName.Visible = false;
                btnOK.Text = "Open";

            }
            else if (type == DIALOGTYPE.DELETEPROJECT)
            {
                this.Text = Properties.Resource.DLG_PROJECT_LOADTYPE;
                txtProjectName.Visible = false;
                btnOK.Text = "Delete";
                lstProjectList.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                this.Text = Properties.Resource.DLG_PROJECT_SAVETYPE;

                // Moves the name box up into the bottom of the list's area and shrinks the list by
                // the box's height so they do not overlap. For example, a list spanning 1 to 174
                // and a 20-pixel box give a box top of 154 and a list height of 153.
                txtProjectName.Top = lstProjectList.Bottom - txtProjectName.Height;
                lstProjectList.Height = lstProjectList.Height - txtProjectName.Height;
                btnOK.Text = "Save";
            }

            // OK stays disabled until a list selection or a valid typed name enables it.
            btnOK.Enabled = false;
        }

        /// <summary>
        /// Shows a caller-supplied list without querying ProjectInfo, so m_AllProjectsNamesFromDB
        /// stays empty. The mode is always load, and the button keeps its designer text.
        /// </summary>
        public ProjectDialog(List<string> projectList)
        {
            InitializeComponent();

            foreach (string projectName in projectList)
            {
                lstProjectList.Items.Add(projectName);
            }
            
            m_dialogtype = DIALOGTYPE.LOADPROJECT;
            if (m_dialogtype == DIALOGTYPE.LOADPROJECT)
            {
                this.Text = Properties.Resource.DLG_PROJECT_LOADTYPE;
                txtProjectName.Visible = false;
            }

            btnOK.Enabled = false;
        }

        public void ExcludeProject(string projectName)
        {
            m_ExcludeProject = projectName;
        }

        /// <summary>
        /// set current project name so that same project name can be used again.
        /// </summary>
        public void SetCurrentProjectName(string projectName)
        {
            if (!string.IsNullOrEmpty(projectName))
            {
                txtProjectName.Text =  projectName;
                m_currentProjectName = projectName;
            }
        }

        /// <summary>
        /// Holds one name after load or save, and one or more names after delete.
        /// </summary>
        public List<string> ProjectNames
        {
            get { return m_projectNames; }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            
            if(m_dialogtype == DIALOGTYPE.LOADPROJECT)
            {
                m_projectNames.Clear();
                // Reads SelectedIndex directly; every path that reaches here runs only while a
                // selection exists.
                m_projectNames.Add((string)lstProjectList.Items[lstProjectList.SelectedIndex]);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
                return;
            }

            if(m_dialogtype == DIALOGTYPE.DELETEPROJECT)
            {
                // The No button is the default, so pressing Enter does not delete anything.
                if (DialogResult.Yes != MessageBox.Show(Properties.Resource.MSG_PROJECT_DELETE_YESNO, Properties.Resource.MSG_TITLE_OPTIMATOR, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    return;
                }

                m_projectNames.Clear();
                foreach(object name in lstProjectList.SelectedItems)
                {
                    m_projectNames.Add(name.ToString());
                }
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
                return;
            }

            // Trimmed, case-insensitive search of all stored names, not only those listed.
            bool isProjectExist = false;
            foreach (string proName in m_AllProjectsNamesFromDB)
            {
                if (string.Compare(proName, txtProjectName.Text.Trim(), true) == 0)
                {
                    isProjectExist = true;
                    break;
                }
            }
            bool isReplaceYes = false;
            // A name matching another existing project gets the replace prompt; a name matching
            // the current project gets the overwrite prompt. Both default to No.
            if (isProjectExist && string.Compare(m_currentProjectName.Trim(), txtProjectName.Text.Trim(), true) != 0)
            {
                if (DialogResult.Yes == MessageBox.Show(Properties.Resource.PROJECT_EXIST + " " + Properties.Resource.REPLACE_YESNO,
                    Properties.Resource.MSG_TITLE_REPLACE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    isReplaceYes = true;
                }
            }
            else if (isProjectExist && string.Compare(m_currentProjectName.Trim(), txtProjectName.Text.Trim(), true) == 0)
            {
                if (DialogResult.Yes == MessageBox.Show(Properties.Resource.PROJECT_EXIST + " " + Properties.Resource.OVERWRITE_YESNO,
                    Properties.Resource.MSG_TITLE_REPLACE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2))
                {
                    isReplaceYes = true;
                }
            }
            if (isProjectExist)
            {
                if (isReplaceYes)
                {
                    m_projectNames.Clear();
                    m_projectNames.Add(txtProjectName.Text);
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                    return;
                }
            }
            else 
            { 
                    m_projectNames.Clear();
                    m_projectNames.Add(txtProjectName.Text.Trim());
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                    return;
            }

            // Reached only when the name exists and the user answered No. The dialog stays open
            // with an empty result.
            m_projectNames.Clear();
            
        }

        /// <summary>
        /// OK is enabled before the name is copied in. In save mode, copying the name raises
        /// TextChanged, which can disable OK again when the name fails validation.
        /// </summary>
        private void lstProjectList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(lstProjectList.SelectedItems.Count > 0)
            {
                btnOK.Enabled = true;
                txtProjectName.Text = (string)lstProjectList.Items[lstProjectList.SelectedIndex];
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// Validates the typed name in save mode only. The name must not be DefaultProject in any
        /// case, and the untrimmed text must match the project-name pattern.
        /// </summary>
        private void txtProjectName_TextChanged(object sender, EventArgs e)
        {
            bool isValid = true;
            if (m_dialogtype == DIALOGTYPE.LOADPROJECT || m_dialogtype == DIALOGTYPE.DELETEPROJECT) 
            {
                return;
            }

            if (string.Compare(txtProjectName.Text.Trim(), "DefaultProject", true) != 0
                && Globals.RegExpProjectName.IsMatch(txtProjectName.Text))
            {
                isValid = true;
            }
            else
            {
                isValid = false;
            }

            if (isValid)
            {
                btnOK.Enabled = true;
                txtProjectName.BackColor = Color.White;
                m_toolTipError.SetToolTip(txtProjectName, "");
            }
            else
            {
                txtProjectName.BackColor = Globals.COLOR_ERROR;
                m_toolTipError.SetToolTip(txtProjectName, "'" + txtProjectName.Text + "' " + Properties.Resource.MSG_PROJECT_ALREADY_EXISTS);

                btnOK.Enabled = false;

                // An invalid name that equals a listed entry, after trimming and ignoring case,
                // re-enables OK unless it is the excluded name. The error color and tooltip
                // remain. For example, typing " alpha " with "Alpha" listed and "Beta" excluded
                // enables OK.
                if (m_dialogtype == DIALOGTYPE.SAVEPROJECT)
                {
                    int count = lstProjectList.Items.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (string.Compare(txtProjectName.Text.Trim(), lstProjectList.Items[i].ToString().Trim(), true) == 0
                            && string.Compare(txtProjectName.Text.Trim(), m_ExcludeProject, true) != 0)
                        {
                            btnOK.Enabled = true;
                            return;
                        }
                    }
                }
               
            }
        }

        /// <summary>
        /// Double-click is ignored in delete mode. In save mode it saves only if validation left OK
        /// enabled; in load mode it opens the selected project at once.
        /// </summary>
        private void lstProjectList_DoubleClick(object sender, EventArgs e)
        {
            if (m_dialogtype != DIALOGTYPE.DELETEPROJECT && lstProjectList.SelectedIndex >= 0)
            {
                if (m_dialogtype == DIALOGTYPE.SAVEPROJECT)
                {
                    if (btnOK.Enabled)
                        btnOK_Click(null, null);
                }
                else
                    btnOK_Click(null, null);
            }
        }

        private void ProjectDialog_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        /// <summary>
        /// Trimming first reruns the TextChanged check. The OK handler is then called directly,
        /// without checking btnOK.Enabled again.
        /// </summary>
        private void txtProjectName_KeyDown(object sender, KeyEventArgs e)
        {
           if(e.KeyCode == Keys.Return && btnOK.Enabled)
           {
               txtProjectName.Text = txtProjectName.Text.Trim();
               btnOK_Click(null, null);
           }
        }

        private void txtProjectName_KeyPress(object sender, KeyPressEventArgs e)
        {
           
        }

        private void lstProjectList_KeyUp(object sender, KeyEventArgs e)
        {
            
        }

        /// <summary>
        /// Escape goes through the cancel handler and returns true to mark the key as handled.
        /// Every other key returns false without being passed to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == System.Windows.Forms.Keys.Escape)
            {
                this.btnCancel_Click(null, null);
                return true;
            }
            return false;
        }

        

        /// <summary>
        /// Reloads the list when the checkbox changes. When checked, study projects are listed in
        /// both modes; when unchecked, the list matches InitializeProjectList.
        /// m_AllProjectsNamesFromDB is not refreshed here.
        /// </summary>
        private void chkShowStudies_CheckedChanged(object sender, EventArgs e)
        {
            lstProjectList.Items.Clear();
            List<string> projectList;
            if (chkShowStudies.Checked)
            {
                if (OptimatorUI.OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                    projectList = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.Study);
                else
                    projectList = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.Study);
            }
            else
            {
                if (OptimatorUI.OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
                    projectList = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.Peptide);
                else
                    projectList = ProjectInfo.GetProjectList(OPTIMIZER_PROJECT_TYPE.NONE);
            }

            foreach (string projectName in projectList)
                lstProjectList.Items.Add(projectName);
        }

        /// <summary>
        /// Disposes the designer's component container when one exists, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their event handlers. The name box has tab index 0, so it
        /// is first in the tab order, ahead of the list.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstProjectList = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtProjectName = new System.Windows.Forms.TextBox();
            this.chkShowStudies = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lstProjectList
            // 
            this.lstProjectList.FormattingEnabled = true;
            this.lstProjectList.Location = new System.Drawing.Point(2, 1);
            this.lstProjectList.Name = "lstProjectList";
            this.lstProjectList.Size = new System.Drawing.Size(368, 173);
            this.lstProjectList.TabIndex = 1;
            this.lstProjectList.SelectedIndexChanged += new System.EventHandler(this.lstProjectList_SelectedIndexChanged);
            this.lstProjectList.DoubleClick += new System.EventHandler(this.lstProjectList_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(188, 211);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(282, 211);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(1, 210);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(368, 20);
            this.txtProjectName.TabIndex = 0;
            this.txtProjectName.TextChanged += new System.EventHandler(this.txtProjectName_TextChanged);
            this.txtProjectName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtProjectName_KeyDown);
            // 
            // chkShowStudies
            // 
            this.chkShowStudies.AutoSize = true;
            this.chkShowStudies.Location = new System.Drawing.Point(10, 181);
            this.chkShowStudies.Name = "chkShowStudies";
            this.chkShowStudies.Size = new System.Drawing.Size(121, 17);
            this.chkShowStudies.TabIndex = 4;
            this.chkShowStudies.Text = "Show study projects";
            this.chkShowStudies.UseVisualStyleBackColor = true;
            this.chkShowStudies.CheckedChanged += new System.EventHandler(this.chkShowStudies_CheckedChanged);
            // 
            // ProjectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 247);
            this.Controls.Add(this.chkShowStudies);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lstProjectList);
            this.Controls.Add(this.txtProjectName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ProjectDialog";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ProjectDialog_KeyUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
     }
}

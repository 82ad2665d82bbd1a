/*
 * Modal options dialog for a retention time update. Two radio buttons choose between updating the
 * current project and searching the database for eligible projects, and two check boxes switch RT
 * window updates and the adding of new transitions. The constructor copies the designer defaults
 * into fields, and OK copies the control states again. Cancel or Escape therefore leaves the
 * read-only properties at those defaults (current project, both boxes checked) rather than at the
 * user's edits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
	/// <summary>
	/// Options dialog for updating retention times.
	/// </summary>
	public class RTimeOptionDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Both radio buttons sit in groupBox2, so Windows Forms keeps at most one checked and
		/// these two flags are never both true.
		/// </summary>
		private bool m_bUpdateInCurrentProject;
		private bool m_bSeachDBforProjects;
        private bool m_bUpdateRtWindow;
        private bool m_bAddUnMatchingRecords;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox ckUpdateRtWindow;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rdoSeachDBforProjects;
		private System.Windows.Forms.RadioButton rdoUpdateInCurrentProject;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
        private CheckBox ckAddNewRecords;
	
		public RTimeOptionDlg()
		{
			InitializeComponent();
			
            m_bUpdateInCurrentProject = this.rdoUpdateInCurrentProject.Checked;
			m_bSeachDBforProjects = this.rdoSeachDBforProjects.Checked;
            m_bUpdateRtWindow       = this.ckUpdateRtWindow.Checked;        
            m_bAddUnMatchingRecords = this.ckAddNewRecords.Checked;
		}

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            m_bUpdateInCurrentProject = this.rdoUpdateInCurrentProject.Checked;
            m_bSeachDBforProjects = this.rdoSeachDBforProjects.Checked;
            m_bUpdateRtWindow = this.ckUpdateRtWindow.Checked;
            m_bAddUnMatchingRecords = this.ckAddNewRecords.Checked;
			
			this.DialogResult = DialogResult.OK;
            this.Close();

        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {			
			this.DialogResult = DialogResult.Cancel;
			this.Close();
        }

		public bool UpdateInCurrentProject
		{
			get
			{
				return m_bUpdateInCurrentProject;
			}
		}

		public bool SearchForProjects
		{
			get
			{
				return m_bSeachDBforProjects;
			}
		}

        public bool UpdateRtWidnows
        {
            get
            {
                return m_bUpdateRtWindow;
            }
        }

        public bool AddUnMatchingRecords
        {
            get
            {
                return m_bAddUnMatchingRecords;
            }
        }

        /// <summary>
        /// Escape is handled here because the form sets no CancelButton and hides its control box.
        /// It runs the Cancel handler with null arguments, which that handler ignores, and returns
        /// true so the key goes no further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                btnCancel_Click(null, null);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
       
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckAddNewRecords = new System.Windows.Forms.CheckBox();
            this.ckUpdateRtWindow = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdoSeachDBforProjects = new System.Windows.Forms.RadioButton();
            this.rdoUpdateInCurrentProject = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.ckAddNewRecords);
            this.groupBox1.Controls.Add(this.ckUpdateRtWindow);
            this.groupBox1.Location = new System.Drawing.Point(4, 73);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(285, 78);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // ckAddNewRecords
            // 
            this.ckAddNewRecords.AutoSize = true;
            this.ckAddNewRecords.Checked = true;
            this.ckAddNewRecords.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckAddNewRecords.Location = new System.Drawing.Point(25, 48);
            this.ckAddNewRecords.Name = "ckAddNewRecords";
            this.ckAddNewRecords.Size = new System.Drawing.Size(151, 17);
            this.ckAddNewRecords.TabIndex = 1;
            this.ckAddNewRecords.Text = "Add new transitions found ";
            this.ckAddNewRecords.UseVisualStyleBackColor = true;
            // 
            // ckUpdateRtWindow
            // 
            this.ckUpdateRtWindow.AutoSize = true;
            this.ckUpdateRtWindow.Checked = true;
            this.ckUpdateRtWindow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckUpdateRtWindow.Location = new System.Drawing.Point(25, 16);
            this.ckUpdateRtWindow.Name = "ckUpdateRtWindow";
            this.ckUpdateRtWindow.Size = new System.Drawing.Size(126, 17);
            this.ckUpdateRtWindow.TabIndex = 0;
            this.ckUpdateRtWindow.Text = "Update RT Windows";
            this.ckUpdateRtWindow.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.rdoSeachDBforProjects);
            this.groupBox2.Controls.Add(this.rdoUpdateInCurrentProject);
            this.groupBox2.Location = new System.Drawing.Point(4, -2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(285, 78);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // rdoSeachDBforProjects
            // 
            this.rdoSeachDBforProjects.AutoSize = true;
            this.rdoSeachDBforProjects.Location = new System.Drawing.Point(25, 48);
            this.rdoSeachDBforProjects.Name = "rdoSeachDBforProjects";
            this.rdoSeachDBforProjects.Size = new System.Drawing.Size(196, 17);
            this.rdoSeachDBforProjects.TabIndex = 1;
            this.rdoSeachDBforProjects.Text = "Search database for eligible projects";
            this.rdoSeachDBforProjects.UseVisualStyleBackColor = true;
            // 
            // rdoUpdateInCurrentProject
            // 
            this.rdoUpdateInCurrentProject.AutoSize = true;
            this.rdoUpdateInCurrentProject.Checked = true;
            this.rdoUpdateInCurrentProject.Location = new System.Drawing.Point(25, 16);
            this.rdoUpdateInCurrentProject.Name = "rdoUpdateInCurrentProject";
            this.rdoUpdateInCurrentProject.Size = new System.Drawing.Size(142, 17);
            this.rdoUpdateInCurrentProject.TabIndex = 0;
            this.rdoUpdateInCurrentProject.TabStop = true;
            this.rdoUpdateInCurrentProject.Text = "Update in current project";
            this.rdoUpdateInCurrentProject.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(226, 155);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(63, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(158, 155);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(66, 24);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // RTimeOptionDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 181);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RTimeOptionDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Retention Time Options";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

	}
}

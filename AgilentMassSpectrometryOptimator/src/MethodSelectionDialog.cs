/*
 * Shows the rows of a supplied DataView in a grid that displays only method name, polarity, ion
 * source and ion mode, lets the user pick one row, and exposes that row's ProjectMethodID after
 * the dialog closes. OK is enabled only while the grid has a selected row. Clicking OK,
 * double-clicking a row or pressing Enter all go through btnOK_Click, which reads the selected
 * row's hidden ProjectMethodID cell and closes with DialogResult.OK. Cancel or Escape clears the
 * ID and closes with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    public class MethodSelectionDialog : Form
    {
        /// <summary>
        /// Bound as the grid's data source; the constructor and btnOK_Click index its columns by
        /// name, so the view must contain MethodName, Polarity, IonSource, IonMode and
        /// ProjectMethodID (the names MultipleMethodInfo defines as constants).
        /// </summary>
        private DataView m_viewMethodInfo;
        /// <summary>
        /// Null until the dialog is closed through OK or Cancel; Cancel sets it to an empty string.
        /// </summary>
        private string m_projectMethodID;

        private IContainer components = null;
        private UltraGrid ultraGridMultipleMethod;
        private Button btnOK;
        private Button btnCancel;

        public MethodSelectionDialog(DataView viewMethodInfo)
        {
            // InitializeComponent runs first, so the settings below replace the designer's
            // extended row selection and edit-on-click behaviour with single-row selection and
            // row-select clicks.
            InitializeComponent();
            m_viewMethodInfo = viewMethodInfo;
            ultraGridMultipleMethod.DataSource = m_viewMethodInfo;

            //hide all columns initially
            foreach (UltraGridColumn column in ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns)
            {
                // Columns start hidden and only four are shown again, so ProjectMethodID stays out
                // of view but can still be read from the row's cells.
                column.Hidden = true;
            }

            //show only required columns
            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Hidden = false;
            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].Hidden = false;
            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonSource"].Hidden = false;
            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonMode"].Hidden = false;


            //set display properties
            ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Solid;
            ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleHeader = UIElementBorderStyle.None;
            ultraGridMultipleMethod.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            ultraGridMultipleMethod.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].PerformAutoResize();
            ultraGridMultipleMethod.DisplayLayout.MaxRowScrollRegions = 1;
            ultraGridMultipleMethod.DisplayLayout.MaxColScrollRegions = 1;

            // Starts disabled; only ultraGridMultipleMethod_AfterSelectChange turns it on, once a
            // row is selected.
            btnOK.Enabled = false;
        }

        public string ProjectMethodID
        {
            get { return m_projectMethodID; }
        }

        private void MethodSelectionDialog_Load(object sender, EventArgs e)
        {
            ultraGridMultipleMethod.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.Copy;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no selected row nothing happens and the dialog stays open. Row selection is
            // single, so Rows[0] is the only selected row.
            if (ultraGridMultipleMethod.Selected.Rows.Count > 0)
            {
                m_projectMethodID = ultraGridMultipleMethod.Selected.Rows[0].Cells["ProjectMethodID"].Text;
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void ultraGridMultipleMethod_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // Passes nulls because btnOK_Click ignores its arguments; the dialog closes only if a
            // row is selected.
            btnOK_Click(null, null);
        }

        private void ultraGridMultipleMethod_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (ultraGridMultipleMethod.Selected.Rows.Count > 0)
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        private void ultraGridMultipleMethod_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Suppressing the key press stops the Delete key from being passed on for further
                // processing.
                e.SuppressKeyPress = true;
            }
        }

        private void ultraGridMultipleMethod_KeyUp(object sender, KeyEventArgs e)
        {
            // Checking Enabled means Enter with no selected row does nothing.
            if (e.KeyCode == Keys.Return && btnOK.Enabled)
            {
                btnOK_Click(null, null);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // An empty string tells the caller the dialog was cancelled.
            m_projectMethodID = "";
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Add short cut key used <esc> to close the form
        /// </summary>
        /// <param name="msg">no used</param>
        /// <param name="keyData">key that pressed</param>
        /// <returns>true, false</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Escape reuses the Cancel path, so the ID is cleared and the result is Cancel.
                btnCancel_Click(null, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraGridMultipleMethod = new UltraGrid();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.ultraGridMultipleMethod)).BeginInit();
            this.SuspendLayout();
            //
            // ultraGridMultipleMethod
            //
            this.ultraGridMultipleMethod.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            appearance1.BackColor = Color.FromArgb(224, 224, 224);
            appearance1.BackColor2 = Color.Gray;
            this.ultraGridMultipleMethod.DisplayLayout.Appearance = appearance1;
            this.ultraGridMultipleMethod.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.ultraGridMultipleMethod.DisplayLayout.Override.AllowColMoving = AllowColMoving.WithinBand;
            this.ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            this.ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            this.ultraGridMultipleMethod.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            this.ultraGridMultipleMethod.DisplayLayout.Override.ColumnSizingArea = ColumnSizingArea.EntireColumn;
            this.ultraGridMultipleMethod.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.ultraGridMultipleMethod.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeCell = SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeCol = SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            this.ultraGridMultipleMethod.Location = new Point(1, 2);
            this.ultraGridMultipleMethod.Name = "ultraGridMultipleMethod";
            this.ultraGridMultipleMethod.Size = new Size(670, 280);
            this.ultraGridMultipleMethod.TabIndex = 21;
            this.ultraGridMultipleMethod.KeyUp += new KeyEventHandler(this.ultraGridMultipleMethod_KeyUp);
            this.ultraGridMultipleMethod.AfterSelectChange += new AfterSelectChangeEventHandler(this.ultraGridMultipleMethod_AfterSelectChange);
            this.ultraGridMultipleMethod.KeyDown += new KeyEventHandler(this.ultraGridMultipleMethod_KeyDown);
            this.ultraGridMultipleMethod.DoubleClickRow += new DoubleClickRowEventHandler(this.ultraGridMultipleMethod_DoubleClickRow);
            //
            // btnOK
            //
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOK.Location = new Point(489, 285);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(88, 29);
            this.btnOK.TabIndex = 22;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.Location = new Point(583, 285);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 29);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            //
            // MethodSelectionDialog
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(673, 316);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.ultraGridMultipleMethod);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MethodSelectionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Method";
            this.Load += new EventHandler(this.MethodSelectionDialog_Load);
            ((ISupportInitialize)(this.ultraGridMultipleMethod)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

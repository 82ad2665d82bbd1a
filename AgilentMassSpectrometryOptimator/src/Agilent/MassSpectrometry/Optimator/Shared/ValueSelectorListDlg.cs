using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.Optimator.Shared
{
    /// <summary>
    /// A dialog listing values with check boxes: the columns to show, or the values (synonyms,
    /// groups) to give the selected cells. Fixed values stay checked.
    /// </summary>
    public class ValueSelectorListDlg : Form
    {
        #region Members

        private CheckedListBox m_checkedListBox;
        private Button m_btnOK;
        private Button m_btnCancel;
        private bool m_bThreeState;
        private List<string> m_fixedCaptions = new List<string>();
        private Dictionary<string, CheckState> m_selection = new Dictionary<string, CheckState>();

        #endregion

        #region Constructors

        /// <summary>
        /// A dialog over the values and their states. With threeState, a value shown as
        /// Indeterminate (in some of the cells) may stay so; a click makes it checked or clear.
        /// </summary>
        public ValueSelectorListDlg(Dictionary<string, CheckState> values, bool threeState)
            : this(values, threeState, null)
        {
        }

        /// <summary>
        /// As above; the fixed values cannot be cleared.
        /// </summary>
        public ValueSelectorListDlg(Dictionary<string, CheckState> values, bool threeState, List<string> fixedCaptions)
        {
            m_bThreeState = threeState;
            if (fixedCaptions != null)
            {
                m_fixedCaptions.AddRange(fixedCaptions);
            }
            InitializeComponent();
            foreach (KeyValuePair<string, CheckState> value in values)
            {
                CheckState state = value.Value;
                if (m_fixedCaptions.Contains(value.Key) || (!m_bThreeState && state == CheckState.Indeterminate))
                {
                    state = CheckState.Checked;
                }
                m_checkedListBox.Items.Add(value.Key);
                m_checkedListBox.SetItemCheckState(m_checkedListBox.Items.Count - 1, state);
            }
            m_checkedListBox.ItemCheck += CheckedListBox_ItemCheck;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The values with the states chosen; empty until OK was pressed.
        /// </summary>
        public Dictionary<string, CheckState> GetSelectionMade()
        {
            return new Dictionary<string, CheckState>(m_selection);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Lays out the list and the OK and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            m_checkedListBox = new CheckedListBox();
            m_btnOK = new Button();
            m_btnCancel = new Button();
            SuspendLayout();

            m_checkedListBox.CheckOnClick = true;
            m_checkedListBox.IntegralHeight = false;
            m_checkedListBox.Location = new Point(8, 8);
            m_checkedListBox.Size = new Size(264, 260);
            m_checkedListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            m_btnOK.Text = "OK";
            m_btnOK.Location = new Point(116, 276);
            m_btnOK.Size = new Size(75, 23);
            m_btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_btnOK.Click += BtnOK_Click;

            m_btnCancel.Text = "Cancel";
            m_btnCancel.DialogResult = DialogResult.Cancel;
            m_btnCancel.Location = new Point(197, 276);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            AcceptButton = m_btnOK;
            CancelButton = m_btnCancel;
            ClientSize = new Size(280, 307);
            Controls.Add(m_checkedListBox);
            Controls.Add(m_btnOK);
            Controls.Add(m_btnCancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ResumeLayout(false);
        }

        /// <summary>
        /// A fixed value stays checked; a click on an Indeterminate value checks it.
        /// </summary>
        private void CheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (m_fixedCaptions.Contains(m_checkedListBox.Items[e.Index].ToString()))
            {
                e.NewValue = CheckState.Checked;
            }
            else if (e.CurrentValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Checked;
            }
        }

        /// <summary>
        /// Keeps the states chosen and closes with OK.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            m_selection.Clear();
            for (int i = 0; i < m_checkedListBox.Items.Count; i++)
            {
                m_selection[m_checkedListBox.Items[i].ToString()] = m_checkedListBox.GetItemCheckState(i);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion
    }
}

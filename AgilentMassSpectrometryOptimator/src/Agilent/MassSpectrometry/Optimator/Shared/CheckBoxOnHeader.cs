using System.Collections.Generic;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.Shared
{
    /// <summary>
    /// A check box in the headers of check-box columns. Assigned to the grid's CreationFilter, it
    /// adds a check element to each such header; a click on it checks or clears the column in every
    /// row of the header's band. The header's Tag holds the state of its check box.
    /// </summary>
    public class CheckBoxOnHeader : IUIElementCreationFilter
    {
        #region Constants

        private const int CHECKBOX_SIZE = 13;

        #endregion

        #region Members

        private Dictionary<ColumnHeader, Rectangle> m_checkBoxRects = new Dictionary<ColumnHeader, Rectangle>();
        private List<System.Windows.Forms.Control> m_grids = new List<System.Windows.Forms.Control>();

        #endregion

        #region Public methods

        /// <summary>
        /// Shows a check box in the header with the given state.
        /// </summary>
        public void AddCheckBoxToHeader(ColumnHeader header, System.Windows.Forms.CheckState checkState)
        {
            header.Tag = checkState;
        }

        /// <summary>
        /// The state of a header's check box.
        /// </summary>
        private System.Windows.Forms.CheckState GetCheckState(ColumnHeader header)
        {
            return (header.Tag is System.Windows.Forms.CheckState) ? (System.Windows.Forms.CheckState)header.Tag : System.Windows.Forms.CheckState.Unchecked;
        }

        #endregion

        #region IUIElementCreationFilter

        /// <summary>
        /// Adds the check element to a header that has a check box, and starts listening to the
        /// grid's clicks.
        /// </summary>
        public void AfterCreateChildElements(UIElement parent)
        {
            HeaderUIElement headerElement = parent as HeaderUIElement;
            if (headerElement == null)
            {
                return;
            }
            ColumnHeader header = headerElement.Header as ColumnHeader;
            if (header == null || !(header.Tag is System.Windows.Forms.CheckState))
            {
                return;
            }
            Rectangle rect = headerElement.Rect;
            Rectangle checkRect = new Rectangle(rect.X + (rect.Width - CHECKBOX_SIZE) / 2, rect.Y + (rect.Height - CHECKBOX_SIZE) / 2,
                                                CHECKBOX_SIZE, CHECKBOX_SIZE);
            new CheckIndicatorUIElement(headerElement, checkRect);
            m_checkBoxRects[header] = checkRect;
            if (headerElement.Control != null && !m_grids.Contains(headerElement.Control))
            {
                m_grids.Add(headerElement.Control);
                headerElement.Control.MouseDown += Grid_MouseDown;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// A click on a header check box flips it and sets the column of every row of its band.
        /// </summary>
        private void Grid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null || e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            foreach (KeyValuePair<ColumnHeader, Rectangle> checkBox in m_checkBoxRects)
            {
                if (!checkBox.Value.Contains(e.Location))
                {
                    continue;
                }
                System.Windows.Forms.CheckState checkState = (GetCheckState(checkBox.Key) == System.Windows.Forms.CheckState.Checked) ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Checked;
                checkBox.Key.Tag = checkState;
                UltraGridColumn column = checkBox.Key.Column;
                foreach (UltraGridRow row in SharedGlobals.GetAllRowsFromAllBands(ref grid))
                {
                    if (row.Band == column.Band)
                    {
                        row.Cells[column].Value = (checkState == System.Windows.Forms.CheckState.Checked);
                    }
                }
                grid.Invalidate();
                break;
            }
        }

        #endregion
    }
}

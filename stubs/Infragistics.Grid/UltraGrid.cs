// Stands in for Infragistics.Win.UltraWinGrid.UltraGrid (events, actions, in-place editing,
// clipboard), written from the callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The grid control: shows the rows of every band, edits cells in place and raises the events
    /// the forms handle.
    /// </summary>
    public partial class UltraGrid : UltraGridBase, ISupportInitialize
    {
        #region Fields

        /// <summary>
        /// The copied text is also kept in this field, shared by every grid in the process, and is
        /// pasted when the system clipboard is empty or cannot be read; Infragistics uses the
        /// system clipboard for copy and paste.
        /// </summary>
        private static string s_clipboardText = string.Empty;
        private UltraGridCell m_editCell;
        private string m_checkEditorText;
        private UltraGridRow m_pickedListRow;
        private bool m_settingEditorText;
        private bool m_writingEdit;
        private int m_updateCount;

        #endregion

        #region Events

        /// <summary>Raised after a cell value was written.</summary>
        public event CellEventHandler AfterCellUpdate;

        /// <summary>Raised when the text in a cell's editor changes.</summary>
        public event CellEventHandler CellChange;

        /// <summary>Raised when a cell's edit button is clicked.</summary>
        public event CellEventHandler ClickCellButton;

        /// <summary>Raised after a cell became active.</summary>
        public event EventHandler AfterCellActivate;

        /// <summary>Raised after a row became active.</summary>
        public event EventHandler AfterRowActivate;

        /// <summary>Raised after rows were deleted.</summary>
        public event EventHandler AfterRowsDeleted;

        /// <summary>Raised after a row was added.</summary>
        public event RowEventHandler AfterRowInsert;

        /// <summary>Raised after a row's edits were committed.</summary>
        public event RowEventHandler AfterRowUpdate;

        /// <summary>Raised after the selection changed.</summary>
        public event AfterSelectChangeEventHandler AfterSelectChange;

        /// <summary>Raised after a band was sorted from its header.</summary>
        public event BandEventHandler AfterSortChange;

        /// <summary>Raised after columns were moved.</summary>
        public event AfterColPosChangedEventHandler AfterColPosChanged;

        /// <summary>Raised before a cell becomes active.</summary>
        public event CancelableCellEventHandler BeforeCellActivate;

        /// <summary>Raised before a cell's value list drops down.</summary>
        public event CancelableCellEventHandler BeforeCellListDropDown;

        /// <summary>Raised before the active cell is deactivated.</summary>
        public event CancelEventHandler BeforeCellDeactivate;

        /// <summary>Raised before the active row is deactivated.</summary>
        public event CancelEventHandler BeforeRowDeactivate;

        /// <summary>Raised before a cell enters edit mode.</summary>
        public event CancelEventHandler BeforeEnterEditMode;

        /// <summary>Raised before a cell leaves edit mode.</summary>
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;

        /// <summary>Raised before a cell value is written.</summary>
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;

        /// <summary>Raised before rows are deleted.</summary>
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;

        /// <summary>Raised when an operation fails.</summary>
        public event ErrorEventHandler Error;

        /// <summary>Raised when edited text cannot be stored.</summary>
        public event CellDataErrorEventHandler CellDataError;

        /// <summary>Raised when a cell is double-clicked.</summary>
        public event DoubleClickCellEventHandler DoubleClickCell;

        /// <summary>Raised when a row is double-clicked.</summary>
        public event DoubleClickRowEventHandler DoubleClickRow;

        /// <summary>Raised when a row object is made or refreshed.</summary>
        public event InitializeRowEventHandler InitializeRow;

        #endregion

        #region Properties

        /// <summary>The active cell; setting it raises the activation events.</summary>
        [Browsable(false)]
        public UltraGridCell ActiveCell
        {
            get { return ActiveCellCore; }
            set { ActiveCellCore = value; }
        }

        /// <summary>Flat painting (stored).</summary>
        public DefaultableBoolean UseFlatMode { get; set; }

        /// <summary>The caller's element creation filter; it sees the header elements.</summary>
        [Browsable(false)]
        public IUIElementCreationFilter CreationFilter { get; set; }

        /// <summary>The text in the in-place editor.</summary>
        internal string EditorText
        {
            get
            {
                if (null != m_checkEditorText)
                {
                    return m_checkEditorText;
                }
                if (m_comboBox.Visible)
                {
                    return m_comboBox.Text;
                }
                return m_textBox.Text;
            }
        }

        /// <summary>The in-place text box while a text cell is edited, else null.</summary>
        internal TextBoxBase EditorTextBox
        {
            get { return null != m_editCell && m_textBox.Visible ? m_textBox : null; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Carries out a navigation, editing or clipboard action; false when it was not possible.
        /// </summary>
        public bool PerformAction(UltraGridAction action)
        {
            switch (action)
            {
                case UltraGridAction.AboveCell:
                case UltraGridAction.PrevRow:
                    return MoveVertical(-1);
                case UltraGridAction.BelowCell:
                case UltraGridAction.NextRow:
                    return MoveVertical(1);
                case UltraGridAction.NextCell:
                    return MoveHorizontal(1, false);
                case UltraGridAction.PrevCell:
                    return MoveHorizontal(-1, false);
                case UltraGridAction.NextCellByTab:
                    return MoveHorizontal(1, true);
                case UltraGridAction.PrevCellByTab:
                    return MoveHorizontal(-1, true);
                case UltraGridAction.FirstRowInGrid:
                case UltraGridAction.LastRowInGrid:
                    {
                        List<UltraGridRow> rows = GetShownRows();
                        if (rows.Count == 0)
                        {
                            return false;
                        }
                        return SetActiveRow(action == UltraGridAction.FirstRowInGrid ? rows[0] : rows[rows.Count - 1]);
                    }
                case UltraGridAction.EnterEditMode:
                // In this stub EnterEditModeAndDropdown only enters edit mode, with all of the
                // text selected. In Infragistics the same action also drops down the cell's list.
                case UltraGridAction.EnterEditModeAndDropdown:
                    return EnterEditMode(ActiveCell, null);
                case UltraGridAction.EnterEditModeLeft:
                    return EnterEditMode(ActiveCell, false);
                case UltraGridAction.EnterEditModeRight:
                    return EnterEditMode(ActiveCell, true);
                case UltraGridAction.ExitEditMode:
                    return ExitEditModeCore(false);
                case UltraGridAction.ToggleCheckbox:
                    return ToggleCheckBox(ActiveCell);
                case UltraGridAction.Copy:
                    return CopyToClipboard();
                case UltraGridAction.Paste:
                    return PasteFromClipboard();
                case UltraGridAction.DeleteCellContents:
                    return DeleteCellContents();
                case UltraGridAction.DeleteRows:
                    {
                        UltraGridRow[] rows = new UltraGridRow[Selected.Rows.Count];
                        for (int i = 0; i < rows.Length; i++)
                        {
                            rows[i] = Selected.Rows[i];
                        }
                        return DeleteRows(rows, true);
                    }
                // Any other action, such as Cut, Undo or Redo, does nothing here and returns
                // false. Infragistics carries those actions out.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Commits every pending edit to the data source.
        /// </summary>
        public void UpdateData()
        {
            UpdateAllRows();
        }

        /// <summary>Stops painting until EndUpdate.</summary>
        public void BeginUpdate()
        {
            m_updateCount++;
        }

        /// <summary>Paints again after BeginUpdate.</summary>
        public void EndUpdate(bool invalidate)
        {
            if (m_updateCount > 0)
            {
                m_updateCount--;
            }
            if (invalidate || 0 == m_updateCount)
            {
                OnLayoutChanged();
            }
        }

        /// <summary>Starts designer initialisation.</summary>
        public void BeginInit()
        {
        }

        /// <summary>Ends designer initialisation.</summary>
        public void EndInit()
        {
            OnLayoutChanged();
        }

        #endregion

        #region Editing

        /// <summary>True while the cell is the cell being edited.</summary>
        internal bool IsEditing(UltraGridCell cell)
        {
            return null != m_editCell && m_editCell == cell;
        }

        /// <summary>
        /// Puts a cell in edit mode; caretAtEnd null selects all the text, false puts the caret
        /// first, true last.
        /// </summary>
        private bool EnterEditMode(UltraGridCell cell, bool? caretAtEnd)
        {
            if (null == cell)
            {
                return false;
            }
            if (m_editCell == cell)
            {
                return true;
            }
            if (!cell.CanEnterEditMode)
            {
                return false;
            }
            if (ActiveCell != cell && !SetActiveCell(cell))
            {
                return false;
            }
            CancelEventArgs args = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }

            m_pickedListRow = null;
            string cellText = cell.Text;
            ScrollRowIntoView(cell.Row);
            Rectangle rect = GetCellRectangle(cell);
            ColumnStyle style = cell.Column.Style;
            if (style == ColumnStyle.CheckBox || style == ColumnStyle.TriStateCheckBox ||
                (style == ColumnStyle.Default && cell.Column.DataType == typeof(bool)))
            {
                m_checkEditorText = cellText;
                m_editCell = cell;
                Invalidate();
                return true;
            }

            m_editCell = cell;
            m_settingEditorText = true;
            try
            {
                UltraDropDownBase list = cell.Column.ValueList as UltraDropDownBase;
                if (null != list && (style == ColumnStyle.DropDown || style == ColumnStyle.DropDownList || style == ColumnStyle.DropDownValidate))
                {
                    CancelableCellEventArgs dropArgs = new CancelableCellEventArgs(cell);
                    BeforeCellListDropDown?.Invoke(this, dropArgs);
                    m_comboBox.Items.Clear();
                    if (!dropArgs.Cancel)
                    {
                        foreach (UltraGridRow listRow in list.Rows)
                        {
                            if (!listRow.Hidden)
                            {
                                m_comboBox.Items.Add(new ListItem(listRow, listRow.Cells[list.DisplayMemberResolved].Text));
                            }
                        }
                    }
                    m_comboBox.DropDownStyle = style == ColumnStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                    string text = cellText;
                    m_comboBox.SelectedIndex = -1;
                    for (int i = 0; i < m_comboBox.Items.Count; i++)
                    {
                        if (((ListItem)m_comboBox.Items[i]).Text == text)
                        {
                            m_comboBox.SelectedIndex = i;
                            break;
                        }
                    }
                    if (m_comboBox.DropDownStyle == ComboBoxStyle.DropDown)
                    {
                        m_comboBox.Text = text;
                    }
                    m_comboBox.Bounds = rect;
                    m_comboBox.Visible = true;
                    m_comboBox.Focus();
                }
                else
                {
                    m_textBox.Text = cellText;
                    m_textBox.Bounds = new Rectangle(rect.X + 1, rect.Y + 2, Math.Max(1, rect.Width - 2), Math.Max(1, rect.Height - 3));
                    m_textBox.Visible = true;
                    m_textBox.Focus();
                    if (null == caretAtEnd)
                    {
                        m_textBox.SelectAll();
                    }
                    else
                    {
                        m_textBox.SelectionStart = caretAtEnd.Value ? m_textBox.TextLength : 0;
                        m_textBox.SelectionLength = 0;
                    }
                }
            }
            finally
            {
                m_settingEditorText = false;
            }
            Invalidate();
            return true;
        }

        /// <summary>
        /// Leaves edit mode: raises BeforeExitEditMode, converts the text and writes the value
        /// (raising CellDataError and Error when it cannot be stored).
        /// </summary>
        internal override bool ExitEditModeCore(bool cancel)
        {
            UltraGridCell cell = m_editCell;
            if (null == cell || m_writingEdit)
            {
                // No edit, or one whose value is being written (a handler ending it again).
                return true;
            }
            BeforeExitEditModeEventArgs args = new BeforeExitEditModeEventArgs();
            BeforeExitEditMode?.Invoke(this, args);
            if (args.Cancel && !cancel)
            {
                return false;
            }
            if (m_editCell != cell)
            {
                // A handler already ended the edit.
                return true;
            }
            string text = EditorText;
            bool isCheck = null != m_checkEditorText;
            UltraGridRow pickedRow = m_pickedListRow;
            bool comboShown = m_comboBox.Visible;
            if (cancel)
            {
                CloseEditors();
                return true;
            }

            object value = text;
            UltraDropDownBase list = cell.Column.ValueList as UltraDropDownBase;
            if (isCheck)
            {
                value = string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            }
            else if (null != list)
            {
                UltraGridRow listRow = null;
                if (comboShown && m_comboBox.SelectedItem is ListItem && ((ListItem)m_comboBox.SelectedItem).Text == text)
                {
                    listRow = ((ListItem)m_comboBox.SelectedItem).Row;
                }
                if (null == listRow && null != pickedRow && pickedRow.Cells[list.DisplayMemberResolved].Text == text)
                {
                    listRow = pickedRow;
                }
                if (null == listRow)
                {
                    listRow = list.FindRowByText(text);
                }
                if (null != listRow)
                {
                    value = listRow.Cells[list.ValueMemberResolved].Value;
                }
            }

            object converted;
            try
            {
                converted = cell.ConvertValue(value, false);
            }
            catch (Exception ex)
            {
                CellDataErrorEventArgs dataArgs = new CellDataErrorEventArgs(false);
                CellDataError?.Invoke(this, dataArgs);
                if (dataArgs.RaiseErrorEvent)
                {
                    RaiseError(ErrorType.Data, "Unable to update the data value: " + ex.Message, null, true);
                }
                if (dataArgs.RestoreOriginalValue || !dataArgs.StayInEditMode)
                {
                    CloseEditors();
                    return true;
                }
                return false;
            }

            // The update events are raised while the cell is still in edit mode.
            m_writingEdit = true;
            object oldValue = cell.GetRawValue();
            bool same = Equals(oldValue, converted) ||
                ((null == oldValue || oldValue is DBNull) && converted is DBNull);
            if (!same)
            {
                try
                {
                    WriteCellValue(cell, converted);
                }
                catch (Exception ex)
                {
                    RaiseError(ErrorType.Data, "Unable to update the data value: " + ex.Message, null, true);
                }
            }
            m_writingEdit = false;
            CloseEditors();
            return true;
        }

        /// <summary>Hides the in-place editors and ends the edit.</summary>
        private void CloseEditors()
        {
            bool hadFocus = m_textBox.Focused || m_comboBox.Focused;
            m_editCell = null;
            m_checkEditorText = null;
            m_pickedListRow = null;
            m_textBox.Visible = false;
            m_comboBox.Visible = false;
            if (hadFocus)
            {
                Focus();
            }
            Invalidate();
        }

        /// <summary>
        /// Toggles a check-box cell that may be edited: raises CellChange with the new text,
        /// then writes the value.
        /// </summary>
        private bool ToggleCheckBox(UltraGridCell cell)
        {
            if (null == cell || !cell.CanEnterEditMode)
            {
                return false;
            }
            if (m_editCell != cell && !EnterEditMode(cell, null))
            {
                return false;
            }
            if (null == m_checkEditorText)
            {
                return false;
            }
            bool isChecked = string.Equals(m_checkEditorText, bool.TrueString, StringComparison.OrdinalIgnoreCase);
            m_checkEditorText = (!isChecked).ToString();
            OnCellChange(cell);
            return ExitEditModeCore(false);
        }

        /// <summary>Raises CellChange.</summary>
        private void OnCellChange(UltraGridCell cell)
        {
            CellChange?.Invoke(this, new CellEventArgs(cell));
        }

        /// <summary>The editor text changed.</summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (!m_settingEditorText && null != m_editCell)
            {
                OnCellChange(m_editCell);
            }
        }

        /// <summary>The user picked an item of the drop-down.</summary>
        private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (m_settingEditorText || null == m_editCell)
            {
                return;
            }
            ListItem item = m_comboBox.SelectedItem as ListItem;
            if (null != item)
            {
                m_pickedListRow = item.Row;
                UltraDropDownBase list = m_editCell.Column.ValueList as UltraDropDownBase;
                if (null != list)
                {
                    list.ActiveRow = item.Row;
                }
            }
            UltraGridCell cell = m_editCell;
            OnCellChange(cell);
        }

        /// <summary>The drop-down text was typed.</summary>
        private void ComboBox_TextUpdate(object sender, EventArgs e)
        {
            if (!m_settingEditorText && null != m_editCell)
            {
                OnCellChange(m_editCell);
            }
        }

        #endregion

        #region Navigation

        /// <summary>Moves the active cell (or row) up or down one shown row of the same band.</summary>
        private bool MoveVertical(int step)
        {
            UltraGridRow current = ActiveRow;
            List<UltraGridRow> rows = GetShownRows();
            if (rows.Count == 0)
            {
                return false;
            }
            if (null == current)
            {
                return SetActiveRow(rows[step > 0 ? 0 : rows.Count - 1]);
            }
            int index = rows.IndexOf(current);
            UltraGridRow target = null;
            for (int i = index + step; i >= 0 && i < rows.Count; i += step)
            {
                if (null == ActiveCell || rows[i].Band == current.Band)
                {
                    target = rows[i];
                    break;
                }
            }
            if (null == target)
            {
                return false;
            }
            bool moved;
            if (null != ActiveCell)
            {
                moved = SetActiveCell(target.Cells[ActiveCell.Column]);
            }
            else
            {
                moved = SetActiveRow(target);
            }
            if (moved && Selected.Rows.Count > 0)
            {
                Selected.Rows.SetItems(new UltraGridRow[] { target });
            }
            return moved;
        }

        /// <summary>Moves the active cell left or right; by tab it wraps to the next row.</summary>
        private bool MoveHorizontal(int step, bool byTab)
        {
            UltraGridCell cell = ActiveCell;
            if (null == cell)
            {
                return false;
            }
            List<UltraGridColumn> columns = cell.Band.Columns.VisibleColumns();
            int index = columns.IndexOf(cell.Column) + step;
            UltraGridRow row = cell.Row;
            while (true)
            {
                while (index >= 0 && index < columns.Count)
                {
                    UltraGridCell target = row.Cells[columns[index]];
                    if (!byTab || target.EffectiveActivation != Activation.Disabled)
                    {
                        return SetActiveCell(target);
                    }
                    index += step;
                }
                if (!byTab)
                {
                    return false;
                }
                List<UltraGridRow> rows = GetShownRows();
                int rowIndex = rows.IndexOf(row) + step;
                if (rowIndex < 0 || rowIndex >= rows.Count)
                {
                    return false;
                }
                row = rows[rowIndex];
                columns = row.Band.Columns.VisibleColumns();
                index = step > 0 ? 0 : columns.Count - 1;
            }
        }

        #endregion

        #region Clipboard

        /// <summary>The cells a clipboard action works on, in display order.</summary>
        private List<UltraGridCell> GetTargetCells()
        {
            List<UltraGridCell> cells = new List<UltraGridCell>();
            if (Selected.Cells.Count > 0)
            {
                Selected.Cells.Sort();
                foreach (UltraGridCell cell in Selected.Cells)
                {
                    cells.Add(cell);
                }
            }
            else if (Selected.Rows.Count > 0)
            {
                List<UltraGridRow> order = GetAllRowsInDisplayOrder();
                List<UltraGridRow> rows = new List<UltraGridRow>();
                foreach (UltraGridRow row in Selected.Rows)
                {
                    rows.Add(row);
                }
                rows.Sort((a, b) => order.IndexOf(a).CompareTo(order.IndexOf(b)));
                foreach (UltraGridRow row in rows)
                {
                    foreach (UltraGridColumn column in row.Band.Columns.VisibleColumns())
                    {
                        cells.Add(row.Cells[column]);
                    }
                }
            }
            else if (null != ActiveCell)
            {
                cells.Add(ActiveCell);
            }
            return cells;
        }

        /// <summary>Copies the target cells as tab-separated text.</summary>
        private bool CopyToClipboard()
        {
            AllowMultiCellOperation allowed = DisplayLayout.Override.AllowMultiCellOperations;
            if ((allowed & (AllowMultiCellOperation.Copy | AllowMultiCellOperation.CopyWithHeaders)) == 0)
            {
                return false;
            }
            List<UltraGridCell> cells = GetTargetCells();
            if (cells.Count == 0)
            {
                return false;
            }
            // The CopyWithHeaders flag only enables copying here, and no header line is written.
            // With that flag, Infragistics puts the column headers above the copied cells.
            StringBuilder text = new StringBuilder();
            UltraGridRow lastRow = null;
            foreach (UltraGridCell cell in cells)
            {
                if (null != lastRow)
                {
                    text.Append(cell.Row == lastRow ? "\t" : "\r\n");
                }
                text.Append(cell.Text);
                lastRow = cell.Row;
            }
            text.Append("\r\n");
            s_clipboardText = text.ToString();
            try
            {
                Clipboard.SetText(s_clipboardText);
            }
            catch (Exception)
            {
                // No system clipboard (for example no display): the grid's own copy is used.
            }
            return true;
        }

        /// <summary>
        /// Pastes tab-separated text from the active (or first selected) cell on; a failing cell
        /// raises Error with the MultiCellOperation details and the handler's Action is followed.
        /// </summary>
        private bool PasteFromClipboard()
        {
            if ((DisplayLayout.Override.AllowMultiCellOperations & AllowMultiCellOperation.Paste) == 0)
            {
                return false;
            }
            ExitEditModeCore(false);
            string text = null;
            try
            {
                text = Clipboard.GetText();
            }
            catch (Exception)
            {
                text = null;
            }
            if (string.IsNullOrEmpty(text))
            {
                text = s_clipboardText;
            }
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            List<string[]> values = new List<string[]>();
            foreach (string line in text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n'))
            {
                values.Add(line.Split('\t'));
            }

            List<UltraGridCell> targets = new List<UltraGridCell>();
            List<object> newValues = new List<object>();
            List<UltraGridCell> selectedCells = GetTargetCells();
            if (values.Count == 1 && values[0].Length == 1 && selectedCells.Count > 1)
            {
                foreach (UltraGridCell cell in selectedCells)
                {
                    targets.Add(cell);
                    newValues.Add(values[0][0]);
                }
            }
            else
            {
                UltraGridCell start = selectedCells.Count > 0 ? selectedCells[0] : ActiveCell;
                if (null == start)
                {
                    return false;
                }
                List<UltraGridRow> rows = GetShownRows().FindAll(r => r.Band == start.Band);
                List<UltraGridColumn> columns = start.Band.Columns.VisibleColumns();
                int rowIndex = rows.IndexOf(start.Row);
                int columnIndex = columns.IndexOf(start.Column);
                for (int r = 0; r < values.Count && rowIndex >= 0 && rowIndex + r < rows.Count; r++)
                {
                    for (int c = 0; c < values[r].Length && columnIndex >= 0 && columnIndex + c < columns.Count; c++)
                    {
                        targets.Add(rows[rowIndex + r].Cells[columns[columnIndex + c]]);
                        newValues.Add(values[r][c]);
                    }
                }
            }
            return ApplyMultiCellValues(MultiCellOperation.Paste, targets, newValues);
        }

        /// <summary>Clears the contents of the target cells.</summary>
        private bool DeleteCellContents()
        {
            if ((DisplayLayout.Override.AllowMultiCellOperations & AllowMultiCellOperation.Delete) == 0)
            {
                return false;
            }
            ExitEditModeCore(false);
            List<UltraGridCell> targets = GetTargetCells();
            List<object> newValues = new List<object>();
            foreach (UltraGridCell cell in targets)
            {
                newValues.Add(DBNull.Value);
            }
            return targets.Count > 0 && ApplyMultiCellValues(MultiCellOperation.Delete, targets, newValues);
        }

        /// <summary>
        /// Writes values to cells; on a failure raises Error and follows the handler's Action
        /// (Revert puts every written cell back, Continue goes on, otherwise stops).
        /// </summary>
        private bool ApplyMultiCellValues(MultiCellOperation operation, List<UltraGridCell> cells, List<object> values)
        {
            List<KeyValuePair<UltraGridCell, object>> written = new List<KeyValuePair<UltraGridCell, object>>();
            bool allWritten = true;
            for (int i = 0; i < cells.Count; i++)
            {
                UltraGridCell cell = cells[i];
                string failure = null;
                if (!cell.CanEnterEditMode)
                {
                    failure = "The cell '" + cell.Column.Key + "' is read-only.";
                }
                else
                {
                    object oldValue = cell.GetRawValue();
                    try
                    {
                        object value = values[i];
                        UltraDropDownBase list = cell.Column.ValueList as UltraDropDownBase;
                        if (null != list && value is string)
                        {
                            UltraGridRow listRow = list.FindRowByText((string)value);
                            if (null != listRow)
                            {
                                value = listRow.Cells[list.ValueMemberResolved].Value;
                            }
                        }
                        WriteCellValue(cell, value);
                        written.Add(new KeyValuePair<UltraGridCell, object>(cell, oldValue));
                    }
                    catch (Exception ex)
                    {
                        failure = ex.Message;
                    }
                }
                if (null == failure)
                {
                    continue;
                }
                allWritten = false;
                MultiCellOperationErrorInfo info = new MultiCellOperationErrorInfo(operation);
                RaiseError(ErrorType.MultiCellOperation, failure, info, false);
                if (info.Action == MultiCellOperationErrorInfo.ErrorAction.Revert)
                {
                    for (int j = written.Count - 1; j >= 0; j--)
                    {
                        written[j].Key.StoreValue(written[j].Value);
                    }
                    Invalidate();
                    return false;
                }
                // ClearCellAndContinue is handled the same as Continue, so the failing cell keeps
                // its old value. Infragistics clears that cell before going on.
                if (info.Action != MultiCellOperationErrorInfo.ErrorAction.Continue &&
                    info.Action != MultiCellOperationErrorInfo.ErrorAction.ClearCellAndContinue)
                {
                    return false;
                }
            }
            return allWritten;
        }

        /// <summary>Raises Error; a data error nobody cancelled is shown to the user.</summary>
        private void RaiseError(ErrorType type, string text, MultiCellOperationErrorInfo info, bool showUnhandled)
        {
            ErrorEventArgs args = new ErrorEventArgs(type, text, info);
            Error?.Invoke(this, args);
            if (!args.Cancel && showUnhandled && Visible)
            {
                MessageBox.Show(this, args.ErrorText, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Event hooks

        /// <summary>A value written while the cell is edited shows in its editor.</summary>
        internal override void OnCellValueStored(UltraGridCell cell)
        {
            if (!IsEditing(cell))
            {
                return;
            }
            string text = cell.GetDisplayText(cell.GetRawValue());
            if (null != m_checkEditorText)
            {
                m_checkEditorText = text;
            }
            else if (m_comboBox.Visible)
            {
                if (m_comboBox.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    m_comboBox.Text = text;
                }
            }
            else if (m_textBox.Text != text)
            {
                m_textBox.Text = text;
                m_textBox.SelectionStart = text.Length;
            }
        }

        /// <summary>Raises InitializeRow.</summary>
        internal override void RaiseInitializeRow(UltraGridRow row)
        {
            InitializeRow?.Invoke(this, new InitializeRowEventArgs(row));
        }

        /// <summary>Raises AfterSelectChange.</summary>
        internal override void OnSelectionChanged()
        {
            Invalidate();
            AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs());
        }

        /// <summary>Raises BeforeCellUpdate.</summary>
        protected override void OnBeforeCellUpdate(BeforeCellUpdateEventArgs e)
        {
            BeforeCellUpdate?.Invoke(this, e);
        }

        /// <summary>Raises AfterCellUpdate.</summary>
        protected override void OnAfterCellUpdate(CellEventArgs e)
        {
            AfterCellUpdate?.Invoke(this, e);
        }

        /// <summary>Raises AfterRowInsert.</summary>
        protected override void OnAfterRowInsert(UltraGridRow row)
        {
            AfterRowInsert?.Invoke(this, new RowEventArgs(row));
        }

        /// <summary>Raises AfterRowUpdate.</summary>
        protected override void OnAfterRowUpdate(UltraGridRow row)
        {
            AfterRowUpdate?.Invoke(this, new RowEventArgs(row));
        }

        /// <summary>Raises BeforeRowsDeleted.</summary>
        protected override void OnBeforeRowsDeleted(BeforeRowsDeletedEventArgs e)
        {
            BeforeRowsDeleted?.Invoke(this, e);
        }

        /// <summary>Raises AfterRowsDeleted.</summary>
        protected override void OnAfterRowsDeleted()
        {
            AfterRowsDeleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises BeforeRowDeactivate.</summary>
        protected override void OnBeforeRowDeactivate(CancelEventArgs e)
        {
            BeforeRowDeactivate?.Invoke(this, e);
        }

        /// <summary>Raises AfterRowActivate.</summary>
        protected override void OnAfterRowActivate()
        {
            AfterRowActivate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises BeforeCellDeactivate.</summary>
        protected override void OnBeforeCellDeactivate(CancelEventArgs e)
        {
            BeforeCellDeactivate?.Invoke(this, e);
        }

        /// <summary>Raises BeforeCellActivate.</summary>
        protected override void OnBeforeCellActivate(CancelableCellEventArgs e)
        {
            BeforeCellActivate?.Invoke(this, e);
        }

        /// <summary>Raises AfterCellActivate.</summary>
        protected override void OnAfterCellActivate()
        {
            AfterCellActivate?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Ends editing before a new data source is bound.</summary>
        protected override void OnBeforeBind()
        {
            if (null != m_editCell)
            {
                CloseEditors();
            }
            m_firstLine = 0;
            m_scrollX = 0;
        }

        #endregion

        #region ListItem

        /// <summary>An item of the in-place drop-down: a value-list row and its text.</summary>
        private sealed class ListItem
        {
            /// <summary>Creates the item.</summary>
            public ListItem(UltraGridRow row, string text)
            {
                Row = row;
                Text = text;
            }

            /// <summary>The value-list row.</summary>
            public UltraGridRow Row { get; private set; }

            /// <summary>The display text.</summary>
            public string Text { get; private set; }

            /// <summary>The display text.</summary>
            public override string ToString()
            {
                return Text;
            }
        }

        #endregion
    }
}

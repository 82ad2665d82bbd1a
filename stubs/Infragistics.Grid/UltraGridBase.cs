// Stands in for the bound-data core shared by Infragistics.Win.UltraWinGrid's UltraGrid,
// UltraDropDown and UltraCombo, written from the callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    #region UltraGridBase

    /// <summary>
    /// Binds a DataView (with its child relations, one band per level), keeps one row object per
    /// data row, writes cell values through, and tracks activation and selection.
    /// </summary>
    public abstract class UltraGridBase : Control
    {
        #region Fields

        private readonly UltraGridLayout m_layout;
        private readonly Selected m_selected;
        private readonly List<DataView> m_hookedViews = new List<DataView>();
        private readonly List<DataTable> m_hookedTables = new List<DataTable>();
        private readonly HashSet<DataColumn> m_keyColumns = new HashSet<DataColumn>();
        private readonly HashSet<UltraGridRow> m_changedRows = new HashSet<UltraGridRow>();
        private object m_dataSource;
        private RowsCollection m_rows;
        private UltraGridRow m_activeRow;
        private UltraGridCell m_activeCell;
        private int m_dataVersion;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an unbound grid.
        /// </summary>
        protected UltraGridBase()
        {
            m_layout = new UltraGridLayout(this);
            m_selected = new Selected(this);
            m_rows = new RowsCollection(this, null, null);
            UpdateMode = UpdateMode.OnRowChange;
        }

        #endregion

        #region Properties

        /// <summary>The display layout: bands, columns and settings.</summary>
        [Browsable(false)]
        public UltraGridLayout DisplayLayout
        {
            get { return m_layout; }
        }

        /// <summary>The bound DataView, DataTable or DataSet; setting it binds the grid at once.</summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set { Bind(value); }
        }

        /// <summary>The band-0 rows.</summary>
        [Browsable(false)]
        public RowsCollection Rows
        {
            get { return m_rows; }
        }

        /// <summary>The selected rows and cells.</summary>
        [Browsable(false)]
        public Selected Selected
        {
            get { return m_selected; }
        }

        /// <summary>The active row; setting it raises the row activation events.</summary>
        [Browsable(false)]
        public UltraGridRow ActiveRow
        {
            get { return m_activeRow; }
            set { SetActiveRow(value); }
        }

        /// <summary>When edits are committed to the data source.</summary>
        public UpdateMode UpdateMode { get; set; }

        /// <summary>Changes with every change of the bound data.</summary>
        internal int DataVersion
        {
            get { return m_dataVersion; }
        }

        /// <summary>The active cell.</summary>
        internal UltraGridCell ActiveCellCore
        {
            get { return m_activeCell; }
            set { SetActiveCell(value); }
        }

        /// <summary>The row at the top of the view.</summary>
        internal virtual UltraGridRow FirstVisibleRow
        {
            get { return null; }
            set { }
        }

        #endregion

        #region Binding

        /// <summary>
        /// Binds a data source; dataMember is not used (the source's own table is band 0).
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            Bind(dataSource);
        }

        /// <summary>
        /// Builds band 0 from the view's table and one band per child relation, depth-first.
        /// </summary>
        private void Bind(object dataSource)
        {
            OnBeforeBind();
            Unhook();
            m_dataSource = dataSource;
            m_layout.Bands.Clear();
            m_selected.Rows.Items.Clear();
            m_selected.Cells.Items.Clear();
            m_changedRows.Clear();
            m_activeRow = null;
            m_activeCell = null;
            m_keyColumns.Clear();

            DataView view = dataSource as DataView;
            if (null == view && dataSource is DataTable)
            {
                view = ((DataTable)dataSource).DefaultView;
            }
            if (null == view && dataSource is DataSet && ((DataSet)dataSource).Tables.Count > 0)
            {
                view = ((DataSet)dataSource).Tables[0].DefaultView;
            }
            if (null == view)
            {
                m_rows = new RowsCollection(this, null, null);
                MarkDataChanged();
                return;
            }

            UltraGridBand band0 = new UltraGridBand(m_layout, 0, null, null, view);
            m_layout.Bands.Add(band0);
            AddChildBands(band0, new List<DataTable> { view.Table });
            m_rows = new RowsCollection(this, band0, null);
            foreach (UltraGridBand band in m_layout.Bands.List)
            {
                Hook(band.View);
            }
            MarkDataChanged();
        }

        /// <summary>
        /// Adds a band for each child relation of a band's table, then its own children.
        /// </summary>
        private void AddChildBands(UltraGridBand band, List<DataTable> ancestors)
        {
            foreach (DataRelation relation in band.View.Table.ChildRelations)
            {
                if (ancestors.Contains(relation.ChildTable))
                {
                    continue;
                }
                UltraGridBand child = new UltraGridBand(m_layout, m_layout.Bands.Count, band, relation, new DataView(relation.ChildTable));
                m_layout.Bands.Add(child);
                band.ChildBandList.Add(child);
                m_keyColumns.UnionWith(relation.ParentColumns);
                m_keyColumns.UnionWith(relation.ChildColumns);
                List<DataTable> path = new List<DataTable>(ancestors) { relation.ChildTable };
                AddChildBands(child, path);
            }
        }

        /// <summary>Listens to a band's view and table.</summary>
        private void Hook(DataView view)
        {
            view.ListChanged += View_ListChanged;
            m_hookedViews.Add(view);
            if (!m_hookedTables.Contains(view.Table))
            {
                view.Table.ColumnChanged += Table_ColumnChanged;
                m_hookedTables.Add(view.Table);
            }
        }

        /// <summary>Stops listening to the bound data.</summary>
        private void Unhook()
        {
            foreach (DataView view in m_hookedViews)
            {
                view.ListChanged -= View_ListChanged;
            }
            foreach (DataTable table in m_hookedTables)
            {
                table.ColumnChanged -= Table_ColumnChanged;
            }
            m_hookedViews.Clear();
            m_hookedTables.Clear();
        }

        /// <summary>Rows were added, deleted, moved or reset: read them again on next use.</summary>
        private void View_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                DataView view = (DataView)sender;
                if (!string.IsNullOrEmpty(view.Sort) || !string.IsNullOrEmpty(view.RowFilter) || this is UltraDropDownBase)
                {
                    MarkDataChanged();
                }
                else
                {
                    Invalidate();
                }
                return;
            }
            MarkDataChanged();
        }

        /// <summary>A relation key changed: the row may belong to another parent now.</summary>
        private void Table_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (m_keyColumns.Contains(e.Column))
            {
                MarkDataChanged();
            }
        }

        /// <summary>Marks the rows to be read again and repaints.</summary>
        internal void MarkDataChanged()
        {
            m_dataVersion++;
            OnLayoutChanged();
        }

        /// <summary>Called before a new data source is bound.</summary>
        protected virtual void OnBeforeBind()
        {
        }

        #endregion

        #region Rows

        /// <summary>
        /// Adds a row to a band under the active row (or its ancestor in the parent band),
        /// raises AfterRowInsert and activates the row.
        /// </summary>
        internal UltraGridRow AddNewRow(UltraGridBand band)
        {
            ExitEditModeCore(false);
            UltraGridRow parentRow = null;
            if (null != band.ParentBand)
            {
                parentRow = m_activeRow;
                while (null != parentRow && parentRow.Band != band.ParentBand)
                {
                    parentRow = parentRow.ParentRow;
                }
                if (null == parentRow)
                {
                    throw new InvalidOperationException("AddNew needs an active row in the parent band '" + band.ParentBand.Key + "'.");
                }
            }

            DataRowView rowView = band.View.AddNew();
            if (null != parentRow)
            {
                // The new row takes the parent's key values, which puts it under the parent.
                for (int i = 0; i < band.Relation.ChildColumns.Length; i++)
                {
                    rowView[band.Relation.ChildColumns[i].ColumnName] = parentRow.DataRow[band.Relation.ParentColumns[i]];
                }
            }
            bool pending = false;
            try
            {
                rowView.EndEdit();
            }
            catch (Exception)
            {
                // A row that cannot be added yet (for example a required value is empty) stays
                // pending until Update.
                pending = true;
            }
            MarkDataChanged();

            RowsCollection collection = null == parentRow ? m_rows : parentRow.ChildBands[band.Key].Rows;
            UltraGridRow row = null;
            foreach (UltraGridRow candidate in collection)
            {
                if (candidate.DataRow == rowView.Row)
                {
                    row = candidate;
                    break;
                }
            }
            if (null == row)
            {
                row = band.GetRow(rowView);
                row.SetParent(parentRow, collection);
            }
            if (pending)
            {
                m_changedRows.Add(row);
            }
            if (null != parentRow)
            {
                parentRow.Expanded = true;
            }
            OnAfterRowInsert(row);
            SetActiveRow(row);
            return row;
        }

        /// <summary>
        /// Deletes rows with their descendants, raising BeforeRowsDeleted and AfterRowsDeleted.
        /// </summary>
        internal bool DeleteRows(UltraGridRow[] rows, bool displayPrompt)
        {
            if (rows.Length == 0)
            {
                return false;
            }
            ExitEditModeCore(true);
            BeforeRowsDeletedEventArgs args = new BeforeRowsDeletedEventArgs(rows, displayPrompt);
            OnBeforeRowsDeleted(args);
            if (args.Cancel)
            {
                return false;
            }
            if (args.DisplayPromptMsg &&
                MessageBox.Show("You have selected " + rows.Length + " row(s) for deletion.\nChoose Yes to delete the row(s) or No to exit.",
                    "Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            foreach (UltraGridRow row in rows)
            {
                if (null != m_activeCell && m_activeCell.Row == row)
                {
                    m_activeCell = null;
                }
                if (m_activeRow == row)
                {
                    m_activeRow = null;
                }
                m_selected.Rows.Items.Remove(row);
                m_selected.Cells.Items.RemoveAll(c => c.Row == row);
                m_changedRows.Remove(row);
                DeleteDataRow(row.Band, row.RowView);
            }
            MarkDataChanged();
            foreach (UltraGridBand band in m_layout.Bands.List)
            {
                band.PruneRows();
            }
            OnAfterRowsDeleted();
            return true;
        }

        /// <summary>Deletes a data row after the rows of every child band under it.</summary>
        private static void DeleteDataRow(UltraGridBand band, DataRowView rowView)
        {
            DataRow dataRow = rowView.Row;
            if (dataRow.RowState == DataRowState.Deleted)
            {
                return;
            }
            if (dataRow.RowState != DataRowState.Detached)
            {
                foreach (UltraGridBand childBand in band.ChildBandList)
                {
                    foreach (DataRow child in dataRow.GetChildRows(childBand.Relation))
                    {
                        if (child.RowState != DataRowState.Deleted)
                        {
                            DeleteChildDataRow(childBand, child);
                        }
                    }
                }
            }
            rowView.Delete();
        }

        /// <summary>Deletes a child data row and its descendants.</summary>
        private static void DeleteChildDataRow(UltraGridBand band, DataRow dataRow)
        {
            foreach (UltraGridBand childBand in band.ChildBandList)
            {
                foreach (DataRow child in dataRow.GetChildRows(childBand.Relation))
                {
                    if (child.RowState != DataRowState.Deleted)
                    {
                        DeleteChildDataRow(childBand, child);
                    }
                }
            }
            if (dataRow.RowState != DataRowState.Deleted)
            {
                dataRow.Delete();
            }
        }

        /// <summary>
        /// Commits a row's pending edit and raises AfterRowUpdate when its cells were written.
        /// </summary>
        internal bool UpdateRow(UltraGridRow row)
        {
            if (null != m_activeCell && m_activeCell.Row == row && !ExitEditModeCore(false))
            {
                return false;
            }
            DataRowView rowView = row.RowView;
            if (rowView.IsNew || rowView.IsEdit)
            {
                rowView.EndEdit();
                MarkDataChanged();
            }
            if (m_changedRows.Remove(row) || row.IsDataChanged)
            {
                row.IsDataChanged = false;
                OnAfterRowUpdate(row);
            }
            return true;
        }

        /// <summary>
        /// Commits every row with pending edits.
        /// </summary>
        internal void UpdateAllRows()
        {
            ExitEditModeCore(false);
            foreach (UltraGridRow row in new List<UltraGridRow>(m_changedRows))
            {
                UpdateRow(row);
            }
        }

        /// <summary>
        /// Writes a cell value: converts it, raises BeforeCellUpdate (cancelable), stores it and
        /// raises AfterCellUpdate.
        /// </summary>
        internal void WriteCellValue(UltraGridCell cell, object value)
        {
            object newValue = cell.ConvertValue(value, false);
            BeforeCellUpdateEventArgs args = new BeforeCellUpdateEventArgs(cell, newValue);
            OnBeforeCellUpdate(args);
            if (args.Cancel)
            {
                return;
            }
            cell.StoreValue(newValue);
            OnCellValueStored(cell);
            cell.Row.IsDataChanged = true;
            m_changedRows.Add(cell.Row);
            OnAfterCellUpdate(new CellEventArgs(cell));
            if (UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus)
            {
                UpdateRow(cell.Row);
            }
            Invalidate();
        }

        /// <summary>Every row of a band, in display order.</summary>
        internal List<UltraGridRow> GetAllRowsOfBand(UltraGridBand band)
        {
            return GetAllRowsInDisplayOrder().FindAll(r => r.Band == band);
        }

        /// <summary>Every row of every band, depth-first.</summary>
        internal List<UltraGridRow> GetAllRowsInDisplayOrder()
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            AddRowsDepthFirst(m_rows, rows);
            return rows;
        }

        /// <summary>Adds rows and their descendants depth-first.</summary>
        private static void AddRowsDepthFirst(RowsCollection collection, List<UltraGridRow> rows)
        {
            foreach (UltraGridRow row in collection)
            {
                rows.Add(row);
                for (int i = 0; i < row.ChildBands.Count; i++)
                {
                    AddRowsDepthFirst(row.ChildBands[i].Rows, rows);
                }
            }
        }

        /// <summary>Called when a row object is made for a data row.</summary>
        internal void OnRowCreated(UltraGridRow row)
        {
            RaiseInitializeRow(row);
        }

        #endregion

        #region Activation and selection

        /// <summary>
        /// Makes a row the active row: raises BeforeRowDeactivate (cancelable) and AfterRowActivate.
        /// </summary>
        protected bool SetActiveRow(UltraGridRow row)
        {
            if (row == m_activeRow)
            {
                return true;
            }
            if (!ExitEditModeCore(false))
            {
                return false;
            }
            UltraGridRow oldRow = m_activeRow;
            if (null != oldRow)
            {
                CancelEventArgs args = new CancelEventArgs();
                OnBeforeRowDeactivate(args);
                if (args.Cancel)
                {
                    return false;
                }
                if (UpdateMode != UpdateMode.OnUpdate && m_changedRows.Contains(oldRow))
                {
                    UpdateRow(oldRow);
                }
            }
            if (null != m_activeCell && m_activeCell.Row != row)
            {
                m_activeCell = null;
            }
            m_activeRow = row;
            if (null != row)
            {
                ExpandAncestors(row);
                OnAfterRowActivate();
                ScrollRowIntoView(row);
            }
            Invalidate();
            return true;
        }

        /// <summary>
        /// Makes a cell the active cell, raising BeforeCellDeactivate, BeforeCellActivate and
        /// AfterCellActivate.
        /// </summary>
        protected bool SetActiveCell(UltraGridCell cell)
        {
            if (cell == m_activeCell)
            {
                return true;
            }
            if (!ExitEditModeCore(false))
            {
                return false;
            }
            if (null != m_activeCell)
            {
                CancelEventArgs args = new CancelEventArgs();
                OnBeforeCellDeactivate(args);
                if (args.Cancel)
                {
                    return false;
                }
            }
            if (null != cell)
            {
                CancelableCellEventArgs args = new CancelableCellEventArgs(cell);
                OnBeforeCellActivate(args);
                if (args.Cancel)
                {
                    return false;
                }
                if (!SetActiveRow(cell.Row))
                {
                    return false;
                }
            }
            m_activeCell = cell;
            if (null != cell)
            {
                OnAfterCellActivate();
            }
            Invalidate();
            return true;
        }

        /// <summary>Expands every ancestor of a row so that it shows.</summary>
        private static void ExpandAncestors(UltraGridRow row)
        {
            for (UltraGridRow parent = row.ParentRow; null != parent; parent = parent.ParentRow)
            {
                if (!parent.IsExpanded)
                {
                    parent.Expanded = true;
                }
            }
        }

        /// <summary>True when the row is selected.</summary>
        internal bool IsRowSelected(UltraGridRow row)
        {
            return m_selected.Rows.Contains(row);
        }

        /// <summary>Selects or unselects a row.</summary>
        internal void SetRowSelected(UltraGridRow row, bool selected)
        {
            if (selected)
            {
                m_selected.Rows.Add(row);
            }
            else
            {
                m_selected.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Rows and cells are not selected together: selecting one kind unselects the other.
        /// </summary>
        internal void ClearOtherSelection(Type type)
        {
            if (type == typeof(UltraGridRow))
            {
                m_selected.Cells.Items.Clear();
            }
            else if (type == typeof(UltraGridCell))
            {
                m_selected.Rows.Items.Clear();
            }
        }

        /// <summary>True when the cell is selected.</summary>
        internal bool IsCellSelected(UltraGridCell cell)
        {
            return m_selected.Cells.Contains(cell);
        }

        /// <summary>Selects or unselects a cell.</summary>
        internal void SetCellSelected(UltraGridCell cell, bool selected)
        {
            if (selected)
            {
                m_selected.Cells.Add(cell);
            }
            else
            {
                m_selected.Cells.Remove(cell);
            }
        }

        #endregion

        #region View hooks

        /// <summary>Repaints after a change of layout or data.</summary>
        internal virtual void OnLayoutChanged()
        {
            Invalidate();
        }

        /// <summary>The element of the whole control, for hit testing.</summary>
        internal virtual UIElement CreateUIElement()
        {
            return new UIElement(null, ClientRectangle, this, this);
        }

        /// <summary>The element of a cell.</summary>
        internal virtual UIElement GetCellUIElement(UltraGridCell cell)
        {
            return new UIElement(null, Rectangle.Empty, cell, this);
        }

        /// <summary>Scrolls so that a row shows.</summary>
        internal virtual void ScrollRowIntoView(UltraGridRow row)
        {
        }

        /// <summary>Leaves edit mode; false when the edit cannot end.</summary>
        internal virtual bool ExitEditModeCore(bool cancel)
        {
            return true;
        }

        #endregion

        #region Event hooks

        /// <summary>Called after a cell value was stored.</summary>
        internal virtual void OnCellValueStored(UltraGridCell cell)
        {
        }

        /// <summary>Raises InitializeRow.</summary>
        internal virtual void RaiseInitializeRow(UltraGridRow row)
        {
        }

        /// <summary>Raises the selection change event.</summary>
        internal virtual void OnSelectionChanged()
        {
            Invalidate();
        }

        /// <summary>Raises BeforeCellUpdate.</summary>
        protected virtual void OnBeforeCellUpdate(BeforeCellUpdateEventArgs e)
        {
        }

        /// <summary>Raises AfterCellUpdate.</summary>
        protected virtual void OnAfterCellUpdate(CellEventArgs e)
        {
        }

        /// <summary>Raises AfterRowInsert.</summary>
        protected virtual void OnAfterRowInsert(UltraGridRow row)
        {
        }

        /// <summary>Raises AfterRowUpdate.</summary>
        protected virtual void OnAfterRowUpdate(UltraGridRow row)
        {
        }

        /// <summary>Raises BeforeRowsDeleted.</summary>
        protected virtual void OnBeforeRowsDeleted(BeforeRowsDeletedEventArgs e)
        {
        }

        /// <summary>Raises AfterRowsDeleted.</summary>
        protected virtual void OnAfterRowsDeleted()
        {
        }

        /// <summary>Raises BeforeRowDeactivate.</summary>
        protected virtual void OnBeforeRowDeactivate(CancelEventArgs e)
        {
        }

        /// <summary>Raises AfterRowActivate.</summary>
        protected virtual void OnAfterRowActivate()
        {
        }

        /// <summary>Raises BeforeCellDeactivate.</summary>
        protected virtual void OnBeforeCellDeactivate(CancelEventArgs e)
        {
        }

        /// <summary>Raises BeforeCellActivate.</summary>
        protected virtual void OnBeforeCellActivate(CancelableCellEventArgs e)
        {
        }

        /// <summary>Raises AfterCellActivate.</summary>
        protected virtual void OnAfterCellActivate()
        {
        }

        #endregion

        /// <summary>
        /// Stops listening to the data.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unhook();
            }
            base.Dispose(disposing);
        }
    }

    #endregion

    #region Drop-downs

    /// <summary>
    /// A bound grid used as a value list: ValueMember gives the value, DisplayMember the text.
    /// </summary>
    public abstract class UltraDropDownBase : UltraGridBase, IValueList
    {
        #region Fields

        private Dictionary<string, UltraGridRow> m_valueIndex;
        private int m_valueIndexVersion = -1;
        private string m_valueIndexMember;

        #endregion

        /// <summary>The column whose value a pick writes to the cell.</summary>
        public string ValueMember { get; set; }

        /// <summary>The column whose text the cell shows.</summary>
        public string DisplayMember { get; set; }

        /// <summary>
        /// The display text of the row whose ValueMember equals the value, or null.
        /// </summary>
        public string GetText(object dataValue)
        {
            UltraGridRow row = FindRowByValue(dataValue);
            if (null == row)
            {
                return null;
            }
            return row.Cells[DisplayMemberResolved].Text;
        }

        /// <summary>The row whose ValueMember equals the value (compared as text), or null.</summary>
        internal UltraGridRow FindRowByValue(object dataValue)
        {
            if (null == dataValue || dataValue is DBNull || Rows.Band == null || !Rows.Band.Columns.Exists(ValueMemberResolved))
            {
                return null;
            }
            if (null == m_valueIndex || m_valueIndexVersion != DataVersion || m_valueIndexMember != ValueMemberResolved)
            {
                m_valueIndex = new Dictionary<string, UltraGridRow>();
                m_valueIndexMember = ValueMemberResolved;
                foreach (UltraGridRow row in Rows)
                {
                    object value = row.Cells[m_valueIndexMember].Value;
                    string key = null == value ? string.Empty : value.ToString();
                    if (!m_valueIndex.ContainsKey(key))
                    {
                        m_valueIndex.Add(key, row);
                    }
                }
                m_valueIndexVersion = DataVersion;
            }
            UltraGridRow found;
            m_valueIndex.TryGetValue(dataValue.ToString(), out found);
            return found;
        }

        /// <summary>The row whose display text equals the text, or null.</summary>
        internal UltraGridRow FindRowByText(string text)
        {
            if (null == Rows.Band || !Rows.Band.Columns.Exists(DisplayMemberResolved))
            {
                return null;
            }
            foreach (UltraGridRow row in Rows)
            {
                if (string.Equals(row.Cells[DisplayMemberResolved].Text, text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>The value column key.</summary>
        internal string ValueMemberResolved
        {
            get { return string.IsNullOrEmpty(ValueMember) ? DisplayMember : ValueMember; }
        }

        /// <summary>The text column key.</summary>
        internal string DisplayMemberResolved
        {
            get { return string.IsNullOrEmpty(DisplayMember) ? ValueMember : DisplayMember; }
        }
    }

    /// <summary>
    /// A drop-down grid that a column uses as its value list.
    /// </summary>
    public class UltraDropDown : UltraDropDownBase
    {
    }

    /// <summary>
    /// A combo over bound rows; the program uses it as a value list.
    /// </summary>
    public class UltraCombo : UltraDropDownBase
    {
        /// <summary>The value of the active row.</summary>
        public object Value
        {
            get { return null == ActiveRow ? null : ActiveRow.Cells[ValueMemberResolved].Value; }
            set { ActiveRow = FindRowByValue(value); }
        }
    }

    #endregion
}

// Stands in for the rows, child bands and cells of Infragistics.Win.UltraWinGrid, written from the
// callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
    #region GridItemBase

    /// <summary>
    /// Base of rows: an item of a band.
    /// </summary>
    public abstract class GridItemBase : SubObjectBase
    {
        /// <summary>The band of the item.</summary>
        public abstract UltraGridBand Band { get; }
    }

    #endregion

    #region RowsCollection

    /// <summary>
    /// The rows of one band under one parent row (or the band-0 rows), kept in step with the data.
    /// </summary>
    public class RowsCollection : DisposableObjectCollectionBase
    {
        #region Fields

        private readonly UltraGridBase m_grid;
        private readonly UltraGridBand m_band;
        private readonly UltraGridRow m_parentRow;
        private List<UltraGridRow> m_rows = new List<UltraGridRow>();
        private int m_version = -1;
        private bool m_movedByCaller;
        private int m_sortVersion = -1;

        #endregion

        /// <summary>Creates the rows of a band under a parent row (null for band 0).</summary>
        internal RowsCollection(UltraGridBase grid, UltraGridBand band, UltraGridRow parentRow)
        {
            m_grid = grid;
            m_band = band;
            m_parentRow = parentRow;
        }

        /// <summary>The items, re-read from the data when it changed.</summary>
        protected override IList InnerItems
        {
            get { return Rows; }
        }

        /// <summary>The band of the rows.</summary>
        public UltraGridBand Band
        {
            get { return m_band; }
        }

        /// <summary>The parent row, null for band 0.</summary>
        public UltraGridRow ParentRow
        {
            get { return m_parentRow; }
        }

        /// <summary>The row at an index; throws when there is none.</summary>
        public UltraGridRow this[int index]
        {
            get { return Rows[index]; }
        }

        /// <summary>Number of rows that are not hidden.</summary>
        public int VisibleRowCount
        {
            get { return Rows.FindAll(r => !r.Hidden).Count; }
        }

        /// <summary>True when the row is in the collection.</summary>
        public bool Contains(UltraGridRow row)
        {
            return Rows.Contains(row);
        }

        /// <summary>Position of a row, -1 when absent.</summary>
        public int IndexOf(UltraGridRow row)
        {
            return Rows.IndexOf(row);
        }

        /// <summary>Moves a row to a new position; throws for a position outside the rows.</summary>
        public void Move(UltraGridRow row, int newIndex)
        {
            List<UltraGridRow> rows = Rows;
            if (newIndex < 0 || newIndex >= rows.Count || !rows.Contains(row))
            {
                throw new ArgumentOutOfRangeException("newIndex");
            }
            rows.Remove(row);
            rows.Insert(newIndex, row);
            m_movedByCaller = true;
            m_grid.OnLayoutChanged();
        }

        /// <summary>Re-reads the rows from the data.</summary>
        public void Refresh(RefreshRow action)
        {
            m_grid.MarkDataChanged();
            foreach (UltraGridRow row in Rows)
            {
                row.Refresh(action);
            }
        }

        /// <summary>Enumerates a copy of the rows.</summary>
        public new IEnumerator GetEnumerator()
        {
            return Rows.ToArray().GetEnumerator();
        }

        /// <summary>The rows, re-read when the data changed since the last read.</summary>
        internal List<UltraGridRow> Rows
        {
            get
            {
                if (m_version != m_grid.DataVersion)
                {
                    Sync();
                }
                return m_rows;
            }
        }

        /// <summary>
        /// Re-reads the rows: one row object per data row, kept across re-reads.
        /// </summary>
        private void Sync()
        {
            m_version = m_grid.DataVersion;
            List<DataRowView> rowViews = new List<DataRowView>();
            if (null == m_band)
            {
                m_rows = new List<UltraGridRow>();
                return;
            }
            if (null == m_parentRow)
            {
                foreach (DataRowView rowView in m_band.View)
                {
                    rowViews.Add(rowView);
                }
            }
            else
            {
                rowViews = m_band.GetChildRowViews(m_parentRow.DataRow);
            }

            List<UltraGridRow> rows = new List<UltraGridRow>(rowViews.Count);
            foreach (DataRowView rowView in rowViews)
            {
                UltraGridRow row = m_band.GetRow(rowView);
                row.SetParent(m_parentRow, this);
                rows.Add(row);
            }

            bool sorted = m_band.SortedColumns.Count > 0;
            bool sortChanged = sorted && m_sortVersion != m_band.SortedColumns.Version;
            if (m_movedByCaller || (sorted && !sortChanged))
            {
                // Rows the caller moved keep their order; new rows follow in data order.
                List<UltraGridRow> ordered = m_rows.FindAll(r => rows.Contains(r));
                foreach (UltraGridRow row in rows)
                {
                    if (!ordered.Contains(row))
                    {
                        ordered.Add(row);
                    }
                }
                rows = ordered;
            }
            if (sortChanged)
            {
                // Rows are sorted when the sort columns change; later edits and additions keep
                // the order until the next sort.
                rows = SortRows(rows);
                m_sortVersion = m_band.SortedColumns.Version;
                m_movedByCaller = false;
            }
            m_rows = rows;
        }

        /// <summary>
        /// Sorts rows by the band's sort columns, keeping the order of equal rows.
        /// </summary>
        private List<UltraGridRow> SortRows(List<UltraGridRow> rows)
        {
            List<KeyValuePair<int, UltraGridRow>> indexed = new List<KeyValuePair<int, UltraGridRow>>();
            for (int i = 0; i < rows.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, UltraGridRow>(i, rows[i]));
            }
            indexed.Sort((a, b) =>
            {
                foreach (UltraGridColumn column in m_band.SortedColumns)
                {
                    int result = CompareValues(a.Value.Cells[column].Value, b.Value.Cells[column].Value);
                    if (0 != result)
                    {
                        return column.SortIndicatorDescending ? -result : result;
                    }
                }
                return a.Key.CompareTo(b.Key);
            });
            return indexed.ConvertAll(p => p.Value);
        }

        /// <summary>
        /// Compares two cell values; empty values come first.
        /// </summary>
        internal static int CompareValues(object a, object b)
        {
            bool aEmpty = null == a || a is DBNull;
            bool bEmpty = null == b || b is DBNull;
            if (aEmpty || bEmpty)
            {
                return aEmpty == bEmpty ? 0 : (aEmpty ? -1 : 1);
            }
            if (a.GetType() == b.GetType() && a is IComparable)
            {
                return ((IComparable)a).CompareTo(b);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }

    #endregion

    #region UltraGridRow

    /// <summary>
    /// A row of the grid over one data row; the object lives as long as the binding.
    /// </summary>
    public class UltraGridRow : GridItemBase
    {
        #region Fields

        private readonly UltraGridBand m_band;
        private readonly CellsCollection m_cells;
        private readonly ChildBandsCollection m_childBands;
        private AppearanceBase m_appearance = new Appearance();
        private UltraGridRow m_parentRow;
        private RowsCollection m_parentCollection;
        private bool m_hidden;
        private bool m_expanded;

        #endregion

        /// <summary>Creates the row of a data row.</summary>
        internal UltraGridRow(UltraGridBand band, DataRowView rowView)
        {
            m_band = band;
            ListObject = rowView;
            DataRow = rowView.Row;
            m_cells = new CellsCollection(this);
            m_childBands = new ChildBandsCollection(this);
        }

        #region Properties

        /// <summary>The band.</summary>
        public override UltraGridBand Band
        {
            get { return m_band; }
        }

        /// <summary>The cells.</summary>
        public CellsCollection Cells
        {
            get { return m_cells; }
        }

        /// <summary>The child bands with their rows.</summary>
        public ChildBandsCollection ChildBands
        {
            get { return m_childBands; }
        }

        /// <summary>The data row view (a DataRowView).</summary>
        public object ListObject { get; internal set; }

        /// <summary>The parent row, null in band 0.</summary>
        public UltraGridRow ParentRow
        {
            get
            {
                EnsureParent();
                return m_parentRow;
            }
        }

        /// <summary>The collection that holds this row and its siblings.</summary>
        public RowsCollection ParentCollection
        {
            get
            {
                EnsureParent();
                return m_parentCollection;
            }
        }

        /// <summary>Position among the siblings.</summary>
        public int Index
        {
            get
            {
                RowsCollection collection = ParentCollection;
                return null == collection ? -1 : collection.IndexOf(this);
            }
        }

        /// <summary>Whether the row is hidden.</summary>
        public bool Hidden
        {
            get { return m_hidden; }
            set
            {
                m_hidden = value;
                m_band.Grid.OnLayoutChanged();
            }
        }

        /// <summary>Whether the row is selected.</summary>
        public bool Selected
        {
            get { return m_band.Grid.IsRowSelected(this); }
            set { m_band.Grid.SetRowSelected(this, value); }
        }

        /// <summary>Whether the row is the active row; setting true activates it.</summary>
        public bool Activated
        {
            get { return m_band.Grid.ActiveRow == this; }
            set
            {
                if (value)
                {
                    m_band.Grid.ActiveRow = this;
                }
                else if (m_band.Grid.ActiveRow == this)
                {
                    m_band.Grid.ActiveRow = null;
                }
            }
        }

        /// <summary>The row's appearance.</summary>
        public AppearanceBase Appearance
        {
            get { return m_appearance; }
            set { m_appearance = value ?? new Appearance(); }
        }

        /// <summary>Whether the child rows are shown.</summary>
        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                m_expanded = value;
                m_band.Grid.OnLayoutChanged();
            }
        }

        /// <summary>Whether the child rows are shown.</summary>
        public bool IsExpanded
        {
            get { return m_expanded; }
        }

        /// <summary>The data row.</summary>
        internal DataRow DataRow { get; private set; }

        /// <summary>The data row view.</summary>
        internal DataRowView RowView
        {
            get { return (DataRowView)ListObject; }
        }

        /// <summary>True while the row is a new row not yet added to its table.</summary>
        internal bool IsPendingNew
        {
            get { return DataRow.RowState == DataRowState.Detached && RowView.IsNew; }
        }

        /// <summary>True when a cell was written since the last Update.</summary>
        internal bool IsDataChanged { get; set; }

        #endregion

        #region Methods

        /// <summary>True when a child band has rows.</summary>
        public bool HasChild()
        {
            for (int i = 0; i < m_childBands.Count; i++)
            {
                if (m_childBands[i].Rows.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>True when the row has a parent row.</summary>
        public bool HasParent()
        {
            return null != m_band.ParentBand;
        }

        /// <summary>Commits the row's edits to the data source.</summary>
        public bool Update()
        {
            return m_band.Grid.UpdateRow(this);
        }

        /// <summary>Deletes the row and its child rows.</summary>
        public bool Delete(bool displayPrompt)
        {
            return m_band.Grid.DeleteRows(new UltraGridRow[] { this }, displayPrompt);
        }

        /// <summary>Deletes the row and its child rows.</summary>
        public bool Delete()
        {
            return Delete(true);
        }

        /// <summary>Expands this row and every descendant.</summary>
        public void ExpandAll()
        {
            SetExpandedAll(true);
            m_band.Grid.OnLayoutChanged();
        }

        /// <summary>Collapses this row and every descendant.</summary>
        public void CollapseAll()
        {
            SetExpandedAll(false);
            m_band.Grid.OnLayoutChanged();
        }

        /// <summary>Re-reads the row (and its descendants) from the data.</summary>
        public void Refresh(RefreshRow action)
        {
            Refresh(action, false);
        }

        /// <summary>Re-reads the row from the data; raises InitializeRow when asked.</summary>
        public void Refresh(RefreshRow action, bool refreshDescendantRows)
        {
            if (action == RefreshRow.ReloadData)
            {
                m_band.Grid.MarkDataChanged();
            }
            if (action == RefreshRow.FireInitializeRow || action == RefreshRow.ReloadData)
            {
                m_band.Grid.RaiseInitializeRow(this);
            }
            if (refreshDescendantRows)
            {
                for (int i = 0; i < m_childBands.Count; i++)
                {
                    foreach (UltraGridRow child in m_childBands[i].Rows)
                    {
                        child.Refresh(action, true);
                    }
                }
            }
            m_band.Grid.Invalidate();
        }

        /// <summary>Sets the parent found by the last read.</summary>
        internal void SetParent(UltraGridRow parentRow, RowsCollection collection)
        {
            m_parentRow = parentRow;
            m_parentCollection = collection;
        }

        /// <summary>Reads the band-0 rows so that a new row knows its collection.</summary>
        private void EnsureParent()
        {
            if (null == m_parentCollection && null == m_band.ParentBand)
            {
                m_parentCollection = m_band.Grid.Rows;
            }
        }

        /// <summary>Sets the expanded state of this row and its descendants.</summary>
        private void SetExpandedAll(bool expanded)
        {
            m_expanded = expanded;
            for (int i = 0; i < m_childBands.Count; i++)
            {
                foreach (UltraGridRow child in m_childBands[i].Rows)
                {
                    child.SetExpandedAll(expanded);
                }
            }
        }

        #endregion
    }

    #endregion

    #region Child bands

    /// <summary>
    /// The child bands of a row.
    /// </summary>
    public class ChildBandsCollection : IEnumerable
    {
        #region Fields

        private readonly UltraGridRow m_row;
        private List<UltraGridChildBand> m_childBands;

        #endregion

        /// <summary>Creates the child bands of a row.</summary>
        internal ChildBandsCollection(UltraGridRow row)
        {
            m_row = row;
        }

        /// <summary>Number of child bands.</summary>
        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>The child band at an index.</summary>
        public UltraGridChildBand this[int index]
        {
            get { return List[index]; }
        }

        /// <summary>The child band of a band key.</summary>
        public UltraGridChildBand this[string key]
        {
            get
            {
                UltraGridChildBand childBand = List.Find(c => string.Equals(c.Band.Key, key, StringComparison.OrdinalIgnoreCase));
                if (null == childBand)
                {
                    throw new ArgumentException("Key not found: " + key, "key");
                }
                return childBand;
            }
        }

        /// <summary>Enumerates the child bands.</summary>
        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>The child bands, made on first use.</summary>
        private List<UltraGridChildBand> List
        {
            get
            {
                if (null == m_childBands)
                {
                    m_childBands = new List<UltraGridChildBand>();
                    foreach (UltraGridBand band in m_row.Band.ChildBandList)
                    {
                        m_childBands.Add(new UltraGridChildBand(m_row, band));
                    }
                }
                return m_childBands;
            }
        }
    }

    /// <summary>
    /// The rows of one child band under one parent row.
    /// </summary>
    public class UltraGridChildBand : SubObjectBase
    {
        #region Fields

        private readonly RowsCollection m_rows;

        #endregion

        /// <summary>Creates the child band of a row.</summary>
        internal UltraGridChildBand(UltraGridRow parentRow, UltraGridBand band)
        {
            ParentRow = parentRow;
            Band = band;
            m_rows = new RowsCollection(band.Grid, band, parentRow);
        }

        /// <summary>The parent row.</summary>
        public UltraGridRow ParentRow { get; private set; }

        /// <summary>The band.</summary>
        public UltraGridBand Band { get; private set; }

        /// <summary>The rows.</summary>
        public RowsCollection Rows
        {
            get { return m_rows; }
        }

        /// <summary>The band key.</summary>
        public string Key
        {
            get { return Band.Key; }
        }
    }

    #endregion

    #region Cells

    /// <summary>
    /// The cells of a row, one per column, made on first use.
    /// </summary>
    public class CellsCollection : IEnumerable
    {
        #region Fields

        private readonly UltraGridRow m_row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> m_cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        #endregion

        /// <summary>Creates the cells of a row.</summary>
        internal CellsCollection(UltraGridRow row)
        {
            m_row = row;
        }

        /// <summary>Number of cells (one per column).</summary>
        public int Count
        {
            get { return m_row.Band.Columns.Count; }
        }

        /// <summary>The cell of a column key; throws when there is no such column.</summary>
        public UltraGridCell this[string key]
        {
            get { return this[m_row.Band.Columns[key]]; }
        }

        /// <summary>The cell of a column index; throws when there is no such column.</summary>
        public UltraGridCell this[int index]
        {
            get { return this[m_row.Band.Columns[index]]; }
        }

        /// <summary>The cell of a column.</summary>
        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!m_cells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(m_row, column);
                    m_cells.Add(column, cell);
                }
                return cell;
            }
        }

        /// <summary>Enumerates the cells in column order.</summary>
        public IEnumerator GetEnumerator()
        {
            List<UltraGridCell> cells = new List<UltraGridCell>();
            for (int i = 0; i < Count; i++)
            {
                cells.Add(this[i]);
            }
            return cells.GetEnumerator();
        }
    }

    /// <summary>
    /// A cell: reads and writes its value through to the data row (unbound cells keep their own).
    /// </summary>
    public class UltraGridCell : SubObjectBase
    {
        #region Fields

        private readonly UltraGridRow m_row;
        private readonly UltraGridColumn m_column;
        private AppearanceBase m_appearance = new Appearance();
        private object m_unboundValue;
        private bool m_unboundValueSet;

        #endregion

        /// <summary>Creates the cell of a row and column.</summary>
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            m_row = row;
            m_column = column;
            Activation = Activation.AllowEdit;
        }

        #region Properties

        /// <summary>The row.</summary>
        public UltraGridRow Row
        {
            get { return m_row; }
        }

        /// <summary>The column.</summary>
        public UltraGridColumn Column
        {
            get { return m_column; }
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band
        {
            get { return m_row.Band; }
        }

        /// <summary>The cell's appearance.</summary>
        public AppearanceBase Appearance
        {
            get { return m_appearance; }
            set { m_appearance = value ?? new Appearance(); }
        }

        /// <summary>The cell's own activation; the stricter of this and the column's applies.</summary>
        public Activation Activation { get; set; }

        /// <summary>The editor style of the cell (the column's).</summary>
        public ColumnStyle Style
        {
            get { return m_column.Style; }
            set { m_column.Style = value; }
        }

        /// <summary>The value in the data row (or the unbound value); setting it raises the update events.</summary>
        public object Value
        {
            get { return GetRawValue(); }
            set { SetValue(value, false); }
        }

        /// <summary>The text in the editor while editing, otherwise the display text of the value.</summary>
        public string Text
        {
            get
            {
                UltraGrid grid = m_row.Band.Grid as UltraGrid;
                if (null != grid && grid.IsEditing(this))
                {
                    return grid.EditorText;
                }
                return GetDisplayText(GetRawValue());
            }
        }

        /// <summary>Whether the cell is the active cell.</summary>
        public bool Activated
        {
            get { return m_row.Band.Grid.ActiveCellCore == this; }
            set
            {
                if (value)
                {
                    Activate();
                }
                else if (m_row.Band.Grid.ActiveCellCore == this)
                {
                    m_row.Band.Grid.ActiveCellCore = null;
                }
            }
        }

        /// <summary>Whether the cell is selected.</summary>
        public bool Selected
        {
            get { return m_row.Band.Grid.IsCellSelected(this); }
            set { m_row.Band.Grid.SetCellSelected(this, value); }
        }

        /// <summary>True while the cell is in edit mode.</summary>
        public bool IsInEditMode
        {
            get
            {
                UltraGrid grid = m_row.Band.Grid as UltraGrid;
                return null != grid && grid.IsEditing(this);
            }
        }

        /// <summary>True when the cell may enter edit mode.</summary>
        public bool CanEnterEditMode
        {
            get
            {
                return EffectiveActivation == Activation.AllowEdit &&
                    (null == m_column.DataColumn || !m_column.DataColumn.ReadOnly);
            }
        }

        /// <summary>Start of the selected text in the editor.</summary>
        public int SelStart
        {
            get { return EditorResolved.SelectionStart; }
            set { EditorResolved.SelectionStart = value; }
        }

        /// <summary>Length of the selected text in the editor.</summary>
        public int SelLength
        {
            get { return EditorResolved.SelectionLength; }
            set { EditorResolved.SelectionLength = value; }
        }

        /// <summary>The selected text in the editor.</summary>
        public string SelText
        {
            get { return EditorResolved.SelectedText; }
            set { EditorResolved.SelectedText = value; }
        }

        /// <summary>The editor of the cell (over the in-place text box while editing).</summary>
        public EmbeddableEditorBase EditorResolved
        {
            get
            {
                UltraGrid grid = m_row.Band.Grid as UltraGrid;
                return new EmbeddableEditorBase(null != grid && grid.IsEditing(this) ? grid.EditorTextBox : null);
            }
        }

        /// <summary>The activation in effect (the stricter of the cell's and the column's).</summary>
        internal Activation EffectiveActivation
        {
            get { return (Activation)Math.Max((int)Activation, (int)m_column.CellActivation); }
        }

        #endregion

        #region Methods

        /// <summary>Makes the cell the active cell.</summary>
        public bool Activate()
        {
            m_row.Band.Grid.ActiveCellCore = this;
            return m_row.Band.Grid.ActiveCellCore == this;
        }

        /// <summary>
        /// Writes a value: raises BeforeCellUpdate (cancelable), writes through to the data row and
        /// raises AfterCellUpdate.
        /// </summary>
        public void SetValue(object value, bool storeInUndoStack)
        {
            m_row.Band.Grid.WriteCellValue(this, value);
        }

        /// <summary>The element of the cell on screen (an empty rectangle when not shown).</summary>
        public UIElement GetUIElement()
        {
            return m_row.Band.Grid.GetCellUIElement(this);
        }

        /// <summary>
        /// The cells merged with this one (this cell included), or null when it is not merged.
        /// </summary>
        public UltraGridCell[] GetMergedCells()
        {
            if (m_column.MergedCellStyle != MergedCellStyle.Always && m_column.MergedCellStyle != MergedCellStyle.OnlyWhenSorted)
            {
                return null;
            }
            RowsCollection rows = m_row.ParentCollection;
            if (null == rows)
            {
                return null;
            }
            List<UltraGridRow> visible = new List<UltraGridRow>();
            foreach (UltraGridRow row in rows)
            {
                if (!row.Hidden)
                {
                    visible.Add(row);
                }
            }
            int index = visible.IndexOf(m_row);
            if (index < 0)
            {
                return null;
            }
            int first = index;
            while (first > 0 && ShouldMerge(visible[first - 1], visible[first]))
            {
                first--;
            }
            int last = index;
            while (last < visible.Count - 1 && ShouldMerge(visible[last], visible[last + 1]))
            {
                last++;
            }
            if (first == last)
            {
                return null;
            }
            List<UltraGridCell> cells = new List<UltraGridCell>();
            for (int i = first; i <= last; i++)
            {
                cells.Add(visible[i].Cells[m_column]);
            }
            return cells.ToArray();
        }

        /// <summary>Returns the display text.</summary>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>True when two neighbouring rows' cells of this column merge.</summary>
        internal bool ShouldMerge(UltraGridRow row1, UltraGridRow row2)
        {
            if (null != m_column.MergedCellEvaluator)
            {
                return m_column.MergedCellEvaluator.ShouldCellsBeMerged(row1, row2, m_column);
            }
            return string.Equals(row1.Cells[m_column].Text, row2.Cells[m_column].Text);
        }

        /// <summary>The stored value, read through to the data row every time.</summary>
        internal object GetRawValue()
        {
            if (null != m_column.DataColumn)
            {
                DataRow dataRow = m_row.DataRow;
                if (dataRow.RowState == DataRowState.Deleted)
                {
                    return dataRow[m_column.DataColumn, DataRowVersion.Original];
                }
                if (dataRow.RowState == DataRowState.Detached && !dataRow.HasVersion(DataRowVersion.Proposed))
                {
                    return DBNull.Value;
                }
                return dataRow[m_column.DataColumn];
            }
            if (!m_unboundValueSet)
            {
                m_unboundValueSet = true;
                m_unboundValue = ConvertValue(m_column.DefaultCellValue, true);
            }
            return m_unboundValue;
        }

        /// <summary>Stores a converted value in the data row or the unbound store.</summary>
        internal void StoreValue(object value)
        {
            if (null != m_column.DataColumn)
            {
                m_row.RowView[m_column.DataColumn.ColumnName] = value;
            }
            else
            {
                m_unboundValueSet = true;
                m_unboundValue = value;
            }
        }

        /// <summary>
        /// Converts a value to the column's type; empty text and null become DBNull.
        /// Throws when the value cannot be converted.
        /// </summary>
        internal object ConvertValue(object value, bool lenient)
        {
            if (null == value || value is DBNull)
            {
                return DBNull.Value;
            }
            Type type = m_column.DataType;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            string text = value as string;
            if (null != text && text.Length == 0 && type != typeof(string))
            {
                return DBNull.Value;
            }
            try
            {
                if (type == typeof(Guid))
                {
                    return new Guid(value.ToString());
                }
                if (type == typeof(bool) && null != text)
                {
                    return bool.Parse(text.Trim());
                }
                if (type == typeof(string))
                {
                    return Convert.ToString(value, CultureInfo.CurrentCulture);
                }
                return Convert.ChangeType(value, type, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                if (lenient)
                {
                    return DBNull.Value;
                }
                throw;
            }
        }

        /// <summary>
        /// The text of a value: the value list's display text, else the value formatted with the
        /// column's Format; empty for DBNull.
        /// </summary>
        internal string GetDisplayText(object value)
        {
            if (null == value || value is DBNull)
            {
                return string.Empty;
            }
            if (null != m_column.ValueList)
            {
                string listText = m_column.ValueList.GetText(value);
                if (null != listText)
                {
                    return listText;
                }
            }
            IFormattable formattable = value as IFormattable;
            if (!string.IsNullOrEmpty(m_column.Format) && null != formattable)
            {
                return formattable.ToString(m_column.Format, CultureInfo.CurrentCulture);
            }
            return value.ToString();
        }

        #endregion
    }

    #endregion
}

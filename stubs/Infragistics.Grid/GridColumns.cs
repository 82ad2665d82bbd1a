// Stands in for the columns and headers of Infragistics.Win.UltraWinGrid, written from the
// callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
    #region IMergedCellEvaluator

    /// <summary>
    /// Decides whether the cells of two neighbouring rows in a column are merged.
    /// </summary>
    public interface IMergedCellEvaluator
    {
        /// <summary>True when the two rows' cells in the column are shown as one.</summary>
        bool ShouldCellsBeMerged(UltraGridRow row1, UltraGridRow row2, UltraGridColumn column);
    }

    #endregion

    #region ColumnsCollection

    /// <summary>
    /// The columns of a band: the bound columns of its table and unbound columns the caller adds.
    /// </summary>
    public class ColumnsCollection : DisposableObjectCollectionBase
    {
        #region Fields

        private readonly UltraGridBand m_band;
        private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

        #endregion

        /// <summary>Creates the columns of a band.</summary>
        internal ColumnsCollection(UltraGridBand band)
        {
            m_band = band;
        }

        /// <summary>The items.</summary>
        protected override IList InnerItems
        {
            get { return m_columns; }
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band
        {
            get { return m_band; }
        }

        /// <summary>The column at an index; throws when there is none.</summary>
        public UltraGridColumn this[int index]
        {
            get { return m_columns[index]; }
        }

        /// <summary>The column with a key; throws when there is none.</summary>
        public UltraGridColumn this[string key]
        {
            get { return FindByKey(m_columns, key); }
        }

        /// <summary>True when a column has the key.</summary>
        public bool Exists(string key)
        {
            return m_columns.Exists(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds an unbound column at the end; throws when the key is taken.</summary>
        public UltraGridColumn Add(string key)
        {
            return Insert(m_columns.Count, key);
        }

        /// <summary>Adds an unbound column with a caption.</summary>
        public UltraGridColumn Add(string key, string caption)
        {
            UltraGridColumn column = Add(key);
            column.Header.Caption = caption;
            return column;
        }

        /// <summary>Inserts an unbound column at an index; throws when the key is taken.</summary>
        public UltraGridColumn Insert(int index, string key)
        {
            if (Exists(key))
            {
                throw new ArgumentException("A column with the key '" + key + "' already exists.", "key");
            }
            UltraGridColumn column = new UltraGridColumn(m_band, key, null);
            foreach (UltraGridColumn other in m_columns)
            {
                if (other.Header.VisiblePosition >= index)
                {
                    other.Header.SetVisiblePositionRaw(other.Header.VisiblePosition + 1);
                }
            }
            m_columns.Insert(index, column);
            column.Header.SetVisiblePositionRaw(index);
            m_band.Grid.OnLayoutChanged();
            return column;
        }

        /// <summary>Enumerates the columns.</summary>
        public new ColumnEnumerator GetEnumerator()
        {
            return new ColumnEnumerator(m_columns);
        }

        /// <summary>Adds a bound column for a table column.</summary>
        internal void AddBound(DataColumn dataColumn)
        {
            UltraGridColumn column = new UltraGridColumn(m_band, dataColumn.ColumnName, dataColumn);
            column.Header.SetVisiblePositionRaw(m_columns.Count);
            m_columns.Add(column);
        }

        /// <summary>The columns that are not hidden, in VisiblePosition order.</summary>
        internal List<UltraGridColumn> VisibleColumns()
        {
            List<UltraGridColumn> visible = m_columns.FindAll(c => !c.Hidden);
            visible.Sort((a, b) =>
            {
                int result = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
                return 0 != result ? result : a.Index.CompareTo(b.Index);
            });
            return visible;
        }

        /// <summary>Position of a column.</summary>
        internal int IndexOf(UltraGridColumn column)
        {
            return m_columns.IndexOf(column);
        }
    }

    /// <summary>
    /// Enumerates the columns of a band.
    /// </summary>
    public class ColumnEnumerator : IEnumerator
    {
        #region Fields

        private readonly UltraGridColumn[] m_columns;
        private int m_position = -1;

        #endregion

        /// <summary>Creates an enumerator over a copy of the columns.</summary>
        internal ColumnEnumerator(List<UltraGridColumn> columns)
        {
            m_columns = columns.ToArray();
        }

        /// <summary>The current column.</summary>
        public UltraGridColumn Current
        {
            get { return m_columns[m_position]; }
        }

        /// <summary>The current column.</summary>
        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>Moves to the next column.</summary>
        public bool MoveNext()
        {
            m_position++;
            return m_position < m_columns.Length;
        }

        /// <summary>Starts again.</summary>
        public void Reset()
        {
            m_position = -1;
        }
    }

    #endregion

    #region Headers

    /// <summary>
    /// Base of the headers: caption and position.
    /// </summary>
    public abstract class HeaderBase : SubObjectBase
    {
        #region Fields

        private string m_caption;
        private int m_visiblePosition;

        #endregion

        /// <summary>The caption; the column key until set.</summary>
        public string Caption
        {
            get { return m_caption ?? DefaultCaption; }
            set
            {
                m_caption = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Position among the band's columns; setting it moves the column there and renumbers the
        /// others (those at or after the new position shift up by one).
        /// </summary>
        public int VisiblePosition
        {
            get { return m_visiblePosition; }
            set
            {
                MoveTo(value);
                OnChanged();
            }
        }

        /// <summary>Stores the position without moving other headers.</summary>
        internal void SetVisiblePositionRaw(int position)
        {
            m_visiblePosition = position;
        }

        /// <summary>Moves the header to a position among its siblings.</summary>
        protected virtual void MoveTo(int position)
        {
            m_visiblePosition = position;
        }

        /// <summary>The appearance of the header (stored).</summary>
        public AppearanceBase Appearance { get; set; } = new Appearance();

        /// <summary>The caption shown when none was set.</summary>
        protected abstract string DefaultCaption { get; }

        /// <summary>Called when the caption or position changes.</summary>
        protected abstract void OnChanged();
    }

    /// <summary>
    /// The header of a column.
    /// </summary>
    public class ColumnHeader : HeaderBase
    {
        #region Fields

        private readonly UltraGridColumn m_column;

        #endregion

        /// <summary>Creates the header of a column.</summary>
        internal ColumnHeader(UltraGridColumn column)
        {
            m_column = column;
        }

        /// <summary>The column.</summary>
        public UltraGridColumn Column
        {
            get { return m_column; }
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band
        {
            get { return m_column.Band; }
        }

        /// <summary>
        /// Moves the column to a position among all columns of its band and renumbers them.
        /// </summary>
        protected override void MoveTo(int position)
        {
            List<UltraGridColumn> ordered = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in m_column.Band.Columns)
            {
                if (column != m_column)
                {
                    ordered.Add(column);
                }
            }
            ordered.Sort((a, b) =>
            {
                int result = a.Header.VisiblePosition.CompareTo(b.Header.VisiblePosition);
                return 0 != result ? result : a.Index.CompareTo(b.Index);
            });
            ordered.Insert(Math.Max(0, Math.Min(position, ordered.Count)), m_column);
            for (int i = 0; i < ordered.Count; i++)
            {
                ordered[i].Header.SetVisiblePositionRaw(i);
            }
        }

        /// <summary>The column key.</summary>
        protected override string DefaultCaption
        {
            get { return m_column.Key; }
        }

        /// <summary>Repaints the grid.</summary>
        protected override void OnChanged()
        {
            m_column.Band.Grid.OnLayoutChanged();
        }
    }

    #endregion

    #region UltraGridColumn

    /// <summary>
    /// A column of a band, bound to a table column or unbound.
    /// </summary>
    public class UltraGridColumn : KeyedSubObjectBase
    {
        #region Fields

        private readonly UltraGridBand m_band;
        private readonly DataColumn m_dataColumn;
        private readonly ColumnHeader m_header;
        private Type m_dataType;
        private bool m_hidden;
        private int m_width = 100;
        private AppearanceBase m_cellAppearance = new Appearance();
        private AppearanceBase m_mergedCellAppearance = new Appearance();
        private IValueList m_valueList;

        #endregion

        /// <summary>Creates a column; dataColumn is null for an unbound column.</summary>
        internal UltraGridColumn(UltraGridBand band, string key, DataColumn dataColumn)
        {
            m_band = band;
            m_dataColumn = dataColumn;
            base.Key = key;
            m_header = new ColumnHeader(this);
            m_dataType = null != dataColumn ? dataColumn.DataType : typeof(string);
            CellActivation = Activation.AllowEdit;
            Nullable = Nullable.Automatic;
        }

        #region Properties

        /// <summary>The band.</summary>
        public UltraGridBand Band
        {
            get { return m_band; }
        }

        /// <summary>Position in the band's Columns.</summary>
        public int Index
        {
            get { return m_band.Columns.IndexOf(this); }
        }

        /// <summary>The header.</summary>
        public ColumnHeader Header
        {
            get { return m_header; }
        }

        /// <summary>Whether the column is hidden.</summary>
        public bool Hidden
        {
            get { return m_hidden; }
            set
            {
                m_hidden = value;
                m_band.Grid.OnLayoutChanged();
            }
        }

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get { return m_width; }
            set
            {
                m_width = Math.Max(1, value);
                m_band.Grid.OnLayoutChanged();
            }
        }

        /// <summary>Type of the values.</summary>
        public Type DataType
        {
            get { return m_dataType; }
            set { m_dataType = value ?? typeof(string); }
        }

        /// <summary>Value of a new unbound cell.</summary>
        public object DefaultCellValue { get; set; }

        /// <summary>Format string for the cell text.</summary>
        public string Format { get; set; }

        /// <summary>How an empty value is written (stored).</summary>
        public Nullable Nullable { get; set; }

        /// <summary>The editor style.</summary>
        public ColumnStyle Style { get; set; }

        /// <summary>The list the cells pick values from and take their display text from.</summary>
        public IValueList ValueList
        {
            get { return m_valueList; }
            set
            {
                m_valueList = value;
                m_band.Grid.OnLayoutChanged();
            }
        }

        /// <summary>Whether cells may be activated and edited.</summary>
        public Activation CellActivation { get; set; }

        /// <summary>What a click on a cell of this column does; Default follows the override.</summary>
        public CellClickAction CellClickAction { get; set; }

        /// <summary>When the cell button shows (stored).</summary>
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }

        /// <summary>True when the data cannot be changed.</summary>
        public bool IsReadOnly
        {
            get
            {
                return (null != m_dataColumn && m_dataColumn.ReadOnly) ||
                    CellActivation == Activation.NoEdit || CellActivation == Activation.Disabled;
            }
        }

        /// <summary>Which rows PerformAutoResize measures.</summary>
        public ColumnAutoSizeMode AutoSizeMode { get; set; }

        /// <summary>Appearance of the column's cells.</summary>
        public AppearanceBase CellAppearance
        {
            get { return m_cellAppearance; }
            set { m_cellAppearance = value ?? new Appearance(); }
        }

        /// <summary>When equal cells are merged.</summary>
        public MergedCellStyle MergedCellStyle { get; set; }

        /// <summary>Decides which cells merge.</summary>
        public IMergedCellEvaluator MergedCellEvaluator { get; set; }

        /// <summary>Appearance of merged cells (stored).</summary>
        public AppearanceBase MergedCellAppearance
        {
            get { return m_mergedCellAppearance; }
            set { m_mergedCellAppearance = value ?? new Appearance(); }
        }

        /// <summary>The bound table column, null when unbound.</summary>
        internal DataColumn DataColumn
        {
            get { return m_dataColumn; }
        }

        /// <summary>Direction of the sort indicator.</summary>
        internal bool SortIndicatorDescending { get; set; }

        /// <summary>The click action in effect.</summary>
        internal CellClickAction EffectiveCellClickAction
        {
            get
            {
                if (CellClickAction != CellClickAction.Default)
                {
                    return CellClickAction;
                }
                return m_band.Layout.Override.CellClickAction;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sizes the column to fit its header and the text of its cells.
        /// </summary>
        public void PerformAutoResize()
        {
            Font font = Control.DefaultFont;
            int width = TextRenderer.MeasureText(Header.Caption ?? string.Empty, font).Width + 16;
            foreach (UltraGridRow row in m_band.Grid.GetAllRowsOfBand(m_band))
            {
                width = Math.Max(width, TextRenderer.MeasureText(row.Cells[this].Text, font).Width + 8);
            }
            Width = width;
        }

        #endregion
    }

    #endregion
}

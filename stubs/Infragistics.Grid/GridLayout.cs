// Stands in for the layout objects of Infragistics.Win.UltraWinGrid (layout, override, bands,
// scroll regions), written from the callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
    #region UltraGridLayout

    /// <summary>
    /// The display layout of a grid: its bands, override settings and scroll regions.
    /// </summary>
    public class UltraGridLayout
    {
        #region Fields

        private readonly UltraGridBase m_grid;
        private readonly BandsCollection m_bands = new BandsCollection();
        private readonly UltraGridOverride m_override = new UltraGridOverride();
        private readonly RowScrollRegionsCollection m_rowScrollRegions;
        private AppearanceBase m_appearance = new Appearance();

        #endregion

        /// <summary>
        /// Creates the layout of a grid.
        /// </summary>
        internal UltraGridLayout(UltraGridBase grid)
        {
            m_grid = grid;
            m_rowScrollRegions = new RowScrollRegionsCollection(grid);
            ViewStyle = ViewStyle.MultiBand;
            MaxColScrollRegions = 10;
            MaxRowScrollRegions = 10;
        }

        #region Properties

        /// <summary>The grid of this layout.</summary>
        public UltraGridBase Grid
        {
            get { return m_grid; }
        }

        /// <summary>The bands, one per level of the bound data.</summary>
        public BandsCollection Bands
        {
            get { return m_bands; }
        }

        /// <summary>Settings that apply to every band.</summary>
        public UltraGridOverride Override
        {
            get { return m_override; }
        }

        /// <summary>The grid's appearance (stored).</summary>
        public AppearanceBase Appearance
        {
            get { return m_appearance; }
            set { m_appearance = value ?? new Appearance(); }
        }

        /// <summary>The grid's border style (stored).</summary>
        public UIElementBorderStyle BorderStyle { get; set; }

        /// <summary>SingleBand shows band 0 only.</summary>
        public ViewStyle ViewStyle { get; set; }

        /// <summary>How columns fill the width.</summary>
        public AutoFitStyle AutoFitStyle { get; set; }

        /// <summary>Maximum column scroll regions (stored).</summary>
        public int MaxColScrollRegions { get; set; }

        /// <summary>Maximum row scroll regions (stored).</summary>
        public int MaxRowScrollRegions { get; set; }

        /// <summary>The row scroll regions; there is always one.</summary>
        public RowScrollRegionsCollection RowScrollRegions
        {
            get { return m_rowScrollRegions; }
        }

        /// <summary>The element of the whole grid, for hit testing.</summary>
        public UIElement UIElement
        {
            get { return m_grid.CreateUIElement(); }
        }

        #endregion
    }

    #endregion

    #region UltraGridOverride

    /// <summary>
    /// Behaviour and appearance settings that apply to all bands.
    /// </summary>
    public class UltraGridOverride
    {
        #region Fields

        private AppearanceBase m_rowAppearance = new Appearance();
        private AppearanceBase m_rowAlternateAppearance = new Appearance();
        private AppearanceBase m_cellAppearance = new Appearance();
        private AppearanceBase m_headerAppearance = new Appearance();

        #endregion

        /// <summary>Clipboard operations allowed on several cells.</summary>
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }

        /// <summary>What a click on a cell does.</summary>
        public CellClickAction CellClickAction { get; set; }

        /// <summary>Row selection type.</summary>
        public SelectType SelectTypeRow { get; set; }

        /// <summary>Cell selection type.</summary>
        public SelectType SelectTypeCell { get; set; }

        /// <summary>Column selection type.</summary>
        public SelectType SelectTypeCol { get; set; }

        /// <summary>What a header click does.</summary>
        public HeaderClickAction HeaderClickAction { get; set; }

        /// <summary>Column moving (stored).</summary>
        public AllowColMoving AllowColMoving { get; set; }

        /// <summary>Column sizing (stored).</summary>
        public AllowColSizing AllowColSizing { get; set; }

        /// <summary>Column sizing area (stored).</summary>
        public ColumnSizingArea ColumnSizingArea { get; set; }

        /// <summary>Cell border style (stored).</summary>
        public UIElementBorderStyle BorderStyleCell { get; set; }

        /// <summary>Row border style (stored).</summary>
        public UIElementBorderStyle BorderStyleRow { get; set; }

        /// <summary>Header border style (stored).</summary>
        public UIElementBorderStyle BorderStyleHeader { get; set; }

        /// <summary>Header style (stored).</summary>
        public HeaderStyle HeaderStyle { get; set; }

        /// <summary>Data error info display (stored).</summary>
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }

        /// <summary>Appearance of every row.</summary>
        public AppearanceBase RowAppearance
        {
            get { return m_rowAppearance; }
            set { m_rowAppearance = value ?? new Appearance(); }
        }

        /// <summary>Appearance of every other row.</summary>
        public AppearanceBase RowAlternateAppearance
        {
            get { return m_rowAlternateAppearance; }
            set { m_rowAlternateAppearance = value ?? new Appearance(); }
        }

        /// <summary>Appearance of every cell.</summary>
        public AppearanceBase CellAppearance
        {
            get { return m_cellAppearance; }
            set { m_cellAppearance = value ?? new Appearance(); }
        }

        /// <summary>Appearance of the headers (stored).</summary>
        public AppearanceBase HeaderAppearance
        {
            get { return m_headerAppearance; }
            set { m_headerAppearance = value ?? new Appearance(); }
        }
    }

    #endregion

    #region Bands

    /// <summary>
    /// The bands of a grid, band 0 first, then each child level depth-first.
    /// </summary>
    public class BandsCollection : DisposableObjectCollectionBase
    {
        #region Fields

        private readonly List<UltraGridBand> m_bands = new List<UltraGridBand>();

        #endregion

        /// <summary>The items.</summary>
        protected override IList InnerItems
        {
            get { return m_bands; }
        }

        /// <summary>The band at an index; throws when there is none.</summary>
        public UltraGridBand this[int index]
        {
            get { return m_bands[index]; }
        }

        /// <summary>The band with a key; throws when there is none.</summary>
        public UltraGridBand this[string key]
        {
            get { return FindByKey(m_bands, key); }
        }

        /// <summary>True when a band has the key.</summary>
        public bool Exists(string key)
        {
            return m_bands.Exists(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds a band.</summary>
        internal void Add(UltraGridBand band)
        {
            m_bands.Add(band);
        }

        /// <summary>Removes every band.</summary>
        internal void Clear()
        {
            m_bands.Clear();
        }

        /// <summary>The bands as a list.</summary>
        internal List<UltraGridBand> List
        {
            get { return m_bands; }
        }
    }

    /// <summary>
    /// One level of the bound data: a table (band 0) or a child relation.
    /// </summary>
    public class UltraGridBand : KeyedSubObjectBase
    {
        #region Fields

        private readonly UltraGridLayout m_layout;
        private readonly ColumnsCollection m_columns;
        private readonly SortedColumnsCollection m_sortedColumns;
        private readonly List<UltraGridBand> m_childBands = new List<UltraGridBand>();
        private readonly Dictionary<DataRow, UltraGridRow> m_rowMap = new Dictionary<DataRow, UltraGridRow>();
        private Dictionary<string, List<DataRowView>> m_childBuckets;
        private int m_bucketVersion = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a band over a view; relation is null for band 0.
        /// </summary>
        internal UltraGridBand(UltraGridLayout layout, int index, UltraGridBand parentBand, DataRelation relation, DataView view)
        {
            m_layout = layout;
            Index = index;
            ParentBand = parentBand;
            Relation = relation;
            View = view;
            Key = null == relation ? view.Table.TableName : relation.RelationName;
            ColHeadersVisible = true;
            m_columns = new ColumnsCollection(this);
            m_sortedColumns = new SortedColumnsCollection(this);
            foreach (DataColumn dataColumn in view.Table.Columns)
            {
                m_columns.AddBound(dataColumn);
            }
        }

        #endregion

        #region Properties

        /// <summary>The layout that owns the band.</summary>
        public UltraGridLayout Layout
        {
            get { return m_layout; }
        }

        /// <summary>Position of the band in the layout's Bands.</summary>
        public int Index { get; private set; }

        /// <summary>The parent band, null for band 0.</summary>
        public UltraGridBand ParentBand { get; private set; }

        /// <summary>The columns.</summary>
        public ColumnsCollection Columns
        {
            get { return m_columns; }
        }

        /// <summary>The columns the rows are sorted by.</summary>
        public SortedColumnsCollection SortedColumns
        {
            get { return m_sortedColumns; }
        }

        /// <summary>Whether the column headers are shown.</summary>
        public bool ColHeadersVisible { get; set; }

        /// <summary>Whether the band is hidden.</summary>
        public bool Hidden { get; set; }

        /// <summary>The relation from the parent band, null for band 0.</summary>
        internal DataRelation Relation { get; private set; }

        /// <summary>The view the band's rows come from.</summary>
        internal DataView View { get; private set; }

        /// <summary>The child bands.</summary>
        internal List<UltraGridBand> ChildBandList
        {
            get { return m_childBands; }
        }

        /// <summary>The grid.</summary>
        internal UltraGridBase Grid
        {
            get { return m_layout.Grid; }
        }

        /// <summary>Depth of the band below band 0.</summary>
        internal int Level
        {
            get { return null == ParentBand ? 0 : ParentBand.Level + 1; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a row under the active row (or the active row's ancestor in the parent band),
        /// activates it and returns it.
        /// </summary>
        public UltraGridRow AddNew()
        {
            return Grid.AddNewRow(this);
        }

        /// <summary>
        /// The first visible column in VisiblePosition order, or null.
        /// </summary>
        public UltraGridColumn GetFirstVisibleCol(ColScrollRegion colScrollRegion, bool includeAllCardBands)
        {
            List<UltraGridColumn> columns = m_columns.VisibleColumns();
            return columns.Count > 0 ? columns[0] : null;
        }

        /// <summary>
        /// The row object of a data row, made once and kept for the life of the binding.
        /// </summary>
        internal UltraGridRow GetRow(DataRowView rowView)
        {
            UltraGridRow row;
            if (!m_rowMap.TryGetValue(rowView.Row, out row))
            {
                row = new UltraGridRow(this, rowView);
                m_rowMap.Add(rowView.Row, row);
                Grid.OnRowCreated(row);
            }
            row.ListObject = rowView;
            return row;
        }

        /// <summary>
        /// The child row views of a parent data row, in the order of the band's view.
        /// </summary>
        internal List<DataRowView> GetChildRowViews(DataRow parentRow)
        {
            if (null == m_childBuckets || m_bucketVersion != Grid.DataVersion)
            {
                // The rows are grouped by their relation key once per change of the data.
                m_childBuckets = new Dictionary<string, List<DataRowView>>();
                bool caseSensitive = Relation.ChildTable.CaseSensitive;
                foreach (DataRowView rowView in View)
                {
                    string key = GetKey(rowView.Row, Relation.ChildColumns, caseSensitive);
                    if (null == key)
                    {
                        continue;
                    }
                    List<DataRowView> bucket;
                    if (!m_childBuckets.TryGetValue(key, out bucket))
                    {
                        bucket = new List<DataRowView>();
                        m_childBuckets.Add(key, bucket);
                    }
                    bucket.Add(rowView);
                }
                m_bucketVersion = Grid.DataVersion;
            }
            string parentKey = GetKey(parentRow, Relation.ParentColumns, Relation.ChildTable.CaseSensitive);
            List<DataRowView> rows;
            if (null != parentKey && m_childBuckets.TryGetValue(parentKey, out rows))
            {
                return rows;
            }
            return new List<DataRowView>();
        }

        /// <summary>
        /// The relation key of a row as text, or null when a key value is empty.
        /// </summary>
        private static string GetKey(DataRow row, DataColumn[] columns, bool caseSensitive)
        {
            if (row.RowState == DataRowState.Deleted ||
                (row.RowState == DataRowState.Detached && !row.HasVersion(DataRowVersion.Proposed)))
            {
                return null;
            }
            System.Text.StringBuilder key = new System.Text.StringBuilder();
            foreach (DataColumn column in columns)
            {
                object value = row[column];
                if (value is DBNull)
                {
                    return null;
                }
                string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                key.Append(caseSensitive || !(value is string) ? text : text.ToLowerInvariant());
                key.Append('\u0001');
            }
            return key.ToString();
        }

        /// <summary>
        /// Drops the row objects of rows that are no longer in the data.
        /// </summary>
        internal void PruneRows()
        {
            List<DataRow> gone = new List<DataRow>();
            foreach (DataRow dataRow in m_rowMap.Keys)
            {
                if (dataRow.RowState == DataRowState.Deleted ||
                    (dataRow.RowState == DataRowState.Detached && !m_rowMap[dataRow].IsPendingNew))
                {
                    gone.Add(dataRow);
                }
            }
            foreach (DataRow dataRow in gone)
            {
                m_rowMap.Remove(dataRow);
            }
        }

        #endregion
    }

    /// <summary>
    /// The columns a band is sorted by, in order.
    /// </summary>
    public class SortedColumnsCollection : IEnumerable
    {
        #region Fields

        private readonly UltraGridBand m_band;
        private readonly List<UltraGridColumn> m_columns = new List<UltraGridColumn>();

        #endregion

        /// <summary>Creates the collection of a band.</summary>
        internal SortedColumnsCollection(UltraGridBand band)
        {
            m_band = band;
        }

        /// <summary>Changes whenever the sort columns change.</summary>
        internal int Version { get; private set; }

        /// <summary>Number of sort columns.</summary>
        public int Count
        {
            get { return m_columns.Count; }
        }

        /// <summary>The sort column at an index.</summary>
        public UltraGridColumn this[int index]
        {
            get { return m_columns[index]; }
        }

        /// <summary>Adds a sort column by key.</summary>
        public UltraGridColumn Add(string key, bool descending)
        {
            return Add(m_band.Columns[key], descending);
        }

        /// <summary>Adds a sort column.</summary>
        public UltraGridColumn Add(UltraGridColumn column, bool descending)
        {
            m_columns.Remove(column);
            column.SortIndicatorDescending = descending;
            m_columns.Add(column);
            Version++;
            m_band.Grid.MarkDataChanged();
            return column;
        }

        /// <summary>Removes every sort column.</summary>
        public void Clear()
        {
            m_columns.Clear();
            Version++;
            m_band.Grid.MarkDataChanged();
        }

        /// <summary>True when the column sorts the band.</summary>
        public bool Contains(UltraGridColumn column)
        {
            return m_columns.Contains(column);
        }

        /// <summary>Enumerates the sort columns.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_columns.GetEnumerator();
        }
    }

    #endregion

    #region Scroll regions

    /// <summary>
    /// A column scroll region (only one exists).
    /// </summary>
    public class ColScrollRegion
    {
    }

    /// <summary>
    /// A row scroll region; FirstRow is the row at the top of the view.
    /// </summary>
    public class RowScrollRegion
    {
        #region Fields

        private readonly UltraGridBase m_grid;

        #endregion

        /// <summary>Creates the region of a grid.</summary>
        internal RowScrollRegion(UltraGridBase grid)
        {
            m_grid = grid;
        }

        /// <summary>The row at the top of the view; setting it scrolls.</summary>
        public UltraGridRow FirstRow
        {
            get { return m_grid.FirstVisibleRow; }
            set { m_grid.FirstVisibleRow = value; }
        }
    }

    /// <summary>
    /// The row scroll regions of a grid.
    /// </summary>
    public class RowScrollRegionsCollection : IEnumerable
    {
        #region Fields

        private readonly List<RowScrollRegion> m_regions = new List<RowScrollRegion>();

        #endregion

        /// <summary>Creates the regions with one region.</summary>
        internal RowScrollRegionsCollection(UltraGridBase grid)
        {
            m_regions.Add(new RowScrollRegion(grid));
        }

        /// <summary>Number of regions.</summary>
        public int Count
        {
            get { return m_regions.Count; }
        }

        /// <summary>The region at an index.</summary>
        public RowScrollRegion this[int index]
        {
            get { return m_regions[index]; }
        }

        /// <summary>Enumerates the regions.</summary>
        public IEnumerator GetEnumerator()
        {
            return m_regions.GetEnumerator();
        }
    }

    #endregion
}

// Stands in for the selection objects of Infragistics.Win.UltraWinGrid, written from the callers in
// AgilentMassSpectrometryOptimator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    #region Selected

    /// <summary>
    /// The selected rows and cells of a grid.
    /// </summary>
    public class Selected
    {
        /// <summary>Creates the selection of a grid.</summary>
        internal Selected(UltraGridBase grid)
        {
            Rows = new SelectedRowsCollection(grid);
            Cells = new SelectedCellsCollection(grid);
        }

        /// <summary>The selected rows.</summary>
        public SelectedRowsCollection Rows { get; private set; }

        /// <summary>The selected cells.</summary>
        public SelectedCellsCollection Cells { get; private set; }
    }

    /// <summary>
    /// Base of the selected-item collections.
    /// </summary>
    public abstract class SelectedItemsCollection<T> : IEnumerable
    {
        #region Fields

        private readonly UltraGridBase m_grid;
        private readonly List<T> m_items = new List<T>();

        #endregion

        /// <summary>Creates the collection of a grid.</summary>
        internal SelectedItemsCollection(UltraGridBase grid)
        {
            m_grid = grid;
        }

        /// <summary>Number of selected items.</summary>
        public int Count
        {
            get
            {
                Prune();
                return m_items.Count;
            }
        }

        /// <summary>The selected item at an index.</summary>
        public T this[int index]
        {
            get
            {
                Prune();
                return m_items[index];
            }
        }

        /// <summary>The selected items as an object array.</summary>
        public object[] All
        {
            get
            {
                Prune();
                object[] items = new object[m_items.Count];
                for (int i = 0; i < m_items.Count; i++)
                {
                    items[i] = m_items[i];
                }
                return items;
            }
        }

        /// <summary>Unselects every item.</summary>
        public void Clear()
        {
            if (m_items.Count > 0)
            {
                m_items.Clear();
                m_grid.OnSelectionChanged();
            }
        }

        /// <summary>Selects an item.</summary>
        public void Add(T item)
        {
            if (!m_items.Contains(item))
            {
                m_grid.ClearOtherSelection(typeof(T));
                m_items.Add(item);
                m_grid.OnSelectionChanged();
            }
        }

        /// <summary>Unselects an item.</summary>
        public void Remove(T item)
        {
            if (m_items.Remove(item))
            {
                m_grid.OnSelectionChanged();
            }
        }

        /// <summary>True when the item is selected.</summary>
        public bool Contains(T item)
        {
            return m_items.Contains(item);
        }

        /// <summary>Enumerates a copy of the selected items.</summary>
        public IEnumerator GetEnumerator()
        {
            Prune();
            return m_items.ToArray().GetEnumerator();
        }

        /// <summary>The items themselves.</summary>
        internal List<T> Items
        {
            get { return m_items; }
        }

        /// <summary>Replaces the selection without raising an event per item.</summary>
        internal void SetItems(IEnumerable<T> items)
        {
            m_items.Clear();
            m_items.AddRange(items);
            if (m_items.Count > 0)
            {
                m_grid.ClearOtherSelection(typeof(T));
            }
            m_grid.OnSelectionChanged();
        }

        /// <summary>Drops items whose rows are gone from the data.</summary>
        private void Prune()
        {
            m_items.RemoveAll(IsGone);
        }

        /// <summary>True when the item's row is deleted.</summary>
        protected abstract bool IsGone(T item);
    }

    /// <summary>
    /// The selected rows.
    /// </summary>
    public class SelectedRowsCollection : SelectedItemsCollection<UltraGridRow>
    {
        /// <summary>Creates the collection.</summary>
        internal SelectedRowsCollection(UltraGridBase grid) : base(grid)
        {
        }

        /// <summary>True when the row's data row is deleted.</summary>
        protected override bool IsGone(UltraGridRow item)
        {
            return item.DataRow.RowState == System.Data.DataRowState.Deleted ||
                (item.DataRow.RowState == System.Data.DataRowState.Detached && !item.IsPendingNew);
        }
    }

    /// <summary>
    /// The selected cells.
    /// </summary>
    public class SelectedCellsCollection : SelectedItemsCollection<UltraGridCell>
    {
        /// <summary>Creates the collection.</summary>
        internal SelectedCellsCollection(UltraGridBase grid) : base(grid)
        {
        }

        /// <summary>Sorts the cells in display order (row by row, then by column position).</summary>
        public void Sort()
        {
            UltraGridBase grid = null;
            foreach (UltraGridCell cell in Items)
            {
                grid = cell.Band.Grid;
                break;
            }
            if (null == grid)
            {
                return;
            }
            List<UltraGridRow> order = grid.GetAllRowsInDisplayOrder();
            Items.Sort((a, b) =>
            {
                int result = order.IndexOf(a.Row).CompareTo(order.IndexOf(b.Row));
                if (0 != result)
                {
                    return result;
                }
                result = a.Column.Header.VisiblePosition.CompareTo(b.Column.Header.VisiblePosition);
                return 0 != result ? result : a.Column.Index.CompareTo(b.Column.Index);
            });
        }

        /// <summary>True when the cell's data row is deleted.</summary>
        protected override bool IsGone(UltraGridCell item)
        {
            return item.Row.DataRow.RowState == System.Data.DataRowState.Deleted ||
                (item.Row.DataRow.RowState == System.Data.DataRowState.Detached && !item.Row.IsPendingNew);
        }
    }

    #endregion
}

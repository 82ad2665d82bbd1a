// Stands in for the keyed look-up of the Infragistics sub-object collections (tools, toolbars, tabs,
// status panels, dock areas and panes, ribbon tabs and groups), written from the callers in
// AgilentMassSpectrometryOptimator.
using System;
using System.Collections.Generic;
using Infragistics.Shared;

namespace Infragistics.Win
{
    /// <summary>
    /// Finds a keyed sub-object in a list the way the Infragistics collections do.
    /// </summary>
    internal static class KeyedItems
    {
        /// <summary>
        /// Returns the item whose key equals <paramref name="key"/> (ignoring case); throws when there
        /// is none, as the callers' try blocks expect.
        /// </summary>
        internal static T Find<T>(IEnumerable<T> items, string key) where T : KeyedSubObjectBase
        {
            T item = TryFind(items, key);
            if (item == null)
            {
                throw new ArgumentException("Key not found: " + key, "key");
            }
            return item;
        }

        /// <summary>
        /// Returns the item whose key equals <paramref name="key"/> (ignoring case), or null.
        /// </summary>
        internal static T TryFind<T>(IEnumerable<T> items, string key) where T : KeyedSubObjectBase
        {
            foreach (T item in items)
            {
                if (string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The keyed sub-objects of a control or manager (status panels, tabs, dock areas and panes, ribbon
    /// tabs and groups) in the order the designer adds them; the owner is told of each added item.
    /// </summary>
    public class SubObjectsCollection<T> where T : KeyedSubObjectBase
    {
        #region Fields

        private readonly List<T> m_items = new List<T>();
        private readonly Action<T> m_added;

        #endregion

        /// <summary>
        /// Creates the collection; <paramref name="added"/>, when not null, is called with each added item.
        /// </summary>
        internal SubObjectsCollection(Action<T> added)
        {
            m_added = added;
        }

        /// <summary>
        /// The item with <paramref name="key"/>; throws when there is none.
        /// </summary>
        public T this[string key]
        {
            get { return KeyedItems.Find(m_items, key); }
        }

        /// <summary>
        /// Adds the items at the end.
        /// </summary>
        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                m_items.Add(item);
                if (m_added != null)
                {
                    m_added(item);
                }
            }
        }

        /// <summary>
        /// The items in order.
        /// </summary>
        internal IList<T> Items
        {
            get { return m_items.AsReadOnly(); }
        }
    }
}

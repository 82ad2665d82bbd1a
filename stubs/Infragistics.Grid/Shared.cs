// Stands in for Infragistics.Shared (the base classes of the grid's sub-objects and collections),
// written from the callers in AgilentMassSpectrometryOptimator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Shared
{
    #region SubObjectBase

    /// <summary>
    /// Base of every grid sub-object; carries the caller's Tag.
    /// </summary>
    public abstract class SubObjectBase
    {
        /// <summary>
        /// Any object the caller attaches.
        /// </summary>
        public object Tag { get; set; }
    }

    #endregion

    #region KeyedSubObjectBase

    /// <summary>
    /// Sub-object that is found in its collection by a string key.
    /// </summary>
    public abstract class KeyedSubObjectBase : SubObjectBase
    {
        #region Fields

        private string m_key = string.Empty;

        #endregion

        /// <summary>
        /// The key of the object.
        /// </summary>
        public virtual string Key
        {
            get { return m_key; }
            set { m_key = value ?? string.Empty; }
        }

        /// <summary>
        /// Returns the key.
        /// </summary>
        public override string ToString()
        {
            return Key;
        }
    }

    #endregion

    #region DisposableObjectCollectionBase

    /// <summary>
    /// Base of the grid's collections (rows, columns, bands).
    /// </summary>
    public abstract class DisposableObjectCollectionBase : IEnumerable
    {
        /// <summary>
        /// The items in order.
        /// </summary>
        protected abstract IList InnerItems { get; }

        /// <summary>
        /// Number of items.
        /// </summary>
        public int Count
        {
            get { return InnerItems.Count; }
        }

        /// <summary>
        /// The items as an object array.
        /// </summary>
        public object[] All
        {
            get
            {
                object[] items = new object[InnerItems.Count];
                InnerItems.CopyTo(items, 0);
                return items;
            }
        }

        /// <summary>
        /// Enumerates the items.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            object[] items = All;
            return items.GetEnumerator();
        }

        /// <summary>
        /// Finds an item by key; throws when there is none, as the callers' try blocks expect.
        /// </summary>
        protected static T FindByKey<T>(IEnumerable<T> items, string key) where T : KeyedSubObjectBase
        {
            foreach (T item in items)
            {
                if (string.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase))
                {
                    return item;
                }
            }
            throw new ArgumentException("Key not found: " + key, "key");
        }
    }

    #endregion
}

// Stands in for the keyed look-up of the Infragistics sub-object collections (tools, toolbars, tabs,
// status panels, dock panes), written from the callers in 002_AgilentMassSpectrometryOptimator.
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
}

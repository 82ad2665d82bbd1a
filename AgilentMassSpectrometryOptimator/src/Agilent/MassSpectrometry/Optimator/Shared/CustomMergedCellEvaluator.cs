using System;

using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.Shared
{
    /// <summary>
    /// Merges the cells of neighbouring summary rows only when they show the same value for the
    /// same compound; a method-level value must also belong to the same method, and an ion-level
    /// value to the same precursor ion.
    /// </summary>
    public class CustomMergedCellEvaluator : IMergedCellEvaluator
    {
        #region Constants

        private const string KEY_COMPOUNDID = "CompoundID";
        private const string KEY_METHODID = "ProjectMethodID";
        private const string KEY_PRECURSORION = "PrecursorIon";

        /// <summary>
        /// Columns of the method result and precursor ion levels.
        /// </summary>
        private static readonly string[] METHOD_COLUMNS = new string[] { "MethodName", "Polarity", "IonSource", "IonMode",
            "InstrumentID", "InstrumentModel", "DateOptimized", "Flagged", "FlagID", "RetentionTime", "RTWindow", "Amount",
            "RegMethod", KEY_PRECURSORION };
        private static readonly string[] PRECURSOR_COLUMNS = new string[] { "Fragmentor", "PrecursorIonCharge", "IonSpecies" };

        #endregion

        #region IMergedCellEvaluator

        /// <summary>
        /// True when both rows show the same text in the column and belong to the same compound
        /// (and method, and precursor ion, for the columns of those levels).
        /// </summary>
        public bool ShouldCellsBeMerged(UltraGridRow row1, UltraGridRow row2, UltraGridColumn column)
        {
            if (row1 == null || row2 == null || column == null)
            {
                return false;
            }
            if (string.Compare(row1.Cells[column.Key].Text, row2.Cells[column.Key].Text, StringComparison.Ordinal) != 0)
            {
                return false;
            }
            bool methodLevel = Array.IndexOf(METHOD_COLUMNS, column.Key) >= 0;
            bool precursorLevel = Array.IndexOf(PRECURSOR_COLUMNS, column.Key) >= 0;
            return IsSame(row1, row2, KEY_COMPOUNDID) &&
                   (!(methodLevel || precursorLevel) || IsSame(row1, row2, KEY_METHODID)) &&
                   (!precursorLevel || IsSame(row1, row2, KEY_PRECURSORION));
        }

        #endregion

        #region Helpers

        /// <summary>
        /// True when both rows have the same text in the column, or the band has no such column.
        /// </summary>
        private static bool IsSame(UltraGridRow row1, UltraGridRow row2, string key)
        {
            if (!row1.Band.Columns.Exists(key))
            {
                return true;
            }
            return string.Compare(row1.Cells[key].Text, row2.Cells[key].Text, StringComparison.Ordinal) == 0;
        }

        #endregion
    }
}

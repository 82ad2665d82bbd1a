using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.Shared
{
    /// <summary>
    /// Helpers shared by the optimizer's forms: lists and separated strings, number checks,
    /// shortcut keys, project types and defaults, and walks over the grids.
    /// </summary>
    public static class SharedGlobals
    {
        #region Constants

        /// <summary>
        /// ProjectType values of the Project table.
        /// </summary>
        private const string PROJECTTYPE_NONE = "None";
        private const string PROJECTTYPE_PEPTIDE = "Peptide";

        /// <summary>
        /// Values a new project starts with (column name, value). The UI replaces them all when the
        /// project is saved; they are what a new or default project shows.
        /// </summary>
        private static readonly string[,] PROJECT_DEFAULTS = new string[,]
        {
            { "FragmentorFrom", "80" },
            { "FragmentorTo", "200" },
            { "FragmentorStep", "20" },
            { "FragmentorFineStep", "5" },
            { "FragmentorFineStepChecked", "False" },
            { "FixedFragmentorChecked", "False" },
            { "FixedFragmentorOverwriteChecked", "False" },
            { "CEFrom", "0" },
            { "CETo", "60" },
            { "CEStep", "4" },
            { "CEFineStep", "1" },
            { "CEFineStepChecked", "False" },
            { "CEFormulaChecked", "False" },
            { "CEFormulaOverwriteChecked", "False" },
            { "ChargeState", "1" },
            { "SelectedChargeState", "1" },
            { "MinLowMass", "50" },
            { "MinLowMassCutOffChecked", "0" },
            { "IgnoreAdductPriority", "False" },
            { "MultiCompoundMRMChecked", "False" },
            { "InstrumentStandByChecked", "False" },
            { "TransitionsTobeStored", "4" },
            { "TransitionsForMethodCreation", "1" }
        };

        #endregion

        #region Strings and lists

        /// <summary>
        /// Splits a string at the separator; parts are trimmed and empty parts dropped.
        /// </summary>
        public static List<string> SplitString(string text, char separator)
        {
            List<string> parts = new List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return parts;
            }
            foreach (string part in text.Split(separator))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    parts.Add(trimmed);
                }
            }
            return parts;
        }

        /// <summary>
        /// The distinct values of a column whose cells hold separated lists.
        /// </summary>
        public static IEnumerable<string> SplitValues(DataTable table, string column, char separator, bool ignoreCase)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted || IsObjectNullOrEmpty(row[column]))
                {
                    continue;
                }
                foreach (string value in SplitString(row[column].ToString(), separator))
                {
                    if (!IsListContainsValue(ref values, value, ignoreCase))
                    {
                        values.Add(value);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// Joins the values with the separator.
        /// </summary>
        public static string GetCharSeparatedString(List<string> values, char separator)
        {
            return GetCharSeparatedString(values, separator, false);
        }

        /// <summary>
        /// Joins the values with the separator, sorted first when asked.
        /// </summary>
        public static string GetCharSeparatedString(List<string> values, char separator, bool sorted)
        {
            List<string> list = new List<string>(values);
            if (sorted)
            {
                list.Sort(StringComparer.CurrentCultureIgnoreCase);
            }
            return string.Join(separator.ToString(), list.ToArray());
        }

        /// <summary>
        /// True when the list holds the value.
        /// </summary>
        public static bool IsListContainsValue(ref List<string> values, string value, bool ignoreCase)
        {
            foreach (string item in values)
            {
                if (string.Compare(item, value, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when a row of the list matches the row in every given column: numbers within the
        /// tolerance, other values as equal text.
        /// </summary>
        public static bool IsListContainsValue(ref List<DataRow> rows, DataRow row, List<string> columns, decimal tolerance)
        {
            foreach (DataRow item in rows)
            {
                bool same = true;
                foreach (string column in columns)
                {
                    string first = item[column].ToString();
                    string second = row[column].ToString();
                    decimal firstNumber;
                    decimal secondNumber;
                    if (decimal.TryParse(first, NumberStyles.Float, CultureInfo.CurrentCulture, out firstNumber) &&
                        decimal.TryParse(second, NumberStyles.Float, CultureInfo.CurrentCulture, out secondNumber))
                    {
                        same = Math.Abs(firstNumber - secondNumber) <= tolerance;
                    }
                    else
                    {
                        same = string.Compare(first, second, StringComparison.Ordinal) == 0;
                    }
                    if (!same)
                    {
                        break;
                    }
                }
                if (same)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for null, DBNull and blank text.
        /// </summary>
        public static bool IsObjectNullOrEmpty(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Trim().Length == 0;
        }

        #endregion

        #region Numbers and keys

        /// <summary>
        /// True when the text is a real number.
        /// </summary>
        public static bool IsRealNumber(string text)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// True when the text is a whole number.
        /// </summary>
        public static bool IsInterger(string text)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        }

        /// <summary>
        /// The keys of a shortcut written as "Ctrl+N", "Ctrl+Shift+S" or "F5"; Keys.None for an empty
        /// or unknown text.
        /// </summary>
        public static Keys GetShortcutKey(string shortcut)
        {
            Keys keys = Keys.None;
            foreach (string part in SplitString(shortcut, '+'))
            {
                switch (part.ToUpperInvariant())
                {
                    case "CTRL":
                    case "CONTROL":
                        keys |= Keys.Control;
                        break;
                    case "SHIFT":
                        keys |= Keys.Shift;
                        break;
                    case "ALT":
                        keys |= Keys.Alt;
                        break;
                    case "DEL":
                        keys |= Keys.Delete;
                        break;
                    case "INS":
                        keys |= Keys.Insert;
                        break;
                    case "ESC":
                        keys |= Keys.Escape;
                        break;
                    default:
                        try
                        {
                            keys |= (Keys)Enum.Parse(typeof(Keys), part, true);
                        }
                        catch (ArgumentException)
                        {
                            return Keys.None;
                        }
                        break;
                }
            }
            return keys;
        }

        #endregion

        #region Projects

        /// <summary>
        /// The ProjectType value of the projects of an application mode.
        /// </summary>
        public static string GetProjectType(OPTIMIZER_APPMODE appMode)
        {
            return (appMode == OPTIMIZER_APPMODE.PEPTIDE) ? PROJECTTYPE_PEPTIDE : PROJECTTYPE_NONE;
        }

        /// <summary>
        /// The application mode of a ProjectType value; anything but 'Peptide' (also no type) is a
        /// small molecule project.
        /// </summary>
        public static OPTIMIZER_APPMODE GetProjectType(string projectType)
        {
            return (string.Compare(projectType, PROJECTTYPE_PEPTIDE, true) == 0) ? OPTIMIZER_APPMODE.PEPTIDE : OPTIMIZER_APPMODE.SMALLMOL;
        }

        /// <summary>
        /// Gives the project columns of the view's table their default values, so that a row added
        /// to it starts with the default settings.
        /// </summary>
        public static void AssignDefaultValues(ref DataView projectView)
        {
            DataTable table = projectView.Table;
            for (int i = 0; i < PROJECT_DEFAULTS.GetLength(0); i++)
            {
                if (table.Columns.Contains(PROJECT_DEFAULTS[i, 0]))
                {
                    table.Columns[PROJECT_DEFAULTS[i, 0]].DefaultValue = PROJECT_DEFAULTS[i, 1];
                }
            }
        }

        #endregion

        #region Grid

        /// <summary>
        /// Every row of every band, each parent before its children.
        /// </summary>
        public static List<UltraGridRow> GetAllRowsFromAllBands(ref UltraGrid grid)
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (UltraGridRow row in grid.Rows)
            {
                rows.Add(row);
                GetChildRows(row, ref rows);
            }
            return rows;
        }

        /// <summary>
        /// Adds the rows below a row, at every level, each parent before its children.
        /// </summary>
        public static void GetChildRows(UltraGridRow row, ref List<UltraGridRow> rows)
        {
            if (!row.HasChild())
            {
                return;
            }
            foreach (UltraGridChildBand childBand in row.ChildBands)
            {
                foreach (UltraGridRow child in childBand.Rows)
                {
                    rows.Add(child);
                    GetChildRows(child, ref rows);
                }
            }
        }

        /// <summary>
        /// The columns of every band.
        /// </summary>
        public static List<UltraGridColumn> GetAllCoulumnsInAllBand(ref UltraGrid grid)
        {
            return GetAllCoulumnsInAllBand(ref grid, false);
        }

        /// <summary>
        /// The columns of every band, only those shown when asked.
        /// </summary>
        public static List<UltraGridColumn> GetAllCoulumnsInAllBand(ref UltraGrid grid, bool visibleOnly)
        {
            List<UltraGridColumn> columns = new List<UltraGridColumn>();
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    if (!visibleOnly || !column.Hidden)
                    {
                        columns.Add(column);
                    }
                }
            }
            return columns;
        }

        /// <summary>
        /// The keys of the first band's columns in the order they are shown, comma separated.
        /// </summary>
        public static string GetGridColumnSequence(ref UltraGrid grid)
        {
            if (grid.DisplayLayout.Bands.Count == 0)
            {
                return string.Empty;
            }
            List<UltraGridColumn> columns = new List<UltraGridColumn>();
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                columns.Add(column);
            }
            // A stable sort, so columns at the same position keep their band order.
            List<UltraGridColumn> ordered = new List<UltraGridColumn>();
            for (int i = 0; i < columns.Count; i++)
            {
                int at = ordered.Count;
                while (at > 0 && ordered[at - 1].Header.VisiblePosition > columns[i].Header.VisiblePosition)
                {
                    at--;
                }
                ordered.Insert(at, columns[i]);
            }
            List<string> keys = new List<string>();
            foreach (UltraGridColumn column in ordered)
            {
                keys.Add(column.Key);
            }
            return GetCharSeparatedString(keys, ',');
        }

        /// <summary>
        /// The look every optimizer grid starts with: solid borders and bold headers.
        /// </summary>
        public static void SetDefaultGridAppearace(ref UltraGrid grid)
        {
            UltraGridOverride gridOverride = grid.DisplayLayout.Override;
            gridOverride.BorderStyleCell = UIElementBorderStyle.Solid;
            gridOverride.BorderStyleRow = UIElementBorderStyle.Solid;
            gridOverride.BorderStyleHeader = UIElementBorderStyle.Solid;
            gridOverride.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
        }

        #endregion
    }
}

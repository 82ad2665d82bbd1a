// Stands in for Infragistics.Excel (the workbook model the grid exporter hands to its event
// handlers), written from the callers in AgilentMassSpectrometryOptimator. The model keeps the
// sheets and cell values in memory; the exporter saves it as .xls or .xlsx through NPOI.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Infragistics.Excel
{
    #region Workbook

    /// <summary>
    /// A workbook: its worksheets and window options.
    /// </summary>
    public class Workbook
    {
        #region Constants

        private const string DATE_FORMAT = "yyyy-mm-dd hh:mm:ss";

        #endregion

        #region Fields

        private readonly WorksheetCollection m_worksheets = new WorksheetCollection();
        private readonly WindowOptions m_windowOptions = new WindowOptions();

        #endregion

        #region Properties

        /// <summary>
        /// The worksheets in order.
        /// </summary>
        public WorksheetCollection Worksheets
        {
            get { return m_worksheets; }
        }

        /// <summary>
        /// Settings of the workbook window.
        /// </summary>
        public WindowOptions WindowOptions
        {
            get { return m_windowOptions; }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Writes the workbook to <paramref name="path"/>: an .xlsx file when the path ends in
        /// ".xlsx", otherwise an Excel 97-2003 (.xls) file.
        /// </summary>
        internal void Save(string path)
        {
            IWorkbook workbook;
            if (string.Equals(Path.GetExtension(path), ".xlsx", StringComparison.OrdinalIgnoreCase))
            {
                workbook = new XSSFWorkbook();
            }
            else
            {
                workbook = new HSSFWorkbook();
            }
            ICellStyle dateStyle = workbook.CreateCellStyle();
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat(DATE_FORMAT);

            int selectedIndex = 0;
            IList<Worksheet> worksheets = m_worksheets.Items;
            for (int sheetIndex = 0; sheetIndex < worksheets.Count; sheetIndex++)
            {
                Worksheet worksheet = worksheets[sheetIndex];
                if (worksheet == m_windowOptions.SelectedWorksheet)
                {
                    selectedIndex = sheetIndex;
                }
                ISheet sheet = workbook.CreateSheet(worksheet.Name);
                foreach (KeyValuePair<int, WorksheetRow> worksheetRow in worksheet.Rows.Items)
                {
                    IRow row = sheet.CreateRow(worksheetRow.Key);
                    foreach (KeyValuePair<int, WorksheetCell> worksheetCell in worksheetRow.Value.Cells.Items)
                    {
                        WriteValue(row.CreateCell(worksheetCell.Key), worksheetCell.Value.Value, dateStyle);
                    }
                }
            }
            if (worksheets.Count == 0)
            {
                workbook.CreateSheet();
            }
            workbook.SetActiveSheet(selectedIndex);
            workbook.SetSelectedTab(selectedIndex);

            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
            workbook.Close();
        }

        /// <summary>
        /// Writes <paramref name="value"/> into <paramref name="cell"/> with its type: numbers as
        /// numbers, booleans as booleans, dates as formatted dates, anything else as text.
        /// </summary>
        private static void WriteValue(ICell cell, object value, ICellStyle dateStyle)
        {
            if (value == null || value is DBNull)
            {
                return;
            }
            if (value is bool)
            {
                cell.SetCellValue((bool)value);
            }
            else if (value is DateTime)
            {
                cell.SetCellValue((DateTime)value);
                cell.CellStyle = dateStyle;
            }
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                cell.SetCellValue(Convert.ToDouble(value));
            }
            else
            {
                cell.SetCellValue(Convert.ToString(value));
            }
        }

        #endregion
    }

    /// <summary>
    /// Settings of the workbook window.
    /// </summary>
    public class WindowOptions
    {
        /// <summary>
        /// The worksheet shown when the workbook opens.
        /// </summary>
        public Worksheet SelectedWorksheet { get; set; }
    }

    #endregion

    #region Worksheets

    /// <summary>
    /// The worksheets of a workbook.
    /// </summary>
    public class WorksheetCollection
    {
        private readonly List<Worksheet> m_worksheets = new List<Worksheet>();

        /// <summary>
        /// Adds a worksheet named <paramref name="name"/> at the end.
        /// </summary>
        public Worksheet Add(string name)
        {
            Worksheet worksheet = new Worksheet(name);
            m_worksheets.Add(worksheet);
            return worksheet;
        }

        /// <summary>
        /// The worksheets in order.
        /// </summary>
        internal IList<Worksheet> Items
        {
            get { return m_worksheets.AsReadOnly(); }
        }
    }

    /// <summary>
    /// A worksheet: its name and rows.
    /// </summary>
    public class Worksheet
    {
        #region Fields

        private readonly string m_name;
        private readonly WorksheetItemCollection<WorksheetRow> m_rows = new WorksheetItemCollection<WorksheetRow>();

        #endregion

        /// <summary>
        /// Creates the worksheet <paramref name="name"/>.
        /// </summary>
        internal Worksheet(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// The rows, created when first used.
        /// </summary>
        public WorksheetItemCollection<WorksheetRow> Rows
        {
            get { return m_rows; }
        }

        /// <summary>
        /// The sheet name.
        /// </summary>
        internal string Name
        {
            get { return m_name; }
        }
    }

    /// <summary>
    /// The rows of a worksheet or the cells of a row, by index, created when first used.
    /// </summary>
    public class WorksheetItemCollection<T> where T : new()
    {
        private readonly SortedDictionary<int, T> m_items = new SortedDictionary<int, T>();

        /// <summary>
        /// The item at <paramref name="index"/>.
        /// </summary>
        public T this[int index]
        {
            get
            {
                T item;
                if (!m_items.TryGetValue(index, out item))
                {
                    item = new T();
                    m_items.Add(index, item);
                }
                return item;
            }
        }

        /// <summary>
        /// The items used so far with their indexes, in index order.
        /// </summary>
        internal IEnumerable<KeyValuePair<int, T>> Items
        {
            get { return m_items; }
        }
    }

    /// <summary>
    /// A row of a worksheet.
    /// </summary>
    public class WorksheetRow
    {
        private readonly WorksheetItemCollection<WorksheetCell> m_cells = new WorksheetItemCollection<WorksheetCell>();

        /// <summary>
        /// The cells, created when first used.
        /// </summary>
        public WorksheetItemCollection<WorksheetCell> Cells
        {
            get { return m_cells; }
        }
    }

    /// <summary>
    /// A cell of a worksheet.
    /// </summary>
    public class WorksheetCell
    {
        private readonly WorksheetCellFormat m_cellFormat = new WorksheetCellFormat();

        /// <summary>
        /// The cell's format.
        /// </summary>
        public WorksheetCellFormat CellFormat
        {
            get { return m_cellFormat; }
        }

        /// <summary>
        /// The value written by the exporter.
        /// </summary>
        internal object Value { get; set; }
    }

    /// <summary>
    /// The format of a worksheet cell (the callers only read it).
    /// </summary>
    public class WorksheetCellFormat
    {
    }

    #endregion
}

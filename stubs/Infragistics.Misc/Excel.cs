// Stands in for Infragistics.Excel (the workbook model the grid exporter hands to its event
// handlers), written from the callers in 002_AgilentMassSpectrometryOptimator. The model keeps the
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
                foreach (WorksheetRow worksheetRow in worksheet.Rows.Items)
                {
                    IRow row = sheet.CreateRow(worksheetRow.Index);
                    foreach (WorksheetCell worksheetCell in worksheetRow.Cells.Items)
                    {
                        WriteValue(row.CreateCell(worksheetCell.ColumnIndex), worksheetCell.Value, dateStyle);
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
        private readonly WorksheetRowCollection m_rows = new WorksheetRowCollection();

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
        public WorksheetRowCollection Rows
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
    /// The rows of a worksheet, created when first used.
    /// </summary>
    public class WorksheetRowCollection
    {
        private readonly SortedDictionary<int, WorksheetRow> m_rows = new SortedDictionary<int, WorksheetRow>();

        /// <summary>
        /// The row at <paramref name="index"/>.
        /// </summary>
        public WorksheetRow this[int index]
        {
            get
            {
                WorksheetRow row;
                if (!m_rows.TryGetValue(index, out row))
                {
                    row = new WorksheetRow(index);
                    m_rows.Add(index, row);
                }
                return row;
            }
        }

        /// <summary>
        /// The rows used so far, top to bottom.
        /// </summary>
        internal IEnumerable<WorksheetRow> Items
        {
            get { return m_rows.Values; }
        }
    }

    /// <summary>
    /// A row of a worksheet.
    /// </summary>
    public class WorksheetRow
    {
        #region Fields

        private readonly int m_index;
        private readonly WorksheetCellCollection m_cells = new WorksheetCellCollection();

        #endregion

        /// <summary>
        /// Creates the row at <paramref name="index"/>.
        /// </summary>
        internal WorksheetRow(int index)
        {
            m_index = index;
        }

        /// <summary>
        /// The cells, created when first used.
        /// </summary>
        public WorksheetCellCollection Cells
        {
            get { return m_cells; }
        }

        /// <summary>
        /// The row's index in the sheet.
        /// </summary>
        internal int Index
        {
            get { return m_index; }
        }
    }

    /// <summary>
    /// The cells of a worksheet row, created when first used.
    /// </summary>
    public class WorksheetCellCollection
    {
        private readonly SortedDictionary<int, WorksheetCell> m_cells = new SortedDictionary<int, WorksheetCell>();

        /// <summary>
        /// The cell in column <paramref name="index"/>.
        /// </summary>
        public WorksheetCell this[int index]
        {
            get
            {
                WorksheetCell cell;
                if (!m_cells.TryGetValue(index, out cell))
                {
                    cell = new WorksheetCell(index);
                    m_cells.Add(index, cell);
                }
                return cell;
            }
        }

        /// <summary>
        /// The cells used so far, left to right.
        /// </summary>
        internal IEnumerable<WorksheetCell> Items
        {
            get { return m_cells.Values; }
        }
    }

    /// <summary>
    /// A cell of a worksheet.
    /// </summary>
    public class WorksheetCell
    {
        #region Fields

        private readonly int m_columnIndex;
        private readonly IWorksheetCellFormat m_cellFormat = new WorksheetCellFormat();

        #endregion

        /// <summary>
        /// Creates the cell in column <paramref name="columnIndex"/>.
        /// </summary>
        internal WorksheetCell(int columnIndex)
        {
            m_columnIndex = columnIndex;
        }

        /// <summary>
        /// The cell's format.
        /// </summary>
        public IWorksheetCellFormat CellFormat
        {
            get { return m_cellFormat; }
        }

        /// <summary>
        /// The cell's column index.
        /// </summary>
        internal int ColumnIndex
        {
            get { return m_columnIndex; }
        }

        /// <summary>
        /// The value written by the exporter.
        /// </summary>
        internal object Value { get; set; }
    }

    /// <summary>
    /// The format of a worksheet cell (the callers only read it).
    /// </summary>
    public interface IWorksheetCellFormat
    {
    }

    /// <summary>
    /// The format of one cell.
    /// </summary>
    internal class WorksheetCellFormat : IWorksheetCellFormat
    {
    }

    #endregion
}

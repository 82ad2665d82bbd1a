// Stands in for Infragistics.Win.UltraWinGrid.ExcelExport (the grid's Excel exporter and its event
// arguments), written from the callers in AgilentMassSpectrometryOptimator. Export writes the
// grid's visible band-0 columns, in VisiblePosition order, under a header row of their captions, and
// saves the workbook through NPOI.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    #region Event handlers and arguments

    /// <summary>
    /// Handles the BeginExport event.
    /// </summary>
    public delegate void BeginExportEventHandler(object sender, BeginExportEventArgs e);

    /// <summary>
    /// Handles the CellExporting event.
    /// </summary>
    public delegate void CellExportingEventHandler(object sender, CellExportingEventArgs e);

    /// <summary>
    /// Handles the CellExported event.
    /// </summary>
    public delegate void CellExportedEventHandler(object sender, CellExportedEventArgs e);

    /// <summary>
    /// Arguments of BeginExport: the workbook, and the worksheet the grid goes into.
    /// </summary>
    public class BeginExportEventArgs : EventArgs
    {
        #region Fields

        private readonly Workbook m_workbook;

        #endregion

        /// <summary>
        /// Creates the arguments for <paramref name="workbook"/>.
        /// </summary>
        internal BeginExportEventArgs(Workbook workbook)
        {
            m_workbook = workbook;
        }

        /// <summary>
        /// The workbook being written.
        /// </summary>
        public Workbook Workbook
        {
            get { return m_workbook; }
        }

        /// <summary>
        /// The worksheet the grid is written to; a handler may set it.
        /// </summary>
        public Worksheet CurrentWorksheet { get; set; }
    }

    /// <summary>
    /// Arguments of CellExporting: where the cell goes and the grid row it comes from.
    /// </summary>
    public class CellExportingEventArgs : EventArgs
    {
        #region Fields

        private readonly Worksheet m_currentWorksheet;
        private readonly int m_currentRowIndex;
        private readonly int m_currentColumnIndex;
        private readonly UltraGridRow m_gridRow;

        #endregion

        /// <summary>
        /// Creates the arguments for one cell.
        /// </summary>
        internal CellExportingEventArgs(Worksheet currentWorksheet, int currentRowIndex, int currentColumnIndex, UltraGridRow gridRow)
        {
            m_currentWorksheet = currentWorksheet;
            m_currentRowIndex = currentRowIndex;
            m_currentColumnIndex = currentColumnIndex;
            m_gridRow = gridRow;
        }

        /// <summary>
        /// The worksheet being written.
        /// </summary>
        public Worksheet CurrentWorksheet
        {
            get { return m_currentWorksheet; }
        }

        /// <summary>
        /// The worksheet row of the cell.
        /// </summary>
        public int CurrentRowIndex
        {
            get { return m_currentRowIndex; }
        }

        /// <summary>
        /// The worksheet column of the cell.
        /// </summary>
        public int CurrentColumnIndex
        {
            get { return m_currentColumnIndex; }
        }

        /// <summary>
        /// The grid row the cell comes from.
        /// </summary>
        public UltraGridRow GridRow
        {
            get { return m_gridRow; }
        }
    }

    /// <summary>
    /// Arguments of CellExported.
    /// </summary>
    public class CellExportedEventArgs : EventArgs
    {
    }

    #endregion

    #region UltraGridExcelExporter

    /// <summary>
    /// Writes the rows of a grid to an Excel file.
    /// </summary>
    public class UltraGridExcelExporter : Component
    {
        #region Constants

        private const string DEFAULT_SHEETNAME = "Sheet1";

        #endregion

        /// <summary>
        /// Creates the exporter and adds it to the form's components.
        /// </summary>
        public UltraGridExcelExporter(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #region Events

        /// <summary>
        /// Raised before anything is written; the handler may add and choose the worksheet.
        /// </summary>
        public event BeginExportEventHandler BeginExport;

        /// <summary>
        /// Raised before each data cell is written.
        /// </summary>
        public event CellExportingEventHandler CellExporting;

        /// <summary>
        /// Raised after each data cell is written.
        /// </summary>
        public event CellExportedEventHandler CellExported;

        #endregion

        #region Export

        /// <summary>
        /// Writes the visible band-0 columns of <paramref name="grid"/>, ordered by VisiblePosition,
        /// to <paramref name="fileName"/>: a header row of the column captions, then one row per
        /// band-0 row that is not hidden.
        /// </summary>
        public void Export(UltraGrid grid, string fileName)
        {
            Workbook workbook = new Workbook();
            BeginExportEventArgs beginArgs = new BeginExportEventArgs(workbook);
            BeginExportEventHandler beginHandler = BeginExport;
            if (beginHandler != null)
            {
                beginHandler(this, beginArgs);
            }
            Worksheet worksheet = beginArgs.CurrentWorksheet;
            if (worksheet == null)
            {
                worksheet = workbook.Worksheets.Add(DEFAULT_SHEETNAME);
            }

            List<UltraGridColumn> columns = GetExportedColumns(grid.DisplayLayout.Bands[0]);
            WorksheetRow headerRow = worksheet.Rows[0];
            for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
            {
                headerRow.Cells[columnIndex].Value = columns[columnIndex].Header.Caption;
            }

            int rowIndex = 1;
            foreach (UltraGridRow row in grid.Rows)
            {
                if (row.Hidden)
                {
                    continue;
                }
                for (int columnIndex = 0; columnIndex < columns.Count; columnIndex++)
                {
                    CellExportingEventHandler exportingHandler = CellExporting;
                    if (exportingHandler != null)
                    {
                        exportingHandler(this, new CellExportingEventArgs(worksheet, rowIndex, columnIndex, row));
                    }
                    worksheet.Rows[rowIndex].Cells[columnIndex].Value = row.Cells[columns[columnIndex].Key].Value;
                    CellExportedEventHandler exportedHandler = CellExported;
                    if (exportedHandler != null)
                    {
                        exportedHandler(this, new CellExportedEventArgs());
                    }
                }
                rowIndex++;
            }

            workbook.Save(fileName);
        }

        /// <summary>
        /// The columns of <paramref name="band"/> that are not hidden, ordered by VisiblePosition
        /// (columns with the same position keep their band order).
        /// </summary>
        private static List<UltraGridColumn> GetExportedColumns(UltraGridBand band)
        {
            return band.Columns.Cast<UltraGridColumn>().Where(column => !column.Hidden).OrderBy(column => column.Header.VisiblePosition).ToList();
        }

        #endregion
    }

    #endregion
}

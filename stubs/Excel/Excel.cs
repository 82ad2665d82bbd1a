// Stands in for Microsoft.Office.Interop.Excel (the spreadsheet program's automation interface),
// written from the callers in AgilentMassSpectrometryOptimator (OptimatorUI.MenuRefreshAndKeys.cs,
// OptimatorUI.ExcelImportExport.cs). Workbooks (.xls, .xlsx) are read through NPOI, a .csv file is one sheet named
// after the file as the spreadsheet program names it; the print preview window of the spreadsheet
// program is not there, so PrintPreview shows the first sheet's cells in a plain window on the
// program's UI thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    #region Enums

    /// <summary>
    /// Platform of a text file to open.
    /// </summary>
    public enum XlPlatform
    {
        /// <summary>
        /// Windows (ANSI) text.
        /// </summary>
        xlWindows = 2
    }

    /// <summary>
    /// State of the application window.
    /// </summary>
    public enum XlWindowState
    {
        /// <summary>
        /// Maximized window.
        /// </summary>
        xlMaximized = -4137
    }

    #endregion

    #region ApplicationClass

    /// <summary>
    /// The spreadsheet application: holds the open workbooks.
    /// </summary>
    public class ApplicationClass
    {
        #region Fields

        private readonly Workbooks m_workbooks = new Workbooks();

        #endregion

        /// <summary>
        /// The open workbooks.
        /// </summary>
        public Workbooks Workbooks
        {
            get { return m_workbooks; }
        }

        /// <summary>
        /// Whether the application window is shown.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// State of the application window.
        /// </summary>
        public XlWindowState WindowState { get; set; }

        /// <summary>
        /// Whether the user controls the application (it then stays open after the caller lets go).
        /// </summary>
        public bool UserControl { get; set; }

        /// <summary>
        /// Closes every open workbook without saving.
        /// </summary>
        public void Quit()
        {
            m_workbooks.Close();
        }
    }

    #endregion

    #region Workbooks

    /// <summary>
    /// The open workbooks of the application.
    /// </summary>
    public class Workbooks
    {
        #region Fields

        private readonly List<Workbook> m_openWorkbooks = new List<Workbook>();

        #endregion

        /// <summary>
        /// Opens a workbook file (.xls, .xlsx or .csv); the arguments after the file name are those of
        /// the automation interface: ReadOnly (a bool) is kept, the others change nothing here.
        /// </summary>
        /// <exception cref="FileNotFoundException">The file does not exist.</exception>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook workbook = new Workbook(Filename, ReadOnly is bool && (bool)ReadOnly);
            m_openWorkbooks.Add(workbook);
            workbook.Closed += delegate { m_openWorkbooks.Remove(workbook); };
            return workbook;
        }

        /// <summary>
        /// Closes every open workbook without saving.
        /// </summary>
        public void Close()
        {
            foreach (Workbook workbook in m_openWorkbooks.ToArray())
            {
                workbook.Close(false, null, null);
            }
        }
    }

    #endregion

    #region Workbook

    /// <summary>
    /// An open workbook with its sheets.
    /// </summary>
    public class Workbook
    {
        #region Fields

        private readonly string m_path;
        private readonly bool m_readOnly;
        private IWorkbook m_workbook;
        private readonly Sheets m_sheets;

        #endregion

        /// <summary>
        /// Raised once the workbook is closed.
        /// </summary>
        internal event EventHandler Closed;

        /// <summary>
        /// Reads the file; the file is not kept open.
        /// </summary>
        internal Workbook(string path, bool readOnly)
        {
            m_path = path;
            m_readOnly = readOnly;
            List<Worksheet> sheets = new List<Worksheet>();
            if (string.Equals(Path.GetExtension(path), ".csv", StringComparison.OrdinalIgnoreCase))
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("Workbook not found", path);
                }
                sheets.Add(new Worksheet(Path.GetFileNameWithoutExtension(path)));
            }
            else
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    m_workbook = WorkbookFactory.Create(stream);
                }
                for (int index = 0; index < m_workbook.NumberOfSheets; index++)
                {
                    sheets.Add(new Worksheet(m_workbook.GetSheetName(index)));
                }
            }
            m_sheets = new Sheets(sheets);
        }

        /// <summary>
        /// The sheets in workbook order.
        /// </summary>
        public Sheets Sheets
        {
            get { return m_sheets; }
        }

        /// <summary>
        /// Closes the workbook; with SaveChanges it is first written to Filename (or to the file it
        /// came from).
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is bool && (bool)SaveChanges && m_workbook != null && !m_readOnly)
            {
                string target = Filename as string;
                using (FileStream stream = new FileStream(string.IsNullOrEmpty(target) ? m_path : target, FileMode.Create, FileAccess.Write))
                {
                    m_workbook.Write(stream);
                }
            }
            if (m_workbook != null)
            {
                m_workbook.Close();
                m_workbook = null;
            }
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the print preview of the first sheet (its rows as they would print) in a window on
        /// the program's UI thread (the thread of its first open form) and returns once the user
        /// closes it (Escape closes it too) or the program's first form goes; changes are not offered.
        /// </summary>
        public void PrintPreview(object EnableChanges)
        {
            if (m_workbook == null || m_workbook.NumberOfSheets == 0)
            {
                return;
            }
            Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (owner == null || !owner.InvokeRequired)
            {
                using (Form preview = CreatePreview())
                {
                    preview.ShowDialog();
                }
                return;
            }
            ManualResetEvent closed = new ManualResetEvent(false);
            EventHandler setClosed = delegate { closed.Set(); };
            owner.BeginInvoke((MethodInvoker)delegate
            {
                Form preview = CreatePreview();
                preview.Disposed += setClosed;
                owner.Disposed += setClosed;
                preview.Show(owner);
            });
            closed.WaitOne();
        }

        private Form CreatePreview()
        {
            ISheet sheet = m_workbook.GetSheetAt(0);
            DataFormatter formatter = new DataFormatter();
            ListView page = new ListView();
            page.Dock = DockStyle.Fill;
            page.View = View.Details;
            int columns = 0;
            for (int index = sheet.FirstRowNum; index <= sheet.LastRowNum; index++)
            {
                IRow row = sheet.GetRow(index);
                ListViewItem line = new ListViewItem(row == null ? "" : formatter.FormatCellValue(row.GetCell(0)));
                for (int column = 1; row != null && column < row.LastCellNum; column++)
                {
                    line.SubItems.Add(formatter.FormatCellValue(row.GetCell(column)));
                }
                columns = Math.Max(columns, line.SubItems.Count);
                page.Items.Add(line);
            }
            for (int column = 0; column < columns; column++)
            {
                page.Columns.Add(((char)('A' + column % 26)).ToString(), 100);
            }
            Form preview = new Form();
            preview.Text = "Print Preview - " + Path.GetFileName(m_path);
            preview.Size = new System.Drawing.Size(800, 600);
            preview.Controls.Add(page);
            preview.KeyPreview = true;
            preview.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    preview.Close();
                }
            };
            return preview;
        }
    }

    #endregion

    #region Sheets

    /// <summary>
    /// The sheets of a workbook, numbered from 1.
    /// </summary>
    public class Sheets
    {
        #region Fields

        private readonly List<Worksheet> m_sheets;

        #endregion

        /// <summary>
        /// Wraps the sheets in workbook order.
        /// </summary>
        internal Sheets(List<Worksheet> sheets)
        {
            m_sheets = sheets;
        }

        /// <summary>
        /// Number of sheets.
        /// </summary>
        public int Count
        {
            get { return m_sheets.Count; }
        }

        /// <summary>
        /// The sheet at a 1-based index.
        /// </summary>
        public object get_Item(object Index)
        {
            return m_sheets[Convert.ToInt32(Index) - 1];
        }
    }

    #endregion

    #region Worksheet

    /// <summary>
    /// A sheet of a workbook.
    /// </summary>
    public class Worksheet
    {
        /// <summary>
        /// Sheet with the given name.
        /// </summary>
        internal Worksheet(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Name of the sheet.
        /// </summary>
        public string Name { get; private set; }
    }

    #endregion
}

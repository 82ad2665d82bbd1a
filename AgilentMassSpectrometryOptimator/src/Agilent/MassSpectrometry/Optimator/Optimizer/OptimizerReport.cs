/*
 * Builds an NPOI Excel workbook that summarizes an optimization run and saves it to disk. Write
 * picks the output folder and writes four caption/value lines, a blank row and a header row. It
 * then writes one row per product ion of each precursor result, or a single row for a precursor
 * that has no product ions. WriteResult fills cells by fixed indexes that must stay aligned with
 * s_columns.
 */
using System;
using System.Globalization;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// Writes the report workbook of a run.
    /// </summary>
    internal static class OptimizerReport
    {
        #region Constants

        /// <summary>File name of the report workbook.</summary>
        public const string REPORT_FILE_NAME = "MHOptimizer_Report.xlsx";

        /// <summary>
        /// The array index of each caption is the cell index WriteResult writes that value to (0 to
        /// 10).
        /// </summary>
        private static readonly string[] s_columns = new string[]
        {
            "Compound Name", "Compound ID", "Method ID", "Precursor Ion", "Charge", "Fragmentor",
            "Product Ion", "Collision Energy", "Cell Accelerator Voltage", "Abundance", "Primary MRM"
        };

        #endregion

        /// <summary>
        /// Writes MHOptimizer_Report.xlsx with one row per transition (or per precursor ion
        /// without product ions) into the run's data folder, or the optimizer data home when the
        /// run has none. Returns the folder.
        /// </summary>
        public static string Write(OptimatorRunData runData, string dataHome)
        {
            // A null or empty OptimatorDataPath falls back to dataHome.
            string folder = string.IsNullOrEmpty(runData.OptimatorDataPath) ? dataHome : runData.OptimatorDataPath;
            // Trailing separators are stripped, so "C:\Data\" becomes "C:\Data" before it is
            // combined and returned.
            folder = folder.TrimEnd('\\', '/');
            Directory.CreateDirectory(folder);

            XSSFWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Optimization Results");
            int line = 0;
            WriteLine(sheet.CreateRow(line++), "Project", string.IsNullOrEmpty(runData.ProjectName) ? "(default)" : runData.ProjectName);
            // Local time in the sortable pattern yyyy-MM-ddTHH:mm:ss, independent of the user's
            // culture.
            WriteLine(sheet.CreateRow(line++), "Date", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
            WriteLine(sheet.CreateRow(line++), "Instrument", runData.InstrumentModel + " " + runData.InstrumentID);
            WriteLine(sheet.CreateRow(line++), "Sample introduction", runData.SampleIntroductionMethod.ToString());
            // Leaves row 4 empty, so the column header lands at row index 5.
            line++;

            IRow header = sheet.CreateRow(line++);
            for (int column = 0; column < s_columns.Length; column++)
            {
                header.CreateCell(column).SetCellValue(s_columns[column]);
            }
            foreach (OptimatorRunData.PrecursorResult precursor in runData.GetAllResults())
            {
                // A precursor without product ions still gets one row, so it appears in the report
                // with empty product columns.
                if (precursor.Products.Count == 0)
                {
                    WriteResult(sheet.CreateRow(line++), precursor, null, false);
                }
                for (int i = 0; i < precursor.Products.Count; i++)
                {
                    // Only the first product in the list's order is marked as primary MRM.
                    WriteResult(sheet.CreateRow(line++), precursor, precursor.Products[i], i == 0);
                }
            }

            // FileMode.Create overwrites any earlier report in the folder.
            using (FileStream stream = new FileStream(Path.Combine(folder, REPORT_FILE_NAME), FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
            return folder;
        }

        private static void WriteLine(IRow row, string caption, string value)
        {
            row.CreateCell(0).SetCellValue(caption);
            row.CreateCell(1).SetCellValue(value);
        }

        private static void WriteResult(IRow row, OptimatorRunData.PrecursorResult precursor, OptimatorRunData.ProductResult product, bool isPrimary)
        {
            row.CreateCell(0).SetCellValue(precursor.Compound.CompoundName);
            row.CreateCell(1).SetCellValue(precursor.Compound.CompoundID);
            row.CreateCell(2).SetCellValue(precursor.ProjectMethodID);
            row.CreateCell(3).SetCellValue(precursor.Mz);
            row.CreateCell(4).SetCellValue(precursor.Charge);
            row.CreateCell(5).SetCellValue(precursor.Fragmentor);
            // A precursor-only row writes the precursor's abundance and leaves columns 6 to 8 and
            // 10 empty.
            if (product == null)
            {
                row.CreateCell(9).SetCellValue(precursor.Abundance);
                return;
            }
            row.CreateCell(6).SetCellValue(product.Mz);
            row.CreateCell(7).SetCellValue(product.CollisionEnergy);
            row.CreateCell(8).SetCellValue(product.CellAccelVoltage);
            row.CreateCell(9).SetCellValue(product.Abundance);
            row.CreateCell(10).SetCellValue(isPrimary);
        }
    }
}

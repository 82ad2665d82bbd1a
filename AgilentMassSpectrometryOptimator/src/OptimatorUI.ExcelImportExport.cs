/*
 * Imports compound rows from Excel or CSV files, exports the compound grid to an .xls file, and
 * imports MRM transitions from acquisition methods and peptides from a DA method. Spreadsheet
 * import uses Excel interop only to choose the worksheet name. It then reads the sheet through OLE
 * DB and maps the file's header captions onto the compound schema's column keys. Export flattens
 * the four-band compound hierarchy (compound, method, precursor ion, product ion) into one record
 * per leaf row. It binds those records to a separate hidden grid whose column visibility, order
 * and headers are set before the exporter writes the file.
 */
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
	#region  Usings

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.OleDb;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using Agilent.MassSpectrometry.Optimator.Optimizer;
	using Agilent.MassSpectrometry.Optimator.Shared;
	using Infragistics.Win.UltraWinGrid;

	using Agilent.MassSpectrometry.CommonControls.TallalorFolderSelectionDialog;
	using Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyFileDialogPlugins;


	#endregion

	internal partial class OptimatorUI : Form
	{
		/// <summary>
		/// Shows the wait cursor, asks for a spreadsheet, reads it into a table with its columns
		/// renamed to schema keys, and passes that table to the overload that takes a DataTable.
		/// The cursor is restored after the try/catch, so an exception is only logged to the
		/// console.
		/// </summary>
		private void ImportCompoundsFromExcel()
		{
			Cursor cZ = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = EXCELFILEFILTER;
				if (openFileDialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}

				// Processing...
				this.Refresh();
				Cursor.Current = Cursors.WaitCursor;
				
				string xlsxFilePath = openFileDialog.FileName;
				Dictionary<string, List<string>> mapColKeyVsColHeader = GetHeaderMapping();
				DataTable dtTable = GetDataFromXLS(xlsxFilePath);
				if(null == dtTable || dtTable.Rows.Count <= 0)
				{
            MessageBox.Show(Properties.Resource.MSG_EXCELFILEEMPTY, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				ImportCompoundsFromExcel(dtTable);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.ImportCompoundsFromExcel(): " + ex.Message);
			}
			Cursor.Current = cZ;
		}

		private void RemoveExcelCellFormatting()
		{
		}
		
		/// <summary>
		/// Builds the default caption mapping and delegates to the mapping overload. Any exception
		/// is logged and turns into a null result.
		/// </summary>
		private DataTable GetDataFromXLS(string filePath)
		{
			try
			{
				Dictionary<string, List<string>> mapColKeyVsColHeader = GetHeaderMapping();
				return GetDataFromXLS(filePath, ref mapColKeyVsColHeader);

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Picks a sheet with Excel interop, reads it with OLE DB, and renames and trims columns
		/// using the key-to-captions mapping. It then adds any column from the compound browser
		/// schema that is still missing. Returns null if the read fails or anything throws.
		/// </summary>
		private DataTable GetDataFromXLS(string filePath, ref Dictionary<string, List<string>> mapColKeyVsColHeader)
		{
			try
			{
				// Data from Oleo db does not read hidden cell properties, so converting excel to 97-2003 version
				// Find the sheet id
				Microsoft.Office.Interop.Excel.ApplicationClass excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
				Microsoft.Office.Interop.Excel.Workbook workbook;
				Microsoft.Office.Interop.Excel.Sheets workbookSheets;
				Microsoft.Office.Interop.Excel.Worksheet worksheet;
				DataTable dtFromXLS = null;

				string sheetName = "";
				DataSet dsCompoundInfo = new DataSet("CompoundInfo");
				// The schema file only supplies the expected column names, taken from its first
				// table.
				dsCompoundInfo.ReadXmlSchema(m_compoundBrowserSchemaPath);

				List<string> expectedColumns = new List<string>();
				foreach (DataColumn column in dsCompoundInfo.Tables[0].Columns)
				{
					expectedColumns.Add(column.ColumnName);
				}

				// import workbook
				workbook = excelApp.Workbooks.Open(filePath,
				0, false, 5, "", "", false, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows,
				"", true, false, 0, true, true, false);

				// getting all sheets 
				workbookSheets = workbook.Sheets;

				// Sheets are searched in order and the loop stops at the first sheet whose name
				// equals the resource sheet name, so sheetName ends up as either that name or the
				// last sheet's name.
				int sheetCount = workbookSheets.Count;
				for (int sheetIndex = 1; sheetIndex <= sheetCount; sheetIndex++)
				{
					// Accessing workbook in a sheet (Indexing start from 1)
					worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbookSheets.get_Item(sheetIndex);
					sheetName = worksheet.Name.ToString();

					if (sheetName == Properties.Resource.EXCEL_SHEETNAME)
					{
						break;
					}
				}

				// Take the first worksheet if no sheet with the expected name is found.
				if (sheetName != Properties.Resource.EXCEL_SHEETNAME)
				{
					worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbookSheets.get_Item(1);
					sheetName = worksheet.Name.ToString();
				}

				// Save and close work book
				workbook.Close(false, filePath, Type.Missing);
				excelApp.UserControl = false;
				excelApp.Workbooks.Close();
				excelApp.Quit();

				if (System.Runtime.InteropServices.Marshal.IsComObject(excelApp))
					System.Runtime.InteropServices.Marshal.ReleaseComObject(excelApp);
				excelApp = null;

				// "*" selects every column. The header row becomes the column names because the
				// connection uses HDR=Yes.
				dtFromXLS = GetDataFromXLS(filePath, sheetName, "*");
				if (null == dtFromXLS)
				{
					return dtFromXLS;
				}

				string colKeyFromExcelHeader = string.Empty;

				List<int> indicesToRemove = new List<int>();
				foreach (var keyValuePair in mapColKeyVsColHeader)
				{
					// Walks columns from last to first so indices stay valid if columns are
					// removed later. The first column found whose header matches one of the key's
					// captions takes the key as its name; any other matching column is removed.
					for (int columnIndex = dtFromXLS.Columns.Count - 1; columnIndex >= 0; columnIndex--)
					{
						if (keyValuePair.Value.Contains(dtFromXLS.Columns[columnIndex].ColumnName))
						{
							int existingIndex = dtFromXLS.Columns.IndexOf(keyValuePair.Key);
							if (existingIndex >= 0 && existingIndex != columnIndex)
							{
								indicesToRemove.Add(columnIndex);
							}
							else
							{
								dtFromXLS.Columns[columnIndex].ColumnName = keyValuePair.Key;
							}
						}
					}
				}
				// Indices are sorted ascending and removed from the highest down, so each removal
				// leaves the remaining lower indices pointing at the same columns. Example:
				// columns "Name", "Compound", "X" with a key mapped to both "Name" and "Compound".
				// Index 1 is renamed to the key, index 0 is queued, and after removal the columns
				// are the key and "X".
				indicesToRemove.Sort();
				for (int columnIndex = indicesToRemove.Count - 1; columnIndex >= 0; columnIndex--)
				{
					dtFromXLS.Columns.RemoveAt(indicesToRemove[columnIndex]);
				}
				// Commits the renames and removals so the table reports no pending changes before
				// it is returned.
				dtFromXLS.AcceptChanges();

				if (null == dtFromXLS)
				{
					return dtFromXLS;
				}

				// Columns added here take the default string type and are empty in every row. This
				// gives callers every schema column even when the file lacks some of them.
				foreach (string expectedColumn in expectedColumns)
				{
					if (!dtFromXLS.Columns.Contains(expectedColumn))
					{
						dtFromXLS.Columns.Add(expectedColumn);
					}
				}

				return dtFromXLS;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Runs a SELECT over a CSV file or an Excel sheet through OLE DB and fills a new
		/// DataTable. Errors are shown in a message box and return null.
		/// </summary>
		private static DataTable GetDataFromXLS(string filePath, string sheetName, string columns)
		{
			try
			{
				string connectionString = "";
				string query = "";

				FileInfo fi = null;
				fi = new FileInfo(filePath);
				if (null == fi)
				{
					return null;
				}
				// For CSV files the Jet text driver treats the directory as the database and the
				// file name as the table. HDR=Yes takes the first line as headers, and IMEX=1
				// reads mixed-type columns as text.
				if (0 == string.Compare(fi.Extension, ".csv", true))
				{
					// read csv files
					connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fi.DirectoryName + "\\ ;Extended Properties=\"text;HDR=Yes;IMEX=1;FMT=Delimited\";";
					sheetName = fi.Name;
					// Any "]" is removed from the name because the name is wrapped in square
					// brackets inside the query.
					query = "Select " + columns + " FROM [" + sheetName.Replace("]", string.Empty) + "]";
					using (OleDbConnection connection = new OleDbConnection(connectionString))
					{
						connection.Open();

						// Create DbDataAdapter
						OleDbDataAdapter adapter = new OleDbDataAdapter(query,
						connection);

						// Use DbDataAdapter to create DataSet
						System.Data.DataTable dtFromFile = new DataTable();
						adapter.Fill(dtFromFile);

						// Close connection
						connection.Close();

						adapter = null;

						return dtFromFile;
					}
				}
				else
				{
					// For workbooks, the Jet provider with Excel 8.0 properties is tried first.
					// Sheet tables are addressed as the sheet name followed by "$".
					connectionString = "provider=Microsoft.Jet.OLEDB.4.0;data source='" + filePath + "'; Extended Properties=\"Excel 8.0; HDR=Yes;IMEX=1;ImportMixedTypes=Text \";";

					// read excel files
					query = "Select " + columns + " FROM [" + sheetName.Replace("]", string.Empty) + "$]";
					OleDbConnection connection = new OleDbConnection(connectionString);
					{
						try
						{
							connection.Open();
						}
						catch (Exception)
						{
							// If Jet cannot open the file, the ACE 12.0 provider with Excel 12.0
							// properties is used instead, with the same header and mixed-type
							// settings.
							connectionString = "provider=Microsoft.ACE.OLEDB.12.0;Data Source='" + filePath + "'; Extended Properties=\"Excel 12.0; HDR=Yes;IMEX=1;ImportMixedTypes=Text  \";";

							// Create connection object by using the preceding connection string.
							connection = new OleDbConnection(connectionString);
							// Open connection with the database.
							connection.Open();
						}

						// Create DbDataAdapter
						OleDbDataAdapter adapter = new OleDbDataAdapter(query,
						connection);

						// Use DbDataAdapter to create DataSet
						System.Data.DataTable dtFromFile = new DataTable();
						adapter.Fill(dtFromFile);

						// Close connection
						connection.Close();

						adapter = null;

						return dtFromFile;
					}
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
			}
			return null;
		}

		// Export Compounds to Excel
		private void ExportCompoundsToExcel()
		{
			try
			{
        if (ultraGrid.Rows.Count <= 0)
        {
            MessageBox.Show(Properties.Resource.MSG_EMPTY_COMP_TABLE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }

        SaveFileDialog excelFile = new SaveFileDialog();
        excelFile.Filter = EXCELFILEFILTER_EXPORT;
        excelFile.DefaultExt = EXCEL_DEFAULT_EXT;
        excelFile.FileName = EXCEL_DEFAULT_FILENAME;
        // The save dialog starts in the Data\Optimizer folder under the customer home path.
        excelFile.InitialDirectory = m_voyagerCustomerHome + @"Data\Optimizer\";
        if (excelFile.ShowDialog() != DialogResult.OK)
        {
          return;
        }
				string filePath = excelFile.FileName;
				if (string.IsNullOrEmpty(filePath))
				{
					return;
				}
				// The extension check ignores case. A name without it gets ".xls" appended, so
				// "run1" becomes "run1.xls".
				if (!filePath.EndsWith(".xls", true, null))
				{
					filePath = filePath + ".xls";
				}

        // ultraGridExportToExcel clones the compoundlist, but further modifies the cloned one before exporting to excel.
        DataView dataView = ConvertCompoundsToFlatRecords();

        ultraGridExportToExcel.DataSource = dataView;
				ultraGridExportToExcel.DisplayLayout.Appearance.FontData.SizeInPoints = 10;
				// Non-string columns are right-aligned. Only columns whose keys are in the export
				// column list stay visible.
				foreach (UltraGridColumn column in ultraGridExportToExcel.DisplayLayout.Bands[0].Columns)
				{
					if (column.DataType != typeof(string))
					{
						column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
					}

					if (m_arrExportGridColumns.Contains(column.Key))
					{
						column.Hidden = false;
					}
					else
					{
						column.Hidden = true;
					}
				}
				ChangeHeaderNameOfGridColumns(ref ultraGridExportToExcel);

        // Runs after the export-list pass, so these peptide-specific columns are hidden in every
        // mode except peptide mode, even if the export list includes them.
        if (Agilent.MassSpectrometry.Optimator.OptimatorUI.OptimatorUI.OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE)
        {
            ultraGridExportToExcel.DisplayLayout.Bands[0].Columns[Globals.COMPOUND_ATTRIBUTES.PrecursorIonCharge.ToString()].Hidden = true;
            ultraGridExportToExcel.DisplayLayout.Bands[0].Columns[Globals.COMPOUND_ATTRIBUTES.ProductIonName.ToString()].Hidden = true;
            ultraGridExportToExcel.DisplayLayout.Bands[0].Columns[Globals.COMPOUND_ATTRIBUTES.ProductIonCharge.ToString()].Hidden = true;
            ultraGridExportToExcel.DisplayLayout.Bands[0].Columns[Globals.COMPOUND_ATTRIBUTES.AACTerm.ToString()].Hidden = true;
            ultraGridExportToExcel.DisplayLayout.Bands[0].Columns[Globals.COMPOUND_ATTRIBUTES.AANTerm.ToString()].Hidden = true;
        }

        
				// Column order, then default appearance, are applied just before export so the
				// file reflects the final layout.
				SetGridColumnSequence(ref ultraGridExportToExcel, m_arrGridColumnSequenceSummaryView);
				SharedGlobals.SetDefaultGridAppearace(ref ultraGridExportToExcel);
				ultraGridExcelExporter.Export(ultraGridExportToExcel, filePath);
			}
			catch (Exception ex)
			{
				MessageBox.Show(Properties.Resource.ERR_EXPORT_FILE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Console.WriteLine("Exception in OptimatorUI.btnExportToExl_Click(): " + ex.Message);
			}
		}

		// Import compounds from methods
		private void ImportFromAcqMethods()
		{
			Cursor cZ = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);

				DataTable dtTransitions = null;
				if (!ImportFromAcqMethods(false, out dtTransitions))
				{
					return;
				}
				// Every imported transition gets the same vial position: the adaptor's validated
				// form of "1".
				dtTransitions.Columns.Add(OPTCMPINFO_VIALNUMBER);
				String vialPositionString = m_voyagerAdaptor.ValidateVialPositionString("1");
				for (int recordIndex = dtTransitions.Rows.Count - 1; recordIndex >= 0; recordIndex--)
				{
					dtTransitions.Rows[recordIndex][OPTCMPINFO_VIALNUMBER] = vialPositionString;
				}
          
        // Mass columns are rounded to the shared mass precision, and the other listed columns by
        // their own mapped rounding. This happens before duplicates are removed.
        RoundValues(ref dtTransitions, m_columnsValueRounded, Globals.MASS_DECIMALPRECISION);
				RoundValues(ref dtTransitions, m_mapColumnRounded);

				RemoveDuplicateRecords(ref dtTransitions);

				DataView dataView = dtTransitions.DefaultView;
				AddCompoundRecordsToCompoundTable(ref dataView, false);
				// Calls the summary-view checkbox handler directly with null arguments so the grid
				// view is rebuilt after the new records are added.
				ckSummaryView_CheckedChanged(null, null);
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			finally
			{
				Cursor.Current = cZ;
			}
		}

		/// <summary>
		/// Lets the user pick methods and keeps only MRM or dynamic MRM methods, or only dynamic
		/// MRM when the flag is true. It then parses the transition XML from the importer into a
		/// table. The out table is set to an empty table first, so it is never null even when false
		/// is returned.
		/// </summary>
		private bool ImportFromAcqMethods(bool bOnlyDynamicMRMMethods, out DataTable dtTransitions)
		{
			Cursor cZ = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			dtTransitions = new System.Data.DataTable();
			try
			{
				m_AcqMethodSelectionDialog.AllowMultiSelect = true;
				m_AcqMethodSelectionDialog.DialogTitle = "";
				m_AcqMethodSelectionDialog.InitialDirectory = m_voyagerMethodHome;

				string[] methodFiles;
        if (m_AcqMethodSelectionDialog.ShowDialog())
        {
          methodFiles = m_AcqMethodSelectionDialog.SelectedFilePaths;
        }
        else
        {
          return false;
        }

				MethodImporter methodImport = new MethodImporter();

				List<string> listAcqMethodFiles = new List<string>();
				string strErrorMessage = string.Empty;

				if (bOnlyDynamicMRMMethods)
				{
					// Files are scanned from last to first, so the kept list is in reverse
					// selection order.
					for (int nMethodIndex = methodFiles.Length - 1; nMethodIndex >= 0; nMethodIndex--)
					{
            if (MethodImporter.GetMethodScanType(methodFiles[nMethodIndex]) == METHOD_SCANTYPE.SCANTYPE_MRM_DYNAMIC)
						{
							listAcqMethodFiles.Add(methodFiles[nMethodIndex]);
						}
					}
				}
				else
				{
					for (int nMethodIndex = methodFiles.Length - 1; nMethodIndex >= 0; nMethodIndex--)
					{
            if (MethodImporter.GetMethodScanType(methodFiles[nMethodIndex]) == METHOD_SCANTYPE.SCANTYPE_MRM ||
                            MethodImporter.GetMethodScanType(methodFiles[nMethodIndex]) == METHOD_SCANTYPE.SCANTYPE_MRM_DYNAMIC)
						{
							listAcqMethodFiles.Add(methodFiles[nMethodIndex]);
						}
					}
				}

				string returnString = string.Empty;
				// Shows the message for the selected mode and returns false if no method qualified
				// or the importer reported zero transitions. The importer is not called when the
				// list is empty.
				if ((listAcqMethodFiles.Count <= 0) || (methodImport.GetMRMTrasitionsFromMethods(listAcqMethodFiles, ref returnString) <= 0))
				{
					if (bOnlyDynamicMRMMethods)
					{
						MessageBox.Show(Properties.Resource.MSG_SELECT_DMRM_METHODS, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						MessageBox.Show(Properties.Resource.MSG_SELECT_MRMDMRM_METHODS, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}

					return false;
				}

				DataSet ds = new System.Data.DataSet();
				// The XML's structure determines the columns (schema inferred), and only the first
				// table is used.
				ds.ReadXml(new MemoryStream(Encoding.UTF8.GetBytes(returnString)), XmlReadMode.InferSchema);
				dtTransitions = ds.Tables[0];
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				Cursor.Current = cZ;
			}
		}

		/// <summary>
		/// Flattens the four-band grid into a view over a table cloned from the summary view's
		/// structure. Each product ion row yields one record; a method without precursors, a
		/// precursor without products, or a compound without methods yields one record of its own.
		/// Example: a compound with one method and two precursors, the first with three products
		/// and the second with none, gives four records. Returns null on any exception.
		/// </summary>
		private DataView ConvertCompoundsToFlatRecords()
		{
			try
			{
				int rowCount = ultraGrid.Rows.Count;
				DataSet dsFlatCopiedCompounds = new System.Data.DataSet("CompoundInfo");
				dsFlatCopiedCompounds.Tables.Add(m_compoundInfo.SummaryView.Table.Clone());
				List<string> arrGridColumnImport = new List<string>();
				foreach (DataColumn column in dsFlatCopiedCompounds.Tables[0].Columns)
				{
					arrGridColumnImport.Add(column.ColumnName);
				}

				DataView dataView = dsFlatCopiedCompounds.Tables[0].DefaultView;
			
				UltraGridRow gridRowCompound = null;
				DataRowView dataRow = null;

        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					if (ultraGrid.Rows[rowIndex].HasChild())
					{
						foreach (UltraGridRow gridRowMethod in ultraGrid.Rows[rowIndex].ChildBands[0].Rows)
						{
							if (gridRowMethod.HasChild())
							{
								foreach (UltraGridRow gridRowPrecursorIon in gridRowMethod.ChildBands[0].Rows)
								{
									if (gridRowPrecursorIon.HasChild())
									{
										foreach (UltraGridRow gridRowProductIon in gridRowPrecursorIon.ChildBands[0].Rows)
										{
											dataRow = dataView.AddNew();
											gridRowCompound = ultraGrid.Rows[rowIndex];
											// Copies each level in order from compound down to
											// product ion. Each copy helper checks the band index,
											// so a row from the wrong level is ignored.
											CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
											gridRowCompound = gridRowMethod;
											CopyMethodInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
											gridRowCompound = gridRowPrecursorIon;
											CopyPrecursorIonInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
											gridRowCompound = gridRowProductIon;
											CopyProductIonInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
										}
									}
									else
									{
										dataRow = dataView.AddNew();
										gridRowCompound = ultraGrid.Rows[rowIndex];
										CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
										gridRowCompound = gridRowMethod;
										CopyMethodInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
										gridRowCompound = gridRowPrecursorIon;
										CopyPrecursorIonInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
									}
								}
							}
							else
							{
								dataRow = dataView.AddNew();
								gridRowCompound = ultraGrid.Rows[rowIndex];
								CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
								gridRowCompound = gridRowMethod;
								CopyMethodInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
							}
						}
					}
					else
					{
						dataRow = dataView.AddNew();
						gridRowCompound = ultraGrid.Rows[rowIndex];
						CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref gridRowCompound, ref arrGridColumnImport);
					}
				}

				dataView.EndInit();
				return dataView;
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.GenerateXmlStringForSelectedCoumpounds(): " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Copies compound-band (band 0) cell text into the record for columns present in both the
		/// import list and the target table. Empty cells are skipped, so those fields keep their
		/// earlier value, and exceptions are swallowed.
		/// </summary>
		private static void CopyCompoundInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow compoundGridRow, ref List<string> arrGridColumnImport)
		{
			try
			{
				if (0 != compoundGridRow.Band.Index)
				{
					return;
				}

				string currentColKey = string.Empty;
				for (int columnIndex = compoundGridRow.Cells.Count - 1; columnIndex >= 0; columnIndex--)
				{
					currentColKey = compoundGridRow.Cells[columnIndex].Column.Key;
					if(arrGridColumnImport.Contains(currentColKey) && dataRow.Row.Table.Columns.Contains(currentColKey) && !string.IsNullOrEmpty(compoundGridRow.Cells[currentColKey].Text))
					{
						dataRow[currentColKey] = compoundGridRow.Cells[currentColKey].Text;
					}
				}

			}
			catch (Exception) { }
		}
		
		/// <summary>
		/// Same copy rule as the compound helper, for method rows in band 1.
		/// </summary>
		private static void CopyMethodInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow methodGridRow, ref List<string> arrGridColumnImport)
		{
			try
			{
				if (1 != methodGridRow.Band.Index)
				{
					return;
				}
				
				string currentColKey = string.Empty;
				for (int columnIndex = methodGridRow.Cells.Count - 1; columnIndex >= 0; columnIndex--)
				{
					currentColKey = methodGridRow.Cells[columnIndex].Column.Key;
					if (arrGridColumnImport.Contains(currentColKey) && dataRow.Row.Table.Columns.Contains(currentColKey) && !string.IsNullOrEmpty(methodGridRow.Cells[currentColKey].Text))
					{
						dataRow[currentColKey] = methodGridRow.Cells[currentColKey].Text;
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// For precursor rows in band 2 the abundance column is never copied. The precursor ion
		/// column takes the cell's Value rather than its display Text, while the other columns take
		/// Text when it is not empty.
		/// </summary>
		private static void CopyPrecursorIonInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow precursorIonGridRow, ref List<string> arrGridColumnImport)
		{
			try
			{
				if (2 != precursorIonGridRow.Band.Index)
				{
					return;
				}
				string currentColKey = string.Empty;
				for (int columnIndex = precursorIonGridRow.Cells.Count - 1; columnIndex >= 0; columnIndex--)
				{
					currentColKey = precursorIonGridRow.Cells[columnIndex].Column.Key;
					if (arrGridColumnImport.Contains(currentColKey) && dataRow.Row.Table.Columns.Contains(currentColKey) && (0 != string.Compare(currentColKey, OPTCMPINFO_ABUNDANCE)))
					{
						if (0 == string.Compare(currentColKey, OPTCMPINFO_PRECURSORION))
						{
							if (!string.IsNullOrEmpty(precursorIonGridRow.Cells[currentColKey].Text))
							{
								dataRow[currentColKey] = precursorIonGridRow.Cells[currentColKey].Value;
							}
						}
						else
						{
							if (!string.IsNullOrEmpty(precursorIonGridRow.Cells[currentColKey].Text))
							{
								dataRow[currentColKey] = precursorIonGridRow.Cells[currentColKey].Text;
							}
						}
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// For product rows in band 3 the product ion column takes the cell's Value, and the other
		/// non-empty columns take Text. Unlike the precursor helper, no column is excluded.
		/// </summary>
		private static void CopyProductIonInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow productIonGridRow, ref List<string> arrGridColumnImport)
		{
			try
			{
				if (3 != productIonGridRow.Band.Index)
				{
					return;
				}
				string currentColKey = string.Empty;
				for (int columnIndex = productIonGridRow.Cells.Count - 1; columnIndex >= 0; columnIndex--)
				{
					currentColKey = productIonGridRow.Cells[columnIndex].Column.Key;
					if (arrGridColumnImport.Contains(currentColKey) && dataRow.Row.Table.Columns.Contains(currentColKey))
					{
						if (0 == string.Compare(currentColKey, OPTCMPINFO_PRODUCTION))
						{
							if (!string.IsNullOrEmpty(productIonGridRow.Cells[currentColKey].Text))
							{
								dataRow[currentColKey] = productIonGridRow.Cells[currentColKey].Value;
							}
						}
						else
						{
							if (!string.IsNullOrEmpty(productIonGridRow.Cells[currentColKey].Text))
							{
								dataRow[currentColKey] = productIonGridRow.Cells[currentColKey].Text;
							}
						}
					}
				}
			}
			catch (Exception) { }
		}
		
		/// <summary>
		/// Extracts peptides from one selected DA method for the checked charge states and writes
		/// them to a temporary CSV in the optimator data folder. It reads that CSV back through the
		/// spreadsheet reader with the peptide caption mapping, shows the result in a dialog, and
		/// imports the rows the user selects.
		/// </summary>
		private void ExtraPeptideFromDAMethod()
		{
			Cursor cZ = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				string daMethodPath = "";

				// use application plugin filter for Voyager methods
				DAMethodFilter daMethodFilter = new DAMethodFilter();
				m_DAMethodSelectionDialog.AppPlugIn = daMethodFilter;

				m_DAMethodSelectionDialog.DialogTitle = Properties.Resource.SELECT_DAMETHOD;
        m_DAMethodSelectionDialog.InitialDirectory = m_voyagerMethodHome;
				m_DAMethodSelectionDialog.AllowMultiSelect = false;
				m_DAMethodSelectionDialog.Initialize(DialogMode.OPEN);

				if (!(m_DAMethodSelectionDialog.ShowDialog()))
				{
					return;
				}

				// Use UI Refresh to overcome the controls are not being updated or repainted when update() is done repeatedly
				this.Refresh();
				Cursor.Current = Cursors.WaitCursor;

				daMethodPath = m_DAMethodSelectionDialog.SelectedFilePaths[0].Trim();

				// Get Charge State
				int[] chargeState = new int[chklstChargeState.CheckedItems.Count];

				for (int nIndex = 0; nIndex < chklstChargeState.CheckedItems.Count; nIndex++)
				{
					// Each checked item's text is converted to an integer charge; text that is not
					// a number throws and the exception is logged.
					chargeState[nIndex] = Convert.ToInt32(chklstChargeState.CheckedItems[nIndex].ToString());
				}

				PeptideInfo peptideInfo = new PeptideInfo(chargeState);
				peptideInfo.DAMehtod = daMethodPath;

				string strClibFilePath = m_optimatorDataHome + "PeptideInfo1.csv";
				
				if (!peptideInfo.HasPeptideSequenceInformation)
				{
					MessageBox.Show(Properties.Resource.MSG_NOSEQ_INFO, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				bool bCreateCSVFile = peptideInfo.CreateCSVFile(strClibFilePath);
				if (!bCreateCSVFile)
				{
					MessageBox.Show(Properties.Resource.MSG_ERROR_EXTRACT_PEPTIDE, Properties.Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				System.Data.DataTable dtPeptideInfo = GetDataFromXLS(strClibFilePath, ref m_mapColKeyVsColCaptionForPeptideCSVFile);
				// Each column whose key has captions gets the last caption in its list as its
				// display caption. Columns with no entry or an empty list keep their own caption.
				for (int columnIndex = dtPeptideInfo.Columns.Count - 1; columnIndex >= 0;columnIndex--)
				{
					if (m_mapColKeyVsColCaption.ContainsKey(dtPeptideInfo.Columns[columnIndex].ColumnName) &&
						(m_mapColKeyVsColCaption[dtPeptideInfo.Columns[columnIndex].ColumnName].Count > 0))
					{
						string strCaption = m_mapColKeyVsColCaption[dtPeptideInfo.Columns[columnIndex].ColumnName][m_mapColKeyVsColCaption[dtPeptideInfo.Columns[columnIndex].ColumnName].Count -1];
						dtPeptideInfo.Columns[columnIndex].Caption = strCaption;
					}
				}
				PeptideInfoDialog peptideInfoDlg = new PeptideInfoDialog(dtPeptideInfo);
				peptideInfoDlg.HelpRequested += new HelpEventHandler(InnerDialog_HelpRequested);

				// Display Peptides info table
				if (DialogResult.OK == peptideInfoDlg.ShowDialog())
				{
					ImportCompoundsFromExcel(peptideInfoDlg.SelectedRows);
				}

				// Delete the temp file
				FileInfo fi = new FileInfo(strClibFilePath);
				fi.Delete();
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.ExtraPeptideFromDAMethod(): " + ex.Message);			
			}
			finally
			{
				Cursor.Current = cZ;
			}
		}

    private static void ResetAlternateRowColor(UltraGrid tempUltraGrid, UltraGridColumn gridColMatchingValue)
		{
			try
			{
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.ExtraPeptideFromDAMethod(): " + ex.Message);
			}
		}
	}
}

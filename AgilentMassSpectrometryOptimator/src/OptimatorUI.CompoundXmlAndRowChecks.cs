/*
 * Flattens the compound grid's four bands (compound, method, precursor ion, product ion) into rows
 * of a schema-defined DataTable and serializes them to XML. It also builds method-info XML from
 * the multiple-method grid, reloads that grid from the project's method list, and deletes method
 * subtrees from the compound grid. It validates compound-grid rows per band and detects duplicate
 * rows. A lowercase compound-name-to-row-index map is shared state: the full rebuild or the
 * single-row update must run before IsValidCompoundTableRow or IsDuplicateGridRow read it, or they
 * judge band-0 duplicates from stale indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
	internal partial class OptimatorUI : Form
	{
		/// <summary>
		/// Emits one record per leaf of each band-0 row in the list; rows of other bands in the
		/// list are skipped. A compound with no methods, or a method named "Unknown Method", gives
		/// a compound-only record. A method with no precursors gives compound plus method. A
		/// precursor with no products gives three levels, and each product gives all four. Example:
		/// one method with two precursors, the first holding three products, yields 3 + 1 = 4
		/// records. On a null or empty list, no records, or any exception, it returns "" and
		/// dtTable stays an empty new table.
		/// </summary>
		private string GenerateXmlStringForCoumpounds(List<UltraGridRow> listGridRows, out DataTable dtTable)
		{
			dtTable = new DataTable();
			string result;
			try
			{
				if (listGridRows == null || listGridRows.Count <= 0)
				{
					result = "";
				}
				else
				{
					DataSet dataSet = new DataSet();
					// The column layout comes entirely from the schema file, and records go into
					// its first table.
					dataSet.ReadXmlSchema(this.m_optimizerCompoundSchemaPath);
					int count = listGridRows.Count;
					DataView defaultView = dataSet.Tables[0].DefaultView;
					DataRowView dataRowView = null;
					UltraGridRow ultraGridRow = null;
					for (int i = 0; i < count; i++)
					{
						if (listGridRows[i].Band.Index == 0)
						{
							if (listGridRows[i].HasChild())
							{
								foreach (UltraGridRow methodRow in listGridRows[i].ChildBands[0].Rows)
								{
									// An "Unknown Method" child produces a compound-only record,
									// and its own children are never visited.
									if (methodRow.Cells["MethodName"].Text == "Unknown Method")
									{
										// DataView.AddNew leaves the new row pending; the next
										// AddNew commits it, so each record is finished by the
										// call that starts the following one.
										dataRowView = defaultView.AddNew();
										ultraGridRow = listGridRows[i];
										CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
									}
									else
									{
										if (methodRow.HasChild())
										{
											foreach (UltraGridRow precursorRow in methodRow.ChildBands[0].Rows)
											{
												if (precursorRow.HasChild())
												{
													foreach (UltraGridRow productRow in precursorRow.ChildBands[0].Rows)
													{
														dataRowView = defaultView.AddNew();
														// One local is reused because the copy helpers take
														// their row by ref; each reassignment selects the
														// level whose cells fill the same pending record.
														ultraGridRow = listGridRows[i];
														CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = methodRow;
														CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = precursorRow;
														CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = productRow;
														CopyProductIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													}
												}
												else
												{
													dataRowView = defaultView.AddNew();
													ultraGridRow = listGridRows[i];
													CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = methodRow;
													CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = precursorRow;
													CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												}
											}
										}
										else
										{
											dataRowView = defaultView.AddNew();
											ultraGridRow = listGridRows[i];
											CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
											ultraGridRow = methodRow;
											CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
										}
									}
								}
							}
							else
							{
								dataRowView = defaultView.AddNew();
								ultraGridRow = listGridRows[i];
								CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
							}
						}
					}
					// The pending last record only gets committed by starting another new row;
					// deleting that blank row then discards it, so the table holds exactly the
					// built records.
					dataRowView = defaultView.AddNew();
					dataRowView.Delete();
					if (dataSet.Tables[0].Rows.Count <= 0)
					{
						result = "";
					}
					else
					{
						StringWriter stringWriter = new StringWriter();
						defaultView.Table.WriteXml(stringWriter);
						string xml = stringWriter.ToString();
						// dtTable receives the filled table only on this success path.
						dtTable = defaultView.Table;
						result = xml;
					}
				}
			}
			catch (Exception ex)
			{
				// The message names the selected-rows method, so a log line alone does not tell
				// which of the two generators failed.
				Console.WriteLine("Exception in OptimatorUI.GenerateXmlStringForSelectedCoumpounds(): " + ex.Message);
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Applies the same flattening as the list-based generator, but over every top-level row of
		/// ultraGrid whose RowSelector cell value prints as "True". No band check is needed because
		/// ultraGrid.Rows holds band-0 rows. The empty-result and exception rules are the same: ""
		/// and an empty dtTable.
		/// </summary>
		private string GenerateXmlStringForSelectedCoumpounds(out DataTable dtTable)
		{
			dtTable = new DataTable();
			string result;
			try
			{
				DataSet dataSet = new DataSet();
				dataSet.ReadXmlSchema(this.m_optimizerCompoundSchemaPath);
				int count = this.ultraGrid.Rows.Count;
				DataView defaultView = dataSet.Tables[0].DefaultView;
				UltraGridRow ultraGridRow = null;
				DataRowView dataRowView = null;
				for (int i = 0; i < count; i++)
				{
					// The check compares value text with bool.ToString(), i.e. "True". A null cell
					// value throws here and sends the whole call to the catch, which returns "".
					if (this.ultraGrid.Rows[i].Cells["RowSelector"].Value.ToString() == true.ToString())
					{
						if (this.ultraGrid.Rows[i].HasChild())
						{
							foreach (UltraGridRow methodRow in this.ultraGrid.Rows[i].ChildBands[0].Rows)
							{
								if (methodRow.Cells["MethodName"].Text == "Unknown Method")
								{
									dataRowView = defaultView.AddNew();
									ultraGridRow = this.ultraGrid.Rows[i];
									CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
								}
								else
								{
									if (methodRow.HasChild())
									{
										foreach (UltraGridRow precursorRow in methodRow.ChildBands[0].Rows)
										{
											if (precursorRow.HasChild())
											{
												foreach (UltraGridRow productRow in precursorRow.ChildBands[0].Rows)
												{
													dataRowView = defaultView.AddNew();
													ultraGridRow = this.ultraGrid.Rows[i];
													CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = methodRow;
													CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = precursorRow;
													CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = productRow;
													CopyProductIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												}
											}
											else
											{
												dataRowView = defaultView.AddNew();
												ultraGridRow = this.ultraGrid.Rows[i];
												CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												ultraGridRow = methodRow;
												CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												ultraGridRow = precursorRow;
												CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
											}
										}
									}
									else
									{
										dataRowView = defaultView.AddNew();
										ultraGridRow = this.ultraGrid.Rows[i];
										CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
										ultraGridRow = methodRow;
										CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
									}
								}
							}
						}
						else
						{
							dataRowView = defaultView.AddNew();
							ultraGridRow = this.ultraGrid.Rows[i];
							CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
						}
					}
				}
				dataRowView = defaultView.AddNew();
				dataRowView.Delete();
				if (dataSet.Tables[0].Rows.Count <= 0)
				{
					result = "";
				}
				else
				{
					StringWriter stringWriter = new StringWriter();
					defaultView.Table.WriteXml(stringWriter);
					string xml = stringWriter.ToString();
					dtTable = defaultView.Table;
					result = xml;
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.GenerateXmlStringForSelectedCoumpounds(): " + ex.Message);
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Serializes method rows from ultraGridMultipleMethod, either all of them or only the
		/// selected ones. "Unknown Method" rows are always left out. Unlike the compound
		/// generators, it returns the table's XML even when no row qualified, and returns "" only
		/// on an exception.
		/// </summary>
		private string GenerateXmlStringForMethodInformation(bool bOnlySelectedRows)
		{
			string result;
			try
			{
				DataSet dataSet = new DataSet();
				dataSet.ReadXmlSchema(this.m_optimizerMethodInfoSchemaPath);
				int count = this.ultraGridMultipleMethod.Rows.Count;
				DataView defaultView = dataSet.Tables[0].DefaultView;
				DataRowView dataRowView = null;
				for (int i = 0; i < count; i++)
				{
					if (!bOnlySelectedRows || this.ultraGridMultipleMethod.Rows[i].Selected)
					{
						if (this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text != "Unknown Method")
						{
							dataRowView = defaultView.AddNew();
							// Cell Text, not Value, is copied, so each field holds what the grid
							// displays.
							dataRowView["ProjectMethodID"] = this.ultraGridMultipleMethod.Rows[i].Cells["ProjectMethodID"].Text;
							dataRowView["MethodName"] = this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text;
							dataRowView["Polarity"] = this.ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text;
							dataRowView["IonSource"] = this.ultraGridMultipleMethod.Rows[i].Cells["IonSource"].Text;
							dataRowView["IonMode"] = this.ultraGridMultipleMethod.Rows[i].Cells["IonMode"].Text;
						}
					}
				}
				// This uses the same commit-then-discard step as the compound generators, so the
				// last added method row is committed and the blank one is dropped.
				dataRowView = defaultView.AddNew();
				dataRowView.Delete();
				StringWriter stringWriter = new StringWriter();
				dataSet.Tables[0].WriteXml(stringWriter);
				result = stringWriter.ToString();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Reloads the method grid from the project's comma-separated MethodList. It reorders rows
		/// to that list's order, hides "Unknown Method" rows, sizes columns, gives every row a
		/// fresh RowID, binds the dropdown, sets cell styles and validates the rows. The outer
		/// catch is empty, so a failure part-way leaves the grid partly configured without any
		/// report.
		/// </summary>
		private void ResetMultipleMethodTable()
		{
			try
			{
				string methodListText = this.m_projectInfo.GetValue("MethodList").ToString();
				List<string> methodIDs = ExtractList(methodListText, ',');
				string inClause = "";
				if (methodIDs.Count > 0)
				{
					char[] trimChars = new char[]
					{
						','
					};
					foreach (string methodID in methodIDs)
					{
						// Each ID is single-quoted with embedded quotes doubled. Example: IDs a
						// and b'c build 'a','b''c', and after the trailing comma is trimmed this
						// becomes ('a','b''c').
						inClause = inClause + "'" + (methodID ?? "").Replace("'", "''") + "',";
					}
					inClause = inClause.TrimEnd(trimChars);
					inClause = "(" + inClause + ")";
				}
				else
				{
					// With no IDs the filter still gets a valid IS_IN list, holding one empty
					// string.
					inClause = "('')";
				}
				this.m_filterClause.ClearFilter();
				this.m_filterClause.AddFilter("ProjectMethodID", OperatorType.IS_IN, inClause, ClauseCombinationOperator.AND);
				if (this.m_bIsDefaultProject)
				{
					// The default project loads with an empty project name rather than
					// m_projectName.
					this.m_multipleMethodInfo.LoadMethodTable(this.m_filterClause, "");
				}
				else
				{
					this.m_multipleMethodInfo.LoadMethodTable(this.m_filterClause, this.m_projectName);
				}
				this.ultraGridMultipleMethod.DataSource = this.m_multipleMethodInfo.DataView;
				this.ultraGridMultipleMethod.UpdateMode = UpdateMode.OnUpdate;
				// Rows are captured before any Move, because moving changes positions and
				// index-based access would then visit rows twice or skip them.
				List<UltraGridRow> methodRows = new List<UltraGridRow>();
				int count = this.ultraGridMultipleMethod.Rows.Count;
				for (int i = 0; i < count; i++)
				{
					methodRows.Add(this.ultraGridMultipleMethod.Rows[i]);
					if (this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text == "Unknown Method")
					{
						this.ultraGridMultipleMethod.Rows[i].Hidden = true;
					}
				}
				int index = -1;
				for (int j = 0; j < count; j++)
				{
					index = -1;
					// This is the row's position in MethodList. Example: for list m3,m1, row m1 is
					// moved to 1 and then m3 to 0. An ID absent from the list gives -1; any
					// exception from Move is swallowed, so such a row keeps whatever position it
					// has.
					index = methodIDs.IndexOf(methodRows[j].Cells["ProjectMethodID"].Text);
					try
					{
						this.ultraGridMultipleMethod.Rows.Move(methodRows[j], index);
					}
					catch (Exception)
					{
					}
				}
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].PerformAutoResize();
				// After auto-sizing, MethodName is widened to at least 35% of the grid width.
				// Polarity, IonSource and IonMode then get 10% each, and Comments gets 30%.
				double minMethodNameWidth = this.ultraGridMultipleMethod.Width * 0.35;
				if (this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Width < minMethodNameWidth)
				{
					this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Width = (int)minMethodNameWidth;
				}
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].Width = (int)(this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonSource"].Width = (int)(this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonMode"].Width = (int)(this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Comments"].Width = (int)(this.ultraGridMultipleMethod.Width * 0.3);
				try
				{
					// Adding fails when RowID already exists from an earlier reset; swallowing
					// that lets repeated resets reuse the column.
					this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns.Add("RowID");
				}
				catch (Exception)
				{
				}
				ColumnsCollection columnsCollection = this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns;
				columnsCollection["RowID"].Header.Caption = "RowID";
				// New IDs are drawn from the last row back to the first, so the bottom row
				// receives the first ID that GetNewRowID hands out.
				for (int k = this.ultraGridMultipleMethod.Rows.Count - 1; k >= 0; k--)
				{
					this.ultraGridMultipleMethod.Rows[k].Cells["RowID"].SetValue(this.GetNewRowID(GRIDTABLE.MULTIPLEMETHOD_TABLE), false);
				}
				// The dropdown shares the grid's DataView, so both reflect the same loaded method
				// rows.
				this.m_dropdownForTableMethod.SetDataBinding(this.m_multipleMethodInfo.DataView, null);
				this.ChangeHeaderNameOfGridColumns(ref this.m_dropdownForTableMethod);
				this.SetGridColumnVisible(GRIDTABLE.MULTIPLEMETHOD_TABLE);
				Agilent.MassSpectrometry.Optimator.Shared.SharedGlobals.SetDefaultGridAppearace(ref this.ultraGridMultipleMethod);
				this.m_dropdownForTableMethod.ValueMember = "MethodName";
				this.m_dropdownForTableMethod.DisplayMember = "MethodName";
				this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns["Polarity"].CellActivation = Activation.Disabled;
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].Style = (ColumnStyle.DropDown);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].ValueList = this.m_comboForTableRowID;
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].CellActivation = Activation.Disabled;
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonSource"].CellActivation = Activation.Disabled;
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonMode"].CellActivation = Activation.Disabled;
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Style = (ColumnStyle.EditButton);
				this.ChangeHeaderNameOfGridColumns(ref this.ultraGridMultipleMethod);
				// Validation runs only after data, styles and RowIDs are in place, so it sees the
				// final cells.
				this.ValidateMultipleMethodTableRows();
				if (this.ultraGridMultipleMethod.Rows.Count > 0)
				{
					this.ultraGridMultipleMethod.DisplayLayout.RowScrollRegions[0].FirstRow = this.ultraGridMultipleMethod.Rows[0];
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Removes every method row whose ProjectMethodID is in the list from each compound row,
		/// together with its precursor and product rows. It deletes products first, then
		/// precursors, then the method. Every loop walks from the highest index down so deletions
		/// do not shift rows still to be visited. Delete(false) removes rows without a confirmation
		/// prompt. An exception stops the sweep and is swallowed, leaving earlier deletions in
		/// place.
		/// </summary>
		private void DeleteMethodRowsFromCompoundTable(List<string> methodIDList)
		{
			try
			{
				for (int i = this.ultraGrid.Rows.Count - 1; i >= 0; i--)
				{
					UltraGridRow compoundRow = this.ultraGrid.Rows[i];
					if (compoundRow.HasChild())
					{
						int methodCount = compoundRow.ChildBands[0].Rows.Count;
						for (int j = methodCount - 1; j >= 0; j--)
						{
							UltraGridRow methodRow = compoundRow.ChildBands[0].Rows[j];
							string methodID = methodRow.Cells["ProjectMethodID"].Text;
							if (methodIDList.Contains(methodID))
							{
								if (methodRow.HasChild())
								{
									int precursorCount = methodRow.ChildBands[0].Rows.Count;
									for (int k = precursorCount - 1; k >= 0; k--)
									{
										UltraGridRow precursorRow = methodRow.ChildBands[0].Rows[k];
										if (precursorRow.HasChild())
										{
											int productCount = precursorRow.ChildBands[0].Rows.Count;
											for (int l = productCount - 1; l >= 0; l--)
											{
												precursorRow.ChildBands[0].Rows[l].Delete(false);
											}
										}
										precursorRow.Delete(false);
									}
								}
								methodRow.Delete(false);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Rebuilds the map from lowercase compound name to top-level row indices. Because the loop
		/// runs backward, each list is in descending order. Example: rows Caffeine, x, caffeine
		/// give caffeine → [2, 0] and x → [1]. The map holds positions, so it must be rebuilt after
		/// rows are added, removed or moved.
		/// </summary>
		private void ResetDictCompNameVsGridRowIndexes()
		{
			try
			{
				this.m_mapCompNameVsGridRowIndexes.Clear();
				int count = this.ultraGrid.Rows.Count;
				string compoundName = "";
				for (int i = count - 1; i >= 0; i--)
				{
					compoundName = this.ultraGrid.Rows[i].Cells["CompoundName"].Text.ToLower();
					if (!this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName))
					{
						List<int> rowIndexes = new List<int>();
						rowIndexes.Add(i);
						this.m_mapCompNameVsGridRowIndexes.Add(compoundName, rowIndexes);
					}
					else
					{
						if (!this.m_mapCompNameVsGridRowIndexes[compoundName].Contains(i))
						{
							this.m_mapCompNameVsGridRowIndexes[compoundName].Add(i);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Updates the map for one row after a rename, case-insensitively. A null new name changes
		/// nothing, and a null or empty old name is treated as "". Example: row 4 renamed A to B
		/// loses 4 from "a" and gains 4 under "b". An emptied old key stays in the map with an
		/// empty list.
		/// </summary>
		private void ResetDictCompNameVsGridRowIndexes(string newCompName, string oldCompName, int gridRowIndex)
		{
			try
			{
				if (newCompName != null)
				{
					if (string.IsNullOrEmpty(oldCompName))
					{
						oldCompName = "";
					}
					newCompName = newCompName.ToLower();
					oldCompName = oldCompName.ToLower();
					if (oldCompName != newCompName && this.m_mapCompNameVsGridRowIndexes.ContainsKey(oldCompName) && this.m_mapCompNameVsGridRowIndexes[oldCompName].Contains(gridRowIndex))
					{
						this.m_mapCompNameVsGridRowIndexes[oldCompName].Remove(gridRowIndex);
					}
					if (!this.m_mapCompNameVsGridRowIndexes.ContainsKey(newCompName))
					{
						List<int> rowIndexes = new List<int>();
						rowIndexes.Add(gridRowIndex);
						this.m_mapCompNameVsGridRowIndexes.Add(newCompName, rowIndexes);
					}
					else
					{
						if (!this.m_mapCompNameVsGridRowIndexes[newCompName].Contains(gridRowIndex))
						{
							this.m_mapCompNameVsGridRowIndexes[newCompName].Add(gridRowIndex);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// For bands 1 to 3 the check is delegated to ValidateCompoundTableRow. A band-0 row is
		/// invalid when its name maps to two or more rows. Otherwise the row Tag is the cached
		/// result: it is filled by validating on first use, and a value of 0 means valid. A Tag
		/// holding anything other than a boxed long makes the cast throw, which yields false.
		/// </summary>
		private bool IsValidCompoundTableRow(ref UltraGridRow gridRow, BAND gridBand)
		{
			bool result;
			try
			{
				if (gridBand == BAND.NONE || gridRow == null)
				{
					result = false;
				}
				else
				{
					if (gridBand != BAND.BAND_0)
					{
						result = this.ValidateCompoundTableRow(ref gridRow, gridBand);
					}
					else
					{
						string compoundName = gridRow.Cells["CompoundName"].Text.ToLower();
						if (this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName) && this.m_mapCompNameVsGridRowIndexes[compoundName].Count >= 2)
						{
							result = false;
						}
						else
						{
							if (gridRow.Tag == null)
							{
								// Validation uses the same argument ValidateCompoundTableRow
								// passes for band 0, so both paths store the same kind of Tag.
								this.ValidateCompoundGridRow(ref gridRow, 255L);
							}
							if ((long)gridRow.Tag == 0L)
							{
								result = true;
							}
							else
							{
								result = false;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Runs the validator for the row's band and colours the row. For band 0, validation
		/// stays VALID_RECORD, so this returns true whatever ValidateCompoundGridRow found. The
		/// result there lives only in the row Tag that it sets.
		/// </summary>
		private bool ValidateCompoundTableRow(ref UltraGridRow gridRow, BAND gridBand)
		{
			bool result;
			try
			{
				if (gridBand == BAND.NONE || gridRow == null)
				{
					result = false;
				}
				else
				{
					ArrayList invalidFields = new ArrayList();
					string rowID = gridRow.Cells["RowID"].Text;
					Globals.RECORD_VALIDATION validation = Globals.RECORD_VALIDATION.VALID_RECORD;
					switch (gridBand)
					{
					case BAND.BAND_0:
						this.ValidateCompoundGridRow(ref gridRow, 255L);
						break;
					case BAND.BAND_1:
						validation = this.ValidateMethodGridRow(ref gridRow, ref invalidFields);
						// The validator fills invalidFields, and ChangeGridRowColor uses that list
						// with the result to colour the row; band-0 rows are not coloured here.
						ChangeGridRowColor(validation, invalidFields, ref gridRow);
						break;
					case BAND.BAND_2:
						validation = this.ValidatePrecursorIonGridRow(ref gridRow, ref invalidFields);
						ChangeGridRowColor(validation, invalidFields, ref gridRow);
						break;
					case BAND.BAND_3:
						validation = this.ValidateProductIonGridRow(ref gridRow, ref invalidFields);
						ChangeGridRowColor(validation, invalidFields, ref gridRow);
						break;
					}
					if (validation == Globals.RECORD_VALIDATION.VALID_RECORD)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Exception in OptimatorUI.ValidateGridRow( UltraGridRow gridRow): " + ex.Message);
				result = (false);
			}
			return result;
		}

		/// <summary>
		/// For bands 1 to 3 the row is a duplicate when any other row in the same parent collection
		/// matches it on every field listed for that band in
		/// m_mapDuplicateGridRowValidationFieldList. An empty field list therefore makes any
		/// sibling a match. Band 0 uses the name map instead. Unlike the other checks here,
		/// exceptions such as a band missing from the field map propagate to the caller.
		/// </summary>
		private bool IsDuplicateGridRow(ref UltraGridRow gridRow)
		{
			bool result;
			try
			{
				RowsCollection parentCollection = gridRow.ParentCollection;
				int count = parentCollection.Count;
				bool allFieldsMatch = false;
				BAND band = (BAND)gridRow.Band.Index;
				if (band != BAND.BAND_0)
				{
					for (int i = 0; i < count; i++)
					{
						// The row is compared by reference so that it is not matched against
						// itself.
						if (gridRow != parentCollection[i])
						{
							allFieldsMatch = true;
							foreach (string fieldName in this.m_mapDuplicateGridRowValidationFieldList[band])
							{
								if (gridRow.Cells[fieldName].Text != parentCollection[i].Cells[fieldName].Text)
								{
									allFieldsMatch = false;
									break;
								}
							}
							if (allFieldsMatch)
							{
								result = true;
								return result;
							}
						}
					}
					result = false;
				}
				else
				{
					// The count of more than one equals IsValidCompoundTableRow's count of at
					// least two, so both methods agree on band-0 duplicates.
					string compoundName = gridRow.Cells["CompoundName"].Text.ToLower();
					if (this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName) && this.m_mapCompNameVsGridRowIndexes[compoundName].Count > 1)
					{
						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
			return result;
		}
	}
}

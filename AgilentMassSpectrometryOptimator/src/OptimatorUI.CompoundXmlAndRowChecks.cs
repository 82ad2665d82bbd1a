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
		/// Flattens the given compound rows into one record per leaf of the grid tree: compound,
		/// then method, then precursor ion, then product ion. A compound with no children gives one
		/// compound-only record. Null or empty input, or an exception, returns "" and leaves
		/// dtTable as a new empty table.
		/// </summary>
		private string GenerateXmlStringForCoumpounds(List<UltraGridRow> listGridRows, out DataTable dtTable)
		{
			dtTable = new DataTable();
			string result;
			try
			{
				bool flag = listGridRows == null || listGridRows.Count <= 0;
				if (flag)
				{
					result = "";
				}
				else
				{
					DataSet dataSet = new DataSet();
					dataSet.ReadXmlSchema(this.m_optimizerCompoundSchemaPath);
					int count = listGridRows.Count;
					DataView defaultView = dataSet.Tables[0].DefaultView;
					DataRowView dataRowView = null;
					UltraGridRow ultraGridRow = null;
					for (int i = 0; i < count; i++)
					{
						// Only band-0 (compound) rows are expanded. Rows from deeper bands in the
						// list are skipped, so a child row passed alone produces nothing.
						bool flag2 = listGridRows[i].Band.Index == 0;
						if (flag2)
						{
							bool flag3 = listGridRows[i].HasChild();
							if (flag3)
							{
								foreach (UltraGridRow ultraGridRow2 in listGridRows[i].ChildBands[0].Rows)
								{
									// An "Unknown Method" child adds a compound-only record, and
									// its ion children are never read.
									bool flag4 = ultraGridRow2.Cells["MethodName"].Text == "Unknown Method";
									if (flag4)
									{
										dataRowView = defaultView.AddNew();
										ultraGridRow = listGridRows[i];
										CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
									}
									else
									{
										bool flag5 = ultraGridRow2.HasChild();
										if (flag5)
										{
											foreach (UltraGridRow ultraGridRow3 in ultraGridRow2.ChildBands[0].Rows)
											{
												bool flag6 = ultraGridRow3.HasChild();
												if (flag6)
												{
													// The Copy calls run in order compound, method,
													// precursor, product, each filling its own fields of
													// the same new record. For example, a compound with
													// one method, two precursors and three products
													// under each precursor gives six records.
													foreach (UltraGridRow ultraGridRow4 in ultraGridRow3.ChildBands[0].Rows)
													{
														dataRowView = defaultView.AddNew();
														ultraGridRow = listGridRows[i];
														CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = ultraGridRow2;
														CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = ultraGridRow3;
														CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
														ultraGridRow = ultraGridRow4;
														CopyProductIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													}
												}
												else
												{
													dataRowView = defaultView.AddNew();
													ultraGridRow = listGridRows[i];
													CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = ultraGridRow2;
													CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = ultraGridRow3;
													CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												}
											}
										}
										else
										{
											dataRowView = defaultView.AddNew();
											ultraGridRow = listGridRows[i];
											CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
											ultraGridRow = ultraGridRow2;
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
					// Adding and at once deleting a blank row ends any pending AddNew edit, so the
					// last real row is committed to the table before the row count is checked and
					// the XML is written. The row left by this pair does not appear in the output.
					dataRowView = defaultView.AddNew();
					dataRowView.Delete();
					bool flag7 = dataSet.Tables[0].Rows.Count <= 0;
					if (flag7)
					{
						result = "";
					}
					else
					{
						StringWriter stringWriter = new StringWriter();
						defaultView.Table.WriteXml(stringWriter);
						string result2 = stringWriter.ToString();
						dtTable = defaultView.Table;
						result = result2;
					}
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
		/// Same flattening as GenerateXmlStringForCoumpounds, but it walks the whole compound grid
		/// and keeps only rows whose RowSelector cell reads as true.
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
					// The check compares text with true.ToString(), so only a value whose text is
					// "True" selects the row. A null Value throws here, and the catch then returns
					// "".
					bool flag = !(this.ultraGrid.Rows[i].Cells["RowSelector"].Value.ToString() != true.ToString());
					if (flag)
					{
						bool flag2 = this.ultraGrid.Rows[i].HasChild();
						if (flag2)
						{
							foreach (UltraGridRow ultraGridRow2 in this.ultraGrid.Rows[i].ChildBands[0].Rows)
							{
								bool flag3 = ultraGridRow2.Cells["MethodName"].Text == "Unknown Method";
								if (flag3)
								{
									dataRowView = defaultView.AddNew();
									ultraGridRow = this.ultraGrid.Rows[i];
									CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
								}
								else
								{
									bool flag4 = ultraGridRow2.HasChild();
									if (flag4)
									{
										foreach (UltraGridRow ultraGridRow3 in ultraGridRow2.ChildBands[0].Rows)
										{
											bool flag5 = ultraGridRow3.HasChild();
											if (flag5)
											{
												foreach (UltraGridRow ultraGridRow4 in ultraGridRow3.ChildBands[0].Rows)
												{
													dataRowView = defaultView.AddNew();
													ultraGridRow = this.ultraGrid.Rows[i];
													CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = ultraGridRow2;
													CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = ultraGridRow3;
													CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
													ultraGridRow = ultraGridRow4;
													CopyProductIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												}
											}
											else
											{
												dataRowView = defaultView.AddNew();
												ultraGridRow = this.ultraGrid.Rows[i];
												CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												ultraGridRow = ultraGridRow2;
												CopyMethodInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
												ultraGridRow = ultraGridRow3;
												CopyPrecursorIonInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
											}
										}
									}
									else
									{
										dataRowView = defaultView.AddNew();
										ultraGridRow = this.ultraGrid.Rows[i];
										CopyCompoundInfoToOptCompoundRecord(ref dataRowView, ref ultraGridRow);
										ultraGridRow = ultraGridRow2;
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
				bool flag6 = dataSet.Tables[0].Rows.Count <= 0;
				if (flag6)
				{
					result = "";
				}
				else
				{
					StringWriter stringWriter = new StringWriter();
					defaultView.Table.WriteXml(stringWriter);
					string result2 = stringWriter.ToString();
					dtTable = defaultView.Table;
					result = result2;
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
		/// Builds XML of the method grid rows: all of them, or only the selected ones when
		/// bOnlySelectedRows is set. "Unknown Method" rows are left out. Unlike the compound
		/// export, an empty result still writes the schema's table XML instead of returning "".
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
					bool flag = !bOnlySelectedRows || this.ultraGridMultipleMethod.Rows[i].Selected;
					if (flag)
					{
						bool flag2 = this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text != "Unknown Method";
						if (flag2)
						{
							dataRowView = defaultView.AddNew();
							dataRowView["ProjectMethodID"] = this.ultraGridMultipleMethod.Rows[i].Cells["ProjectMethodID"].Text;
							dataRowView["MethodName"] = this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text;
							dataRowView["Polarity"] = this.ultraGridMultipleMethod.Rows[i].Cells["Polarity"].Text;
							dataRowView["IonSource"] = this.ultraGridMultipleMethod.Rows[i].Cells["IonSource"].Text;
							dataRowView["IonMode"] = this.ultraGridMultipleMethod.Rows[i].Cells["IonMode"].Text;
						}
					}
				}
				// Ends the pending AddNew so the last method row is committed before WriteXml.
				dataRowView = defaultView.AddNew();
				dataRowView.Delete();
				StringWriter stringWriter = new StringWriter();
				dataSet.Tables[0].WriteXml(stringWriter);
				string result2 = stringWriter.ToString();
				result = result2;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Reloads the method grid from the project's comma-separated MethodList, orders the rows
		/// to match that list, sizes the columns and then revalidates. Any exception is swallowed,
		/// which can leave the grid partly set up.
		/// </summary>
		private void ResetMultipleMethodTable()
		{
			try
			{
				string value = this.m_projectInfo.GetValue("MethodList").ToString();
				List<string> list = ExtractList(value, ',');
				string text = "";
				bool flag = list.Count > 0;
				if (flag)
				{
					char[] trimChars = new char[]
					{
						','
					};
					foreach (string text2 in list)
					{
						// Each ID is quoted and embedded single quotes are doubled for the IN
						// clause. For example, a,b'c gives ('a','b''c').
						text = text + "'" + (text2 ?? "").Replace("'", "''") + "',";
					}
					text = text.TrimEnd(trimChars);
					text = "(" + text + ")";
				}
				else
				{
					// An empty list still needs a valid IN clause, so it becomes ('') instead of
					// ().
					text = "('')";
				}
				this.m_filterClause.ClearFilter();
				this.m_filterClause.AddFilter("ProjectMethodID", OperatorType.IS_IN, text, ClauseCombinationOperator.AND);
				bool isDefaultProject = this.m_bIsDefaultProject;
				if (isDefaultProject)
				{
					// The default project loads with an empty project name.
					this.m_multipleMethodInfo.LoadMethodTable(this.m_filterClause, "");
				}
				else
				{
					this.m_multipleMethodInfo.LoadMethodTable(this.m_filterClause, this.m_projectName);
				}
				this.ultraGridMultipleMethod.DataSource = this.m_multipleMethodInfo.DataView;
				this.ultraGridMultipleMethod.UpdateMode = UpdateMode.OnUpdate;
				// The rows are captured first because Move reorders Rows while the loop below
				// runs.
				List<UltraGridRow> list2 = new List<UltraGridRow>();
				int count = this.ultraGridMultipleMethod.Rows.Count;
				for (int i = 0; i < count; i++)
				{
					list2.Add(this.ultraGridMultipleMethod.Rows[i]);
					bool flag2 = this.ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text == "Unknown Method";
					if (flag2)
					{
						this.ultraGridMultipleMethod.Rows[i].Hidden = true;
					}
				}
				int index = -1;
				for (int j = 0; j < count; j++)
				{
					index = -1;
					// The target position is the ID's place in MethodList. A row whose ID is not
					// in the list gets -1, Move throws for it, and the exception is ignored, so
					// that row stays where it is.
					index = list.IndexOf(list2[j].Cells["ProjectMethodID"].Text);
					try
					{
						this.ultraGridMultipleMethod.Rows.Move(list2[j], index);
					}
					catch (Exception)
					{
					}
				}
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].PerformAutoResize();
				// The MethodName column is auto-sized but never made narrower than 35% of the grid
				// width. For example, an 800-pixel grid gives a minimum of 280.
				double num = (double)this.ultraGridMultipleMethod.Width * 0.35;
				bool flag3 = (double)this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Width < num;
				if (flag3)
				{
					this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["MethodName"].Width = (int)num;
				}
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Polarity"].Width = (int)((double)this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonSource"].Width = (int)((double)this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["IonMode"].Width = (int)((double)this.ultraGridMultipleMethod.Width * 0.1);
				this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns["Comments"].Width = (int)((double)this.ultraGridMultipleMethod.Width * 0.3);
				try
				{
					// Add throws once RowID already exists from an earlier reset, so that
					// exception is ignored.
					this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns.Add("RowID");
				}
				catch (Exception)
				{
				}
				ColumnsCollection columnsCollection = this.ultraGridMultipleMethod.DisplayLayout.Bands[0].Columns;
				columnsCollection["RowID"].Header.Caption = "RowID";
				// Every row gets a fresh RowID on each reset, so IDs from before the reload are
				// not kept.
				for (int k = this.ultraGridMultipleMethod.Rows.Count - 1; k >= 0; k--)
				{
					this.ultraGridMultipleMethod.Rows[k].Cells["RowID"].SetValue(this.GetNewRowID(GRIDTABLE.MULTIPLEMETHOD_TABLE), false);
				}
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
				this.ValidateMultipleMethodTableRows();
				bool flag4 = this.ultraGridMultipleMethod.Rows.Count > 0;
				if (flag4)
				{
					this.ultraGridMultipleMethod.DisplayLayout.RowScrollRegions[0].FirstRow = this.ultraGridMultipleMethod.Rows[0];
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Removes compound-grid method rows whose ProjectMethodID is in methodIDList, together
		/// with their precursor and product rows. Each loop runs from the end so deletions do not
		/// shift the indexes still to visit. Delete(false) deletes without asking the user.
		/// Compound rows are kept.
		/// </summary>
		private void DeleteMethodRowsFromCompoundTable(List<string> methodIDList)
		{
			try
			{
				for (int i = this.ultraGrid.Rows.Count - 1; i >= 0; i--)
				{
					UltraGridRow ultraGridRow = this.ultraGrid.Rows[i];
					bool flag = ultraGridRow.HasChild();
					if (flag)
					{
						int count = ultraGridRow.ChildBands[0].Rows.Count;
						for (int j = count - 1; j >= 0; j--)
						{
							UltraGridRow ultraGridRow2 = ultraGridRow.ChildBands[0].Rows[j];
							string item = ultraGridRow2.Cells["ProjectMethodID"].Text;
							bool flag2 = methodIDList.Contains(item);
							if (flag2)
							{
								bool flag3 = ultraGridRow2.HasChild();
								if (flag3)
								{
									int count2 = ultraGridRow2.ChildBands[0].Rows.Count;
									for (int k = count2 - 1; k >= 0; k--)
									{
										UltraGridRow ultraGridRow3 = ultraGridRow2.ChildBands[0].Rows[k];
										bool flag4 = ultraGridRow3.HasChild();
										if (flag4)
										{
											int count3 = ultraGridRow3.ChildBands[0].Rows.Count;
											for (int l = count3 - 1; l >= 0; l--)
											{
												ultraGridRow3.ChildBands[0].Rows[l].Delete(false);
											}
										}
										ultraGridRow3.Delete(false);
									}
								}
								ultraGridRow2.Delete(false);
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
		/// Rebuilds the map from lower-cased compound name to the grid row indexes that use it. A
		/// name with two or more indexes marks duplicates, and names are compared without regard to
		/// case.
		/// </summary>
		private void ResetDictCompNameVsGridRowIndexes()
		{
			try
			{
				this.m_mapCompNameVsGridRowIndexes.Clear();
				int count = this.ultraGrid.Rows.Count;
				string text = "";
				for (int i = count - 1; i >= 0; i--)
				{
					// The key is the lower-cased name, so "ABC" and "abc" share one entry.
					text = this.ultraGrid.Rows[i].Cells["CompoundName"].Text.ToLower();
					bool flag = !this.m_mapCompNameVsGridRowIndexes.ContainsKey(text);
					if (flag)
					{
						List<int> list = new List<int>();
						list.Add(i);
						this.m_mapCompNameVsGridRowIndexes.Add(text, list);
					}
					else
					{
						bool flag2 = !this.m_mapCompNameVsGridRowIndexes[text].Contains(i);
						if (flag2)
						{
							this.m_mapCompNameVsGridRowIndexes[text].Add(i);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Moves one row index from the old name's entry to the new name's entry after an edit. A
		/// null new name does nothing, and a null old name is treated as "". An old entry whose
		/// list becomes empty is kept in the map.
		/// </summary>
		private void ResetDictCompNameVsGridRowIndexes(string newCompName, string oldCompName, int gridRowIndex)
		{
			try
			{
				bool flag = newCompName == null;
				if (!flag)
				{
					bool flag2 = string.IsNullOrEmpty(oldCompName);
					if (flag2)
					{
						oldCompName = "";
					}
					newCompName = newCompName.ToLower();
					oldCompName = oldCompName.ToLower();
					bool flag3 = oldCompName != newCompName && this.m_mapCompNameVsGridRowIndexes.ContainsKey(oldCompName) && this.m_mapCompNameVsGridRowIndexes[oldCompName].Contains(gridRowIndex);
					if (flag3)
					{
						this.m_mapCompNameVsGridRowIndexes[oldCompName].Remove(gridRowIndex);
					}
					bool flag4 = !this.m_mapCompNameVsGridRowIndexes.ContainsKey(newCompName);
					if (flag4)
					{
						List<int> list = new List<int>();
						list.Add(gridRowIndex);
						this.m_mapCompNameVsGridRowIndexes.Add(newCompName, list);
					}
					else
					{
						bool flag5 = !this.m_mapCompNameVsGridRowIndexes[newCompName].Contains(gridRowIndex);
						if (flag5)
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
		/// A compound row is valid only if its name is unique, ignoring case, and its validation
		/// bits in Tag are 0. Other bands are handed to ValidateCompoundTableRow. Any exception
		/// returns false.
		/// </summary>
		private bool IsValidCompoundTableRow(ref UltraGridRow gridRow, BAND gridBand)
		{
			bool result;
			try
			{
				bool flag = gridBand == BAND.NONE || gridRow == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					BAND band = gridBand;
					if (band != BAND.BAND_0)
					{
						result = this.ValidateCompoundTableRow(ref gridRow, gridBand);
					}
					else
					{
						string text = gridRow.Cells["CompoundName"].Text.ToLower();
						bool flag2 = this.m_mapCompNameVsGridRowIndexes.ContainsKey(text) && this.m_mapCompNameVsGridRowIndexes[text].Count >= 2;
						if (flag2)
						{
							result = false;
						}
						else
						{
							bool flag3 = gridRow.Tag == null;
							if (flag3)
							{
								// An unset Tag is filled by running compound validation with mask
								// 255 before it is read as a long.
								this.ValidateCompoundGridRow(ref gridRow, 255L);
							}
							bool flag4 = (long)gridRow.Tag == 0L;
							if (flag4)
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
		/// Runs the validator for the row's band and colours the row. For band 0, record_VALIDATION
		/// stays VALID_RECORD, so this returns true whatever ValidateCompoundGridRow found. The
		/// result there lives only in the row Tag that it sets.
		/// </summary>
		private bool ValidateCompoundTableRow(ref UltraGridRow gridRow, BAND gridBand)
		{
			bool result;
			try
			{
				bool flag = gridBand == BAND.NONE || gridRow == null;
				if (flag)
				{
					result = false;
				}
				else
				{
					ArrayList arrayList = new ArrayList();
					string text = gridRow.Cells["RowID"].Text;
					Globals.RECORD_VALIDATION record_VALIDATION = Globals.RECORD_VALIDATION.VALID_RECORD;
					BAND band = gridBand;
					switch (band)
					{
					case BAND.BAND_0:
						this.ValidateCompoundGridRow(ref gridRow, 255L);
						break;
					case BAND.BAND_1:
						record_VALIDATION = this.ValidateMethodGridRow(ref gridRow, ref arrayList);
						ChangeGridRowColor(record_VALIDATION, arrayList, ref gridRow);
						break;
					case BAND.BAND_2:
						record_VALIDATION = this.ValidatePrecursorIonGridRow(ref gridRow, ref arrayList);
						ChangeGridRowColor(record_VALIDATION, arrayList, ref gridRow);
						break;
					case BAND.BAND_3:
						record_VALIDATION = this.ValidateProductIonGridRow(ref gridRow, ref arrayList);
						ChangeGridRowColor(record_VALIDATION, arrayList, ref gridRow);
						break;
					}
					bool flag2 = record_VALIDATION == Globals.RECORD_VALIDATION.VALID_RECORD;
					if (flag2)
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
		/// Band 0 checks for duplicates by case-insensitive name through the index map. Other bands
		/// count a row as a duplicate when a sibling under the same parent matches it on every
		/// field listed for that band.
		/// </summary>
		private bool IsDuplicateGridRow(ref UltraGridRow gridRow)
		{
			bool result;
			try
			{
				RowsCollection parentCollection = gridRow.ParentCollection;
				int count = parentCollection.Count;
				bool flag = false;
				BAND band = (BAND)gridRow.Band.Index;
				BAND band2 = band;
				if (band2 != BAND.BAND_0)
				{
					for (int i = 0; i < count; i++)
					{
						bool flag2 = gridRow != parentCollection[i];
						if (flag2)
						{
							flag = true;
							// With an empty field list for the band, every other sibling counts as
							// a match, so any row that has a sibling is reported as a duplicate.
							foreach (string current in this.m_mapDuplicateGridRowValidationFieldList[band])
							{
								bool flag3 = gridRow.Cells[current].Text != ((UltraGridRow)parentCollection[i]).Cells[current].Text;
								if (flag3)
								{
									flag = false;
									break;
								}
							}
							bool flag4 = flag;
							if (flag4)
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
					string text = gridRow.Cells["CompoundName"].Text.ToLower();
					bool flag5 = this.m_mapCompNameVsGridRowIndexes.ContainsKey(text) && this.m_mapCompNameVsGridRowIndexes[text].Count > 1;
					if (flag5)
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
				// Unlike the validators, this rethrows, so a missing band entry or cell reaches
				// the caller.
				throw;
			}
			return result;
		}
	}
}

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
	#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Xml;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
	#endregion

	/// <summary>
	/// PeptideInfoDialog class
	/// </summary>
	public class PeptideInfoDialog : Form
	{

		#region Constants and Variables
		/// <summary>
		/// PeptideInfoDialog for fragment ion predictor.
		/// </summary>
		private const string TITLEBARTEXT = "Peptide Fragment Ion Predictor";

		/// <summary>
		/// To decide the rounding decimal precision
		/// </summary>
		private const int DECIMALPRECISION = 4;

		///<summary>
		///CheckBox for the header.
		///</summary>
		private Shared.CheckBoxOnHeader m_checkBoxOnHeader = null;

		///<summary>
		///Holds the input data table.
		///</summary>
		private DataTable m_inputDataTable = null;

		/// <summary>
		/// Raise AfterCellupdate event
		/// </summary>
		private bool m_bRaiseEvent_ultraGridAfterCellUpdate = true;

		/// <summary>
		/// Holds the compunds data.
		/// </summary>
		private DataSet m_dataSet = new DataSet();

		///<summary>
		///Mapping of Context menu item name to its instance.
		///</summary>
		private Dictionary<string, System.Windows.Forms.ToolStripMenuItem> m_mapMenuItems = 
			new Dictionary<string, System.Windows.Forms.ToolStripMenuItem>();

		///<summary>
		/// This context menu is assigned to the grid.
		///</summary>
		private System.Windows.Forms.ContextMenuStrip m_contextmenuGrid = 
			new System.Windows.Forms.ContextMenuStrip();

		/// <summary>
		/// To hold the datatable column.
		/// </summary>
		private List<string> m_ColumnList = new List<string>();

		/// <summary>
		/// Map CompoundName vs grid row indexes to improvise performance.
		/// </summary>
		private Dictionary<string, List<int>> m_mapCompNameVsGridRowIndexes = 
			new Dictionary<string, List<int>>();
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PeptideInfoDialog"/> class.
		/// </summary>
		/// <param name="dataTablePeptideInfo">The data table that contains all the peptide inoformation.</param>
		public PeptideInfoDialog(DataTable dataTablePeptideInfo)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = TITLEBARTEXT;
			m_mapCompNameVsGridRowIndexes.Clear();

			try
			{
				// The caller's table is copied, so filtering, editing and the rebuild on Add never
				// touch the table that was passed in; SelectedRows also hands back a copy.
				m_inputDataTable = dataTablePeptideInfo.Copy();
				foreach (DataColumn column in m_inputDataTable.Columns)
				{
					m_ColumnList.Add(column.ColumnName);
				}

				DataTable tblCmpnd = new DataTable("Compound");
				tblCmpnd.Columns.Add("CompoundID");
				tblCmpnd.Columns.Add("CompoundName");
				tblCmpnd.Columns.Add("Formula");
				tblCmpnd.Columns.Add("NominalMass",typeof(decimal));

				DataTable tblMS = new DataTable("MSResult");
				tblMS.Columns.Add("CompoundID");
				tblMS.Columns.Add("PrecursorIon",typeof(decimal));
				tblMS.Columns.Add("PrecursorIonCharge",typeof(decimal));

				DataTable tblMSMS = new DataTable("MSMSResult");
				tblMSMS.Columns.Add("CompoundID");
				tblMSMS.Columns.Add("PrecursorIon", typeof(decimal));
				tblMSMS.Columns.Add("ProductIon", typeof(decimal));
				tblMSMS.Columns.Add("ProductIonCharge", typeof(decimal));
				tblMSMS.Columns.Add("ProductIonName");
				tblMSMS.Columns.Add("AANTerm");
				tblMSMS.Columns.Add("AACTerm");

				m_dataSet.Tables.Add(tblCmpnd);
				m_dataSet.Tables.Add(tblMS);
				m_dataSet.Tables.Add(tblMSMS);
				// Every precursor row must share a CompoundID with a compound row, and every
				// product row must match a precursor row on both CompoundID and PrecursorIon; the
				// grid builds its three bands from these two relations.
				m_dataSet.Relations.Add("Rel_COMP_MS",tblCmpnd.Columns["CompoundID"],tblMS.Columns["CompoundID"]);
				// The PrecursorIon key is the rounded decimal, so a product row must hold the same
				// rounded value as its precursor row or it will not appear under it.
				m_dataSet.Relations.Add("Rel_MS_MSMS", new DataColumn[] { tblMS.Columns["CompoundID"], 
					tblMS.Columns["PrecursorIon"] }, 
					new DataColumn[] { tblMSMS.Columns["CompoundID"], tblMSMS.Columns["PrecursorIon"] });
				CreateMenuItems();
				this.m_contextmenuGrid.Opening += new CancelEventHandler(this.contextmenuGrid_Opening);
				ultraGridPeptideInfo.ContextMenuStrip = m_contextmenuGrid;
				this.ultraGridPeptideInfo.DisplayLayout.MaxRowScrollRegions = 1;
				this.ultraGridPeptideInfo.DisplayLayout.MaxColScrollRegions = 1;

				// Both handlers are called once here so each filter text box starts enabled or
				// disabled to match its check box, before any rows exist to filter.
				ckShowProductIons_CheckedChanged(null, null);
				ckShowProdPercentagePrec_CheckedChanged(null, null);
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.PeptideInfoDialog(): " + ex.Message);
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Property to get the data table.
		/// </summary>
		public DataTable SelectedRows
		{
			get
			{
				// A copy is returned so the caller cannot change the table this dialog keeps.
				// Before Add succeeds this is the unfiltered input; after Add it holds only the
				// ticked, visible product ions.
				return (this.m_inputDataTable.Copy());
			}
		}

		#endregion

		#region Grid & datatable related functions
		/// <summary>
		/// Method to distribute the total data rows passed to this dialog into three hierarchy of data tables.
		/// </summary>
		/// <param name="dtViewPeptideInfo">The datatable view where the data should be inserted.</param>
		private void AddPeptideInfo(DataView dtViewPeptideInfo)
		{
			// Splits the flat input rows into the Compound, MSResult and MSMSResult tables.
			// Compounds match by name without regard to case, and precursor ions match within
			// Globals.ION_DIFFERENCE after rounding to DECIMALPRECISION places.
			int count = 0;

			try
			{
				List<string> arrDatarecordColumn = new List<string>();
				count = dtViewPeptideInfo.Count;

				foreach (DataColumn column in dtViewPeptideInfo.Table.Columns)
				{
					arrDatarecordColumn.Add(column.ColumnName);
				}

				DataView dtViewCompoundInfo = m_dataSet.Tables[0].DefaultView;
				DataView dtViewMSInfo = m_dataSet.Tables[1].DefaultView;
				DataView dtViewMSMSInfo = m_dataSet.Tables[2].DefaultView;

				bool bExists = false, bSubExists = false;

				DataRowView dataRow = null, dataRowFromTable1 = null, dataRowFromTable2 = null;
				DataRowView dataRowFromTable3 = null, row = null;
				decimal precursorIon = -1;
				decimal tryPrecursorIon = -1;
				decimal productIon = -1;
				decimal tryProductIon = -1;
				string compoundID = "";
				string sCompName = "";
				List<string> arrAddedCompounds = new List<string>();

				// Rows with a null CompoundName are skipped entirely, as are rows with an empty
				// PrecursorIon; a row with an empty ProductIon adds only its compound and
				// precursor.
				count = dtViewPeptideInfo.Count;

				for (int i = 0; i < count; i++)
				{
					dataRow = null;
					dataRowFromTable1 = null;
					dataRowFromTable2 = null;
					dataRowFromTable3 = null;
					precursorIon = -1;
					compoundID = "";
					dataRow = dtViewPeptideInfo[i];

					//Step 0
					//to see whether the compound already exits or not.
					if (dataRow["CompoundName"] != DBNull.Value)
					{
						sCompName = dataRow["CompoundName"].ToString();
						bExists = false;
						// The search runs from the newest row back, so the match found is the most
						// recently added compound with this name.
						for (int intTable0 = dtViewCompoundInfo.Count - 1; intTable0 >= 0; intTable0--)
						{
							if (dtViewCompoundInfo[intTable0]["CompoundName"].ToString().ToLower() == sCompName.ToLower())
							{
								dataRowFromTable1 = dtViewCompoundInfo[intTable0];
								bExists = true;
								compoundID = dataRowFromTable1["CompoundID"].ToString();
								break;
							}
						}

						//if compound exits look for precursor
						if (bExists && !arrAddedCompounds.Contains(sCompName))
						{
							arrAddedCompounds.Add(sCompName);
							CopyCompoundInfo(ref dataRow, ref dataRowFromTable1, ref arrDatarecordColumn);
							compoundID = dataRowFromTable1["CompoundID"].ToString();
						}

						//if the compound does not exists create one.
						if (!bExists)
						{
							arrAddedCompounds.Add(sCompName);
							dataRowFromTable1 = dtViewCompoundInfo.AddNew();
							compoundID = System.Guid.NewGuid().ToString();
							dataRowFromTable1["CompoundID"] = compoundID;
							CopyCompoundInfo(ref dataRow, ref dataRowFromTable1, ref arrDatarecordColumn);
						}

						//to end the edit mode in y
						dataRowFromTable2 = dtViewCompoundInfo.AddNew();
						dataRowFromTable2.Delete();

						//----------------------------------------------------------------
						//Step 1 :Take  the precursor ion and try to get its value.
						if (dataRow["PrecursorIon"].ToString() != string.Empty)
						{
							precursorIon = -1;
							// A value that does not parse leaves precursorIon at 0 rather than -1,
							// because TryParse writes zero on failure.
							decimal.TryParse(dataRow["PrecursorIon"].ToString(), out precursorIon);
							// Rounding to four places away from zero turns 500.12345 into
							// 500.1235, so input values that differ only beyond the fourth place
							// become one precursor.
							precursorIon = Math.Round(precursorIon, DECIMALPRECISION, MidpointRounding.AwayFromZero);

							bSubExists = false;
							// FindRows needs the view sorted on the search key; without setting
							// Sort it throws.
							dtViewMSInfo.Sort = "CompoundID";
							DataRowView[] rows = dtViewMSInfo.FindRows(compoundID);
							{
								//Now See whether the record with the same precursor ion already exists with the individual records.
								for (int j = rows.Length - 1; j >= 0; j--)
								{
									tryPrecursorIon = 0;
									decimal.TryParse(rows[j]["PrecursorIon"].ToString(), out tryPrecursorIon);
									tryPrecursorIon = Math.Round(tryPrecursorIon, DECIMALPRECISION, MidpointRounding.AwayFromZero);

									// Values within Globals.ION_DIFFERENCE count as the same
									// precursor, and this input row's charge is copied onto the
									// existing row.
									if (Math.Abs(tryPrecursorIon - precursorIon) < Globals.ION_DIFFERENCE)
									{
										dataRowFromTable2 = rows[j];
										CopyPrecursorIonInfo(ref dataRow, ref dataRowFromTable2,ref arrDatarecordColumn);
										bSubExists = true;
										break;
									}
								}
							}

							//if the precursor ion does not exists create one.
							if (!bSubExists)
							{
								dataRowFromTable2 = dtViewMSInfo.AddNew();

								//Fill the keys.
								dataRowFromTable2["CompoundID"] = compoundID;
								dataRowFromTable2["PrecursorIon"] = precursorIon;
								CopyPrecursorIonInfo(ref dataRow, ref dataRowFromTable2, ref arrDatarecordColumn);
							}

							//to end the edit mode in y
							dataRowFromTable3 = dtViewMSInfo.AddNew();
							dataRowFromTable3.Delete();

							//----------------------------------------------------------------
							//Step 2 :Take the product ion and try to get its value
							if (dataRow["ProductIon"].ToString() != string.Empty)
							{
								tryProductIon = 0;
								decimal.TryParse(dataRow["ProductIon"].ToString(), out tryProductIon);
								tryProductIon = Math.Round(tryProductIon, DECIMALPRECISION, MidpointRounding.AwayFromZero);

								dtViewMSMSInfo.Sort = "CompoundID";
								DataRowView[] productIonRows = dtViewMSMSInfo.FindRows(compoundID);
								bSubExists = false;
								{
									for (int j = productIonRows.Length - 1; j >= 0; j--)
									{
										tryPrecursorIon = 0;
										decimal.TryParse(productIonRows[j]["PrecursorIon"].ToString(), out tryPrecursorIon);
										tryPrecursorIon = Math.Round(tryPrecursorIon, DECIMALPRECISION, MidpointRounding.AwayFromZero);

										productIon = 0;
										decimal.TryParse(productIonRows[j]["ProductIon"].ToString(), out productIon);
										productIon = Math.Round(productIon, DECIMALPRECISION, MidpointRounding.AwayFromZero);

										if ((Math.Abs(tryPrecursorIon - precursorIon) < Globals.ION_DIFFERENCE)
											&& (Math.Abs(productIon - tryProductIon) < Globals.ION_DIFFERENCE))
										{
											dataRowFromTable3 = productIonRows[j];
											CopyProductIonInfo(ref dataRow, ref dataRowFromTable3, ref arrDatarecordColumn);
											bSubExists = true;
											break;
										}
									}

									// The new row always gets the rounded precursor key so the
									// Rel_MS_MSMS relation links it to the precursor row chosen
									// above.
									if (!bSubExists)
									{
										dataRowFromTable3 = dtViewMSMSInfo.AddNew();

										//Fill the keys.
										dataRowFromTable3["CompoundID"] = compoundID;
										dataRowFromTable3["PrecursorIon"] = precursorIon;
										dataRowFromTable3["ProductIon"] = tryProductIon;
										CopyProductIonInfo(ref dataRow, ref dataRowFromTable3, ref arrDatarecordColumn);
									}

									//to end the edit mode in y
									row = dtViewMSMSInfo.AddNew();
									row.Delete();
								}
							}
						}
					}
				}

				//'To counter the bug in .net
				dataRowFromTable3 = dtViewMSMSInfo.AddNew();
				dataRowFromTable3.Delete();

				dataRowFromTable2 = dtViewMSInfo.AddNew();
				dataRowFromTable2.Delete();

				dataRowFromTable1 = dtViewCompoundInfo.AddNew();
				dataRowFromTable1.Delete();
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.AddPeptideInfo(): " + ex.Message);
			}
		}

		/// <summary>
		/// Method to copy the compound table information from datarow to datarow.
		/// </summary>
		/// <param name="dataRowFrom">The source row from which the value has to be copied.</param>
		/// <param name="dataRowTo">The target row to which the value has to be copied.</param>
		/// <param name="columnList">The columns to be copied.</param>
		private static void CopyCompoundInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, 
			ref List<string> columnList)
		{
			try
			{
				if (columnList.Contains("CompoundName")) 
				{
					dataRowTo["CompoundName"] = dataRowFrom["CompoundName"];
				}

				if (columnList.Contains("NominalMass"))	
				{
					// An empty value is copied as it is; otherwise it is rounded to four places,
					// so 1234.56789 is stored as 1234.5679.
					if(dataRowFrom["NominalMass"].ToString()==string.Empty)
					{
						dataRowTo["NominalMass"] = dataRowFrom["NominalMass"];
					}
					else
						{
							// Convert.ToDecimal throws on text that is not a number; the catch
							// below then leaves the remaining columns, such as Formula, uncopied.
							dataRowTo["NominalMass"]=Math.Round(Convert.ToDecimal(dataRowFrom["NominalMass"].ToString()), DECIMALPRECISION, MidpointRounding.AwayFromZero);
						}
				}
				if (columnList.Contains("Formula")) 
				{
					dataRowTo["Formula"] = dataRowFrom["Formula"];
				}
		}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.CopyCompoundInfo(): " + ex.Message);
			}
		}

		/// <summary>
		/// Method to copy the preobjectr ion info
		/// </summary>
		/// <param name="dataRowFrom">The source row from which the value has to be copied.</param>
		/// <param name="dataRowTo">The target row to which the value has to be copied.</param>
		/// <param name="columnList">The columns to be copied.</param>
		private static void CopyPrecursorIonInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, 
			ref List<string> columnList)
		{
			try
			{

				if (columnList.Contains("PrecursorIon")) 
				{
					// An empty precursor value is copied as it is; otherwise it is rounded to
					// DECIMALPRECISION places like the key set by the caller.
					if (dataRowFrom["PrecursorIon"].ToString() == string.Empty)
					{
						dataRowTo["PrecursorIon"] = dataRowFrom["PrecursorIon"];
					}
					else
					{
						dataRowTo["PrecursorIon"] = Math.Round(Convert.ToDecimal(dataRowFrom["PrecursorIon"].ToString()), DECIMALPRECISION, MidpointRounding.AwayFromZero);
					}

				}
				if (columnList.Contains("PrecursorIonCharge")) 
				{
					dataRowTo["PrecursorIonCharge"] = dataRowFrom["PrecursorIonCharge"];
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.CopyPrecursorIonInfo(): " + ex.Message);
			}
		}

		/// <summary>
		/// Method to copy the product ion info
		/// </summary>
		/// <param name="dataRowFrom">The source row from which the value has to be copied.</param>
		/// <param name="dataRowTo">The target row to which the value has to be copied.</param>
		/// <param name="columnList">The columns to be copied.</param>
		private static void CopyProductIonInfo(ref DataRowView dataRowFrom, ref DataRowView dataRowTo, ref List<string> columnList)
		{
			try
			{
				if (columnList.Contains("ProductIon")) 
				{
					if (dataRowFrom["ProductIon"].ToString() == string.Empty)
					{
						dataRowTo["ProductIon"] = dataRowFrom["ProductIon"];
					}
					else
					{
						decimal productIonValue = 0;
						// Text that does not parse becomes 0 here instead of throwing, unlike the
						// compound and precursor copies.
						decimal.TryParse(dataRowFrom["ProductIon"].ToString(), out productIonValue);
						productIonValue = Math.Round(productIonValue, DECIMALPRECISION, MidpointRounding.AwayFromZero);
						// Negative product ions are clamped to zero, so -3.2 is stored as 0.
						if (productIonValue < 0)
						{
							productIonValue = 0;
						}
						dataRowTo["ProductIon"] = productIonValue;
					}

				}
				if (columnList.Contains("ProductIonCharge")) 
				{
					dataRowTo["ProductIonCharge"] = dataRowFrom["ProductIonCharge"];
				}
				if (columnList.Contains("ProductIonName")) 
				{
					dataRowTo["ProductIonName"] = dataRowFrom["ProductIonName"];
				}
				if (columnList.Contains("AANTerm")) 
				{
					dataRowTo["AANTerm"] = dataRowFrom["AANTerm"];
				}
				if (columnList.Contains("AACTerm")) 
				{
					dataRowTo["AACTerm"] = dataRowFrom["AACTerm"];
				}

			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.CopyProductIonInfo(): " + ex.Message);
			}
		}
		#endregion

		#region Context Menu
		/// <summary>
		///Method to create the menu items  for the context menu assigned to the grid.
		/// </summary>
		private void CreateMenuItems()
		{
			try
			{
				// Read the XML held in the resources. The menu items are defined via an XML string so that we can easily display
				// different context menus for different parts of the grid.
				string xmlStringContextMenuLayout = Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ContextMenuItems;
				
				// Create an XMLDocument to hold the XML
				XmlDocument xmlContextMenuLayout = new XmlDocument();
				xmlContextMenuLayout.LoadXml(xmlStringContextMenuLayout);

				// This is the main node.
				XmlNode xmlMenu = xmlContextMenuLayout.SelectSingleNode("//MenuItems");

				// Cycle through all the menu nodes
				XmlNodeList nodeListXmlItems = xmlMenu.ChildNodes;
				this.m_mapMenuItems.Clear();

				string onclick = "";
				System.Reflection.MethodInfo methodInfo;
				System.Windows.Forms.ToolStripMenuItem menuItem;
				Type menuType;
				Delegate eventHandler;

				foreach (XmlNode nodeMenus in nodeListXmlItems) 
				{
					menuItem = new System.Windows.Forms.ToolStripMenuItem();
					menuType = menuItem.GetType();

					//Set the text and the name on the newly created menu items.
					menuItem.Text = nodeMenus.Attributes["Text"].Value;
					menuItem.Name = nodeMenus.Attributes["Name"].Value;

					// Dictionary.Add throws on a repeated Name, and the outer catch then stops
					// building all later menu items.
					this.m_mapMenuItems.Add(nodeMenus.Attributes["Name"].Value, menuItem);
					
					// If child node exists create child menu items.
					if (nodeMenus.HasChildNodes)
					{
						menuItem.DropDownItems.AddRange(CreateChildMenuItmes(nodeMenus).ToArray());
					}
				
					try
					{
						// Top-level items with no OnClick attribute fall back to menuItem_Click;
						// child items without one get no handler.
						if (nodeMenus.Attributes["OnClick"] == null || string.IsNullOrEmpty(nodeMenus.Attributes["OnClick"].Value))
						{
							onclick = "menuItem_Click";
						}
						else
						{
							onclick = nodeMenus.Attributes["OnClick"].Value;
						}

						//Check whether the method is present in this class
						methodInfo = null;
						// The lookup ignores case, but CreateDelegate below is case-sensitive, so
						// an OnClick value whose case differs from the method throws and the inner
						// catch leaves the item without a handler.
						methodInfo = (this.GetType()).GetMethod(onclick, 
							System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
						if (methodInfo != null)
						{
							foreach (System.Reflection.EventInfo eventObject in menuType.GetEvents())
							{
								if (eventObject.Name == "Click")
								{
									eventHandler = Delegate.CreateDelegate(eventObject.EventHandlerType, this, onclick);
									eventObject.AddEventHandler(menuItem, eventHandler);
								}
							}
						}
					}
					catch (Exception)
					{

					}
				}

			}
			catch (Exception) 
			{
			
			}
	
		}

		/// <summary>
		/// Create child menu items
		/// </summary>
		/// <param name="xmlNode"></param>
		/// <returns>Returns a list itemms</returns>
		private List<System.Windows.Forms.ToolStripMenuItem> CreateChildMenuItmes(XmlNode xmlNode) 
		{
			List<System.Windows.Forms.ToolStripMenuItem> list = 
				new List<System.Windows.Forms.ToolStripMenuItem>();
			string onclick = "";
			System.Reflection.MethodInfo methodInfo;
			System.Windows.Forms.ToolStripMenuItem menuItem;
			Type menuType;
			Delegate eventHandler;
			foreach (XmlNode nodeMenus in xmlNode.ChildNodes)
			{
				menuItem = new System.Windows.Forms.ToolStripMenuItem();
				menuType = menuItem.GetType();
				menuItem.Text = nodeMenus.Attributes["Text"].Value;
				menuItem.Name = nodeMenus.Attributes["Name"].Value;

				m_mapMenuItems.Add(nodeMenus.Attributes["Name"].Value, menuItem);
				if (nodeMenus.HasChildNodes)
				{
					menuItem.DropDownItems.AddRange(CreateChildMenuItmes(nodeMenus).ToArray());
				}

				//This menu list holds all the menu items.
				list.Add(menuItem);

				try
				{

					// A child node with no OnClick attribute throws a null reference here; the
					// catch swallows it, so the item is still listed but gets no handler.
					onclick = nodeMenus.Attributes["OnClick"].Value;
					if (string.IsNullOrEmpty(onclick))
					{
						continue;
					}

					//Check whether the method is present in this class
					methodInfo = null;
					methodInfo = (this.GetType()).GetMethod(onclick, 
						System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
					if (methodInfo != null)
					{
						foreach (System.Reflection.EventInfo eventObject in menuType.GetEvents())
						{
							if (eventObject.Name == "Click")
							{
								eventHandler = Delegate.CreateDelegate(eventObject.EventHandlerType, this, onclick);
								eventObject.AddEventHandler(menuItem, eventHandler);
							}
						}
					}
				}
				catch (Exception  )
				{
				}
			}
			return list;
		}
		#endregion

		#region Grid row validation

		/// <summary>
		/// Reset the dictionary that holds comp name vs grid rows
		/// </summary>
		private void ResetDictCompNameVsGridRowIndexes()
		{
			try
			{
				string compoundName = "";
				this.m_mapCompNameVsGridRowIndexes.Clear();
				int countGridRow = this.ultraGridPeptideInfo.Rows.Count;

				// Keys are lower-cased names, so names differing only in case map to the same list
				// and count as duplicates.
				for (int i = countGridRow - 1; i >= 0; i--)
				{
					compoundName = this.ultraGridPeptideInfo.Rows[i].Cells["CompoundName"].Text.ToLower();

					if (!this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName))
					{
						//Add the grid index to the list.
						List<int> arrGridIndexes = new List<int>();
						arrGridIndexes.Add(i);
						m_mapCompNameVsGridRowIndexes.Add(compoundName, arrGridIndexes);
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
		/// Reset the dictionary that holds comp name vs grid rows
		/// </summary>
		/// <param name="oldCompName">The old name of the compound</param>
		/// <param name="newCompName">The new name of the compound</param>
		/// <param name="gridRowIndex">The grid row index</param>
		private void ResetDictCompNameVsGridRowIndexes(string newCompName, string oldCompName, int gridRowIndex)
		{
			try
			{
				// Moves one grid row from its old lower-cased name to its new one in the duplicate
				// map; a null new name leaves the map unchanged.
				if(newCompName==null)
					return;

				if(string.IsNullOrEmpty(oldCompName))
					oldCompName = "";

				newCompName = newCompName.ToLower();
				oldCompName = oldCompName.ToLower();
				
				if (oldCompName != newCompName)
				{
					// The old list may be left empty; ValidateCompoundGridRow treats a list of one
					// or zero entries as no duplicate.
					if(m_mapCompNameVsGridRowIndexes.ContainsKey(oldCompName) && m_mapCompNameVsGridRowIndexes[oldCompName].Contains(gridRowIndex))
					{
						this.m_mapCompNameVsGridRowIndexes[oldCompName].Remove(gridRowIndex);
					}
				}

				//Remap the newcustom name to the grid row index.
				if (!this.m_mapCompNameVsGridRowIndexes.ContainsKey(newCompName))
				{
					//Add the grid index to the list.
					List<int> arrGridIndexes = new List<int>();
					arrGridIndexes.Add(gridRowIndex);
					m_mapCompNameVsGridRowIndexes.Add(newCompName, arrGridIndexes);
				}
				else
				{
					if (!this.m_mapCompNameVsGridRowIndexes[newCompName].Contains(gridRowIndex))
					{
						this.m_mapCompNameVsGridRowIndexes[newCompName].Add(gridRowIndex);
					}
				}
			}
			catch (Exception)
			{

			}
		}
		
		/// <summary>
		/// Validate the gridrow in compound basis
		/// </summary>
		/// <param name="gridRow">The grid row for which the validation has to be done</param>
		/// <param name="fieldsTobeValidate">The fields to be validated</param>
		/// <returns>Returns bool indicating whether the row is valid or not</returns>
		private bool ValidateCompoundGridRow(ref UltraGridRow gridRow, long fieldsTobeValidate)
		{
			bool bValid = true;

			try
			{
				if(gridRow==null)
					return false;

				//Initial tag
				if((Globals.VALIDATION_COMPOUND_NAME == fieldsTobeValidate) && gridRow.Tag==null)
				{
					gridRow.Tag = (long)0;
				}

				string compName = gridRow.Cells[Globals.KEY_COMPOUNDNAME].Text;
				string compoundName = compName.ToLower();
				long lTag;
				
				//Validation for compound name.
				if (Globals.VALIDATION_COMPOUND_NAME == (fieldsTobeValidate & Globals.VALIDATION_COMPOUND_NAME))
				{
					if (CompoundInfo.ValidateCompoundName(compName)) //no error condition
					{
						if (gridRow.Tag != null)
						{
							lTag = (long)gridRow.Tag;
							// Clears only the compound-name bit and keeps any other error bits in
							// the mask.
							gridRow.Tag = lTag & (~Globals.VALIDATION_COMPOUND_NAME);
						}
						if (compName != compName.Trim())
						{
							// The event flag is turned off while trimming so that writing the
							// trimmed value does not run AfterCellUpdate and rework the duplicate
							// map.
							m_bRaiseEvent_ultraGridAfterCellUpdate = false;
							gridRow.Cells[Globals.KEY_COMPOUNDNAME].Value = compName.Trim();
							m_bRaiseEvent_ultraGridAfterCellUpdate = true;
						}

						// The map key is the lower-cased untrimmed name, so a name that differed
						// only by edge spaces is still looked up under its old key here.
						if (!this.m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName) ||
							this.m_mapCompNameVsGridRowIndexes[compoundName].Count <= 1)
						{
							gridRow.Cells[Globals.KEY_COMPOUNDNAME].Appearance.ResetBackColor();
						}
						bValid = bValid && true;
						// A name valid on its own still fails when two or more grid rows share it
						// regardless of case.
						if (m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName) &&
							m_mapCompNameVsGridRowIndexes[compoundName].Count > 1)
						{
							gridRow.Cells[Globals.KEY_COMPOUNDNAME].Appearance.BackColor = Globals.COLOR_ERROR;
							bValid = false;
						}
					}
					else //error conditions
					{
						//bookmark the error in this field
						if (gridRow.Tag == null)
						{
							gridRow.Tag = (long)Globals.VALIDATION_COMPOUND_NAME;
						}
						else
						{
							// Sets the compound-name bit and keeps the other bits already in the
							// mask.
							gridRow.Tag = Globals.VALIDATION_COMPOUND_NAME | (long)gridRow.Tag;
						}
						gridRow.Cells[Globals.KEY_COMPOUNDNAME].Appearance.BackColor = Globals.COLOR_ERROR;
						bValid = false;
					}
				}

			}
			catch (Exception)
			{
				return false;
			}

			return bValid;
		}
	
		/// <summary>
		/// Validate compund grid row
		/// </summary>
		/// <param name="compoundName">The cmpound name that needs to be validated</param>
		private void ValidateCompoundGridRow(string compoundName)
		{
			try
			{
				if (compoundName == null)
					return;

				compoundName = compoundName.ToLower();
				UltraGridRow indexGridRow = null;

				if (m_mapCompNameVsGridRowIndexes.ContainsKey(compoundName))
				{
					// A name now held by only one row is revalidated so its error colour clears;
					// when several rows share it, every row is marked as an error.
					if (m_mapCompNameVsGridRowIndexes[compoundName].Count == 1)
					{
						indexGridRow = this.ultraGridPeptideInfo.Rows[m_mapCompNameVsGridRowIndexes[compoundName][0]];
						ChangeGridCellColor(indexGridRow.Cells[Globals.KEY_COMPOUNDNAME], Color.White);
						ValidateCompoundGridRow(ref indexGridRow, Globals.VALIDATION_COMPOUND_NAME);
					}
					else if (m_mapCompNameVsGridRowIndexes[compoundName].Count > 1)
					{
						foreach (int index in m_mapCompNameVsGridRowIndexes[compoundName])
						{
							indexGridRow = this.ultraGridPeptideInfo.Rows[index];
							ChangeGridCellColor(indexGridRow.Cells[Globals.KEY_COMPOUNDNAME], Globals.COLOR_ERROR);
						}
					}

				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Method to set grid cell back color
		/// </summary>
		/// <param name="gridCell">The grid cell for which the back color needs to be set.</param>
		/// <param name="color">The color to set.</param>
		private static void ChangeGridCellColor(UltraGridCell gridCell, Color color)
		{
			if (gridCell == null)
				return;
			// White means reset to the default back colour rather than setting white, so the
			// appearance keeps inheriting from the grid.
			if (color == Color.White)
			{
				gridCell.Appearance.ResetBackColor();
			}
			else
			{
				gridCell.Appearance.BackColor = color;
			}

		}

		#endregion

		#region Helper methods
		/// <summary>
		/// Method to copy the complete data of a given compound band row into a given optimator compound.
		/// </summary>
		/// <param name="dataRow">The respective optimator compound row where the data needs to be copied.</param>
		/// <param name="compoundGridRow">The respective gridrow from where the data needs to be copied.</param>
		/// <param name="arrGridColumnImport">The grid columns that need to be imported.</param>
		public static void CopyCompoundInfoToOptCompoundRecord(ref DataRowView dataRow, 
			ref UltraGridRow compoundGridRow, ref List<string> arrGridColumnImport)
		{
			try
			{
				// Only band-0 rows, meaning compound rows, are copied; rows from other bands are
				// ignored.
				if (compoundGridRow.Band.Index != 0)
					return;

				// Empty cells are skipped, so those target columns keep their default instead of
				// becoming empty strings.
				if (arrGridColumnImport.Contains("CompoundID") && 
					!string.IsNullOrEmpty(compoundGridRow.Cells["CompoundID"].Text)) 
				{
					dataRow["CompoundID"] = compoundGridRow.Cells["CompoundID"].Text;
				}
				if (arrGridColumnImport.Contains("CompoundName") && 
					!string.IsNullOrEmpty(compoundGridRow.Cells["CompoundName"].Text)) 
				{
					dataRow["CompoundName"] = compoundGridRow.Cells["CompoundName"].Text;
				}
				if (arrGridColumnImport.Contains("Formula") && 
					!string.IsNullOrEmpty(compoundGridRow.Cells["Formula"].Text))	
				{
					dataRow["Formula"] = compoundGridRow.Cells["Formula"].Text;
				}
				if (arrGridColumnImport.Contains("NominalMass") &&
					!string.IsNullOrEmpty(compoundGridRow.Cells["NominalMass"].Text)) 
				{
					dataRow["NominalMass"] = compoundGridRow.Cells["NominalMass"].Text;
				}
			}
			catch (Exception)
			{
			
			}
		}

		/// <summary>
		/// Method to copy the complete data of a given precursor ion row into a given optimator compound.
		/// </summary>
		/// <param name="dataRow">The respective optimator compound row where the data needs to be copied.</param>
		/// <param name="precursorIonGridRow">The respective gridrow from where the data needs to be copied.</param>
		/// <param name="arrGridColumnImport">The grid columns that need to be imported.</param>
		public static void CopyPrecursorIonInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow precursorIonGridRow, 
			ref List<string> arrGridColumnImport)
		{
			try
			{
				// Only band-1 rows, meaning precursor rows, are copied.
				if (1 != precursorIonGridRow.Band.Index)
					return;

				if (arrGridColumnImport.Contains("PrecursorIon") &&
					!string.IsNullOrEmpty(precursorIonGridRow.Cells["PrecursorIon"].Text))
				{
					dataRow["PrecursorIon"] = precursorIonGridRow.Cells["PrecursorIon"].Text;
				}
				if (arrGridColumnImport.Contains("PrecursorIonCharge") &&
					!string.IsNullOrEmpty(precursorIonGridRow.Cells["PrecursorIonCharge"].Text))
				{
					dataRow["PrecursorIonCharge"] = precursorIonGridRow.Cells["PrecursorIonCharge"].Text;
				}
			}
			catch (Exception)
			{
			
			}
		}

		/// <summary>
		/// Method to copy the complete data of a given product ion row into a given optimator compound.
		/// </summary>
		/// <param name="dataRow">The respective optimator compound row where the data needs to be copied.</param>
		/// <param name="productIonGridRow">The respective gridrow from where the data needs to be copied.</param>
		/// <param name="arrGridColumnImport">The grid columns that need to be imported.</param>
		public static void CopyProductIonInfoToOptCompoundRecord(ref DataRowView dataRow, ref UltraGridRow productIonGridRow, 
			ref List<string> arrGridColumnImport)
		{
			try
			{
				// Only band-2 rows, meaning product ion rows, are copied.
				if (2 != productIonGridRow.Band.Index)
					return;

				if (arrGridColumnImport.Contains("ProductIon") &&
					!string.IsNullOrEmpty(productIonGridRow.Cells["ProductIon"].Text))
				{
					dataRow["ProductIon"] = productIonGridRow.Cells["ProductIon"].Text;
				}
				if (arrGridColumnImport.Contains("ProductIonCharge") &&
					!string.IsNullOrEmpty(productIonGridRow.Cells["ProductIonCharge"].Text))
				{
					dataRow["ProductIonCharge"] = productIonGridRow.Cells["ProductIonCharge"].Text;
				}
				if (arrGridColumnImport.Contains("ProductIonName") &&
					!string.IsNullOrEmpty(productIonGridRow.Cells["ProductIonName"].Text))
				{
					dataRow["ProductIonName"] = productIonGridRow.Cells["ProductIonName"].Text;
				}
				if (arrGridColumnImport.Contains("AACTerm") &&
					!string.IsNullOrEmpty(productIonGridRow.Cells["AACTerm"].Text))
				{
					dataRow["AACTerm"] = productIonGridRow.Cells["AACTerm"].Text;
				}
				if (arrGridColumnImport.Contains("AANTerm") &&
					!string.IsNullOrEmpty(productIonGridRow.Cells["AANTerm"].Text))
				{
					dataRow["AANTerm"] = productIonGridRow.Cells["AANTerm"].Text;
				}

			}
			catch (Exception)
			{
			
			}
		}

		/// <summary>
		/// Method to create a datatable holding all the selected compounds.
		/// </summary>
		/// <returns>Returns a data table that contains all the selected compounds.</returns>
		private DataTable GenerateTableSelectedCoumpounds()
		{
			// Clone copies the schema of the input table without its rows, so the result has the
			// same columns and captions.
			DataTable dataTable = this.m_inputDataTable.Clone();
			DataView dataView = dataTable.DefaultView;

			DataRowView dataRow = null;
			UltraGridRow gridRow = null;
			UltraGridRow compoundGridRow = null;

			try
			{
				int countCompoundRow = this.ultraGridPeptideInfo.Rows.Count;
				List<string> arrGridColumnImport = new List<string>();
				foreach (DataColumn column in dataTable.Columns)
				{
					arrGridColumnImport.Add(column.ColumnName);
				}

				// Builds one flat row for each product ion that is ticked and visible, combining
				// its compound, precursor and product cells; hidden rows are left out even if
				// ticked.
				for (int r = 0; r < countCompoundRow; r++)
				{
					compoundGridRow = this.ultraGridPeptideInfo.Rows[r];

					if(!compoundGridRow.HasChild())
						continue;

					foreach (UltraGridRow precursorIonGridRow in compoundGridRow.ChildBands[0].Rows)
					{
						if(!precursorIonGridRow.HasChild())
							continue;

						foreach (UltraGridRow productIonGridRow in precursorIonGridRow.ChildBands[0].Rows)
						{
							if (productIonGridRow.Cells["RowSelector"].Value.ToString() != true.ToString() ||
								productIonGridRow.Hidden)
							{
								continue;
							}

							//Add a new row in th target datatable.
							dataRow = dataView.AddNew();
							gridRow = compoundGridRow;

							//Copy the compound information in the grid row to the data row.
							CopyCompoundInfoToOptCompoundRecord(ref dataRow, ref gridRow, ref arrGridColumnImport);

							gridRow = precursorIonGridRow;
							
							//Copy the precursor ion information in the grid row to the data row.
							CopyPrecursorIonInfoToOptCompoundRecord(ref dataRow, ref gridRow, ref arrGridColumnImport);

							//Copy the product ion information in the grid row to the data row.
							gridRow = productIonGridRow;
							CopyProductIonInfoToOptCompoundRecord(ref dataRow, ref gridRow, ref arrGridColumnImport);
						}
					}

				}

				//Just to clear off the mess.
				dataRow = dataView.AddNew();
				dataRow.Delete();


				dataView.EndInit();
				dataView.Table.AcceptChanges();
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in OptimatorUI.GenerateXmlStringForSelectedCoumpounds(): " 
					+ ex.Message);
			}

			return dataView.Table;
		}
		#endregion

		#region Handlers
		/// <summary>
		/// event handler before loading the form.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void PeptideInfoDialog_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Changes are accepted before splitting so the input rows are seen as unchanged
				// rows.
				m_inputDataTable.AcceptChanges();
				AddPeptideInfo(m_inputDataTable.DefaultView);

				this.ultraGridPeptideInfo.DisplayLayout.Override.AllowMultiCellOperations = 
					AllowMultiCellOperation.Copy;
				// Binding the Compound view exposes both relations as child bands 1 and 2; binding
				// the flat input table would give a single band.
				this.ultraGridPeptideInfo.DataSource = m_dataSet.Tables[0].DefaultView; //if you give inputDataTable, you won't be able to pass more than one compounds
				this.ultraGridPeptideInfo.UseFlatMode = DefaultableBoolean.True;
				this.ultraGridPeptideInfo.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;

				//Load the checkboxes.
				this.m_checkBoxOnHeader = new Agilent.MassSpectrometry.Optimator.Shared.CheckBoxOnHeader();
				//To insert the seletor column for all the band accept band 0
				for (int i = ultraGridPeptideInfo.DisplayLayout.Bands.Count - 1; i > 0; i--)
				{
					//First adding the "SelectorColumn" to column collection
					UltraGridColumn selectorColumn = ultraGridPeptideInfo.DisplayLayout.Bands[i].Columns.Insert(0, Globals.KEY_ROWSELECTOR);
					selectorColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
					selectorColumn.DataType = typeof(bool);
					// The default is the text "False", matching the true.ToString() and
					// false.ToString() comparisons used elsewhere.
					selectorColumn.DefaultCellValue = false.ToString();
					selectorColumn.Header.Caption = "";
					selectorColumn.CellClickAction = CellClickAction.Edit;

					//Now set the check box to the header.
					if (i > 1)
						this.m_checkBoxOnHeader.AddCheckBoxToHeader(selectorColumn.Header, CheckState.Unchecked);
				}

				//Hide the keys
				//1.Compound id..all band
				this.ultraGridPeptideInfo.DisplayLayout.Bands[Globals.KEY_COMPOUNDID_BAND0].Columns[Globals.KEY_COMPOUNDID].Hidden = true;
				this.ultraGridPeptideInfo.DisplayLayout.Bands[Globals.KEY_COMPOUNDID_BAND1].Columns[Globals.KEY_COMPOUNDID].Hidden = true;
				this.ultraGridPeptideInfo.DisplayLayout.Bands[Globals.KEY_COMPOUNDID_BAND2].Columns[Globals.KEY_COMPOUNDID].Hidden = true;

				//2.Precursor ion in  band two.
				this.ultraGridPeptideInfo.DisplayLayout.Bands[Globals.KEY_PRECURSORION_BAND2].Columns["PrecursorIon"].Hidden = true;

				List<UltraGridColumn> listColumns = Shared.SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGridPeptideInfo);
				for (int col = listColumns.Count - 1; col >= 0; col--)
				{
					if (listColumns[col].DataType != typeof(string))
					{
						listColumns[col].CellAppearance.TextHAlign = HAlign.Right;
					}
				}
				
				//adding the check box to the ultragrid
				this.ultraGridPeptideInfo.CreationFilter = m_checkBoxOnHeader;

				List<UltraGridColumn> arrGridColumns = Shared.SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGridPeptideInfo);
				for (int col = arrGridColumns.Count - 1; col >= 0; col--)
				{
					if (this.m_inputDataTable.Columns.Contains(arrGridColumns[col].Key))
					{
						arrGridColumns[col].Header.Caption = this.m_inputDataTable.Columns[arrGridColumns[col].Key].Caption;
					}

				}

				this.ultraGridPeptideInfo.DisplayLayout.Bands[0].Columns["CompoundName"].Header.Caption 
					= Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.HDR_SEQUENCENAME;
				this.ultraGridPeptideInfo.DisplayLayout.Bands[0].Columns["Formula"].Header.Caption
						= Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.HDR_SEQUENCE;
				// Compound rows are sorted by name ascending, so grid row indexes differ from
				// Compound table order; the duplicate map is rebuilt only after sorting.
				this.ultraGridPeptideInfo.DisplayLayout.Bands[0].SortedColumns.Add("CompoundName", false);

				ResetDictCompNameVsGridRowIndexes();
				
				//Validate the compound name.
				UltraGridRow indexGridRow = null;
				foreach (UltraGridRow gridRow in this.ultraGridPeptideInfo.Rows)
				{
					try
					{
						indexGridRow = gridRow;
						ValidateCompoundGridRow(ref indexGridRow, Globals.VALIDATION_COMPOUND_NAME);
					}
					catch (Exception)
					{
						
					}
				}

			}
			catch(Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.PeptideInfoDialog(): " + ex.Message);
			}
		}

		/// <summary>
		/// OK button clicked.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				//to update the grid data first
				this.ultraGridPeptideInfo.UpdateData();

				int countCompoundRow = this.ultraGridPeptideInfo.Rows.Count;
				UltraGridRow gridRow = null;
				
				//Validate the rows that are selected.
				for (int r = 0; r < countCompoundRow; r++)
				{
					gridRow = this.ultraGridPeptideInfo.Rows[r];

					if (!gridRow.HasChild())
						continue;

					foreach (UltraGridRow precursorIonGridRow in gridRow.ChildBands[0].Rows)
					{
						if (!precursorIonGridRow.HasChild())
							continue;

						foreach (UltraGridRow productIonGridRow in precursorIonGridRow.ChildBands[0].Rows)
						{
							if (productIonGridRow.Cells["RowSelector"].Value.ToString() != true.ToString() ||
								productIonGridRow.Hidden)
							{
								continue;
							}

							// The compound row is checked once for each ticked visible product ion
							// under it; the first compound that fails stops Add and keeps the
							// dialog open.
							if (!ValidateCompoundGridRow(ref gridRow, Globals.VALIDATION_COMPOUND_NAME))
							{
								MessageBox.Show(Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_SELECT_VALID_SEQUENCE,
								Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.MSG_TITLE_OPTIMATOR,
								MessageBoxButtons.OK, MessageBoxIcon.Information);

								return;
							}
						}
					}
				}

				//Got to here...No validation errors.
				this.m_inputDataTable = GenerateTableSelectedCoumpounds();
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in PeptideInfoDialog.btnAdd_Click(): " + ex.Message);
			}
		}

		/// <summary>
		/// Cancel button clicked.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// The row check box is clicked.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="Infragistics.Win.UltraWinGrid.CellEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_CellChange(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				if (e.Cell.Column.Key == "RowSelector")
				{
					// Ticking a precursor row ticks or unticks its visible product rows; hidden
					// ones keep their state.
					if (e.Cell.Row.HasChild())
					{
						bool isChecked;
						if (e.Cell.Text == true.ToString())
						{
							isChecked = true;
						}
						else
						{
							isChecked = false;
						}
						foreach (UltraGridRow subRow in e.Cell.Row.ChildBands[0].Rows)
						{
							if (!subRow.Hidden)
							{
								subRow.Cells["RowSelector"].Value = isChecked;
							}
						}
					}
					// Widening and narrowing the column by one pixel forces the grid to redraw
					// with the new check states.
					e.Cell.Column.Width = e.Cell.Column.Width + 1; //Just indicates that its a changed action for the UX
					e.Cell.Column.Width = e.Cell.Column.Width - 1;  //Just indicates that its a changed action for the UX
					return;
				}
				else if (e.Cell.Column.Style == Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList)
				{
					//this method make the change in a datatable.
					//do not only call "e.cell.update" method as its recursive.
					e.Cell.Row.Update();
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Double click on the grid cell.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_DoubleClickCell(object sender, Infragistics.Win.UltraWinGrid.DoubleClickCellEventArgs e)
		{
			if (e.Cell.Column.Key == "CompoundName")
			{
				this.ultraGridPeptideInfo.PerformAction(UltraGridAction.EnterEditMode);
			}
		}

		/// <summary>
		/// Raises the BeforeCellUpdate event when a cell is about to go into edit mode.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
		{
			if (e.Cell.Column.Key == "CompoundName")
			{
				// The value before the edit is saved in the cell Tag so AfterCellUpdate can remove
				// the row from its old name in the duplicate map.
				e.Cell.Tag = e.Cell.Value;
			}
		}

		/// <summary>
		/// Raised after the Value of a cell is changed.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="Infragistics.Win.UltraWinGrid.CellEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			try
			{
				string compoundID = e.Cell.Row.Cells["CompoundID"].Text;
				string sCellKey = e.Cell.Column.Key;
				BAND band = (BAND)e.Cell.Band.Index;

				// Skips updates made by ValidateCompoundGridRow while it trims a name.
				if (!m_bRaiseEvent_ultraGridAfterCellUpdate)
					return;

				switch (band)
				{
					case BAND.BAND_0:
						UltraGridRow compoundGridRow = e.Cell.Row;

						switch (sCellKey)
						{
							case "CompoundName":
								DataRowView dataRow = (DataRowView)e.Cell.Row.ListObject;

								string customNameOld = "";
								string customNameNew = "";

								if ((e.Cell.Tag) != null)
								{
									customNameOld = e.Cell.Tag.ToString().ToLower();
								}
								customNameNew = e.Cell.Text.ToLower();

								ResetDictCompNameVsGridRowIndexes();

								// Both names are revalidated: the old name may no longer be
								// duplicated, and the new one may now be.
								ValidateCompoundGridRow(customNameOld);
								ValidateCompoundGridRow(customNameNew);

								break;

							default:
								break;
						}
						break;
					default:
						break;
				}
			}
			catch (Exception)
			{
			}
		}
		
		/// <summary>
		/// The checkbox event for showing all the selected ions only.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void ckShowSelectedIons_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowSelectedIons();
		}
		
		/// <summary>
		/// The checkbox event for showing all the Y ions only.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void ckShowOnlyYIons_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowSelectedIons();
		}

		/// <summary>
		/// The checkbox event for showing all the B ions only.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void ckShowOnlyBIons_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowSelectedIons();
		}

		/// <summary>
		/// The checkbox event for showing all the product ions only above the specified value
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void ckShowProductIons_CheckedChanged(object sender, System.EventArgs e)
		{
			txtProductIon.Enabled = ckShowProductIons.Checked;
			ValidateFilters(txtProductIon);

			ShowSelectedIons();
		}

		/// <summary>
		/// The checkbox event for showing all the product ions only above the specified value
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void ckShowProdPercentagePrec_CheckedChanged(object sender, System.EventArgs e)
		{
			txtProdPercentage.Enabled = ckShowProdPercentagePrec.Checked;
			ValidateFilters(txtProdPercentage);

			ShowSelectedIons();
		}

		/// <summary>
		///The textbox key press event handler
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.Windows.Forms.KeyPressEventArgs"/> class.</param>
		private void txtBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				if (sender == txtProductIon)
				{
					// Only digits and backspace are accepted for the m/z box; text pasted in is
					// not filtered here.
					if (e.KeyChar != '\b' &&
						!char.IsNumber(e.KeyChar))
					{
						e.Handled = true;
					}
				}
				if (sender == txtProdPercentage)
				{
					// The percentage box also accepts one decimal point; a second point is
					// refused.
					if (e.KeyChar != '\b' &&
						!char.IsNumber(e.KeyChar) && e.KeyChar != '.')
					{
						e.Handled = true;
					}
					else
					{
						if (e.KeyChar == '.')
						{
							System.Windows.Forms.TextBox ct = sender as System.Windows.Forms.TextBox;
							if (ct != null)
							{
								if (ct.Text.Contains("."))
									e.Handled = true;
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
		/// The textbox when gettrs channged
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void txtBox_TextChanged(object sender, System.EventArgs e)
		{
			ShowSelectedIons();
		}
		
		/// <summary>
		/// Show the ions based on the settings
		/// </summary>
		private void ShowSelectedIons()
		{
			try
			{
				decimal prodIonValue = 0;
				decimal filterValue = 0;
				decimal percetageFilterValue = 0;

				List<UltraGridRow> listRowsAllBandhidden = 
					Shared.SharedGlobals.GetAllRowsFromAllBands(ref this.ultraGridPeptideInfo);
				// Every row in every band is hidden first; the loop below unhides each product row
				// that passes, along with its precursor and compound rows.
				for (int index = listRowsAllBandhidden.Count - 1; index >= 0; index--)
				{
					listRowsAllBandhidden[index].Hidden = true;
				}
				
				List<UltraGridRow> listRowsAllBand = listRowsAllBandhidden = 
					Shared.SharedGlobals.GetAllRowsFromAllBands(ref this.ultraGridPeptideInfo);
				bool bIsValid = false;

				for (int i = listRowsAllBand.Count - 1; i >= 0; i--)
				{
					//Only for band 2...product ions
					if (listRowsAllBand[i].Band.Index == 2)
					{
						bIsValid = false;

						// Checking neither or both of the b-ion and y-ion boxes shows both kinds;
						// with only one checked, the first letter of the ion name decides,
						// regardless of case.
						if (!ckShowOnlyBIons.Checked && !ckShowOnlyYIons.Checked)
						{
							//Nothing is checked.
							bIsValid = true;
						}
						else if (ckShowOnlyBIons.Checked && ckShowOnlyYIons.Checked)
						{
							//both of them are checked
							bIsValid = true;
						}
						else
						{
							//either of them is checked
							if (ckShowOnlyBIons.Checked)
							{
								if (!string.IsNullOrEmpty(listRowsAllBand[i].Cells["ProductIonName"].Text))
								{
									if (listRowsAllBand[i].Cells["ProductIonName"].Text[0] == 'b' ||
										listRowsAllBand[i].Cells["ProductIonName"].Text[0] == 'B')
									{
										bIsValid = true;
									}
								}
							}
							if (ckShowOnlyYIons.Checked)
							{
								if (!string.IsNullOrEmpty(listRowsAllBand[i].Cells["ProductIonName"].Text))
								{
									if (listRowsAllBand[i].Cells["ProductIonName"].Text[0] == 'y' ||
										listRowsAllBand[i].Cells["ProductIonName"].Text[0] == 'Y')
									{
										bIsValid = true;
									}
								}
							}
						}

						if (bIsValid && ckShowSelectedIons.Checked)
						{
							if (listRowsAllBand[i].Cells["RowSelector"].Text == false.ToString())
							{
								bIsValid = false;
							}
						}

						//first check whether the user has set what to show...that shold take the priortiy
						if (bIsValid && ckShowProductIons.Checked && ValidateFilters(txtProductIon))
						{
							prodIonValue = 0;
							filterValue = 0;
							decimal.TryParse(txtProductIon.Text, out filterValue);
							// The m/z filter keeps rows with a product ion equal to or above the
							// value typed; a cell that does not parse counts as 0.
							decimal.TryParse(listRowsAllBand[i].Cells["ProductIon"].Text, out prodIonValue);
							if (prodIonValue < filterValue)
							{
								bIsValid = false;
							}
						}

						if (bIsValid && ckShowProdPercentagePrec.Checked && ValidateFilters(txtProdPercentage))
						{
							prodIonValue = 0;
							filterValue = 0;
							
							percetageFilterValue = 0;
							decimal.TryParse(txtProdPercentage.Text, out filterValue);
							decimal.TryParse(listRowsAllBand[i].Cells["ProductIon"].Text, out prodIonValue);
							decimal.TryParse(listRowsAllBand[i].Cells["PrecursorIon"].Text, out percetageFilterValue);
							// The threshold is a percentage of this row's own precursor value: 50
							// percent of precursor 800 gives 400, so product ions below 400 are
							// hidden.
							filterValue = (percetageFilterValue * filterValue)/100 ;
							if (prodIonValue < filterValue)
							{
								bIsValid = false;
							}
						}

						// Compound and precursor rows are shown only if at least one product row
						// under them passes, so rows with no product ions stay hidden.
						if(bIsValid)
						{ 
							listRowsAllBand[i].Hidden = false;
							listRowsAllBand[i].ParentRow.Hidden = false;
							listRowsAllBand[i].ParentRow.ParentRow.Hidden = false;
						}
					}
				}

			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Handle the datagrid ultraGrid mouse down event.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.Windows.Forms.MouseEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				Infragistics.Win.UIElement mouseclickedElement = 
					this.ultraGridPeptideInfo.DisplayLayout.UIElement.ElementFromPoint(new System.Drawing.Point(e.X, e.Y));
				UltraGridCell gridCell = 
					mouseclickedElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridCell)) as UltraGridCell;
				UltraGridRow gridRow = 
					mouseclickedElement.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow)) as UltraGridRow;

				if (e.Button == MouseButtons.Right)
				{
					//deselect all the cells or rows if clicked in free area.
					if(gridCell == null && gridRow == null)
					{
						this.ultraGridPeptideInfo.Selected.Cells.Clear();
						this.ultraGridPeptideInfo.Selected.Rows.Clear();
						this.ultraGridPeptideInfo.ActiveCell = null;
						this.ultraGridPeptideInfo.ActiveRow = null;
					}

					//if the active cell is not selected.
					if (gridCell != null)
						gridCell.Activated = true;

					//if the active row is not selected
					if (gridRow != null)
						gridRow.Activated = true;

					//if the clicked cell is not selected
					if (gridCell != null && !gridCell.Selected && !gridCell.Row.Selected)
					{
						this.ultraGridPeptideInfo.Selected.Cells.Clear();
						this.ultraGridPeptideInfo.Selected.Rows.Clear();
						gridCell.Activated = true;
						gridCell.Selected = true;
					}

					//if ther ows is selecetd
					if (gridRow != null && !gridRow.Selected && gridCell == null)
					{
						this.ultraGridPeptideInfo.Selected.Cells.Clear();
						this.ultraGridPeptideInfo.Selected.Rows.Clear();
						gridRow.Activated = true;
						gridRow.Selected = true;
					}
				}
			}
			catch (Exception ex)
			{
				System.Console.WriteLine("Exception in OptimatorUI.ultraGrid_MouseDown(): " + ex.Message);
			}
		}
		
		/// <summary>
		/// Suppress the delete from the grid.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.Windows.Forms.KeyEventArgs"/> class.</param>
		private void ultraGridPeptideInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
				e.SuppressKeyPress = true;
		}

		/// <summary>
		/// Handle the datagrid ultraGrid context menu opening.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.ComponentModel.CancelEventArgs"/> class.</param>
		private void contextmenuGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				//to clear all the items before
				this.m_contextmenuGrid.Items.Clear();
				e.Cancel = false;
				GRIDTABLE table = GRIDTABLE.NONE;
				Infragistics.Win.UltraWinGrid.UltraGrid theGrid = null;

				//Make the active control
				if (this.m_contextmenuGrid.SourceControl == ultraGridPeptideInfo)
				{
					this.ActiveControl = ultraGridPeptideInfo;
					theGrid = this.ultraGridPeptideInfo;
					table = GRIDTABLE.PEPTIDE_TABLE;
				}
				else
				{
					e.Cancel = true;
					return;
				}

				BAND band = BAND.NONE;
				Infragistics.Win.UIElement elementclicked = null;
				Infragistics.Win.UltraWinGrid.UltraGridCell theGridCell = null;
				Infragistics.Win.UltraWinGrid.UltraGridRow theGridRow = null;

				try
				{
					// The menu position is turned back into grid coordinates to find the cell or
					// row under the click; any failure leaves band as NONE.
					elementclicked = theGrid.DisplayLayout.UIElement.ElementFromPoint(theGrid.PointToClient(new System.Drawing.Point(this.m_contextmenuGrid.Left, this.m_contextmenuGrid.Top)));
					theGridCell = elementclicked.GetContext(typeof(UltraGridCell)) as UltraGridCell;
					theGridRow = elementclicked.GetContext(typeof(UltraGridRow)) as UltraGridRow;
					elementclicked.GetAncestor(typeof(HeaderUIElement));
				}
				catch (Exception)
				{
				}

				if (theGridCell != null)
				{
					band = (BAND)(theGridCell.Band.Index);
				}
				else if (theGridRow != null)
				{
					band = (BAND)theGridRow.Band.Index;
				}

				// Read the XML held in the resources. The menu items are defined via an XML string so that we can easily display
				// different context menus for different parts of the grid.
				string xmlStringContextMenuLayout = Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resource.ContextMenuItems;
				
				// Create an XMLDocument to hold the XML
				XmlDocument xmlContextMenuLayout = new XmlDocument();
				xmlContextMenuLayout.LoadXml(xmlStringContextMenuLayout);

				// This is the main node.
				string strMap = @"//Mapping//" + table.ToString() + "//" + band.ToString();
				XmlNode xmlMainNode = xmlContextMenuLayout.SelectSingleNode(strMap);

				// Cycle through all the menu nodes
				string menuItemName = "";
				foreach (XmlNode xmlMenu in xmlMainNode.ChildNodes)
				{
					menuItemName = xmlMenu.Attributes["Name"].Value;
					// The text comes from the mapping node, so one shared menu item can read
					// differently in each band.
					this.m_mapMenuItems[menuItemName].Text = xmlMenu.Attributes["Text"].Value;

					this.m_contextmenuGrid.Items.Add(this.m_mapMenuItems[menuItemName]);
				}

				//Check whether the context menu is assigned to this grid.
				if (this.m_contextmenuGrid.SourceControl != ultraGridPeptideInfo)
				{
					e.Cancel = true;
				}
			}
			catch(Exception)
			{
			}
		}
		
		/// <summary>
		/// The common handler for all the menu items.
		/// </summary>
		/// <param name="sender">Reference to the sender object.</param>
		/// <param name="e">Reference to the instance of <see cref="System.EventArgs"/> class.</param>
		private void menuItem_Click(object sender, System.EventArgs e)
		{
			if (this.m_mapMenuItems.ContainsKey("TOGGLE_ROW_EXPANSION") && sender == this.m_mapMenuItems["TOGGLE_ROW_EXPANSION"])
			{
				ToggleRowExpansion();
			}
		}

		/// <summary>
		/// Expand or collapse the selected row based on the current state. If 50% are expanded then collapse,
		/// if 50% are collapsed then expand.
		/// </summary>
		private void ToggleRowExpansion()
		{
			Cursor lastCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			
			try
			{
				// Rows to toggle are, in order of preference, the selected rows, the rows of the
				// selected cells, or every top-level row when nothing is selected.
				if ((this.ActiveControl == this.ultraGridPeptideInfo))
				{
					object[] arrRows = null;
					if (this.ultraGridPeptideInfo.Selected.Rows.Count > 0)
					{
						arrRows = this.ultraGridPeptideInfo.Selected.Rows.All;
					}
					else if (this.ultraGridPeptideInfo.Selected.Cells.Count > 0)
					{
						//Make all the rows that contains the cells in a collection
						List<UltraGridRow> ultraGridRows = new List<UltraGridRow>();
						foreach (UltraGridCell cell in this.ultraGridPeptideInfo.Selected.Cells)
						{
							if (!ultraGridRows.Contains(cell.Row))
							{
								ultraGridRows.Add(cell.Row);
							}
						}

						arrRows = ultraGridRows.ToArray();
					}
					else if (this.ultraGridPeptideInfo.Selected.Cells.Count <= 0)
					{
						//Nothing is selected then all are considered as selected
						arrRows = this.ultraGridPeptideInfo.Rows.All;
					}
					else
					{
						return;
					}

					//Figure out how many rows are currently expanded or collapsed.
					long numExpanded = 0;
					long numCollapsed = 0;

					long totalRowCount = arrRows.Length;

					foreach (UltraGridRow theRow in arrRows)
					{
						if (theRow.IsExpanded)
						{
							numExpanded++;
						}
						else
						{
							numCollapsed++;
						}

						//You can break here because we know that at least 50% rows will be expanded or collapsed
						//if more than 50% are already expanded or more than 50% are already collapsed.
						if (numExpanded > (totalRowCount / 2) || numCollapsed > (totalRowCount / 2))
						{
							break;
						}
					}

					foreach (UltraGridRow theRow in arrRows)
					{
						if (numCollapsed >= numExpanded)
						{
							theRow.ExpandAll();
						}
						else
						{
							theRow.CollapseAll();
						}
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Cursor.Current = lastCursor;
			}
		}
		
		/// <summary>
		/// Method to validate filters
		/// </summary>
		/// <param name="senderTextBox">The reference to the sender</param>
		/// <returns>Returns a bool value whether the validation is successful or not.</returns>
		private bool ValidateFilters(object senderTextBox)
		{
			bool bValid = false;

			try
			{
				// Returns whether the text box holds a valid filter and colours it as an error
				// only while its check box is checked.
				if (senderTextBox == this.txtProductIon)
				{
					decimal filterValue = 0;
					if (decimal.TryParse(txtProductIon.Text, out filterValue))
					{
						bValid = true;
					}
					//only if the check box is checked mark this as an error
					if (bValid || !this.ckShowProductIons.Checked)
					{
						txtProductIon.BackColor = Color.White;
					}
					else
					{
						txtProductIon.BackColor = Globals.COLOR_ERROR;
					}

					return bValid;
				}
				if (senderTextBox == this.txtProdPercentage)
				{
					bValid = false;
					decimal filterValue = 0;
					// The percentage must lie above 0 and at most 100; 0 and 150 are both
					// rejected.
					if (decimal.TryParse(txtProdPercentage.Text, out filterValue) &&
						filterValue > 0 && filterValue <= 100)
					{
						bValid = true;
					}
					//only if the check box is checked mark this as an error
					if (bValid || !this.ckShowProdPercentagePrec.Checked)
					{
						txtProdPercentage.BackColor = Color.White;
					}
					else
					{
						txtProdPercentage.BackColor = Globals.COLOR_ERROR;
					}

					return bValid;
				}

			}
			catch (Exception)
			{
				return bValid;
			}

			return bValid;
		}
		#endregion

		/// <summary>
		/// Process the key command for the form
		/// </summary>
		/// <param name="msg">The message</param>
		/// <param name="keyData">The keys</param>
		/// <returns>Returns bool whether the command being handled by the form or nor.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape closes the dialog through Cancel; every other key is left to the normal form
			// processing.
			if (keyData == Keys.Escape)
			{
				this.btnCancel_Click(null, null);
				return true;
			}
			else
			{
				return false;
			}
		}

		#region Desiigner
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridPeptideInfo;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.CheckBox ckShowSelectedIons;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox ckShowOnlyBIons;
		private System.Windows.Forms.CheckBox ckShowOnlyYIons;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtProdPercentage;
		private System.Windows.Forms.CheckBox ckShowProdPercentagePrec;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtProductIon;
		private System.Windows.Forms.CheckBox ckShowProductIons;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraGridPeptideInfo = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.ckShowSelectedIons = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtProdPercentage = new System.Windows.Forms.TextBox();
            this.ckShowProdPercentagePrec = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtProductIon = new System.Windows.Forms.TextBox();
            this.ckShowProductIons = new System.Windows.Forms.CheckBox();
            this.ckShowOnlyBIons = new System.Windows.Forms.CheckBox();
            this.ckShowOnlyYIons = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPeptideInfo)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGridPeptideInfo
            // 
            this.ultraGridPeptideInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance1.BackColor2 = System.Drawing.Color.Gray;
            this.ultraGridPeptideInfo.DisplayLayout.Appearance = appearance1;
            this.ultraGridPeptideInfo.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridPeptideInfo.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinGroup;
            this.ultraGridPeptideInfo.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridPeptideInfo.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridPeptideInfo.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGridPeptideInfo.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGridPeptideInfo.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridPeptideInfo.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.ultraGridPeptideInfo.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridPeptideInfo.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridPeptideInfo.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridPeptideInfo.Location = new System.Drawing.Point(2, 137);
            this.ultraGridPeptideInfo.Name = "ultraGridPeptideInfo";
            this.ultraGridPeptideInfo.Size = new System.Drawing.Size(811, 297);
            this.ultraGridPeptideInfo.TabIndex = 4;
            this.ultraGridPeptideInfo.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ultraGridPeptideInfo_BeforeCellUpdate);
            this.ultraGridPeptideInfo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridPeptideInfo_MouseDown);
            this.ultraGridPeptideInfo.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGridPeptideInfo_DoubleClickCell);
            this.ultraGridPeptideInfo.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridPeptideInfo_AfterCellUpdate);
            this.ultraGridPeptideInfo.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridPeptideInfo_CellChange);
            this.ultraGridPeptideInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGridPeptideInfo_KeyDown);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(725, 440);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(631, 440);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(88, 29);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // ckShowSelectedIons
            // 
            this.ckShowSelectedIons.AutoSize = true;
            this.ckShowSelectedIons.BackColor = System.Drawing.Color.Transparent;
            this.ckShowSelectedIons.Location = new System.Drawing.Point(10, 19);
            this.ckShowSelectedIons.Name = "ckShowSelectedIons";
            this.ckShowSelectedIons.Size = new System.Drawing.Size(118, 17);
            this.ckShowSelectedIons.TabIndex = 0;
            this.ckShowSelectedIons.Text = "Show selected ions";
            this.ckShowSelectedIons.UseVisualStyleBackColor = false;
            this.ckShowSelectedIons.CheckedChanged += new System.EventHandler(this.ckShowSelectedIons_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtProdPercentage);
            this.groupBox1.Controls.Add(this.ckShowProdPercentagePrec);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtProductIon);
            this.groupBox1.Controls.Add(this.ckShowProductIons);
            this.groupBox1.Controls.Add(this.ckShowOnlyBIons);
            this.groupBox1.Controls.Add(this.ckShowOnlyYIons);
            this.groupBox1.Controls.Add(this.ckShowSelectedIons);
            this.groupBox1.Location = new System.Drawing.Point(2, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(811, 131);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(351, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "% of precursor";
            // 
            // txtProdPercentage
            // 
            this.txtProdPercentage.Enabled = false;
            this.txtProdPercentage.Location = new System.Drawing.Point(270, 94);
            this.txtProdPercentage.Name = "txtProdPercentage";
            this.txtProdPercentage.Size = new System.Drawing.Size(78, 20);
            this.txtProdPercentage.TabIndex = 6;
            this.txtProdPercentage.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtProdPercentage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBox_KeyPress);
            // 
            // ckShowProdPercentagePrec
            // 
            this.ckShowProdPercentagePrec.AutoSize = true;
            this.ckShowProdPercentagePrec.BackColor = System.Drawing.Color.Transparent;
            this.ckShowProdPercentagePrec.Location = new System.Drawing.Point(164, 96);
            this.ckShowProdPercentagePrec.Name = "ckShowProdPercentagePrec";
            this.ckShowProdPercentagePrec.Size = new System.Drawing.Size(102, 17);
            this.ckShowProdPercentagePrec.TabIndex = 5;
            this.ckShowProdPercentagePrec.Text = "Show ions      > ";
            this.ckShowProdPercentagePrec.UseVisualStyleBackColor = false;
            this.ckShowProdPercentagePrec.CheckedChanged += new System.EventHandler(this.ckShowProdPercentagePrec_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(351, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "m/z";
            // 
            // txtProductIon
            // 
            this.txtProductIon.Enabled = false;
            this.txtProductIon.Location = new System.Drawing.Point(270, 56);
            this.txtProductIon.Name = "txtProductIon";
            this.txtProductIon.Size = new System.Drawing.Size(78, 20);
            this.txtProductIon.TabIndex = 4;
            this.txtProductIon.TextChanged += new System.EventHandler(this.txtBox_TextChanged);
            this.txtProductIon.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBox_KeyPress);
            // 
            // ckShowProductIons
            // 
            this.ckShowProductIons.AutoSize = true;
            this.ckShowProductIons.BackColor = System.Drawing.Color.Transparent;
            this.ckShowProductIons.Location = new System.Drawing.Point(164, 57);
            this.ckShowProductIons.Name = "ckShowProductIons";
            this.ckShowProductIons.Size = new System.Drawing.Size(102, 17);
            this.ckShowProductIons.TabIndex = 3;
            this.ckShowProductIons.Text = "Show ions      > ";
            this.ckShowProductIons.UseVisualStyleBackColor = false;
            this.ckShowProductIons.CheckedChanged += new System.EventHandler(this.ckShowProductIons_CheckedChanged);
            // 
            // ckShowOnlyBIons
            // 
            this.ckShowOnlyBIons.AutoSize = true;
            this.ckShowOnlyBIons.BackColor = System.Drawing.Color.Transparent;
            this.ckShowOnlyBIons.Location = new System.Drawing.Point(10, 94);
            this.ckShowOnlyBIons.Name = "ckShowOnlyBIons";
            this.ckShowOnlyBIons.Size = new System.Drawing.Size(106, 17);
            this.ckShowOnlyBIons.TabIndex = 2;
            this.ckShowOnlyBIons.Text = "Show only b-ions";
            this.ckShowOnlyBIons.UseVisualStyleBackColor = false;
            this.ckShowOnlyBIons.CheckedChanged += new System.EventHandler(this.ckShowOnlyBIons_CheckedChanged);
            // 
            // ckShowOnlyYIons
            // 
            this.ckShowOnlyYIons.AutoSize = true;
            this.ckShowOnlyYIons.BackColor = System.Drawing.Color.Transparent;
            this.ckShowOnlyYIons.Location = new System.Drawing.Point(10, 56);
            this.ckShowOnlyYIons.Name = "ckShowOnlyYIons";
            this.ckShowOnlyYIons.Size = new System.Drawing.Size(105, 17);
            this.ckShowOnlyYIons.TabIndex = 1;
            this.ckShowOnlyYIons.Text = "Show only y-ions";
            this.ckShowOnlyYIons.UseVisualStyleBackColor = false;
            this.ckShowOnlyYIons.CheckedChanged += new System.EventHandler(this.ckShowOnlyYIons_CheckedChanged);
            // 
            // PeptideInfoDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(816, 472);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.ultraGridPeptideInfo);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(518, 431);
            this.Name = "PeptideInfoDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PeptideInfoDialog";
            this.Load += new System.EventHandler(this.PeptideInfoDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridPeptideInfo)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion

	}
}

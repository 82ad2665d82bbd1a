using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.Optimator.Shared;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;

#nullable disable
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI;

internal partial class OptimatorUI : Form
{
  /// <summary>
  /// Clears the constraints of the data table behind each of the four compound-grid bands. Each
  /// table is reached through the ListObject of a row added to that band, so one placeholder row is
  /// added at every level, each under the row added before it. An exception is only written to the
  /// console and never rethrown.
  /// </summary>
  private void RemoveConstraints()
  {
    try
    {
      UltraGridRow compoundRow = this.ultraGrid.DisplayLayout.Bands[0].AddNew();
      // The key cells of every placeholder row get int.MinValue, in text form for CompoundID and
      // ProjectMethodID and as a number for the ion columns. SetValue with false keeps these
      // writes out of the grid's undo history.
      compoundRow.Cells["CompoundID"].SetValue(int.MinValue.ToString(), false);
      ((DataRowView) compoundRow.ListObject).DataView.Table.Constraints.Clear();
      // ChildBands[0] of the row just added is used, so each placeholder is created under its
      // parent from the step before, and the order of these steps cannot change.
      UltraGridRow methodRow = compoundRow.ChildBands[0].Band.AddNew();
      methodRow.Cells["CompoundID"].SetValue(int.MinValue.ToString(), false);
      methodRow.Cells["ProjectMethodID"].SetValue(int.MinValue.ToString(), false);
      ((DataRowView) methodRow.ListObject).DataView.Table.Constraints.Clear();
      UltraGridRow precursorRow = methodRow.ChildBands[0].Band.AddNew();
      precursorRow.Cells["CompoundID"].SetValue(int.MinValue.ToString(), false);
      precursorRow.Cells["ProjectMethodID"].SetValue(int.MinValue.ToString(), false);
      precursorRow.Cells["PrecursorIon"].SetValue(int.MinValue, false);
      DataView dataView = ((DataRowView) precursorRow.ListObject).DataView;
      dataView.Table.Constraints.Clear();
      UltraGridRow productRow = precursorRow.ChildBands[0].Band.AddNew();
      productRow.Cells["ProductIon"].SetValue(int.MinValue, false);
      ((DataRowView) productRow.ListObject).DataView.Table.Constraints.Clear();
      // Only the band-0 placeholder is hidden and deleted, with no prompt. Its descendants are not
      // deleted one by one here.
      compoundRow.Hidden = true;
      compoundRow.Delete(false);
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex.Message);
    }
  }

  /// <summary>
  /// Moves columns so that they appear in the order stored for the given table. The method table is
  /// left as it is. Any exception is written to the console.
  /// </summary>
  private void SetGridColumnSequence(GRIDTABLE gridTable)
  {
    try
    {
      switch (gridTable)
      {
        case GRIDTABLE.COMPOUND_TABLE:
          List<UltraGridColumn> gridColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGrid, true);
          // The stored order is walked from last to first, and each match is moved to position 0,
          // so the first key ends up leftmost. For [A, B, C], C goes to 0, then B pushes it to 1,
          // then A pushes both, giving A, B, C.
          for (int sequenceIndex = this.m_arrGridColumnSequence.Count - 1; sequenceIndex >= 0; --sequenceIndex)
          {
            // There is no break here, so every column with the key in any band moves. A key such
            // as CompoundID can exist in more than one band.
            foreach (UltraGridColumn ultraGridColumn in gridColumns)
            {
              if (ultraGridColumn.Key == this.m_arrGridColumnSequence[sequenceIndex].ToString())
                ultraGridColumn.Header.VisiblePosition = 0;
            }
          }
          break;
        case GRIDTABLE.MULTIPLEMETHOD_TABLE:
          break;
        case GRIDTABLE.SUMMARY_TABLE:
          // This flag is raised for the whole loop so that the summary grid's AfterColPosChanged
          // handling is held off while positions change one by one. It is lowered again only when
          // the loop ends without an exception.
          this.m_bBlockEvent_ultraGridSummaryViewAfterColPosChanged = true;
          for (int index = this.m_arrGridColumnSequenceSummaryView.Count - 1; index >= 0; --index)
          {
            foreach (UltraGridColumn current in this.ultraGridSummaryView.DisplayLayout.Bands[0].Columns)
            {
              if (current.Key == this.m_arrGridColumnSequenceSummaryView[index].ToString())
              {
                current.Header.VisiblePosition = 0;
                break;
              }
            }
          }
          this.m_bBlockEvent_ultraGridSummaryViewAfterColPosChanged = false;
          break;
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex.Message);
    }
  }

  /// <summary>
  /// Applies a column order to any grid using the same last-to-first, move-to-0 rule. A null grid
  /// does nothing. A null list throws into the catch and is only logged.
  /// </summary>
  private void SetGridColumnSequence(ref UltraGrid grid, List<string> arrGridColumnSequence)
  {
    if (grid == null)
      return;
    try
    {
      List<UltraGridColumn> gridColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref grid, true);
      for (int sequenceIndex = arrGridColumnSequence.Count - 1; sequenceIndex >= 0; --sequenceIndex)
      {
        foreach (UltraGridColumn ultraGridColumn in gridColumns)
        {
          if (ultraGridColumn.Key == arrGridColumnSequence[sequenceIndex].ToString())
          {
            ultraGridColumn.Header.VisiblePosition = 0;
            // Only the first column with the key, in the order GetAllCoulumnsInAllBand returns
            // them, is moved. Other bands with the same key keep their place.
            break;
          }
        }
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex.Message);
    }
  }

  /// <summary>
  /// Sets each column's caption to the last entry of its caption list in m_mapColKeyVsColCaption.
  /// Keys that are missing, or whose list is empty, keep their current caption. Exceptions are
  /// swallowed with no logging.
  /// </summary>
  private void ChangeHeaderNameOfGridColumns(ref UltraGrid ultraGrid)
  {
    try
    {
      List<UltraGridColumn> gridColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref ultraGrid, false);
      string caption = string.Empty;
      for (int index = gridColumns.Count - 1; index >= 0; --index)
      {
        if (this.m_mapColKeyVsColCaption.ContainsKey(gridColumns[index].Key) && this.m_mapColKeyVsColCaption[gridColumns[index].Key].Count > 0)
        {
          caption = this.m_mapColKeyVsColCaption[gridColumns[index].Key][this.m_mapColKeyVsColCaption[gridColumns[index].Key].Count - 1];
          gridColumns[index].Header.Caption = caption;
        }
      }
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Same caption rule as the grid overload, but only for band 0 of the drop-down. A null drop-down
  /// returns at once.
  /// </summary>
  private void ChangeHeaderNameOfGridColumns(ref UltraDropDown ultraDropDown)
  {
    try
    {
      if (ultraDropDown == null)
        return;
      string caption = string.Empty;
      for (int index = ultraDropDown.DisplayLayout.Bands[0].Columns.Count - 1; index >= 0; --index)
      {
        if (this.m_mapColKeyVsColCaption.ContainsKey(ultraDropDown.DisplayLayout.Bands[0].Columns[index].Key) && this.m_mapColKeyVsColCaption[ultraDropDown.DisplayLayout.Bands[0].Columns[index].Key].Count > 0)
        {
          caption = this.m_mapColKeyVsColCaption[ultraDropDown.DisplayLayout.Bands[0].Columns[index].Key][this.m_mapColKeyVsColCaption[ultraDropDown.DisplayLayout.Bands[0].Columns[index].Key].Count - 1];
          ultraDropDown.DisplayLayout.Bands[0].Columns[index].Header.Caption = caption;
        }
      }
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Shows the Show/Hide Columns dialog for the compound or summary grid. It returns true when the
  /// user accepts, and listVisibleCols then holds the keys of the checked columns. It returns false
  /// with an empty list for the method table, an unknown table, a cancel, or any exception.
  /// </summary>
  private bool SelectGridColumnsToBeShown(GRIDTABLE gridTable, out List<string> listVisibleCols)
  {
    listVisibleCols = new List<string>();
    bool dialogAccepted;
    try
    {
      List<UltraGridColumn> gridColumns = new List<UltraGridColumn>();
      switch (gridTable)
      {
        case GRIDTABLE.COMPOUND_TABLE:
          gridColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGrid, true);
          break;
        case GRIDTABLE.MULTIPLEMETHOD_TABLE:
          return false;
        case GRIDTABLE.SUMMARY_TABLE:
          gridColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGridSummaryView, true);
          break;
        default:
          return false;
      }
      // Keys are compared without regard to case, so two keys that differ only in case get a
      // single entry.
      Dictionary<string, CheckState> columnStates = new Dictionary<string, CheckState>(StringComparer.OrdinalIgnoreCase);
      for (int columnIndex = gridColumns.Count - 1; columnIndex >= 0; --columnIndex)
      {
        // A key is checked when the grid has the column and it is also in m_arrGridColumns. Grid
        // columns that are not in m_arrGridColumns never reach the dialog.
        if (!columnStates.ContainsKey(gridColumns[columnIndex].Key) && this.m_arrGridColumns.Contains(gridColumns[columnIndex].Key))
          columnStates.Add(gridColumns[columnIndex].Key, CheckState.Checked);
      }
      // This runs second, so a key from m_arrGridColumns that was not found in the grid is added
      // as unchecked, and a key already checked above keeps its state.
      for (int keyIndex = this.m_arrGridColumns.Count - 1; keyIndex >= 0; --keyIndex)
      {
        if (!columnStates.ContainsKey(this.m_arrGridColumns[keyIndex]))
          columnStates.Add(this.m_arrGridColumns[keyIndex], CheckState.Unchecked);
      }
      // Outside peptide mode, the peptide-specific columns are left out of the list even if the
      // grid has them.
      if (OptimatorUI.OptimizerApplicationMode != OPTIMIZER_APPMODE.PEPTIDE)
      {
        if (columnStates.ContainsKey("PrecursorIonCharge"))
          columnStates.Remove("PrecursorIonCharge");
        if (columnStates.ContainsKey("ProductIonName"))
          columnStates.Remove("ProductIonName");
        if (columnStates.ContainsKey("ProductIonCharge"))
          columnStates.Remove("ProductIonCharge");
        if (columnStates.ContainsKey("AACTerm"))
          columnStates.Remove("AACTerm");
        if (columnStates.ContainsKey("AANTerm"))
          columnStates.Remove("AANTerm");
      }
      // This is a substring match on the model text, so any model string that contains "6490"
      // drops Fragmentor.
      if (this.m_instrumentModel.Contains("6490") && columnStates.ContainsKey("Fragmentor"))
        columnStates.Remove("Fragmentor");
      Dictionary<string, List<string>> headerMapping = this.GetHeaderMapping();
      if (OptimatorUI.OptimizerApplicationMode == OPTIMIZER_APPMODE.PEPTIDE)
      {
        // Every caption entry is replaced, not only the last one. That way the last-entry rule
        // used below picks up the peptide headers.
        for (int nameIndex = headerMapping["CompoundName"].Count - 1; nameIndex >= 0; --nameIndex)
          headerMapping["CompoundName"][nameIndex] = Resource.HDR_SEQUENCENAME;
        for (int formulaIndex = headerMapping["Formula"].Count - 1; formulaIndex >= 0; --formulaIndex)
          headerMapping["Formula"][formulaIndex] = Resource.HDR_SEQUENCE;
      }
      Dictionary<string, CheckState> captionStates = new Dictionary<string, CheckState>();
      string caption = string.Empty;
      foreach (KeyValuePair<string, CheckState> keyValuePair in columnStates)
      {
        if (headerMapping.ContainsKey(keyValuePair.Key) && headerMapping[keyValuePair.Key].Count > 0)
        {
          caption = headerMapping[keyValuePair.Key][headerMapping[keyValuePair.Key].Count - 1];
          // Add throws when two keys end up with the same caption, or when a caption equals a raw
          // key added in the else branch. The catch then returns false.
          captionStates.Add(caption, keyValuePair.Value);
        }
        else
          captionStates.Add(keyValuePair.Key, keyValuePair.Value);
      }
      List<string> fixedCaptions = new List<string>();
      switch (gridTable)
      {
        case GRIDTABLE.COMPOUND_TABLE:
          // For each fixed column, the caption used is the one the dialog shows, or the raw key
          // when the column has no caption, following the same rule as captionStates above.
          if (headerMapping.ContainsKey("CompoundName") && headerMapping["CompoundName"].Count > 0)
            fixedCaptions.Add(headerMapping["CompoundName"][headerMapping["CompoundName"].Count - 1]);
          else
            fixedCaptions.Add("CompoundName");
          if (headerMapping.ContainsKey("MethodName") && headerMapping["MethodName"].Count > 0)
            fixedCaptions.Add(headerMapping["MethodName"][headerMapping["MethodName"].Count - 1]);
          else
            fixedCaptions.Add("MethodName");
          if (headerMapping.ContainsKey("PrecursorIon") && headerMapping["PrecursorIon"].Count > 0)
            fixedCaptions.Add(headerMapping["PrecursorIon"][headerMapping["PrecursorIon"].Count - 1]);
          else
            fixedCaptions.Add("PrecursorIon");
          if (headerMapping.ContainsKey("ProductIon") && headerMapping["ProductIon"].Count > 0)
            fixedCaptions.Add(headerMapping["ProductIon"][headerMapping["ProductIon"].Count - 1]);
          else
            fixedCaptions.Add("ProductIon");
          break;
        case GRIDTABLE.SUMMARY_TABLE:
          if (headerMapping.ContainsKey("CompoundName") && headerMapping["CompoundName"].Count > 0)
          {
            fixedCaptions.Add(headerMapping["CompoundName"][headerMapping["CompoundName"].Count - 1]);
            break;
          }
          fixedCaptions.Add("CompoundName");
          break;
      }
      // captionStates maps caption to state, so the dialog works with captions. The checked
      // captions are turned back into keys after OK.
      ValueSelectorListDlg valueSelectorListDlg = new ValueSelectorListDlg(captionStates, false, fixedCaptions);
      valueSelectorListDlg.StartPosition = FormStartPosition.CenterParent;
      valueSelectorListDlg.Text = "Show/Hide Columns";
      listVisibleCols.Clear();
      bool result;
      if (valueSelectorListDlg.ShowDialog() != DialogResult.OK)
      {
        result = false;
      }
      else
      {
        Dictionary<string, CheckState> selectionMade = valueSelectorListDlg.GetSelectionMade();
        List<string> columnKeys = new List<string>();
        columnKeys.AddRange(headerMapping.Keys);
        List<string> columnCaptions = new List<string>();
        // Only the last caption of each key is collected, which is the same rule used to build
        // captionStates.
        foreach (KeyValuePair<string, List<string>> keyValuePair in headerMapping)
        {
          if (keyValuePair.Value.Count > 0)
            columnCaptions.Add(keyValuePair.Value[keyValuePair.Value.Count - 1]);
        }
        foreach (KeyValuePair<string, CheckState> keyValuePair in selectionMade)
        {
          if (keyValuePair.Value == CheckState.Checked)
          {
            // IndexOf returns the first match, so if two keys share a last caption, the earlier
            // key in headerMapping is chosen.
            int index = columnCaptions.IndexOf(keyValuePair.Key);
            if (index >= 0 && index < columnKeys.Count)
              listVisibleCols.Add(columnKeys[index]);
            else
              listVisibleCols.Add(keyValuePair.Key);
          }
        }
        result = true;
      }
      return result;
    }
    catch (Exception ex)
    {
      Console.WriteLine(ex.Message);
      dialogAccepted = false;
    }
    return dialogAccepted;
  }

  /// <summary>
  /// Shows or hides columns from the stored visibility lists. The compound and summary grids use
  /// their member lists, while the method grid and its drop-down use a fixed set of four keys.
  /// Exceptions are swallowed.
  /// </summary>
  private void SetGridColumnVisible(GRIDTABLE gridTable)
  {
    try
    {
      switch (gridTable)
      {
        case GRIDTABLE.COMPOUND_TABLE:
          List<UltraGridColumn> compoundColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGrid, false);
          string compoundKey = "";
          for (int index = compoundColumns.Count - 1; index >= 0; --index)
          {
            compoundKey = compoundColumns[index].Key;
            if (this.m_arrGridColumnVisible.Contains(compoundKey))
              compoundColumns[index].Hidden = false;
            else
              compoundColumns[index].Hidden = true;
          }
          // These two run after the loop, so they override the list: RowSelector in band 0 is
          // always shown, and PrecursorIon in band 3 is always hidden. Fewer than four bands makes
          // the indexer throw into the silent catch.
          this.ultraGrid.DisplayLayout.Bands[0].Columns["RowSelector"].Hidden = false;
          this.ultraGrid.DisplayLayout.Bands[3].Columns["PrecursorIon"].Hidden = true;
          break;
        case GRIDTABLE.MULTIPLEMETHOD_TABLE:
          List<string> methodColumnKeys = new List<string>();
          methodColumnKeys.Add("MethodName");
          methodColumnKeys.Add("Polarity");
          methodColumnKeys.Add("IonSource");
          methodColumnKeys.Add("Comments");
          List<UltraGridColumn> methodColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGridMultipleMethod, false);
          string methodKey = string.Empty;
          for (int index = methodColumns.Count - 1; index >= 0; --index)
          {
            methodKey = methodColumns[index].Key;
            if (methodColumnKeys.Contains(methodKey))
              methodColumns[index].Hidden = false;
            else
              methodColumns[index].Hidden = true;
          }
          // The drop-down is matched to the same four keys, and only its band 0 is handled.
          for (int index = this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns.Count - 1; index >= 0; --index)
          {
            methodKey = this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns[index].Key;
            if (methodColumnKeys.Contains(methodKey))
              this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns[methodKey].Hidden = false;
            else
              this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns[methodKey].Hidden = true;
          }
          // Comments is in the shown set, but it is hidden in the drop-down afterwards, so this
          // line decides for the drop-down.
          this.m_dropdownForTableMethod.DisplayLayout.Bands[0].Columns["Comments"].Hidden = true;
          break;
        case GRIDTABLE.SUMMARY_TABLE:
          List<UltraGridColumn> summaryColumns = SharedGlobals.GetAllCoulumnsInAllBand(ref this.ultraGridSummaryView, false);
          string summaryKey = "";
          for (int index = summaryColumns.Count - 1; index >= 0; --index)
          {
            summaryKey = summaryColumns[index].Key;
            if (this.m_arrGridColumnVisibleSummaryTable.Contains(summaryKey))
              summaryColumns[index].Hidden = false;
            else
              summaryColumns[index].Hidden = true;
          }
          break;
      }
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Picks the grid for the table and applies the given visible-key list to it. An unknown table
  /// does nothing.
  /// </summary>
  private void SetGridColumnVisible(GRIDTABLE gridTable, List<string> columnsTobeShown)
  {
    try
    {
      UltraGrid grid = null;
      switch (gridTable)
      {
        case GRIDTABLE.COMPOUND_TABLE:
          grid = this.ultraGrid;
          break;
        case GRIDTABLE.MULTIPLEMETHOD_TABLE:
          grid = this.ultraGridMultipleMethod;
          break;
        case GRIDTABLE.SUMMARY_TABLE:
          grid = this.ultraGridSummaryView;
          break;
        default:
          return;
      }
      this.SetGridColumnVisible(ref grid, columnsTobeShown);
    }
    catch (Exception ex)
    {
    }
  }

  private void SetGridColumnVisible(ref UltraGrid grid, List<string> columnsTobeShown)
  {
    try
    {
      if (grid == null)
        return;
      // The caller's list is copied, so removing Fragmentor below never changes the list the
      // caller passed in. A null list throws into the silent catch.
      List<string> visibleColumnKeys = new List<string>(columnsTobeShown);
      // This is the same 6490 substring rule as in the column dialog, so Fragmentor stays hidden
      // on those models whatever the list says.
      if (this.m_instrumentModel.Contains("6490") && visibleColumnKeys.Contains("Fragmentor"))
        visibleColumnKeys.Remove("Fragmentor");
      string key = "";
      for (int bandIndex = grid.DisplayLayout.Bands.Count - 1; bandIndex >= 0; --bandIndex)
      {
        for (int columnIndex = grid.DisplayLayout.Bands[bandIndex].Columns.Count - 1; columnIndex >= 0; --columnIndex)
        {
          key = grid.DisplayLayout.Bands[bandIndex].Columns[columnIndex].Key;
          if (visibleColumnKeys.Contains(key))
            grid.DisplayLayout.Bands[bandIndex].Columns[columnIndex].Hidden = false;
          else
            grid.DisplayLayout.Bands[bandIndex].Columns[columnIndex].Hidden = true;
        }
      }
      // The fixed RowSelector and PrecursorIon overrides apply only when this is the compound grid
      // itself, compared by reference.
      if (grid != this.ultraGrid)
        return;
      this.ultraGrid.DisplayLayout.Bands[0].Columns["RowSelector"].Hidden = false;
      this.ultraGrid.DisplayLayout.Bands[3].Columns["PrecursorIon"].Hidden = true;
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Validates method-table rows from fromIndex to toIndex inclusive, in either order. The indexes
  /// are clipped to the row count.
  /// </summary>
  private void ValidateMultipleMethodTableRows(int fromIndex, int toIndex)
  {
    try
    {
      // The bounds are swapped so the caller may pass them in either order. For example, (5, 2)
      // validates rows 2 to 5.
      if (fromIndex > toIndex)
      {
        int oldFromIndex = fromIndex;
        fromIndex = toIndex;
        toIndex = oldFromIndex;
      }
      int count = this.ultraGridMultipleMethod.Rows.Count;
      UltraGridRow gridRow = null;
      // The loop stops at the first index out of range. A negative start therefore validates
      // nothing, even when later indexes would be valid.
      for (int index = fromIndex; index >= 0 && index < count && index <= toIndex; ++index)
      {
        gridRow = this.ultraGridMultipleMethod.Rows[index];
        this.ValidateMultipleMethodTableRow(ref gridRow);
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine("Exception in OptimatorUI.ValidateGridRows(): " + ex.Message);
    }
  }

  private void ValidateMultipleMethodTableRows()
  {
    int count = this.ultraGridMultipleMethod.Rows.Count;
    // With an empty table this passes (0, -1). That is swapped to (-1, 0), so no row is validated.
    this.ValidateMultipleMethodTableRows(0, count - 1);
  }

  /// <summary>
  /// Validates one method row and colours its cells. It returns true only for VALID_RECORD, and
  /// false on any exception.
  /// </summary>
  private bool ValidateMultipleMethodTableRow(ref UltraGridRow gridRow)
  {
    bool isValid;
    try
    {
      // Pending cell edits are committed to the bound data row first, so the validation reads the
      // values the user sees.
      gridRow.Update();
      ArrayList invalidFields = new ArrayList();
      DataRow row = ((DataRowView) gridRow.ListObject).Row;
      string rowID = gridRow.Cells["RowID"].Text;
      Globals.RECORD_VALIDATION validation = this.m_multipleMethodInfo.ValidateRecord(ref row, ref invalidFields);
      OptimatorUI.ChangeGridRowColor(validation, invalidFields, ref gridRow);
      isValid = validation == Globals.RECORD_VALIDATION.VALID_RECORD;
    }
    catch (Exception ex)
    {
      Console.WriteLine("Exception in OptimatorUI.ValidateGridRow( UltraGridRow gridRow): " + ex.Message);
      isValid = false;
    }
    return isValid;
  }

  /// <summary>
  /// Colours every visible cell of the row. White means "reset to default" rather than painting
  /// white. Hidden cells and a null row are left alone.
  /// </summary>
  private static void ChangeGridRowColor(ref UltraGridRow gridRow, Color color)
  {
    if (gridRow == null)
      return;
    ColumnsCollection columnsCollection = gridRow.Band.Columns;
    string key = "";
    for (int index = columnsCollection.Count - 1; index >= 0; --index)
    {
      key = columnsCollection[index].Key;
      if (!columnsCollection[index].Hidden)
      {
        if (color == Color.White)
          gridRow.Cells[key].Appearance.ResetBackColor();
        else
          gridRow.Cells[key].Appearance.BackColor = color;
      }
    }
  }

  /// <summary>
  /// Colours a validated row's visible cells. For DUPLICATE_RECORD or FASTSCAN_METHOD every visible
  /// cell is marked. Otherwise only the cells whose keys are in invalidFields are marked and the
  /// rest are reset. The row's own back colour is always reset, so the colour sits on the cells.
  /// </summary>
  private static void ChangeGridRowColor(
    Globals.RECORD_VALIDATION validation,
    ArrayList invalidFields,
    ref UltraGridRow gridRow)
  {
    try
    {
      ColumnsCollection columnsCollection = gridRow.Band.Columns;
      string key = "";
      if (validation == Globals.RECORD_VALIDATION.VALID_RECORD)
      {
        gridRow.Appearance.ResetBackColor();
        for (int index = columnsCollection.Count - 1; index >= 0; --index)
        {
          key = columnsCollection[index].Key;
          if (!columnsCollection[index].Hidden)
            gridRow.Cells[key].Appearance.ResetBackColor();
        }
      }
      if (validation == Globals.RECORD_VALIDATION.DUPLICATE_RECORD || validation == Globals.RECORD_VALIDATION.FASTSCAN_METHOD)
      {
        gridRow.Appearance.ResetBackColor();
        for (int index = columnsCollection.Count - 1; index >= 0; --index)
        {
          key = columnsCollection[index].Key;
          if (!columnsCollection[index].Hidden)
            gridRow.Cells[key].Appearance.BackColor = Globals.COLOR_ERROR;
        }
      }
      else
      {
        gridRow.Appearance.ResetBackColor();
        for (int index = columnsCollection.Count - 1; index >= 0; --index)
        {
          key = columnsCollection[index].Key;
          if (!columnsCollection[index].Hidden)
          {
            // invalidFields is an ArrayList, so Contains uses Equals, and a string key matches by
            // value.
            if (invalidFields.Contains(key))
              gridRow.Cells[key].Appearance.BackColor = Globals.COLOR_ERROR;
            else
              gridRow.Cells[key].Appearance.ResetBackColor();
          }
        }
      }
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Writes a value to one status-bar panel. The project name panel also sets the window title. A
  /// null value, or a panel not listed here, changes nothing.
  /// </summary>
  private void SetStatusBarPanelText(OptimatorUI.STATUSBAR_PANEL panel, object value)
  {
    if (value == null)
      return;
    try
    {
      if (panel == OptimatorUI.STATUSBAR_PANEL.PROJECTNAME)
      {
        this.ultraStatusBar.Panels["ProjectName"].Text = "Project Name : " + value.ToString();
        // The title carries the project name in brackets, except for "DefaultProject", which gives
        // the bare title.
        if (OptimatorUI.m_optimizerAppMode == OPTIMIZER_APPMODE.PEPTIDE)
          this.Text = !(value.ToString() == "DefaultProject") ? "MassHunter Optimizer for Peptides (" + value.ToString() + ")" : "MassHunter Optimizer for Peptides";
        else
          this.Text = !(value.ToString() == "DefaultProject") ? "MassHunter Optimizer (" + value.ToString() + ")" : "MassHunter Optimizer";
      }
      else if (panel == OptimatorUI.STATUSBAR_PANEL.OPTIMATOR_STATUS)
        this.ultraStatusBar.Panels["OptStatus"].Text = "Optimizer Status : " + value.ToString();
      else if (panel == OptimatorUI.STATUSBAR_PANEL.PROGRESSBAR_CURRENTRECORD)
      {
        // The value is passed through ToString and parsed. Text that is not an integer throws
        // FormatException, which is only logged.
        int progressValue = Convert.ToInt32(value.ToString());
        this.ultraStatusBar.Panels["PrgBarCurrentRecord"].ProgressBarInfo.Value = progressValue;
      }
      else
      {
        if (panel != OptimatorUI.STATUSBAR_PANEL.PROGRESSBAR_ALLRECORDS)
          return;
        int progressValue = Convert.ToInt32(value.ToString());
        this.ultraStatusBar.Panels["PrgBarAllRecords"].ProgressBarInfo.Value = progressValue;
      }
    }
    catch (Exception ex)
    {
      Console.WriteLine("Exception in OptimatorUI.SetStatusBarPanelText(): " + ex.Message);
    }
  }
}

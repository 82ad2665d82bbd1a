// Stands in for the enums of Infragistics.Win.UltraWinGrid, written from the callers in
// AgilentMassSpectrometryOptimator.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    #region Enums

    /// <summary>How a cell or column may be activated and edited.</summary>
    public enum Activation
    {
        AllowEdit,
        NoEdit,
        Disabled
    }

    /// <summary>Actions that PerformAction carries out.</summary>
    public enum UltraGridAction
    {
        AboveCell,
        BelowCell,
        NextCell,
        PrevCell,
        NextCellByTab,
        PrevCellByTab,
        NextRow,
        PrevRow,
        FirstRowInGrid,
        LastRowInGrid,
        EnterEditMode,
        EnterEditModeAndDropdown,
        EnterEditModeLeft,
        EnterEditModeRight,
        ExitEditMode,
        ToggleCheckbox,
        Copy,
        Paste,
        DeleteCellContents,
        DeleteRows
    }

    /// <summary>Clipboard operations a user may do on several cells.</summary>
    [Flags]
    public enum AllowMultiCellOperation
    {
        None = 0,
        Copy = 1,
        CopyWithHeaders = 2,
        Delete = 8,
        Paste = 16,
        Undo = 32
    }

    /// <summary>What a click on a cell does.</summary>
    public enum CellClickAction
    {
        Default,
        Edit,
        EditAndSelectText,
        RowSelect,
        CellSelect
    }

    /// <summary>Where columns can be sized.</summary>
    public enum ColumnSizingArea
    {
        Default,
        EntireColumn
    }

    /// <summary>What a click on a header does.</summary>
    public enum HeaderClickAction
    {
        Default,
        SortSingle,
        SortMulti
    }

    /// <summary>How many items may be selected.</summary>
    public enum SelectType
    {
        Default,
        None,
        Single,
        Extended,
        ExtendedAutoDrag
    }

    /// <summary>Whether child bands are shown.</summary>
    public enum ViewStyle
    {
        SingleBand,
        MultiBand
    }

    /// <summary>The editor style of a column.</summary>
    public enum ColumnStyle
    {
        Default,
        Edit,
        EditButton,
        CheckBox,
        TriStateCheckBox,
        DropDown,
        DropDownList,
        DropDownValidate
    }

    /// <summary>What a row refresh does.</summary>
    public enum RefreshRow
    {
        RefreshDisplay,
        FireInitializeRow,
        ReloadData
    }

    /// <summary>What an empty cell value is written as.</summary>
    public enum Nullable
    {
        Automatic,
        Nothing
    }

    /// <summary>Whether data error info is shown.</summary>
    public enum SupportDataErrorInfo
    {
        Default,
        RowsAndCells
    }

    /// <summary>The kind of error raised through the Error event.</summary>
    public enum ErrorType
    {
        Generic,
        Data,
        MultiCellOperation
    }

    /// <summary>The multi-cell operation that failed.</summary>
    public enum MultiCellOperation
    {
        Copy,
        Delete,
        Paste
    }

    /// <summary>Whether columns may be moved.</summary>
    public enum AllowColMoving
    {
        Default,
        NotAllowed,
        WithinBand,
        WithinGroup
    }

    /// <summary>Whether columns may be sized.</summary>
    public enum AllowColSizing
    {
        Default,
        Free
    }

    /// <summary>How columns fill the grid width.</summary>
    public enum AutoFitStyle
    {
        None,
        ResizeAllColumns
    }

    /// <summary>Which rows a column's auto size measures.</summary>
    public enum ColumnAutoSizeMode
    {
        Default,
        AllRowsInBand
    }

    /// <summary>When equal neighbouring cells are merged.</summary>
    public enum MergedCellStyle
    {
        Default,
        Always,
        OnlyWhenSorted
    }

    /// <summary>When a cell's button is shown.</summary>
    public enum ButtonDisplayStyle
    {
        Default,
        Always
    }

    /// <summary>When edits are written to the data source.</summary>
    public enum UpdateMode
    {
        OnRowChange,
        OnCellChange,
        OnUpdate,
        OnCellChangeOrLostFocus
    }

    #endregion
}

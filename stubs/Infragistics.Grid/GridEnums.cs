// Stands in for the enums of Infragistics.Win.UltraWinGrid, written from the callers in
// 002_AgilentMassSpectrometryOptimator.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    #region Enums

    /// <summary>How a cell or column may be activated and edited.</summary>
    public enum Activation
    {
        AllowEdit,
        ActivateOnly,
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
        Cut,
        Paste,
        DeleteCellContents,
        DeleteRows,
        Undo,
        Redo
    }

    /// <summary>Clipboard operations a user may do on several cells.</summary>
    [Flags]
    public enum AllowMultiCellOperation
    {
        None = 0,
        Copy = 1,
        CopyWithHeaders = 2,
        Cut = 4,
        Delete = 8,
        Paste = 16,
        Undo = 32,
        Redo = 64,
        Reserved = 128,
        Default = 256,
        All = Copy | CopyWithHeaders | Cut | Delete | Paste | Undo | Redo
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
        HeadersOnly,
        CellsOnly,
        EntireColumn
    }

    /// <summary>What a click on a header does.</summary>
    public enum HeaderClickAction
    {
        Default,
        Select,
        SortSingle,
        SortMulti,
        ExternalSortSingle,
        ExternalSortMulti
    }

    /// <summary>How many items may be selected.</summary>
    public enum SelectType
    {
        Default,
        None,
        Single,
        Extended,
        SingleAutoDrag,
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
        DropDownValidate,
        Button,
        Date,
        DateTime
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
        Null,
        EmptyString,
        Nothing,
        Disallow
    }

    /// <summary>Whether data error info is shown.</summary>
    public enum SupportDataErrorInfo
    {
        Default,
        None,
        RowsOnly,
        CellsOnly,
        RowsAndCells
    }

    /// <summary>The kind of error raised through the Error event.</summary>
    public enum ErrorType
    {
        Generic,
        Data,
        Display,
        Print,
        MultiCellOperation,
        Export
    }

    /// <summary>The multi-cell operation that failed.</summary>
    public enum MultiCellOperation
    {
        Copy,
        Cut,
        Delete,
        Paste,
        Undo,
        Redo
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
        None,
        Free,
        Synchronized
    }

    /// <summary>How columns fill the grid width.</summary>
    public enum AutoFitStyle
    {
        None,
        ResizeAllColumns,
        ExtendLastColumn
    }

    /// <summary>Which rows a column's auto size measures.</summary>
    public enum ColumnAutoSizeMode
    {
        Default,
        None,
        VisibleRows,
        SiblingRowsOnly,
        AllRowsInBand
    }

    /// <summary>When equal neighbouring cells are merged.</summary>
    public enum MergedCellStyle
    {
        Default,
        Never,
        Always,
        OnlyWhenSorted
    }

    /// <summary>When a cell's button is shown.</summary>
    public enum ButtonDisplayStyle
    {
        Default,
        Always,
        OnMouseEnter,
        OnCellActivate,
        OnRowActivate
    }

    /// <summary>When edits are written to the data source.</summary>
    public enum UpdateMode
    {
        OnRowChange,
        OnCellChange,
        OnUpdate,
        OnRowChangeOrLostFocus,
        OnCellChangeOrLostFocus
    }

    /// <summary>What kind of items changed selection.</summary>
    public enum SelectChangeType
    {
        Row,
        Cell,
        Column
    }

    #endregion
}

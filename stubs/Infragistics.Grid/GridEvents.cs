// Stands in for the event arguments and delegates of Infragistics.Win.UltraWinGrid, written from
// the callers in AgilentMassSpectrometryOptimator.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    #region Event arguments

    /// <summary>Arguments naming a cell.</summary>
    public class CellEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
    }

    /// <summary>Cancelable arguments naming a cell.</summary>
    public class CancelableCellEventArgs : CancelEventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public CancelableCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
    }

    /// <summary>Arguments of BeforeCellUpdate.</summary>
    public class BeforeCellUpdateEventArgs : CancelableCellEventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) : base(cell)
        {
            NewValue = newValue;
        }

        /// <summary>The value about to be written.</summary>
        public object NewValue { get; private set; }
    }

    /// <summary>Arguments naming a row.</summary>
    public class RowEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public RowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>Arguments of AfterSelectChange.</summary>
    public class AfterSelectChangeEventArgs : EventArgs
    {
    }

    /// <summary>Arguments naming a band.</summary>
    public class BandEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public BandEventArgs(UltraGridBand band)
        {
            Band = band;
        }

        /// <summary>The band.</summary>
        public UltraGridBand Band { get; private set; }
    }

    /// <summary>Arguments of AfterColPosChanged.</summary>
    public class AfterColPosChangedEventArgs : EventArgs
    {
    }

    /// <summary>Arguments of BeforeExitEditMode.</summary>
    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
    }

    /// <summary>Arguments of BeforeRowsDeleted.</summary>
    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg)
        {
            Rows = rows;
            DisplayPromptMsg = displayPromptMsg;
        }

        /// <summary>The rows about to be deleted.</summary>
        public UltraGridRow[] Rows { get; private set; }

        /// <summary>Whether the grid asks the user first.</summary>
        public bool DisplayPromptMsg { get; set; }
    }

    /// <summary>Details of a failed multi-cell operation.</summary>
    public class MultiCellOperationErrorInfo
    {
        /// <summary>What to do after the error.</summary>
        public enum ErrorAction
        {
            Default,
            Continue,
            Revert,
            ClearCellAndContinue
        }

        /// <summary>Creates the details.</summary>
        public MultiCellOperationErrorInfo(MultiCellOperation operation)
        {
            Operation = operation;
            Action = ErrorAction.Default;
        }

        /// <summary>The operation that failed.</summary>
        public MultiCellOperation Operation { get; private set; }

        /// <summary>What the grid does next.</summary>
        public ErrorAction Action { get; set; }
    }

    /// <summary>Arguments of the Error event.</summary>
    public class ErrorEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public ErrorEventArgs(ErrorType errorType, string errorText, MultiCellOperationErrorInfo info)
        {
            ErrorType = errorType;
            ErrorText = errorText;
            MultiCellOperationErrorInfo = info;
        }

        /// <summary>The message.</summary>
        public string ErrorText { get; set; }

        /// <summary>The kind of error.</summary>
        public ErrorType ErrorType { get; private set; }

        /// <summary>Details when a multi-cell operation failed.</summary>
        public MultiCellOperationErrorInfo MultiCellOperationErrorInfo { get; private set; }

        /// <summary>True suppresses the grid's message box.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>Arguments of CellDataError.</summary>
    public class CellDataErrorEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public CellDataErrorEventArgs(bool forceExit)
        {
            RaiseErrorEvent = true;
            StayInEditMode = !forceExit;
        }

        /// <summary>True puts the old value back.</summary>
        public bool RestoreOriginalValue { get; set; }

        /// <summary>True keeps the cell in edit mode.</summary>
        public bool StayInEditMode { get; set; }

        /// <summary>True raises the Error event too.</summary>
        public bool RaiseErrorEvent { get; set; }
    }

    /// <summary>Arguments of DoubleClickCell.</summary>
    public class DoubleClickCellEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public DoubleClickCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        /// <summary>The cell.</summary>
        public UltraGridCell Cell { get; private set; }
    }

    /// <summary>Arguments of DoubleClickRow.</summary>
    public class DoubleClickRowEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public DoubleClickRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }

    /// <summary>Arguments of InitializeRow.</summary>
    public class InitializeRowEventArgs : EventArgs
    {
        /// <summary>Creates the arguments.</summary>
        public InitializeRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        /// <summary>The row.</summary>
        public UltraGridRow Row { get; private set; }
    }

    #endregion

    #region Delegates

    /// <summary>Handler of cell events.</summary>
    public delegate void CellEventHandler(object sender, CellEventArgs e);

    /// <summary>Handler of cancelable cell events.</summary>
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    /// <summary>Handler of BeforeCellUpdate.</summary>
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    /// <summary>Handler of row events.</summary>
    public delegate void RowEventHandler(object sender, RowEventArgs e);

    /// <summary>Handler of AfterSelectChange.</summary>
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    /// <summary>Handler of band events.</summary>
    public delegate void BandEventHandler(object sender, BandEventArgs e);

    /// <summary>Handler of AfterColPosChanged.</summary>
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);

    /// <summary>Handler of BeforeExitEditMode.</summary>
    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

    /// <summary>Handler of BeforeRowsDeleted.</summary>
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    /// <summary>Handler of the Error event.</summary>
    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    /// <summary>Handler of CellDataError.</summary>
    public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);

    /// <summary>Handler of DoubleClickCell.</summary>
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);

    /// <summary>Handler of DoubleClickRow.</summary>
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

    /// <summary>Handler of InitializeRow.</summary>
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    #endregion
}

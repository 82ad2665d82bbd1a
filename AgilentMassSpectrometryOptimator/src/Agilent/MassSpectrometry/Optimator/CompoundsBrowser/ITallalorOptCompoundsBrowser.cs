using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.CompoundsBrowser
{
    #region COMPOUNDS_BROWSER_MODE

    /// <summary>
    /// What the compounds browser is opened for.
    /// </summary>
    public enum COMPOUNDS_BROWSER_MODE
    {
        /// <summary>
        /// Pick records of the database to import into the current project.
        /// </summary>
        COMPOUNDS_BROWSER_MODE_IMPORT
    }

    #endregion

    #region ITallalorOptCompoundsBrowser

    /// <summary>
    /// The compounds browser as the form uses it: a modal view of the database's compound records
    /// that returns the picked ones and tells which were deleted.
    /// </summary>
    public interface ITallalorOptCompoundsBrowser
    {
        /// <summary>
        /// Application mode of the form; only projects of this mode are listed.
        /// </summary>
        OPTIMIZER_APPMODE OptimizerApplicationMode { set; }

        /// <summary>
        /// Folder of the database the browser shows; null when that folder does not exist.
        /// </summary>
        string DefaultDatabasePath { get; }

        /// <summary>
        /// False while the form's current project has unsaved changes, which the database does not
        /// hold yet.
        /// </summary>
        bool IsOptimizerProjectSaved { set; }

        /// <summary>
        /// Sets what the browser is opened for.
        /// </summary>
        void SetBrowserMode(COMPOUNDS_BROWSER_MODE mode);

        /// <summary>
        /// Sets the operating mode of the form (online or simulation).
        /// </summary>
        void SetOptimatorMode(OPTIMATOR_MODE mode);

        /// <summary>
        /// Shows the browser modally; returns the picked records as CompoundInfo XML (the shape of
        /// CompoundsBrowser.xsd), or "" when none was picked.
        /// </summary>
        string ImportRecords();

        /// <summary>
        /// The records deleted from the database during the last ImportRecords, as CompoundInfo XML;
        /// "" when none was deleted.
        /// </summary>
        string GetDeletedRecords();
    }

    #endregion
}

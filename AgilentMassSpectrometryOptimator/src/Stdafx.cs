/*
 * Declares the enumerations used by the optimizer UI: which grid table or band is meant, the
 * command behind each menu entry, the bit flags naming compound-row fields to check, and the
 * results of a message box that offers Yes-to-all and No-to-all answers.
 */
using System.Windows.Forms;
namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    #region Enums


    /// <summary>
    /// NONE is declared first, so it is 0 and is the value of an unset GRIDTABLE.
    /// </summary>
    internal enum GRIDTABLE
    {
        NONE,
        COMPOUND_TABLE,
        MULTIPLEMETHOD_TABLE,
        SUMMARY_TABLE,
        PEPTIDE_TABLE

    }

    /// <summary>
    /// Here NONE is last and equals 4, so an unset BAND is BAND_0, not NONE.
    /// </summary>
    internal enum BAND
    {
        BAND_0,
        BAND_1,
        BAND_2,
        BAND_3,
        NONE

    }


    /// <summary>
    /// Values follow declaration order, so inserting an entry renumbers every entry after it.
    /// </summary>
    internal enum CONTEXT_MENU_ITEMS
    {
        NONE,
        // main menu items
        FILE,
        EDIT,
        VIEW,
        OPTIMIZATION,
        TOOLS,

        // file menu
        NEW_PROJECT,
        LOAD_PROJECT,
        SAVE_PROJECT,
        SAVEAS_PROJECT,
        DELETE_PROJECT,
        SAVE_COMPOUNDS,
        IMPORT_FR_DB,
        IMPORT_FR_EXCEL,
        IMPORT_FR_METHODS,
        EXPORT_TO_EXCEL,
        EXTRACT_PEPTIDE,
         CSV_TO_PSQ,
         UPDATE_RTS,

        // optimization menu
        START_OPTIMIZATION,
        ION_BREAKDOWN_PROFILE,
        STOP_OPTIMIZATION,

        // Edit Menu
        ADD_ROW,
        ADD_CHILDROW,
        DELETE,
        DELETE_ROW,
        CLEAR,
        CLEAR_FRAGMENTOR,
        CLEAR_CE,
        CLEAR_RESULT,
        ADD_NEW_METHOD,
        COPY,
        CUT,
        PASTE,
        FILL,
        FILLDOWN,
        FILLCOLUMN,
        TOGGLE_ROW_EXPANSION,

        // tools menu
        ASSIGN,
        ASSIGNGROUPS,
        ASSIGNSYNONYM,
        ASSIGNCHEMICALCLASS,
        ASSIGNUSERDEFINEDLIST,
         ASSIGNTRADENAMES,
         ASSIGNOTHERNAMES,
        ASSIGNREGMETHOD,
        SHOW_HIDE_COLS,
        SELECT_ALL,

        // Help Menu
        HELP_TOPICS,
        ABOUT_OPTIMIZER,
         EXIT
    }

    /// <summary>
    /// Each field is one bit, so fields combine with OR; ALL sets all eight bits (255), which fills
    /// the byte, so a ninth flag needs a wider base type.
    /// </summary>
    internal enum VALIDATION_COMPOUNDROW : byte
    {
        COMPOUND_NAME = 1,
        GROUP_NAME = 2,
        FORMULA = 4,
        NOMINAL_MASS = 8,
        VIAL_NUMBER = 16,
        CHEMICAL_CLASS = 32,
        SYNONYMS = 64,
        USER_DEFINED_LIS = 128,
        ALL = COMPOUND_NAME | GROUP_NAME | FORMULA | NOMINAL_MASS | VIAL_NUMBER | CHEMICAL_CLASS | SYNONYMS | USER_DEFINED_LIS
    }

    public enum MessageBoxExResult
    {
        None,
        Yes,
        YesToAll,
        No,
        NoToAll,
        Cancel
    }
    #endregion

}

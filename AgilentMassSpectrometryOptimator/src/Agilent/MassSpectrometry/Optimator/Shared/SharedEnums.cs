namespace Agilent.MassSpectrometry.Optimator.Shared
{
    #region Application modes

    /// <summary>
    /// The kind of compounds the optimizer works on. MainProgram starts in SMALLMOL; the -p switch
    /// starts in PEPTIDE, where the name and formula columns hold sequence names and sequences.
    /// </summary>
    public enum OPTIMIZER_APPMODE
    {
        /// <summary>Small molecule compounds (projects of type 'None').</summary>
        SMALLMOL = 0,
        /// <summary>Peptides (projects of type 'Peptide').</summary>
        PEPTIDE = 1
    }

    /// <summary>
    /// How the optimizer reaches the instrument. MainProgram starts ONLINE; the -o switch starts
    /// the offline SIMULATION.
    /// </summary>
    public enum OPTIMATOR_MODE
    {
        /// <summary>Online: the acquisition system is queried and drives the runs.</summary>
        ONLINE = 0,
        /// <summary>Offline: runs are simulated without an instrument.</summary>
        SIMULATION = 1
    }

    /// <summary>
    /// Project kinds as bit flags, so that several kinds can be listed at once.
    /// </summary>
    public enum OPTIMIZER_PROJECT_TYPE
    {
        /// <summary>Small molecule projects (type 'None' or empty).</summary>
        NONE = 1,
        /// <summary>Peptide projects.</summary>
        Peptide = 2,
        /// <summary>Study projects.</summary>
        Study = 4,
        /// <summary>Every project.</summary>
        Multiple = NONE | Peptide | Study,
        /// <summary>The kind given to the optimizer's run data: an LC/MS project.</summary>
        LCMS_PROJECT = 8
    }

    #endregion

    #region Ions and exclusions

    /// <summary>
    /// Polarity of an ion or adduct.
    /// </summary>
    public enum IonPolarity
    {
        /// <summary>Positive ions.</summary>
        Positive = 0,
        /// <summary>Negative ions.</summary>
        Negative = 1,
        /// <summary>Either polarity.</summary>
        DontCare = 2
    }

    /// <summary>
    /// Kinds of exclusion records; each maps to one EType string of the Exclusion table.
    /// </summary>
    public enum ExclusionType
    {
        /// <summary>A neutral loss (formula) of the product ions.</summary>
        NeutralLosses = 0,
        /// <summary>Precursor ion m/z values to exclude.</summary>
        PrecursorIonMz = 1,
        /// <summary>Product ion m/z values to exclude.</summary>
        ProductIonMz = 2,
        /// <summary>Minimum abundance of precursor ions.</summary>
        PrecursorIonAbd = 3,
        /// <summary>Minimum abundance of product ions.</summary>
        ProductIonAbd = 4
    }

    #endregion
}

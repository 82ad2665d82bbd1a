// Stands in for Agilent.ProteinTools.DataDictionary_Sequence (the peptide server's sequence data
// types), written from the callers in AgilentMassSpectrometryOptimator (PeptideInfo.cs).
using System.Collections.Generic;

namespace Agilent.ProteinTools.DataDictionary_Sequence
{
    #region SequenceModification

    /// <summary>
    /// One modification of a sequence: its name and the residue it sits on.
    /// </summary>
    public class SequenceModification
    {
        /// <summary>
        /// Name of the modification, e.g. "Oxidation" or "Phospho".
        /// </summary>
        public string ModificationName { get; set; }

        /// <summary>
        /// Residue of the modification as text: the 1-based position, optionally after the residue
        /// letter ("5", "M5"), or "N-term" / "C-term".
        /// </summary>
        public string ModificationPosition { get; set; }
    }

    #endregion

    #region SequenceModificationCollection

    /// <summary>
    /// The modifications of one sequence.
    /// </summary>
    public class SequenceModificationCollection : List<SequenceModification>
    {
    }

    #endregion

    #region SequenceInformation

    /// <summary>
    /// A peptide: its name, its chain sequences (one-letter amino acid codes) and modifications.
    /// </summary>
    public class SequenceInformation
    {
        #region Fields

        private SequenceModificationCollection m_modifications = new SequenceModificationCollection();

        #endregion

        /// <summary>
        /// Name of the sequence; the sequence itself names it when empty.
        /// </summary>
        public string SequenceName { get; set; }

        /// <summary>
        /// Chain sequences; the chains are joined into one peptide.
        /// </summary>
        public string[] Sequences { get; set; }

        /// <summary>
        /// Modifications of the sequence.
        /// </summary>
        public SequenceModificationCollection Modifications
        {
            get { return m_modifications; }
            set { m_modifications = value ?? new SequenceModificationCollection(); }
        }
    }

    #endregion

    #region SequenceInformationCollection

    /// <summary>
    /// Sequences handed to the fragment prediction.
    /// </summary>
    public class SequenceInformationCollection : List<SequenceInformation>
    {
    }

    #endregion

    #region FragmentIonInformation

    /// <summary>
    /// One predicted fragment ion of a peptide at one precursor charge.
    /// </summary>
    public class FragmentIonInformation
    {
        /// <summary>
        /// Name of the peptide.
        /// </summary>
        public string CompoundName { get; set; }

        /// <summary>
        /// Molecular formula of the modified peptide.
        /// </summary>
        public string Formula { get; set; }

        /// <summary>
        /// Monoisotopic mass of the neutral modified peptide.
        /// </summary>
        public double PeptideMass { get; set; }

        /// <summary>
        /// m/z of the precursor ion.
        /// </summary>
        public double PrecursorIon { get; set; }

        /// <summary>
        /// Charge of the precursor ion.
        /// </summary>
        public int PrecursorIonCharge { get; set; }

        /// <summary>
        /// m/z of the fragment ion.
        /// </summary>
        public double ProductIon { get; set; }

        /// <summary>
        /// Charge of the fragment ion.
        /// </summary>
        public int ProductIonCharge { get; set; }

        /// <summary>
        /// Ion name, e.g. "b3" or "y5".
        /// </summary>
        public string ProductIonName { get; set; }

        /// <summary>
        /// Residue on the N-terminal side of the broken bond.
        /// </summary>
        public string AANTerm { get; set; }

        /// <summary>
        /// Residue on the C-terminal side of the broken bond.
        /// </summary>
        public string AACTerm { get; set; }
    }

    #endregion

    #region FragmentIonInformationCollection

    /// <summary>
    /// Predicted fragment ions.
    /// </summary>
    public class FragmentIonInformationCollection : List<FragmentIonInformation>
    {
    }

    #endregion
}

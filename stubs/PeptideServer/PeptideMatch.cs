// Stands in for Agilent.ProteinTools.PeptideServer.PeptideMatch (the peptide server's fragment
// prediction), written from the callers in AgilentMassSpectrometryOptimator (PeptideInfo.cs and
// the peptide caption map of OptimatorUI.OptSettings.cs): it predicts the b and y fragment ions of each
// modified peptide for the given precursor charges and writes them to a CSV file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.ProteinTools.DataDictionary_Sequence;

namespace Agilent.ProteinTools.PeptideServer
{
    /// <summary>
    /// Predicts the fragment ions of peptides from residue and modification compositions.
    /// </summary>
    public class PeptideMatch
    {
        #region Constants

        /// <summary>
        /// Mass of a proton in u.
        /// </summary>
        private const double PROTON_MASS = 1.00727646688;

        /// <summary>
        /// Column captions of the CSV file, in the order written; the form maps them back to its keys.
        /// </summary>
        private static readonly string[] CSV_COLUMNS = new string[]
        {
            "Compound Name", "Formula", "Nominal Mass", "Precursor Ion", "Precursor Ion Charge",
            "Product Ion", "Product Ion Charge", "Product Ion Name", "AA N-term", "AA C-term"
        };

        /// <summary>
        /// Element order of the written formulas (Hill order for carbon compounds).
        /// </summary>
        private static readonly string[] ELEMENT_ORDER = new string[] { "C", "H", "N", "O", "P", "S", "Se" };

        /// <summary>
        /// Residue compositions (amino acid less water) by one-letter code.
        /// </summary>
        private static readonly Dictionary<char, string> s_residues = new Dictionary<char, string>
        {
            { 'G', "C2H3NO" }, { 'A', "C3H5NO" }, { 'S', "C3H5NO2" }, { 'P', "C5H7NO" },
            { 'V', "C5H9NO" }, { 'T', "C4H7NO2" }, { 'C', "C3H5NOS" }, { 'L', "C6H11NO" },
            { 'I', "C6H11NO" }, { 'N', "C4H6N2O2" }, { 'D', "C4H5NO3" }, { 'Q', "C5H8N2O2" },
            { 'K', "C6H12N2O" }, { 'E', "C5H7NO3" }, { 'M', "C5H9NOS" }, { 'H', "C6H7N3O" },
            { 'F', "C9H9NO" }, { 'R', "C6H12N4O" }, { 'Y', "C9H9NO2" }, { 'W', "C11H10N2O" },
            { 'U', "C3H5NOSe" }
        };

        /// <summary>
        /// Composition change of each known modification, by lower-case name.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, int>> s_modifications = new Dictionary<string, Dictionary<string, int>>(StringComparer.OrdinalIgnoreCase)
        {
            { "Oxidation", Delta("O", 1) },
            { "Hydroxylation", Delta("O", 1) },
            { "Dioxidation", Delta("O", 2) },
            { "Carbamidomethyl", Delta("C", 2, "H", 3, "N", 1, "O", 1) },
            { "Carboxymethyl", Delta("C", 2, "H", 2, "O", 2) },
            { "Phospho", Delta("H", 1, "P", 1, "O", 3) },
            { "Acetyl", Delta("C", 2, "H", 2, "O", 1) },
            { "Methyl", Delta("C", 1, "H", 2) },
            { "Dimethyl", Delta("C", 2, "H", 4) },
            { "Trimethyl", Delta("C", 3, "H", 6) },
            { "Formyl", Delta("C", 1, "O", 1) },
            { "Carbamyl", Delta("C", 1, "H", 1, "N", 1, "O", 1) },
            { "Amidated", Delta("H", 1, "N", 1, "O", -1) },
            { "Deamidated", Delta("H", -1, "N", -1, "O", 1) },
            { "Gln->pyro-Glu", Delta("H", -3, "N", -1) },
            { "Glu->pyro-Glu", Delta("H", -2, "O", -1) },
            { "Nitro", Delta("H", -1, "N", 1, "O", 2) },
            { "Sulfo", Delta("S", 1, "O", 3) }
        };

        #endregion

        #region Public methods

        /// <summary>
        /// Predicts the singly and multiply charged b and y ions of every sequence at every precursor
        /// charge and writes them, one ion a line, to the CSV file (overwritten).
        /// </summary>
        /// <param name="sequences">The peptides with their modifications.</param>
        /// <param name="precursorCharges">Charges of the precursor ions; each fragment is given with charges 1 up to one below the precursor's (at least 1).</param>
        /// <param name="csvFile">Path of the CSV file to write.</param>
        /// <param name="fragmentIons">The ions written.</param>
        /// <exception cref="ArgumentException">A sequence holds an unknown residue, or a modification is unknown or misplaced.</exception>
        public void GetPredictedFragmentIons(SequenceInformationCollection sequences, int[] precursorCharges, string csvFile, out FragmentIonInformationCollection fragmentIons)
        {
            fragmentIons = new FragmentIonInformationCollection();
            foreach (SequenceInformation sequence in sequences)
            {
                PredictIons(sequence, precursorCharges ?? new int[0], fragmentIons);
            }

            using (StreamWriter writer = new StreamWriter(csvFile, false, new UTF8Encoding(false)))
            {
                writer.WriteLine(string.Join(",", CSV_COLUMNS));
                foreach (FragmentIonInformation ion in fragmentIons)
                {
                    writer.WriteLine(string.Join(",", new string[]
                    {
                        Quote(ion.CompoundName), ion.Formula, FormatMass(ion.PeptideMass), FormatMass(ion.PrecursorIon),
                        ion.PrecursorIonCharge.ToString(CultureInfo.InvariantCulture), FormatMass(ion.ProductIon),
                        ion.ProductIonCharge.ToString(CultureInfo.InvariantCulture), ion.ProductIonName, ion.AANTerm, ion.AACTerm
                    }));
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds the ions of one peptide to the collection.
        /// </summary>
        private static void PredictIons(SequenceInformation sequence, int[] precursorCharges, FragmentIonInformationCollection fragmentIons)
        {
            string residues = string.Concat(sequence.Sequences ?? new string[0]).Replace(" ", string.Empty).ToUpperInvariant();
            if (residues.Length < 2)
            {
                throw new ArgumentException("A peptide needs at least two residues: " + residues);
            }

            // Composition of every residue with its modifications.
            List<Dictionary<string, int>> compositions = new List<Dictionary<string, int>>();
            foreach (char residue in residues)
            {
                string formula;
                if (!s_residues.TryGetValue(residue, out formula))
                {
                    throw new ArgumentException("Unknown residue '" + residue + "' in " + residues);
                }
                compositions.Add(ParseFormula(formula));
            }
            foreach (SequenceModification modification in sequence.Modifications)
            {
                Dictionary<string, int> delta;
                if (modification.ModificationName == null || !s_modifications.TryGetValue(modification.ModificationName.Trim(), out delta))
                {
                    throw new ArgumentException("Unknown modification: " + modification.ModificationName);
                }
                Add(compositions[GetResidueIndex(modification.ModificationPosition, residues)], delta, 1);
            }

            string name = string.IsNullOrEmpty(sequence.SequenceName) ? residues : sequence.SequenceName;
            Dictionary<string, int> water = ParseFormula("H2O");
            Dictionary<string, int> peptide = new Dictionary<string, int>(water);
            foreach (Dictionary<string, int> composition in compositions)
            {
                Add(peptide, composition, 1);
            }
            string peptideFormula = FormatFormula(peptide);
            double peptideMass = MSCalculator.CalculateMonoisotopicMass(peptideFormula);

            int count = residues.Length;
            foreach (int precursorCharge in precursorCharges)
            {
                if (precursorCharge <= 0)
                {
                    continue;
                }
                double precursorIon = (peptideMass + precursorCharge * PROTON_MASS) / precursorCharge;
                int maxProductCharge = Math.Max(1, precursorCharge - 1);

                // b(i) holds the first i residues, y(i) the last i residues and water.
                Dictionary<string, int> bComposition = new Dictionary<string, int>();
                for (int i = 1; i < count; i++)
                {
                    Add(bComposition, compositions[i - 1], 1);
                    AddIons(fragmentIons, name, peptideFormula, peptideMass, precursorIon, precursorCharge, maxProductCharge,
                        "b" + i, bComposition, residues[i - 1], residues[i]);
                }
                Dictionary<string, int> yComposition = new Dictionary<string, int>(water);
                for (int i = 1; i < count; i++)
                {
                    Add(yComposition, compositions[count - i], 1);
                    AddIons(fragmentIons, name, peptideFormula, peptideMass, precursorIon, precursorCharge, maxProductCharge,
                        "y" + i, yComposition, residues[count - i - 1], residues[count - i]);
                }
            }
        }

        /// <summary>
        /// Adds one fragment at each product charge.
        /// </summary>
        private static void AddIons(FragmentIonInformationCollection fragmentIons, string name, string peptideFormula, double peptideMass,
            double precursorIon, int precursorCharge, int maxProductCharge, string ionName, Dictionary<string, int> fragment, char nTermResidue, char cTermResidue)
        {
            double fragmentMass = MSCalculator.CalculateMonoisotopicMass(FormatFormula(fragment));
            for (int charge = 1; charge <= maxProductCharge; charge++)
            {
                FragmentIonInformation ion = new FragmentIonInformation();
                ion.CompoundName = name;
                ion.Formula = peptideFormula;
                ion.PeptideMass = peptideMass;
                ion.PrecursorIon = precursorIon;
                ion.PrecursorIonCharge = precursorCharge;
                ion.ProductIon = (fragmentMass + charge * PROTON_MASS) / charge;
                ion.ProductIonCharge = charge;
                ion.ProductIonName = ionName;
                ion.AANTerm = nTermResidue.ToString();
                ion.AACTerm = cTermResidue.ToString();
                fragmentIons.Add(ion);
            }
        }

        /// <summary>
        /// 0-based residue index of a modification position: "N-term", "C-term", "5" or "M5" (the
        /// letter must match the residue).
        /// </summary>
        private static int GetResidueIndex(string position, string residues)
        {
            string text = (position ?? string.Empty).Trim();
            string compact = text.Replace("-", string.Empty).Replace(" ", string.Empty);
            if (string.Equals(compact, "Nterm", StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
            if (string.Equals(compact, "Cterm", StringComparison.OrdinalIgnoreCase))
            {
                return residues.Length - 1;
            }

            int digits = 0;
            while (digits < text.Length && char.IsLetter(text[digits]))
            {
                digits++;
            }
            int number;
            if (!int.TryParse(text.Substring(digits), NumberStyles.None, CultureInfo.InvariantCulture, out number) || number < 1 || number > residues.Length)
            {
                throw new ArgumentException("Invalid modification position '" + position + "' for " + residues);
            }
            if (digits == 1 && char.ToUpperInvariant(text[0]) != residues[number - 1])
            {
                throw new ArgumentException("Modification position '" + position + "' does not match residue " + residues[number - 1]);
            }
            return number - 1;
        }

        /// <summary>
        /// Element counts of a plain formula such as "C5H9NOS".
        /// </summary>
        private static Dictionary<string, int> ParseFormula(string formula)
        {
            Dictionary<string, int> composition = new Dictionary<string, int>();
            int index = 0;
            while (index < formula.Length)
            {
                int start = index++;
                while (index < formula.Length && char.IsLower(formula[index]))
                {
                    index++;
                }
                string symbol = formula.Substring(start, index - start);
                int digitStart = index;
                while (index < formula.Length && char.IsDigit(formula[index]))
                {
                    index++;
                }
                int count = index > digitStart ? int.Parse(formula.Substring(digitStart, index - digitStart), CultureInfo.InvariantCulture) : 1;
                Add(composition, Delta(symbol, count), 1);
            }
            return composition;
        }

        /// <summary>
        /// Writes a composition as a formula in ELEMENT_ORDER, omitting elements with no atoms.
        /// </summary>
        private static string FormatFormula(Dictionary<string, int> composition)
        {
            StringBuilder formula = new StringBuilder();
            foreach (string symbol in ELEMENT_ORDER)
            {
                int count;
                if (composition.TryGetValue(symbol, out count) && count != 0)
                {
                    if (count < 0)
                    {
                        throw new ArgumentException("A modification removes more " + symbol + " than the residue holds");
                    }
                    formula.Append(symbol);
                    if (count > 1)
                    {
                        formula.Append(count.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
            return formula.ToString();
        }

        /// <summary>
        /// Adds factor times the counts of delta to target.
        /// </summary>
        private static void Add(Dictionary<string, int> target, Dictionary<string, int> delta, int factor)
        {
            foreach (KeyValuePair<string, int> element in delta)
            {
                int existing;
                target.TryGetValue(element.Key, out existing);
                target[element.Key] = existing + factor * element.Value;
            }
        }

        /// <summary>
        /// Builds a composition from symbol/count pairs.
        /// </summary>
        private static Dictionary<string, int> Delta(params object[] symbolsAndCounts)
        {
            Dictionary<string, int> delta = new Dictionary<string, int>();
            for (int i = 0; i < symbolsAndCounts.Length; i += 2)
            {
                delta[(string)symbolsAndCounts[i]] = (int)symbolsAndCounts[i + 1];
            }
            return delta;
        }

        /// <summary>
        /// Mass text with four decimals.
        /// </summary>
        private static string FormatMass(double mass)
        {
            return mass.ToString("0.0000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Quotes a CSV value that holds a comma or quote.
        /// </summary>
        private static string Quote(string value)
        {
            if (value.IndexOfAny(new char[] { ',', '"' }) < 0)
            {
                return value;
            }
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}

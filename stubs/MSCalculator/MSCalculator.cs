// Stands in for Agilent.MassSpectrometry.DataAnalysis.MSCalculator (the formula calculator of the
// data-analysis core), written from the callers in AgilentMassSpectrometryOptimator (Globals.cs):
// it checks a molecular formula and computes its monoisotopic mass from the element masses below.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Molecular formula checks and monoisotopic masses. A formula is a run of element symbols, each
    /// with an optional count, with optional nested groups in round or square brackets followed by a
    /// count; blanks between the parts are allowed ("C6H12O6", "C6 H12 O6", "Ca(OH)2").
    /// </summary>
    public static class MSCalculator
    {
        #region Element masses

        /// <summary>
        /// Monoisotopic mass (mass of the most abundant isotope, u) of each element; D stands for 2H.
        /// </summary>
        private static readonly Dictionary<string, double> s_elementMasses = new Dictionary<string, double>(StringComparer.Ordinal)
        {
            { "H", 1.00782503207 }, { "D", 2.0141017778 }, { "He", 4.00260325415 }, { "Li", 7.01600455 },
            { "Be", 9.0121822 }, { "B", 11.0093054 }, { "C", 12.0 }, { "N", 14.0030740048 },
            { "O", 15.99491461956 }, { "F", 18.99840322 }, { "Ne", 19.9924401754 }, { "Na", 22.9897692809 },
            { "Mg", 23.985041700 }, { "Al", 26.98153863 }, { "Si", 27.9769265325 }, { "P", 30.97376163 },
            { "S", 31.97207100 }, { "Cl", 34.96885268 }, { "Ar", 39.9623831225 }, { "K", 38.96370668 },
            { "Ca", 39.96259098 }, { "Sc", 44.9559119 }, { "Ti", 47.9479463 }, { "V", 50.9439595 },
            { "Cr", 51.9405075 }, { "Mn", 54.9380451 }, { "Fe", 55.9349375 }, { "Co", 58.9331950 },
            { "Ni", 57.9353429 }, { "Cu", 62.9295975 }, { "Zn", 63.9291422 }, { "Ga", 68.9255736 },
            { "Ge", 73.9211778 }, { "As", 74.9215965 }, { "Se", 79.9165213 }, { "Br", 78.9183371 },
            { "Kr", 83.911507 }, { "Rb", 84.911789738 }, { "Sr", 87.9056121 }, { "Y", 88.9058483 },
            { "Zr", 89.9047044 }, { "Nb", 92.9063781 }, { "Mo", 97.9054082 }, { "Ru", 101.9043493 },
            { "Rh", 102.905504 }, { "Pd", 105.903486 }, { "Ag", 106.905097 }, { "Cd", 113.9033585 },
            { "In", 114.903878 }, { "Sn", 119.9021947 }, { "Sb", 120.9038157 }, { "Te", 129.9062244 },
            { "I", 126.904473 }, { "Xe", 131.9041535 }, { "Cs", 132.905451933 }, { "Ba", 137.9052472 },
            { "La", 138.9063533 }, { "Ce", 139.9054387 }, { "Pr", 140.9076528 }, { "Nd", 141.9077233 },
            { "Sm", 151.9197324 }, { "Eu", 152.9212303 }, { "Gd", 157.9241039 }, { "Tb", 158.9253468 },
            { "Dy", 163.9291748 }, { "Ho", 164.9303221 }, { "Er", 165.9302931 }, { "Tm", 168.9342133 },
            { "Yb", 173.9388621 }, { "Lu", 174.9407718 }, { "Hf", 179.9465500 }, { "Ta", 180.9479958 },
            { "W", 183.9509312 }, { "Re", 186.9557531 }, { "Os", 191.9614807 }, { "Ir", 192.9629264 },
            { "Pt", 194.9647911 }, { "Au", 196.9665687 }, { "Hg", 201.9706430 }, { "Tl", 204.9744275 },
            { "Pb", 207.9766521 }, { "Bi", 208.9803987 }, { "Th", 232.0380553 }, { "U", 238.0507882 }
        };

        #endregion

        #region Public methods

        /// <summary>
        /// True when the formula parses and names only known elements.
        /// </summary>
        /// <param name="formula">Molecular formula, e.g. "C6H12O6".</param>
        public static bool FormulaIsValid(string formula)
        {
            Dictionary<string, int> composition;
            return TryParse(formula, out composition);
        }

        /// <summary>
        /// Monoisotopic mass of the formula in u.
        /// </summary>
        /// <param name="formula">Molecular formula, e.g. "C6H12O6" (180.0634).</param>
        /// <exception cref="ArgumentException">The formula is not valid.</exception>
        public static double CalculateMonoisotopicMass(string formula)
        {
            Dictionary<string, int> composition;
            if (!TryParse(formula, out composition))
            {
                throw new ArgumentException("Invalid formula: " + formula, "formula");
            }

            double mass = 0.0;
            foreach (KeyValuePair<string, int> element in composition)
            {
                mass += s_elementMasses[element.Key] * element.Value;
            }
            return mass;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Parses the formula into element counts; false on empty text, unknown elements, unbalanced
        /// brackets or any other character.
        /// </summary>
        private static bool TryParse(string formula, out Dictionary<string, int> composition)
        {
            composition = null;
            if (string.IsNullOrEmpty(formula) || formula.Trim().Length == 0)
            {
                return false;
            }

            int position = 0;
            Dictionary<string, int> result = ParseGroup(formula, ref position, '\0');
            if (result == null || position != formula.Length || result.Count == 0)
            {
                return false;
            }
            composition = result;
            return true;
        }

        /// <summary>
        /// Parses elements and bracket groups up to the closing bracket (or the end when closing is
        /// '\0'); null when the text is not a formula.
        /// </summary>
        private static Dictionary<string, int> ParseGroup(string formula, ref int position, char closing)
        {
            Dictionary<string, int> group = new Dictionary<string, int>(StringComparer.Ordinal);
            while (position < formula.Length)
            {
                char current = formula[position];
                if (char.IsWhiteSpace(current))
                {
                    position++;
                }
                else if (current == '(' || current == '[')
                {
                    position++;
                    Dictionary<string, int> inner = ParseGroup(formula, ref position, current == '(' ? ')' : ']');
                    if (inner == null || inner.Count == 0)
                    {
                        return null;
                    }
                    int multiplier = ReadCount(formula, ref position);
                    foreach (KeyValuePair<string, int> element in inner)
                    {
                        AddCount(group, element.Key, element.Value * multiplier);
                    }
                }
                else if (current == ')' || current == ']')
                {
                    if (current != closing)
                    {
                        return null;
                    }
                    position++;
                    return group;
                }
                else if (current >= 'A' && current <= 'Z')
                {
                    string symbol = current.ToString();
                    position++;
                    if (position < formula.Length && formula[position] >= 'a' && formula[position] <= 'z')
                    {
                        symbol += formula[position];
                        position++;
                    }
                    if (!s_elementMasses.ContainsKey(symbol))
                    {
                        return null;
                    }
                    AddCount(group, symbol, ReadCount(formula, ref position));
                }
                else
                {
                    return null;
                }
            }
            // The end of the text closes only the outermost level.
            return closing == '\0' ? group : null;
        }

        /// <summary>
        /// Reads the count after an element or group; 1 when none is written.
        /// </summary>
        private static int ReadCount(string formula, ref int position)
        {
            int start = position;
            while (position < formula.Length && char.IsDigit(formula[position]))
            {
                position++;
            }
            if (position == start)
            {
                return 1;
            }
            return int.Parse(formula.Substring(start, position - start), NumberStyles.None, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds a count to an element of the composition.
        /// </summary>
        private static void AddCount(Dictionary<string, int> composition, string symbol, int count)
        {
            int existing;
            composition.TryGetValue(symbol, out existing);
            composition[symbol] = existing + count;
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// The settings of an optimization run and the results it measured.
    /// </summary>
    public class OptimatorRunData : IOptRunData
    {
        #region Nested types

        /// <summary>A compound of the run.</summary>
        internal class RunCompound
        {
            public string CompoundID;
            public string CompoundName;
            public string Formula;
            public double Mass;
            /// <summary>The ions entered for the compound (known ions), each with its method; empty for unknown ions. One at m/z 0 marks a method row without ions.</summary>
            public List<PrecursorResult> Ions = new List<PrecursorResult>();
        }

        /// <summary>An acquisition method of the run.</summary>
        internal class RunMethod
        {
            public string ProjectMethodID;
            public string MethodName;
            public string Polarity;
        }

        /// <summary>What was measured for one precursor ion of a compound with a method.</summary>
        internal class PrecursorResult
        {
            public RunCompound Compound;
            public string ProjectMethodID;
            public double Mz;
            public int Charge;
            public float Fragmentor;
            public float Abundance;
            public SortedDictionary<float, float> FragmentorRamp = new SortedDictionary<float, float>();
            public List<ProductResult> Products = new List<ProductResult>();
            public DateTime DateOptimized;
        }

        /// <summary>What was measured for one product ion of a precursor ion.</summary>
        internal class ProductResult
        {
            public double Mz;
            public float CollisionEnergy;
            public float Abundance;
            public float CellAccelVoltage;
            public SortedDictionary<float, float> CollisionEnergyRamp = new SortedDictionary<float, float>();
        }

        #endregion

        #region Member variables

        private static bool s_bIsOptimizerWorklistRun;

        private float[] m_positiveAdducts = new float[0];
        private float[] m_negativeAdducts = new float[0];
        private float[] m_chargeStates = new float[0];
        private float[] m_neutralLosses = new float[0];
        private float[] m_precursorExclusions = new float[0];
        private float[] m_productExclusions = new float[0];
        private float[] m_precursorRangeFrom = new float[0];
        private float[] m_precursorRangeTo = new float[0];
        private float[] m_productRangeFrom = new float[0];
        private float[] m_productRangeTo = new float[0];
        private bool m_bExcludePrecursors;
        private bool m_bExcludeProducts;
        private bool m_bPrecExcludeMZ;
        private bool m_bPrecExcludeMinAbundance;
        private bool m_bProdExcludeMZ;
        private bool m_bProdExcludeMinAbundance;
        private bool m_bProdExcludeNeutralLosses;
        private float[] m_fragmentorRange = new float[6];
        private bool m_bFragmentorRangeEnabled;
        private float[] m_collisionEnergyRange = new float[6];
        private bool m_bCollisionEnergyRangeEnabled;
        private float m_fixedFragmentor;
        private bool m_bFixedFragmentorEnabled;
        private float m_fixedCellAccelV = -1;
        private bool m_bCEFormulaEnabled;
        private float m_minimumScanMassAbsolute;
        private int m_minimumScanMassPercent;
        private bool m_bLowMassInPercent;
        private string m_reportLocation = "";

        private List<RunCompound> m_compounds = new List<RunCompound>();
        private List<RunMethod> m_methods = new List<RunMethod>();
        private List<PrecursorResult> m_results = new List<PrecursorResult>();
        private object m_resultsLock = new object();

        #endregion

        #region Properties

        /// <summary>
        /// True while the run was started from a worklist.
        /// </summary>
        public static bool IsOptimizerWorklistRun
        {
            get { return s_bIsOptimizerWorklistRun; }
            set { s_bIsOptimizerWorklistRun = value; }
        }

        /// <summary>Name of the project, empty for the default project.</summary>
        public string ProjectName { get; set; }

        /// <summary>Kind of the project.</summary>
        public OPTIMIZER_PROJECT_TYPE ProjectType { get; set; }

        /// <summary>Precursor ions below this abundance are left out.</summary>
        public long MinimumPrecursorAbundance { get; set; }

        /// <summary>Product ions below this abundance are left out.</summary>
        public int MinimumProductAbundance { get; set; }

        /// <summary>Product ions below this m/z are left out; setting it selects the absolute cut-off.</summary>
        public float MinimumScanMassAbsolute
        {
            get { return m_minimumScanMassAbsolute; }
            set { m_minimumScanMassAbsolute = value; m_bLowMassInPercent = false; }
        }

        /// <summary>Product ions below this percentage of the precursor m/z are left out; setting it selects the percentage cut-off.</summary>
        public int MinimumScanMassPercent
        {
            get { return m_minimumScanMassPercent; }
            set { m_minimumScanMassPercent = value; m_bLowMassInPercent = true; }
        }

        /// <summary>Folder of the data files of the run.</summary>
        public string OptimatorDataPath { get; set; }

        /// <summary>How the sample reaches the ion source.</summary>
        public SampleIntroductionMethod SampleIntroductionMethod { get; set; }

        /// <summary>Refine the best fragmentor with the fine step.</summary>
        public bool EnableFineFragOptimization { get; set; }

        /// <summary>Refine the best collision energy with the fine step.</summary>
        public bool EnableFineCEOptimization { get; set; }

        /// <summary>Take the most abundant precursor ion instead of the first adduct in priority order.</summary>
        public bool UseMostAbundantPrecursorIon { get; set; }

        /// <summary>The MRM option of the run.</summary>
        public bool RunMRMOption { get; set; }

        /// <summary>The multi-compound run uses MRM.</summary>
        public bool IsMultiCompoundMRMRun { get; set; }

        /// <summary>The multi-compound run uses the one method MultiCompoundMethodId.</summary>
        public bool MultiCompoundMultiMethodRun { get; set; }

        /// <summary>Project method ID of a multi-compound run over several methods.</summary>
        public string MultiCompoundMethodId { get; set; }

        /// <summary>Optimize every charge state.</summary>
        public bool PerformMultiChargedOptimization { get; set; }

        /// <summary>Send the instrument into standby after the run.</summary>
        public bool GoIntoStandbyModeAfterOptimization { get; set; }

        /// <summary>Dwell time of each scan in ms.</summary>
        public int DwellTimeConstant { get; set; }

        /// <summary>Write the report workbook when the run ends.</summary>
        public bool PrintPreviewReport { get; set; }

        /// <summary>Several compounds are optimized together.</summary>
        public bool PerformMultiCompoundMRMRun { get; set; }

        /// <summary>Folder of the report workbook of the last run, empty when none was written.</summary>
        public string ReportLocation
        {
            get { return m_reportLocation; }
            internal set { m_reportLocation = value ?? ""; }
        }

        #endregion

        #region Setters

        /// <summary>Adduct masses for positive and negative methods.</summary>
        public void SetAdductIons(float[] positiveAdducts, float[] negativeAdducts)
        {
            m_positiveAdducts = positiveAdducts ?? new float[0];
            m_negativeAdducts = negativeAdducts ?? new float[0];
        }

        /// <summary>Charge states to form precursor ions with.</summary>
        public void SetChargeStates(float[] chargeStates)
        {
            m_chargeStates = chargeStates ?? new float[0];
        }

        /// <summary>Neutral losses whose product ions are left out.</summary>
        public void SetNeutralLosses(float[] neutralLosses)
        {
            m_neutralLosses = neutralLosses ?? new float[0];
        }

        /// <summary>Precursor and product m/z values to leave out.</summary>
        public void SetExclusionMasses(bool excludePrecursors, float[] precursorMasses, bool excludeProducts, float[] productMasses)
        {
            m_bExcludePrecursors = excludePrecursors;
            m_precursorExclusions = precursorMasses ?? new float[0];
            m_bExcludeProducts = excludeProducts;
            m_productExclusions = productMasses ?? new float[0];
        }

        /// <summary>Precursor and product m/z ranges to leave out.</summary>
        public void SetExclusionRanges(float[] precursorFrom, float[] precursorTo, float[] productFrom, float[] productTo)
        {
            m_precursorRangeFrom = precursorFrom ?? new float[0];
            m_precursorRangeTo = precursorTo ?? new float[0];
            m_productRangeFrom = productFrom ?? new float[0];
            m_productRangeTo = productTo ?? new float[0];
        }

        /// <summary>Which precursor exclusions apply.</summary>
        public void SetPrecExclusionDetails(bool excludeMZValues, bool excludeMinAbundance)
        {
            m_bPrecExcludeMZ = excludeMZValues;
            m_bPrecExcludeMinAbundance = excludeMinAbundance;
        }

        /// <summary>Which product exclusions apply.</summary>
        public void SetProdExclusionDetails(bool excludeMZValues, bool excludeMinAbundance, bool excludeNeutralLosses)
        {
            m_bProdExcludeMZ = excludeMZValues;
            m_bProdExcludeMinAbundance = excludeMinAbundance;
            m_bProdExcludeNeutralLosses = excludeNeutralLosses;
        }

        /// <summary>
        /// Fragmentor ramp. The fine steps, whole fine steps from the best value, run from best + fineFrom
        /// to best + fineTo; when both are 0 it is one coarse step on each side of the best coarse value.
        /// </summary>
        public void SetFragmentorRange(float from, float to, float step, float fineFrom, float fineTo, float fineStep, bool enabled)
        {
            m_fragmentorRange = new float[] { from, to, step, fineFrom, fineTo, fineStep };
            m_bFragmentorRangeEnabled = enabled;
        }

        /// <summary>Collision energy ramp, with the fine window as for the fragmentor.</summary>
        public void SetCollisionEnergyRange(float from, float to, float step, float fineFrom, float fineTo, float fineStep, bool enabled)
        {
            m_collisionEnergyRange = new float[] { from, to, step, fineFrom, fineTo, fineStep };
            m_bCollisionEnergyRangeEnabled = enabled;
        }

        /// <summary>A fixed fragmentor to use instead of the ramp.</summary>
        public void SetFixedFragmentor(float fragmentor, bool enabled)
        {
            m_fixedFragmentor = fragmentor;
            m_bFixedFragmentorEnabled = enabled;
        }

        /// <summary>The cell accelerator voltage of the results; below 0 the configured value is used.</summary>
        public void SetFixedCellAccelV(float cellAccelVoltage)
        {
            m_fixedCellAccelV = cellAccelVoltage;
        }

        /// <summary>
        /// Starts the collision energy ramp of each entered product ion from the energy in its row,
        /// which the form fills from its own formula; slope and intercept are not used.
        /// </summary>
        public void SetCEFormula(float slope, float intercept, bool enabled)
        {
            m_bCEFormulaEnabled = enabled;
        }

        /// <summary>
        /// The compounds (rows of CompoundList.xsd, one compound may have several rows) and the
        /// methods (rows of MethodInfo.xsd) of the run. A row with a method and a precursor ion
        /// (and a product ion) gives an entered ion of its compound; a row with a method only, one at m/z 0.
        /// </summary>
        public void SetCompoundsInfo(string compoundsXml, string methodsXml)
        {
            List<RunCompound> compounds = new List<RunCompound>();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(compoundsXml);
            foreach (XmlNode row in doc.SelectNodes("//Compound"))
            {
                string compoundID = Field(row, "CompoundID");
                if (string.IsNullOrEmpty(compoundID))
                {
                    continue;
                }
                RunCompound compound = compounds.Find(delegate(RunCompound c) { return c.CompoundID == compoundID; });
                if (compound == null)
                {
                    compound = new RunCompound();
                    compound.CompoundID = compoundID;
                    compound.CompoundName = Field(row, "CompoundName");
                    compound.Formula = Field(row, "Formula");
                    double.TryParse(Field(row, "NominalMass"), NumberStyles.Float, CultureInfo.InvariantCulture, out compound.Mass);
                    compounds.Add(compound);
                }
                AddEnteredIon(compound, row);
            }

            List<RunMethod> methods = new List<RunMethod>();
            if (!string.IsNullOrEmpty(methodsXml))
            {
                doc = new XmlDocument();
                doc.LoadXml(methodsXml);
                foreach (XmlNode row in doc.SelectNodes("//Method"))
                {
                    RunMethod method = new RunMethod();
                    method.ProjectMethodID = Field(row, "ProjectMethodID");
                    method.MethodName = Field(row, "MethodName");
                    method.Polarity = Field(row, "Polarity");
                    methods.Add(method);
                }
            }
            m_compounds = compounds;
            m_methods = methods;
        }

        /// <summary>Keeps the precursor ion of a row with a method (m/z 0 for none), and its product ion with the entered energy (-1 for none).</summary>
        private static void AddEnteredIon(RunCompound compound, XmlNode row)
        {
            string methodID = Field(row, "ProjectMethodID");
            double mz;
            int charge;
            if (methodID.Length == 0)
            {
                return;
            }
            double.TryParse(Field(row, "PrecursorIon"), NumberStyles.Float, CultureInfo.InvariantCulture, out mz);
            PrecursorResult precursor = compound.Ions.Find(delegate(PrecursorResult p) { return p.ProjectMethodID == methodID && p.Mz == mz; });
            if (precursor == null)
            {
                precursor = new PrecursorResult();
                precursor.ProjectMethodID = methodID;
                precursor.Mz = mz;
                precursor.Charge = int.TryParse(Field(row, "PrecursorIonCharge"), out charge) && charge > 0 ? charge : 1;
                compound.Ions.Add(precursor);
            }
            ProductResult product = new ProductResult();
            if (double.TryParse(Field(row, "ProductIon"), NumberStyles.Float, CultureInfo.InvariantCulture, out product.Mz) && product.Mz > 0)
            {
                if (!float.TryParse(Field(row, "CollisionEnergy"), NumberStyles.Float, CultureInfo.InvariantCulture, out product.CollisionEnergy))
                {
                    product.CollisionEnergy = -1;
                }
                precursor.Products.Add(product);
            }
        }

        private static string Field(XmlNode row, string name)
        {
            XmlNode node = row.SelectSingleNode(name);
            return node == null ? "" : node.InnerText.Trim();
        }

        #endregion

        #region Run settings for the engine

        /// <summary>Compounds of the run.</summary>
        internal List<RunCompound> Compounds
        {
            get { return m_compounds; }
        }

        /// <summary>Methods the run uses: the one chosen for a multi-method run, else all.</summary>
        internal List<RunMethod> GetRunMethods()
        {
            if (PerformMultiCompoundMRMRun && MultiCompoundMultiMethodRun && !string.IsNullOrEmpty(MultiCompoundMethodId))
            {
                return m_methods.FindAll(delegate(RunMethod m) { return string.Equals(m.ProjectMethodID, MultiCompoundMethodId, StringComparison.OrdinalIgnoreCase); });
            }
            return new List<RunMethod>(m_methods);
        }

        /// <summary>Methods a compound runs with: those of its rows, or all the run's methods when it has no entered ion.</summary>
        internal List<RunMethod> GetRunMethods(RunCompound compound)
        {
            return GetRunMethods().FindAll(delegate(RunMethod m)
            {
                return !compound.Ions.Exists(delegate(PrecursorResult ion) { return ion.Mz > 0; }) || compound.Ions.Exists(delegate(PrecursorResult ion) { return string.Equals(ion.ProjectMethodID, m.ProjectMethodID, StringComparison.OrdinalIgnoreCase); });
            });
        }

        /// <summary>The precursor ions entered for a compound with a method (a method row without ions gives none).</summary>
        internal static List<PrecursorResult> GetEnteredIons(RunCompound compound, string projectMethodID)
        {
            return compound.Ions.FindAll(delegate(PrecursorResult ion) { return ion.Mz > 0 && string.Equals(ion.ProjectMethodID, projectMethodID, StringComparison.OrdinalIgnoreCase); });
        }

        /// <summary>The m/z values of the precursor ions a compound forms with a polarity, in adduct priority order, grouped by charge.</summary>
        internal List<KeyValuePair<int, double>> GetPrecursorIons(RunCompound compound, string polarity)
        {
            List<KeyValuePair<int, double>> ions = new List<KeyValuePair<int, double>>();
            float[] adducts = IsNegative(polarity) ? m_negativeAdducts : m_positiveAdducts;
            foreach (int charge in GetCharges())
            {
                foreach (float adduct in adducts)
                {
                    ions.Add(new KeyValuePair<int, double>(charge, Math.Round((compound.Mass + charge * adduct) / charge, 4)));
                }
            }
            return ions;
        }

        /// <summary>True for a negative polarity.</summary>
        internal static bool IsNegative(string polarity)
        {
            return string.Equals(polarity, "Negative", StringComparison.OrdinalIgnoreCase);
        }

        private List<int> GetCharges()
        {
            List<int> charges = new List<int>();
            foreach (float charge in m_chargeStates)
            {
                int z = (int)Math.Round(charge);
                if (z > 0 && !charges.Contains(z))
                {
                    charges.Add(z);
                }
            }
            if (charges.Count == 0)
            {
                charges.Add(1);
            }
            return charges;
        }

        /// <summary>True when a precursor ion is left out by its m/z.</summary>
        internal bool IsPrecursorExcluded(double mz)
        {
            return m_bExcludePrecursors && m_bPrecExcludeMZ &&
                IsInList(mz, m_precursorExclusions, m_precursorRangeFrom, m_precursorRangeTo);
        }

        /// <summary>True when a precursor ion is left out by its abundance.</summary>
        internal bool IsPrecursorBelowMinimum(float abundance)
        {
            return m_bExcludePrecursors && m_bPrecExcludeMinAbundance && abundance < MinimumPrecursorAbundance;
        }

        /// <summary>
        /// True when a product ion of a precursor is left out: not below the precursor, below the
        /// low-mass cut-off, a neutral loss, an excluded m/z or below the minimum abundance.
        /// </summary>
        internal bool IsProductExcluded(double precursorMz, double productMz, float abundance)
        {
            float tolerance = Optimizer.pConfig.massTolerance;
            if (abundance <= 0 || productMz > precursorMz - tolerance)
            {
                return true;
            }
            double cutOff = m_bLowMassInPercent ? precursorMz * m_minimumScanMassPercent / 100.0 : m_minimumScanMassAbsolute;
            if (productMz < cutOff)
            {
                return true;
            }
            if (m_bExcludeProducts && m_bProdExcludeNeutralLosses)
            {
                foreach (float loss in m_neutralLosses)
                {
                    if (Math.Abs(precursorMz - productMz - loss) < tolerance)
                    {
                        return true;
                    }
                }
            }
            if (m_bExcludeProducts && m_bProdExcludeMZ &&
                IsInList(productMz, m_productExclusions, m_productRangeFrom, m_productRangeTo))
            {
                return true;
            }
            return m_bExcludeProducts && m_bProdExcludeMinAbundance && abundance < MinimumProductAbundance;
        }

        private static bool IsInList(double mz, float[] masses, float[] rangeFrom, float[] rangeTo)
        {
            foreach (float mass in masses)
            {
                if (Math.Abs(mz - mass) < Optimizer.pConfig.massTolerance)
                {
                    return true;
                }
            }
            for (int i = Math.Min(rangeFrom.Length, rangeTo.Length) - 1; i >= 0; i--)
            {
                if (mz >= rangeFrom[i] && mz <= rangeTo[i])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Coarse fragmentor values: the fixed one, the ramp, or the default.</summary>
        internal List<float> GetCoarseFragmentors()
        {
            if (m_bFixedFragmentorEnabled)
            {
                return new List<float>(new float[] { m_fixedFragmentor });
            }
            if (!m_bFragmentorRangeEnabled)
            {
                return new List<float>(new float[] { Optimizer.pConfig.defaultFragmentor });
            }
            return GetSteps(m_fragmentorRange[0], m_fragmentorRange[1], m_fragmentorRange[2]);
        }

        /// <summary>Fine fragmentor values around the best coarse one; empty when fine optimization is off.</summary>
        internal List<float> GetFineFragmentors(float best)
        {
            if (m_bFixedFragmentorEnabled || !m_bFragmentorRangeEnabled || !EnableFineFragOptimization)
            {
                return new List<float>();
            }
            return GetFineSteps(best, m_fragmentorRange);
        }

        /// <summary>Coarse collision energies: the ramp, or the default.</summary>
        internal List<float> GetCoarseCollisionEnergies()
        {
            if (!m_bCollisionEnergyRangeEnabled)
            {
                return new List<float>(new float[] { Optimizer.pConfig.defaultCollisionEnergy });
            }
            return GetSteps(m_collisionEnergyRange[0], m_collisionEnergyRange[1], m_collisionEnergyRange[2]);
        }

        /// <summary>Fine collision energies around the best coarse one; empty when fine optimization is off.</summary>
        internal List<float> GetFineCollisionEnergies(float best)
        {
            if (!m_bCollisionEnergyRangeEnabled || !EnableFineCEOptimization)
            {
                return new List<float>();
            }
            return GetFineSteps(best, m_collisionEnergyRange);
        }

        /// <summary>
        /// Collision energies one fine step apart around an entered energy (one of them) when the run
        /// starts from the entered values; empty when it does not or no energy was entered (below 0).
        /// </summary>
        internal List<float> GetInitialCollisionEnergies(float entered)
        {
            if (!m_bCEFormulaEnabled || entered < 0)
            {
                return new List<float>();
            }
            return GetFineSteps(entered, m_collisionEnergyRange);
        }

        /// <summary>Cell accelerator voltage of the results.</summary>
        internal float GetCellAccelVoltage(OPTIMIZER_APPMODE appMode)
        {
            if (m_fixedCellAccelV >= 0)
            {
                return m_fixedCellAccelV;
            }
            return appMode == OPTIMIZER_APPMODE.PEPTIDE ? Optimizer.pConfig.cellAccelVoltageForPeptide : Optimizer.pConfig.cellAccelVoltage;
        }

        /// <summary>Dwell time of one scan in ms.</summary>
        internal int GetDwellTime()
        {
            return DwellTimeConstant > 0 ? DwellTimeConstant : Optimizer.pConfig.defaultDwellTime;
        }

        private static List<float> GetSteps(float from, float to, float step)
        {
            List<float> steps = new List<float>();
            if (step <= 0)
            {
                steps.Add(from);
                if (to != from)
                {
                    steps.Add(to);
                }
                return steps;
            }
            for (int i = 0; from + i * step <= to + 0.0001f; i++)
            {
                steps.Add(from + i * step);
            }
            return steps;
        }

        private static List<float> GetFineSteps(float best, float[] range)
        {
            List<float> steps = new List<float>();
            float fineStep = range[5];
            if (fineStep <= 0)
            {
                return steps;
            }
            float low = best + range[3];
            float high = best + range[4];
            if (range[3] == 0 && range[4] == 0)
            {
                low = best - Math.Max(range[2], fineStep);
                high = best + Math.Max(range[2], fineStep);
            }
            low = best - (float)Math.Floor((best - low) / fineStep + 0.0001f) * fineStep;
            for (int i = 0; low + i * fineStep <= high + 0.0001f; i++)
            {
                steps.Add(low + i * fineStep);
            }
            return steps;
        }

        #endregion

        #region Results

        /// <summary>Forgets the results of the last run.</summary>
        internal void ClearResults()
        {
            lock (m_resultsLock)
            {
                m_results.Clear();
            }
            m_reportLocation = "";
        }

        /// <summary>Keeps the results of a precursor ion.</summary>
        internal void AddResult(PrecursorResult result)
        {
            lock (m_resultsLock)
            {
                m_results.Add(result);
            }
        }

        /// <summary>All results of the run.</summary>
        internal List<PrecursorResult> GetAllResults()
        {
            lock (m_resultsLock)
            {
                return new List<PrecursorResult>(m_results);
            }
        }

        /// <summary>
        /// Results of a compound ("CompoundID" or "CompoundID|precursor m/z") with a method.
        /// </summary>
        public void GetResults(string methodId, string compoundId, ref string result, ref float[,] fragmentorRamp, ref float[,] collisionEnergyRamp)
        {
            string[] parts = (compoundId ?? "").Split('|');
            double precursor = -1;
            if (parts.Length > 1)
            {
                double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out precursor);
            }
            List<PrecursorResult> found = GetAllResults().FindAll(delegate(PrecursorResult r)
            {
                return r.Compound.CompoundID == parts[0] &&
                    (string.IsNullOrEmpty(methodId) || r.ProjectMethodID == methodId) &&
                    (precursor < 0 || Math.Abs(r.Mz - precursor) <= Optimizer.pConfig.massTolerance);
            });

            result = found.Count > 0 ? WriteResultXml(found) : "";

            List<KeyValuePair<double, SortedDictionary<float, float>>> fragmentorRows = new List<KeyValuePair<double, SortedDictionary<float, float>>>();
            List<KeyValuePair<double, SortedDictionary<float, float>>> energyRows = new List<KeyValuePair<double, SortedDictionary<float, float>>>();
            foreach (PrecursorResult precursorResult in found)
            {
                fragmentorRows.Add(new KeyValuePair<double, SortedDictionary<float, float>>(precursorResult.Mz, precursorResult.FragmentorRamp));
                foreach (ProductResult product in precursorResult.Products)
                {
                    energyRows.Add(new KeyValuePair<double, SortedDictionary<float, float>>(product.Mz, product.CollisionEnergyRamp));
                }
            }
            fragmentorRamp = MakeRampMatrix(fragmentorRows);
            collisionEnergyRamp = MakeRampMatrix(energyRows);
        }

        /// <summary>
        /// Lays ramps out as a matrix: row 0 holds the voltages, column 0 the ions. The engine
        /// measures the ions of a compound with a method at the same voltages.
        /// </summary>
        private static float[,] MakeRampMatrix(List<KeyValuePair<double, SortedDictionary<float, float>>> rows)
        {
            List<float> voltages = new List<float>();
            foreach (KeyValuePair<double, SortedDictionary<float, float>> row in rows)
            {
                foreach (float voltage in row.Value.Keys)
                {
                    if (!voltages.Contains(voltage))
                    {
                        voltages.Add(voltage);
                    }
                }
            }
            voltages.Sort();
            float[,] matrix = new float[rows.Count + 1, voltages.Count + 1];
            for (int column = 0; column < voltages.Count; column++)
            {
                matrix[0, column + 1] = voltages[column];
            }
            for (int line = 0; line < rows.Count; line++)
            {
                matrix[line + 1, 0] = (float)rows[line].Key;
                for (int column = 0; column < voltages.Count; column++)
                {
                    float abundance;
                    rows[line].Value.TryGetValue(voltages[column], out abundance);
                    matrix[line + 1, column + 1] = abundance;
                }
            }
            return matrix;
        }

        /// <summary>
        /// Writes results as compound-list XML (CompoundList.xsd): one row per product ion, or one
        /// row for a precursor ion without product ions.
        /// </summary>
        private string WriteResultXml(List<PrecursorResult> results)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                writer.WriteStartElement("CompoundList");
                foreach (PrecursorResult precursor in results)
                {
                    if (precursor.Products.Count == 0)
                    {
                        WriteResultRow(writer, precursor, null, false);
                    }
                    for (int i = 0; i < precursor.Products.Count; i++)
                    {
                        WriteResultRow(writer, precursor, precursor.Products[i], i == 0);
                    }
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        private void WriteResultRow(XmlWriter writer, PrecursorResult precursor, ProductResult product, bool isPrimary)
        {
            writer.WriteStartElement("Compound");
            writer.WriteElementString("CompoundID", precursor.Compound.CompoundID);
            writer.WriteElementString("CompoundName", precursor.Compound.CompoundName);
            writer.WriteElementString("Formula", precursor.Compound.Formula);
            writer.WriteElementString("NominalMass", Number(precursor.Compound.Mass));
            writer.WriteElementString("ProjectMethodID", precursor.ProjectMethodID);
            writer.WriteElementString("PrecursorIon", Number(precursor.Mz));
            writer.WriteElementString("PrecursorIonCharge", precursor.Charge.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("Fragmentor", Number(precursor.Fragmentor));
            if (product != null)
            {
                writer.WriteElementString("ProductIon", Number(product.Mz));
                writer.WriteElementString("ProductIonCharge", precursor.Charge.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("CollisionEnergy", Number(product.CollisionEnergy));
                writer.WriteElementString("Abundance", Number(product.Abundance));
                writer.WriteElementString("CellAcceleratorVoltage", Number(product.CellAccelVoltage));
                writer.WriteElementString("IsPrimaryMRM", isPrimary.ToString());
                writer.WriteElementString("IsTriggerMRM", false.ToString());
            }
            else
            {
                writer.WriteElementString("Abundance", Number(precursor.Abundance));
            }
            writer.WriteElementString("DateOptimized", precursor.DateOptimized.ToString("s", CultureInfo.InvariantCulture));
            writer.WriteElementString("Flagged", false.ToString());
            writer.WriteElementString("InstrumentID", InstrumentID ?? "");
            writer.WriteElementString("InstrumentModel", InstrumentModel ?? "");
            writer.WriteEndElement();
        }

        private static string Number(double value)
        {
            return value.ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>Identifier of the instrument that measured the results.</summary>
        internal string InstrumentID { get; set; }

        /// <summary>Model of the instrument that measured the results.</summary>
        internal string InstrumentModel { get; set; }

        #endregion

        #region Cycle times

        /// <summary>
        /// Cycle time in ms of the coarse fragmentor ramp with a method: every precursor ion at
        /// every coarse fragmentor, one dwell time and inter-scan delay each.
        /// </summary>
        public float GetFragCycleTime(string methodName, ref int usedSpectra)
        {
            usedSpectra = CountPrecursorIons(methodName, out _) * GetCoarseFragmentors().Count;
            return usedSpectra * GetScanTime();
        }

        /// <summary>Cycle time in ms of the fine fragmentor ramp with a method.</summary>
        public float GetFineFragCycleTime(string methodName, ref int usedSpectra)
        {
            usedSpectra = CountPrecursorIons(methodName, out _) * GetFineFragmentors(0).Count;
            return usedSpectra * GetScanTime();
        }

        /// <summary>
        /// Cycle time in ms of the coarse collision energy ramp with a method: every product ion
        /// kept of every precursor ion at every coarse energy. allSpectra counts the fine steps too.
        /// </summary>
        public float GetCECycleTime(string methodName, ref int allSpectra, ref int usedSpectra)
        {
            int ions;
            CountPrecursorIons(methodName, out ions);
            usedSpectra = ions * GetCoarseCollisionEnergies().Count;
            allSpectra = usedSpectra + ions * GetFineCollisionEnergies(0).Count;
            return usedSpectra * GetScanTime();
        }

        private float GetScanTime()
        {
            return GetDwellTime() + Optimizer.pConfig.interScanDelay;
        }

        /// <summary>Precursor and product ions of a method: a compound's entered ones for it, else the adducts' with maxProductIons each; a compound that does not run with the method counts none.</summary>
        private int CountPrecursorIons(string methodName, out int productIons)
        {
            RunMethod method = m_methods.Find(delegate(RunMethod m) { return string.Equals(m.MethodName, methodName, StringComparison.OrdinalIgnoreCase); });
            string polarity = method == null ? "Positive" : method.Polarity;
            int count = 0;
            productIons = 0;
            foreach (RunCompound compound in m_compounds)
            {
                if (method != null && !GetRunMethods(compound).Contains(method))
                {
                    continue;
                }
                List<PrecursorResult> entered = GetEnteredIons(compound, method == null ? null : method.ProjectMethodID);
                int precursors = entered.Count > 0 ? entered.Count : GetPrecursorIons(compound, polarity).Count;
                count += precursors;
                productIons += entered.Count > 0 ? 0 : precursors * Optimizer.pConfig.maxProductIons;
                foreach (PrecursorResult ion in entered)
                {
                    productIons += ion.Products.Count > 0 ? ion.Products.Count : Optimizer.pConfig.maxProductIons;
                }
            }
            return count;
        }

        #endregion
    }
}

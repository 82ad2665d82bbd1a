using System;
using System.Collections.Generic;
using System.Threading;
using Agilent.MassSpectrometry.Optimator.Shared;
using AGTQQQSHAREDTYPESLib;
using Instrument;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// The optimizer engine. It runs the optimization of the compounds given in its run data on a
    /// worker thread: it forms the precursor ions, ramps the fragmentor, picks product ions, ramps
    /// the collision energy, and reports its progress through OptimatorStatusEvent.
    /// </summary>
    public class Optimizer
    {
        #region Nested types

        /// <summary>
        /// Handler of the optimizer's status events, raised on the run's worker thread.
        /// </summary>
        public delegate void OptimatorStatusEventHandler(object sender, OptimatorStatusEventArgs args);

        /// <summary>
        /// Arguments of a status event.
        /// </summary>
        public class OptimatorStatusEventArgs : EventArgs
        {
            private OptimatorStatusInfo m_status;

            /// <summary>
            /// Creates the arguments carrying a status.
            /// </summary>
            public OptimatorStatusEventArgs(OptimatorStatusInfo status)
            {
                m_status = status;
            }

            /// <summary>
            /// The status.
            /// </summary>
            public OptimatorStatusInfo pStatus
            {
                get { return m_status; }
            }
        }

        /// <summary>
        /// Ends a run when Stop was called.
        /// </summary>
        private class RunStoppedException : Exception
        {
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Settings of the optimizer engine.
        /// </summary>
        public static OptimizerConfig pConfig = new OptimizerConfig();

        private OPTIMIZER_APPMODE m_appMode;
        private AcquisitionSystem m_acquisition;
        private OptVoyagerAdapter m_voyagerAdapter;
        private OptimatorRunData m_runData = new OptimatorRunData();
        private volatile bool m_bStopRequested;
        private volatile bool m_bPaused;
        private volatile bool m_bRunning;

        #endregion

        #region Events

        /// <summary>
        /// Raised on the worker thread as a run goes on.
        /// </summary>
        public event OptimatorStatusEventHandler OptimatorStatusEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Most coarse steps of a fragmentor ramp.
        /// </summary>
        public int MaxFragmentorSteps
        {
            get { return pConfig.maxFragmentorSteps; }
        }

        /// <summary>
        /// Most coarse steps of a collision energy ramp.
        /// </summary>
        public int MaxCESteps
        {
            get { return pConfig.maxCESteps; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Connects the optimizer to the acquisition system.
        /// </summary>
        public void Init(OPTIMIZER_APPMODE appMode)
        {
            InitOffline(appMode);
            try
            {
                m_acquisition.Connect();
            }
            catch (Exception e)
            {
                throw new OptimizerException("Cannot connect to the acquisition system: " + e.Message, e);
            }
        }

        /// <summary>
        /// Prepares the optimizer without connecting to the acquisition system; runs are simulated.
        /// </summary>
        public void InitOffline(OPTIMIZER_APPMODE appMode)
        {
            m_appMode = appMode;
            m_acquisition = new AcquisitionSystem();
            m_voyagerAdapter = new OptVoyagerAdapter(m_acquisition);
        }

        /// <summary>
        /// The adapter to the acquisition system; null before Init.
        /// </summary>
        public IOptVoyagerAdapter GetVoyagerAdapter()
        {
            return m_voyagerAdapter;
        }

        /// <summary>
        /// The run data the next run uses and the last run filled.
        /// </summary>
        public IOptRunData GetOptimatorRunDataObject()
        {
            return m_runData;
        }

        #endregion

        #region Run control

        /// <summary>
        /// Checks that the run data can be acquired: there are compounds and methods, the ramps
        /// lie in the instrument's ranges, and the fragmentor ramp of one compound fits the
        /// instrument's scan segments.
        /// </summary>
        public bool ValidateScanSegments(out string message)
        {
            message = "";
            if (m_acquisition == null)
            {
                message = "The optimizer is not initialized.";
                return false;
            }
            if (m_runData.Compounds.Count == 0 || m_runData.GetRunMethods().Count == 0)
            {
                message = "There is no compound or no method to optimize.";
                return false;
            }
            if (!IsInRange(m_runData.GetCoarseFragmentors(), MSParameterType.FragmentorCoarse))
            {
                message = "The fragmentor values lie outside the instrument's range.";
                return false;
            }
            if (!IsInRange(m_runData.GetCoarseCollisionEnergies(), MSParameterType.CollisionEnergy))
            {
                message = "The collision energies lie outside the instrument's range.";
                return false;
            }
            foreach (OptimatorRunData.RunMethod method in m_runData.GetRunMethods())
            {
                int usedSpectra = 0;
                m_runData.GetFragCycleTime(method.MethodName, ref usedSpectra);
                usedSpectra /= m_runData.Compounds.Count;
                if (usedSpectra > m_acquisition.MaxScanSegments)
                {
                    message = string.Format("The fragmentor ramp needs {0} scan segments with method {1}; the instrument allows {2}.",
                        usedSpectra, method.MethodName, m_acquisition.MaxScanSegments);
                    return false;
                }
            }
            return true;
        }

        private bool IsInRange(List<float> values, MSParameterType parameter)
        {
            SteppedRange range = m_acquisition.GetParameterRange(parameter);
            return values.TrueForAll(delegate(float v) { return v >= range.low && v <= range.high; });
        }

        /// <summary>
        /// Starts an optimization of the run data on a worker thread.
        /// </summary>
        public void Optimize()
        {
            StartRun(false);
        }

        /// <summary>
        /// Starts an ion breakdown profile: the fragmentor ramp of the precursor ions, without
        /// product ion optimization.
        /// </summary>
        public void IonBreakdownProfile()
        {
            StartRun(true);
        }

        /// <summary>
        /// Ends the running run at its next step; it then reports OPTIMATORPROC_STOP_REQUEST.
        /// </summary>
        public void Stop()
        {
            m_bStopRequested = true;
            m_bPaused = false;
        }

        /// <summary>
        /// Holds the running run at its next step, or lets a held run go on.
        /// </summary>
        public void Pause()
        {
            m_bPaused = !m_bPaused;
        }

        private void StartRun(bool bProfileOnly)
        {
            if (m_acquisition == null)
            {
                throw new OptimizerException("The optimizer is not initialized.");
            }
            if (m_bRunning)
            {
                throw new OptimizerException("An optimization is already running.");
            }
            if (m_runData.Compounds.Count == 0)
            {
                throw new OptimizerException("There is no compound to optimize.");
            }
            m_bStopRequested = false;
            m_bPaused = false;
            m_bRunning = true;
            m_runData.ClearResults();
            m_runData.InstrumentID = m_acquisition.InstrumentId;
            m_runData.InstrumentModel = m_acquisition.Model;
            Thread runThread = new Thread(delegate() { Run(bProfileOnly); });
            runThread.IsBackground = true;
            runThread.Start();
        }

        #endregion

        #region Run

        /// <summary>
        /// The run: every compound with its methods, then the report. The run counts as ended
        /// before its last status is raised, so a handler may start the next run.
        /// </summary>
        private void Run(bool bProfileOnly)
        {
            OPTIMATOR_STATUS_TYPE endStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE;
            string errorText = "";
            try
            {
                List<OptimatorRunData.RunCompound> compounds = m_runData.Compounds;
                List<OptimatorRunData.RunMethod> methods = m_runData.GetRunMethods();
                if (methods.Count == 0)
                {
                    throw new OptimizerException("There is no acquisition method to optimize with.");
                }
                int total = 0;
                foreach (OptimatorRunData.RunCompound compound in compounds)
                {
                    total += m_runData.GetRunMethods(compound).Count;
                }
                int done = 0;
                foreach (OptimatorRunData.RunCompound compound in compounds)
                {
                    string methodID = "";
                    methods = m_runData.GetRunMethods(compound);
                    for (int i = 0; i < methods.Count; i++)
                    {
                        methodID = methods[i].ProjectMethodID;
                        RaiseStatus(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ONGOING, compound.CompoundID, methodID, i * 100 / methods.Count, done * 100 / total, -1, "");
                        foreach (OptimatorRunData.PrecursorResult result in OptimizeCompound(compound, methods[i], bProfileOnly))
                        {
                            m_runData.AddResult(result);
                            RaiseStatus(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_RESULTS_READY, compound.CompoundID, methodID,
                                (i + 1) * 100 / methods.Count, done * 100 / total, (int)Math.Round(result.Mz), "");
                        }
                        done++;
                    }
                    RaiseStatus(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_COMPOUND_DONE, compound.CompoundID, methodID, 100, done * 100 / Math.Max(total, 1), -1, "");
                }
                if (m_runData.PrintPreviewReport)
                {
                    m_runData.ReportLocation = OptimizerReport.Write(m_runData, m_voyagerAdapter.OptimatorDataHome);
                }
                if (m_runData.GoIntoStandbyModeAfterOptimization)
                {
                    m_acquisition.GoToStandby();
                }
            }
            catch (RunStoppedException)
            {
                endStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_STOP_REQUEST;
            }
            catch (Exception e)
            {
                endStatus = OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR;
                errorText = e.Message;
            }
            m_bRunning = false;
            int percent = endStatus == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE ? 100 : 0;
            RaiseStatus(endStatus, "", "", percent, percent, -1, errorText);
        }

        /// <summary>
        /// Optimizes one compound with one method: its entered precursor ions with their entered
        /// product ions, or the ions it finds. Every ion is measured at every voltage of the
        /// compound's ramps.
        /// </summary>
        private List<OptimatorRunData.PrecursorResult> OptimizeCompound(OptimatorRunData.RunCompound compound,
            OptimatorRunData.RunMethod method, bool bProfileOnly)
        {
            List<OptimatorRunData.PrecursorResult> entered = OptimatorRunData.GetEnteredIons(compound, method.ProjectMethodID);
            List<OptimatorRunData.PrecursorResult> results = entered.Count == 0 ? FindPrecursorIons(compound, method) : new List<OptimatorRunData.PrecursorResult>();
            List<float> fragmentors = new List<float>();
            foreach (OptimatorRunData.PrecursorResult ion in entered)
            {
                results.Add(RampFragmentor(compound, method, ion.Mz, ion.Charge));
            }
            foreach (OptimatorRunData.PrecursorResult precursor in results)
            {
                fragmentors.AddRange(precursor.FragmentorRamp.Keys);
            }
            foreach (OptimatorRunData.PrecursorResult precursor in results)
            {
                MeasureFragmentors(precursor, method.Polarity, fragmentors);
            }
            if (bProfileOnly)
            {
                return results;
            }

            for (int i = 0; i < results.Count; i++)
            {
                List<OptimatorRunData.ProductResult> products = entered.Count > 0 && entered[i].Products.Count > 0 ?
                    entered[i].Products : FindProductIons(results[i], method.Polarity);
                foreach (OptimatorRunData.ProductResult product in products)
                {
                    RampCollisionEnergy(results[i], product.Mz, product.CollisionEnergy, method.Polarity);
                }
            }
            List<float> energies = new List<float>();
            foreach (OptimatorRunData.PrecursorResult precursor in results)
            {
                precursor.Products.ForEach(delegate(OptimatorRunData.ProductResult p) { energies.AddRange(p.CollisionEnergyRamp.Keys); });
            }
            foreach (OptimatorRunData.PrecursorResult precursor in results)
            {
                precursor.Products.ForEach(delegate(OptimatorRunData.ProductResult p) { MeasureEnergies(precursor, p, method.Polarity, energies); });
            }
            return results;
        }

        /// <summary>
        /// Finds the precursor ions of a compound with a method. For each charge state the
        /// precursor ions of the adducts are ramped in priority order and the first one with a
        /// signal is kept, or the most abundant one when adduct priority is ignored; excluded
        /// precursors are left out.
        /// </summary>
        private List<OptimatorRunData.PrecursorResult> FindPrecursorIons(OptimatorRunData.RunCompound compound, OptimatorRunData.RunMethod method)
        {
            List<OptimatorRunData.PrecursorResult> results = new List<OptimatorRunData.PrecursorResult>();
            OptimatorRunData.PrecursorResult chosen = null;
            int charge = 0;
            foreach (KeyValuePair<int, double> ion in m_runData.GetPrecursorIons(compound, method.Polarity))
            {
                if (ion.Key != charge)
                {
                    AddChosen(results, chosen);
                    chosen = null;
                    charge = ion.Key;
                }
                if ((chosen != null && !m_runData.UseMostAbundantPrecursorIon) || m_runData.IsPrecursorExcluded(ion.Value))
                {
                    continue;
                }
                OptimatorRunData.PrecursorResult precursor = RampFragmentor(compound, method, ion.Value, ion.Key);
                if (precursor.Abundance > 0 && !m_runData.IsPrecursorBelowMinimum(precursor.Abundance) &&
                    (chosen == null || precursor.Abundance > chosen.Abundance))
                {
                    chosen = precursor;
                }
            }
            AddChosen(results, chosen);
            return results;
        }

        private static void AddChosen(List<OptimatorRunData.PrecursorResult> results, OptimatorRunData.PrecursorResult chosen)
        {
            if (chosen != null)
            {
                results.Add(chosen);
            }
        }

        /// <summary>
        /// Ramps the fragmentor for a precursor ion (coarse, then fine around the best) and keeps
        /// the voltage with the highest abundance.
        /// </summary>
        private OptimatorRunData.PrecursorResult RampFragmentor(OptimatorRunData.RunCompound compound,
            OptimatorRunData.RunMethod method, double mz, int charge)
        {
            OptimatorRunData.PrecursorResult precursor = new OptimatorRunData.PrecursorResult();
            precursor.Compound = compound;
            precursor.ProjectMethodID = method.ProjectMethodID;
            precursor.Mz = mz;
            precursor.Charge = charge;
            precursor.DateOptimized = DateTime.Now;

            MeasureFragmentors(precursor, method.Polarity, m_runData.GetCoarseFragmentors());
            MeasureFragmentors(precursor, method.Polarity, m_runData.GetFineFragmentors(precursor.Fragmentor));
            return precursor;
        }

        private void MeasureFragmentors(OptimatorRunData.PrecursorResult precursor, string polarity, List<float> fragmentors)
        {
            SteppedRange range = m_acquisition.GetParameterRange(MSParameterType.FragmentorCoarse);
            foreach (float fragmentor in fragmentors)
            {
                if (fragmentor < range.low || fragmentor > range.high || precursor.FragmentorRamp.ContainsKey(fragmentor))
                {
                    continue;
                }
                WaitForNextStep();
                float abundance = (float)m_acquisition.MeasurePrecursorAbundance(polarity, precursor.Mz, fragmentor, m_runData.GetDwellTime());
                precursor.FragmentorRamp.Add(fragmentor, abundance);
                if (abundance > precursor.Abundance)
                {
                    precursor.Abundance = abundance;
                    precursor.Fragmentor = fragmentor;
                }
            }
        }

        /// <summary>
        /// Takes product ion scans of a precursor at its fragmentor over the coarse collision
        /// energies, leaves out the excluded product ions and gives the most abundant ones,
        /// without an energy (-1).
        /// </summary>
        private List<OptimatorRunData.ProductResult> FindProductIons(OptimatorRunData.PrecursorResult precursor, string polarity)
        {
            Dictionary<double, float> spectrum = new Dictionary<double, float>();
            foreach (float energy in m_runData.GetCoarseCollisionEnergies())
            {
                WaitForNextStep();
                foreach (KeyValuePair<double, double> peak in m_acquisition.ProductIonScan(polarity, precursor.Mz, precursor.Fragmentor, energy, m_runData.GetDwellTime()))
                {
                    float best;
                    if (!spectrum.TryGetValue(peak.Key, out best) || peak.Value > best)
                    {
                        spectrum[peak.Key] = (float)peak.Value;
                    }
                }
            }

            List<KeyValuePair<double, float>> kept = new List<KeyValuePair<double, float>>();
            foreach (KeyValuePair<double, float> peak in spectrum)
            {
                if (!m_runData.IsProductExcluded(precursor.Mz, peak.Key, peak.Value))
                {
                    kept.Add(peak);
                }
            }
            kept.Sort(delegate(KeyValuePair<double, float> a, KeyValuePair<double, float> b) { return b.Value.CompareTo(a.Value); });
            if (kept.Count > pConfig.maxProductIons)
            {
                kept.RemoveRange(pConfig.maxProductIons, kept.Count - pConfig.maxProductIons);
            }

            List<OptimatorRunData.ProductResult> products = new List<OptimatorRunData.ProductResult>();
            foreach (KeyValuePair<double, float> peak in kept)
            {
                OptimatorRunData.ProductResult product = new OptimatorRunData.ProductResult();
                product.Mz = peak.Key;
                product.CollisionEnergy = -1;
                products.Add(product);
            }
            return products;
        }

        /// <summary>
        /// Ramps the collision energy of a product ion of a precursor: around its entered energy
        /// when the run starts from the entered values, one fine step further out while the best is
        /// at the edge of the measured ones; else coarse and then fine around the best.
        /// </summary>
        private void RampCollisionEnergy(OptimatorRunData.PrecursorResult precursor, double mz, float enteredEnergy, string polarity)
        {
            OptimatorRunData.ProductResult product = new OptimatorRunData.ProductResult();
            product.Mz = mz;
            product.CellAccelVoltage = m_runData.GetCellAccelVoltage(m_appMode);
            List<float> initial = m_runData.GetInitialCollisionEnergies(enteredEnergy);
            MeasureEnergies(precursor, product, polarity, initial.Count > 0 ? initial : m_runData.GetCoarseCollisionEnergies());
            if (initial.Count == 0)
            {
                MeasureEnergies(precursor, product, polarity, m_runData.GetFineCollisionEnergies(product.CollisionEnergy));
            }
            int measured = 0;
            while (initial.Count > 1 && measured < product.CollisionEnergyRamp.Count)
            {
                measured = product.CollisionEnergyRamp.Count;
                float step = initial[1] - initial[0];
                MeasureEnergies(precursor, product, polarity, new List<float>(new float[] { product.CollisionEnergy - step, product.CollisionEnergy + step }));
            }
            precursor.Products.Add(product);
        }

        private void MeasureEnergies(OptimatorRunData.PrecursorResult precursor, OptimatorRunData.ProductResult product, string polarity, List<float> energies)
        {
            SteppedRange range = m_acquisition.GetParameterRange(MSParameterType.CollisionEnergy);
            foreach (float energy in energies)
            {
                if (energy < range.low || energy > range.high || product.CollisionEnergyRamp.ContainsKey(energy))
                {
                    continue;
                }
                WaitForNextStep();
                float abundance = (float)m_acquisition.MeasureTransition(polarity, precursor.Mz, precursor.Fragmentor, product.Mz, energy, m_runData.GetDwellTime());
                product.CollisionEnergyRamp.Add(energy, abundance);
                if (abundance > product.Abundance || product.CollisionEnergyRamp.Count == 1)
                {
                    product.Abundance = abundance;
                    product.CollisionEnergy = energy;
                }
            }
        }

        /// <summary>
        /// Holds while the run is paused and ends it when a stop was requested.
        /// </summary>
        private void WaitForNextStep()
        {
            while (m_bPaused && !m_bStopRequested)
            {
                Thread.Sleep(50);
            }
            if (m_bStopRequested)
            {
                throw new RunStoppedException();
            }
        }

        private void RaiseStatus(OPTIMATOR_STATUS_TYPE type, string compoundID, string methodID, int compoundPercent,
            int runPercent, int precursorIon, string errorText)
        {
            OptimatorStatusEventHandler handler = OptimatorStatusEvent;
            if (handler == null)
            {
                return;
            }
            OptimatorStatusInfo status = new OptimatorStatusInfo();
            status.StatusType = type;
            status.ActiveCompoundID = compoundID;
            status.ActiveMethodID = methodID;
            status.CompoundProgressPercent = compoundPercent;
            status.OptimatorProgressPercent = runPercent;
            status.PrecursorIon = precursorIon;
            status.ErrorText = errorText;
            handler(this, new OptimatorStatusEventArgs(status));
        }

        #endregion
    }
}

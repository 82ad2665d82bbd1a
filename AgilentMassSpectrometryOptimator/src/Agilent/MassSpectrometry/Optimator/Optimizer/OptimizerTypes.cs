using System;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    #region Enumerations

    /// <summary>
    /// Status of the optimizer. The engine reports the OPTIMATORPROC_* values through its status
    /// event; the form keeps the same type for its own state (idle, started, ...).
    /// </summary>
    public enum OPTIMATOR_STATUS_TYPE
    {
        /// <summary>No run is active.</summary>
        OPTIMATORPROC_IDLE,
        /// <summary>The optimizer is initializing.</summary>
        OPTSTATUS_INIT,
        /// <summary>A run has been started and the controls are locked.</summary>
        OPTIMIZATION_STARTED,
        /// <summary>The engine waits for data from the instrument.</summary>
        OPTIMATORPROC_WAIT_FOR_DATA,
        /// <summary>The engine is optimizing a compound.</summary>
        OPTIMATORPROC_ONGOING,
        /// <summary>The run was stopped on request.</summary>
        OPTIMATORPROC_STOP_REQUEST,
        /// <summary>Results of a compound (precursor ion) can be read with GetResults.</summary>
        OPTIMATORPROC_RESULTS_READY,
        /// <summary>A compound is done with every method.</summary>
        OPTIMATORPROC_COMPOUND_DONE,
        /// <summary>The run is complete.</summary>
        OPTIMATORPROC_DONE,
        /// <summary>The run ended with an error.</summary>
        OPTIMATORPROC_ERROR,
        /// <summary>The connection to the acquisition system was lost.</summary>
        OPTIMATORPROC_LOST_ENGINE_CONNECTION
    }

    /// <summary>
    /// How the sample reaches the ion source.
    /// </summary>
    public enum SampleIntroductionMethod
    {
        /// <summary>Infusion from a syringe pump started by hand.</summary>
        MANUAL_INFUSION,
        /// <summary>Infusion by the autosampler (loop injection).</summary>
        AUTOMATIC_INFUSION,
        /// <summary>Injection through the LC pump (chromatographic injection).</summary>
        HPLC
    }

    /// <summary>
    /// Scan type of an acquisition method.
    /// </summary>
    public enum METHOD_SCANTYPE
    {
        /// <summary>Multiple reaction monitoring.</summary>
        SCANTYPE_MRM,
        /// <summary>Dynamic (retention time scheduled) multiple reaction monitoring.</summary>
        SCANTYPE_MRM_DYNAMIC,
        /// <summary>Any other scan type.</summary>
        SCANTYPE_OTHER
    }

    #endregion

    #region Data types

    /// <summary>
    /// What an acquisition method says about itself.
    /// </summary>
    public class METHOD_INFO
    {
        /// <summary>Polarity: Positive or Negative.</summary>
        public string polarity = "";

        /// <summary>Name of the ion source.</summary>
        public string ionSource = "";

        /// <summary>Mode of the ion source.</summary>
        public string ionMode = "";

        /// <summary>Scan type as the method names it.</summary>
        public string scanType = "";

        /// <summary>True when the method scans too fast for optimization.</summary>
        public bool fastScan;
    }

    /// <summary>
    /// Status carried by an optimizer status event.
    /// </summary>
    public class OptimatorStatusInfo
    {
        /// <summary>The status.</summary>
        public OPTIMATOR_STATUS_TYPE StatusType { get; set; }

        /// <summary>Compound being optimized.</summary>
        public string ActiveCompoundID { get; set; }

        /// <summary>Project method ID being used.</summary>
        public string ActiveMethodID { get; set; }

        /// <summary>Progress of the current compound, 0 to 100.</summary>
        public int CompoundProgressPercent { get; set; }

        /// <summary>Progress of the whole run, 0 to 100.</summary>
        public int OptimatorProgressPercent { get; set; }

        /// <summary>Error text of an error status.</summary>
        public string ErrorText { get; set; }

        /// <summary>Precursor ion (rounded m/z) whose results are ready, or -1 for the whole compound.</summary>
        public int PrecursorIon { get; set; }
    }

    /// <summary>
    /// Settings of the optimizer engine.
    /// </summary>
    public class OptimizerConfig
    {
        /// <summary>Default cell accelerator voltage for small molecules.</summary>
        public float cellAccelVoltage = 7;

        /// <summary>Default cell accelerator voltage for peptides.</summary>
        public float cellAccelVoltageForPeptide = 5;

        /// <summary>Most coarse steps of a fragmentor ramp.</summary>
        public int maxFragmentorSteps = 5;

        /// <summary>Most coarse steps of a collision energy ramp.</summary>
        public int maxCESteps = 7;

        /// <summary>Fragmentor used when no fragmentor range or value is given.</summary>
        public float defaultFragmentor = 135;

        /// <summary>Collision energy used when no collision energy range is given.</summary>
        public float defaultCollisionEnergy = 20;

        /// <summary>Most product ions kept per precursor ion.</summary>
        public int maxProductIons = 4;

        /// <summary>m/z window within which a mass counts as the same ion.</summary>
        public float massTolerance = 0.5f;

        /// <summary>Dwell time in ms when the run data gives none.</summary>
        public int defaultDwellTime = 20;

        /// <summary>Pause between two scans in ms.</summary>
        public int interScanDelay = 5;
    }

    #endregion

    /// <summary>
    /// Error raised by the optimizer engine.
    /// </summary>
    public class OptimizerException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public OptimizerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with its message and cause.
        /// </summary>
        public OptimizerException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}

namespace Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace
{
    #region Trace levels

    /// <summary>
    /// Verbosity levels passed to TraceMe by the splash screen manager; a higher level traces more
    /// detail.
    /// </summary>
    internal static class TraceVerbosityEnum
    {
        /// <summary>
        /// Normal tracing.
        /// </summary>
        public const int NORMAL = 1;

        /// <summary>
        /// Full (detailed) tracing.
        /// </summary>
        public const int FULL = 3;
    }

    /// <summary>
    /// Level passed to TraceMe for tracing of helper routines.
    /// </summary>
    internal static class TraceLevel
    {
        /// <summary>
        /// Most detailed level: entry, exit and exceptions of small helpers.
        /// </summary>
        public const int DUMP = 4;
    }

    #endregion
}

namespace Agilent.MassSpectrometry.LCMSAcquisition.TallalorVoyTrace.TallalorVoyageTrace
{
    #region Optimator trace levels

    /// <summary>
    /// Trace levels of the optimizer modules passed to TraceMe.
    /// </summary>
    internal static class OPTIMATORTRACELEVELS
    {
        /// <summary>
        /// Level of the user interface.
        /// </summary>
        public const int UITRACE = 2;
    }

    #endregion
}

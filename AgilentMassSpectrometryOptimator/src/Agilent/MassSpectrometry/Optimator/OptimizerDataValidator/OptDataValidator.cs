using Agilent.MassSpectrometry.Optimator.Optimizer;

namespace Agilent.MassSpectrometry.Optimator.OptimizerDataValidator
{
    /// <summary>
    /// Checks data against the acquisition system.
    /// </summary>
    public class OptDataValidator : IOptDataValidator
    {
        #region Member variables

        private IOptVoyagerAdapter m_voyagerAdapter;

        #endregion

        /// <summary>
        /// Creates the validator over the adapter to the acquisition system.
        /// </summary>
        public OptDataValidator(IOptVoyagerAdapter voyagerAdapter)
        {
            m_voyagerAdapter = voyagerAdapter;
        }

        /// <summary>
        /// True when the acquisition method scans too fast to be used for optimization.
        /// </summary>
        public bool IsFastScanMethod(string methodName)
        {
            METHOD_INFO info = new METHOD_INFO();
            m_voyagerAdapter.GetMethodInfo(methodName, ref info);
            return info.fastScan;
        }
    }
}

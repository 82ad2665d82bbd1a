namespace Agilent.MassSpectrometry.Optimator.OptimizerDataValidator
{
    /// <summary>
    /// Checks data before it is given to the optimizer.
    /// </summary>
    public interface IOptDataValidator
    {
        /// <summary>
        /// True when the acquisition method scans too fast to be used for optimization.
        /// </summary>
        bool IsFastScanMethod(string methodName);
    }
}

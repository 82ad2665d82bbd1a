using System;
using AGTQQQSHAREDTYPESLib;
using Instrument;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// The optimizer's link to the acquisition system.
    /// </summary>
    public class OptVoyagerAdapter : IOptVoyagerAdapter
    {
        #region Member variables

        private AcquisitionSystem m_acquisition;

        #endregion

        /// <summary>
        /// Creates the adapter over an acquisition system.
        /// </summary>
        public OptVoyagerAdapter(AcquisitionSystem acquisition)
        {
            m_acquisition = acquisition;
        }

        #region IOptVoyagerAdapter

        /// <summary>Customer home of the acquisition system.</summary>
        public string VoyagerCustomerHome
        {
            get { return AcquisitionSystem.CustomerHome; }
        }

        /// <summary>Folder of the acquisition methods.</summary>
        public string VoyagerMethodHome
        {
            get { return AcquisitionSystem.MethodHome; }
        }

        /// <summary>Folder of the optimizer data.</summary>
        public string OptimatorDataHome
        {
            get { return AcquisitionSystem.DataHome; }
        }

        /// <summary>Model name of the instrument.</summary>
        public string MSModel
        {
            get { return m_acquisition.Model; }
        }

        /// <summary>m/z range of the instrument.</summary>
        public SteppedRange InstrumentMassRange
        {
            get { return m_acquisition.MassRange; }
        }

        /// <summary>Ion source fitted to the instrument.</summary>
        public MSSourceType SourceInstalled
        {
            get { return m_acquisition.InstalledSource; }
        }

        /// <summary>Install home of the acquisition system.</summary>
        public string GetMHInstallHome()
        {
            return AcquisitionSystem.InstallHome;
        }

        /// <summary>Customer home of the acquisition system.</summary>
        public string GetMHCustomerHome()
        {
            return AcquisitionSystem.CustomerHome;
        }

        /// <summary>Install home of the optimizer (it is installed with the acquisition system).</summary>
        public string GetOptimatorInstallHome()
        {
            return AcquisitionSystem.InstallHome;
        }

        /// <summary>Range of an instrument parameter.</summary>
        public SteppedRange GetParamRange(MSParameterType parameter)
        {
            return m_acquisition.GetParameterRange(parameter);
        }

        /// <summary>Ion source types and their names.</summary>
        public void GetAvailableSourceInfo(out Array sourceTypes, out Array sourceNames)
        {
            MSSourceType[] types;
            string[] names;
            m_acquisition.GetAvailableSources(out types, out names);
            sourceTypes = types;
            sourceNames = names;
        }

        /// <summary>Checks a vial position; throws on a bad one.</summary>
        public string ValidateVialPositionString(string vialPosition)
        {
            return m_acquisition.ValidateVialPosition(vialPosition);
        }

        /// <summary>Reads what an acquisition method says about itself.</summary>
        public void GetMethodInfo(string methodName, ref METHOD_INFO info)
        {
            AcqMethodFile method = m_acquisition.ReadMethod(methodName);
            if (info == null)
            {
                info = new METHOD_INFO();
            }
            info.polarity = method.Polarity;
            info.ionSource = method.IonSource;
            info.ionMode = method.IonMode;
            info.scanType = method.ScanType;
            info.fastScan = method.FastScan;
        }

        #endregion
    }
}

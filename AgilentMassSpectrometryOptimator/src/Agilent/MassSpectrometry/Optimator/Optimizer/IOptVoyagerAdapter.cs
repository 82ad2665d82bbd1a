using System;
using AGTQQQSHAREDTYPESLib;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// Connects the optimizer to the acquisition system: its homes, the instrument's facts and the
    /// acquisition methods.
    /// </summary>
    public interface IOptVoyagerAdapter
    {
        /// <summary>Customer home of the acquisition system, ending in '\'.</summary>
        string VoyagerCustomerHome { get; }

        /// <summary>Folder of the acquisition methods, ending in '\'.</summary>
        string VoyagerMethodHome { get; }

        /// <summary>Folder of the optimizer data, ending in '\'.</summary>
        string OptimatorDataHome { get; }

        /// <summary>Model name of the instrument.</summary>
        string MSModel { get; }

        /// <summary>m/z range of the instrument.</summary>
        SteppedRange InstrumentMassRange { get; }

        /// <summary>Ion source fitted to the instrument.</summary>
        MSSourceType SourceInstalled { get; }

        /// <summary>Install home of the acquisition system, ending in '\'.</summary>
        string GetMHInstallHome();

        /// <summary>Customer home of the acquisition system, ending in '\'.</summary>
        string GetMHCustomerHome();

        /// <summary>Install home of the optimizer, ending in '\'.</summary>
        string GetOptimatorInstallHome();

        /// <summary>Range of an instrument parameter.</summary>
        SteppedRange GetParamRange(MSParameterType parameter);

        /// <summary>Ion source types (MSSourceType) and their names.</summary>
        void GetAvailableSourceInfo(out Array sourceTypes, out Array sourceNames);

        /// <summary>Checks a vial position and gives it in the tray's form; throws on a bad one.</summary>
        string ValidateVialPositionString(string vialPosition);

        /// <summary>Reads polarity, ion source and mode of an acquisition method; throws on a bad one.</summary>
        void GetMethodInfo(string methodName, ref METHOD_INFO info);
    }
}

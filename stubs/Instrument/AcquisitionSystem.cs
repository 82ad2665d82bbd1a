// Stand-in for the triple quadrupole instrument and the acquisition system that drives it (a device
// and a host program). It gives the homes of the acquisition system, the instrument model, the
// parameter ranges, the ion sources and vial positions, reads acquisition method folders (*.m, each
// holding the plain AcqMethod.xml file described at AcqMethodFile) and measures abundances and
// product ion spectra, computed from what it is asked (ion m/z, polarity, fragmentor voltage,
// collision energy). The same request always gives the same answer.
// Homes: the environment settings INSTRUMENT_CUSTOMER_HOME (configuration, databases, methods, data)
// and INSTRUMENT_INSTALL_HOME (schemas, help); they default to the folders Customer and Install beside
// the running program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using AGTQQQSHAREDTYPESLib;

namespace Instrument
{
    /// <summary>
    /// The instrument and its acquisition system.
    /// </summary>
    public class AcquisitionSystem
    {
        #region Constants

        /// <summary>Name of the setting that holds the customer home.</summary>
        public const string CUSTOMER_HOME_SETTING = "INSTRUMENT_CUSTOMER_HOME";

        /// <summary>Name of the setting that holds the install home.</summary>
        public const string INSTALL_HOME_SETTING = "INSTRUMENT_INSTALL_HOME";

        /// <summary>Name of the method description file inside a method folder.</summary>
        private const string METHOD_FILE_NAME = "AcqMethod.xml";

        /// <summary>Highest vial number of the sample tray.</summary>
        private const int MAX_VIAL = 100;

        #endregion

        #region Homes

        /// <summary>
        /// Customer home (configuration, databases, methods and data), ending in '\'.
        /// </summary>
        public static string CustomerHome
        {
            get { return GetHome(CUSTOMER_HOME_SETTING, "Customer"); }
        }

        /// <summary>
        /// Install home (schemas and help), ending in '\'.
        /// </summary>
        public static string InstallHome
        {
            get { return GetHome(INSTALL_HOME_SETTING, "Install"); }
        }

        /// <summary>
        /// Folder of the acquisition methods, ending in '\'.
        /// </summary>
        public static string MethodHome
        {
            get { return CustomerHome + @"Methods\"; }
        }

        /// <summary>
        /// Folder of the optimizer data files, ending in '\'.
        /// </summary>
        public static string DataHome
        {
            get { return CustomerHome + @"Data\Optimizer\"; }
        }

        /// <summary>
        /// Reads a home from its setting, or takes the named folder beside the running program.
        /// </summary>
        private static string GetHome(string setting, string defaultFolder)
        {
            string home = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(home))
            {
                home = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, defaultFolder);
            }
            return home.TrimEnd('\\', '/') + @"\";
        }

        #endregion

        #region Instrument facts

        /// <summary>
        /// Model name of the instrument.
        /// </summary>
        public string Model
        {
            get { return "G6460A"; }
        }

        /// <summary>
        /// Identifier of this instrument.
        /// </summary>
        public string InstrumentId
        {
            get { return "QQQ-" + Environment.MachineName; }
        }

        /// <summary>
        /// Largest number of scan segments one acquisition can hold.
        /// </summary>
        public int MaxScanSegments
        {
            get { return 200; }
        }

        /// <summary>
        /// The m/z range the quadrupoles cover.
        /// </summary>
        public SteppedRange MassRange
        {
            get { return MakeRange(5, 1400, 0.1f); }
        }

        /// <summary>
        /// The range of a settable instrument parameter.
        /// </summary>
        public SteppedRange GetParameterRange(MSParameterType parameter)
        {
            switch (parameter)
            {
                case MSParameterType.FragmentorCoarse:
                    return MakeRange(0, 400, 1);
                case MSParameterType.CellAccelV:
                case MSParameterType.CollisionEnergy:
                    return MakeRange(0, 130, 1);
                case MSParameterType.DeltaEMCV:
                    return MakeRange(0, 8, 1);
            }
            throw new ArgumentException("Unknown instrument parameter " + parameter);
        }

        /// <summary>
        /// The ion sources the instrument can carry, with their names.
        /// </summary>
        public void GetAvailableSources(out MSSourceType[] sourceTypes, out string[] sourceNames)
        {
            sourceTypes = new MSSourceType[] { MSSourceType.ESI, MSSourceType.APCI, MSSourceType.APPI, MSSourceType.Multimode };
            sourceNames = new string[] { "ESI", "APCI", "APPI", "Multimode" };
        }

        /// <summary>
        /// The ion source fitted now.
        /// </summary>
        public MSSourceType InstalledSource
        {
            get { return MSSourceType.ESI; }
        }

        /// <summary>
        /// Checks a vial position ("7" or "Vial 7") and gives it in the tray's form ("Vial 7").
        /// Throws on a position the tray does not have.
        /// </summary>
        public string ValidateVialPosition(string position)
        {
            string text = (position ?? "").Trim();
            if (text.StartsWith("Vial", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(4).Trim();
            }
            int vial;
            if (!int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out vial) || vial < 1 || vial > MAX_VIAL)
            {
                throw new FormatException("Invalid vial position '" + position + "'; expected 1 to " + MAX_VIAL + ".");
            }
            return "Vial " + vial.ToString(CultureInfo.InvariantCulture);
        }

        private static SteppedRange MakeRange(double low, double high, float step)
        {
            SteppedRange range = new SteppedRange();
            range.low = low;
            range.high = high;
            range.step = step;
            return range;
        }

        #endregion

        #region Connection

        /// <summary>
        /// Connects to the acquisition system; its customer home must exist.
        /// </summary>
        public void Connect()
        {
            if (!Directory.Exists(CustomerHome))
            {
                throw new DirectoryNotFoundException("The acquisition system home " + CustomerHome + " does not exist.");
            }
        }

        /// <summary>
        /// Sends the instrument into standby; the stand-in keeps no standby state, as nothing reads it.
        /// </summary>
        public void GoToStandby()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the description of an acquisition method folder (*.m). A name without a folder is
        /// looked up in the method home.
        /// </summary>
        public AcqMethodFile ReadMethod(string methodPath)
        {
            string folder = methodPath;
            if (!Path.IsPathRooted(folder) && !folder.Contains(@"\") && !folder.Contains("/"))
            {
                folder = MethodHome + folder;
            }
            string file = Path.Combine(folder, METHOD_FILE_NAME);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("Not an acquisition method: " + methodPath, file);
            }
            return AcqMethodFile.Load(file);
        }

        #endregion

        #region Measurements

        /// <summary>
        /// Measures the abundance of a precursor ion at a fragmentor voltage (selected ion
        /// monitoring); the scan takes the dwell time in ms. The signal peaks at the ion's optimum
        /// fragmentor and falls off on both sides.
        /// </summary>
        public double MeasurePrecursorAbundance(string polarity, double mz, double fragmentor, int dwellTime)
        {
            Dwell(dwellTime);
            return PrecursorSignal(polarity, mz, fragmentor);
        }

        /// <summary>
        /// The fragmentor voltage at which a precursor ion gives its highest signal.
        /// </summary>
        public double OptimumFragmentor(string polarity, double mz)
        {
            double optimum = 70 + 0.18 * mz + 30 * Hash(polarity, mz, 1);
            return Math.Round(Math.Min(optimum, GetParameterRange(MSParameterType.FragmentorCoarse).high - 20));
        }

        /// <summary>
        /// Takes a product ion scan of a precursor (one dwell time): m/z and abundance of each fragment.
        /// </summary>
        public SortedList<double, double> ProductIonScan(string polarity, double precursorMz, double fragmentor, double collisionEnergy, int dwellTime)
        {
            Dwell(dwellTime);
            SortedList<double, double> spectrum = new SortedList<double, double>();
            List<double> fragments = FragmentMasses(polarity, precursorMz);
            for (int index = 0; index < fragments.Count; index++)
            {
                if (!spectrum.ContainsKey(fragments[index]))
                {
                    spectrum.Add(fragments[index], TransitionSignal(polarity, precursorMz, fragmentor, index, collisionEnergy));
                }
            }
            return spectrum;
        }

        /// <summary>
        /// Measures one transition (precursor to product ion) at a fragmentor voltage and collision
        /// energy for the dwell time. A product that the precursor does not give has no signal.
        /// </summary>
        public double MeasureTransition(string polarity, double precursorMz, double fragmentor, double productMz, double collisionEnergy, int dwellTime)
        {
            Dwell(dwellTime);
            int index = FragmentMasses(polarity, precursorMz).FindIndex(delegate(double m) { return Math.Abs(m - productMz) < 0.01; });
            return index < 0 ? 0 : TransitionSignal(polarity, precursorMz, fragmentor, index, collisionEnergy);
        }

        private double PrecursorSignal(string polarity, double mz, double fragmentor)
        {
            if (mz < MassRange.low || mz > MassRange.high)
            {
                return 0;
            }
            double width = 40 + mz / 20;
            double offset = (fragmentor - OptimumFragmentor(polarity, mz)) / width;
            return Math.Round(PeakHeight(polarity, mz) * Math.Exp(-offset * offset));
        }

        private double TransitionSignal(string polarity, double precursorMz, double fragmentor, int fragmentIndex, double collisionEnergy)
        {
            double offset = (collisionEnergy - OptimumCollisionEnergy(polarity, precursorMz, fragmentIndex)) / 12.0;
            double share = 0.1 + 0.9 * Hash(polarity, precursorMz, 20 + fragmentIndex);
            return Math.Round(PrecursorSignal(polarity, precursorMz, fragmentor) * share * Math.Exp(-offset * offset));
        }

        private static void Dwell(int dwellTime)
        {
            if (dwellTime > 0)
            {
                Thread.Sleep(dwellTime);
            }
        }

        /// <summary>
        /// The collision energy at which a fragment of a precursor is strongest.
        /// </summary>
        private double OptimumCollisionEnergy(string polarity, double precursorMz, int fragmentIndex)
        {
            return Math.Round(5 + 3 * fragmentIndex + precursorMz / 25 + 10 * Hash(polarity, precursorMz, 40 + fragmentIndex));
        }

        /// <summary>
        /// The fragments a precursor breaks into: losses of water, ammonia and carbon dioxide, and
        /// six pieces of the backbone from a tenth of the precursor upwards.
        /// </summary>
        private static List<double> FragmentMasses(string polarity, double precursorMz)
        {
            List<double> masses = new List<double>();
            masses.Add(Math.Round(precursorMz - 18.0106, 4));
            masses.Add(Math.Round(precursorMz - 17.0265, 4));
            masses.Add(Math.Round(precursorMz - 43.9898, 4));
            for (int piece = 0; piece < 6; piece++)
            {
                double share = 0.1 + 0.13 * piece + 0.05 * Hash(polarity, precursorMz, 10 + piece);
                masses.Add(Math.Round(precursorMz * share, 4));
            }
            masses.RemoveAll(delegate(double m) { return m <= 0; });
            return masses;
        }

        /// <summary>
        /// Height of a precursor's signal at its optimum, from 100000 to 1000000 counts.
        /// </summary>
        private static double PeakHeight(string polarity, double mz)
        {
            return 100000 * (1 + 9 * Hash(polarity, mz, 0));
        }

        /// <summary>
        /// A number from 0 to 1 that depends only on the polarity, the m/z (to 0.01) and a salt.
        /// </summary>
        private static double Hash(string polarity, double mz, int salt)
        {
            unchecked
            {
                uint h = (uint)Math.Round(mz * 100) * 2654435761u;
                h ^= (uint)salt * 40503u + (string.Equals(polarity, "Negative", StringComparison.OrdinalIgnoreCase) ? 0x9E3779B9u : 0u);
                h ^= h >> 13;
                h *= 0x5BD1E995u;
                h ^= h >> 15;
                return (h % 10000) / 10000.0;
            }
        }

        #endregion
    }
}

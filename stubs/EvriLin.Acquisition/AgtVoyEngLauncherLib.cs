// Stand-in for the AgtVoyEngLauncherLib COM interop library (the engine launcher). The engines
// are started once per process and shared, as the launcher's running engines are.
using System;

namespace AgtVoyEngLauncherLib
{
    /// <summary>
    /// The launcher interface.
    /// </summary>
    public interface IAgtVoyEngLauncher
    {
        void StartupEngines();
        void GetEngine(string bstrEngineName, out object engine);
    }

    /// <summary>
    /// Starts and hands out the acquisition, worklist and study engines.
    /// </summary>
    public class AgtVoyEngLauncherClass : IAgtVoyEngLauncher
    {
        #region Fields

        private static readonly object s_lock = new object();
        private static AgtVoyAcgEngLib.AgtVoyAcqEng s_acqEng = null;
        private static AgtVoyWklsEngLib.AgtVoyWklsEng s_wklsEng = null;
        private static AgtStudyEngLib.AgtStudyEng s_studyEng = null;

        #endregion

        #region IAgtVoyEngLauncher

        /// <summary>
        /// Starts the engines that are not running yet.
        /// </summary>
        public void StartupEngines()
        {
            lock (s_lock)
            {
                if (s_acqEng == null)
                {
                    s_acqEng = new AgtVoyAcgEngLib.AgtVoyAcqEng();
                }
                if (s_wklsEng == null)
                {
                    s_wklsEng = new AgtVoyWklsEngLib.AgtVoyWklsEng();
                }
                if (s_studyEng == null)
                {
                    s_studyEng = new AgtStudyEngLib.AgtStudyEng();
                }
            }
        }

        /// <summary>
        /// A running engine by name: AcqEng, WklsEng or StudyEng.
        /// </summary>
        public void GetEngine(string bstrEngineName, out object engine)
        {
            lock (s_lock)
            {
                switch (bstrEngineName)
                {
                    case "AcqEng":
                        engine = s_acqEng;
                        break;
                    case "WklsEng":
                        engine = s_wklsEng;
                        break;
                    case "StudyEng":
                        engine = s_studyEng;
                        break;
                    default:
                        throw new ArgumentException("Unknown engine: " + bstrEngineName);
                }
            }
            if (engine == null)
            {
                throw new InvalidOperationException("The engines are not started.");
            }
        }

        #endregion
    }
}

/*
 * Starts the application by reading command-line switches into static settings on OptimatorUI,
 * then hands control to SingletonApp.Run. The defaults are small-molecule mode and online mode,
 * and they are set before parsing so that -o and -p can override them. Run opens the main form
 * only when this process gets both the named mutex and the temp-folder file lock. Otherwise it
 * shows a message and returns. Any exception that escapes startup is written to the console.
 */
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    static class MainProgram
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            OptimatorUI.OptimizerApplicationMode = Shared.OPTIMIZER_APPMODE.SMALLMOL;
            OptimatorUI.OptimatorMode = Shared.OPTIMATOR_MODE.ONLINE;

            // Kept in step with the foreach position only so that -s can read the arguments that
            // follow it.
            int i = 0;
            bool startingProjectGiven = false;
            foreach (var arg in args)
            {
                switch (arg)
                {
                    // -o starts the offline simulation instead of the online default.
                    case "-o":
                    case "-O":
                        OptimatorUI.OptimatorMode = Shared.OPTIMATOR_MODE.SIMULATION;
                        break;
                    case "-p":
                    case "-P":
                        // -p starts the peptide mode instead of the small molecule default.
                        OptimatorUI.OptimizerApplicationMode = Shared.OPTIMIZER_APPMODE.PEPTIDE;
                        break;
                    case "-s":
                    case "-S":
                        // Each ++i moves to the next argument. For args "-o -s db proj", i is 1 at
                        // -s, so the database is args[2] and the project is args[3].
                        OptimatorUI.OptimatorDatabase = args[++i];
                        OptimatorUI.OptimatorProject = args[++i];
                        startingProjectGiven = true;
                        break;
                }
                // Parsing stops after -s, so the two names are never read as switches and any
                // switch after them is ignored.
                if (startingProjectGiven)
                    break;
                i = i + 1;
            }

            try
            {
                // WinForms requires this call before any window is created, so it runs ahead of
                // Run.
                Application.SetCompatibleTextRenderingDefault(false);
                SingletonApp.Run();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception " + ex.Message);
            }

        }

        // Singleton application class
        public class SingletonApp
        {
            #region Private member variables
            /// <summary>
            /// Ownership is taken in IsFirstInstance and released by OnExit.
            /// </summary>
            private static Mutex m_Mutex;
            /// <summary>
            /// Kept in a static field so the stream, and the byte lock on it, stay open for the
            /// life of the process.
            /// </summary>
            private static FileStream m_LockFile;
            #endregion

            #region Private methods
            // A singleton application does not allow 
            // to start a second instance of the application
            private SingletonApp()
            {

            }

            private static bool IsFirstInstance()
            {
                m_Mutex = new Mutex(false, "SolreNor Mutex");
                bool b = false;
                // A zero timeout returns at once: true only if this process took ownership.
                b = m_Mutex.WaitOne(TimeSpan.Zero, false);
                // Mono keeps a named mutex inside its own process, so the same name is also locked
                // as a file in the temp folder, which every process sees.
                try
                {
                    m_LockFile = new FileStream(Path.Combine(Path.GetTempPath(), "SolreNor Mutex.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    // Lock throws IOException when another process already holds byte 0 of the
                    // same file.
                    m_LockFile.Lock(0, 1);
                }
                catch (IOException)
                {
                    // Failing either check marks this process as a second instance.
                    b = false;
                }
                return b;
            }

            private static void OnExit(object sender, EventArgs args)
            {
                // This handler is attached only after IsFirstInstance succeeded, so the mutex is
                // owned here.
                m_Mutex.ReleaseMutex();
                m_Mutex.Close();
            }

            #endregion

            #region Public methods

            /// <summary>
            /// Run Optimizer application
            /// </summary>
            public static void Run()
            {
                // The check runs before any form is built, so a second instance creates no UI.
                if (IsFirstInstance())
                {
                    Application.EnableVisualStyles();
                    Application.ApplicationExit += OnExit;
                    Application.EnterThreadModal += Application_EnterThreadModal;

                    // InitializeUI runs before Application.Run starts the message loop on this
                    // form.
                    OptimatorUI optimatorApp = new OptimatorUI();
                    optimatorApp.InitializeUI();
                    Application.Run(optimatorApp);
                }
                else
                {
                    FindRunningInstance();
                }
            }

            private static void Application_EnterThreadModal(object sender, EventArgs e)
            {

            }

            public static void FindRunningInstance()
            {
                // Only shows a message; Run then returns and Main ends.
                MessageBox.Show(Resource.IDS_STR_MUTEX,
                                Resource.IDS_STR_TITLE,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
            }
            #endregion

        }
    }
}

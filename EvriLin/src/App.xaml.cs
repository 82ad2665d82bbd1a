/*
 * Starts the WPF application as a single instance that needs at least one command-line argument
 * naming an existing file. Main wires Application_Main to Startup and sets MainWindow.xaml as the
 * start page, then runs. On a second instance, a missing argument, a missing file, or any
 * unhandled dispatcher exception, the app shows a message, sets bShutdown and calls Shutdown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using System.IO;


namespace EvriLin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public class App : System.Windows.Application
    {
        /// <summary>
        /// Holds all command-line arguments whenever at least one is present; it is assigned before
        /// the file check.
        /// </summary>
        public static string[] m_Args = null;
        public static bool bShutdown = false;
        /// <summary>
        /// Kept in a static field so the named mutex stays held until the process exits.
        /// </summary>
        private static Mutex mutx = null;//avoid more than one instance
        public static string s_Title = string.Empty;

        private void Application_Main(System.Object sender, StartupEventArgs e)
        {
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            bool createdNew;
            // The mutex is owned on creation. createdNew is false when a mutex named "EvriLin"
            // already exists, which means another instance is running.
            mutx = new Mutex(true, "EvriLin", out createdNew);
            if (!createdNew)//another instance running, show warning and close the new one
            {
                System.Windows.MessageBox.Show("Another Skyline Automation instance is already running.",
                    "Skyline Automation", MessageBoxButton.OK, MessageBoxImage.Stop);
                App.bShutdown = true;
                this.Shutdown();
            }

            // Shutdown does not stop this handler from running on, so the flag skips the argument
            // checks after a duplicate instance has been detected.
            if (!bShutdown)
            {
                if (e.Args.Length > 0)
                {
                    m_Args = e.Args;
                    // Only the first argument is checked.
                    if (!File.Exists(m_Args[0]))
                    {
                        string strAlert = string.Format("Skyline document {0} doesn't exist!", m_Args[0]);
                        System.Windows.MessageBox.Show(strAlert, "Skyline Automation", MessageBoxButton.OK, MessageBoxImage.Stop);
                        App.bShutdown = true;
                        this.Shutdown();
                    }
                }
                else
                {
                    System.Windows.MessageBox.Show("Skyline Automation must be launched from the Skyline application.",
                        "Cannot run this application", MessageBoxButton.OK, MessageBoxImage.Stop);
                    App.bShutdown = true;
                    this.Shutdown();
                }
            }
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Exception.Message + "\n" + e.Exception.StackTrace, 
                "Skyline Automation - Unhandled exception!", MessageBoxButton.OK, MessageBoxImage.Stop);
            App.bShutdown = true;
            this.Shutdown();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            this.Startup += new System.Windows.StartupEventHandler(this.Application_Main);

            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCode()]
        public static void Main()
        {
            // InitializeComponent must come before Run so that the Startup handler and the start
            // page are in place.
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

/*
 * Runs an external runner executable that sits beside the executing assembly, and reports the
 * outcome through message boxes and a boolean. The single shared instance comes from the static
 * accessor. PerformSkylineOperation first hands a ChechAndWaitThread to the thread pool; it polls
 * once a second while a process with the runner's name exists, then signals an event. Only then
 * does PerformAction start the new process, read both output streams and wait for it to exit. The
 * runner path and the tracked process are static, so every call shares them.
 */
using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using EvriLin;
using System.Diagnostics;


namespace EvriLin
{
    public sealed class SkylineRunnerAdaptor
    {        
        string sExeOutputMsg = string.Empty;
		string sExeOutputErrMsg = string.Empty;
        /// <summary>
        /// KillRunningOne waits while this is false; the Exited handler sets it true.
        /// </summary>
        bool exitEventReceived = true;
        int elapsedTime = 0;
        /// <summary>  
		/// Singleton; use GetSkyplineRunner.  
        /// </summary>              
        private SkylineRunnerAdaptor()
        { }
        static readonly SkylineRunnerAdaptor m_instance = new SkylineRunnerAdaptor();
        static string sRunnerName = "SkylineRunner.exe";
        static Process SkylineRunnerProcess = null;		

        void SkylineRunnerProcess_Exited(object sender, EventArgs e)
        {
            exitEventReceived = true;
        }

        public static SkylineRunnerAdaptor GetSkyplineRunner()
        {
            return m_instance;
        }
	
        /// <summary>
        /// Kills the tracked process, waits up to one second, releases the handle, then polls
        /// exitEventReceived every 100 ms for up to 30000 ms. On timeout it returns a message and
        /// keeps the reference. Otherwise it unsubscribes the handler, clears the reference and
        /// returns an empty string, which PerformAction treats as success.
        /// </summary>
        private string KillRunningOne()
        {
            string sKilled = string.Empty;
            elapsedTime = 0;

            if (SkylineRunnerProcess != null)
            {
                SkylineRunnerProcess.Kill();
                SkylineRunnerProcess.WaitForExit(1000);
                SkylineRunnerProcess.Close();
                
                while (!exitEventReceived)
                {
                    elapsedTime += 100;
                    if (elapsedTime > 30000)
                    {
                        sKilled = string.Format("Close application {0} failed with time out", sRunnerName);
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                }
               
                if (string.IsNullOrEmpty(sKilled))
                {
                    SkylineRunnerProcess.Exited -= new EventHandler(SkylineRunnerProcess_Exited);
                    SkylineRunnerProcess = null;
                }

            }
            return sKilled;
        }
        

 

        

        // maximum wait time 10 seconds
        public bool PerformSkylineOperation(string operation)
        {
           bool bReturn = true;
           string sRunnerPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
           // sRunnerName is static and is overwritten with the full path. Path.Combine returns its
           // second argument unchanged when that is already rooted, so later calls keep the same
           // path.
           sRunnerName = Path.Combine(sRunnerPath, sRunnerName);
           ManualResetEvent setSignal = new ManualResetEvent(false);

           // Sets the shared static poll count to 10 one-second polls before the worker starts
           // counting down.
           ChechAndWaitThread chechAndWaitThread = new ChechAndWaitThread(10);
           chechAndWaitThread.eventX = setSignal;
           try
           {
               ThreadPool.QueueUserWorkItem(new WaitCallback(chechAndWaitThread.CheckWait), "SkylineRunner");
           }
           catch (NotSupportedException)
           {
               throw;
           }

           // Blocks with no timeout until CheckWait sets the event. It does so once the polls run
           // out or as soon as no runner process is found.
           setSignal.WaitOne(-1, true);
           bReturn = PerformAction(operation);
           return bReturn;
        }

        /// <summary>
        /// The existence check sits outside the try, so a missing file throws to the caller, while
        /// failures from PerformAction are shown and swallowed. It uses sRunnerName as it stands:
        /// before PerformSkylineOperation has run, the bare file name is checked against the
        /// current directory.
        /// </summary>
        public void OpenSkylineFile(string skyFileName)
        {
            if (!File.Exists(skyFileName))
            {
                string sMsg = string.Format("File does't exist at: {0}", skyFileName);
                throw new System.Exception(sMsg);
            }
			try
			{
                // The quotes keep a path with spaces as one argument.
                PerformAction("\"" + skyFileName + "\"");
			}
			catch (System.Exception ex)
			{
                MessageBox.Show(ex.Message);
			}
        }

        /// <summary>
        /// Returns false after showing the text when standard output contains "Warning:" or
        /// "Error:", or when anything was written to standard error. Any exception is rethrown as a
        /// plain Exception carrying only the original message.
        /// </summary>
        private bool PerformAction(string sArgument)
        {
            bool bReturn = true;
            string sKilled = string.Empty;
            
            if (!File.Exists(sRunnerName))
            {
                string sMsg = string.Format("File does't exist at: {0}", sRunnerName);
                throw new System.Exception(sMsg);
            }
            try
            {               
                if (SkylineRunnerProcess != null)
                {
                    sKilled = KillRunningOne();
                }

                if (string.IsNullOrEmpty(sKilled))
                {
                    sExeOutputMsg = string.Empty;
                    Process runnerProcess = new Process();
                    runnerProcess.StartInfo.UseShellExecute = false;
                    runnerProcess.StartInfo.CreateNoWindow = true;
					runnerProcess.StartInfo.RedirectStandardOutput = true;
					runnerProcess.StartInfo.RedirectStandardError = true;
                    runnerProcess.StartInfo.FileName = sRunnerName;
                    runnerProcess.StartInfo.Arguments = sArgument;
                    runnerProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

					runnerProcess.Start();
					// Standard error is drained on its own thread while this thread reads standard
					// output. That way neither redirected pipe can fill and stall the child while
					// the other is read to the end.
					Thread errReader = new Thread(() => { sExeOutputErrMsg = runnerProcess.StandardError.ReadToEnd(); });
					errReader.Start();
					sExeOutputMsg = runnerProcess.StandardOutput.ReadToEnd();
					errReader.Join();
					runnerProcess.WaitForExit();

					if (!string.IsNullOrEmpty(sExeOutputMsg))
					{
						if (sExeOutputMsg.Contains("Warning:") || sExeOutputMsg.Contains("Error:"))
						{
							MessageBox.Show(sExeOutputMsg, "SkylineRunner.exe");
							bReturn = false;
						}
					}


					if (!string.IsNullOrEmpty(sExeOutputErrMsg))
					{
						MessageBox.Show(sExeOutputErrMsg, "SkylineRunner.exe");
						bReturn = false;
					}

                }
                else
                {
                    throw new System.Exception(sKilled);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {

            }
            return bReturn;
        }

    }

    /// <summary>
    /// iMaxCount is static, so every instance counts down one shared budget, and the most recent
    /// constructor call sets it.
    /// </summary>
    public class ChechAndWaitThread
    {
        /// <summary>
        /// Polls for completion  poll times
        /// </summary>
        public static int iMaxCount = 12;
        public ManualResetEvent eventX;

        public ChechAndWaitThread(int MaxCount)
        {
            iMaxCount = MaxCount;
        }

        private bool IsLaunched(string sModule)
        {
            bool bFound = false;
            Process tmp;
            // GetProcessesByName takes the name without its .exe extension, which is why the
            // caller passes the bare name.
            Process[] sysProcess = Process.GetProcessesByName(sModule);

            for (int iIndex = 0; iIndex < sysProcess.Length; iIndex++)
            {
                tmp = sysProcess[iIndex];
                if (String.Compare(sModule, tmp.ProcessName, true) == 0)
                {
                    bFound = true;
                    break;
                }
            }
            return bFound;
        }

        public void CheckWait(object sName)
        {
            string sModule = (string)sName;
            // Sleeps one second per pass only while the process is present. The event is set
            // whether the loop ends by running out of polls or because the process is gone.
            while (iMaxCount > 0)
            {
                if (IsLaunched(sModule))
                {
                    System.Threading.Thread.Sleep(1000);
                    iMaxCount--;
                }
                else
                {
                    break;
                }
            }
            eventX.Set();
        }

    }
}

// Stand-in for AgtStudyManager.exe (the acquisition system's study manager). It starts, notes its
// start in AgtStudyManager.log in its working folder and exits.
using System;
using System.Diagnostics;
using System.IO;

namespace AgtStudyManager
{
    /// <summary>
    /// Program entry.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Appends one line (time, process id, working folder) to AgtStudyManager.log.
        /// </summary>
        public static int Main(string[] args)
        {
            string folder = Directory.GetCurrentDirectory();
            string line = string.Format("{0:o} started, process {1}, in {2}", DateTime.Now, Process.GetCurrentProcess().Id, folder);
            File.AppendAllText(Path.Combine(folder, "AgtStudyManager.log"), line + Environment.NewLine);
            Console.WriteLine(line);
            return 0;
        }
    }
}

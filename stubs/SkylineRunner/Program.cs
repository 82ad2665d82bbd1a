// Stand-in for SkylineRunner.exe (the host program's command-line runner). It checks the document
// (--in) and, for a method export, writes the exported method folder(s) under --exp-file from the
// --exp-template method folder: one method for the "single" strategy, one per protein for
// "protein", and one per --exp-max-trans transitions for "buckets" (named <name>_0001.m, ...).
// Faults of the input are printed as "Error:" lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace SkylineRunner
{
    /// <summary>
    /// Command-line entry.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs one command; returns 0 on success, 1 after an error.
        /// </summary>
        public static int Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args)
            {
                if (arg.StartsWith("--"))
                {
                    int equal = arg.IndexOf('=');
                    options[equal < 0 ? arg : arg.Substring(0, equal)] = equal < 0 ? string.Empty : arg.Substring(equal + 1).Trim('"');
                }
                else
                {
                    options["--in"] = arg;
                }
            }
            try
            {
                Run(options);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return 1;
            }
        }

        #region Private functions

        private static void Run(Dictionary<string, string> options)
        {
            string document = ToLocalPath(GetOption(options, "--in"));
            if (string.IsNullOrEmpty(document) || !File.Exists(document))
            {
                throw new Exception("The Skyline document " + document + " does not exist.");
            }
            XmlDocument sky = new XmlDocument();
            sky.Load(document);
            Console.WriteLine("Opened " + document);

            string exportFile = ToLocalPath(GetOption(options, "--exp-file"));
            if (string.IsNullOrEmpty(exportFile))
            {
                return;
            }
            string template = ToLocalPath(GetOption(options, "--exp-template"));
            if (string.IsNullOrEmpty(template) || !Directory.Exists(template))
            {
                throw new Exception("The template method " + template + " does not exist.");
            }
            int transitions = sky.GetElementsByTagName("transition").Count;
            if (transitions == 0)
            {
                throw new Exception("The document " + document + " has no transitions to export.");
            }

            int methods = 1;
            string strategy = GetOption(options, "--exp-strategy");
            if (string.Compare(strategy, "protein", true) == 0)
            {
                methods = Math.Max(1, sky.GetElementsByTagName("peptide_list").Count);
            }
            else if (string.Compare(strategy, "buckets", true) == 0)
            {
                int maxTrans;
                if (!int.TryParse(GetOption(options, "--exp-max-trans"), out maxTrans) || maxTrans < 1)
                {
                    throw new Exception("The buckets strategy needs --exp-max-trans of at least 1.");
                }
                methods = (transitions + maxTrans - 1) / maxTrans;
            }

            string folder = Path.GetDirectoryName(exportFile);
            string name = Path.GetFileNameWithoutExtension(exportFile);
            for (int i = 1; i <= methods; i++)
            {
                string method = (methods == 1) ? exportFile : Path.Combine(folder, string.Format("{0}_{1:0000}.m", name, i));
                // The exported method is only a copy of the template folder here, with no
                // transitions of the document written into it; Skyline's own export builds each
                // method from the template and the document's transitions.
                CopyFolder(template, method);
                Console.WriteLine("Exported method " + method);
            }
        }

        private static string GetOption(Dictionary<string, string> options, string name)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static string ToLocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
            }
        }

        #endregion
    }
}

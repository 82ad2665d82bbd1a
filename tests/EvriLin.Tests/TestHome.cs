using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace EvriLin.Tests
{
    /// <summary>
    /// Homes, inputs and helpers shared by the tests: a temporary customer home (with a space in
    /// its path, as the runner's arguments are quoted only then), a Skyline document, a template
    /// method and a Mono registry store holding the acquisition home.
    /// </summary>
    internal static class TestHome
    {
        internal static readonly string Root = Path.Combine(Path.GetTempPath(), "EvriLin Tests " + Guid.NewGuid().ToString("N"));
        internal static readonly string CustomerHome = Path.Combine(Root, "Customer") + Path.DirectorySeparatorChar;
        internal static readonly string AcqHome = Path.Combine(Root, "Acq") + Path.DirectorySeparatorChar;

        static TestHome()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("QQQ_CUSTOMER_HOME", CustomerHome);
            Environment.SetEnvironmentVariable("QQQ_INSTALL_HOME", AcqHome);
            Directory.CreateDirectory(Path.Combine(CustomerHome, "Worklist Templates"));
            File.WriteAllText(Path.Combine(CustomerHome, "Worklist Templates", "default.wkt"), "<Worklist />");
            Directory.CreateDirectory(Path.Combine(AcqHome, "bin"));
            string manager = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AgtStudyManager.exe");
            File.Copy(manager, Path.Combine(AcqHome, "bin", "AgtStudyManager.exe"), true);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Agilent\MassHunter\Workstation\Acq", "Home", AcqHome);
        }

        /// <summary>
        /// A new folder under the root.
        /// </summary>
        internal static string NewFolder(string name)
        {
            string folder = Path.Combine(Root, name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A Skyline document with the given number of transitions.
        /// </summary>
        internal static string Document(string folder, int transitions)
        {
            StringBuilder sky = new StringBuilder("<srm_settings><peptide_list name=\"P1\"><peptide><precursor mz=\"500\">");
            for (int i = 0; i < transitions; i++)
            {
                sky.AppendFormat("<transition product_mz=\"{0}\" />", 200 + i);
            }
            sky.Append("</precursor></peptide></peptide_list></srm_settings>");
            string file = Path.Combine(folder, "doc.sky");
            File.WriteAllText(file, sky.ToString());
            return file;
        }

        /// <summary>
        /// A template method folder whose 192_1.xml holds one scan segment (retention time 5 min,
        /// window 1 min, or both 0 for the whole run; scheduled setting CycleTime=10) with the given
        /// number of transitions.
        /// </summary>
        internal static string Template(string folder, int transitions, bool wholeRun = false)
        {
            string method = Path.Combine(folder, "default.m");
            Directory.CreateDirectory(method);
            StringBuilder xml = new StringBuilder("<method><timeSegments><timeSegment><index>1</index><scanSegments><scanSegment>" +
                "<index>1</index><timeWindow>" + (wholeRun ? 0 : 1) + "</timeWindow><ionPolarity>Positive</ionPolarity><scheduledTime>" + (wholeRun ? 0 : 5) + "</scheduledTime>" +
                "<scheduledSetting>CycleTime=10</scheduledSetting><scanElements>");
            for (int i = 0; i < transitions; i++)
            {
                xml.AppendFormat("<scanElement><compoundName>C{0}</compoundName><ms1LowMz>{1}</ms1LowMz><ms2LowMz>{2}</ms2LowMz></scanElement>", i, 400 + i, 100 + i);
            }
            xml.Append("</scanElements></scanSegment></scanSegments></timeSegment></timeSegments></method>");
            File.WriteAllText(Path.Combine(method, "192_1.xml"), xml.ToString());
            return method;
        }

        /// <summary>
        /// The parameters of one step as MainWindow.BuildMethodParame1/2/3 fill them.
        /// </summary>
        internal static MainWindowParams Step(string study, string title, string type, string sky, string template,
            string strategy, int maxTrans, string startPosition)
        {
            string methodDir = Path.Combine(study, @"system\methods\" + title);
            MainWindowParams param = new MainWindowParams();
            param.Title = title;
            param.methodDir = methodDir;
            param.projectPath = study;
            param.templateMethod = template;
            param.skylineDocument = sky;
            param.customerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();
            param.ExportedMethodName = title + ".m";
            param.sampleNamePrefix = "Standard";
            param.samplePosition = startPosition;
            param.methodType = type;
            var methodParams = type == "Standard" ? param.stdMethodParams : type == "Scheduled" ? param.scheldMethodParams : param.triggerMethodParams;
            methodParams["templateMethod"] = template;
            methodParams["exportFile"] = Path.Combine(methodDir, param.ExportedMethodName);
            methodParams["Strategy"] = strategy;
            methodParams["MaxTrans"] = string.Format("--exp-max-trans=\"{0}\"", maxTrans);
            if (type == "Standard")
            {
                methodParams["DwellTime"] = "20";
            }
            if (type == "Triggered")
            {
                methodParams["PrimaryCount"] = "2";
            }
            else
            {
                methodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
            }
            return param;
        }

        /// <summary>
        /// Runs the action while a WinForms timer on this thread answers every message box it
        /// opens with OK; returns the captions of the boxes answered.
        /// </summary>
        internal static string AnswerMessageBoxes(Action action)
        {
            StringBuilder texts = new StringBuilder();
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                    {
                        texts.Append(form.Text).Append('\n');
                        form.DialogResult = DialogResult.OK;
                        form.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts.ToString();
        }
    }

    /// <summary>
    /// Removes the temporary root once the tests of a class are done.
    /// </summary>
    public sealed class TestHomeCleanup : IDisposable
    {
        /// <summary>
        /// Deletes the root with everything the tests wrote.
        /// </summary>
        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            if (Directory.Exists(TestHome.Root))
            {
                Directory.Delete(TestHome.Root, true);
            }
        }
    }
}

/*
 * Tests that drive EvriLin's CommandManager and AgtEnginesBridger the way the main window does:
 * create a study folder, export one method per step, build worklists, write the automation
 * hand-off, record the study, then queue it and start the study manager. The tests run in sequence
 * against the temporary homes, environment variables and registry value that TestHome sets up once
 * for the whole process, so a test sees files that earlier tests left behind. Two helpers read the
 * results back: Jobs returns a worklist's Job elements and StudyField returns one field of
 * StudyInfo.xml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

// The engines, the registry store and the working folder are process-wide: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvriLin.Tests
{
    /// <summary>
    /// EvriLin's jobs driven as MainWindow.cs drives them (CreateProjectbutton_Click,
    /// SubmitStudybutton_Click, the user settings), and the bridger calls no window reaches.
    /// </summary>
    public class CommandManagerTests : IClassFixture<TestHomeCleanup>
    {
        #region Jobs

        [Fact]
        public void CreateProject_ExportsMethodsBuildsWorklistsAndRecordsTheStudy()
        {
            string input = TestHome.NewFolder("create");
            string sky = TestHome.Document(input, 3);
            string template = TestHome.Template(input, 3);
            string study = Path.Combine(input, "Project1.s");
            // Step-A groups the 3 transitions in buckets of 2 and places its jobs from P1-A24 on;
            // Step-B is scheduled, keeps all 3 transitions in one method, and has a single job at
            // Vial 5.
            MainWindowParams stepA = TestHome.Step(study, "Step-A", "Standard", sky, template, "buckets", 2, "P1-A24");
            MainWindowParams stepB = TestHome.Step(study, "Step-B", "Scheduled", sky, template, "single", 100, "Vial 5");
            stepA.exportMethodDir = Path.Combine(Path.Combine(study, @"system\methods\Step-B"), stepB.ExportedMethodName);

            CommandManager cmdManager = new CommandManager(study);
            Assert.True(cmdManager.CreateStudyFolders(study));
            Assert.True(cmdManager.ExportSkylineMethod1(stepA));
            cmdManager.CreateSkylineAutomationInfo(stepA);
            Assert.True(cmdManager.CreateWorklist1());
            cmdManager.CreateSkylineAutomationInfo(stepB);
            Assert.True(cmdManager.ExportSkylineMethod1(stepB));
            Assert.True(cmdManager.CreateWorklist1());
            cmdManager.CreateSkylineAutomationInfo(stepB);
            string system = Path.Combine(study, "system");
            cmdManager.UpdateStudyManagerWKInformation(new List<string> { Path.Combine(system, "Step-A.wkl"), Path.Combine(system, "Step-B.wkl") });

            // 3 transitions in buckets of 2 give two Step-A methods, placed from P1-A24 on.
            Assert.Equal(new[] { "P1-A24", "P1-B1" }, Jobs(Path.Combine(system, "Step-A.wkl")).Select(j => j.GetAttribute("m_bstrSamplePosition")).OrderBy(p => p));
            Assert.Equal("Vial 5", Jobs(Path.Combine(system, "Step-B.wkl")).Single().GetAttribute("m_bstrSamplePosition"));
            // The scheduled method's cycle time (3 transitions: 16.5 ms) is raised from 10 to 20.
            string stepBMethod = Path.Combine(study, "system", "methods", "Step-B", "Step-B.m", "192_1.xml");
            Assert.Contains("CycleTime=20", File.ReadAllText(stepBMethod));
            XmlDocument handOff = new XmlDocument();
            handOff.Load(Path.Combine(system, "Step-A_SkylineAutomation.XML"));
            // The hand-off file named after Step-A is expected to hold Scheduled and single, which
            // are Step-B's type and strategy rather than Step-A's Standard and buckets.
            Assert.Equal("Scheduled", handOff.SelectSingleNode("//MethodType").InnerText);
            Assert.Equal("single", handOff.SelectSingleNode("//Strategy").InnerText);
            // Three samples, each running to 5.5 min.
            Assert.Equal("3", StudyField(study, "SampleCount"));
            Assert.Equal("16.5", StudyField(study, "EstimatedRunTime"));
            // The total counted from the study's worklists must agree with the SampleCount
            // recorded in StudyInfo.xml.
            Assert.Equal(3, cmdManager.GetTotalsWorklistSamples(study));

            // Transitions with neither retention time nor window cover the whole run, and their
            // cycle time is raised the same way.
            MainWindowParams stepC = TestHome.Step(study, "Step-C", "Scheduled", sky, TestHome.Template(Path.Combine(input, "whole"), 3, true), "single", 100, "Vial 6");
            Assert.True(cmdManager.ExportSkylineMethod1(stepC));
            Assert.Contains("CycleTime=20", File.ReadAllText(Path.Combine(study, "system", "methods", "Step-C", "Step-C.m", "192_1.xml")));
        }

        [Fact]
        public void SubmitStudy_QueuesTheStudyAndStartsTheStudyManager()
        {
            string input = TestHome.NewFolder("submit");
            string study = Path.Combine(input, "Project2.s");
            MainWindowParams stepA = TestHome.Step(study, "Step-A", "Standard", TestHome.Document(input, 2), TestHome.Template(input, 2), "single", 100, "P1-A1");
            CommandManager cmdManager = new CommandManager(study);
            cmdManager.CreateStudyFolders(study);
            cmdManager.ExportSkylineMethod1(stepA);
            cmdManager.CreateWorklist1();

            string log = Path.Combine(TestHome.AcqHome, "bin", "AgtStudyManager.log");
            // The log is shared by every test in the run, so only lines added after this count are
            // checked.
            int starts = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

            // Checking before the submission shows that the study becomes known through
            // SubmitToStudyManager and not through the earlier steps.
            Assert.False(cmdManager.IsStudyExisted(study));
            cmdManager.SubmitToStudyManager(study, "Step-A.wkl");
            cmdManager.LaunchStudyManager();

            Assert.True(cmdManager.IsStudyExisted(study));
            Assert.Equal("1", StudyField(study, "SampleCount"));
            // The stand-in program, started from <Acq home>\bin, notes its start there.
            for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length == starts); i++)
            {
                Thread.Sleep(100);
            }
            // Exactly one new line is expected, so the study manager must have started once.
            Assert.Equal(starts + 1, File.ReadAllLines(log).Length);
        }

        [Fact]
        public void Bridger_PreAndPostWorklistsPlatesAndStudyRun()
        {
            // The folder name ends in ".s", the same ending as the study paths in the other tests.
            string study = TestHome.NewFolder("bridger.s");
            Directory.CreateDirectory(Path.Combine(study, "system", "methods", "Run1.m"));
            Directory.CreateDirectory(Path.Combine(study, "system", "methods", "Run2.m"));
            string instr = Path.Combine(TestHome.CustomerHome, "Instr", "default");
            Directory.CreateDirectory(instr);
            // The configuration describes two well plates and a 100-vial tray; the bridger reads
            // it from the customer home, and GetPlateAssignMentList is expected to return P1, P2
            // and Vial3.
            File.WriteAllText(Path.Combine(instr, "InstrConfig.xml"), "<InstrConfig>" +
                "<Field Name=\"Tray_Type\" Value=\"Wellplate\" /><Field Name=\"Tray_Wellplate_Identifier\" Value=\"96 well\" />" +
                "<Field Name=\"Tray_Wellplate2_Identifier\" Value=\"384 well\" /><Field Name=\"Tray2_Type\" Value=\"100 Vial Tray\" /></InstrConfig>");

            AgtEnginesBridger bridger = new AgtEnginesBridger(TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome());
            bridger.Initialize();
            Assert.True(bridger.BuildPreWorklist(study, "Pre.wkl", "P1", "B3", "Std", false));
            // Starting at B3 on plate P1 gives two jobs, at B3 and B4, one per method folder
            // created above.
            Assert.Equal(2, bridger.GetPreWorklistSampleCount());
            Assert.Equal(new[] { "P1-B3", "P1-B4" }, Jobs(Path.Combine(study, "system", "Pre.wkl")).Select(j => j.GetAttribute("m_bstrSamplePosition")));
            bridger.BuildPostWorklist(study, "Post.wkl", "Vial", "7", false);
            XmlElement post = Jobs(Path.Combine(study, "system", "Post.wkl")).Single();
            Assert.Equal("Vial 7", post.GetAttribute("m_bstrSamplePosition"));
            Assert.EndsWith("Optimized.m", post.GetAttribute("m_bstrAcqMethod"));
            Assert.Equal(new[] { "P1", "P2", "Vial3" }, bridger.GetPlateAssignMentList());

            bridger.SubmitToStudyManager(study, "Pre.wkl");
            bridger.LaunchStudyManager();
            bridger.StartStudyRun();
            object studyEng;
            // The queue status is read from the study engine through the engine launcher, not from
            // the bridger itself.
            new AgtVoyEngLauncherLib.AgtVoyEngLauncherClass().GetEngine("StudyEng", out studyEng);
            Assert.Equal(AgtStudyEngLib.EnumQueueStatus.eQueueRunning, ((AgtStudyEngLib.IAgtStudyEng)studyEng).QueueStatus);
        }

        #endregion

        #region Mistakes

        [Fact]
        public void ExportSkylineMethod_RunnerError_ReturnsFalse()
        {
            string input = TestHome.NewFolder("runner-error");
            string study = Path.Combine(input, "Project3.s");
            // The template path points at a method that does not exist, so the runner fails.
            MainWindowParams stepA = TestHome.Step(study, "Step-A", "Standard", TestHome.Document(input, 2), Path.Combine(input, "missing.m"), "single", 100, "P1-A1");
            CommandManager cmdManager = new CommandManager(study);
            cmdManager.CreateStudyFolders(study);

            bool exported = true;
            // AnswerMessageBoxes closes the error box so that the export call can return; the
            // captions it collects must name SkylineRunner.exe.
            string shown = TestHome.AnswerMessageBoxes(() => exported = cmdManager.ExportSkylineMethod1(stepA));

            Assert.False(exported);
            Assert.Contains("SkylineRunner.exe", shown);
        }

        [Fact]
        public void ExportSkylineMethod_Over200ConcurrentTransitions_RefusedAndProjectRemoved()
        {
            string input = TestHome.NewFolder("too-many");
            string study = Path.Combine(input, "Project4.s");
            // MaxTrans of 300 keeps all 201 transitions in one scheduled method, all sharing the
            // same 1-minute window, which is one more than the limit of 200.
            MainWindowParams stepB = TestHome.Step(study, "Step-B", "Scheduled", TestHome.Document(input, 201), TestHome.Template(input, 201), "single", 300, "P1-A1");
            CommandManager cmdManager = new CommandManager(study);
            cmdManager.CreateStudyFolders(study);

            // Assert.Throws matches the exact type, so a subclass of Exception would fail this
            // test.
            Exception ex = Assert.Throws<Exception>(() => cmdManager.ExportSkylineMethod1(stepB));

            Assert.Contains("The Maximum Concurrent Transitions is 200. The current Maximum Concurrent Transitions is 201.", ex.Message);
            // The refusal also deletes the study folder that CreateStudyFolders made.
            Assert.False(Directory.Exists(study));
        }

        #endregion

        #region Helpers

        private static List<XmlElement> Jobs(string worklist)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(worklist);
            // Only Job elements that are direct children of the root Worklist element are
            // returned, in document order.
            return doc.SelectNodes("/Worklist/Job").Cast<XmlElement>().ToList();
        }

        private static string StudyField(string study, string name)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(study, "StudyInfo.xml"));
            // The name is pasted into the XPath unescaped; a field that is not there makes
            // SelectSingleNode return null, and the test fails with a NullReferenceException.
            return doc.SelectSingleNode("//Field[@Name='" + name + "']").InnerText;
        }

        #endregion
    }
}

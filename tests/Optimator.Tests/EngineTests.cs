/*
 * Runs the optimizer engine end to end without the form. The constructor points the customer home
 * setting at a new temporary folder, initializes the optimizer in small-molecule mode, subscribes
 * OnStatus and fills the run data with one compound and one positive method. A test may then
 * change the run data and call Run, which starts Optimize and blocks on m_ended. OnStatus records
 * every status, collects the result rows on each results-ready status and sets m_ended on done,
 * stop-request or error. Values parses one column of the collected rows for the assertions, and
 * Dispose restores the setting and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.Shared;
using Instrument;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The optimizer engine driven as the form drives it: run data filled, compounds given, Optimize,
    /// status events answered with GetResults.
    /// </summary>
    public class EngineTests : IDisposable
    {
        /// <summary>
        /// The candidate precursors are MASS plus an adduct: 194.0804 + 1.0073 = 195.0877
        /// (protonated) and 194.0804 + 22.9892 = 217.0696 (sodiated).
        /// </summary>
        private const double MASS = 194.0804;
        private const float PROTON = 1.0073f;
        private const float SODIUM = 22.9892f;

        private readonly Optimizer m_optimizer = new Optimizer();
        private readonly List<OPTIMATOR_STATUS_TYPE> m_statuses = new List<OPTIMATOR_STATUS_TYPE>();
        private readonly List<DataRow> m_results = new List<DataRow>();
        /// <summary>
        /// Starts unset; Run resets it before each Optimize and waits on it, and OnStatus sets it
        /// when a run ends.
        /// </summary>
        private readonly ManualResetEvent m_ended = new ManualResetEvent(false);
        private readonly string m_home = Path.Combine(Path.GetTempPath(), "EngineTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor overwrites the setting, so Dispose can put the earlier
        /// value back.
        /// </summary>
        private readonly string m_previousHome = Environment.GetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING);

        public EngineTests()
        {
            Directory.CreateDirectory(m_home);
            // Set before Init, and the same folder is given as OptimatorDataPath below, so the
            // run's data and report land in a folder that Dispose removes.
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, m_home);
            m_optimizer.Init(OPTIMIZER_APPMODE.SMALLMOL);
            // Subscribed before any Optimize call, so no status of a run is missed.
            m_optimizer.OptimatorStatusEvent += OnStatus;

            IOptRunData data = m_optimizer.GetOptimatorRunDataObject();
            data.SetAdductIons(new float[] { PROTON, SODIUM }, new float[0]);
            data.SetChargeStates(new float[] { 1 });
            data.UseMostAbundantPrecursorIon = true;
            data.SetFragmentorRange(50, 250, 25, 0, 0, 1, true);
            data.EnableFineFragOptimization = true;
            data.SetCollisionEnergyRange(0, 60, 10, 0, 0, 4, true);
            data.EnableFineCEOptimization = true;
            data.SetFixedFragmentor(0, false);
            data.DwellTimeConstant = 1;
            data.OptimatorDataPath = m_home;
            data.PrintPreviewReport = true;
            // MASS is written with the invariant culture so the nominal mass always has a decimal
            // point, whatever the machine's culture.
            data.SetCompoundsInfo(
                "<CompoundList><Compound><CompoundID>c1</CompoundID><CompoundName>Caffeine</CompoundName>" +
                "<NominalMass>" + MASS.ToString(CultureInfo.InvariantCulture) + "</NominalMass></Compound></CompoundList>",
                "<MethodInfo><Method><ProjectMethodID>m1</ProjectMethodID><MethodName>Pos.m</MethodName>" +
                "<Polarity>Positive</Polarity></Method></MethodInfo>");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(AcquisitionSystem.CUSTOMER_HOME_SETTING, m_previousHome);
            Directory.Delete(m_home, true);
        }

        private void OnStatus(object sender, Optimizer.OptimatorStatusEventArgs args)
        {
            OptimatorStatusInfo status = args.pStatus;
            m_statuses.Add(status.StatusType);
            if (status.StatusType == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_RESULTS_READY)
            {
                // GetResults fills these through ref; the two ramp arrays are fetched but not
                // checked.
                string xml = "";
                float[,] fragmentorRamp = null, energyRamp = null;
                // The result key is the compound ID and the precursor ion joined with a bar.
                m_optimizer.GetOptimatorRunDataObject().GetResults(status.ActiveMethodID,
                    status.ActiveCompoundID + "|" + status.PrecursorIon, ref xml, ref fragmentorRamp, ref energyRamp);
                // Read as the form reads it: the compound-list schema, then the result XML.
                DataSet results = new DataSet();
                // The schema is read first so the known columns get their schema types;
                // InferSchema then adds any column the XML has beyond it.
                results.ReadXmlSchema(m_optimizer.GetVoyagerAdapter().GetMHInstallHome() + @"Schemas\QQQ\Optimizer\CompoundList.xsd");
                results.ReadXml(new MemoryStream(Encoding.UTF8.GetBytes(xml)), XmlReadMode.InferSchema);
                // Select with no filter returns every row of the first table; rows from each
                // results-ready status accumulate until Run clears them.
                m_results.AddRange(results.Tables[0].Select());
            }
            else if (status.StatusType == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE ||
                     status.StatusType == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_STOP_REQUEST ||
                     status.StatusType == OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_ERROR)
            {
                // Each of these three statuses ends a run, so Run stops waiting on any of them.
                m_ended.Set();
            }
        }

        private OPTIMATOR_STATUS_TYPE Run()
        {
            // Clearing here lets a test call Run twice and see only the second run's statuses and
            // rows.
            m_statuses.Clear();
            m_results.Clear();
            m_ended.Reset();
            m_optimizer.Optimize();
            // A run that sends no ending status within 60 seconds fails the test.
            Assert.True(m_ended.WaitOne(60000));
            // The last status tells how the run ended; it exists because m_ended is only set after
            // a status has been added.
            return m_statuses[m_statuses.Count - 1];
        }

        private List<double> Values(string field)
        {
            List<double> values = new List<double>();
            foreach (DataRow row in m_results)
            {
                // A missing value turns into an empty string, which double.Parse rejects, so such
                // a row fails the test.
                values.Add(double.Parse(row[field].ToString(), CultureInfo.InvariantCulture));
            }
            return values;
        }

        [Fact]
        public void FragmentorRampFindsOptimumAndLeavesExcludedPrecursorOut()
        {
            IOptRunData data = m_optimizer.GetOptimatorRunDataObject();
            data.SetPrecExclusionDetails(true, false);
            // Excludes the sodiated precursor (217.0696), leaving only the protonated one.
            data.SetExclusionMasses(true, new float[] { (float)(MASS + SODIUM) }, false, new float[0]);

            Assert.Equal(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE, Run());

            // Assert.Equal with precision 3 compares both values rounded to three decimals.
            double protonated = Math.Round(MASS + PROTON, 4);
            Assert.All(Values("PrecursorIon"), mz => Assert.Equal(protonated, mz, 3));
            // Every result row must carry the fragmentor that AcquisitionSystem gives as optimum
            // for this polarity and m/z.
            double optimum = new AcquisitionSystem().OptimumFragmentor("Positive", protonated);
            Assert.All(Values("Fragmentor"), f => Assert.Equal(optimum, f, 3));
            // The report exists because PrintPreviewReport was set in the constructor.
            Assert.True(File.Exists(Path.Combine(data.ReportLocation, "MHOptimizer_Report.xlsx")));
        }

        [Fact]
        public void ProductIonsBelowCutOffOrInNeutralLossesAreLeftOut()
        {
            // A baseline run with no product-ion exclusion provides the real product ions to
            // exclude.
            Assert.Equal(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE, Run());
            List<double> before = Values("ProductIon");
            before.Sort();
            double precursor = Values("PrecursorIon")[0];
            // Just under the second-smallest product ion, so the smallest falls below the cut-off
            // and the second stays above it; sorted ions 110.0 and 138.1 give 138.0.
            float cutOff = (float)before[1] - 0.1f;
            // The mass lost from the precursor to its largest product ion, so excluding this
            // neutral loss must drop that product.
            float loss = (float)(precursor - before[before.Count - 1]);

            IOptRunData data = m_optimizer.GetOptimatorRunDataObject();
            data.MinimumScanMassAbsolute = cutOff;
            data.SetExclusionMasses(false, new float[0], true, new float[0]);
            data.SetProdExclusionDetails(false, false, true);
            data.SetNeutralLosses(new float[] { loss });
            Assert.Equal(OPTIMATOR_STATUS_TYPE.OPTIMATORPROC_DONE, Run());

            List<double> after = Values("ProductIon");
            Assert.NotEmpty(after);
            Assert.All(after, mz => Assert.True(mz >= cutOff));
            // The largest baseline product must be gone through the neutral loss, and the smallest
            // through the cut-off.
            Assert.DoesNotContain(before[before.Count - 1], after);
            Assert.DoesNotContain(before[0], after);
        }
    }
}

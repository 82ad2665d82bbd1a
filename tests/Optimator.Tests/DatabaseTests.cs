/*
 * Tests the project, compound, adduct and exclusion data classes against a real database folder
 * under the temp directory, one new folder per test. The constructor points the shared data source
 * manager at that folder, and Dispose removes it when the test is done. Each test writes through
 * one instance, then checks the stored values through a new instance or a static call.
 * ProjectFilter builds the compound filter that both the save and the reload in the compound test
 * use.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Agilent.MassSpectrometry.Optimator.DataSourceManager;
using Agilent.MassSpectrometry.Optimator.Optimizer;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Agilent.MassSpectrometry.Optimator.Shared;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The project database driven through the data classes as the form drives them, each test on a
    /// new database folder.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// A GUID name keeps each test's folder apart, so tests never see one another's projects,
        /// adducts or exclusions.
        /// </summary>
        private readonly string m_databasePath;
        /// <summary>
        /// Not readonly because MultipleMethodInfo and CompoundInfo take the manager by ref.
        /// </summary>
        private ITallalorDataSourceManager m_manager = new TallalorDataSourceManager();

        public DatabaseTests()
        {
            m_databasePath = Path.Combine(Path.GetTempPath(), "OptDb_" + Guid.NewGuid().ToString("N"));
            // Must run before any data class is touched, since every class in these tests reads
            // and writes under this path.
            m_manager.SetDatabasePath(m_databasePath);
        }

        public void Dispose()
        {
            // Recursive delete removes the folder together with Project.xml and any other files
            // the tests wrote.
            Directory.Delete(m_databasePath, true);
        }

        /// <summary>
        /// A project is created with its defaults, saved, found again by name in any case, loaded
        /// back and deleted; a quote in the name stays one literal of the filter.
        /// </summary>
        [Fact]
        public void ProjectIsCreatedSavedLoadedAndDeleted()
        {
            ProjectInfo project = new ProjectInfo();
            // The apostrophe in the name checks that a quote inside the name is kept as part of
            // one literal value.
            Assert.True(project.NewProject("Caffeine's"));
            Assert.True(project.SetValue("ProjectType", SharedGlobals.GetProjectType(OPTIMIZER_APPMODE.SMALLMOL)));
            Assert.True(project.SetValue("CEFrom", 5));
            Assert.True(project.Save());
            Assert.True(File.Exists(Path.Combine(m_databasePath, "Project.xml")));

            // A second create that differs only in case fails, so the existing project is found by
            // name regardless of case.
            Assert.False(new ProjectInfo().NewProject("CAFFEINE'S"));
            ProjectInfo loaded = new ProjectInfo();
            Assert.True(loaded.LoadProject("Caffeine's"));
            Assert.Equal("5", loaded.GetValue("CEFrom"));
            // FragmentorFrom was never set, so 80 here comes from the defaults NewProject filled
            // in.
            Assert.Equal("80", loaded.GetValue("FragmentorFrom"));
            Assert.Equal(new[] { "Caffeine's" }, ProjectInfo.GetProjectList(OPTIMIZER_APPMODE.SMALLMOL).ToArray());
            // The project was saved with the small-molecule type, so the peptide list has no
            // entries.
            Assert.Empty(ProjectInfo.GetProjectList(OPTIMIZER_APPMODE.PEPTIDE));

            Assert.True(ProjectInfo.DeleteProject("Caffeine's"));
            Assert.False(ProjectInfo.IsProjectExist("Caffeine's"));
            // Loading fails after the delete, so the delete removes the stored project and not
            // only its name from the list.
            Assert.False(new ProjectInfo().LoadProject("Caffeine's"));
        }

        /// <summary>
        /// A compound with its method result, precursor ion and product ion is saved and comes back
        /// with its four levels under the filter the form builds (compound IDs, method IDs,
        /// project); a compound of another project stays out.
        /// </summary>
        [Fact]
        public void CompoundsKeepFourLevelsUnderProjectFilter()
        {
            IOptVoyagerAdapter adapter = null;
            TallalorFilterClause filter = new TallalorFilterClause();
            // The filter value carries its own quotes, and no method row matches an empty ID, so
            // the method table is built empty for project P1.
            filter.AddFilter("ProjectMethodID", OperatorType.Equal, "''", ClauseCombinationOperator.NONE);
            MultipleMethodInfo methods = new MultipleMethodInfo(ref adapter, ref m_manager);
            Assert.True(methods.LoadMethodTable(filter, "P1"));
            // The new row's generated ProjectMethodID is what links the compound rows below to
            // this method.
            string methodId = methods.AddNewRecord(@"D:\Methods\Pos.m")["ProjectMethodID"].ToString();
            Assert.True(methods.Save());

            CompoundInfo compounds = new CompoundInfo(ref adapter, ref m_manager);
            // The compound table must be loaded once, even with no rows, so its schema and its
            // chain of child relations exist before rows are added.
            Assert.True(compounds.LoadCompounds(ProjectFilter("P1", methodId)));
            DataTable compoundTable = compounds.DataView.Table;
            compoundTable.Rows.Add(FormHarness.Row(compoundTable, "CompoundID", "c1", "CompoundName", "Caffeine", "ProjectName", "P1", "VialNumber", "P1-A-01"));
            // Glucose belongs to P2, so the ProjectName clause must keep it out of the reload.
            compoundTable.Rows.Add(FormHarness.Row(compoundTable, "CompoundID", "c2", "CompoundName", "Glucose", "ProjectName", "P2"));
            // ChildRelations[0] at each level walks down the chain: compound, then method result,
            // then precursor ion, then product ion.
            DataTable resultTable = compoundTable.ChildRelations[0].ChildTable;
            resultTable.Rows.Add(FormHarness.Row(resultTable, "CompoundID", "c1", "ProjectMethodID", methodId, "RetentionTime", 1.5));
            DataTable precursorTable = resultTable.ChildRelations[0].ChildTable;
            precursorTable.Rows.Add(FormHarness.Row(precursorTable, "CompoundID", "c1", "ProjectMethodID", methodId, "PrecursorIon", 195.0877, "Fragmentor", 110.0));
            DataTable productTable = precursorTable.ChildRelations[0].ChildTable;
            // The product row repeats the CompoundID, ProjectMethodID and PrecursorIon keys, which
            // tie it to its precursor parent.
            productTable.Rows.Add(FormHarness.Row(productTable, "CompoundID", "c1", "ProjectMethodID", methodId, "PrecursorIon", 195.0877, "ProductIon", 138.066, "CollisionEnergy", 20.0));
            Assert.True(compounds.IsCompoundViewChanged);
            Assert.True(compounds.Save());
            // After a successful save the changed flag is cleared, so the form can tell whether
            // there is unsaved work.
            Assert.False(compounds.IsCompoundViewChanged);

            // The reload uses a manager of its own instead of m_manager.
            ITallalorDataSourceManager manager = new TallalorDataSourceManager();
            CompoundInfo reloaded = new CompoundInfo(ref adapter, ref manager);
            Assert.True(reloaded.LoadCompounds(ProjectFilter("P1", methodId)));
            DataRow compound = Assert.Single(reloaded.DataView.Table.Rows.Cast<DataRow>());
            Assert.Equal("P1-A-01", compound["VialNumber"]);
            DataRow result = compound.GetChildRows(compound.Table.ChildRelations[0])[0];
            // MethodName was never set on the result row, so it comes from the method row saved
            // above, found through ProjectMethodID.
            Assert.Equal(@"D:\Methods\Pos.m", result["MethodName"]);
            DataRow precursor = result.GetChildRows(result.Table.ChildRelations[0])[0];
            Assert.Equal(110.0, precursor["Fragmentor"]);
            DataRow product = precursor.GetChildRows(precursor.Table.ChildRelations[0])[0];
            Assert.Equal(20.0, product["CollisionEnergy"]);
            // The summary view has one row per product ion, and this compound has exactly one.
            Assert.Equal(138.066, Assert.Single(reloaded.SummaryView.Table.Rows.Cast<DataRow>())["ProductIon"]);
            // Looks the ID up by compound name in the stored data.
            Assert.Equal("c1", reloaded.GetCompoundIDFromDatabase("Caffeine"));
        }

        /// <summary>
        /// A user adduct is added, saved and deleted again; a system default adduct of a new
        /// database refuses deletion.
        /// </summary>
        [Fact]
        public void UserAdductComesAndGoesWhileDefaultStays()
        {
            AdductInfo adducts = new AdductInfo();
            // The system default adducts already exist in a new database, with no setup by the
            // test.
            Assert.True(adducts.IsDefaultAdduct("+H", IonPolarity.Positive));
            Assert.Equal(AdductInfo.STATUS_ADD_ADDUCT.SUCCESS, adducts.AddNewRecord("+C2H3N", IonPolarity.Positive));
            // A name that differs only in case is refused as invalid, not added as a second
            // adduct.
            Assert.Equal(AdductInfo.STATUS_ADD_ADDUCT.INVALID_ADDUCTNAME, adducts.AddNewRecord("+c2h3n", IonPolarity.Positive));
            Assert.True(adducts.Save());

            adducts = new AdductInfo();
            // The expected value is rounded to the same precision as the stored mass, so an exact
            // equality check works.
            Assert.Equal(Math.Round(41.026549, Globals.MASS_DECIMALPRECISION), adducts.GetAdductMass("+C2H3N", IonPolarity.Positive));
            // Default adducts report DEFAULT_ADDUCT and stay in place; only user adducts can be
            // deleted.
            Assert.Equal(AdductInfo.STATUS_DELETE_ADDUCT.DEFAULT_ADDUCT, adducts.DeleteRecord("+H", IonPolarity.Positive));
            Assert.Equal(AdductInfo.STATUS_DELETE_ADDUCT.SUCCESS, adducts.DeleteRecord("+C2H3N", IonPolarity.Positive));
            Assert.True(adducts.Save());

            adducts = new AdductInfo();
            Assert.False(adducts.IsAdductExist("+C2H3N", IonPolarity.Positive));
            Assert.True(adducts.IsAdductExist("+H", IonPolarity.Positive));
        }

        /// <summary>
        /// A neutral loss and the precursor m/z and product abundance exclusions are saved and read
        /// back; a reversed m/z range is refused; the neutral loss is deleted.
        /// </summary>
        [Fact]
        public void ExclusionsAndNeutralLossesAreKept()
        {
            ExclusionInfo exclusions = new ExclusionInfo();
            Assert.Equal(ExclusionInfo.STATUS_ADD_EXCLUSION.SUCCESS, exclusions.AddNeutralLoss("H2O"));
            Assert.Equal(ExclusionInfo.STATUS_ADD_EXCLUSION.EXCLUSION_EXIST, exclusions.AddNeutralLoss("H2O"));
            // A range whose start is above its end is rejected by validation.
            Assert.False(exclusions.ValidateField(ExclusionType.PrecursorIonMz, ExclusionInfo.ATTR_EXCLUSION_MASS, "200-100"));
            // A comma list that mixes a range with a single value is accepted as one field.
            Assert.True(exclusions.ValidateField(ExclusionType.PrecursorIonMz, ExclusionInfo.ATTR_EXCLUSION_MASS, "100-200, 300"));
            Assert.Equal(ExclusionInfo.STATUS_UPDATE_EXCLUSION.SUCCESS, exclusions.UpdateRecord(ExclusionType.PrecursorIonMz, ExclusionInfo.ATTR_EXCLUSION_MASS, "100-200, 300"));
            Assert.Equal(ExclusionInfo.STATUS_UPDATE_EXCLUSION.SUCCESS, exclusions.UpdateRecord(ExclusionType.ProductIonAbd, ExclusionInfo.ATTR_EXCLUSION_ABUNDANCE, "500"));
            Assert.True(exclusions.Save());

            exclusions = new ExclusionInfo();
            Assert.Equal(Math.Round(18.010565, Globals.MASS_DECIMALPRECISION), exclusions.GetNeutralLossMass("H2O"));
            ExclusionInfo.ExclusionRecord record = new ExclusionInfo.ExclusionRecord();
            int found = 0;
            // GetFirstRecord and GetNextRecord fill the same record by ref and return false when
            // no records are left.
            for (bool more = exclusions.GetFirstRecord(ref record); more; more = exclusions.GetNextRecord(ref record))
            {
                if (record.ExclusionType == ExclusionType.PrecursorIonMz)
                {
                    Assert.Equal("100-200, 300", record.ExclusionMass);
                    found++;
                }
                if (record.ExclusionType == ExclusionType.ProductIonAbd)
                {
                    // The abundance is stored as a long, so the expected value needs the L suffix
                    // to compare equal.
                    Assert.Equal(500L, record.ExclusionAbundance);
                    found++;
                }
            }
            // Requiring exactly two matches proves both exclusion types came back, and neither one
            // twice.
            Assert.Equal(2, found);
            Assert.True(exclusions.DeleteRecord("H2O"));
            Assert.True(exclusions.Save());
            // A neutral loss that is not found gives -1.0 instead of a mass.
            Assert.Equal(-1.0, new ExclusionInfo().GetNeutralLossMass("H2O"));
        }

        #region Helpers

        /// <summary>
        /// The compound filter of the form's LoadProject.
        /// </summary>
        private static ITallalorFilterClause ProjectFilter(string project, string methodId)
        {
            // Only the first clause carries AND; the other clauses use NONE, in the same way the
            // form builds them.
            ITallalorFilterClause filter = new TallalorFilterClause();
            filter.AddFilter("CompoundID", OperatorType.IS_IN, "('c1','c2')", ClauseCombinationOperator.AND);
            // IS_IN takes a bracketed list of quoted IDs; here it holds only the one method
            // created by the test.
            filter.AddFilter("ProjectMethodID", OperatorType.IS_IN, "('" + methodId + "')", ClauseCombinationOperator.NONE);
            filter.AddFilter("ProjectName", OperatorType.Equal, "'" + project + "'", ClauseCombinationOperator.NONE);
            return filter;
        }

        #endregion
    }
}

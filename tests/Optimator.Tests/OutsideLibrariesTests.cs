/*
 * Builds a throwaway data-analysis method folder under the temp directory, holding a
 * qualitative.xml with one synthetic peptide sequence and its modification, then points
 * PeptideInfo at that method and checks that it writes a CSV with the expected header row. The
 * folder is deleted at the end.
 */
using System;
using System.IO;
using Agilent.MassSpectrometry.Optimator.OptimatorUI;
using Xunit;

namespace Optimator.Tests
{
    /// <summary>
    /// The job of the form that leans on the peptide server: the peptide transitions of a data-analysis method.
    /// </summary>
    public class OutsideLibrariesTests
    {
        /// <summary>
        /// The sequence of a data-analysis method, with its modification, gives a CSV of b and y ions
        /// under the captions the form maps back.
        /// </summary>
        [Fact]
        public void PeptideOfMethodGivesFragmentCsv()
        {
            // A new GUID folder per run keeps runs from sharing files; the method folder Pep.m is
            // created later as a parent of Qual.
            string method = Path.Combine(Path.GetTempPath(), "OptTest_" + Guid.NewGuid().ToString("N"), "Pep.m");
            string qual = Path.Combine(method, "DaMethod", "Qual");
            // CreateDirectory creates every missing level, so the GUID and Pep.m folders appear
            // here too.
            Directory.CreateDirectory(qual);
            // M5 names the fifth residue of PEPTMIDE (P, E, P, T, M), the methionine that carries
            // the oxidation.
            File.WriteAllText(Path.Combine(qual, "qualitative.xml"),
                "<Root><ParameterSet usagekey='SequenceMatching_Sequences' class='Agilent.MassSpectrometry.DataAnalysis.PSetSequenceList'>" +
                "<Parameters><Parameter id='SequenceList'><Value>" +
                "<ParameterSet class='Agilent.MassSpectrometry.DataAnalysis.PSetSequenceDefinition'><Parameters>" +
                "<Parameter id='Type'><Value>SyntheticPeptide</Value></Parameter>" +
                "<Parameter id='Chains'><Value><Item>A</Item></Value></Parameter>" +
                "<Parameter id='SequenceName'><Value><Item>Pep1</Item></Value></Parameter>" +
                "<Parameter id='ChainSequences'><Value><Item>PEPTMIDE</Item></Value></Parameter>" +
                "<Parameter id='Modification'><Value>" +
                "<ParameterSet class='Agilent.MassSpectrometry.DataAnalysis.PSetSequenceModification'><Parameters>" +
                "<Parameter id='ModificationName'><Value>Oxidation</Value></Parameter>" +
                "<Parameter id='Position'><Value>M5</Value></Parameter>" +
                "</Parameters></ParameterSet></Value></Parameter>" +
                "</Parameters></ParameterSet></Value></Parameter></Parameters></ParameterSet></Root>");

            PeptideInfo peptideInfo = new PeptideInfo(new int[] { 2 });
            peptideInfo.DAMehtod = method;
            string csv = Path.Combine(method, "PeptideInfo1.csv");

            Assert.True(peptideInfo.HasPeptideSequenceInformation);
            Assert.True(peptideInfo.CreateCSVFile(csv));
            string[] lines = File.ReadAllLines(csv);
            // Only the header row is compared, not the ion rows below it.
            Assert.Equal("Compound Name,Formula,Nominal Mass,Precursor Ion,Precursor Ion Charge,Product Ion,Product Ion Charge,Product Ion Name,AA N-term,AA C-term", lines[0]);
            // The parent of Pep.m is the GUID folder, so the recursive delete removes everything
            // the test wrote; it runs only if every assertion above has passed.
            Directory.Delete(Path.GetDirectoryName(method), true);
        }
    }
}

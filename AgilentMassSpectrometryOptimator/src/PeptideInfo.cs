/*
 * Reads peptide sequence definitions from the qualitative.xml of a DA method folder and prepares
 * them for ion prediction. Assigning DAMehtod clears the table and parses the file at once. The
 * parse fills m_dataTableSequenceInfo with one flat row per modification, or one row for a
 * sequence without modifications, and tags each row with a running sequence number. SequenceInfo
 * hands out a copy of that table. CreateCSVFile folds the rows back into one SequenceInformation
 * per sequence number and passes them, the constructor's precursor ions and the CSV path to
 * PeptideMatch.GetPredictedFragmentIons. Both depend on the flag set by the last parse.
 */
using Agilent.ProteinTools.DataDictionary_Sequence;
using Agilent.ProteinTools.PeptideServer;
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    class PeptideInfo
    {
        #region Private members

        /// <summary>
        /// Appended to the method path by plain concatenation, so the leading backslash supplies
        /// the separator: C:\Methods\A.m becomes C:\Methods\A.m\DaMethod\Qual\qualitative.xml.
        /// </summary>
        private const string PATH_QUALITATIVE_XML = @"\DaMethod\Qual\qualitative.xml";
        /// <summary>
        /// The Type parameter's Value must equal this text for a definition to be kept; the
        /// comparison is exact and case-sensitive.
        /// </summary>
        private const string SEQUENCETYPE_PEPTIDE = "SyntheticPeptide";
        /// <summary>
        /// Column names of the sequence table; CreateCSVFile reads the rows back through these same
        /// names.
        /// </summary>
        private const string ATTR_SEQUENCENO = "SequenceNo", ATTR_SEQUENCENAME = "SequenceName", ATTR_CHAINSEQUENCES = "ChainSequences", ATTR_MODIFICATIONNAME = "ModificationName", ATTR_POSITION = "Position", ATTR_CHAIN = "Chain", ATTR_FORMULA = "Formula", ATTR_MONOTOISOTOPICMASS = "MonoisotopicMass", ATTR_AVGMASS = "AvgMass";
        /// <summary>
        /// Element names, attribute names and id or class values matched against qualitative.xml;
        /// every match uses ordinal string equality.
        /// </summary>
        private const string XMLNODE_PARAMETERS = "Parameters", XMLNODE_VALUE = "Value", XMLNODE_FORMULA = "Formula", XMLNODE_AVGMASS = "AvgMass", XMLNODE_MONOTOISOTOPICMASS = "MonoisotopicMass";
        private const string XMLATTRIBUTE_USAGEKEY = "usagekey", XMLATTRIBUTE_CLASS = "class", XMLATTRIBUTE_ID = "id";
        private const string XMLVALUE_TYPE = "Type", XMLVALUE_CHAINS = "Chains", XMLVALUE_SEQUENCENAME = "SequenceName", XMLVALUE_CHAINSEQUENCES = "ChainSequences", XMLVALUE_MODIFICATION = "Modification", XMLVALUE_MODIFICATIONNAME = "ModificationName", XMLVALUE_POSITION = "Position", XMLVALUE_SEQUENCELIST = "SequenceList", XMLVALUE_SEQUENCEMATCHING_SEQUENCES = "SequenceMatching_Sequences", XMLVALUE_PSETSEQUENCELIST = "Agilent.MassSpectrometry.DataAnalysis.PSetSequenceList", XMLVALUE_PSETSEQUENCEDEFINATION = "Agilent.MassSpectrometry.DataAnalysis.PSetSequenceDefinition";
        #endregion

        #region Private member variables

        private string m_DAMethod = string.Empty, m_QualitativeXMLPathe = string.Empty, m_CSVfile = string.Empty;
        /// <summary>
        /// One document is reused for every parse, and Load replaces its previous content.
        /// </summary>
        private XmlDocument m_xmlDoc = new XmlDocument();
        private DataTable m_dataTableSequenceInfo = new DataTable();
        /// <summary>
        /// Set only by the DAMehtod setter; it gates both SequenceInfo and CreateCSVFile.
        /// </summary>
        private bool m_hasPeptideSequenceInfo;
        /// <summary>
        /// Holds the caller's array itself, so changes the caller makes later are seen by
        /// CreateCSVFile.
        /// </summary>
        private int[] m_precIons;

        #endregion
        
        #region Public Methods
        /// <summary>
        /// Constructor with initialization of peptide precursor ion list
        /// </summary>
        /// <param name="precursorIons"></param>
        public PeptideInfo(int[] precursorIons)
        {
            // The array reference is passed on untouched to GetPredictedFragmentIons.
            m_precIons = precursorIons;

            // Initializing sequence infomation data table
            m_dataTableSequenceInfo = new DataTable();
            // Columns.Add with only a name creates string columns, so SequenceNo is stored as text
            // such as "1" and converted back in CreateCSVFile.
            m_dataTableSequenceInfo.Columns.Add(ATTR_SEQUENCENO);
            m_dataTableSequenceInfo.Columns.Add(ATTR_SEQUENCENAME);
            m_dataTableSequenceInfo.Columns.Add(ATTR_CHAINSEQUENCES);
            m_dataTableSequenceInfo.Columns.Add(ATTR_MODIFICATIONNAME);
            m_dataTableSequenceInfo.Columns.Add(ATTR_POSITION);
            m_dataTableSequenceInfo.Columns.Add(ATTR_CHAIN);
            m_dataTableSequenceInfo.Columns.Add(ATTR_FORMULA);
            m_dataTableSequenceInfo.Columns.Add(ATTR_MONOTOISOTOPICMASS);
            m_dataTableSequenceInfo.Columns.Add(ATTR_AVGMASS);

        }
        #endregion
        

        #region Parameters
        /// <summary>
        /// DA method path
        /// </summary>
        public string DAMehtod
        {
            get
            {
                return m_DAMethod;
            }
            set
            {
                // Setting the path parses the method at once, and the flag reflects only this
                // parse. Rows from an earlier parse are cleared first.
                m_DAMethod = value;
                m_dataTableSequenceInfo.Rows.Clear();
                // The file is read and parsed synchronously inside the setter; assigning the same
                // path again repeats the whole parse.
                m_hasPeptideSequenceInfo = ExtraPeptideSequenceFromDAMethod(m_DAMethod);
            }
        }
        /// <summary>
        /// Get peptide sequence information data table
        /// </summary>
        public DataTable SequenceInfo
        {
            get
            {
                if (m_hasPeptideSequenceInfo)
                {
                    // A copy is returned so callers can edit or keep it without changing the rows
                    // CreateCSVFile reads.
                    return m_dataTableSequenceInfo.Copy();
                }
                else
                {
                    // When the last parse produced no rows, callers get null rather than an empty
                    // table.
                    return null;
                }
            }
        }

        public bool HasPeptideSequenceInformation
        {
            get
            {
                // The same flag that makes SequenceInfo return null and CreateCSVFile return
                // false.
                return m_hasPeptideSequenceInfo;
            }
        }

        #endregion

        /// <summary>
        /// Create CSV file of peptide parameters
        /// </summary>
        /// <param name="csvfile"></param>
        /// <returns></returns>
        public bool CreateCSVFile(string csvfile)
        {
            // Any exception, from row conversion or from PeptideMatch, is written to the console
            // and turned into a false result.
            try
            {
                // Without rows from a successful parse, nothing is passed on and the output path
                // is not touched.
                if (!m_hasPeptideSequenceInfo)
                    return false;

                // Constructing peptide sequence information
                Dictionary<int, SequenceInformation> dicSequenceInfo = new Dictionary<int, SequenceInformation>();
                
                string szSequence, szSequenceName;
                int sequenceNo;
                SequenceInformation sequenceInfo;
                SequenceModificationCollection modifications;
                SequenceModification sequenceModification;
                // Rows are regrouped by SequenceNo. The first row seen for a number supplies the
                // sequence string and name, and each row for that number may add one modification.
                // Example: rows (1, PEPTIDE, Oxidation, 3), (1, PEPTIDE, Phospho, 5) and (2,
                // SAMPLE, empty) give two SequenceInformation objects: the first with two
                // modifications, the second with none.
                foreach (DataRow row in m_dataTableSequenceInfo.Rows)
                {
                    szSequence = row[ATTR_CHAINSEQUENCES].ToString();
                    szSequenceName = row[ATTR_SEQUENCENAME].ToString();
                    // The column holds text; a value that is not a number throws here, and the
                    // method returns false.
                    sequenceNo = Convert.ToInt32(row[ATTR_SEQUENCENO]);
                    if (!dicSequenceInfo.ContainsKey(sequenceNo))
                    {
                        // Create and add a new peptide sequence information
                        sequenceInfo = new SequenceInformation();
                        modifications = new SequenceModificationCollection();
                        sequenceInfo.Modifications = modifications;
                        // Each sequence number carries one chain-sequence string, so this array
                        // has exactly one element.
                        sequenceInfo.Sequences = new string[] { szSequence };
                        sequenceInfo.SequenceName = szSequenceName;
                        // Once stored, later rows with the same number reuse this object and only
                        // append modifications to it.
                        dicSequenceInfo.Add(sequenceNo, sequenceInfo);
                    }
                    // Rows written for a definition with an empty Modification value have DBNull
                    // in this column. Such a row creates the sequence entry above but adds no
                    // modification.
                    if ((row[ATTR_MODIFICATIONNAME] != DBNull.Value) && !string.IsNullOrEmpty(row[ATTR_MODIFICATIONNAME].ToString()))
                    {
                        // Create and add a new peptide modification information
                        sequenceModification = new SequenceModification();
                        sequenceModification.ModificationName = row[ATTR_MODIFICATIONNAME].ToString();
                        // The position is passed on as the text read from the XML, without being
                        // parsed.
                        sequenceModification.ModificationPosition = row[ATTR_POSITION].ToString();
                        dicSequenceInfo[sequenceNo].Modifications.Add(sequenceModification);
                    }
                }

                // Save peptide sequence information in a variable for use by MD
                SequenceInformationCollection sequenceInfoCollection = new SequenceInformationCollection();
                // The collection gets one entry for each distinct sequence number in the table.
                foreach (KeyValuePair<int, SequenceInformation> keyValue in dicSequenceInfo)
                {
                    sequenceInfoCollection.Add(keyValue.Value);
                }
                

                // Creating a PeptideMatch object to get the valid precursor ions
                                PeptideMatch peptideMatch = new PeptideMatch();

                // Get ion pair of peptide in DA method
                FragmentIonInformationCollection fragmentIons;
                // csvfile is handed on unchanged, together with the precursor ions from the
                // constructor; the fragmentIons result is not read here.
                peptideMatch.GetPredictedFragmentIons(sequenceInfoCollection, m_precIons, csvfile, out fragmentIons);

                // True means only that the call above returned without throwing.
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in PeptideInfo.CreateCSVFile(): " + ex.Message);
                return false;
            }
        }


        #region Private Methods
        /// <summary>
        /// Extract peptide info from qualitative.xml
        /// </summary>
        /// <param name="strDAMethod">DA method path</param>
        /// <returns></returns>
        private bool ExtraPeptideSequenceFromDAMethod(string strDAMethod)
        {
            // There are two failure levels. A file that is missing or not well-formed returns
            // false from the inner catch. Any later exception returns false from the outer catch.
            try
            {
                string qualitativeXmlPath = strDAMethod + PATH_QUALITATIVE_XML;
                try
                {
                    // With no resolver, external DTDs and entities named in the file are not
                    // fetched during Load.
                    m_xmlDoc.XmlResolver = null;
                    m_xmlDoc.Load(qualitativeXmlPath);
                }
                catch (Exception)
                {
                    return false;
                }

                // Selects every ParameterSet element at any depth, in document order; only the
                // first one that matches both attributes below is read.
                XmlNodeList xmlNodesPSetList = m_xmlDoc.SelectNodes("//ParameterSet");
                // Formula and masses are filled into the rows of the definition being read. Name
                // and chain sequences are reset each time a definition's Parameters child is
                // reached.
                string strFormula = "", strMonoisotopicMass = "", strAvgMass = "", l_strSequenceName = "", l_strChainSequences = "";
                // Counts every PSetSequenceDefinition, including ones later rejected as
                // non-peptide, so numbers start at 1 and can have gaps. For definitions peptide,
                // protein, peptide, the rows are numbered 1 and 3.
                int sequenceNum = 0;
                foreach (XmlNode xmlNode in xmlNodesPSetList)
                {
                    // Seq info of peptide consist of 'ParameterSet' node whose 'usagekey' attribute is 'SequenceMatching_Sequences' 
                
                    if (xmlNode.Attributes[XMLATTRIBUTE_USAGEKEY] != null && xmlNode.Attributes[XMLATTRIBUTE_USAGEKEY].Value == XMLVALUE_SEQUENCEMATCHING_SEQUENCES
                        && xmlNode.Attributes[XMLATTRIBUTE_CLASS] != null && xmlNode.Attributes[XMLATTRIBUTE_CLASS].Value == XMLVALUE_PSETSEQUENCELIST)
                    {
                        foreach (XmlNode childNode in xmlNode.ChildNodes)
                        {
                            // Within the matched set, only its Parameters children are searched.
                            if (childNode.Name == XMLNODE_PARAMETERS)
                            {
                                foreach (XmlNode childNodeParameter in childNode.ChildNodes)
                                {

                                    // Only the Parameter whose id is SequenceList holds the
                                    // definitions; other parameters of the set are ignored.
                                    if (childNodeParameter.Attributes[XMLATTRIBUTE_ID] != null && childNodeParameter.Attributes[XMLATTRIBUTE_ID].Value == XMLVALUE_SEQUENCELIST)
                                    {
                                        foreach (XmlNode childParameter in childNodeParameter.ChildNodes)
                                        {

                                            // The SequenceList's Value element holds the list of
                                            // sequence definitions.
                                            if (childParameter.Name == XMLNODE_VALUE)
                                            {
                                                foreach (XmlNode childValue in childParameter.ChildNodes)
                                                {

                                                    // Each child of class PSetSequenceDefinition is one
                                                    // sequence definition and raises the sequence
                                                    // number, even if it yields no rows.
                                                    if (childValue.Attributes[XMLATTRIBUTE_CLASS] != null && childValue.Attributes[XMLATTRIBUTE_CLASS].Value == XMLVALUE_PSETSEQUENCEDEFINATION)
                                                    {
                                                        sequenceNum++;
                                                        XmlNodeList childValues = childValue.ChildNodes;
                                                        // Walks the definition's children from last to
                                                        // first. A Formula, MonoisotopicMass or AvgMass
                                                        // sibling that follows the Parameters child in the
                                                        // file is therefore read before that child writes
                                                        // its rows. A sibling placed before Parameters is
                                                        // read only after the rows are written.
                                                        for (int i = childValues.Count - 1; i >= 0; i--)
                                                        {
                                                            XmlNode xmlNode1 = childValues.Item(i);
                                                            if (xmlNode1.Name == XMLNODE_FORMULA)
                                                            {
                                                                // InnerXml keeps any markup inside the element, not
                                                                // only its text.
                                                                strFormula = xmlNode1.InnerXml;

                                                            }

                                                            if (xmlNode1.Name == XMLNODE_MONOTOISOTOPICMASS)
                                                            {
                                                                strMonoisotopicMass = xmlNode1.InnerXml;
                                                            }
                                                            if (xmlNode1.Name == XMLNODE_AVGMASS)
                                                            {
                                                                strAvgMass = xmlNode1.InnerXml;
                                                            }
                                                            // Rows are created while this child is processed,
                                                            // from the formula and masses read so far and the
                                                            // name, chain and sequences met earlier among these
                                                            // parameters.
                                                            if (xmlNode1.Name == XMLNODE_PARAMETERS)
                                                            {
                                                                string chainValue = "";
                                                                // Cleared when the Type value is not
                                                                // SyntheticPeptide, which stops the loop. Only
                                                                // parameters after Type in the file are blocked, so
                                                                // a Modification placed before Type would already
                                                                // have written rows.
                                                                bool type = true;
                                                                l_strChainSequences = "";
                                                                l_strSequenceName = "";
                                                                foreach (XmlNode childPSetDefination in xmlNode1.ChildNodes)
                                                                {
                                                                    if (!type)
                                                                        break;
                                                                    if (childPSetDefination.Attributes[XMLATTRIBUTE_ID] != null)
                                                                    {
                                                                        switch (childPSetDefination.Attributes[XMLATTRIBUTE_ID].Value)
                                                                        {
                                                                            // Find peptide sequence
                                                                            case XMLVALUE_TYPE:
                                                                                // Every Value child is checked, and any one that
                                                                                // differs marks the definition as not a peptide.
                                                                                foreach (XmlNode innerValue in childPSetDefination.ChildNodes)
                                                                                {
                                                                                    if (innerValue.Name == XMLNODE_VALUE)
                                                                                    {
                                                                                        if (innerValue.InnerText != SEQUENCETYPE_PEPTIDE)
                                                                                        {
                                                                                            type = false;
                                                                                            break;
                                                                                        }
                                                                                    }
                                                                                }
                                                                                break;

                                                                            case XMLVALUE_CHAINS:
                                                                                // Find peptide chain
                                                                                if (string.IsNullOrEmpty(chainValue))
                                                                                {
                                                                                    foreach (XmlNode innerValue in childPSetDefination.ChildNodes)
                                                                                    {
                                                                                        if (innerValue.Name == XMLNODE_VALUE)
                                                                                        {
                                                                                            // Takes the text of the Value's first child. A Value
                                                                                            // with no children throws here, and the outer catch
                                                                                            // makes the whole parse return false.
                                                                                            chainValue = innerValue.ChildNodes[0].InnerText;
                                                                                            break;
                                                                                        }
                                                                                    }
                                                                                }
                                                                                break;

                                                                            case XMLVALUE_SEQUENCENAME:
                                                                                // Find sequence name
                                                                                foreach (XmlNode innerValue in childPSetDefination.ChildNodes)
                                                                                {
                                                                                    if (innerValue.Name == XMLNODE_VALUE)
                                                                                    {
                                                                                        // Unlike Chains, a later SequenceName parameter
                                                                                        // overwrites an earlier one.
                                                                                        l_strSequenceName = innerValue.ChildNodes[0].InnerText;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                                break;

                                                                            case XMLVALUE_CHAINSEQUENCES:
                                                                                // Find chain sequences 
                                                                                foreach (XmlNode innerValue in childPSetDefination.ChildNodes)
                                                                                {
                                                                                    if (innerValue.Name == XMLNODE_VALUE)
                                                                                    {
                                                                                        // Rows copy this value when Modification is reached,
                                                                                        // so ChainSequences and SequenceName must come
                                                                                        // before Modification to be included.
                                                                                        l_strChainSequences = innerValue.ChildNodes[0].InnerText;
                                                                                        break;
                                                                                    }
                                                                                }
                                                                                break;

                                                                            case XMLVALUE_MODIFICATION:
                                                                                // Find modifications
                                                                                foreach (XmlNode innerValue in childPSetDefination.ChildNodes)
                                                                                {
                                                                                    if (innerValue.Name == XMLNODE_VALUE)
                                                                                    {
                                                                                        // There is no modification
                                                                                        if (innerValue.ChildNodes.Count == 0)
                                                                                        {
                                                                                            // Create a new record
                                                                                            DataRow rowNew = m_dataTableSequenceInfo.NewRow();
                                                                                            // The row just added is the last one, so Count - 1
                                                                                            // addresses it. Its ModificationName and Position
                                                                                            // stay DBNull, which CreateCSVFile reads as no
                                                                                            // modification.
                                                                                            m_dataTableSequenceInfo.Rows.Add(rowNew);
                                                                                            int indexRow = m_dataTableSequenceInfo.Rows.Count - 1;

                                                                                            // The chain comes from the first Chains parameter
                                                                                            // met so far; a Chains parameter after Modification
                                                                                            // does not reach these rows.
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_CHAIN] = chainValue;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_FORMULA] = strFormula;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_MONOTOISOTOPICMASS] = strMonoisotopicMass;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_AVGMASS] = strAvgMass;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_SEQUENCENAME] = l_strSequenceName;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_CHAINSEQUENCES] = l_strChainSequences;
                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_SEQUENCENO] = sequenceNum;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // Children without the PSetSequenceModification
                                                                                            // class are skipped and produce no row.
                                                                                            foreach (XmlNode childModification in innerValue.ChildNodes)
                                                                                            {
                                                                                                if (childModification.Attributes[XMLATTRIBUTE_CLASS] != null && childModification.Attributes[XMLATTRIBUTE_CLASS].Value == "Agilent.MassSpectrometry.DataAnalysis.PSetSequenceModification")
                                                                                                {
                                                                                                    foreach (XmlNode modificationchildValues in childModification.ChildNodes)
                                                                                                    {
                                                                                                        // Each Parameters child of a modification yields
                                                                                                        // exactly one row. The row carries the same sequence
                                                                                                        // data as its siblings, plus its own name and
                                                                                                        // position.
                                                                                                        if (modificationchildValues.Name == XMLNODE_PARAMETERS)
                                                                                                        {
                                                                                                            // Create a new record
                                                                                                            DataRow rowNew = m_dataTableSequenceInfo.NewRow();
                                                                                                            m_dataTableSequenceInfo.Rows.Add(rowNew);
                                                                                                            int indexRow = m_dataTableSequenceInfo.Rows.Count - 1;

                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_CHAIN] = chainValue;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_FORMULA] = strFormula;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_MONOTOISOTOPICMASS] = strMonoisotopicMass;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_AVGMASS] = strAvgMass;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_SEQUENCENAME] = l_strSequenceName;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_CHAINSEQUENCES] = l_strChainSequences;
                                                                                                            m_dataTableSequenceInfo.Rows[indexRow][ATTR_SEQUENCENO] = sequenceNum;

                                                                                                            // Name and position are written into the last row,
                                                                                                            // which is the row just added for this modification.
                                                                                                            // A repeated ModificationName or Position parameter
                                                                                                            // overwrites the earlier value.
                                                                                                            foreach (XmlNode modificationParameterchildValues in modificationchildValues.ChildNodes)
                                                                                                            {
                                                                                                                if (modificationParameterchildValues.Attributes[XMLATTRIBUTE_ID] != null)
                                                                                                                {
                                                                                                                    switch (modificationParameterchildValues.Attributes[XMLATTRIBUTE_ID].Value)
                                                                                                                    {
                                                                                                                        case XMLVALUE_MODIFICATIONNAME:
                                                                                                                            foreach (XmlNode localNode in modificationParameterchildValues.ChildNodes)
                                                                                                                            {
                                                                                                                                if (localNode.Name == XMLNODE_VALUE && m_dataTableSequenceInfo.Rows.Count > 0)
                                                                                                                                {
                                                                                                                                    m_dataTableSequenceInfo.Rows[m_dataTableSequenceInfo.Rows.Count - 1][ATTR_MODIFICATIONNAME] = localNode.InnerText;
                                                                                                                                }
                                                                                                                            }
                                                                                                                            break;

                                                                                                                        case XMLVALUE_POSITION:
                                                                                                                            foreach (XmlNode localNode in modificationParameterchildValues.ChildNodes)
                                                                                                                            {
                                                                                                                                if (localNode.Name == XMLNODE_VALUE && m_dataTableSequenceInfo.Rows.Count > 0)
                                                                                                                                {
                                                                                                                                    m_dataTableSequenceInfo.Rows[m_dataTableSequenceInfo.Rows.Count - 1][ATTR_POSITION] = localNode.InnerText;
                                                                                                                                }
                                                                                                                            }
                                                                                                                            break;
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Stops after the first ParameterSet that matched, whether or not it
                        // produced any rows.
                        break;
                    }
                }
                // True only when at least one row exists. The table is cleared before each parse, so
                // only rows from this parse count.
                if (m_dataTableSequenceInfo.Rows.Count > 0)
                {
                    // The setter cleared the table before this parse, so only rows from this file
                    // count.
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in the table until the next DAMehtod
                // assignment clears them. The false result keeps them hidden behind the flag.
                Console.WriteLine("Exception in PeptideInfo.ExtraPeptideSequenceFromDAMethod(): " + ex.Message);
                return false;
            }
        }

        #endregion
    }
}

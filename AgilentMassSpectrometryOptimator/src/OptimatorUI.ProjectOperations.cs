/*
 * Keeps per-project settings in two stores: an XML settings file at m_projectSettingFilePath and
 * the project database reached through ProjectInfo. The methods also check the setup tabs before a
 * project is used. Each XML method loads the whole file into a new XmlDocument, finds project
 * nodes by their name child, edits them in memory and writes the whole file back.
 * MigrateFromConfigFileToDatabase copies older per-project XML values into database fields that
 * are still empty and then removes those elements, so afterwards the file holds only the
 * summary-view flag and the last and default project names, which LoadProjectConfiguration reads
 * and SaveProjectConfiguration writes. The grid helpers turn checked compound rows into a
 * comma-joined ID string and back, and ValidateAllSetupTabs runs the tab validators in a fixed
 * order, stopping at the first failure.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : Form
    {
        /// <summary>
        /// Builds a settings object from one project node, reading each field in its own try block.
        /// A missing child element makes the indexer return null, so InnerText throws; a value that
        /// will not parse also throws. Either way only that field falls back, and the other fields
        /// still load. Flags are stored as integers: "1" becomes true through Convert.ToInt16 and
        /// then Convert.ToBoolean, "0" becomes false, and text such as "true" fails the Int16 parse
        /// and is skipped.
        /// </summary>
        private ConfigProjectSetting ReadConfigFileNode(XmlNode nodeLevel1)
        {
            ConfigProjectSetting retObj = new ConfigProjectSetting();
            // Becomes true as soon as any one of the nine reads succeeds, so null is returned only
            // for a node with none of these elements left; the migration uses that null to skip
            // projects with nothing to move.
            bool hasNodeData = false;
            try
            {
                retObj.SelectedCompoundIDs = nodeLevel1[XMLNODE_CONFIG_SELECTEDCOMPOUNDIDS].InnerText;
                hasNodeData = true;
            }
            catch (Exception)
            {
                retObj.SelectedCompoundIDs = String.Empty;
            }
            try
            {
                retObj.SampleIntroductionMethod = nodeLevel1[XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD].InnerText;
                hasNodeData = true;
            }
            catch (Exception)
            {
                retObj.SampleIntroductionMethod = String.Empty;
            }
            try
            {
                // Boolean fields have no assignment in their catch, so on failure they keep
                // whatever value ConfigProjectSetting starts them with.
                retObj.FineFragChecked = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_FINEFRAGMENTOR].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            try
            {
                retObj.FixedFragmentorChecked = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_FIXEDFRAGMENTOR].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            try
            {
                retObj.FixedFragmentorValue = nodeLevel1[XMLNODE_CONFIG_FIXEDFRAGMENTOR_VALUE].InnerText;
                hasNodeData = true;
            }
            catch (Exception)
            {
                retObj.FixedFragmentorValue = string.Empty;
            }
            try
            {
                Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_FINECE].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            try
            {
                retObj.UseCEFormulaChecked = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_USECEFORMULA].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            try
            {
                retObj.MultiCompoundMRMRun = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_MULTICOMPOUNDMRMRUN].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            try
            {
                retObj.InstrumentStandBy = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_INSTRUMENT_STANDBY].InnerText));
                hasNodeData = true;
            }
            catch (Exception)
            {
            }
            if (hasNodeData)
            {
                return retObj;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Moves per-project settings from the XML file into the database. DefaultProject is
        /// skipped, and so are nodes with no readable data and projects that fail to load. A
        /// database field is filled only when it is null or DBNull, so a value already stored in
        /// the database always wins over the file. After each project is saved, its migrated child
        /// elements are removed, and the file is written once at the end. The outer catch swallows
        /// every exception, including the FileLoadException thrown on a bad load. An error before
        /// the final Save therefore leaves the file unchanged and shows no message, while database
        /// saves already made for earlier projects remain.
        /// </summary>
        private void MigrateFromConfigFileToDatabase()
        {
            try
            {
                XmlDocument configXMLDoc = new XmlDocument();
                // Clearing the resolver stops the document from fetching external DTDs or entities
                // while it loads.
                configXMLDoc.XmlResolver = null;
                try
                {
                    configXMLDoc.Load(m_projectSettingFilePath);
                }
                catch (Exception)
                {
                    throw new FileLoadException(Resource.ERR_CONFIGFILE_LOAD + ":" + m_projectSettingFilePath);
                }
                XmlNodeList nodeListLevel1 = configXMLDoc.SelectNodes("//" + XMLNODE_CONFIG_PROJECT);
                string projectName = string.Empty;
                for (int i = (nodeListLevel1.Count - 1); i >= 0; i--)
                {
                    XmlNode nodeProject = nodeListLevel1[i];
                    // A project node without a name child throws here, and the outer catch then
                    // ends the whole migration before the file is saved.
                    projectName = nodeProject[XMLNODE_CONFIG_PROJECTNAME].InnerText;
                    if (projectName == "DefaultProject")
                    {
                        continue;
                    }
                    ConfigProjectSetting projectSettings = ReadConfigFileNode(nodeProject);
                    if (projectSettings == null)
                    {
                        continue;
                    }                   

                    ProjectInfo projectInfo = new ProjectInfo();
                    // When the project does not load, nothing is written and its XML elements stay
                    // in the file.
                    if (projectInfo.LoadProject(projectName))
                    {
                        //Move "SelectedCompoundIDs" from config file to database if it exists                        
                        if (projectInfo.GetValue("SelectedCompoundList") == null || projectInfo.GetValue("SelectedCompoundList") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("SelectedCompoundList", projectSettings.SelectedCompoundIDs);
                        }

                        if (projectInfo.GetValue("MultiCompoundMRMChecked") == null || projectInfo.GetValue("MultiCompoundMRMChecked") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("MultiCompoundMRMChecked", projectSettings.MultiCompoundMRMRun);
                        }

                        // OptDwellTime has no XML source. A project without one gets a mode-based
                        // default: 5 for peptide projects, 20 for all others.
                        if ((projectInfo.GetValue("OptDwellTime") == null) || (projectInfo.GetValue("OptDwellTime") == System.DBNull.Value))
                        {
                            // ProjectType is compared through ToString against the name
                            // SharedGlobals gives the peptide mode. A null ProjectType throws here
                            // and ends the migration through the outer catch.
                            if (projectInfo.GetValue("ProjectType").ToString() ==
                                SharedGlobals.GetProjectType(OPTIMIZER_APPMODE.PEPTIDE))
                            {
                                projectInfo.SetValue("OptDwellTime", 5);
                            }
                            else
                            {
                                projectInfo.SetValue("OptDwellTime", 20);
                            }
                        }

                        //Move "SampleIntroductionMethod" from config file to database if it exists
                        if (projectInfo.GetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD) == null || projectInfo.GetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD) == System.DBNull.Value)
                        {
                            projectInfo.SetValue(XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD, projectSettings.SampleIntroductionMethod);
                        }

                        if (projectInfo.GetValue("FragmentorFineStepChecked") == null || projectInfo.GetValue("FragmentorFineStepChecked") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("FragmentorFineStepChecked", projectSettings.FineFragChecked);
                        }

                        // The database field named after the fixed-fragmentor element receives the
                        // fragmentor value string, while the checkbox state goes to
                        // "FixedFragmentorChecked".
                        if (projectInfo.GetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR) == null || projectInfo.GetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR) == System.DBNull.Value)
                        {
                            projectInfo.SetValue(XMLNODE_CONFIG_FIXEDFRAGMENTOR, projectSettings.FixedFragmentorValue);
                        }

                        if (projectInfo.GetValue("FixedFragmentorChecked") == null || projectInfo.GetValue("FixedFragmentorChecked") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("FixedFragmentorChecked", projectSettings.FixedFragmentorChecked);
                        }

                        if (projectInfo.GetValue("CEFormulaChecked") == null || projectInfo.GetValue("CEFormulaChecked") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("CEFormulaChecked", projectSettings.UseCEFormulaChecked);
                        }

                        if (projectInfo.GetValue("InstrumentStandByChecked") == null || projectInfo.GetValue("InstrumentStandByChecked") == System.DBNull.Value)
                        {
                            projectInfo.SetValue("InstrumentStandByChecked", projectSettings.InstrumentStandBy);
                        }

                        // The database is written before any XML element is removed, and the file
                        // is saved only after the loop. An exception partway through therefore
                        // leaves every element in the file, even for projects already saved to the
                        // database.
                        projectInfo.Save();
                        //Remove additional xmlnodes from the config file if data has been moved to the DB
                        try                   
                        {
                            // Each removal has its own try block because the indexer returns null
                            // for an absent element and RemoveChild then throws. Catching each one
                            // separately lets the remaining elements still be removed.
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_SELECTEDCOMPOUNDIDS]);
                        }
                        catch(Exception)
                        {
                        }
                        
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_SAMPLEINTRODUCTIONMETHOD]);
                        }
                        catch(Exception)
                        {
                        }
                        
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_FINEFRAGMENTOR]);
                        }
                        catch(Exception)
                        {
                        }
                        
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_FIXEDFRAGMENTOR]);
                        }
                        catch(Exception)
                        {
                        }
                        
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_FIXEDFRAGMENTOR_VALUE]);
                        }
                        catch(Exception)
                        {
                        }
                        try
                        {
                            // The fine-CE element is removed even though none of the database
                            // fields above receives its value.
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_FINECE]);
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_USECEFORMULA]);
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_MULTICOMPOUNDMRMRUN]);
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            nodeProject.RemoveChild(nodeProject[XMLNODE_CONFIG_INSTRUMENT_STANDBY]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                
                //Save the operations into the config xml file 
                configXMLDoc.Save(m_projectSettingFilePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resolves which project to open, shows its name, and applies that project's XML settings
        /// to the form. With an empty argument the name comes from LastSavedProject, then
        /// DefaultProjectName, then the literal "DefaultProject". For example, an empty argument
        /// with LastSavedProject "P1" opens P1. Names are compared case-sensitively here. If no
        /// node carries the name, the first DefaultProject node supplies the settings; if that is
        /// missing too, the controls keep their current state.
        /// </summary>
        private void LoadProjectConfiguration(string projectName)
        {
            try
            {
                XmlNode configNode;
                //Load up config file project node
                XmlDocument configXMLDoc = new XmlDocument();
                configXMLDoc.XmlResolver = null;
                try
                {
                    configXMLDoc.Load(m_projectSettingFilePath);
                }
                catch (Exception)
                {
                    throw new FileLoadException(Resource.ERR_CONFIGFILE_LOAD + ":" + m_projectSettingFilePath);
                }

                if (string.IsNullOrEmpty(projectName))
                {
                    configNode = configXMLDoc.SelectSingleNode("//LastSavedProject");
                    if ((configNode != null) && (!string.IsNullOrEmpty(configNode.InnerText)))
                    {
                        projectName = configNode.InnerText;
                    }
                    else
                    {
                        configNode = configXMLDoc.SelectSingleNode("//DefaultProjectName");
                        if ((configNode != null) && (!string.IsNullOrEmpty(configNode.InnerText)))
                        {
                            projectName = configNode.InnerText;
                        }
                        else
                        {
                            projectName = "DefaultProject";
                        }
                    }
                }

                if (string.IsNullOrEmpty(projectName))
                {
                    return;
                }
                // The field and status bar are set before the node search, so they show the
                // requested name even when only the DefaultProject node's settings are applied.
                m_projectName = projectName;
                SetStatusBarPanelText(STATUSBAR_PANEL.PROJECTNAME, m_projectName);

                //Check in the config file
                bool bFoundInXML = false;
                XmlNodeList nodeListLevel1 = configXMLDoc.SelectNodes("//" + XMLNODE_CONFIG_PROJECT);
                XmlNode nodeDefaltProject = null;
                foreach (XmlNode nodeProject in nodeListLevel1)
                {
                    // The loop breaks only on a match, so whenever no match is found every node
                    // has been scanned and the first DefaultProject node, if any, has been
                    // recorded.
                    if ((nodeDefaltProject == null) && (nodeProject[XMLNODE_CONFIG_PROJECTNAME].InnerText == "DefaultProject"))
                    {
                        nodeDefaltProject = nodeProject;
                    }
                    if (nodeProject[XMLNODE_CONFIG_PROJECTNAME].InnerText != projectName)
                    {
                        continue;
                    }
                    bFoundInXML = true;
                    ReadConfiguration(nodeProject);
                    break;
                }

                if ((!bFoundInXML) && (nodeDefaltProject != null))
                {
                    ReadConfiguration(nodeDefaltProject);
                }
            }
            catch (FileLoadException flex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + flex.Message);
                MessageBox.Show(flex.Message, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (FileNotFoundException fnfex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + fnfex.Message);
                MessageBox.Show(fnfex.Message, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Applies just the summary-view flag from a project node. A missing or non-integer
        /// ShowResult element unchecks the box instead of leaving its previous state.
        /// </summary>
        private void ReadConfiguration(XmlNode nodeLevel1)
        {
            if (nodeLevel1 == null)
            {
                return;
            }
            try
            {
                ckSummaryView.Checked = Convert.ToBoolean(Convert.ToInt16(nodeLevel1[XMLNODE_CONFIG_SHOWRESULT].InnerText));
            }
            catch (Exception)
            {
                ckSummaryView.Checked = false; // default value
            }
        }

        /// <summary>
        /// Writes the current project's state to the XML file and records it as LastSavedProject,
        /// which LoadProjectConfiguration uses first when called without a name. It returns false
        /// without touching the file for the default project or a blank name. The name is trimmed
        /// in place, so later code sees the trimmed value. The Load call has no wrapper, so a
        /// missing or unreadable file goes to the outer catch and returns false without a dialog.
        /// </summary>
        private bool SaveProjectConfiguration()
        {
            try
            {
                if (m_bIsDefaultProject)
                {
                    return false;
                }
                m_projectName = m_projectName.Trim();
                if (String.IsNullOrEmpty(m_projectName))
                {
                    return false;
                }
                XmlDocument configXMLDoc = new XmlDocument();
                configXMLDoc.XmlResolver = null;
                configXMLDoc.Load(m_projectSettingFilePath);

                //Check for the root node
                if (configXMLDoc.SelectSingleNode(XMLNODE_CONFIG_ROOT) == null)
                {
                    XmlElement newRootNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_ROOT);
                    configXMLDoc.AppendChild(newRootNode);
                }
                
                //Save the default project name
                XmlNode configNode = configXMLDoc.SelectSingleNode("//" + XMLNODE_CONFIG_DEFAULTPROJECTNAME);
                // DefaultProjectName is always set to the literal "DefaultProject", the same value
                // LoadProjectConfiguration falls back to.
                if (configNode != null)
                {
                    configNode.InnerText = "DefaultProject";
                }
                else
                {
                    XmlElement xmlChildNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_DEFAULTPROJECTNAME);
                    xmlChildNode.InnerText = "DefaultProject";
                    configXMLDoc.SelectSingleNode(XMLNODE_CONFIG_ROOT).AppendChild(xmlChildNode);
                }

                //Save the last saved project name
                configNode = configXMLDoc.SelectSingleNode("//" + XMLNODE_CONFIG_LASTSAVEDPROJECT);
                if (configNode != null)
                {
                    configNode.InnerText = m_projectName;
                }
                else
                {
                    XmlElement xmlChildNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_LASTSAVEDPROJECT);
                    xmlChildNode.InnerText = m_projectName;
                    configXMLDoc.SelectSingleNode(XMLNODE_CONFIG_ROOT).AppendChild(xmlChildNode);
                }

                //Update/Insert project node in config file
                XmlNodeList nodeListLevel1 = configXMLDoc.SelectNodes("//" + XMLNODE_CONFIG_PROJECT);
                bool bFoundInXML = false;
                foreach (XmlNode nodeProject in nodeListLevel1)
                {
                    if (nodeProject[XMLNODE_CONFIG_PROJECTNAME].InnerText != m_projectName)
                    {
                        continue;
                    }
                    //Save other configuration operations to config file                    
                    //ckSummaryView            
                    try
                    {
                        // Stored as "1" or "0" through Convert.ToInt16 of the checkbox state, the
                        // same form ReadConfiguration parses back.
                        nodeProject[XMLNODE_CONFIG_SHOWRESULT].InnerText = Convert.ToInt16(ckSummaryView.Checked).ToString();
                        bFoundInXML = true;                        
                        break;
                    }
                    catch (Exception)
                    {
                        // A project node without a ShowResult child makes the assignment throw.
                        // The node is then removed from the root and, with bFoundInXML still
                        // false, rebuilt below. The rebuilt node holds only the name and
                        // ShowResult, so any other children of the old node are dropped.
                        configXMLDoc.SelectSingleNode(XMLNODE_CONFIG_ROOT).RemoveChild(nodeProject);
                        break;
                    }   
                }

                // Reached for a project that has no node yet and for a node just removed above;
                // either way the new node is appended under the root.
                if (!bFoundInXML)
                {
                    XmlElement newProjectNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_PROJECT);
                    XmlElement xmlChildNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_PROJECTNAME);

                    xmlChildNode.InnerText = m_projectName;
                    newProjectNode.AppendChild(xmlChildNode);

                    xmlChildNode = configXMLDoc.CreateElement(XMLNODE_CONFIG_SHOWRESULT);
                    xmlChildNode.InnerText = Convert.ToInt16(ckSummaryView.Checked).ToString();
                    newProjectNode.AppendChild(xmlChildNode);
                    
                    configXMLDoc.SelectSingleNode(XMLNODE_CONFIG_ROOT).AppendChild(newProjectNode);
                }                
                //Save operations into the project setting xml file
                configXMLDoc.Save(m_projectSettingFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Sets the text of the first element named key anywhere in the file. A null or empty key,
        /// or a null value, returns false; an empty string value is accepted. If no element has
        /// that name, configNode is null and the assignment throws, so the method returns false
        /// without saving and never creates the element.
        /// </summary>
        private bool SetConfigDefaultSettingValue(string key, string keyValue)
        {
            try
            {
                if(string.IsNullOrEmpty(key) || keyValue == null)
                {
                    return false;
                }
                
                XmlDocument configXMLDoc = new XmlDocument();
                configXMLDoc.XmlResolver = null;
                configXMLDoc.Load(m_projectSettingFilePath);
                
                XmlNode configNode = configXMLDoc.SelectSingleNode("//" + key);
                configNode.InnerText = keyValue;
                //Save the operations into the config xml file 
                configXMLDoc.Save(m_projectSettingFilePath);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.SetConfigDefaultSettingValue()" + ": " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Removes every project node whose name matches, ignoring case; for example, "myproj"
        /// removes "MyProj". It returns true whenever the file is saved, whether or not any node
        /// matched. The file is loaded before the arguments are checked, so an unreadable file
        /// shows the error dialog even for a blank name.
        /// </summary>
        private bool DeleteProjectConfiguration(string projectName)
        {
            try
            {
                XmlDocument configXMLDoc = new XmlDocument();
                configXMLDoc.XmlResolver = null;
                try
                {
                    configXMLDoc.Load(m_projectSettingFilePath);
                }
                catch (Exception)
                {
                    throw new FileLoadException(Resource.ERR_CONFIGFILE_LOAD + ":" + m_projectSettingFilePath);
                }
                // This test is exact-case, while the match below ignores case. A name such as
                // "defaultproject" passes this test and then removes the DefaultProject node.
                if (string.IsNullOrEmpty(projectName) || projectName == "DefaultProject")
                {
                    return false;
                }

                XmlNodeList nodeListLevel1 = configXMLDoc.SelectNodes("//" + XMLNODE_CONFIG_PROJECT);
                foreach (XmlNode nodeProject in nodeListLevel1)
                {
                    if (string.Compare(nodeProject[XMLNODE_CONFIG_PROJECTNAME].InnerText, projectName, true) == 0)
                    {
                        nodeProject.ParentNode.RemoveChild(nodeProject);
                    }
                }
                configXMLDoc.Save(m_projectSettingFilePath);
                return true;
            }
            catch (FileLoadException flex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + flex.Message);
                MessageBox.Show(flex.Message, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (FileNotFoundException fnfex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + fnfex.Message);
                MessageBox.Show(fnfex.Message, Resource.MSG_TITLE_OPTIMATOR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Joins the compound IDs of checked rows with commas; for example, checked rows with IDs 3
        /// and 7 give "3,7". A row counts as checked only when its first-column cell text equals
        /// "True" exactly, and rows with an empty ID are skipped. An exception partway through
        /// keeps the IDs gathered so far.
        /// </summary>
        private string GetSelectedCompoundsFromGrid()
        {
            StringBuilder selectedCompoundIDs = new StringBuilder();
            int count = ultraGrid.Rows.Count;
            int i;
            try
            {
                for (i = 0; i < count; i++)
                {
                    if ((ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].Text == Boolean.TrueString) &&
                        (!string.IsNullOrEmpty(ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text)))
                    {
                        selectedCompoundIDs.Append(ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text + ",");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in OptimatorUI.GetSelectedCompoundsFromGrid()" + ": " + e.Message);
            }
            // Removes the final separator; with no checked rows the result is an empty string.
            selectedCompoundIDs = new StringBuilder(selectedCompoundIDs.ToString().TrimEnd(','));
            return selectedCompoundIDs.ToString();
        }

        /// <summary>
        /// Reverses GetSelectedCompoundsFromGrid: each row's checkbox is set true or false
        /// according to whether its compound ID text is in the list. A null or empty string returns
        /// early and leaves the current checks as they are instead of clearing them.
        /// </summary>
        private void SetSelectedCompoundsFromGrid(string combinationID)
        {
            if (string.IsNullOrEmpty(combinationID))
            {
                return;
            }
            List<string> selectedCompoundIDs = ExtractList(combinationID, ',');

            try
            {
                int count = ultraGrid.Rows.Count;
                string strCompoundID;
                for (int i = 0; i < count; i++)
                {
                    strCompoundID = ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text;
                    if (selectedCompoundIDs.Contains(strCompoundID))
                    {
                        ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].SetValue(true, false);
                    }
                    else
                    {
                        ultraGrid.Rows[i].Cells[GRID_FIST_COLUMN_KEY].SetValue(false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.SetSelectedCompoundsFromGrid()" + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Fills a mass cell from the formula text through Globals.CalculateMass. A result of zero
        /// or less writes -1 as a number; a positive result is written as its string form. If
        /// either cell is null nothing happens, and if an exception is thrown it is logged and the
        /// target cell keeps its value.
        /// </summary>
        private static void AutoFillMassCell(UltraGridCell fromFormulaCell, UltraGridCell toMassCell)
        {
            if ((fromFormulaCell == null) || (toMassCell == null))
            {
                return;
            }
            try
            {
                string formula = fromFormulaCell.Text;
                double mass = Globals.CalculateMass(formula);
                if (mass <= 0)
                {
                    toMassCell.SetValue(-1, false);
                }
                else
                {
                    toMassCell.SetValue(mass.ToString(), false);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.AutoFillMassCell()" + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the CSV mapping file into a dictionary from each line's first field to the
        /// remaining fields. Both keys and entries are trimmed, and empty lines or lines with a
        /// blank first field are skipped. The path is built by plain concatenation, so
        /// m_voyagerCustomerHome must end with a separator. A missing file or a duplicate key goes
        /// to the catch, which closes the reader and returns only the entries read before the
        /// error.
        /// </summary>
        private Dictionary<string, List<string>> GetHeaderMapping()
        {
            Dictionary<string, List<string>> headerDictionary = new Dictionary<string, List<string>>();
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(m_voyagerCustomerHome + "Configuration\\Optimizer\\OptMapping.csv");
                string data = sr.ReadLine();
                while (data != null)
                {
                    if (!String.IsNullOrEmpty(data))
                    {
                        string[] wordsOfline = data.Split(new char[] { ',' });
                        wordsOfline[0] = wordsOfline[0].Trim();
                        if (String.IsNullOrEmpty(wordsOfline[0]))
                        {
                            data = sr.ReadLine();
                            continue;
                        }
                        List<string> headerList = new List<string>();
                        
                        for (int i = 1; i < wordsOfline.Length; i++)
                        {
                            // A blank field in the middle of a line is replaced by the key, and a
                            // blank last field is dropped. For example, "Name, Cpd,,Compound,"
                            // gives Name -> [Cpd, Name, Compound].
                            if (String.IsNullOrEmpty(wordsOfline[i]) || String.IsNullOrEmpty(wordsOfline[i].Trim()))
                            {
                                if (i < wordsOfline.Length - 1)
                                {
                                    headerList.Add(wordsOfline[0].Trim());
                                }
                                continue;
                            }
                            headerList.Add(wordsOfline[i].Trim());
                        }
                        // Dictionary.Add throws on a duplicate key, which ends the whole read
                        // through the catch below.
                        headerDictionary.Add(wordsOfline[0], headerList);
                    }
                    data = sr.ReadLine();
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.GetHeaderMapping()" + ": " + ex.Message);
                if (sr != null)
                {
                    sr.Close();
                }
            }
            return headerDictionary;
        }

        /// <summary>
        /// Checks the compound, precursor-ion, product-ion and optimator-setup tabs in that order.
        /// At the first failure it selects that tab, shows that tab's error and returns false, so
        /// later tabs are not checked. An exception returns false without a message. The
        /// analysis-parameter check is not part of this sequence.
        /// </summary>
        private bool ValidateAllSetupTabs()
        {
            try
            {
                if (!ValidateCompoundSetupTab())
                {
                    ckSummaryView.Checked = false; //To prevent the user from opening the project with some empty values
                    ultraTabCtrl.Tabs[TAB_COMPOUND_KEY].Selected = true;
                    MessageBox.Show(Resource.ERR_IN_COMPOUNDTAB, Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!ValidatePrecursorIonSelTab())
                {
                    ultraTabCtrl.Tabs[TAB_PRECURSORIONSEL_KEY].Selected = true;
                    MessageBox.Show(Resource.ERR_IN_PRECURSORIONTAB, Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!ValidateProductIonSelTab())
                {
                    ultraTabCtrl.Tabs[TAB_PRODUCTIONSEL_KEY].Selected = true;
                    MessageBox.Show(Resource.ERR_IN_PRODUCTIONTAB, Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (!ValidateOptimatorSetupTab())
                {
                    ultraTabCtrl.Tabs[TAB_OPTIMATORSETUP_KEY].Selected = true;
                    MessageBox.Show(Resource.ERR_IN_OPTIMATORSETUPTAB, Resource.DATA_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in OptimatorUI.()" + ": " + ex.Message);
                return false;
            }
            return true;
        }

        //Compound Setup
        private bool ValidateCompoundSetupTab()
        { 
            // Makes two passes. The first validates every row of every band. At the first invalid
            // row it expands the hierarchy so the row is visible (method rows expand themselves,
            // precursor rows their parent, product rows their grandparent), scrolls that row to
            // the top and fails. The second pass refreshes each top-level row's compound ID from
            // the database by name, then stores the compound ID list in m_projectInfo. Any
            // exception returns false.
            try
            {
                List<UltraGridRow> rows = new List<UltraGridRow>();
                rows = SharedGlobals.GetAllRowsFromAllBands(ref ultraGrid);
               
                int count = ultraGrid.Rows.Count;
                UltraGridRow row = null;
                for (int i = 0; i < rows.Count; i++)
                {
                    row = rows[i];
                    if (!IsValidCompoundTableRow(ref row, (BAND)row.Band.Index))
                    {
                        if (row.Band.Index == (int)BAND_METHOD)
                        {
                            row.ExpandAll();
                        }
                        else if ((int)BAND_PRECURSORION == row.Band.Index)
                        {
                            row.ParentRow.ExpandAll();
                        }
                        else if ((int)BAND_PRODUCTION == row.Band.Index)
                        {
                            rows[i].ParentRow.ParentRow.ExpandAll();
                        }
                        ultraGrid.DisplayLayout.RowScrollRegions[0].FirstRow = row; 
                        return false;
                    }   
                }

                string combinedNameToCompoundIDInDb = string.Empty;
                DataRowView drv = null;
                DataRow dr;
                string compoundName = string.Empty;
                for (int i = ultraGrid.Rows.Count - 1; i >= 0; i--)
                {
                    combinedNameToCompoundIDInDb = string.Empty;
                    drv = (DataRowView)ultraGrid.Rows[i].ListObject; 
                    dr = drv.Row; 
                    // A modified row is looked up by its original name, so a compound renamed in
                    // the grid from "A" to "B" still finds the ID stored under "A".
                    if (dr.RowState == DataRowState.Modified)
                    {
                        compoundName = dr[OPTCMPINFO_COMPOUND_NAME, DataRowVersion.Original].ToString();
                        combinedNameToCompoundIDInDb = m_compoundInfo.GetCompoundIDFromDatabase(compoundName);
                    }
                    else
                    {
                        compoundName = dr[OPTCMPINFO_COMPOUND_NAME].ToString();
                        combinedNameToCompoundIDInDb = m_compoundInfo.GetCompoundIDFromDatabase(compoundName);
                    }
                    // The grid ID is replaced only when the lookup returns a non-empty ID that
                    // differs from it; Update then commits the change to the bound row.
                    if (!string.IsNullOrEmpty(combinedNameToCompoundIDInDb) && ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].Text != combinedNameToCompoundIDInDb)
                    {
                        ultraGrid.Rows[i].Cells[OPTCMPINFO_COMPOUNDID].SetValue(combinedNameToCompoundIDInDb, true);
                        ultraGrid.Rows[i].Update();
                    }
                }
                //Update config setting
                m_projectInfo.SetValue(ProjectInfo.ATTR_COMPOUNDLIST, GetCompoundIDs());               
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //PrecursorIonSelection
        private bool ValidatePrecursorIonSelTab()
        {
            // &= does not short-circuit, so both exclusion fields are always validated even when
            // the first one fails.
            bool isOk = true;
            //exclusion list
            isOk &= ValidateExclusionSetupInfoField(txtPrecursorIonMZVals);
            isOk &= ValidateExclusionSetupInfoField(txtPrecursorIonMinAbund);
            return isOk;
        }

        private bool ValidateProductIonSelTab()
        {
            bool isOk = true;
            // The low-mass field checked depends on the radio button (absolute or percentage). A
            // checked multi-compound MRM run makes its result irrelevant, but ValidateProjectInfo
            // is still called first because it is the left operand of ||.
            if (this.rdoLowMass.Checked)
            {
                isOk &= (ValidateProjectInfo(txtLowMass, false) || (ckMultiCompoundMRMRun.Checked));
            }
            else
            {
                //In percentage
                isOk &= (ValidateProjectInfo(txtLowMassInPercentage, false) || (ckMultiCompoundMRMRun.Checked));
            }

            //exclusion list
            isOk &= ValidateExclusionSetupInfoField(txtProductIonMZVals);
            isOk &= ValidateExclusionSetupInfoField(txtProductIonMinAbund);
            return isOk;
        }

        //OptimatorSetup
        private bool ValidateOptimatorSetupTab()
        {
            // Checks the method grid from the last row to the first, with one duplicateRows list
            // shared across all ValidateRecord calls. Every row reached is recolored through
            // ChangeGridRowColor. A duplicate record, a fast-scan method or a blank method name
            // stops the check with false, so rows not yet reached keep their previous color. The
            // field checks that follow use &= so every check runs, and the optional fields are
            // checked only when their checkbox is set.
            try
            {
                ArrayList duplicateRows = new ArrayList();
                DataRow dr = null;
                for (int i = (ultraGridMultipleMethod.Rows.Count - 1); i >= 0; i--)
                {
                    dr = ((DataRowView)ultraGridMultipleMethod.Rows[i].ListObject).Row;
                    Globals.RECORD_VALIDATION retCode = m_multipleMethodInfo.ValidateRecord(ref dr, ref duplicateRows);
                    if (Globals.RECORD_VALIDATION.DUPLICATE_RECORD == retCode || Globals.RECORD_VALIDATION.FASTSCAN_METHOD == retCode)
                    {
                        //get the records that has the problem, and change the color of the grid accordingly
                        UltraGridRow newRow = ultraGridMultipleMethod.Rows[i];
                        ChangeGridRowColor(retCode, duplicateRows, ref newRow);
                        return false;
                    }
                    if (string.IsNullOrEmpty(ultraGridMultipleMethod.Rows[i].Cells["MethodName"].Text.Trim()))
                    {
                        UltraGridRow newRow = ultraGridMultipleMethod.Rows[i];
                        ChangeGridRowColor(retCode, duplicateRows, ref newRow);
                        return false;
                    }
                    UltraGridRow newRowToUse = ultraGridMultipleMethod.Rows[i];
                    ChangeGridRowColor(retCode, duplicateRows, ref newRowToUse);
                }

                bool isOk = true;

                // FragmentorVoltage    
                if (ckFixedFragmentor.Checked)
                {
                    isOk &= ValidateProjectInfo(txtFixedFrag, false);
                }
                //Validate the range
                isOk &= ValidateProjectInfo(txtFragCoarseFrom, true);
                isOk &= ValidateProjectInfo(txtFragCoarseTo, true);
                //Step is not validated
                //Validate Fine Step
                if (ckFragFine.Checked)
                {
                    isOk &= ValidateProjectInfo(txtFragFineStep, false);
                }
               
                // CollisionEnergy
                if (ckCEUseInitialValue.Checked)
                {
                    isOk &= ValidateProjectInfo(txtCESlope, false);
                    isOk &= ValidateProjectInfo(txtCEIntercept, false);
                }
                //Validate the range
                isOk &= ValidateProjectInfo(txtCECoarseFrom, true);
                isOk &= ValidateProjectInfo(txtCECoarseTo, true);
                //Step is not validated

                //Cell Accelerator Voltage
                isOk &= ValidateProjectInfo(txtCellAccelV, true);

                return isOk;
            }
            catch (Exception)
            {
                return false;
            }
        }

        //AnalysisParams
        private bool ValidateAnalysisParamSetupTab()
        {
            // Performs no checks of its own; it fails only when one of these four names is in
            // m_projectInfo.InvalidFields, and other invalid fields do not affect the result.
            ArrayList alInvalidRecords = m_projectInfo.InvalidFields;
            if ((alInvalidRecords.Contains("PeakWidth")) ||
                (alInvalidRecords.Contains("MinDataPoints")) ||
                (alInvalidRecords.Contains("CycleTime")) ||
                (alInvalidRecords.Contains("MaxDwellTime")))
            {
                return false;
            }
            return true;
        }
    }
}

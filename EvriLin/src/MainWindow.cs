using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.IO;
using System.Configuration;
using System.Resources;
using System.Data;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace EvriLin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml.
    /// </summary>
    public partial class MainWindow : Window
    {
        private System.Windows.Forms.HelpProvider helpProvider = new System.Windows.Forms.HelpProvider();
        private ResourceManager ResManager = null;

        #region private data members
        // worklist control
        private TallalorNetWKCtrl.TallalorNetWKCtrl wk1UI1 = new TallalorNetWKCtrl.TallalorNetWKCtrl();
        private TallalorNetWKCtrl.TallalorNetWKCtrl wk1UI2 = new TallalorNetWKCtrl.TallalorNetWKCtrl();
        private TallalorNetWKCtrl.TallalorNetWKCtrl wk1UI3 = new TallalorNetWKCtrl.TallalorNetWKCtrl();

        private GridLength wk1GridLength = new GridLength(0.0);
        private GridLength wk2GridLength = new GridLength(0.0);
        private GridLength wk3GridLength = new GridLength(0.0);

        private Agilent.TallalorSKMethodPane.TallalorSKMethodPane WK1Item = new Agilent.TallalorSKMethodPane.TallalorSKMethodPane("Step-A");
        private Agilent.TallalorSKMethodPane.TallalorSKMethodPane WK2Item = new Agilent.TallalorSKMethodPane.TallalorSKMethodPane("Step-B");
        private Agilent.TallalorSKMethodPane.TallalorSKMethodPane WK3Item = new Agilent.TallalorSKMethodPane.TallalorSKMethodPane("Step-C");

        private MainWindowParams SK1Param = new MainWindowParams();
        private MainWindowParams SK2Param = new MainWindowParams();
        private MainWindowParams SK3Param = new MainWindowParams();

        private string m_CustomerHome = string.Empty;
        private string m_sProjectFolder = string.Empty;      // project folder
        private string userStudyDir = string.Empty;
        private CommandManager cmdManager = null;

        private string[] commandArgs = null;
        private string skylineDocument = string.Empty;

        // work list location
        List<string> WKJobList = new List<string>();

        // app title
        private string windowTitle = string.Empty;
        private bool bLoaded = false;
        private bool bSimilatorMode = false;
        private string m_TempFileName = string.Empty;
        #endregion private data members

        #region application settings
        private SkylineAutomationSetting userSettings = null;
        private string SETTINGFILE = "SkylineAutomationSetting.xml";
        #endregion

        public MainWindow()
        {
            this.InitializeComponent();
            commandArgs = App.m_Args;
            if (commandArgs != null && commandArgs.Length > 0)
            {
                skylineDocument = commandArgs[0];
            }
            
            ResManager = new ResourceManager("EvriLin.Properties.Resources", this.GetType().Assembly);
        }

        // loading startup parameters
        private void LoadStartupParameters()
        {
            string tmpPath = string.Empty;
            string appKeyValue = string.Empty;

            // For template method
            ProjectFoldertextBox.Text = System.IO.Path.Combine(m_CustomerHome, "Data");
            ProjectNametextBox.Text = "Test1";

            // step A
            WK1Item.MethodType = ResManager.GetString("IDS_METHODTYPE_STANDARD");
            WK1Item.eMethodFormat = Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR;

            // step B
            WK2Item.MethodType = ResManager.GetString("IDS_METHODTYPE_SCHEDULE");
            WK2Item.eMethodFormat = Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR;
            WK2Item.OptimizeType = "Collision Energy";

            // step C
            WK3Item.MethodType = ResManager.GetString("IDS_METHODTYPE_SCHEDULE");
            WK3Item.eMethodFormat = Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER;
           
            WK1Item.customeHome = WK2Item.customeHome = WK3Item.customeHome = m_CustomerHome;
            WK1PrefixtextBox.Text = WK2PrefixtextBox.Text = "Standard";
            WK3PrefixtextBox.Text = "Sample";
            WK1StartPostextBox.Text = WK2StartPostextBox.Text = WK3StartPostextBox.Text = "P1-A1";

            // For template method
            tmpPath = System.IO.Path.Combine(m_CustomerHome, "methods");
            tmpPath = System.IO.Path.Combine(tmpPath, "default.m");
            TemplateFiletextBox.Text = tmpPath;

            appKeyValue = ConfigurationManager.AppSettings["IsSimilatorMode"];
            if (!string.IsNullOrEmpty(appKeyValue))
            {
                if (string.Compare(appKeyValue, "Yes", true) == 0)
                {
                    bSimilatorMode = true; 
                }
            }
        }

        // Loaded event
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // hosting worklist controls
            WK1windowsFormsHost.Child = wk1UI1;
            WK2windowsFormsHost.Child = wk1UI2;
            WK3windowsFormsHost.Child = wk1UI3;
            wk1GridLength = WK1Grid.Height;
            wk2GridLength = WK2Grid.Height;
            wk3GridLength = WK3Grid.Height;

            // step parameter setting
            WK1Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            WK1Item.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            WK1Item.Height = tabControl1.Height;
            WK1Item.Width = tabControl1.Width;

            WK2Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            WK2Item.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            WK2Item.Height = tabControl1.Height;
            WK2Item.Width = tabControl1.Width;

            WK3Item.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            WK3Item.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            WK3Item.Height = tabControl1.Height;
            WK3Item.Width = tabControl1.Width;

            this.Step1TabItem.Content = WK1Item;
            this.Step2TabItem.Content = WK2Item;
            this.Step3TabItem.Content = WK3Item;

            // All selected.
            SelcheckBox1.IsChecked = true;
            SelcheckBox2.IsChecked = true;
            SelcheckBox3.IsChecked = true;
            SelcheckBox4.IsChecked = true;
            Imagelabel.Content = "(Step-A)   >   (Step-B)   >   (Step-C)";

            #region get initial paramters

            // get customer home directory from Skyline environment
            m_CustomerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();
             
            // setting default values for control to startup
            LoadStartupParameters();

            if (File.Exists(skylineDocument))
            {
                windowTitle = this.Title;
                this.Title = this.Title + " - " + skylineDocument;
                App.s_Title = windowTitle;
            }
            else
            {
                throw new Exception("Skyline document does not exist.");
            }
           
            #endregion get initial paramters

            WK1Item.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(WK1Item_PropertyChanged);

            // App icon
            Uri iconUri = new Uri("pack://application:,,,/WispRefresh.ico", UriKind.RelativeOrAbsolute);
            Icon = BitmapFrame.Create(iconUri);

            wk1UI1.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(wk1UIs_PropertyChanged);
            wk1UI2.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(wk1UIs_PropertyChanged);
            wk1UI3.PropertyChanged +=new System.ComponentModel.PropertyChangedEventHandler(wk1UIs_PropertyChanged);

            this.UpdateLayout();
            bLoaded = true;

            FillLoadUserSettings();
        }

        void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            MenuItem_Click_Contents(null, null);
        }

        private void wk1UIs_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                UpdateStatusBarforTotalSamples();
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.Message, windowTitle);
               return;
            }
        }

        private void WK1Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // update exp file (method name) for Tab 2/3.
            if (!string.IsNullOrEmpty(e.PropertyName))
            {
                WK2Item.ExpFileName = WK3Item.ExpFileName = e.PropertyName;
            }
        }

        // update top image selection.
        private void UpdateImageShow()
        {
            bool bA = (bool)SelcheckBox1.IsChecked;
            bool bB = (bool)SelcheckBox2.IsChecked;
            bool bC = (bool)SelcheckBox3.IsChecked;
            bool bReRun = (bool)SelcheckBox4.IsChecked;

            if (false == bLoaded)
            {
                return;
            }

            // remove all tab items first.
            tabControl1.Items.Clear();
            WK1Grid.Height = new GridLength(0.0);
            WK2Grid.Height = new GridLength(0.0);
            WK3Grid.Height = new GridLength(0.0);

            if (false == bA && false == bB && false == bC)
            {
                Stepsimage.Source = null;
                Imagelabel.Content = "None";
            }

            if (((false == bA && false == bB) && true == bC))
            {
                BitmapImage imgC = new BitmapImage();
                imgC.BeginInit();
                imgC.UriSource = new Uri("pack://application:,,,/Resources/StepC.PNG", UriKind.RelativeOrAbsolute);
                imgC.CacheOption = BitmapCacheOption.OnLoad;
                imgC.EndInit();
                Stepsimage.Source = imgC;

                WK3Grid.Height = wk3GridLength;
                tabControl1.Items.Add(Step3TabItem);
                Imagelabel.Content = "(Step-C)";
            }
            if (((false == bA && true == bB) && false == bC))
            {
                BitmapImage imgB = new BitmapImage();
                imgB.BeginInit();
                imgB.UriSource = new Uri("pack://application:,,,/Resources/StepA.PNG", UriKind.RelativeOrAbsolute);
                imgB.CacheOption = BitmapCacheOption.OnLoad;
                imgB.EndInit();
                Stepsimage.Source = imgB;

                WK2Grid.Height = wk2GridLength;
                tabControl1.Items.Add(Step2TabItem);
                Imagelabel.Content = "(Step-B)";
            }
            if (((false == bA && true == bB) && true == bC))
            {
                BitmapImage img1 = new BitmapImage();
                img1.BeginInit();
                img1.UriSource = new Uri("pack://application:,,,/Resources/Step21.PNG", UriKind.RelativeOrAbsolute);
                img1.CacheOption = BitmapCacheOption.OnLoad;
                img1.EndInit();
                Stepsimage.Source = img1;

                WK2Grid.Height = wk2GridLength;
                WK3Grid.Height = wk3GridLength;
                tabControl1.Items.Add(Step2TabItem);
                tabControl1.Items.Add(Step3TabItem);
                Imagelabel.Content = "(Step-B)   >   (Step-C)";
            }

            if (((true == bA && false == bB) && false == bC))
            {
                BitmapImage imgA = new BitmapImage();
                imgA.BeginInit();
                imgA.UriSource = new Uri("pack://application:,,,/Resources/StepA.PNG", UriKind.RelativeOrAbsolute);
                imgA.CacheOption = BitmapCacheOption.OnLoad;
                imgA.EndInit();
                Stepsimage.Source = imgA;

                WK1Grid.Height = wk1GridLength;
                tabControl1.Items.Add(Step1TabItem);
                Imagelabel.Content = "(Step-A)";
            }
            if (((true == bA && false == bB) && true == bC))
            {
                BitmapImage img2 = new BitmapImage();
                img2.BeginInit();
                img2.UriSource = new Uri("pack://application:,,,/Resources/Step21.PNG", UriKind.RelativeOrAbsolute);
                img2.CacheOption = BitmapCacheOption.OnLoad;
                img2.EndInit();
                Stepsimage.Source = img2;

                WK1Grid.Height = wk1GridLength;
                WK3Grid.Height = wk3GridLength;
                tabControl1.Items.Add(Step1TabItem);
                tabControl1.Items.Add(Step3TabItem);
                Imagelabel.Content = "(Step-A)   >   (Step-C)";
            }
            if (((true == bA && true == bB) && false == bC))
            {
                BitmapImage img3 = new BitmapImage();
                img3.BeginInit();
                img3.UriSource = new Uri("pack://application:,,,/Resources/StepB.PNG", UriKind.RelativeOrAbsolute);
                img3.CacheOption = BitmapCacheOption.OnLoad;
                img3.EndInit();
                Stepsimage.Source = img3;

                WK1Grid.Height = wk1GridLength;
                WK2Grid.Height = wk2GridLength;
                tabControl1.Items.Add(Step1TabItem);
                tabControl1.Items.Add(Step2TabItem);
                Imagelabel.Content = "(Step-A)   >   (Step-B)";
            }
            if (((true == bA && true == bB) && true == bC))
            {
                BitmapImage img4 = new BitmapImage();
                img4.BeginInit();
                img4.UriSource = new Uri("pack://application:,,,/Resources/StepABC.PNG", UriKind.RelativeOrAbsolute);
                img4.CacheOption = BitmapCacheOption.OnLoad;
                img4.EndInit();
                Stepsimage.Source = img4;

                WK1Grid.Height = wk1GridLength;
                WK2Grid.Height = wk2GridLength;
                WK3Grid.Height = wk3GridLength;
                tabControl1.Items.Add(Step1TabItem);
                tabControl1.Items.Add(Step2TabItem);
                tabControl1.Items.Add(Step3TabItem);
                Imagelabel.Content = "(Step-A)   >   (Step-B)   >   (Step-C)";
            }

            if (false == bC)
            {
                SelcheckBox4.IsEnabled = false;
            }
            else
            {
                SelcheckBox4.IsEnabled = true;
            }
        }

        private void SelcheckBox1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri("pack://application:,,,/Resources/Step11.PNG", UriKind.RelativeOrAbsolute);
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                Stepsimage.Source = img;
            }
            catch (Exception except)
            {
                MessageBox.Show(except.Message, windowTitle + " - Error");
            }

            WK2Grid.Height = new GridLength(0.0);
            WK3Grid.Height = new GridLength(0.0);
            tabControl1.Items.Clear();
            tabControl1.Items.Add(this.Step1TabItem);
            UpdateImageShow();
        }

        private void SelcheckBox2_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri("pack://application:,,,/Resources/Step21.PNG", UriKind.RelativeOrAbsolute);
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                Stepsimage.Source = img;
            }
            catch (Exception except)
            {
                MessageBox.Show(except.Message, windowTitle + " - Error");
            }

            WK1Grid.Height = wk1GridLength;
            WK2Grid.Height = wk2GridLength;
            WK3Grid.Height = new GridLength(0.0);
            tabControl1.Items.Clear();
            tabControl1.Items.Add(this.Step1TabItem);
            tabControl1.Items.Add(this.Step2TabItem);

            UpdateImageShow();
        }

        private void SelcheckBox3_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                img.UriSource = new Uri("pack://application:,,,/Resources/Step31.PNG", UriKind.RelativeOrAbsolute);
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.EndInit();
                Stepsimage.Source = img;
            }
            catch (Exception except)
            {
                MessageBox.Show(except.Message, windowTitle + " - Error");
            }

            WK1Grid.Height = wk1GridLength;
            WK2Grid.Height = wk2GridLength;
            WK3Grid.Height = wk3GridLength;

            tabControl1.Items.Clear();
            tabControl1.Items.Add(this.Step1TabItem);
            tabControl1.Items.Add(this.Step2TabItem);
            tabControl1.Items.Add(this.Step3TabItem);

            UpdateImageShow();
        }

        private void FolderBrowserbutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string SfolderInput = GetProjectFolder(true);
                if (!ProjectFoldertextBox.Text.Equals(SfolderInput) && !string.IsNullOrEmpty(SfolderInput))
                {
                    ProjectFoldertextBox.Text = SfolderInput;
                }
                ProjectFoldertextBox.ToolTip = ProjectFoldertextBox.Text;
            }
            catch (Exception except)
            {
                MessageBox.Show("Browse folder: " + except.Message, windowTitle + " - Error");
            }
        }

        private string GetProjectFolder(bool withDialog)
        {
            if (false == withDialog)
                return m_sProjectFolder;

            try
            {
                string customerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                fbd.SelectedPath = System.IO.Path.Combine(customerHome, "Data");
                fbd.Description = "Select a Study Folder";

                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    m_sProjectFolder = fbd.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("StudyFolderbutton_Click: " + ex.Message, windowTitle + " - Error");
            }

            return m_sProjectFolder;
        }

        private bool OnVerification()
        {
            bool bresult = true;
            string sProjectPath = string.Empty;
            string sMsg = string.Empty;
            string timeStr = "yyyyMd_hhmmss";
            string timeCode = string.Empty;
            string[] subDirs;

            if (string.IsNullOrEmpty(TemplateFiletextBox.Text) ||
                !Directory.Exists(TemplateFiletextBox.Text) || (
                !TemplateFiletextBox.Text.EndsWith(".m") && !TemplateFiletextBox.Text.EndsWith(".M")))
            {
                MessageBox.Show("Please select a valid template method.", windowTitle + ": Verification error");

                // return false for verification.
                return false;
            }

            // verify each parameters.
            if (tabControl1.Items.Count == 0)
            {
                MessageBox.Show("One or more steps must be marked.", windowTitle + ": Verification error");

                // return false for verification.
                return false;
            }

            // find out at which step is longest filename.
            string maxFileNameStr = string.Empty;
            int maxLen = 0;
            foreach (TabItem stepTab in tabControl1.Items)
            {
                Agilent.TallalorSKMethodPane.TallalorSKMethodPane sKMethodPane =
                (Agilent.TallalorSKMethodPane.TallalorSKMethodPane)stepTab.Content;

                if (!sKMethodPane.ValidateSettings(ref sMsg))
                {
                    MessageBox.Show(sMsg, windowTitle + ": Verification error");

                    // return false for verification.
                    return false;
                }

                if (sKMethodPane.ExpFileName.Length > maxLen)
                {
                    maxLen = sKMethodPane.ExpFileName.Length;
                    maxFileNameStr = sKMethodPane.ExpFileName;
                }
            }

            if (string.IsNullOrEmpty(ProjectFoldertextBox.Text) ||
                string.IsNullOrEmpty(ProjectNametextBox.Text))
            {
                MessageBox.Show("Project folder or name cannot be empty.", windowTitle + ": Verification error");

                // return false for verification.
                return false;
            }

            if (!string.IsNullOrEmpty(ProjectFoldertextBox.Text) &&
              !Directory.Exists(ProjectFoldertextBox.Text))
            {
                MessageBox.Show("Folder does not exist at: " + ProjectFoldertextBox.Text, "Verification error");

                // return false for verification.
                return false;
            }

            // verify project name
            if (false == IsValidFolder(ProjectNametextBox.Text, "Project name"))
            {
                return false;
            }

            // Create project folder.
            sProjectPath = System.IO.Path.Combine(ProjectFoldertextBox.Text, ProjectNametextBox.Text);

            if (sProjectPath.EndsWith(".s"))
            {
                sProjectPath = sProjectPath.Substring(0, sProjectPath.Length - 2);
            }

            // if use time stamp
            if (TimeStampcheckBox.IsChecked == true)
            {
                timeCode = System.DateTime.Now.ToString(timeStr);
                sProjectPath = sProjectPath + '_' + timeCode;
            }
            sProjectPath += ".s";
            if (Directory.Exists(sProjectPath))
            {
                subDirs = Directory.GetDirectories(sProjectPath, "*.d");
                // project directory name already exists.
                if (subDirs.Length > 0)
                {
                    MessageBox.Show("A project, which contains results, with the name you specified already exists. " +
                        "Please specify a different project name.", "Skyline Automation");

                    // return false for verification.
                    return false;
                }
                else
                {
                    MessageBoxResult msgRslt = MessageBox.Show("A project (with no results) already exists. Do you want to overwrite the project?", "Overwrite Project", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                    if (msgRslt == MessageBoxResult.Yes)
                    {
                        string[] files = Directory.GetFiles(sProjectPath, "*.*", SearchOption.AllDirectories);
                        foreach (string file in files)
                        {
                            File.SetAttributes(file, FileAttributes.Normal);
                            File.Delete(file);
                        }
                        Directory.Delete(sProjectPath, true);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            string methodFilePath = @"System\Methods\Step-A\" + maxFileNameStr + @"_0001.m";
            methodFilePath = System.IO.Path.Combine(sProjectPath, methodFilePath);
            if (methodFilePath.Length > 180)
            {
                sMsg = string.Format(@"The full path of the method name is too long.{0}The length should be less than 180.", System.Environment.NewLine);
                MessageBox.Show(sMsg, windowTitle + ": Verification error");

                // return false for verification.
                return false;
            }

            userStudyDir = sProjectPath;
            if (cmdManager != null)
            {
                if (cmdManager.IsStudyExisted(userStudyDir))
                {
                    sMsg = string.Format(@"The project {0} has been created and submitted to Study Manager already.{1}Please use a different project name.", userStudyDir, System.Environment.NewLine);
                    MessageBox.Show(sMsg, windowTitle);

                    // return false for verification.
                    return false;
                }
            }

            if (!bSimilatorMode)
            {
                bresult = ValidateSamplePosition();
            }

            return bresult;
        }

        private void CreateProjectbutton_Click(object sender, RoutedEventArgs e)
        {
            string wkFile = string.Empty;
            
            Cursor currentCursor = this.Cursor;

            try
            {
                WKJobList.Clear();
                this.Cursor = Cursors.Wait;

                bool workDone = true;

                // verification
                if (false == OnVerification())
                {
                    return;
                }

                // only build first step method parameters
                if (false == BuildMethodParameters())
                {
                    return;
                }

                cmdManager = new CommandManager(userStudyDir);
                workDone = cmdManager.CreateStudyFolders(userStudyDir);

                // Export skyline test and method files
                if ((bool)SelcheckBox1.IsChecked && workDone)
                {
                    workDone = cmdManager.ExportSkylineMethod1(SK1Param);

                    // Set Skyline Automation information
                    cmdManager.CreateSkylineAutomationInfo(SK1Param);

                    // Create 1 st worklist
                    if (workDone)
                    {
                        workDone = cmdManager.CreateWorklist1();
                        if (workDone)
                        {
                            // 2nd worklist
                            if ((bool)SelcheckBox2.IsChecked)
                            {
                                cmdManager.CreateSkylineAutomationInfo(SK2Param);
                            }
                            else if ((bool)SelcheckBox3.IsChecked)
                            {
                                cmdManager.CreateSkylineAutomationInfo(SK3Param);
                            }

                            wkFile = System.IO.Path.Combine(SK1Param.projectPath, "system");
                            wkFile = System.IO.Path.Combine(wkFile, SK1Param.Title + ".wkl");
                            wk1UI1.DisableEditWorklist(true);
                            wk1UI1.DisplayWorklist(wkFile);
                            WKJobList.Add(wkFile);
                        }
                    }
                }
                else if ((bool)SelcheckBox1.IsChecked == false && workDone)
                {
                    wk1UI1.ClearSampleList();
                }

                // exporting skyline methods for other steps
                if ((bool)SelcheckBox2.IsChecked && workDone)
                {
                    workDone = cmdManager.ExportSkylineMethod1(SK2Param);
                    workDone = workDone && cmdManager.CreateWorklist1();
                    cmdManager.CreateSkylineAutomationInfo(SK2Param);

                    if (workDone)
                    {
                        if ((bool)SelcheckBox3.IsChecked)
                        {
                            cmdManager.CreateSkylineAutomationInfo(SK3Param);
                        }

                        wkFile = System.IO.Path.Combine(SK2Param.projectPath, "system");
                        wkFile = System.IO.Path.Combine(wkFile, SK2Param.Title + ".wkl");
                        wk1UI2.DisableEditWorklist(true);
                        wk1UI2.DisplayWorklist(wkFile);
                        WKJobList.Add(wkFile);
                    }
                }
                else if ((bool)SelcheckBox2.IsChecked == false && workDone)
                {
                    wk1UI2.ClearSampleList();
                }

                if ((bool)SelcheckBox3.IsChecked && workDone)
                {
                    workDone = cmdManager.ExportSkylineMethod1(SK3Param);
                    workDone = workDone && cmdManager.CreateWorklist1();
                    if (workDone)
                    {
                        wkFile = System.IO.Path.Combine(SK3Param.projectPath, "system");
                        wkFile = System.IO.Path.Combine(wkFile, SK3Param.Title + ".wkl");
                        wk1UI3.DisplayWorklist(wkFile);
                        WKJobList.Add(wkFile);
                    }
                }
                else if ((bool)SelcheckBox3.IsChecked == false && workDone)
                {
                    wk1UI3.ClearSampleList();
                }

                cmdManager.UpdateStudyManagerWKInformation(WKJobList);

                // "Project is created at :" + userStudyDir + " (Created Time)"
                DateTime currentTime = DateTime.Now;
                string infoStr = string.Format("Project is created at: {0}. ({1})", userStudyDir, currentTime);
                StatusBarItem statusItem = (StatusBarItem)statusBar1.Items[0];
                statusItem.Content = infoStr;
                UpdateStatusBarforTotalSamples();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, windowTitle + " - Error");
                return;
            }
            finally
            {
                this.Cursor = currentCursor;                                           
            }
        }

        // build parameters for exiting skyline methods
        private bool BuildMethodParameters()
        {
            bool result = true;

            if ((bool)SelcheckBox1.IsChecked)
            {
                result = BuildMethodParame1(1);
            }

            if (result)
            {
                if ((bool)SelcheckBox2.IsChecked)
                {
                    result = BuildMethodParame2(2);
                }

                if ((bool)SelcheckBox3.IsChecked && result)
                {
                    result = BuildMethodParame3(3);
                }
            }

            if (result)
            {
                if ((bool)SelcheckBox1.IsChecked)
                {
                    if ((bool)SelcheckBox2.IsChecked)
                    {
                        SK1Param.exportMethodDir = System.IO.Path.Combine(SK1Param.exportMethodDir, SK2Param.ExportedMethodName);
                    }
                    else if ((bool)SelcheckBox3.IsChecked)
                    {
                        SK1Param.exportMethodDir = System.IO.Path.Combine(SK1Param.exportMethodDir, SK3Param.ExportedMethodName);
                    }
                }
                if ((bool)SelcheckBox2.IsChecked)
                {
                    if ((bool)SelcheckBox3.IsChecked)
                    {
                        SK2Param.exportMethodDir = System.IO.Path.Combine(SK2Param.exportMethodDir, SK3Param.ExportedMethodName);
                    }
                }
            }

            return result;
        }

        private bool BuildMethodParame1(int tabNum)
        {
            bool bResult = true;
            string value = string.Empty;
            string sValue = string.Empty;

            MainWindowParams param = null;

            param = SK1Param;

            sValue = WK1PrefixtextBox.Text;
            string prefix = sValue;

            sValue = WK1StartPostextBox.Text;
            string startPos = sValue;

            sValue = System.IO.Path.Combine(userStudyDir, @"system\methods\Step-A");

            string methodDir = sValue;
            
            string methodTypeValue = WK1Item.MethodType;
            string opValue = WK1Item.OptimizeType;

            param.Title = WK1Item.stitle;
            param.methodDir = methodDir;
            param.projectPath = userStudyDir;
            param.templateMethod = TemplateFiletextBox.Text;
            param.skylineDocument = skylineDocument;
            param.customerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();
            
            sValue = WK1Item.ExpFileName;
            if (!sValue.EndsWith(".m", StringComparison.CurrentCultureIgnoreCase))
            {
                sValue += ".m";
            }
            param.ExportedMethodName = sValue;

            // worklist setting
            param.executeWorklist = true;

            param.OptsamplePosition = string.Empty;
            param.OptsampleNamePrefix = string.Empty;
            param.allSampleinSamePos = (bool)WK1checkBox.IsChecked;
            param.sampleNamePrefix = prefix;
            param.samplePosition = startPos;

            // other dependent setting
            param.methodType = methodTypeValue;

            if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_STANDARD")))
            {
                param.stdMethodParams["templateMethod"] = param.templateMethod;
                param.stdMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.stdMethodParams["DwellTime"] = WK1Item.Dwelltime.ToString();
                param.stdMethodParams["Strategy"] = "single";
                if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.stdMethodParams["Strategy"] = "protein";
                }
                else if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.stdMethodParams["Strategy"] = "buckets";
                    if (WK1Item.IgnoreProtein)
                    {
                        param.stdMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.stdMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK1Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK1Item.MaxTrans);
                    param.stdMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.stdMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK1Item.OptimizeType.Equals("None"))
                {
                    param.stdMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.stdMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }
            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
            {
                param.scheldMethodParams["templateMethod"] = param.templateMethod;
                param.scheldMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.scheldMethodParams["Strategy"] = "single";
                if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.scheldMethodParams["Strategy"] = "protein";
                }
                else if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.scheldMethodParams["Strategy"] = "buckets";
                    if (WK1Item.IgnoreProtein)
                    {
                        param.scheldMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.scheldMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK1Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK1Item.MaxTrans);
                    param.scheldMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.scheldMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK1Item.OptimizeType.Equals("None"))
                {
                    param.scheldMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.scheldMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }

            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
            {
                param.methodType = "Triggered";
                param.triggerMethodParams["templateMethod"] = param.templateMethod;
                param.triggerMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.triggerMethodParams["Strategy"] = "single";
                if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.triggerMethodParams["Strategy"] = "protein";
                }
                else if (WK1Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.triggerMethodParams["Strategy"] = "buckets";
                    if (WK1Item.IgnoreProtein)
                    {
                        param.triggerMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.triggerMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK1Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK1Item.MaxTrans);
                    param.triggerMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.triggerMethodParams["MaxTrans"] = string.Empty;
                }
                param.triggerMethodParams["PrimaryCount"] = WK1Item.NumTopasPrimary.ToString();
            }

            param.exportMethodDir = string.Empty;
            if ((bool)SelcheckBox2.IsChecked)
            {
               param.exportMethodDir =  System.IO.Path.Combine(userStudyDir, @"system\methods\Step-B");
            }
            else if ((bool)SelcheckBox3.IsChecked)
            {
                param.exportMethodDir = System.IO.Path.Combine(userStudyDir, @"system\methods\Step-C");
            }

            return bResult; 
        }

        private bool BuildMethodParame2(int tabNum)
        {
            bool bResult = true;
            string value = string.Empty;
            string sValue = string.Empty;

            MainWindowParams param = null;

            param = SK2Param;

            sValue = WK2PrefixtextBox.Text;
            string prefix = sValue;

            sValue = WK2StartPostextBox.Text;
            string startPos = sValue;

            sValue = System.IO.Path.Combine(userStudyDir, @"system\methods\Step-B");

            string methodDir = sValue;
            string methodTypeValue = WK2Item.MethodType;
            string opValue = WK2Item.OptimizeType;

            param.Title = WK2Item.stitle;
            param.methodDir = methodDir;
            param.projectPath = userStudyDir;
            param.templateMethod = TemplateFiletextBox.Text;
            param.skylineDocument = skylineDocument;
            param.customerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();

            sValue = WK2Item.ExpFileName;
            if (!sValue.EndsWith(".m", StringComparison.CurrentCultureIgnoreCase))
            {
                sValue += ".m";
            }
            param.ExportedMethodName = sValue;

            // worklist setting
            param.executeWorklist = true;

            param.OptsamplePosition = string.Empty;
            param.OptsampleNamePrefix = string.Empty;
            param.allSampleinSamePos = (bool)WK2checkBox.IsChecked;
            param.sampleNamePrefix = prefix;
            param.samplePosition = startPos;

            // other dependent setting
            param.methodType = methodTypeValue;

            if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_STANDARD")))
            {
                param.stdMethodParams["templateMethod"] = param.templateMethod;
                param.stdMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.stdMethodParams["DwellTime"] = WK2Item.Dwelltime.ToString();
                param.stdMethodParams["Strategy"] = "single";
                if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.stdMethodParams["Strategy"] = "protein";
                }
                else if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.stdMethodParams["Strategy"] = "buckets";
                    if (WK2Item.IgnoreProtein)
                    {
                        param.stdMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.stdMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK2Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK2Item.MaxTrans);
                    param.stdMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.stdMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK2Item.OptimizeType.Equals("None"))
                {
                    param.stdMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.stdMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }
            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
            {
                param.scheldMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);
                param.scheldMethodParams["templateMethod"] = param.templateMethod;

                param.scheldMethodParams["Strategy"] = "single";
                if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.scheldMethodParams["Strategy"] = "protein";
                }
                else if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.scheldMethodParams["Strategy"] = "buckets";
                    if (WK2Item.IgnoreProtein)
                    {
                        param.scheldMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.scheldMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK2Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK2Item.MaxTrans);
                    param.scheldMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.scheldMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK2Item.OptimizeType.Equals("None"))
                {
                    param.scheldMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.scheldMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }
            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
            {
                param.methodType = "Triggered";
                param.triggerMethodParams["templateMethod"] = param.templateMethod;
                param.triggerMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.triggerMethodParams["Strategy"] = "single";
                if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.triggerMethodParams["Strategy"] = "protein";
                }
                else if (WK2Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.triggerMethodParams["Strategy"] = "buckets";
                    if (WK2Item.IgnoreProtein)
                    {
                        param.triggerMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.triggerMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK2Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK2Item.MaxTrans);
                    param.triggerMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.triggerMethodParams["MaxTrans"] = string.Empty;
                }
                param.triggerMethodParams["PrimaryCount"] = WK2Item.NumTopasPrimary.ToString();
            }

            param.exportMethodDir = string.Empty;
            if ((bool)SelcheckBox3.IsChecked)
            {
                param.exportMethodDir = System.IO.Path.Combine(userStudyDir, @"system\methods\Step-C");
            }

            return bResult;
        }

        private bool BuildMethodParame3(int tabNum)
        {
            bool bResult = true;
            string value = string.Empty;
            string sValue = string.Empty;

            MainWindowParams param = null;

            param = SK3Param;

            sValue = WK3PrefixtextBox.Text;
            string prefix = sValue;

            sValue = WK3StartPostextBox.Text;
            string startPos = sValue;

            sValue = System.IO.Path.Combine(userStudyDir, @"system\methods\Step-C");

            string methodDir = sValue;
            string methodTypeValue = WK3Item.MethodType;
            string opValue = WK3Item.OptimizeType;

            param.Title = WK3Item.stitle;
            param.methodDir = methodDir;
            param.projectPath = userStudyDir;
            param.templateMethod = TemplateFiletextBox.Text;
            param.skylineDocument = skylineDocument;
            param.customerHome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQCustomerHome();

            sValue = WK3Item.ExpFileName;
            if (!sValue.EndsWith(".m", StringComparison.CurrentCultureIgnoreCase))
            {
                sValue += ".m";
            }
            param.ExportedMethodName = sValue;

            // worklist setting
            param.executeWorklist = true;
            if (!(bool)SelcheckBox4.IsChecked)
            {
                param.executeWorklist = false;
            }

            param.OptsamplePosition = string.Empty;
            param.OptsampleNamePrefix = string.Empty;
            param.allSampleinSamePos = (bool)WK3checkBox.IsChecked;
            param.sampleNamePrefix = prefix;
            param.samplePosition = startPos;

            // other dependent setting
            param.methodType = methodTypeValue;

            if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_STANDARD")))
            {
                param.stdMethodParams["templateMethod"] = param.templateMethod;
                param.stdMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.stdMethodParams["DwellTime"] = WK3Item.Dwelltime.ToString();
                param.stdMethodParams["Strategy"] = "single";
                if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.stdMethodParams["Strategy"] = "protein";
                }
                else if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.stdMethodParams["Strategy"] = "buckets";
                    if (WK3Item.IgnoreProtein)
                    {
                        param.stdMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.stdMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK3Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK3Item.MaxTrans);
                    param.stdMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.stdMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK3Item.OptimizeType.Equals("None"))
                {
                    param.stdMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.stdMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }
            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_SCHEDULE")))
            {
                param.scheldMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);
                param.scheldMethodParams["templateMethod"] = param.templateMethod;

                param.scheldMethodParams["Strategy"] = "single";
                if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.scheldMethodParams["Strategy"] = "protein";
                }
                else if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.scheldMethodParams["Strategy"] = "buckets";
                    if (WK3Item.IgnoreProtein)
                    {
                        param.scheldMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.scheldMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK3Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK3Item.MaxTrans);
                    param.scheldMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.scheldMethodParams["MaxTrans"] = string.Empty;
                }

                if (WK3Item.OptimizeType.Equals("None"))
                {
                    param.scheldMethodParams["Optimizing"] = string.Empty;
                }
                else
                {
                    param.scheldMethodParams["Optimizing"] = "--exp-optimizing=\"ce\"";
                }
            }
            else if (methodTypeValue.Equals(ResManager.GetString("IDS_METHODTYPE_TRIGGER")))
            {
                param.methodType = "Triggered";

                param.triggerMethodParams["templateMethod"] = param.templateMethod;
                param.triggerMethodParams["exportFile"] = System.IO.Path.Combine(methodDir, sValue);

                param.triggerMethodParams["Strategy"] = "single";
                if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_PLATFORM)
                {
                    param.triggerMethodParams["Strategy"] = "protein";
                }
                else if (WK3Item.eMethodFormat == Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TABULAR)
                {
                    param.triggerMethodParams["Strategy"] = "buckets";
                    if (WK3Item.IgnoreProtein)
                    {
                        param.triggerMethodParams["ignoreProteins"] = " --exp-ignore-proteins";
                    }
                    else
                    {
                        param.triggerMethodParams["ignoreProteins"] = string.Empty;
                    }
                }

                if (WK3Item.eMethodFormat != Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT.METHOD_TRIGGER)
                {
                    value = string.Format("--exp-max-trans=\"{0}\"", WK3Item.MaxTrans);
                    param.triggerMethodParams["MaxTrans"] = value;
                }
                else
                {
                    param.triggerMethodParams["MaxTrans"] = string.Empty;
                }
                param.triggerMethodParams["PrimaryCount"] = WK3Item.NumTopasPrimary.ToString();
            }

            return bResult;
        }

        private void SubmitStudybutton_Click(object sender, RoutedEventArgs e)
        {
            bool bException = false;

            try
            {
                // Check if the project is created successfully first.
                if (wk1UI1.GetSampleCountinWorklist() < 1 &&
                    wk1UI2.GetSampleCountinWorklist() < 1 &&
                    wk1UI3.GetSampleCountinWorklist() < 1)
                {
                    MessageBox.Show("Please create a project first.", "Skyline Automation");
                    return;
                }

                if (cmdManager != null)
                {
                    if (cmdManager.IsStudyExisted(userStudyDir))
                    {
                        string messageBoxText = string.Format(@"The project {0} has been submitted to Study Manager already.", userStudyDir);
                        MessageBox.Show(messageBoxText, "Skyline Automation");
                        return;
                    }

                    string skylineFileStr = skylineDocument;
                    string messageBoxText2 = string.Format(@"The Skyline document {0} will now be closed.{1}Do not edit {0} while automation is running as this could interrupt the automation process and results may be lost.", skylineFileStr, System.Environment.NewLine);
                    MessageBoxResult msgBoxRlt = MessageBox.Show(messageBoxText2, "Skyline Automation", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (msgBoxRlt == MessageBoxResult.Yes)
                    {
                        try
                        {
                            Process[] processes = Process.GetProcesses();
                            for (int i = 0; i < processes.Length; ++i)
                            {
                                Process item = processes[i];
                                if (string.Compare("Skyline", item.ProcessName, true) == 0)
                                {
                                    item.Kill();
                                }
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    else
                    {
                        bException = true;
                        return;
                    }

                    string destPath = System.IO.Path.Combine(userStudyDir, "system");

                    this.Cursor = Cursors.Wait;

                    string projectFileName = string.Empty;
                    if (wk1UI1.GetSampleCountinWorklist() >= 1)
                    {
                        projectFileName = "Step-A.wkl";
                    }
                    else if (wk1UI2.GetSampleCountinWorklist() >= 1)
                    {
                        projectFileName = "Step-B.wkl";
                    }
                    else if (wk1UI3.GetSampleCountinWorklist() >= 1)
                    {
                        projectFileName = "Step-C.wkl";
                    }
                    cmdManager.SubmitToStudyManager(userStudyDir, projectFileName);
                    cmdManager.LaunchStudyManager();

                    // display message
                    DateTime currentTime = DateTime.Now;
                    string infoStr = string.Format(@"Project {0} has been submitted to Study Manager successfully! ({1})",
                                                      userStudyDir, currentTime);
                    StatusBarItem statusItem = (StatusBarItem)statusBar1.Items[0];
                    statusItem.Content = infoStr;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("On Submit: " + ex.Message, windowTitle + " - Error");
                bException = true;
                return;
            }
            finally
            {
                if (!bException)
                {
                    wk1UI1.ClearSampleList();
                    wk1UI2.ClearSampleList();
                    wk1UI3.ClearSampleList();
                }

                this.Cursor = Cursors.Arrow;
            }
        }
    
        // Help menu
        private void MenuItem_Click_About(object sender, RoutedEventArgs e)
        {
            try
            {
                Agilent.MassSpectrometry.CommonControls.TallalorSplashScreen.SplashScreen dlg = new Agilent.MassSpectrometry.CommonControls.TallalorSplashScreen.SplashScreen();
                dlg.SplashScreenImagePath = string.Empty;
                dlg.Version = string.Empty;
                dlg.ShowAboutBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show("About: " + ex.Message, "Open About box error.");
            }
        }

        private void MenuItem_Click_Contents(object sender, RoutedEventArgs e)
        {
            string qqqhome = TallalorNetWKCtrl.TallalorNetWKCtrl.GetQQQInstallHome();
            try
            {
                string file = System.IO.Path.Combine(qqqhome, @"Help\acq.chm");
                if (!System.IO.File.Exists(file))
                {
                    string err = string.Format("cannot fine help file at {0}.", file);
                    MessageBox.Show(err, "Open Help error.");
                }
                
                System.Windows.Forms.Help.ShowHelp(null, file,
                System.Windows.Forms.HelpNavigator.TopicId, "59100");  
            }
            catch (Exception ex)
            {
                MessageBox.Show("Contents: " + ex.Message, "Open Help error.");
                return;
            }
        }

        // tab control selection changed
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // reset all tabs to the default color first
            foreach(TabItem tabItem in this.tabControl1.Items)
            {
                tabItem.Foreground = new SolidColorBrush(Color.FromRgb(40,111,111));
            }

            // show the current selection in black
            if (tabControl1.SelectedIndex >= 0)
            {
                TabItem tab = (TabItem)tabControl1.Items[tabControl1.SelectedIndex];
                tab.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.UpdateLayout();
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, windowTitle);
                return;
            }
        }

        private void Closebutton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // clsoe app
                Application mainApp = Application.Current;

                MessageBoxResult messageBoxResult = MessageBox.Show("Do you want to save the settings?", " Skyline Automation", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    FillSaveUserSettings();
                    App.bShutdown = true;
                    mainApp.Shutdown();
                }
                else if (messageBoxResult == MessageBoxResult.No)
                {
                    App.bShutdown = true;
                    mainApp.Shutdown();
                }
                else if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, windowTitle);
                return;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!App.bShutdown)
            {
                MessageBoxResult messageBoxResult = MessageBox.Show("Do you want to save the settings?", " Skyline Automation", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (messageBoxResult == MessageBoxResult.Yes)
                {
                    FillSaveUserSettings();
                }
            }
        }

        private void UpdateStatusBarforTotalSamples()
        {
            int totals = 0;

            try
            {
                if (cmdManager != null && Directory.Exists(userStudyDir))
                {
                    totals = cmdManager.GetTotalsWorklistSamples(userStudyDir);
                }
                if (totals > 0)
                {
                    string infoStr = string.Format(@"Total samples: {0}", totals);
                    StatusBarItem statusItem = (StatusBarItem)statusBar1.Items[2];
                    statusItem.Content = infoStr;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("UpdateStatusBarforTotalSamples: " + ex.Message, windowTitle);
                return;
            }
        }

        private void TemplateFilebutton_Click(object sender, RoutedEventArgs e)
        {
            string filter = string.Empty;

            try
            {
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                fbd.SelectedPath = System.IO.Path.Combine(m_CustomerHome, "methods");

                fbd.Description = "Select a template method.";
                fbd.ShowNewFolderButton = false;

                if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (!(fbd.SelectedPath.EndsWith(".m") || fbd.SelectedPath.EndsWith(".M")))
                    {
                        MessageBox.Show("The method must be a folder ending with .m.\nPlease try again.", "Method load failed");
                        return;
                    }
                    m_TempFileName = fbd.SelectedPath;
                    TemplateFiletextBox.Text = m_TempFileName;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Browse method button: " + ex.Message, "Loading method failed");
                return;
            }
        }
        
        private bool IsValidFolder(string str, string folderName)
        {
            bool bresult = true;

            // the name must not contain any character that is invalid in a folder name.
            if (str.Contains(@"\") || str.Contains(@"/") || str.Contains(@":") ||
                str.Contains(@"*") || str.Contains(@"?") || str.Contains(@"<") ||
                str.Contains(@">") || str.Contains(@"|") || str.Contains("\""))
            {
                string msg = string.Format("{0} cannot contain any of the following characters: \n \\ / : * ? \" < > |.", folderName);
                MessageBox.Show(msg, windowTitle + ": Verification error");

                // return false for verification.
                return false;
            }

            return bresult;
        }
        
        private void MenuItem_Click_Explorermethods(object sender, RoutedEventArgs e)
        {
            string strFile = "Explorer.exe ";
            string studyDir = string.Empty;
            string folderDir = string.Empty;
            string methodsDir = string.Empty;
            string tempDir = string.Empty;

            try
            {
                if (!string.IsNullOrEmpty(userStudyDir) && Directory.Exists(userStudyDir))
                {
                    studyDir = userStudyDir;
                }

                // if no study dir, use current ui entry
                if (string.IsNullOrEmpty(studyDir))
                {
                    folderDir = System.IO.Path.Combine(ProjectFoldertextBox.Text, ProjectNametextBox.Text);
                    if (!string.IsNullOrEmpty(folderDir))
                    {
                        if (!folderDir.EndsWith(".s", StringComparison.CurrentCultureIgnoreCase))
                        {
                            folderDir += ".s";
                        }
                        tempDir = folderDir;
                    }
                }
                else
                {
                    tempDir = studyDir;
                }

                // fianlly results
                if (string.IsNullOrEmpty(tempDir))
                {
                    methodsDir = System.IO.Path.Combine(m_CustomerHome, "methods"); 
                }
                else
                {
                    methodsDir = System.IO.Path.Combine(tempDir, "system\\methods");
                    if (!Directory.Exists(methodsDir))
                    {
                        methodsDir = System.IO.Path.Combine(m_CustomerHome, "methods");
                    }
                }

                System.Diagnostics.Process.Start(strFile, "\"" + methodsDir.Replace("\"", string.Empty) + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Title);
            }
        }

        private bool ValidateSamplePosition()
        {
            bool bresult = true;
            string tempStr = string.Empty;
            string sPlatePosStr = string.Empty;

            if ((bool)SelcheckBox1.IsChecked)
            {
                bresult = wk1UI1.ValidatePlateStartPosition(WK1StartPostextBox.Text, ref tempStr, ref sPlatePosStr);
                if (!bresult)
                {
                   MessageBox.Show("Please check the sample Start position on Step-A.", windowTitle + ": Sample position error");
                }
            }
            if (bresult)
            {
                if ((bool)SelcheckBox2.IsChecked)
                {
                    bresult = wk1UI2.ValidatePlateStartPosition(WK2StartPostextBox.Text, ref tempStr, ref sPlatePosStr);
                }
                if (!bresult)
                {
                    MessageBox.Show("Please check the sample Start position on Step-B.", windowTitle + ": Sample position error");
                }
            }

            if (bresult)
            {
                if ((bool)SelcheckBox3.IsChecked)
                {
                    bresult = wk1UI3.ValidatePlateStartPosition(WK3StartPostextBox.Text, ref tempStr, ref sPlatePosStr);
                }
                if (!bresult)
                {
                    MessageBox.Show("Please check the sample Start position on Step-C.", windowTitle + ": Sample position error");
                }
            }
            return bresult;
        }

        // =======================App settings==============================
        private void FillLoadUserSettings()
        {
            userSettings = LoadUserSettings();
            if (userSettings != null)
            {
                userSettings.SetupInfo.StepSetting[0].SamplesInSamePosition = userSettings.SetupInfo.StepSetting[1].SamplesInSamePosition = true;
                // main settings
                TemplateFiletextBox.Text = userSettings.SetupInfo.TemplateMethodName;
                ProjectFoldertextBox.Text = userSettings.SetupInfo.ProjectDirectory;
                ProjectNametextBox.Text = userSettings.SetupInfo.ProjectName;
                SelcheckBox1.IsChecked = userSettings.SetupInfo.StepA;
                SelcheckBox2.IsChecked = userSettings.SetupInfo.StepB;
                SelcheckBox3.IsChecked = userSettings.SetupInfo.StepC;
                TimeStampcheckBox.IsChecked = userSettings.SetupInfo.UseTimeStamp;
                if ((bool)SelcheckBox3.IsChecked)
                {
                    SelcheckBox4.IsChecked = userSettings.SetupInfo.StepCRunWorklist;
                }

                // step A Tab
                if ((bool)SelcheckBox1.IsChecked)
                {
                    WK1PrefixtextBox.Text = userSettings.SetupInfo.StepSetting[0].SampleNamePrefx;
                    WK1StartPostextBox.Text = userSettings.SetupInfo.StepSetting[0].SampleStartPosition;
                    WK1checkBox.IsChecked = userSettings.SetupInfo.StepSetting[0].SamplesInSamePosition;
                    WK1Item.ExpFileName = userSettings.SetupInfo.StepSetting[0].MethodNamePrefx;
                    WK1Item.eMethodFormat = (Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT)userSettings.SetupInfo.StepSetting[0].EMethodFormat;
                    WK1Item.IgnoreProtein = userSettings.SetupInfo.StepSetting[0].IgnoreProtein;
                    WK1Item.MaxTrans = userSettings.SetupInfo.StepSetting[0].MaxConcurrentTans;
                    WK1Item.OptimizeType = userSettings.SetupInfo.StepSetting[0].OptimizeType;
                    WK1Item.MethodType = userSettings.SetupInfo.StepSetting[0].MethodType;
                    WK1Item.Dwelltime = userSettings.SetupInfo.StepSetting[0].DwellTime;
                    WK1Item.NumTopasPrimary = userSettings.SetupInfo.StepSetting[0].TopAsPrimary;
                    WK1Item.UpdateLayoutFromSettings(false);
                }
                if ((bool)SelcheckBox2.IsChecked)
                {
                    WK2PrefixtextBox.Text = userSettings.SetupInfo.StepSetting[1].SampleNamePrefx;
                    WK2StartPostextBox.Text = userSettings.SetupInfo.StepSetting[1].SampleStartPosition;
                    WK2checkBox.IsChecked = userSettings.SetupInfo.StepSetting[1].SamplesInSamePosition;
                    WK2Item.ExpFileName = userSettings.SetupInfo.StepSetting[1].MethodNamePrefx;
                    WK2Item.eMethodFormat = (Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT)userSettings.SetupInfo.StepSetting[1].EMethodFormat;
                    WK2Item.IgnoreProtein = userSettings.SetupInfo.StepSetting[1].IgnoreProtein;
                    WK2Item.MaxTrans = userSettings.SetupInfo.StepSetting[1].MaxConcurrentTans;
                    WK2Item.OptimizeType = userSettings.SetupInfo.StepSetting[1].OptimizeType;
                    WK2Item.MethodType = userSettings.SetupInfo.StepSetting[1].MethodType;
                    WK2Item.Dwelltime = userSettings.SetupInfo.StepSetting[1].DwellTime;
                    WK2Item.NumTopasPrimary = userSettings.SetupInfo.StepSetting[1].TopAsPrimary;
                    WK2Item.UpdateLayoutFromSettings(false);
                }
                if ((bool)SelcheckBox3.IsChecked)
                {
                    WK3PrefixtextBox.Text = userSettings.SetupInfo.StepSetting[2].SampleNamePrefx;
                    WK3StartPostextBox.Text = userSettings.SetupInfo.StepSetting[2].SampleStartPosition;
                    WK3checkBox.IsChecked = userSettings.SetupInfo.StepSetting[2].SamplesInSamePosition;
                    WK3Item.ExpFileName = userSettings.SetupInfo.StepSetting[2].MethodNamePrefx;
                    WK3Item.eMethodFormat = (Agilent.TallalorSKMethodPane.TallalorSKMethodPane.EXPMETHODFORMAT)userSettings.SetupInfo.StepSetting[2].EMethodFormat;
                    WK3Item.IgnoreProtein = userSettings.SetupInfo.StepSetting[2].IgnoreProtein;
                    WK3Item.MaxTrans = userSettings.SetupInfo.StepSetting[2].MaxConcurrentTans;
                    WK3Item.OptimizeType = userSettings.SetupInfo.StepSetting[2].OptimizeType;
                    WK3Item.MethodType = userSettings.SetupInfo.StepSetting[2].MethodType;
                    WK3Item.Dwelltime = userSettings.SetupInfo.StepSetting[2].DwellTime;
                    WK3Item.NumTopasPrimary = userSettings.SetupInfo.StepSetting[2].TopAsPrimary;
                    WK3Item.UpdateLayoutFromSettings(false);
                }
            }
        }

        private void FillSaveUserSettings()
        {
            if (userSettings == null)
            {
                userSettings = new SkylineAutomationSetting();
                for (int i = 0; i < 3; i++)
                {
                    userSettings.SetupInfo.StepSetting.Add(new SkylineAutomationSettingSetupInfoStepSetting());
                }
            }
            if (userSettings != null)
            {
                // main settings
                userSettings.SetupInfo.TemplateMethodName = TemplateFiletextBox.Text;
                userSettings.SetupInfo.ProjectDirectory = ProjectFoldertextBox.Text;
                userSettings.SetupInfo.ProjectName = ProjectNametextBox.Text;
                userSettings.SetupInfo.StepA = (bool)SelcheckBox1.IsChecked;
                userSettings.SetupInfo.StepB = (bool)SelcheckBox2.IsChecked;
                userSettings.SetupInfo.StepC = (bool)SelcheckBox3.IsChecked;
                userSettings.SetupInfo.UseTimeStamp = (bool)TimeStampcheckBox.IsChecked;
                if ((bool)SelcheckBox3.IsChecked)
                {
                   userSettings.SetupInfo.StepCRunWorklist = (bool)SelcheckBox4.IsChecked;
                }

                // step A Tab
                SkylineAutomationSettingSetupInfoStepSetting settingInfo;
                if ((bool)SelcheckBox1.IsChecked)
                {
                    WK1Item.UpdateLayoutFromSettings(true);
                    settingInfo = new SkylineAutomationSettingSetupInfoStepSetting();
                    settingInfo.SampleNamePrefx = WK1PrefixtextBox.Text;
                    settingInfo.SampleStartPosition = WK1StartPostextBox.Text;
                    settingInfo.SamplesInSamePosition = WK1checkBox.IsChecked.Value;
                    settingInfo.StepName = WK1Item.stitle;
                    settingInfo.MethodNamePrefx = WK1Item.ExpFileName;
                    settingInfo.EMethodFormat = (int)WK1Item.eMethodFormat;
                    settingInfo.IgnoreProtein = WK1Item.IgnoreProtein;
                    settingInfo.MaxConcurrentTans = WK1Item.MaxTrans;
                    settingInfo.OptimizeType = WK1Item.OptimizeType;
                    settingInfo.MethodType = WK1Item.MethodType;
                    settingInfo.DwellTime = WK1Item.Dwelltime;
                    settingInfo.TopAsPrimary = WK1Item.NumTopasPrimary;
                    userSettings.SetupInfo.StepSetting[0] = settingInfo;
                }
                if ((bool)SelcheckBox2.IsChecked)
                {
                    WK2Item.UpdateLayoutFromSettings(true);
                    settingInfo = new SkylineAutomationSettingSetupInfoStepSetting();
                    settingInfo.SampleNamePrefx = WK2PrefixtextBox.Text;
                    settingInfo.SampleStartPosition = WK2StartPostextBox.Text;
                    settingInfo.SamplesInSamePosition = WK2checkBox.IsChecked.Value;
                    settingInfo.StepName = WK2Item.stitle;
                    settingInfo.MethodNamePrefx = WK2Item.ExpFileName;
                    settingInfo.EMethodFormat = (int)WK2Item.eMethodFormat;
                    settingInfo.IgnoreProtein = WK2Item.IgnoreProtein;
                    settingInfo.MaxConcurrentTans = WK2Item.MaxTrans;
                    settingInfo.OptimizeType = WK2Item.OptimizeType;
                    settingInfo.MethodType = WK2Item.MethodType;
                    settingInfo.DwellTime = WK2Item.Dwelltime;
                    settingInfo.TopAsPrimary = WK2Item.NumTopasPrimary;
                    userSettings.SetupInfo.StepSetting[1] = settingInfo;
                }
                if ((bool)SelcheckBox3.IsChecked)
                {
                    WK3Item.UpdateLayoutFromSettings(true);
                    settingInfo = new SkylineAutomationSettingSetupInfoStepSetting();
                    settingInfo.SampleNamePrefx = WK3PrefixtextBox.Text;
                    settingInfo.SampleStartPosition = WK3StartPostextBox.Text;
                    settingInfo.SamplesInSamePosition = WK3checkBox.IsChecked.Value;
                    settingInfo.StepName = WK3Item.stitle;
                    settingInfo.MethodNamePrefx = WK3Item.ExpFileName;
                    settingInfo.EMethodFormat = (int)WK3Item.eMethodFormat;
                    settingInfo.IgnoreProtein = WK3Item.IgnoreProtein;
                    settingInfo.MaxConcurrentTans = WK3Item.MaxTrans;
                    settingInfo.OptimizeType = WK3Item.OptimizeType;
                    settingInfo.MethodType = WK3Item.MethodType;
                    settingInfo.DwellTime = WK3Item.Dwelltime;
                    settingInfo.TopAsPrimary = WK3Item.NumTopasPrimary;
                    userSettings.SetupInfo.StepSetting[2] = settingInfo;
                }

                SaveUserSettings(userSettings);
            }
        }

        
        private SkylineAutomationSetting LoadUserSettings()
        {
            SkylineAutomationSetting retObj = null;
            string path = System.IO.Path.Combine(m_CustomerHome, "appstore");
            path = System.IO.Path.Combine(path, SETTINGFILE);

            TextReader settingReader = null;
            if (File.Exists(path))
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(SkylineAutomationSetting));
                    settingReader = new StreamReader(path);
                    retObj = (SkylineAutomationSetting)xs.Deserialize(settingReader);                                
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
                finally
                {
                    if (settingReader != null)
                    {
                        settingReader.Close();
                    }
                }
            }

            return retObj;
        }

        private void SaveUserSettings(SkylineAutomationSetting settingObj)
        {
            StreamWriter settingWriter = null;
            string path = System.IO.Path.Combine(m_CustomerHome, "appstore");
            path = System.IO.Path.Combine(path, SETTINGFILE);
            try
            {
                // if not exist, create it first
                if (File.Exists(path) == false)
                {
                    FileStream fs = File.Create(path);
                    fs.Close();
                }

                // write to it.
                if (File.Exists(path))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(SkylineAutomationSetting));
                    settingWriter = new StreamWriter(path);
                    xs.Serialize(settingWriter, settingObj);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (settingWriter != null)
                {
                    settingWriter.Close();
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using Agilent.MassSpectrometry.Optimator.Shared;
using Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties;
using Agilent.MassSpectrometry.DataAnalysis;
using Infragistics.Win.UltraWinGrid;


namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    /// <summary>
    /// Value type definitions
    /// </summary>
    /// 
    internal static class Globals
    {
        /// <summary>
        /// Record validation results.
        /// </summary>
        public enum RECORD_VALIDATION
        {
            VALID_RECORD        = 0,    // Record is valid and that can be added to optimizer.
            INVALID_RECORD      = 1,    // Record is invalid(probably invalid field might be there) and that can't be added to optimizer.
            DUPLICATE_RECORD    = 2,    // Record is already present in the optimizer.
            INVALID_FIELD       = 3,     // Record is invalid because of invalid field.
            FASTSCAN_METHOD     = 4
        }

        // Here starts constants
        public const string OPTIMATOR_CONFIG_FILE_PATH = @"Configuration\Optimizer\OptConfig.xml";              // Optmizer configuration file (for customized values, it loads from here)
        public const string COMPOUNDSBROWSER_CONFIG_FILE_PATH = @"Configuration\Optimizer\OptCompoundBrowserConfig.xml"; // CompoundsBrowser configuration file
        public const string OPTIMATOR_CONFIG_SETTINGS_FILE_PATH = @"Configuration\Optimizer\OptSettings.xml";    // Optimizer configuration settings, it saves from here due to UAS permission of program files.
        public const string OPTIMIZER_SCHEMA_COMPOUNDLIST = @"Schemas\QQQ\Optimizer\CompoundList.xsd";          // CompoundList xsd (will be used for validating xml file)
        public const string OPTIMIZER_SCHEMA_METHODINFO = @"Schemas\QQQ\Optimizer\MethodInfo.xsd";              // MethodInfo xsd (will be used for validating xml file)
        public const string OPTIMATOR_HELP_FILE_PATH = @"Help\EN-US\Optimizer.chm";                              // Optimizer Help file, our help menu will be pointing to this location
        public const string OPTIMATOR_SPLASHSCREEN_PATH = @"Include\Pictures\OptimizerSplashScreen.bmp";         // Optimizer Splash screen image path
        public const string COMPOUNDSBROWSER_SCHEMA = @"Schemas\QQQ\Optimizer\CompoundsBrowser.xsd";             // CompoundsBrowser xsd (will be used for validating xml file)
        public const string PSQFILE_TEMPLATE_PATH = @"Schemas\QQQ\Optimizer\PSQFile_Template.xml";               // PSQ template path
        
        //Peptide Optimizer related
        public const string MAPPINGFILE           = @"Configuration\Optimizer\OptMapping.csv";                    // Mapping file to provide acceptable ion type combinations for product ion
        public const string PEPTIDEINFOFILE       = "PeptideInfo1.csv";                                           // Peptide Information file path  
        public const string ERRORLOG_SEQUENCE     = "ErrorLog.txt";                                               // Fasta sequence validation error log file for failed sequences.

        //Database related
        public const string DATABASE_SCHEMA_PATH  = @"Databases\Optimizer";
        
        // Commonly used constants
        public const string CONTENXTMENU_ADDCOMPOUND_TEXT = "Add Compound";                             // ADD  Compound
        public const string CONTENXTMENU_ADDROW_MENUITEM = "ADD_ROW";                                   // ADD_ROW
        public const string CONTENXTMENU_ADDCHILDROW_MENUITEM = "ADD_CHILDROW";                         // ADD_CHILDROW
        /// <summary>
        /// \d+ needs at least one digit, so an empty string fails.
        /// </summary>
        private const string REGEXP_NUMERIC_INTEGER_UNSIGNED = @"^\d+$";                                // only integers >= 0 are allowed; -ve values are filtered out.
        /// <summary>
        /// Digits are needed on both sides of a decimal point. "1.5", "-2" and "+3" match, while
        /// ".5" and "5." do not.
        /// </summary>
        private const string REGEXP_NUMERIC_REAL_SIGNED = @"^[+,-]?\d+(\.\d+)?$";                       // regular expression for signed(+ve nd -ve), decimal or integer
        private const string REGEXP_NUMERIC_REAL_UNSIGNED = @"^\d+(\.\d+)?$";                           // regular expression for unsigned, decimal or integer.
        /// <summary>
        /// Each branch carries its own ^ but they share one $, so the whole text must be either one
        /// number or one token that starts with a letter and continues with word characters, such
        /// as "-12.5" or "abc_1".
        /// </summary>
        private const string REGEXP_NUMERIC_OR_ALPHANUMERIC_SIGHED = @"((^[+,-]?\d+(\.\d+)?)|(^[+,-]?[A-za-z]\w*))$";        // regular expression for signed numberic or alphanumeric.
        /// <summary>
        /// Same shape as the signed pattern above but without a leading sign, so "12.5" or "abc_1"
        /// match.
        /// </summary>
        private const string REGEXP_NUMERIC_OR_ALPHANUMERIC = @"((^\d+(\.\d+)?)|(^[A-za-z]\w*))$";      // regular expression for unsigned numberic or alphanumeric
        /// <summary>
        /// This excludes \ / : * ? &lt; &gt; | and both quote characters. Because of *, an empty
        /// name matches, so emptiness has to be rejected separately.
        /// </summary>
        private const string REGEXP_PROJECTNAME = @"^[^\\/:*?<>|""']*$";                                // regular expression for ProjectNames
        private const string REGEXP_COMPOUNDNAME = @"^[^\\/:*?<>|""']*$";                               // regular expression for CompoundNames
        /// <summary>
        /// Only uppercase one-letter codes from this set pass, so lowercase input fails. As with
        /// the name patterns, an empty sequence matches.
        /// </summary>
        private const string REGEXP_SEQUENCE = @"^[ACDEFGHIKLMNPQRSTVWY]*$";                            // Regular expression for peptide sequences.
            

        // Excel export location of Optimatorui
        public const string EXCEL_EXPORT_LAOCATION = @"Data\Optimizer\";                                   // Folder name to store exported files.

        // Optimizer registry key
        public const string REGKEY_OPTIMIZER = @"SOFTWARE\Agilent\MassHunter\Workstation\Acq";        // Masshunter registry key
        public const string OPT_VERSION_REGISTRY_SUBKEY = @"SOFTWARE\Agilent\MassHunter\Workstation\Acq\Version";

        //UI messages
        public const string SCHEMA_COMPOUNDSETUP = "CompoundsSetup";                                    // Schema containing compound list details
        public const string SCHEMA_COMPOUNDINFO = "CompoundInfo";                                       // Schema containing MethodInfo for transision precalculation results.
        public const string DEFAULT_PROJECTNAME = "DefaultProject";                                     // Default project name which will be used only when user doesn't provide this value.
        public const string DEFAULT_PROJECTNAME_PEPTIDE = "DefaultPeptideProject";                      // Default project name which will be used only when user doesn't provide this value.
        public const string TITLEBAR_TEXT = "MassHunter Optimizer";                                     //UI title bar name - Small molecules              
        public const string TITLEBAR_TEXT_PEPTIDE = "MassHunter Optimizer for Peptides";                //UI title bar name - PEPTIDES

        /// <summary>
        /// To show the status of optimizer engine, in status bar.
        /// </summary>       
        public const string OPT_STATUS_IDLE = "Ready";                                                  // Opt Idle
        public const string OPT_STATUS_BEGIN = "Initializing";                                          // Opt Init
        public const string OPT_STATUS_PROGRESSUPDATE = "Running";                                      // Opt Running
        public const string OPT_STATUS_COMPLETE = "Complete";                                           // Opt Complete
        public const string OPT_STATUS_ERROR = "Error";                                                 // Opt Error

        public const string PREFIX_VIALNUMBER = "Vial";                                                 // VialNumber

        // when metohd name is undefined, this constant string is assigned to precursor list's method name field
        public const string UNKNOWN_METHOD = "Unknown Method";

        // Separator of the ID lists the UI keeps in the project (compounds, adducts, exclusions).
        public const char GUI_COMMASEPERATOR = ',';

        /// <summary>
        /// Column keys and band indexes of the peptide grid, and its name validation bit.
        /// </summary>
        public const string KEY_COMPOUNDID = "CompoundID";
        public const string KEY_COMPOUNDNAME = "CompoundName";
        public const string KEY_ROWSELECTOR = "RowSelector";                                            // Same key as OptimatorUI.GRID_FIST_COLUMN_KEY
        public const int KEY_COMPOUNDID_BAND0 = 0;
        public const int KEY_COMPOUNDID_BAND1 = 1;
        public const int KEY_COMPOUNDID_BAND2 = 2;
        public const int KEY_PRECURSORION_BAND2 = 2;
        public const long VALIDATION_COMPOUND_NAME = 1;

        /// <summary>
        /// Peptide columns of the compound grid; each name is its column key.
        /// </summary>
        public enum COMPOUND_ATTRIBUTES
        {
            PrecursorIonCharge,
            ProductIonName,
            ProductIonCharge,
            AACTerm,
            AANTerm
        }

        /// <summary>
        /// Value type definitions
        /// </summary>
        public const int IONSOURCE_DEFAULT_VALUE = 0;                                                         // Default ion source value
        /// <summary>
        /// ZERO is a writable static, not a const. The MIN_* limits below copy its value once
        /// during type initialization.
        /// </summary>
        public static int ZERO = 0;                                                                           // Default ZERO Value

        /// <summary>
        /// Default color and font defnition for precursor & product list and UI controls.
        /// </summary>       
        public const string DEF_FONT_FAMILY = "Arial";                                                         // Default Font Family
        public const int DEF_FONT_SIZE = 12;                                                                   // Default Font Size
        public static Color DEF_FONT_COLOR = System.Drawing.Color.White;                                      // Default Font Color
        public const FontStyle DEF_FONT_STYLE = System.Drawing.FontStyle.Bold;                                 // Default Font Style
        public static int RDO_MINMASS = 0;                                                                     // Radio button value of Min Intesity in Absolute
        public static int RDO_MINMASS_INPERCENTAGE = 1;                                                        // Radio button value of Min Intesity in Percentage
        public static int MAX_TRANSITIONS_TOBE_STORED = 4;                                                     // wW can able to store maximum 4 transitions in the project file
        public static int DEFAULT_TRANSITIONS_TOBE_STORED = 4;                                                 // Transitions number per compound(default value) used by Optzier engine
        public static int DEFAULT_TRANSITIONS_FOR_METHODCREATION = 1;                                          // Number of transition per compound would be taken in monitorcachemanifest(for small molecules)
        /// <summary>
        /// Later assignments to ZERO do not change this or the other MIN_* values.
        /// </summary>
        public static Double MIN_MASS = Globals.ZERO;                                                          // Minimum mass
        /// <summary>
        /// Int32.MaxValue widened to double, which is 2147483647.
        /// </summary>
        public static Double MAX_MASS = System.Int32.MaxValue;                                                 // Maximum Mass
        public static Double MIN_CE = Globals.ZERO;                                                             // Minimum CE
        public static Double MAX_CE = 3000;                                                                    // MAximum CE
        public static Double MIN_CELLACCELV = Globals.ZERO;                                                             // Minimum cell accelerator voltage
        public static Double MAX_CELLACCELV = 100;
        public static Double MIN_FRAG = Globals.ZERO;                                                           // Minimum fragmetor
        public static Double MAX_FRAG = 3000;                                                                   // Maximum fragmentor
        public static float MIN_FRAG_FINESTEP = 1;                                                             // Fragmenter FinE Step
        public static float MIN_CE_FINESTEP = 1;                                                               // Collision Energy Fine step
        public static float MIN_FRAG_STEP = 2;                                                                 // Fragmenter Batch optimization step
        public static float MIN_CE_STEP = 2;	                                                                // Collision energy Batch optimization step
        public static long MIN_OPT_DWELLTIME = Globals.ZERO;                                                   // Minimum Dwelltime allowed for Optimization
        public static long MAX_OPT_DWELLTIME = 3000;                                                           // Maximium Dwelltime allowed for Optimization
        public static long MIN_PEAKWIDTH = Globals.ZERO;                                                       // Minimum peak width
        public static long MAX_PEAKWIDTH = 1000;                                                               // Maximum peak width
        public static long MIN_CYCLETIME = Globals.ZERO;                                                       // Minimum cycle time
        public static long MAX_CYCLETIME = 3000;                                                               // Maximum cycle time
        public static long MIN_DWELLTIME = Globals.ZERO;                                                       // Minimum Dwell time
        public static long MAX_DWELLTIME = 3000;                                                               // Maximum Dwelltime
        /// <summary>
        /// CalculateMass rounds every mass it returns to this many digits, so changing it changes
        /// all computed masses.
        /// </summary>
        public static int MASS_DECIMALPRECISION = 2;                                                           // Precision for presenting mass value in UI(2 digit after decimals)
        public static decimal ION_DIFFERENCE = 0.1M;                                                           // 0.1 allowed for Precursor ion and charge state.
        public static Color COLOR_ERROR = System.Drawing.Color.FromArgb(255, 192, 192);                        // Border color when errors in Table
        public static Color COLOR_OPTZ_PROGRESS = System.Drawing.Color.FromArgb(160, 216, 216);                // Background color of the currently Optimized row
        public static Color COLOR_ALTERNATEROW_COLOR1 = System.Drawing.Color.LightYellow;                      // Back color of atlernate row
        public static Color COLOR_ALTERNATEROW_COLOR2 = System.Drawing.Color.LightBlue;                        // Back color of atlernate row
        public const long MAX_PRECURSORIONROWS = Int32.MaxValue;                                               // Maximum precursor ion rows
        public const long MAX_PRODUCTIONROWS = Int32.MaxValue;                                                 // Maximum product ion rows
        public const double MAX_SELECTED_ADDUCT_IONS = 4;                                                      // Maximum selected adduct ions
        public const double MIN_SELECTED_ADDUCT_IONS = 1;                                                      // Minimum selected adduct ions
        public const float MAX_MASS_DIFFERENCE_TOBEALLOWED = 0.1f;                                             // Maximum mass difference allowed
        /// <summary>
        /// Int32.MinValue (-2147483648) lies below every MIN_* limit in this class, all of which
        /// are 0, so it can't pass as a real setting.
        /// </summary>
        public const int TEMPORARY_VALUE = Int32.MinValue;                                                     // Default or Temporary value
        public const int MAX_STRING_LENGTH = 250;                                                              // Maximum string length
        public const int DEFAULT_CHARGESTATE = 1;                                                              // Default charge state
        public const string ADDUCT_UNCHECKED = "?false?";                                                      // Ui unchecked value in Adducts column
        public const string SEPARATOR_MULTIPLEVALUES = ";";                                                    // Value Separator
        public const string SPLASH_EXT = ".splash";                                                            // Splash file extension

        /// <summary>
        /// Regular Expression Definitions
        /// </summary>             
        private static Regex m_regExpUnSignedReal = new Regex(Globals.REGEXP_NUMERIC_REAL_UNSIGNED);           // Regular expression for unsigned real
        private static Regex m_regExpSignedReal = new Regex(Globals.REGEXP_NUMERIC_REAL_SIGNED);               // Regular expression for signed real
        private static Regex m_regExpUnSignedInteger = new Regex(Globals.REGEXP_NUMERIC_INTEGER_UNSIGNED);     // Regular expression for UnsignedInteger
        private static Regex m_regExpSequence = new Regex(Globals.REGEXP_SEQUENCE);                            // Regular expression for peptide sequence
        private static Regex m_regExpProjectName = new Regex(Globals.REGEXP_PROJECTNAME);                      // Regular expression for Project name
        private static Regex m_regExpCompoundName = new Regex(Globals.REGEXP_COMPOUNDNAME);                    // Regular expression for Compound name
        private static Regex m_regExpNumericORAlphanumeric = new Regex(Globals.REGEXP_NUMERIC_OR_ALPHANUMERIC);// Regular expression for Numeric/Alphanumeric
        private static Regex m_regExpSignedNumericORSignedAlphanumeric = new Regex(Globals.REGEXP_NUMERIC_OR_ALPHANUMERIC_SIGHED);
        #region Property
        /// <summary>
        /// RegExpSequence
        /// </summary>
        public static Regex RegExpSequence
        {
            get { return m_regExpSequence; }
        }
        /// <summary>
        /// Regular expression for unsigned real.
        /// </summary>
        public static Regex RegExpUnSignedReal
        {
            get { return m_regExpUnSignedReal; }
        }
        /// <summary>
        /// Regular expression for signed real.
        /// </summary>
        public static Regex RegExpSignedReal
        {
            get { return m_regExpSignedReal; }
        }
        /// <summary>
        /// Regular expression for UnsignedInteger
        /// </summary>
        public static Regex RegExpUnSignedInteger
        {
            get { return m_regExpUnSignedInteger; }
        }
        /// <summary>
        /// Regular expression for Project name
        /// </summary>
        public static Regex RegExpProjectName
        {
            get { return m_regExpProjectName; }
        }
        /// <summary>
        /// Regular expression for Compound name
        /// </summary>
        public static Regex RegExpCompoundName
        {
            get { return m_regExpCompoundName; }
        }
        /// <summary>
        /// Regular expression for Numeric/Alphanumeric
        /// </summary>
        public static Regex RegExpNumericORAlphanumeric
        {
            get { return m_regExpNumericORAlphanumeric; }
        }
        /// <summary>
        /// RegExp for numeric or Alphanumeric
        /// </summary>
        public static Regex RegExpSignedNumericORSignedAlphanumeric
        {
            get { return m_regExpSignedNumericORSignedAlphanumeric; }
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// When we select a formula from CompoundsBrowser, Optimizer adds that formula from back ground.
        /// This function returns the Mass corresponding to the Given formula.
        /// </summary>
        /// <param name="formula">Chemical formula string</param>
        /// <returns>Calculated Mass</returns>
        public static Double CalculateMass(String formula)
        {
            // Returns the monoisotopic mass for a formula, or 0 when the formula is null, blank,
            // not accepted by MSCalculator, gives a negative mass, or throws. Callers therefore
            // can't tell a failure from a real zero mass, so 0 has to be read as "no mass".
            try
            {
                // A null formula throws here. The catch below turns that into 0, which is the only
                // null handling in this method.
                formula = formula.Trim();
                // From here on only the trimmed text is used, so surrounding spaces never make a
                // formula invalid.
                if (String.IsNullOrEmpty(formula) || !MSCalculator.FormulaIsValid(formula))
                {
                    return Globals.ZERO;
                }

                // The mass is rounded below to MASS_DECIMALPRECISION digits, so 180.06339 becomes
                // 180.06. Math.Round by default sends an exact half to the even digit.
                Double mass = MSCalculator.CalculateMonoisotopicMass(formula);            

                // A negative result is clamped to 0 rather than passed on.
                if (mass < Globals.ZERO)
                {
                    return Globals.ZERO;
                }
                else
                {
                    //  Assigning only the specific number of digits after point since for Calculating loss or gain ion, and detecting close mass match optimizer engine
                    //  takes nominal mass and add or substracts with precursor ion. By this way all the loss or gain ions will be getting decimal of masses which are not possible for triple quadrapole detectors.

                    return Math.Round(mass, Globals.MASS_DECIMALPRECISION);
                }
            }
            catch (Exception)
            {
                // Every exception ends up here and yields the same 0 as an invalid formula.
                return Globals.ZERO;
            }            
        }
        /// <summary>
        /// Validates given formula
        /// </summary>
        /// <param name="formula">Chemical formula string</param>
        /// <returns>true - formula is valid; false - otherwise</returns>
        public static bool ValidateFormula(String formula)
        {
            // Null, empty and whitespace-only input all give false, and so does any exception from
            // the validator.
            try
            {
                if (formula == null || String.IsNullOrEmpty(formula.Trim()))
                {
                    return false;
                }
                return MSCalculator.FormulaIsValid(formula);
            }
            catch (Exception)
            {
                return false;
            }
        }       

        /// <summary>
        /// Converts IonPolarity to string
        /// </summary>
        /// <param name="polarity">Polarity value</param>
        /// <returns>polarity value in string format</returns>
        public static String GetPolarity(IonPolarity polarity)
        {
            // These three strings must stay identical to the ones the string overload below
            // accepts, or a value converted here won't convert back.
            if(polarity == IonPolarity.Positive)
            {
                return "Positive";
            }
            else if (polarity == IonPolarity.Negative)
            {
                return "Negative";
            }
            else if (polarity == IonPolarity.DontCare)
            {
                return "Both";
            }
            else
            {
                // Any IonPolarity value other than the three above throws instead of mapping to a
                // default.
                throw new Exception("Invalid polarity.");
            }
        }

        /// <summary>
        /// Converts string value to IonPolarity enum value
        /// </summary>
        /// <param name="polarity">polarity in string format</param>
        /// <returns>polarity in IonPolarity</returns>
        public static IonPolarity GetPolarity(String polarity)
        {
            // Null and empty throw the same exception as an unknown word.
            if (String.IsNullOrEmpty(polarity))
            {
                throw new Exception("Invalid Polarity value");
            }
            // The match is exact and case-sensitive, so "positive" or " Positive" throws.
            if (polarity == "Positive")
            {
                return IonPolarity.Positive;
            }
            else if (polarity == "Negative")
            {
                return IonPolarity.Negative;
            }
            else if (polarity == "Both")
            {
                return IonPolarity.DontCare;
            }
            else
            {
                throw new Exception("Invalid Polarity value");
            }
        }
        
        /// <summary>
        /// Changes Grid header display name
        /// </summary>
        /// <param name="ultraGrid">UltraGrid to change header name</param>
        public static void ChangeHeaderNameOfGrid(ref Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid)
        {
            // A null grid is a no-op. Any exception is written to the console and swallowed, so
            // captions changed before the failure stay changed.
            try
            {
                if (null == ultraGrid)
                {
                    return;
                }
                List<Infragistics.Win.UltraWinGrid.UltraGridColumn> arrColumn = new List<UltraGridColumn>();
                arrColumn = SharedGlobals.GetAllCoulumnsInAllBand(ref ultraGrid);
                for (int index = arrColumn.Count - 1; index >= 0; index--)
                {

                    // Keys are matched exactly and case-sensitively. Columns whose key isn't
                    // listed keep their current caption.
                    switch (arrColumn[index].Key)
                    {
                        case "CompoundName":
                            arrColumn[index].Header.Caption = Resource.HDR_COMPNAME;
                            break;
                        case "Formula":
                            arrColumn[index].Header.Caption = Resource.HDR_FORMULA;
                            break;
                        case "GroupName":
                            arrColumn[index].Header.Caption = Resource.HDR_GROUPNAME;
                            break;
                        case "NominalMass":
                            arrColumn[index].Header.Caption = Resource.HDR_NOMINALMASS;
                            break;
                        case "VialNumber":
                            arrColumn[index].Header.Caption = Resource.HDR_VIALNO;
                            break;
                        case "PrecursorIon":
                            arrColumn[index].Header.Caption = Resource.HDR_PRECURSORION;
                            break;
                        case "Fragmentor":
                            arrColumn[index].Header.Caption = Resource.HDR_FRAGMENTOR;
                            break;
                        case "ProductIon":
                            arrColumn[index].Header.Caption = Resource.HDR_PRODUCTION;
                            break;
                        case "CollisionEnergy":
                            arrColumn[index].Header.Caption = Resource.HDR_CE;
                            break;
                        case "ProjectName":
                            arrColumn[index].Header.Caption = Resource.HDR_PROJECTNAME;
                            break;
                        case "FlagID":
                            arrColumn[index].Header.Caption = Resource.HDR_FLAGID;
                            break;
                        case "Flagged":
                            arrColumn[index].Header.Caption = Resource.HDR_FLAGGED;
                            break;
                        //Ui coluimns
                        case "InstrumentID":
                            arrColumn[index].Header.Caption = Resource.HDR_INSTID;
                            break;
                        case "InstrumentModel":
                            arrColumn[index].Header.Caption = Resource.HDR_INSTMODEL;
                            break;
                        case "DateOptimized":
                            arrColumn[index].Header.Caption = Resource.HDR_DATEOPTIMIZED;
                            break;
                        case "IonMode":
                            arrColumn[index].Header.Caption = Resource.HDR_IONMODE;
                            break;
                        case "IonSource":
                            arrColumn[index].Header.Caption = Resource.HDR_IONSOURCE;
                            break;
                        case "MethodName":
                            arrColumn[index].Header.Caption = Resource.HDR_METHODNAME;
                            break;
                        case "PrecursorIonCharge":
                            arrColumn[index].Header.Caption = Resource.HDR_PRECURSORION_CHARGE;
                            break;
                        case "ProductIonCharge":
                            arrColumn[index].Header.Caption = Resource.HDR_PRODUCTION_CHARGE;
                            break;
                        case "ProductIonName":
                            arrColumn[index].Header.Caption = Resource.HDR_PRODUCTION_NAME;
                            break;
                        //Peptide related
                        case "AANTerm":
                            arrColumn[index].Header.Caption = Resource.HDR_AAN;
                            break;
                        case "AACTerm":
                            arrColumn[index].Header.Caption = Resource.HDR_AAC;
                            break;
                        case "CellAcceleratorVoltage":
                            arrColumn[index].Header.Caption = Resource.HDR_CELLACCELERATORVOLTAGE;
                            break;
                        case "IsPrimaryMRM":
                            arrColumn[index].Header.Caption = Resource.HDR_ISPRIMARYMRM;
                            break;
                        case "IsTriggerMRM":
                            arrColumn[index].Header.Caption = Resource.HDR_ISTRIGGERMRM;
                            break;

                    }
                }
            }
            catch (System.Exception exp)
            {
                // The exception is not rethrown, so callers get no sign that captions were left
                // partly set.
                Console.WriteLine(String.Format("Exception in Globals.ChangeHeaderNameOfGrid(): {0}", exp.Message));
            }
        }
        #endregion
    }
    /// <summary>
    /// Extends MessageBox and presents a form containing 5 buttons. The result value indicates which button was clicked.
    /// </summary>
    public class MessageBoxEx : System.Windows.Forms.Form
    {
        /// <summary>
        /// Form width right after InitializeComponent. The Message setter compares the label
        /// against this baseline.
        /// </summary>
        private int m_width;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnYestoAll;
        private System.Windows.Forms.Button btnNo;
        private System.Windows.Forms.Button btnNotoAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMessage;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// private attribute caching the last Result value
        /// </summary>
        private MessageBoxExResult lastResult = MessageBoxExResult.Cancel;
        /// <summary>
        /// result is what the current call returns. lastResult persists across calls on this
        /// instance and drives the "to All" shortcut.
        /// </summary>
        private MessageBoxExResult result = MessageBoxExResult.Cancel;

        public MessageBoxEx()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This must run after InitializeComponent so it records the designer width rather than
            // a default.
            m_width = this.Width;
        }

        /// <summary>
        /// The Message attribute is the Text shown on the form.
        /// </summary>
        public string Message
        {
            get
            {
                return lblMessage.Text;
            }
            set
            {
                // lblMessage is AutoSize, so its Width follows the new text as soon as it is
                // assigned.
                lblMessage.Text = value;
                // The form only ever grows, by the label width plus a 20 px margin. A 500 px label
                // gives a 520 px form, and a shorter message later does not shrink it back.
                if (m_width < lblMessage.Width)
                {
                    this.Width = lblMessage.Width + 20;
                }
            }
        }

        /// <summary>
        /// The Result attribute defined the value of the button chosed when the form is closed.
        /// </summary>
        public MessageBoxExResult Result
        {
            get
            {
                return result;
            }
            // Any value set here is overwritten at the start of ShowDialogEx.
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// Displays the message box.
        /// </summary>
        /// <returns>A MessageBoxExResult value.</returns>
        public MessageBoxExResult ShowDialogEx()
        {
            // Reset first, so that closing the form without any button (for example Alt+F4)
            // returns Cancel.
            result = MessageBoxExResult.Cancel;

            // re-use previous values if necessary
            if (this.lastResult == MessageBoxExResult.NoToAll)
            {
                // After No to All, every later call on this instance returns No without showing
                // the form, and Yes to All does the same with Yes. lastResult has no setter, so
                // only a new instance clears the remembered choice.
                result = MessageBoxExResult.No;
            }
            else if (this.lastResult == MessageBoxExResult.YesToAll)
            {
                result = MessageBoxExResult.Yes;
            }
            else
            {
                // ShowDialog blocks until a button handler sets DialogResult or the form is
                // closed.
                ShowDialog();
            }
            return result;
        }

        /// <summary>
        /// Displays the message box
        /// </summary>
        /// <param name="message">Message to display.</param>
        /// <param name="title">Title bar text.</param>
        /// <returns>A MessageBoxExResult value.</returns>
        public MessageBoxExResult ShowDialogEx(string message, string title)
        {
            // Title and message are assigned even when a remembered "to All" choice skips showing
            // the form.
            this.Text = title;
            // The message is set before showing so that the width adjustment in the setter is
            // already applied.
            this.Message = message;
            return this.ShowDialogEx();
        }


        private void buttonYes_Click(object sender, System.EventArgs e)
        {
            result = MessageBoxExResult.Yes;
            lastResult = MessageBoxExResult.Yes;
            // Assigning DialogResult on a modal form closes it and returns control to ShowDialog.
            DialogResult = DialogResult.Yes;
        }

        private void buttonYestoAll_Click(object sender, System.EventArgs e)
        {
            result = MessageBoxExResult.Yes;
            // The current call still returns Yes. Only lastResult records the "to All" choice,
            // which later calls consult.
            lastResult = MessageBoxExResult.YesToAll;
            DialogResult = DialogResult.Yes;
        }

        private void buttonNo_Click(object sender, System.EventArgs e)
        {
            result = MessageBoxExResult.No;
            lastResult = MessageBoxExResult.No;
            DialogResult = DialogResult.No;
        }

        private void buttonNotoAll_Click(object sender, System.EventArgs e)
        {
            result = MessageBoxExResult.No;
            // The current call still returns No. NoToAll is only remembered for the calls that
            // follow.
            lastResult = MessageBoxExResult.NoToAll;
            DialogResult = DialogResult.No;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel replaces any remembered choice, so the next call shows the form again.
            result = MessageBoxExResult.Cancel;
            lastResult = MessageBoxExResult.Cancel;
            DialogResult = DialogResult.Cancel;
        }

        private void MessageBoxEx_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Enter triggers Yes through AcceptButton. With ControlBox off the form has no close box,
        /// so the buttons are the normal way out.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnYes = new System.Windows.Forms.Button();
            this.btnYestoAll = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            this.btnNotoAll = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYes.Location = new System.Drawing.Point(45, 86);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // btnYestoAll
            // 
            this.btnYestoAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnYestoAll.Location = new System.Drawing.Point(126, 86);
            this.btnYestoAll.Name = "btnYestoAll";
            this.btnYestoAll.Size = new System.Drawing.Size(75, 23);
            this.btnYestoAll.TabIndex = 2;
            this.btnYestoAll.Text = "Yes to All";
            this.btnYestoAll.UseVisualStyleBackColor = true;
            this.btnYestoAll.Click += new System.EventHandler(this.buttonYestoAll_Click);
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.Location = new System.Drawing.Point(207, 86);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.TabIndex = 3;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // btnNotoAll
            // 
            this.btnNotoAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNotoAll.Location = new System.Drawing.Point(288, 86);
            this.btnNotoAll.Name = "btnNotoAll";
            this.btnNotoAll.Size = new System.Drawing.Size(75, 23);
            this.btnNotoAll.TabIndex = 4;
            this.btnNotoAll.Text = "No to All";
            this.btnNotoAll.UseVisualStyleBackColor = true;
            this.btnNotoAll.Click += new System.EventHandler(this.buttonNotoAll_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(289, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(4, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(72, 13);
            this.lblMessage.TabIndex = 6;
            this.lblMessage.Text = "labelMessage";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MessageBoxEx
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(376, 121);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnNotoAll);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYestoAll);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MessageBoxEx";
            this.Load += new System.EventHandler(this.MessageBoxEx_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

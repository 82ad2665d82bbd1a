/*
 * Defines the names of the database tables and their columns, grouped by table: project settings,
 * compounds, per-compound results, MS and MS/MS results, exclusions, adducts, project-to-compound
 * rows and methods. Every member is a const string, so its value is copied into each referencing
 * expression at compile time, and a changed value takes effect only where that code is rebuilt.
 * Many column names repeat across tables, such as CompoundID and ProjectMethodID. Each table still
 * has its own constant, so editing one table's constant leaves the others unchanged.
 */
using System;

namespace Agilent.MassSpectrometry.Optimator.DataAccessManager
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal and these names are visible
    /// only inside this assembly; it holds no state, and the constants are reached through the type
    /// name without an instance.
    /// </summary>
    class OptimatorGlobals
    {
        #region constants
        /// <summary>
        /// Several of these constants use a plural word where the table name itself is singular,
        /// for example TABLE_MSRESULTS holds "MSResult" and TABLE_ADDUCTS holds "Adduct", so go by
        /// the value, not the constant's name.
        /// </summary>
        public const String TABLE_PROJECT = "Project";
        public const String TABLE_COMPOUND = "Compound";
        public const String TABLE_COMPOUNDRESULT = "CompoundResult";
        public const String TABLE_MSRESULTS = "MSResult";
        public const String TABLE_MSFRAGMENTOR = "MSFragmentor";
        public const String TABLE_MSMSRESULTS = "MSMSResult";
        public const String TABLE_MSMSCOLLISIONENERGY = "MSMSCollisionEnergy";
		public const String TABLE_EXCLUSION = "Exclusion";
        public const String TABLE_ADDUCTS = "Adduct";
        public const String TABLE_PROJECTCOMPOUND = "ProjectCompound";
        public const String TABLE_METHOD = "Method";

        //Project table column names
        public const String PROJ_PROJNAME_COL                               = "ProjectName";
        public const String PROJ_PROJTYPE_COL                               = "ProjectType";
        /// <summary>
        /// FragmentorFrom, FragmentorTo and FragmentorStep are also the values of
        /// METHOD_FRAGFROM_COL, METHOD_FRAGTO_COL and METHOD_FRAGSTEP_COL in the Method group, but
        /// the two sets are separate constants.
        /// </summary>
        public const String PROJ_FRAGFROM_COL                               = "FragmentorFrom";
        public const String PROJ_FRAGTO_COL                                 = "FragmentorTo";
        public const String PROJ_FRAGSTEP_COL                               = "FragmentorStep";
        public const String PROJ_FRAGFINESTEP_COL                           = "FragmentorFineStep";
        public const String PROJ_FRAGFINESTEP_CHECKED_COL                   = "FragmentorFineStepChecked";
        public const String PROJ_FIXEDFRAGMENTOR_COL                        = "FixedFragmentor";
        public const String PROJ_FIXEDFRAGMENTOR_CHECKED_COL                = "FixedFragmentorChecked";
        public const String PROJ_FIXEDFRAGMENTOR_OVERWRITE_CHECKED_COL      = "FixedFragmentorOverwriteChecked";
        /// <summary>
        /// CEFrom, CETo and CEStep likewise reappear as METHOD_CEFROM_COL, METHOD_CETO_COL and
        /// METHOD_CESTEP_COL.
        /// </summary>
        public const String PROJ_CEFROM_COL                                 = "CEFrom";
        public const String PROJ_CETO_COL                                   = "CETo";
        public const String PROJ_CESTEP_COL                                 = "CEStep";
        public const String PROJ_CEFINESTEP_COL                             = "CEFineStep";
        public const String PROJ_CEFINESTEP_CHECKED_COL                     = "CEFineStepChecked";
        public const String PROJ_CEFROMULA_CHECKED_COL                      = "CEFormulaChecked";
        public const String PROJ_CEFROMULA_OVERWRITE_CHECKED_COL            = "CEFormulaOverwriteChecked";
        public const String PROJ_CESLOPE_COL                                = "CESlope";
        public const String PROJ_CEINTERCEPT_COL                            = "CEIntercept";
        public const String PROJ_OPTDWELLTIME_COL                           = "OptDwellTime";
        public const String PROJ_PEAKWIDTH_COL                              = "PeakWidth";
        /// <summary>
        /// PROJ_MINDATAPOINTS has no _COL suffix but, like its neighbours, holds a Project column
        /// name.
        /// </summary>
        public const String PROJ_MINDATAPOINTS                              = "MinDataPoints";
        public const String PROJ_CYCLETIME_COL                              = "CycleTime";
        public const String PROJ_MAXDWELLTIME_COL                           = "MaxDwellTime";
        public const String PROJ_COMPOUNDLIST_COL                           = "CompoundList";
        public const String PROJ_COMPOUNDLIST_SELECTED_COL                  = "SelectedCompoundList";
        public const String PROJ_CHARGESTATE_COL                            = "ChargeState";
        public const String PROJ_SELECTEDCHARGESTATE_COL                    = "SelectedChargeState";
        public const String PROJ_ADDUCTLIST_COL                             = "AdductList";
        public const String PROJ_EXCLUSTIONLIST_COL                         = "Exclusionlist";
        /// <summary>
        /// DateOptimized and InstrumentID are also held by COMPRESULT_DATEOPTIMIZED_COL and
        /// COMPRESULT_INSTRUMENTID_COL in the CompoundResult group.
        /// </summary>
        public const String PROJ_DATEOPTIMIZED_COL                          = "DateOptimized";
        public const String PROJ_INSTRUMENTID_COL                           = "InstrumentID";
        public const String PROJ_METHODLIST_COL                             = "MethodList";
        public const String PROJ_DATAFILEPATH_COL                           = "DatafilePath";
        public const String PROJ_OUTPUTPATH_COL                             = "OutputFilesPath";
        public const String PROJ_MINLOWMASS_COL                             = "MinLowMass";
        public const String PROJ_MINLOWMASSPERCENT_COL                      = "MinLowMassInPercentage";
        public const String PROJ_IGNOREADDUCTPRIORITY_COL                   = "IgnoreAdductPriority";
		public const String PROJ_SAMPLE_INTRODUCTION_METHOD_COL             = "SampleIntroductionMethod";
        /// <summary>
        /// Several constants from here on hold a column name whose words differ from the constant's
        /// own, for example PROJ_MULTICOMPOUNDRUN_COL holds "MultiCompoundMRMChecked" and
        /// PROJ_LOWMASSCUTOFF_CHECKED_COL holds "MinLowMassCutOffChecked".
        /// </summary>
        public const String PROJ_MULTICOMPOUNDRUN_COL =             "MultiCompoundMRMChecked";
        public const String PROJ_RUNMRMOPTION_COL =                 "RunMRMOption";
        public const String PROJ_LOWMASSCUTOFF_CHECKED_COL =        "MinLowMassCutOffChecked";
        public const String PROJ_INSTRUMENT_STANDBY_COL =           "InstrumentStandByChecked";
        public const String PROJ_TRANS_TOBE_STORED =                "TransitionsTobeStored";
        public const String PROJ_TRANS_FOR_METHODCREATION =         "TransitionsForMethodCreation";
        public const String PROJ_FIXEDCELLACCELV_COL =              "FixedCellAcceleratorVoltage";

        //Compound table column names
        public const String COMP_COMPID_COL                                 = "CompoundID";
        /// <summary>
        /// COMP_COMPID_COL above holds "CompoundID", the same text as the CompoundID constants of
        /// the CompoundResult, MSResult, MSFragmentor, MSMSResult, MSMSCollisionEnergy and
        /// ProjectCompound groups.
        /// </summary>
        public const String COMP_COMPNAME_COL                               = "CompoundName";
        public const String COMP_FORMULA_COL                                = "Formula";
        public const String COMP_NOMINALMASS_COL                            = "NominalMass";
        public const String COMP_GROUPNAME_COL                              = "GroupName";
        public const String COMP_MOLECULARWEIGHT_COL                        = "MolecularWeight";
        public const String COMP_CASNUMBER_COL                              = "CASNumber";
        public const String COMP_CHEMICALCLASS_COL                          = "ChemicalClass";
        public const String COMP_SYNONYM_COL                                = "Synonym";
        public const String COMP_USERDEFINEDLIST_COL                        = "UserDefinedList";
        /// <summary>
        /// COMP_COMMENTS_COL holds "UserNote"; the column named "Comments" belongs to the Method
        /// group, as METHOD_COMMENT_COL.
        /// </summary>
        public const String COMP_COMMENTS_COL                               = "UserNote";
        public const String COMP_TRADENAME_COL                              = "TradeName";
        public const String COMP_OTHERNAMES_COL                             = "OtherNames";
        public const String COMP_REFERENCE_COL                              = "Reference";
        public const String COMP_CHEMSPIDER_COL                             = "ChemSpider";
        /// <summary>
        /// "IUPAC Name" and "Agilent ID" contain a space, so SQL text built from them has to write
        /// them as delimited identifiers or the statement will not parse.
        /// </summary>
        public const String COMP_IUPACNAME_COL                              = "IUPAC Name";
        public const String COMP_AGILENTID_COL                              = "Agilent ID";

        //Compound Result table column names
        public const String COMPRESULT_COMPID_COL                           = "CompoundID";
        public const String COMPRESULT_METHODID_COL                         = "ProjectMethodID";
        public const String COMPRESULT_FLAGGED_COL                          = "Flagged";
        public const String COMPRESULT_FLAGID_COL                           = "FlagID";
        public const String COMPRESULT_DATEOPTIMIZED_COL                    = "DateOptimized";
        public const String COMPRESULT_INSTRUMENTID_COL                     = "InstrumentID";
        public const String COMPRESULT_INSTRUMENTMODEL_COL                  = "InstrumentModel";
        public const String COMPRESULT_RETTIME_COL                          = "RetentionTime";
        public const String COMPRESULT_RTWINDOW_COL                         = "RTWindow";
        public const String COMPRESULT_AMOUNT_COL                           = "Amount";
        public const String COMPRESULT_REGMETHOD_COL                        = "RegMethod";

        //MSResults column names

        public const String MSRESULT_COMPID_COL                             = "CompoundID";
		public const String MSRESULT_METHODID_COL                           = "ProjectMethodID";
        public const String MSRESULT_PRECURSORION_COL                       = "PrecursorIon";
        public const String MSRESULT_ABUNDANCE_COL                          = "Abundance";
        public const String MSRESULT_FRAGMENTOR_COL                         = "Fragmentor";
        public const String MSRESULT_PRECIONCHARGE_COL                      = "PrecursorIonCharge";

        public const String MSRESULT_IONSPECIES_COL                         = "IonSpecies";

        //MSFragmentor column names
        public const String MSFRAGMENTOR_COMPID_COL                         = "CompoundID";
		public const String MSFRAGMENTOR_METHODID_COL                       = "ProjectMethodID";
        public const String MSFRAGMENTOR_PRECURSORION_COL                   = "PrecursorIon";
        public const String MSFRAGMENTOR_FRAGMENTOR_COL                     = "Fragmentor";
        public const String MSFRAGMENTOR_ABUNDANCE_COL                      = "Abundance";

        //MSmsresults column names
        public const String MSMSRESULT_COMPID_COL                           = "CompoundID";
		public const String MSMSRESULT_METHODID_COL                         = "ProjectMethodID";
		public const String MSMSRESULT_PRECURSORION_COL                     = "PrecursorIon";
        public const String MSMSRESULT_PRODUCTION_COL                       = "ProductIon";                
        public const String MSMSRESULT_CE_COL                               = "CollisionEnergy";
        public const String MSMSRESULT_ABUNDANCE_COL                        = "Abundance";
        /// <summary>
        /// "CellAcceleratorVoltage" here and "CellAccVoltage" further down are different strings,
        /// so these two constants name two different columns and are not interchangeable.
        /// </summary>
        public const String MSMSRESULT_CELLACCELV_COL                       = "CellAcceleratorVoltage";                
        public const String MSMSRESULT_ISPRIMARYMRM_COL                     = "IsPrimaryMRM";
        public const String MSMSRESULT_ISTRIGGERMRM_COL                     = "IsTriggerMRM";
        public const String MSMSRESULT_PRIMARYMRMTHRESH_COL                 = "PrimaryMRMThreshold";
        public const String MSMSRESULT_TRIGGERENTRANCEDELAYTIME_COL         = "TriggerEntranceDelayTime";
        public const String MSMSRESULT_TRIGGERDELAYTIME_COL                 = "TriggerDelayTime";
        public const String MSMSRESULT_TRIGGERWINDOW_COL                    = "TriggerWindow";
        public const String MSMSRESULT_TRIGGERMRMTHRESHOLD_COL              = "TriggerMRMThreshold";

        public const String MSMSRESULT_CELLACCEVOL_COL                      = "CellAccVoltage";
        public const String MSMSRESULT_RESPONSEFACTOR_COL                   = "ResponseFactor";
        public const String MSMSRESULT_PRODIONCHARGE_COL                    = "ProductIonCharge";
        public const String MSMSRESULT_PRODIONNAME_COL                      = "ProductIonName";
        public const String MSMSRESULT_AAN_TERM_COL                         = "AANTerm";
        public const String MSMSRESULT_AAC_TERM_COL                         = "AACTerm";
        public const String MSMSRESULT_AAC_PRODUCTFORMULA_COL               = "ProductFormula";

        //MSMSCollisionEnergy column names
        public const String MSMSCOLLISIONENERGY_COMPID_COL                  = "CompoundID";
		public const String MSMSCOLLISIONENERGY_METHODID_COL                = "ProjectMethodID";
		public const String MSMSCOLLISIONENERGY_PRECURSORION_COL            = "PrecursorIon";
        public const String MSMSCOLLISIONENERGY_PRODUCTION_COL              = "ProductIon";                
        public const String MSMSCOLLISIONENERGY_CE_COL                      = "CollisionEnergy";
        public const String MSMSCOLLISIONENERGY_ABUNDANCE_COL               = "Abundance";        

        //Exclusion 
        public const String EXCLUSION_ID_COL                 = "ExclusionID";
        public const String EXCLUSION_NAME_COL               = "ExclusionName";
        public const String EXCLUSION_FORMULA_COL            = "ExclusionFormula";
        public const String EXCLUSION_MASS_COL               = "ExclusionMass";
		public const String EXCLUSION_THRESABUNDANCE         = "ExclusionThresholdAbundance";
		public const String EXCLUSION_TYPE                   = "EType";
        
        //Adducts
        public const String ADDUCT_ID_COL                    = "AdductId";
        public const String ADDUCT_NAME_COL                  = "AdductName";
        public const String ADDUCT_MASS_COL                  = "AdductMass";
        public const String ADDUCT_POLARITY_COL              = "Polarity";
        public const String ADDUCT_SYSTEMDEFAULT             = "SystemDefault";
        
        //ProjectCompound

        public const String PROJCOMP_PROJNAME_COL            = "ProjectName";
        public const String PROJCOMP_COMPID_COL              = "CompoundID";
        public const String PROJCOMP_VIALNUM_COL             = "VialNumber";
        

        //Method
        public const String METHOD_METHODID_COL              = "ProjectMethodID";               
        public const String METHOD_METHODNAME_COL            = "MethodName";
        public const String METHOD_POLARITY_COL              = "Polarity";
        public const String METHOD_IONSOURCE_COL             = "IonSource";
        public const String METHOD_IONMODE_COL               = "IonMode";        
        public const String METHOD_FRAGFROM_COL              = "FragmentorFrom";
        public const String METHOD_FRAGTO_COL                = "FragmentorTo";
        public const String METHOD_FRAGSTEP_COL              = "FragmentorStep";
        public const String METHOD_CEFROM_COL                = "CEFrom";
        public const String METHOD_CETO_COL                  = "CETo";
        public const String METHOD_CESTEP_COL                = "CEStep";
        public const String METHOD_COMMENT_COL               = "Comments";        
        
        #endregion
    }
}

using Agilent.MassSpectrometry.Optimator.Shared;

namespace Agilent.MassSpectrometry.Optimator.Optimizer
{
    /// <summary>
    /// What an optimization run is told (compounds, methods, ions, ramps, exclusions) and what it
    /// gives back (results, ramps, cycle times, report).
    /// </summary>
    public interface IOptRunData
    {
        #region Run settings

        /// <summary>Name of the project, empty for the default project.</summary>
        string ProjectName { set; }

        /// <summary>Kind of the project.</summary>
        OPTIMIZER_PROJECT_TYPE ProjectType { set; }

        /// <summary>Precursor ions below this abundance are left out.</summary>
        long MinimumPrecursorAbundance { set; }

        /// <summary>Product ions below this abundance are left out.</summary>
        int MinimumProductAbundance { set; }

        /// <summary>Product ions below this m/z are left out.</summary>
        float MinimumScanMassAbsolute { set; }

        /// <summary>Product ions below this percentage of the precursor m/z are left out.</summary>
        int MinimumScanMassPercent { set; }

        /// <summary>Folder of the data files of the run.</summary>
        string OptimatorDataPath { set; }

        /// <summary>How the sample reaches the ion source.</summary>
        SampleIntroductionMethod SampleIntroductionMethod { set; }

        /// <summary>Refine the best fragmentor with the fine step.</summary>
        bool EnableFineFragOptimization { set; }

        /// <summary>Refine the best collision energy with the fine step.</summary>
        bool EnableFineCEOptimization { set; }

        /// <summary>Take the most abundant precursor ion instead of the first adduct in priority order.</summary>
        bool UseMostAbundantPrecursorIon { set; }

        /// <summary>The MRM option of the run.</summary>
        bool RunMRMOption { set; }

        /// <summary>The multi-compound run uses MRM.</summary>
        bool IsMultiCompoundMRMRun { set; }

        /// <summary>The multi-compound run uses the one method MultiCompoundMethodId.</summary>
        bool MultiCompoundMultiMethodRun { set; }

        /// <summary>Project method ID of a multi-compound run over several methods.</summary>
        string MultiCompoundMethodId { set; }

        /// <summary>Optimize every charge state.</summary>
        bool PerformMultiChargedOptimization { set; }

        /// <summary>Send the instrument into standby after the run.</summary>
        bool GoIntoStandbyModeAfterOptimization { set; }

        /// <summary>Dwell time of each scan in ms.</summary>
        int DwellTimeConstant { set; }

        /// <summary>Write the report workbook when the run ends.</summary>
        bool PrintPreviewReport { set; }

        /// <summary>Several compounds are optimized together.</summary>
        bool PerformMultiCompoundMRMRun { get; set; }

        /// <summary>Folder of the report workbook of the last run, empty when none was written.</summary>
        string ReportLocation { get; }

        #endregion

        #region Run setters

        /// <summary>Adduct masses for positive and negative methods.</summary>
        void SetAdductIons(float[] positiveAdducts, float[] negativeAdducts);

        /// <summary>Charge states to form precursor ions with.</summary>
        void SetChargeStates(float[] chargeStates);

        /// <summary>Neutral losses whose product ions are left out.</summary>
        void SetNeutralLosses(float[] neutralLosses);

        /// <summary>Precursor and product m/z values to leave out.</summary>
        void SetExclusionMasses(bool excludePrecursors, float[] precursorMasses, bool excludeProducts, float[] productMasses);

        /// <summary>Precursor and product m/z ranges to leave out.</summary>
        void SetExclusionRanges(float[] precursorFrom, float[] precursorTo, float[] productFrom, float[] productTo);

        /// <summary>Which precursor exclusions apply: m/z values and minimum abundance.</summary>
        void SetPrecExclusionDetails(bool excludeMZValues, bool excludeMinAbundance);

        /// <summary>Which product exclusions apply: m/z values, minimum abundance and neutral losses.</summary>
        void SetProdExclusionDetails(bool excludeMZValues, bool excludeMinAbundance, bool excludeNeutralLosses);

        /// <summary>Fragmentor ramp: coarse range and step, fine window and fine step.</summary>
        void SetFragmentorRange(float from, float to, float step, float fineFrom, float fineTo, float fineStep, bool enabled);

        /// <summary>Collision energy ramp: coarse range and step, fine window and fine step.</summary>
        void SetCollisionEnergyRange(float from, float to, float step, float fineFrom, float fineTo, float fineStep, bool enabled);

        /// <summary>A fixed fragmentor to use instead of the ramp.</summary>
        void SetFixedFragmentor(float fragmentor, bool enabled);

        /// <summary>The cell accelerator voltage of the results.</summary>
        void SetFixedCellAccelV(float cellAccelVoltage);

        /// <summary>Start the collision energy ramp of each entered product ion from the energy in its row.</summary>
        void SetCEFormula(float slope, float intercept, bool enabled);

        /// <summary>The compounds (CompoundList.xsd) and methods (MethodInfo.xsd) of the run.</summary>
        void SetCompoundsInfo(string compoundsXml, string methodsXml);

        #endregion

        #region Results

        /// <summary>
        /// Results of a compound ("CompoundID" or "CompoundID|precursor m/z") with a method: the
        /// compound-list XML and the fragmentor and collision energy ramps (row 0: voltages,
        /// column 0: ions).
        /// </summary>
        void GetResults(string methodId, string compoundId, ref string result, ref float[,] fragmentorRamp, ref float[,] collisionEnergyRamp);

        /// <summary>Cycle time in ms of the coarse fragmentor ramp with a method.</summary>
        float GetFragCycleTime(string methodName, ref int usedSpectra);

        /// <summary>Cycle time in ms of the fine fragmentor ramp with a method.</summary>
        float GetFineFragCycleTime(string methodName, ref int usedSpectra);

        /// <summary>Cycle time in ms of the coarse collision energy ramp with a method.</summary>
        float GetCECycleTime(string methodName, ref int allSpectra, ref int usedSpectra);

        #endregion
    }
}

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    partial class OptimatorUI
    {

        #region windows generated code

        /// < summary >

        /// Required designer variable.

        /// < / summary >

        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.UltraWinDock.UltraDockManager ultraDockManager;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _OptimatorUIUnpinnedTabAreaLeft;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _OptimatorUIUnpinnedTabAreaRight;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _OptimatorUIUnpinnedTabAreaTop;

        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _OptimatorUIUnpinnedTabAreaBottom;

        private Infragistics.Win.UltraWinDock.AutoHideControl _OptimatorUIAutoHideControl;

        private System.Windows.Forms.Panel OptimatorEditorPanel;

        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabCtrl;

        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;

        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageCompoundSetup;

        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;

        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;


        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPagePrecursorIonSel;

        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageProductIonSel;

        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageAnalysisParameterSetup;

        private System.Windows.Forms.GroupBox grpProductIon;

        private System.Windows.Forms.Button btnRemoveNeutralLosses;

        private System.Windows.Forms.Button btnAddNeutralLosses;

        private System.Windows.Forms.TextBox txtNeutralLosses;

        private System.Windows.Forms.CheckedListBox chklstNeutralLosses;

        private System.Windows.Forms.Label lblNeutralLosses;

        private System.Windows.Forms.Label lblCnts;

        private System.Windows.Forms.Label lblSepCom;

        private System.Windows.Forms.CheckBox ckProductIonMinAbund;

        private System.Windows.Forms.CheckBox ckProductIonMZVals;

        private System.Windows.Forms.TextBox txtProductIonMinAbund;

        private System.Windows.Forms.TextBox txtProductIonMZVals;

        private System.Windows.Forms.GroupBox grpAnal;

        private System.Windows.Forms.Label lblAnalS;

        private System.Windows.Forms.Label lblAnalMinPts;

        private System.Windows.Forms.TextBox txtMinDataPoints;

        private System.Windows.Forms.Label lblAnalPW;

        private System.Windows.Forms.TextBox txtPeakWidth;

        private System.Windows.Forms.Label lblAnalMS2;

        private System.Windows.Forms.Label lblAnalDwell;

        private System.Windows.Forms.TextBox txtConstDwellTime;

        private System.Windows.Forms.RadioButton rdoDwellTime;

        private System.Windows.Forms.Label lblAnalMS1;

        private System.Windows.Forms.Label lblAnalCycle;

        private System.Windows.Forms.TextBox txtConstCycleTime;

        private System.Windows.Forms.RadioButton rdoCycleTime;

        private System.Windows.Forms.RadioButton rdoPeakWidth;

        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter ultraGridExcelExporter;

        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar ultraStatusBar;

        private System.Windows.Forms.RadioButton rdoNotExcludeProdIon;

        private System.Windows.Forms.Button btnDownChargeState;

        private System.Windows.Forms.Button btnUpChargeState;

        private System.Windows.Forms.Button btnDownNegIons;

        private System.Windows.Forms.Button btnUpNegIons;

        private System.Windows.Forms.Button btnDownPosIons;

        private System.Windows.Forms.Button btnUpPosIons;

        private System.Windows.Forms.Label lblChargeState;

        private System.Windows.Forms.TextBox txtChargeState;

        private System.Windows.Forms.CheckedListBox chklstChargeState;

        private System.Windows.Forms.Button btnRemoveChargeState;

        private System.Windows.Forms.Button btnAddChargeState;

        private System.Windows.Forms.TextBox txtNegativeIon;

        private System.Windows.Forms.TextBox txtPositiveIon;

        private System.Windows.Forms.CheckedListBox chklstNegativeIons;

        private System.Windows.Forms.CheckedListBox chklstPositiveIons;

        private System.Windows.Forms.Button btnRemoveNegIons;

        private System.Windows.Forms.Button btnAddNegIons;

        private System.Windows.Forms.Button btnRemovePosIons;

        private System.Windows.Forms.Button btnAddPosIons;

        private System.Windows.Forms.Label lblNegativeIons;

        private System.Windows.Forms.Label lblPositiveIons;

        private System.Windows.Forms.RadioButton rdoExcludePrecIon;

        private System.Windows.Forms.RadioButton rdoNotExcludePrecIon;

        private System.Windows.Forms.GroupBox grpPrecursorIon;

        private System.Windows.Forms.Label lblCounts;

        private System.Windows.Forms.Label lblSepComma;

        private System.Windows.Forms.CheckBox ckPrecursorIonMinAbund;

        private System.Windows.Forms.CheckBox ckPrecursorIonMZVals;

        private System.Windows.Forms.TextBox txtPrecursorIonMinAbund;

        private System.Windows.Forms.TextBox txtPrecursorIonMZVals;

        private System.Windows.Forms.RadioButton rdoExcludeProdIon;

        private System.Windows.Forms.GroupBox grpMassCutoff;

        private System.Windows.Forms.TextBox txtLowMassInPercentage;

        private System.Windows.Forms.TextBox txtLowMass;

        private System.Windows.Forms.RadioButton rdoLowMassInPercentage;

        private System.Windows.Forms.RadioButton rdoLowMass;

        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabPageOptimatorSetup;

        private System.Windows.Forms.Button btnDataBrowser;

        private System.Windows.Forms.TextBox txtDataFile;
        private System.Windows.Forms.Label lblMoreTime;

        private System.Windows.Forms.Label lblCEStep;

        private System.Windows.Forms.GroupBox grpFrag;

        private System.Windows.Forms.Label lblPlusMinus;

        private System.Windows.Forms.CheckBox ckFragFine;
        private System.Windows.Forms.Label lblFragStep;

        private System.Windows.Forms.TextBox txtFragFineStep;

        private System.Windows.Forms.Label lblFragRange;

        private System.Windows.Forms.Label lblFragTo;

        private System.Windows.Forms.TextBox txtFragCoarseTo;

        private System.Windows.Forms.Label lblFragFrom;

        private System.Windows.Forms.TextBox txtFragCoarseFrom;

        private System.Windows.Forms.GroupBox grpSampleIntro;

        private System.Windows.Forms.RadioButton rdoInjection;

        private System.Windows.Forms.RadioButton rdoAutoInfusion;

        private System.Windows.Forms.RadioButton rdoManualInfusion;

        private System.Windows.Forms.Label lblDataPath;

        private System.Windows.Forms.GroupBox grpOptMethods;

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridMultipleMethod;

        private System.Windows.Forms.Panel panelCompoundSetupTab;

        private System.Windows.Forms.Panel panelPrecursorIonSelTab;
        private System.Windows.Forms.Panel panelProductIonSelTab;
        private System.Windows.Forms.Panel panelOptimatorSetupTab;
        private System.Windows.Forms.CheckBox ckIgnoreAdductPriority;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridSummaryView;
        private System.Windows.Forms.CheckBox ckSummaryView;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGridExportToExcel;

        private System.Windows.Forms.Label lblCERange;

        private System.Windows.Forms.Label lblBy;

        private System.Windows.Forms.Label lblCETo;

        private System.Windows.Forms.TextBox txtCECoarseTo;

        private System.Windows.Forms.Label lblCEFrom;

        private System.Windows.Forms.TextBox txtCECoarseFrom;
        private System.Windows.Forms.TextBox txtMergedCell;
        private System.Windows.Forms.CheckBox ckMultiCompoundMRMRun;

        private System.Windows.Forms.TextBox txtFixedFrag;

        private System.Windows.Forms.CheckBox ckFixedFragmentor;

        private System.Windows.Forms.CheckBox ckOverWriteFrag;

        private System.Windows.Forms.CheckBox ckInstStandBy;

        private System.Windows.Forms.GroupBox grpStandby;
        private System.Windows.Forms.Button btnFillValues;

        private System.Windows.Forms.TextBox txtFragCycleTime;

        private System.Windows.Forms.Label lblFragCycleTime;

        private System.Windows.Forms.GroupBox grpCycleTime;

        private System.Windows.Forms.Label lblFragFineCycleTime;

        private System.Windows.Forms.TextBox txtFragFineCycleTime;
        private System.Windows.Forms.Label lblProductScanCycleTime;

        private System.Windows.Forms.TextBox txtCECycleTime;

        private System.Windows.Forms.TextBox txtProductScanCycleTime;

        private System.Windows.Forms.Label lblCECycle;

        private System.Windows.Forms.TextBox txtRecommendedPeakWidth;

        private System.Windows.Forms.Label lblExpPW;

        private System.Windows.Forms.Label lblMS4;

        private System.Windows.Forms.Label lblMS3;

        private System.Windows.Forms.Label lblMS2;

        private System.Windows.Forms.Label lblMS1;

        private System.Windows.Forms.Label lblS;

        private System.Windows.Forms.GroupBox grpCE;

        private System.Windows.Forms.CheckBox ckCEUseInitialValue;

        private System.Windows.Forms.Label lblFormula;

        private System.Windows.Forms.Label lblStar;

        private System.Windows.Forms.TextBox txtCEIntercept;

        private System.Windows.Forms.TextBox txtCESlope;

        private System.Windows.Forms.Label lbl100;

        private System.Windows.Forms.Label lblMZ;

        private System.Windows.Forms.Label lblUnderline;

        private System.Windows.Forms.Label lblPlus;

        private System.Windows.Forms.CheckBox ckOverWriteCE;

        private System.Windows.Forms.GroupBox grpMultiCompRun;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OptimatorUI_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OptimatorUI_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OptimatorUI_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _OptimatorUI_Toolbars_Dock_Area_Bottom;
        System.Windows.Forms.GroupBox grpDwellTime;
        System.Windows.Forms.TextBox txtDwellTime;
        System.Windows.Forms.Label lblDwellTime;
        private System.Windows.Forms.Label lblMS;
        private System.Windows.Forms.Label lblTuneFile;
        private System.Windows.Forms.GroupBox gpCellAccelV;
        private System.Windows.Forms.TextBox txtCellAccelV;
        private System.Windows.Forms.Label lblCellAccelV;
        private System.Windows.Forms.GroupBox grpRunTypes;
        private System.Windows.Forms.RadioButton rdoMRM;
        private System.Windows.Forms.RadioButton rdoDMRM;
        #endregion
    }
}

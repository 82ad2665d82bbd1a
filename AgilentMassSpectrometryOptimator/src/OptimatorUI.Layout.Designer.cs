#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinDock;
using Infragistics.Shared;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Excel;

#endregion Using Directives

namespace Agilent.MassSpectrometry.Optimator.OptimatorUI
{
    internal partial class OptimatorUI : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds the form's controls; every text box and grid routes events to handlers elsewhere
        /// in this partial class, so renaming a handler breaks this wiring.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("6c9f4609-3172-48e8-aa16-f5529a2d87bd"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0c9694b5-87dd-4ffa-bdc6-1586d1697d6a"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("6c9f4609-3172-48e8-aa16-f5529a2d87bd"), -1);
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinToolbars.RibbonTab ribbonTab1 = new Infragistics.Win.UltraWinToolbars.RibbonTab("ribbon1");
            Infragistics.Win.UltraWinToolbars.RibbonGroup ribbonGroup1 = new Infragistics.Win.UltraWinToolbars.RibbonGroup("ribbonGroup1");
            this.tabPageOptimatorSetup = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelOptimatorSetupTab = new System.Windows.Forms.Panel();
            this.gpCellAccelV = new System.Windows.Forms.GroupBox();
            this.txtCellAccelV = new System.Windows.Forms.TextBox();
            this.lblCellAccelV = new System.Windows.Forms.Label();
            this.grpCE = new System.Windows.Forms.GroupBox();
            this.ckOverWriteCE = new System.Windows.Forms.CheckBox();
            this.lblPlus = new System.Windows.Forms.Label();
            this.lblStar = new System.Windows.Forms.Label();
            this.txtCEIntercept = new System.Windows.Forms.TextBox();
            this.txtCESlope = new System.Windows.Forms.TextBox();
            this.lbl100 = new System.Windows.Forms.Label();
            this.lblMZ = new System.Windows.Forms.Label();
            this.lblFormula = new System.Windows.Forms.Label();
            this.ckCEUseInitialValue = new System.Windows.Forms.CheckBox();
            this.txtCECoarseTo = new System.Windows.Forms.TextBox();
            this.txtCECoarseFrom = new System.Windows.Forms.TextBox();
            this.lblCEFrom = new System.Windows.Forms.Label();
            this.lblCETo = new System.Windows.Forms.Label();
            this.lblCERange = new System.Windows.Forms.Label();
            this.lblUnderline = new System.Windows.Forms.Label();
            this.grpStandby = new System.Windows.Forms.GroupBox();
            this.ckInstStandBy = new System.Windows.Forms.CheckBox();
            this.grpSampleIntro = new System.Windows.Forms.GroupBox();
            this.rdoInjection = new System.Windows.Forms.RadioButton();
            this.rdoAutoInfusion = new System.Windows.Forms.RadioButton();
            this.rdoManualInfusion = new System.Windows.Forms.RadioButton();
            this.grpOptMethods = new System.Windows.Forms.GroupBox();
            this.ultraGridExportToExcel = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraGridMultipleMethod = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnDataBrowser = new System.Windows.Forms.Button();
            this.lblDataPath = new System.Windows.Forms.Label();
            this.txtDataFile = new System.Windows.Forms.TextBox();
            this.grpFrag = new System.Windows.Forms.GroupBox();
            this.ckOverWriteFrag = new System.Windows.Forms.CheckBox();
            this.txtFixedFrag = new System.Windows.Forms.TextBox();
            this.ckFixedFragmentor = new System.Windows.Forms.CheckBox();
            this.lblBy = new System.Windows.Forms.Label();
            this.lblMoreTime = new System.Windows.Forms.Label();
            this.lblCEStep = new System.Windows.Forms.Label();
            this.lblPlusMinus = new System.Windows.Forms.Label();
            this.ckFragFine = new System.Windows.Forms.CheckBox();
            this.lblFragStep = new System.Windows.Forms.Label();
            this.txtFragFineStep = new System.Windows.Forms.TextBox();
            this.lblFragRange = new System.Windows.Forms.Label();
            this.lblFragTo = new System.Windows.Forms.Label();
            this.txtFragCoarseTo = new System.Windows.Forms.TextBox();
            this.lblFragFrom = new System.Windows.Forms.Label();
            this.txtFragCoarseFrom = new System.Windows.Forms.TextBox();
            this.lblTuneFile = new System.Windows.Forms.Label();
            this.tabPagePrecursorIonSel = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelPrecursorIonSelTab = new System.Windows.Forms.Panel();
            this.ckIgnoreAdductPriority = new System.Windows.Forms.CheckBox();
            this.chklstPositiveIons = new System.Windows.Forms.CheckedListBox();
            this.rdoExcludePrecIon = new System.Windows.Forms.RadioButton();
            this.lblPositiveIons = new System.Windows.Forms.Label();
            this.rdoNotExcludePrecIon = new System.Windows.Forms.RadioButton();
            this.grpPrecursorIon = new System.Windows.Forms.GroupBox();
            this.lblCounts = new System.Windows.Forms.Label();
            this.lblSepComma = new System.Windows.Forms.Label();
            this.ckPrecursorIonMinAbund = new System.Windows.Forms.CheckBox();
            this.ckPrecursorIonMZVals = new System.Windows.Forms.CheckBox();
            this.txtPrecursorIonMinAbund = new System.Windows.Forms.TextBox();
            this.txtPrecursorIonMZVals = new System.Windows.Forms.TextBox();
            this.lblNegativeIons = new System.Windows.Forms.Label();
            this.btnDownChargeState = new System.Windows.Forms.Button();
            this.btnAddPosIons = new System.Windows.Forms.Button();
            this.btnUpChargeState = new System.Windows.Forms.Button();
            this.btnRemovePosIons = new System.Windows.Forms.Button();
            this.btnDownNegIons = new System.Windows.Forms.Button();
            this.btnAddNegIons = new System.Windows.Forms.Button();
            this.btnUpNegIons = new System.Windows.Forms.Button();
            this.btnRemoveNegIons = new System.Windows.Forms.Button();
            this.btnDownPosIons = new System.Windows.Forms.Button();
            this.chklstNegativeIons = new System.Windows.Forms.CheckedListBox();
            this.txtPositiveIon = new System.Windows.Forms.TextBox();
            this.btnUpPosIons = new System.Windows.Forms.Button();
            this.txtNegativeIon = new System.Windows.Forms.TextBox();
            this.lblChargeState = new System.Windows.Forms.Label();
            this.btnAddChargeState = new System.Windows.Forms.Button();
            this.txtChargeState = new System.Windows.Forms.TextBox();
            this.btnRemoveChargeState = new System.Windows.Forms.Button();
            this.chklstChargeState = new System.Windows.Forms.CheckedListBox();
            this.tabPageProductIonSel = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelProductIonSelTab = new System.Windows.Forms.Panel();
            this.grpMassCutoff = new System.Windows.Forms.GroupBox();
            this.txtLowMassInPercentage = new System.Windows.Forms.TextBox();
            this.txtLowMass = new System.Windows.Forms.TextBox();
            this.rdoLowMassInPercentage = new System.Windows.Forms.RadioButton();
            this.rdoLowMass = new System.Windows.Forms.RadioButton();
            this.rdoNotExcludeProdIon = new System.Windows.Forms.RadioButton();
            this.rdoExcludeProdIon = new System.Windows.Forms.RadioButton();
            this.grpProductIon = new System.Windows.Forms.GroupBox();
            this.btnRemoveNeutralLosses = new System.Windows.Forms.Button();
            this.btnAddNeutralLosses = new System.Windows.Forms.Button();
            this.txtNeutralLosses = new System.Windows.Forms.TextBox();
            this.chklstNeutralLosses = new System.Windows.Forms.CheckedListBox();
            this.lblNeutralLosses = new System.Windows.Forms.Label();
            this.lblCnts = new System.Windows.Forms.Label();
            this.lblSepCom = new System.Windows.Forms.Label();
            this.ckProductIonMinAbund = new System.Windows.Forms.CheckBox();
            this.ckProductIonMZVals = new System.Windows.Forms.CheckBox();
            this.txtProductIonMinAbund = new System.Windows.Forms.TextBox();
            this.txtProductIonMZVals = new System.Windows.Forms.TextBox();
            this.tabPageCompoundSetup = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelCompoundSetupTab = new System.Windows.Forms.Panel();
            this.grpDwellTime = new System.Windows.Forms.GroupBox();
            this.lblMS = new System.Windows.Forms.Label();
            this.txtDwellTime = new System.Windows.Forms.TextBox();
            this.lblDwellTime = new System.Windows.Forms.Label();
            this.grpMultiCompRun = new System.Windows.Forms.GroupBox();
            this.grpRunTypes = new System.Windows.Forms.GroupBox();
            this.rdoDMRM = new System.Windows.Forms.RadioButton();
            this.rdoMRM = new System.Windows.Forms.RadioButton();
            this.ckMultiCompoundMRMRun = new System.Windows.Forms.CheckBox();
            this.grpCycleTime = new System.Windows.Forms.GroupBox();
            this.lblMS4 = new System.Windows.Forms.Label();
            this.lblMS3 = new System.Windows.Forms.Label();
            this.txtMergedCell = new System.Windows.Forms.TextBox();
            this.lblMS2 = new System.Windows.Forms.Label();
            this.lblMS1 = new System.Windows.Forms.Label();
            this.lblS = new System.Windows.Forms.Label();
            this.txtRecommendedPeakWidth = new System.Windows.Forms.TextBox();
            this.lblExpPW = new System.Windows.Forms.Label();
            this.lblCECycle = new System.Windows.Forms.Label();
            this.btnFillValues = new System.Windows.Forms.Button();
            this.lblProductScanCycleTime = new System.Windows.Forms.Label();
            this.txtCECycleTime = new System.Windows.Forms.TextBox();
            this.txtProductScanCycleTime = new System.Windows.Forms.TextBox();
            this.txtFragFineCycleTime = new System.Windows.Forms.TextBox();
            this.lblFragFineCycleTime = new System.Windows.Forms.Label();
            this.lblFragCycleTime = new System.Windows.Forms.Label();
            this.txtFragCycleTime = new System.Windows.Forms.TextBox();
            this.ultraGridSummaryView = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ckSummaryView = new System.Windows.Forms.CheckBox();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabPageAnalysisParameterSetup = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.grpAnal = new System.Windows.Forms.GroupBox();
            this.lblAnalS = new System.Windows.Forms.Label();
            this.lblAnalMinPts = new System.Windows.Forms.Label();
            this.txtMinDataPoints = new System.Windows.Forms.TextBox();
            this.lblAnalPW = new System.Windows.Forms.Label();
            this.txtPeakWidth = new System.Windows.Forms.TextBox();
            this.lblAnalMS2 = new System.Windows.Forms.Label();
            this.lblAnalDwell = new System.Windows.Forms.Label();
            this.txtConstDwellTime = new System.Windows.Forms.TextBox();
            this.rdoDwellTime = new System.Windows.Forms.RadioButton();
            this.lblAnalMS1 = new System.Windows.Forms.Label();
            this.lblAnalCycle = new System.Windows.Forms.Label();
            this.txtConstCycleTime = new System.Windows.Forms.TextBox();
            this.rdoCycleTime = new System.Windows.Forms.RadioButton();
            this.rdoPeakWidth = new System.Windows.Forms.RadioButton();
            this.OptimatorEditorPanel = new System.Windows.Forms.Panel();
            this.ultraTabCtrl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraDockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._OptimatorUIUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._OptimatorUIUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._OptimatorUIUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._OptimatorUIUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._OptimatorUIAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.ultraGridExcelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.ultraStatusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            this._OptimatorUI_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._OptimatorUI_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._OptimatorUI_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._OptimatorUI_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tabPageOptimatorSetup.SuspendLayout();
            this.panelOptimatorSetupTab.SuspendLayout();
            this.gpCellAccelV.SuspendLayout();
            this.grpCE.SuspendLayout();
            this.grpStandby.SuspendLayout();
            this.grpSampleIntro.SuspendLayout();
            this.grpOptMethods.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridExportToExcel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridMultipleMethod)).BeginInit();
            this.grpFrag.SuspendLayout();
            this.tabPagePrecursorIonSel.SuspendLayout();
            this.panelPrecursorIonSelTab.SuspendLayout();
            this.grpPrecursorIon.SuspendLayout();
            this.tabPageProductIonSel.SuspendLayout();
            this.panelProductIonSelTab.SuspendLayout();
            this.grpMassCutoff.SuspendLayout();
            this.grpProductIon.SuspendLayout();
            this.tabPageCompoundSetup.SuspendLayout();
            this.panelCompoundSetupTab.SuspendLayout();
            this.grpDwellTime.SuspendLayout();
            this.grpMultiCompRun.SuspendLayout();
            this.grpRunTypes.SuspendLayout();
            this.grpCycleTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSummaryView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            this.tabPageAnalysisParameterSetup.SuspendLayout();
            this.grpAnal.SuspendLayout();
            this.OptimatorEditorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabCtrl)).BeginInit();
            this.ultraTabCtrl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // tabPageOptimatorSetup
            // 
            this.tabPageOptimatorSetup.Controls.Add(this.panelOptimatorSetupTab);
            this.tabPageOptimatorSetup.Location = new System.Drawing.Point(1, 23);
            this.tabPageOptimatorSetup.Name = "tabPageOptimatorSetup";
            this.tabPageOptimatorSetup.Size = new System.Drawing.Size(1214, 729);
            // 
            // panelOptimatorSetupTab
            // 
            this.panelOptimatorSetupTab.BackColor = System.Drawing.SystemColors.Window;
            this.panelOptimatorSetupTab.Controls.Add(this.gpCellAccelV);
            this.panelOptimatorSetupTab.Controls.Add(this.grpCE);
            this.panelOptimatorSetupTab.Controls.Add(this.grpStandby);
            this.panelOptimatorSetupTab.Controls.Add(this.grpSampleIntro);
            this.panelOptimatorSetupTab.Controls.Add(this.grpOptMethods);
            this.panelOptimatorSetupTab.Controls.Add(this.grpFrag);
            this.panelOptimatorSetupTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOptimatorSetupTab.Location = new System.Drawing.Point(0, 0);
            this.panelOptimatorSetupTab.Name = "panelOptimatorSetupTab";
            this.panelOptimatorSetupTab.Size = new System.Drawing.Size(1214, 729);
            this.panelOptimatorSetupTab.TabIndex = 21;
            // 
            // gpCellAccelV
            // 
            this.gpCellAccelV.Controls.Add(this.txtCellAccelV);
            this.gpCellAccelV.Controls.Add(this.lblCellAccelV);
            this.gpCellAccelV.Location = new System.Drawing.Point(15, 454);
            this.gpCellAccelV.Name = "gpCellAccelV";
            this.gpCellAccelV.Size = new System.Drawing.Size(366, 71);
            this.gpCellAccelV.TabIndex = 3;
            this.gpCellAccelV.TabStop = false;
            // 
            // txtCellAccelV
            // 
            this.txtCellAccelV.Location = new System.Drawing.Point(149, 26);
            this.txtCellAccelV.Name = "txtCellAccelV";
            this.txtCellAccelV.Size = new System.Drawing.Size(72, 20);
            this.txtCellAccelV.TabIndex = 1;
            this.txtCellAccelV.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtCellAccelV.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtCellAccelV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblCellAccelV
            // 
            this.lblCellAccelV.AutoSize = true;
            this.lblCellAccelV.Location = new System.Drawing.Point(18, 33);
            this.lblCellAccelV.Name = "lblCellAccelV";
            this.lblCellAccelV.Size = new System.Drawing.Size(120, 13);
            this.lblCellAccelV.TabIndex = 0;
            this.lblCellAccelV.Text = "Cell Accelerator Voltage";
            // 
            // grpCE
            // 
            this.grpCE.Controls.Add(this.ckOverWriteCE);
            this.grpCE.Controls.Add(this.lblPlus);
            this.grpCE.Controls.Add(this.lblStar);
            this.grpCE.Controls.Add(this.txtCEIntercept);
            this.grpCE.Controls.Add(this.txtCESlope);
            this.grpCE.Controls.Add(this.lbl100);
            this.grpCE.Controls.Add(this.lblMZ);
            this.grpCE.Controls.Add(this.lblFormula);
            this.grpCE.Controls.Add(this.ckCEUseInitialValue);
            this.grpCE.Controls.Add(this.txtCECoarseTo);
            this.grpCE.Controls.Add(this.txtCECoarseFrom);
            this.grpCE.Controls.Add(this.lblCEFrom);
            this.grpCE.Controls.Add(this.lblCETo);
            this.grpCE.Controls.Add(this.lblCERange);
            this.grpCE.Controls.Add(this.lblUnderline);
            this.grpCE.Location = new System.Drawing.Point(15, 297);
            this.grpCE.Name = "grpCE";
            this.grpCE.Size = new System.Drawing.Size(366, 150);
            this.grpCE.TabIndex = 2;
            this.grpCE.TabStop = false;
            this.grpCE.Text = "Collision Energy";
            // 
            // ckOverWriteCE
            // 
            this.ckOverWriteCE.AutoSize = true;
            this.ckOverWriteCE.Location = new System.Drawing.Point(178, 67);
            this.ckOverWriteCE.Name = "ckOverWriteCE";
            this.ckOverWriteCE.Size = new System.Drawing.Size(109, 17);
            this.ckOverWriteCE.TabIndex = 13;
            this.ckOverWriteCE.Text = "Overwrite existing";
            this.ckOverWriteCE.UseVisualStyleBackColor = true;
            this.ckOverWriteCE.CheckedChanged += new System.EventHandler(this.ckOverWriteCE_CheckedChanged);
            // 
            // lblPlus
            // 
            this.lblPlus.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlus.Location = new System.Drawing.Point(232, 103);
            this.lblPlus.Name = "lblPlus";
            this.lblPlus.Size = new System.Drawing.Size(14, 20);
            this.lblPlus.TabIndex = 36;
            this.lblPlus.Text = "+";
            this.lblPlus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStar
            // 
            this.lblStar.Font = new System.Drawing.Font("Verdana", 12.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStar.Location = new System.Drawing.Point(126, 105);
            this.lblStar.Name = "lblStar";
            this.lblStar.Size = new System.Drawing.Size(14, 20);
            this.lblStar.TabIndex = 35;
            this.lblStar.Text = "*";
            this.lblStar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtCEIntercept
            // 
            this.txtCEIntercept.Location = new System.Drawing.Point(252, 103);
            this.txtCEIntercept.Name = "txtCEIntercept";
            this.txtCEIntercept.Size = new System.Drawing.Size(72, 20);
            this.txtCEIntercept.TabIndex = 15;
            this.txtCEIntercept.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtCEIntercept.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtCEIntercept.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // txtCESlope
            // 
            this.txtCESlope.Location = new System.Drawing.Point(149, 103);
            this.txtCESlope.Name = "txtCESlope";
            this.txtCESlope.Size = new System.Drawing.Size(72, 20);
            this.txtCESlope.TabIndex = 14;
            this.txtCESlope.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtCESlope.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtCESlope.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lbl100
            // 
            this.lbl100.AutoSize = true;
            this.lbl100.Location = new System.Drawing.Point(91, 115);
            this.lbl100.Name = "lbl100";
            this.lbl100.Size = new System.Drawing.Size(25, 13);
            this.lbl100.TabIndex = 32;
            this.lbl100.Text = "100";
            // 
            // lblMZ
            // 
            this.lblMZ.AutoSize = true;
            this.lblMZ.Location = new System.Drawing.Point(93, 97);
            this.lblMZ.Name = "lblMZ";
            this.lblMZ.Size = new System.Drawing.Size(25, 13);
            this.lblMZ.TabIndex = 30;
            this.lblMZ.Text = "m/z";
            // 
            // lblFormula
            // 
            this.lblFormula.AutoSize = true;
            this.lblFormula.Location = new System.Drawing.Point(15, 106);
            this.lblFormula.Name = "lblFormula";
            this.lblFormula.Size = new System.Drawing.Size(79, 13);
            this.lblFormula.TabIndex = 29;
            this.lblFormula.Text = "Formula (CE) = ";
            // 
            // ckCEUseInitialValue
            // 
            this.ckCEUseInitialValue.AutoSize = true;
            this.ckCEUseInitialValue.Checked = true;
            this.ckCEUseInitialValue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckCEUseInitialValue.Location = new System.Drawing.Point(15, 67);
            this.ckCEUseInitialValue.Name = "ckCEUseInitialValue";
            this.ckCEUseInitialValue.Size = new System.Drawing.Size(147, 17);
            this.ckCEUseInitialValue.TabIndex = 12;
            this.ckCEUseInitialValue.Text = "Start from predicted value";
            this.ckCEUseInitialValue.UseVisualStyleBackColor = true;
            this.ckCEUseInitialValue.CheckedChanged += new System.EventHandler(this.ckCEUseInitialValue_CheckedChanged);
            // 
            // txtCECoarseTo
            // 
            this.txtCECoarseTo.Location = new System.Drawing.Point(253, 24);
            this.txtCECoarseTo.Name = "txtCECoarseTo";
            this.txtCECoarseTo.Size = new System.Drawing.Size(72, 20);
            this.txtCECoarseTo.TabIndex = 11;
            this.txtCECoarseTo.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtCECoarseTo.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtCECoarseTo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // txtCECoarseFrom
            // 
            this.txtCECoarseFrom.Location = new System.Drawing.Point(149, 23);
            this.txtCECoarseFrom.Name = "txtCECoarseFrom";
            this.txtCECoarseFrom.Size = new System.Drawing.Size(72, 20);
            this.txtCECoarseFrom.TabIndex = 10;
            this.txtCECoarseFrom.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtCECoarseFrom.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtCECoarseFrom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblCEFrom
            // 
            this.lblCEFrom.AutoSize = true;
            this.lblCEFrom.Location = new System.Drawing.Point(114, 27);
            this.lblCEFrom.Name = "lblCEFrom";
            this.lblCEFrom.Size = new System.Drawing.Size(30, 13);
            this.lblCEFrom.TabIndex = 23;
            this.lblCEFrom.Text = "From";
            // 
            // lblCETo
            // 
            this.lblCETo.AutoSize = true;
            this.lblCETo.Location = new System.Drawing.Point(231, 27);
            this.lblCETo.Name = "lblCETo";
            this.lblCETo.Size = new System.Drawing.Size(20, 13);
            this.lblCETo.TabIndex = 24;
            this.lblCETo.Text = "To";
            // 
            // lblCERange
            // 
            this.lblCERange.AutoSize = true;
            this.lblCERange.Location = new System.Drawing.Point(15, 27);
            this.lblCERange.Name = "lblCERange";
            this.lblCERange.Size = new System.Drawing.Size(51, 13);
            this.lblCERange.TabIndex = 26;
            this.lblCERange.Text = "CE range";
            // 
            // lblUnderline
            // 
            this.lblUnderline.AutoSize = true;
            this.lblUnderline.Location = new System.Drawing.Point(93, 101);
            this.lblUnderline.Name = "lblUnderline";
            this.lblUnderline.Size = new System.Drawing.Size(25, 13);
            this.lblUnderline.TabIndex = 31;
            this.lblUnderline.Text = "___";
            // 
            // grpStandby
            // 
            this.grpStandby.Controls.Add(this.ckInstStandBy);
            this.grpStandby.Location = new System.Drawing.Point(15, 531);
            this.grpStandby.Name = "grpStandby";
            this.grpStandby.Size = new System.Drawing.Size(366, 71);
            this.grpStandby.TabIndex = 4;
            this.grpStandby.TabStop = false;
            // 
            // ckInstStandBy
            // 
            this.ckInstStandBy.AutoSize = true;
            this.ckInstStandBy.Checked = true;
            this.ckInstStandBy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckInstStandBy.Location = new System.Drawing.Point(18, 30);
            this.ckInstStandBy.Name = "ckInstStandBy";
            this.ckInstStandBy.Size = new System.Drawing.Size(215, 17);
            this.ckInstStandBy.TabIndex = 16;
            this.ckInstStandBy.TabStop = false;
            this.ckInstStandBy.Text = "Put instrument into standby mode at end";
            this.ckInstStandBy.UseVisualStyleBackColor = true;
            this.ckInstStandBy.CheckedChanged += new System.EventHandler(this.ckInstStandBy_CheckedChanged);
            // 
            // grpSampleIntro
            // 
            this.grpSampleIntro.BackColor = System.Drawing.SystemColors.Window;
            this.grpSampleIntro.Controls.Add(this.rdoInjection);
            this.grpSampleIntro.Controls.Add(this.rdoAutoInfusion);
            this.grpSampleIntro.Controls.Add(this.rdoManualInfusion);
            this.grpSampleIntro.Location = new System.Drawing.Point(15, 10);
            this.grpSampleIntro.Name = "grpSampleIntro";
            this.grpSampleIntro.Size = new System.Drawing.Size(366, 133);
            this.grpSampleIntro.TabIndex = 0;
            this.grpSampleIntro.TabStop = false;
            this.grpSampleIntro.Text = "Sample introduction";
            // 
            // rdoInjection
            // 
            this.rdoInjection.AutoSize = true;
            this.rdoInjection.Location = new System.Drawing.Point(20, 25);
            this.rdoInjection.Name = "rdoInjection";
            this.rdoInjection.Size = new System.Drawing.Size(179, 17);
            this.rdoInjection.TabIndex = 0;
            this.rdoInjection.TabStop = true;
            this.rdoInjection.Text = "Injection (with or without column)";
            this.rdoInjection.UseVisualStyleBackColor = true;
            this.rdoInjection.CheckedChanged += new System.EventHandler(this.rdoSampleIntroductionMethod_CheckedChanged);
            // 
            // rdoAutoInfusion
            // 
            this.rdoAutoInfusion.AutoSize = true;
            this.rdoAutoInfusion.Location = new System.Drawing.Point(20, 61);
            this.rdoAutoInfusion.Name = "rdoAutoInfusion";
            this.rdoAutoInfusion.Size = new System.Drawing.Size(204, 17);
            this.rdoAutoInfusion.TabIndex = 1;
            this.rdoAutoInfusion.TabStop = true;
            this.rdoAutoInfusion.Text = "Automatic infusion using loop injection";
            this.rdoAutoInfusion.UseVisualStyleBackColor = true;
            this.rdoAutoInfusion.CheckedChanged += new System.EventHandler(this.rdoSampleIntroductionMethod_CheckedChanged);
            // 
            // rdoManualInfusion
            // 
            this.rdoManualInfusion.AutoSize = true;
            this.rdoManualInfusion.Location = new System.Drawing.Point(20, 98);
            this.rdoManualInfusion.Name = "rdoManualInfusion";
            this.rdoManualInfusion.Size = new System.Drawing.Size(163, 17);
            this.rdoManualInfusion.TabIndex = 2;
            this.rdoManualInfusion.TabStop = true;
            this.rdoManualInfusion.Text = "Manual infusion using syringe";
            this.rdoManualInfusion.UseVisualStyleBackColor = true;
            this.rdoManualInfusion.CheckedChanged += new System.EventHandler(this.rdoSampleIntroductionMethod_CheckedChanged);
            // 
            // grpOptMethods
            // 
            this.grpOptMethods.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpOptMethods.BackColor = System.Drawing.SystemColors.Window;
            this.grpOptMethods.Controls.Add(this.ultraGridExportToExcel);
            this.grpOptMethods.Controls.Add(this.ultraGridMultipleMethod);
            this.grpOptMethods.Controls.Add(this.btnDataBrowser);
            this.grpOptMethods.Controls.Add(this.lblDataPath);
            this.grpOptMethods.Controls.Add(this.txtDataFile);
            this.grpOptMethods.Location = new System.Drawing.Point(399, 10);
            this.grpOptMethods.Name = "grpOptMethods";
            this.grpOptMethods.Size = new System.Drawing.Size(807, 514);
            this.grpOptMethods.TabIndex = 5;
            this.grpOptMethods.TabStop = false;
            // 
            // ultraGridExportToExcel
            // 
            this.ultraGridExportToExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            appearance22.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance22.BackColor2 = System.Drawing.Color.Gray;
            this.ultraGridExportToExcel.DisplayLayout.Appearance = appearance22;
            this.ultraGridExportToExcel.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridExportToExcel.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ultraGridExportToExcel.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridExportToExcel.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridExportToExcel.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridExportToExcel.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGridExportToExcel.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridExportToExcel.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.ultraGridExportToExcel.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridExportToExcel.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridExportToExcel.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridExportToExcel.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGridExportToExcel.Location = new System.Drawing.Point(69, 17);
            this.ultraGridExportToExcel.Name = "ultraGridExportToExcel";
            this.ultraGridExportToExcel.Size = new System.Drawing.Size(789, 462);
            this.ultraGridExportToExcel.TabIndex = 21;
            this.ultraGridExportToExcel.Visible = false;
            // 
            // ultraGridMultipleMethod
            // 
            this.ultraGridMultipleMethod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance11.BackColor2 = System.Drawing.Color.Gray;
            this.ultraGridMultipleMethod.DisplayLayout.Appearance = appearance11;
            this.ultraGridMultipleMethod.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridMultipleMethod.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridMultipleMethod.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridMultipleMethod.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridMultipleMethod.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGridMultipleMethod.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridMultipleMethod.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridMultipleMethod.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGridMultipleMethod.Location = new System.Drawing.Point(12, 46);
            this.ultraGridMultipleMethod.Name = "ultraGridMultipleMethod";
            this.ultraGridMultipleMethod.Size = new System.Drawing.Size(785, 462);
            this.ultraGridMultipleMethod.TabIndex = 20;
            this.ultraGridMultipleMethod.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridMultipleMethod_AfterCellUpdate);
            this.ultraGridMultipleMethod.AfterRowsDeleted += new System.EventHandler(this.ultraGridMultipleMethod_AfterRowsDeleted);
            this.ultraGridMultipleMethod.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGridMultipleMethod_AfterRowInsert);
            this.ultraGridMultipleMethod.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGridMultipleMethod_AfterRowUpdate);
            this.ultraGridMultipleMethod.ClickCellButton += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridMultipleMethod_ClickCellButton);
            this.ultraGridMultipleMethod.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGridMultipleMethod_AfterSelectChange);
            this.ultraGridMultipleMethod.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ultraGridMultipleMethod_BeforeCellUpdate);
            this.ultraGridMultipleMethod.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.ultraGridMultipleMethod_Error);
            this.ultraGridMultipleMethod.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGridMultipleMethod_DoubleClickCell);
            this.ultraGridMultipleMethod.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGridMultipleMethod_KeyDown);
            this.ultraGridMultipleMethod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGridMultipleMethod_KeyPress);
            this.ultraGridMultipleMethod.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ultraGridMultipleMethod_KeyUp);
            this.ultraGridMultipleMethod.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraGridMultipleMethod_MouseClick);
            this.ultraGridMultipleMethod.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridMultipleMethod_MouseDown);
            this.ultraGridMultipleMethod.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraGridMultipleMethod_MouseUp);
            // 
            // btnDataBrowser
            // 
            this.btnDataBrowser.Location = new System.Drawing.Point(566, 14);
            this.btnDataBrowser.Name = "btnDataBrowser";
            this.btnDataBrowser.Size = new System.Drawing.Size(28, 22);
            this.btnDataBrowser.TabIndex = 18;
            this.btnDataBrowser.Text = "...";
            this.btnDataBrowser.UseVisualStyleBackColor = true;
            this.btnDataBrowser.Click += new System.EventHandler(this.btnDataBrowser_Click);
            // 
            // lblDataPath
            // 
            this.lblDataPath.AutoSize = true;
            this.lblDataPath.BackColor = System.Drawing.SystemColors.Window;
            this.lblDataPath.Location = new System.Drawing.Point(9, 17);
            this.lblDataPath.Name = "lblDataPath";
            this.lblDataPath.Size = new System.Drawing.Size(89, 13);
            this.lblDataPath.TabIndex = 19;
            this.lblDataPath.Text = "Path for data files";
            // 
            // txtDataFile
            // 
            this.txtDataFile.Location = new System.Drawing.Point(104, 14);
            this.txtDataFile.Name = "txtDataFile";
            this.txtDataFile.Size = new System.Drawing.Size(456, 20);
            this.txtDataFile.TabIndex = 17;
            this.txtDataFile.TextChanged += new System.EventHandler(this.txtDataFile_TextChanged);
            // 
            // grpFrag
            // 
            this.grpFrag.BackColor = System.Drawing.SystemColors.Window;
            this.grpFrag.Controls.Add(this.ckOverWriteFrag);
            this.grpFrag.Controls.Add(this.txtFixedFrag);
            this.grpFrag.Controls.Add(this.ckFixedFragmentor);
            this.grpFrag.Controls.Add(this.lblBy);
            this.grpFrag.Controls.Add(this.lblMoreTime);
            this.grpFrag.Controls.Add(this.lblCEStep);
            this.grpFrag.Controls.Add(this.lblPlusMinus);
            this.grpFrag.Controls.Add(this.ckFragFine);
            this.grpFrag.Controls.Add(this.lblFragStep);
            this.grpFrag.Controls.Add(this.txtFragFineStep);
            this.grpFrag.Controls.Add(this.lblFragRange);
            this.grpFrag.Controls.Add(this.lblFragTo);
            this.grpFrag.Controls.Add(this.txtFragCoarseTo);
            this.grpFrag.Controls.Add(this.lblFragFrom);
            this.grpFrag.Controls.Add(this.txtFragCoarseFrom);
            this.grpFrag.Controls.Add(this.lblTuneFile);
            this.grpFrag.Location = new System.Drawing.Point(15, 152);
            this.grpFrag.Name = "grpFrag";
            this.grpFrag.Size = new System.Drawing.Size(366, 132);
            this.grpFrag.TabIndex = 1;
            this.grpFrag.TabStop = false;
            this.grpFrag.Text = OPTCMPINFO_FRAGMENTOR;
            // 
            // ckOverWriteFrag
            // 
            this.ckOverWriteFrag.AutoSize = true;
            this.ckOverWriteFrag.Location = new System.Drawing.Point(235, 96);
            this.ckOverWriteFrag.Name = "ckOverWriteFrag";
            this.ckOverWriteFrag.Size = new System.Drawing.Size(109, 17);
            this.ckOverWriteFrag.TabIndex = 9;
            this.ckOverWriteFrag.Text = "Overwrite existing";
            this.ckOverWriteFrag.UseVisualStyleBackColor = true;
            this.ckOverWriteFrag.CheckedChanged += new System.EventHandler(this.ckOverWriteFrag_CheckedChanged);
            // 
            // txtFixedFrag
            // 
            this.txtFixedFrag.Location = new System.Drawing.Point(128, 94);
            this.txtFixedFrag.Name = "txtFixedFrag";
            this.txtFixedFrag.Size = new System.Drawing.Size(72, 20);
            this.txtFixedFrag.TabIndex = 8;
            this.txtFixedFrag.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtFixedFrag.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtFixedFrag.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // ckFixedFragmentor
            // 
            this.ckFixedFragmentor.AutoSize = true;
            this.ckFixedFragmentor.Checked = true;
            this.ckFixedFragmentor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckFixedFragmentor.Location = new System.Drawing.Point(15, 96);
            this.ckFixedFragmentor.Name = "ckFixedFragmentor";
            this.ckFixedFragmentor.Size = new System.Drawing.Size(51, 17);
            this.ckFixedFragmentor.TabIndex = 7;
            this.ckFixedFragmentor.Text = "Fixed";
            this.ckFixedFragmentor.UseVisualStyleBackColor = true;
            this.ckFixedFragmentor.CheckedChanged += new System.EventHandler(this.ckFixedFragmentor_CheckedChanged);
            // 
            // lblBy
            // 
            this.lblBy.AutoSize = true;
            this.lblBy.Location = new System.Drawing.Point(347, 183);
            this.lblBy.Name = "lblBy";
            this.lblBy.Size = new System.Drawing.Size(19, 13);
            this.lblBy.TabIndex = 25;
            this.lblBy.Text = "By";
            this.lblBy.Visible = false;
            // 
            // lblMoreTime
            // 
            this.lblMoreTime.AutoSize = true;
            this.lblMoreTime.Location = new System.Drawing.Point(226, 181);
            this.lblMoreTime.Name = "lblMoreTime";
            this.lblMoreTime.Size = new System.Drawing.Size(110, 13);
            this.lblMoreTime.TabIndex = 16;
            this.lblMoreTime.Text = "(This takes more time)";
            this.lblMoreTime.Visible = false;
            // 
            // lblCEStep
            // 
            this.lblCEStep.AutoSize = true;
            this.lblCEStep.Location = new System.Drawing.Point(90, 183);
            this.lblCEStep.Name = "lblCEStep";
            this.lblCEStep.Size = new System.Drawing.Size(29, 13);
            this.lblCEStep.TabIndex = 12;
            this.lblCEStep.Text = "Step";
            this.lblCEStep.Visible = false;
            // 
            // lblPlusMinus
            // 
            this.lblPlusMinus.AutoSize = true;
            this.lblPlusMinus.Location = new System.Drawing.Point(208, 62);
            this.lblPlusMinus.Name = "lblPlusMinus";
            this.lblPlusMinus.Size = new System.Drawing.Size(135, 13);
            this.lblPlusMinus.TabIndex = 16;
            this.lblPlusMinus.Text = "(+/- 5 steps around coarse)";
            // 
            // ckFragFine
            // 
            this.ckFragFine.AutoSize = true;
            this.ckFragFine.Checked = true;
            this.ckFragFine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckFragFine.Location = new System.Drawing.Point(15, 61);
            this.ckFragFine.Name = "ckFragFine";
            this.ckFragFine.Size = new System.Drawing.Size(46, 17);
            this.ckFragFine.TabIndex = 5;
            this.ckFragFine.Text = "Fine";
            this.ckFragFine.UseVisualStyleBackColor = true;
            this.ckFragFine.CheckedChanged += new System.EventHandler(this.ckFragFine_CheckedChanged);
            // 
            // lblFragStep
            // 
            this.lblFragStep.AutoSize = true;
            this.lblFragStep.Location = new System.Drawing.Point(93, 62);
            this.lblFragStep.Name = "lblFragStep";
            this.lblFragStep.Size = new System.Drawing.Size(29, 13);
            this.lblFragStep.TabIndex = 12;
            this.lblFragStep.Text = "Step";
            // 
            // txtFragFineStep
            // 
            this.txtFragFineStep.Location = new System.Drawing.Point(128, 58);
            this.txtFragFineStep.Name = "txtFragFineStep";
            this.txtFragFineStep.Size = new System.Drawing.Size(72, 20);
            this.txtFragFineStep.TabIndex = 6;
            this.txtFragFineStep.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtFragFineStep.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtFragFineStep.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblFragRange
            // 
            this.lblFragRange.AutoSize = true;
            this.lblFragRange.Location = new System.Drawing.Point(15, 27);
            this.lblFragRange.Name = "lblFragRange";
            this.lblFragRange.Size = new System.Drawing.Size(70, 13);
            this.lblFragRange.TabIndex = 6;
            this.lblFragRange.Text = "Coarse range";
            // 
            // lblFragTo
            // 
            this.lblFragTo.AutoSize = true;
            this.lblFragTo.Location = new System.Drawing.Point(211, 27);
            this.lblFragTo.Name = "lblFragTo";
            this.lblFragTo.Size = new System.Drawing.Size(20, 13);
            this.lblFragTo.TabIndex = 3;
            this.lblFragTo.Text = "To";
            // 
            // txtFragCoarseTo
            // 
            this.txtFragCoarseTo.Location = new System.Drawing.Point(236, 23);
            this.txtFragCoarseTo.Name = "txtFragCoarseTo";
            this.txtFragCoarseTo.Size = new System.Drawing.Size(72, 20);
            this.txtFragCoarseTo.TabIndex = 4;
            this.txtFragCoarseTo.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtFragCoarseTo.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtFragCoarseTo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblFragFrom
            // 
            this.lblFragFrom.AutoSize = true;
            this.lblFragFrom.Location = new System.Drawing.Point(93, 27);
            this.lblFragFrom.Name = "lblFragFrom";
            this.lblFragFrom.Size = new System.Drawing.Size(30, 13);
            this.lblFragFrom.TabIndex = 1;
            this.lblFragFrom.Text = "From";
            // 
            // txtFragCoarseFrom
            // 
            this.txtFragCoarseFrom.Location = new System.Drawing.Point(128, 23);
            this.txtFragCoarseFrom.Name = "txtFragCoarseFrom";
            this.txtFragCoarseFrom.Size = new System.Drawing.Size(72, 20);
            this.txtFragCoarseFrom.TabIndex = 3;
            this.txtFragCoarseFrom.TextChanged += new System.EventHandler(this.txtOptimatorSetup_TextChanged);
            this.txtFragCoarseFrom.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtFragCoarseFrom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblTuneFile
            // 
            this.lblTuneFile.AutoSize = true;
            this.lblTuneFile.Location = new System.Drawing.Point(17, 27);
            this.lblTuneFile.Name = "lblTuneFile";
            this.lblTuneFile.Size = new System.Drawing.Size(315, 13);
            this.lblTuneFile.TabIndex = 26;
            this.lblTuneFile.Text = "Fragmentor values are dependent on acquisition method tune file.";
            this.lblTuneFile.Visible = false;
            // 
            // tabPagePrecursorIonSel
            // 
            this.tabPagePrecursorIonSel.Controls.Add(this.panelPrecursorIonSelTab);
            this.tabPagePrecursorIonSel.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPagePrecursorIonSel.Name = "tabPagePrecursorIonSel";
            this.tabPagePrecursorIonSel.Size = new System.Drawing.Size(1214, 729);
            // 
            // panelPrecursorIonSelTab
            // 
            this.panelPrecursorIonSelTab.BackColor = System.Drawing.SystemColors.Window;
            this.panelPrecursorIonSelTab.Controls.Add(this.ckIgnoreAdductPriority);
            this.panelPrecursorIonSelTab.Controls.Add(this.chklstPositiveIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.rdoExcludePrecIon);
            this.panelPrecursorIonSelTab.Controls.Add(this.lblPositiveIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.rdoNotExcludePrecIon);
            this.panelPrecursorIonSelTab.Controls.Add(this.grpPrecursorIon);
            this.panelPrecursorIonSelTab.Controls.Add(this.lblNegativeIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnDownChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnAddPosIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnUpChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnRemovePosIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnDownNegIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnAddNegIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnUpNegIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnRemoveNegIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnDownPosIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.chklstNegativeIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.txtPositiveIon);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnUpPosIons);
            this.panelPrecursorIonSelTab.Controls.Add(this.txtNegativeIon);
            this.panelPrecursorIonSelTab.Controls.Add(this.lblChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnAddChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.txtChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.btnRemoveChargeState);
            this.panelPrecursorIonSelTab.Controls.Add(this.chklstChargeState);
            this.panelPrecursorIonSelTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPrecursorIonSelTab.Location = new System.Drawing.Point(0, 0);
            this.panelPrecursorIonSelTab.Name = "panelPrecursorIonSelTab";
            this.panelPrecursorIonSelTab.Size = new System.Drawing.Size(1214, 729);
            this.panelPrecursorIonSelTab.TabIndex = 74;
            // 
            // ckIgnoreAdductPriority
            // 
            this.ckIgnoreAdductPriority.AutoSize = true;
            this.ckIgnoreAdductPriority.Location = new System.Drawing.Point(798, 31);
            this.ckIgnoreAdductPriority.Name = "ckIgnoreAdductPriority";
            this.ckIgnoreAdductPriority.Size = new System.Drawing.Size(182, 17);
            this.ckIgnoreAdductPriority.TabIndex = 19;
            this.ckIgnoreAdductPriority.Text = "Use most abundant precursor ion";
            this.ckIgnoreAdductPriority.UseVisualStyleBackColor = true;
            // 
            // chklstPositiveIons
            // 
            this.chklstPositiveIons.CheckOnClick = true;
            this.chklstPositiveIons.FormattingEnabled = true;
            this.chklstPositiveIons.Location = new System.Drawing.Point(15, 31);
            this.chklstPositiveIons.Name = "chklstPositiveIons";
            this.chklstPositiveIons.Size = new System.Drawing.Size(166, 94);
            this.chklstPositiveIons.TabIndex = 1;
            this.chklstPositiveIons.SelectedIndexChanged += new System.EventHandler(this.chklstPositiveIons_SelectedIndexChanged);
            this.chklstPositiveIons.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chklstPositiveIons_ItemCheck);
            this.chklstPositiveIons.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chklstPositiveIons_KeyDown);
            // 
            // rdoExcludePrecIon
            // 
            this.rdoExcludePrecIon.AutoSize = true;
            this.rdoExcludePrecIon.BackColor = System.Drawing.SystemColors.Window;
            this.rdoExcludePrecIon.Checked = true;
            this.rdoExcludePrecIon.Location = new System.Drawing.Point(15, 179);
            this.rdoExcludePrecIon.Name = "rdoExcludePrecIon";
            this.rdoExcludePrecIon.Size = new System.Drawing.Size(101, 17);
            this.rdoExcludePrecIon.TabIndex = 21;
            this.rdoExcludePrecIon.TabStop = true;
            this.rdoExcludePrecIon.Text = "Exclude masses";
            this.rdoExcludePrecIon.UseVisualStyleBackColor = false;
            this.rdoExcludePrecIon.CheckedChanged += new System.EventHandler(this.rdoExcludePrecIon_CheckedChanged);
            // 
            // lblPositiveIons
            // 
            this.lblPositiveIons.AutoSize = true;
            this.lblPositiveIons.BackColor = System.Drawing.SystemColors.Window;
            this.lblPositiveIons.Location = new System.Drawing.Point(15, 11);
            this.lblPositiveIons.Name = "lblPositiveIons";
            this.lblPositiveIons.Size = new System.Drawing.Size(138, 13);
            this.lblPositiveIons.TabIndex = 59;
            this.lblPositiveIons.Text = "Positive ions  (with priorities)";
            // 
            // rdoNotExcludePrecIon
            // 
            this.rdoNotExcludePrecIon.AutoSize = true;
            this.rdoNotExcludePrecIon.BackColor = System.Drawing.SystemColors.Window;
            this.rdoNotExcludePrecIon.Checked = true;
            this.rdoNotExcludePrecIon.Location = new System.Drawing.Point(15, 156);
            this.rdoNotExcludePrecIon.Name = "rdoNotExcludePrecIon";
            this.rdoNotExcludePrecIon.Size = new System.Drawing.Size(135, 17);
            this.rdoNotExcludePrecIon.TabIndex = 20;
            this.rdoNotExcludePrecIon.TabStop = true;
            this.rdoNotExcludePrecIon.Text = "Do not exclude masses";
            this.rdoNotExcludePrecIon.UseVisualStyleBackColor = false;
            // 
            // grpPrecursorIon
            // 
            this.grpPrecursorIon.BackColor = System.Drawing.SystemColors.Window;
            this.grpPrecursorIon.Controls.Add(this.lblCounts);
            this.grpPrecursorIon.Controls.Add(this.lblSepComma);
            this.grpPrecursorIon.Controls.Add(this.ckPrecursorIonMinAbund);
            this.grpPrecursorIon.Controls.Add(this.ckPrecursorIonMZVals);
            this.grpPrecursorIon.Controls.Add(this.txtPrecursorIonMinAbund);
            this.grpPrecursorIon.Controls.Add(this.txtPrecursorIonMZVals);
            this.grpPrecursorIon.Location = new System.Drawing.Point(15, 202);
            this.grpPrecursorIon.Name = "grpPrecursorIon";
            this.grpPrecursorIon.Size = new System.Drawing.Size(722, 79);
            this.grpPrecursorIon.TabIndex = 22;
            this.grpPrecursorIon.TabStop = false;
            this.grpPrecursorIon.Text = "Precursor Ion";
            // 
            // lblCounts
            // 
            this.lblCounts.AutoSize = true;
            this.lblCounts.Location = new System.Drawing.Point(259, 57);
            this.lblCounts.Name = "lblCounts";
            this.lblCounts.Size = new System.Drawing.Size(39, 13);
            this.lblCounts.TabIndex = 7;
            this.lblCounts.Text = "counts";
            // 
            // lblSepComma
            // 
            this.lblSepComma.AutoSize = true;
            this.lblSepComma.Location = new System.Drawing.Point(594, 25);
            this.lblSepComma.Name = "lblSepComma";
            this.lblSepComma.Size = new System.Drawing.Size(116, 13);
            this.lblSepComma.TabIndex = 6;
            this.lblSepComma.Text = "(separated by commas)";
            // 
            // ckPrecursorIonMinAbund
            // 
            this.ckPrecursorIonMinAbund.AutoSize = true;
            this.ckPrecursorIonMinAbund.Checked = true;
            this.ckPrecursorIonMinAbund.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckPrecursorIonMinAbund.Location = new System.Drawing.Point(34, 53);
            this.ckPrecursorIonMinAbund.Name = "ckPrecursorIonMinAbund";
            this.ckPrecursorIonMinAbund.Size = new System.Drawing.Size(124, 17);
            this.ckPrecursorIonMinAbund.TabIndex = 2;
            this.ckPrecursorIonMinAbund.Text = "Minimum abundance";
            this.ckPrecursorIonMinAbund.UseVisualStyleBackColor = true;
            this.ckPrecursorIonMinAbund.CheckedChanged += new System.EventHandler(this.ckPrecursorIonMinAbund_CheckedChanged);
            // 
            // ckPrecursorIonMZVals
            // 
            this.ckPrecursorIonMZVals.AutoSize = true;
            this.ckPrecursorIonMZVals.Checked = true;
            this.ckPrecursorIonMZVals.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckPrecursorIonMZVals.Location = new System.Drawing.Point(34, 21);
            this.ckPrecursorIonMZVals.Name = "ckPrecursorIonMZVals";
            this.ckPrecursorIonMZVals.Size = new System.Drawing.Size(84, 17);
            this.ckPrecursorIonMZVals.TabIndex = 0;
            this.ckPrecursorIonMZVals.Text = "m/z value(s)";
            this.ckPrecursorIonMZVals.UseVisualStyleBackColor = true;
            this.ckPrecursorIonMZVals.CheckedChanged += new System.EventHandler(this.ckPrecursorIonMZVals_CheckedChanged);
            // 
            // txtPrecursorIonMinAbund
            // 
            this.txtPrecursorIonMinAbund.Location = new System.Drawing.Point(183, 53);
            this.txtPrecursorIonMinAbund.Name = "txtPrecursorIonMinAbund";
            this.txtPrecursorIonMinAbund.Size = new System.Drawing.Size(70, 20);
            this.txtPrecursorIonMinAbund.TabIndex = 3;
            this.txtPrecursorIonMinAbund.TextChanged += new System.EventHandler(this.txtPrecursorIonMinAbdnce_TextChanged);
            this.txtPrecursorIonMinAbund.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtPrecursorIonMinAbund.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPrecursorIonMinAbdnce_KeyPress);
            // 
            // txtPrecursorIonMZVals
            // 
            this.txtPrecursorIonMZVals.Location = new System.Drawing.Point(183, 21);
            this.txtPrecursorIonMZVals.Name = "txtPrecursorIonMZVals";
            this.txtPrecursorIonMZVals.Size = new System.Drawing.Size(405, 20);
            this.txtPrecursorIonMZVals.TabIndex = 1;
            this.txtPrecursorIonMZVals.TextChanged += new System.EventHandler(this.txtPrecursorIonMZVals_TextChanged);
            this.txtPrecursorIonMZVals.Leave += new System.EventHandler(this.txtPrecursorIonMZVals_Leave);
            // 
            // lblNegativeIons
            // 
            this.lblNegativeIons.AutoSize = true;
            this.lblNegativeIons.BackColor = System.Drawing.SystemColors.Window;
            this.lblNegativeIons.Location = new System.Drawing.Point(274, 11);
            this.lblNegativeIons.Name = "lblNegativeIons";
            this.lblNegativeIons.Size = new System.Drawing.Size(141, 13);
            this.lblNegativeIons.TabIndex = 60;
            this.lblNegativeIons.Text = "Negative ions (with priorities)";
            // 
            // btnDownChargeState
            // 
            this.btnDownChargeState.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowDown;
            this.btnDownChargeState.Location = new System.Drawing.Point(706, 97);
            this.btnDownChargeState.Name = "btnDownChargeState";
            this.btnDownChargeState.Size = new System.Drawing.Size(28, 28);
            this.btnDownChargeState.TabIndex = 16;
            this.btnDownChargeState.UseVisualStyleBackColor = true;
            this.btnDownChargeState.Click += new System.EventHandler(this.btnDownChargeState_Click);
            // 
            // btnAddPosIons
            // 
            this.btnAddPosIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.AddIon;
            this.btnAddPosIons.Location = new System.Drawing.Point(119, 129);
            this.btnAddPosIons.Name = "btnAddPosIons";
            this.btnAddPosIons.Size = new System.Drawing.Size(28, 23);
            this.btnAddPosIons.TabIndex = 5;
            this.btnAddPosIons.UseVisualStyleBackColor = true;
            this.btnAddPosIons.Click += new System.EventHandler(this.btnAddPosIons_Click);
            // 
            // btnUpChargeState
            // 
            this.btnUpChargeState.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowUp;
            this.btnUpChargeState.Location = new System.Drawing.Point(706, 63);
            this.btnUpChargeState.Name = "btnUpChargeState";
            this.btnUpChargeState.Size = new System.Drawing.Size(28, 28);
            this.btnUpChargeState.TabIndex = 15;
            this.btnUpChargeState.UseVisualStyleBackColor = true;
            this.btnUpChargeState.Click += new System.EventHandler(this.btnUpChargeState_Click);
            // 
            // btnRemovePosIons
            // 
            this.btnRemovePosIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.DeleteIon;
            this.btnRemovePosIons.Location = new System.Drawing.Point(153, 129);
            this.btnRemovePosIons.Name = "btnRemovePosIons";
            this.btnRemovePosIons.Size = new System.Drawing.Size(28, 23);
            this.btnRemovePosIons.TabIndex = 6;
            this.btnRemovePosIons.UseVisualStyleBackColor = true;
            this.btnRemovePosIons.Click += new System.EventHandler(this.btnRemovePosIons_Click);
            // 
            // btnDownNegIons
            // 
            this.btnDownNegIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowDown;
            this.btnDownNegIons.Location = new System.Drawing.Point(447, 97);
            this.btnDownNegIons.Name = "btnDownNegIons";
            this.btnDownNegIons.Size = new System.Drawing.Size(28, 28);
            this.btnDownNegIons.TabIndex = 10;
            this.btnDownNegIons.UseVisualStyleBackColor = true;
            this.btnDownNegIons.Click += new System.EventHandler(this.btnDownNegIons_Click);
            // 
            // btnAddNegIons
            // 
            this.btnAddNegIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.AddIon;
            this.btnAddNegIons.Location = new System.Drawing.Point(384, 129);
            this.btnAddNegIons.Name = "btnAddNegIons";
            this.btnAddNegIons.Size = new System.Drawing.Size(28, 23);
            this.btnAddNegIons.TabIndex = 11;
            this.btnAddNegIons.UseVisualStyleBackColor = true;
            this.btnAddNegIons.Click += new System.EventHandler(this.btnAddNegIons_Click);
            // 
            // btnUpNegIons
            // 
            this.btnUpNegIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowUp;
            this.btnUpNegIons.Location = new System.Drawing.Point(447, 63);
            this.btnUpNegIons.Name = "btnUpNegIons";
            this.btnUpNegIons.Size = new System.Drawing.Size(28, 28);
            this.btnUpNegIons.TabIndex = 9;
            this.btnUpNegIons.UseVisualStyleBackColor = true;
            this.btnUpNegIons.Click += new System.EventHandler(this.btnUpNegIons_Click);
            // 
            // btnRemoveNegIons
            // 
            this.btnRemoveNegIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.DeleteIon;
            this.btnRemoveNegIons.Location = new System.Drawing.Point(418, 129);
            this.btnRemoveNegIons.Name = "btnRemoveNegIons";
            this.btnRemoveNegIons.Size = new System.Drawing.Size(28, 23);
            this.btnRemoveNegIons.TabIndex = 12;
            this.btnRemoveNegIons.UseVisualStyleBackColor = true;
            this.btnRemoveNegIons.Click += new System.EventHandler(this.btnRemoveNegIons_Click);
            // 
            // btnDownPosIons
            // 
            this.btnDownPosIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowDown;
            this.btnDownPosIons.Location = new System.Drawing.Point(184, 97);
            this.btnDownPosIons.Name = "btnDownPosIons";
            this.btnDownPosIons.Size = new System.Drawing.Size(28, 28);
            this.btnDownPosIons.TabIndex = 4;
            this.btnDownPosIons.UseVisualStyleBackColor = true;
            this.btnDownPosIons.Click += new System.EventHandler(this.btnDownPosIons_Click);
            // 
            // chklstNegativeIons
            // 
            this.chklstNegativeIons.CheckOnClick = true;
            this.chklstNegativeIons.FormattingEnabled = true;
            this.chklstNegativeIons.Location = new System.Drawing.Point(277, 31);
            this.chklstNegativeIons.Name = "chklstNegativeIons";
            this.chklstNegativeIons.Size = new System.Drawing.Size(169, 94);
            this.chklstNegativeIons.TabIndex = 7;
            this.chklstNegativeIons.SelectedIndexChanged += new System.EventHandler(this.chklstNegativeIons_SelectedIndexChanged);
            this.chklstNegativeIons.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chklstNegativeIons_ItemCheck);
            this.chklstNegativeIons.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chklstNegativeIons_KeyDown);
            // 
            // txtPositiveIon
            // 
            this.txtPositiveIon.Location = new System.Drawing.Point(15, 130);
            this.txtPositiveIon.Name = "txtPositiveIon";
            this.txtPositiveIon.Size = new System.Drawing.Size(98, 20);
            this.txtPositiveIon.TabIndex = 2;
            this.txtPositiveIon.TextChanged += new System.EventHandler(this.txtPositiveIon_TextChanged);
            this.txtPositiveIon.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPositiveIon_KeyUp);
            // 
            // btnUpPosIons
            // 
            this.btnUpPosIons.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.ArrowUp;
            this.btnUpPosIons.Location = new System.Drawing.Point(184, 63);
            this.btnUpPosIons.Name = "btnUpPosIons";
            this.btnUpPosIons.Size = new System.Drawing.Size(28, 28);
            this.btnUpPosIons.TabIndex = 3;
            this.btnUpPosIons.UseVisualStyleBackColor = true;
            this.btnUpPosIons.Click += new System.EventHandler(this.btnUpPosIons_Click);
            // 
            // txtNegativeIon
            // 
            this.txtNegativeIon.Location = new System.Drawing.Point(277, 130);
            this.txtNegativeIon.Name = "txtNegativeIon";
            this.txtNegativeIon.Size = new System.Drawing.Size(101, 20);
            this.txtNegativeIon.TabIndex = 8;
            this.txtNegativeIon.TextChanged += new System.EventHandler(this.txtNegativeIon_TextChanged);
            this.txtNegativeIon.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtNegativeIon_KeyUp);
            // 
            // lblChargeState
            // 
            this.lblChargeState.AutoSize = true;
            this.lblChargeState.BackColor = System.Drawing.SystemColors.Window;
            this.lblChargeState.Location = new System.Drawing.Point(536, 11);
            this.lblChargeState.Name = "lblChargeState";
            this.lblChargeState.Size = new System.Drawing.Size(67, 13);
            this.lblChargeState.TabIndex = 73;
            this.lblChargeState.Text = "Charge state";
            // 
            // btnAddChargeState
            // 
            this.btnAddChargeState.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.AddIon;
            this.btnAddChargeState.Location = new System.Drawing.Point(643, 129);
            this.btnAddChargeState.Name = "btnAddChargeState";
            this.btnAddChargeState.Size = new System.Drawing.Size(28, 23);
            this.btnAddChargeState.TabIndex = 17;
            this.btnAddChargeState.UseVisualStyleBackColor = true;
            this.btnAddChargeState.Click += new System.EventHandler(this.btnAddChargeState_Click);
            // 
            // txtChargeState
            // 
            this.txtChargeState.Location = new System.Drawing.Point(536, 130);
            this.txtChargeState.Name = "txtChargeState";
            this.txtChargeState.Size = new System.Drawing.Size(101, 20);
            this.txtChargeState.TabIndex = 14;
            this.txtChargeState.TextChanged += new System.EventHandler(this.txtChargeState_TextChanged);
            this.txtChargeState.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtChargeState_KeyUp);
            this.txtChargeState.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChargeState_KeyPress);
            // 
            // btnRemoveChargeState
            // 
            this.btnRemoveChargeState.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.DeleteIon;
            this.btnRemoveChargeState.Location = new System.Drawing.Point(677, 129);
            this.btnRemoveChargeState.Name = "btnRemoveChargeState";
            this.btnRemoveChargeState.Size = new System.Drawing.Size(28, 23);
            this.btnRemoveChargeState.TabIndex = 18;
            this.btnRemoveChargeState.UseVisualStyleBackColor = true;
            this.btnRemoveChargeState.Click += new System.EventHandler(this.btnRemoveChargeState_Click);
            // 
            // chklstChargeState
            // 
            this.chklstChargeState.CheckOnClick = true;
            this.chklstChargeState.FormattingEnabled = true;
            this.chklstChargeState.Location = new System.Drawing.Point(536, 31);
            this.chklstChargeState.Name = "chklstChargeState";
            this.chklstChargeState.Size = new System.Drawing.Size(169, 94);
            this.chklstChargeState.TabIndex = 13;
            this.chklstChargeState.SelectedIndexChanged += new System.EventHandler(this.chklstChargeState_SelectedIndexChanged);
            this.chklstChargeState.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chklstChargeState_ItemCheck);
            this.chklstChargeState.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chklstChargeState_KeyDown);
            // 
            // tabPageProductIonSel
            // 
            this.tabPageProductIonSel.Controls.Add(this.panelProductIonSelTab);
            this.tabPageProductIonSel.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageProductIonSel.Name = "tabPageProductIonSel";
            this.tabPageProductIonSel.Size = new System.Drawing.Size(1214, 729);
            // 
            // panelProductIonSelTab
            // 
            this.panelProductIonSelTab.BackColor = System.Drawing.SystemColors.Window;
            this.panelProductIonSelTab.Controls.Add(this.grpMassCutoff);
            this.panelProductIonSelTab.Controls.Add(this.rdoNotExcludeProdIon);
            this.panelProductIonSelTab.Controls.Add(this.rdoExcludeProdIon);
            this.panelProductIonSelTab.Controls.Add(this.grpProductIon);
            this.panelProductIonSelTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProductIonSelTab.Location = new System.Drawing.Point(0, 0);
            this.panelProductIonSelTab.Name = "panelProductIonSelTab";
            this.panelProductIonSelTab.Size = new System.Drawing.Size(1214, 729);
            this.panelProductIonSelTab.TabIndex = 66;
            // 
            // grpMassCutoff
            // 
            this.grpMassCutoff.BackColor = System.Drawing.SystemColors.Window;
            this.grpMassCutoff.Controls.Add(this.txtLowMassInPercentage);
            this.grpMassCutoff.Controls.Add(this.txtLowMass);
            this.grpMassCutoff.Controls.Add(this.rdoLowMassInPercentage);
            this.grpMassCutoff.Controls.Add(this.rdoLowMass);
            this.grpMassCutoff.Location = new System.Drawing.Point(15, 10);
            this.grpMassCutoff.Name = "grpMassCutoff";
            this.grpMassCutoff.Size = new System.Drawing.Size(330, 73);
            this.grpMassCutoff.TabIndex = 0;
            this.grpMassCutoff.TabStop = false;
            this.grpMassCutoff.Text = "Low mass cut-off";
            // 
            // txtLowMassInPercentage
            // 
            this.txtLowMassInPercentage.Location = new System.Drawing.Point(185, 45);
            this.txtLowMassInPercentage.Name = "txtLowMassInPercentage";
            this.txtLowMassInPercentage.Size = new System.Drawing.Size(51, 20);
            this.txtLowMassInPercentage.TabIndex = 3;
            this.txtLowMassInPercentage.TextChanged += new System.EventHandler(this.txtLowMassInPercentage_TextChanged);
            this.txtLowMassInPercentage.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtLowMassInPercentage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLowMassInPercentage_KeyPress);
            // 
            // txtLowMass
            // 
            this.txtLowMass.Location = new System.Drawing.Point(185, 19);
            this.txtLowMass.Name = "txtLowMass";
            this.txtLowMass.Size = new System.Drawing.Size(126, 20);
            this.txtLowMass.TabIndex = 1;
            this.txtLowMass.TextChanged += new System.EventHandler(this.txtLowMass_TextChanged);
            this.txtLowMass.Leave += new System.EventHandler(this.txtLowMass_Leave);
            // 
            // rdoLowMassInPercentage
            // 
            this.rdoLowMassInPercentage.AutoSize = true;
            this.rdoLowMassInPercentage.Location = new System.Drawing.Point(36, 45);
            this.rdoLowMassInPercentage.Name = "rdoLowMassInPercentage";
            this.rdoLowMassInPercentage.Size = new System.Drawing.Size(135, 17);
            this.rdoLowMassInPercentage.TabIndex = 2;
            this.rdoLowMassInPercentage.Text = "% Precursor mass (m/z)";
            this.rdoLowMassInPercentage.UseVisualStyleBackColor = true;
            // 
            // rdoLowMass
            // 
            this.rdoLowMass.AutoSize = true;
            this.rdoLowMass.Checked = true;
            this.rdoLowMass.Location = new System.Drawing.Point(36, 20);
            this.rdoLowMass.Name = "rdoLowMass";
            this.rdoLowMass.Size = new System.Drawing.Size(77, 17);
            this.rdoLowMass.TabIndex = 0;
            this.rdoLowMass.TabStop = true;
            this.rdoLowMass.Text = "Mass (m/z)";
            this.rdoLowMass.UseVisualStyleBackColor = true;
            this.rdoLowMass.CheckedChanged += new System.EventHandler(this.rdoLowMass_CheckedChanged);
            // 
            // rdoNotExcludeProdIon
            // 
            this.rdoNotExcludeProdIon.AutoSize = true;
            this.rdoNotExcludeProdIon.BackColor = System.Drawing.SystemColors.Window;
            this.rdoNotExcludeProdIon.Checked = true;
            this.rdoNotExcludeProdIon.Location = new System.Drawing.Point(15, 99);
            this.rdoNotExcludeProdIon.Name = "rdoNotExcludeProdIon";
            this.rdoNotExcludeProdIon.Size = new System.Drawing.Size(135, 17);
            this.rdoNotExcludeProdIon.TabIndex = 4;
            this.rdoNotExcludeProdIon.TabStop = true;
            this.rdoNotExcludeProdIon.Text = "Do not exclude masses";
            this.rdoNotExcludeProdIon.UseVisualStyleBackColor = false;
            // 
            // rdoExcludeProdIon
            // 
            this.rdoExcludeProdIon.AutoSize = true;
            this.rdoExcludeProdIon.BackColor = System.Drawing.SystemColors.Window;
            this.rdoExcludeProdIon.Location = new System.Drawing.Point(15, 122);
            this.rdoExcludeProdIon.Name = "rdoExcludeProdIon";
            this.rdoExcludeProdIon.Size = new System.Drawing.Size(101, 17);
            this.rdoExcludeProdIon.TabIndex = 5;
            this.rdoExcludeProdIon.TabStop = true;
            this.rdoExcludeProdIon.Text = "Exclude masses";
            this.rdoExcludeProdIon.UseVisualStyleBackColor = false;
            this.rdoExcludeProdIon.CheckedChanged += new System.EventHandler(this.rdoExcludeProdIon_CheckedChanged);
            // 
            // grpProductIon
            // 
            this.grpProductIon.BackColor = System.Drawing.SystemColors.Window;
            this.grpProductIon.Controls.Add(this.btnRemoveNeutralLosses);
            this.grpProductIon.Controls.Add(this.btnAddNeutralLosses);
            this.grpProductIon.Controls.Add(this.txtNeutralLosses);
            this.grpProductIon.Controls.Add(this.chklstNeutralLosses);
            this.grpProductIon.Controls.Add(this.lblNeutralLosses);
            this.grpProductIon.Controls.Add(this.lblCnts);
            this.grpProductIon.Controls.Add(this.lblSepCom);
            this.grpProductIon.Controls.Add(this.ckProductIonMinAbund);
            this.grpProductIon.Controls.Add(this.ckProductIonMZVals);
            this.grpProductIon.Controls.Add(this.txtProductIonMinAbund);
            this.grpProductIon.Controls.Add(this.txtProductIonMZVals);
            this.grpProductIon.Location = new System.Drawing.Point(15, 145);
            this.grpProductIon.Name = "grpProductIon";
            this.grpProductIon.Size = new System.Drawing.Size(915, 169);
            this.grpProductIon.TabIndex = 3;
            this.grpProductIon.TabStop = false;
            this.grpProductIon.Text = "Product Ion";
            // 
            // btnRemoveNeutralLosses
            // 
            this.btnRemoveNeutralLosses.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemoveNeutralLosses.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.DeleteIon;
            this.btnRemoveNeutralLosses.Location = new System.Drawing.Point(855, 136);
            this.btnRemoveNeutralLosses.Name = "btnRemoveNeutralLosses";
            this.btnRemoveNeutralLosses.Size = new System.Drawing.Size(28, 23);
            this.btnRemoveNeutralLosses.TabIndex = 13;
            this.btnRemoveNeutralLosses.UseVisualStyleBackColor = true;
            this.btnRemoveNeutralLosses.Click += new System.EventHandler(this.btnRemoveNeutralLosses_Click);
            // 
            // btnAddNeutralLosses
            // 
            this.btnAddNeutralLosses.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddNeutralLosses.Image = global::Agilent.MassSpectrometry.Optimator.OptimatorUI.Properties.Resources.AddIon;
            this.btnAddNeutralLosses.Location = new System.Drawing.Point(821, 136);
            this.btnAddNeutralLosses.Name = "btnAddNeutralLosses";
            this.btnAddNeutralLosses.Size = new System.Drawing.Size(28, 23);
            this.btnAddNeutralLosses.TabIndex = 12;
            this.btnAddNeutralLosses.UseVisualStyleBackColor = true;
            this.btnAddNeutralLosses.Click += new System.EventHandler(this.btnAddNeutralLosses_Click);
            // 
            // txtNeutralLosses
            // 
            this.txtNeutralLosses.Location = new System.Drawing.Point(717, 137);
            this.txtNeutralLosses.Name = "txtNeutralLosses";
            this.txtNeutralLosses.Size = new System.Drawing.Size(98, 20);
            this.txtNeutralLosses.TabIndex = 11;
            this.txtNeutralLosses.TextChanged += new System.EventHandler(this.txtNeutralLosses_TextChanged);
            this.txtNeutralLosses.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtNeutralLosses_KeyUp);
            // 
            // chklstNeutralLosses
            // 
            this.chklstNeutralLosses.CheckOnClick = true;
            this.chklstNeutralLosses.FormattingEnabled = true;
            this.chklstNeutralLosses.Location = new System.Drawing.Point(717, 38);
            this.chklstNeutralLosses.Name = "chklstNeutralLosses";
            this.chklstNeutralLosses.Size = new System.Drawing.Size(166, 94);
            this.chklstNeutralLosses.TabIndex = 10;
            this.chklstNeutralLosses.SelectedIndexChanged += new System.EventHandler(this.chklstNeutralLosses_SelectedIndexChanged);
            this.chklstNeutralLosses.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chklstNeutralLosses_KeyUp);
            // 
            // lblNeutralLosses
            // 
            this.lblNeutralLosses.AutoSize = true;
            this.lblNeutralLosses.Location = new System.Drawing.Point(717, 18);
            this.lblNeutralLosses.Name = "lblNeutralLosses";
            this.lblNeutralLosses.Size = new System.Drawing.Size(77, 13);
            this.lblNeutralLosses.TabIndex = 30;
            this.lblNeutralLosses.Text = "Neutral Losses";
            // 
            // lblCnts
            // 
            this.lblCnts.AutoSize = true;
            this.lblCnts.Location = new System.Drawing.Point(258, 57);
            this.lblCnts.Name = "lblCnts";
            this.lblCnts.Size = new System.Drawing.Size(39, 13);
            this.lblCnts.TabIndex = 8;
            this.lblCnts.Text = "counts";
            // 
            // lblSepCom
            // 
            this.lblSepCom.AutoSize = true;
            this.lblSepCom.Location = new System.Drawing.Point(592, 23);
            this.lblSepCom.Name = "lblSepCom";
            this.lblSepCom.Size = new System.Drawing.Size(116, 13);
            this.lblSepCom.TabIndex = 7;
            this.lblSepCom.Text = "(separated by commas)";
            // 
            // ckProductIonMinAbund
            // 
            this.ckProductIonMinAbund.AutoSize = true;
            this.ckProductIonMinAbund.Checked = true;
            this.ckProductIonMinAbund.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckProductIonMinAbund.Location = new System.Drawing.Point(34, 53);
            this.ckProductIonMinAbund.Name = "ckProductIonMinAbund";
            this.ckProductIonMinAbund.Size = new System.Drawing.Size(124, 17);
            this.ckProductIonMinAbund.TabIndex = 8;
            this.ckProductIonMinAbund.Text = "Minimum abundance";
            this.ckProductIonMinAbund.UseVisualStyleBackColor = true;
            this.ckProductIonMinAbund.CheckedChanged += new System.EventHandler(this.ckProductIonMinAbund_CheckedChanged);
            // 
            // ckProductIonMZVals
            // 
            this.ckProductIonMZVals.AutoSize = true;
            this.ckProductIonMZVals.Checked = true;
            this.ckProductIonMZVals.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckProductIonMZVals.Location = new System.Drawing.Point(34, 21);
            this.ckProductIonMZVals.Name = "ckProductIonMZVals";
            this.ckProductIonMZVals.Size = new System.Drawing.Size(84, 17);
            this.ckProductIonMZVals.TabIndex = 6;
            this.ckProductIonMZVals.Text = "m/z value(s)";
            this.ckProductIonMZVals.UseVisualStyleBackColor = true;
            this.ckProductIonMZVals.CheckedChanged += new System.EventHandler(this.ckProductIonMZVals_CheckedChanged);
            // 
            // txtProductIonMinAbund
            // 
            this.txtProductIonMinAbund.Location = new System.Drawing.Point(183, 53);
            this.txtProductIonMinAbund.Name = "txtProductIonMinAbund";
            this.txtProductIonMinAbund.Size = new System.Drawing.Size(69, 20);
            this.txtProductIonMinAbund.TabIndex = 9;
            this.txtProductIonMinAbund.TextChanged += new System.EventHandler(this.txtProductIonMinAbund_TextChanged);
            this.txtProductIonMinAbund.Leave += new System.EventHandler(this.txtOptimatorSetup_Leave);
            this.txtProductIonMinAbund.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtProductIonMinAbund_KeyPress);
            // 
            // txtProductIonMZVals
            // 
            this.txtProductIonMZVals.Location = new System.Drawing.Point(183, 21);
            this.txtProductIonMZVals.Name = "txtProductIonMZVals";
            this.txtProductIonMZVals.Size = new System.Drawing.Size(405, 20);
            this.txtProductIonMZVals.TabIndex = 7;
            this.txtProductIonMZVals.TextChanged += new System.EventHandler(this.txtProductIonMZVals_TextChanged);
            // 
            // tabPageCompoundSetup
            // 
            this.tabPageCompoundSetup.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tabPageCompoundSetup.Controls.Add(this.panelCompoundSetupTab);
            this.tabPageCompoundSetup.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageCompoundSetup.Name = "tabPageCompoundSetup";
            this.tabPageCompoundSetup.Size = new System.Drawing.Size(1214, 729);
            // 
            // panelCompoundSetupTab
            // 
            this.panelCompoundSetupTab.BackColor = System.Drawing.SystemColors.Window;
            this.panelCompoundSetupTab.Controls.Add(this.grpDwellTime);
            this.panelCompoundSetupTab.Controls.Add(this.grpMultiCompRun);
            this.panelCompoundSetupTab.Controls.Add(this.grpCycleTime);
            this.panelCompoundSetupTab.Controls.Add(this.ultraGridSummaryView);
            this.panelCompoundSetupTab.Controls.Add(this.ckSummaryView);
            this.panelCompoundSetupTab.Controls.Add(this.ultraGrid);
            this.panelCompoundSetupTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelCompoundSetupTab.Location = new System.Drawing.Point(0, 0);
            this.panelCompoundSetupTab.Name = "panelCompoundSetupTab";
            this.panelCompoundSetupTab.Size = new System.Drawing.Size(1214, 729);
            this.panelCompoundSetupTab.TabIndex = 6;
            // 
            // grpDwellTime
            // 
            this.grpDwellTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDwellTime.Controls.Add(this.lblMS);
            this.grpDwellTime.Controls.Add(this.txtDwellTime);
            this.grpDwellTime.Controls.Add(this.lblDwellTime);
            this.grpDwellTime.Location = new System.Drawing.Point(976, 147);
            this.grpDwellTime.Name = "grpDwellTime";
            this.grpDwellTime.Size = new System.Drawing.Size(234, 65);
            this.grpDwellTime.TabIndex = 19;
            this.grpDwellTime.TabStop = false;
            this.grpDwellTime.Text = "Dwell Time";
            // 
            // lblMS
            // 
            this.lblMS.AutoSize = true;
            this.lblMS.Location = new System.Drawing.Point(185, 30);
            this.lblMS.Name = "lblMS";
            this.lblMS.Size = new System.Drawing.Size(20, 13);
            this.lblMS.TabIndex = 2;
            this.lblMS.Text = "ms";
            // 
            // txtDwellTime
            // 
            this.txtDwellTime.Location = new System.Drawing.Point(134, 27);
            this.txtDwellTime.Name = "txtDwellTime";
            this.txtDwellTime.Size = new System.Drawing.Size(49, 20);
            this.txtDwellTime.TabIndex = 1;
            this.txtDwellTime.TextChanged += new System.EventHandler(this.txtDwellTime_TextChanged);
            this.txtDwellTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOptimatorSetup_KeyPress);
            // 
            // lblDwellTime
            // 
            this.lblDwellTime.AutoSize = true;
            this.lblDwellTime.Location = new System.Drawing.Point(7, 30);
            this.lblDwellTime.Name = "lblDwellTime";
            this.lblDwellTime.Size = new System.Drawing.Size(113, 13);
            this.lblDwellTime.TabIndex = 0;
            this.lblDwellTime.Text = "Optimization dwell time";
            // 
            // grpMultiCompRun
            // 
            this.grpMultiCompRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMultiCompRun.Controls.Add(this.grpRunTypes);
            this.grpMultiCompRun.Controls.Add(this.ckMultiCompoundMRMRun);
            this.grpMultiCompRun.Location = new System.Drawing.Point(976, 28);
            this.grpMultiCompRun.Name = "grpMultiCompRun";
            this.grpMultiCompRun.Size = new System.Drawing.Size(235, 113);
            this.grpMultiCompRun.TabIndex = 18;
            this.grpMultiCompRun.TabStop = false;
            // 
            // grpRunTypes
            // 
            this.grpRunTypes.Controls.Add(this.rdoDMRM);
            this.grpRunTypes.Controls.Add(this.rdoMRM);
            this.grpRunTypes.Enabled = false;
            this.grpRunTypes.Location = new System.Drawing.Point(6, 41);
            this.grpRunTypes.Name = "grpRunTypes";
            this.grpRunTypes.Size = new System.Drawing.Size(223, 66);
            this.grpRunTypes.TabIndex = 8;
            this.grpRunTypes.TabStop = false;
            // 
            // rdoDMRM
            // 
            this.rdoDMRM.AutoSize = true;
            this.rdoDMRM.Location = new System.Drawing.Point(17, 40);
            this.rdoDMRM.Name = "rdoDMRM";
            this.rdoDMRM.Size = new System.Drawing.Size(81, 17);
            this.rdoDMRM.TabIndex = 1;
            this.rdoDMRM.Text = "Use DMRM";
            this.rdoDMRM.UseVisualStyleBackColor = true;
            // 
            // rdoMRM
            // 
            this.rdoMRM.AutoSize = true;
            this.rdoMRM.Checked = true;
            this.rdoMRM.Location = new System.Drawing.Point(17, 16);
            this.rdoMRM.Name = "rdoMRM";
            this.rdoMRM.Size = new System.Drawing.Size(73, 17);
            this.rdoMRM.TabIndex = 0;
            this.rdoMRM.TabStop = true;
            this.rdoMRM.Text = "Use MRM";
            this.rdoMRM.UseVisualStyleBackColor = true;
            // 
            // ckMultiCompoundMRMRun
            // 
            this.ckMultiCompoundMRMRun.AutoSize = true;
            this.ckMultiCompoundMRMRun.Checked = true;
            this.ckMultiCompoundMRMRun.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckMultiCompoundMRMRun.Location = new System.Drawing.Point(23, 18);
            this.ckMultiCompoundMRMRun.Name = "ckMultiCompoundMRMRun";
            this.ckMultiCompoundMRMRun.Size = new System.Drawing.Size(157, 17);
            this.ckMultiCompoundMRMRun.TabIndex = 7;
            this.ckMultiCompoundMRMRun.Text = "Perform multi-compound run";
            this.ckMultiCompoundMRMRun.UseVisualStyleBackColor = true;
            this.ckMultiCompoundMRMRun.CheckedChanged += new System.EventHandler(this.ckMultiCompoundMRMRun_CheckedChanged);
            // 
            // grpCycleTime
            // 
            this.grpCycleTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCycleTime.Controls.Add(this.lblMS4);
            this.grpCycleTime.Controls.Add(this.lblMS3);
            this.grpCycleTime.Controls.Add(this.txtMergedCell);
            this.grpCycleTime.Controls.Add(this.lblMS2);
            this.grpCycleTime.Controls.Add(this.lblMS1);
            this.grpCycleTime.Controls.Add(this.lblS);
            this.grpCycleTime.Controls.Add(this.txtRecommendedPeakWidth);
            this.grpCycleTime.Controls.Add(this.lblExpPW);
            this.grpCycleTime.Controls.Add(this.lblCECycle);
            this.grpCycleTime.Controls.Add(this.btnFillValues);
            this.grpCycleTime.Controls.Add(this.lblProductScanCycleTime);
            this.grpCycleTime.Controls.Add(this.txtCECycleTime);
            this.grpCycleTime.Controls.Add(this.txtProductScanCycleTime);
            this.grpCycleTime.Controls.Add(this.txtFragFineCycleTime);
            this.grpCycleTime.Controls.Add(this.lblFragFineCycleTime);
            this.grpCycleTime.Controls.Add(this.lblFragCycleTime);
            this.grpCycleTime.Controls.Add(this.txtFragCycleTime);
            this.grpCycleTime.Location = new System.Drawing.Point(976, 218);
            this.grpCycleTime.MinimumSize = new System.Drawing.Size(235, 309);
            this.grpCycleTime.Name = "grpCycleTime";
            this.grpCycleTime.Size = new System.Drawing.Size(235, 545);
            this.grpCycleTime.TabIndex = 17;
            this.grpCycleTime.TabStop = false;
            this.grpCycleTime.Text = "Cycle Time";
            // 
            // lblMS4
            // 
            this.lblMS4.AutoSize = true;
            this.lblMS4.Location = new System.Drawing.Point(195, 231);
            this.lblMS4.Name = "lblMS4";
            this.lblMS4.Size = new System.Drawing.Size(20, 13);
            this.lblMS4.TabIndex = 32;
            this.lblMS4.Text = "ms";
            // 
            // lblMS3
            // 
            this.lblMS3.AutoSize = true;
            this.lblMS3.Location = new System.Drawing.Point(195, 183);
            this.lblMS3.Name = "lblMS3";
            this.lblMS3.Size = new System.Drawing.Size(20, 13);
            this.lblMS3.TabIndex = 31;
            this.lblMS3.Text = "ms";
            // 
            // txtMergedCell
            // 
            this.txtMergedCell.Location = new System.Drawing.Point(10, 279);
            this.txtMergedCell.Multiline = true;
            this.txtMergedCell.Name = "txtMergedCell";
            this.txtMergedCell.Size = new System.Drawing.Size(109, 20);
            this.txtMergedCell.TabIndex = 9;
            this.txtMergedCell.TabStop = false;
            this.txtMergedCell.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMergedCell_KeyDown);
            this.txtMergedCell.Leave += new System.EventHandler(this.txtMergedCell_Leave);
            this.txtMergedCell.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtMergedCell_KeyUp);
            this.txtMergedCell.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMergedCell_KeyPress);
            // 
            // lblMS2
            // 
            this.lblMS2.AutoSize = true;
            this.lblMS2.Location = new System.Drawing.Point(195, 135);
            this.lblMS2.Name = "lblMS2";
            this.lblMS2.Size = new System.Drawing.Size(20, 13);
            this.lblMS2.TabIndex = 30;
            this.lblMS2.Text = "ms";
            // 
            // lblMS1
            // 
            this.lblMS1.AutoSize = true;
            this.lblMS1.Location = new System.Drawing.Point(195, 86);
            this.lblMS1.Name = "lblMS1";
            this.lblMS1.Size = new System.Drawing.Size(20, 13);
            this.lblMS1.TabIndex = 29;
            this.lblMS1.Text = "ms";
            // 
            // lblS
            // 
            this.lblS.AutoSize = true;
            this.lblS.Location = new System.Drawing.Point(195, 39);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(12, 13);
            this.lblS.TabIndex = 28;
            this.lblS.Text = "s";
            // 
            // txtRecommendedPeakWidth
            // 
            this.txtRecommendedPeakWidth.Location = new System.Drawing.Point(144, 36);
            this.txtRecommendedPeakWidth.Name = "txtRecommendedPeakWidth";
            this.txtRecommendedPeakWidth.ReadOnly = true;
            this.txtRecommendedPeakWidth.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtRecommendedPeakWidth.Size = new System.Drawing.Size(51, 20);
            this.txtRecommendedPeakWidth.TabIndex = 8;
            // 
            // lblExpPW
            // 
            this.lblExpPW.AutoSize = true;
            this.lblExpPW.Location = new System.Drawing.Point(7, 39);
            this.lblExpPW.Name = "lblExpPW";
            this.lblExpPW.Size = new System.Drawing.Size(139, 13);
            this.lblExpPW.TabIndex = 26;
            this.lblExpPW.Text = "Expected peak width (base)";
            // 
            // lblCECycle
            // 
            this.lblCECycle.AutoSize = true;
            this.lblCECycle.Location = new System.Drawing.Point(7, 231);
            this.lblCECycle.Name = "lblCECycle";
            this.lblCECycle.Size = new System.Drawing.Size(131, 13);
            this.lblCECycle.TabIndex = 25;
            this.lblCECycle.Text = "Collision Energy cycle time";
            // 
            // btnFillValues
            // 
            this.btnFillValues.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnFillValues.Location = new System.Drawing.Point(158, 380);
            this.btnFillValues.Name = "btnFillValues";
            this.btnFillValues.Size = new System.Drawing.Size(68, 27);
            this.btnFillValues.TabIndex = 11;
            this.btnFillValues.Text = "Fill Values";
            this.btnFillValues.UseVisualStyleBackColor = true;
            this.btnFillValues.Click += new System.EventHandler(this.btnFillValues_Click);
            // 
            // lblProductScanCycleTime
            // 
            this.lblProductScanCycleTime.AutoSize = true;
            this.lblProductScanCycleTime.Location = new System.Drawing.Point(7, 180);
            this.lblProductScanCycleTime.Name = "lblProductScanCycleTime";
            this.lblProductScanCycleTime.Size = new System.Drawing.Size(120, 13);
            this.lblProductScanCycleTime.TabIndex = 24;
            this.lblProductScanCycleTime.Text = "Product scan cycle time";
            // 
            // txtCECycleTime
            // 
            this.txtCECycleTime.Location = new System.Drawing.Point(144, 228);
            this.txtCECycleTime.Name = "txtCECycleTime";
            this.txtCECycleTime.ReadOnly = true;
            this.txtCECycleTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtCECycleTime.Size = new System.Drawing.Size(51, 20);
            this.txtCECycleTime.TabIndex = 12;
            // 
            // txtProductScanCycleTime
            // 
            this.txtProductScanCycleTime.Location = new System.Drawing.Point(144, 180);
            this.txtProductScanCycleTime.Name = "txtProductScanCycleTime";
            this.txtProductScanCycleTime.ReadOnly = true;
            this.txtProductScanCycleTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtProductScanCycleTime.Size = new System.Drawing.Size(51, 20);
            this.txtProductScanCycleTime.TabIndex = 11;
            // 
            // txtFragFineCycleTime
            // 
            this.txtFragFineCycleTime.Location = new System.Drawing.Point(144, 132);
            this.txtFragFineCycleTime.Name = "txtFragFineCycleTime";
            this.txtFragFineCycleTime.ReadOnly = true;
            this.txtFragFineCycleTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtFragFineCycleTime.Size = new System.Drawing.Size(51, 20);
            this.txtFragFineCycleTime.TabIndex = 10;
            // 
            // lblFragFineCycleTime
            // 
            this.lblFragFineCycleTime.AutoSize = true;
            this.lblFragFineCycleTime.Location = new System.Drawing.Point(7, 135);
            this.lblFragFineCycleTime.Name = "lblFragFineCycleTime";
            this.lblFragFineCycleTime.Size = new System.Drawing.Size(98, 13);
            this.lblFragFineCycleTime.TabIndex = 17;
            this.lblFragFineCycleTime.Text = "Frag fine cycle time";
            // 
            // lblFragCycleTime
            // 
            this.lblFragCycleTime.AutoSize = true;
            this.lblFragCycleTime.Location = new System.Drawing.Point(7, 86);
            this.lblFragCycleTime.Name = "lblFragCycleTime";
            this.lblFragCycleTime.Size = new System.Drawing.Size(113, 13);
            this.lblFragCycleTime.TabIndex = 14;
            this.lblFragCycleTime.Text = "Frag coarse cycle time";
            // 
            // txtFragCycleTime
            // 
            this.txtFragCycleTime.ForeColor = System.Drawing.Color.Yellow;
            this.txtFragCycleTime.Location = new System.Drawing.Point(144, 83);
            this.txtFragCycleTime.Name = "txtFragCycleTime";
            this.txtFragCycleTime.ReadOnly = true;
            this.txtFragCycleTime.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtFragCycleTime.Size = new System.Drawing.Size(51, 20);
            this.txtFragCycleTime.TabIndex = 9;
            // 
            // ultraGridSummaryView
            // 
            this.ultraGridSummaryView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance3.BackColor2 = System.Drawing.Color.Gray;
            this.ultraGridSummaryView.DisplayLayout.Appearance = appearance3;
            this.ultraGridSummaryView.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGridSummaryView.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ultraGridSummaryView.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridSummaryView.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGridSummaryView.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGridSummaryView.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGridSummaryView.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGridSummaryView.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.ultraGridSummaryView.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridSummaryView.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridSummaryView.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGridSummaryView.Location = new System.Drawing.Point(14, 34);
            this.ultraGridSummaryView.Name = "ultraGridSummaryView";
            this.ultraGridSummaryView.Size = new System.Drawing.Size(967, 690);
            this.ultraGridSummaryView.TabIndex = 6;
            this.ultraGridSummaryView.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridSummaryView_AfterCellUpdate);
            this.ultraGridSummaryView.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGridSummaryView_CellChange);
            this.ultraGridSummaryView.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ultraGridSummaryView_BeforeCellActivate);
            this.ultraGridSummaryView.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.ultraGridSummaryView_BeforeEnterEditMode);
            this.ultraGridSummaryView.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ultraGridSummaryView_BeforeCellUpdate);
            this.ultraGridSummaryView.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.ultraGridSummaryView_Error);
            this.ultraGridSummaryView.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGridSummaryView_DoubleClickCell);
            this.ultraGridSummaryView.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.ultraGridSummaryView_AfterSortChange);
            this.ultraGridSummaryView.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.ultraGridSummaryView_AfterColPosChanged);
            this.ultraGridSummaryView.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGridSummaryView_KeyPress);
            this.ultraGridSummaryView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ultraGridSummaryView_KeyUp);
            this.ultraGridSummaryView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraGridSummaryView_MouseClick);
            this.ultraGridSummaryView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGridSummaryView_MouseDown);
            // 
            // ckSummaryView
            // 
            this.ckSummaryView.AutoSize = true;
            this.ckSummaryView.BackColor = System.Drawing.SystemColors.Window;
            this.ckSummaryView.Checked = true;
            this.ckSummaryView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckSummaryView.Location = new System.Drawing.Point(6, 11);
            this.ckSummaryView.Name = "ckSummaryView";
            this.ckSummaryView.Size = new System.Drawing.Size(130, 17);
            this.ckSummaryView.TabIndex = 0;
            this.ckSummaryView.Text = "Show results summary";
            this.ckSummaryView.UseVisualStyleBackColor = false;
            this.ckSummaryView.CheckedChanged += new System.EventHandler(this.ckSummaryView_CheckedChanged);
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance10.BackColor2 = System.Drawing.Color.Gray;
            this.ultraGrid.DisplayLayout.Appearance = appearance10;
            this.ultraGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ultraGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ultraGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ultraGrid.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid.Location = new System.Drawing.Point(3, 34);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(967, 690);
            this.ultraGrid.TabIndex = 3;
            this.ultraGrid.AfterCellActivate += new System.EventHandler(this.ultraGrid_AfterCellActivate);
            this.ultraGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid_AfterCellUpdate);
            this.ultraGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGrid_InitializeRow);
            this.ultraGrid.AfterRowActivate += new System.EventHandler(this.ultraGrid_AfterRowActivate);
            this.ultraGrid.AfterRowInsert += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.ultraGrid_AfterRowInsert);
            this.ultraGrid.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid_CellChange);
            this.ultraGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ultraGrid_AfterSelectChange);
            this.ultraGrid.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ultraGrid_BeforeCellListDropDown);
            this.ultraGrid.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.ultraGrid_BeforeCellDeactivate);
            this.ultraGrid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.ultraGrid_BeforeExitEditMode);
            this.ultraGrid.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.ultraGrid_BeforeRowDeactivate);
            this.ultraGrid.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ultraGrid_BeforeCellUpdate);
            this.ultraGrid.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.ultraGrid_BeforeRowsDeleted);
            this.ultraGrid.Error += new Infragistics.Win.UltraWinGrid.ErrorEventHandler(this.ultraGrid_Error);
            this.ultraGrid.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.ultraGrid_CellDataError);
            this.ultraGrid.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.ultraGrid_DoubleClickCell);
            this.ultraGrid.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.ultraGrid_AfterSortChange);
            this.ultraGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraGrid_KeyDown);
            this.ultraGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraGrid_KeyPress);
            this.ultraGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ultraGrid_KeyUp);
            this.ultraGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraGrid_MouseClick);
            this.ultraGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraGrid_MouseDown);
            // 
            // tabPageAnalysisParameterSetup
            // 
            this.tabPageAnalysisParameterSetup.Controls.Add(this.grpAnal);
            this.tabPageAnalysisParameterSetup.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageAnalysisParameterSetup.Name = "tabPageAnalysisParameterSetup";
            this.tabPageAnalysisParameterSetup.Size = new System.Drawing.Size(1214, 729);
            // 
            // grpAnal
            // 
            this.grpAnal.BackColor = System.Drawing.SystemColors.Window;
            this.grpAnal.Controls.Add(this.lblAnalS);
            this.grpAnal.Controls.Add(this.lblAnalMinPts);
            this.grpAnal.Controls.Add(this.txtMinDataPoints);
            this.grpAnal.Controls.Add(this.lblAnalPW);
            this.grpAnal.Controls.Add(this.txtPeakWidth);
            this.grpAnal.Controls.Add(this.lblAnalMS2);
            this.grpAnal.Controls.Add(this.lblAnalDwell);
            this.grpAnal.Controls.Add(this.txtConstDwellTime);
            this.grpAnal.Controls.Add(this.rdoDwellTime);
            this.grpAnal.Controls.Add(this.lblAnalMS1);
            this.grpAnal.Controls.Add(this.lblAnalCycle);
            this.grpAnal.Controls.Add(this.txtConstCycleTime);
            this.grpAnal.Controls.Add(this.rdoCycleTime);
            this.grpAnal.Controls.Add(this.rdoPeakWidth);
            this.grpAnal.Location = new System.Drawing.Point(38, 16);
            this.grpAnal.Name = "grpAnal";
            this.grpAnal.Size = new System.Drawing.Size(734, 259);
            this.grpAnal.TabIndex = 24;
            this.grpAnal.TabStop = false;
            this.grpAnal.Text = "Criterion for dwell time calculation";
            // 
            // lblAnalS
            // 
            this.lblAnalS.AutoSize = true;
            this.lblAnalS.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalS.Location = new System.Drawing.Point(362, 49);
            this.lblAnalS.Name = "lblAnalS";
            this.lblAnalS.Size = new System.Drawing.Size(12, 13);
            this.lblAnalS.TabIndex = 22;
            this.lblAnalS.Text = "s";
            // 
            // lblAnalMinPts
            // 
            this.lblAnalMinPts.AutoSize = true;
            this.lblAnalMinPts.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalMinPts.Location = new System.Drawing.Point(414, 49);
            this.lblAnalMinPts.Name = "lblAnalMinPts";
            this.lblAnalMinPts.Size = new System.Drawing.Size(106, 13);
            this.lblAnalMinPts.TabIndex = 21;
            this.lblAnalMinPts.Text = "Minimum Data Points";
            // 
            // txtMinDataPoints
            // 
            this.txtMinDataPoints.Location = new System.Drawing.Point(526, 45);
            this.txtMinDataPoints.Name = "txtMinDataPoints";
            this.txtMinDataPoints.Size = new System.Drawing.Size(60, 20);
            this.txtMinDataPoints.TabIndex = 20;
            this.txtMinDataPoints.TextChanged += new System.EventHandler(this.txtAnalysisParamSetup_TextChanged);
            this.txtMinDataPoints.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalysisParamSetup_KeyPress);
            // 
            // lblAnalPW
            // 
            this.lblAnalPW.AutoSize = true;
            this.lblAnalPW.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalPW.Location = new System.Drawing.Point(186, 48);
            this.lblAnalPW.Name = "lblAnalPW";
            this.lblAnalPW.Size = new System.Drawing.Size(63, 13);
            this.lblAnalPW.TabIndex = 19;
            this.lblAnalPW.Text = "Peak Width";
            // 
            // txtPeakWidth
            // 
            this.txtPeakWidth.Location = new System.Drawing.Point(296, 45);
            this.txtPeakWidth.Name = "txtPeakWidth";
            this.txtPeakWidth.Size = new System.Drawing.Size(60, 20);
            this.txtPeakWidth.TabIndex = 18;
            this.txtPeakWidth.TextChanged += new System.EventHandler(this.txtAnalysisParamSetup_TextChanged);
            this.txtPeakWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalysisParamSetup_KeyPress);
            // 
            // lblAnalMS2
            // 
            this.lblAnalMS2.AutoSize = true;
            this.lblAnalMS2.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalMS2.Location = new System.Drawing.Point(362, 217);
            this.lblAnalMS2.Name = "lblAnalMS2";
            this.lblAnalMS2.Size = new System.Drawing.Size(20, 13);
            this.lblAnalMS2.TabIndex = 17;
            this.lblAnalMS2.Text = "ms";
            // 
            // lblAnalDwell
            // 
            this.lblAnalDwell.AutoSize = true;
            this.lblAnalDwell.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalDwell.Location = new System.Drawing.Point(186, 221);
            this.lblAnalDwell.Name = "lblAnalDwell";
            this.lblAnalDwell.Size = new System.Drawing.Size(98, 13);
            this.lblAnalDwell.TabIndex = 16;
            this.lblAnalDwell.Text = "Constant dwell time";
            // 
            // txtConstDwellTime
            // 
            this.txtConstDwellTime.Location = new System.Drawing.Point(296, 214);
            this.txtConstDwellTime.Name = "txtConstDwellTime";
            this.txtConstDwellTime.Size = new System.Drawing.Size(60, 20);
            this.txtConstDwellTime.TabIndex = 15;
            this.txtConstDwellTime.TextChanged += new System.EventHandler(this.txtAnalysisParamSetup_TextChanged);
            this.txtConstDwellTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalysisParamSetup_KeyPress);
            // 
            // rdoDwellTime
            // 
            this.rdoDwellTime.AutoSize = true;
            this.rdoDwellTime.BackColor = System.Drawing.SystemColors.Window;
            this.rdoDwellTime.Location = new System.Drawing.Point(26, 217);
            this.rdoDwellTime.Name = "rdoDwellTime";
            this.rdoDwellTime.Size = new System.Drawing.Size(99, 17);
            this.rdoDwellTime.TabIndex = 14;
            this.rdoDwellTime.Text = "Use Dwell Time";
            this.rdoDwellTime.UseVisualStyleBackColor = false;
            this.rdoDwellTime.CheckedChanged += new System.EventHandler(this.rdoDwellTime_CheckedChanged);
            // 
            // lblAnalMS1
            // 
            this.lblAnalMS1.AutoSize = true;
            this.lblAnalMS1.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalMS1.Location = new System.Drawing.Point(362, 127);
            this.lblAnalMS1.Name = "lblAnalMS1";
            this.lblAnalMS1.Size = new System.Drawing.Size(20, 13);
            this.lblAnalMS1.TabIndex = 13;
            this.lblAnalMS1.Text = "ms";
            // 
            // lblAnalCycle
            // 
            this.lblAnalCycle.AutoSize = true;
            this.lblAnalCycle.BackColor = System.Drawing.SystemColors.Window;
            this.lblAnalCycle.Location = new System.Drawing.Point(185, 131);
            this.lblAnalCycle.Name = "lblAnalCycle";
            this.lblAnalCycle.Size = new System.Drawing.Size(99, 13);
            this.lblAnalCycle.TabIndex = 12;
            this.lblAnalCycle.Text = "Constant cycle time";
            // 
            // txtConstCycleTime
            // 
            this.txtConstCycleTime.Location = new System.Drawing.Point(296, 124);
            this.txtConstCycleTime.Name = "txtConstCycleTime";
            this.txtConstCycleTime.Size = new System.Drawing.Size(60, 20);
            this.txtConstCycleTime.TabIndex = 11;
            this.txtConstCycleTime.TextChanged += new System.EventHandler(this.txtAnalysisParamSetup_TextChanged);
            this.txtConstCycleTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAnalysisParamSetup_KeyPress);
            // 
            // rdoCycleTime
            // 
            this.rdoCycleTime.AutoSize = true;
            this.rdoCycleTime.BackColor = System.Drawing.SystemColors.Window;
            this.rdoCycleTime.Checked = true;
            this.rdoCycleTime.Location = new System.Drawing.Point(26, 127);
            this.rdoCycleTime.Name = "rdoCycleTime";
            this.rdoCycleTime.Size = new System.Drawing.Size(98, 17);
            this.rdoCycleTime.TabIndex = 10;
            this.rdoCycleTime.TabStop = true;
            this.rdoCycleTime.Text = "Use cycle Time";
            this.rdoCycleTime.UseVisualStyleBackColor = false;
            this.rdoCycleTime.CheckedChanged += new System.EventHandler(this.rdoCycleTime_CheckedChanged);
            // 
            // rdoPeakWidth
            // 
            this.rdoPeakWidth.AutoSize = true;
            this.rdoPeakWidth.BackColor = System.Drawing.SystemColors.Window;
            this.rdoPeakWidth.Location = new System.Drawing.Point(26, 44);
            this.rdoPeakWidth.Name = "rdoPeakWidth";
            this.rdoPeakWidth.Size = new System.Drawing.Size(103, 17);
            this.rdoPeakWidth.TabIndex = 9;
            this.rdoPeakWidth.Text = "Use Peak Width";
            this.rdoPeakWidth.UseVisualStyleBackColor = false;
            this.rdoPeakWidth.CheckedChanged += new System.EventHandler(this.rdoPeakWidth_CheckedChanged);
            // 
            // OptimatorEditorPanel
            // 
            this.OptimatorEditorPanel.BackColor = System.Drawing.Color.Transparent;
            this.OptimatorEditorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.OptimatorEditorPanel.Controls.Add(this.ultraTabCtrl);
            this.OptimatorEditorPanel.Location = new System.Drawing.Point(0, 0);
            this.OptimatorEditorPanel.Name = "OptimatorEditorPanel";
            this.OptimatorEditorPanel.Size = new System.Drawing.Size(1220, 757);
            this.OptimatorEditorPanel.TabIndex = 7;
            // 
            // ultraTabCtrl
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BackColor2 = System.Drawing.SystemColors.ButtonFace;
            appearance1.BackColorDisabled = System.Drawing.SystemColors.ButtonFace;
            this.ultraTabCtrl.Appearance = appearance1;
            this.ultraTabCtrl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabCtrl.Controls.Add(this.tabPageCompoundSetup);
            this.ultraTabCtrl.Controls.Add(this.tabPagePrecursorIonSel);
            this.ultraTabCtrl.Controls.Add(this.tabPageProductIonSel);
            this.ultraTabCtrl.Controls.Add(this.tabPageOptimatorSetup);
            this.ultraTabCtrl.Controls.Add(this.tabPageAnalysisParameterSetup);
            this.ultraTabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabCtrl.Location = new System.Drawing.Point(0, 0);
            this.ultraTabCtrl.Name = "ultraTabCtrl";
            this.ultraTabCtrl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabCtrl.Size = new System.Drawing.Size(1218, 755);
            this.ultraTabCtrl.TabIndex = 0;
            ultraTab1.Key = TAB_OPTIMATORSETUP_KEY;
            ultraTab1.TabPage = this.tabPageOptimatorSetup;
            ultraTab1.Text = "Optimizer Setup";
            ultraTab2.Key = TAB_PRECURSORIONSEL_KEY;
            ultraTab2.TabPage = this.tabPagePrecursorIonSel;
            ultraTab2.Text = "Precursor Ion Selection";
            ultraTab3.Key = TAB_PRODUCTIONSEL_KEY;
            ultraTab3.TabPage = this.tabPageProductIonSel;
            ultraTab3.Text = "Product Ion Selection";
            ultraTab4.Key = TAB_COMPOUND_KEY;
            ultraTab4.TabPage = this.tabPageCompoundSetup;
            ultraTab4.Text = "Compound Setup";
            ultraTab5.Key = "AnalysisParamTab";
            ultraTab5.TabPage = this.tabPageAnalysisParameterSetup;
            ultraTab5.Text = "Analysis Parameter Setup";
            ultraTab5.Visible = false;
            this.ultraTabCtrl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5});
            this.ultraTabCtrl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ultraTabCtrl_KeyPress);
            this.ultraTabCtrl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.ultraTabCtrl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1214, 729);
            // 
            // ultraDockManager
            // 
            this.ultraDockManager.CaptionButtonAlignment = Infragistics.Win.UltraWinDock.CaptionButtonAlignment.Right;
            this.ultraDockManager.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2005;
            this.ultraDockManager.CompressUnpinnedTabs = false;
            this.ultraDockManager.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager.DefaultPaneSettings.AllowDragging = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager.DefaultPaneSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager.DefaultPaneSettings.AllowResize = Infragistics.Win.DefaultableBoolean.True;
            dockableControlPane1.Control = this.OptimatorEditorPanel;
            dockableControlPane1.Key = PANEL_OPTIMATOREDITOR_KEY;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(7, 387, 844, 178);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Settings.ShowCaption = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 163);
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(1220, 757);
            dockAreaPane1.UnfilledSize = new System.Drawing.Size(100, 826);
            this.ultraDockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1});
            this.ultraDockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SemiTransparent;
            this.ultraDockManager.HostControl = this;
            this.ultraDockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.ultraDockManager.SettingsKey = "OptimatorUI.ultraDockManager";
            this.ultraDockManager.ShowCloseButton = false;
            this.ultraDockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
            this.ultraDockManager.ShowPinButton = false;
            this.ultraDockManager.ShowUnpinnedTabAreas = Infragistics.Win.DefaultableBoolean.True;
            this.ultraDockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.SingleWindowDocumentStyle;
            // 
            // _OptimatorUIUnpinnedTabAreaLeft
            // 
            this._OptimatorUIUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this._OptimatorUIUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OptimatorUIUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
            this._OptimatorUIUnpinnedTabAreaLeft.Name = "_OptimatorUIUnpinnedTabAreaLeft";
            this._OptimatorUIUnpinnedTabAreaLeft.Owner = this.ultraDockManager;
            this._OptimatorUIUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 757);
            this._OptimatorUIUnpinnedTabAreaLeft.TabIndex = 2;
            // 
            // _OptimatorUIUnpinnedTabAreaRight
            // 
            this._OptimatorUIUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
            this._OptimatorUIUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OptimatorUIUnpinnedTabAreaRight.Location = new System.Drawing.Point(1220, 0);
            this._OptimatorUIUnpinnedTabAreaRight.Name = "_OptimatorUIUnpinnedTabAreaRight";
            this._OptimatorUIUnpinnedTabAreaRight.Owner = this.ultraDockManager;
            this._OptimatorUIUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 757);
            this._OptimatorUIUnpinnedTabAreaRight.TabIndex = 3;
            // 
            // _OptimatorUIUnpinnedTabAreaTop
            // 
            this._OptimatorUIUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
            this._OptimatorUIUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OptimatorUIUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
            this._OptimatorUIUnpinnedTabAreaTop.Name = "_OptimatorUIUnpinnedTabAreaTop";
            this._OptimatorUIUnpinnedTabAreaTop.Owner = this.ultraDockManager;
            this._OptimatorUIUnpinnedTabAreaTop.Size = new System.Drawing.Size(1220, 0);
            this._OptimatorUIUnpinnedTabAreaTop.TabIndex = 4;
            // 
            // _OptimatorUIUnpinnedTabAreaBottom
            // 
            this._OptimatorUIUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._OptimatorUIUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OptimatorUIUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 757);
            this._OptimatorUIUnpinnedTabAreaBottom.Name = "_OptimatorUIUnpinnedTabAreaBottom";
            this._OptimatorUIUnpinnedTabAreaBottom.Owner = this.ultraDockManager;
            this._OptimatorUIUnpinnedTabAreaBottom.Size = new System.Drawing.Size(1220, 0);
            this._OptimatorUIUnpinnedTabAreaBottom.TabIndex = 5;
            // 
            // _OptimatorUIAutoHideControl
            // 
            this._OptimatorUIAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._OptimatorUIAutoHideControl.Location = new System.Drawing.Point(0, 0);
            this._OptimatorUIAutoHideControl.Name = "_OptimatorUIAutoHideControl";
            this._OptimatorUIAutoHideControl.Owner = this.ultraDockManager;
            this._OptimatorUIAutoHideControl.Size = new System.Drawing.Size(0, 0);
            this._OptimatorUIAutoHideControl.TabIndex = 6;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.ultraDockManager;
            this.windowDockingArea1.Size = new System.Drawing.Size(1220, 757);
            this.windowDockingArea1.TabIndex = 8;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.OptimatorEditorPanel);
            this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.ultraDockManager;
            this.dockableWindow1.Size = new System.Drawing.Size(1220, 757);
            this.dockableWindow1.TabIndex = 13;
            // 
            // ultraGridExcelExporter
            // 
            this.ultraGridExcelExporter.CellExporting += new Infragistics.Win.UltraWinGrid.ExcelExport.CellExportingEventHandler(this.ultraGridExcelExporter_CellExporting);
            this.ultraGridExcelExporter.BeginExport += new Infragistics.Win.UltraWinGrid.ExcelExport.BeginExportEventHandler(this.ultraGridExcelExporter_BeginExport);
            this.ultraGridExcelExporter.CellExported += new Infragistics.Win.UltraWinGrid.ExcelExport.CellExportedEventHandler(this.ultraGridExcelExporter_CellExported);
            //
            // ultraStatusBar
            // 
            this.ultraStatusBar.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
            this.ultraStatusBar.Location = new System.Drawing.Point(0, 757);
            this.ultraStatusBar.Name = "ultraStatusBar";
            statusBarPanel1.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            statusBarPanel1.Key = STATUSBAR_PANEL_PROJECTNAME_KEY;
            statusBarPanel1.Text = "Project Name : ";
            statusBarPanel1.Width = 250;
            statusBarPanel1.WrapText = Infragistics.Win.DefaultableBoolean.True;
            statusBarPanel2.BorderStyle = Infragistics.Win.UIElementBorderStyle.Etched;
            statusBarPanel2.Key = STATUSBAR_PANEL_OPTSTATUS_KEY;
            statusBarPanel2.Text = "Optimizer Status : Progress";
            statusBarPanel2.Width = 200;
            statusBarPanel2.WrapText = Infragistics.Win.DefaultableBoolean.True;
            statusBarPanel3.Key = STATUSBAR_PANEL_PROGRESSBAR1_KEY;
            statusBarPanel3.ProgressBarInfo.Label = "Current Record";
            statusBarPanel3.ProgressBarInfo.SegmentWidth = 1;
            statusBarPanel3.ProgressBarInfo.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Continuous;
            statusBarPanel3.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            statusBarPanel3.Width = 300;
            statusBarPanel4.Key = STATUSBAR_PANEL_PROGRESSBAR2_KEY;
            statusBarPanel4.ProgressBarInfo.Label = "All Records";
            statusBarPanel4.ProgressBarInfo.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Continuous;
            statusBarPanel4.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            statusBarPanel4.Width = 300;
            this.ultraStatusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            statusBarPanel1,
            statusBarPanel2,
            statusBarPanel3,
            statusBarPanel4});
            this.ultraStatusBar.Size = new System.Drawing.Size(1220, 21);
            this.ultraStatusBar.TabIndex = 5;
            this.ultraStatusBar.Text = "ultraStatusBar1";
            // 
            // _OptimatorUI_Toolbars_Dock_Area_Left
            // 
            this._OptimatorUI_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._OptimatorUI_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._OptimatorUI_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._OptimatorUI_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._OptimatorUI_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 0);
            this._OptimatorUI_Toolbars_Dock_Area_Left.Name = "_OptimatorUI_Toolbars_Dock_Area_Left";
            this._OptimatorUI_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 757);
            this._OptimatorUI_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ultraToolbarsManager
            // 
            this.ultraToolbarsManager.DesignerFlags = 1;
            this.ultraToolbarsManager.DockWithinContainer = this;
            this.ultraToolbarsManager.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            ribbonGroup1.Caption = "ribbonGroup1";
            ribbonTab1.Groups.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonGroup[] {
            ribbonGroup1});
            this.ultraToolbarsManager.Ribbon.NonInheritedRibbonTabs.AddRange(new Infragistics.Win.UltraWinToolbars.RibbonTab[] {
            ribbonTab1});
            this.ultraToolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _OptimatorUI_Toolbars_Dock_Area_Right
            // 
            this._OptimatorUI_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._OptimatorUI_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._OptimatorUI_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._OptimatorUI_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._OptimatorUI_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(1220, 0);
            this._OptimatorUI_Toolbars_Dock_Area_Right.Name = "_OptimatorUI_Toolbars_Dock_Area_Right";
            this._OptimatorUI_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 757);
            this._OptimatorUI_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _OptimatorUI_Toolbars_Dock_Area_Top
            // 
            this._OptimatorUI_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._OptimatorUI_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._OptimatorUI_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._OptimatorUI_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._OptimatorUI_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._OptimatorUI_Toolbars_Dock_Area_Top.Name = "_OptimatorUI_Toolbars_Dock_Area_Top";
            this._OptimatorUI_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(1220, 0);
            this._OptimatorUI_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _OptimatorUI_Toolbars_Dock_Area_Bottom
            // 
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 757);
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.Name = "_OptimatorUI_Toolbars_Dock_Area_Bottom";
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(1220, 0);
            this._OptimatorUI_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // OptimatorUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1220, 778);
            this.Controls.Add(this._OptimatorUIAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._OptimatorUIUnpinnedTabAreaTop);
            this.Controls.Add(this._OptimatorUIUnpinnedTabAreaBottom);
            this.Controls.Add(this._OptimatorUIUnpinnedTabAreaLeft);
            this.Controls.Add(this._OptimatorUIUnpinnedTabAreaRight);
            this.Controls.Add(this._OptimatorUI_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._OptimatorUI_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._OptimatorUI_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._OptimatorUI_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.ultraStatusBar);
            this.KeyPreview = true;
            this.Name = "OptimatorUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "Optimator";
            this.Text = "MassHunter Optimizer";
            this.Load += new System.EventHandler(this.OptimatorUI_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OptimatorUI_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptimatorUI_FormClosing);
            this.Resize += new System.EventHandler(this.OptimatorUI_Resize);
            this.tabPageOptimatorSetup.ResumeLayout(false);
            this.panelOptimatorSetupTab.ResumeLayout(false);
            this.gpCellAccelV.ResumeLayout(false);
            this.gpCellAccelV.PerformLayout();
            this.grpCE.ResumeLayout(false);
            this.grpCE.PerformLayout();
            this.grpStandby.ResumeLayout(false);
            this.grpStandby.PerformLayout();
            this.grpSampleIntro.ResumeLayout(false);
            this.grpSampleIntro.PerformLayout();
            this.grpOptMethods.ResumeLayout(false);
            this.grpOptMethods.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridExportToExcel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridMultipleMethod)).EndInit();
            this.grpFrag.ResumeLayout(false);
            this.grpFrag.PerformLayout();
            this.tabPagePrecursorIonSel.ResumeLayout(false);
            this.panelPrecursorIonSelTab.ResumeLayout(false);
            this.panelPrecursorIonSelTab.PerformLayout();
            this.grpPrecursorIon.ResumeLayout(false);
            this.grpPrecursorIon.PerformLayout();
            this.tabPageProductIonSel.ResumeLayout(false);
            this.panelProductIonSelTab.ResumeLayout(false);
            this.panelProductIonSelTab.PerformLayout();
            this.grpMassCutoff.ResumeLayout(false);
            this.grpMassCutoff.PerformLayout();
            this.grpProductIon.ResumeLayout(false);
            this.grpProductIon.PerformLayout();
            this.tabPageCompoundSetup.ResumeLayout(false);
            this.panelCompoundSetupTab.ResumeLayout(false);
            this.panelCompoundSetupTab.PerformLayout();
            this.grpDwellTime.ResumeLayout(false);
            this.grpDwellTime.PerformLayout();
            this.grpMultiCompRun.ResumeLayout(false);
            this.grpMultiCompRun.PerformLayout();
            this.grpRunTypes.ResumeLayout(false);
            this.grpRunTypes.PerformLayout();
            this.grpCycleTime.ResumeLayout(false);
            this.grpCycleTime.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGridSummaryView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.tabPageAnalysisParameterSetup.ResumeLayout(false);
            this.grpAnal.ResumeLayout(false);
            this.grpAnal.PerformLayout();
            this.OptimatorEditorPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabCtrl)).EndInit();
            this.ultraTabCtrl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

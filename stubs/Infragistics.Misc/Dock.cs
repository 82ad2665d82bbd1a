// Stands in for Infragistics.Win.UltraWinDock (the dock manager, its panes and the controls the
// designer puts on the form for them), written from the callers in
// AgilentMassSpectrometryOptimator. The docking area and dockable window are containers that fill
// themselves with their child, so the docked control shows; ControlPanes[key].Activate() focuses the
// pane's control. The manager's and panes' settings are stored.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinDock
{
    #region Enums

    /// <summary>
    /// Where the caption buttons sit (stored only).
    /// </summary>
    public enum CaptionButtonAlignment
    {
        Right
    }

    /// <summary>
    /// Caption drawing style (stored only).
    /// </summary>
    public enum CaptionStyle
    {
        VisualStudio2005
    }

    /// <summary>
    /// How a dragged pane is drawn (stored only).
    /// </summary>
    public enum DragWindowStyle
    {
        SemiTransparent
    }

    /// <summary>
    /// How the dock areas share the container (stored only).
    /// </summary>
    public enum DockAreaLayoutStyle
    {
        FillContainer
    }

    /// <summary>
    /// Window style of the panes (stored only).
    /// </summary>
    public enum WindowStyle
    {
        SingleWindowDocumentStyle
    }

    /// <summary>
    /// The side a dock area is docked to.
    /// </summary>
    public enum DockedLocation
    {
        DockedRight
    }

    #endregion

    #region UltraDockManager

    /// <summary>
    /// Holds the dock areas and panes of a form.
    /// </summary>
    public class UltraDockManager : Component, ISupportInitialize
    {
        #region Fields

        private readonly PaneSettings m_defaultPaneSettings = new PaneSettings();
        private readonly SubObjectsCollection<DockAreaPane> m_dockAreas = new SubObjectsCollection<DockAreaPane>(null);
        private readonly ControlPanesCollection m_controlPanes;

        #endregion

        /// <summary>
        /// Creates the manager and adds it to the form's components.
        /// </summary>
        public UltraDockManager(IContainer container)
        {
            m_controlPanes = new ControlPanesCollection(m_dockAreas);
            if (container != null)
            {
                container.Add(this);
            }
        }

        #region Properties

        /// <summary>
        /// Caption button alignment (stored only).
        /// </summary>
        public CaptionButtonAlignment CaptionButtonAlignment { get; set; }

        /// <summary>
        /// Caption style (stored only).
        /// </summary>
        public CaptionStyle CaptionStyle { get; set; }

        /// <summary>
        /// Whether unpinned tabs are compressed (stored only).
        /// </summary>
        public bool CompressUnpinnedTabs { get; set; }

        /// <summary>
        /// Settings every pane starts from (stored only).
        /// </summary>
        public PaneSettings DefaultPaneSettings
        {
            get { return m_defaultPaneSettings; }
        }

        /// <summary>
        /// The dock areas.
        /// </summary>
        public SubObjectsCollection<DockAreaPane> DockAreas
        {
            get { return m_dockAreas; }
        }

        /// <summary>
        /// Every control pane in the dock areas, by key.
        /// </summary>
        public ControlPanesCollection ControlPanes
        {
            get { return m_controlPanes; }
        }

        /// <summary>
        /// Drag window style (stored only).
        /// </summary>
        public DragWindowStyle DragWindowStyle { get; set; }

        /// <summary>
        /// The container the panes dock in.
        /// </summary>
        public ContainerControl HostControl { get; set; }

        /// <summary>
        /// Layout style (stored only).
        /// </summary>
        public DockAreaLayoutStyle LayoutStyle { get; set; }

        /// <summary>
        /// Key of the saved layout (stored only).
        /// </summary>
        public string SettingsKey { get; set; }

        /// <summary>
        /// Whether panes show a close button (stored only).
        /// </summary>
        public bool ShowCloseButton { get; set; }

        /// <summary>
        /// Whether panes show a menu button (stored only).
        /// </summary>
        public DefaultableBoolean ShowMenuButton { get; set; }

        /// <summary>
        /// Whether panes show a pin button (stored only).
        /// </summary>
        public bool ShowPinButton { get; set; }

        /// <summary>
        /// Whether the unpinned tab areas show (stored only).
        /// </summary>
        public DefaultableBoolean ShowUnpinnedTabAreas { get; set; }

        /// <summary>
        /// Window style (stored only).
        /// </summary>
        public WindowStyle WindowStyle { get; set; }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Starts the designer's initialization.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Ends the designer's initialization.
        /// </summary>
        public void EndInit()
        {
        }

        #endregion
    }

    #endregion

    #region Settings

    /// <summary>
    /// What the user may do with a pane (stored only).
    /// </summary>
    public class PaneSettings
    {
        /// <summary>
        /// Whether the pane can be closed.
        /// </summary>
        public DefaultableBoolean AllowClose { get; set; }

        /// <summary>
        /// Whether the pane can be docked as a tab.
        /// </summary>
        public DefaultableBoolean AllowDockAsTab { get; set; }

        /// <summary>
        /// Whether the pane can be dragged.
        /// </summary>
        public DefaultableBoolean AllowDragging { get; set; }

        /// <summary>
        /// Whether the pane can float.
        /// </summary>
        public DefaultableBoolean AllowFloating { get; set; }

        /// <summary>
        /// Whether the pane can be maximized.
        /// </summary>
        public DefaultableBoolean AllowMaximize { get; set; }

        /// <summary>
        /// Whether the pane can be minimized.
        /// </summary>
        public DefaultableBoolean AllowMinimize { get; set; }

        /// <summary>
        /// Whether the pane can be pinned.
        /// </summary>
        public DefaultableBoolean AllowPin { get; set; }

        /// <summary>
        /// Whether the pane can be resized.
        /// </summary>
        public DefaultableBoolean AllowResize { get; set; }

        /// <summary>
        /// Whether the pane shows its caption.
        /// </summary>
        public DefaultableBoolean ShowCaption { get; set; }
    }

    #endregion

    #region Panes

    /// <summary>
    /// Base of the dock area and control panes.
    /// </summary>
    public abstract class DockablePaneBase : KeyedSubObjectBase
    {
        /// <summary>
        /// Size of the pane (stored only).
        /// </summary>
        public Size Size { get; set; }
    }

    /// <summary>
    /// A dock area: a group of panes docked on one side.
    /// </summary>
    public class DockAreaPane : DockablePaneBase
    {
        #region Fields

        private readonly SubObjectsCollection<DockablePaneBase> m_panes = new SubObjectsCollection<DockablePaneBase>(null);

        #endregion

        /// <summary>
        /// Creates a dock area at <paramref name="dockedLocation"/> with the designer's id (stored only).
        /// </summary>
        public DockAreaPane(DockedLocation dockedLocation, Guid id)
        {
        }

        /// <summary>
        /// The panes in the area.
        /// </summary>
        public SubObjectsCollection<DockablePaneBase> Panes
        {
            get { return m_panes; }
        }

        /// <summary>
        /// Size left when the area does not fill its side (stored only).
        /// </summary>
        public Size UnfilledSize { get; set; }
    }

    /// <summary>
    /// A pane that hosts one control.
    /// </summary>
    public class DockableControlPane : DockablePaneBase
    {
        #region Fields

        private readonly PaneSettings m_settings = new PaneSettings();

        #endregion

        /// <summary>
        /// Creates a pane with the designer's ids and indexes (stored only).
        /// </summary>
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex)
        {
        }

        /// <summary>
        /// The hosted control.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Bounds of the control before it was docked (stored only).
        /// </summary>
        public Rectangle OriginalControlBounds { get; set; }

        /// <summary>
        /// The pane's own settings (stored only).
        /// </summary>
        public PaneSettings Settings
        {
            get { return m_settings; }
        }

        /// <summary>
        /// Shows the pane's control and moves the focus into it; while the form is not shown yet
        /// (the form calls this from Load), the focus moves once the form's messages run.
        /// </summary>
        public void Activate()
        {
            Control control = Control;
            if (control == null)
            {
                return;
            }
            control.Visible = true;
            control.BringToFront();
            if (control.CanFocus)
            {
                FocusControl();
            }
            else if (control.IsHandleCreated)
            {
                control.BeginInvoke(new MethodInvoker(FocusControl));
            }
        }

        /// <summary>
        /// Focuses the first control in the pane's control that takes the focus, or the control itself.
        /// </summary>
        private void FocusControl()
        {
            Control control = Control;
            if (!control.SelectNextControl(null, true, true, true, false))
            {
                control.Focus();
            }
        }
    }

    /// <summary>
    /// The control panes of every dock area of a manager.
    /// </summary>
    public class ControlPanesCollection
    {
        private readonly SubObjectsCollection<DockAreaPane> m_dockAreas;

        /// <summary>
        /// Creates the collection over <paramref name="dockAreas"/>.
        /// </summary>
        internal ControlPanesCollection(SubObjectsCollection<DockAreaPane> dockAreas)
        {
            m_dockAreas = dockAreas;
        }

        /// <summary>
        /// The control pane with <paramref name="key"/>; throws when there is none.
        /// </summary>
        public DockableControlPane this[string key]
        {
            get
            {
                List<DockableControlPane> panes = new List<DockableControlPane>();
                foreach (DockAreaPane dockArea in m_dockAreas.Items)
                {
                    foreach (DockablePaneBase pane in dockArea.Panes.Items)
                    {
                        DockableControlPane controlPane = pane as DockableControlPane;
                        if (controlPane != null)
                        {
                            panes.Add(controlPane);
                        }
                    }
                }
                return KeyedItems.Find(panes, key);
            }
        }
    }

    #endregion

    #region Controls on the form

    /// <summary>
    /// Base of the controls the designer puts on the form for the dock manager: they never take the
    /// focus themselves and make each child fill them.
    /// </summary>
    public abstract class DockControlBase : Control
    {
        /// <summary>
        /// Creates the control; it never takes the focus itself.
        /// </summary>
        protected DockControlBase()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        /// <summary>
        /// The dock manager (stored only).
        /// </summary>
        public UltraDockManager Owner { get; set; }

        /// <summary>
        /// Makes every child (a docked window, a pane's control) fill the control.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            foreach (Control control in Controls)
            {
                control.Bounds = DisplayRectangle;
            }
        }
    }

    /// <summary>
    /// The area of the form that holds the docked windows; it fills itself with them.
    /// </summary>
    public class WindowDockingArea : DockControlBase
    {
    }

    /// <summary>
    /// The window of a docked pane; it fills itself with the pane's control.
    /// </summary>
    public class DockableWindow : DockControlBase
    {
    }

    /// <summary>
    /// The strip along a side where unpinned panes show their tabs; empty here, as no pane is
    /// unpinned.
    /// </summary>
    public class UnpinnedTabArea : DockControlBase
    {
        /// <summary>
        /// Creates the control, hidden as it holds nothing.
        /// </summary>
        public UnpinnedTabArea()
        {
            Visible = false;
        }
    }

    /// <summary>
    /// The control that slides an unpinned pane out; empty here, as no pane is unpinned.
    /// </summary>
    public class AutoHideControl : DockControlBase
    {
        /// <summary>
        /// Creates the control, hidden as it holds nothing.
        /// </summary>
        public AutoHideControl()
        {
            Visible = false;
        }
    }

    #endregion
}

// Stands in for Infragistics.Win.UltraWinToolbars (the toolbars manager, button tools, toolbars, the
// four dock areas and the ribbon objects the designer sets), written from the callers in
// AgilentMassSpectrometryOptimator. Each toolbar is a WinForms ToolStrip laid out in the top dock
// area; each tool placed on a toolbar is a ToolStripButton that raises ToolClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    #region Enums

    /// <summary>
    /// Side of the container a dock area sits on.
    /// </summary>
    public enum DockedPosition
    {
        Left,
        Right,
        Top,
        Bottom
    }

    /// <summary>
    /// Drawing style of the toolbars (stored only).
    /// </summary>
    public enum ToolbarStyle
    {
        Office2003
    }

    /// <summary>
    /// What the user may customize at run time (stored only).
    /// </summary>
    public enum RuntimeCustomizationOptions
    {
        None
    }

    #endregion

    #region ToolClick event

    /// <summary>
    /// Handles the ToolClick event.
    /// </summary>
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>
    /// Arguments of the ToolClick event.
    /// </summary>
    public class ToolClickEventArgs : EventArgs
    {
        #region Fields

        private readonly ToolBase m_tool;

        #endregion

        /// <summary>
        /// Creates the arguments for the clicked tool.
        /// </summary>
        public ToolClickEventArgs(ToolBase tool)
        {
            m_tool = tool;
        }

        /// <summary>
        /// The tool that was clicked.
        /// </summary>
        public ToolBase Tool
        {
            get { return m_tool; }
        }
    }

    #endregion

    #region UltraToolbarsManager

    /// <summary>
    /// Owns the tools and toolbars of a form and shows the toolbars in its dock areas.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        #region Fields

        private readonly RootToolsCollection m_tools;
        private readonly UltraToolbarsCollection m_toolbars;
        private readonly ToolbarSettings m_toolbarSettings = new ToolbarSettings();
        private readonly Ribbon m_ribbon = new Ribbon();
        private readonly List<UltraToolbarsDockArea> m_dockAreas = new List<UltraToolbarsDockArea>();
        private Color m_imageTransparentColor = Color.Empty;
        private bool m_useLargeImagesOnToolbar;
        private bool m_initializing;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the manager and adds it to the form's components.
        /// </summary>
        public UltraToolbarsManager(IContainer container)
        {
            m_tools = new RootToolsCollection(this);
            m_toolbars = new UltraToolbarsCollection(this);
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Designer bookkeeping (stored only).
        /// </summary>
        public int DesignerFlags { get; set; }

        /// <summary>
        /// The container whose dock areas show the toolbars.
        /// </summary>
        public ContainerControl DockWithinContainer { get; set; }

        /// <summary>
        /// Base type of the container (stored only).
        /// </summary>
        public Type DockWithinContainerBaseType { get; set; }

        /// <summary>
        /// Drawing style (stored only).
        /// </summary>
        public ToolbarStyle Style { get; set; }

        /// <summary>
        /// Colour drawn transparent in the tool images.
        /// </summary>
        public Color ImageTransparentColor
        {
            get { return m_imageTransparentColor; }
            set
            {
                m_imageTransparentColor = value;
                m_toolbars.RefreshItems();
            }
        }

        /// <summary>
        /// True to show the large images on the toolbars instead of the small ones.
        /// </summary>
        public bool UseLargeImagesOnToolbar
        {
            get { return m_useLargeImagesOnToolbar; }
            set
            {
                m_useLargeImagesOnToolbar = value;
                m_toolbars.RefreshItems();
            }
        }

        /// <summary>
        /// Run-time customization (stored only).
        /// </summary>
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }

        /// <summary>
        /// The ribbon (stored only; not shown).
        /// </summary>
        public Ribbon Ribbon
        {
            get { return m_ribbon; }
        }

        /// <summary>
        /// Settings shared by all toolbars.
        /// </summary>
        public ToolbarSettings ToolbarSettings
        {
            get { return m_toolbarSettings; }
        }

        /// <summary>
        /// Every tool the manager knows; toolbars show instances of these.
        /// </summary>
        public RootToolsCollection Tools
        {
            get { return m_tools; }
        }

        /// <summary>
        /// The toolbars.
        /// </summary>
        public UltraToolbarsCollection Toolbars
        {
            get { return m_toolbars; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the user clicks a tool on a toolbar.
        /// </summary>
        public event ToolClickEventHandler ToolClick;

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Starts the designer's initialization.
        /// </summary>
        public void BeginInit()
        {
            m_initializing = true;
        }

        /// <summary>
        /// Ends the designer's initialization and lays the toolbars out.
        /// </summary>
        public void EndInit()
        {
            m_initializing = false;
            LayoutToolbars();
        }

        #endregion

        #region Internal

        /// <summary>
        /// Adds a dock area that shows this manager's toolbars.
        /// </summary>
        internal void RegisterDockArea(UltraToolbarsDockArea dockArea)
        {
            if (!m_dockAreas.Contains(dockArea))
            {
                m_dockAreas.Add(dockArea);
            }
            LayoutToolbars();
        }

        /// <summary>
        /// Removes a dock area.
        /// </summary>
        internal void UnregisterDockArea(UltraToolbarsDockArea dockArea)
        {
            m_dockAreas.Remove(dockArea);
        }

        /// <summary>
        /// Places every toolbar in the top dock area, ordered by row and column.
        /// </summary>
        internal void LayoutToolbars()
        {
            if (m_initializing)
            {
                return;
            }
            foreach (UltraToolbarsDockArea dockArea in m_dockAreas)
            {
                if (dockArea.DockedPosition == DockedPosition.Top)
                {
                    dockArea.ArrangeToolbars(m_toolbars.Items);
                    break;
                }
            }
        }

        /// <summary>
        /// Raises ToolClick for the clicked tool.
        /// </summary>
        internal void OnToolClick(ToolBase tool)
        {
            ToolClickEventHandler handler = ToolClick;
            if (handler != null)
            {
                handler(this, new ToolClickEventArgs(tool));
            }
        }

        /// <summary>
        /// Removes the toolbars when the form disposes its components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolbars.Clear();
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    #endregion

    #region ToolbarSettings

    /// <summary>
    /// Settings shared by all toolbars (stored only).
    /// </summary>
    public class ToolbarSettings
    {
        /// <summary>
        /// Whether the user may customize the toolbars.
        /// </summary>
        public DefaultableBoolean AllowCustomize { get; set; }

        /// <summary>
        /// Whether toolbars may dock at the top.
        /// </summary>
        public DefaultableBoolean AllowDockTop { get; set; }

        /// <summary>
        /// Whether toolbars may dock at the bottom.
        /// </summary>
        public DefaultableBoolean AllowDockBottom { get; set; }

        /// <summary>
        /// Whether toolbars may dock at the left.
        /// </summary>
        public DefaultableBoolean AllowDockLeft { get; set; }

        /// <summary>
        /// Whether toolbars may dock at the right.
        /// </summary>
        public DefaultableBoolean AllowDockRight { get; set; }

        /// <summary>
        /// Whether toolbars may float.
        /// </summary>
        public DefaultableBoolean AllowFloating { get; set; }

        /// <summary>
        /// Whether the user may hide toolbars.
        /// </summary>
        public DefaultableBoolean AllowHiding { get; set; }

        /// <summary>
        /// Whether a toolbar fills its whole row.
        /// </summary>
        public DefaultableBoolean FillEntireRow { get; set; }

        /// <summary>
        /// Space between tools.
        /// </summary>
        public int ToolSpacing { get; set; }
    }

    #endregion

    #region Tools

    /// <summary>
    /// A tool: either the manager's root tool or its instance on a toolbar, which shares the root's
    /// SharedProps and has its own InstanceProps and button.
    /// </summary>
    public abstract class ToolBase : KeyedSubObjectBase
    {
        #region Fields

        private readonly SharedProps m_sharedProps;
        private readonly InstanceProps m_instanceProps;
        private UltraToolbar m_toolbar;
        private ToolStripButton m_button;
        private ToolStripSeparator m_separator;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a root tool with the given key.
        /// </summary>
        protected ToolBase(string key)
        {
            Key = key;
            m_sharedProps = new SharedProps();
            m_instanceProps = new InstanceProps(this);
        }

        /// <summary>
        /// Creates an instance of <paramref name="rootTool"/> sharing its SharedProps.
        /// </summary>
        protected ToolBase(ToolBase rootTool)
        {
            Key = rootTool.Key;
            m_sharedProps = rootTool.m_sharedProps;
            m_instanceProps = new InstanceProps(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Settings shared by the root tool and all its instances.
        /// </summary>
        public SharedProps SharedProps
        {
            get { return m_sharedProps; }
        }

        /// <summary>
        /// Settings of this instance on its toolbar.
        /// </summary>
        public InstanceProps InstanceProps
        {
            get { return m_instanceProps; }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Creates an instance of this tool for a toolbar.
        /// </summary>
        internal abstract ToolBase CreateInstance();

        /// <summary>
        /// The separator and the button of this instance, in toolbar order.
        /// </summary>
        internal ToolStripItem[] Items
        {
            get { return new ToolStripItem[] { m_separator, m_button }; }
        }

        /// <summary>
        /// Puts this instance on <paramref name="toolbar"/> as a button.
        /// </summary>
        internal void AttachTo(UltraToolbar toolbar)
        {
            m_toolbar = toolbar;
            m_separator = new ToolStripSeparator();
            m_button = new ToolStripButton();
            m_button.Name = Key;
            m_button.ImageScaling = ToolStripItemImageScaling.None;
            m_button.Click += new EventHandler(Button_Click);
            m_sharedProps.AddInstance(this);
            RefreshItem();
        }

        /// <summary>
        /// Takes this instance off its toolbar.
        /// </summary>
        internal void Detach()
        {
            m_sharedProps.RemoveInstance(this);
            if (m_button != null)
            {
                m_button.Click -= new EventHandler(Button_Click);
                m_button.Dispose();
                m_separator.Dispose();
            }
            m_button = null;
            m_separator = null;
            m_toolbar = null;
        }

        /// <summary>
        /// Shows the current caption, tooltip, image, Enabled and Visible on the button.
        /// </summary>
        internal void RefreshItem()
        {
            if (m_button == null)
            {
                return;
            }
            UltraToolbarsManager manager = m_toolbar.Manager;
            Image small = m_sharedProps.AppearancesSmall.Appearance.Image as Image;
            Image large = m_sharedProps.AppearancesLarge.Appearance.Image as Image;
            Image image = manager.UseLargeImagesOnToolbar ? (large ?? small) : (small ?? large);
            string caption = m_sharedProps.Caption ?? string.Empty;

            m_button.Text = caption;
            m_button.ToolTipText = string.IsNullOrEmpty(m_sharedProps.ToolTipText) ? caption : m_sharedProps.ToolTipText;
            m_button.Image = image;
            m_button.ImageTransparentColor = manager.ImageTransparentColor;
            m_button.DisplayStyle = (image != null) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            m_button.Enabled = m_sharedProps.Enabled;
            m_button.Visible = m_sharedProps.Visible;
            m_separator.Visible = m_sharedProps.Visible && m_instanceProps.IsFirstInGroup && !m_toolbar.Tools.IsFirst(this);
            manager.LayoutToolbars();
        }

        #endregion

        #region Event handlers

        private void Button_Click(object sender, EventArgs e)
        {
            if (m_toolbar != null)
            {
                m_toolbar.Manager.OnToolClick(this);
            }
        }

        #endregion
    }

    /// <summary>
    /// A tool that acts when clicked.
    /// </summary>
    public class ButtonTool : ToolBase
    {
        /// <summary>
        /// Creates a button tool with the given key.
        /// </summary>
        public ButtonTool(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Creates an instance of <paramref name="rootTool"/>.
        /// </summary>
        private ButtonTool(ButtonTool rootTool)
            : base(rootTool)
        {
        }

        /// <summary>
        /// Creates an instance of this tool for a toolbar.
        /// </summary>
        internal override ToolBase CreateInstance()
        {
            return new ButtonTool(this);
        }
    }

    /// <summary>
    /// Settings shared by a tool and all its instances; a change shows on every instance.
    /// </summary>
    public class SharedProps
    {
        #region Fields

        private readonly List<ToolBase> m_instances = new List<ToolBase>();
        private readonly ToolAppearances m_appearancesSmall = new ToolAppearances();
        private readonly ToolAppearances m_appearancesLarge = new ToolAppearances();
        private string m_caption = string.Empty;
        private string m_toolTipText = string.Empty;
        private bool m_enabled = true;
        private bool m_visible = true;

        #endregion

        #region Properties

        /// <summary>
        /// The text of the tool.
        /// </summary>
        public string Caption
        {
            get { return m_caption; }
            set
            {
                m_caption = value;
                RefreshInstances();
            }
        }

        /// <summary>
        /// The tooltip of the tool.
        /// </summary>
        public string ToolTipText
        {
            get { return m_toolTipText; }
            set
            {
                m_toolTipText = value;
                RefreshInstances();
            }
        }

        /// <summary>
        /// Whether the tool can be clicked.
        /// </summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                RefreshInstances();
            }
        }

        /// <summary>
        /// Whether the tool is shown.
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                RefreshInstances();
            }
        }

        /// <summary>
        /// The small image settings.
        /// </summary>
        public ToolAppearances AppearancesSmall
        {
            get { return m_appearancesSmall; }
        }

        /// <summary>
        /// The large image settings.
        /// </summary>
        public ToolAppearances AppearancesLarge
        {
            get { return m_appearancesLarge; }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Adds an instance that shows these settings.
        /// </summary>
        internal void AddInstance(ToolBase instance)
        {
            m_instances.Add(instance);
        }

        /// <summary>
        /// Removes an instance.
        /// </summary>
        internal void RemoveInstance(ToolBase instance)
        {
            m_instances.Remove(instance);
        }

        private void RefreshInstances()
        {
            foreach (ToolBase instance in m_instances.ToArray())
            {
                instance.RefreshItem();
            }
        }

        #endregion
    }

    /// <summary>
    /// The appearance of a tool at one image size.
    /// </summary>
    public class ToolAppearances
    {
        private readonly AppearanceBase m_appearance = new Infragistics.Win.Appearance();

        /// <summary>
        /// The appearance (its Image is shown on the button).
        /// </summary>
        public AppearanceBase Appearance
        {
            get { return m_appearance; }
        }
    }

    /// <summary>
    /// Settings of one tool instance on its toolbar.
    /// </summary>
    public class InstanceProps
    {
        #region Fields

        private readonly ToolBase m_tool;
        private bool m_isFirstInGroup;

        #endregion

        /// <summary>
        /// Creates the settings of <paramref name="tool"/>.
        /// </summary>
        internal InstanceProps(ToolBase tool)
        {
            m_tool = tool;
        }

        /// <summary>
        /// True when a separator is drawn before the tool.
        /// </summary>
        public bool IsFirstInGroup
        {
            get { return m_isFirstInGroup; }
            set
            {
                m_isFirstInGroup = value;
                m_tool.RefreshItem();
            }
        }
    }

    /// <summary>
    /// The manager's tools.
    /// </summary>
    public class RootToolsCollection
    {
        #region Fields

        private readonly UltraToolbarsManager m_manager;
        private readonly List<ToolBase> m_tools = new List<ToolBase>();

        #endregion

        /// <summary>
        /// Creates the collection of <paramref name="manager"/>.
        /// </summary>
        internal RootToolsCollection(UltraToolbarsManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Number of tools.
        /// </summary>
        public int Count
        {
            get { return m_tools.Count; }
        }

        /// <summary>
        /// The tool at <paramref name="index"/>.
        /// </summary>
        public ToolBase this[int index]
        {
            get { return m_tools[index]; }
        }

        /// <summary>
        /// The tool with <paramref name="key"/>; throws when there is none.
        /// </summary>
        public ToolBase this[string key]
        {
            get { return KeyedItems.Find(m_tools, key); }
        }

        /// <summary>
        /// Adds a tool; throws when the key is taken.
        /// </summary>
        public void Add(ToolBase tool)
        {
            if (KeyedItems.TryFind(m_tools, tool.Key) != null)
            {
                throw new ArgumentException("Key already exists: " + tool.Key, "tool");
            }
            m_tools.Add(tool);
        }

        /// <summary>
        /// Removes every tool, and with it every instance on the toolbars.
        /// </summary>
        public void Clear()
        {
            foreach (UltraToolbar toolbar in m_manager.Toolbars.Items)
            {
                toolbar.Tools.Clear();
            }
            m_tools.Clear();
        }
    }

    /// <summary>
    /// The tool instances on one toolbar.
    /// </summary>
    public class ToolsCollection
    {
        #region Fields

        private readonly UltraToolbar m_toolbar;
        private readonly List<ToolBase> m_tools = new List<ToolBase>();

        #endregion

        /// <summary>
        /// Creates the collection of <paramref name="toolbar"/>.
        /// </summary>
        internal ToolsCollection(UltraToolbar toolbar)
        {
            m_toolbar = toolbar;
        }

        /// <summary>
        /// The instance with <paramref name="key"/>; throws when there is none.
        /// </summary>
        public ToolBase this[string key]
        {
            get { return KeyedItems.Find(m_tools, key); }
        }

        /// <summary>
        /// Puts an instance of the manager's tool <paramref name="key"/> at the end of the toolbar.
        /// </summary>
        public ToolBase AddTool(string key)
        {
            ToolBase instance = m_toolbar.Manager.Tools[key].CreateInstance();
            m_tools.Add(instance);
            instance.AttachTo(m_toolbar);
            m_toolbar.Strip.Items.AddRange(instance.Items);
            m_toolbar.Manager.LayoutToolbars();
            return instance;
        }

        /// <summary>
        /// True when <paramref name="instance"/> is the first visible tool of the toolbar.
        /// </summary>
        internal bool IsFirst(ToolBase instance)
        {
            foreach (ToolBase tool in m_tools)
            {
                if (tool.SharedProps.Visible)
                {
                    return tool == instance;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every instance from the toolbar.
        /// </summary>
        internal void Clear()
        {
            foreach (ToolBase tool in m_tools)
            {
                tool.Detach();
            }
            m_tools.Clear();
            m_toolbar.Strip.Items.Clear();
        }
    }

    #endregion

    #region Toolbars

    /// <summary>
    /// A toolbar, shown as a ToolStrip in the top dock area.
    /// </summary>
    public class UltraToolbar : KeyedSubObjectBase
    {
        #region Fields

        private readonly UltraToolbarsManager m_manager;
        private readonly ToolsCollection m_tools;
        private readonly ToolStrip m_strip = new ToolStrip();
        private int m_dockedRow;
        private int m_dockedColumn;

        #endregion

        /// <summary>
        /// Creates the toolbar <paramref name="key"/> of <paramref name="manager"/>.
        /// </summary>
        internal UltraToolbar(UltraToolbarsManager manager, string key)
        {
            m_manager = manager;
            Key = key;
            m_tools = new ToolsCollection(this);
            m_strip.Name = key;
            m_strip.Text = key;
            m_strip.Dock = DockStyle.None;
            m_strip.AutoSize = false;
            m_strip.GripStyle = ToolStripGripStyle.Hidden;
        }

        #region Properties

        /// <summary>
        /// The row of the dock area the toolbar sits in.
        /// </summary>
        public int DockedRow
        {
            get { return m_dockedRow; }
            set
            {
                m_dockedRow = value;
                m_manager.LayoutToolbars();
            }
        }

        /// <summary>
        /// The position of the toolbar within its row.
        /// </summary>
        public int DockedColumn
        {
            get { return m_dockedColumn; }
            set
            {
                m_dockedColumn = value;
                m_manager.LayoutToolbars();
            }
        }

        /// <summary>
        /// The toolbar's caption.
        /// </summary>
        public string Text
        {
            get { return m_strip.Text; }
            set { m_strip.Text = value; }
        }

        /// <summary>
        /// The tool instances on the toolbar.
        /// </summary>
        public ToolsCollection Tools
        {
            get { return m_tools; }
        }

        #endregion

        #region Internal

        /// <summary>
        /// The manager owning the toolbar.
        /// </summary>
        internal UltraToolbarsManager Manager
        {
            get { return m_manager; }
        }

        /// <summary>
        /// The ToolStrip that shows the toolbar.
        /// </summary>
        internal ToolStrip Strip
        {
            get { return m_strip; }
        }

        #endregion
    }

    /// <summary>
    /// The manager's toolbars.
    /// </summary>
    public class UltraToolbarsCollection
    {
        #region Fields

        private readonly UltraToolbarsManager m_manager;
        private readonly List<UltraToolbar> m_toolbars = new List<UltraToolbar>();

        #endregion

        /// <summary>
        /// Creates the collection of <paramref name="manager"/>.
        /// </summary>
        internal UltraToolbarsCollection(UltraToolbarsManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Adds a toolbar with <paramref name="key"/>; throws when the key is taken.
        /// </summary>
        public UltraToolbar AddToolbar(string key)
        {
            if (KeyedItems.TryFind(m_toolbars, key) != null)
            {
                throw new ArgumentException("Key already exists: " + key, "key");
            }
            UltraToolbar toolbar = new UltraToolbar(m_manager, key);
            m_toolbars.Add(toolbar);
            m_manager.LayoutToolbars();
            return toolbar;
        }

        /// <summary>
        /// Removes every toolbar.
        /// </summary>
        public void Clear()
        {
            UltraToolbar[] toolbars = m_toolbars.ToArray();
            m_toolbars.Clear();
            m_manager.LayoutToolbars();
            foreach (UltraToolbar toolbar in toolbars)
            {
                toolbar.Tools.Clear();
                toolbar.Strip.Dispose();
            }
        }

        /// <summary>
        /// The toolbars in the order they were added.
        /// </summary>
        internal IList<UltraToolbar> Items
        {
            get { return m_toolbars.AsReadOnly(); }
        }

        /// <summary>
        /// Shows the current settings on every button.
        /// </summary>
        internal void RefreshItems()
        {
            foreach (UltraToolbar toolbar in m_toolbars)
            {
                foreach (ToolStripItem item in toolbar.Strip.Items)
                {
                    item.ImageTransparentColor = m_manager.ImageTransparentColor;
                }
            }
            m_manager.LayoutToolbars();
        }
    }

    #endregion

    #region UltraToolbarsDockArea

    /// <summary>
    /// A strip along one side of the form that holds the toolbars docked there.
    /// </summary>
    public class UltraToolbarsDockArea : Control
    {
        #region Fields

        private DockedPosition m_dockedPosition = DockedPosition.Top;
        private UltraToolbarsManager m_toolbarsManager;

        #endregion

        /// <summary>
        /// Creates an empty dock area, hidden until it holds toolbars; it never takes the focus itself.
        /// </summary>
        public UltraToolbarsDockArea()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            Visible = false;
        }

        #region Properties

        /// <summary>
        /// The side of the form; docks the area there.
        /// </summary>
        public DockedPosition DockedPosition
        {
            get { return m_dockedPosition; }
            set
            {
                m_dockedPosition = value;
                switch (value)
                {
                    case DockedPosition.Left:
                        Dock = DockStyle.Left;
                        break;
                    case DockedPosition.Right:
                        Dock = DockStyle.Right;
                        break;
                    case DockedPosition.Bottom:
                        Dock = DockStyle.Bottom;
                        break;
                    default:
                        Dock = DockStyle.Top;
                        break;
                }
            }
        }

        /// <summary>
        /// The manager whose toolbars the area shows.
        /// </summary>
        public UltraToolbarsManager ToolbarsManager
        {
            get { return m_toolbarsManager; }
            set
            {
                if (m_toolbarsManager != null)
                {
                    m_toolbarsManager.UnregisterDockArea(this);
                }
                m_toolbarsManager = value;
                if (m_toolbarsManager != null)
                {
                    m_toolbarsManager.RegisterDockArea(this);
                }
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// Shows <paramref name="toolbars"/> side by side in rows, ordered by DockedRow and
        /// DockedColumn, and makes the area as tall as its rows; an area without toolbars is hidden.
        /// </summary>
        internal void ArrangeToolbars(IList<UltraToolbar> toolbars)
        {
            // OrderBy is stable: toolbars with the same row and column keep the order they were added in.
            List<UltraToolbar> ordered = toolbars.OrderBy(toolbar => toolbar.DockedRow).ThenBy(toolbar => toolbar.DockedColumn).ToList();

            SuspendLayout();
            foreach (Control control in Controls.Cast<Control>().ToArray())
            {
                if (!ordered.Exists(toolbar => toolbar.Strip == control))
                {
                    Controls.Remove(control);
                }
            }
            int x = 0;
            int y = 0;
            int rowHeight = 0;
            int row = ordered.Count > 0 ? ordered[0].DockedRow : 0;
            foreach (UltraToolbar toolbar in ordered)
            {
                if (toolbar.DockedRow != row)
                {
                    row = toolbar.DockedRow;
                    y += rowHeight;
                    x = 0;
                    rowHeight = 0;
                }
                ToolStrip strip = toolbar.Strip;
                if (strip.Parent != this)
                {
                    Controls.Add(strip);
                }
                Size size = strip.GetPreferredSize(Size.Empty);
                strip.Bounds = new Rectangle(x, y, size.Width, size.Height);
                x += size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
            Height = y + rowHeight;
            Visible = ordered.Count > 0;
            ResumeLayout(true);
        }

        #endregion
    }

    #endregion

    #region Ribbon

    /// <summary>
    /// The ribbon (stored only; the form keeps it hidden).
    /// </summary>
    public class Ribbon
    {
        private readonly SubObjectsCollection<RibbonTab> m_nonInheritedRibbonTabs = new SubObjectsCollection<RibbonTab>(null);

        /// <summary>
        /// The ribbon's tabs.
        /// </summary>
        public SubObjectsCollection<RibbonTab> NonInheritedRibbonTabs
        {
            get { return m_nonInheritedRibbonTabs; }
        }
    }

    /// <summary>
    /// A tab of the ribbon.
    /// </summary>
    public class RibbonTab : KeyedSubObjectBase
    {
        private readonly SubObjectsCollection<RibbonGroup> m_groups = new SubObjectsCollection<RibbonGroup>(null);

        /// <summary>
        /// Creates the tab <paramref name="key"/>.
        /// </summary>
        public RibbonTab(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The groups of the tab.
        /// </summary>
        public SubObjectsCollection<RibbonGroup> Groups
        {
            get { return m_groups; }
        }
    }

    /// <summary>
    /// A group of tools on a ribbon tab.
    /// </summary>
    public class RibbonGroup : KeyedSubObjectBase
    {
        /// <summary>
        /// Creates the group <paramref name="key"/>.
        /// </summary>
        public RibbonGroup(string key)
        {
            Key = key;
        }

        /// <summary>
        /// The group's caption.
        /// </summary>
        public string Caption { get; set; }
    }

    #endregion
}

// Stands in for Infragistics.Win (appearances, UI elements, embeddable editors and the common
// enums shared by the grid, toolbars, tabs and status bar), written from the callers in
// AgilentMassSpectrometryOptimator.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    #region Enums

    /// <summary>
    /// A boolean that can also be left at its default.
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Border style of an element.
    /// </summary>
    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        Dotted,
        Etched
    }

    /// <summary>
    /// Button style of an element.
    /// </summary>
    public enum UIElementButtonStyle
    {
        Default,
        Button3D
    }

    /// <summary>
    /// Style of headers.
    /// </summary>
    public enum HeaderStyle
    {
        Default,
        WindowsXPCommand
    }

    /// <summary>
    /// Horizontal alignment.
    /// </summary>
    public enum HAlign
    {
        Default,
        Center,
        Right
    }

    /// <summary>
    /// Vertical alignment.
    /// </summary>
    public enum VAlign
    {
        Default,
        Middle
    }

    #endregion

    #region Appearance

    /// <summary>
    /// Font settings of an appearance.
    /// </summary>
    public class FontData
    {
        /// <summary>
        /// Size in points; 0 means the control's font size.
        /// </summary>
        public float SizeInPoints { get; set; }

        /// <summary>
        /// Bold setting.
        /// </summary>
        public DefaultableBoolean Bold { get; set; }
    }

    /// <summary>
    /// Base of every appearance: colours, alignment, image and font.
    /// </summary>
    public abstract class AppearanceBase
    {
        #region Fields

        private Color m_backColor = Color.Empty;
        private FontData m_fontData = new FontData();

        #endregion

        /// <summary>
        /// Raised when a painted setting changes.
        /// </summary>
        public event EventHandler PropertyChanged;

        /// <summary>
        /// Background colour; Color.Empty when not set.
        /// </summary>
        public Color BackColor
        {
            get { return m_backColor; }
            set
            {
                m_backColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Second gradient colour (stored only).
        /// </summary>
        public Color BackColor2 { get; set; }

        /// <summary>
        /// Background colour when disabled (stored only).
        /// </summary>
        public Color BackColorDisabled { get; set; }

        /// <summary>
        /// Text colour; Color.Empty when not set.
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Horizontal text alignment.
        /// </summary>
        public HAlign TextHAlign { get; set; }

        /// <summary>
        /// Vertical text alignment.
        /// </summary>
        public VAlign TextVAlign { get; set; }

        /// <summary>
        /// Image shown with the text.
        /// </summary>
        public object Image { get; set; }

        /// <summary>
        /// Font settings.
        /// </summary>
        public FontData FontData
        {
            get { return m_fontData; }
        }

        /// <summary>
        /// True when a background colour is set.
        /// </summary>
        public bool HasBackColor
        {
            get { return !m_backColor.IsEmpty; }
        }

        /// <summary>
        /// Clears the background colour.
        /// </summary>
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An appearance object.
    /// </summary>
    public class Appearance : AppearanceBase
    {
    }

    #endregion

    #region UIElement

    /// <summary>
    /// A rectangle of a control that knows what it shows; used for hit testing.
    /// </summary>
    public class UIElement
    {
        #region Fields

        private readonly List<UIElement> m_childElements = new List<UIElement>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an element inside a parent element.
        /// </summary>
        public UIElement(UIElement parent, Rectangle rect, object context, Control control)
        {
            Parent = parent;
            Rect = rect;
            Context = context;
            Control = control;
            if (null != parent)
            {
                parent.m_childElements.Add(this);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The parent element, null for the control's own element.
        /// </summary>
        public UIElement Parent { get; private set; }

        /// <summary>
        /// The rectangle in client coordinates of the control.
        /// </summary>
        public Rectangle Rect { get; set; }

        /// <summary>
        /// The rectangle without its one-pixel border.
        /// </summary>
        public Rectangle RectInsideBorders
        {
            get
            {
                Rectangle rect = Rect;
                rect.Inflate(-1, -1);
                return rect;
            }
        }

        /// <summary>
        /// The object this element shows (row, cell, column ...).
        /// </summary>
        public object Context { get; private set; }

        /// <summary>
        /// The control that paints the element.
        /// </summary>
        public Control Control { get; private set; }

        /// <summary>
        /// The child elements.
        /// </summary>
        public List<UIElement> ChildElements
        {
            get { return m_childElements; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The deepest element that contains the point, or null when the point is outside.
        /// </summary>
        public UIElement ElementFromPoint(Point point)
        {
            if (!Rect.Contains(point))
            {
                return null;
            }
            for (int i = m_childElements.Count - 1; i >= 0; i--)
            {
                UIElement child = m_childElements[i].ElementFromPoint(point);
                if (null != child)
                {
                    return child;
                }
            }
            return this;
        }

        /// <summary>
        /// The object of the given type that this element or an ancestor shows, or null.
        /// </summary>
        public object GetContext(Type type)
        {
            for (UIElement element = this; null != element; element = element.Parent)
            {
                object context = element.GetContextCore(type);
                if (null != context)
                {
                    return context;
                }
            }
            return null;
        }

        /// <summary>
        /// This element or the nearest ancestor of the given type, or null.
        /// </summary>
        public UIElement GetAncestor(Type type)
        {
            for (UIElement element = this; null != element; element = element.Parent)
            {
                if (type.IsInstanceOfType(element))
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Repaints the element.
        /// </summary>
        public void Invalidate(bool recursive)
        {
            if (null != Control)
            {
                Control.Invalidate(Rect);
            }
        }

        /// <summary>
        /// The context of this element alone when it is of the given type.
        /// </summary>
        protected virtual object GetContextCore(Type type)
        {
            if (null != Context && type.IsInstanceOfType(Context))
            {
                return Context;
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// Lets a caller change the elements a control creates.
    /// </summary>
    public interface IUIElementCreationFilter
    {
        /// <summary>
        /// Called after the child elements of an element were made.
        /// </summary>
        void AfterCreateChildElements(UIElement parent);
    }

    #endregion

    #region Editors

    /// <summary>
    /// The editor that edits a value in place; here a view over the control's text box.
    /// </summary>
    public class EmbeddableEditorBase
    {
        #region Fields

        private readonly TextBoxBase m_textBox;

        #endregion

        /// <summary>
        /// Creates an editor over an in-place text box (null when not editing).
        /// </summary>
        public EmbeddableEditorBase(TextBoxBase textBox)
        {
            m_textBox = textBox;
        }

        /// <summary>
        /// True when the editor is editing text that can be selected.
        /// </summary>
        public bool SupportsSelectableText
        {
            get { return null != m_textBox && m_textBox.Visible; }
        }

        /// <summary>
        /// Start of the selected text.
        /// </summary>
        public int SelectionStart
        {
            get { return null == m_textBox ? 0 : m_textBox.SelectionStart; }
            set
            {
                if (null != m_textBox)
                {
                    m_textBox.SelectionStart = value;
                }
            }
        }

        /// <summary>
        /// Length of the selected text.
        /// </summary>
        public int SelectionLength
        {
            get { return null == m_textBox ? 0 : m_textBox.SelectionLength; }
            set
            {
                if (null != m_textBox)
                {
                    m_textBox.SelectionLength = value;
                }
            }
        }

        /// <summary>
        /// Length of the text.
        /// </summary>
        public int TextLength
        {
            get { return null == m_textBox ? 0 : m_textBox.TextLength; }
        }

        /// <summary>
        /// The selected text; setting it replaces the selection.
        /// </summary>
        public string SelectedText
        {
            get { return null == m_textBox ? string.Empty : m_textBox.SelectedText; }
            set
            {
                if (null != m_textBox)
                {
                    m_textBox.SelectedText = value;
                }
            }
        }
    }

    /// <summary>
    /// An editor with an input mask.
    /// </summary>
    public class EditorWithMask : EmbeddableEditorBase
    {
        /// <summary>
        /// Creates the editor over a text box.
        /// </summary>
        public EditorWithMask(TextBoxBase textBox) : base(textBox)
        {
        }
    }

    /// <summary>
    /// A list of values with display texts that a column can show and pick from.
    /// </summary>
    public interface IValueList
    {
        /// <summary>
        /// The display text of a value, or null when the list has none.
        /// </summary>
        string GetText(object dataValue);
    }

    #endregion
}

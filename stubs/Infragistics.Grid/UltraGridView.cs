// Stands in for the drawing, hit testing, mouse and keyboard handling of
// Infragistics.Win.UltraWinGrid.UltraGrid and its UI elements, written from the callers in
// AgilentMassSpectrometryOptimator.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    #region UI elements

    /// <summary>The element of the whole grid.</summary>
    public class UltraGridUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public UltraGridUIElement(UltraGrid grid, Rectangle rect) : base(null, rect, grid, grid)
        {
        }
    }

    /// <summary>The element of a row line.</summary>
    public class RowUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public RowUIElement(UIElement parent, Rectangle rect, UltraGridRow row) : base(parent, rect, row, parent.Control)
        {
        }

        /// <summary>The row.</summary>
        public UltraGridRow Row
        {
            get { return (UltraGridRow)Context; }
        }
    }

    /// <summary>The element of a cell.</summary>
    public class CellUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public CellUIElement(UIElement parent, Rectangle rect, UltraGridCell cell) : base(parent, rect, cell, null == parent ? null : parent.Control)
        {
        }

        /// <summary>The cell.</summary>
        public UltraGridCell Cell
        {
            get { return (UltraGridCell)Context; }
        }

        /// <summary>The cell, its row or its column.</summary>
        protected override object GetContextCore(Type type)
        {
            if (type == typeof(UltraGridRow))
            {
                return Cell.Row;
            }
            if (type == typeof(UltraGridColumn))
            {
                return Cell.Column;
            }
            return base.GetContextCore(type);
        }
    }

    /// <summary>The check box inside a check-box cell (or a header, through a creation filter).</summary>
    public class CheckIndicatorUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public CheckIndicatorUIElement(UIElement parent, Rectangle rect) : base(parent, rect, null, parent.Control)
        {
        }

        /// <summary>The state the box is drawn with.</summary>
        public CheckState CheckState { get; set; }
    }

    /// <summary>The expand/collapse box of a row.</summary>
    public class ExpansionIndicatorUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public ExpansionIndicatorUIElement(UIElement parent, Rectangle rect) : base(parent, rect, null, parent.Control)
        {
        }
    }

    /// <summary>The button inside an edit-button cell.</summary>
    public class CellButtonUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public CellButtonUIElement(UIElement parent, Rectangle rect) : base(parent, rect, null, parent.Control)
        {
        }
    }

    /// <summary>The element of a column header.</summary>
    public class HeaderUIElement : UIElement
    {
        /// <summary>Creates the element.</summary>
        public HeaderUIElement(UIElement parent, Rectangle rect, ColumnHeader header) : base(parent, rect, header, parent.Control)
        {
        }

        /// <summary>The header.</summary>
        public HeaderBase Header
        {
            get { return (HeaderBase)Context; }
        }

        /// <summary>The header or its column.</summary>
        protected override object GetContextCore(Type type)
        {
            if (type == typeof(UltraGridColumn))
            {
                return ((ColumnHeader)Context).Column;
            }
            return base.GetContextCore(type);
        }
    }

    #endregion

    /// <summary>
    /// The drawing and input half of the grid.
    /// </summary>
    public partial class UltraGrid
    {
        #region Constants

        private const int INDENT = 18;
        private const int SELECTOR_WIDTH = 24;
        private const int BUTTON_WIDTH = 18;

        #endregion

        #region Fields

        private readonly EditTextBox m_textBox = new EditTextBox();
        private readonly ComboBox m_comboBox = new ComboBox();
        private readonly VScrollBar m_vScroll = new VScrollBar();
        private readonly HScrollBar m_hScroll = new HScrollBar();
        private int m_firstLine;
        private int m_scrollX;
        private UltraGridCell m_dragAnchor;
        private UltraGridRow m_scrollTarget;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the grid with its in-place editors and scroll bars.
        /// </summary>
        public UltraGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            m_textBox.BorderStyle = BorderStyle.None;
            m_textBox.Visible = false;
            m_textBox.TextChanged += TextBox_TextChanged;
            m_textBox.KeyDown += Editor_KeyDown;
            m_textBox.KeyPress += Editor_KeyPress;
            m_textBox.KeyUp += Editor_KeyUp;
            m_textBox.MouseDoubleClick += (s, e) =>
            {
                if (null != m_editCell)
                {
                    UltraGridCell cell = m_editCell;
                    DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(cell));
                    DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(cell.Row));
                }
            };
            m_comboBox.Visible = false;
            m_comboBox.SelectionChangeCommitted += ComboBox_SelectionChangeCommitted;
            m_comboBox.TextUpdate += ComboBox_TextUpdate;
            m_comboBox.KeyDown += Editor_KeyDown;
            m_comboBox.KeyPress += Editor_KeyPress;
            m_comboBox.KeyUp += Editor_KeyUp;
            m_vScroll.Dock = DockStyle.Right;
            m_vScroll.Visible = false;
            m_vScroll.Scroll += (s, e) =>
            {
                m_firstLine = m_vScroll.Value;
                ExitEditModeCore(false);
                Invalidate();
            };
            m_hScroll.Dock = DockStyle.Bottom;
            m_hScroll.Visible = false;
            m_hScroll.Scroll += (s, e) =>
            {
                m_scrollX = m_hScroll.Value;
                ExitEditModeCore(false);
                Invalidate();
            };
            Controls.Add(m_textBox);
            Controls.Add(m_comboBox);
            Controls.Add(m_vScroll);
            Controls.Add(m_hScroll);
        }

        #endregion

        #region Lines

        /// <summary>A shown line: a band's column headers or a row.</summary>
        private sealed class Line
        {
            public UltraGridBand Band;
            public UltraGridRow Row;
            public int Level;
        }

        /// <summary>Height of a line in pixels.</summary>
        private int LineHeight
        {
            // Every line gets this one height, worked out from the font. The real UltraGrid sizes
            // rows by their own height and row-sizing settings instead.
            get { return Font.Height + 6; }
        }

        /// <summary>The area the lines are drawn in (without scroll bars).</summary>
        private Rectangle DataArea
        {
            get
            {
                Rectangle rect = ClientRectangle;
                if (m_vScroll.Visible)
                {
                    rect.Width -= m_vScroll.Width;
                }
                if (m_hScroll.Visible)
                {
                    rect.Height -= m_hScroll.Height;
                }
                return rect;
            }
        }

        /// <summary>
        /// The shown lines: per collection of sibling rows a header line, then the rows that are
        /// not hidden, each followed by its child rows when expanded.
        /// </summary>
        private List<Line> BuildLines()
        {
            List<Line> lines = new List<Line>();
            if (DisplayLayout.Bands.Count > 0)
            {
                AddLines(Rows, 0, lines);
                if (lines.Count == 0 && DisplayLayout.Bands[0].ColHeadersVisible)
                {
                    // The band-0 headers show even while there are no rows.
                    lines.Add(new Line { Band = DisplayLayout.Bands[0], Level = 0 });
                }
            }
            return lines;
        }

        /// <summary>Adds the lines of a row collection.</summary>
        private void AddLines(RowsCollection rows, int level, List<Line> lines)
        {
            bool headerAdded = false;
            foreach (UltraGridRow row in rows)
            {
                if (row.Hidden)
                {
                    continue;
                }
                if (!headerAdded && row.Band.ColHeadersVisible)
                {
                    lines.Add(new Line { Band = row.Band, Level = level });
                    headerAdded = true;
                }
                lines.Add(new Line { Band = row.Band, Row = row, Level = level });
                if (row.IsExpanded && DisplayLayout.ViewStyle != ViewStyle.SingleBand)
                {
                    for (int i = 0; i < row.ChildBands.Count; i++)
                    {
                        if (!row.ChildBands[i].Band.Hidden)
                        {
                            AddLines(row.ChildBands[i].Rows, level + 1, lines);
                        }
                    }
                }
            }
        }

        /// <summary>The shown rows in display order.</summary>
        internal List<UltraGridRow> GetShownRows()
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (Line line in BuildLines())
            {
                if (null != line.Row)
                {
                    rows.Add(line.Row);
                }
            }
            return rows;
        }

        /// <summary>Left edge of a band's first column at a level.</summary>
        private int GetRowLeft(int level)
        {
            return level * INDENT + SELECTOR_WIDTH - m_scrollX;
        }

        /// <summary>The shown columns of a band with their left edges and widths.</summary>
        private List<KeyValuePair<UltraGridColumn, Rectangle>> GetColumnSpans(UltraGridBand band, int level, int top)
        {
            List<KeyValuePair<UltraGridColumn, Rectangle>> spans = new List<KeyValuePair<UltraGridColumn, Rectangle>>();
            List<UltraGridColumn> columns = band.Columns.VisibleColumns();
            int x = GetRowLeft(level);
            double scale = 1.0;
            if (DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns && columns.Count > 0)
            {
                int total = 0;
                foreach (UltraGridColumn column in columns)
                {
                    total += column.Width;
                }
                int room = ClientSize.Width - (m_vScroll.Visible ? m_vScroll.Width : 0) - (level * INDENT + SELECTOR_WIDTH) - 1;
                if (total > 0 && room > columns.Count * 10)
                {
                    scale = (double)room / total;
                }
            }
            foreach (UltraGridColumn column in columns)
            {
                int width = Math.Max(10, (int)(column.Width * scale));
                spans.Add(new KeyValuePair<UltraGridColumn, Rectangle>(column, new Rectangle(x, top, width, LineHeight)));
                x += width;
            }
            return spans;
        }

        /// <summary>The rectangle of a cell in client coordinates (empty when not shown).</summary>
        private Rectangle GetCellRectangle(UltraGridCell cell)
        {
            List<Line> lines = BuildLines();
            ApplyPendingScroll(lines);
            Rectangle area = DataArea;
            int y = area.Top;
            for (int i = m_firstLine; i < lines.Count && y < area.Bottom; i++, y += LineHeight)
            {
                if (lines[i].Row == cell.Row)
                {
                    foreach (KeyValuePair<UltraGridColumn, Rectangle> span in GetColumnSpans(lines[i].Band, lines[i].Level, y))
                    {
                        if (span.Key == cell.Column)
                        {
                            return span.Value;
                        }
                    }
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>Number of whole lines that fit.</summary>
        private int VisibleLineCount
        {
            get { return Math.Max(1, DataArea.Height / LineHeight); }
        }

        /// <summary>Shows or hides the scroll bars for the lines.</summary>
        private void UpdateScrollBars(List<Line> lines)
        {
            int widest = 0;
            foreach (UltraGridBand band in DisplayLayout.Bands.List)
            {
                int width = band.Level * INDENT + SELECTOR_WIDTH;
                foreach (UltraGridColumn column in band.Columns.VisibleColumns())
                {
                    width += column.Width;
                }
                widest = Math.Max(widest, width);
            }
            bool needH = DisplayLayout.AutoFitStyle != AutoFitStyle.ResizeAllColumns && widest > ClientSize.Width;
            bool needV = lines.Count * LineHeight > ClientSize.Height - (needH ? m_hScroll.Height : 0);
            if (m_vScroll.Visible != needV)
            {
                m_vScroll.Visible = needV;
            }
            if (m_hScroll.Visible != needH)
            {
                m_hScroll.Visible = needH;
            }
            int visibleCount = VisibleLineCount;
            if (m_firstLine > Math.Max(0, lines.Count - visibleCount))
            {
                m_firstLine = Math.Max(0, lines.Count - visibleCount);
            }
            if (!needV)
            {
                m_firstLine = 0;
            }
            if (needV)
            {
                m_vScroll.Minimum = 0;
                m_vScroll.Maximum = Math.Max(0, lines.Count - 1);
                m_vScroll.LargeChange = visibleCount;
                m_vScroll.SmallChange = 1;
                m_vScroll.Value = Math.Min(m_firstLine, m_vScroll.Maximum);
            }
            if (needH)
            {
                m_hScroll.Minimum = 0;
                m_hScroll.Maximum = widest;
                m_hScroll.LargeChange = Math.Max(1, ClientSize.Width);
                m_scrollX = Math.Min(m_scrollX, Math.Max(0, widest - ClientSize.Width));
                m_hScroll.Value = m_scrollX;
            }
            else
            {
                m_scrollX = 0;
            }
        }

        #endregion

        #region View hooks

        /// <summary>The row at the top of the view; setting it scrolls.</summary>
        internal override UltraGridRow FirstVisibleRow
        {
            get
            {
                List<Line> lines = BuildLines();
                for (int i = m_firstLine; i < lines.Count; i++)
                {
                    if (null != lines[i].Row)
                    {
                        return lines[i].Row;
                    }
                }
                return null;
            }
            set
            {
                if (null == value)
                {
                    return;
                }
                List<Line> lines = BuildLines();
                int index = lines.FindIndex(l => l.Row == value);
                if (index >= 0)
                {
                    m_firstLine = index > 0 && null == lines[index - 1].Row ? index - 1 : index;
                    Invalidate();
                }
            }
        }

        /// <summary>Repaints after a change.</summary>
        internal override void OnLayoutChanged()
        {
            if (0 == m_updateCount)
            {
                Invalidate();
            }
        }

        /// <summary>Scrolls so that a row shows, when the lines are next laid out.</summary>
        internal override void ScrollRowIntoView(UltraGridRow row)
        {
            m_scrollTarget = row;
            Invalidate();
        }

        /// <summary>Scrolls to the row asked for by ScrollRowIntoView, if any.</summary>
        private void ApplyPendingScroll(List<Line> lines)
        {
            UltraGridRow row = m_scrollTarget;
            m_scrollTarget = null;
            if (null == row)
            {
                return;
            }
            int index = lines.FindIndex(l => l.Row == row);
            if (index < 0)
            {
                return;
            }
            if (index < m_firstLine)
            {
                m_firstLine = index;
            }
            else if (index >= m_firstLine + VisibleLineCount)
            {
                m_firstLine = index - VisibleLineCount + 1;
            }
        }

        /// <summary>
        /// The element tree of the shown lines: header elements and row elements with their cells.
        /// </summary>
        internal override UIElement CreateUIElement()
        {
            UltraGridUIElement root = new UltraGridUIElement(this, ClientRectangle);
            List<Line> lines = BuildLines();
            ApplyPendingScroll(lines);
            Rectangle area = DataArea;
            int y = area.Top;
            for (int i = m_firstLine; i < lines.Count && y < area.Bottom; i++, y += LineHeight)
            {
                Line line = lines[i];
                List<KeyValuePair<UltraGridColumn, Rectangle>> spans = GetColumnSpans(line.Band, line.Level, y);
                if (null == line.Row)
                {
                    foreach (KeyValuePair<UltraGridColumn, Rectangle> span in spans)
                    {
                        HeaderUIElement header = new HeaderUIElement(root, span.Value, span.Key.Header);
                        if (null != CreationFilter)
                        {
                            try
                            {
                                // Only AfterCreateChildElements is called, and only for header
                                // elements, and any exception it throws is dropped. The real grid
                                // passes every element it creates through both
                                // BeforeCreateChildElements and AfterCreateChildElements, so a
                                // filter that works on cells, rows or the grid element has no
                                // effect here.
                                CreationFilter.AfterCreateChildElements(header);
                            }
                            catch (Exception)
                            {
                                // A filter that cannot handle this element leaves it as it is.
                            }
                        }
                    }
                    continue;
                }
                int left = line.Level * INDENT - m_scrollX;
                RowUIElement rowElement = new RowUIElement(root, new Rectangle(left, y, area.Right - left, LineHeight), line.Row);
                if (line.Row.Band.ChildBandList.Count > 0 && DisplayLayout.ViewStyle != ViewStyle.SingleBand)
                {
                    new ExpansionIndicatorUIElement(rowElement, GetExpanderRect(line.Level, y));
                }
                foreach (KeyValuePair<UltraGridColumn, Rectangle> span in spans)
                {
                    UltraGridCell cell = line.Row.Cells[span.Key];
                    CellUIElement cellElement = new CellUIElement(rowElement, span.Value, cell);
                    if (IsCheckBoxColumn(span.Key))
                    {
                        CheckIndicatorUIElement check = new CheckIndicatorUIElement(cellElement, GetCheckRect(span.Value));
                        // The box state comes only from whether the cell text reads "True" (any
                        // case), so every other value shows Unchecked. This holds for
                        // TriStateCheckBox columns too, where the real grid would show an
                        // indeterminate box for a null or DBNull value.
                        check.CheckState = string.Equals(cell.Text, bool.TrueString, StringComparison.OrdinalIgnoreCase) ? CheckState.Checked : CheckState.Unchecked;
                    }
                    else if (span.Key.Style == ColumnStyle.EditButton)
                    {
                        new CellButtonUIElement(cellElement, GetButtonRect(span.Value));
                    }
                }
            }
            return root;
        }

        /// <summary>The element of a cell (an element with an empty rectangle when not shown).</summary>
        internal override UIElement GetCellUIElement(UltraGridCell cell)
        {
            foreach (UIElement rowElement in CreateUIElement().ChildElements)
            {
                foreach (UIElement element in rowElement.ChildElements)
                {
                    CellUIElement cellElement = element as CellUIElement;
                    if (null != cellElement && cellElement.Cell == cell)
                    {
                        return cellElement;
                    }
                }
            }
            return new CellUIElement(null, Rectangle.Empty, cell);
        }

        /// <summary>True when the column shows check boxes.</summary>
        private static bool IsCheckBoxColumn(UltraGridColumn column)
        {
            return column.Style == ColumnStyle.CheckBox || column.Style == ColumnStyle.TriStateCheckBox ||
                (column.Style == ColumnStyle.Default && column.DataType == typeof(bool));
        }

        /// <summary>The expander box of a row line.</summary>
        private Rectangle GetExpanderRect(int level, int top)
        {
            return new Rectangle(level * INDENT - m_scrollX + 3, top + (LineHeight - 9) / 2, 9, 9);
        }

        /// <summary>The check box inside a cell.</summary>
        private static Rectangle GetCheckRect(Rectangle cell)
        {
            return new Rectangle(cell.X + (cell.Width - 13) / 2, cell.Y + (cell.Height - 13) / 2, 13, 13);
        }

        /// <summary>The button inside an edit-button cell.</summary>
        private static Rectangle GetButtonRect(Rectangle cell)
        {
            return new Rectangle(cell.Right - BUTTON_WIDTH, cell.Y + 1, BUTTON_WIDTH - 1, cell.Height - 2);
        }

        #endregion

        #region Painting

        /// <summary>
        /// Draws the header and row lines: indent, expander, cells with their colours, check
        /// boxes and buttons, selection and the active cell.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            if (m_updateCount > 0)
            {
                return;
            }
            List<Line> lines = BuildLines();
            ApplyPendingScroll(lines);
            UpdateScrollBars(lines);
            Rectangle area = DataArea;
            g.SetClip(area);
            int y = area.Top;
            for (int i = m_firstLine; i < lines.Count && y < area.Bottom; i++, y += LineHeight)
            {
                Line line = lines[i];
                List<KeyValuePair<UltraGridColumn, Rectangle>> spans = GetColumnSpans(line.Band, line.Level, y);
                if (null == line.Row)
                {
                    PaintHeaders(g, spans);
                }
                else
                {
                    PaintRow(g, line, spans, y, i);
                }
            }
            PaintHeaderCheckBoxes(g);
            using (Pen border = new Pen(SystemColors.ControlDark))
            {
                g.ResetClip();
                g.DrawRectangle(border, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }
        }

        /// <summary>Draws a header line.</summary>
        private void PaintHeaders(Graphics g, List<KeyValuePair<UltraGridColumn, Rectangle>> spans)
        {
            foreach (KeyValuePair<UltraGridColumn, Rectangle> span in spans)
            {
                Rectangle rect = span.Value;
                g.FillRectangle(SystemBrushes.Control, rect);
                ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);
                string caption = span.Key.Header.Caption;
                if (span.Key.Band.SortedColumns.Contains(span.Key))
                {
                    caption += span.Key.SortIndicatorDescending ? " \u25BC" : " \u25B2";
                }
                TextRenderer.DrawText(g, caption, Font, Rectangle.Inflate(rect, -3, 0), SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            }
        }

        /// <summary>Draws the check boxes a creation filter put into the headers.</summary>
        private void PaintHeaderCheckBoxes(Graphics g)
        {
            if (null == CreationFilter)
            {
                return;
            }
            foreach (UIElement element in CreateUIElement().ChildElements)
            {
                if (!(element is HeaderUIElement))
                {
                    continue;
                }
                foreach (UIElement child in element.ChildElements)
                {
                    CheckIndicatorUIElement check = child as CheckIndicatorUIElement;
                    if (null != check)
                    {
                        ButtonState state = check.CheckState == CheckState.Checked ? ButtonState.Checked :
                            (check.CheckState == CheckState.Indeterminate ? ButtonState.Checked | ButtonState.Inactive : ButtonState.Normal);
                        ControlPaint.DrawCheckBox(g, check.Rect, state | ButtonState.Flat);
                    }
                }
            }
        }

        /// <summary>Draws a row line.</summary>
        private void PaintRow(Graphics g, Line line, List<KeyValuePair<UltraGridColumn, Rectangle>> spans, int y, int lineIndex)
        {
            UltraGridRow row = line.Row;
            int selectorLeft = GetRowLeft(line.Level) - SELECTOR_WIDTH;
            Rectangle selector = new Rectangle(selectorLeft, y, SELECTOR_WIDTH, LineHeight);
            g.FillRectangle(SystemBrushes.Control, selector);
            if (row == ActiveRow)
            {
                Point[] arrow =
                {
                    new Point(selector.Right - 9, y + LineHeight / 2 - 4),
                    new Point(selector.Right - 9, y + LineHeight / 2 + 4),
                    new Point(selector.Right - 5, y + LineHeight / 2)
                };
                g.FillPolygon(SystemBrushes.ControlText, arrow);
            }
            if (row.Band.ChildBandList.Count > 0 && DisplayLayout.ViewStyle != ViewStyle.SingleBand && row.HasChild())
            {
                Rectangle expander = GetExpanderRect(line.Level, y);
                g.FillRectangle(SystemBrushes.Window, expander);
                g.DrawRectangle(SystemPens.ControlDark, expander);
                int mid = expander.Y + expander.Height / 2;
                g.DrawLine(SystemPens.ControlText, expander.X + 2, mid, expander.Right - 2, mid);
                if (!row.IsExpanded)
                {
                    int center = expander.X + expander.Width / 2;
                    g.DrawLine(SystemPens.ControlText, center, expander.Y + 2, center, expander.Bottom - 2);
                }
            }

            bool rowSelected = row.Selected;
            int siblingIndex = row.Index;
            foreach (KeyValuePair<UltraGridColumn, Rectangle> span in spans)
            {
                UltraGridColumn column = span.Key;
                UltraGridCell cell = row.Cells[column];
                Rectangle rect = span.Value;
                Color back = ResolveBackColor(cell, siblingIndex);
                bool selected = rowSelected || cell.Selected;
                using (SolidBrush brush = new SolidBrush(selected ? SystemColors.Highlight : back))
                {
                    g.FillRectangle(brush, rect);
                }
                bool mergedAbove = false;
                bool mergedBelow = false;
                // Merged cells are drawn as separate cells that leave out the border lines and the
                // repeated text between matching neighbours. The real grid builds one merged
                // element that spans the rows, so its text is drawn once across the whole span
                // rather than only in the top cell.
                if (column.MergedCellStyle == MergedCellStyle.Always || column.MergedCellStyle == MergedCellStyle.OnlyWhenSorted)
                {
                    UltraGridRow above = GetVisibleSibling(row, -1);
                    UltraGridRow below = GetVisibleSibling(row, 1);
                    mergedAbove = null != above && cell.ShouldMerge(above, row);
                    mergedBelow = null != below && cell.ShouldMerge(row, below);
                }
                using (Pen grid = new Pen(Color.FromArgb(210, 210, 210)))
                {
                    g.DrawLine(grid, rect.X, rect.Y, rect.X, rect.Bottom - 1);
                    g.DrawLine(grid, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                    if (!mergedAbove)
                    {
                        g.DrawLine(grid, rect.X, rect.Y, rect.Right - 1, rect.Y);
                    }
                    if (!mergedBelow)
                    {
                        g.DrawLine(grid, rect.X, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
                    }
                }
                if ((IsEditing(cell) && null == m_checkEditorText) || mergedAbove)
                {
                    continue;
                }
                Color fore = selected ? SystemColors.HighlightText :
                    (cell.EffectiveActivation == Activation.Disabled ? SystemColors.GrayText : SystemColors.WindowText);
                if (IsCheckBoxColumn(column))
                {
                    string text = cell.Text;
                    bool isChecked = string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
                    // As in CreateUIElement, only the text "True" draws a checked box, so
                    // tri-state cells never show the indeterminate look the real grid gives them.
                    ControlPaint.DrawCheckBox(g, GetCheckRect(rect), (isChecked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
                }
                else
                {
                    Rectangle textRect = Rectangle.Inflate(rect, -3, 0);
                    if (column.Style == ColumnStyle.EditButton)
                    {
                        Rectangle button = GetButtonRect(rect);
                        ControlPaint.DrawButton(g, button, ButtonState.Normal);
                        TextRenderer.DrawText(g, "...", Font, button, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                        textRect.Width -= BUTTON_WIDTH;
                    }
                    else if ((column.Style == ColumnStyle.DropDown || column.Style == ColumnStyle.DropDownList) && cell == ActiveCell)
                    {
                        Rectangle button = GetButtonRect(rect);
                        ControlPaint.DrawComboButton(g, button, ButtonState.Normal);
                        textRect.Width -= BUTTON_WIDTH;
                    }
                    HAlign align = cell.Appearance.TextHAlign != HAlign.Default ? cell.Appearance.TextHAlign : column.CellAppearance.TextHAlign;
                    TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix;
                    flags |= align == HAlign.Right ? TextFormatFlags.Right : (align == HAlign.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                    TextRenderer.DrawText(g, cell.Text, Font, textRect, fore, flags);
                }
                if (cell == ActiveCell && Focused)
                {
                    ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rect, -1, -1));
                }
            }
        }

        /// <summary>The next or previous sibling row that is not hidden, or null.</summary>
        private static UltraGridRow GetVisibleSibling(UltraGridRow row, int step)
        {
            RowsCollection rows = row.ParentCollection;
            if (null == rows)
            {
                return null;
            }
            for (int i = rows.IndexOf(row) + step; i >= 0 && i < rows.Count; i += step)
            {
                if (!rows[i].Hidden)
                {
                    return rows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The background of a cell: the cell's colour, else the row's, else the column's, else
        /// the override's alternate or row colour, else the window colour.
        /// </summary>
        private Color ResolveBackColor(UltraGridCell cell, int siblingIndex)
        {
            if (cell.Appearance.HasBackColor)
            {
                return cell.Appearance.BackColor;
            }
            if (cell.Row.Appearance.HasBackColor)
            {
                return cell.Row.Appearance.BackColor;
            }
            if (cell.Column.CellAppearance.HasBackColor)
            {
                return cell.Column.CellAppearance.BackColor;
            }
            UltraGridOverride settings = DisplayLayout.Override;
            if (siblingIndex % 2 == 1 && settings.RowAlternateAppearance.HasBackColor)
            {
                return settings.RowAlternateAppearance.BackColor;
            }
            if (settings.RowAppearance.HasBackColor)
            {
                return settings.RowAppearance.BackColor;
            }
            if (settings.CellAppearance.HasBackColor)
            {
                return settings.CellAppearance.BackColor;
            }
            return SystemColors.Window;
        }

        #endregion

        #region Mouse

        /// <summary>
        /// Handles a click: expander, header sort, check box, edit button, activation, selection
        /// and edit mode; then raises MouseDown.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (CanFocus && !Focused && !m_textBox.Focused && !m_comboBox.Focused)
            {
                Focus();
            }
            if (e.Button == MouseButtons.Left)
            {
                HandleLeftClick(e.Location);
            }
            base.OnMouseDown(e);
        }

        /// <summary>The left-button click work of OnMouseDown.</summary>
        private void HandleLeftClick(Point point)
        {
            UIElement element = CreateUIElement().ElementFromPoint(point);
            if (null == element)
            {
                return;
            }
            HeaderUIElement header = element.GetAncestor(typeof(HeaderUIElement)) as HeaderUIElement;
            if (null != header && element is CheckIndicatorUIElement)
            {
                // A check box a creation filter put in the header belongs to the filter.
                return;
            }
            if (null != header)
            {
                SortByHeader(((ColumnHeader)header.Header).Column);
                return;
            }
            UltraGridRow row = element.GetContext(typeof(UltraGridRow)) as UltraGridRow;
            if (null == row)
            {
                return;
            }
            if (element is ExpansionIndicatorUIElement)
            {
                ExitEditModeCore(false);
                row.Expanded = !row.IsExpanded;
                return;
            }
            UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            m_dragAnchor = null;
            if (null == cell)
            {
                if (SetActiveRow(row))
                {
                    SelectRowByClick(row);
                }
                return;
            }

            CellClickAction action = cell.Column.EffectiveCellClickAction;
            if (action == CellClickAction.RowSelect)
            {
                if (SetActiveRow(row))
                {
                    SelectRowByClick(row);
                }
                return;
            }
            if (cell.EffectiveActivation == Activation.Disabled)
            {
                SetActiveRow(row);
                return;
            }
            bool extend = (ModifierKeys & (Keys.Control | Keys.Shift)) != 0;
            UltraGridCell anchor = ActiveCell;
            if (!SetActiveCell(cell))
            {
                return;
            }
            if (extend)
            {
                SelectCellsByClick(anchor, cell);
                return;
            }
            Selected.Rows.Clear();
            Selected.Cells.Clear();
            m_dragAnchor = cell;
            if (element is CellButtonUIElement)
            {
                ClickCellButton?.Invoke(this, new CellEventArgs(cell));
                return;
            }
            if (IsCheckBoxColumn(cell.Column))
            {
                if (element is CheckIndicatorUIElement)
                {
                    ToggleCheckBox(cell);
                }
                return;
            }
            if (action != CellClickAction.CellSelect && cell.CanEnterEditMode)
            {
                EnterEditMode(cell, null);
            }
        }

        /// <summary>Selects a clicked row (Ctrl adds, Shift extends when selection is extended).</summary>
        private void SelectRowByClick(UltraGridRow row)
        {
            SelectType type = DisplayLayout.Override.SelectTypeRow;
            if (type == SelectType.None)
            {
                return;
            }
            Selected.Cells.Items.Clear();
            bool extended = type == SelectType.Extended || type == SelectType.ExtendedAutoDrag || type == SelectType.Default;
            if (extended && (ModifierKeys & Keys.Control) != 0)
            {
                if (Selected.Rows.Contains(row))
                {
                    Selected.Rows.Remove(row);
                }
                else
                {
                    Selected.Rows.Add(row);
                }
                return;
            }
            if (extended && (ModifierKeys & Keys.Shift) != 0 && Selected.Rows.Count > 0)
            {
                List<UltraGridRow> rows = GetShownRows();
                int from = rows.IndexOf(Selected.Rows[0]);
                int to = rows.IndexOf(row);
                if (from >= 0 && to >= 0)
                {
                    List<UltraGridRow> range = rows.GetRange(Math.Min(from, to), Math.Abs(to - from) + 1).FindAll(r => r.Band == row.Band);
                    Selected.Rows.SetItems(range);
                    return;
                }
            }
            Selected.Rows.SetItems(new UltraGridRow[] { row });
        }

        /// <summary>Selects the block of cells from an anchor cell to a cell of the same band.</summary>
        private void SelectCellsByClick(UltraGridCell anchor, UltraGridCell cell)
        {
            if (DisplayLayout.Override.SelectTypeCell == SelectType.None)
            {
                return;
            }
            Selected.Rows.Items.Clear();
            if ((ModifierKeys & Keys.Control) != 0)
            {
                if (Selected.Cells.Count == 0 && null != anchor && anchor != cell)
                {
                    Selected.Cells.Items.Add(anchor);
                }
                if (Selected.Cells.Contains(cell))
                {
                    Selected.Cells.Remove(cell);
                }
                else
                {
                    Selected.Cells.Add(cell);
                }
                return;
            }
            SelectCellBlock(anchor ?? cell, cell);
        }

        /// <summary>Selects every shown cell between two cells of the same band.</summary>
        private void SelectCellBlock(UltraGridCell from, UltraGridCell to)
        {
            if (from.Band != to.Band)
            {
                from = to;
            }
            List<UltraGridRow> rows = GetShownRows().FindAll(r => r.Band == to.Band);
            List<UltraGridColumn> columns = to.Band.Columns.VisibleColumns();
            int r1 = rows.IndexOf(from.Row), r2 = rows.IndexOf(to.Row);
            int c1 = columns.IndexOf(from.Column), c2 = columns.IndexOf(to.Column);
            if (r1 < 0 || r2 < 0 || c1 < 0 || c2 < 0)
            {
                return;
            }
            List<UltraGridCell> cells = new List<UltraGridCell>();
            for (int r = Math.Min(r1, r2); r <= Math.Max(r1, r2); r++)
            {
                for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++)
                {
                    cells.Add(rows[r].Cells[columns[c]]);
                }
            }
            Selected.Cells.SetItems(cells);
        }

        /// <summary>Dragging over cells selects the block from the cell first pressed.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button != MouseButtons.Left || null == m_dragAnchor || DisplayLayout.Override.SelectTypeCell == SelectType.None)
            {
                return;
            }
            UIElement element = CreateUIElement().ElementFromPoint(e.Location);
            UltraGridCell cell = null == element ? null : element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (null != cell && cell != m_dragAnchor && cell.Band == m_dragAnchor.Band)
            {
                ExitEditModeCore(false);
                SelectCellBlock(m_dragAnchor, cell);
            }
        }

        /// <summary>Ends a drag selection.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_dragAnchor = null;
            base.OnMouseUp(e);
        }

        /// <summary>Raises DoubleClickCell and DoubleClickRow for the element under the mouse.</summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            UIElement element = CreateUIElement().ElementFromPoint(e.Location);
            if (null != element && !(element is ExpansionIndicatorUIElement) && null == element.GetAncestor(typeof(HeaderUIElement)))
            {
                UltraGridCell cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                UltraGridRow row = element.GetContext(typeof(UltraGridRow)) as UltraGridRow;
                if (null != cell)
                {
                    DoubleClickCell?.Invoke(this, new DoubleClickCellEventArgs(cell));
                }
                if (null != row)
                {
                    DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(row));
                }
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>Scrolls three lines per wheel notch.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int lines = BuildLines().Count;
            m_firstLine = Math.Max(0, Math.Min(Math.Max(0, lines - VisibleLineCount), m_firstLine - Math.Sign(e.Delta) * 3));
            ExitEditModeCore(false);
            Invalidate();
        }

        /// <summary>
        /// Sorts a band by a clicked header (Ctrl adds to a multi-column sort) and raises
        /// AfterSortChange.
        /// </summary>
        private void SortByHeader(UltraGridColumn column)
        {
            HeaderClickAction action = DisplayLayout.Override.HeaderClickAction;
            if (action != HeaderClickAction.SortMulti && action != HeaderClickAction.SortSingle)
            {
                return;
            }
            ExitEditModeCore(false);
            SortedColumnsCollection sorted = column.Band.SortedColumns;
            bool descending = sorted.Contains(column) && !column.SortIndicatorDescending;
            if (!(action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0) && !sorted.Contains(column))
            {
                sorted.Clear();
            }
            sorted.Add(column, descending);
            MarkDataChanged();
            AfterSortChange?.Invoke(this, new BandEventArgs(column.Band));
        }

        #endregion

        #region Keyboard

        /// <summary>Arrow, tab and edit keys belong to the grid.</summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Tab:
                case Keys.Enter:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        /// <summary>A printable character typed on the active cell is the grid's, not a menu mnemonic.</summary>
        protected override bool IsInputChar(char charCode)
        {
            return (null != ActiveCell && !char.IsControl(charCode)) || base.IsInputChar(charCode);
        }

        /// <summary>Raises KeyDown, then moves, edits, copies, pastes or deletes.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || e.SuppressKeyPress)
            {
                return;
            }
            e.Handled = HandleGridKey(e.KeyData);
            if (!e.Handled && (e.KeyData & Keys.KeyCode) == Keys.Tab && null != Parent)
            {
                // Past the last cell, Tab leaves the grid as it does any control.
                Parent.SelectNextControl(this, (e.KeyData & Keys.Shift) == 0, true, true, true);
                e.Handled = true;
            }
        }

        /// <summary>Typing a character into an editable active cell starts editing with it.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || null != m_editCell || null == ActiveCell || char.IsControl(e.KeyChar))
            {
                return;
            }
            if (e.KeyChar == ' ' && IsCheckBoxColumn(ActiveCell.Column))
            {
                ToggleCheckBox(ActiveCell);
                e.Handled = true;
                return;
            }
            if (EnterEditMode(ActiveCell, null) && m_textBox.Visible)
            {
                m_textBox.SelectedText = e.KeyChar.ToString();
                e.Handled = true;
            }
        }

        /// <summary>The grid's own key work; true when the key was used.</summary>
        private bool HandleGridKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            bool control = (keyData & Keys.Control) != 0;
            bool shift = (keyData & Keys.Shift) != 0;
            switch (key)
            {
                case Keys.Up:
                    return PerformAction(UltraGridAction.AboveCell);
                case Keys.Down:
                    return PerformAction(UltraGridAction.BelowCell);
                case Keys.Left:
                    return null == m_editCell && PerformAction(UltraGridAction.PrevCell);
                case Keys.Right:
                    return null == m_editCell && PerformAction(UltraGridAction.NextCell);
                case Keys.Tab:
                    return PerformAction(shift ? UltraGridAction.PrevCellByTab : UltraGridAction.NextCellByTab);
                case Keys.F2:
                    return PerformAction(UltraGridAction.EnterEditMode);
                case Keys.Enter:
                    if (null != m_editCell)
                    {
                        return ExitEditModeCore(false);
                    }
                    return false;
                case Keys.Escape:
                    if (null != m_editCell)
                    {
                        return ExitEditModeCore(true);
                    }
                    return false;
                case Keys.Delete:
                    if (null != m_editCell)
                    {
                        return false;
                    }
                    if (Selected.Rows.Count > 0)
                    {
                        return PerformAction(UltraGridAction.DeleteRows);
                    }
                    return PerformAction(UltraGridAction.DeleteCellContents);
                case Keys.C:
                    return control && null == m_editCell && PerformAction(UltraGridAction.Copy);
                case Keys.V:
                    return control && null == m_editCell && PerformAction(UltraGridAction.Paste);
                default:
                    return false;
            }
        }

        /// <summary>Keys in the in-place editor reach the grid's KeyDown first, as in the grid itself.</summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        /// <summary>Characters in the in-place editor reach the grid's KeyPress.</summary>
        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == (char)27)
            {
                e.Handled = true;
            }
        }

        /// <summary>Key releases in the in-place editor reach the grid's KeyUp.</summary>
        private void Editor_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        /// <summary>Leaving the grid ends the edit.</summary>
        protected override void OnLeave(EventArgs e)
        {
            ExitEditModeCore(false);
            base.OnLeave(e);
        }

        #endregion

        #region EditTextBox

        /// <summary>The in-place text box; tab, enter, escape and up/down go to the grid.</summary>
        private sealed class EditTextBox : TextBox
        {
            /// <summary>Keeps navigation keys for the grid.</summary>
            protected override bool IsInputKey(Keys keyData)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Tab:
                    case Keys.Enter:
                    case Keys.Escape:
                    case Keys.Up:
                    case Keys.Down:
                        return true;
                    default:
                        return base.IsInputKey(keyData);
                }
            }
        }

        #endregion
    }
}

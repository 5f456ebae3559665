// Stand-in for the host application's grid control: an owner-drawn grid that shows the rows of its
// view data with a column header, indents tree rows and expands or collapses them, spans category
// rows, selects one row, edits a cell through its editor, validates the value with the property
// adapter's validator, toggles check boxes, shows tooltips and, when asked, a filter row (not the real control library).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.UI.Controls.Grid
{
    public class Grid : System.Windows.Forms.UserControl
    {
        private readonly GridBody m_Body;
        private readonly System.Windows.Forms.Panel m_FilterRow = new System.Windows.Forms.Panel { Dock = DockStyle.Top, Height = 22, Visible = false, Name = "FilterRow" };
        private readonly Dictionary<string, System.Windows.Forms.TextBox> m_Filters = new Dictionary<string, System.Windows.Forms.TextBox>();

        public Grid()
        {
            m_Body = new GridBody { Dock = DockStyle.Fill, Name = "GridBody" };
            m_Body.Laidout += (s, e) => PlaceFilters();
            Controls.Add(m_Body);
            Controls.Add(m_FilterRow);
            RowHeaders = new List<RowHeader> { RowHeader };
            ColumnHeader = new ColumnHeader(m_Body);
        }

        public IGrid Body { get { return m_Body; } }
        public GridLayout GridLayout { get { return m_Body.GridLayout; } }

        /// <summary>The rows shown, in their order.</summary>
        public IList<object> Rows { get { return m_Body.Rows; } }

        /// <summary>Selects a row as a click on it does.</summary>
        public void SelectRow(object row) { m_Body.SelectRow(row); }

        /// <summary>Expands or collapses a row as a click on its mark does.</summary>
        public void ToggleRow(object row) { m_Body.Toggle(row); }
        public RowHeader RowHeader { get; } = new RowHeader();
        public IList<RowHeader> RowHeaders { get; private set; }
        public ColumnHeader ColumnHeader { get; private set; }
        public ScrollMode ScrollMode { get; set; }

        public bool DisplayIndentations
        {
            get { return m_Body.DisplayIndentations; }
            set { m_Body.DisplayIndentations = value; }
        }

        /// <summary>Creates the grid without data; columns and view data are added afterwards.</summary>
        public void Create(object parameters) { }

        public GridColumn AddColumn(string columnIdentifier) { return m_Body.AddColumn(columnIdentifier); }

        /// <summary>Reads the view data again and shows it.</summary>
        public void DoOperation()
        {
            BorderStyle = GridLayout.GridBorder ? BorderStyle.FixedSingle : BorderStyle.None;
            m_Body.Rebuild();
        }

        /// <summary>Used by the grid creator: the columns, the data, the tooltips, whether cells can be edited and filtered.</summary>
        internal void Setup(IList<GridColumn> columns, IViewData data, Func<GridCell, string> toolTip, bool editable, bool filterable)
        {
            m_Body.Setup(columns, data, toolTip, editable);
            foreach (System.Windows.Forms.TextBox filter in m_Filters.Values) filter.Dispose();
            m_Filters.Clear();
            m_FilterRow.Visible = filterable;
            if (!filterable) return;
            foreach (GridColumn column in columns)
            {
                string identifier = column.Identifier;
                var filter = new System.Windows.Forms.TextBox { Name = "Filter" + identifier };
                filter.TextChanged += (s, e) => m_Body.SetFilter(identifier, filter.Text);
                m_Filters[identifier] = filter;
                m_FilterRow.Controls.Add(filter);
            }
        }

        private void PlaceFilters()
        {
            foreach (KeyValuePair<string, System.Windows.Forms.TextBox> filter in m_Filters)
            {
                Rectangle bounds = m_Body.ColumnBounds(filter.Key);
                filter.Value.Visible = bounds.Width > 0;
                filter.Value.SetBounds(bounds.Left, 0, Math.Max(bounds.Width - 1, 0), m_FilterRow.Height);
            }
        }
    }

    /// <summary>The drawing, scrolling and editing part of a grid.</summary>
    internal class GridBody : Control, IGrid
    {
        private const int HeaderHeight = 22;
        private const int RowHeight = 20;
        private const int Indent = 16;

        private readonly List<GridColumn> m_Columns = new List<GridColumn>();
        private readonly List<object> m_Rows = new List<object>();
        private readonly List<int> m_Heights = new List<int>();
        private readonly Dictionary<object, Dictionary<string, GridCell>> m_Cells = new Dictionary<object, Dictionary<string, GridCell>>();
        private readonly Dictionary<string, string> m_Filters = new Dictionary<string, string>();
        private readonly VScrollBar m_VScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private readonly HScrollBar m_HScroll = new HScrollBar { Dock = DockStyle.Bottom, Visible = false };
        private readonly ToolTip m_ToolTip = new ToolTip();
        private readonly Timer m_HoverTimer = new Timer { Interval = 500 };
        private readonly CellPainter m_DefaultPainter = new StringCellPainter();
        private ViewData m_Data;
        private Func<GridCell, string> m_ToolTipText;
        private bool m_Editable = true;
        private string m_HierarchyColumn;
        private bool m_HasHierarchy;
        private int m_MinLevel;
        private GridColumn m_Resizing;
        private GridCell m_ToolTipCell;
        private GridCell m_EditCell;
        private System.Windows.Forms.Panel m_EditContainer;

        public GridBody()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Controls.Add(m_VScroll);
            Controls.Add(m_HScroll);
            m_VScroll.Scroll += (s, e) => Scrolled();
            m_HScroll.Scroll += (s, e) => Scrolled();
            m_HoverTimer.Tick += (s, e) => ShowToolTip();
        }

        public event EventHandler<EditorEventArgs> ButtonClicked;

        /// <summary>Raised after the rows and columns were laid out or scrolled.</summary>
        internal event EventHandler Laidout;

        public SelectionManager SelectionManager { get; } = new SelectionManager();
        public ViewMode GridViewMode { get; set; }
        public bool DisplayIndentations { get; set; }
        public GridLayout GridLayout { get; } = new GridLayout();
        public IList<GridColumn> Columns { get { return m_Columns; } }

        public IViewData GridData
        {
            get { return m_Data; }
            set { m_Data = (ViewData)value; }
        }

        public GridColumn AddColumn(string columnIdentifier)
        {
            var column = new GridColumn(columnIdentifier);
            m_Columns.Add(column);
            return column;
        }

        public void SetDisplayHierarchy(string columnIdentifier) { m_HierarchyColumn = columnIdentifier; }

        internal void Setup(IList<GridColumn> columns, IViewData data, Func<GridCell, string> toolTip, bool editable)
        {
            EndEdit(false);
            m_Columns.Clear();
            m_Columns.AddRange(columns);
            m_Data = (ViewData)data;
            m_ToolTipText = toolTip;
            m_Editable = editable;
            m_Filters.Clear();
            m_HierarchyColumn = null;
            SelectionManager.SetSelection(null);
        }

        internal void SetFilter(string columnIdentifier, string text)
        {
            m_Filters[columnIdentifier] = text;
            Rebuild();
        }

        /// <summary>Reads the rows of the view data (those that pass the filters) and lays them out.</summary>
        internal void Rebuild()
        {
            m_Cells.Clear();
            m_Rows.Clear();
            m_Heights.Clear();
            if (m_Data != null)
            {
                m_MinLevel = int.MaxValue;
                foreach (object row in m_Data.Rows) m_MinLevel = Math.Min(m_MinLevel, m_Data.GetHierarchyLevel(row));
                m_HasHierarchy = false;
                bool passes = true;
                foreach (object row in m_Data.Rows)
                {
                    int level = m_Data.GetHierarchyLevel(row);
                    m_HasHierarchy |= level > m_MinLevel || m_Data.HasChildRow(row);
                    if (level <= m_MinLevel || m_Data.IsCategory(row)) passes = PassesFilters(row);
                    if (passes) m_Rows.Add(row);
                }
            }
            if (SelectionManager.SelectedRow != null && !m_Rows.Contains(SelectionManager.SelectedRow)) SelectionManager.SetSelection(null);
            MeasureRows();
        }

        /// <summary>Gives each row the height its cells need at the current column widths.</summary>
        private void MeasureRows()
        {
            m_Heights.Clear();
            foreach (object row in m_Rows) m_Heights.Add(HeightOf(row));
            UpdateScrollBars();
            Invalidate();
        }

        /// <summary>The bounds of a visible column in the body's coordinates.</summary>
        internal Rectangle ColumnBounds(string columnIdentifier)
        {
            int x = -HorizontalOffset;
            List<GridColumn> visible = VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
            {
                int width = WidthOf(visible, i);
                if (visible[i].Identifier == columnIdentifier) return new Rectangle(x, 0, width, HeaderHeight);
                x += width;
            }
            return Rectangle.Empty;
        }

        private List<GridColumn> VisibleColumns { get { return m_Columns.FindAll(c => c.Visible); } }

        private int ViewWidth { get { return ClientSize.Width - (m_VScroll.Visible ? m_VScroll.Width : 0); } }

        private int ViewHeight { get { return ClientSize.Height - HeaderHeight - (m_HScroll.Visible ? m_HScroll.Height : 0); } }

        private int HorizontalOffset { get { return m_HScroll.Visible ? m_HScroll.Value : 0; } }

        private int VerticalOffset { get { return m_VScroll.Visible ? m_VScroll.Value : 0; } }

        private int WidthOf(List<GridColumn> visible, int index)
        {
            int width = visible[index].Width;
            if (index == visible.Count - 1 && GridLayout.WholeHorizontalRoom)
            {
                int left = 0;
                for (int i = 0; i < index; i++) left += visible[i].Width;
                width = Math.Max(width, ViewWidth - left);
            }
            return width;
        }

        private string HierarchyColumn
        {
            get
            {
                if (m_HierarchyColumn != null) return m_HierarchyColumn;
                GridColumn column = m_Columns.Find(c => c.DisplaysHierarchy && c.Visible) ?? m_Columns.Find(c => c.Visible);
                return column?.Identifier;
            }
        }

        private GridCell CellOf(object row, string columnIdentifier)
        {
            Dictionary<string, GridCell> cells;
            if (!m_Cells.TryGetValue(row, out cells)) m_Cells[row] = cells = new Dictionary<string, GridCell>();
            GridCell cell;
            if (!cells.TryGetValue(columnIdentifier, out cell))
            {
                GridColumn column = m_Columns.Find(c => c.Identifier == columnIdentifier);
                CellDescription description = m_Data.CellDescriptionFactory(m_Data.CreateAttribute(row, columnIdentifier), null, columnIdentifier, row);
                cell = new GridCell(row, columnIdentifier, description, description.CellPainter ?? column?.Painter ?? m_DefaultPainter, description.CellEditor ?? column?.Editor);
                cells[columnIdentifier] = cell;
            }
            return cell;
        }

        private GridCell CategoryCell(object row)
        {
            return CellOf(row, m_Data.CategoryColumn(row) ?? HierarchyColumn ?? string.Empty);
        }

        private bool PassesFilters(object row)
        {
            foreach (KeyValuePair<string, string> filter in m_Filters)
            {
                if (string.IsNullOrEmpty(filter.Value)) continue;
                string text = GridValues.Format((m_Data.IsCategory(row) ? CategoryCell(row) : CellOf(row, filter.Key)).CellData.Content.ReadAttribute());
                if (text.IndexOf(filter.Value, StringComparison.CurrentCultureIgnoreCase) < 0) return false;
            }
            return true;
        }

        private int HeightOf(object row)
        {
            if (m_Data.IsCategory(row) || !GridLayout.MultiLine) return RowHeight + (m_Data.IsCategory(row) ? 2 : 0);
            int height = RowHeight;
            List<GridColumn> visible = VisibleColumns;
            for (int i = 0; i < visible.Count; i++)
            {
                GridCell cell = CellOf(row, visible[i].Identifier);
                height = Math.Max(height, cell.Painter.PreferredHeight(cell, WidthOf(visible, i) - IndentOf(row, visible[i].Identifier), Font));
            }
            return height;
        }

        private int IndentOf(object row, string columnIdentifier)
        {
            if (!m_HasHierarchy || columnIdentifier != HierarchyColumn) return 0;
            return (m_Data.GetHierarchyLevel(row) - m_MinLevel) * Indent + Indent;
        }

        private void UpdateScrollBars()
        {
            int content = 0;
            foreach (int height in m_Heights) content += height;
            int width = 0;
            List<GridColumn> visible = VisibleColumns;
            foreach (GridColumn column in visible) width += column.Width;
            m_HScroll.Visible = false;
            m_VScroll.Visible = content > ViewHeight;
            m_HScroll.Visible = width > ViewWidth;
            m_VScroll.Visible = content > ViewHeight;
            m_VScroll.Maximum = Math.Max(content, 0);
            m_VScroll.LargeChange = Math.Max(ViewHeight, 1);
            m_VScroll.SmallChange = RowHeight;
            m_VScroll.Value = Math.Max(0, Math.Min(m_VScroll.Value, Math.Max(0, content - ViewHeight)));
            m_HScroll.Maximum = Math.Max(width, 0);
            m_HScroll.LargeChange = Math.Max(ViewWidth, 1);
            m_HScroll.SmallChange = 20;
            m_HScroll.Value = Math.Max(0, Math.Min(m_HScroll.Value, Math.Max(0, width - ViewWidth)));
            Laidout?.Invoke(this, EventArgs.Empty);
        }

        private void Scrolled()
        {
            EndEdit(true);
            Invalidate();
            Laidout?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            MeasureRows();
        }

        private Rectangle RowBounds(int index)
        {
            int y = HeaderHeight - VerticalOffset;
            for (int i = 0; i < index; i++) y += m_Heights[i];
            return new Rectangle(0, y, ViewWidth, m_Heights[index]);
        }

        private Rectangle CellBounds(int rowIndex, string columnIdentifier)
        {
            Rectangle row = RowBounds(rowIndex);
            Rectangle column = ColumnBounds(columnIdentifier);
            return new Rectangle(column.Left, row.Top, column.Width, row.Height);
        }

        /// <summary>Draws into a bitmap first, so the grid does not flicker (without Mono's double buffer, which fails when it is finalized).</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var bitmap = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap)) Render(g);
                e.Graphics.DrawImageUnscaled(bitmap, 0, 0);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }

        private void Render(Graphics g)
        {
            g.Clear(BackColor);
            List<GridColumn> visible = VisibleColumns;
            object selected = SelectionManager.SelectedRow;
            for (int r = 0; r < m_Rows.Count; r++)
            {
                Rectangle rowBounds = RowBounds(r);
                if (rowBounds.Bottom < HeaderHeight || rowBounds.Top > ClientSize.Height) continue;
                object row = m_Rows[r];
                if (row == selected)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(204, 228, 247))) g.FillRectangle(brush, rowBounds);
                }
                if (m_Data.IsCategory(row)) PaintCategory(g, row, rowBounds);
                else
                {
                    foreach (GridColumn column in visible)
                    {
                        Rectangle bounds = CellBounds(r, column.Identifier);
                        int indent = IndentOf(row, column.Identifier);
                        if (indent > 0) PaintExpandMark(g, row, new Rectangle(bounds.Left + indent - Indent, bounds.Top, Indent, Math.Min(bounds.Height, RowHeight)));
                        CellOf(row, column.Identifier).Painter.Paint(g, new Rectangle(bounds.Left + indent, bounds.Top, Math.Max(bounds.Width - indent, 0), bounds.Height), CellOf(row, column.Identifier), Font);
                        g.DrawLine(SystemPens.ControlLight, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
                    }
                }
                g.DrawLine(SystemPens.ControlLight, 0, rowBounds.Bottom - 1, rowBounds.Right, rowBounds.Bottom - 1);
            }
            g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, HeaderHeight);
            foreach (GridColumn column in visible)
            {
                Rectangle bounds = ColumnBounds(column.Identifier);
                TextRenderer.DrawText(g, column.Caption, Font, Rectangle.Inflate(bounds, -4, 0), SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
                g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, 2, bounds.Right - 1, HeaderHeight - 3);
            }
            g.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, ClientSize.Width, HeaderHeight - 1);
        }

        private void PaintCategory(Graphics g, object row, Rectangle bounds)
        {
            GridCell cell = CategoryCell(row);
            Color back = cell.Painter.BackColor.IsEmpty ? SystemColors.ControlLight : cell.Painter.BackColor;
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, bounds);
            int indent = (m_Data.GetHierarchyLevel(row) - m_MinLevel) * Indent;
            PaintExpandMark(g, row, new Rectangle(bounds.Left + indent, bounds.Top, Indent, bounds.Height));
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                var text = new Rectangle(bounds.Left + indent + Indent + 2, bounds.Top, bounds.Width - indent - Indent, bounds.Height);
                TextRenderer.DrawText(g, GridValues.Format(cell.CellData.Content.ReadAttribute()), bold, text, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine);
            }
        }

        private void PaintExpandMark(Graphics g, object row, Rectangle bounds)
        {
            if (!m_Data.HasChildRow(row)) return;
            var box = new Rectangle(bounds.Left + (bounds.Width - 9) / 2, bounds.Top + (bounds.Height - 9) / 2, 8, 8);
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4);
            if (!m_Data.IsRowExpanded(row)) g.DrawLine(SystemPens.ControlText, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2);
        }

        private int RowAt(int y)
        {
            for (int r = 0; r < m_Rows.Count; r++)
            {
                Rectangle bounds = RowBounds(r);
                if (y >= bounds.Top && y < bounds.Bottom) return r;
            }
            return -1;
        }

        private GridColumn ColumnAt(int x)
        {
            foreach (GridColumn column in VisibleColumns)
            {
                Rectangle bounds = ColumnBounds(column.Identifier);
                if (x >= bounds.Left && x < bounds.Right) return column;
            }
            return null;
        }

        private GridColumn ColumnEdgeAt(int x)
        {
            foreach (GridColumn column in VisibleColumns)
            {
                if (column.AllowResize && Math.Abs(ColumnBounds(column.Identifier).Right - x) <= 3) return column;
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (m_Data == null) return;
            if (e.Y < HeaderHeight)
            {
                m_Resizing = ColumnEdgeAt(e.X);
                return;
            }
            int r = RowAt(e.Y);
            if (r < 0) return;
            object row = m_Rows[r];
            GridColumn column = ColumnAt(e.X);
            bool onMark = m_Data.IsCategory(row)
                ? e.X < (m_Data.GetHierarchyLevel(row) - m_MinLevel + 1) * Indent
                : column != null && IndentOf(row, column.Identifier) > 0 && e.X >= ColumnBounds(column.Identifier).Left + IndentOf(row, column.Identifier) - Indent && e.X < ColumnBounds(column.Identifier).Left + IndentOf(row, column.Identifier);
            if (onMark && m_Data.HasChildRow(row))
            {
                Toggle(row);
                return;
            }
            bool wasSelected = row == SelectionManager.SelectedRow;
            SelectionManager.SetSelection(row);
            Invalidate();
            if (column == null || m_Data.IsCategory(row) || e.Button != MouseButtons.Left) return;
            GridCell cell = CellOf(row, column.Identifier);
            if (cell.Painter is CheckBoxCellPainter) ToggleCheckBox(cell);
            else if (wasSelected && CanEdit(cell)) BeginEdit(cell);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int r = RowAt(e.Y);
            GridColumn column = ColumnAt(e.X);
            if (r < 0 || column == null || e.Y < HeaderHeight) return;
            if (m_Data.IsCategory(m_Rows[r])) Toggle(m_Rows[r]);
            else if (CanEdit(CellOf(m_Rows[r], column.Identifier))) BeginEdit(CellOf(m_Rows[r], column.Identifier));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_Resizing != null && e.Button == MouseButtons.Left)
            {
                m_Resizing.Width = Math.Max(20, e.X - ColumnBounds(m_Resizing.Identifier).Left);
                MeasureRows();
                return;
            }
            Cursor = e.Y < HeaderHeight && ColumnEdgeAt(e.X) != null ? Cursors.VSplit : Cursors.Default;
            int r = e.Y < HeaderHeight ? -1 : RowAt(e.Y);
            GridColumn column = ColumnAt(e.X);
            GridCell cell = r < 0 || column == null || m_Data.IsCategory(m_Rows[r]) ? null : CellOf(m_Rows[r], column.Identifier);
            if (cell == m_ToolTipCell) return;
            m_ToolTipCell = cell;
            m_ToolTip.Hide(this);
            m_HoverTimer.Stop();
            if (cell != null && m_ToolTipText != null) m_HoverTimer.Start();
        }

        /// <summary>Shows the tooltip of the cell under the mouse once it rested there.</summary>
        private void ShowToolTip()
        {
            m_HoverTimer.Stop();
            if (m_ToolTipCell == null || IsDisposed) return;
            string text = m_ToolTipText(m_ToolTipCell);
            Point mouse = PointToClient(MousePosition);
            if (!string.IsNullOrEmpty(text)) m_ToolTip.Show(text, this, mouse.X, mouse.Y + 20, 5000);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            m_HoverTimer.Stop();
            m_ToolTipCell = null;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_Resizing = null;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!m_VScroll.Visible) return;
            m_VScroll.Value = Math.Max(0, Math.Min(m_VScroll.Maximum - m_VScroll.LargeChange + 1, m_VScroll.Value - e.Delta / 120 * RowHeight * 3));
            Scrolled();
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Enter:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int index = m_Rows.IndexOf(SelectionManager.SelectedRow);
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                    index = Math.Max(0, Math.Min(m_Rows.Count - 1, index + (e.KeyCode == Keys.Down ? 1 : -1)));
                    if (index < m_Rows.Count) SelectionManager.SetSelection(m_Rows[index]);
                    Invalidate();
                    break;
                case Keys.Left:
                case Keys.Right:
                    if (index >= 0 && m_Data.HasChildRow(m_Rows[index]) && m_Data.IsRowExpanded(m_Rows[index]) == (e.KeyCode == Keys.Left)) Toggle(m_Rows[index]);
                    break;
                case Keys.F2:
                case Keys.Enter:
                    GridColumn editable = index < 0 ? null : m_Columns.Find(c => c.Visible && CanEdit(CellOf(m_Rows[index], c.Identifier)));
                    if (editable != null) BeginEdit(CellOf(m_Rows[index], editable.Identifier));
                    break;
                case Keys.Space:
                    GridColumn check = index < 0 ? null : m_Columns.Find(c => c.Visible && CellOf(m_Rows[index], c.Identifier).Painter is CheckBoxCellPainter);
                    if (check != null) ToggleCheckBox(CellOf(m_Rows[index], check.Identifier));
                    break;
            }
        }

        internal IList<object> Rows { get { return m_Rows.AsReadOnly(); } }

        internal void SelectRow(object row)
        {
            SelectionManager.SetSelection(row);
            Invalidate();
        }

        internal void Toggle(object row)
        {
            EndEdit(true);
            if (m_Data.IsRowExpanded(row)) m_Data.CollapseRow(row);
            else m_Data.ExpandRow(row);
            Rebuild();
        }

        private bool CanEdit(GridCell cell)
        {
            ObjectAttribute attribute = cell.Editor?.ObjectAttribute ?? cell.CellData.Content;
            return m_Editable && cell.Editor != null && cell.Painter.Editable != Editable.CanReadInfoProperty && cell.CellData.CellRestriction == CellRestrictions.None && !attribute.IsReadOnly;
        }

        private void ToggleCheckBox(GridCell cell)
        {
            ObjectAttribute attribute = cell.CellData.Content;
            if (!m_Editable || cell.Painter.Editable == Editable.CanReadInfoProperty || cell.CellData.CellRestriction != CellRestrictions.None || attribute.IsReadOnly) return;
            ButtonClicked?.Invoke(this, new EditorEventArgs(cell.RowIdentifier, cell.ColumnIdentifier));
            string error;
            if (!Apply(cell, attribute, !GridValues.IsTrue(attribute.ReadAttribute()), out error)) ShowError(cell, error);
            Rebuild();
        }

        /// <summary>Checks a value with the adapter's validator and writes it when it is valid.</summary>
        private static bool Apply(GridCell cell, ObjectAttribute attribute, object value, out string error)
        {
            error = null;
            IPropertyAdapter adapter = attribute.PropertyAdapter;
            var validator = adapter?.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
            var errorInfo = new CellErrorInfo();
            if (validator != null && !validator.ValidateValue(value, new PETypeDescriptorContext(cell.RowIdentifier, adapter), CultureInfo.CurrentCulture, errorInfo))
            {
                error = string.IsNullOrEmpty(errorInfo.ErrorDescription) ? errorInfo.ErrorState.ToString() : errorInfo.ErrorDescription;
                return false;
            }
            attribute.WriteAttribute(value);
            return true;
        }

        private void BeginEdit(GridCell cell)
        {
            EndEdit(true);
            int r = m_Rows.IndexOf(cell.RowIdentifier);
            if (r < 0) return;
            Rectangle bounds = CellBounds(r, cell.ColumnIdentifier);
            int indent = IndentOf(cell.RowIdentifier, cell.ColumnIdentifier);
            m_EditContainer = new System.Windows.Forms.Panel { Bounds = new Rectangle(bounds.Left + indent, bounds.Top, Math.Max(bounds.Width - indent, 20), Math.Max(bounds.Height, RowHeight + 2)), BorderStyle = BorderStyle.FixedSingle, Name = "CellEditor" };
            m_EditCell = cell;
            Control control = cell.Editor.Start(cell, m_EditContainer, apply => BeginInvoke((Action)(() => Finish(apply))));
            m_EditContainer.Controls.Add(control);
            Controls.Add(m_EditContainer);
            m_EditContainer.BringToFront();
            control.Focus();
            control.Leave += (s, e) => BeginInvoke((Action)(() =>
            {
                if (m_EditCell == cell && !m_EditContainer.ContainsFocus && !IsAutoCompletionFocused()) Finish(true);
            }));
        }

        private bool IsAutoCompletionFocused()
        {
            foreach (Control child in Controls)
            {
                if (child is ListBox && child.Focused) return true;
            }
            return false;
        }

        /// <summary>Ends editing; a value that cannot be applied keeps the editor open after Enter, and is dropped when the editor lost the focus.</summary>
        private void Finish(bool apply)
        {
            if (m_EditCell == null) return;
            if (!EndEdit(apply) && !m_EditContainer.ContainsFocus) EndEdit(false);
        }

        /// <summary>Applies (or drops) the edited value and removes the editor; false when the value is not valid.</summary>
        private bool EndEdit(bool apply)
        {
            if (m_EditCell == null) return true;
            GridCell cell = m_EditCell;
            if (apply)
            {
                string error = null;
                object value = null;
                try
                {
                    value = cell.Editor.GetValue();
                }
                catch (Exception exception)
                {
                    var conversion = exception as TypeConversionException;
                    error = conversion?.ExceptionMessage?.ToString() ?? exception.InnerException?.Message ?? exception.Message;
                }
                ObjectAttribute attribute = cell.Editor.ObjectAttribute;
                if (error == null && !Equals(value, attribute.ReadAttribute())) Apply(cell, attribute, value, out error);
                if (error != null)
                {
                    ShowError(cell, error);
                    m_EditContainer.BackColor = Color.MistyRose;
                    return false;
                }
            }
            m_EditCell = null;
            m_EditContainer.Dispose();
            m_EditContainer = null;
            if (!IsDisposed) Focus();
            Rebuild();
            return true;
        }

        private void ShowError(GridCell cell, string error)
        {
            int r = m_Rows.IndexOf(cell.RowIdentifier);
            Rectangle bounds = r < 0 ? Rectangle.Empty : CellBounds(r, cell.ColumnIdentifier);
            m_ToolTip.Show(error, this, bounds.Left, bounds.Bottom + 2, 5000);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_HoverTimer.Dispose();
                m_ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private sealed class CellErrorInfo : IErrorInfo
        {
            public ErrorState ErrorState { get; set; }
            public string ErrorDescription { get; set; }
        }
    }
}

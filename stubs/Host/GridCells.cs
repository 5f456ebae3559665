// Stand-in for the host application's grid cell painters and editors: text, image, check box,
// combo box and date cells, the text editor with auto-completion, and the conversion of typed text
// through the property adapter's type converter (not the real control library).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.UI.Controls.Grid
{
    /// <summary>
    /// Paints a cell: the background, then the left side area (an image, when ShowLeftArea), then
    /// the center area (the value as text, or the prompt of an empty editable value).
    /// </summary>
    public class CellPainter
    {
        private Graphics m_Graphics;
        private Rectangle m_Area;
        private Font m_Font;

        public Enabled MultiLine { get; set; }
        public Editable Editable { get; set; }
        public Color BackColor { get; set; }
        public bool ShowPromptText { get; set; } = true;
        public bool ShowLeftArea { get; set; }
        public Image LeftSideImage { get; set; }
        public bool ShowCenterArea { get; set; } = true;
        public Alignment IconAlignment { get; set; }
        public GridCell AssociatedCell { get; private set; }

        protected Graphics Graphics { get { return m_Graphics; } }
        protected Rectangle Area { get { return m_Area; } }

        internal void Paint(Graphics graphics, Rectangle bounds, GridCell cell, Font font)
        {
            AssociatedCell = cell;
            m_Graphics = graphics;
            m_Font = font;
            m_Area = Rectangle.Inflate(bounds, -3, -1);
            if (!BackColor.IsEmpty)
            {
                using (var brush = new SolidBrush(BackColor)) graphics.FillRectangle(brush, bounds);
            }
            DrawLeftSideArea();
            DrawCenterArea();
        }

        /// <summary>The height the cell needs at this width; 0 for one line.</summary>
        internal int PreferredHeight(GridCell cell, int width, Font font)
        {
            if (MultiLine != Enabled.True) return 0;
            string text = GridValues.Format(cell.CellData.Content.ReadAttribute());
            return text.Length == 0 ? 0 : TextRenderer.MeasureText(text, font, new Size(Math.Max(width - 6, 10), 0), TextFormatFlags.WordBreak).Height + 4;
        }

        protected virtual void DrawLeftSideArea()
        {
            if (!ShowLeftArea || LeftSideImage == null) return;
            m_Graphics.DrawImage(LeftSideImage, new Rectangle(m_Area.Left, m_Area.Top + (m_Area.Height - 16) / 2, 16, 16));
            m_Area = new Rectangle(m_Area.Left + 20, m_Area.Top, Math.Max(0, m_Area.Width - 20), m_Area.Height);
        }

        protected virtual void DrawCenterArea()
        {
            if (!ShowCenterArea) return;
            string text = GridValues.Format(AssociatedCell.CellData.Content.ReadAttribute());
            Color color = Editable == Editable.CanReadInfoProperty ? Color.DimGray : SystemColors.ControlText;
            if (text.Length == 0)
            {
                text = PromptText();
                color = SystemColors.GrayText;
            }
            TextFormatFlags flags = MultiLine == Enabled.True
                ? TextFormatFlags.WordBreak | TextFormatFlags.Top
                : TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis;
            TextRenderer.DrawText(m_Graphics, text, m_Font, m_Area, color, flags | TextFormatFlags.Left);
        }

        private string PromptText()
        {
            IPropertyAdapter adapter = AssociatedCell.CellData.Content.PropertyAdapter;
            if (!ShowPromptText || adapter == null || adapter.ReadOnly) return string.Empty;
            var prompt = adapter.GetService(typeof(IPromptTextServiceProvider)) as IPromptTextServiceProvider;
            var context = new PETypeDescriptorContext(AssociatedCell.RowIdentifier, adapter);
            return prompt != null && prompt.IsPromptText(context) ? Convert.ToString(prompt.GetPromptText(context, CultureInfo.CurrentUICulture)) : string.Empty;
        }

        /// <summary>Draws an image of the cell in the center area, at IconAlignment.</summary>
        protected void DrawImage(Image image)
        {
            if (image == null) return;
            int x = IconAlignment == Alignment.Middle ? m_Area.Left + (m_Area.Width - 16) / 2 : IconAlignment == Alignment.Right ? m_Area.Right - 16 : m_Area.Left;
            m_Graphics.DrawImage(image, new Rectangle(x, m_Area.Top + (m_Area.Height - 16) / 2, 16, 16));
        }
    }

    public class StringCellPainter : CellPainter { }

    public class DateEntryCellPainter : CellPainter { }

    /// <summary>Paints the cell's value as an image.</summary>
    public class ImageCellPainter : CellPainter
    {
        protected override void DrawCenterArea()
        {
            if (ShowCenterArea) DrawImage(AssociatedCell.CellData.Content.ReadAttribute() as Image);
        }
    }

    /// <summary>Paints the cell's value as a check box; a click on it changes the value.</summary>
    public class CheckBoxCellPainter : CellPainter
    {
        protected override void DrawCenterArea()
        {
            bool editable = Editable != Editable.CanReadInfoProperty && AssociatedCell.CellData.CellRestriction == CellRestrictions.None;
            ButtonState state = (GridValues.IsTrue(AssociatedCell.CellData.Content.ReadAttribute()) ? ButtonState.Checked : ButtonState.Normal) | (editable ? 0 : ButtonState.Inactive);
            ControlPaint.DrawCheckBox(Graphics, Area.Left + 1, Area.Top + (Area.Height - 13) / 2, 13, 13, state);
        }
    }

    /// <summary>Paints the value with a drop-down mark.</summary>
    public class ComboBoxCellPainter : CellPainter
    {
        protected override void DrawCenterArea()
        {
            base.DrawCenterArea();
            int x = Area.Right - 9;
            int y = Area.Top + Area.Height / 2 - 2;
            Graphics.FillPolygon(SystemBrushes.ControlDark, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }

    /// <summary>
    /// Edits a cell in a control the grid places over it; Enter (or leaving the control) applies
    /// the value, Escape cancels.
    /// </summary>
    public abstract class CellEditor
    {
        private Action<bool> m_Finish;

        /// <summary>The attribute the editor writes; the cell's content unless set.</summary>
        public ObjectAttribute ObjectAttribute { get; set; }
        public GridCell AssociatedCell { get; private set; }
        /// <summary>The panel over the cell that holds the editor control.</summary>
        public Control ContainerControl { get; private set; }
        internal Control EditorControl { get; private set; }

        protected abstract Control CreateEditorControl();

        /// <summary>The value the user entered, converted for the attribute.</summary>
        internal abstract object GetValue();

        internal Control Start(GridCell cell, Control container, Action<bool> finish)
        {
            AssociatedCell = cell;
            ContainerControl = container;
            m_Finish = finish;
            if (ObjectAttribute == null) ObjectAttribute = cell.CellData.Content;
            EditorControl = CreateEditorControl();
            EditorControl.Dock = DockStyle.Fill;
            EditorControl.KeyDown += Common_KeyPress;
            return EditorControl;
        }

        protected void Finish(bool apply) { m_Finish?.Invoke(apply); }

        protected ITypeDescriptorContext Context
        {
            get { return new PETypeDescriptorContext(AssociatedCell.RowIdentifier, ObjectAttribute.PropertyAdapter); }
        }

        protected virtual void Common_KeyPress(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !e.Alt)
            {
                e.Handled = e.SuppressKeyPress = true;
                Finish(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = e.SuppressKeyPress = true;
                Finish(false);
            }
        }
    }

    /// <summary>A text box; the adapter's auto-completion provider, when it has one, proposes values in a list below.</summary>
    public class StringCellEditor : CellEditor
    {
        private ListBox m_Proposals;
        private IAutoCompletionSolutionProvider m_Provider;
        private string m_Column;

        protected override Control CreateEditorControl()
        {
            var textBox = new EditorTextBox { Text = GridValues.Format(ObjectAttribute.ReadAttribute()), BorderStyle = BorderStyle.None };
            m_Provider = ObjectAttribute.PropertyAdapter?.GetService(typeof(IAutoCompletionSolutionProvider)) as IAutoCompletionSolutionProvider;
            if (m_Provider != null) StartAutoCompletion(textBox);
            return textBox;
        }

        internal override object GetValue()
        {
            return GridValues.FromText(EditorControl.Text, ObjectAttribute, Context);
        }

        protected override void Common_KeyPress(object sender, KeyEventArgs e)
        {
            if (m_Proposals != null && m_Proposals.Visible && m_Proposals.Items.Count > 0)
            {
                if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
                {
                    int index = m_Proposals.SelectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                    m_Proposals.SelectedIndex = Math.Max(0, Math.Min(m_Proposals.Items.Count - 1, index));
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == Keys.Enter && m_Proposals.SelectedIndex >= 0)
                {
                    Choose();
                    e.Handled = e.SuppressKeyPress = true;
                    return;
                }
            }
            base.Common_KeyPress(sender, e);
        }

        private void StartAutoCompletion(System.Windows.Forms.TextBox textBox)
        {
            var displayInfo = (m_Provider as IServiceProvider)?.GetService(typeof(IAutoCompletionDisplayInfo)) as IAutoCompletionDisplayInfo;
            m_Column = displayInfo?.GetVirtualDisplayColumnNames().Count > 0 ? displayInfo.GetVirtualDisplayColumnNames()[0] : null;
            int width = m_Column == null ? 0 : displayInfo.GetColumn(m_Column)?.ColumnWidth ?? 0;
            m_Proposals = new ListBox { Visible = false, Name = "AutoCompletion", IntegralHeight = false, Width = Math.Max(width, ContainerControl.Width) };
            var tip = new ToolTip();
            m_Proposals.Click += (s, e) => Choose();
            m_Proposals.SelectedIndexChanged += (s, e) => tip.SetToolTip(m_Proposals, ToolTipOf(m_Proposals.SelectedItem as Proposal));
            m_Provider.SolutionsAvailable += OnSolutionsAvailable;
            textBox.TextChanged += (s, e) => { if (textBox.Focused) m_Provider.SetFilter(new AutoCompletionFilterInfo(AutoCompletionFilterReason.TextChanged, textBox.Text)); };
            textBox.Disposed += (s, e) =>
            {
                m_Provider.SolutionsAvailable -= OnSolutionsAvailable;
                m_Provider.FreeResources();
                m_Proposals.Dispose();
                tip.Dispose();
            };
            textBox.HandleCreated += (s, e) =>
            {
                Control canvas = ContainerControl.Parent;
                m_Proposals.Location = new Point(ContainerControl.Left, ContainerControl.Bottom);
                canvas.Controls.Add(m_Proposals);
                m_Proposals.BringToFront();
                m_Provider.SetFilter(new AutoCompletionFilterInfo(AutoCompletionFilterReason.DropDown, textBox.Text));
            };
        }

        private void OnSolutionsAvailable(object sender, EventArgs e)
        {
            m_Proposals.Items.Clear();
            for (int i = 0; i < m_Provider.Count; i++)
            {
                IAutoCompleteSolution solution = m_Provider[i];
                IPropertyAdapter display = m_Column == null ? null : solution.DisplayData?[m_Column];
                m_Proposals.Items.Add(new Proposal { Solution = solution, Display = display });
            }
            m_Proposals.Height = Math.Min(m_Proposals.Items.Count, 8) * m_Proposals.ItemHeight + 4;
            m_Proposals.Visible = m_Proposals.Items.Count > 0;
        }

        private void Choose()
        {
            var proposal = m_Proposals.SelectedItem as Proposal;
            if (proposal == null) return;
            EditorControl.Text = Convert.ToString(proposal.Solution.Solution, CultureInfo.CurrentCulture);
            m_Proposals.Visible = false;
            EditorControl.Focus();
        }

        private static string ToolTipOf(Proposal proposal)
        {
            var tip = proposal?.Display as IToolTipServiceProvider;
            return tip?.MultiLanguageToolTipText?.ToString() ?? string.Empty;
        }

        private sealed class Proposal
        {
            public IAutoCompleteSolution Solution;
            public IPropertyAdapter Display;

            public override string ToString()
            {
                return Convert.ToString(Display != null ? Display.PropertyValue : Solution.Solution, CultureInfo.CurrentCulture);
            }
        }
    }

    /// <summary>A drop-down list of the standard values of the adapter's type converter.</summary>
    public class ComboBoxCellEditor : CellEditor
    {
        protected override Control CreateEditorControl()
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "CellComboBox" };
            TypeConverter converter = ObjectAttribute.PropertyAdapter?.TypeConverter;
            ITypeDescriptorContext context = Context;
            if (converter != null && converter.GetStandardValuesSupported(context))
            {
                ICollection values = converter.GetStandardValues(context);
                if (values != null) foreach (object value in values) comboBox.Items.Add(value);
            }
            object current = ObjectAttribute.ReadAttribute();
            foreach (object item in comboBox.Items)
            {
                if (Equals(item, current) || GridValues.Format(item) == GridValues.Format(current)) comboBox.SelectedItem = item;
            }
            comboBox.SelectionChangeCommitted += (s, e) => Finish(true);
            comboBox.HandleCreated += (s, e) => comboBox.BeginInvoke((Action)(() => { if (!comboBox.IsDisposed) comboBox.DroppedDown = true; }));
            return comboBox;
        }

        internal override object GetValue()
        {
            object selected = ((ComboBox)EditorControl).SelectedItem;
            TypeConverter converter = ObjectAttribute.PropertyAdapter?.TypeConverter;
            return selected is string && converter != null && converter.CanConvertFrom(Context, typeof(string))
                ? converter.ConvertFrom(Context, CultureInfo.CurrentCulture, selected)
                : selected;
        }
    }

    /// <summary>A date and time entry; with EnableNoDateButton its check box clears the date (MinDateTime).</summary>
    public class DateEntryCellEditor : CellEditor
    {
        public DateEntryControlFormatPattern FormatString { get; set; }
        public bool EnableNoDateButton { get; set; }

        protected override Control CreateEditorControl()
        {
            object value = ObjectAttribute.ReadAttribute();
            bool hasDate = value is DateTime && (DateTime)value != DateEntryControl.MinDateTime;
            return new DateEntryControl
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = "dddd, MMMM dd, yyyy HH:mm",
                ShowCheckBox = EnableNoDateButton,
                Value = hasDate ? (DateTime)value : DateTime.Today,
                Checked = hasDate
            };
        }

        internal override object GetValue()
        {
            var entry = (DateEntryControl)EditorControl;
            return !EnableNoDateButton || entry.Checked ? entry.Value : DateEntryControl.MinDateTime;
        }
    }

    /// <summary>The editor's text box: Enter, Alt+Enter and Escape reach the editor's key handler.</summary>
    internal class EditorTextBox : System.Windows.Forms.TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Enter || key == Keys.Escape || key == Keys.Up || key == Keys.Down || base.IsInputKey(keyData);
        }
    }

    /// <summary>How the grid shows values as text and reads typed text back.</summary>
    internal static class GridValues
    {
        public static string Format(object value)
        {
            if (value == null || value is Image) return string.Empty;
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date == DateEntryControl.MinDateTime ? string.Empty : date.ToString("D", CultureInfo.CurrentCulture) + " " + date.ToString("t", CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static bool IsTrue(object value)
        {
            bool result;
            return value is bool ? (bool)value : value != null && bool.TryParse(value.ToString(), out result) && result;
        }

        /// <summary>Typed text as a value: through the adapter's type converter, else the converter of its value type.</summary>
        public static object FromText(string text, ObjectAttribute attribute, ITypeDescriptorContext context)
        {
            TypeConverter converter = attribute.PropertyAdapter?.TypeConverter;
            if (converter != null && converter.CanConvertFrom(context, typeof(string)))
            {
                return converter.ConvertFrom(context, CultureInfo.CurrentCulture, text);
            }
            Type type = attribute.ValueType ?? typeof(string);
            Type underlying = Nullable.GetUnderlyingType(type);
            if (type == typeof(string) || type == typeof(object)) return text;
            if (text.Trim().Length == 0 && (underlying != null || !type.IsValueType)) return null;
            return TypeDescriptor.GetConverter(underlying ?? type).ConvertFromString(context, CultureInfo.CurrentCulture, text);
        }
    }
}

// Stand-in for more of the host application's UI controls: tabs, panels, the search dialog's
// splitter, text boxes with a drop-down dialog and a prompt, the facade binding a text box to a
// property adapter, the error provider with its roll-out tips, and the theme fonts (not the real control library).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.UI.Controls
{
    public class Form : System.Windows.Forms.Form { }

    public class ThemeFonts
    {
        private Font m_Headline;

        public Font Default { get { return System.Windows.Forms.Control.DefaultFont; } }

        /// <summary>The headline font of a property view.</summary>
        public Font PVHeadline { get { return m_Headline ?? (m_Headline = new Font(Default.FontFamily, 11f, FontStyle.Bold)); } }
    }

    public class Theme
    {
        public static readonly Theme Current = new Theme();

        public ThemeFonts Font { get; } = new ThemeFonts();
    }

    public partial class UserControl
    {
        public Theme Theme { get { return Theme.Current; } }
    }

    public partial class Button
    {
        /// <summary>At least 22 pixels high: a lower button has no room for its text under Mono.</summary>
        public Button() { MinimumSize = new Size(0, 22); }
    }

    public class Panel : System.Windows.Forms.Panel { }

    public class ComboBox : System.Windows.Forms.ComboBox { }

    public class GroupBox : System.Windows.Forms.GroupBox
    {
        /// <summary>Width of the frame line; 0 draws no frame.</summary>
        public int LineWeight { get; set; } = 1;

        protected override void OnPaint(PaintEventArgs e)
        {
            if (LineWeight > 0) base.OnPaint(e);
        }
    }

    public enum TabPosition { Top, Bottom }

    public enum TabIcon { None }

    public class TabControl : System.Windows.Forms.TabControl
    {
        public TabPosition TabPositionAlignment
        {
            get { return Alignment == TabAlignment.Bottom ? TabPosition.Bottom : TabPosition.Top; }
            set { Alignment = value == TabPosition.Bottom ? TabAlignment.Bottom : TabAlignment.Top; }
        }
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
        public TabIcon Icon { get; set; }
        public Image IconImage { get; set; }
        public int TabWidth { get; set; }
    }

    /// <summary>
    /// A bar above a pane docked at the same side (the next control of the parent): it shows
    /// MaximumPositionLabel, and a click collapses the pane or opens it again to MaximumPosition pixels.
    /// </summary>
    public class SpeedySplitter : System.Windows.Forms.Control
    {
        public SpeedySplitter()
        {
            Height = 20;
            Cursor = Cursors.Hand;
        }

        public int MaximumPosition { get; set; }
        public int MinimumPosition { get; set; }
        public int NormalPosition { get; set; }

        public string MaximumPositionLabel
        {
            get { return Text; }
            set { Text = value; }
        }

        private System.Windows.Forms.Control Pane
        {
            get
            {
                if (Parent == null) return null;
                int index = Parent.Controls.GetChildIndex(this) + 1;
                return index < Parent.Controls.Count && Parent.Controls[index].Dock == Dock ? Parent.Controls[index] : null;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null) Parent.ControlAdded += (s, a) => { if (a.Control == Pane && MaximumPosition > 0) a.Control.Height = MaximumPosition; };
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            System.Windows.Forms.Control pane = Pane;
            if (pane == null) return;
            pane.Visible = !pane.Visible;
            if (pane.Visible && MaximumPosition > 0) pane.Height = MaximumPosition;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.ControlLight);
            bool open = Pane == null || Pane.Visible;
            int middle = Height / 2;
            Point[] arrow = open
                ? new[] { new Point(6, middle - 3), new Point(14, middle - 3), new Point(10, middle + 2) }
                : new[] { new Point(6, middle + 2), new Point(14, middle + 2), new Point(10, middle - 3) };
            e.Graphics.FillPolygon(SystemBrushes.ControlText, arrow);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(20, 0, Width - 20, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>A roll-out tip of a control: the text shown at the error mark and the state it stands for.</summary>
    public class RolloutInfo
    {
        public RolloutInfo(string text, ErrorState errorState)
        {
            Text = text;
            ErrorState = errorState;
        }

        public string Text { get; private set; }
        public ErrorState ErrorState { get; private set; }
    }

    /// <summary>Shows an error mark with a roll-out tip beside a control whose state is not OK.</summary>
    public class ErrorProvider : System.Windows.Forms.ErrorProvider
    {
        private static readonly Dictionary<System.Windows.Forms.Control, ErrorProvider> s_Registered = new Dictionary<System.Windows.Forms.Control, ErrorProvider>();
        private static ErrorProvider s_Default;

        public ErrorProvider()
        {
            BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        /// <summary>The provider shows the marks of the control's descendants.</summary>
        public static void RegisterErrorProvider(System.Windows.Forms.Control control, ErrorProvider errorProvider)
        {
            s_Registered[control] = errorProvider;
            control.Disposed += (s, e) => s_Registered.Remove(control);
        }

        public static void SetErrorInfo(System.Windows.Forms.Control control, RolloutInfo rolloutInfo)
        {
            ErrorProvider provider = null;
            for (System.Windows.Forms.Control parent = control; parent != null && provider == null; parent = parent.Parent)
            {
                s_Registered.TryGetValue(parent, out provider);
            }
            provider = provider ?? s_Default ?? (s_Default = new ErrorProvider());
            provider.SetError(control, rolloutInfo == null || rolloutInfo.ErrorState == ErrorState.OK ? string.Empty : rolloutInfo.Text);
        }

        protected override void Dispose(bool disposing)
        {
            foreach (KeyValuePair<System.Windows.Forms.Control, ErrorProvider> registered in new List<KeyValuePair<System.Windows.Forms.Control, ErrorProvider>>(s_Registered))
            {
                if (registered.Value == this) s_Registered.Remove(registered.Key);
            }
            base.Dispose(disposing);
        }
    }

    public enum TextBoxEditorStyle { None, OpenFileDialog }

    public class DropDownDialogEventArgs : EventArgs { }

    /// <summary>
    /// A text box that can show a grey prompt while it is empty, and with a TypeEditorStyle a
    /// button (or Alt+Down, F4) that raises DropDown, where the owner shows its dialog. DropDownList
    /// boxes take their text from that dialog only.
    /// </summary>
    public partial class TextBox : ISupportInitialize
    {
        private System.Windows.Forms.Button m_DropDownButton;
        private System.Windows.Forms.Label m_Prompt;
        private TextBoxEditorStyle m_TypeEditorStyle;
        private bool m_DropDownList;
        private bool m_ShowPromptText;
        private string m_PromptText = string.Empty;

        public event EventHandler<DropDownDialogEventArgs> DropDown;

        public TextBoxEditorStyle TypeEditorStyle
        {
            get { return m_TypeEditorStyle; }
            set
            {
                m_TypeEditorStyle = value;
                if (value != TextBoxEditorStyle.None && m_DropDownButton == null)
                {
                    m_DropDownButton = new System.Windows.Forms.Button { Dock = DockStyle.Right, Width = 20, Name = "DropDownButton", Cursor = Cursors.Default, FlatStyle = FlatStyle.Flat, BackColor = SystemColors.Control };
                    m_DropDownButton.FlatAppearance.BorderSize = 0;
                    m_DropDownButton.Click += (s, e) => OnDropDown();
                    m_DropDownButton.Paint += (s, e) => TextRenderer.DrawText(e.Graphics, "...", Font, m_DropDownButton.ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom);
                    Controls.Add(m_DropDownButton);
                }
            }
        }

        public bool DropDownList
        {
            get { return m_DropDownList; }
            set
            {
                m_DropDownList = value;
                ReadOnly = value;
                if (value) BackColor = SystemColors.Window;
            }
        }

        public bool ShowPromptText
        {
            get { return m_ShowPromptText; }
            set
            {
                m_ShowPromptText = value;
                UpdatePrompt();
            }
        }

        public string PromptText
        {
            get { return m_PromptText; }
            set
            {
                m_PromptText = value ?? string.Empty;
                UpdatePrompt();
            }
        }

        public bool EnableItemScrolling
        {
            get { return ScrollBars != ScrollBars.None; }
            set { ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None; }
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected virtual void OnDropDown()
        {
            DropDown?.Invoke(this, new DropDownDialogEventArgs());
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (m_TypeEditorStyle != TextBoxEditorStyle.None && (e.KeyData == (Keys.Alt | Keys.Down) || e.KeyData == Keys.F4))
            {
                e.Handled = true;
                OnDropDown();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdatePrompt();
        }

        private void UpdatePrompt()
        {
            if (m_Prompt == null)
            {
                if (!m_ShowPromptText) return;
                m_Prompt = new System.Windows.Forms.Label { Dock = DockStyle.Fill, ForeColor = SystemColors.GrayText, BackColor = Color.Transparent, Name = "PromptText" };
                m_Prompt.Click += (s, e) => Focus();
                Controls.Add(m_Prompt);
            }
            m_Prompt.Text = m_PromptText;
            m_Prompt.Visible = m_ShowPromptText && TextLength == 0;
        }
    }

    /// <summary>
    /// Binds a text box to a property adapter: the box shows the adapter's value and its changes,
    /// and what the user types goes into the adapter (checked by the adapter's validator when the
    /// box asks for it, the result shown as a roll-out tip).
    /// </summary>
    public class TextBoxFacade : IDisposable
    {
        private readonly TextBox m_TextBox;
        private IPropertyAdapter m_Adapter;
        private bool m_Updating;

        public TextBoxFacade(TextBox textBox)
        {
            m_TextBox = textBox;
            m_TextBox.TextChanged += OnTextChanged;
        }

        public IPropertyAdapter Adapter
        {
            get { return m_Adapter; }
            set
            {
                if (m_Adapter != null) m_Adapter.PropertyChanged -= OnPropertyChanged;
                m_Adapter = value;
                if (m_Adapter == null) return;
                m_Adapter.PropertyChanged += OnPropertyChanged;
                OnPropertyChanged(m_Adapter, null);
            }
        }

        /// <summary>Sets the adapter's value and shows it.</summary>
        public void UpdateValue(object value)
        {
            if (m_Adapter != null) m_Adapter.PropertyValue = value;
            m_Updating = true;
            m_TextBox.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            m_Updating = false;
        }

        public void Dispose()
        {
            m_TextBox.TextChanged -= OnTextChanged;
            Adapter = null;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (m_Updating || m_Adapter == null || m_Adapter.ReadOnly) return;
            if (m_TextBox.ShouldValidateValue)
            {
                var validator = m_Adapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
                var errorInfo = new RolloutErrorInfo();
                if (validator != null && !validator.ValidateValue(m_TextBox.Text, new PETypeDescriptorContext(null, m_Adapter), CultureInfo.CurrentUICulture, errorInfo))
                {
                    ErrorProvider.SetErrorInfo(m_TextBox, new RolloutInfo(errorInfo.ErrorDescription, errorInfo.ErrorState == ErrorState.OK ? ErrorState.Error : errorInfo.ErrorState));
                }
                else
                {
                    ErrorProvider.SetErrorInfo(m_TextBox, new RolloutInfo(string.Empty, ErrorState.OK));
                }
            }
            m_Updating = true;
            m_Adapter.PropertyValue = m_TextBox.Text;
            m_Updating = false;
        }

        private void OnPropertyChanged(object sender, PropertyAdapterUpdateEventArgs e)
        {
            if (m_Updating) return;
            m_Updating = true;
            m_TextBox.Text = Convert.ToString(m_Adapter.PropertyValue, CultureInfo.CurrentCulture);
            m_Updating = false;
        }

        private sealed class RolloutErrorInfo : IErrorInfo
        {
            public ErrorState ErrorState { get; set; }
            public string ErrorDescription { get; set; }
        }
    }

    public enum DateEntryControlFormatPattern { LongDateShortTime }

    /// <summary>A date entry; MinDateTime stands for "no date".</summary>
    public class DateEntryControl : DateTimePicker
    {
        public static readonly DateTime MinDateTime = new DateTime(1753, 1, 1);
    }

    /// <summary>The text of a tooltip.</summary>
    public class ToolTipInfo
    {
        public ToolTipInfo(MultiLanguageString text) { Text = text; }

        public MultiLanguageString Text { get; private set; }
    }
}

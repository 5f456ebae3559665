// Stand-in for the host application's UI controls: the WinForms controls with the members the
// plug-in sets (not the real control library).
using System.Windows.Forms;

namespace Siemens.Automation.UI.Controls
{
    public enum LabelLine { None, One, Two, TwoLines = Two, Three, MultiLine, HorizontalLine }

    public enum LabelStyle { Normal, DefaultStyle = Normal, Bold, Header }

    public enum SchemaType { None, NoSchema = None, Dynamic, Trace, Schema1 }

    public partial class UserControl : System.Windows.Forms.UserControl { }

    public class Label : System.Windows.Forms.Label
    {
        private LabelStyle m_Style;

        public LabelLine LabelLines { get; set; }
        public SchemaType SchemaType { get; set; }

        public LabelStyle Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                Font = new System.Drawing.Font(Font, value == LabelStyle.Bold || value == LabelStyle.Header ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            }
        }
    }

    public partial class TextBox : System.Windows.Forms.TextBox
    {
        public bool ShouldValidateValue { get; set; }
    }

    public class CheckBox : System.Windows.Forms.CheckBox { }

    public partial class Button : System.Windows.Forms.Button { }
}

namespace Siemens.Automation.UI.Controls.Utils
{
    /// <summary>Wraps a system dialog shown from a settings page; nothing to intercept in the stand-in.</summary>
    public sealed class InterceptHelper : System.IDisposable
    {
        public void Dispose() { }
    }
}

// Stand-in for the repository's login adapter: a login dialog (server, user, password, group,
// role) whose values are remembered after a successful connect. Sign-in itself is not rebuilt.
using System.Collections.Generic;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public class GatewayAdapterUiDlc : AbstractDlc, IGatewayAdapterUi
    {
        internal static readonly string[] Fields = { "Server", "UserName", "Password", "Group", "Role" };
        private Dictionary<string, string> m_Last;

        private ISettingsService Settings
        {
            get { return WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as ISettingsService; }
        }

        /// <summary>Shows the login dialog; null when the user cancels.</summary>
        public Dictionary<string, string> GetConnectionString(out SecureString securePassword)
        {
            securePassword = null;
            var boxes = new Dictionary<string, TextBox>();
            using (var frame = new DialogFrame { Caption = "Log in to the repository" })
            {
                var panel = new Panel { Width = 360, Height = 170 };
                for (int i = 0; i < Fields.Length; i++)
                {
                    string field = Fields[i];
                    panel.Controls.Add(new Label { Text = field, Location = new Point(8, 12 + i * 30), AutoSize = true });
                    var box = new TextBox { Name = field, Location = new Point(100, 8 + i * 30), Width = 240, UseSystemPasswordChar = field == "Password" };
                    box.Text = field == "Password" ? string.Empty : Settings?.GetValue<string>("TcGatewayLogin/" + field) ?? (field == "Server" ? "local" : string.Empty);
                    boxes[field] = box;
                    panel.Controls.Add(box);
                }
                frame.SetView(panel);
                if (frame.ShowDialog(Form.ActiveForm) != DialogResult.OK)
                {
                    return null;
                }
            }
            securePassword = new SecureString();
            foreach (char c in boxes["Password"].Text) securePassword.AppendChar(c);
            securePassword.MakeReadOnly();
            m_Last = new Dictionary<string, string>();
            foreach (string field in Fields)
            {
                if (field != "Password") m_Last[field] = boxes[field].Text.Trim();
            }
            return new Dictionary<string, string>(m_Last);
        }

        /// <summary>Remembers the last values for the next login.</summary>
        public void PersistSuccessfulConnectionString()
        {
            if (m_Last == null || Settings == null) return;
            foreach (KeyValuePair<string, string> value in m_Last)
            {
                Settings.SetValue("TcGatewayLogin/" + value.Key, value.Value);
            }
        }
    }
}

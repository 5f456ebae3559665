using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using Siemens.Automation.FrameApplication;

namespace TcGateway.Tests
{
    /// <summary>
    /// Starts behind the licence check: runs what TcGatewayUiDlc runs after the check when Connect is
    /// chosen (fetch the connection string through the login dialog, connect, remember the login,
    /// show the connection state), through the plug-in's own members.
    /// </summary>
    public static class Behind
    {
        public static object UiDlc(HostFixture fixture)
        {
            return fixture.Host.Context.Load("Siemens.Automation.TcGateway.Ui.TcGatewayUiDlc");
        }

        public static void Connect(HostFixture fixture, string user, string server = "local", string group = "eng", string role = "designer")
        {
            object uiDlc = UiDlc(fixture);
            Assembly ui = uiDlc.GetType().Assembly;
            object commandHelper = Activator.CreateInstance(ui.GetType("Siemens.Automation.TcGateway.Ui.TcGatewayCommandHelper"), true);
            var values = new Dictionary<string, string> { { "Server", server }, { "UserName", user }, { "Password", "secret" }, { "Group", group }, { "Role", role } };
            Action<Form> previous = HostDialogs.Hook;
            HostDialogs.Hook = form =>
            {
                foreach (KeyValuePair<string, string> value in values) form.Controls.Find(value.Key, true)[0].Text = value.Value;
                ((DialogFrame)form).Press("OK");
            };
            var arguments = new object[] { commandHelper, fixture.Host.Context, "TcGateway.BL.GetConnectionString", null };
            var connectionString = (Dictionary<string, string>)Invoke(uiDlc, "FetchConnectionString", arguments);
            HostDialogs.Hook = previous;
            object progress = Activator.CreateInstance(ui.GetType("Siemens.Automation.TcGateway.Ui.TcProgressWindowHelper"), true);
            Invoke(uiDlc, "ConnectToRepository", commandHelper, "TcGateway.BL.Connect", connectionString, (SecureString)arguments[3], progress, fixture.Host.Context);
            Invoke(uiDlc, "PersistSuccessfulConnectionDetails");
            Invoke(uiDlc, "ShowConnectionVisualStatus");
        }

        public static object Invoke(object target, string name, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Single(m => m.Name == name);
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                throw exception.InnerException;
            }
        }
    }
}

// Stand-in for the business-logic DLC of the repository gateway: it executes every business-logic
// command the plug-in runs ("TcGateway.BL.*" / "TcGateway.Bl.*") on the repository stand-in.
// Sign-in is not rebuilt: any non-empty user name is accepted.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public partial class TcGatewayBusinessLogicDlc : AbstractDlc, ITcGatewayBusinessLogic, ICommandTarget
    {
        private readonly Dictionary<string, Func<ICommand, object>> m_Commands;
        private readonly NameValueCollection m_Credentials = new NameValueCollection();

        public TcGatewayBusinessLogicDlc()
        {
            m_Commands = new Dictionary<string, Func<ICommand, object>>
            {
                { "TcGateway.BL.BlConnectPreCheck", c => true },
                { "TcGateway.BL.GetConnectionString", c => "Siemens.Automation.TcGateway.BusinessLogic.GatewayAdapterUiDlc" },
                { "TcGateway.BL.Connect", Connect },
                { "TcGateway.BL.Disconnect", Disconnect },
            };
            AddStoreCommands(m_Commands);
        }

        public bool IsConnected { get; private set; }

        public NameValueCollection ConnectionCredentials { get { return m_Credentials; } }

        /// <summary>The store of the connected server.</summary>
        internal RepositoryStore Store { get; private set; }

        public bool IsTcServerUTF8Enabled()
        {
            return Store == null || Store.Configuration.IsUtf8Enabled;
        }

        private object Connect(ICommand command)
        {
            var connectionString = (Dictionary<string, string>)command.Arguments["ConnectionString"];
            string user;
            connectionString.TryGetValue("UserName", out user);
            if (string.IsNullOrWhiteSpace(user))
            {
                throw new AdapterException("The user name is empty. Enter a user name to log in.");
            }
            string server;
            connectionString.TryGetValue("Server", out server);
            server = string.IsNullOrWhiteSpace(server) ? "local" : server.Trim();
            if (server.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new AdapterException("The server name " + server + " is not valid.");
            }
            m_Credentials.Clear();
            foreach (string field in GatewayAdapterUiDlc.Fields.Where(f => f != "Password"))
            {
                string value;
                connectionString.TryGetValue(field, out value);
                m_Credentials[field] = field == "Server" ? server : value ?? string.Empty;
            }
            Store = new RepositoryStore(Path.Combine(HostApplication.ResolveDataFolder(), "Repository", server), user.Trim());
            IsConnected = true;
            return true;
        }

        private object Disconnect(ICommand command)
        {
            IsConnected = false;
            Store = null;
            m_Credentials.Clear();
            return true;
        }

        #region ICommandTarget

        public bool IsResponsible(ICommand command)
        {
            return command != null && m_Commands.ContainsKey(command.CommandID);
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            updateUi.Enabled = true;
            return true;
        }

        /// <summary>Runs the command; a failure returns Error with the exception the plug-in shows.</summary>
        public CommandResult Execute(ICommand command)
        {
            try
            {
                if (!s_OfflineCommands.Contains(command.CommandID))
                {
                    if (!IsConnected)
                    {
                        throw new AdapterException("Not connected to the repository.");
                    }
                    // Another session may have changed the store since the last command.
                    Store.Reload();
                }
                object value = m_Commands[command.CommandID](command);
                var result = value as CommandResult;
                return result ?? new CommandResult(CommandReturnCodes.Success) { ReturnValue = value };
            }
            catch (RecoverableException exception)
            {
                return new CommandResult(CommandReturnCodes.Error) { Exception = exception };
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is InvalidDataException
                || exception is System.Xml.XmlException)
            {
                // The system's message goes with the error as its details.
                var details = new UserException("Siemens.Automation.TcGateway.Basic.CommonFeedback", "AdapterError", exception.Message);
                return new CommandResult(CommandReturnCodes.Error) { Exception = new AdapterException(details) { CustomMessageId = "RepositoryAccessError" } };
            }
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) { return TargetUndoBehavior.NoEvent; }

        public string CreateMacro(ICommand command) { return null; }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = command.CommandID;
        }

        #endregion
    }
}

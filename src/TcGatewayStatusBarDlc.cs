/*
 * Shows the server connection state as one of three icons in the status bar icon tray and
 * refreshes it on one command. On attach it adds the disconnected icon. When the
 * update-connection-icon command arrives, Execute asks the business logic whether it is connected
 * and whether the server is UTF-8 enabled, then swaps icons to match. The status bar, icon tray
 * manager and business logic are loaded on first use and cached in fields.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.StatusBar;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    [InternalUseAttribute]
    public class TcGatewayStatusBarDlc : AbstractDlc, ICommandTarget
    {
        private IStatusBar m_StatusBar;
        private ITcGatewayBusinessLogic m_TcGatewayBusinessLogic;
        private IIconTrayManager m_IconTrayManager;
        /// <summary>
        /// Loaded through the DLC manager on first read and cached, so later reads reuse the same
        /// instance.
        /// </summary>
        private IStatusBar StatusBar
        {
            get
            {
                return m_StatusBar ?? ( m_StatusBar = (IStatusBar)WorkingContext.DlcManager.Load( "Siemens.Automation.FrameApplication.StatusBar" ) );
            }
        }
        private IIconTrayManager IconTrayManager
        {
            get
            {
                // The tray manager is a service of the status bar, so the first read of it also
                // loads the status bar.
                return m_IconTrayManager ?? ( m_IconTrayManager = (IIconTrayManager)( ( (IServiceProvider)StatusBar ).GetService( typeof( IIconTrayManager ) ) ) );
            }
        }
        private ITcGatewayBusinessLogic TcGatewayBusinessLogic
        {
            get
            {
                // Uses as, so a loaded object that does not implement ITcGatewayBusinessLogic
                // leaves the field null and the load is tried again on the next read.
                return m_TcGatewayBusinessLogic ?? ( m_TcGatewayBusinessLogic = WorkingContext.DlcManager.Load( "Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc" ) as ITcGatewayBusinessLogic );
            }
        }
        protected override bool DoAttach( )
        {
            bool retustatus = base.DoAttach( );
            // The disconnected icon is added only when the base attach succeeds, and the base
            // result is passed on unchanged.
            if( retustatus )
            {
                SetDisconnectedIcon();
            }
            return retustatus;
        }
        private void SetDisconnectedIcon()
        {
            IconTrayManager.AddIcon( "Siemens.Automation.TcGateway.StatusServerDisconnected" );
        }
        public bool IsResponsible( ICommand command )
        {
            if( command == null )
            {
                return false;
            }
            // Claims only the update-connection-icon command; a null command is never claimed.
            return command.CommandID == "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon";
        }
        public bool UpdateCommandUI( ICommand command, ICommandUIUpdate updateUi )
        {
            // Returns true for every command and leaves the UI update untouched.
            return true;
        }
        public CommandResult Execute( ICommand command )
        {
            CommandResult result = new CommandResult();
            if( command == null )
            {
                // A null command gets a fresh CommandResult with no return code set.
                return result;
            }
            if( command.CommandID == "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon" )
            {
                UpdateConnectionIcon();
                result.ReturnCode = CommandReturnCodes.CommandOk;
            }
            else
            {
                // Any other command ID is reported as unsupported, the same split IsResponsible
                // makes.
                result.ReturnCode = CommandReturnCodes.CommandUnsupported;
            }
            return result;
        }
        public TargetUndoBehavior GetUndoBehavior( ICommand command )
        {
            return TargetUndoBehavior.TargetDoesNotChange;
        }
        public string CreateMacro( ICommand command )
        {
            return null;
        }
        public void GetDescription( ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText )
        {
            simpleDescription = new MultiLanguageString( string.Empty );
            detailedDescription = new MultiLanguageString( string.Empty );
            tooltipText = new MultiLanguageString( string.Empty );
        }
        private void UpdateConnectionIcon( )
        {
            // Each branch removes the other two state icons before adding its own. Connected with
            // UTF-8 adds the connected icon, connected without UTF-8 adds the warning icon, and
            // not connected adds the disconnected icon.
            if( TcGatewayBusinessLogic.IsConnected )
            {
                // Removed in both connected cases, since attach adds it at startup.
                IconTrayManager.RemoveIcon( "Siemens.Automation.TcGateway.StatusServerDisconnected" );
                if( TcGatewayBusinessLogic.IsTcServerUTF8Enabled() )
                {
                    IconTrayManager.RemoveIcon( "Siemens.Automation.TcGateway.StatusServerWarning" );
                    IconTrayManager.AddIcon( "Siemens.Automation.TcGateway.StatusServerConnected" );
                }
                else
                {
                    IconTrayManager.RemoveIcon( "Siemens.Automation.TcGateway.StatusServerConnected" );
                    IconTrayManager.AddIcon( "Siemens.Automation.TcGateway.StatusServerWarning" );
                }
            }
            else
            {
                IconTrayManager.RemoveIcon( "Siemens.Automation.TcGateway.StatusServerConnected" );
                IconTrayManager.RemoveIcon( "Siemens.Automation.TcGateway.StatusServerWarning" );
                IconTrayManager.AddIcon( "Siemens.Automation.TcGateway.StatusServerDisconnected" );
            }
        }
    }
}

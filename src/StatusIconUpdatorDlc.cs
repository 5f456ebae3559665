using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// StatusIconUpdatorDlc
    /// Dlc which registers to close global library and project
    /// to refresh the icon in task card
    /// </summary>
    internal class StatusIconUpdatorDlc : AbstractDlc
    {
        #region Private Variables
        /// <summary>
        /// Holds the id of the most recent root command, so the close handler can tell why a
        /// project or library is closing.
        /// </summary>
        string m_CurrentCommand;
        ICoreContextHandler m_CoreContextHandler;
        ICommandProcessor m_CommandProcessor;
        ITcGatewayCommonUtils m_CommonUtils;
        #endregion

        #region Private Properties
        ITcGatewayCommonUtils CommonUtils
        {
            get
            {
                return m_CommonUtils ?? (m_CommonUtils = new TcGatewayCommonUtils());
            }
        }
        /// <summary>
        /// Common Service Core Context Handler
        /// </summary>
        ICoreContextHandler CoreContextHandler
        {
            get
            {
                return m_CoreContextHandler ?? (m_CoreContextHandler = this.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CoreContextHandler") as ICoreContextHandler);
            }
        }
        /// <summary>
        /// Current UI Context Command Processor
        /// </summary>
        ICommandProcessor CommandProcessor
        {
            get
            {
                // Loaded from the parent working context so it observes commands run in the
                // surrounding UI context, not in this DLC's own context.
                return m_CommandProcessor ?? (m_CommandProcessor = this.WorkingContext.ParentWorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor);
            }
        }
        #endregion
        #region Public and Internal Methods
        /// <summary>
        /// Function to attach the dlc
        /// </summary>
        /// <returns>true</returns>
        protected override bool DoAttach()
        {
            // Both handlers must be wired before the base attach completes so that the first close
            // is already seen.
            CoreContextHandler.Closing += OnProjectLibraryClose;
            CommandProcessor.Executing += OnCommandExecution;

            return base.DoAttach();

        }

        protected override void DoDetach()
        {
            // Unsubscribes both handlers subscribed in DoAttach.
            CoreContextHandler.Closing -= OnProjectLibraryClose;
            CommandProcessor.Executing -= OnCommandExecution;
            base.DoDetach();
        }
        /// <summary>
        /// Event handler for current command execution
        /// </summary>
        /// <param name="sender">object of sender</param>
        /// <param name="e">Event args containing information about root command</param>
        private void OnCommandExecution(object sender, CommandCancelEventArgs e)
        {
            // Only the root command id is kept; each new command overwrites the previous one.
            m_CurrentCommand = e.RootCommand.CommandID;
        }

        /// <summary>
        /// Command to update the icon in connection mode in task card
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">event args</param>
        void OnProjectLibraryClose(object sender, EventArgs e)
        {
            // Closes caused by application exit skip the icon refresh, since the task card is
            // being torn down as well.
            if (m_CurrentCommand != "Application.Exit")
            {
                CommonUtils.CreateAndExecuteCommand(CommandProcessor, "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon", null, null, false);
            }
        }
        #endregion
    }
}

/*
 * Maps a context menu command id to a new creation strategy. The constructor only stores the
 * services. Each Create call builds a fresh strategy and hands it the services that strategy
 * takes, plus a caption resource. Exactly three ids are recognized, and null, empty or any other
 * id yields null. No strategy instance is shared between calls.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.TcGateway.Basic;
using res = Siemens.Automation.TcGateway.Ui.TcGatewayUiResources;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class ItemCreationStrategyFactory
    {
        private ISettingsService m_SettingsService;
        private IFeedbackService m_FeedBackService;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private ICoreObjectUtil m_CoreObjectUtil;
        private ICommandProcessor m_CommandProcessor;
        private IWorkingContext m_ViewContext;
        private IOpenCloseManager m_OpenCloseManager;

        public ItemCreationStrategyFactory(ISettingsService settingsService,
            IWorkingContext viewContext,
            ICommandProcessor commandProcessor,
            IFeedbackService feedbackService,
            ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper,
            ICoreObjectUtil coreObjectUtil,
            IOpenCloseManager openCloseManager)
        {
            this.m_SettingsService = settingsService;
            this.m_ViewContext = viewContext;
            this.m_CoreObjectUtil = coreObjectUtil;
            this.m_CommandProcessor = commandProcessor;
            this.m_FeedBackService = feedbackService;
            this.m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            this.m_OpenCloseManager = openCloseManager;
        }

        /// <summary>
        /// The empty check returns before the switch, so the switch only sees non-empty ids.
        /// </summary>
        internal ICreateStrategy Create(string commandId)
        {
            if (string.IsNullOrEmpty(commandId))
            {
                return null;
            }
            ICreateStrategy newCreationStrategy = null;
            switch (commandId)
            {
                case "Versioning.ContextMenu.CreateItem":
                    // The item strategy takes all seven stored services and the save-as caption.
                    newCreationStrategy = new ItemCreationStratergy(m_SettingsService,
                        m_ViewContext,
                        m_CommandProcessor,
                        m_FeedBackService,
                        m_TcGatewayFeebackMessagesHelper,
                        m_CoreObjectUtil,
                        m_OpenCloseManager,
                        res.SaveItemAsCaption);
                    break;
                case "Versioning.ContextMenu.Save":
                    // The version strategy is built without the view context and the open-close
                    // manager.
                    newCreationStrategy = new VersionCreationStratergy(m_SettingsService,
                        m_CommandProcessor,
                        m_FeedBackService,
                        m_TcGatewayFeebackMessagesHelper,
                        m_CoreObjectUtil,
                        res.CreateNewDatasetVersionCaption);
                    break;
                case "Versioning.ContextMenu.Revise":
                    // The revision strategy takes every stored service, with the view context
                    // passed last after the caption.
                    newCreationStrategy = new RevisionCreationStratergy(m_SettingsService,
                        m_CommandProcessor,
                        m_FeedBackService,
                        m_TcGatewayFeebackMessagesHelper,
                        m_CoreObjectUtil,
                        m_OpenCloseManager,
                        res.ReviseCaption,
                        m_ViewContext);
                    break;

            }
            // Stays null when the id matches none of the cases.
            return newCreationStrategy;
        }


    }
}

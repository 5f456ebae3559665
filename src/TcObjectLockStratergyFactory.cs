/*
 * Builds the lock strategy matching a versioning context-menu command id and passes each one the
 * services given to the constructor. One OpenCloseManager is created per factory and shared by
 * every strategy it creates. Create returns null for a null or empty id and for any id other than
 * check-in, check-out or cancel-check-out.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcObjectLockStratergyFactory
    {
        private IFeedbackService m_FeedBackService;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private ICoreObjectUtil m_CoreObjectUtil;
        private ICommandProcessor m_CommandProcessor;
        private IWorkingContext m_ViewContext;
        private ISettingsService m_SettingsService;
        private IOpenCloseManager m_OpenCloseManager;

        public TcObjectLockStratergyFactory(ISettingsService settingsService, IWorkingContext viewContext, ICommandProcessor commandProcessor, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil)
        {
            m_ViewContext = viewContext;
            m_CoreObjectUtil = coreObjectUtil;
            m_CommandProcessor = commandProcessor;
            m_FeedBackService = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_SettingsService = settingsService;
            // Created once here, so all strategies from this factory share one manager bound to
            // the view context.
            m_OpenCloseManager = new OpenCloseManager(m_ViewContext);
        }

        internal TcObjectLockStratergy Create(string commandId)
        {
            if (string.IsNullOrEmpty(commandId))
            {
                return null;
            }
            TcObjectLockStratergy result = null;
            // Ids must match exactly, including case; an unmatched id leaves result null.
            switch (commandId)
            {
                case "Versioning.ContextMenu.CheckIn":
                    result = new CheckInStrategy(m_SettingsService, m_ViewContext, m_CommandProcessor, m_FeedBackService, m_TcGatewayFeebackMessagesHelper, m_CoreObjectUtil, m_OpenCloseManager);
                    break;
                case "Versioning.ContextMenu.CheckOut":
                    result = new CheckOutStratergy(m_SettingsService, m_ViewContext, m_CommandProcessor, m_FeedBackService, m_TcGatewayFeebackMessagesHelper, m_CoreObjectUtil, m_OpenCloseManager);
                    break;
                case "Versioning.ContextMenu.CancelCheckOut":
                    result = new CancelCheckOutStratergy(m_SettingsService, m_ViewContext, m_CommandProcessor, m_FeedBackService, m_TcGatewayFeebackMessagesHelper, m_CoreObjectUtil, m_OpenCloseManager);
                    break;
            }
            return result;
        }

    }
}

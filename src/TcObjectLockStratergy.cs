using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.SettingsService;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This stratergy class is responsible for checkingout and checkin project or library objects and applying a lock.
    /// </summary>
    internal abstract class TcObjectLockStratergy : AbstractCreationStratergy
    {
        /// <summary>
        /// Only five of the arguments reach the base class; the view context, the open-close
        /// manager and the common utilities passed here are not stored by this class.
        /// </summary>
        public TcObjectLockStratergy(ISettingsService settingsService, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, ICommandProcessor commandProcessor, IWorkingContext viewContext, IOpenCloseManager openCloseManager, ITcGatewayCommonUtils tcGatewayCommonUtils)
            : base(feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, settingsService)
        {
        }

        /// <summary>
        /// Stratergy Message box caption.
        /// </summary>
        public new abstract string LockStatergyMessageCaption { get; }

        /// <summary>
        /// By default this succeeds without doing anything; the check-out and check-in strategies
        /// override it.
        /// </summary>
        public virtual bool Perform(object commandObject)
        {
            return true;
        }
    }
}

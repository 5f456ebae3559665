using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// A warning reported by the repository adapter (message ID "AdapterWarning"), for example
    /// an item checked out by another user.
    /// </summary>
    public class AdapterWarning : UserException, IAdapterExceptionHandler
    {
        /// <summary>A warning whose message text is filled with the parameters.</summary>
        public AdapterWarning(params object[] messageParameters)
            : base(CommonFeedbackIds.CommonFeedbackServiceId, "AdapterWarning", messageParameters)
        {
            CustomMessageId = MessageId;
        }

        public string CustomServiceId
        {
            get { return ServiceId; }
        }

        /// <summary>Message shown for the warning; "AdapterWarning" unless changed.</summary>
        public string CustomMessageId { get; set; }

        public object[] CustomMessageParameters()
        {
            return MessageParameters;
        }
    }
}

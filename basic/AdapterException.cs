using Siemens.Automation.Basics;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// An error reported by the repository adapter (message ID "AdapterError"); the message shown
    /// can be changed through <see cref="CustomMessageId"/>.
    /// </summary>
    public class AdapterException : UserException, IAdapterExceptionHandler
    {
        /// <summary>An error whose message text is filled with the parameters.</summary>
        public AdapterException(params object[] messageParameters)
            : base(CommonFeedbackIds.CommonFeedbackServiceId, "AdapterError", messageParameters)
        {
            CustomMessageId = MessageId;
        }

        /// <summary>An error caused by another user exception, whose parameters are shown as details.</summary>
        public AdapterException(UserException innerException, params object[] messageParameters)
            : base(CommonFeedbackIds.CommonFeedbackServiceId, "AdapterError", innerException, messageParameters)
        {
            CustomMessageId = MessageId;
        }

        public string CustomServiceId
        {
            get { return ServiceId; }
        }

        /// <summary>Message shown for the error; "AdapterError" unless changed.</summary>
        public string CustomMessageId { get; set; }

        public object[] CustomMessageParameters()
        {
            return MessageParameters;
        }
    }
}

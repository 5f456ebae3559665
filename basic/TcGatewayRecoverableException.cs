using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// A failure the user can recover from, shown as the plug-in's message <see cref="FeedBackId"/>
    /// (service "Siemens.Automation.TcGateway") with optional parameters.
    /// </summary>
    public class TcGatewayRecoverableException : UserException
    {
        /// <summary>A failure shown as the message without parameters.</summary>
        public TcGatewayRecoverableException(string feedBackId)
            : base(CommonFeedbackIds.TcGatewayServiceId, feedBackId)
        {
            FeedBackId = feedBackId;
        }

        /// <summary>A failure shown as the message filled with the parameters.</summary>
        public TcGatewayRecoverableException(string feedBackId, MessageCellParameters messageCellParameters)
            : base(CommonFeedbackIds.TcGatewayServiceId, feedBackId, messageCellParameters == null ? new object[0] : messageCellParameters.Parameters)
        {
            FeedBackId = feedBackId;
            if (messageCellParameters != null)
            {
                FeedbackMessageCellParameters = new FeedbackMessageCellParameters(messageCellParameters);
            }
        }

        /// <summary>Message ID of the plug-in's message to show.</summary>
        public string FeedBackId { get; private set; }

        /// <summary>The message parameters, or null when the message has none.</summary>
        public FeedbackMessageCellParameters FeedbackMessageCellParameters { get; private set; }
    }
}

using Siemens.Automation.CommonServices;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The message parameters carried by a <see cref="TcGatewayRecoverableException"/>.</summary>
    public class FeedbackMessageCellParameters
    {
        private readonly object[] m_Parameters;

        public FeedbackMessageCellParameters(MessageCellParameters messageCellParameters)
        {
            m_Parameters = new object[] { messageCellParameters };
        }

        /// <summary>An array whose first entry is the <see cref="MessageCellParameters"/>.</summary>
        public object[] GetParameters()
        {
            return m_Parameters;
        }
    }
}

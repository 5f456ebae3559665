namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Service IDs whose message texts belong to this library and the plug-in.</summary>
    internal static class CommonFeedbackIds
    {
        /// <summary>Messages shipped with this library (CommonFeedbackMessages.xml).</summary>
        internal const string CommonFeedbackServiceId = "Siemens.Automation.TcGateway.Basic.CommonFeedback";

        /// <summary>Messages shipped with the plug-in.</summary>
        internal const string TcGatewayServiceId = "Siemens.Automation.TcGateway";
    }
}

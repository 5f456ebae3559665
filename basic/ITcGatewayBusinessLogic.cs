using System.Collections.Specialized;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The business logic DLC: the connection to the repository and its lock queries.</summary>
    public interface ITcGatewayBusinessLogic : IBusinessLogicLockManager
    {
        bool IsConnected { get; }

        /// <summary>
        /// The credentials of the connection under the keys "Server", "UserName", "Group" and
        /// "Role"; a missing key reads as null.
        /// </summary>
        NameValueCollection ConnectionCredentials { get; }

        /// <summary>Whether the connected server stores text as UTF-8.</summary>
        bool IsTcServerUTF8Enabled();
    }
}

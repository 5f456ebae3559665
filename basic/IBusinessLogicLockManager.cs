using Siemens.Automation.CommonServices;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Answers who holds the check-out of a repository object.</summary>
    public interface IBusinessLogicLockManager
    {
        /// <summary>
        /// Whether the logged-in user has the object checked out: ReturnValue true or false on
        /// success, ReturnCode Error with the exception otherwise.
        /// </summary>
        CommandResult IsCheckOutByCurrentLoggedInUser(ITcGatewayObject tcGatewayObject);
    }
}

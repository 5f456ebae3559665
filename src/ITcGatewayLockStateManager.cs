using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Lockstate manager functions
    /// </summary>
    internal interface ITcGatewayLockStateManager
    {
        /// <summary>
        /// Check if the object is checked out by the current logged in user 
        /// </summary>
        /// <param name="versionedCoreObject">Project or object</param>
        /// <param name="commandId">Command ID</param>
        /// <returns>
        /// A <see cref="CommandResult">command result</see>
        /// </returns>
        CommandResult CheckIfCheckedOutByCurrentLoggedInUser (ICoreObject versionedCoreObject, string commandId);
    }
}

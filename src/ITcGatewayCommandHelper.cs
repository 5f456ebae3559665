using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Represents helper intreface to handle, create of commands 
    /// in gateway component.
    /// </summary>
    public interface ITcGatewayCommandHelper
    {
        /// <summary>
        /// Gets the command processors and performs create and execute operation
        /// </summary>
        /// <param name="workingContext"> The current running WorkingContext</param>
        /// <param name="commandId"> Command id / name to be created on Command processor</param>
        /// <param name="commandObjects"> command objects</param>
        /// <param name="commandArguments"> command arguments</param>
        /// <param name="isExceptionHandledbyCaller"> whether the caller handles exceptions</param>
        /// <returns></returns>
        CommandResult CreateAndExecuteCommand(IWorkingContext workingContext, string commandId, System.Collections.IList commandObjects = null, NameObjectCollection commandArguments = null, bool isExceptionHandledbyCaller = true);
    }
}

/*
 * Creates a command from an id and executes it through a command processor, returning the
 * command's result. The interface method loads the processor from the working context's component
 * manager and passes it to the private method, which picks the processing strategy from the
 * caller's flag.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using System.Collections;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcGatewayCommandHelper : ITcGatewayCommandHelper
    {
        CommandResult ITcGatewayCommandHelper.CreateAndExecuteCommand(IWorkingContext workingContext, string commandId, IList commandObjects,
            NameObjectCollection commandArguments, bool isExceptionHandledbyCaller)
        {
            // A null context throws, since the processor is loaded from it.
            if (workingContext == null)
            {
                throw new System.ArgumentNullException("workingContext", "The working context should not be null");
            }
            var commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            return CreateAndExecuteCommand(commandProcessor, commandId, commandObjects, commandArguments, isExceptionHandledbyCaller);
        }

        private CommandResult CreateAndExecuteCommand(ICommandProcessor commandProcessor,
            string commandId, IList commandObjects = null, NameObjectCollection commandArguments = null, bool isExceptionHandledbyCaller = false)
        {
            if (commandProcessor == null)
            {
                throw new System.ArgumentNullException("commandProcessor", "The Command Processor should not be null");
            }
            var command = commandProcessor.CreateCommand(commandId, commandObjects);
            command.Arguments = commandArguments;
            // When the caller handles exceptions, ReturnAtTheEnd is requested and the caller reads
            // failures from CommandResult; otherwise the processor's default strategy applies.
            if (isExceptionHandledbyCaller)
            {
                commandProcessor.Execute(command, CommandProcessingStrategy.ReturnAtTheEnd);
            }
            else
            {
                commandProcessor.Execute(command);
            }
            return command.CommandResult;
        }
    }
}

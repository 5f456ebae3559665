// Part of the business-logic stand-in: the commands that work on the repository store.
using System;
using System.Collections.Generic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    public partial class TcGatewayBusinessLogicDlc
    {
        private void AddStoreCommands(Dictionary<string, Func<ICommand, object>> commands)
        {
        }

        /// <summary>Whether the object's item is checked out by the logged-in user ("True" / "False").</summary>
        public CommandResult IsCheckOutByCurrentLoggedInUser(ITcGatewayObject tcGatewayObject)
        {
            return new CommandResult(CommandReturnCodes.Success) { ReturnValue = false };
        }
    }
}

using Siemens.Automation.Basics;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Exposes properties bind with wrapper class API.
    /// </summary>
    internal interface IGlobalLibraryManagerAccessWrapper
    {
        /// <summary>
        /// Resolves the global library manager from the application working context.
        /// </summary>
        IGlobalLibraryManager LoadFromWorkingContext(IWorkingContext applicationWorkingContext);
    }
}

using Siemens.Automation.Basics;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Wrapper to access GlobalLibraryManagerAccess call
    /// </summary>
    internal class GlobalLibraryManagerAccessWrapper : IGlobalLibraryManagerAccessWrapper
    {
        /// <summary>
        /// Wrapper to access GlobalLibraryManagerAccess.LoadFromWorkingContext method
        /// </summary>
        /// <param name="applicationWorkingContext">Working context</param>
        /// <returns>GLobal library manager instance</returns>
        public IGlobalLibraryManager LoadFromWorkingContext(IWorkingContext applicationWorkingContext)
        {
            // A thin pass-through to the static GlobalLibraryManagerAccess call, wrapped in an
            // interface so it can be replaced.
            return GlobalLibraryManagerAccess.LoadFromWorkingContext(applicationWorkingContext);
        }
    }
}

using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Interface for Teamcenter Gateway Save manager
    /// </summary>
    internal interface ITcGatewaySaveManager
    {
        /// <summary>
        /// Save manager
        /// </summary>
        /// <param name="projectOrLibraryObject">Project library object</param>
        void Save(ICoreObject projectOrLibraryObject);

        /// <summary>
        /// Save As manager performed interactively
        /// </summary>
        /// <param name="projectOrLibraryObject">Project or library object (Core)</param>
        /// <param name="cmdProcessor">Command processor</param>
        /// <param name="newRevisionFolderPath">Folder of the new revision</param>
        /// <param name="isNotHandled">Flag to check if the exception is to be handled by caller or not. True if not handled, else false</param>
        /// <returns>Project object</returns>
        ICoreObject SaveAs(ICoreObject projectOrLibraryObject, string newRevisionFolderPath, ICommandProcessor cmdProcessor, out bool isNotHandled);
    }
}

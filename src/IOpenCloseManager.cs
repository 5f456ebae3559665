using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This class represents an interface for OpenClose manager
    /// </summary>
    internal interface IOpenCloseManager
    {
        /// <summary>
        /// This method is responsible for opening a project or library from the given file path.
        /// </summary>
        /// <param name="filePath">Path of the file to open</param>
        /// <param name="openInReadOnly">Whether to open in read-only mode</param>
        /// <param name="currentVersionedObjectType"></param>
        /// <param name="isSilent"></param>
        /// <returns></returns>
        ICoreObject Open(string filePath, bool openInReadOnly, VersionedObjectType currentVersionedObjectType, bool isSilent = false);

        /// <summary>
        /// Returns whether the close succeeded. Callers in this code ignore the result and reopen
        /// anyway.
        /// </summary>
        bool Close(object commandObject, VersionedObjectType currentVersionedObjectType, bool isSilent = false);
    }
}

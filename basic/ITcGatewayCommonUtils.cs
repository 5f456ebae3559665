using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Runs commands and handles the files and folders of cached projects and libraries.</summary>
    public interface ITcGatewayCommonUtils
    {
        /// <summary>
        /// Creates the command with its objects and arguments and runs it. When the caller handles
        /// exceptions, the processor returns a failure in the result instead of showing it.
        /// </summary>
        CommandResult CreateAndExecuteCommand(ICommandProcessor commandProcessor, string commandId, IList commandObjects = null,
            NameObjectCollection commandArguments = null, bool isExceptionHandledByCaller = false);

        /// <summary>Runs the command through the command processor of the working context.</summary>
        CommandResult CreateAndExecuteCommand(IWorkingContext workingContext, string commandId, IList commandObjects = null,
            NameObjectCollection commandArguments = null, bool isExceptionHandledByCaller = false);

        /// <summary>
        /// Builds a repository object from the keys "Type", "Name", "ItemId", "RevisionId",
        /// "ItemName", "Comment", "NewRevisionId" and "ArchiveFilePath"; missing keys stay unset.
        /// </summary>
        ITcGatewayObject CreateTcGatewayObject(NameObjectCollection tcGatewayObjectProperties);

        /// <summary>The starter file of a project path: the starter file itself or the folder holding it.</summary>
        IStarterFileInfo GetStarterFileInfo(string projectPath);

        /// <summary>Deletes the folder with all its content, read-only files too; a missing folder is skipped.</summary>
        void DeleteLibraryDirectory(string directoryPath);

        /// <summary>Deletes the file, or the folder with its content; a missing path is skipped.</summary>
        void DeleteFile(string filePath);

        /// <summary>Path of the dataset archive of the object in the temporary folder.</summary>
        string GetTemporaryExportPath(ICoreObject coreObject);

        /// <summary>Path of the file name in the temporary folder.</summary>
        string GetTempFilePath(string fileName);
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Runs commands and handles the files and folders of cached projects and libraries.</summary>
    public class TcGatewayCommonUtils : ITcGatewayCommonUtils
    {
        private const string CommandProcessorId = "Siemens.Automation.CommonServices.CommandProcessor";

        /// <summary>
        /// Creates the command, sets its arguments and runs it. Null arguments are allowed and
        /// replace any set by CreateCommand. The result is whatever the command holds after
        /// Execute.
        /// </summary>
        public CommandResult CreateAndExecuteCommand(ICommandProcessor commandProcessor, string commandId, IList commandObjects = null,
            NameObjectCollection commandArguments = null, bool isExceptionHandledByCaller = false)
        {
            if (commandProcessor == null)
            {
                throw new ArgumentNullException("commandProcessor", "The command processor must not be null");
            }
            ICommand command = commandProcessor.CreateCommand(commandId, commandObjects);
            command.Arguments = commandArguments;
            if (isExceptionHandledByCaller)
            {
                // Returning at the end leaves the failure in the result for the caller to show.
                commandProcessor.Execute(command, CommandProcessingStrategy.ReturnAtTheEnd);
            }
            else
            {
                commandProcessor.Execute(command);
            }
            return command.CommandResult;
        }

        public CommandResult CreateAndExecuteCommand(IWorkingContext workingContext, string commandId, IList commandObjects = null,
            NameObjectCollection commandArguments = null, bool isExceptionHandledByCaller = false)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext", "The working context must not be null");
            }
            // The cast throws InvalidCastException for a loaded object of another type. A null
            // load passes the cast and is refused by the overload above.
            var commandProcessor = (ICommandProcessor)workingContext.DlcManager.Load(CommandProcessorId);
            return CreateAndExecuteCommand(commandProcessor, commandId, commandObjects, commandArguments, isExceptionHandledByCaller);
        }

        /// <summary>
        /// Missing keys give null strings. Type stays at its default, Project (0), when the value
        /// is missing or not a VersionedObjectType. Project stays null unless the value is a
        /// Dictionary&lt;string, string&gt;. AdditionalProperties is never set here.
        /// </summary>
        public ITcGatewayObject CreateTcGatewayObject(NameObjectCollection tcGatewayObjectProperties)
        {
            if (tcGatewayObjectProperties == null)
            {
                throw new ArgumentNullException("tcGatewayObjectProperties");
            }
            var tcGatewayObject = new TcGatewayObject();
            object type = tcGatewayObjectProperties["Type"];
            if (type is VersionedObjectType)
            {
                tcGatewayObject.Type = (VersionedObjectType)type;
            }
            tcGatewayObject.Name = GetText(tcGatewayObjectProperties, "Name");
            tcGatewayObject.ItemId = GetText(tcGatewayObjectProperties, "ItemId");
            tcGatewayObject.RevisionId = GetText(tcGatewayObjectProperties, "RevisionId");
            tcGatewayObject.ItemName = GetText(tcGatewayObjectProperties, "ItemName");
            tcGatewayObject.Comment = GetText(tcGatewayObjectProperties, "Comment");
            tcGatewayObject.NewRevisionId = GetText(tcGatewayObjectProperties, "NewRevisionId");
            tcGatewayObject.ArchiveFilePath = GetText(tcGatewayObjectProperties, "ArchiveFilePath");
            tcGatewayObject.FolderId = GetText(tcGatewayObjectProperties, "FolderId");
            tcGatewayObject.Project = tcGatewayObjectProperties["Project"] as Dictionary<string, string>;
            return tcGatewayObject;
        }

        /// <summary>
        /// An existing directory is searched for its starter file. Any other path, even one that
        /// does not exist, is taken as the starter file itself. Null and empty throw
        /// ArgumentNullException.
        /// </summary>
        public IStarterFileInfo GetStarterFileInfo(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                throw new ArgumentNullException("projectPath");
            }
            if (Directory.Exists(projectPath))
            {
                return StarterFileInfo.FromDirectoryPath(new StarterFileInfoParam { DirectoryPath = projectPath, ThrowException = true });
            }
            return new StarterFileInfo(projectPath);
        }

        /// <summary>
        /// Null, empty and missing paths are ignored. Only file attributes are reset, not those of
        /// the folders.
        /// </summary>
        public void DeleteLibraryDirectory(string directoryPath)
        {
            if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
            {
                return;
            }
            // Read-only files would make the delete fail, so they are made writable first.
            foreach (string file in Directory.GetFiles(directoryPath, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(directoryPath, true);
        }

        public void DeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            // A directory path is removed with all it holds. A path that is neither a directory
            // nor a file is ignored.
            if (Directory.Exists(filePath))
            {
                DeleteLibraryDirectory(filePath);
            }
            else if (File.Exists(filePath))
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
            }
        }

        public string GetTemporaryExportPath(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // The dataset archive of an object is named after it: "<Name>.zip".
            return GetTempFilePath(coreObject.Name + ".zip");
        }

        public string GetTempFilePath(string fileName)
        {
            // For example, "Plant.zip" gives <user temp folder>\Plant.zip. A rooted fileName
            // replaces the temp folder, as Path.Combine does.
            return Path.Combine(Path.GetTempPath(), fileName);
        }

        private static string GetText(NameObjectCollection collection, string key)
        {
            // Null stays null here, unlike Convert.ToString, which gives an empty string.
            object value = collection[key];
            return value == null ? null : value.ToString();
        }
    }
}

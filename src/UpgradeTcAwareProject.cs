/*
 * Moves a project or global library opened from an older starter file into a fresh folder of its
 * revision directory. Each method opens the item with UpgradeDecision set to No. It then moves the
 * old starter folder to a random-numbered temp folder and saves a copy as
 * revision/<starterName>/<starterName><ext>. Finally it closes the item, deletes the opened and
 * temp folders, reopens through the same command data and writes IsModified True into the version
 * info file. When the move or the save fails, the item is closed and its folders are deleted
 * before the failing result is returned.
 */
using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.ProjectManager.CommandAPI;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.TcGateway.Ui
{
    class UpgradeTcAwareProject
    {
        private readonly IWorkingContext m_WorkingContext;
        private ICommandProcessor m_CommandProcessor;

        /// <summary>
        /// Resolved from the working context on first use, so the context must be able to supply a
        /// command processor by then.
        /// </summary>
        private ICommandProcessor CommandProcessor => this.m_CommandProcessor ?? (m_CommandProcessor = this.m_WorkingContext.DlcResolver.Get<ICommandProcessor>());

        private IFeedbackService m_FeedbackService;
        /// <summary>
        /// Looked up by service name; the as-cast leaves null if that service is not an
        /// IFeedbackService.
        /// </summary>
        private IFeedbackService FeedbackService => this.m_FeedbackService ?? (this.m_FeedbackService = (this.m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService")) as IFeedbackService);

        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private ITcGatewayFeebackMessagesHelper FeebackMessagesHelper => this.m_TcGatewayFeebackMessagesHelper ?? (this.m_TcGatewayFeebackMessagesHelper = new TcGatewayFeebackMessagesHelper());

        private IVersionInfoManager m_VersionInfoManager;
        private IVersionInfoManager VersionInfoManagerProp => this.m_VersionInfoManager ?? (this.m_VersionInfoManager = new VersionInfoManager());

        public UpgradeTcAwareProject(IWorkingContext workingContext)
        {
            this.m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Closes the old project and opens it in new location. 
        /// Old project directory gets deleted
        /// </summary>
        /// <param name="openProjectCommandData">open project command data instance</param>
        /// <param name="starterFileInfo">old starter file file info</param>
        /// <returns>returns command result after execution of command</returns>
        public CommandResult TryUpgradeProject(OpenProjectCommandData openProjectCommandData, FileInfo starterFileInfo)
        {
            if (openProjectCommandData == null)
            {
                throw new ArgumentNullException(nameof(openProjectCommandData));
            }

            if (starterFileInfo == null)
            {
                throw new ArgumentNullException(nameof(starterFileInfo));
            }

            // The caller's Silent value is kept for the final reopen. The first open and the
            // save-as run non-silently.
            bool isSilent = openProjectCommandData.Silent;
            openProjectCommandData.UpgradeDecision = Siemens.Automation.CommonServices.UpgradeDecision.No;
            openProjectCommandData.Silent = false;

            CommandResult result = openProjectCommandData.Execute(this.CommandProcessor);
            // If opening fails or returns no project, nothing has been moved yet and the result is
            // passed back unchanged.
            if (result.ReturnCode != CommandReturnCodes.Success || result.ReturnValue == null)
            {
                return result;
            }

            ITiaProject openedProject = (ITiaProject)result.ReturnValue;
            string currentOpendedProjectDirectory = openedProject.DirectoryPath;
            // The revision directory is the parent of the folder holding the old starter file.
            // Example: starter rev\old\demo.a gives revisionDirectory rev and, if the opened
            // project's starter ends in .b, a new path of rev\demo\demo.b.
            string revisionDirectory = starterFileInfo.Directory.Parent.FullName;
            string extension = Path.GetExtension(openedProject.StarterFilePath);
            string tempProjectPath;
            // When the old folder is itself named after the starter file, moving it away is what
            // frees revision/<name> for the save-as.
            if (!this.MoveOldProjectToTempLocationForDelete(starterFileInfo, revisionDirectory, out tempProjectPath))
            {
                // The temp path rarely exists after a failed move, and CleanUpDirectory skips
                // paths that do not exist.
                this.CloseAndClearProject(currentOpendedProjectDirectory, tempProjectPath);
                return new CommandResult(CommandReturnCodes.Failure);
            }

            // Directory.CreateDirectory returns the folder even if it already exists, so an
            // existing folder of that name is reused.
            string newProjectName = Path.GetFileNameWithoutExtension(starterFileInfo.FullName);
            // save as project with new name.
            result = new SaveAsProjectCommandData(Path.Combine(Directory.CreateDirectory(Path.Combine(revisionDirectory, newProjectName)).FullName, newProjectName + extension) /*projectPath*/)
            {
                Silent = false
            }.Execute(this.CommandProcessor);

            if (result.ReturnCode != CommandReturnCodes.Success)
            {
                // Also deletes the temp folder holding the old project. Any folder that now exists
                // at the old starter folder path is deleted as well, and a missing path is
                // skipped.
                this.CloseAndClearProject(currentOpendedProjectDirectory, tempProjectPath);
                this.CleanUpDirectory(starterFileInfo.Directory.FullName);
                return result;
            }

            //close upgraded project
            openedProject.Close(new CloseProjectParams { Silent = true });

            // Runs after the close so the opened folder is not in use. It leaves only the saved
            // copy in revision/<name>.
            this.CleanUpDirectory(currentOpendedProjectDirectory, tempProjectPath);

            // reopen project so as to reload artefacts from second revision
            openProjectCommandData.UpgradeDecision = Siemens.Automation.CommonServices.UpgradeDecision.No;
            openProjectCommandData.Silent = isSilent;
            // Reopens with the same command data and the caller's Silent value, so it opens
            // whatever project the data's path names.
            result = openProjectCommandData.Execute(this.CommandProcessor);
            if (result.ReturnCode != CommandReturnCodes.Success || result.ReturnValue == null)
            {
                return result;  
            }
            // Marks the reopened project as modified, in the version info file of the folder it
            // was reopened from.
            this.UpdateVersionInfoFileModifiedAsTrue(((ITiaProject)result.ReturnValue).DirectoryPath);
            return result;
        }

        /// <summary>
        /// Closes the old library and opens it in new location. 
        /// Old library directory gets deleted.
        /// </summary>
        /// <param name="openGlobalLibraryCommandData">open global library command data instance</param>
        /// <param name="starterFileInfo">old starter file file info</param>
        /// <returns>returns command result after command execution</returns>
        public CommandResult TryUpgradeLibrary(OpenGlobalLibraryCommandData openGlobalLibraryCommandData, FileInfo starterFileInfo)
        {
            if (openGlobalLibraryCommandData == null)
            {
                throw new ArgumentNullException(nameof(openGlobalLibraryCommandData));
            }

            if (starterFileInfo == null)
            {
                throw new ArgumentNullException(nameof(starterFileInfo));
            }

            // Unlike the project path, Silent is not changed, so both opens of the library use the
            // caller's setting.
            openGlobalLibraryCommandData.UpgradeDecision = Siemens.Automation.UserProjectManagement.BL.GlobalLibrary.UpgradeDecision.No;
            CommandResult result = openGlobalLibraryCommandData.Execute(this.CommandProcessor);
            if (result.ReturnCode != CommandReturnCodes.Success || result.ReturnValue == null)
            {
                return result;
            }

            IGlobalLibrary upgradedLibrary = (IGlobalLibrary)result.ReturnValue;
            // The library's folder and extension come from its full path, as the project path
            // takes them from its directory and starter file.
            FileInfo openedLibraryFileInfo = new FileInfo(upgradedLibrary.LibraryFullPath);
            string currentLibraryDirectoryPath = openedLibraryFileInfo.Directory.FullName;
            string libraryExtension = openedLibraryFileInfo.Extension;
            string revisionDirectory = starterFileInfo.Directory.Parent.FullName;

            string tempLibraryPath;

            if (!this.MoveOldProjectToTempLocationForDelete(starterFileInfo, revisionDirectory, out tempLibraryPath))
            {
                this.CloseAndCleanLibrary(upgradedLibrary, currentLibraryDirectoryPath, tempLibraryPath);
                return new CommandResult(CommandReturnCodes.Failure);
            }

            string newLibraryName = Path.GetFileNameWithoutExtension(starterFileInfo.FullName);
            // Builds revision/<starterName>/<starterName><ext> with the opened library's
            // extension, creating the folder if needed.
            string newLibraryPath = Path.Combine(Directory.CreateDirectory(Path.Combine(revisionDirectory, newLibraryName)).FullName, newLibraryName + libraryExtension);

            result = new SaveAsGlobalLibraryCommandData(upgradedLibrary, newLibraryPath).Execute(this.CommandProcessor);
            if (result.ReturnCode != CommandReturnCodes.Success)
            {
                // Same cleanup as the project path, including deleting the temp folder holding the
                // old library.
                this.CloseAndCleanLibrary(upgradedLibrary, currentLibraryDirectoryPath, tempLibraryPath);
                this.CleanUpDirectory(starterFileInfo.Directory.FullName);
                return result;
            }

            //close upgraded library
            new CloseGlobalLibraryCommandData(upgradedLibrary).Execute(this.CommandProcessor);

            // The folder the library was opened from is deleted here; the version info update
            // below uses the reopened copy's folder.
            this.CleanUpDirectory(currentLibraryDirectoryPath, tempLibraryPath);

            // UpgradeDecision is still No from the first open.
            result = openGlobalLibraryCommandData.Execute(this.CommandProcessor);
            if (result.ReturnCode != CommandReturnCodes.Success || result.ReturnValue == null)
            {
                return result;
            }
            this.UpdateVersionInfoFileModifiedAsTrue(new FileInfo(((IGlobalLibrary)result.ReturnValue).LibraryFullPath).Directory.FullName);
            return result;
        }

        /// <summary>
        /// Closes the earlier old project and deletes the old project
        /// </summary>
        /// <param name="projectDirectoryPath">project directory path which has to be cleaned</param>
        /// <param name="tempProjectPath">temp project in which old project is copied</param>
        private void CloseAndClearProject(string projectDirectoryPath, string tempProjectPath)
        {
            // Folders are deleted only after a successful close. If the close fails, the opened
            // folder and the temp folder are left on disk.
            if (new CloseProjectCommandData() { Silent = true }.Execute(this.CommandProcessor).ReturnCode == CommandReturnCodes.Success )
            {
                this.CleanUpDirectory(projectDirectoryPath, tempProjectPath);
            }
        }

        /// <summary>
        /// close the old library and delete the old library path
        /// </summary>
        /// <param name="globalLib">global library which is opened</param>
        /// <param name="libraryPath">library path which has to be cleaned</param>
        /// <param name="tempProjectPath">temp library path in which old project is copied</param>
        private void CloseAndCleanLibrary(IGlobalLibrary globalLib, string libraryPath, string tempProjectPath)
        {
            // As in CloseAndClearProject, cleanup runs only after the library closes successfully.
            if (new CloseGlobalLibraryCommandData(globalLib).Execute(this.CommandProcessor).ReturnCode == CommandReturnCodes.Success)
            {
                this.CleanUpDirectory(libraryPath, tempProjectPath);
            }
        }

        /// <summary>
        /// The out path is assigned before the move, so callers receive it even when the move
        /// fails. The name is the revision directory plus a random number from 0 to 999. A folder
        /// already at that path makes Directory.Move throw IOException, which is reported like a
        /// locked folder.
        /// </summary>
        private bool MoveOldProjectToTempLocationForDelete(FileInfo starterFileInfo, string revisionDirectoryPath, out string tempProjectPath)
        {
            //move the project to temp project location for some time as to not to hinder with later renaming
            tempProjectPath = Path.Combine(revisionDirectoryPath, new Random().Next(1000).ToString());
            try
            {
                Directory.Move(starterFileInfo.Directory.FullName, tempProjectPath);
            }
            catch (UnauthorizedAccessException)
            {
                // Both caught errors show the same FolderUseError message naming the old starter
                // folder and return false; other exceptions propagate.
                this.FeebackMessagesHelper.DisplayMessageBox(this.FeedbackService, TcGatewayUiResources.OpenProjectObjectTitle, "FolderUseError", new MessageCellParameters(null, starterFileInfo.Directory.FullName));
                return false;
            }
            catch (System.IO.IOException)
            {
                this.FeebackMessagesHelper.DisplayMessageBox(this.FeedbackService, TcGatewayUiResources.OpenProjectObjectTitle, "FolderUseError", new MessageCellParameters(null, starterFileInfo.Directory.FullName));
                return false;
            }

            return true;
        }

        private void UpdateVersionInfoFileModifiedAsTrue(string projectDirectoryPath)
        {
            // Uses the path-based overload of GetVersionInfoXmlPath on a new CoreObjectUtil, since
            // only a directory is known here.
            string versionFilePath = ((ICoreObjectUtil)new CoreObjectUtil()).GetVersionInfoXmlPath(projectDirectoryPath);
            VersionInfoManagerProp.WriteToElement(versionFilePath, "IsModified", true.ToString());
        }

        private void CleanUpDirectory(params string[] pathToBeDeleted)
        {
            // A null array does nothing. Null or missing entries are skipped because
            // Directory.Exists returns false for them.
            if (pathToBeDeleted == null)
            {
                return;
            }

            foreach (string path in pathToBeDeleted.Where(Directory.Exists))
            {
                // Deletes recursively; a folder still in use makes Directory.Delete throw, and the
                // exception reaches the caller.
                Directory.Delete(path, true);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.ProjectManager.CommandAPI;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Class that contains the methods to open and close version aware projects and global libraries from the Version aware browser
    /// </summary>
    internal class OpenCloseManager : IOpenCloseManager
    {
        #region Private Fields

            /// <summary>
            /// Every dependency below is created lazily on first use through its property, so only
            /// the working context has to be valid when the object is constructed.
            /// </summary>
            private IWorkingContext m_WorkingContext;
            private IGlobalLibraryManagerAccessWrapper   m_GlobalLibraryManagerAccessWrapper;
            private IServiceProviderHelperWrapper        m_ServiceProviderHelperWrapper;
            private ITcGatewayFeebackMessagesHelper      m_TcGatewayFeebackMessagesHelper;
            private ICommandProcessor                    m_CommandProcessor;
            private UpgradeTcAwareProject                m_UpgradeTcAwareProject;
            private IFeedbackService                     m_FeedbackService;
            private ITcGatewayCommonUtils                m_TcGatewayCommonUtils = new TcGatewayCommonUtils();

        #endregion

        #region Private Properties

        private ICommandProcessor CommandProcessor
        {
            get
            {
                // Resolved through the working context this manager was created with, so commands
                // run in that context.
                return m_CommandProcessor ?? (m_CommandProcessor = m_WorkingContext.DlcResolver.Get<ICommandProcessor>());
            }
        }

        private IServiceProviderHelperWrapper ServiceProviderHelperWrapper
        {
            get
            {
                return m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());
            }
        }

        private IGlobalLibraryManagerAccessWrapper GlobalLibraryManagerAccessWrapper
        {
            get
            {
                return m_GlobalLibraryManagerAccessWrapper ?? (m_GlobalLibraryManagerAccessWrapper = new GlobalLibraryManagerAccessWrapper());
            }
        }

        private  ITcGatewayFeebackMessagesHelper FeebackMessagesHelper
        {
            get
            {
                return m_TcGatewayFeebackMessagesHelper ?? ( m_TcGatewayFeebackMessagesHelper = new TcGatewayFeebackMessagesHelper());
            }
        }

        private UpgradeTcAwareProject UpgradeTcAwareProject
        {
            get
            {
                return m_UpgradeTcAwareProject ?? ( m_UpgradeTcAwareProject = new UpgradeTcAwareProject (m_WorkingContext));
            }
        }

        private IFeedbackService FeedbackService
        {
            get
            {
                // The as-cast yields null when the service is missing or of another type, and that
                // null is then handed on to the message helper.
                return m_FeedbackService ??(m_FeedbackService = ((IPlatformServiceContainer)m_WorkingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates OpenCloseManager object which is used to open/close version aware projects/libraries
        /// </summary>
        /// <param name="workingContext">Working context</param>
        internal OpenCloseManager(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
        }

        #endregion

        #region IOpenCloseManager Members

        /// <summary>
        /// Silent opening is only supported for projects; a silent library request returns null
        /// without opening anything.
        /// </summary>
        ICoreObject IOpenCloseManager.Open(string filePath, bool openInReadOnly, VersionedObjectType currentVersionedObjectType, bool isSilent)
        {
            switch (currentVersionedObjectType)
            {
                case VersionedObjectType.GlobalLibrary:
                    // Null here means nothing was opened, not that opening failed.
                    return isSilent ? null : OpenLibrary(filePath, openInReadOnly);
                case VersionedObjectType.Project:
                    return OpenProject(filePath, openInReadOnly, isSilent);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Any type other than project or global library leaves closed false and returns false.
        /// </summary>
        bool IOpenCloseManager.Close(object commandObject, VersionedObjectType currentVersionedObjectType, bool isSilent)
        {
            bool closed = false;
            switch (currentVersionedObjectType)
            {
                case VersionedObjectType.GlobalLibrary:
                    closed = CloseLibrary(commandObject);
                    break;
                case VersionedObjectType.Project:
                    closed = CloseProject(commandObject, isSilent);
                    break;
            }
            return closed;
        }

        #endregion

        #region Private Methods

        #region Opening Project

        /// <summary>
        ///  This function opens the project available at the filePath.
        /// </summary>
        /// <param name="starterFilePath">Destination path where the project needs to be opened</param>
        /// <param name="openInReadOnly">Open project in read-only mode</param>
        /// <param name="isSilent">Open in silent mode; no dialog is displayed on open</param>
        /// <returns>Returns ICoreObject object of the opened project</returns>
        private ICoreObject OpenProject(string starterFilePath, bool openInReadOnly, bool isSilent)
        {
            // Auto on its own opens read-only; adding ReadWrite requests write access.
            OpenFlags flag;
            if (openInReadOnly)
                flag = OpenFlags.Auto;
            else
                flag = OpenFlags.Auto | OpenFlags.ReadWrite;

            CommandResult commandResult = ExecuteOpenProjectCommandData(starterFilePath, flag, isSilent);

            // Both checks are needed: a successful result with no return value also yields null.
            if (commandResult.ReturnCode == CommandReturnCodes.Success && commandResult.ReturnValue != null)
            {
                ITiaProject project = (ITiaProject)commandResult.ReturnValue;
                // The caller receives the root object from the opened project's own working
                // context, not from this manager's context.
                return project.WorkingContext.DlcResolver.Get<ICorePersistence>().ProjectContext.EnvironmentRootObject;
            }
            return null;
        }

        /// <summary>
        /// Create and executes open project command object created by the calling function.
        /// </summary>
        /// <param name="starterFilePath">Starter file path of the project</param>
        /// <param name="openFlags">Flag to indicate open in Auto Mode</param>
        /// <param name="silent">Silent CommandData. UI will not be displayed</param>
        /// <returns>Command Result</returns>
        private CommandResult ExecuteOpenProjectCommandData(string starterFilePath, OpenFlags openFlags, bool silent)
        {
            // The command takes the folder that holds the starter file, not the file itself; a
            // bare file name with no directory would make Directory null here.
            FileInfo openStarterFileInfo = new FileInfo(starterFilePath);
            OpenProjectCommandData openCommandData = new OpenProjectCommandData(openStarterFileInfo.Directory.FullName)
                                                         {
                                                             Silent = silent,
                                                             UpgradeDecision = Siemens.Automation.CommonServices.UpgradeDecision.Ask,
                                                             Flags = openFlags
                                                         };

            CommandResult commandResult = openCommandData.ExecuteCallerHandlesReturnedException(this.CommandProcessor);
            // For projects, AlreadyOpen is handed to the upgrade path and its result replaces the
            // original result.
            if (commandResult.ReturnCode == CommandReturnCodes.AlreadyOpen)
            {
                commandResult = UpgradeTcAwareProject.TryUpgradeProject(openCommandData, openStarterFileInfo);
                return commandResult;
            }
            // Only Error shows a message; any other non-success code reaches the caller silently.
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                FeebackMessagesHelper.DisplayGatewayErrorMessage(commandResult, FeedbackService);
            }
            return commandResult;
        }
        #endregion

        #region Opening Library
        /// <summary>
        ///  This function opens the Library available at the filePath.
        /// </summary>
        /// <param name="starterFilePath">Destination path where the Library needs to be opened</param>
        /// <param name="openInReadOly">open In Readonly</param>
        /// <returns>Returns ICoreObject object of the opened Library</returns>
        private ICoreObject OpenLibrary(string starterFilePath, bool openInReadOly)
        {
            CommandResult commandResult = ExecuteOpenGlobalLibraryCommandData(starterFilePath, openInReadOly);

            if (commandResult.ReturnCode == CommandReturnCodes.Success && commandResult.ReturnValue != null)
            {
                IGlobalLibrary globalLibrary = (IGlobalLibrary)commandResult.ReturnValue;
                return  (ICoreObject)globalLibrary.EnvironmentRootObject;
            }
            return null;
        }
        /// <summary>
        /// Function to execute OpenGlobalLibraryCommandData command 
        /// </summary>
        /// <param name="starterFilePath">Starter file path of the Global Library</param>
        /// <param name="openInReadOly">Library opened </param>
        /// <returns>Command Result</returns>
        private CommandResult ExecuteOpenGlobalLibraryCommandData(string starterFilePath, bool openInReadOly)
        {
            FileInfo openStarterFileInfo = new FileInfo(starterFilePath);
            // GlobalLibraryType.Project matches the filter CloseLibrary uses, so libraries opened
            // here can be found again when closing.
            OpenGlobalLibraryCommandData openCommandData = new OpenGlobalLibraryCommandData(openStarterFileInfo.Directory.FullName, GlobalLibraryType.Project, openInReadOly, false)
                                                               {
                                                                   UpgradeDecision = Siemens.Automation.UserProjectManagement.BL.GlobalLibrary.UpgradeDecision.Ask
                                                               };

            CommandResult commandResult = openCommandData.ExecuteCallerHandlesReturnedException(this.CommandProcessor);

            // For libraries the two codes are handled the other way round from projects: Error is
            // handed to the upgrade path and AlreadyOpen shows a message.
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                commandResult = UpgradeTcAwareProject.TryUpgradeLibrary(openCommandData, openStarterFileInfo);
            }

            else if (commandResult.ReturnCode == CommandReturnCodes.AlreadyOpen)
            {
                FeebackMessagesHelper.DisplayGatewayErrorMessage(commandResult, FeedbackService);
            }

            return commandResult;
        }

        #endregion

        #region Closing project
        /// <summary>
        /// This function closes the project.
        /// </summary>
        /// <param name="commandObject">CommandObject, which is passed using CommandParameter</param>
        /// <param name="isSilent">isSilent flag</param>
        /// <returns>Boolean value true is project is closed,false if project is not closed </returns>
        private bool CloseProject(object commandObject, bool isSilent)
        {
            // A silent close uses the Common command id, while a normal close uses the Application
            // command id.
            string commandId = isSilent ? @"Common.CloseProject" : @"Application.CloseProject";
            NameObjectCollection payload = GetNameObjectCollection();
            CommandResult commandResult = m_TcGatewayCommonUtils.CreateAndExecuteCommand(m_WorkingContext, commandId, new object[] { commandObject }, payload, false);
            object res = commandResult.ReturnValue;
            // Convert.ToBoolean returns false for a null return value, so a command that returns
            // nothing counts as not closed.
            return Convert.ToBoolean(res);
        }

        /// <summary>
        /// Creates the payload used by the close project command.
        /// </summary>
        /// <returns>Name  object Collection</returns>
        private NameObjectCollection GetNameObjectCollection()
        {
            // Both flags are always true, whatever the caller's isSilent value.
            NameObjectCollection payload = new NameObjectCollection(2);
            payload.Add("close", true);
            payload.Add("Silent", true);
            return payload;
        }
        #endregion

        #region Closing Library
        /// <summary>
        /// This function closes the Library.
        /// </summary>
        /// <param name="commandObject">CommandObject, which is passed using CommandParameter</param>
        /// <returns>Boolean value true is Library is closed,false if Library is not closed </returns>
        private bool CloseLibrary(object commandObject)
        {
            bool closed = false;

            ICoreObject coreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(commandObject);
            // Libraries are compared by starter file path, not by object identity, because the
            // object passed in and the entries in the manager's list can differ.
            IStarterFileInfo globalLibraryInfo = m_TcGatewayCommonUtils.GetStarterFileInfo(coreObject.Persistence.ProjectPath);
            IGlobalLibraryManager globalLibraryManager = GlobalLibraryManagerAccessWrapper.LoadFromWorkingContext(m_WorkingContext);
            IGlobalLibrary openGlobalLibrary = null;

            // Only libraries that are open and of type Project are considered; the first one with
            // a matching path wins.
            foreach (IGlobalLibrary globalLibrary in globalLibraryManager.AvailableLibraries.Where(IsUserLibrary))
            {
                if (globalLibrary.IsOpened)
                {
                    IStarterFileInfo openedLibrary = m_TcGatewayCommonUtils.GetStarterFileInfo((globalLibrary.EnvironmentRootObject as ICoreObject).Persistence.ProjectPath);
                    if (globalLibraryInfo.StarterFilePath == openedLibrary.StarterFilePath)
                    {
                        openGlobalLibrary = globalLibrary;
                        break;
                    }
                }
            }

            // When no open library matches, nothing is closed and the method returns false.
            if (openGlobalLibrary != null)
            {
                // close opened global library
                ICommandProcessor commandProcessor = (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                CommandResult closeGlobalLibrary = new CloseGlobalLibraryCommandData(openGlobalLibrary).Execute(commandProcessor);
                closed = Convert.ToBoolean(closeGlobalLibrary.ReturnValue);
            }
            return closed;
        }
        /// <summary>
        /// Checks if the IGlobal Library is a User Library 
        /// </summary>
        /// <param name="userLib">Global Library</param>
        /// <returns>true if UserLibrary type is a type of Global Libarary</returns>
        private static bool IsUserLibrary(IGlobalLibrary userLib)
        {
            return userLib.LibraryType == GlobalLibraryType.Project;
        }
        #endregion
        #endregion
    }
}

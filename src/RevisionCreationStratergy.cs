/*
 * Create runs one ordered sequence to make a new revision of a versioned project or library. It
 * reads the current revision details through business-logic commands and shows a dialog bound to a
 * shared property container. It then builds creation arguments from the dialog values, checks for
 * concurrent access, saves a copy under a cache path, registers the revision, checks it out, links
 * libraries for projects and may check the previous revision back in. The fields
 * m_OriginalVersioningObjProp, m_CreationCmdArgs and m_PropertyContainer carry data between these
 * steps, so the private helpers depend on Create having filled them first.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Represents the strategy to be used for Tc Gateway revision creation
    /// </summary>
    internal class RevisionCreationStratergy : AbstractCreationStratergy
    {
        /// <summary>
        /// Closes and reopens project or library files, both when the saved copy opens read-only
        /// and during rollback.
        /// </summary>
        IOpenCloseManager m_OpenCloseManager = null;
        /// <summary>
        /// Caption given by the caller; returned by CreationStratergyMessageBoxCaption and used for
        /// the reference-project notice.
        /// </summary>
        string m_FeedbackMsgCaption = null;

        // Working context of the Src library project
        private IWorkingContext m_WorkingContext = null;

        /// <summary>
        /// Versioning properties of the source object, read before the dialog; Create adds the type
        /// entries, and the same collection goes to the dialog, to GetNextRevisionId and to the
        /// create-revision command.
        /// </summary>
        private NameObjectCollection m_OriginalVersioningObjProp;

        /// <summary>
        /// Arguments for the new revision, built only after the dialog; entries read later include
        /// ItemId, RevisionId, Comment, TcCacheCompletePath and GetRevisionFolderPath.
        /// </summary>
        private NameObjectCollection m_CreationCmdArgs;

        /// <summary>
        /// Built lazily from m_WorkingContext by the TcCacheManager getter unless assigned through
        /// the setter.
        /// </summary>
        private IGatewayTcCacheManager m_TcCacheManager = null;

        /// <summary>
        /// Container to hold the revision creation UI controls
        /// </summary>
        private readonly TcRevisionPropertyContainer m_PropertyContainer = null;

        /// <summary>
        /// The TcGateway specific working context.
        /// </summary>
        private IWorkingContext m_ViewWorkingContext = null;

        /// <summary>
        /// Parameterized ctor 
        /// </summary>
        /// <param name="settingsService"></param>
        /// <param name="commandProcessor"></param>
        /// <param name="feedbackService"></param>
        /// <param name="tcGatewayFeebackMessagesHelper"></param>
        /// <param name="coreObjectUtil"></param>
        /// <param name="openCloseManager"></param>
        /// <param name="feedbackMsgCaption"></param>
        /// <param name="viewContext"></param>
        public RevisionCreationStratergy(ISettingsService settingsService, ICommandProcessor commandProcessor, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper,
            ICoreObjectUtil coreObjectUtil, IOpenCloseManager openCloseManager, string feedbackMsgCaption, IWorkingContext viewContext)
            : base(feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, settingsService)
        {
            m_OpenCloseManager = openCloseManager;
            m_FeedbackMsgCaption = feedbackMsgCaption;
            // One container per strategy; its "Comment" and "RevisionId" entries are written
            // before the dialog and read back after it.
            m_PropertyContainer = new TcRevisionPropertyContainer();
            m_ViewWorkingContext = viewContext;
        }

        /// <summary>
        /// Returns the caption passed to the constructor, so base-class messages use the caller's
        /// caption.
        /// </summary>
        public override string CreationStratergyMessageBoxCaption
        {
            get
            {
                return m_FeedbackMsgCaption;
            }
        }

        /// <summary>
        /// Gets and sets IGatewayTcCacheManager object
        /// </summary>
        public Siemens.Automation.TcGateway.Basic.IGatewayTcCacheManager TcCacheManager
        {
            // The manager is built on first read only once Create has set m_WorkingContext; before
            // that the getter returns null unless a value was assigned. After creation it is kept,
            // so later Create calls reuse the manager built for the first working context.
            get
            {
                if (m_WorkingContext != null && m_TcCacheManager == null)
                {
                    m_TcCacheManager = new Siemens.Automation.TcGateway.Basic.TcGatewayCacheManager(m_WorkingContext);
                }
                return m_TcCacheManager;
            }
            set
            {
                m_TcCacheManager = value;
            }
        }

        /// <summary>
        /// Creats the revision for project and library
        /// </summary>
        /// <param name="commandObject">commandObject</param>
        /// <returns>True if the revision was created</returns>
        public override bool Create(object commandObject)
        {
            // Get core object
            ICoreObject projectOrLibraryObject = m_CoreObjectUtil.GetCoreObject(commandObject);
            // Returning here happens before storage settings are cached, so nothing needs
            // restoring.
            if (projectOrLibraryObject == null)
            {
                return false;
            }

            // The working context comes from the object itself, not the view context;
            // TcCacheManager and the check-in in AutoCheckInPrevisousRevision both use it.
            m_WorkingContext = ((projectOrLibraryObject as System.IServiceProvider).GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider).WorkingContext;
            var currenVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);

            // Cache the default storage settings.
            this.StorageSettingsManager.CacheStorageSettingsPath(currenVersionedObjectType);

            // Every exit below, early returns and exceptions alike, restores the storage settings
            // cached above through the finally block.
            try
            {
                // Captured before any save-as or reopen changes the object; a true value makes
                // AutoCheckInPrevisousRevision skip the check-in.
                bool isProjectOrLibraryObjectReadOnly = projectOrLibraryObject.IsReadOnly;

                ITcGatewayObject previousTcGatewayObject = GetPreviousVersionObjectDetails(projectOrLibraryObject);

                // A primary project opened as a reference project is refused with an information
                // message before any server command runs.
                if (currenVersionedObjectType == VersionedObjectType.Project && m_CoreObjectUtil.IsPrimaryProjectOpenedAsReferenceProject(m_ViewWorkingContext))
                {
                    // reference project cant be revised
                    DisplayFeedBackMessage(m_FeedbackMsgCaption, "ReferenceProjectOpenedInfo", null);
                    return false;
                }

                // Taken from the original project path; its StarterFilePath is what rollback
                // reopens.
                IStarterFileInfo starterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo(projectOrLibraryObject.Persistence.ProjectPath);

                // Get Versioning NameObjectCollection
                SetOriginalVersioningObjectPropCollection(projectOrLibraryObject);

                // Call BL command to get Current revision Info
                IVersionInformation versionInformation = GetCurrentRevisionInformation(previousTcGatewayObject, projectOrLibraryObject);
                // GetCurrentRevisionInformation has already shown the error when it returns null.
                if (versionInformation == null)
                {
                    return false;
                }
                // Reading TcCacheManager here builds the manager from the working context set
                // above, at the latest.
                if (!this.ValidateTcCachePath(this.TcCacheManager.TcCache))
                {
                    return false;
                }

                m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
                // The server's type and revision type are added to the collection the dialog
                // receives; the collection is rebuilt just above, so these entries are added once
                // per call.
                m_OriginalVersioningObjProp.Add("TeamcenterType", versionInformation.TeamcenterType);
                m_OriginalVersioningObjProp.Add("TeamCenterTypeDisplayName", versionInformation.TeamcenterRevisionType);
                // The current revision's comment pre-fills the dialog; the revision id entry keeps
                // whatever the container already holds.
                m_PropertyContainer["Comment"].PropertyValue = versionInformation.Comments;
                // Display revision UI
                DialogResult resultValue = GetRevisionCreationDialogResult(projectOrLibraryObject);

                // Only Cancel stops; any other dialog result continues.
                if (resultValue == DialogResult.Cancel)
                {
                    return false;
                }
                // Set Versioning NameObjectCollection using final UI information.
                SetRevisedVersioningObjectPropCollection(projectOrLibraryObject);
                // Null when the dialog left the revision id empty and no next id could be
                // computed.
                if (m_CreationCmdArgs == null)
                {
                    return false;
                }

                // The version info update must succeed before the save; if it fails, creation
                // stops before any revision command runs.
                if (IsVersionedProjectLibraryModified(projectOrLibraryObject))
                {
                    // The Gateway cache folder when open is different from the one fetched from Server.
                    // Hence VersionInfor.xml file contains old values.
                    // Update version info file before any other command is executed on the project or library.
                    if (!UpdateVersionInfoFile(projectOrLibraryObject, true))
                    {
                        return false;
                    }
                    GatewaySaveManager.Save(projectOrLibraryObject);
                }

                // Check concurrent access
                CommandResult preCreateResult = ExecutePreCreationCheck(projectOrLibraryObject);
                // Only Fail stops here; any other return code lets creation continue.
                if (preCreateResult.ReturnCode == CommandReturnCodes.Fail)
                {
                    DisplayGatewayErrorMessage(preCreateResult);
                    return false;
                }

                // No concurrent access, proceed with revision creation
                ICoreObject revisedObject = Revise(projectOrLibraryObject, starterFileInfo.StarterFilePath, currenVersionedObjectType);
                // Null after a failed save-as or after a server failure that was already rolled
                // back.
                if (revisedObject == null)
                {
                    return false;
                }

                // The object to check out is built from m_CreationCmdArgs, i.e. the new item and
                // revision ids, not from the revised core object.
                ITcGatewayObject revisedTcGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(m_CreationCmdArgs);
                if (!CheckOut(revisedTcGatewayObject))
                {
                    return false;
                }

                // Linking runs only for projects; libraries pass straight through.
                if (!ManageProjectLibraryLinking(revisedObject, revisedTcGatewayObject))
                {
                    return false;
                }

                // The previous revision is checked in only after the new one is checked out and
                // linked.
                AutoCheckInPrevisousRevision(previousTcGatewayObject, isProjectOrLibraryObjectReadOnly);

                // Display feedback infto only in case of success
                DisplayFeedbackInfoTab(revisedTcGatewayObject, false);
                return true;
            }
            finally
            {
                // Restore the storage settings to default
                this.StorageSettingsManager.RestoreStorageSettingsPath(currenVersionedObjectType);
            }
        }

        /// <summary>
        /// Shows the revision view modally and returns its result; the view gets the same container
        /// that SetRevisedVersioningObjectPropCollection reads afterwards, so the entered values
        /// travel through m_PropertyContainer, not through the return value.
        /// </summary>
        private DialogResult GetRevisionCreationDialogResult(ICoreObject projectOrLibraryObject)
        {
            TcGatewayDialogWindowHelper tcGatewayDialogWindowHelper = new TcGatewayDialogWindowHelper();
            NameObjectCollection viewResourceParams = new NameObjectCollection()
            {
                    { "PropertyContainer", m_PropertyContainer},
                    { "ProjectOrLibraryObject", projectOrLibraryObject},
                    { "OriginalVersioningObjProp", m_OriginalVersioningObjProp}
            };
            return ((ITcGatewayDialogWindowHelper)tcGatewayDialogWindowHelper).ShowDialog("Siemens.Automation.TcGateway.Ui.TcRevisionView", viewResourceParams, m_ViewWorkingContext, TcGatewayUiResources.ReviseCaption);
        }

        /// <summary>
        /// Reads ItemId and RevisionId from m_CreationCmdArgs, so it must run after
        /// SetRevisedVersioningObjectPropCollection; the source path identifies the object being
        /// revised.
        /// </summary>
        private CommandResult ExecutePreCreationCheck(ICoreObject projectOrLibraryObject)
        {
            NameObjectCollection commandArguments = new NameObjectCollection()
            {
                {
                    "ItemId",
                    m_CreationCmdArgs["ItemId"]
                },
                {
                    "RevisionId",
                    m_CreationCmdArgs["RevisionId"]
                },
                {
                    "SourceObjectPath",
                    projectOrLibraryObject.Persistence.ProjectPath
                }
            };
            return TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.PreCreateRevisionCheck", null,
                commandArguments, true);
        }

        /// <summary>
        /// On Fail the exception is shown under this strategy's caption and null is returned; on
        /// other codes the return value is cast, so a result of another type also yields null,
        /// without a message.
        /// </summary>
        private IVersionInformation GetCurrentRevisionInformation(ITcGatewayObject tcGatewayObject, ICoreObject projectOrLibraryObject)
        {
            var blCommandArgument = new NameObjectCollection(1);
            blCommandArgument.Add("TcGatewayObject", tcGatewayObject);
            var blReturnValue = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.Bl.GetRevisionInformation",
                new ICoreObject[] { projectOrLibraryObject }, blCommandArgument, true);
            if (blReturnValue.ReturnCode == CommandReturnCodes.Fail)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService,
                    m_CommandProcessor, blReturnValue.Exception, CreationStratergyMessageBoxCaption);
                return null;
            }
            return blReturnValue.ReturnValue as IVersionInformation;
        }

        /// <summary>
        /// This method closes the reopens the object provided
        /// </summary>
        /// <param name="commandObject">commandObject to be closed</param>
        /// <param name="curreVersionedObjectType">VersionedObjectType of given command object</param>
        /// <returns>Highest revision object</returns>
        private ICoreObject ReopenInWriteMode(object commandObject, VersionedObjectType curreVersionedObjectType)
        {
            // The given object is closed and the copy at TcCacheCompletePath is opened; Revise
            // replaces its reference with the returned object.
            m_OpenCloseManager.Close(commandObject, curreVersionedObjectType, false);
            return m_OpenCloseManager.Open(m_CreationCmdArgs["TcCacheCompletePath"].ToString(), false, curreVersionedObjectType, false);
        }

        private bool ManageProjectLibraryLinking(object commandObject, ITcGatewayObject revisedTcGatewayObject)
        {
            if (revisedTcGatewayObject.Type == VersionedObjectType.Project)
            {
                if (!ProjectLinkCreator.CreateProjectLibraryLink(commandObject, revisedTcGatewayObject, CreationStratergyMessageBoxCaption))
                {
                    return false;
                }
            }
            return true;
        }

        private void SetOriginalVersioningObjectPropCollection(ICoreObject projectOrLibraryObject)
        {
            // Replaces the collection on every call, so entries added in a previous Create do not
            // carry over.
            m_OriginalVersioningObjProp = m_CoreObjectUtil.CreateVersioningNameObjCollection(projectOrLibraryObject);
        }

        private ICoreObject Revise(ICoreObject projectOrLibraryObject, string originalProjectLibraryStarterFilePath, VersionedObjectType curreVersionedObjectType)
        {
            // Captured before SaveAs; passed down as the read-mode flag for reopening the original
            // during rollback.
            var ispreviousProjectLibraryStarterFileReadOnly = projectOrLibraryObject.IsReadOnly;
            bool isDirectoryAlreadyExists;
            // SaveAs writes the copy to TcCacheCompletePath and reports through
            // isDirectoryAlreadyExists whether the target folder already existed.
            ICoreObject newVersionedObject = GatewaySaveManager.SaveAs(projectOrLibraryObject, m_CreationCmdArgs["TcCacheCompletePath"].ToString(), m_CommandProcessor, out isDirectoryAlreadyExists);
            // The message names the parent folder of the target path; execution continues, and
            // only a null newVersionedObject stops Revise.
            if (isDirectoryAlreadyExists)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, CreationStratergyMessageBoxCaption,
                    "SaveAsFailure", new MessageCellParameters(null, new object[]
                    {
                        System.IO.Directory.GetParent(m_CreationCmdArgs["TcCacheCompletePath"].ToString()).FullName
                    }));
            }
            // A read-only copy is closed and reopened in write mode so the attributes and save
            // below can change it.
            if (newVersionedObject != null && newVersionedObject.Persistence.IsReadOnly)
            {
                // While commiting the save as on previous revision, it internally calls open in write mode, see ticket creation flow
                newVersionedObject = ReopenInWriteMode(newVersionedObject, curreVersionedObjectType);
            }

            if (newVersionedObject == null)
            {
                return null;
            }

            // Tags the copy with the new item and revision ids before it is saved.
            SetExpandoAttributes(newVersionedObject, m_CreationCmdArgs["ItemId"].ToString(),
                m_CreationCmdArgs["RevisionId"].ToString());

            // After save as operation, try to save the new object so that its files are saved to its own stager.
            GatewaySaveManager.Save(newVersionedObject);

            // Registration sends the original properties plus the dialog values; on failure that
            // call has already rolled the copy back, so null is returned with no further cleanup.
            IVersionInformation versionInformation = ExecuteBlCreateRevisionCommand(newVersionedObject,
                m_OriginalVersioningObjProp, originalProjectLibraryStarterFilePath, ispreviousProjectLibraryStarterFileReadOnly);
            if (versionInformation == null)
            {
                return null;
            }
            // Writes a version info file into the new revision folder with the server's dataset
            // version id and the string "False".
            CreateVersionInfoFile(m_CreationCmdArgs["GetRevisionFolderPath"].ToString(), versionInformation.DatasetVersionId, bool.FalseString);

            return newVersionedObject;
        }

        /// <summary>
        /// This method set the revised versioning object dynamic properties
        /// </summary>
        private void SetRevisedVersioningObjectPropCollection(ICoreObject projectOrLibraryObject)
        {
            // The dialog's id is trimmed; empty or blank means the next id is computed. Example: "
            // B " becomes "B", while "   " becomes empty and triggers GetNextRevisionId.
            var revisionId = m_PropertyContainer["RevisionId"].PropertyValue as string;
            revisionId = revisionId?.Trim();
            if (string.IsNullOrEmpty(revisionId))
            {
                revisionId = GetNextRevisionId(projectOrLibraryObject, m_OriginalVersioningObjProp);
                // Exception case handled in get next revision id.
                if (string.IsNullOrEmpty(revisionId))
                {
                    return;
                }
                // The computed id is written back so ExecuteBlCreateRevisionCommand, which reads
                // the container again, sends the same id.
                m_PropertyContainer["RevisionId"].PropertyValue = revisionId;
            }
            // Starts from a fresh copy of the object's versioning properties, then overrides
            // revision id and comment with the dialog values.
            m_CreationCmdArgs = m_CoreObjectUtil.CreateVersioningNameObjCollection(projectOrLibraryObject);
            m_CreationCmdArgs["RevisionId"] = revisionId;
            m_CreationCmdArgs["Comment"] = m_PropertyContainer["Comment"].PropertyValue as string;
            // The cache path is derived from these arguments, so it must follow the revision id
            // assignment.
            string tcCachePath = TcCacheManager.GetTcCacheFullPathForVersionedObject(m_CreationCmdArgs, projectOrLibraryObject);
            m_CreationCmdArgs.Add("TcCacheCompletePath", tcCachePath);
        }

        /// <summary>
        /// This method is used to perform auto check in previous selected dataset version in Tc, if it is readOnly and  checked out by current logged in user
        /// </summary>
        /// <param name="previousTcgatewayObj">previous selected dataset version object</param>
        private void AutoCheckInPrevisousRevision(ITcGatewayObject previousTcgatewayObj, bool ispreviousTcgatewayObjReadonly)
        {
            // A previous revision that was read-only when Create started is left alone.
            if (ispreviousTcgatewayObjReadonly)
            {
                return;
            }
            // The business-logic component is loaded from the object's working context; check-in
            // happens only when it loads and the connection is up.
            var businessLogicDlc = m_WorkingContext.DlcManager.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as ITcGatewayBusinessLogic;
            var businessLogicInstance = GetBusinessLogicInstance(m_WorkingContext);
            // Auto check in the readonly previous revision
            if (businessLogicDlc != null && businessLogicInstance.IsConnected)
            {
                // Fail shows the error under the auto check-in caption; otherwise the result is
                // compared as text, so only a value whose string form is exactly "True" triggers
                // CheckIn.
                var commandResult = businessLogicDlc.IsCheckOutByCurrentLoggedInUser(previousTcgatewayObj);
                if (commandResult.ReturnCode == CommandReturnCodes.Fail)
                {
                    string caption = TcGatewayUiResources.AutoCheckin;
                    var commandProcessor = m_WorkingContext.GetService("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
                    m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, commandProcessor, commandResult.Exception, caption);
                }
                else if (commandResult.ReturnValue.ToString() == bool.TrueString)
                {
                    CheckIn(previousTcgatewayObj);
                }
            }
        }

        /// <summary>
        /// This method get the changed/revised container properties and execute backend command to created revision 
        /// </summary>
        /// <param name="revisedCoreObject">revised version dataset</param>
        /// <param name="originalVersioningObjProperties">container which contains the user changes</param>
        /// <param name="originalStarterFilePath">original dataset version starter file path</param>
        /// <param name="isRollbackReopenedInReadMode">Indicates is the render to be reopend in read mode in rollback case.</param>
        /// <returns>version information object which getting from backend</returns>
        private IVersionInformation ExecuteBlCreateRevisionCommand(ICoreObject revisedCoreObject, NameObjectCollection originalVersioningObjProperties, string originalStarterFilePath, bool isRollbackReopenedInReadMode)
        {
            // Builds the server object from the original properties and overlays the dialog's
            // comment and trimmed revision id; an additional-properties entry that is not a list
            // becomes null.
            ITcGatewayObject originalTcGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(originalVersioningObjProperties);
            originalTcGatewayObject.Comment = m_PropertyContainer["Comment"].PropertyValue as string;
            originalTcGatewayObject.NewRevisionId = (m_PropertyContainer["RevisionId"].PropertyValue as string)?.Trim();
            originalTcGatewayObject.AdditionalProperties = originalVersioningObjProperties["UserDefinedAdditionalProperties"]
                as List<ITcAdditionalProperties>;

            NameObjectCollection commandArgs = new NameObjectCollection(1);
            commandArgs.Add("TcGatewayObject", originalTcGatewayObject);
            CommandResult blReturnValue = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor,
                "TcGateway.BL.CreateRevision", new ICoreObject[] { revisedCoreObject }, commandArgs, true);
            // && binds tighter than ||, so a silent rollback happens for Success with a null
            // return value, or for any Exception code.
            if (blReturnValue.ReturnValue == null && blReturnValue.ReturnCode == CommandReturnCodes.Success ||
                blReturnValue.ReturnCode == CommandReturnCodes.Exception)
            {
                // Rollback in case of operation failure.
                RollBackCreateRevision(revisedCoreObject, originalStarterFilePath, m_CreationCmdArgs["GetRevisionFolderPath"].ToString(),
                    isRollbackReopenedInReadMode);
                return null;
            }
            // Fail is the only case that shows a message before rolling back; other codes fall
            // through to the cast below.
            if (blReturnValue.ReturnCode == CommandReturnCodes.Fail)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor, blReturnValue.Exception, CreationStratergyMessageBoxCaption);
                // Rollback in case of operation failure.
                RollBackCreateRevision(revisedCoreObject, originalStarterFilePath, m_CreationCmdArgs["GetRevisionFolderPath"].ToString(),
                    isRollbackReopenedInReadMode);
                return null;
            }
            return blReturnValue.ReturnValue as IVersionInformation;
        }

        /// <summary>
        /// Undoes a revision: it closes the copy, deletes the new revision folder, then reopens the
        /// original starter file with the read-mode flag captured in Revise. The type is read first
        /// because the object is closed next.
        /// </summary>
        private void RollBackCreateRevision(ICoreObject revisedCoreObject, string originalStarterFilePath, string newRevisionFolderPath, bool isRollbackReopenedInReadMode)
        {
            VersionedObjectType curreVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType(revisedCoreObject);

            m_OpenCloseManager.Close(revisedCoreObject, curreVersionedObjectType, false);

            // Delete the new created revision directory
            TcGatewayCommonUtils.DeleteLibraryDirectory(newRevisionFolderPath);

            m_OpenCloseManager.Open(originalStarterFilePath, isRollbackReopenedInReadMode, curreVersionedObjectType, false);
        }
    }
}

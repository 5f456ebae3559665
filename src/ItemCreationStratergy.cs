/*
 * Creates a new versioned item from the project or library that a command points at. Create runs
 * the steps in a fixed order: it caches storage settings, checks the TcCache path and the
 * reference-project state, shows the creation dialog, and fills m_CreationCmdArgs with ids and
 * paths. It then runs the pre-check and pre-operation commands, saves a copy into the cache folder
 * and registers it through the CreateItem business-logic command. Last, it checks the item out,
 * links or subscribes projects, and checks the parent back in. m_CreationCmdArgs is shared state
 * that every step after the dialog reads, and storage settings are restored in a finally block on
 * every return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.DomainServices.Interfaces;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Creation strategy that saves an open project or library as a new item. One instance keeps
    /// its argument collection from the most recent Create call.
    /// </summary>
    internal class ItemCreationStratergy : AbstractCreationStratergy
    {
        private IWorkingContext m_WorkingContext;
        private string m_FeedbackMsgCaption;
        /// <summary>
        /// Recreated by each dialog run with only "Type" set, then filled by the dialog presenter,
        /// the id lookup and the cache-path step. Later steps read keys from it that this class
        /// never adds itself, such as "LibraryRootFolder" and "OriginalPath".
        /// </summary>
        private NameObjectCollection m_CreationCmdArgs;
        private IGatewayTcCacheManager m_TcCacheManager;
        private IItemCreationDialogPresenter m_CreationDialogPresenter;
        private IOpenCloseManager m_OpenCloseManger;

        /// <summary>
        /// This constructor is to work on Project Browser ViewContext
        /// </summary>
        /// <param name="settingsService"></param>
        /// <param name="viewContext"></param>
        /// <param name="commandProcessor"></param>
        /// <param name="feedbackService"></param>
        /// <param name="tcGatewayFeebackMessagesHelper"></param>
        /// <param name="coreObjectUtil"></param>
        /// <param name="openCloseManager"></param>
        /// <param name="feedbackMsgCaption"></param>
        public ItemCreationStratergy(ISettingsService settingsService, IWorkingContext viewContext,
            ICommandProcessor commandProcessor,
            IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper,
            ICoreObjectUtil coreObjectUtil, IOpenCloseManager openCloseManager, string feedbackMsgCaption)
            : base(feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, settingsService)
        {
            // The cache manager and the dialog presenter are not injected here; their properties
            // build them on first use.
            this.m_WorkingContext = viewContext;
            this.m_FeedbackMsgCaption = feedbackMsgCaption;
            this.m_OpenCloseManger = openCloseManager;
        }

        public override string CreationStratergyMessageBoxCaption
        {
            get
            {
                return this.m_FeedbackMsgCaption;
            }
        }

        /// <summary>
        /// Builds a default presenter on first access and reuses it for every later dialog from
        /// this instance.
        /// </summary>
        private IItemCreationDialogPresenter DialogPresenter
        {
            get
            {
                if (this.m_CreationDialogPresenter == null)
                {
                    this.m_CreationDialogPresenter = new ItemCreationDialogPresenter();
                }

                return this.m_CreationDialogPresenter;
            }
        }

        /// <summary>
        /// Stays null while m_WorkingContext is null; once built, the same manager serves every
        /// call.
        /// </summary>
        internal IGatewayTcCacheManager TcCacheManager
        {
            get
            {
                if (this.m_WorkingContext != null && this.m_TcCacheManager == null)
                {
                    this.m_TcCacheManager = new TcGatewayCacheManager(this.m_WorkingContext);
                }

                return this.m_TcCacheManager;
            }
        }

        /// <summary>
        /// Creates a new library or project on Teamcenter
        /// </summary>
        public override bool Create(object commandObject)
        {
            // check for preconditions
            ICoreObject projectOrLibraryObject = this.m_CoreObjectUtil.GetCoreObject(commandObject);
            // A command object that yields no core object ends the creation before any settings
            // are touched.
            if (projectOrLibraryObject == null)
            {
                return false;
            }

            VersionedObjectType currentVersionedObjectType = this.m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
            // Caching happens before the try, so the finally below restores settings only when
            // caching itself has completed.
            this.StorageSettingsManager.CacheStorageSettingsPath(currentVersionedObjectType);

            try
            {
                // Captured before anything saves, closes or reopens the object;
                // AutoCheckInParentItem uses it to skip check-in for read-only sources.
                bool isOriginalObjectReadOnly = projectOrLibraryObject.IsReadOnly;
                // Taken before CreateItem runs, so it describes the source item, which may be
                // checked in at the end.
                ITcGatewayObject previousGatewayObject = this.GetPreviousVersionObjectDetails(projectOrLibraryObject);

                if (!this.ValidateTcCachePath(this.TcCacheManager.TcCache))
                {
                    return false;
                }

                if (currentVersionedObjectType == VersionedObjectType.Project)
                {
                    // Only projects get this check; a primary project opened as a reference
                    // project shows an info message and stops the creation.
                    if (this.m_CoreObjectUtil.IsPrimaryProjectOpenedAsReferenceProject(this.m_WorkingContext))
                    {
                        this.DisplayFeedBackMessage(this.m_FeedbackMsgCaption, "ReferenceProjectOpenedInfo", null);
                        return false;
                    }
                }

                // Read before creation because it decides both project-library linking and the
                // parent check-in after the item exists.
                bool isPreviouslyVersioned = this.m_CoreObjectUtil.IsVersioned(projectOrLibraryObject);
                // Must come before PopulateCreationCmdArgCollection, because it replaces
                // m_CreationCmdArgs; cancelling the dialog returns false.
                if (!this.GetCreateItemDialogResult(currentVersionedObjectType, projectOrLibraryObject))
                {
                    return false;
                }

                if (!this.PopulateCreationCmdArgCollection(projectOrLibraryObject))
                {
                    return false;
                }

                // Needs ItemId, RevisionId and TcCacheCompletePath, so it must follow
                // PopulateCreationCmdArgCollection. Only an Error return code stops creation here.
                CommandResult preCheckResult = this.ExecutePreCreationCheck(projectOrLibraryObject);
                if (preCheckResult.ReturnCode == CommandReturnCodes.Error)
                {
                    this.DisplayGatewayErrorMessage(preCheckResult);
                    return false;
                }

                CommandResult itemCreationPreProcessingResult = this.ExecutePreCreationOperation(projectOrLibraryObject);
                if (itemCreationPreProcessingResult.ReturnCode == CommandReturnCodes.Error)
                {
                    this.DisplayGatewayErrorMessage(itemCreationPreProcessingResult);
                    return false;
                }

                // Null means the save-as or the business-logic creation failed or was cancelled;
                // any rollback has already happened inside.
                ICoreObject createdCoreObject = this.CreateItem(projectOrLibraryObject, currentVersionedObjectType);
                if (createdCoreObject == null)
                {
                    return false;
                }

                // Built from the same arguments CreateItem used, so it names the item just
                // registered. The CheckOut result is not inspected.
                ITcGatewayObject createdGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(this.m_CreationCmdArgs);
                this.CheckOut(createdGatewayObject);
                if (!this.ManageProjectLibraryLinking(currentVersionedObjectType, isPreviouslyVersioned, createdGatewayObject, createdCoreObject))
                {
                    return false;
                }

                // Runs only after linking succeeded; a linking failure returns without checking in
                // the parent.
                this.AutoCheckInParentItem(isPreviouslyVersioned, previousGatewayObject, isOriginalObjectReadOnly);
                this.DisplayCreationFeedback(currentVersionedObjectType, createdGatewayObject);
                return true;
            }
            finally
            {
                // Runs on every exit after caching, including early false returns and exceptions.
                this.StorageSettingsManager.RestoreStorageSettingsPath(currentVersionedObjectType);
            }
        }

        private CommandResult ExecutePreCreationOperation(ICoreObject sourceObject)
        {
            // Passes the source object itself; the caller reacts only to an Error return code.
            NameObjectCollection preCreationCommandParameters = new NameObjectCollection { { "SourceObject", sourceObject } };
            CommandResult preCreationOperationCmdResult = TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor, "TcGateway.BL.PreCreateItemOperation", null, preCreationCommandParameters);
            return preCreationOperationCmdResult;
        }

        private CommandResult ExecutePreCreationCheck(ICoreObject sourceObject)
        {
            // Gives the pre-check the chosen ids, the source file path and the target cache path,
            // so it can refuse before anything is written.
            NameObjectCollection preCreationCommandParameters = new NameObjectCollection
            {
                { "ItemId", this.m_CreationCmdArgs["ItemId"] },
                { "RevisionId", this.m_CreationCmdArgs["RevisionId"] },
                { "SourceObjectPath", sourceObject.Persistence.ProjectPath },
                { "TcCacheCompletePath", this.m_CreationCmdArgs["TcCacheCompletePath"] }
            };
            CommandResult preCreationOperationCmdResult = TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor, "TcGateway.BL.PreCreateItemCheck", null, preCreationCommandParameters);
            return preCreationOperationCmdResult;
        }

        private ICoreObject ReopenInWriteMode(Object commandObject, VersionedObjectType curreVersionedObjectType)
        {
            // Closes the read-only copy first, then opens the file at TcCacheCompletePath with the
            // read-only flag false. The object returned by Open replaces the closed one.
            this.m_OpenCloseManger.Close(commandObject, curreVersionedObjectType, false);
            return this.m_OpenCloseManger.Open(this.m_CreationCmdArgs["TcCacheCompletePath"].ToString(), false, curreVersionedObjectType, false);
        }

        private void AutoCheckInParentItem(bool isPreviouslyVersioned, ITcGatewayObject previousTcgatewayObj, bool ispreviousTcgatewayObjReadonly)
        {
            // A source that was read-only when creation started is never checked in.
            if (ispreviousTcgatewayObjReadonly)
            {
                return;
            }

            if (isPreviouslyVersioned)
            {
                // Loads the business-logic component to ask about the lock; check-in is attempted
                // only when it loads and the business logic is connected.
                IBusinessLogicLockManager businessLogicLockManager = this.m_WorkingContext.DlcManager.Load(
                    "Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as ITcGatewayBusinessLogic;
                ITcGatewayBusinessLogic businessLogic = this.GetBusinessLogicInstance(this.m_WorkingContext);
                if (businessLogicLockManager != null && businessLogic.IsConnected)
                {
                    CommandResult isObjectLocked = businessLogicLockManager.IsCheckOutByCurrentLoggedInUser(previousTcgatewayObj);
                    // A failed lock query shows its exception under the auto check-in caption and
                    // leaves the parent checked out.
                    if (isObjectLocked.ReturnCode == CommandReturnCodes.Error)
                    {
                        String caption = TcGatewayUiResources.AutoCheckin;
                        this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, this.m_WorkingContext.GetService(
                            "Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor, isObjectLocked.Exception, caption);
                        return;
                    }

                    // Checks in only when the return value prints as "True", meaning the parent is
                    // checked out by the current user.
                    if (isObjectLocked.ReturnValue.ToString() == true.ToString())
                    {
                        this.CheckIn(previousTcgatewayObj);
                    }
                }
            }
        }

        private void ExecuteBlLibraryEventSubscription(ICoreObject projectOrLibraryObject)
        {
            // Uses the command processor from the created object's own working context rather than
            // m_CommandProcessor. The command's result is ignored.
            IWorkingContextProvider workingContextProvider = (projectOrLibraryObject as IServiceProvider).GetService(typeof(IWorkingContextProvider))
                as IWorkingContextProvider;
            ICommandProcessor commandProcessor = workingContextProvider.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor;
            TcGatewayCommonUtils.CreateAndExecuteCommand(commandProcessor, "TcGateway.BL.LibraryEventSubscription");
        }

        private void ShowItemCreationSuccessMessage(VersionedObjectType curreVersionedObjectType)
        {
            // Defaults to the library message and switches to the project message only for
            // projects. The caption is the save-as caption, not the strategy caption.
            string messageID = "LibraryCreationSuccess";
            if (curreVersionedObjectType == VersionedObjectType.Project)
            {
                messageID = "ProjectCreationSuccess";
            }

            this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService,
                    TcGatewayUiResources.SaveItemAsCaption, messageID);
        }

        private void DisplayCreationFeedback(VersionedObjectType curreVersionedObjectType, ITcGatewayObject createdGatewayObject)
        {
            this.ShowItemCreationSuccessMessage(curreVersionedObjectType);
            // The second argument is true here after a successful creation.
            this.DisplayFeedbackInfoTab(createdGatewayObject, true);
        }

        private bool ManageProjectLibraryLinking(VersionedObjectType curreVersionedObjectType, bool isPreviouslyVersioned, ITcGatewayObject createdGatewayObject, ICoreObject createdCoreObject)
        {
            // Libraries skip all linking and always return true.
            if (curreVersionedObjectType == VersionedObjectType.Project)
            {
                // if library is saved as /saveas project, Create project-library link
                if (isPreviouslyVersioned)
                {
                    // A project saved from an already versioned source gets a project-library
                    // link; a failed link makes Create return false before the parent check-in.
                    if (!this.ProjectLinkCreator.CreateProjectLibraryLink(createdCoreObject, createdGatewayObject, this.CreationStratergyMessageBoxCaption))
                    {
                        return false;
                    }
                }
                else
                {
                    // A project that was not versioned before gets the library event subscription
                    // instead of a link.
                    this.ExecuteBlLibraryEventSubscription(createdCoreObject);
                }
            }

            return true;
        }

        private Dictionary<string, string> GetTeamCenterTypeAndSubTypes(VersionedObjectType curreVersionedObjectType)
        {
            NameObjectCollection getTypeAndSubTypeCmdParameters = new NameObjectCollection();
            getTypeAndSubTypeCmdParameters.Add("Type", curreVersionedObjectType);
            CommandResult cmdExecutionResult = TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor,
                "TcGateway.Bl.GetTypeAndSubTypes", null, getTypeAndSubTypeCmdParameters);
            // Yields null when the command returns anything other than a string dictionary; the
            // result is handed straight to the dialog.
            return cmdExecutionResult.ReturnValue as Dictionary<string, string>;
        }

        private bool GetCreateItemDialogResult(VersionedObjectType currentVersionedObjectType, ICoreObject sourceObject)
        {
            IPropertyContainer createItemContainer = new TcNewItemPropertyContainer();
            // Prefills the dialog's name field with the source object's display name.
            createItemContainer["Name"].PropertyValue = this.m_CoreObjectUtil.GetDisplayName(sourceObject as IBrowsable);
            // Resets the argument collection with only the type, so values from an earlier Create
            // call do not leak into this one.
            this.m_CreationCmdArgs = new NameObjectCollection() { { "Type", currentVersionedObjectType } };
            DialogResult dlgResult = this.DialogPresenter.ShowCreateItemDialog(this.m_WorkingContext, createItemContainer, this.m_CreationCmdArgs, this.GetTeamCenterTypeAndSubTypes(currentVersionedObjectType));

            return dlgResult == DialogResult.OK;
        }

        private ICoreObject CreateItem(ICoreObject projectOrLibraryObject, VersionedObjectType curreVersionedObjectType)
        {
            // Saves the source first so that the save-as copies its current state.
            GatewaySaveManager.Save(projectOrLibraryObject);

            // Kept so a rollback can reopen the source in the same read-only mode it had before.
            bool isOriginLibraryReadOnly = projectOrLibraryObject.IsReadOnly;
            bool operationRolledBack;
            ICoreObject createdItem = GatewaySaveManager.SaveAs(
                projectOrLibraryObject,
                this.m_CreationCmdArgs["TcCacheCompletePath"].ToString(),
                this.m_CommandProcessor,
                out operationRolledBack);

            if (operationRolledBack)
            {
                // Reports the failed save-as with the parent of the target path, e.g. a target of
                // ...\Rev\item yields ...\Rev. Execution continues, so a returned object is still
                // processed.
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, this.CreationStratergyMessageBoxCaption, "SaveAsFailure",
                    new MessageCellParameters(null, new object[] { Directory.GetParent(this.m_CreationCmdArgs["TcCacheCompletePath"].ToString()).FullName }));
            }

            // A copy that opens read-only is reopened writable, because the attributes and save
            // below need write access.
            if (createdItem != null && createdItem.Persistence.IsReadOnly)
            {
                createdItem = this.ReopenInWriteMode(createdItem, curreVersionedObjectType);
            }

            if (createdItem == null)
            {
                return null;
            }

            // Stores ItemId and RevisionId on the new object and saves again, so the ids are on
            // disk before the business-logic command runs.
            this.SetExpandoAttributes(createdItem, this.m_CreationCmdArgs["ItemId"].ToString(), this.m_CreationCmdArgs["RevisionId"].ToString());
            GatewaySaveManager.Save(createdItem);

            ITcGatewayObject tcgatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(this.m_CreationCmdArgs);
            tcgatewayObject.AdditionalProperties = this.m_CreationCmdArgs["UserDefinedAdditionalProperties"] as List<ITcAdditionalProperties>;

            // Passes the source's original read-only flag, which the rollback uses when it reopens
            // the source.
            IVersionInformation versionInfoItem = this.ExecuteBlCreateItemCommand(tcgatewayObject, createdItem, this.m_CreationCmdArgs, isOriginLibraryReadOnly);

            if (versionInfoItem == null)
            {
                return null;
            }

            // Writes the version info file into the revision folder with the returned dataset
            // version id and "False".
            this.CreateVersionInfoFile(this.m_CreationCmdArgs["GetRevisionFolderPath"].ToString(), versionInfoItem.DatasetVersionId, bool.FalseString);

            return createdItem;
        }

        private IVersionInformation ExecuteBlCreateItemCommand(ITcGatewayObject tcGatewayObject, ICoreObject projectOrLibraryObject, NameObjectCollection itemCreationCmdArgs, bool isRollbackReopenedInReadMode)
        {
            NameObjectCollection cmdExecutionParam = new NameObjectCollection(1) { { "TcGatewayObject", tcGatewayObject } };
            ICoreObject[] executionContext = new ICoreObject[] { projectOrLibraryObject };
            CommandResult cmdExecutionResult = TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor, "TcGateway.BL.CreateItem", executionContext, cmdExecutionParam);

            // Cancel rolls back silently, while Error below shows the exception first and then
            // rolls back. Any other code falls through to the cast.
            if (cmdExecutionResult.ReturnCode == CommandReturnCodes.Cancel)
            {
                this.RollBackItemCreation(projectOrLibraryObject, itemCreationCmdArgs, isRollbackReopenedInReadMode);
                return null;
            }

            if (cmdExecutionResult.ReturnCode == CommandReturnCodes.Error)
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, this.m_CommandProcessor, cmdExecutionResult.Exception, this.CreationStratergyMessageBoxCaption);
                this.RollBackItemCreation(projectOrLibraryObject, itemCreationCmdArgs, isRollbackReopenedInReadMode);
                return null;
            }

            // A return value that is not version information yields null without a rollback.
            return cmdExecutionResult.ReturnValue as IVersionInformation;
        }

        private void RollBackItemCreation(ICoreObject projectOrLibraryObject, NameObjectCollection versioningObjectProperties, bool isRollbackReopenedInReadMode)
        {
            VersionedObjectType curreVersionedObjectType = this.m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
            // Closes the new object before its folder is deleted, so no file in that folder is
            // still open.
            this.m_OpenCloseManger.Close(projectOrLibraryObject, curreVersionedObjectType, false);
            this.DeleteItemFolderFromTcCache(versioningObjectProperties["LibraryRootFolder"].ToString(), versioningObjectProperties["GetRevisionFolderPath"].ToString());
            // Reopens the source from OriginalPath, read-only only if it was read-only before
            // creation.
            this.m_OpenCloseManger.Open(versioningObjectProperties["OriginalPath"].ToString(), isRollbackReopenedInReadMode, curreVersionedObjectType, false);
        }

        private void DeleteItemFolderFromTcCache(string libraryRootFolder, string revisionFolderPath)
        {
            // If the root folder has more than one subfolder, e.g. two revisions, only the new
            // revision folder is deleted; with one or none, the whole root goes. A missing root
            // makes GetDirectories throw DirectoryNotFoundException.
            if (Directory.GetDirectories(libraryRootFolder).Length > 1)
            {
                TcGatewayCommonUtils.DeleteLibraryDirectory(revisionFolderPath);
            }
            else
            {
                TcGatewayCommonUtils.DeleteLibraryDirectory(libraryRootFolder);
            }
        }

        /// <summary>
        /// Fills the collection with parameters that would be used during item creation
        /// </summary>
        /// <param name="projectOrLibraryObject">Project Or Library Object</param>
        /// <returns>True if all the required details are populated</returns>
        private bool PopulateCreationCmdArgCollection(ICoreObject projectOrLibraryObject)
        {
            // Ids must be settled first, because the cache-path computation receives the whole
            // argument collection.
            if (!this.PopulateItemRevisionId(projectOrLibraryObject))
            {
                return false;
            }

            try
            {
                // Only AmbiguousStarterFileException is caught and shown; other exceptions
                // propagate to Create, whose finally still restores settings.
                string completeTcCachePath = this.TcCacheManager.GetTcCacheFullPathForVersionedObject(this.m_CreationCmdArgs, projectOrLibraryObject);
                this.m_CreationCmdArgs.Add("TcCacheCompletePath", completeTcCachePath);
            }
            catch (AmbiguousStarterFileException exception)
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, "Siemens.Automation.TcGateway.Basic.CommonFeedback", "CreateItemError",
                    this.CreationStratergyMessageBoxCaption, exception);
                return false;
            }

            // Maintain archive file path as empty during creation stratergy
            this.m_CreationCmdArgs.Add("ArchiveFilePath", string.Empty);
            return true;
        }

        private bool PopulateItemRevisionId(ICoreObject projectOrLibraryObject)
        {
            // When both ids are already filled, the collection is left as is and the method
            // returns true.
            if (string.IsNullOrEmpty(this.m_CreationCmdArgs["ItemId"].ToString())||
                 string.IsNullOrEmpty(this.m_CreationCmdArgs["RevisionId"].ToString()))
            {
                // An empty ItemId gets both ids from the server, but only empty fields are
                // overwritten, so a RevisionId the user typed is kept.
                if (string.IsNullOrEmpty(this.m_CreationCmdArgs["ItemId"].ToString()))
                {
                    // Calculate new ItemId and RevisionId if ItemId is empty
                    CommandResult idCmdResult = this.GetNextAvailableItemIdAndRevisionId();
                    if (idCmdResult.ReturnCode == CommandReturnCodes.Error)
                    {
                        this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, this.m_CommandProcessor, idCmdResult.Exception, this.CreationStratergyMessageBoxCaption);
                        return false;
                    }

                    Dictionary<string, string> itemAndRevisionIds = idCmdResult.ReturnValue as Dictionary<string, string>;
                    if (string.IsNullOrEmpty(this.m_CreationCmdArgs["ItemId"].ToString()))
                    {
                        this.m_CreationCmdArgs["ItemId"] = itemAndRevisionIds["ItemId"];
                    }

                    if (string.IsNullOrEmpty(this.m_CreationCmdArgs["RevisionId"].ToString()))
                    {
                        this.m_CreationCmdArgs["RevisionId"] = itemAndRevisionIds["RevisionId"];
                    }

                    return true;
                }
                else
                {
                    // ItemId is given but RevisionId is empty, so only the next revision is
                    // requested, using the object's current type and the chosen type from the
                    // dialog.
                    NameObjectCollection nameObjectCollection = new NameObjectCollection();
                    VersionedObjectType curreVersionedObjectType = this.m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
                    nameObjectCollection.Add("Type", curreVersionedObjectType);
                    nameObjectCollection.Add("TeamcenterType", this.m_CreationCmdArgs["TeamcenterType"]);
                    string nextRevisionId = this.GetNextRevisionId(projectOrLibraryObject, nameObjectCollection);

                    if (nextRevisionId != null)
                    {
                        this.m_CreationCmdArgs["RevisionId"] = nextRevisionId;
                        return true;
                    }

                    // A null revision id stops creation without a message from this method.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets the next available ItemId and RevisionId from Server
        /// </summary>
        /// <returns>Command Execution Result</returns>
        private CommandResult GetNextAvailableItemIdAndRevisionId()
        {
            // Sends the type and the chosen type from the argument collection; the caller handles
            // an Error result and reads ItemId and RevisionId from the returned dictionary.
            NameObjectCollection cmdExecutionParam = new NameObjectCollection();
            cmdExecutionParam.Add("Type", this.m_CreationCmdArgs["Type"]);
            cmdExecutionParam.Add("TeamcenterType", this.m_CreationCmdArgs["TeamcenterType"]);
            CommandResult cmdExecutionResult = TcGatewayCommonUtils.CreateAndExecuteCommand(
                this.m_CommandProcessor, "TcGateway.BL.BlAssignItemAndRevision", null, cmdExecutionParam);

            return cmdExecutionResult;
        }
    }
}

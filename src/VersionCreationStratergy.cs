/*
 * Creates a new Teamcenter version of a project or library for CheckInStrategy, which asks for one
 * only when the object is modified. Create reads ItemId, RevisionId, name and type from the core
 * object into a gateway object. It asks the user whether to continue when PreCreateVersionCheck
 * succeeds, runs PreCreateVersionOperation, records the modified state, then saves and runs
 * CreateVersion. After that it links projects to their libraries and logs a status message. A
 * successful CreateVersion writes the new dataset version id and IsModified False into the version
 * info XML. The working context found in Create also feeds the lazily created CacheManager.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.SettingsService;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This stratergy class has logic for versioning and revising Teamcenter projects and libraries.
    /// </summary>
    internal class VersionCreationStratergy : AbstractCreationStratergy
    {
        /// <summary>
        /// Caption for the message boxes raised here and for link creation; CheckInStrategy passes
        /// its check-in caption.
        /// </summary>
        private string m_FeedbackMsgCaption;
        /// <summary>
        /// Null until Create runs, then taken from the core object's IWorkingContextProvider.
        /// </summary>
        private IWorkingContext m_WorkingContext;
        private IGatewayTcCacheManager m_CacheManager;
        public VersionCreationStratergy(ISettingsService settingsService, ICommandProcessor commandProcessor, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, string feedbackMsgCaption)
            : base(feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, settingsService)
        {
            this.m_FeedbackMsgCaption = feedbackMsgCaption;
        }

        /// <summary>
        /// Returns the constructor's caption; Create passes it to project-library link creation,
        /// and CreateVersion titles its error box with it.
        /// </summary>
        public override string CreationStratergyMessageBoxCaption
        {
            get { return m_FeedbackMsgCaption; }
        }

        public IGatewayTcCacheManager CacheManager
        {
            get
            {
                // Created only once Create has set the working context; read earlier with nothing
                // assigned, it returns null. An assigned manager is kept and never replaced.
                if (m_WorkingContext != null && m_CacheManager == null)
                {
                    m_CacheManager = new TcGatewayCacheManager(m_WorkingContext);
                }
                return m_CacheManager;
            }
            set { m_CacheManager = value; }
        }

        public override bool Create(object commandObject)
        {
            var projectOrLibraryObject = m_CoreObjectUtil.GetCoreObject(commandObject);

            var versioningObjectProperties = PopulateVersioningObjectProperties(projectOrLibraryObject);
            var tcGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(versioningObjectProperties);

            // The core object must expose an IWorkingContextProvider service; otherwise the member
            // access on the null result throws before any Teamcenter command runs.
            m_WorkingContext = ((projectOrLibraryObject as IServiceProvider).GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider).WorkingContext;

            //Check whether project or library is stale in Teamcenter.
            //If so, ask user whether to continue; on 'No' stop without versioning.
            var commandResult = ExecutePreCreationCheck(tcGatewayObject, projectOrLibraryObject);
            // Success from the check is the case that prompts the user; any other code skips the
            // question and versioning goes on. Answering No returns true, so CheckInStrategy still
            // checks the object in, without a new version.
            if (commandResult.ReturnCode == CommandReturnCodes.Success)
            {
                var resultMessage = m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_FeedbackMsgCaption, "StaleDatasetOnSave", null);
                if (resultMessage == CommonServices.FeedbackService.ConfirmationResult.No)
                {
                    return true;
                }
            }

            //Execute operations like closing references before versioning.
            var commandResultOperation = ExecutePreCreationOperation(projectOrLibraryObject);
            // Only Error stops here; other codes such as Warning continue to versioning.
            if (commandResultOperation.ReturnCode == CommandReturnCodes.Error)
            {
                //Display appropriate error to end user.
                DisplayGatewayErrorMessage(commandResultOperation);
                return false;
            }

            // Records the modified state in the version info before versioning; if that write
            // reports failure, nothing is saved or versioned.
            if (!SetIsModifiedFlagToTrue(projectOrLibraryObject))
            {
                return false;
            }

            if (!CreateVersion(projectOrLibraryObject, tcGatewayObject))
            {
                return false;
            }

            if (!ManageProjectLibraryLinking(commandObject, tcGatewayObject))
            {
                return false;
            }
            //Dispaly appropriate message in information tab
            DisplayFeedBackInInfoTab(m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject));

            return true;
        }

        private CommandResult ExecutePreCreationOperation(ICoreObject projectOrLibraryObject)
        {
            NameObjectCollection args = new NameObjectCollection()
            {
                {"SourceObject", projectOrLibraryObject}
            };
            // Passes the core object as SourceObject; Create checks only whether the result code
            // is Error.
            return TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.PreCreateVersionOperation", null, args, true);
        }

        private CommandResult ExecutePreCreationCheck(ITcGatewayObject tcGatewayObject, ICoreObject projectOrLibraryObject)
        {
            NameObjectCollection arguments = new NameObjectCollection();
            arguments.Add("TcGatewayObject", tcGatewayObject);
            arguments.Add("CoreObject", projectOrLibraryObject);
            // Create reads only the result code of this check to decide whether to ask about
            // staleness; the return value is not used.
            return TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.PreCreateVersionCheck", null, arguments, true);
        }
        
        private bool SetIsModifiedFlagToTrue(ICoreObject projectOrLibraryObject)
        {
            return UpdateVersionInfoFile(projectOrLibraryObject, true);
        }

        private bool ManageProjectLibraryLinking(object commandObject, ITcGatewayObject tcGatewayObject)
        {
            // Only projects get a project-library link; libraries and any other type return true
            // at once.
            if (tcGatewayObject.Type == VersionedObjectType.Project)
            {
                if (ProjectLinkCreator.CreateProjectLibraryLink(commandObject, tcGatewayObject, CreationStratergyMessageBoxCaption) == false)
                {
                    return false;
                }
            }
            return true;
        }

     
        private bool CreateVersion(ICoreObject projectOrLibraryObject, ITcGatewayObject tcGatewayObject)
        {
            // The object is saved before the CreateVersion command, which gets the core object as
            // its command object and the gateway object as an argument.
            GatewaySaveManager.Save(projectOrLibraryObject);
            var arguments = new NameObjectCollection(1);
            arguments.Add("TcGatewayObject", tcGatewayObject);
            var revisionResult = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.CreateVersion", new ICoreObject[] { projectOrLibraryObject }, arguments, true);
            
            // Cancelled, or Warning with no return value, returns false without a message, and
            // Error shows the exception. Any other code, such as Warning with a value, reaches the
            // version info update.
            if ((revisionResult.ReturnValue == null && revisionResult.ReturnCode == CommandReturnCodes.Warning)||revisionResult.ReturnCode == CommandReturnCodes.Cancelled)
            {
                return false;
            }
            if (revisionResult.ReturnCode == CommandReturnCodes.Error)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor, revisionResult.Exception, CreationStratergyMessageBoxCaption);
                return false;
            }

            // ReturnValue is taken as the new version information. Its DatasetVersionId and
            // IsModified false are written, so IsVersionedProjectLibraryModified reads the file as
            // unmodified until something marks it again.
            UpdateVersionInfoFileVersionNumber(projectOrLibraryObject, revisionResult.ReturnValue as IVersionInformation);
            return true;
        }

        private void UpdateVersionInfoFileVersionNumber(ICoreObject projectOrLibraryObject, IVersionInformation newVersionInformation)
        {
            UpdateVersionInfoFile(projectOrLibraryObject, newVersionInformation, false);//isModified = false
        }

        /// <summary>
        /// Method to get properties for versioning and revising project or library.
        /// </summary>
        /// <param name="projectOrLibraryObject"></param>
        /// <returns></returns>
        private NameObjectCollection PopulateVersioningObjectProperties(ICoreObject projectOrLibraryObject)
        {
            // Four entries that TcGatewayCommonUtils.CreateTcGatewayObject turns into the gateway
            // object used by every later step of Create.
            NameObjectCollection versioningObjProperties = new NameObjectCollection()
            {
                { "ItemId", m_CoreObjectUtil.GetExpandoAttributeValue(projectOrLibraryObject, "ItemId") },
                { "RevisionId", m_CoreObjectUtil.GetExpandoAttributeValue(projectOrLibraryObject, "RevisionId") },
                { "Name", m_CoreObjectUtil.GetDisplayName(projectOrLibraryObject as IBrowsable) },
                { "Type",m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject)}
            };
            return versioningObjProperties;
        }

        private void DisplayFeedBackInInfoTab(VersionedObjectType currentVersionedObjectType)
        {
            // Two separate checks: a library or a project logs its own status message, and any
            // other VersionedObjectType logs nothing.
            if (currentVersionedObjectType == VersionedObjectType.ProjectLibrary)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "LibrarySaveVersionSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("LibraryReviseItemSuccessInfoText") }));
            }

            if (currentVersionedObjectType == VersionedObjectType.Project)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "ProjectSaveVersionSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("ProjectReviseItemSuccessInfoText") }));
            }
        }

        /// <summary>
        /// This method is responsible for updating version information xml file.
        /// </summary>
        /// <param name="projectOrLibraryObject"></param>
        /// <param name="newVersionInformation"></param>
        /// <param name="isModified"></param>
        private void UpdateVersionInfoFile(ICoreObject projectOrLibraryObject, IVersionInformation newVersionInformation, bool isModified)
        {
            // The dataset version id is written before the modified flag; newVersionInformation
            // must be non-null, since its DatasetVersionId is read here.
            string versionInfoXmlPath = m_CoreObjectUtil.GetVersionInfoXmlPath(projectOrLibraryObject);
            UpdateVersionInfoDatasetVersionId(versionInfoXmlPath, newVersionInformation.DatasetVersionId);
            UpdateVersionInfoIsModified(versionInfoXmlPath, isModified);
        }

        private void UpdateVersionInfoDatasetVersionId(string versionInfoXmlPath, string datasetVersionId)
        {
            VersionInfoManager.WriteToElement(versionInfoXmlPath, "DatasetVersionId", datasetVersionId);
        }

        private void UpdateVersionInfoIsModified(string versionInfoXmlPath, bool isModified)
        {
            // Stores "True" or "False", the text that IsVersionedProjectLibraryModified converts
            // back with Convert.ToBoolean.
            VersionInfoManager.WriteToElement(versionInfoXmlPath, "IsModified", isModified.ToString());
        }
    }
}

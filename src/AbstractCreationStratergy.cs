/*
 * Provides a base for create strategies that share services passed to the constructor and helpers
 * built lazily on first property access. A setter can replace any of these helpers before first
 * use. Subclasses implement Create by chaining the protected steps: checking gateway objects out
 * and in, fetching the next revision id, writing version information as expando attributes, and
 * reading or writing the IsModified flag in the version info file. Failing steps report through
 * message boxes. Most of these message boxes use CreationStratergyMessageBoxCaption, which
 * subclasses may override.
 */
using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.Basics.Browsing;


namespace Siemens.Automation.TcGateway.Ui
{
    abstract class AbstractCreationStratergy : ICreateStrategy
    {
        private IProjectLinkCreator m_ProjectLinkCreator;
        private IStorageSettingManager m_StorageSettingManager;
        private ITcGatewaySaveManager m_GatewaySaveManager;
        private ITcGatewayCommonUtils m_TcGatewayCommonUtils;
        private IVersionInfoManager m_VersionInfoManager;
        protected IFeedbackService m_FeedBackService;
        protected ICommandProcessor m_CommandProcessor;
        protected ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        protected ICoreObjectUtil m_CoreObjectUtil;
        private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;
        public const int SystemMaxFilePathLength = 259;
        public const int MaxmAllowedFilePathLength = 131;
        /// <summary>
        /// Built on first access and used only by GetPreviousVersionObjectDetails to get the
        /// IBrowsable service of a core object.
        /// </summary>
        private IServiceProviderHelperWrapper ServiceProviderHelperWrapper => this.m_ServiceProviderHelperWrapper ?? (this.m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());
        protected ISettingsService m_SettingsService;

        public ITcGatewaySaveManager GatewaySaveManager
        {
            get
            {
                // The default is created only when the field is null, so a value assigned through
                // the setter is kept. Assigning null makes the next get build a fresh default.
                return this.m_GatewaySaveManager ?? (this.m_GatewaySaveManager = new TcGatewaySaveManager());
            }
            set
            {
                m_GatewaySaveManager = value;
            }
        }

        public IProjectLinkCreator ProjectLinkCreator
        {
            // Built from the TcGatewayCommonUtils property and the services given to the
            // constructor. It captures whatever common utils instance exists at first access, so
            // replacing TcGatewayCommonUtils afterwards does not reach an already created link
            // creator.
            get { return m_ProjectLinkCreator ?? (m_ProjectLinkCreator = new ProjectLinkCreator(TcGatewayCommonUtils, m_CommandProcessor, m_TcGatewayFeebackMessagesHelper, m_FeedBackService)); }
            set { m_ProjectLinkCreator = value; }
        }

        public IStorageSettingManager StorageSettingsManager
        {
            // Uses the settings service stored by the constructor, so the default manager gets
            // null if the constructor received null.
            get { return m_StorageSettingManager ?? (m_StorageSettingManager = new StorageSettingsManager(m_SettingsService)); }
            set { this.m_StorageSettingManager = value; }
        }

        public ITcGatewayCommonUtils TcGatewayCommonUtils
        {
            get { return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils()); }
            set { this.m_TcGatewayCommonUtils = value; }
        }

        public IVersionInfoManager VersionInfoManager
        {
            get { return m_VersionInfoManager ?? (m_VersionInfoManager = new VersionInfoManager()); }
            set { this.m_VersionInfoManager = value; }
        }

        public abstract bool Create(object commandObject);
        /// <summary>
        /// Caption for most message boxes in this class: DisplayGatewayErrorMessage,
        /// UpdateVersionInfoFile, CheckOut and GetNextRevisionId use it.
        /// </summary>
        public virtual string CreationStratergyMessageBoxCaption => TcGatewayUiResources.MsgBoxCaptionError;

        /// <summary>
        /// Stores the services without null checks, so a missing service fails only when a method
        /// that needs it runs.
        /// </summary>
        internal AbstractCreationStratergy(IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, ICommandProcessor commandProcessor, ISettingsService settingsService)
        {
            m_CoreObjectUtil = coreObjectUtil;
            m_FeedBackService = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_CommandProcessor = commandProcessor;
            m_SettingsService = settingsService;
        }

        /// <summary>
        /// Chooses how to report a failed command result from the type of its exception and from
        /// the parameters it carries.
        /// </summary>
        protected void DisplayGatewayErrorMessage(CommandResult commandResult)
        {
            // Compares only the simple type name as text, so an exception class named
            // AdapterException in any namespace takes this path. That exception goes to the
            // overload that receives the exception and command processor.
            if (commandResult.Exception.GetType().Name == "AdapterException")
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor,
                    commandResult.Exception, CreationStratergyMessageBoxCaption);
                return;
            }

            // Every other exception is read as a recoverable gateway exception, and its FeedBackId
            // selects the message text.
            var createTaiLaunchAwareProjectRecoverableException = commandResult.Exception as TcGatewayRecoverableException;
            if (createTaiLaunchAwareProjectRecoverableException.FeedbackMessageCellParameters != null)
            {
                // When the command also returned feedback, its dynamic parameters fill the message
                // instead of the exception's own parameters.
                var returnFeedBack = commandResult.ReturnFeedback;
                if (returnFeedBack != null)
                {
                    var parameters = new MessageCellParameters(null, (object[])returnFeedBack.DynamicParameters);
                    m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService,
                        CreationStratergyMessageBoxCaption, createTaiLaunchAwareProjectRecoverableException.FeedBackId, parameters);
                }
                else
                {
                    // Takes the first element of the exception's parameter array. An element that
                    // is not a MessageCellParameters becomes null and the message shows without
                    // parameters.
                    var innerExceptionParameter = ((object[])createTaiLaunchAwareProjectRecoverableException.FeedbackMessageCellParameters.GetParameters())[0] as MessageCellParameters;
                    m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService,
                        CreationStratergyMessageBoxCaption, createTaiLaunchAwareProjectRecoverableException.FeedBackId,
                        innerExceptionParameter);
                }
            }
            else
            {
                // With no parameter object on the exception, the message is shown by its id alone.
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService,
                    CreationStratergyMessageBoxCaption, createTaiLaunchAwareProjectRecoverableException.FeedBackId);
            }
        }

        /// <summary>
        /// Writes the flag as "True" or "False" (bool.ToString) into the IsModified element. An
        /// UnauthorizedAccessException reports FolderUseError with the file's parent folder and
        /// returns false; any other exception propagates to the caller.
        /// </summary>
        protected bool UpdateVersionInfoFile(ICoreObject projectOrLibraryObject, bool isModified)
        {
            string versionInfoFilePath = m_CoreObjectUtil.GetVersionInfoXmlPath(projectOrLibraryObject);
            try
            {
                this.VersionInfoManager.WriteToElement(versionInfoFilePath, "IsModified", isModified.ToString());
            }
            catch (UnauthorizedAccessException)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, CreationStratergyMessageBoxCaption, "FolderUseError",
                    new MessageCellParameters(null, Directory.GetParent(versionInfoFilePath).FullName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the project or library modification status
        /// </summary>
        /// <param name="projectOrLibraryObject">product version project or global library object</param>
        /// <returns>true if project or library is modified else returns false</returns>
        protected bool IsVersionedProjectLibraryModified(ICoreObject projectOrLibraryObject)
        {
            // The in-memory persistence flag wins. The version info file is read only when that
            // flag is false, so an object modified in memory never touches the file.
            bool isModified = projectOrLibraryObject.Persistence.IsModified;
            if (!isModified)
            {
                string versionInfoXmlPath = m_CoreObjectUtil.GetVersionInfoXmlPath(projectOrLibraryObject);
                // Convert.ToBoolean accepts "True" or "False" in any letter case and turns a null
                // result into false; any other text throws FormatException.
                isModified = Convert.ToBoolean(VersionInfoManager.ReadFromElement(versionInfoXmlPath, "IsModified"));
            }

            return isModified;
        }

        protected void SetExpandoAttributes(ICoreObject projectOrLibraryObject, string itemId, string revisionId)
        {
            // Both ids go into one VersionInformation object under the key "VersionInformation". A
            // null id leaves that member at its default, so one call can set only the item id or
            // only the revision id.
            NameObjectCollection properties = new NameObjectCollection();
            IVersionInformation versionInformation = new VersionInformation();

            if (itemId != null)
            {
                versionInformation.ItemId = itemId;
            }

            if (revisionId != null)
            {
                versionInformation.UniqueRevisionId = revisionId;
            }

            properties.Add("VersionInformation", versionInformation);

            // The command result is not inspected, so a failed SetExpando is not reported by this
            // method.
            TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.SetExpando", new[] { projectOrLibraryObject }, properties, false);
        }

        protected void DisplayFeedbackInfoTab(ITcGatewayObject tcGatewayObjectOfProject, bool isItemCreation)
        {
            // A null gateway object logs nothing. Otherwise the message id depends on
            // isItemCreation, and the message is filled with the name, item id and revision id.
            if (tcGatewayObjectOfProject != null)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", isItemCreation ? "ItemCreationTCInfo" : "ItemRevisionTCInfo", DisplayStrategy.Auto, new MessageCellParameters(null, tcGatewayObjectOfProject.Name, tcGatewayObjectOfProject.ItemId, tcGatewayObjectOfProject.RevisionId));
            }
        }

        protected bool CheckOut(ITcGatewayObject tcGatewayObject)
        {
            NameObjectCollection properties = new NameObjectCollection(1);
            properties.Add("TcGatewayObject", tcGatewayObject);

            var commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor,
                    "TcGateway.BL.CheckOut", null, properties, true);
            // Only Failure counts as a failed check-out; any other return code, including ones
            // other than Success, returns true.
            if (commandResult.ReturnCode == CommandReturnCodes.Failure)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor,
                    commandResult.Exception, CreationStratergyMessageBoxCaption);
                return false;
            }

            return true;
        }

        protected void CreateVersionInfoFile(string folderPath, string datasetId, string isModified)
        {
            VersionInfoManager.Create(folderPath, datasetId, isModified);
        }

        /// <summary>
        /// Returns the revision id on Success. On Failure it shows the exception and returns null.
        /// Any other return code returns null silently, so callers must treat null as "no revision
        /// id" in both cases.
        /// </summary>
        protected string GetNextRevisionId(ICoreObject projectOrLibraryObject, NameObjectCollection tcGatewayObjectProperties)
        {
            ITcGatewayObject tcGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(tcGatewayObjectProperties);
            NameObjectCollection properties = new NameObjectCollection(1);
            properties.Add("TcGatewayObject", tcGatewayObject);

            var commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor,
                    "TcGateway.BL.GetNextRevisionId", new[] { projectOrLibraryObject }, properties, true);
            if (commandResult.ReturnCode == CommandReturnCodes.Success)
            {
                // Assumes a successful command returns an IVersionInformation; another type yields
                // null here and throws on the member access.
                return (commandResult.ReturnValue as IVersionInformation).UniqueRevisionId;
            }

            if (commandResult.ReturnCode == CommandReturnCodes.Failure)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor,
                    commandResult.Exception, CreationStratergyMessageBoxCaption);
            }

            return null;
        }

        /// <summary>
        /// Returns the previous version object details
        /// </summary>
        /// <param name="coreObject">core object from which tcGatewayObject is built</param>
        protected ITcGatewayObject GetPreviousVersionObjectDetails(ICoreObject coreObject)
        {
            // Builds a detached snapshot of the versioned object: type and display name from the
            // core object, ids from its "RevisionId" and "ItemId" expando attributes.
            TcGatewayObject previousObject = new TcGatewayObject();
            previousObject.Type = m_CoreObjectUtil.CurrentVersionedObjectType(coreObject);
            previousObject.Name = m_CoreObjectUtil.GetDisplayName(ServiceProviderHelperWrapper.AccessService<IBrowsable>(coreObject));
            previousObject.RevisionId = m_CoreObjectUtil.GetExpandoAttributeValue(coreObject, "RevisionId");
            previousObject.ItemId = m_CoreObjectUtil.GetExpandoAttributeValue(coreObject, "ItemId");
            return previousObject;
        }

        protected bool CheckIn(ITcGatewayObject tcGatewayObject)
        {
            NameObjectCollection properties = new NameObjectCollection(1);
            properties.Add("TcGatewayObject", tcGatewayObject);
            var commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor,
                     "TcGateway.BL.AutoCheckIn", null, properties, true);
            // As in CheckOut, only Failure makes the method return false.
            if (commandResult.ReturnCode == CommandReturnCodes.Failure)
            {
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor, commandResult.Exception, TcGatewayUiResources.MsgBoxCaptionError);
                return false;
            }

            return true;
        }

        protected ITcGatewayBusinessLogic GetBusinessLogicInstance(IWorkingContext workingContext)
        {
            // The business logic is loaded by its name through the working context; the as-cast
            // gives null if the loaded object does not implement ITcGatewayBusinessLogic.
            return workingContext.DlcManager.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as ITcGatewayBusinessLogic;
        }

        protected bool ValidateTcCachePath(string cachePath)
        {
            // Null, empty and whitespace-only paths are rejected with InvalidTcGatewayCachePath
            // under the save-item-as caption. Only emptiness is checked here, not whether the path
            // exists.
            if (string.IsNullOrWhiteSpace(cachePath))
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedBackService, TcGatewayUiResources.SaveItemAsCaption, "InvalidTcGatewayCachePath", new MessageCellParameters(null, cachePath));
                return false;
            }

            return true;
        }

        protected void DisplayFeedBackMessage(string caption,string messageId, MessageCellParameters innerExceptionParameter = null)
        {
            // Forwards to the messages helper with a caller-chosen caption; parameters default to
            // null for messages without placeholders.
            m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, caption, messageId, innerExceptionParameter);
        }
    }
}

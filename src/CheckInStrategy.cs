using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This class is responsible for performing Checkin command.
    /// </summary>
    internal class CheckInStrategy : TcObjectLockStratergy
    {
        private IFeedbackService m_FeedBackService;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private ICoreObjectUtil m_CoreObjectUtil;
        private ICommandProcessor m_CommandProcessor;
        private ISettingsService m_SettingsService;
        private IOpenCloseManager m_OpenCloseManager;

        public CheckInStrategy(ISettingsService settingsService, IWorkingContext viewContext, ICommandProcessor commandProcessor, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, IOpenCloseManager openCloseManager)
            : base(settingsService, feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, viewContext, openCloseManager, new TcGatewayCommonUtils())
        {
            m_SettingsService = settingsService;
            m_CommandProcessor = commandProcessor;
            m_FeedBackService = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_CoreObjectUtil = coreObjectUtil;
            m_OpenCloseManager = openCloseManager;
        }

        public override string LockStatergyMessageCaption
        {
            get { return TcGatewayUiResources.CheckInMessageCaption; }
        }

        private void DisplayFeedbackMessages(VersionedObjectType currentVersionedObjectType)
        {
            if (currentVersionedObjectType == VersionedObjectType.ProjectLibrary)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "LibraryCheckInSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("LibraryCheckInSuccessInfoText") }));
            }
            else
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "ProjectCheckInSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("ProjectCheckInSuccessInfoText") }));
            }
        }

        public override bool Perform(object commandObject)
        {
            return VaidateAndCheckIn(commandObject);
        }

        /// <summary>
        ///Adding for CMC-4578, Bug 917872: Not able to test project's checked-in stated in case 
        ///of new build with another TE/TC but with same gateway
        /// </summary>
        /// <param name="curretnVersionedObjectType"></param>
        /// <returns></returns>
        private bool IsReadonlyModeSupported(VersionedObjectType curretnVersionedObjectType)
        {
            // Read-only reopening is supported only for projects and project libraries; other
            // types stay open as they are after check-in.
            if (curretnVersionedObjectType == VersionedObjectType.ProjectLibrary || curretnVersionedObjectType == VersionedObjectType.Project)
            {
                return true;
            }
            return false;
        }

        bool VaidateAndCheckIn(object commandObject)
        {
            var projectOrLibraryObject = m_CoreObjectUtil.GetCoreObject(commandObject);
            var currentVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
            IStorageSettingManager storageSettingsManager = new StorageSettingsManager(m_SettingsService);
            //Cache project or library storage settings path
            storageSettingsManager.CacheStorageSettingsPath(currentVersionedObjectType);

            try
            {
                // The modified flag is read before versioning, so it reflects the state before any
                // versioning changes the version record.
                bool isProjectOrLibModified = IsVersionedProjectLibraryModified(projectOrLibraryObject);

                // A new version is created only when the local record says the item was modified;
                // otherwise the item is checked in as it is.
                if (isProjectOrLibModified)
                {
                    //Create new version and check-in if project or library is really modified. 
                    VersionCreationStratergy versionCreationStratergy = new VersionCreationStratergy(
                        m_SettingsService,
                        m_CommandProcessor,
                        m_FeedBackService,
                        m_TcGatewayFeebackMessagesHelper,
                        m_CoreObjectUtil,
                        TcGatewayUiResources.CheckInMessageCaption);

                    //If versioning fails, then return false
                    if (!versionCreationStratergy.Create(commandObject))
                    {
                        return false;
                    }
                }

                // The gateway object is built after versioning, so that it reflects the updated
                // item.
                var tcGatewayObject = CreateTcGatewayObject(projectOrLibraryObject);

                //Check-In versioned project or library.
                if (CheckIn(tcGatewayObject))
                {
                    //Adding for CMC-4578, Bug 917872: Not able to test project's checked-in stated in case 
                    //of new build with another TE/TC but with same gateway
                    if (IsReadonlyModeSupported(currentVersionedObjectType))
                    {
                        // The common utilities are recreated if null, because Reopen depends on
                        // them to find the starter file.
                        if (TcGatewayCommonUtils == null)
                        {
                            TcGatewayCommonUtils = new TcGatewayCommonUtils();
                        }
                        // The item is reopened read-only after check-in, so the user cannot edit
                        // it without checking it out again.
                        Reopen(commandObject, projectOrLibraryObject, currentVersionedObjectType, true);
                    }
                    //Dispaly message that project or library is succussfully checked-in
                    DisplayFeedbackMessages(currentVersionedObjectType);
                    return true;
                }
                return false;
            }
            finally
            {
                //Restore back to original project or library settings path.
                storageSettingsManager.RestoreStorageSettingsPath(currentVersionedObjectType);
            }
        }

        private void Reopen(object commandObject,ICoreObject projectOrLibraryObject, VersionedObjectType currentVersionedObjectType, bool openInReadOnly)
        {
            IStarterFileInfo starterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo(projectOrLibraryObject.Persistence.ProjectPath);
            // The starter file path is read before Close is called, because it comes from the
            // object being closed.
            m_OpenCloseManager.Close(commandObject, currentVersionedObjectType, false);
            m_OpenCloseManager.Open(starterFileInfo.StarterFilePath, openInReadOnly, currentVersionedObjectType, false);
        }
    }
}

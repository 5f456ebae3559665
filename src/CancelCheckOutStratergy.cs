using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using System;
using System.Text;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Cancel check out strategy
    /// </summary>
    internal class CancelCheckOutStratergy : TcObjectLockStratergy
    {
        #region Private fields
        /// <summary>
        /// IFeedbackService
        /// </summary>
        private IFeedbackService m_FeedBackService;

        /// <summary>
        /// ITcGatewayFeebackMessagesHelper
        /// </summary>
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;

        /// <summary>
        /// ICoreObjectUtil
        /// </summary>
        private ICoreObjectUtil m_CoreObjectUtil;

        /// <summary>
        /// ISettingsService
        /// </summary>
        private ISettingsService m_SettingService;

        /// <summary>
        /// ICommandProcessor
        /// </summary>
        private ICommandProcessor m_CommandProcessor;

        /// <summary>
        /// IProjectLinkCreator
        /// </summary>
        private IProjectLinkCreator m_ProjectLinkCreator;

        /// <summary>
        /// IWorkingContext
        /// </summary>
        private IWorkingContext m_WorkingContext;
        #endregion Private fields

        #region Constructor
        /// <summary>
        /// Create a <see cref="CancelCheckOutStratergy"/> instance.
        /// </summary>
        /// <param name="settingsService">The setting service interface.</param>
        /// <param name="viewContext">The <see cref="IWorkingContext"/>.</param>
        /// <param name="commandProcessor">The <see cref="ICommandProcessor"/>.</param>
        public CancelCheckOutStratergy(ISettingsService settingsService, IWorkingContext viewContext, ICommandProcessor commandProcessor, IFeedbackService feedbackService, 
                                       ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil, IOpenCloseManager openCloseManager)
            : base(settingsService, feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, viewContext, openCloseManager, new Siemens.Automation.TcGateway.Basic.TcGatewayCommonUtils())
        {   
            m_FeedBackService = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_CoreObjectUtil = coreObjectUtil;
            m_SettingService = settingsService;
            m_CommandProcessor = commandProcessor;
            m_WorkingContext = viewContext;
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// Gets the Project Link Creator Instance
        /// </summary>
        public IProjectLinkCreator ProjectLinkCreator
        {
            get
            {
                return m_ProjectLinkCreator ?? (m_ProjectLinkCreator = new ProjectLinkCreator(TcGatewayCommonUtils, m_CommandProcessor, m_TcGatewayFeebackMessagesHelper, m_FeedBackService));
            }
            set
            {
                m_ProjectLinkCreator = value;
            }
        }
        #endregion Public Properties

        #region Public override Method
        /// <summary>
        /// Cancel Check out and syncronize workspace with TC. If this result in object getting unlocked, then deviation 
        /// status for workspace object is also cleared.
        /// </summary>
        /// <param name="commandObject">Either a LT Project or a LT Library</param>
        /// <returns>true if operation complete successfully else false</returns>
        public override bool Perform(object commandObject)
        {
            return ValidateAndCancelCheckOut(commandObject);
        }

        /// <summary>
        /// Gets the label for message box
        /// </summary>
        public override string LockStatergyMessageCaption
        {
            get
            {
                return TcGatewayUiResources.CancelCheckOutMessageCaption;
            }
        }
        #endregion Public override Method

        #region Private Methods
        /// <summary>
        /// Validates the current version object type and conversion of the command object to tc gateway object and
        /// then perform cancel check out of the versioned object.
        /// After cancel check out process is completed, ensure library project is open with its latest version.
        /// </summary>
        /// <param name="commandObject">The command object</param>
        /// <returns>true if cancel check out operation completes successfully and library project is open with latest version else false</returns>
        private bool ValidateAndCancelCheckOut(object commandObject)
        {
            ICoreObject coreObject = m_CoreObjectUtil.GetCoreObject(commandObject);
            VersionedObjectType curreVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType(coreObject);
            IStorageSettingManager strategyManager = new StorageSettingsManager(m_SettingService);

            // The storage path is cached before any work and restored in the finally block, even
            // on early return or exception.
            strategyManager.CacheStorageSettingsPath(curreVersionedObjectType);

            ITcGatewayObject currentObject = CreateTcGatewayObject(coreObject);

            try
            {
                Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult confirmationBoxResult = m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, TcGatewayUiResources.CancelCheckOutMessageCaption
                                , "CancelCheckOutConfirmationOkCancel", null);
                // Any answer other than Ok, or an unsuccessful cancel, makes the method return
                // false without showing a success message.
                if (confirmationBoxResult == Siemens.Automation.CommonServices.FeedbackService.ConfirmationResult.Ok)
                {
                    if(CancelCheckOut(currentObject).ReturnCode != CommandReturnCodes.Unsuccessful)
                    {
                        //Allways open library/project after canceling a checkout
                        if(!OpenLatestVersionFromTeamcenter(currentObject, commandObject, true))
                        {
                            return false;
                        }
                        if (currentObject.Type == VersionedObjectType.VersionedTeamCenterProject)
                        {
                            // The library link is created on the root object of the currently open
                            // project, so this step depends on the latest version having just been
                            // opened.
                            ICoreObject project = (m_WorkingContext.GetService("Siemens.Automation.CommonServices.ProjectManager") as IProjectManager).CurrentProject.ProjectContext.EnvironmentRootObject;
                            IBrowsable browsableObject = ServiceProviderHelperWrapper.AccessService<IBrowsable>(project);
                            ITcGatewayObject gatewayObject = CreateTcGatewayObject(project);

                            if(!ProjectLinkCreator.CreateProjectLibraryLink(browsableObject, gatewayObject, LockStatergyMessageCaption))
                            {
                                return false;
                            }
                        }
                        // The message depends on the type read before the cancel; anything that is
                        // not a library is reported as a project.
                        DisplayFeedbackMessage(curreVersionedObjectType);

                        return true;
                    }
                }
                return false;
            }
            finally
            {
                strategyManager.RestoreStorageSettingsPath(curreVersionedObjectType);
            }
        }

        /// <summary>
        /// Display feedback message on success
        /// </summary>
        /// <param name="curreVersionedObjectType">VersionedObjectType</param>
        private void DisplayFeedbackMessage(VersionedObjectType curreVersionedObjectType)
        {
            if (curreVersionedObjectType == VersionedObjectType.VersionedLibrary)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", 
                                                     "LibraryCancelCheckOutSuccess",
                                                     Siemens.Automation.CommonServices.DisplayStrategy.Information,
                                                     new MessageCellParameters(null, ResourceManagerUtils.Instance.GetString("LibraryCancelCheckOutSuccessInfoText")));
            }
            else
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", 
                                                     "ProjectCancelCheckOutSuccess",
                                                     Siemens.Automation.CommonServices.DisplayStrategy.Information,
                                                     new MessageCellParameters(null, ResourceManagerUtils.Instance.GetString("ProjectCancelCheckOutSuccessInfoText")));
            }
        }
        #endregion Private Methods
    }
}

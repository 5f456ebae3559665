using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.SettingsService;
namespace Siemens.Automation.TcGateway.Ui
{
       
    /// <summary>
    /// This class is responsible for performing checkout stratergy
    /// </summary>
    internal class CheckOutStratergy : TcObjectLockStratergy
    {
        private IFeedbackService m_FeedBackService;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private ICoreObjectUtil m_CoreObjectUtil;
        private ICommandProcessor m_CommandProcessor;
        private IWorkingContext m_ViewContext;
        private ISettingsService m_SettingsService;
        private IOpenCloseManager m_OpenCloseManager;

        public CheckOutStratergy(ISettingsService settingsService, IWorkingContext viewContext, ICommandProcessor commandProcessor, IFeedbackService feedbackService, ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper, ICoreObjectUtil coreObjectUtil,IOpenCloseManager openCloseManager)
            : base(settingsService, feedbackService, tcGatewayFeebackMessagesHelper, coreObjectUtil, commandProcessor, viewContext,openCloseManager, new TcGatewayCommonUtils())
        {
            m_ViewContext = viewContext;
            m_CommandProcessor = commandProcessor;
            m_FeedBackService = feedbackService;
            m_TcGatewayFeebackMessagesHelper = tcGatewayFeebackMessagesHelper;
            m_CoreObjectUtil = coreObjectUtil;
            m_SettingsService = settingsService;
            m_OpenCloseManager = openCloseManager;
        }

        public override string LockStatergyMessageCaption
        {
            get { return TcGatewayUiResources.CheckOutMessageCaption; }
        }

        public override bool Perform(object commandObject)
        {
            return ValidateAndCheckOut(commandObject);
        }

        /// <summary>
        /// Validates the check-out pre-requisites and checks out the project or library.
        /// Returns true if the check-out succeeded.
        /// </summary>
        /// <param name="commandObject"></param>
        /// <returns></returns>
        private bool ValidateAndCheckOut(object commandObject)
        {
            // Both the gateway object and the lock checks are built from the core object that this
            // resolves from the command object.
            var projectOrLibraryObject = m_CoreObjectUtil.GetCoreObject(commandObject);
            var currentVersionedObjectType = m_CoreObjectUtil.CurrentVersionedObjectType(projectOrLibraryObject);
            // Storage settings are cached before any early return, but only the try block below
            // restores them; the reference-project exit at 75 leaves the cached path in place.
            IStorageSettingManager storageSettingsManager = new StorageSettingsManager(m_SettingsService);
            //Cache project or library object storage settings path
            storageSettingsManager.CacheStorageSettingsPath(currentVersionedObjectType);

            var tcGatewayObject = CreateTcGatewayObject(projectOrLibraryObject);
            // A project opened as a reference project cannot be checked out, so the user is told
            // and nothing is locked.
            if (currentVersionedObjectType == VersionedObjectType.Project && m_CoreObjectUtil.IsPrimaryProjectOpenedAsReferenceProject(m_ViewContext))
            {
                //If user is trying to checkout a project then we should first check whether
                //this project is opened as a reference project or not. If yes, then display
                //a message box to user that project cannot be checked out since it is opened
                //as a reference project.
                DisplayFeedBackMessage(TcGatewayUiResources.CheckOutMessageCaption, "ReferenceProjectOpenedInfo",null);
                return false;
            }
            
            try
            {
                // Set only when the user confirms the check-out dialog and asks for the latest
                // version; the prerequisite command's own success path leaves it false.
                bool shouldFetchLatest = false;
                // The order matters: validate, lock on the server, optionally fetch the latest
                // version, then reopen. Each step runs only if the previous one succeeded.
                if (ValidateCheckOutPreRequisites(tcGatewayObject, projectOrLibraryObject, ref shouldFetchLatest))
                {
                    if (CheckOut(tcGatewayObject))
                    {
                        if (shouldFetchLatest)
                        {
                            // If fetching the latest version fails, the method returns false even
                            // though the check-out has already succeeded.
                            if (!OpenLatestVersionFromTeamcenter(tcGatewayObject, commandObject, false))
                            {
                                return false;
                            }
                        }
                        // A project or library that is open read-only is closed and reopened from
                        // its starter file, so the user can edit the newly locked item.
                        if (projectOrLibraryObject.Persistence.IsOpen && projectOrLibraryObject.IsReadOnly)
                        {
                            IStarterFileInfo starterFileInfo = TcGatewayCommonUtils.GetStarterFileInfo(projectOrLibraryObject.Persistence.ProjectPath);
                            // Close must run before Open, because the starter file path is read
                            // from the object's persistence before the object is closed.
                            m_OpenCloseManager.Close(commandObject, currentVersionedObjectType, false);                            
                            m_OpenCloseManager.Open(starterFileInfo.StarterFilePath, false, currentVersionedObjectType, false);
                        }
                        // The success status is logged only after the check-out and any reopen
                        // have completed.
                        DisplayFeedbackMessage(currentVersionedObjectType);
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                //Restore back to original project or library settings path.
                storageSettingsManager.RestoreStorageSettingsPath(currentVersionedObjectType);
            }
        }

        private void DisplayFeedbackMessage(VersionedObjectType curreVersionedObjectType)
        {
            if (curreVersionedObjectType == VersionedObjectType.ProjectLibrary)
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "LibraryCheckOutSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("LibraryCheckOutSuccessInfoText") }));
            }
            else
            {
                m_FeedBackService.DefaultContext.Log("Siemens.Automation.TcGateway", "ProjectCheckOutSuccess", DisplayStrategy.Status, new MessageCellParameters(null, new object[] { ResourceManagerUtils.Instance.GetString("ProjectCheckOutSuccessInfoText") }));
            }
        }

        /// <summary>
        /// This method is responsible for validating the pre-requisites to apply a lock on project or library in Teamcenter.
        /// </summary>
        /// <param name="commandObject"></param>
        /// <param name="tcGatewayObject"></param>
        /// <param name="shouldFetchLatest">This flag is used to indicate whether user wants to open the latest version of the project or library object from Teamcenter using operation open as latest</param>
        /// <returns></returns>
        private bool ValidateCheckOutPreRequisites(ITcGatewayObject tcGatewayObject, object commandObject, ref bool shouldFetchLatest)
        {
            // The core object is resolved again through the service provider; the caller passes
            // the core object in the commandObject parameter.
            var projectOrLibraryObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(commandObject);
            NameObjectCollection arguments = new NameObjectCollection(2);
            arguments.Add("TcGatewayObject", tcGatewayObject);
            arguments.Add("CoreObject", projectOrLibraryObject);
            // An Error return code means validation failed. Otherwise a true return value means
            // check-out can go ahead without asking the user.
            CommandResult command = TcGatewayCommonUtils.CreateAndExecuteCommand(m_CommandProcessor, "TcGateway.BL.BlValidateCheckOutPreRequisites", null, arguments, true);
            if (command.ReturnCode == CommandReturnCodes.Error)
            {
                // An AdapterException or AdapterWarning is re-tagged so that it is shown as a
                // warning box rather than an error; any other exception is shown as it is.
                if (command.Exception is AdapterException adapterException)
                {
                    adapterException.CustomMessageId = "AdapterWarning";
                }
                else if (command.Exception is AdapterWarning adapterWarning)
                {
                    adapterWarning.CustomMessageId = "AdapterWarning";
                }

                //Display warning message since the checkout validation has failed.
                m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(m_FeedBackService, m_CommandProcessor, command.Exception, LockStatergyMessageCaption);
                return false;
            }

            // A false return value does not block check-out; it only means the user must confirm
            // it first.
            if (Convert.ToBoolean(command.ReturnValue))
            {
                return Convert.ToBoolean(command.ReturnValue);
            }
            else
            {
                //Ask user to confirm the check-out
                Dictionary<string, object> dialogPayLoad = new Dictionary<string, object>();
                // The dialog writes the user's choice back into this entry; it defaults to false,
                // meaning do not fetch the latest version.
                dialogPayLoad.Add("ConfirmCheckOutUserResponse", false);
                // The dialog label is built as "Name [ItemId/RevisionId]", for example "Pump
                // [000123/A]".
                dialogPayLoad.Add("ConfirmCheckOutDialogItemName", tcGatewayObject.Name + " [" + tcGatewayObject.ItemId + "/" + tcGatewayObject.RevisionId + "]");
                TcGatewayDialogWindowHelper tcGatewayDialogWindowHelper = new TcGatewayDialogWindowHelper();
                var currentDialogResult = tcGatewayDialogWindowHelper.ShowDialog("Siemens.Automation.TcGateway.Ui.ConfirmCheckOutDialog", dialogPayLoad, m_ViewContext, null);
                // Any dialog result other than OK cancels the check-out.
                if (DialogResult.OK == currentDialogResult)
                {
                    shouldFetchLatest = Convert.ToBoolean(dialogPayLoad["ConfirmCheckOutUserResponse"]);
                    return true;
                }
                return false;
            }
        }
    }
}

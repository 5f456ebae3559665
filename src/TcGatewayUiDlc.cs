/*
 * Acts as the command target for the repository gateway: it decides whether each gateway menu
 * command and versioning context-menu command is enabled, and it runs those commands.
 * UpdateCommandUI sends context-menu IDs through a chain of checks: the version-info status, then
 * the multiuser-project check, then per-command rules built on IsTcGatewayContextMenuEnabled.
 * Execute sends each command to connect or disconnect, a search dialog, an item-creation strategy,
 * a lock strategy, or export. Connecting grants a license, runs a business-layer pre-check, gets a
 * connection string from an adapter loaded at run time, connects under a progress window and then
 * persists the details. Disconnect and some failure paths free the license again. Collaborators
 * are created on first use through properties and cached in fields, and m_IsVersionInfoStatusValid
 * carries state from one UI update to the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Licensing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UI.Controls.GridView;
using Siemens.Automation.Multiuser.UI.EditorUtilities;
using Siemens.Automation.CommonServices.SettingsService;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Dynamic Link Component for modules related to TcGateway
    /// </summary>
    [ComponentContracts.InternalUse]/*CQ4859305-Changed to internal*/
    internal sealed class TcGatewayUiDlc
        : AbstractDlc, ICommandTarget
    {
        #region "Private fields"

        /// <summary>
        /// Filled on first use by the FeedbackService property. Some methods read this field
        /// directly, so they depend on that property having been accessed before.
        /// </summary>
        private IFeedbackService m_FeedbackService;
        private ITcGatewayBusinessLogic m_TcGatewayBusinessLogic;
        private ICommandProcessor m_CommandProcessor;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeedbackMessageHelper;
        private ItemCreationStrategyFactory m_ItemCreationStrategyFactory;
        private TcObjectLockStratergyFactory m_TcObjectLockStratergyFactory;
        /// <summary>
        /// Set by FetchConnectionString. PersistSuccessfulConnectionDetails does nothing while it
        /// is null, so the fetch must run before any persist.
        /// </summary>
        private IGatewayAdapterUi m_GatewayAdapterUi;
        private ISettingsService m_SettingsService;
        private ITcGatewayCommonUtils m_TcGatewayCommonUtils;
        private ITcGatewayDialogWindowHelper m_DialogWindowHelper;
        /// <summary>
        /// Written by SetVersionInfoStatusOfGatewayAwareObject and read right after that call in
        /// UpdateCommandUI. Only the Save ID recomputes it, so other context-menu IDs see the value
        /// the last Save update left, which is false before any Save update.
        /// </summary>
        private bool m_IsVersionInfoStatusValid;
        private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;
        private ITcGatewayLockStateManager m_TcGatewayLockStateManager;
        private ICoreObjectUtil m_CoreObjectUtil;
        private IVersionInfoManager m_VersionInfoManager;
        #endregion

        #region "Private"

        /// <summary>
        /// Sets Enabled only for the versioning context-menu IDs; any other ID leaves updateUi
        /// untouched. Every branch reads CommandObjects[0], so the caller must supply at least one
        /// command object.
        /// </summary>
        private void UpdateTeamcenterContextMenuCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            switch (command.CommandID)
            {
                case "Versioning.ContextMenu.CreateItem":
                    updateUi.Enabled = IsCreateItemContextSubMenuEnabled(command);
                    break;
                case "Versioning.ContextMenu.Save":
                    updateUi.Enabled = IsSaveItemContextMenuEnabled(command);
                    break;
                case "Versioning.ContextMenu.CheckOut":
                    updateUi.Enabled = IsCheckOutContextMenuEnabled(command);
                    break;
                case "Versioning.ContextMenu.Revise":
                    {
                        updateUi.Enabled = IsCreateRevisionContextMenuEnabled(command);
                        break;
                    }
                // Cancel check-out and check-in pass false to the common gate. A read-only object
                // is therefore never enabled for them, and the object must also be versioned.
                case "Versioning.ContextMenu.CancelCheckOut":
                case "Versioning.ContextMenu.CheckIn":
                    {
                        updateUi.Enabled = false;
                        if (IsTcGatewayContextMenuEnabled(command, false))
                            updateUi.Enabled = CoreObjectUtil.IsVersioned(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]));
                        break;
                    }
                // Export is enabled only for a single selected versioned object that has nothing
                // left to save. For example, a versioned project with an unsaved change keeps Save
                // enabled and Export disabled.
                case "Versioning.ContextMenu.Export":
                    {
                        ICoreObject coreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]);

                        // A missing core object disables Export before the checks below
                        // dereference it.
                        if (coreObject == null)
                        {
                            updateUi.Enabled = false;
                            break;
                        }
                        bool isVersioned = CoreObjectUtil.IsVersioned(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]));
                        bool isTcGatewaySaveMenuEnabled = IsSaveItemContextMenuEnabled(command);
                        bool isModified = coreObject.Persistence.IsModified;
                        updateUi.Enabled = false;
                        if (isVersioned && !isTcGatewaySaveMenuEnabled && !isModified && command.CommandObjects.Count == 1)
                            updateUi.Enabled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Only Save recomputes the flag. It starts as valid and turns invalid when a versioned
        /// object's version-info file has no IsModified entry; in that case a warning is also
        /// logged. An unversioned object leaves the flag valid.
        /// </summary>
        private void SetVersionInfoStatusOfGatewayAwareObject(ICommand command)
        {
            if (command.CommandID == "Versioning.ContextMenu.Save")
            {
                m_IsVersionInfoStatusValid = true;
                ICoreObject activeCoreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]);
                if (CoreObjectUtil.IsVersioned(activeCoreObject))
                {
                    if (IsVersionInfoFileMissing(activeCoreObject))
                    {
                        ShowFeedbackIfVersionFileMissing();
                        m_IsVersionInfoStatusValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Revise passes true, so a read-only object may be revised as long as it is versioned.
        /// </summary>
        private bool IsCreateRevisionContextMenuEnabled(ICommand command)
        {
            bool isEnabled = false;
            if (IsTcGatewayContextMenuEnabled(command,true))
                isEnabled = CoreObjectUtil.IsVersioned(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]));
            return isEnabled;
        }

        /// <summary>
        /// Returns true and disables the menu when the object counts as a project (per ObjectType)
        /// and a multiuser project is open in the working context. Any object ObjectType reports as
        /// a library is never affected. The caller stops further checks when this returns true.
        /// </summary>
        private bool IsMultiUserProject(ICommandUIUpdate updateUi, ICoreObject coreObject)
        {            
            /*CQ4574052- If multiUserProject is opened,disable all the corresponding context menus*/
            if (ObjectType(coreObject) == VersionedObjectType.Project &&
                              EditorUtilitiesFactory.IsMultiuserProjectOpened(WorkingContext))
            {
                updateUi.Enabled = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the lock-state manager whether the current user holds the check-out. An Error
        /// result gives false with no message here. Save, cancel check-out and check-in require the
        /// object to be checked out by this user, while check-out requires the opposite. A broken
        /// rule shows a project-specific or item-specific message and gives false; any other ID
        /// passes.
        /// </summary>
        private bool IsLockStatusSatisfied(ICommand command)
        {
            CommandResult commandResult=TcGatewayLockStateManager.CheckIfCheckedOutByCurrentLoggedInUser(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]), command.CommandID);
            if (commandResult.ReturnCode != CommandReturnCodes.Error)
            {
                // Reading the helper property here fills m_TcGatewayFeedbackMessageHelper before
                // the direct field use below. m_FeedbackService was already filled when the
                // TcGatewayLockStateManager property was first built.
                string caption = FeebackMessagesHelper.GetMessageCaption(command.CommandID);
                switch (command.CommandID)
                {
                    case "Versioning.ContextMenu.Save":
                    case "Versioning.ContextMenu.CancelCheckOut":
                    case "Versioning.ContextMenu.CheckIn":
                        {
                            // Convert.ToBoolean turns a null return value into false, so an
                            // unknown state counts as not checked out by this user.
                            if (Convert.ToBoolean(commandResult.ReturnValue) == false)
                            {
                                VersionedObjectType versionedObjectType = CoreObjectUtil.CurrentVersionedObjectType(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]));
                                m_TcGatewayFeedbackMessageHelper.DisplayMessageBox(m_FeedbackService, caption, (versionedObjectType == VersionedObjectType.Project) ? "ProjectNotCheckedOutByCurrentUser" : "NotCheckedOutByCurrentUser");
                                return false;
                            }
                        }
                        break;

                    case "Versioning.ContextMenu.CheckOut":
                        {
                            if (Convert.ToBoolean(commandResult.ReturnValue) == true)
                            {
                                VersionedObjectType versionedObjectType = CoreObjectUtil.CurrentVersionedObjectType(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]));
                                m_TcGatewayFeedbackMessageHelper.DisplayMessageBox(m_FeedbackService, caption, (versionedObjectType == VersionedObjectType.Project) ? "ProjectCheckedOutByCurrentUser" : "ChekedOutByCurrentUser");
                                return false;
                            }
                        }
                        break;
                    default:
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the given business-layer command. When it fails, the error is shown and true is
        /// returned, which tells the caller to abort the connect.
        /// </summary>
        private bool PerformConnectPreCheck(string blConnectPreCheck)
        {
            bool isDisplayFeedback = false;
            // The trailing true argument is passed through to the common utilities unchanged; its
            // meaning lies with that helper.
            CommandResult commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(WorkingContext, blConnectPreCheck, null, null, true);
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                FeebackMessagesHelper.DisplayMessageBox(FeedbackService, CommandProcessor, commandResult.Exception, TcGatewayUiResources.TcRepositoryConnectCaption);
                isDisplayFeedback = true;
            }

            return isDisplayFeedback;
        }
        /// <summary>
        /// Disconnects through the business layer, then frees the license that was granted at
        /// connect time.
        /// </summary>
        private void Disconnect()
        {
            ICommandProcessor commandProcessor = (ICommandProcessor)this.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            TcGatewayCommonUtils.CreateAndExecuteCommand(commandProcessor, "TcGateway.BL.Disconnect", null, null);
            FreeLicense();
        }

        /// <summary>
        /// Check the context menu item 'save' should be enabled or not.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>bool</returns>
        private bool IsSaveItemContextMenuEnabled(ICommand command)
        {
            // Save needs a writable, versioned project or library. It is enabled when the object
            // has unsaved changes in memory, or when its version-info file records IsModified as
            // true.
            if (IsTcGatewayContextMenuEnabled(command, false) == true)
            {
                if (CoreObjectUtil.IsVersioned(ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0])))
                {
                    if (ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]).Persistence.IsModified)
                        return true;
                    else
                    {
                        string versionInfoXmlPath = CoreObjectUtil.GetVersionInfoXmlPath(ServiceProviderHelper.AccessService<ICoreObject>(command.CommandObjects[0]));
                        // A null value read from the file becomes false through Convert.ToBoolean.
                        return Convert.ToBoolean(VersionInfoManager.ReadFromElement(versionInfoXmlPath, "IsModified"));
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Check the context menu item 'CheckOut' should be enabled or not.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>bool</returns>
        private bool IsCheckOutContextMenuEnabled(ICommand command)
        {
            ICoreObject coreObject;
            // Check-out passes true so that read-only objects get past the gate, then also
            // requires read-only. Only read-only versioned objects therefore qualify.
            if (IsTcGatewayContextMenuEnabled(command,true))
            {
                coreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]);
                if (coreObject.IsReadOnly)
                    return CoreObjectUtil.IsVersioned(coreObject);
            }
            return false;
        }

        /// <summary>
        /// This method return the property of Gateway menu is enabled or not.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="isEnabledInReadOnlyMode"> Flag, Specify that the menu item to be enabled in read only mode or not.</param>
        /// <returns>bool</returns>
        private bool IsTcGatewayContextMenuEnabled(ICommand command, bool isEnabledInReadOnlyMode)
        {
            // Shared gate for the context menus. The object must exist, must not be a
            // write-protected global library, and must be writable unless read-only use is
            // allowed. It must also be a global library or a project, be the only selected object,
            // and the business layer must be connected.
            ICoreObject coreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]);
            if (coreObject != null)
            {
                string tiaType = CoreObjectUtil.GetTiaType(coreObject);
                if (tiaType == "Siemens.Automation.DomainModel.LibraryData.GlobalLib")
                {
                    // The protection info is read only for global libraries; a library without
                    // that attribute set is not blocked here.
                    ILibraryProtectionInfo info = coreObject.GetAttributeSet(typeof(ILibraryProtectionInfo)) as ILibraryProtectionInfo;/*CQ4608986  -Disable the library saving for protected library*/
                    if (info != null && info.IsLibraryContentWriteProtected)
                        return false;
                }

                bool tcObjectLockStatus = coreObject.IsReadOnly;
                // Rejects only a read-only object when isEnabledInReadOnlyMode is false. A
                // writable object passes whatever the flag is.
                if ((tcObjectLockStatus) && (isEnabledInReadOnlyMode != tcObjectLockStatus))
                    return false;

                if (tiaType == "Siemens.Automation.DomainModel.LibraryData.GlobalLib" || tiaType == "Siemens.Automation.DomainModel.ProjectData")/*CQ4643333-Disable the context menus for objects other than project and library*/
                {                    
                    // A selection of two or more objects is rejected here, so callers act on
                    // CommandObjects[0] alone.
                    if (command.CommandObjects.Count == 1 && TcGatewayBusinessLogic.IsConnected)
                        return true;
                }
            }
            return false;            
        }        

        /// <summary>
        /// This Method Returns whether Create Item Context SubMenu should be enabled or not.
        /// </summary>
        /// <param name="command"></param>
        /// <returns>Boolean</returns>
        private bool IsCreateItemContextSubMenuEnabled(ICommand command)
        {
            // Create Item uses the shared gate with read-only objects allowed and adds no rule of
            // its own.
            if (IsTcGatewayContextMenuEnabled(command, true) == true)
                return true;            
            return false;
        }

        /// <summary>
        /// This method updates the teamcenter connection icon
        /// </summary>
        private void UpdateConnectionIcon()
        {
            // Asks the task-card toolbar, through a command, to redraw its connection icon.
            TcGatewayCommonUtils.CreateAndExecuteCommand(CommandProcessor, "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon", null, null);
        }

        private void PersistSuccessfulConnectionDetails()
        {
            ITcGatewayBusinessLogic businessLogicInstance = GetBusinessLogicInstance(WorkingContext);
            // Persists only when the business layer reports a live connection and an adapter was
            // loaded, so a failed connect stores nothing.
            if (businessLogicInstance.IsConnected && m_GatewayAdapterUi != null)
            {                
                m_GatewayAdapterUi.PersistSuccessfulConnectionString();
            }

        }

        private void ShowConnectionVisualStatus()
        {
            // Shows server info for the current connection state, whatever it is, then refreshes
            // the toolbar icon.
            FeebackMessagesHelper.ShowConnectionStateServerInfo(FeedbackService, GetBusinessLogicInstance(WorkingContext));
            UpdateConnectionIcon();
        }

        private ITcGatewayBusinessLogic GetBusinessLogicInstance(IWorkingContext workingContext)
        {
            // Loads the business-logic component through the DLC manager. The result is null if
            // the loaded component does not implement the interface.
            return workingContext.DlcManager.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as ITcGatewayBusinessLogic;
        }

        private void PerformMainMenuConnect()
        {
            // The steps must run in this order: license, pre-check, connection string, connect,
            // persist. A missing license returns at once without any further feedback from this
            // method.
            if (!IsLicenseAvailable())
            {
                return;
            }

            ITcGatewayCommandHelper tcGatewayCommandHelper = new TcGatewayCommandHelper();
            // A failed pre-check returns here after its message has been shown.
            if (PerformConnectPreCheck("TcGateway.BL.BlConnectPreCheck"))
                return;

            SecureString securePassword = null;
            Dictionary<string, string> connectionString = FetchConnectionString(tcGatewayCommandHelper, WorkingContext, "TcGateway.BL.GetConnectionString", out securePassword);
            // A null or empty connection string skips the connect and gives the license back.
            if (connectionString != null && connectionString.Count > 0)
            {
                // The progress helper is disposed as soon as the connect attempt ends.
                using (ITcProgressWindow tcProgressWindowHelper = new TcProgressWindowHelper())
                {
                    // ConnectToRepository also returns true after a failed attempt;
                    // PersistSuccessfulConnectionDetails then finds no live connection and stores
                    // nothing.
                    if (ConnectToRepository(tcGatewayCommandHelper, "TcGateway.BL.Connect", connectionString, securePassword, tcProgressWindowHelper, WorkingContext))
                    {
                        PersistSuccessfulConnectionDetails();
                    }
                }
            }
            else
                FreeLicense();
        }

        /// <summary>
        /// This method returns the ObjectType of coreObject.
        /// </summary>
        /// <param name="coreObject"></param>
        /// <returns></returns>
        private VersionedObjectType ObjectType(ICoreObject coreObject)
        {
            // Any type that is not project data is reported as Library.
            if (coreObject.IsTypeOf("Siemens.Automation.DomainModel.ProjectData"))
                return VersionedObjectType.Project;
            return VersionedObjectType.Library;
        }

        /// <summary>
        /// This method returns whether versioninfoFile present or not.
        /// </summary>
        /// <param name="projectOrLibraryObject"></param>
        /// <returns></returns>
        private bool IsVersionInfoFileMissing(ICoreObject projectOrLibraryObject)
        {
            string xmlFilePath = CoreObjectUtil.GetVersionInfoXmlPath(projectOrLibraryObject);
            // A null IsModified value is how a missing version-info file is detected.
            if (VersionInfoManager.ReadFromElement(xmlFilePath, "IsModified") == null)
                return true;
            return false;
        }

        /// <summary>
        /// This method will display error message in feedback if version file is missing.
        /// </summary>
        private void ShowFeedbackIfVersionFileMissing()
        {
            // Reads the field rather than the property, so nothing is logged unless the feedback
            // service was loaded earlier. The entry is logged with the silent display strategy.
            if (m_FeedbackService != null)
            {
                m_FeedbackService.DefaultContext.TitleMultiLanguageString = new MultiLanguageString(TcGatewayUiResources.FileMissing);
                m_FeedbackService.DefaultContext.Log("Siemens.Automation.TcGateway.Basic.CommonFeedback", "FileMissingWarning", DisplayStrategy.Silent);
            }
        }

        private ITiaProject GetCurrentTiaProjectInstance(ICommand command)
        {
            // Returns null when the first command object is not a service provider, or when it
            // offers no working-context provider.
            IServiceProvider iServiceProvider = command.CommandObjects[0] as IServiceProvider;
            IWorkingContextProvider iWorkingContextProvider = iServiceProvider?.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider;
            return iWorkingContextProvider?.WorkingContext.DlcResolver.Get<ITiaProject>();
        }

        /// <summary>
        /// check for license availability.
        /// </summary>
        /// <returns>true :license available.
        /// false : license not available.
        /// </returns>
        private bool IsLicenseAvailable()
        {
            // Grants the gateway license for the current UI culture. A non-zero error code, or a
            // non-zero missing-license flag, shows license feedback and gives false.
            ILicenseManager licenseManager = this.WorkingContext.DlcManager.Load("Siemens.Automation.Basics.LicenseManager") as ILicenseManager;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            byte isMissingLicense;
            int errorCode = licenseManager.GrantLicense(currentCulture, "TEAGAW", "1500", null, null, null, null,
                                                        LicenseGrantModes.GrantIfExpFloatNotGranted, out isMissingLicense);
            if (errorCode != 0)
            {
                licenseManager.ShowLicenseFeedback("TIA Portal Teamcenter Gateway", errorCode);
                return false;
            }

            if (isMissingLicense != 0)
            {
                licenseManager.ShowMissingLicenseFeedback("TIA Portal Teamcenter Gateway");
                return false;
            }
            return true;
        }

        /// <summary>
        ///Free license
        /// </summary>
        private void FreeLicense()
        {
            // Releases the license taken in IsLicenseAvailable. A non-zero error code is only
            // reported through license feedback.
            ILicenseManager licenseManager = this.WorkingContext.DlcManager.Load("Siemens.Automation.Basics.LicenseManager") as ILicenseManager;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
            byte count;
            int errorCode = licenseManager.FreeLicense(currentCulture, "TEAGAW", "1500", out count);

            if (errorCode != 0)
            {
                licenseManager.ShowLicenseFeedback("TIA Portal Teamcenter Gateway", errorCode);
            }
        }
        #endregion

        #region "Internal"

        /// <summary>
        /// The business-layer command returns the identifier of an adapter component. Its string
        /// form is loaded through the DLC manager and kept in m_GatewayAdapterUi for a later
        /// persist. When no identifier comes back, the result is null and securePassword stays
        /// null.
        /// </summary>
        internal Dictionary<string, string> FetchConnectionString(ITcGatewayCommandHelper tcGatewayCommandHelper, IWorkingContext workingContext, string blGetConnectionString, out SecureString securePassword)
        {
            securePassword = null;
            CommandResult connectionStringRetrieved = tcGatewayCommandHelper.CreateAndExecuteCommand(workingContext, blGetConnectionString, null, null);
            object returnValue = connectionStringRetrieved.ReturnValue;
            if (returnValue != null)
            {
                var iGateway = workingContext.DlcManager.Load(returnValue.ToString()) as IGatewayAdapterUi;
                m_GatewayAdapterUi = iGateway;
                return iGateway.GetConnectionString(out securePassword);
            }

            return null;
        }

        /// <summary>
        /// Returns false only for an empty connection-string list. Otherwise it shows either the
        /// error or a success message and returns true, whether or not the connection was made.
        /// </summary>
        internal bool ConnectToRepository(ITcGatewayCommandHelper tcGatewayCommandHelper, string blConnect, Dictionary<string, string> lstConnectionString, SecureString securePassword, ITcProgressWindow tcProgressWindowHelper, IWorkingContext workingContext)
        {
            if (lstConnectionString.Count > 0)
            {
                ProgressWindow progressWindow = tcProgressWindowHelper.SetProgressBar(TcGatewayUiResources.ConnectionProgressCoreText, TcGatewayUiResources.ConnectionProgressText
                                                    , TcGatewayUiResources.ConnectionProgressCoreText, 0, false, workingContext);
                progressWindow.StartProgress();

                CommandResult connectCommandResult;
                try
                {
                    // The connect command reads the connection entries and the password under
                    // these two keys.
                    NameObjectCollection inputParams = new NameObjectCollection
                    {
                        {"ConnectionString", lstConnectionString},
                        {"SecurePassword", securePassword}
                    };
                    connectCommandResult = tcGatewayCommandHelper.CreateAndExecuteCommand(WorkingContext, blConnect, null, inputParams, true);
                }
                finally
                {
                    // Sits in finally so the progress window is hidden even when the command
                    // throws.
                    progressWindow.EndProgress(); // to hide progress window
                }

                if (connectCommandResult.ReturnCode == CommandReturnCodes.Error)
                {
                    FeebackMessagesHelper.DisplayMessageBox(FeedbackService, CommandProcessor, connectCommandResult.Exception, TcGatewayUiResources.TcRepositoryConnectCaption);
                    // The license is freed when the failed result carries no value or false; a
                    // true value keeps the license.
                    if (connectCommandResult.ReturnValue == null || (bool)connectCommandResult.ReturnValue == false)
                    {
                        FreeLicense();
                    }
                    return true;
                }

                FeebackMessagesHelper.DisplayMessageBox(FeedbackService, TcGatewayUiResources.TcRepositoryConnectCaption, "RepositoryConnectionSuccess");
                return true;
            }

            return false;
        }

        #endregion

        #region ICommandTarget Members

        /// <summary>
        /// Macros are not supported; null is returned for every command.
        /// </summary>
        string ICommandTarget.CreateMacro(ICommand command)
        {
            return null;
        }

        CommandResult ICommandTarget.Execute(ICommand command)
        {

            CommandResult result = new CommandResult();
            if (command == null)
            {
                // A null command gets back the fresh result unchanged, and the icon refresh at the
                // end is skipped.
                return result;
            }
            switch (command.CommandID)
            {
                case "TcGateway.Menu.Connect":
                    PerformMainMenuConnect();
                    // The connection status is shown whether or not the connect succeeded.
                    ShowConnectionVisualStatus();
                    result.ReturnCode = CommandReturnCodes.Success;
                    break;
                case "TcGateway.Menu.SearchAndOpenProject":
                    // The search dialogs leave ReturnCode as the fresh result set it.
                    DialogHelper.ShowDialog("Siemens.Automation.TcGateway.Ui.TcGatewayProjectSearch", VersionedObjectType.Project, WorkingContext);
                    break;
                case "TcGateway.Menu.SearchAndOpenLibrary":
                    DialogHelper.ShowDialog("Siemens.Automation.TcGateway.Ui.TcGatewayLibrarySearch", VersionedObjectType.Library, WorkingContext);
                    break;
                case "TcGateway.Menu.Disconnect":
                    Disconnect();
                    ShowConnectionVisualStatus();
                    result.ReturnCode = CommandReturnCodes.Success;
                    break;
                case "Versioning.ContextMenu.CreateItem":
                case "Versioning.ContextMenu.Save":
                case "Versioning.ContextMenu.Revise":
                    // Save must pass the lock check first. When the check fails, nothing is
                    // created but the command still reports Success. Create Item and Revise skip
                    // the check.
                    if (command.CommandID == "Versioning.ContextMenu.Save")
                        if (IsLockStatusSatisfied(command) == false)
                        {
                            result.ReturnCode = CommandReturnCodes.Success;
                            break;
                        }

                    // The factory picks a strategy from the command ID, and that strategy acts on
                    // the first selected object.
                    ItemCreationStrategyFactory.Create(command.CommandID).Create(command.CommandObjects[0]);
                    result.ReturnCode = CommandReturnCodes.Success;
                    break;
                case "Versioning.ContextMenu.CancelCheckOut":
                case "Versioning.ContextMenu.CheckIn":
                case "Versioning.ContextMenu.CheckOut":
                    {
                        // The lock strategy runs only when the lock rule holds. The result is
                        // Success either way, because any refusal was already shown to the user.
                        if (IsLockStatusSatisfied(command) == true)
                        {
                            TcObjectLockStratergyFactory.Create(command.CommandID).Perform(command.CommandObjects[0]);
                        }
                        result.ReturnCode = CommandReturnCodes.Success;
                        break;
                    }
                case "Versioning.ContextMenu.Export":
                    {
                        // Export uses the project reached through the first command object, which
                        // may be null.
                        ExportTcAwareItem exportTcAwareItem = new ExportTcAwareItem(GetCurrentTiaProjectInstance(command), WorkingContext, FeedbackService);
                        exportTcAwareItem.ExportProjectOrLibraryToNewLocation();
                        result.ReturnCode = CommandReturnCodes.Success;
                        break;
                    }
                default:
                    result.ReturnCode = CommandReturnCodes.Ignored;
                    break;
            }

            // Runs after every non-null command, including ignored ones.
            UpdateConnectionIcon();
            return result;
        }

        void ICommandTarget.GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            // A null command gets empty strings. Every other command gets the same placeholder
            // text.
            if (command == null)
            {
                simpleDescription = string.Empty;
                detailedDescription = string.Empty;
                tooltipText = string.Empty;
                return;
            }

            switch (command.CommandID)
            {
                default:
                    // This is just a dummy in this release.                    
                    simpleDescription = new MultiLanguageString("NONE");
                    detailedDescription = new MultiLanguageString("NONE");
                    tooltipText = new MultiLanguageString("NONE");
                    break;
            }
        }

        TargetUndoBehavior ICommandTarget.GetUndoBehavior(ICommand command)
        {
            // None of these commands records an undo event.
            return TargetUndoBehavior.NoEvent;
        }

        bool ICommandTarget.IsResponsible(ICommand command)
        {
            if (command != null)
            {
                // Lists exactly the eleven IDs that Execute handles; every other ID gives false.
                if ((command.CommandID == "TcGateway.Menu.Connect") ||
                    (command.CommandID == "TcGateway.Menu.Disconnect")||
                    (command.CommandID == "Versioning.ContextMenu.CheckIn")||
                    (command.CommandID == "Versioning.ContextMenu.CheckOut") ||
                    (command.CommandID == "Versioning.ContextMenu.CreateItem")||
                    (command.CommandID == "Versioning.ContextMenu.Revise") ||
                    (command.CommandID == "Versioning.ContextMenu.Save") ||
                    (command.CommandID == "Versioning.ContextMenu.CancelCheckOut") ||
                    (command.CommandID == "TcGateway.Menu.SearchAndOpenProject")||
                    (command.CommandID == "TcGateway.Menu.SearchAndOpenLibrary") ||
                    (command.CommandID == "Versioning.ContextMenu.Export")
                    )
                {
                    return true;
                }
            }
            return false;
        }

        bool ICommandTarget.UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            // Null arguments give false without touching the UI state.
            if (command == null)
            {
                return false;
            }
            if (updateUi == null)
            {
                return false;
            }

            switch (command.CommandID)
            {
                case "TcGateway.Menu.Connect":

                    // Connect is offered while not connected, including when the business logic
                    // could not be loaded. Search and Disconnect below use the inverse condition.
                    if (TcGatewayBusinessLogic == null || !TcGatewayBusinessLogic.IsConnected)
                    {
                        updateUi.Enabled = true;
                    }
                    else
                    {
                        updateUi.Enabled = false;
                    }
                    return true;

                case "TcGateway.Menu.SearchAndOpenProject":
                case "TcGateway.Menu.SearchAndOpenLibrary":

                    if (TcGatewayBusinessLogic != null && TcGatewayBusinessLogic.IsConnected)
                    {
                        updateUi.Enabled = true;
                    }
                    else
                    {
                        updateUi.Enabled = false;
                    }
                    return true;

                case "TcGateway.Menu.Disconnect":
                    if (TcGatewayBusinessLogic != null && TcGatewayBusinessLogic.IsConnected)
                    {
                        updateUi.Enabled = true;
                    }
                    else
                    {
                        updateUi.Enabled = false;
                    }
                    return true;

                case "Versioning.ContextMenu.CreateItem":
                case "Versioning.ContextMenu.Save":
                case "Versioning.ContextMenu.CheckOut":
                case "Versioning.ContextMenu.Revise":
                case "Versioning.ContextMenu.CancelCheckOut":
                case "Versioning.ContextMenu.CheckIn":
                case "Versioning.ContextMenu.Export":
                    // Checks run in this order: version-info status, multiuser project, then
                    // per-command rules. When the status is invalid, this returns without setting
                    // Enabled.
                    SetVersionInfoStatusOfGatewayAwareObject(command);
                    if (!m_IsVersionInfoStatusValid) { return true; }
                    // Unlike UpdateTeamcenterContextMenuCommandUi, the multiuser check
                    // dereferences this object without a null test, so a selected object must
                    // resolve to a core object.
                    var coreObject = ServiceProviderHelperWrapper.AccessService<ICoreObject>(command.CommandObjects[0]);/*CQ4574052- If multiUserProject is opened,disable all the corresponding context menus*/
                    if (IsMultiUserProject(updateUi, coreObject)) return true;
                    UpdateTeamcenterContextMenuCommandUi(command, updateUi);                    
                    return true;

                default:
                    // Unknown IDs are disabled and give false, so other targets can still handle
                    // them.
                    updateUi.Enabled = false;
                    return false;
            }
        }
        #endregion

        #region Properties

        private IServiceProviderHelperWrapper ServiceProviderHelperWrapper
        {
            get
            {
                // This and the following properties create or load each collaborator on first use
                // and cache it in its field.
                return m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());
            }
        }

        private ITcGatewayDialogWindowHelper DialogHelper
        {
            get
            {
                return m_DialogWindowHelper ?? (m_DialogWindowHelper = new TcGatewayDialogWindowHelper());
            }
        }

        private ITcGatewayCommonUtils TcGatewayCommonUtils
        {
            get
            {
                return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils());
            }
        }

        private ISettingsService SettingsService
        {
            get
            {
                if (m_SettingsService == null)
                {
                    // A null load result is not cached, so the load is tried again on the next
                    // access.
                    m_SettingsService = WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as ISettingsService;
                }
                return m_SettingsService;
            }
        }

        private ICommandProcessor CommandProcessor
        {
            get
            {
                if (m_CommandProcessor == null)
                {
                    m_CommandProcessor = (ICommandProcessor)this.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                }
                return m_CommandProcessor;
            }
        }
        
        private ItemCreationStrategyFactory ItemCreationStrategyFactory
        {
            get
            {
                if (m_ItemCreationStrategyFactory == null)
                {
                    // Built once on first use, with its own freshly loaded command processor and a
                    // new open/close manager for the working context.
                    ICommandProcessor commandProcessor = (ICommandProcessor)this.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                    m_ItemCreationStrategyFactory = new ItemCreationStrategyFactory(SettingsService,WorkingContext, commandProcessor, 
                                                                                     FeedbackService, FeebackMessagesHelper, CoreObjectUtil, new OpenCloseManager(WorkingContext));
                }
                return m_ItemCreationStrategyFactory;
            }
        }        

        private ITcGatewayLockStateManager TcGatewayLockStateManager
        {
            get
            {
                if (m_TcGatewayLockStateManager == null)
                {
                    // Built once. Building it also fills m_FeedbackService and
                    // m_TcGatewayFeedbackMessageHelper through their properties.
                    m_TcGatewayLockStateManager = new TcGatewayLockStateManager(CoreObjectUtil,WorkingContext,FeebackMessagesHelper,FeedbackService);
                }
                return m_TcGatewayLockStateManager;
            }
        }

        private TcObjectLockStratergyFactory TcObjectLockStratergyFactory
        {
            get
            {
                if (m_TcObjectLockStratergyFactory == null)
                {
                    ICommandProcessor commandProcessor = (ICommandProcessor)this.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
                    // Built once on first use, with a freshly loaded command processor and the
                    // same collaborators as the item-creation factory except the open/close
                    // manager.
                    m_TcObjectLockStratergyFactory = new TcObjectLockStratergyFactory(SettingsService,WorkingContext, commandProcessor, FeedbackService, FeebackMessagesHelper, CoreObjectUtil);
                }
                return m_TcObjectLockStratergyFactory;
            }
        }                

        private ITcGatewayBusinessLogic TcGatewayBusinessLogic
        {
            get
            {
                if (m_TcGatewayBusinessLogic == null)
                {
                    // Cached once loaded. While the load returns null, each access tries again,
                    // and UpdateCommandUI treats null as not connected.
                    m_TcGatewayBusinessLogic = GetBusinessLogicInstance(WorkingContext);
                }
                return m_TcGatewayBusinessLogic;
            }
        }

        private ICoreObjectUtil CoreObjectUtil
        {
           get
            {
                return m_CoreObjectUtil ?? (m_CoreObjectUtil = new CoreObjectUtil());
            }
        }

        private IVersionInfoManager VersionInfoManager
        {
            get
            {
                return m_VersionInfoManager ?? (m_VersionInfoManager = new VersionInfoManager());
            }
        }

        /// <summary>
        /// Property of instance of Feedback service.
        /// </summary>
        private IFeedbackService FeedbackService
        {
            get
            {
                // The working context is cast to the platform service container. A null lookup is
                // not cached, so later accesses try again.
                return m_FeedbackService ?? (m_FeedbackService = ((IPlatformServiceContainer)WorkingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService);
            }
        }

        private ITcGatewayFeebackMessagesHelper FeebackMessagesHelper
        {
            get
            {
                // Created on first use; IsLockStatusSatisfied relies on this property to fill the
                // field it then reads directly.
                return m_TcGatewayFeedbackMessageHelper ?? (m_TcGatewayFeedbackMessageHelper = new TcGatewayFeebackMessagesHelper());
            }
        }
        #endregion
    }
}

/*
 * Tracks which command the command processor is running and reacts to the save, save-as and
 * closing events of the open project or library. A versioned root is either checked in
 * automatically or flagged as modified. DoAttach subscribes four handlers and DoDetach removes
 * them. The Executing handler stores the root command ID in m_CurrentCommand, and every other
 * handler reads it to decide what to do. AutoCheckin drops read-only, unversioned, server-context
 * and multiuser cases, then asks the business logic whether the current user holds the checkout;
 * if so, CheckIn runs the auto check-in command and logs a success message.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.Multiuser.UI.EditorUtilities;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.ObjectFrame;
using CmdResCode= Siemens.Automation.CommonServices.CommandReturnCodes;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class BusinessLogicContextProviderDlc : AbstractDlc
    {
        /// <summary>
        /// Root command ID of the command most recently started through the command processor. It
        /// stays null until the first Executing event, and while it is null the Saved and Closing
        /// handlers return early.
        /// </summary>
        private string m_CurrentCommand;
        private IFeedbackService m_FeedbackService;
        private IWorkingContext m_WorkingContext;
        private ICoreContextHandler m_CoreContextHandler;
        private ICoreObjectUtil m_CoreObjectUtil;
        private ICommandProcessor m_CommandProcessor;

        /// <summary>
        /// Override for EnvironmentRootObject. While it is null, the property resolves the root
        /// from the current project or library context on every read.
        /// </summary>
        private ICoreObject m_EnviornmentRootObject;
        private ITcGatewayBusinessLogic m_TcGatewayBusinessLogic;
        private IBusinessLogicLockManager m_BusinessLogicLockManager;
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;
        private ITcGatewayCommonUtils m_CommonUtils;

        /// <summary>
        /// Created on first use and then cached for the lifetime of this object.
        /// </summary>
        private IServiceProviderHelperWrapper ServiceProviderHelperWrapper
        {
            get { return m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper()); }
        }

        /// <summary>
        /// Returns the explicitly set context if there is one, otherwise the base class context.
        /// Every service lookup in this class goes through it.
        /// </summary>
        public IWorkingContext WorkingContext
        {
            get { return m_WorkingContext ?? base.WorkingContext; }
            set { m_WorkingContext = value; }
        }

        /// <summary>
        /// Looked up once and cached. If the cast fails, the field stays null and the lookup is
        /// repeated on the next read.
        /// </summary>
        private IFeedbackService FeedbackService
        {
            get { return m_FeedbackService ?? (m_FeedbackService = WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService); }
        }

        private ITcGatewayFeebackMessagesHelper FeebackMessagesHelper
        {
            get { return m_TcGatewayFeebackMessagesHelper ?? (m_TcGatewayFeebackMessagesHelper = new TcGatewayFeebackMessagesHelper()); }
        }

        public ITcGatewayCommonUtils CommonUtils
        {
            get { return m_CommonUtils ?? (m_CommonUtils = new TcGatewayCommonUtils()); }
        }

        public ICoreContextHandler CoreContextHandler
        {
            // An unset field is not filled in here, so each read calls DlcManager.Load again.
            get
            {
                return m_CoreContextHandler ?? WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CoreContextHandler") as ICoreContextHandler;
            }
            set { m_CoreContextHandler = value; }
        }

        /// <summary>
        /// Without an injected instance, every read constructs a new CoreObjectUtil.
        /// </summary>
        public ICoreObjectUtil CoreObjectUtil
        {
            get { return m_CoreObjectUtil ?? new CoreObjectUtil(); }
            set { m_CoreObjectUtil = value; }
        }

        /// <summary>
        /// Like CoreContextHandler, an unset field makes each read call DlcManager.Load.
        /// </summary>
        public ICommandProcessor CommandProcessor
        {
            get { return m_CommandProcessor ?? WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor") as ICommandProcessor; }
            set { m_CommandProcessor = value; }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This property returns the EditorRootObject based on the working context scope")]
        public ICoreObject EnvironmentRootObject
        {
            get
            {
                // With no root set, the scope picks the source. A scope of exactly "Project" reads
                // the project context; any other scope, including "Library", reads the library
                // context.
                if (m_EnviornmentRootObject == null)
                {
                    if (WorkingContext.Scope == "Project")
                    {
                        return CoreContextHandler.CorePersistence.ProjectContext.EnvironmentRootObject;
                    }
                    return CoreContextHandler.CorePersistence.LibraryContext.EnvironmentRootObject;
                }
                return m_EnviornmentRootObject;
            }
            set { m_EnviornmentRootObject = value; }
        }

        /// <summary>
        /// Uses the injected instance if set; otherwise each read loads the business logic through
        /// the DlcManager.
        /// </summary>
        public ITcGatewayBusinessLogic TcGatewayBusinessLogic
        {
            get
            {
                return m_TcGatewayBusinessLogic ??
                       WorkingContext.DlcManager.Load("Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc") as
                       ITcGatewayBusinessLogic;
            }
            set { m_TcGatewayBusinessLogic = value; }
        }

        /// <summary>
        /// Falls back to the business logic object itself. This compiles only because
        /// ITcGatewayBusinessLogic converts implicitly to IBusinessLogicLockManager.
        /// </summary>
        public IBusinessLogicLockManager BusinessLogicLockManager
        {
            get { return m_BusinessLogicLockManager ?? TcGatewayBusinessLogic; }
            set { m_BusinessLogicLockManager = value; }
        }


        /// <summary>
        /// Hooks all handlers before the base attach runs. Executing keeps m_CurrentCommand
        /// current, so the context handlers can tell which command raised their event.
        /// </summary>
        protected override bool DoAttach()
        {
            CommandProcessor.Executing += commandProcessor_Executing; 
            CoreContextHandler.Saved += CurrentProjectOrLibrarySaved;

            //attaching event to Project SaveAs and Library SaveAsGlobalLibrary commands
            CoreContextHandler.PreSaveAs += CurrentProjectOrLibraryPreSavedAs;
            CoreContextHandler.Closing += CurrentProjectOrLibraryClosing;
            return base.DoAttach();
        }

        /// <summary>
        /// Before a save-as, a versioned root is checked in only when the running command is
        /// project save-as or global library save-as. Any other save-as does nothing here.
        /// </summary>
        private void CurrentProjectOrLibraryPreSavedAs(object sender, EventArgs e)
        {            
            ICoreObject coreObject = EnvironmentRootObject;
            if (CoreObjectUtil.IsVersioned(coreObject))
            {
                if (m_CurrentCommand == "Application.SaveProjectAs" ||
                    m_CurrentCommand == "Library.SaveAsGlobalLibrary")
                {                                                            
                        AutoCheckin(coreObject);
                }
            }
        }

        /// <summary>
        /// Removes the same four handlers that DoAttach added, so no event reaches this object
        /// after detach.
        /// </summary>
        protected override void DoDetach()
        {
            CoreContextHandler.Saved -= CurrentProjectOrLibrarySaved;
            CoreContextHandler.PreSaveAs -= CurrentProjectOrLibraryPreSavedAs;
            CoreContextHandler.Closing -= CurrentProjectOrLibraryClosing;
            CommandProcessor.Executing -= commandProcessor_Executing;
            base.DoDetach();
        }

        private void CurrentProjectOrLibrarySaved(object sender, EventArgs e)
        {
            // No command has run yet, so the save cannot be attributed to one and nothing is
            // marked.
            if (string.IsNullOrEmpty(m_CurrentCommand))
                return;

            // Only these commands mark a versioned root as modified after a save. A save under any
            // other command leaves the version info untouched, including the save-as commands,
            // which are handled before saving.
            if ((m_CurrentCommand == "Library.SaveGlobalLibrary" ||
                 m_CurrentCommand == "Application.SaveProject" ||
                 m_CurrentCommand == "Library.CloseGlobalLibrary" ||
                 m_CurrentCommand == "Application.Exit" ||
                 m_CurrentCommand == "TcGateway.Menu.SearchAndOpenProject" ||
                 m_CurrentCommand == "Application.CloseProject" ||
                 m_CurrentCommand == "Application.MU.OpenMUProjectManagement" ||
                 m_CurrentCommand == "Application.NewProject" ||
                 m_CurrentCommand == "Application.OpenProject"))
            {
                ICoreObject coreObject = EnvironmentRootObject;
                if (CoreObjectUtil.IsVersioned(coreObject))
                {
                    //Sets isModified to true in vsi.xml
                    string versionInfoPath = CoreObjectUtil.GetVersionInfoXmlPath(coreObject);
                    // A new manager is created for each save and writes the flag into the XML file
                    // found by GetVersionInfoXmlPath.
                    IVersionInfoManager versionInfoManager = new VersionInfoManager();
                    versionInfoManager.WriteToElement(versionInfoPath, "IsModified", "true");
                }
            }
        }

        private void CurrentProjectOrLibraryClosing(object sender, EventArgs e)
        {
            ICoreObject coreObject = EnvironmentRootObject;

            if (string.IsNullOrEmpty(m_CurrentCommand))
                return;

            // On closing, the root is checked in for every recorded command except revise and
            // create-item from the versioning context menu. AutoCheckin then applies its own
            // further conditions.
            if (m_CurrentCommand != "Versioning.ContextMenu.Revise" &&
                m_CurrentCommand != "Versioning.ContextMenu.CreateItem")
            {
                AutoCheckin(coreObject);
            }
        }

        /// <summary>
        /// Returns without action for a null or read-only object, or a missing version info XML. It
        /// also returns for a non-library scope opened in a server persistence context, or a
        /// multiuser project. Within the check-in block it skips an unversioned object, the context
        /// menu checkout command, or a disconnected business logic.
        /// </summary>
        protected void AutoCheckin(ICoreObject coreObject)
        {

            if (coreObject == null || coreObject.IsReadOnly)
            {
                return;
            }

            if (!File.Exists(CoreObjectUtil.GetVersionInfoXmlPath(coreObject)))
            {
                return;
            }

            bool isProjectOpenedinServerContext = false;
            // The server-context test is skipped for the Library scope, so a library always goes
            // on to the multiuser check.
            if (WorkingContext.Scope != "Library")
            {
                isProjectOpenedinServerContext = EditorUtilitiesFactory.IsServerProjectPersistenceContext(WorkingContext);
            }

            if (isProjectOpenedinServerContext)
            {
                return;
            }

            bool isMultiuserProject = EditorUtilitiesFactory.IsMultiuserProjectOpened(WorkingContext);


            if (CoreObjectUtil.IsVersioned(coreObject) &&
                m_CurrentCommand != "Versioning.ContextMenu.CheckOut" &&
                !isMultiuserProject)
            {
                // Without a connection the checkout state cannot be queried, so nothing is checked
                // in.
                if (TcGatewayBusinessLogic.IsConnected == false)
                    return;
                

                // Get the version info
                ITcGatewayObject tcGatewayObject = new TcGatewayObject();
                // The object sent to the business logic is built from the root. It carries the
                // versioned type, the display name from the root's IBrowsable service, and the
                // RevisionId and ItemId expando attributes.
                tcGatewayObject.Type = CoreObjectUtil.CurrentVersionedObjectType(coreObject);
                tcGatewayObject.Name = CoreObjectUtil.GetDisplayName(ServiceProviderHelperWrapper.AccessService<IBrowsable>(coreObject));
                tcGatewayObject.RevisionId = CoreObjectUtil.GetExpandoAttributeValue(coreObject, "RevisionId");
                tcGatewayObject.ItemId = CoreObjectUtil.GetExpandoAttributeValue(coreObject, "ItemId");

                CommandResult result =
                    TcGatewayBusinessLogic.IsCheckOutByCurrentLoggedInUser(tcGatewayObject);

                // A failed checkout query is shown in a message box under the auto check-in title,
                // and no check-in is attempted.
                if (result.ReturnCode == CmdResCode.Failure)
                {
                    string title = TcGatewayUiResources.AutoCheckin;
                    FeebackMessagesHelper.DisplayMessageBox(FeedbackService,
                        (WorkingContext.GetService("Siemens.Automation.CommonServices.CommandProcessor") as
                            ICommandProcessor), result.Exception, title);
                    return;
                }

                //Checkin objects which are checked out by current user
                if (result.ReturnValue.ToString() == Boolean.TrueString)
                {
                    // The return value is compared as text with "True". Only a result whose
                    // ToString gives exactly "True", such as a boolean true, triggers the
                    // check-in.
                    CheckIn(tcGatewayObject);
                }
            }
        }

        /// <summary>
        /// A failure is shown as a message box and false is returned; the success message is
        /// logged only when the check-in succeeded.
        /// </summary>
        protected bool CheckIn(ITcGatewayObject tcGatewayObject)
        {

            //Create command 
            NameObjectCollection interactionData = new NameObjectCollection(1);
            // The object goes to the command in a one-entry collection under the name
            // "TcGatewayObject".
            interactionData.Add("TcGatewayObject", tcGatewayObject);
            // Runs the auto check-in command through the command processor with this interaction
            // data and no further parameters object.
            CommandResult checkInResult = CommonUtils.CreateAndExecuteCommand(CommandProcessor,
                                                                              "TcGateway.BL.AutoCheckIn",
                                                                              null, interactionData, true);

            //Display the exception
            if (checkInResult.ReturnCode == CmdResCode.Failure)
            {
                string title = TcGatewayUiResources.AutoCheckin;
                FeebackMessagesHelper.DisplayMessageBox(FeedbackService, CommandProcessor,checkInResult.Exception,title);
                return false;
            }
            // The success message depends on the type passed: a global library gets the library
            // text, and any other type gets the project text.
            DisplayCheckInFeedbackMessages(tcGatewayObject.Type);
            return true;
        }

        private void commandProcessor_Executing(object sender, CommandCancelEventArgs e)
        {
            // The root command's ID is stored, not the executing command's own. It stays in place
            // until the next Executing event replaces it.
            m_CurrentCommand = e.RootCommand.CommandID;
        }

        private void DisplayCheckInFeedbackMessages(VersionedObjectType currentVersionedObjectType)
        {
            // Both branches log to the feedback service's default context with view-only display.
            // They differ only in message ID and resource text.
            if (currentVersionedObjectType == VersionedObjectType.GlobalLibrary)
            {
                //Log the messages into feedback
                FeedbackService.DefaultContext.Log("Siemens.Automation.TcGateway",
                                                   "LibraryCheckInSuccess",
                                                   DisplayStrategy.OnlyView, new MessageCellParameters(null,
                                                                                                              new object[] { ResourceManagerUtils
                                                                                                                  .Instance.
                                                                                                                  GetString(
                                                                                                                      "LibraryCheckInSuccessInfoText") }));
            }
            else
            {
                //Log the messages into feedback
                FeedbackService.DefaultContext.Log("Siemens.Automation.TcGateway",
                                                   "ProjectCheckInSuccess",
                                                   DisplayStrategy.OnlyView, new MessageCellParameters(null,
                                                                                                              new object[] { ResourceManagerUtils
                                                                                                                  .Instance.
                                                                                                                  GetString(
                                                                                                                      "ProjectCheckInSuccessInfoText") }));
            }
        }
    }

    /// <summary>
    /// This is the confirmation dialog page between checkout and checkin.
    /// 
    /// </summary>
    public partial class ConfirmCheckOutDialog : UserControl
    {
        /// <summary>
        /// Builds the prompt by appending a space and the item display name to the resource label
        /// text. InitializeComponent must run first because it creates the label.
        /// </summary>
        public ConfirmCheckOutDialog(string itemDisplayName)
        {
            InitializeComponent();
            m_UserConfirmationLabelTest.Text = TcGatewayUiResources.ConfirmCheckOutDifferenceLabelText + " " + itemDisplayName;

        }
    }
}

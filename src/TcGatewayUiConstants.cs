namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Ui constants class which holds all the constant strings changing of which strings cause lot of changes
    /// </summary>
    internal static class TcGatewayUiConstants
    {
        /// <summary>
        /// Constant to hold Exception Manager Dlc Id -It is the Exception Manager Dialog View id.
        /// </summary>
        public const string ErrorDetailsViewDlc = "Siemens.Automation.TcGateway.Ui.ErrorDetailsViewDlc";

        /// <summary>
        /// Constant to hold "Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc" in a common place
        /// </summary>
        public const string BlDlc = "Siemens.Automation.TcGateway.BusinessLogic.TcGatewayBusinessLogicDlc";

        /// <summary>
        /// Constant to hold "Siemens.Automation.TcGateway.Ui.TcItemDetailsView" in a common place
        /// </summary>
        public const string TcItemDetailsView = "Siemens.Automation.TcGateway.Ui.TcItemDetailsView";

        /// <summary>
        /// Constant to hold "Siemens.Automation.TcGateway.Ui.TcRevisionView" in a common place
        /// </summary>
        public const string RevisionViewId = "Siemens.Automation.TcGateway.Ui.TcRevisionView";

        /// <summary>
        /// OK string
        /// </summary>
        public const string Ok = "OK";

        #region MessageIdConstants

        /// <summary>
        /// The repository connection success message id
        /// </summary>
        public const string RepositoryConnectionSuccess = "RepositoryConnectionSuccess";
        
        /// <summary>
        /// The cancel check out confirmation ok cancel message id
        /// </summary>
        public const string CancelCheckOutConfirmationOkCancel = "CancelCheckOutConfirmationOkCancel";
        
        /// <summary>
        /// The server info message id
        /// </summary>
        public const string ServerInfo = "ServerInfo";
        
        /// <summary>
        /// Library Save Version success id
        /// </summary>
        public const string LibrarySaveVersionSuccess = "LibrarySaveVersionSuccess";

        /// <summary>
        /// Library Revise Item success id
        /// </summary>
        public const string LibraryReviseItemSuccess = "LibraryReviseItemSuccess";

        /// <summary>
        /// Library Check-in success id
        /// </summary>
        public const string LibraryCheckInSuccess = "LibraryCheckInSuccess";

        /// <summary>
        /// Library Cancel Check-out success id
        /// </summary>
        public const string LibraryCancelCheckOutSuccess = "LibraryCancelCheckOutSuccess";

        /// <summary>
        /// Library Check-out success id
        /// </summary>
        public const string LibraryCheckOutSuccess = "LibraryCheckOutSuccess";

        /// <summary>
        /// Linked Library Info tab update message
        /// </summary>
        public const string LinkedLibraryInfoTabUpdate = "TcLinkedLibraryInfoTabUpdate";

        /// <summary>
        /// Item Creation Message constant.
        /// </summary>
        public const string ItemCreationTcUpdate = "ItemCreationTCInfo";

        /// <summary>
        /// Item Revision Message constant.
        /// </summary>
        public const string ItemRevisionTcUpdate = "ItemRevisionTCInfo";

        /// <summary>
        /// Create Item Error Message constant.
        /// </summary>
        public const string CreateItemError = "CreateItemError";

        /// <summary>
        /// Project Save Version success id
        /// </summary>
        public const string ProjectSaveVersionSuccess = "ProjectSaveVersionSuccess";

        /// <summary>
        /// Project Revise Item success id
        /// </summary>
        public const string ProjectReviseItemSuccess = "ProjectReviseItemSuccess";

        /// <summary>
        /// Project Check-in success id
        /// </summary>
        public const string ProjectCheckInSuccess = "ProjectCheckInSuccess";

        /// <summary>
        /// Project Cancel Check-out success id
        /// </summary>
        public const string ProjectCancelCheckOutSuccess = "ProjectCancelCheckOutSuccess";

        /// <summary>
        /// Project Check-out success id
        /// </summary>
        public const string ProjectCheckOutSuccess = "ProjectCheckOutSuccess";

        /// <summary>
        /// Library Save Version info text
        /// </summary>
        public const string LibrarySaveVersionSuccessInfoText = "LibrarySaveVersionSuccessInfoText";

        /// <summary>
        /// Library Revise Item info text
        /// </summary>
        public const string LibraryReviseItemSuccessInfoText = "LibraryReviseItemSuccessInfoText";

        /// <summary>
        /// Library Check-in info text
        /// </summary>
        public const string LibraryCheckInSuccessInfoText = "LibraryCheckInSuccessInfoText";

        /// <summary>
        /// Library Cancel Check-out info text
        /// </summary>
        public const string LibraryCancelCheckOutSuccessInfoText = "LibraryCancelCheckOutSuccessInfoText";

        /// <summary>
        /// Library Check-out info text
        /// </summary>
        public const string LibraryCheckOutSuccessInfoText = "LibraryCheckOutSuccessInfoText";

        /// <summary>
        /// Project Save Version info text
        /// </summary>
        public const string ProjectSaveVersionSuccessInfoText = "ProjectSaveVersionSuccessInfoText";

        /// <summary>
        /// Project Revise Item info text
        /// </summary>
        public const string ProjectReviseItemSuccessInfoText = "ProjectReviseItemSuccessInfoText";

        /// <summary>
        /// Project Check-in info text
        /// </summary>
        public const string ProjectCheckInSuccessInfoText = "ProjectCheckInSuccessInfoText";

        /// <summary>
        /// Project Cancel Check-out info text
        /// </summary>
        public const string ProjectCancelCheckOutSuccessInfoText = "ProjectCancelCheckOutSuccessInfoText";

        /// <summary>
        /// Project Check-out info text
        /// </summary>
        public const string ProjectCheckOutSuccessInfoText = "ProjectCheckOutSuccessInfoText";

        /// <summary>
        /// Open Object Warning
        /// </summary>
        public const string OpenObjectWarning = "OpenObjectWarning";

        /// <summary>
        /// TC cache gateway path update is required.
        /// </summary>
        public const string TcCacheGatewayPathUpdateWarning = "TcCacheGatewayPathUpdateWarning";

        /// <summary>
        /// Stale dataset present while saving an object as new revision.
        /// </summary>
        public const string StaleDatasetOnSave = "StaleDatasetOnSave";

        /// <summary>
        /// Opening the same library already present in the configuration using a different tcCachePath warning
        /// </summary>
        public const string OpenSameObjectWarning = "OpenSameObjectWarning";

        /// <summary>
        /// Open Object Warning
        /// </summary>
        public const string OpenObjectWarningInfo = "OpenObjectWarningInfo";

        /// <summary>
        /// Opening the same project already present in the configuration
        /// </summary>
        public const string OpenSameProjectInfo = "OpenSameProjectInfo";

        /// <summary>
        /// Opening the same library already present in the configuration
        /// </summary>
        public const string OpenSameLibraryInfo = "OpenSameLibraryInfo";

        /// <summary>
        /// Close Non Linked Libraries
        /// </summary>
        public const string CloseNonLinkedLibraries = "CloseNonLinkedLibraries";

        /// <summary>
        /// TcGateway Cache Path is not present during open
        /// </summary>
        public const string InvalidTcGatewayCachePath = "InvalidTcGatewayCachePath";

        /// <summary>
        /// File Lock Warning
        /// </summary>
        public const string FileLockError = "FileLockError";

        /// <summary>
        /// ItemId differs on load
        /// </summary>
        public const string ItemIdMismatchInfo = "ItemIdMismatchInfo";

        /// <summary>
        /// Library export success
        /// </summary>
        public const string LibraryExportSuccess = "LibraryExportSuccess";

        /// <summary>
        /// Library export success info text
        /// </summary>
        public const string LibraryExportSuccessInfoText = "LibraryExportSuccessInfoText";

        /// <summary>
        /// Project export success
        /// </summary>
        public const string ProjectExportSuccess = "ProjectExportSuccess";

        /// <summary>
        /// Project export success info text
        /// </summary>
        public const string ProjectExportSuccessInfoText = "ProjectExportSuccessInfoText";

        /// <summary>
        /// Reference Project Opened since it is not present in the configured cache
        /// </summary>
        public const string ReferenceProjectOpenedInfo = "ReferenceProjectOpenedInfo";   

        #endregion

        #region TcGatewayCredentials Dialog data keys

        /// <summary>
        /// Represents connection string attribute for Username.
        /// </summary>
        public const string ConnectionStringUserNameKey = "UserName";

        /// <summary>
        /// Represents connection string attribute for Path.
        /// </summary>
        public const string ConnectionStringPathKey = "Path";

        /// <summary>
        /// Represents connection string attribute for Server.
        /// </summary>
        public const string ConnectionStringServerNameKey = "Server";

        /// <summary>
        /// Holds Group text values
        /// </summary>
        public const string Group = "Group";

        /// <summary>
        /// Holds Role text values
        /// </summary>
        public const string Role = "Role";

        /// <summary>
        /// UidKey to hold the value of a the selected folder
        /// </summary>
        public const string FolderUidKey = "FolderUidKey";

        /// <summary>
        /// Folderpath To hold the hierarchy of the folder
        /// </summary>
        public const string FolderPathKey = "FolderPathKey";

        /// <summary>
        /// HierarchyKey to hold the teamcenter store location path
        /// </summary>
        public const string FolderHierarchyKey = "FolderHierarchyKey";

        /// <summary>
        /// An attribute representing the preferences while doing the Check-out of a project/library.
        /// </summary>
        public const string OverwriteLocalVersion = "ConfirmCheckOutUserResponse";

        /// <summary>
        ///  An attribute representing the flow which indicates that the controller has to populate ConfirmCheckOutDialog.
        /// </summary>
        public const string ConfirmCheckOutDialogItemName = "ConfirmCheckOutDialogItemName";

        /// <summary>
        ///  An attribute representing the name of the property used to indicate Assignment of Itemid and revision
        /// </summary>
        public const string IsItemIdRevisionAssigned = "IsItemIdRevisionAssigned";

        /// <summary>
        ///  An attribute represents the property of user defined additional properties.
        /// </summary>
        public const string UserDefinedAdditionalProperties = "UserDefinedAdditionalProperties";

        #endregion

        #region Tcgateway residource file

        /// <summary>
        /// TcGateway UI Assemly
        /// </summary>
        public const string TcGatewayUiAssemblyName = "Siemens.Automation.TcGateway.Ui.dll";

        /// <summary>
        /// TcGateway ResourceType
        /// </summary>
        public const string TcGatewayUiResourceType = "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources";

        /// <summary>
        /// Key for TC gatewat disconnected icon 
        /// </summary>
        public const string DisconnetedTooltipMessageKey = "TcGatewayToolBarConnectionIconDisconnectedTooltip";

        /// <summary>
        /// The resource key for fetching the correct text for disconnected tooltip, based on the language
        /// </summary>
        public const string TcGatewayToolBarConnectionIconDisconnectedTooltipInfo = "TcGatewayToolBarConnectionIconDisconnectedTooltipInfo";

        /// <summary>
        /// The resource key for fetching the correct text for show message after saving, based on the language
        /// </summary>
        public const string SaveVersionSuccessInfoText = "SaveVersionSuccessInfoText";

        #endregion

        #region TcGatewayToolbar Icons

        /// <summary>
        /// TcGateway connected Icon
        /// </summary>
        public const string ConnectedIconId = "Siemens.Automation.TcGateway.StatusServerConnected";

        /// <summary>
        /// TcGateway disconnected Icon
        /// </summary>
        public const string DisconnectedIconId = "Siemens.Automation.TcGateway.StatusServerDisconnected";

        /// <summary>
        /// TcGateway warning icon from the TcGate side.
        /// </summary>
        public const string UTF_8WarningIconId = "Siemens.Automation.TcGateway.StatusServerWarning";

        #endregion

        /// <summary>
        /// Character lower limit.
        /// </summary>
        public const int CharLowerLimit = 32;

        /// <summary>
        /// Character upper limit.
        /// </summary>
        public const int CharUpperLimit = 126;

        #region Team Center Acquire DLC constants

        /// <summary>
        /// DLC name for project names user control
        /// </summary>
        public const string ProjectNamesUserControl = "Siemens.Automation.TcGateway.Ui.TcProjectsEditorView";

        /// <summary>
        /// Constant for confirm check out dialog
        /// </summary>
        public const string ConfirmCheckOutDialog = "Siemens.Automation.TcGateway.Ui.ConfirmCheckOutDialog";

        /// <summary>
        /// Constant for Teamcenter project names editor view.This constant should be kept in sync with constant value defined in Teamcenter Uigf file(TcGatewayClient.uigf).
        /// </summary>
        public const string TcProjectsEditorViewDlc = "Siemens.Automation.TcGateway.Ui.TcProjectsEditorViewDlc";

        /// <summary>
        /// Container name which wraps the grid in TcProjectEditorView
        /// </summary>
        public const string ItemNamePropertyAdapterContainer = "ItemNamePropertyAdapterContainer";

        /// <summary>
        /// Teamcenter create/revise dialog view
        /// </summary>
        public const string VersioningObjectProperties = "VersioningObjectProperties";

        /// <summary>
        /// Id for the service
        /// </summary>
        public const string SettingService = "Siemens.Automation.CommonServices.SettingsService";

        /// <summary>
        ///  Const value for the setting path parameter
        /// </summary>
        public const string TcGatewaySettingsTcCachePath = "TcGatwaySettings/TcCachePathTextBox";

        /// <summary>
        /// Const value for the  item name property
        /// </summary>
        public const string ItemNameProperty = "ItemNameProperty";

        /// <summary>
        /// Const value for the  tia name property
        /// </summary>
        public const string TiaNameProperty = "TiaNameProperty";

        /// <summary>
        /// Const value for the  itemid property
        /// </summary>
        public const string ItemIdProperty = "ItemIdProperty";

        /// <summary>
        /// Const value for the property name
        /// </summary>
        public const string NameProperty = "Name";

        /// <summary>
        /// Constant value for Dataset status
        /// </summary>
        public const string DatasetStatus = "DatasetStatus";

        /// <summary>
        /// Const value for the  item cache property
        /// </summary>
        public const string CacheProperty = "Cache";

        /// <summary>
        /// Const value for the item revision status property
        /// </summary>
        public const string ItemRevisionStatus = "ItemRevisionStatus";

        /// <summary>
        /// Const value for the type
        /// </summary>
        public const string PropertyType = "TypeOfProperty";

        /// <summary>
        /// Const value for the value
        /// </summary>
        public const string PropertyValue = "Value";

        /// <summary>
        /// Constant value for the custom property name
        /// </summary>
        public const string CustomPropertyPropertyName = "CustomPropertyPropertyName";

        /// <summary>
        /// Constant value for the custom property type
        /// </summary>
        public const string CustomPropertyPropertyType = "CustomPropertyPropertyType";

        /// <summary>
        /// Constant value for the custom property value
        /// </summary>
        public const string CustomPropertyPropertyValue = "CustomPropertyPropertyValue";
        /// <summary>
        /// Constant value for ItemRevision Version
        /// </summary>
        public const string ValueOfItemRevision = "ValueOfItemRevision";
        /// <summary>
        /// Constant value for Dataset Version
        /// </summary>
        public const string ValueOfDataset = "ValueOfDataset";

        /// <summary>
        /// Constant value for the item id of a linked library
        /// </summary>
        public const string LinkInfoItemId = "LinkInfoItemId";

        /// <summary>
        /// Constant value for the revision id of a linked library
        /// </summary>
        public const string LinkInfoRevisionId = "LinkInfoRevisionId";

        /// <summary>
        /// Constant value for the name of a linked library
        /// </summary>
        public const string LinkInfoLibraryName = "LinkInfoLibraryName";

        /// <summary>
        /// Constant value for the item name of a linked library
        /// </summary>
        public const string LinkInfoItemName = "LinkInfoItemName";

        /// <summary>
        ///  Platform defined predefined path keys
        /// </summary>
        public const string PredefinedProjectStorageLocation = "_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY";

        /// <summary>
        /// Constant value for DefaultLibraryPath
        /// </summary>
        public const string DefaultLibraryPath = "General/Application/DefaultLibraryStorageLocation";

        /// <summary>
        /// Constant value for Default project path
        /// </summary>
        public const string DefaultProjectStorageLocation = "General/Application/DefaultProjectStorageLocation";

        /// <summary>
        /// Constant value for Last used library path
        /// </summary>
        public const string LastUsedLibraryPath = "General/Application/LRULibraryStorageLocation";

        /// <summary>
        /// Constant value for Last used project path
        /// </summary>
        public const string LastUsedProjectPath = "General/Application/LRUProjectStorageLocation";

        /// <summary>
        /// Constant value for TC cache folder name
        /// </summary>
        public const string TcCacheFolder = "TC";

        /// <summary>
        /// Constant value for Library folder name
        /// </summary>
        public const string LibraryFolder = "Library";

        /// <summary>
        /// Constant value for Project folder name
        /// </summary>
        public const string ProjectFolder = "Project";

        /// <summary>
        /// Colnstant value for license version
        /// </summary>
        public const string LicenseVersion = "1500";

        /// <summary>
        /// Constant for the license App Id
        /// </summary>
        public const string LicenseAppId = "TEAGAW";

        /// <summary>
        /// Constant for the license product name
        /// </summary>
        public const string LicenseProductName = "TIA Portal Teamcenter Gateway";
        /// <summary>
        /// Constant setting the licence dll to be used.
        /// </summary>
        public const string LicenseDll = "Siemens.Automation.Basics.LicenseManager"; 

        /// <summary>
        /// Constant for property container
        /// </summary>
        public const string ArgumentPropertyContainer = "PropertyContainer";

        /// <summary>
        /// Constant to hold Project or Library
        /// </summary>
        public const string ProjectOrLibraryObject = "ProjectOrLibraryObject";

        /// <summary>
        /// Constant for revision item properties key
        /// </summary>
        public const string RevisionVersioningObj = "OriginalVersioningObjProp";

        /// <summary>
        /// Constant for holding the revision name from TC which is mapped to TeamCenterTypeDisplayName data source container
        /// </summary>
        public const string TeamCenterTypeRevisionDisplayName = "TeamCenterTypeDisplayName";

        /// <summary>
        /// Constant for the message ID of no common flow for MU and TC
        /// </summary>
        public const string NoCommonFlowMuTc = "NoCommonFlowMuTc";

        /// <summary>
        /// Constant for suggested value key
        /// </summary>
        public const string SuggestedValue = "SuggestedValue";

        #endregion
    }
}

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// TCGateway Ui command constants
    /// </summary>
    internal static class TcGatewayUiCommands
    {
        /// <summary>
        /// TcGateway connect command constant
        /// </summary>
        public const string MainMenuConnect = "TcGateway.Menu.Connect";

        /// <summary>
        /// TcGateway disconnect command constant
        /// </summary>
        public const string MainMenuDisconnect = "TcGateway.Menu.Disconnect";

        /// <summary>
        /// TcGateway Search and Open Project command constant
        /// </summary>
        public const string SearchProject = "TcGateway.Menu.SearchAndOpenProject";

        /// <summary>
        /// TcGateway Search and Open Library command constant
        /// </summary>
        public const string SearchAndOpenLibrary = "TcGateway.Menu.SearchAndOpenLibrary";

        /// <summary>
        /// TcGateway Check-in Command constant
        /// </summary>
        public const string CheckInContextMenuCmd = "Versioning.ContextMenu.CheckIn";

        /// <summary>
        /// TcGateway Check-Out Command constant
        /// </summary>
        public const string CheckOutContextMenuCmd = "Versioning.ContextMenu.CheckOut";

        /// <summary>
        /// TcGateway Create Item Command constant
        /// </summary>
        public const string CreateItemContextMenuCmd = "Versioning.ContextMenu.CreateItem";

        /// <summary>
        /// TcGateway Revise Command constant
        /// </summary>
        public const string ReviseContextMenuCmd = "Versioning.ContextMenu.Revise";

        /// <summary>
        /// TcGateway Save Command constant
        /// </summary>
        public const string SaveContextMenuCmd = "Versioning.ContextMenu.Save";

        /// <summary>
        /// TcGateway Cancel Check-Out Command constant
        /// </summary>
        public const string CancelCheckOutContextMenuCmd = "Versioning.ContextMenu.CancelCheckOut";

        /// <summary>
        /// TC Gateway export command id
        /// </summary>
        public const string ExportContextMenuCmd = "Versioning.ContextMenu.Export";

        /// <summary>
        /// Id for "Project or Library Save As" command of ApplicationObjectProjectService
        /// </summary>
        public const string ProjectOrLibrarySaveAs = "Common.SaveProjectAs";

        /// <summary>
        /// Id for "Close Global Library" command of LibraryService
        /// </summary>
        public const string CloseGlobalLibrary = "Library.CloseGlobalLibrary";

        /// <summary>
        /// Id for Open Library command of LibraryService
        /// </summary>
        public const string OpenLibrary = "Library.OpenGlobalLibrary";

        /// <summary>
        /// Id for "Open Project" command of ApplicationObjectProjectService
        /// </summary>
        public const string OpenProject = "Application.OpenProject";

        /// <summary>
        /// Id for "Close Project" command of ApplicationObjectProjectService
        /// </summary>
        public const string CloseProject = "Application.CloseProject";

        /// <summary>
        /// Id for "Open Project read only" command of ApplicationObjectProjectService
        /// </summary>
        public const string OpenProjectReadOnly = "Common.OpenProject";

        /// <summary>
        /// Id for "Close Project" command of ApplicationObjectProjectService
        /// </summary>
        public const string CloseProjectSilently = "Common.CloseProject";

        /// <summary>
        /// Id for "Save Project" command of ApplicationObjectProjectService
        /// </summary>
        public const string SaveProject = "Common.SaveProject";

        /// <summary>
        /// Id for "Save Project As" command of ApplicationObjectProjectService
        /// </summary>
        public const string ApplicationProjectSaveAs = "Application.SaveProjectAs";

        /// <summary>
        /// Id for "Save Project As" command of ApplicationLibraryService
        /// </summary>
        public const string ApplicationLibrarySaveAs = "Library.SaveAsGlobalLibrary";

        /// <summary>
        /// Id for "Update Connection Icon" of Task card tool bar.
        /// </summary>
        public const string UpdateConnectionIcon = "TcGateway.UI.TaskCardToolBar.UpdateConnectionIcon";
    }
}

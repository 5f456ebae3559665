// Stand-in for the host application's command-data classes: typed commands that run through the
// command processor like any other command (not the real framework).
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;

namespace Siemens.Automation.CommonServices.CommandHandling
{
    public interface ICommandData
    {
        CommandResult Execute(ICommandProcessor commandProcessor);
    }

    /// <summary>Runs its command with itself as the argument "CommandData".</summary>
    public abstract class CommandDataBase : ICommandData
    {
        protected CommandDataBase(string commandId) { CommandId = commandId; }

        public string CommandId { get; private set; }

        public bool Silent { get; set; }

        public CommandResult Execute(ICommandProcessor commandProcessor)
        {
            return Run(commandProcessor, CommandProcessingStrategy.Default);
        }

        public CommandResult ExecuteCallerHandlesReturnedException(ICommandProcessor commandProcessor)
        {
            return Run(commandProcessor, CommandProcessingStrategy.ReturnAtTheEnd);
        }

        private CommandResult Run(ICommandProcessor commandProcessor, CommandProcessingStrategy strategy)
        {
            ICommand command = commandProcessor.CreateCommand(CommandId, null);
            command.Arguments = new NameObjectCollection(1) { { "CommandData", this } };
            commandProcessor.Execute(command, strategy);
            return command.CommandResult;
        }
    }
}

namespace Siemens.Automation.CommonServices
{
    public partial class CommandResult
    {
        public CommandResult() { }
        public CommandResult(CommandReturnCodes returnCode) { ReturnCode = returnCode; }
    }
}

namespace Siemens.Automation.ProjectManager.CommandAPI
{
    using Siemens.Automation.ProjectManager;

    public class OpenProjectCommandData : CommandDataBase
    {
        public OpenProjectCommandData(string projectDirectory) : base("Application.OpenProject") { ProjectDirectory = projectDirectory; }
        public string ProjectDirectory { get; private set; }
        public UpgradeDecision UpgradeDecision { get; set; }
        public OpenFlags Flags { get; set; }
    }

    public class SaveAsProjectCommandData : CommandDataBase
    {
        public SaveAsProjectCommandData(string projectPath) : base("Application.SaveProjectAs") { ProjectPath = projectPath; }
        public string ProjectPath { get; private set; }
    }

    public class CloseProjectCommandData : CommandDataBase
    {
        public CloseProjectCommandData() : base("Application.CloseProject") { }
    }
}

namespace Siemens.Automation.UserProjectManagement.BL.GlobalLibrary
{
    public class OpenGlobalLibraryCommandData : CommandDataBase
    {
        public OpenGlobalLibraryCommandData(string libraryDirectory, GlobalLibraryType libraryType, bool openReadOnly, bool silent)
            : base("Library.OpenGlobalLibrary")
        {
            LibraryDirectory = libraryDirectory;
            LibraryType = libraryType;
            OpenReadOnly = openReadOnly;
            Silent = silent;
        }

        public string LibraryDirectory { get; private set; }
        public GlobalLibraryType LibraryType { get; private set; }
        public bool OpenReadOnly { get; private set; }
        public UpgradeDecision UpgradeDecision { get; set; }
    }

    public class SaveAsGlobalLibraryCommandData : CommandDataBase
    {
        public SaveAsGlobalLibraryCommandData(IGlobalLibrary library, string libraryPath) : base("Library.SaveAsGlobalLibrary")
        {
            Library = library;
            LibraryPath = libraryPath;
        }

        public IGlobalLibrary Library { get; private set; }
        public string LibraryPath { get; private set; }
    }

    public class CloseGlobalLibraryCommandData : CommandDataBase
    {
        public CloseGlobalLibraryCommandData(IGlobalLibrary library) : base("Library.CloseGlobalLibrary") { Library = library; }
        public IGlobalLibrary Library { get; private set; }
    }
}

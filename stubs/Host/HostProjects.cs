// Stand-in for the host application's project management: the project and library commands
// ("Application.*", "Common.*", "Library.*" and their command-data classes), the project manager
// and the global library manager (not the real framework).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.CommandHandling;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager.CommandAPI;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.ProjectManager
{
    public class HostProjects : ICommandTarget, IProjectManager, IGlobalLibraryManager
    {
        private readonly WorkingContext m_Application;
        private readonly WorkingContext m_Libraries;
        private readonly List<HostProject> m_Open = new List<HostProject>();

        public HostProjects(WorkingContext application)
        {
            m_Application = application;
            m_Libraries = new WorkingContext(application, "Libraries");
            Instance = this;
        }

        /// <summary>The one project manager of the running host.</summary>
        public static HostProjects Instance { get; private set; }

        /// <summary>Called for each new project or library context, to start the plug-in's DLCs there.</summary>
        public Action<WorkingContext> ContextCreated { get; set; }

        /// <summary>Asks the user for a path (new, open, save as).</summary>
        public Func<string, string, string> AskPath { get; set; }

        public event EventHandler Changed;

        public IList<HostProject> OpenObjects { get { return m_Open; } }

        /// <summary>The object a command was last chosen on; a library command without objects is about its library.</summary>
        public CoreObject Selection { get; set; }

        public HostProject CurrentTiaProject { get { return m_Open.FirstOrDefault(p => !p.IsLibrary); } }

        public ICorePersistence CurrentProject { get { return CurrentTiaProject; } }

        public IEnumerable<IGlobalLibrary> AvailableLibraries { get { return m_Open.Where(p => p.IsLibrary).ToList(); } }

        public void SaveProject(ICorePersistence persistence) { ((HostProject)persistence).Save(); }

        /// <summary>
        /// Opens a project or library folder. A starter file of an older format answers AlreadyOpen
        /// (project) or Error (library) when the upgrade decision is Ask.
        /// </summary>
        public CommandResult Open(string directoryOrFile, bool isLibrary, bool readOnly, bool askUpgrade)
        {
            string starterFile = File.Exists(directoryOrFile) ? directoryOrFile
                : Directory.Exists(directoryOrFile) ? HostProject.FindStarterFile(directoryOrFile, isLibrary) : null;
            if (starterFile == null)
            {
                return Failed("NotFound", directoryOrFile);
            }
            starterFile = Path.GetFullPath(starterFile);
            HostProject already = m_Open.FirstOrDefault(p => string.Equals(p.StarterFilePath, starterFile, StringComparison.OrdinalIgnoreCase));
            if (already != null)
            {
                return new CommandResult(CommandReturnCodes.AlreadyOpen) { ReturnValue = null, Exception = new UserException("Siemens.Automation.Host", "AlreadyOpen", starterFile) };
            }
            if (!isLibrary && CurrentTiaProject != null && !Close(CurrentTiaProject))
            {
                return new CommandResult(CommandReturnCodes.Cancel);
            }
            var context = new WorkingContext(isLibrary ? m_Libraries : m_Application, isLibrary ? "Library" : "Project");
            HostProject project;
            try
            {
                project = new HostProject(context, starterFile, isLibrary, readOnly || (File.GetAttributes(starterFile) & FileAttributes.ReadOnly) != 0);
            }
            catch (Exception exception) when (exception is IOException || exception is System.Xml.XmlException || exception is UnauthorizedAccessException)
            {
                return Failed("OpenFailed", starterFile);
            }
            if (project.FormatVersion < HostProject.CurrentFormatVersion)
            {
                if (askUpgrade)
                {
                    return new CommandResult(isLibrary ? CommandReturnCodes.Error : CommandReturnCodes.AlreadyOpen)
                    {
                        Exception = new UserException("Siemens.Automation.Host", "UpgradeNeeded", project.Root.Name)
                    };
                }
                project = new HostProject(context, Upgrade(starterFile), isLibrary, readOnly);
            }
            context.Register("Siemens.Automation.CommonServices.CoreContextHandler", project);
            context.Register("Siemens.Automation.CommonServices.CorePersistence", project);
            m_Open.Add(project);
            project.Changed += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
            ContextCreated?.Invoke(context);
            Changed?.Invoke(this, EventArgs.Empty);
            return new CommandResult(CommandReturnCodes.Success) { ReturnValue = project };
        }

        /// <summary>Upgrading writes an upgraded copy into a folder beside the old one; the copy is opened.</summary>
        private static string Upgrade(string starterFile)
        {
            string folder = Path.GetDirectoryName(starterFile);
            string upgraded = folder + "_Upgraded";
            if (Directory.Exists(upgraded)) Directory.Delete(upgraded, true);
            Directory.CreateDirectory(upgraded);
            foreach (string file in Directory.GetFiles(folder)) File.Copy(file, Path.Combine(upgraded, Path.GetFileName(file)));
            string upgradedStarterFile = Path.Combine(upgraded, Path.GetFileName(starterFile));
            System.Xml.Linq.XElement content = System.Xml.Linq.XElement.Load(upgradedStarterFile);
            content.SetAttributeValue("FormatVersion", HostProject.CurrentFormatVersion);
            content.Save(upgradedStarterFile);
            return upgradedStarterFile;
        }

        public bool Close(HostProject project)
        {
            if (project == null || !m_Open.Contains(project))
            {
                return false;
            }
            project.RaiseClosing();
            project.Context.Close();
            m_Open.Remove(project);
            Changed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        private static CommandResult Failed(string messageId, params object[] parameters)
        {
            return new CommandResult(CommandReturnCodes.Error) { Exception = new UserException("Siemens.Automation.Host", messageId, parameters) };
        }

        #region ICommandTarget

        private static readonly string[] s_Commands =
        {
            "Application.NewProject", "Application.OpenProject", "Application.SaveProject", "Common.SaveProject",
            "Application.SaveProjectAs", "Common.SaveProjectAs", "Application.CloseProject", "Common.CloseProject",
            "Library.NewGlobalLibrary", "Library.OpenGlobalLibrary", "Library.SaveGlobalLibrary", "Library.SaveAsGlobalLibrary",
            "Library.CloseGlobalLibrary", "Application.Exit"
        };

        public bool IsResponsible(ICommand command) { return s_Commands.Contains(command.CommandID); }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            HostProject target = Target(command, command.CommandID.StartsWith("Library.", StringComparison.Ordinal));
            switch (command.CommandID)
            {
                case "Application.SaveProject":
                case "Library.SaveGlobalLibrary":
                    updateUi.Enabled = target != null && !target.IsReadOnly;
                    break;
                case "Application.SaveProjectAs":
                case "Application.CloseProject":
                case "Library.SaveAsGlobalLibrary":
                case "Library.CloseGlobalLibrary":
                    updateUi.Enabled = target != null;
                    break;
                default:
                    updateUi.Enabled = true;
                    break;
            }
            return true;
        }

        public CommandResult Execute(ICommand command)
        {
            object data = command.Arguments?["CommandData"];
            NameObjectCollection arguments = command.Arguments ?? new NameObjectCollection();
            bool silent = Convert.ToBoolean(arguments["Silent"] ?? (data as CommandDataBase)?.Silent ?? false);
            switch (command.CommandID)
            {
                case "Application.NewProject":
                case "Library.NewGlobalLibrary":
                    {
                        bool isLibrary = command.CommandID == "Library.NewGlobalLibrary";
                        string path = (string)arguments["Path"] ?? AskPath?.Invoke(isLibrary ? "New global library" : "New project", null);
                        if (string.IsNullOrEmpty(path)) return new CommandResult(CommandReturnCodes.Cancel);
                        string starter = HostProject.Create(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileName(path), isLibrary);
                        return Open(starter, isLibrary, false, false);
                    }
                case "Application.OpenProject":
                    {
                        var open = data as OpenProjectCommandData;
                        string path = open?.ProjectDirectory ?? (string)arguments["Path"] ?? AskPath?.Invoke("Open project", null);
                        if (string.IsNullOrEmpty(path)) return new CommandResult(CommandReturnCodes.Cancel);
                        bool readOnly = open != null ? (open.Flags & OpenFlags.ReadWrite) == 0 : Convert.ToBoolean(arguments["ReadOnly"] ?? false);
                        return Open(path, false, readOnly, open != null && open.UpgradeDecision == CommonServices.UpgradeDecision.Ask);
                    }
                case "Library.OpenGlobalLibrary":
                    {
                        var open = data as OpenGlobalLibraryCommandData;
                        string path = open?.LibraryDirectory ?? (string)arguments["Path"] ?? AskPath?.Invoke("Open global library", null);
                        if (string.IsNullOrEmpty(path)) return new CommandResult(CommandReturnCodes.Cancel);
                        bool readOnly = open != null ? open.OpenReadOnly : Convert.ToBoolean(arguments["ReadOnly"] ?? false);
                        return Open(path, true, readOnly, open != null && open.UpgradeDecision == UserProjectManagement.BL.GlobalLibrary.UpgradeDecision.Ask);
                    }
                case "Application.SaveProject":
                case "Common.SaveProject":
                case "Library.SaveGlobalLibrary":
                    {
                        HostProject target = Target(command, command.CommandID.StartsWith("Library.", StringComparison.Ordinal));
                        if (target == null) return new CommandResult(CommandReturnCodes.Error);
                        target.Save();
                        return new CommandResult(CommandReturnCodes.Success) { ReturnValue = true };
                    }
                case "Application.SaveProjectAs":
                case "Common.SaveProjectAs":
                case "Library.SaveAsGlobalLibrary":
                    {
                        bool isLibrary = command.CommandID.StartsWith("Library.", StringComparison.Ordinal);
                        var saveAsLibrary = data as SaveAsGlobalLibraryCommandData;
                        HostProject target = (saveAsLibrary?.Library as HostProject) ?? Target(command, isLibrary);
                        if (target == null) return new CommandResult(CommandReturnCodes.Error);
                        string path = saveAsLibrary?.LibraryPath ?? (data as SaveAsProjectCommandData)?.ProjectPath ?? (string)arguments["Path"];
                        if (string.IsNullOrEmpty(path))
                        {
                            path = AskPath?.Invoke(isLibrary ? "Save global library as" : "Save project as", target.DirectoryPath);
                            if (string.IsNullOrEmpty(path)) return new CommandResult(CommandReturnCodes.Cancel);
                            string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar));
                            path = Path.Combine(path, name + Path.GetExtension(target.StarterFilePath));
                        }
                        if (File.Exists(path)) return Failed("TargetExists", path);
                        target.SaveAs(path);
                        Changed?.Invoke(this, EventArgs.Empty);
                        return new CommandResult(CommandReturnCodes.Success) { ReturnValue = true };
                    }
                case "Application.CloseProject":
                case "Common.CloseProject":
                case "Library.CloseGlobalLibrary":
                    {
                        HostProject target = ((data as CloseGlobalLibraryCommandData)?.Library as HostProject) ?? Target(command, command.CommandID.StartsWith("Library.", StringComparison.Ordinal));
                        return new CommandResult(CommandReturnCodes.Success) { ReturnValue = Close(target) };
                    }
                case "Application.Exit":
                    foreach (HostProject project in m_Open.ToList()) Close(project);
                    return new CommandResult(CommandReturnCodes.Success);
            }
            return new CommandResult(CommandReturnCodes.Ignored);
        }

        /// <summary>The object the command is about: its first object, else the context it was created in.</summary>
        private HostProject Target(ICommand command, bool isLibrary)
        {
            IList objects = command.CommandObjects;
            object first = objects != null && objects.Count > 0 ? objects[0] : null;
            HostProject project = (first as CoreObject)?.Project ?? first as HostProject;
            if (project == null)
            {
                IWorkingContext context = (command as Command)?.WorkingContext;
                project = m_Open.FirstOrDefault(p => p.Context == context);
            }
            if (project == null)
            {
                project = isLibrary ? m_Open.FirstOrDefault(p => p.IsLibrary && p.Root == Selection) : CurrentTiaProject;
            }
            return project;
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) { return TargetUndoBehavior.NoEvent; }

        public string CreateMacro(ICommand command) { return null; }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = command.CommandID;
        }

        #endregion
    }
}

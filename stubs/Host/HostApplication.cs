// Stand-in for the host engineering application: it reads the registration files (.uigf), creates
// the working contexts and the host's own services, starts the registered DLCs, and shows the main
// window (not the real application; only what the plug-in needs to run).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Licensing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.FrameApplication.StatusBar;
using Siemens.Automation.ProjectManager;

namespace Siemens.Automation.FrameApplication
{
    /// <summary>A menu item of a registration: the command it runs and its text.</summary>
    public class MenuEntry
    {
        public string CommandId { get; set; }
        public string Text { get; set; }
    }

    public class MenuDefinition
    {
        public string Text { get; set; }
        public List<MenuEntry> Items { get; } = new List<MenuEntry>();
    }

    /// <summary>A settings page: the DLC behind it, and hooks the host hands its text box and browse button to.</summary>
    public class SettingsPageDefinition
    {
        public string Text { get; set; }
        public string DlcId { get; set; }
        public string TargetId { get; set; }
        public string Property { get; set; }
        public string TextBoxHook { get; set; }
        public string ButtonText { get; set; }
        public string ButtonHook { get; set; }
    }

    public class HostApplication
    {
        /// <summary>The environment variable naming the data folder (settings, projects, repository store).</summary>
        public const string DataFolderVariable = "TCGATEWAY_HOST_DATA";

        private readonly Dictionary<string, Type> m_DlcTypes = new Dictionary<string, Type>();
        private readonly List<string> m_ObjectDlcs = new List<string>();
        private readonly List<Tuple<string, bool>> m_StartDlcs = new List<Tuple<string, bool>>();
        private readonly Dictionary<string, List<GridViewColumn>> m_GridViews = new Dictionary<string, List<GridViewColumn>>();

        public HostApplication(params string[] registrationFiles)
        {
            DataFolder = ResolveDataFolder();
            Directory.CreateDirectory(DataFolder);

            Context = new WorkingContext(null, "Application");
            Feedback = new FeedbackServiceDlc();
            Feedback.LoadMessages(Path.Combine(Path.GetDirectoryName(typeof(HostApplication).Assembly.Location), "HostFeedbackMessages.xml"));
            CommandProcessor = new CommandProcessor(Context, () => Feedback);
            Settings = new SettingsServiceDlc(DataFolder);
            Projects = new HostProjects(Context);
            Views = new ViewManagerDlc(Context);
            StatusBar = new StatusBarDlc(new System.Windows.Forms.StatusStrip());

            Context.Register("Siemens.Automation.CommonServices.FeedbackService", Feedback);
            Context.Register("Siemens.Automation.CommonServices.CommandProcessor", CommandProcessor);
            Context.Register("Siemens.Automation.CommonServices.SettingsService", Settings);
            Context.Register("Siemens.Automation.CommonServices.ProjectManager", Projects);
            Context.Register("Siemens.Automation.UserProjectManagement.GlobalLibraryManager", Projects);
            Context.Register("Siemens.Automation.FrameApplication.ViewManager", Views);
            Context.Register("Siemens.Automation.CommonServices.IconService", new IconServiceDlc());
            Context.Register("Siemens.Automation.FrameApplication.StatusBar", StatusBar);
            Context.Register("Siemens.Automation.Basics.LicenseManager", new LicenseManager(Feedback));
            Context.Register("Siemens.Automation.CommonServices.ProgressService", new CommonServices.ProgressService.ProgressServiceDlc(Feedback));
            Context.RegisterPerLoad("Siemens.Automation.CommonServices.GenericBrowser", c => new GenericBrowserDlc(m_GridViews));
            CommandProcessor.AddTarget(Projects);
            Projects.ContextCreated = StartObjectContext;
            Projects.AskPath = AskPath;

            foreach (string file in registrationFiles)
            {
                Register(file);
            }
            foreach (Tuple<string, bool> start in m_StartDlcs)
            {
                object dlc = Context.Load(start.Item1);
                if (start.Item2) CommandProcessor.AddTarget((ICommandTarget)dlc);
            }
        }

        public string DataFolder { get; private set; }

        /// <summary>The data folder: the variable's value, else a folder under the user's home.</summary>
        public static string ResolveDataFolder()
        {
            string folder = Environment.GetEnvironmentVariable(DataFolderVariable);
            return string.IsNullOrEmpty(folder) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".tcgateway-host") : folder;
        }
        public WorkingContext Context { get; private set; }
        public FeedbackServiceDlc Feedback { get; private set; }
        public CommandProcessor CommandProcessor { get; private set; }
        public SettingsServiceDlc Settings { get; private set; }
        public HostProjects Projects { get; private set; }
        public ViewManagerDlc Views { get; private set; }
        public StatusBarDlc StatusBar { get; private set; }
        public List<MenuDefinition> Menus { get; } = new List<MenuDefinition>();
        public MenuDefinition ContextMenu { get; } = new MenuDefinition();
        public List<SettingsPageDefinition> SettingsPages { get; } = new List<SettingsPageDefinition>();

        /// <summary>Runs a command through the command processor as a menu does.</summary>
        public CommandResult Execute(string commandId, params object[] commandObjects)
        {
            ICommand command = CommandProcessor.CreateCommand(commandId, commandObjects);
            Projects.Selection = commandObjects.FirstOrDefault() as CoreObject ?? Projects.Selection;
            CommandProcessor.Execute(command);
            return command.CommandResult;
        }

        /// <summary>Asks the command's target whether the command is enabled for these objects; disabled unless it says so.</summary>
        public bool IsEnabled(string commandId, params object[] commandObjects)
        {
            var update = new CommandUIUpdate();
            return CommandProcessor.UpdateCommandUI(CommandProcessor.CreateCommand(commandId, commandObjects), update) && update.Enabled;
        }

        /// <summary>Creates a new instance of a registered DLC (a view shown inside a message box).</summary>
        public object CreateDlc(string dlcId)
        {
            Type type;
            if (!m_DlcTypes.TryGetValue(dlcId, out type)) return null;
            object dlc = Activator.CreateInstance(type, true);
            (dlc as AbstractDlc)?.Attach(Context);
            return dlc;
        }

        /// <summary>Asks for a folder path in a small dialog; returns null on Cancel.</summary>
        private string AskPath(string caption, string proposal)
        {
            using (var frame = new DialogFrame { Caption = caption })
            {
                var panel = new System.Windows.Forms.Panel { Height = 60, Width = 460 };
                panel.Controls.Add(new System.Windows.Forms.Label { Text = "Folder:", Location = new Point(8, 10), AutoSize = true });
                var path = new System.Windows.Forms.TextBox { Name = "Path", Location = new Point(8, 30), Width = 440, Text = proposal ?? Settings.GetValue<string>("_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY") };
                panel.Controls.Add(path);
                frame.SetView(panel);
                return frame.ShowDialog(System.Windows.Forms.Form.ActiveForm) == System.Windows.Forms.DialogResult.OK ? path.Text : null;
            }
        }

        private void StartObjectContext(WorkingContext context)
        {
            context.Register("Siemens.Automation.CommonServices.CommandProcessor", new CommandProcessor(context, CommandProcessor));
            foreach (string dlcId in m_ObjectDlcs)
            {
                Type type = m_DlcTypes[dlcId];
                context.Register(dlcId, c => Activator.CreateInstance(type, true));
                context.Load(dlcId);
            }
        }

        private void Register(string file)
        {
            XElement root = XElement.Load(file);
            Assembly assembly = Assembly.Load((string)root.Attribute("Assembly"));
            string baseName = (string)root.Attribute("Resources");
            ResourceManager resources = baseName == null ? null : new ResourceManager(baseName, assembly);
            Func<string, string> text = key => key == null ? null : resources?.GetString(key, CultureInfo.CurrentUICulture) ?? key;
            foreach (XElement messages in root.Elements("Messages"))
            {
                Feedback.LoadMessages(Path.Combine(Path.GetDirectoryName(file), (string)messages.Attribute("File")));
            }
            foreach (XElement dlc in root.Elements("Dlc"))
            {
                string id = (string)dlc.Attribute("Id");
                Type type = assembly.GetType((string)dlc.Attribute("Type"), true);
                m_DlcTypes[id] = type;
                if ((string)dlc.Attribute("Scope") == "Object")
                {
                    m_ObjectDlcs.Add(id);
                    continue;
                }
                Context.Register(id, c => Activator.CreateInstance(type, true));
                if ((bool?)dlc.Attribute("Start") == true || (bool?)dlc.Attribute("CommandTarget") == true)
                {
                    m_StartDlcs.Add(Tuple.Create(id, (bool?)dlc.Attribute("CommandTarget") == true));
                }
            }
            foreach (XElement view in root.Elements("View"))
            {
                Type type = assembly.GetType((string)view.Attribute("Type"), true);
                Views.RegisterView((string)view.Attribute("Id"), () => Activator.CreateInstance(type, true));
            }
            foreach (XElement view in root.Elements("GridView"))
            {
                m_GridViews[(string)view.Attribute("Id")] = view.Elements("Column").Select(column => new GridViewColumn
                {
                    Name = (string)column.Attribute("Name"),
                    Text = text((string)column.Attribute("Text")),
                    Width = (int?)column.Attribute("Width") ?? 0
                }).ToList();
            }
            foreach (XElement icon in root.Elements("TrayIcon"))
            {
                object image = resources.GetObject((string)icon.Attribute("Icon"));
                StatusBar.RegisterIcon((string)icon.Attribute("Id"), (image as Icon)?.ToBitmap() ?? image as Image, text((string)icon.Attribute("Tooltip")));
            }
            foreach (XElement menu in root.Elements("Menu"))
            {
                var definition = new MenuDefinition { Text = text((string)menu.Attribute("Text")) };
                definition.Items.AddRange(Items(menu, text));
                Menus.Add(definition);
            }
            foreach (XElement menu in root.Elements("ContextMenu"))
            {
                ContextMenu.Text = text((string)menu.Attribute("Text"));
                ContextMenu.Items.AddRange(Items(menu, text));
            }
            foreach (XElement page in root.Elements("SettingsPage"))
            {
                SettingsPages.Add(new SettingsPageDefinition
                {
                    Text = text((string)page.Attribute("Text")),
                    DlcId = (string)page.Attribute("Dlc"),
                    TargetId = (string)page.Attribute("Target"),
                    Property = (string)page.Element("TextBox")?.Attribute("Property"),
                    TextBoxHook = (string)page.Element("TextBox")?.Attribute("Hook"),
                    ButtonText = text((string)page.Element("Button")?.Attribute("Text")),
                    ButtonHook = (string)page.Element("Button")?.Attribute("Hook")
                });
            }
        }

        private static IEnumerable<MenuEntry> Items(XElement menu, Func<string, string> text)
        {
            return menu.Elements("Item").Select(item => new MenuEntry { CommandId = (string)item.Attribute("Command"), Text = text((string)item.Attribute("Text")) });
        }
    }

    /// <summary>The licence manager of the stand-in host: it grants no licence, ever.</summary>
    public class LicenseManager : ILicenseManager
    {
        private readonly IFeedbackService m_Feedback;

        public LicenseManager(IFeedbackService feedback) { m_Feedback = feedback; }

        public int GrantLicense(CultureInfo culture, string licenseKey, string version, string a, string b, string c, string d, LicenseGrantModes mode, out byte isMissingLicense)
        {
            isMissingLicense = 1;
            return 0;
        }

        public int FreeLicense(CultureInfo culture, string licenseKey, string version, out byte count)
        {
            count = 0;
            return 0;
        }

        public void ShowLicenseFeedback(string productName, int errorCode)
        {
            m_Feedback.DefaultContext.Log("Siemens.Automation.Host", "LicenseError", DisplayStrategy.Panel, new MessageCellParameters(null, productName, errorCode));
        }

        public void ShowMissingLicenseFeedback(string productName)
        {
            m_Feedback.DefaultContext.Log("Siemens.Automation.Host", "LicenseMissing", DisplayStrategy.Panel, new MessageCellParameters(null, productName));
        }
    }
}

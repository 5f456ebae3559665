using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.TcGateway.Basic;

namespace TcGateway.Tests
{
    /// <summary>Creates the host stand-in with the registrations, as the start program does, on a fresh data folder.</summary>
    public class HostFixture : IDisposable
    {
        public HostFixture()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "tcgateway-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(HostApplication.DataFolderVariable, DataFolder);
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Host = new HostApplication(Path.Combine(folder, "TcGatewayClient.uigf"), Path.Combine(folder, "TcGatewayBusinessLogic.uigf"));
            Host.Feedback.MessageBoxPresenter = entry => NextAnswer();
        }

        public string DataFolder { get; private set; }

        public HostApplication Host { get; private set; }

        /// <summary>Answers given to the next message boxes, in order; Ok when none is left.</summary>
        public Queue<ConfirmationResult> Answers { get; } = new Queue<ConfirmationResult>();

        public ConfirmationResult NextAnswer()
        {
            return Answers.Count > 0 ? Answers.Dequeue() : ConfirmationResult.Ok;
        }

        public IEnumerable<string> MessageIds { get { return Host.Feedback.Entries.Select(e => e.Message.MessageId); } }

        /// <summary>Creates and opens a new project or global library in the data folder, through the host's command.</summary>
        public CoreObject New(string name, bool isLibrary = false, string folder = null)
        {
            var command = Host.CommandProcessor.CreateCommand(isLibrary ? "Library.NewGlobalLibrary" : "Application.NewProject", null);
            command.Arguments = new NameObjectCollection { { "Path", Path.Combine(folder ?? Path.Combine(DataFolder, "Work"), name) } };
            Host.CommandProcessor.Execute(command);
            return ((HostProject)command.CommandResult.ReturnValue).Root;
        }

        /// <summary>Makes an object look like a copy of an item revision: a folder of the revision with its VersionInfo.xml.</summary>
        public CoreObject NewVersioned(string name, string itemId, string revisionId, bool isLibrary = false)
        {
            string revisionFolder = Path.Combine(DataFolder, "Cache", "TC", itemId, revisionId);
            CoreObject coreObject = New(name, isLibrary, revisionFolder);
            coreObject.SetExpandoAttribute("ItemId", itemId);
            coreObject.SetExpandoAttribute("RevisionId", revisionId);
            coreObject.Project.Save();
            new VersionInfoManager().Create(revisionFolder, "1", "False");
            return coreObject;
        }

        /// <summary>
        /// Runs a command as the context menu does, with the hook answering each message box from
        /// <see cref="Answers"/> and handing each dialog to <paramref name="dialog"/> (OK when none is given).
        /// </summary>
        public CommandResult Run(string commandId, object commandObject, Action<DialogFrame> dialog = null)
        {
            HostDialogs.Hook = form =>
            {
                var messageBox = form as MessageBoxForm;
                if (messageBox != null)
                {
                    messageBox.Answer(NextAnswer());
                }
                else if (dialog != null)
                {
                    dialog((DialogFrame)form);
                }
                else
                {
                    ((DialogFrame)form).Press("OK");
                }
            };
            try
            {
                return Host.Execute(commandId, commandObject);
            }
            finally
            {
                HostDialogs.Hook = null;
            }
        }

        /// <summary>The open project or library of this kind.</summary>
        public CoreObject Open(bool isLibrary = false)
        {
            return Host.Projects.OpenObjects.Last(p => p.IsLibrary == isLibrary).Root;
        }

        /// <summary>Creates an item from a new project or library with the create-item dialog's proposals; returns the checked-out copy.</summary>
        public CoreObject NewItem(string name, bool isLibrary = false)
        {
            CoreObject source = New(name, isLibrary);
            source.Text = "first";
            Run("Versioning.ContextMenu.CreateItem", source);
            return Open(isLibrary);
        }

        /// <summary>The VersionInfo.xml of a copy.</summary>
        public static string VersionInfo(CoreObject copy)
        {
            return new CoreObjectUtil().GetVersionInfoXmlPath(copy);
        }

        public static IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control)
        {
            return control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        public static System.Windows.Forms.Control Find(System.Windows.Forms.Control dialog, string name)
        {
            return dialog.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            Host.Execute("Application.Exit");
            HostDialogs.Hook = null;
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}

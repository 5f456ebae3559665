// Stand-in for the host application's common services: commands and the command processor,
// feedback (message boxes and the log pane), settings and progress (not the real framework).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.FeedbackService;

namespace Siemens.Automation.CommonServices
{
    /// <summary>Return codes; the names of one outcome share one value.</summary>
    public enum CommandReturnCodes
    {
        Success = 0, Ok = Success, OK = Success, CommandOk = Success, Passed = Success,
        Error = 1, Failure = Error, Failed = Error, Fail = Error, CommandFailed = Error, CommandFailure = Error,
        Unsuccessful = Error, Exception = Error,
        Warning = 2,
        Cancel = 3, Cancelled = Cancel, Canceled = Cancel,
        Ignored = 4,
        CommandUnsupported = 5,
        AlreadyOpen = 6,
        Unknown = 7,
    }

    public enum TargetUndoBehavior { NoEvent, TargetDoesNotChange = NoEvent }

    public enum CommandProcessingStrategy { Default, ReturnAtTheEnd }

    public class ReturnFeedback
    {
        public object[] DynamicParameters { get; set; }
    }

    public partial class CommandResult
    {
        public CommandReturnCodes ReturnCode { get; set; }
        public object ReturnValue { get; set; }
        public RecoverableException Exception { get; set; }
        public ReturnFeedback ReturnFeedback { get; set; }
    }

    public interface ICommand
    {
        string CommandID { get; }
        IList CommandObjects { get; }
        NameObjectCollection Arguments { get; set; }
        CommandResult CommandResult { get; }
    }

    public interface ICommandUIUpdate
    {
        bool Enabled { get; set; }
    }

    public interface ICommandTarget
    {
        bool IsResponsible(ICommand command);
        bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);
        CommandResult Execute(ICommand command);
        TargetUndoBehavior GetUndoBehavior(ICommand command);
        string CreateMacro(ICommand command);
        void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText);
    }

    public class CommandCancelEventArgs : EventArgs
    {
        public CommandCancelEventArgs(ICommand rootCommand) { RootCommand = rootCommand; }
        public ICommand RootCommand { get; private set; }
        public bool Cancel { get; set; }
    }

    public interface ICommandProcessor
    {
        ICommand CreateCommand(string commandId, IList commandObjects);
        void Execute(ICommand command);
        void Execute(ICommand command, CommandProcessingStrategy strategy);
        bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi);
        event EventHandler<CommandCancelEventArgs> Executing;
    }

    public class Command : ICommand
    {
        public Command(string commandId, IList commandObjects, IWorkingContext workingContext = null)
        {
            WorkingContext = workingContext;
            CommandID = commandId;
            CommandObjects = commandObjects ?? new object[0];
            CommandResult = new CommandResult { ReturnCode = CommandReturnCodes.Ignored };
        }
        public string CommandID { get; private set; }
        public IList CommandObjects { get; private set; }
        public NameObjectCollection Arguments { get; set; }
        public CommandResult CommandResult { get; internal set; }
        /// <summary>The working context whose command processor created the command.</summary>
        public IWorkingContext WorkingContext { get; private set; }
    }

    public class CommandUIUpdate : ICommandUIUpdate
    {
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Routes a command to the first registered target that is responsible for it. A command run
    /// inside another keeps the outer one as root. Without ReturnAtTheEnd the processor shows the
    /// exception of a failed command itself.
    /// </summary>
    public class CommandProcessor : ICommandProcessor
    {
        private readonly List<ICommandTarget> m_Targets = new List<ICommandTarget>();
        private readonly Func<IFeedbackService> m_Feedback;
        private readonly CommandProcessor m_Root;
        private readonly IWorkingContext m_WorkingContext;
        private ICommand m_RootCommand;
        private EventHandler<CommandCancelEventArgs> m_Executing;

        /// <summary>The application's processor, which holds the command targets.</summary>
        public CommandProcessor(IWorkingContext workingContext, Func<IFeedbackService> feedback)
        {
            m_WorkingContext = workingContext;
            m_Feedback = feedback;
            m_Root = this;
        }

        /// <summary>The processor of a project or library context: it runs on the application's one.</summary>
        public CommandProcessor(IWorkingContext workingContext, CommandProcessor root)
        {
            m_WorkingContext = workingContext;
            m_Root = root;
        }

        public event EventHandler<CommandCancelEventArgs> Executing
        {
            add { m_Root.m_Executing += value; }
            remove { m_Root.m_Executing -= value; }
        }

        public void AddTarget(ICommandTarget target) { m_Root.m_Targets.Add(target); }

        public ICommand CreateCommand(string commandId, IList commandObjects) { return new Command(commandId, commandObjects, m_WorkingContext); }

        public void Execute(ICommand command) { Execute(command, CommandProcessingStrategy.Default); }

        public void Execute(ICommand command, CommandProcessingStrategy strategy)
        {
            if (m_Root != this)
            {
                m_Root.Execute(command, strategy);
                return;
            }
            bool isRoot = m_RootCommand == null;
            if (isRoot) m_RootCommand = command;
            CommandResult result;
            try
            {
                m_Executing?.Invoke(this, new CommandCancelEventArgs(m_RootCommand));
                ICommandTarget target = m_Targets.FirstOrDefault(t => t.IsResponsible(command));
                result = target == null ? new CommandResult { ReturnCode = CommandReturnCodes.CommandUnsupported } : (target.Execute(command) ?? new CommandResult());
            }
            catch (RecoverableException exception)
            {
                result = new CommandResult { ReturnCode = CommandReturnCodes.Error, Exception = exception };
            }
            finally
            {
                if (isRoot) m_RootCommand = null;
            }
            ((Command)command).CommandResult = result;
            if (strategy != CommandProcessingStrategy.ReturnAtTheEnd && result.ReturnCode == CommandReturnCodes.Error && result.Exception != null)
            {
                m_Feedback()?.DefaultContext.ShowException(result.Exception);
            }
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            ICommandTarget target = m_Root.m_Targets.FirstOrDefault(t => t.IsResponsible(command));
            return target != null && target.UpdateCommandUI(command, updateUi);
        }
    }

    /// <summary>Leads from a message to the object it is about; the stand-in has no such places.</summary>
    public interface ILocationNavigator { }

    public enum DisplayStrategy
    {
        Auto, Panel, GrowlOrModal, Information, StatusBar, Status, OnlyView, Silent, Colleting
    }

    public class MessageCellParameters
    {
        public MessageCellParameters(ILocationNavigator navigator, params object[] parameters)
            : this(navigator, null, false, parameters) { }

        public MessageCellParameters(ILocationNavigator navigator, string text, bool isInnerException, params object[] parameters)
        {
            Text = text;
            IsInnerException = isInnerException;
            Parameters = parameters ?? new object[0];
        }

        public string Text { get; private set; }
        public bool IsInnerException { get; private set; }
        public object[] Parameters { get; private set; }
    }

    /// <summary>A view DLC shown inside a message box, below its text.</summary>
    public interface IMessageCellUIDlc
    {
        object[] Data { get; }
        string ViewDlcId { get; }
    }

    public class MessageCellUIDlc : IMessageCellUIDlc
    {
        public MessageCellUIDlc(object[] data, string viewDlcId) { Data = data; ViewDlcId = viewDlcId; }
        public object[] Data { get; private set; }
        public string ViewDlcId { get; private set; }
    }

    public interface IIconService
    {
        ImageResource Merge(ImageResource baseImage, ImageResource overlayImage);
    }

    /// <summary>Draws an overlay icon over the lower left quarter of a base icon.</summary>
    public class IconServiceDlc : IIconService
    {
        public ImageResource Merge(ImageResource baseImage, ImageResource overlayImage)
        {
            var size = new System.Drawing.Size(16, 16);
            using (var bitmap = baseImage.Icon(size).ToBitmap())
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.DrawIcon(overlayImage.Icon(new System.Drawing.Size(8, 8)), new System.Drawing.Rectangle(0, 8, 8, 8));
                }
                return new ImageResource(System.Drawing.Icon.FromHandle(bitmap.GetHicon()));
            }
        }
    }

    public class LogResult
    {
        public ConfirmationResult ConfirmationResult { get; set; }
    }

    public interface IFeedbackContext
    {
        MultiLanguageString TitleMultiLanguageString { get; set; }
        LogResult Log(string serviceId, string messageId, DisplayStrategy strategy, MessageCellParameters parameters);
        LogResult Log(string serviceId, string messageId, DisplayStrategy strategy);
        void ShowException(Exception exception);
    }

    public interface IFeedbackService
    {
        IFeedbackContext DefaultContext { get; }
    }

    /// <summary>One message text of a service, read from the owner's message file.</summary>
    public class FeedbackMessage
    {
        public string ServiceId { get; set; }
        public string MessageId { get; set; }
        public string Kind { get; set; }
        public string Buttons { get; set; }
        public string Custom1Text { get; set; }
        public string Custom2Text { get; set; }
        public string Text { get; set; }
    }

    /// <summary>A message as logged: its text filled in, and the view shown inside it.</summary>
    public class FeedbackEntry
    {
        public FeedbackMessage Message { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public DisplayStrategy Strategy { get; set; }
        public IMessageCellUIDlc Cell { get; set; }
    }

    /// <summary>
    /// Fills message texts from the registered message files, shows modal strategies as message
    /// boxes and writes every message to the log.
    /// </summary>
    public class FeedbackServiceDlc : IFeedbackService, IFeedbackContext
    {
        private readonly Dictionary<string, FeedbackMessage> m_Messages = new Dictionary<string, FeedbackMessage>();

        /// <summary>Shows a message box and returns the user's answer; set by the main window.</summary>
        public Func<FeedbackEntry, ConfirmationResult> MessageBoxPresenter { get; set; }

        public event EventHandler<FeedbackEventArgs> Logged;

        public List<FeedbackEntry> Entries { get; } = new List<FeedbackEntry>();

        public IFeedbackContext DefaultContext { get { return this; } }

        /// <summary>Raised when a progress window starts or ends.</summary>
        public event EventHandler<EventArgs> Progress;

        internal void ProgressChanged(ProgressWindow window) { Progress?.Invoke(window, EventArgs.Empty); }

        public MultiLanguageString TitleMultiLanguageString { get; set; }

        public void LoadMessages(string file)
        {
            XElement root = XElement.Load(file);
            string serviceId = (string)root.Attribute("ServiceId");
            foreach (XElement message in root.Elements("Message"))
            {
                var feedbackMessage = new FeedbackMessage
                {
                    ServiceId = serviceId,
                    MessageId = (string)message.Attribute("Id"),
                    Kind = (string)message.Attribute("Kind") ?? "Information",
                    Buttons = (string)message.Attribute("Buttons") ?? "Ok",
                    Custom1Text = (string)message.Attribute("Custom1Text"),
                    Custom2Text = (string)message.Attribute("Custom2Text"),
                    Text = message.Value.Trim()
                };
                m_Messages[serviceId + "/" + feedbackMessage.MessageId] = feedbackMessage;
            }
        }

        public LogResult Log(string serviceId, string messageId, DisplayStrategy strategy)
        {
            return Log(serviceId, messageId, strategy, null);
        }

        public LogResult Log(string serviceId, string messageId, DisplayStrategy strategy, MessageCellParameters parameters)
        {
            FeedbackMessage message;
            if (!m_Messages.TryGetValue(serviceId + "/" + messageId, out message))
            {
                message = new FeedbackMessage { ServiceId = serviceId, MessageId = messageId, Kind = "Information", Buttons = "Ok", Text = messageId };
            }
            IMessageCellUIDlc cell = null;
            var texts = new List<object>();
            if (parameters != null)
            {
                foreach (object parameter in parameters.Parameters)
                {
                    if (parameter is IMessageCellUIDlc) cell = (IMessageCellUIDlc)parameter;
                    else texts.Add(parameter);
                }
            }
            string text = message.Text;
            try
            {
                text = string.Format(CultureInfo.CurrentCulture, message.Text, texts.ToArray());
            }
            catch (FormatException)
            {
                text = message.Text + " " + string.Join(" ", texts);
            }
            var entry = new FeedbackEntry { Message = message, Title = TitleMultiLanguageString?.ToString() ?? string.Empty, Text = text, Strategy = strategy, Cell = cell };
            return Show(entry);
        }

        public void ShowException(Exception exception)
        {
            var userException = exception as UserException;
            if (userException != null && m_Messages.ContainsKey(userException.ServiceId + "/" + userException.MessageId))
            {
                Log(userException.ServiceId, userException.MessageId, DisplayStrategy.Panel, new MessageCellParameters(null, userException.MessageParameters));
                return;
            }
            var message = new FeedbackMessage { MessageId = exception.GetType().Name, Kind = "Error", Buttons = "Ok", Text = exception.Message };
            Show(new FeedbackEntry { Message = message, Title = TitleMultiLanguageString?.ToString() ?? string.Empty, Text = exception.Message, Strategy = DisplayStrategy.Panel });
        }

        private LogResult Show(FeedbackEntry entry)
        {
            Entries.Add(entry);
            Logged?.Invoke(this, new FeedbackEventArgs(entry));
            var result = new LogResult { ConfirmationResult = ConfirmationResult.NotApplicable };
            if (IsModal(entry.Strategy) && MessageBoxPresenter != null)
            {
                result.ConfirmationResult = MessageBoxPresenter(entry);
            }
            return result;
        }

        private static bool IsModal(DisplayStrategy strategy)
        {
            return strategy == DisplayStrategy.Panel || strategy == DisplayStrategy.GrowlOrModal || strategy == DisplayStrategy.Information;
        }
    }

    public class FeedbackEventArgs : EventArgs
    {
        public FeedbackEventArgs(FeedbackEntry entry) { Entry = entry; }
        public FeedbackEntry Entry { get; private set; }
    }

    /// <summary>A progress window built on the feedback service; the stand-in shows it in the log.</summary>
    public class ProgressWindow : IDisposable
    {
        private readonly IFeedbackService m_FeedbackService;

        public ProgressWindow(IFeedbackService feedbackService) { m_FeedbackService = feedbackService; }

        public bool IsFinite { get; set; }
        public bool Interruptible { get; set; }
        public string Caption { get; set; }
        public string ProgressText { get; set; }
        public string ProgressCoreText { get; set; }
        public int MinProgressValue { get; set; }
        public int MaxProgressValue { get; set; }
        public bool SuccessMessageDisplayed { get; set; }
        public bool IsRunning { get; private set; }

        public void StartProgress()
        {
            IsRunning = true;
            (m_FeedbackService as FeedbackServiceDlc)?.ProgressChanged(this);
        }

        public void EndProgress()
        {
            IsRunning = false;
            (m_FeedbackService as FeedbackServiceDlc)?.ProgressChanged(this);
        }

        public void Dispose() { if (IsRunning) EndProgress(); }
    }
}

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>The answer of a message box; 256 is Cancel, as the settings page relies on.</summary>
    public enum ConfirmationResult
    {
        NotApplicable = 0, Ok = 1, Yes = 2, No = 4, Custom = 8, Custom1 = 16, Custom2 = 32, None = 64, Cancel = 256
    }
}

namespace Siemens.Automation.Basics
{
    public class ImageResource
    {
        private readonly System.Drawing.Icon m_Icon;

        public ImageResource(System.Drawing.Icon icon) { m_Icon = icon; }

        public System.Drawing.Icon Icon(System.Drawing.Size size) { return new System.Drawing.Icon(m_Icon, size); }
    }
}

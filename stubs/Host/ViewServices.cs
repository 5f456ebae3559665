// Stand-in for the host application's services around views: the local selection a view publishes,
// the mediator that routes edit commands to a view's text controls, the progress service, and the
// small Win32 helpers the plug-in calls (not the real framework; without P/Invoke, so it runs on Mono).
using System;
using System.Collections;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.Basics
{
    /// <summary>The name some services use for a text in several languages; it is a MultiLanguageString.</summary>
    public class MultilingualText : MultiLanguageString
    {
        public MultilingualText(string text) : base(text) { }

        public static implicit operator MultilingualText(string text) { return new MultilingualText(text); }
    }

    public static class ExtractIntPtrDataHelper
    {
        public static int GetLowIntFromParam(IntPtr param) { return unchecked((int)param.ToInt64()); }
    }
}

namespace Siemens.Automation.CommonServices
{
    /// <summary>What a view has selected, and the objects (controls or property names) it is active on.</summary>
    public interface ILocalSelectionProvider
    {
        void SetSelection(ICollection selection, object selectionSource, ICollection activeObjects);
    }

    public class LocalSelectionProvider : ILocalSelectionProvider
    {
        public ICollection Selection { get; private set; }

        public void SetSelection(ICollection selection, object selectionSource, ICollection activeObjects)
        {
            Selection = selection;
        }
    }
}

namespace Siemens.Automation.CommonServices.ProgressService
{
    public enum ProgressType { Finite, Marquee }

    public class BeginProgressParameters
    {
        public bool Cancelable { get; set; }
        public MultilingualText Caption { get; set; }
        public MultilingualText Text { get; set; }
        public MultilingualText DetailedText { get; set; }
        public int Steps { get; set; }
        public ProgressType ProgressType { get; set; }
    }

    public interface IProgressService
    {
        /// <summary>Starts a progress; disposing the result ends it.</summary>
        IDisposable BeginProgress(BeginProgressParameters parameters);
    }

    /// <summary>Runs a progress as a progress window of the feedback service (shown in the log).</summary>
    public class ProgressServiceDlc : IProgressService
    {
        private readonly IFeedbackService m_Feedback;

        public ProgressServiceDlc(IFeedbackService feedback) { m_Feedback = feedback; }

        public IDisposable BeginProgress(BeginProgressParameters parameters)
        {
            var window = new ProgressWindow(m_Feedback)
            {
                Caption = parameters.Caption?.ToString(),
                ProgressText = parameters.Text?.ToString(),
                ProgressCoreText = parameters.DetailedText?.ToString(),
                IsFinite = parameters.ProgressType != ProgressType.Marquee,
                Interruptible = parameters.Cancelable,
                MaxProgressValue = parameters.Steps
            };
            window.StartProgress();
            return window;
        }
    }

    public static class ProgressServiceAccess
    {
        public static IProgressService GetFromWorkingContext(IWorkingContext workingContext)
        {
            return workingContext.DlcManager.Load("Siemens.Automation.CommonServices.ProgressService") as IProgressService;
        }
    }
}

namespace Siemens.Automation.FrameApplication.ControlCommandRouting
{
    /// <summary>The command target of a view: runs the edit commands on the text control that has the focus.</summary>
    public class ControlCommandMediator : ICommandTarget
    {
        private readonly Control m_Control;

        public ControlCommandMediator(Control control, IWorkingContext workingContext, object commandMap)
        {
            m_Control = control;
        }

        private TextBoxBase Focused
        {
            get
            {
                foreach (Control child in AllChildren(m_Control))
                {
                    if (child.Focused) return child as TextBoxBase;
                }
                return null;
            }
        }

        public bool IsResponsible(ICommand command)
        {
            switch (command.CommandID)
            {
                case "Edit.Cut":
                case "Edit.Copy":
                case "Edit.Paste":
                case "Edit.SelectAll":
                    return Focused != null;
                default:
                    return false;
            }
        }

        public bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUi)
        {
            TextBoxBase textBox = Focused;
            updateUi.Enabled = textBox != null && (command.CommandID == "Edit.Copy" || command.CommandID == "Edit.SelectAll" || !textBox.ReadOnly);
            return true;
        }

        public CommandResult Execute(ICommand command)
        {
            TextBoxBase textBox = Focused;
            switch (command.CommandID)
            {
                case "Edit.Cut": textBox.Cut(); break;
                case "Edit.Copy": textBox.Copy(); break;
                case "Edit.Paste": textBox.Paste(); break;
                case "Edit.SelectAll": textBox.SelectAll(); break;
            }
            return new CommandResult(CommandReturnCodes.Success);
        }

        public TargetUndoBehavior GetUndoBehavior(ICommand command) { return TargetUndoBehavior.NoEvent; }

        public string CreateMacro(ICommand command) { return null; }

        public void GetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
        {
            simpleDescription = detailedDescription = tooltipText = null;
        }

        private static System.Collections.Generic.IEnumerable<Control> AllChildren(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllChildren(child)) yield return grandChild;
            }
        }
    }
}

namespace Siemens.Automation.Win32
{
    /// <summary>
    /// The messages the plug-in sends to its own controls. The stand-in does what the message does
    /// on the managed control instead of calling user32 (not there under Mono).
    /// </summary>
    public static class UnsafeNativeMethods
    {
        public enum WindowsMessages { WM_CHAR = 0x0102 }

        /// <summary>WM_CHAR types the character at the caret of a text box (a line feed starts a new line).</summary>
        public static IntPtr SendMessage(IntPtr hWnd, WindowsMessages message, IntPtr wParam, IntPtr lParam)
        {
            var textBox = Control.FromHandle(hWnd) as TextBoxBase;
            if (textBox != null && message == WindowsMessages.WM_CHAR)
            {
                char character = (char)wParam.ToInt32();
                textBox.SelectedText = character == '\n' && textBox.Multiline ? Environment.NewLine : character.ToString();
            }
            return IntPtr.Zero;
        }
    }
}

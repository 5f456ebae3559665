// Stand-in for the host application's frame: views shown as dialogs with OK / Cancel, the status
// bar's icon tray, and the hook that hands each dialog and message box to tests and tries as it
// opens (not the real framework; only what the plug-in calls).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Automation.Basics;

namespace Siemens.Automation.FrameApplication
{
    /// <summary>Every dialog and message box is handed to <see cref="Hook"/> once it is shown.</summary>
    public static class HostDialogs
    {
        public static Action<Form> Hook { get; set; }

        internal static void Opened(Form form)
        {
            Hook?.Invoke(form);
        }
    }

    public interface IFrameCreator
    {
        IFrameGroup CreateFrameGroup(object parent);
    }

    public interface IViewManager : IFrameCreator { }

    public interface IFrameGroup
    {
        IViewFrame Show(string viewId, object payload);
    }

    public interface IFrame { }

    public interface IViewFrame : IFrame
    {
        IFrame ParentFrame { get; }
    }

    public interface IView
    {
        IViewFrame ViewFrame { get; }
    }

    public class DialogFrameButton
    {
        public DialogFrameButton(string buttonType, Button button)
        {
            ButtonType = buttonType;
            Button = button;
        }

        public string ButtonType { get; private set; }
        internal Button Button { get; private set; }

        public bool ButtonEnabled
        {
            get { return Button.Enabled; }
            set { Button.Enabled = value; }
        }
    }

    public class DialogFrameButtonEventArgs : EventArgs
    {
        public DialogFrameButtonEventArgs(DialogFrameButton button, DialogResult result)
        {
            DialogFrameButton = button;
            DialogResult = result;
        }

        public DialogFrameButton DialogFrameButton { get; private set; }
        /// <summary>The dialog closes with this result; None keeps it open.</summary>
        public DialogResult DialogResult { get; set; }
    }

    public interface IDialogFrame : IFrame
    {
        string Caption { get; set; }
        IList<DialogFrameButton> DialogButtons { get; }
        DialogResult DialogResult { get; set; }
        event EventHandler<DialogFrameButtonEventArgs> ButtonPressed;
        DialogResult Show();
        void Close();
    }

    /// <summary>A view's control inside a form with OK and Cancel.</summary>
    public class DialogFrame : UI.Controls.Form, IDialogFrame, IViewFrame, IServiceProvider
    {
        private readonly List<DialogFrameButton> m_Buttons = new List<DialogFrameButton>();
        private readonly Panel m_Content = new Panel { Dock = DockStyle.Fill };

        public DialogFrame()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            foreach (string type in new[] { "Cancel", "OK" })
            {
                var button = new Button { Text = type, Name = type };
                var frameButton = new DialogFrameButton(type, button);
                button.Click += (sender, e) => Press(frameButton.ButtonType);
                buttons.Controls.Add(button);
                m_Buttons.Insert(0, frameButton);
            }
            Controls.Add(m_Content);
            Controls.Add(buttons);
        }

        public event EventHandler<DialogFrameButtonEventArgs> ButtonPressed;

        public string Caption { get { return Text; } set { Text = value; } }
        public IList<DialogFrameButton> DialogButtons { get { return m_Buttons; } }
        public Control ViewControl { get; private set; }
        public IFrame ParentFrame { get { return this; } }

        public void SetView(Control control)
        {
            ViewControl = control;
            ClientSize = new Size(Math.Max(control.Width, 300), control.Height + 40);
            control.Dock = DockStyle.Fill;
            m_Content.Controls.Add(control);
        }

        /// <summary>Presses the button "OK" or "Cancel" as a user would.</summary>
        public void Press(string buttonType)
        {
            DialogFrameButton button = m_Buttons.Find(b => b.ButtonType == buttonType);
            if (button == null || !button.ButtonEnabled)
            {
                return;
            }
            var args = new DialogFrameButtonEventArgs(button, buttonType == "OK" ? DialogResult.OK : DialogResult.Cancel);
            ButtonPressed?.Invoke(this, args);
            if (args.DialogResult != DialogResult.None)
            {
                DialogResult = args.DialogResult;
                Close();
            }
        }

        /// <summary>Shows the dialog until a button closes it; then the frame and its view are disposed.</summary>
        public new DialogResult Show()
        {
            try
            {
                return ShowDialog(Form.ActiveForm);
            }
            finally
            {
                Dispose();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            HostDialogs.Opened(this);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }
    }

    public interface IViewDlc
    {
        void SetPayload(object payloadData);
        Control CreateView(IViewFrame frame);
    }

    /// <summary>Shows registered views as dialogs. Views are registered by ID with a factory of their DLC.</summary>
    public class ViewManagerDlc : IViewManager, IFrameCreator, IFrameGroup
    {
        private readonly IWorkingContext m_WorkingContext;
        private readonly Dictionary<string, Func<object>> m_Views = new Dictionary<string, Func<object>>();

        public ViewManagerDlc(IWorkingContext workingContext) { m_WorkingContext = workingContext; }

        public void RegisterView(string viewId, Func<object> factory) { m_Views[viewId] = factory; }

        public IFrameGroup CreateFrameGroup(object parent) { return this; }

        public IViewFrame Show(string viewId, object payload)
        {
            Func<object> factory;
            if (!m_Views.TryGetValue(viewId, out factory))
            {
                throw new InvalidOperationException("No view registered with the ID " + viewId);
            }
            object viewDlc = factory();
            var frame = new DialogFrame { Text = viewId.Substring(viewId.LastIndexOf('.') + 1) };
            (viewDlc as AbstractDlc)?.Attach(m_WorkingContext);
            var view = (IViewDlc)viewDlc;
            view.SetPayload(payload);
            frame.SetView(view.CreateView(frame));
            frame.Tag = viewDlc;
            return frame;
        }
    }

    public interface IMessageCellUIControl : IDlc
    {
        Control Control { get; }
        void SetData(object data);
    }
}

namespace Siemens.Automation.FrameApplication.ViewManager
{
    using System.Windows.Forms;
    using Siemens.Automation.Basics;

    /// <summary>Base of the plug-in's view DLCs: the view manager creates one per shown view.</summary>
    public abstract class AbstractViewDlc<T> : AbstractDlc, IView, IViewDlc, IServiceProvider where T : Control
    {
        public IViewFrame ViewFrame { get; private set; }

        public T ViewControl { get; private set; }

        protected Control Control { get { return ViewControl; } }

        public virtual void SetPayload(object payloadData) { }

        protected abstract T CreateViewControl();

        protected virtual object GetService(Type serviceType)
        {
            return serviceType.IsInstanceOfType(this) ? this : null;
        }

        object IServiceProvider.GetService(Type serviceType) { return GetService(serviceType); }

        /// <summary>Called by the view manager: the frame first, then the control.</summary>
        public Control CreateView(IViewFrame frame)
        {
            ViewFrame = frame;
            ViewControl = CreateViewControl();
            return ViewControl;
        }
    }
}

namespace Siemens.Automation.FrameApplication.StatusBar
{
    public interface IStatusBar { }

    public interface IIconTrayManager
    {
        void AddIcon(string iconId);
        void RemoveIcon(string iconId);
    }

    /// <summary>The status bar's icon tray: the registered icons with their tooltips.</summary>
    public class StatusBarDlc : IStatusBar, IIconTrayManager, IServiceProvider
    {
        private readonly Dictionary<string, Tuple<Image, string>> m_Registered = new Dictionary<string, Tuple<Image, string>>();

        public StatusBarDlc(StatusStrip strip) { Strip = strip; }

        public StatusStrip Strip { get; private set; }

        public IEnumerable<string> ShownIcons
        {
            get
            {
                foreach (ToolStripItem item in Strip.Items) if (item.Name.Length > 0) yield return item.Name;
            }
        }

        public void RegisterIcon(string iconId, Image image, string tooltip) { m_Registered[iconId] = Tuple.Create(image, tooltip); }

        public void AddIcon(string iconId)
        {
            if (Strip.Items.ContainsKey(iconId)) return;
            Tuple<Image, string> icon;
            m_Registered.TryGetValue(iconId, out icon);
            Strip.Items.Add(new ToolStripStatusLabel
            {
                Name = iconId,
                Image = icon?.Item1,
                Text = icon?.Item2 ?? iconId,
                ToolTipText = icon?.Item2 ?? iconId,
                Alignment = ToolStripItemAlignment.Right
            });
        }

        public void RemoveIcon(string iconId) { Strip.Items.RemoveByKey(iconId); }

        public object GetService(Type serviceType) { return serviceType.IsInstanceOfType(this) ? this : null; }
    }
}

// Stand-in for the host application's main window: the menu bar with the project commands and the
// plug-in's menus, the tree of the open project and libraries with the registered context menu, an
// editor of the selected object's text, the status bar with its icon tray, and the log pane.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.FrameApplication.SettingsEditor;
using Siemens.Automation.ProjectManager;

namespace Siemens.Automation.FrameApplication
{
    public class MainWindow : Form
    {
        private readonly HostApplication m_Host;
        private readonly TreeView m_Tree = new TreeView { Dock = DockStyle.Left, Width = 260, HideSelection = false, Name = "ProjectTree" };
        private readonly TextBox m_Editor = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, Name = "Editor" };
        private readonly ListBox m_Log = new ListBox { Dock = DockStyle.Bottom, Height = 130, Name = "Log", HorizontalScrollbar = true };
        private readonly ContextMenuStrip m_ContextMenu = new ContextMenuStrip();
        private bool m_Refreshing;

        public MainWindow(HostApplication host)
        {
            m_Host = host;
            Text = "Engineering host (stand-in)";
            Size = new Size(1000, 700);
            var menu = new MenuStrip { Name = "MainMenu" };
            menu.Items.Add(HostMenu("Project",
                Item("New...", "Application.NewProject"), Item("Open...", "Application.OpenProject"),
                Item("Save", "Application.SaveProject"), Item("Save as...", "Application.SaveProjectAs"),
                Item("Close", "Application.CloseProject")));
            menu.Items.Add(HostMenu("Library",
                Item("New global library...", "Library.NewGlobalLibrary"), Item("Open global library...", "Library.OpenGlobalLibrary"),
                Item("Save global library", "Library.SaveGlobalLibrary"), Item("Close global library", "Library.CloseGlobalLibrary")));
            var options = new ToolStripMenuItem("Options");
            foreach (SettingsPageDefinition page in host.SettingsPages)
            {
                SettingsPageDefinition current = page;
                options.DropDownItems.Add(new ToolStripMenuItem(page.Text + "...", null, (s, e) => ShowSettings(current)));
            }
            menu.Items.Add(options);
            foreach (MenuDefinition definition in host.Menus)
            {
                menu.Items.Add(HostMenu(definition.Text, definition.Items.Select(i => Item(i.Text, i.CommandId)).ToArray()));
            }
            foreach (MenuEntry entry in host.ContextMenu.Items)
            {
                m_ContextMenu.Items.Add(Item(entry.Text, entry.CommandId));
            }
            m_ContextMenu.Opening += (s, e) => UpdateItems(m_ContextMenu.Items);
            m_Tree.ContextMenuStrip = m_ContextMenu;
            m_Tree.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) m_Tree.SelectedNode = e.Node; };
            m_Tree.AfterSelect += (s, e) => ShowSelected();
            m_Editor.TextChanged += (s, e) =>
            {
                CoreObject selected = SelectedObject;
                if (!m_Refreshing && selected != null && !selected.IsReadOnly) selected.Text = m_Editor.Text;
            };

            Controls.Add(m_Editor);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(m_Tree);
            Controls.Add(m_Log);
            Controls.Add(host.StatusBar.Strip);
            Controls.Add(menu);
            MainMenuStrip = menu;

            host.Projects.Changed += (s, e) => RefreshTree();
            host.Feedback.Logged += (s, e) => AddLog(e.Entry);
            host.Feedback.MessageBoxPresenter = entry => MessageBoxForm.Show(this, host, entry);
            host.Feedback.Progress += (s, e) =>
            {
                var window = (ProgressWindow)s;
                AddLogLine((window.IsRunning ? "Progress: " : "Done: ") + window.Caption + " - " + window.ProgressText);
            };
            FormClosing += (s, e) => host.Execute("Application.Exit");
        }

        /// <summary>The object selected in the tree.</summary>
        public CoreObject SelectedObject { get { return m_Tree.SelectedNode?.Tag as CoreObject; } }

        public TreeView Tree { get { return m_Tree; } }

        public void Select(CoreObject coreObject)
        {
            m_Tree.SelectedNode = m_Tree.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == coreObject);
        }

        private ToolStripMenuItem HostMenu(string text, params ToolStripMenuItem[] items)
        {
            var menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            menu.DropDownOpening += (s, e) => UpdateItems(menu.DropDownItems);
            return menu;
        }

        private ToolStripMenuItem Item(string text, string commandId)
        {
            var item = new ToolStripMenuItem(text) { Name = commandId, Tag = commandId };
            item.Click += (s, e) => m_Host.Execute(commandId, Objects());
            return item;
        }

        private object[] Objects()
        {
            CoreObject selected = SelectedObject;
            return selected == null ? new object[0] : new object[] { selected };
        }

        private void UpdateItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item.Tag is string) item.Enabled = m_Host.IsEnabled((string)item.Tag, Objects());
            }
        }

        private void RefreshTree()
        {
            CoreObject selected = SelectedObject;
            m_Tree.BeginUpdate();
            m_Tree.Nodes.Clear();
            foreach (HostProject project in m_Host.Projects.OpenObjects)
            {
                string text = (project.IsLibrary ? "Library " : "Project ") + project.Root.Name + (project.IsModified ? " *" : string.Empty) + (project.IsReadOnly ? " (read-only)" : string.Empty);
                var node = new TreeNode(text) { Tag = project.Root };
                m_Tree.Nodes.Add(node);
                if (project.Root == selected) m_Tree.SelectedNode = node;
            }
            if (m_Tree.SelectedNode == null && m_Tree.Nodes.Count > 0) m_Tree.SelectedNode = m_Tree.Nodes[0];
            m_Tree.EndUpdate();
            ShowSelected();
        }

        private void ShowSelected()
        {
            CoreObject selected = SelectedObject;
            m_Refreshing = true;
            if (m_Editor.Text != (selected?.Text ?? string.Empty)) m_Editor.Text = selected?.Text ?? string.Empty;
            m_Editor.ReadOnly = selected == null || selected.IsReadOnly;
            m_Refreshing = false;
        }

        private void AddLog(FeedbackEntry entry)
        {
            AddLogLine(DateTime.Now.ToString("HH:mm:ss") + " " + entry.Message.Kind + " " + entry.Message.MessageId + ": " + entry.Text);
        }

        private void AddLogLine(string line)
        {
            m_Log.Items.Add(line);
            m_Log.TopIndex = Math.Max(0, m_Log.Items.Count - 1);
        }

        /// <summary>Shows a settings page: a text box bound to the page's property and a browse button, handed to the page's hooks.</summary>
        private void ShowSettings(SettingsPageDefinition page)
        {
            var provider = (IPropertyViewControlInfoProvider)m_Host.Context.Load(page.DlcId);
            object target = provider.GetTargetObjects()[page.TargetId];
            IPropertyAdapter adapter = ((IPropertyContainer)target)[page.Property];
            using (var frame = new DialogFrame { Caption = page.Text })
            {
                var panel = new Panel { Height = 80, Width = 520 };
                var textBox = new UI.Controls.TextBox { Name = "SettingsTextBox", Location = new Point(8, 30), Width = 400, Text = adapter.PropertyValue as string };
                var button = new UI.Controls.Button { Name = "SettingsButton", Text = page.ButtonText ?? "...", Location = new Point(416, 28), Width = 90 };
                var error = new Label { Name = "SettingsError", Location = new Point(8, 56), AutoSize = true, ForeColor = Color.Red };
                panel.Controls.Add(new Label { Text = page.Text, Location = new Point(8, 10), AutoSize = true });
                panel.Controls.AddRange(new Control[] { textBox, button, error });
                target.GetType().GetMethod(page.TextBoxHook)?.Invoke(target, new object[] { textBox });
                target.GetType().GetMethod(page.ButtonHook)?.Invoke(target, new object[] { button });
                EventHandler<PropertyAdapterUpdateEventArgs> changed = (s, e) => textBox.Text = adapter.PropertyValue as string;
                adapter.PropertyChanged += changed;
                textBox.Validating += (s, e) => Apply(adapter, textBox, error);
                frame.ButtonPressed += (s, e) =>
                {
                    if (e.DialogFrameButton.ButtonType == "OK" && !Apply(adapter, textBox, error)) e.DialogResult = DialogResult.None;
                };
                frame.SetView(panel);
                frame.ShowDialog(this);
                adapter.PropertyChanged -= changed;
            }
        }

        private static bool Apply(IPropertyAdapter adapter, Control textBox, Label error)
        {
            if (string.Equals(textBox.Text, adapter.PropertyValue as string, StringComparison.Ordinal)) return true;
            var errorInfo = new ErrorInfo();
            var validator = adapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;
            if (validator != null && !validator.ValidateValue(textBox.Text, null, null, errorInfo))
            {
                error.Text = errorInfo.ErrorDescription;
                return false;
            }
            error.Text = string.Empty;
            adapter.PropertyValue = textBox.Text;
            return true;
        }

        private sealed class ErrorInfo : IErrorInfo
        {
            public ErrorState ErrorState { get; set; }
            public string ErrorDescription { get; set; }
        }
    }

    /// <summary>A message box of the feedback service, with the buttons its message names.</summary>
    public class MessageBoxForm : Form
    {
        private MessageBoxForm(HostApplication host, FeedbackEntry entry)
        {
            Entry = entry;
            Text = string.IsNullOrEmpty(entry.Title) ? entry.Message.Kind : entry.Title;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            Size = new Size(480, 240);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            foreach (KeyValuePair<string, ConfirmationResult> button in Buttons(entry.Message).Reverse())
            {
                ConfirmationResult result = button.Value;
                var control = new Button { Text = button.Key, Name = result.ToString(), AutoSize = true };
                control.Click += (s, e) => Answer(result);
                buttons.Controls.Add(control);
            }
            var text = new Label { Dock = DockStyle.Top, Text = entry.Text, Name = "MessageText", Height = 80, Padding = new Padding(8) };
            if (entry.Cell != null)
            {
                var cell = host.CreateDlc(entry.Cell.ViewDlcId) as IMessageCellUIControl;
                if (cell != null)
                {
                    cell.SetData(entry.Cell.Data);
                    cell.Control.Dock = DockStyle.Fill;
                    Controls.Add(cell.Control);
                    Height += 120;
                }
            }
            Controls.Add(text);
            Controls.Add(buttons);
        }

        public FeedbackEntry Entry { get; private set; }

        public ConfirmationResult Result { get; private set; } = ConfirmationResult.Cancel;

        /// <summary>Answers the message box as a user pressing the button would.</summary>
        public void Answer(ConfirmationResult result)
        {
            Result = result;
            DialogResult = DialogResult.OK;
            Close();
        }

        public static ConfirmationResult Show(IWin32Window owner, HostApplication host, FeedbackEntry entry)
        {
            using (var form = new MessageBoxForm(host, entry))
            {
                form.ShowDialog(owner);
                return form.Result;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            HostDialogs.Opened(this);
        }

        private static IEnumerable<KeyValuePair<string, ConfirmationResult>> Buttons(FeedbackMessage message)
        {
            switch (message.Buttons)
            {
                case "OkCancel":
                    return new[] { Pair("OK", ConfirmationResult.Ok), Pair("Cancel", ConfirmationResult.Cancel) };
                case "YesNo":
                    return new[] { Pair("Yes", ConfirmationResult.Yes), Pair("No", ConfirmationResult.No) };
                case "Custom":
                    return new[] { Pair(message.Custom1Text ?? "Custom", ConfirmationResult.Custom1), Pair(message.Custom2Text ?? "Other", ConfirmationResult.Custom2), Pair("Cancel", ConfirmationResult.Cancel) };
                default:
                    return new[] { Pair("OK", ConfirmationResult.Ok) };
            }
        }

        private static KeyValuePair<string, ConfirmationResult> Pair(string text, ConfirmationResult result)
        {
            return new KeyValuePair<string, ConfirmationResult>(text, result);
        }
    }
}

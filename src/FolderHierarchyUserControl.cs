/*
 * Shows a folder tree that fills in as the user expands it. The constructor builds a root node
 * from the given folder with one level of children. Each expand event runs a command for that
 * folder's sub-hierarchy and replaces the expanded node's children with the result. A node's Tag
 * holds the folder's unique id, which is all the expand handler carries back to the command. If
 * the command fails or returns no folder, the node keeps the children it already had.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using FolderStyle = Siemens.Automation.UI.Controls.StyleInfo;
using TreeNode = Siemens.Automation.UI.Controls.TreeNode;
using TreeViewEventArgs = Siemens.Automation.UI.Controls.TreeViewEventArgs;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Implements the Teamcenter Folder hierarchy UX Component UI controls view.
    /// </summary>
    public class FolderHierarchyUserControl : Siemens.Automation.UI.Controls.UserControl
    {
        internal Siemens.Automation.UI.Controls.TreeView m_FolderHierarchyTreeView;
        private readonly IWorkingContext m_WorkingContext;
        private ICommandProcessor m_CommandProcessor;
        private FolderStyle m_FolderStyleInfo;
        private IContainer components;

        private ICommandProcessor CommandProcessor
        {
            // Resolved on first use and cached. If the working context is null, the value stays
            // null and loading is tried again on the next access.
            get { return m_CommandProcessor ?? (m_CommandProcessor = (ICommandProcessor)m_WorkingContext?.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor")); }
        }

        /// <summary>
        ///     Constructor with the folder hierarchy and the working context as parameters
        /// </summary>
        public FolderHierarchyUserControl(ITeamcenterFolder folderHierarchy, IWorkingContext workingContext)
        {
            // Must run before PopulateTreeControl, which needs the tree view and m_FolderStyleInfo
            // created here.
            InitializeComponent();
            m_WorkingContext = workingContext;
            PopulateTreeControl(folderHierarchy);
        }

        private void PopulateTreeControl(ITeamcenterFolder folderHierarchy)
        {
            this.m_FolderHierarchyTreeView.ShowObjectIcons = true;
            var newFolder = new TreeNode(folderHierarchy.FolderName, m_FolderStyleInfo,
                TreeViewNodeType.Folder)
            {
                Tag = folderHierarchy.FolderUniqueId,
                ShowExtraIcon = false,
                ShowStatusIcon = false
            };
            // Only the immediate children are added here; deeper levels come from
            // FolderHierarchyTreeViewOnBeforeExpand.
            AddTreeNodeChildren(newFolder, folderHierarchy);
            this.m_FolderHierarchyTreeView.Nodes.Add(newFolder);
            this.m_FolderHierarchyTreeView.BackColor = Color.WhiteSmoke;
        }

        private void AddTreeNodeChildren(TreeNode parentTreeNode, ITeamcenterFolder expandedNodeFolderHierarchy)
        {
            if (parentTreeNode == null || expandedNodeFolderHierarchy == null)
            {
                return;
            }

            // A folder with null Children leaves the node's existing child nodes in place.
            if (expandedNodeFolderHierarchy.Children == null)
            {
                return;
            }

            // Clearing first means expanding the same node again replaces its children rather than
            // adding them twice.
            parentTreeNode.Nodes.Clear();
            foreach (ITeamcenterFolder child in expandedNodeFolderHierarchy.Children)
            {
                var newChildFolder = new TreeNode(child.FolderName, m_FolderStyleInfo,
                    TreeViewNodeType.Folder)
                {
                    Tag = child.FolderUniqueId,
                    ShowExtraIcon = false,
                    ShowStatusIcon = false
                };
                parentTreeNode.Nodes.Add(newChildFolder);
            }
        }

        private ITeamcenterFolder GetSubTeamcenterFolder(ITeamcenterFolder currentFolder)
        {
            ITcGatewayCommandHelper commandHelper = new TcGatewayCommandHelper();
            var parameters = new NameObjectCollection { { "CurrentFolder", currentFolder } };
            CommandResult commandResult = commandHelper.CreateAndExecuteCommand(m_WorkingContext, "TcGateway.BL.BlGetFolderHierarchy", null, parameters, true);

            // On failure the error is shown and null is returned, so AddTreeNodeChildren leaves
            // the node unchanged. A return value that is not an ITeamcenterFolder also becomes
            // null.
            if (commandResult.ReturnCode == CommandReturnCodes.CommandFailure)
            {
                ITcGatewayFeebackMessagesHelper tcGatewayFeebackMessagesHelper = new TcGatewayFeebackMessagesHelper();
                tcGatewayFeebackMessagesHelper.DisplayMessageBox(m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, CommandProcessor, commandResult.Exception,
                    TcGatewayUiResources.SaveItemAsCaption);
                return null;
            }
            return commandResult.ReturnValue as ITeamcenterFolder;
        }

        private void FolderHierarchyTreeViewOnBeforeExpand(object sender, TreeViewEventArgs e)
        {
            TreeNode[] expandedNodes = e.AffectedNodes();
            if (expandedNodes != null && expandedNodes.Any())
            {
                // Only the first affected node is handled. The command gets a folder object whose
                // only set value is the unique id read from the node's Tag.
                var currentFolder = new TeamcenterFolder() { FolderUniqueId = (string)expandedNodes[0].Tag};
                AddTreeNodeChildren(expandedNodes[0], GetSubTeamcenterFolder(currentFolder));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // m_FolderStyleInfo is created in InitializeComponent together with components, so
                // it is disposed only under the same check.
                m_FolderStyleInfo.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Design time method that is used to initialize all visual component and property settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_FolderHierarchyTreeView = new Siemens.Automation.UI.Controls.TreeView();
            this.SuspendLayout();
            Siemens.Automation.UI.Controls.Label label = new Siemens.Automation.UI.Controls.Label();
            // 
            // folderHierarchyLabel
            // 
            label.LabelLines = Siemens.Automation.UI.Controls.LabelLine.None;
            label.Location = new System.Drawing.Point(0, 0);
            label.Name = "folderHierarchyLabel";
            label.SchemaType = Siemens.Automation.UI.Controls.SchemaType.Dynamic;
            label.Size = new System.Drawing.Size(351, 16);
            label.Style = Siemens.Automation.UI.Controls.LabelStyle.Normal;
            label.TabIndex = 1;
            label.Text = TcGatewayUiResources.TeamcenterFolderHierarchyLabelText;
            label.Dock = DockStyle.Top;
            label.Font = new Font("Siemens TIA Portal Basic", 14f, FontStyle.Bold,
                GraphicsUnit.Pixel);
            // 
            // folderHierarchyTreeView
            // 
            ((Siemens.Automation.UI.Controls.UnitScrollableControl)this.m_FolderHierarchyTreeView).AdaptiveHorizontalScroll = true;
            this.m_FolderHierarchyTreeView.AllowRunTimeDataValidation = false;
            this.m_FolderHierarchyTreeView.DisplayContextMenu = false;
            this.m_FolderHierarchyTreeView.Location = new System.Drawing.Point(0, 38);
            this.m_FolderHierarchyTreeView.Name = "folderHierarchyTreeView";
            ((Siemens.Automation.UI.Controls.UnitScrollableControl)this.m_FolderHierarchyTreeView).PixelsPerUnit = new System.Drawing.Size(1, 20);
            this.m_FolderHierarchyTreeView.ShowSeperateLineWhileDrag = false;
            ((System.Windows.Forms.Control)this.m_FolderHierarchyTreeView).Size = new System.Drawing.Size(320, 270);
            ((System.Windows.Forms.Control)this.m_FolderHierarchyTreeView).TabIndex = 0;

            ITcGatewayIconHelper iconHelper = new TcGatewayIconHelper();
            var treeViewImagelist = new ImageList(components);
            treeViewImagelist.Images.Add(iconHelper.GetImageBitmap("ICO_PE_FolderFolder",
                "Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics"));
            treeViewImagelist.Images.SetKeyName(0, string.Empty);
            this.m_FolderHierarchyTreeView.ImageList = treeViewImagelist;

            this.m_FolderHierarchyTreeView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_FolderStyleInfo = new FolderStyle();
            this.m_FolderStyleInfo.FolderOpenedIconIndex = 0;
            this.m_FolderStyleInfo.DisabledFolderOpenedIconIndex = 0;
            this.m_FolderStyleInfo.FolderClosedIconIndex = 0;
            this.m_FolderStyleInfo.DisabledFolderClosedIconIndex = 0;
            this.m_FolderStyleInfo.ExtraIconIndex = 0;
            this.m_FolderStyleInfo.DisabledExtraIconIndex = 0;
            this.m_FolderStyleInfo.FirstOverlayIconIndex = -1;
            this.m_FolderStyleInfo.DisabledFirstOverlayIconIndex = -1;
            this.m_FolderStyleInfo.SecondOverlayIconIndex = -1;
            this.m_FolderStyleInfo.DisabledSecondOverlayIconIndex = -1;
            this.m_FolderStyleInfo.StatusIconIndex = 0;
            this.m_FolderStyleInfo.DisabledStatusIconIndex = 0;
            this.m_FolderStyleInfo.Font = ((FolderStyle)this.m_FolderHierarchyTreeView.FolderDefaultStyle).Font;
            this.m_FolderStyleInfo.BackColor = ((FolderStyle)this.m_FolderHierarchyTreeView.FolderDefaultStyle).BackColor;
            this.m_FolderStyleInfo.FontColor = ((FolderStyle)this.m_FolderHierarchyTreeView.FolderDefaultStyle).FontColor;

            this.m_FolderHierarchyTreeView.BeforeExpand += FolderHierarchyTreeViewOnBeforeExpand;

            // 
            // FolderHierarchyUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(label);
            this.Controls.Add(this.m_FolderHierarchyTreeView);
            this.Name = "FolderHierarchyUserControl";
            this.Size = new System.Drawing.Size(320, 304);
            this.ResumeLayout(false);
        }

        private static ResourceManager GetResourceManager(string baseName, string assemblyName)
        {
            // Assembly.Load throws if the named assembly cannot be found.
            return new ResourceManager(baseName, System.Reflection.Assembly.Load(assemblyName));
        }
    }
}

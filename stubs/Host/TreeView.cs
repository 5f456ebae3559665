// Stand-in for the host application's tree control: a WinForms tree inside a scrollable control,
// with folder nodes that can be expanded before their children are known (not the real control library).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Automation.UI.Controls
{
    public enum TreeViewNodeType { Folder, Object }

    /// <summary>How nodes of one kind look: their icon indexes in the tree's image list and their font and colours.</summary>
    public class StyleInfo : IDisposable
    {
        public int FolderOpenedIconIndex { get; set; }
        public int DisabledFolderOpenedIconIndex { get; set; }
        public int FolderClosedIconIndex { get; set; }
        public int DisabledFolderClosedIconIndex { get; set; }
        public int ExtraIconIndex { get; set; }
        public int DisabledExtraIconIndex { get; set; }
        public int FirstOverlayIconIndex { get; set; } = -1;
        public int DisabledFirstOverlayIconIndex { get; set; } = -1;
        public int SecondOverlayIconIndex { get; set; } = -1;
        public int DisabledSecondOverlayIconIndex { get; set; } = -1;
        public int StatusIconIndex { get; set; }
        public int DisabledStatusIconIndex { get; set; }
        public Font Font { get; set; }
        public Color BackColor { get; set; }
        public Color FontColor { get; set; }

        public void Dispose() { }
    }

    /// <summary>A node; a folder node shows an expand mark until its children are loaded on BeforeExpand.</summary>
    public class TreeNode : System.Windows.Forms.TreeNode
    {
        public TreeNode(string text, StyleInfo style, TreeViewNodeType nodeType) : base(text)
        {
            if (style != null)
            {
                ImageIndex = style.FolderClosedIconIndex;
                SelectedImageIndex = style.FolderOpenedIconIndex;
                if (style.Font != null) NodeFont = style.Font;
                if (!style.FontColor.IsEmpty) ForeColor = style.FontColor;
            }
            if (nodeType == TreeViewNodeType.Folder) Nodes.Add(new System.Windows.Forms.TreeNode());
        }

        public bool ShowExtraIcon { get; set; }
        public bool ShowStatusIcon { get; set; }

        /// <summary>The ancestors of the node, the parent first and the root last.</summary>
        public TreeNode[] GetFullPath()
        {
            var path = new List<TreeNode>();
            for (System.Windows.Forms.TreeNode node = Parent; node != null; node = node.Parent)
            {
                if (node is TreeNode) path.Add((TreeNode)node);
            }
            return path.ToArray();
        }
    }

    public class TreeViewEventArgs : EventArgs
    {
        private readonly TreeNode m_Node;

        public TreeViewEventArgs(TreeNode node) { m_Node = node; }

        public TreeNode[] AffectedNodes() { return m_Node == null ? new TreeNode[0] : new[] { m_Node }; }
    }

    public class UnitScrollableControl : System.Windows.Forms.UserControl
    {
        public bool AdaptiveHorizontalScroll { get; set; }
        public Size PixelsPerUnit { get; set; }
    }

    public class TreeView : UnitScrollableControl
    {
        private readonly System.Windows.Forms.TreeView m_Tree = new System.Windows.Forms.TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = "Tree" };
        private System.Windows.Forms.TreeNode m_Expanding;

        public TreeView()
        {
            Controls.Add(m_Tree);
            m_Tree.BeforeExpand += OnTreeBeforeExpand;
        }

        /// <summary>
        /// BeforeExpand handlers replace the node's children; the tree expands the node only after
        /// they ran (changing the nodes inside the tree's own expanding breaks the Mono tree).
        /// </summary>
        private void OnTreeBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node == m_Expanding) return;
            e.Cancel = true;
            System.Windows.Forms.TreeNode node = e.Node;
            BeginInvoke((Action)(() =>
            {
                BeforeExpand?.Invoke(this, new TreeViewEventArgs(node as TreeNode));
                m_Expanding = node;
                node.Expand();
                m_Expanding = null;
            }));
        }

        public event EventHandler<TreeViewEventArgs> BeforeExpand;

        public TreeNodeCollection Nodes { get { return m_Tree.Nodes; } }

        public TreeNode SelectedNode
        {
            get { return m_Tree.SelectedNode as TreeNode; }
            set { m_Tree.SelectedNode = value; }
        }

        public ImageList ImageList
        {
            get { return m_Tree.ImageList; }
            set { m_Tree.ImageList = value; }
        }

        public bool ShowObjectIcons { get; set; }
        public bool AllowRunTimeDataValidation { get; set; }
        public bool DisplayContextMenu { get; set; }
        public bool ShowSeperateLineWhileDrag { get; set; }

        public StyleInfo FolderDefaultStyle { get; } = new StyleInfo { Font = DefaultFont, BackColor = SystemColors.Window, FontColor = SystemColors.WindowText };

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            m_Tree.BackColor = BackColor;
        }
    }
}

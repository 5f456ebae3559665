/*
 * Hosts the folder tree in a dialog frame and returns the chosen folder through a shared
 * dictionary. SetPayload must run before CreateViewControl, because it stores the dictionary and
 * reads the root folder the control is built from. Pressing OK writes the selected node's path and
 * uid into that same dictionary, so the caller reads them from the object it passed in.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.TcGateway.Basic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TreeNode = Siemens.Automation.UI.Controls.TreeNode;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    ///     Dialog loader class for <see cref="FolderHierarchyUserControl"/>.
    /// </summary>
    [System.CLSCompliant(false)]
    [InternalUse]
    public class FolderHierarchyViewDlc : AbstractViewDlc<FolderHierarchyUserControl>
    {
        #region Member Variables

        private IDialogFrame m_FolderHierarchyDialogFrame;
        private FolderHierarchyUserControl viewControl;
        private Dictionary<string, object> payLoadDictionary;
        private ITeamcenterFolder m_FolderHierarchy;

        #endregion

        #region Overridden Methods

        protected override FolderHierarchyUserControl CreateViewControl()
        {
            SubscribeToButtonPressEvent();
            viewControl = new FolderHierarchyUserControl(m_FolderHierarchy, WorkingContext);
            return viewControl;
        }

        #endregion

        #region Private Methods

        private void SubscribeToButtonPressEvent()
        {
            // The parent frame must be an IDialogFrame; otherwise the field is null and the next
            // line throws.
            m_FolderHierarchyDialogFrame = ViewFrame.ParentFrame as IDialogFrame;
            m_FolderHierarchyDialogFrame.ButtonPressed += OnFolderHierarchyDialogFrameButtonPressed;
        }

        private void OnFolderHierarchyDialogFrameButtonPressed(object sender, DialogFrameButtonEventArgs eventArgs)
        {
            // Any other button leaves DialogResult and the payload untouched.
            if (eventArgs.DialogFrameButton.ButtonType == "OK")
            {
                eventArgs.DialogResult = DialogResult.OK;
                var selectedNode = viewControl.m_FolderHierarchyTreeView.SelectedNode;
                PopulateFolderProperties(selectedNode);
            }
        }

        private void PopulateFolderProperties(TreeNode selectedNode)
        {
            // Each node from GetFullPath is put in front of the text so far. For nodes X then Y
            // this gives "Y\X\" followed by the selected node's text.
            string fullPath =
                    selectedNode.GetFullPath().Aggregate(string.Empty, (current, treeNode) => treeNode.Text + "\\" + current) + selectedNode.Text;

            // A node without a Tag reports an empty uid.
            string folderUid = string.Empty;
            if (selectedNode.Tag != null)
            {
                folderUid = selectedNode.Tag.ToString();
            }
            payLoadDictionary["FolderPathKey"] = fullPath;
            payLoadDictionary["FolderUidKey"] = folderUid;
        }

        #endregion

        #region Public Methods

        public override void SetPayload(object payloadData)
        {
            payLoadDictionary = payloadData as Dictionary<string, object>;
            // The payload must be a Dictionary<string, object> holding "FolderHierarchyKey"; the
            // indexer throws if that key is missing.
            m_FolderHierarchy = payLoadDictionary["FolderHierarchyKey"] as ITeamcenterFolder;
        }

        #endregion
    }
}

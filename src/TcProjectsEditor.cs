/*
 * Shows a checkbox grid of project entries taken from a payload dictionary, records which rows the
 * user toggles, and on OK or Enter writes the outcome back into the payload's selected-project
 * dictionary. The constructor builds the controls, hooks the dialog and grid events when a dialog
 * frame can be found, then fills the grid. Each checkbox click toggles a row index and may record
 * a previously selected entry as unchecked. UpdateSelectedProjectsList later turns those indices
 * into additions and removals and drops selections that are no longer listed. The selected
 * dictionary is the same instance taken from the payload, so the caller sees these changes.
 */
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.Automation.FrameApplication.WindowManager;
using Siemens.Automation.UI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using UI = Siemens.Automation.UI;
using UserControl = Siemens.Automation.UI.Controls.UserControl;
using Label = Siemens.Automation.UI.Controls.Label;
using GroupBox = Siemens.Automation.UI.Controls.GroupBox;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Displays list of projects
    /// </summary>
    public class TcProjectsEditor : UserControl
    {
        #region Private fields
        /// <summary>
        /// Row indices whose checkbox has been clicked an odd number of times; each click adds or
        /// removes the index.
        /// </summary>
        private IList<int> m_SelectedItemsIndicesList;
        private IView m_TcProjectsEditorView;
        private IDialogFrame m_DialogFrame = null;
        private const string m_Ok = "OK";
        private const string m_SelectProject = "SelectProject";
        /// <summary>
        /// Row index i maps to ElementAt(i) of this dictionary, the same enumeration order the grid
        /// rows were built in.
        /// </summary>
        private IDictionary<string, string> m_ProjectNamesCollection;
        private IDictionary<string, string> m_SelectedProjects;
        /// <summary>
        /// Entries from the selected list whose checkbox was clicked while the row reported
        /// IsSelected; an entry counts only if its index is still in m_SelectedItemsIndicesList.
        /// </summary>
        private IList<KeyValuePair<string, string>> m_DeselectedProjects;
        private const string m_NameColumnIdentifier = "Name";
        private Label m_Label;
        private OpenProjectGrid m_Grid = null;
        private IContainer m_Components = null;
        private GroupBox m_GroupBox;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before PostInitialize, because PostInitialize subscribes to
        /// m_Grid. With a null payload the grid stays empty and m_SelectedProjects stays null.
        /// </summary>
        internal TcProjectsEditor(IView view, object payload)
        {
            m_SelectedItemsIndicesList = new List<int>();
            m_TcProjectsEditorView = view;
            InitializeComponent();
            PostInitialize();
            m_Label.Text = TcGatewayUiResources.TeamcenterProjectsViewLabelText;
            if (payload == null)
            {
                return;
            }
            PopulateGridData(payload);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get the IDialogFrame associated to the view
        /// </summary>
        protected IDialogFrame DialogFrame
        {
            get
            {
                // Cached once found; while the view has no frame, or its parent is not a dialog
                // frame, it stays null and is looked up again on the next access.
                if (m_DialogFrame == null && View.ViewFrame != null)
                {
                    m_DialogFrame = View.ViewFrame.ParentFrame as IDialogFrame;
                }
                return m_DialogFrame;
            }
        }

        /// <summary>
        /// Gets the IView to which the TcProjectsEditor is associated
        /// </summary>
        protected IView View
        {
            get
            {
                return m_TcProjectsEditorView;
            }
        }
        #endregion

        #region Public Methods

        internal virtual void DialogFrameButtonPressed(object sender, DialogFrameButtonEventArgs eventArguments)
        {
            // Only the OK button commits the selection; any other button leaves m_SelectedProjects
            // unchanged.
            if (eventArguments.DialogFrameButton.ButtonType == m_Ok)
            {
                UpdateSelectedProjectsList();
                eventArguments.DialogResult =  DialogResult.OK;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Handles Enter key press on the grid
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">EventArgs</param>
        private void ProjectSelectionGridEnterKeyPressed(object sender, EventArgs e)
        {
            // Enter commits and closes like OK. This handler is subscribed only when DialogFrame
            // was non-null, so the frame exists here.
            UpdateSelectedProjectsList();
            DialogFrame.DialogResult = DialogResult.OK;
            DialogFrame.Close();
        }

        /// <summary>
        /// Populate the grid header with project name and checkbox for selection
        /// </summary>
        private void PopulateGridData(object payload)
        {
            // The payload must be a Dictionary<string, object> that holds both keys below, because
            // the dictionary indexer throws when a key is absent.
            IDictionary<string, object> payloadData = payload as Dictionary<string, object>;

            m_ProjectNamesCollection = payloadData["ProjectNamesCollection"] as Dictionary<string, string>;
            m_SelectedProjects = payloadData["SelectedProjectNames"] as Dictionary<string, string>;
            m_DeselectedProjects = new List<KeyValuePair<string, string>>();

            if (m_ProjectNamesCollection != null)
            {
                // Rows are built only when project names are present; the columns are added in
                // either case.
                TcProjectsGridViewData projectGridData = new TcProjectsGridViewData();
                projectGridData.InitializeProjectsGrid(m_ProjectNamesCollection, m_SelectedProjects);
                m_Grid.Body.GridData = projectGridData;
            }

            // The captions are written after DoOperation and are looked up by the same column
            // identifiers used in AddColumns.
            AddColumns();
            SetColumnWidth();
            m_Grid.DoOperation();
            SetColumnHeaderCaptions();
        }

        /// <summary>
        /// Sets the column header captions
        /// </summary>
        private void SetColumnHeaderCaptions()
        {
            // The checkbox column gets an empty header.
            m_Grid.ColumnHeader.CaptionItems[m_SelectProject, 0].Content.WriteAttribute("");

            m_Grid.ColumnHeader.CaptionItems[m_NameColumnIdentifier, 0].Content.WriteAttribute(TcGatewayUiResources.LibraryPropertiesGridNameColumn);
        }

        /// <summary>
        /// Adds the grid columns required to display the project names and their selection.
        /// </summary>
        private void AddColumns()
        {
            AddCheckBoxColumn();
            m_Grid.AddColumn(m_NameColumnIdentifier);
        }

        /// <summary>
        /// Adds the CheckBox column with the required properties
        /// </summary>
        private void AddCheckBoxColumn()
        {
            var column = m_Grid.Body.AddColumn(m_SelectProject);
            column.Visible = true;
            column.Painter = new Siemens.Automation.UI.Controls.Grid.CheckBoxCellPainter();
            column.Editor = null;
        }

        /// <summary>
        /// Sets the width of the columns.
        /// </summary>
        private void SetColumnWidth()
        {
            for (int columnIndex = 0; columnIndex < m_Grid.Body.Columns.Count; columnIndex++)
            {
                // Column 0 is the checkbox column, since AddColumns adds it first, so it is 20
                // wide and every other column is 112.
                m_Grid.Body.Columns[columnIndex].Width = ((columnIndex == 0) ? 20 : 112);
            }
        }

        /// <summary>
        /// Example: the selected list holds B, and the user clicks row B once while it reports
        /// IsSelected. B's pair is recorded as deselected and index 1 is added. A second click
        /// removes index 1, so the commit ignores B even though it is still recorded.
        /// </summary>
        private void OnCheckboxSelection(object sender, Siemens.Automation.UI.Controls.Grid.EditorEventArgs editorEventArguments)
        {
            TcProjectsData tcProjectsData = editorEventArguments.RowIdentifier as TcProjectsData;
            if (tcProjectsData != null)
            {
                if (tcProjectsData.IsSelected)
                {
                    int selectedItemIndex = tcProjectsData.ItemIndex;
                    // The key is checked so that only entries already in the selected list are
                    // recorded as deselected.
                    if (m_SelectedProjects.ContainsKey(m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key))
                    {
                        m_DeselectedProjects.Add(m_ProjectNamesCollection.ElementAt(selectedItemIndex));
                    }
                }
                if (m_SelectedItemsIndicesList.Contains(tcProjectsData.ItemIndex))
                {
                    m_SelectedItemsIndicesList.Remove(tcProjectsData.ItemIndex);
                }
                else
                {
                    m_SelectedItemsIndicesList.Add(tcProjectsData.ItemIndex);
                }
            }
        }

        /// <summary>
        /// Update the final project list
        /// </summary>
        private void UpdateSelectedProjectsList()
        {
            // Without a payload there is no selection to update.
            if (m_SelectedProjects == null)
            {
                return;
            }
            // Example: the names are {A, B, C}, the selected list is {B}, and the user toggles A
            // and B, with B recorded as deselected. A was not selected, so it is added. B was
            // selected and deselected, so it is removed. The result is {A}. A toggled index that
            // was selected but not recorded as deselected is left as it is.
            foreach (int selectedItemIndex in m_SelectedItemsIndicesList)
            {
                if (!WasProjectPreviouslySelected(selectedItemIndex))
                {
                    // Guards against adding a key twice, because Dictionary.Add throws on a
                    // duplicate key.
                    if (!m_SelectedProjects.ContainsKey(m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key))
                    {
                        m_SelectedProjects.Add(m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key, m_ProjectNamesCollection.ElementAt(selectedItemIndex).Value);
                    }
                }
                else if (IsProjectDeselected(selectedItemIndex))
                {
                    m_SelectedProjects.Remove(m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key);
                }
            }
            
            // Runs on every commit. Example: the selected list {B, Z} with the names {A, B, C}
            // becomes {B}.
            RemoveDeletedProjectsFromSelectedProjectList();
        }

        /// <summary>
        /// Remove any deleted projct from Selected Project List
        /// </summary>
        private void RemoveDeletedProjectsFromSelectedProjectList()
        {
            // Walks positions from last to first, so each removal happens after the later
            // positions have already been checked.
            for(int index = m_SelectedProjects.Count() - 1; index >= 0; index--)
            {
                if (!m_ProjectNamesCollection.ContainsKey(m_SelectedProjects.ElementAt(index).Key))
                {
                    m_SelectedProjects.Remove(m_SelectedProjects.ElementAt(index).Key);
                }
            }
        }

        /// <summary>
        /// Check whether the previous selected project has been deselected
        /// </summary>
        /// <param name="selectedItemIndex"></param>
        private bool IsProjectDeselected(int selectedItemIndex)
        {
            // Called only after WasProjectPreviouslySelected returned true, so Single finds
            // exactly one entry with that key. Contains compares whole key/value pairs, so the
            // value must also match the one recorded at click time.
            return (m_DeselectedProjects.Count > 0 &&
                   m_DeselectedProjects.Contains(m_SelectedProjects.Single(x => x.Key == (m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key))));
        }

        /// <summary>
        /// Check whether the selected project was previously selected
        /// </summary>
        /// <param name="selectedItemIndex"></param>
        private bool WasProjectPreviouslySelected(int selectedItemIndex)
        {
            return m_SelectedProjects.ContainsKey(m_ProjectNamesCollection.ElementAt(selectedItemIndex).Key);
        }

        /// <summary>
        /// Post initialise operation
        /// </summary>
        private void PostInitialize()
        {
            // Handlers are attached only if a dialog frame can be resolved during construction;
            // without one, neither OK nor Enter commits the selection.
            if (DialogFrame != null)
            {
                DialogFrame.ButtonPressed += DialogFrameButtonPressed;
                m_Grid.EnterPressed += ProjectSelectionGridEnterKeyPressed;
            }
        }
        #endregion

        #region Disposal
        /// <summary>
        /// Dispose of resources being used by the control
        /// </summary>
        /// <param name="disposing">Specifies whether the Dispose(bool) method was called</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_Components != null))
            {
                m_Components.Dispose();
                m_Components = null;
            }

            // Unsubscribes only from the cached frame, which is the one PostInitialize subscribed
            // to.
            if (m_DialogFrame != null)
            {
                m_DialogFrame.ButtonPressed -= DialogFrameButtonPressed;
                m_DialogFrame = null;
            }

            if (m_Grid != null)
            {
                m_Grid.EnterPressed -= ProjectSelectionGridEnterKeyPressed;
                m_Grid.Dispose();
                m_Grid = null;
            }

            if(m_Label !=null)
            {
                m_Label.Dispose();
                m_Label = null;
            }

            if(m_GroupBox != null)
            {
                m_GroupBox.Dispose();
                m_GroupBox = null;
            }

            // Drops the view reference, so DialogFrame can no longer resolve a frame after
            // disposal.
            m_TcProjectsEditorView = null;

            base.Dispose(disposing);
        }
        #endregion

        #region Generated code
        /// <summary>
        /// Method for code generated by the Windows Form Designer, do not modify
        /// </summary>
        private void InitializeComponent()
        {
            m_GroupBox = new GroupBox();

            #region m_GroupBox
            m_GroupBox.Name = "ExistingLayoutsGroup";
            m_GroupBox.Location = new Point(0, 0);
            m_GroupBox.Size = new Size(480, 40);
            m_GroupBox.Dock = DockStyle.Fill;
            m_GroupBox.LineWeight = 0;
            m_GroupBox.Padding += new Padding(0, 16, 0, 0);
            #endregion m_GroupBox

            #region m_Grid
            m_Grid = new OpenProjectGrid();
            m_Grid.Location = new Point(0, 0);
            m_Grid.Size = new Size(470, 400);
            m_Grid.GridLayout.GridBorder = true;
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.ScrollMode = UI.Controls.Grid.ScrollMode.Constant;
            m_Grid.Create(null);
            m_Grid.Body.GridLayout.WholeHorizontalRoom = false;
            m_Grid.Body.GridLayout.WholeVerticalRoom = false;
            m_Grid.Body.GridViewMode = UI.Controls.Grid.ViewMode.MultiColumn;
            m_Grid.Body.ButtonClicked += OnCheckboxSelection;
            #endregion m_Grid

            #region label1
            m_Label = new Label();
            m_Label.LabelLines = LabelLine.HorizontalLine;
            m_Label.Location = new Point(0, 0);
            m_Label.Name = "label1";
            m_Label.SchemaType = SchemaType.Schema1;
            m_Label.Font = new Font("Siemens TIA Portal Basic", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            m_Label.MinimumSize = new Size(270, 100);
            m_Label.Style = LabelStyle.Header;
            m_Label.TabIndex = 1;
            m_Label.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            #endregion label1

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.SuspendLayout();

            this.m_GroupBox.Controls.Add(m_Grid);
            this.m_GroupBox.Controls.Add(m_Label);
            this.Controls.Add(m_GroupBox);
            this.Name = "VersionConflictEditor";
            this.Size = new System.Drawing.Size(500, 236);
            this.ResumeLayout(false);
            #endregion
        }
    }
}

/*
 * Lets the user fill in the data for creating a new item: its name, its type, item and revision
 * ids, projects, a folder, comments, and a grid of extra properties that depends on the chosen
 * type. The constructor binds the name and id text boxes to property adapters, fills the type
 * combo box and hooks up the dropdown and button handlers. Project, folder, id-assignment and
 * mapping-property data come from business-logic commands run through a command processor that is
 * loaded on first use. Dialog results and, through PopulatePayloadWithUserInputData, the typed
 * values are written into the shared NewItemObjectProperties collection that the caller passed in.
 * The CustomPropertyGridValid and CustomPropertyGridInValid events tell the host whether the
 * required extra properties have values.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UserControl = Siemens.Automation.UI.Controls.UserControl;
using Label = Siemens.Automation.UI.Controls.Label;
using TextBox = Siemens.Automation.UI.Controls.TextBox;
using Button = Siemens.Automation.UI.Controls.Button;
using ComboBox = Siemens.Automation.UI.Controls.ComboBox;
using TabControl = Siemens.Automation.UI.Controls.TabControl;
using TabPage = Siemens.Automation.UI.Controls.TabPage;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// User control for displaying data in Teamcenter item creation
    /// </summary>
	public class TcItemCreationControl : UserControl, ITcItemDetailsControl
	{
		/// <summary>
		/// Facades that link the text boxes to adapters from the dialog's property container; they
		/// stay null when no container is given, so later calls on them use the null-conditional
		/// operator.
		/// </summary>
		private TextBoxFacade m_ItemNameTextBoxFacade;
		private TextBoxFacade m_ItemIdTextBoxFacade;
		private TextBoxFacade m_RevisionIdTextBoxFacade;
		/// <summary>
		/// This field and the helper fields below it are filled lazily by the private properties in
		/// the region that follows.
		/// </summary>
		private ICommandProcessor m_CommandProcessor;
		private ITcGatewayFeebackMessagesHelper m_FeedbackMessageHelper;
		private ITcGatewayCommandHelper m_CommandHelper;
		private ITcGatewayDialogWindowHelper m_DialogWindowHelper;
		/// <summary>
		/// Used to load the command processor, to look up the feedback service and as the owner
		/// context for the dialogs this control opens.
		/// </summary>
		private readonly IWorkingContext m_WorkingContext;
		/// <summary>
		/// Result of the GetMappingProperties command for the current type; it is null when the
		/// command's return value is not a list of this type.
		/// </summary>
		private List<ITcAdditionalProperties> m_AdditionalProperties;
		/// <summary>
		/// Display name of the type handled last, so a SelectedValueChanged event for the same item
		/// does no work.
		/// </summary>
		private string m_TeamcenterTypeSelected;
		private CustomPropertyUserControlGrid m_CustomPropertyGridUserControl;

		/// <summary>
		/// Keys are the type names sent to commands and values are the display names shown in the
		/// combo box; a combo index is turned back into a key with ElementAt, so this relies on
		/// Keys and Values enumerating in the same order.
		/// </summary>
		private readonly Dictionary<string, string> m_TeamCenterTypes;
		private ITcGatewayCommonUtils m_TcGatewayCommonUtils;

		#region private properties

		//Processing dispatcher in order to call business logic commands
		private ICommandProcessor CommandProcessor
		{
			get
			{
				// Loaded through the DLC manager on first access and cached, so all commands from
				// this control share one processor.
				return m_CommandProcessor ?? (m_CommandProcessor = (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor"));
			}
		}

		private ITcGatewayCommandHelper CommandHelper
		{
			get
			{
				// Each control gets its own helper, created the first time a folder hierarchy is
				// requested.
				return m_CommandHelper ?? (m_CommandHelper = new TcGatewayCommandHelper());
			}
		}
		private ITcGatewayFeebackMessagesHelper FeedbackMessageHelper
		{
			get { return m_FeedbackMessageHelper ?? (m_FeedbackMessageHelper = new TcGatewayFeebackMessagesHelper()); }
		}
		private ITcGatewayCommonUtils CommonUtils
		{
			get { return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils()); }
		}

		private ITcGatewayDialogWindowHelper DialogWindowHelper
		{
			get { return m_DialogWindowHelper ?? (m_DialogWindowHelper = new TcGatewayDialogWindowHelper()); }
		}

		/// <summary>
		/// The same grid helper serves every type change; each call to CreateGridUserControl builds
		/// a new grid control from it.
		/// </summary>
		private CustomPropertyUserControlGrid m_CustomPropertyGridControl
		{
			get { return m_CustomPropertyGridUserControl ?? (m_CustomPropertyGridUserControl = new CustomPropertyUserControlGrid()); }
		}

		#endregion

		/// <summary>
		/// This same dictionary instance goes into the project dialog's payload and is read back
		/// after OK, so a selection only shows here if the dialog changes this instance in place.
		/// </summary>
		private Dictionary<string, string> m_SelectedProjectNames = new Dictionary<string, string>();

        /// <summary>
        /// Create new instance of ItemCreationControl class
        /// </summary>
        public TcItemCreationControl(IWorkingContext workingContext, NameObjectCollection newItemObjectProperties, IPropertyContainer newItemCreationDialogPropertyContainer, Dictionary<string, string> teamcenterTypes)
		{
			// The order matters: setting SelectedIndex in SetTeamcenterTypeComboboxValues fires
			// the SelectedValueChanged handler wired up in InitializeComponent, and that handler
			// needs the type dictionary and the id facades to be in place already.
			m_WorkingContext = workingContext;
			NewItemObjectProperties = newItemObjectProperties;
			InitializeComponent();
			SetPropertyAdapterForControlFacades(newItemCreationDialogPropertyContainer);
			m_TeamCenterTypes = teamcenterTypes;
			SetTeamcenterTypeComboboxValues();
			SubscribeToItemCreationControlEvents();
		}

		private void SetTeamcenterTypeComboboxValues()
		{
			// Display names appear in the dictionary's enumeration order, which the index lookups
			// below depend on.
			cbxTeamcenterType.Items.AddRange(m_TeamCenterTypes.Values.ToArray());
			string selectedDisplayName = "T4TiaLibrary";
			// The default selection depends on the kind of object being saved, read from the
			// "Type" entry the caller supplied.
			if ((VersionedObjectType)NewItemObjectProperties["Type"] == VersionedObjectType.TiaProject)
			{
				selectedDisplayName = "T4TiaProject";
			}

			// The display name is looked up among the keys, for example keys ["T4TiaLibrary",
			// "T4TiaProject"] with a project object give index 1; if the key is missing, IndexOf
			// returns -1 and the combo box is left with nothing selected.
			cbxTeamcenterType.SelectedIndex = m_TeamCenterTypes.Keys.ToList().IndexOf(selectedDisplayName);
			// With only one type there is nothing to choose, so the combo box is locked.
			if (m_TeamCenterTypes.Values.Count==1)
            {
				cbxTeamcenterType.Enabled = false;
            }
		}

		private void SetPropertyAdapterForControlFacades(IPropertyContainer propertyAdapterContainer)
		{
			// Without a container no facade is created and the name box is not prefilled.
			if (propertyAdapterContainer != null)
			{
                m_ItemNameTextBoxFacade = new TextBoxFacade(txtItemName) { Adapter = propertyAdapterContainer["Name"] };
                // Only the name is copied from the adapter's current value; the item and revision
                // ids start empty.
                txtItemName.Text = propertyAdapterContainer["Name"].PropertyValue.ToString();
                m_ItemIdTextBoxFacade = new TextBoxFacade(txtItemId) { Adapter = propertyAdapterContainer["ItemId"] };
				m_RevisionIdTextBoxFacade = new TextBoxFacade(txtRevisionId) { Adapter = propertyAdapterContainer["RevisionId"] };
			}
		}

		private void SubscribeToItemCreationControlEvents()
		{
			txtFolder.DropDown += OnFolderHierarchyTextBoxDropDown;
			txtProject.DropDown += OnProjectNamesTextBoxDropDown;
			buttonAssignItemRevisionId.Click += OnAssignButtonClick;
		}

		private void OnAssignButtonClick(object sender, EventArgs e)
		{
			AssignItemAndRevisionIds();
		}

		/// <summary>
		/// Set after a successful Assign and passed on in the payload as IsItemIdRevisionAssigned.
		/// </summary>
		private bool IsItemIdRevisionIdAssigned { get; set; }

		private void AssignItemAndRevisionIds()
		{
			NameObjectCollection assignParameters = new NameObjectCollection();
			// The command needs the internal type name of the current selection, not its display
			// name.
			assignParameters.Add("TeamcenterType", m_TeamCenterTypes.Keys.ElementAt(cbxTeamcenterType.SelectedIndex));
			// If the command fails, a message box is shown and the method returns with the id
			// fields still editable.
			CommandResult assignIdRevisionresult = CommonUtils.CreateAndExecuteCommand(CommandProcessor, "TcGateway.BL.BlAssignItemAndRevision", null, assignParameters, true);
			if (assignIdRevisionresult.ReturnCode == CommandReturnCodes.Fail)
			{
				FeedbackMessageHelper.DisplayMessageBox(m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, CommandProcessor,
					assignIdRevisionresult.Exception, TcGatewayUiResources.SaveItemAsCaption);
				return;
			}
			IsItemIdRevisionIdAssigned = true;
			// The command is expected to return a dictionary with ItemId and RevisionId entries;
			// once they are filled in, the fields and the button are locked until a type change
			// resets them.
			var itemIdRevisionIds = assignIdRevisionresult.ReturnValue as Dictionary<string, string>;
			txtItemId.Text = itemIdRevisionIds["ItemId"];
			txtItemId.ReadOnly = true;
			txtRevisionId.Text = itemIdRevisionIds["RevisionId"];
			txtRevisionId.ReadOnly = true;
			buttonAssignItemRevisionId.Enabled = false;
		}

		private void UnSubscribeFromItemCreationControlEvents()
		{
			txtFolder.DropDown -= OnFolderHierarchyTextBoxDropDown;
			txtProject.DropDown -= OnProjectNamesTextBoxDropDown;
			buttonAssignItemRevisionId.Click -= OnAssignButtonClick;
			// This handler is attached in InitializeComponent rather than in
			// SubscribeToItemCreationControlEvents, but it is detached here together with the
			// others.
			cbxTeamcenterType.SelectedValueChanged -= OnItemTypeComboboxSelectedValueChanged;
		}

        /// <summary>
        /// Container which has all mandatory properities
        /// </summary>
        private NameObjectCollection NewItemObjectProperties { get; }

        /// <summary>
        /// Populates the UserInputData entries of the payload container
        /// </summary>
        public void PopulatePayloadWithUserInputData(List<ITcAdditionalProperties> userDefinedAdditionalProperties)
		{
			// If the name contains a semicolon, the method returns at once and none of the entries
			// below are written.
			if (txtItemName.Text.Contains(";"))
			{
				return;
			}

			NewItemObjectProperties.Add("Name", txtItemName.Text);
			NewItemObjectProperties.Add("ItemId", txtItemId.Text?.Trim());
			NewItemObjectProperties.Add("RevisionId", txtRevisionId.Text?.Trim());
			NewItemObjectProperties.Add("IsItemIdRevisionAssigned", IsItemIdRevisionIdAssigned);
			string m_FolderPath = txtFolder.Text;
			if (string.IsNullOrEmpty(m_FolderPath))
			{
				// If no folder was picked, the prompt text is stored as the path.
				m_FolderPath = txtFolder.PromptText.ToString(); // Use prompt in case hierarchy was not selected
			}
			NewItemObjectProperties.Add("FolderPath", m_FolderPath);
			NewItemObjectProperties.Add("Comment", txtComments.Text);
			// FolderId is set by UpdateFolderUid when the folder dialog ends with OK; otherwise an
			// empty string is stored.
			if (NewItemObjectProperties["FolderId"] == null)
			{
				NewItemObjectProperties.Add("FolderId", string.Empty); // Use an empty string indicating no folder was selected
			}
			NewItemObjectProperties.Add("TeamcenterType", m_TeamCenterTypes.Keys.ElementAt(cbxTeamcenterType.SelectedIndex));
			NewItemObjectProperties.Add("UserDefinedAdditionalProperties", userDefinedAdditionalProperties);
		}

		/// <summary>
		/// Gets the custom property grid data
		/// </summary>
		public List<ITcAdditionalProperties> GetCustomPropertyGridData()
		{
			// Reads the values from the grid built by the most recent type change.
			return m_CustomPropertyGridControl.GetCustomPropertyGridData();
		}

		private void OnProjectNamesTextBoxDropDown(object sender, DropDownDialogEventArgs e)
		{
			// The project list is fetched again from the server each time the dropdown opens.
			CommandResult result = CommonUtils.CreateAndExecuteCommand(CommandProcessor, "TcGateway.BL.TeamcenterUserProjects", null, null, true);
			if (result.ReturnCode == CommandReturnCodes.Fail)
			{
				FeedbackMessageHelper.DisplayMessageBox(m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, CommandProcessor,
					result.Exception, TcGatewayUiResources.SaveItemAsCaption);
				return;
			}
			// The return value is cast with "as", so a value of another type gets through as null.
			DisplayProjectSelectionView(result.ReturnValue as Dictionary<string, string>);
		}

		private void DisplayProjectSelectionView(Dictionary<string, string> projectNamesCollection)
		{
			Dictionary<string, object> displayDialogPayload = CreateProjectListGridPayload(projectNamesCollection, m_SelectedProjectNames);
			if (DialogWindowHelper.ShowDialog("Siemens.Automation.TcGateway.Ui.TcProjectsEditorView", displayDialogPayload, m_WorkingContext, null) == DialogResult.OK)
			{
				DisplaySelectedProjectListInTextBox(m_SelectedProjectNames);
				// The Project entry is written as soon as the dialog ends with OK, not when
				// PopulatePayloadWithUserInputData runs, and it holds the same dictionary
				// instance.
				NewItemObjectProperties.Add("Project", m_SelectedProjectNames);
			}
		}

		/// <summary>
		/// Joins the project display names with commas: {"a":"P1","b":"P2"} first gives "P1,P2,"
		/// and after trimming "P1,P2"; an empty dictionary gives an empty box.
		/// </summary>
		private void DisplaySelectedProjectListInTextBox(Dictionary<string, string> selectedProjectNames)
		{
			string projectNames = string.Empty;
			string splitSymbol = ",";
			foreach (var key in selectedProjectNames.Keys)
			{
				projectNames += selectedProjectNames[key];
				projectNames += splitSymbol;
			}
			projectNames = projectNames.TrimEnd(',');
			txtProject.Text = projectNames;
		}

		private Dictionary<string, object> CreateProjectListGridPayload(Dictionary<string, string> projectNamesCollection, Dictionary<string, string> selectedProjectNames)
		{
			var projectNamesPayload = new Dictionary<string, object>
			{
				{ "ProjectNamesCollection", projectNamesCollection },
				{ "SelectedProjectNames", selectedProjectNames }
			};
			return projectNamesPayload;
		}

		private void OnFolderHierarchyTextBoxDropDown(object sender, DropDownDialogEventArgs e)
		{
			// Null means the command failed and a message was already shown, so no dialog opens.
			ITeamcenterFolder folderHierarchy = GetFolderHierarchyFromServer();
			if (folderHierarchy != null)
			{
				// The path and uid entries start empty and are read back after the dialog closes,
				// so the values used are whatever the dialog left in this dictionary.
				Dictionary<string, object> displayFolderHierarchyPayload = CreateDisplayFolderHierarchyPayload(folderHierarchy);
				DialogResult result = DisplayFolderHierarchyDialog(displayFolderHierarchyPayload);

				// Both updates happen only for DialogResult.OK; on cancel the text box and
				// FolderId keep their earlier values.
				UpdateFolderPathTextBox(result, displayFolderHierarchyPayload["FolderPathKey"].ToString());
				UpdateFolderUid(result, displayFolderHierarchyPayload["FolderUidKey"].ToString());
			}
		}
		private void UpdateFolderPathTextBox(DialogResult result, string folderPath)
		{
			if (DialogResult.OK == result)
			{
				txtFolder.ShowPromptText = false;
				// The prompt is hidden and the path is wrapped in angle brackets, so "Home/Sub" is
				// shown as "<Home/Sub>".
				txtFolder.Text = "<" + folderPath + ">";
			}
		}
		private void UpdateFolderUid(DialogResult result, string folderUid)
		{
			if (DialogResult.OK == result)
			{
				// Assigned through the indexer, so PopulatePayloadWithUserInputData finds a
				// non-null FolderId and does not replace it with an empty string.
				NewItemObjectProperties["FolderId"] = folderUid;
			}
		}		
		private Dictionary<string, object> CreateDisplayFolderHierarchyPayload(ITeamcenterFolder folderHierarchy)
		{
			return new Dictionary<string, object>
			{
				{ "FolderHierarchyKey", folderHierarchy },
				{ "FolderPathKey", string.Empty },
				{ "FolderUidKey", string.Empty }
			};
		}
		private DialogResult DisplayFolderHierarchyDialog(Dictionary<string, object> displayFolderHierarchyPayload)
		{
			return DialogWindowHelper.ShowDialog("Siemens.Automation.TcGateway.Ui.FolderHierarchyUserControl", displayFolderHierarchyPayload, m_WorkingContext, null);
		}
		private ITeamcenterFolder GetFolderHierarchyFromServer()
		{
			// Unlike the other commands in this control, this one runs through CommandHelper with
			// the working context instead of through CommonUtils and the command processor.
			CommandResult result = CommandHelper.CreateAndExecuteCommand(m_WorkingContext, "TcGateway.BL.BlGetFolderHierarchy", null, null, true);
			if (result.ReturnCode == CommandReturnCodes.Fail)
			{
				FeedbackMessageHelper.DisplayMessageBox(m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, CommandProcessor,
					result.Exception, TcGatewayUiResources.SaveItemAsCaption);
				return null;
			}
			return result.ReturnValue as ITeamcenterFolder;
		}       

		private void OnItemTypeComboboxSelectedValueChanged(object sender, EventArgs e)
		{
			// The comparison uses display names, so an event that repeats the current selection is
			// ignored.
			if (m_TeamcenterTypeSelected != cbxTeamcenterType.SelectedItem.ToString())
			{
				m_TeamcenterTypeSelected = cbxTeamcenterType.SelectedItem.ToString();
				NameObjectCollection infoForBlGetMappingProperties = new NameObjectCollection();
				infoForBlGetMappingProperties.Add("TeamcenterType", m_TeamCenterTypes.Keys.ElementAt(cbxTeamcenterType.SelectedIndex));
				// Goes through the internal TcGatewayCommonUtils property, which shares its
				// backing field with CommonUtils, so a value put in through its setter is used by
				// both.
				var additionalProperties = TcGatewayCommonUtils.CreateAndExecuteCommand(CommandProcessor, "TcGateway.Bl.GetMappingProperties", null, infoForBlGetMappingProperties, true);
				m_AdditionalProperties = additionalProperties.ReturnValue as List<ITcAdditionalProperties>;
				if (m_AdditionalProperties != null)
				{
					// The grid counts as invalid when any required mapped property that is not a
					// double has a null or whitespace value; for example, a required text property
					// with a null value gives invalid, while a required double with a null value
					// does not.
					if (m_AdditionalProperties.Any(s=> s.MappedPropertiesList.Any(z=>z.IsRequired && z.PropertyType!= TcMappedAttributeType.DoubleType && string.IsNullOrWhiteSpace(z.Value?.ToString()))))
					{
						CustomPropertyGridInValid?.Invoke(sender, EventArgs.Empty);
					}
					else
					{
						CustomPropertyGridValid?.Invoke(sender, EventArgs.Empty);
                    }
                }
                else
                {
					// No mapping properties means there is nothing required, so the grid is
					// reported as valid.
					CustomPropertyGridValid?.Invoke(sender, EventArgs.Empty);
				}
				// Ids assigned for the previous type no longer apply, so they are cleared and
				// Assign is enabled again.
				ResetItemIdRevisionIDAndAssignButtonState();
				AddCustomPropertyGridUserControlToTab();
			}
		}

		private void ResetItemIdRevisionIDAndAssignButtonState()
        {
			// The bound adapters are cleared through the facades as well as the text boxes
			// themselves.
			m_ItemIdTextBoxFacade?.UpdateValue(string.Empty);
			m_RevisionIdTextBoxFacade?.UpdateValue(string.Empty);
			txtItemId.Text = string.Empty;
			txtRevisionId.Text = string.Empty;
			txtItemId.ReadOnly = false;
			txtRevisionId.ReadOnly = false;
			buttonAssignItemRevisionId.Enabled = true;
		}

		private void AddCustomPropertyGridUserControlToTab()
		{
			lblHeadingCustomPropertiesTab.Text = cbxTeamcenterType.SelectedItem.ToString();
			// The previous grid is removed before the grid for the new type is added, so the panel
			// holds one grid.
			m_CustomPropertiesGridPanel.Controls.Clear();
			m_CustomPropertiesGridPanel.Controls.Add(m_CustomPropertyGridControl.CreateGridUserControl(m_AdditionalProperties, m_WorkingContext, true, TcGatewayCommonUtils, false));

			// This runs on every type change against the same grid helper, so the handler is
			// removed before it is added to keep a single subscription.
			m_CustomPropertyGridControl.AllRequiredCustomPropertiesValued -= OnAllRequiredCustomPropertiesValued;
			m_CustomPropertyGridControl.AllRequiredCustomPropertiesValued += OnAllRequiredCustomPropertiesValued;
		}
		/// <summary>
		/// Only reports the valid state; the invalid event is raised only from a type change.
		/// </summary>
		private void OnAllRequiredCustomPropertiesValued(object sender, EventArgs eventArgs)
		{
			CustomPropertyGridValid?.Invoke(sender, eventArgs);
		}

		/// <summary>
		/// Internal and settable, so another implementation can be put in for the command calls
		/// made through this property.
		/// </summary>
		internal ITcGatewayCommonUtils TcGatewayCommonUtils
		{
			get { return m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils()); }
			set { m_TcGatewayCommonUtils = value; }
		}

		/// <summary>
		/// Raised when a type without unvalued required properties is selected, and whenever the
		/// grid reports that every required property has a value.
		/// </summary>
		public event EventHandler CustomPropertyGridValid;

		/// <summary>
		/// Raised when a newly selected type has a required non-double property without a value.
		/// </summary>
		public event EventHandler CustomPropertyGridInValid;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The facades are disposed and some control fields are set to null before
			// unsubscribing; this works only because the controls used in
			// UnSubscribeFromItemCreationControlEvents are not among those set to null.
			if (disposing)
			{
				m_RevisionIdTextBoxFacade?.Dispose();
				m_ItemNameTextBoxFacade?.Dispose();
				m_ItemIdTextBoxFacade?.Dispose();
				lblComments = null;
				lblItemName = null;
				lblItemRevisonId = null;
				txtComments = null;
				txtItemName = null;
				txtItemId = null;
				lblSlash = null;
				txtRevisionId = null;
				UnSubscribeFromItemCreationControlEvents();
				// Reading this property creates a grid helper if none was made yet, and that
				// helper is then disposed.
				m_CustomPropertyGridControl.Dispose();
			}
			// The base control disposes its child controls after the handlers and facades have
			// been released.
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lblComments = new Label();
			lblItemName = new Label();
			lblItemRevisonId = new Label();
			lblProject = new Label();
			lblFolder = new Label();
			lblHeading = new Label();
			buttonAssignItemRevisionId = new Button();
			txtComments = new TextBox();
			txtItemName = new TextBox();
			txtItemId = new TextBox();
			lblSlash = new Label();
			txtRevisionId = new TextBox();
			txtProject = new TextBox();
			txtFolder = new TextBox();
            tabControl = new TabControl();
            tabPageGeneral = new TabPage();
            tabPageCustomProperty = new TabPage();
			lblTeamCenterType = new Label();
			cbxTeamcenterType = new ComboBox();
            m_CustomPropertiesGridPanel = new Siemens.Automation.UI.Controls.Panel();
            lblHeadingCustomPropertiesTab = new Label();
			((System.ComponentModel.ISupportInitialize)(txtComments)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtItemName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtItemId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtRevisionId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtProject)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(txtFolder)).BeginInit();
            tabControl.SuspendLayout();
            tabPageGeneral.SuspendLayout();
            tabPageCustomProperty.SuspendLayout();
            m_CustomPropertiesGridPanel.SuspendLayout();
            SuspendLayout();
            // 
            // TabPageGeneral
            // 
            tabPageGeneral.Text = TcGatewayUiResources.TcItemTab_General;
            tabPageGeneral.Name = "TabPageGeneral";
            tabPageGeneral.Size = new System.Drawing.Size(632, 392);
            tabPageGeneral.Controls.Add(txtItemName);
            tabPageGeneral.Controls.Add(txtItemId);
            tabPageGeneral.Controls.Add(txtProject);
            tabPageGeneral.Controls.Add(txtFolder);
            tabPageGeneral.Controls.Add(txtComments);
            tabPageGeneral.Controls.Add(txtRevisionId);
            tabPageGeneral.Controls.Add(lblItemRevisonId);
            tabPageGeneral.Controls.Add(lblItemName);
            tabPageGeneral.Controls.Add(lblProject);
            tabPageGeneral.Controls.Add(lblFolder);
            tabPageGeneral.Controls.Add(lblComments);
            tabPageGeneral.Controls.Add(lblSlash);
            tabPageGeneral.Controls.Add(lblHeading);
            tabPageGeneral.Controls.Add(buttonAssignItemRevisionId);
            tabPageGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            tabPageGeneral.Controls.Add(cbxTeamcenterType);
            tabPageGeneral.Controls.Add(lblTeamCenterType);
            // 
            // TabPageCustomProperty
            // 
            tabPageCustomProperty.Text = TcGatewayUiResources.TcItemTab_AdditionalProperties;
            tabPageCustomProperty.Name = "TabPageCustomProperty";
            tabPageCustomProperty.Size = new System.Drawing.Size(632, 392);
            tabPageCustomProperty.Controls.Add(lblHeadingCustomPropertiesTab);
            tabPageCustomProperty.Controls.Add(m_CustomPropertiesGridPanel);
            // 
            // TabControl
            // 
            tabControl.Controls.Add(tabPageGeneral);
            tabControl.Controls.Add(tabPageCustomProperty);
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(632, 392);
            tabControl.Name = "SaveAsNewItemTabControl";
            tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            // 
            // lblHeadingCustomPropertiesTab
            // 
            lblHeadingCustomPropertiesTab.LabelLines = LabelLine.Two;
            lblHeadingCustomPropertiesTab.Location = new System.Drawing.Point(7, 7);
            lblHeadingCustomPropertiesTab.Name = "lblHeadingForCustomPropertiesTab";
            lblHeadingCustomPropertiesTab.SchemaType = SchemaType.NoSchema;
            lblHeadingCustomPropertiesTab.Size = new System.Drawing.Size(525, 18);
            lblHeadingCustomPropertiesTab.Style = LabelStyle.DefaultStyle;
            lblHeadingCustomPropertiesTab.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            lblHeadingCustomPropertiesTab.Font = new System.Drawing.Font(lblHeading.Font, System.Drawing.FontStyle.Bold);
            // 
            // customPropertiesGridPanel
            // 
            m_CustomPropertiesGridPanel.Location = new System.Drawing.Point(10, 26);
            m_CustomPropertiesGridPanel.Name = "m_CustomPropertiesGridPanel";
            m_CustomPropertiesGridPanel.Size = new System.Drawing.Size(605, 362);
            m_CustomPropertiesGridPanel.TabIndex = 0;
            m_CustomPropertiesGridPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// 
			// lblHeading
			// 
			lblHeading.LabelLines = LabelLine.Two;
			lblHeading.Location = new System.Drawing.Point(7, 7);
			lblHeading.Name = "lblHeading";
			lblHeading.SchemaType = SchemaType.NoSchema;
			lblHeading.Size = new System.Drawing.Size(525, 18);
			lblHeading.Style = LabelStyle.DefaultStyle;
			lblHeading.Text = TcGatewayUiResources.TcItemDetailControl_Heading;
			lblHeading.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			lblHeading.Font = new System.Drawing.Font(lblHeading.Font, System.Drawing.FontStyle.Bold);
			// 
			// lblItemName
			// 
			lblItemName.LabelLines = LabelLine.Two;
			lblItemName.Location = new System.Drawing.Point(0, 32);
			lblItemName.Name = "lblItemName";
			lblItemName.SchemaType = SchemaType.NoSchema;
			lblItemName.Size = new System.Drawing.Size(180, 18);
			lblItemName.Style = LabelStyle.DefaultStyle;
			lblItemName.Text = TcGatewayUiResources.TcItemDetailControlItemName;
			lblItemName.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTeamCenterType
			// 
			lblTeamCenterType.LabelLines = LabelLine.Two;
			lblTeamCenterType.Location = new System.Drawing.Point(0, 57);
			lblTeamCenterType.Name = "lblTeamCenterType";
			lblTeamCenterType.SchemaType = SchemaType.NoSchema;
			lblTeamCenterType.Size = new System.Drawing.Size(180, 18);
			lblTeamCenterType.Style = LabelStyle.DefaultStyle;
			lblTeamCenterType.Text = TcGatewayUiResources.TcItemDetailControlType;
			lblTeamCenterType.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblItemRevisonId
            // 
            lblItemRevisonId.LabelLines = LabelLine.Two;
            lblItemRevisonId.Location = new System.Drawing.Point(0, 82);
            lblItemRevisonId.Name = "lblItemRevisonId";
            lblItemRevisonId.SchemaType = SchemaType.NoSchema;
            lblItemRevisonId.Size = new System.Drawing.Size(180, 18);
            lblItemRevisonId.Style = LabelStyle.DefaultStyle;
            lblItemRevisonId.Text = TcGatewayUiResources.TcItemDetailControlItemRevisionId;
            lblItemRevisonId.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblProject
            // 
            lblProject.LabelLines = LabelLine.Two;
			lblProject.Location = new System.Drawing.Point(0, 107);
			lblProject.Name = "lblProject";
			lblProject.SchemaType = SchemaType.NoSchema;
			lblProject.Size = new System.Drawing.Size(180, 18);
			lblProject.Style = LabelStyle.DefaultStyle;
			lblProject.Text = TcGatewayUiResources.TcItemDetailControlProject;
			lblProject.TextAlign = System.Drawing.ContentAlignment.TopRight;
			//
			// lblFolder
			//
			lblFolder.LabelLines = LabelLine.Two;
			lblFolder.Location = new System.Drawing.Point(0, 132);
			lblFolder.Name = "lblFolder";
			lblFolder.SchemaType = SchemaType.NoSchema;
			lblFolder.Size = new System.Drawing.Size(180, 18);
			lblFolder.Style = LabelStyle.DefaultStyle;
			lblFolder.Text = TcGatewayUiResources.TcItemDetailControlFolder;
			lblFolder.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblComments
			// 
			lblComments.LabelLines = LabelLine.Two;
			lblComments.Location = new System.Drawing.Point(0, 157);
			lblComments.Name = "lblComments";
			lblComments.SchemaType = SchemaType.NoSchema;
			lblComments.Size = new System.Drawing.Size(180, 18);
			lblComments.Style = LabelStyle.DefaultStyle;
			lblComments.Text = TcGatewayUiResources.TcItemDetailControlComments;
			lblComments.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtItemName
			// 
			txtItemName.AccessibleName = "ViewItemName";
            txtItemName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtItemName.Location = new System.Drawing.Point(186, 32);
			txtItemName.Name = "txtItemName";
			txtItemName.ShouldValidateValue = true;
			txtItemName.Size = new System.Drawing.Size(430, 18);
            txtItemName.MaxLength = 94;
            // 
            // cbxTeamcenterType
            // 
            cbxTeamcenterType.AccessibleName = "ViewTeamCenterType";
            cbxTeamcenterType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbxTeamcenterType.Location = new System.Drawing.Point(186, 57);
            cbxTeamcenterType.Name = "comboBoxTeamCenterType";
            cbxTeamcenterType.Size = new System.Drawing.Size(430, 18);
            cbxTeamcenterType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxTeamcenterType.SelectedValueChanged += OnItemTypeComboboxSelectedValueChanged;
            // 
            // txtItemId
            // 
            txtItemId.AccessibleName = "ViewItemId";
            txtItemId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtItemId.Location = new System.Drawing.Point(186, 82);
			txtItemId.Name = "txtItemId";
			txtItemId.ShouldValidateValue = true;
			txtItemId.Size = new System.Drawing.Size(186, 18);
			txtItemId.MaxLength = 128;
			// 
			// lblSlash
			// 
			lblSlash.LabelLines = LabelLine.Two;
			lblSlash.Location = new System.Drawing.Point(372, 82);
			lblSlash.Name = "lblSlash";
			lblSlash.SchemaType = SchemaType.NoSchema;
			lblSlash.Size = new System.Drawing.Size(12, 18);
			lblSlash.Style = LabelStyle.DefaultStyle;
			lblSlash.Text = "/";
			lblSlash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			lblSlash.Font = new System.Drawing.Font(lblSlash.Font, System.Drawing.FontStyle.Bold);
            lblSlash.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // 
            // txtRevisionId
            // 
            txtRevisionId.AccessibleName = "ViewRevisionId";
            txtRevisionId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtRevisionId.Location = new System.Drawing.Point(384, 82);
			txtRevisionId.Name = "txtRevisionId";
			txtRevisionId.ShouldValidateValue = true;
			txtRevisionId.Size = new System.Drawing.Size(135, 18);
			txtRevisionId.MaxLength = 32;
			//
			// buttonAssignItemRevisionId
			//
			buttonAssignItemRevisionId.Text = TcGatewayUiResources.AssignButtonLabel;
			buttonAssignItemRevisionId.Size = new System.Drawing.Size(93, 18);
			buttonAssignItemRevisionId.Location = new System.Drawing.Point(522, 82);
			buttonAssignItemRevisionId.AccessibleName = "Assign";
            buttonAssignItemRevisionId.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // 
            // txtProject
            // 
            txtProject.AccessibleName = "ViewProjectName";
            txtProject.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtProject.Location = new System.Drawing.Point(186, 107);
			txtProject.Name = "txtProject";
			txtProject.Size = new System.Drawing.Size(430, 18);
			txtProject.TypeEditorStyle = TextBoxEditorStyle.OpenFileDialog;
			txtProject.DropDownList = true;
			//
			// txtFolder
			//
			txtFolder.AccessibleName = "ViewFolderName";
			txtFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			txtFolder.Location = new System.Drawing.Point(186, 132);
			txtFolder.Name = "txtFolder";
			txtFolder.Size = new System.Drawing.Size(430, 18);
			txtFolder.ShowPromptText = true;
			txtFolder.PromptText = TcGatewayUiResources.HomePromptText;
			txtFolder.TypeEditorStyle = TextBoxEditorStyle.OpenFileDialog;
			txtFolder.DropDownList = true;
			// 
			// txtComments
			// 
			txtComments.AccessibleName = "ViewItemComments";
			txtComments.Anchor = AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtComments.Location = new System.Drawing.Point(186, 157);
			txtComments.Name = "txtComments";
			txtComments.ShouldValidateValue = true;
			txtComments.Size = new System.Drawing.Size(430, 220);
			txtComments.Multiline = true;
			txtComments.MaxLength = 240;
			txtComments.EnableItemScrolling = true;
			// 
			// TcItemCreationControl
			//
			this.Controls.Add(tabControl);
            // 
            // TcItemCreationControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
            txtItemName.TabIndex = 0;
            cbxTeamcenterType.TabIndex = 1;
            txtItemId.TabIndex = 2;
            txtRevisionId.TabIndex = 3;
            buttonAssignItemRevisionId.TabIndex = 4;
            txtProject.TabIndex = 5;
            txtFolder.TabIndex = 6;
            txtComments.TabIndex = 7;
            Name = "ItemCreationDialog";
			Size = new System.Drawing.Size(630, 390);
			((System.ComponentModel.ISupportInitialize)(txtItemName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtItemId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtProject)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtFolder)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtComments)).EndInit();
			((System.ComponentModel.ISupportInitialize)(txtRevisionId)).EndInit();
            m_CustomPropertiesGridPanel.ResumeLayout(false);
            tabPageCustomProperty.ResumeLayout(false);
            tabPageGeneral.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            ResumeLayout(false);
        }

		#endregion

		#region Label Fields

		/// <summary>
		/// Field for the "Comments" label
		/// </summary>
		private Label lblComments;

		/// <summary>
		/// Field for the "Item name" label
		/// </summary>
		private Label lblItemName;

		/// <summary>
		/// Field for the "Item revision id" label
		/// </summary>
		private Label lblItemRevisonId;

        /// <summary>
        /// Label in front of the project text box.
        /// </summary>
        private Label lblProject;

		/// <summary>
		/// Field for the "Folder" label
		/// </summary>
		private Label lblFolder;

        /// <summary>
        /// Field for the "Dialog Title" label
        /// </summary>
        private Label lblHeading;

        /// <summary>
        /// Field for the "Dialog title for the custom properties tab" label
        /// </summary>
        private Label lblHeadingCustomPropertiesTab;
		/// <summary>
		/// Field for the "Assign Item/Revision Id" button
		/// </summary>
		internal Siemens.Automation.UI.Controls.Button buttonAssignItemRevisionId;

		#endregion

		#region Text Box Fields

		/// <summary>
		/// Text box field for comments text
		/// </summary>
		internal Siemens.Automation.UI.Controls.TextBox txtComments;

		/// <summary>
		/// Field for the new item text box control
		/// </summary>
		internal Siemens.Automation.UI.Controls.TextBox txtItemName;

		/// <summary>
		/// Field for the new item id text box control
		/// </summary>
		internal TextBox txtItemId;

		/// <summary>
		/// Field for the slash separator label
		/// </summary>
		internal Label lblSlash;

		/// <summary>
		/// Field for the new item revision id text box control
		/// </summary>
		internal TextBox txtRevisionId;

		/// <summary>
		/// Field for new item project location text box control
		/// </summary>
		internal TextBox txtProject;

		/// <summary>
		/// Field for the new item folder location text
		/// </summary>
		internal TextBox txtFolder;

		#endregion

		/// <summary>
		/// Control of the custom tab
		/// </summary>
		internal TabControl tabControl;
		/// <summary>
		/// First tab with general control elements
		/// </summary>
		internal TabPage tabPageGeneral;
		/// <summary>
		/// Second tab with grid ofr custom properties
		/// </summary>
		internal TabPage tabPageCustomProperty;
		/// <summary>
		/// Field for the "TeamCenter Type" label
		/// </summary>
		internal Label lblTeamCenterType;
		/// <summary>
		/// Combobox for choosing teamcenter type whether Item or Project.
		/// </summary>
		internal ComboBox cbxTeamcenterType;
		/// <summary>
		/// Panel for holding the custom property grid
		/// </summary>
		internal Siemens.Automation.UI.Controls.Panel m_CustomPropertiesGridPanel;
    }
}

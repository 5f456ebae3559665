/*
 * Builds a two-tab editor for revising an item. The constructor stores the item's keyed properties
 * and creates the child controls. It binds the revision id and comment boxes to the property
 * container, fills the read-only name and item id, and loads the additional-properties grid for
 * the item's type through a command. CustomPropertyGridValid and CustomPropertyGridInValid report
 * whether required grid values are filled, both at load time and whenever the grid raises its own
 * event. The Assign button runs a command that fetches the next revision id, writes it into the
 * bound box, then locks the box and the button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.TcGateway.Basic;
using UserControl = Siemens.Automation.UI.Controls.UserControl;
using TextBoxFacade = Siemens.Automation.UI.Controls.TextBoxFacade;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Represents the revision details control with its additional properties
    /// </summary>
    public  class TcGatewayRevisionControl : UserControl
    {
        #region Private Attributes

        /// <summary>
        /// Holds the container passed to the constructor, cast to the concrete type;
        /// OnAssignButtonClick reads its RevisionId adapter to compare against the assigned id.
        /// </summary>
        private readonly TcRevisionPropertyContainer m_PropertyContainer;

        /// <summary>
        /// Backing field that the m_CustomPropertyGridControl property fills on first access, so
        /// the grid exists from the first read onward.
        /// </summary>
        private CustomPropertyUserControlGrid m_CustomPropertyGridUserControl;

        private readonly IWorkingContext m_WorkingContext;

        private ICoreObject m_ProjectOrLibraryObject;
        /// <summary>
        /// Holds the same collection reference as m_NewItemObjectProperties, so entries added
        /// through either field are visible through both.
        /// </summary>
        private NameObjectCollection m_TcGatewayObjectProperties;
        private ITcGatewayFeebackMessagesHelper m_FeedbackMessageHelper;
        private ITcGatewayCommonUtils m_TcGatewayCommonUtils;
        /// <summary>
        /// Receives the UserDefinedAdditionalProperties entry in PopulatePayloadWithUserInputData.
        /// </summary>
        private NameObjectCollection m_NewItemObjectProperties;
        /// <summary>
        /// Ties textBoxComments to the container's Comment adapter; it stays null when no container
        /// is given.
        /// </summary>
        private TextBoxFacade m_RevisionCommentsFacade;
        private TextBoxFacade m_RevisionIdFacade;
        private Siemens.Automation.UI.Controls.TabControl tabControl2;
        private Siemens.Automation.UI.Controls.TabPage generalTab;
        private Siemens.Automation.UI.Controls.TabPage customAttributeTab;
        private Siemens.Automation.UI.Controls.Label lblItemIDRevisionID;
        private Siemens.Automation.UI.Controls.TextBox textBoxRevID;
        private Siemens.Automation.UI.Controls.Label lblComment;
        private Siemens.Automation.UI.Controls.TextBox textBoxComments;
        private Siemens.Automation.UI.Controls.Button btnAssign;
        private Siemens.Automation.UI.Controls.Panel m_AdditionalPropertiesGridPanel;
        private Siemens.Automation.UI.Controls.TextBox txtboxItemID;
        private Siemens.Automation.UI.Controls.Label lblSlash;
        private Siemens.Automation.UI.Controls.Label lblCaption;
        private Siemens.Automation.UI.Controls.Label lblName;
        private Siemens.Automation.UI.Controls.TextBox nameTextBox;
        private Siemens.Automation.UI.Controls.Label lblHeadingCustomPropertiesTab;
        

        #endregion

        #region Properties
        /// <summary>
        /// Represents the custom property user control property grid
        /// </summary>
        CustomPropertyUserControlGrid m_CustomPropertyGridControl => m_CustomPropertyGridUserControl ?? (m_CustomPropertyGridUserControl = new CustomPropertyUserControlGrid());

        /// <summary>
        /// Created on first use and then reused for command execution in both the load and the
        /// assign paths, and handed to the grid as well.
        /// </summary>
        private ITcGatewayCommonUtils TcGatewayCommonUtils => m_TcGatewayCommonUtils ?? (m_TcGatewayCommonUtils = new TcGatewayCommonUtils());

        /// <summary>
        /// Represents the feedback message helper for the Gateway TcRevisionDetailsControl
        /// </summary>
        ITcGatewayFeebackMessagesHelper FeedbackMessageHelper => m_FeedbackMessageHelper ?? (m_FeedbackMessageHelper = new TcGatewayFeebackMessagesHelper());

        #endregion

        #region Events

        /// <summary>
        /// Fires when the all custom properties are valid
        /// </summary>
        public event EventHandler CustomPropertyGridValid;

        /// <summary>
        /// Fires when some of the required custom properties are invalid
        /// </summary>
        public event EventHandler CustomPropertyGridInValid;

        /// <summary>
        /// Fires to disable the ok button of the Dialog Frame
        /// </summary>
        public event EventHandler DisableDialogFrameOkButton;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// ItemId goes through Convert.ToString, which yields an empty string for a null value,
        /// whereas Name and TeamcenterType are read with ToString and so must be non-null.
        /// </summary>
        public TcGatewayRevisionControl(IPropertyContainer propertyContainer, IWorkingContext workingContext, ICoreObject projectOrLibraryObject,
                                          NameObjectCollection tcGatewayObjectProperties)
        {
            // Without keyed properties the constructor returns before InitializeComponent, so no
            // child controls exist and every instance field stays null; Dispose allows for that.
            if (tcGatewayObjectProperties == null || !tcGatewayObjectProperties.HasKeys)
                return;
                
                m_WorkingContext = workingContext;
                m_ProjectOrLibraryObject = projectOrLibraryObject;
                m_TcGatewayObjectProperties = tcGatewayObjectProperties;
                m_NewItemObjectProperties = tcGatewayObjectProperties;
            // Must run before the binding and text assignments below, because they use the child
            // controls it creates.
            InitializeComponent();
            SetPropertyAdapterForControlFacades(propertyContainer);
            // Throws InvalidCastException if a container of another type is passed.
            m_PropertyContainer = (TcRevisionPropertyContainer)propertyContainer;
            txtboxItemID.Text = Convert.ToString(m_TcGatewayObjectProperties["ItemId"]);
            nameTextBox.Text = tcGatewayObjectProperties["Name"].ToString();
            // Load tab for additional properties
            LoadAdditionalProperties(m_NewItemObjectProperties["TeamcenterType"].ToString());

                
       }

        /// <summary>
        /// Populate the custom property grid values in the payload
        /// </summary>
        public void PopulatePayloadWithUserInputData()
        {
            // Reads the values the user currently has in the grid.
            var newtcItemCustomProperties = GetCustomPropertyGridData();
            // Writes into the collection shared with m_TcGatewayObjectProperties, so later readers
            // of either field see this entry.
            m_NewItemObjectProperties.Add("UserDefinedAdditionalProperties", newtcItemCustomProperties);
        }

        /// <summary>
        /// Method which returns the CustomProperty Grid data
        /// </summary>
        /// <returns>List of CustomProperties</returns>
        public List<ITcAdditionalProperties> GetCustomPropertyGridData()
        {
            // Creates the grid first if it does not exist yet.
            return m_CustomPropertyGridControl.GetCustomPropertyGridData();
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Handles the assign button click by fetching the next revision id
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event data</param>
        private void OnAssignButtonClick(object sender, EventArgs e)
        {
            // Builds the request object from the properties stored by the constructor.
            var tcGatewayObject = TcGatewayCommonUtils.CreateTcGatewayObject(m_TcGatewayObjectProperties);

            // Populate method parameters
            NameObjectCollection reviseItemListMethodParam = new NameObjectCollection(1)
            {
                {
                    "TcGatewayObject",
                    tcGatewayObject
                }
            };

            ICommandProcessor commandProcessorDlc = (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // Runs the next-revision-id command against the project or library object, passing the
            // request object as its single parameter.
            CommandResult commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(commandProcessorDlc, "TcGateway.BL.GetNextRevisionId", new ICoreObject[] { m_ProjectOrLibraryObject }, reviseItemListMethodParam, true);
            if (commandResult.ReturnCode == CommandReturnCodes.OK)
            {
                // Only an IVersionInformation result updates the box; any other value leaves the
                // text unchanged and execution continues below.
                if (commandResult.ReturnValue is IVersionInformation returnValue)
                {
                    textBoxRevID.Clear();
                    textBoxRevID.Text = returnValue.UniqueRevisionId;
                    textBoxRevID.Focus();
                    // Flagged as modified after the text is set, so the change counts as an edit.
                    textBoxRevID.Modified = true;
                }
            }
            // If there is an error then show message.
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                // On Error the message is shown and the method returns, leaving the box editable
                // and the button enabled so the user can try again.
                FeedbackMessageHelper.DisplayMessageBox(m_WorkingContext.GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService, (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor"), commandResult.Exception, TcGatewayUiResources.ReviseCaption);
                return;
            }

            // Any return code other than Error reaches this point, including codes that are not
            // OK, so the lock below happens even when no id was written.
            textBoxComments.Focus();
            // Disable the ok button of the dialog frame when the assigned revision id differs from the bound one.
            if (Convert.ToString(m_PropertyContainer["RevisionId"].PropertyValue) != textBoxRevID.Text)
            {
                // For example, a bound value "A" and an assigned "B" raise the event; identical
                // strings raise nothing.
                DisableDialogFrameOkButton?.Invoke(this, EventArgs.Empty);
            }
            textBoxRevID.ReadOnly = true;
            // Together with the read-only box, this makes Assign succeed at most once per control
            // instance.
            btnAssign.Enabled = false;
        }


        /// <summary>
        /// Loads our custom attributes to this tab.
        /// </summary>
        /// <param name="teamCenterTypeSelected">The string representation of the teamcenter type</param>
        private void LoadAdditionalProperties(string teamCenterTypeSelected)
        {
            // set the tab's heading to the teamcenter type display name
            lblHeadingCustomPropertiesTab.Text = m_TcGatewayObjectProperties["TeamCenterTypeDisplayName"] as string;
            // The type chosen for the item is the only parameter of the mapping-properties
            // command.
            NameObjectCollection reviseItemListMethodParam = new NameObjectCollection()
            {
                { "TeamcenterType", teamCenterTypeSelected }
            };
            ICommandProcessor commandProcessorDlc = (ICommandProcessor)m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
            // No target objects are passed; the lookup depends only on the type.
            CommandResult commandResult = TcGatewayCommonUtils.CreateAndExecuteCommand(commandProcessorDlc, "TcGateway.Bl.GetRevisionMappingProperties", null, reviseItemListMethodParam, true);
            // Becomes null if the command returns anything other than this list type.
            List<ITcAdditionalProperties> additionalPropertiesList = commandResult.ReturnValue as List<ITcAdditionalProperties>;
            // Set the CustomPropertiesGrid to the panel
            m_AdditionalPropertiesGridPanel.Controls.Clear();
            // The panel is cleared first so that it only ever holds one grid, even when the list
            // is null.
            m_AdditionalPropertiesGridPanel.Controls.Add(m_CustomPropertyGridControl.CreateGridUserControl(additionalPropertiesList, m_WorkingContext, true, TcGatewayCommonUtils, false));
            // The subscription is added on every call, so calling this method twice would forward
            // each grid event twice.
            m_CustomPropertyGridControl.AllRequiredCustomPropertiesValued += OnAllRequiredCustomPropertiesValued;

            if (additionalPropertiesList != null)
            {
                // Invalid when any required, non-boolean mapped property has a null or whitespace
                // value; for example, a required text property holding " " counts as unfilled,
                // while a required boolean never does.
                if (additionalPropertiesList.Any(s => s.MappedPropertiesList.Any(z => z.IsRequired && z.PropertyType != TcMappedAttributeType.TcBoolean && string.IsNullOrWhiteSpace(z.Value?.ToString()))))
                {
                    CustomPropertyGridInValid?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    CustomPropertyGridValid?.Invoke(this, EventArgs.Empty);
                }
            }
            else
            {
                // A missing property list is treated as valid, so the dialog is not blocked.
                CustomPropertyGridValid?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Handles the AllRequiredCustomPropertiesValued event of the custom property grid
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="eventArgs">
        /// The event args.
        /// </param>
        private void OnAllRequiredCustomPropertiesValued(object sender, EventArgs eventArgs)
        {
            // Forwards the grid's own sender and arguments unchanged, not this control.
            CustomPropertyGridValid?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Belirtilen property'leri TextBox'lara bind eder
        /// </summary>
        /// <param name="propertyAdapterContainer"></param>
        private void SetPropertyAdapterForControlFacades(IPropertyContainer propertyAdapterContainer)
        {
            // Without a container both facades stay null and the boxes remain unbound.
            if (propertyAdapterContainer == null) return;
            m_RevisionCommentsFacade = new TextBoxFacade(textBoxComments) { Adapter = propertyAdapterContainer["Comment"] };
            // The keys "Comment" and "RevisionId" must match those registered in the container;
            // otherwise the indexer returns null adapters.
            m_RevisionIdFacade = new TextBoxFacade(textBoxRevID) { Adapter = propertyAdapterContainer["RevisionId"] };
        }

        #region Unsubscribe Event Handlers

        /// <summary>
        /// Unsubscribes from the revision control event handler
        /// </summary>
        private void UnSubscribeFromRevisionControlEvents()
        {
            // The button is missing when the constructor returned before InitializeComponent.
            if (btnAssign != null)
            {
                // Removes the handler added in InitializeComponent.
                btnAssign.Click -= OnAssignButtonClick;
            }
        }

        #endregion Unsubscribe Event Handlers

        #endregion Private Methods

        #region Overrridden Methods

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clears the references to the child controls; the controls themselves are left to
                // the base class's disposal of its Controls collection.
                lblComment = null;
                lblName = null;
                nameTextBox = null;
                lblItemIDRevisionID = null;
                textBoxComments = null;
                txtboxItemID = null;
                lblSlash = null;
                textBoxRevID = null;
                UnSubscribeFromRevisionControlEvents();
                lblHeadingCustomPropertiesTab = null;
                // Reading the property creates a grid if none exists, so this line always disposes
                // a grid instance.
                m_CustomPropertyGridControl?.Dispose();                
                m_RevisionCommentsFacade?.Dispose();
                m_RevisionIdFacade?.Dispose();
            }
            // Always called, whether or not disposing is true.
            base.Dispose(disposing);
        }

        #endregion
        private void InitializeComponent()
        {
            tabControl2 = new Siemens.Automation.UI.Controls.TabControl();
            generalTab = new Siemens.Automation.UI.Controls.TabPage();
            lblCaption = new Siemens.Automation.UI.Controls.Label();
            textBoxComments = new Siemens.Automation.UI.Controls.TextBox();
            lblComment = new Siemens.Automation.UI.Controls.Label();
            lblName = new Siemens.Automation.UI.Controls.Label();
            nameTextBox = new Siemens.Automation.UI.Controls.TextBox();
            textBoxRevID = new Siemens.Automation.UI.Controls.TextBox();
            lblItemIDRevisionID = new Siemens.Automation.UI.Controls.Label();
            customAttributeTab = new Siemens.Automation.UI.Controls.TabPage();
            btnAssign = new Siemens.Automation.UI.Controls.Button();
            txtboxItemID = new Siemens.Automation.UI.Controls.TextBox();
            lblSlash = new Siemens.Automation.UI.Controls.Label();
            lblHeadingCustomPropertiesTab = new Siemens.Automation.UI.Controls.Label();
            m_AdditionalPropertiesGridPanel = new Siemens.Automation.UI.Controls.Panel();
            tabControl2.SuspendLayout();
            generalTab.SuspendLayout();
            SuspendLayout();
            m_AdditionalPropertiesGridPanel.SuspendLayout();
            // 
            // tabControl2
            // 
            tabControl2.Controls.Add(generalTab);
            tabControl2.Controls.Add(customAttributeTab);
            tabControl2.Name = "tabControl2";
            tabControl2.SelectedIndex = 0;
            tabControl2.TabIndex = 0;
            tabControl2.Size = new System.Drawing.Size(633, 389);
            tabControl2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // generalTab
            // 
            generalTab.Controls.Add(lblCaption);
            generalTab.Controls.Add(textBoxComments);
            generalTab.Controls.Add(lblName);
            generalTab.Controls.Add(nameTextBox);
            generalTab.Controls.Add(lblComment);
            generalTab.Controls.Add(txtboxItemID);
            generalTab.Controls.Add(lblSlash);
            generalTab.Controls.Add(textBoxRevID);
            generalTab.Controls.Add(lblItemIDRevisionID);
            generalTab.Controls.Add(btnAssign);
            generalTab.Name = "tabPage1";
            generalTab.Size = new System.Drawing.Size(633, 387);
            generalTab.Dock = System.Windows.Forms.DockStyle.Fill;
            generalTab.Text = TcGatewayUiResources.TcItemTab_General;
            generalTab.Name = "generalTab";
            // 
            // lblCaption
            // 
            lblCaption.Location = new System.Drawing.Point(6, 6);
            lblCaption.Name = "lblCaption";
            lblCaption.Text = TcGatewayUiResources.TcItemRevisionDetailsControl_Heading;
            lblCaption.SchemaType = Siemens.Automation.UI.Controls.SchemaType.None;
            lblCaption.Size = new System.Drawing.Size(350, 18);
            lblCaption.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblCaption.Font = new Font(lblCaption.Font, FontStyle.Bold);
            // 
            // lblName
            // 
            lblName.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Two;
            lblName.Location = new System.Drawing.Point(0, 28);
            lblName.Name = "lblName";
            lblName.Text = TcGatewayUiResources.TcItemDetailControlItemName;
            lblName.SchemaType = Siemens.Automation.UI.Controls.SchemaType.NoSchema;
            lblName.Size = new System.Drawing.Size(180, 18);
            lblName.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblName.TextAlign = ContentAlignment.TopRight;
            // 
            // nameTextBox
            // 
            nameTextBox.AccessibleName = "textBoxName";
            nameTextBox.Location = new System.Drawing.Point(181, 28);
            nameTextBox.Name = "textBoxName";
            nameTextBox.ReadOnly = true;
            nameTextBox.Size = new System.Drawing.Size(435, 18);
            nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // lblItemIDRevisionID
            // 
            lblItemIDRevisionID.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Two;
            lblItemIDRevisionID.Location = new System.Drawing.Point(0, 52);
            lblItemIDRevisionID.Name = "lblItemIDRevisionID";
            lblItemIDRevisionID.Text = TcGatewayUiResources.TcItemDetailControlItemRevisionId;
            lblItemIDRevisionID.SchemaType = Siemens.Automation.UI.Controls.SchemaType.NoSchema;
            lblItemIDRevisionID.Size = new System.Drawing.Size(180, 18);
            lblItemIDRevisionID.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblItemIDRevisionID.TextAlign = ContentAlignment.TopRight;
            // 
            // txtboxItemID
            // 
            txtboxItemID.AccessibleName = "textBoxItemID";
            txtboxItemID.Location = new System.Drawing.Point(182, 52);
            txtboxItemID.Name = "txtboxItemID";
            txtboxItemID.ReadOnly = true;
            txtboxItemID.Size = new System.Drawing.Size(186, 18);
            txtboxItemID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // lblSlash
            // 
            lblSlash.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Two;
            lblSlash.Location = new System.Drawing.Point(369, 52);
            lblSlash.Name = "lblSlash";
            lblSlash.SchemaType = Siemens.Automation.UI.Controls.SchemaType.NoSchema;
            lblSlash.Size = new System.Drawing.Size(8, 18);
            lblSlash.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblSlash.Text = "/";
            lblSlash.TextAlign = ContentAlignment.MiddleCenter;
            lblSlash.Font = new Font(lblSlash.Font, FontStyle.Bold);
            lblSlash.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // textBoxRevID
            // 
            textBoxRevID.AccessibleName = "RevisionId";
            textBoxRevID.Location = new System.Drawing.Point(378, 52);
            textBoxRevID.Name = "textBoxRevID";
            textBoxRevID.MaxLength = 32;
            textBoxRevID.ShouldValidateValue = true;
            textBoxRevID.Size = new System.Drawing.Size(143, 18);
            textBoxRevID.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // btnAssign
            // 
            btnAssign.Text = TcGatewayUiResources.AssignButtonLabel;
            btnAssign.Size = new System.Drawing.Size(93, 18);
            btnAssign.Location = new System.Drawing.Point(523, 52);
            btnAssign.AccessibleName = TcGatewayUiResources.AssignButtonLabel;
            btnAssign.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAssign.Click += OnAssignButtonClick;
            // 
            // lblComment
            // 
            lblComment.Location = new System.Drawing.Point(0, 76);
            lblComment.Name = "label2";
            lblComment.Text = TcGatewayUiResources.TcItemDetailControlComments;
            lblComment.SchemaType = Siemens.Automation.UI.Controls.SchemaType.NoSchema;
            lblComment.Size = new System.Drawing.Size(180, 18);
            lblComment.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblComment.TextAlign = ContentAlignment.TopRight;
            // 
            // textBoxComments
            // 
            textBoxComments.AccessibleName = "RevisonComments";
            textBoxComments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxComments.Location = new System.Drawing.Point(182, 76);
            textBoxComments.Name = "textBoxComments";
            textBoxComments.MaxLength = 240;
            textBoxComments.Multiline = true;
            textBoxComments.ShouldValidateValue = true;
            textBoxComments.Size = new System.Drawing.Size(435, 210);
            textBoxComments.EnableItemScrolling = true;
            // 
            // customAttributeTab
            // 
            customAttributeTab.Controls.Add(m_AdditionalPropertiesGridPanel);
            customAttributeTab.Controls.Add(lblHeadingCustomPropertiesTab);
            customAttributeTab.Name = "customAttributeTab";
            customAttributeTab.Size = new System.Drawing.Size(633, 389);
            generalTab.Dock = System.Windows.Forms.DockStyle.Fill;
            customAttributeTab.Text = TcGatewayUiResources.TcItemTab_AdditionalProperties;
            // 
            // lblHeadingForCustomPropertiesTab
            // 
            lblHeadingCustomPropertiesTab.LabelLines = Siemens.Automation.UI.Controls.LabelLine.Two;
            lblHeadingCustomPropertiesTab.Location = new System.Drawing.Point(7, 7);
            lblHeadingCustomPropertiesTab.Name = "lblHeadingForCustomPropertiesTab";
            lblHeadingCustomPropertiesTab.SchemaType = Siemens.Automation.UI.Controls.SchemaType.NoSchema;
            lblHeadingCustomPropertiesTab.Size = new System.Drawing.Size(525, 18);
            lblHeadingCustomPropertiesTab.Style = Siemens.Automation.UI.Controls.LabelStyle.DefaultStyle;
            lblHeadingCustomPropertiesTab.TextAlign = ContentAlignment.TopLeft;
            lblHeadingCustomPropertiesTab.Font = new Font(lblHeadingCustomPropertiesTab.Font, FontStyle.Bold);
            // 
            // m_CustomPropertiesGridPanel
            // 
            m_AdditionalPropertiesGridPanel.Location = new System.Drawing.Point(10, 26);
            m_AdditionalPropertiesGridPanel.Name = "m_CustomPropertiesGridPanel";
            m_AdditionalPropertiesGridPanel.Size = new System.Drawing.Size(605, 350);
            m_AdditionalPropertiesGridPanel.TabIndex = 0;
            m_AdditionalPropertiesGridPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // TcGatewayRevisionControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl2);
            Name = "TcGatewayRevisionControl";
            Size = new System.Drawing.Size(630, 390);
            m_AdditionalPropertiesGridPanel.ResumeLayout(false);
            tabControl2.ResumeLayout(false);
            generalTab.ResumeLayout(false);
            generalTab.PerformLayout();
            ResumeLayout(false);

        }
    }
}

using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.UI.Controls;
using System;
using System.Windows.Forms;

namespace Siemens.Automation.TcGateway.Ui
{
    public partial class TcGatewaySearch
	{
        #region components

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Windows Form Designer generated code

        private ITcGatewayIconHelper m_IconHelper;

        #region Attributes

        private Siemens.Automation.UI.Controls.TabControl m_SearchTabControl;

	    private Siemens.Automation.UI.Controls.Grid.Grid m_SearchGrid;

        private Siemens.Automation.UI.Controls.Grid.Grid m_PropertiesGrid;

	    private Siemens.Automation.UI.Controls.Grid.Grid m_AdditionalPropertiesGrid;

		private Siemens.Automation.UI.Controls.Grid.Grid m_LinkInfoGrid;

	    private Siemens.Automation.UI.Controls.TabPage m_SearchTab;

        private Siemens.Automation.UI.Controls.TextBox m_ItemIdTextBox;

        private Siemens.Automation.UI.Controls.TextBox m_RevisionTextBox;

        private Siemens.Automation.UI.Controls.TextBox m_ItemNameTextBox;

        private Siemens.Automation.UI.Controls.TextBox m_TiaNameTextBox;

        private Siemens.Automation.UI.Controls.Button m_SearchButton;

        private Siemens.Automation.UI.Controls.Button m_ResetButton;

        private Siemens.Automation.UI.Controls.Label m_ItemIdLabel;

        private Siemens.Automation.UI.Controls.Label m_RevisionLabel;

        private Siemens.Automation.UI.Controls.Label m_ItemNameLabel;

        private Siemens.Automation.UI.Controls.Label m_TiaNameLabel;

        private Siemens.Automation.UI.Controls.TabPage m_BrowseTab;

        private Siemens.Automation.UI.Controls.CheckBox m_CheckOutCheckBox;

	    private Siemens.Automation.UI.Controls.Button m_OpenButton;

        private Siemens.Automation.FrameApplication.BrowsableGridSupport.AbstractSupportCreatorProvider m_GridSupportFactory;

        private Siemens.Automation.CommonServices.IGenericBrowser m_GenericBrowser;

        private Siemens.Automation.UI.Controls.Panel m_SearchGridPanel;

        private Siemens.Automation.Basics.IWorkingContext m_WorkingContext;

        private Siemens.Automation.TcGateway.Basic.TcGatewayCommonUtils m_TcGatewayCommonUtils;

        private Siemens.Automation.TcGateway.Basic.ITcGatewaySearchParams m_SearchParams;

        private Siemens.Automation.CommonServices.ICommandProcessor m_CommandProcessor;

        private Siemens.Automation.CommonServices.IFeedbackService m_FeedbackService;

	    private readonly CustomPropertyUserControlGrid m_CustomPropertyGridDataUserControl;

		#endregion

	    #region Details Pane

        private Siemens.Automation.UI.Controls.TabControl m_DetailsTabControl;

        private Siemens.Automation.UI.Controls.TabPage m_PropertyTabPage;

        private Siemens.Automation.UI.Controls.TabPage m_AdditionalPropertyTabPage;

        private Siemens.Automation.UI.Controls.Label m_NoPropertiesHeader;

        private Siemens.Automation.UI.Controls.Label m_NoLinkInfoHeader;

        private Siemens.Automation.UI.Controls.Label m_NoPropertiesText;

        private Siemens.Automation.UI.Controls.Label m_NoAdditionalPropertiesHeader;

        private Siemens.Automation.UI.Controls.Label m_NoAdditionalPropertiesText;

        private Siemens.Automation.UI.Controls.Label m_NoLinkInfoText;

        private Siemens.Automation.UI.Controls.TabPage m_LinkInfoTabPage;

        private Siemens.Automation.UI.Controls.Panel m_PanelDetailsInfoTab;

        private Siemens.Automation.UI.Controls.SpeedySplitter m_SpeedySplitter;

	    #endregion

        private IGlobalLibraryManagerAccessWrapper GlobalLibraryManagerAccessWrapper => m_GlobalLibraryManagerAccessWrapper ?? (m_GlobalLibraryManagerAccessWrapper = new GlobalLibraryManagerAccessWrapper());

        private IBrowsableGridCreatorWrapper BrowsableGridCreatorWrapper => m_BrowsableGridCreatorWrapper ?? (m_BrowsableGridCreatorWrapper = new BrowsableGridCreatorWrapper());

	    private IBrowsableGridCreatorWrapper m_BrowsableGridCreatorWrapper;

	    private IServiceProviderHelperWrapper ServiceProviderHelperWrapper => m_ServiceProviderHelperWrapper ?? (m_ServiceProviderHelperWrapper = new ServiceProviderHelperWrapper());

	    private IServiceProviderHelperWrapper m_ServiceProviderHelperWrapper;

	    private IGlobalLibraryManagerAccessWrapper m_GlobalLibraryManagerAccessWrapper;

        internal ILocalSelectionProvider LocalSelectionProvider { get; set; }

        private StarterFileInfoParam starterFileInfoParam = new StarterFileInfoParam();

        private void InitializeComponent()
        {
            this.m_SearchTabControl = new Siemens.Automation.UI.Controls.TabControl();
            this.m_DetailsTabControl = new Siemens.Automation.UI.Controls.TabControl();
            this.m_SearchTab = new Siemens.Automation.UI.Controls.TabPage();
            this.m_PropertyTabPage = new Siemens.Automation.UI.Controls.TabPage();
            this.m_AdditionalPropertyTabPage = new Siemens.Automation.UI.Controls.TabPage();
            this.m_NoPropertiesHeader = new Siemens.Automation.UI.Controls.Label();
            this.m_NoAdditionalPropertiesHeader = new Siemens.Automation.UI.Controls.Label();
            this.m_NoLinkInfoHeader = new Siemens.Automation.UI.Controls.Label();
            this.m_NoPropertiesText = new Siemens.Automation.UI.Controls.Label();
            this.m_NoAdditionalPropertiesText = new Siemens.Automation.UI.Controls.Label();
            this.m_NoLinkInfoText = new Siemens.Automation.UI.Controls.Label();
            this.m_NoLinkInfoText.Visible = false;
            this.m_NoLinkInfoHeader.Visible = false;
            this.m_LinkInfoTabPage = new Siemens.Automation.UI.Controls.TabPage();
            this.m_SearchGridPanel = new Siemens.Automation.UI.Controls.Panel();
            this.m_ItemIdTextBox = new Siemens.Automation.UI.Controls.TextBox();
            this.m_RevisionTextBox = new Siemens.Automation.UI.Controls.TextBox();
            this.m_ItemNameTextBox = new Siemens.Automation.UI.Controls.TextBox();
            this.m_TiaNameTextBox = new Siemens.Automation.UI.Controls.TextBox();
            this.m_SearchButton = new Siemens.Automation.UI.Controls.Button();
            this.m_ResetButton = new Siemens.Automation.UI.Controls.Button();
            this.m_ItemIdLabel = new Siemens.Automation.UI.Controls.Label();
            this.m_RevisionLabel = new Siemens.Automation.UI.Controls.Label();
            this.m_ItemNameLabel = new Siemens.Automation.UI.Controls.Label();
            this.m_TiaNameLabel = new Siemens.Automation.UI.Controls.Label();
            this.m_BrowseTab = new Siemens.Automation.UI.Controls.TabPage();
            this.m_CheckOutCheckBox = new Siemens.Automation.UI.Controls.CheckBox();
            this.m_OpenButton = new Siemens.Automation.UI.Controls.Button();
            this.m_PanelDetailsInfoTab = new Siemens.Automation.UI.Controls.Panel();
            this.m_SpeedySplitter = new Siemens.Automation.UI.Controls.SpeedySplitter();
            this.m_SpeedySplitter.AccessibleName = "SearchGridSpeedySplitter";
            this.m_SearchTabControl.SuspendLayout();
            this.m_SearchTab.SuspendLayout();
            this.m_DetailsTabControl.SuspendLayout();		    
            this.m_PropertyTabPage.SuspendLayout();
            this.m_AdditionalPropertyTabPage.SuspendLayout();
            this.m_LinkInfoTabPage.SuspendLayout();
            this.SuspendLayout();

            this.m_PropertyTabPage.Controls.Add(this.m_NoPropertiesHeader);
		    this.m_AdditionalPropertyTabPage.Controls.Add(this.m_NoAdditionalPropertiesHeader);
			this.m_LinkInfoTabPage.Controls.Add(this.m_NoLinkInfoHeader);
            this.m_PropertyTabPage.Controls.Add(this.m_NoPropertiesText);
		    this.m_AdditionalPropertyTabPage.Controls.Add(this.m_NoAdditionalPropertiesText);
            this.m_LinkInfoTabPage.Controls.Add(this.m_NoLinkInfoText);

	        this.m_SearchTabControl.Controls.Add(this.m_SearchTab);
            this.m_SearchTabControl.Location = new System.Drawing.Point(3, 0);
            this.m_SearchTabControl.Name = "m_SearchTabControl";
            this.m_SearchTabControl.SelectedIndex = 1;
            this.m_SearchTabControl.MinimumSize = new System.Drawing.Size(662, 503);
            this.m_SearchTabControl.TabIndex = 0;
            this.m_SearchTabControl.TabPositionAlignment = Siemens.Automation.UI.Controls.TabPosition.Bottom;
            this.m_SearchTabControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                                                               | AnchorStyles.Left)
                                                              | AnchorStyles.Right));
	        this.m_DetailsTabControl.Name = "m_DetailsTabControl";
            this.m_DetailsTabControl.SelectedIndex = 0;
            this.m_DetailsTabControl.TabIndex = 0;
            this.m_DetailsTabControl.TabPositionAlignment = Siemens.Automation.UI.Controls.TabPosition.Top;
	        this.m_PanelDetailsInfoTab.Location = new System.Drawing.Point(625, 108);
            this.m_DetailsTabControl.Location = new System.Drawing.Point(0, 3);
            this.m_DetailsTabControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.m_PanelDetailsInfoTab.Controls.Add(this.m_DetailsTabControl);
            this.m_SpeedySplitter.MaximumPosition = 158;
            this.m_SpeedySplitter.MinimumPosition = 0;
            this.m_SpeedySplitter.NormalPosition = 0;

            //Create Tab Icons
            this.m_IconHelper = new TcGatewayIconHelper();

            m_SearchTab.Icon = Siemens.Automation.UI.Controls.TabIcon.None;
            m_SearchTab.IconImage = m_IconHelper.GetImageBitmap("ICO_PE_AccessibleNodes_Search","Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics");
            m_BrowseTab.Icon = Siemens.Automation.UI.Controls.TabIcon.None;
            m_BrowseTab.IconImage = m_IconHelper.GetImageBitmap("ICO_PE_HwNw", "Siemens.Automation.Basics.Icons", "Siemens.Automation.Basics");  

            this.m_SearchTab.Controls.Add(this.m_SearchGridPanel);
            this.m_SearchTab.TabWidth = 200;
	        this.m_SearchTab.Visible = false;
            this.m_SearchTab.Controls.Add(this.m_ItemIdTextBox);
            this.m_SearchTab.Controls.Add(this.m_RevisionTextBox);
            this.m_SearchTab.Controls.Add(this.m_ItemNameTextBox);
            this.m_SearchTab.Controls.Add(this.m_TiaNameTextBox);
            this.m_SearchTab.Controls.Add(this.m_SearchButton);
            this.m_SearchTab.Controls.Add(this.m_ResetButton);
            this.m_SearchTab.Controls.Add(this.m_ItemIdLabel);
            this.m_SearchTab.Controls.Add(this.m_RevisionLabel);
            this.m_SearchTab.Controls.Add(this.m_ItemNameLabel);
            this.m_SearchTab.Controls.Add(this.m_TiaNameLabel);
            this.m_SearchTab.Location = new System.Drawing.Point(4, 22);
            this.m_SearchTab.Name = "m_SearchTab";
            this.m_SearchTab.Padding = new System.Windows.Forms.Padding(3);
            this.m_SearchTab.Size = new System.Drawing.Size(665, 492);
            this.m_SearchTab.TabIndex = 0;
            this.m_SearchTab.Text = TcGatewayUiResources.SearchDialogSearchTabText;
	        this.m_SearchGridPanel.Location = new System.Drawing.Point(19, 117);
	        this.m_SearchGridPanel.Name = "m_SearchGridPanel";
	        this.m_SearchGridPanel.Size = new System.Drawing.Size(631, 350);
	        this.m_SearchGridPanel.TabIndex = 10;
		    this.m_SearchGridPanel.Dock = DockStyle.None;
	        this.m_SearchGridPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
	                                                          | AnchorStyles.Left) | AnchorStyles.Right));

		    this.m_PropertyTabPage.TabWidth = 200;
            this.m_PropertyTabPage.Visible = false;
		    this.m_PropertyTabPage.Name = "m_PropertyTabPage";
		    this.m_PropertyTabPage.Padding = new System.Windows.Forms.Padding(3);
		    this.m_PropertyTabPage.TabIndex = 0;
		    this.m_PropertyTabPage.Text = TcGatewayUiResources.SearchDialogPropertiesTabText;
		    this.m_PropertyTabPage.Height = 10;            

            this.m_AdditionalPropertyTabPage.TabWidth = 200;
            this.m_AdditionalPropertyTabPage.Visible = false;
            this.m_AdditionalPropertyTabPage.Name = "m_AdditionalPropertyTabPage";
            this.m_AdditionalPropertyTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.m_AdditionalPropertyTabPage.TabIndex = 1;
            this.m_AdditionalPropertyTabPage.Text = TcGatewayUiResources.TcItemTab_AdditionalProperties;
            this.m_AdditionalPropertyTabPage.Height = 10;
                        
			this.m_NoPropertiesHeader.Location = this.m_NoLinkInfoHeader.Location = new System.Drawing.Point(15, 13);
			this.m_NoPropertiesHeader.Font = this.m_NoLinkInfoHeader.Font = this.Theme.Font.PVHeadline;
			this.m_NoLinkInfoHeader.Name = "NoLinkInfoHeader";
            this.m_NoPropertiesHeader.Name = "NoPropertiesHeader";
			this.m_NoLinkInfoHeader.Text = TcGatewayUiResources.NoLinkAvailableHeader;
			this.m_NoPropertiesHeader.Text = TcGatewayUiResources.NoPropertiesAvailableHeader;
			this.m_NoPropertiesHeader.Width = this.m_NoLinkInfoHeader.Width = 700;
			this.m_NoLinkInfoHeader.TabIndex = 1;
            this.m_NoPropertiesHeader.TabIndex = 0;

            this.m_NoAdditionalPropertiesHeader.Location = this.m_NoLinkInfoHeader.Location = new System.Drawing.Point(15, 13);
            this.m_NoAdditionalPropertiesHeader.Font = this.m_NoLinkInfoHeader.Font = this.Theme.Font.PVHeadline;
            this.m_NoAdditionalPropertiesHeader.Name = "NoAdditionalPropertiesHeader";
            this.m_NoAdditionalPropertiesHeader.Text = TcGatewayUiResources.NoAdditionalPropertiesAvailableHeader;
            this.m_NoAdditionalPropertiesHeader.Width = 700;
            this.m_NoAdditionalPropertiesHeader.TabIndex = 0;

			this.m_NoPropertiesText.LabelLines = this.m_NoLinkInfoText.LabelLines = LabelLine.Three;
            this.m_NoPropertiesText.Font = this.m_NoLinkInfoText.Font = this.Theme.Font.Default;
		    this.m_NoPropertiesText.Name = "NoPropertiesText";
		    this.m_NoLinkInfoText.Name = "NoLinkInfoText";
		    this.m_NoPropertiesText.Text = TcGatewayUiResources.NoPropertiesNoObjectSelected;
		    this.m_NoLinkInfoText.Text = TcGatewayUiResources.NoLinkNoObjectSelected;			
            this.m_NoPropertiesText.Location = this.m_NoLinkInfoText.Location = new System.Drawing.Point(15, 36);
			this.m_NoPropertiesText.Size = this.m_NoLinkInfoText.Size = new System.Drawing.Size(700, 200);
            this.m_NoPropertiesText.Width = this.m_NoLinkInfoText.Width = 600;
            this.m_NoPropertiesText.TabIndex = 1;

            this.m_NoAdditionalPropertiesText.LabelLines = LabelLine.Three;
            this.m_NoAdditionalPropertiesText.Font = this.Theme.Font.Default;
            this.m_NoAdditionalPropertiesText.Name = "NoAdditionalPropertiesText";
            this.m_NoAdditionalPropertiesText.Text = TcGatewayUiResources.NoAdditionalPropertiesNoObjectSelected;
            this.m_NoAdditionalPropertiesText.Location = new System.Drawing.Point(15, 36);
            this.m_NoAdditionalPropertiesText.Size = new System.Drawing.Size(700, 200);
            this.m_NoAdditionalPropertiesText.Width = 600;
            this.m_NoAdditionalPropertiesText.TabIndex = 1;

		    this.m_LinkInfoTabPage.Name = "m_LinkInfoTabPage";
		    this.m_LinkInfoTabPage.Padding = new System.Windows.Forms.Padding(3);
		    this.m_LinkInfoTabPage.TabIndex = 2;
		    this.m_LinkInfoTabPage.Text = TcGatewayUiResources.SearchDialogLinkinfoTabText;
            
            this.m_TiaNameTextBox.Location = new System.Drawing.Point(169, 12);
            this.m_TiaNameTextBox.Name = "m_TiaNameTextBox";
            this.m_TiaNameTextBox.Width = 151;
            this.m_TiaNameTextBox.TabIndex = 6;
            this.m_TiaNameTextBox.MaxLength = 94;
	        this.m_ItemIdTextBox.Location = new System.Drawing.Point(169, 38);
            this.m_ItemIdTextBox.Name = "m_ItemIdTextBox";		    
            this.m_ItemIdTextBox.Width = 151;
            this.m_ItemIdTextBox.TabIndex = 7;
            this.m_ItemIdTextBox.MaxLength = 128;
	        this.m_ItemNameTextBox.Location = new System.Drawing.Point(169, 64);
	        this.m_ItemNameTextBox.Name = "m_ItemNameTextBox";
	        this.m_ItemNameTextBox.Width = 151;
	        this.m_ItemNameTextBox.TabIndex = 8;
            this.m_ItemNameTextBox.MaxLength = 94;
            this.m_RevisionTextBox.Location = new System.Drawing.Point(169, 89);
            this.m_RevisionTextBox.Name = "m_RevisionTextBox";
            this.m_RevisionTextBox.Width = 151;
            this.m_RevisionTextBox.TabIndex = 9;

            this.m_RevisionTextBox.MaxLength = 32;            
            this.m_SearchButton.Location = new System.Drawing.Point(505, 85);
            this.m_SearchButton.Name = "m_SearchButton";
            this.m_SearchButton.Width = 145;
            this.m_SearchButton.TabIndex = 5;
            this.m_SearchButton.Text = TcGatewayUiResources.SearchDialogSearchButtonText;
            this.m_SearchButton.UseVisualStyleBackColor = true;
            this.m_SearchButton.Click += new System.EventHandler(this.OnSearchButtonClick);
            this.m_SearchButton.NotifyDefault(true);
            this.m_SearchButton.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.m_ResetButton.Location = new System.Drawing.Point(505, 52);
            this.m_ResetButton.Name = "m_ResetButton";
            this.m_ResetButton.Width = 145;
            this.m_ResetButton.TabIndex = 4;
            this.m_ResetButton.Text = TcGatewayUiResources.SearchDialogResetButtonText;
            this.m_ResetButton.UseVisualStyleBackColor = true;
            this.m_ResetButton.Click += new System.EventHandler(this.OnResetButtonClick);
            this.m_ResetButton.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.m_TiaNameLabel.AutoSize = false;
            this.m_TiaNameLabel.Location = new System.Drawing.Point(8, 17);
            this.m_TiaNameLabel.Name = "m_TiaNameLabel";
            this.m_TiaNameLabel.Size = new System.Drawing.Size(150, 13);
            this.m_TiaNameLabel.TabIndex = 0;
            this.m_TiaNameLabel.Text = (this.m_ObjectType == VersionedObjectType.Project
                                            ? TcGatewayUiResources.SearchDialogProjectNameLabel
                                            : TcGatewayUiResources.SearchDialogLibraryNameLabel);
            this.m_TiaNameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.m_ItemIdLabel.AutoSize = false;
            this.m_ItemIdLabel.Location = new System.Drawing.Point(8, 40);
            this.m_ItemIdLabel.Name = "m_ItemIdLabel";
            this.m_ItemIdLabel.Size = new System.Drawing.Size(150, 13);
            this.m_ItemIdLabel.TabIndex = 3;
            this.m_ItemIdLabel.Text = TcGatewayUiResources.SeachDialogItemIdLabel;
            this.m_ItemIdLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.m_ItemNameLabel.AutoSize = false;
            this.m_ItemNameLabel.Location = new System.Drawing.Point(8, 66);
            this.m_ItemNameLabel.Name = "m_ItemNameLabel";
            this.m_ItemNameLabel.Size = new System.Drawing.Size(150, 13);
            this.m_ItemNameLabel.TabIndex = 1;
            this.m_ItemNameLabel.Text = TcGatewayUiResources.SearchDialogItemNameLabel;
            this.m_ItemNameLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.m_RevisionLabel.AutoSize = false;
            this.m_RevisionLabel.Location = new System.Drawing.Point(8, 91);
            this.m_RevisionLabel.Name = "m_RevisionLabel";
            this.m_RevisionLabel.Size = new System.Drawing.Size(150, 13);
            this.m_RevisionLabel.TabIndex = 2;
            this.m_RevisionLabel.Text = TcGatewayUiResources.SearchDialogRevisionLabel;
            this.m_RevisionLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            this.m_BrowseTab.Location = new System.Drawing.Point(4, 22);
            this.m_BrowseTab.Name = "m_BrowseTab";
            this.m_BrowseTab.Padding = new System.Windows.Forms.Padding(3);
            this.m_BrowseTab.Size = new System.Drawing.Size(644, 492);
            this.m_BrowseTab.TabIndex = 1;
            this.m_BrowseTab.Text = TcGatewayUiResources.SearchDialogBrowseTabLabel;

            this.m_CheckOutCheckBox.AutoSize = true;
            this.m_CheckOutCheckBox.Location = new System.Drawing.Point(491, 553);
            this.m_CheckOutCheckBox.Name = "m_CheckOutCheckBox";
            this.m_CheckOutCheckBox.Size = new System.Drawing.Size(77, 17);
            this.m_CheckOutCheckBox.TabIndex = 2;
            this.m_CheckOutCheckBox.Text = TcGatewayUiResources.SearchDialogCheckOutLabel;
            this.m_CheckOutCheckBox.UseVisualStyleBackColor = true;
            this.m_CheckOutCheckBox.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.m_OpenButton.Location = new System.Drawing.Point(576, 550);
            this.m_OpenButton.Name = "m_OpenButton";
            this.m_OpenButton.Width = 95;
            this.m_OpenButton.TabIndex = 3;
            this.m_OpenButton.Text = TcGatewayUiResources.SearchDialogOpenButtonLabel;
            this.m_OpenButton.UseVisualStyleBackColor = true;
            this.m_OpenButton.Click += new System.EventHandler(this.OpenButtonClick);
            this.m_OpenButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_SearchTabControl);
            this.Controls.Add(this.m_OpenButton);
            this.Controls.Add(this.m_CheckOutCheckBox);
            this.Name = "TcGatewaySearch";
            this.Size = new System.Drawing.Size(672, 572);
            this.m_SearchTabControl.ResumeLayout(false);
            this.m_SearchTab.ResumeLayout(false);
            this.m_SearchTab.PerformLayout();
            this.m_DetailsTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

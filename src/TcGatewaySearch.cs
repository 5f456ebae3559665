/*
 * Provides a panel for finding versioned projects and global libraries through the gateway and
 * opening them from a local cache. The constructor builds a search grid plus properties and
 * additional-properties grids, and a link-info grid that gets a tab only for projects. Typing in
 * the query boxes enables Search and Reset; Search runs a business-layer command and rebuilds the
 * search grid, and selecting a row fills the detail tabs through further commands. Open checks the
 * cache folder, may check the object out, then reuses or refreshes the copy under
 * <cache>\TC\<ItemId>\<RevisionId>\<Name> and opens its starter file. The shared m_CheckOutHappend
 * flag lets a failing step cancel the checkout made by the same click, and m_GridSupportFactory
 * carries each new grid provider to the next UpdateGrid call.
 */
using System;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.TcGateway.Basic;
using System.Collections;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using System.IO;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;
using Siemens.Automation.Win32;
using System.Collections.Generic;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.Multiuser.UI.EditorUtilities;
using System.Linq;
using ErrorProvider = Siemens.Automation.UI.Controls.ErrorProvider;

namespace Siemens.Automation.TcGateway.Ui
    {
    /// <summary>
    /// Class to hold search results of the teamcenter query
    /// </summary>
    public partial class TcGatewaySearch : Siemens.Automation.UI.Controls.UserControl
        {
        #region fields
        /// <summary>
        /// Generic-browser view ids passed to InitBrowser: the link-info grid uses LinkGridView,
        /// item properties use PropertiesGridView, and revision properties, which have a revision
        /// and a dataset value column, use RevisionPropertiesGridView. Empty placeholder grids are
        /// initialised with the same ids, so their columns match the populated views.
        /// </summary>
        const string LinkGridView = "Siemens.Automation.TcGateway.Ui.TcGatewaySearchLinkDetailsView";
        const string PropertiesGridView = "Siemens.Automation.TcGateway.Ui.TcGatewaySearchPropertiesView";
        const string RevisionPropertiesGridView = "Siemens.Automation.TcGateway.Ui.TcGatewaySearchRevisionPropertiesView";
        // Object containing referenced objects (project/library)
        private object commandObject;
        /// <summary>
        /// Opens starter files and closes the current project; created once in
        /// InitializeHelperClasses and used by Open, OpenObjectFromObjectPath and
        /// CloseOpnenedProject.
        /// </summary>
        private IOpenCloseManager m_OpenCloseManager;
        /// <summary>
        /// Project or Library, fixed at construction. It selects the name label text, the checkout
        /// default, whether the link-info tab exists, the splitter text, the open captions and the
        /// type filter sent with each search.
        /// </summary>
        private VersionedObjectType m_ObjectType;
        private ErrorProvider m_ErrorProvider;
        /// <summary>
        /// Error rollout shown on the three mandatory query boxes while all of them are blank. It
        /// is swapped for m_NormalRollOutInfo, which has empty text and normal state, once any of
        /// them holds non-blank text.
        /// </summary>
        private RolloutInfo m_ErrorRolloutInfo;
        private RolloutInfo m_NormalRollOutInfo;
        private ISettingsService m_SettingsService;
        /// <summary>
        /// Shows the error, information and confirmation dialogs; its return value carries the
        /// user's choice in the modified-copy prompt.
        /// </summary>
        private ITcGatewayFeebackMessagesHelper m_TcGatewayFeebackMessagesHelper;
        /// <summary>
        /// Set only when the user cancels the modified-local-copy prompt in Open. OpenLinkLibraries
        /// clears it before its loop and stops at the first library where it becomes true.
        /// </summary>
        private bool m_IsCancelledPressed;
        /// <summary>
        /// True once CheckoutProjectOrLibrary reports that it made a checkout. OpenButtonClick
        /// clears it before each open, so RollbackIfCheckoutHappened cancels only a checkout made
        /// during the current click.
        /// </summary>
        private bool m_CheckOutHappend;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="TcGatewaySearch" /> class.
        /// </summary>
        /// <param name="workingContext">
        ///   The <paramref name="workingContext" />.
        /// </param>
        /// <param name="objectType">
        ///   The <paramref name="objectType" />.
        /// </param>
        public TcGatewaySearch(IWorkingContext workingContext, VersionedObjectType objectType)
        {
            // The object type and working context are stored before InitializeComponent because
            // the designer code reads m_ObjectType to pick the name label text. The readonly
            // custom property control has to be assigned in the constructor.
            this.m_ObjectType = objectType;
            this.m_WorkingContext = workingContext;
            m_CustomPropertyGridDataUserControl = new CustomPropertyUserControlGrid();
            // Creates every designer control; every later step in this constructor works on those
            // fields.
            this.InitializeComponent();
            this.SetLocalSelectionProviderSelection();
            // The checkout default sets Checked by type and Enabled to true, but
            // DisableSearchDialogButtons then disables the box. Only the Checked value remains
            // until a dataset row is selected.
            this.SetCheckOutCheckBoxDefaultProperty();
            this.DisableSearchDialogButtons();
            // The rollouts must exist before SetErrorRollOutTip uses m_ErrorRolloutInfo. The
            // control starts with the error rollout because all three mandatory boxes start empty.
            this.CreateRollOutInfo();
            this.CreateAndRegisterErrorProvider();
            this.SetErrorRollOutTip();
            this.SubscribeToTextBoxTextChangedEvent();
            this.InitializeHelperClasses();
            // The search generic browser must be loaded before CreateSearchGrid, whose empty
            // factory wraps m_GenericBrowser. Each Create*Grid call overwrites
            // m_GridSupportFactory, so after these lines it holds the link-info provider.
            this.InitializeGenericBrowser(workingContext);
            this.CreateSearchGrid();
            this.CreatePropertiesGrid();
            this.CreateAdditionalPropertiesWithEmptyGrid();
            this.CreateLinkInfoGrid();
            this.CreatePropertiesTab();
            this.AddAdditionalPropertiesTab();
            // The link-info tab is added only for projects. For libraries m_LinkInfoGrid is still
            // created and resized but never placed on a tab.
            if (objectType == VersionedObjectType.Project)
                {
                    this.CreateLinkInfoTab();
                }

            // Inside the search panel the grid fills the space left by the splitter and the
            // details panel, both of which are docked to the bottom.
            this.m_SearchGridPanel.Controls.AddRange(new Control[] { this.m_SearchGrid, this.m_SpeedySplitter, this.m_PanelDetailsInfoTab });
            this.m_SearchGrid.Dock = DockStyle.Fill;
            this.m_SearchGrid.Dock = DockStyle.Fill;
            this.m_SpeedySplitter.Dock = DockStyle.Bottom;
            this.SetSplitterMessage();
            this.m_PanelDetailsInfoTab.Dock = DockStyle.Bottom;
            this.m_PropertiesGrid.Dock = this.m_LinkInfoGrid.Dock = DockStyle.Fill;
            // Starts the three detail tabs in their no-selection state, with the grids hidden and
            // the explanatory labels shown.
            this.PopulateDetailsTabWhenNoObjectSelected();
            this.m_PropertiesGrid.BringToFront();            
            // Keeps the detail grids sized to the tab control whenever the tab control changes
            // size.
            this.m_DetailsTabControl.SizeChanged += this.OnDetailsTabControlResize;
        }

        /// <summary>
        /// Intercepts Enter anywhere in this control and routes it to the Search button. Returning
        /// true marks the key as handled, so Enter never reaches the focused child; all other keys
        /// go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Enter)
                {
                    m_SearchButton.PerformClick();
                    return true;
                }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Make the properties grid visible.
        /// </summary>
        private void DisplayPropertiesGrid()
        {
            // Shows the grid and hides both placeholder labels; DisplayNoPropertiesText does the
            // reverse. The two link-info and additional-properties helpers below follow the same
            // pattern.
            this.m_PropertiesGrid.Visible = true;
            this.m_NoPropertiesText.Visible = this.m_NoPropertiesHeader.Visible = false;
        }

        private void DisplayLinkInfoGrid()
        {
            this.m_LinkInfoGrid.Visible = true;
            this.m_NoLinkInfoHeader.Visible = this.m_NoLinkInfoText.Visible = false;
        }

        private void DisplayAdditionalPropertiesGrid()
        {
            this.m_AdditionalPropertiesGrid.Visible = true;
            this.m_NoAdditionalPropertiesText.Visible = this.m_NoAdditionalPropertiesHeader.Visible = false;
        }
        
        private void SetLocalSelectionProviderSelection()
        {
            // Registers the four query text boxes as the active controls of a new local selection
            // provider with no selected object; the provider is exposed through the
            // LocalSelectionProvider property.
            ArrayList activeControls = new ArrayList(4) { this.m_ItemIdTextBox, this.m_RevisionTextBox, this.m_ItemNameTextBox, this.m_TiaNameTextBox };
            LocalSelectionProvider = new LocalSelectionProvider();
            LocalSelectionProvider.SetSelection(null, null, activeControls);
        }

        private void OnDetailsTabControlResize(object sender, EventArgs e)
        {
            // All three detail grids are resized, the link-info grid included even when its tab
            // does not exist.
            this.ResizeGrid(this.m_PropertiesGrid);
            this.ResizeGrid(this.m_LinkInfoGrid);
            this.ResizeGrid(this.m_AdditionalPropertiesGrid);
        }

        private void ResizeGrid(Grid deatilsGrid)
        {
            // Skips a grid reference that is still null.
            if (deatilsGrid != null)
            {
                // A grid gets the tab control's height minus the tab header height, and its full
                // width. For example, a 200 pixel tall control with 22 pixel headers yields 178
                // pixel tall grids.
                deatilsGrid.Height = this.m_DetailsTabControl.Height - this.m_DetailsTabControl.ItemSize.Height;
                deatilsGrid.Width = this.m_DetailsTabControl.Width;
            }
        }

        private void CreateLinkInfoTab()
        {
            this.m_DetailsTabControl.Controls.Add(this.m_LinkInfoTabPage);
            this.m_LinkInfoTabPage.Controls.Add(this.m_LinkInfoGrid);
        }

        private void CreatePropertiesTab()
        {
            this.m_DetailsTabControl.Controls.Add(this.m_PropertyTabPage);
            this.m_PropertyTabPage.Controls.Add(this.m_PropertiesGrid);
        }

        private void AddAdditionalPropertiesTab()
        {
            this.m_DetailsTabControl.Controls.Add(this.m_AdditionalPropertyTabPage);
            this.m_AdditionalPropertyTabPage.Controls.Add(this.m_AdditionalPropertiesGrid);
        }

        private void CreateSearchGrid()
        {
            // create empty search grid, required to check if search returns any results
            this.m_GridSupportFactory = this.GetEmptyGridSupportFactory(this.m_WorkingContext);
            // Uses the filterable presentation; selection events on this grid drive the detail
            // tabs through OnSearchGridSelection.
            this.m_SearchGrid = this.BrowsableGridCreatorWrapper.CreateGrid(this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
            // subscribe to select events
            this.m_SearchGrid.Body.SelectionManager.Select += this.OnSearchGridSelection;
            // select mode is in single select
            this.m_SearchGrid.Body.SelectionManager.SelectionMode = Siemens.Automation.UI.Controls.Grid.SelectionMode.Object;
        }

        private void CreatePropertiesGrid()
        {
            // The properties grid starts from a flat provider over a single empty placeholder for
            // the item properties view, so its columns are present before any selection.
            this.m_GridSupportFactory = this.GetPropertiesEmptyGridSupportFactory();
            this.m_PropertiesGrid = this.BrowsableGridCreatorWrapper.CreateGrid(this.m_WorkingContext, this.m_GridSupportFactory, Supports.DefaultGridPresentation);
        }

        private void CreateAdditionalPropertiesWithEmptyGrid()
        {
            // Starts with no additional properties. The same user control later builds replacement
            // grids when values arrive or a request fails.
            this.m_AdditionalPropertiesGrid = m_CustomPropertyGridDataUserControl.CreateGridUserControl(null, this.m_WorkingContext, false, null);
        }

        private void CreateLinkInfoGrid()
        {
            this.m_GridSupportFactory = this.GetEmptyLinkInfoGridSupportFactory();
            this.m_LinkInfoGrid = this.BrowsableGridCreatorWrapper.CreateGrid(this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
            this.m_LinkInfoGrid.Dock = DockStyle.Fill;
        }

        private AbstractSupportCreatorProvider GetPropertiesEmptyGridSupportFactory()
        {
            // Loads a generic browser, initialises it with the properties view and wraps an empty
            // placeholder browsable in a flat provider; the result is stored in
            // m_GridSupportFactory and also returned. GetEmptyLinkInfoGridSupportFactory does the
            // same with the link view.
            ITcGatewayBrowsable emptyBrowsable = this.CreateEmptyGatewayBrowsable();
            IGenericBrowser genericBrowser = (IGenericBrowser)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser"));
            genericBrowser.InitBrowser(PropertiesGridView);
            this.m_GridSupportFactory = new PropertiesGridSupportProvider(genericBrowser, emptyBrowsable, ViewDataStructure.Flat);
            return this.m_GridSupportFactory;
        }

        private AbstractSupportCreatorProvider GetEmptyLinkInfoGridSupportFactory()
        {
            ITcGatewayBrowsable emptyBrowsable = this.CreateEmptyGatewayBrowsable();
            IGenericBrowser genericBrowser = (IGenericBrowser)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser"));
            genericBrowser.InitBrowser(LinkGridView);
            this.m_GridSupportFactory = new PropertiesGridSupportProvider(genericBrowser, emptyBrowsable, ViewDataStructure.Flat);
            return this.m_GridSupportFactory;
        }

        private ITcGatewayBrowsable CreateEmptyGatewayBrowsable()
        {
            // The placeholder object has an empty Name and no children. OnSearchGridSelection
            // treats an empty Name as a row that cannot be opened.
            ITcGatewayObject emptyTcGatewayObject = new TcGatewayObject();
            emptyTcGatewayObject.Name = string.Empty;
            BrowsableCollection browsables = new BrowsableCollection();
            return new TcGatewayBrowsableObject(m_WorkingContext, emptyTcGatewayObject, browsables, string.Empty, string.Empty);
        }
        
        /// <summary>
        /// Set CheckOut Checkbox Defaults
        /// </summary>
        private void SetCheckOutCheckBoxDefaultProperty()
        {
            // Projects default to checkout, libraries to opening without checkout. Both branches
            // enable the box, but DisableSearchDialogButtons, which the constructor calls next,
            // disables it again.
            if(this.m_ObjectType == VersionedObjectType.Project)
            {
                this.m_CheckOutCheckBox.Checked = true;
                this.m_CheckOutCheckBox.Enabled = true;
            }
            else
            {
                this.m_CheckOutCheckBox.Checked = false;
                this.m_CheckOutCheckBox.Enabled = true;
            }
        }

        private void InitializeHelperClasses()
        {
            // The command processor and the settings service come from the DLC manager. The
            // feedback service is fetched from the service container with an as-cast, so it is
            // null if the returned service is not an IFeedbackService.
            this.m_CommandProcessor = (ICommandProcessor)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor"));
            this.m_FeedbackService = ((IPlatformServiceContainer)this.m_WorkingContext).GetService("Siemens.Automation.CommonServices.FeedbackService") as IFeedbackService;
            this.m_OpenCloseManager = new OpenCloseManager(this.m_WorkingContext);
            this.m_TcGatewayCommonUtils = new TcGatewayCommonUtils();
            this.m_SettingsService = (ISettingsService)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService"));
            m_TcGatewayFeebackMessagesHelper = new TcGatewayFeebackMessagesHelper();
        }

        private void CreateAndRegisterErrorProvider()
        {
            // Creates the provider and registers it for this control so the rollouts set on the
            // text boxes apply; Dispose releases it.
            this.m_ErrorProvider = new ErrorProvider();
            ErrorProvider.RegisterErrorProvider(this, this.m_ErrorProvider);
        }

        private void CreateRollOutInfo()
        {
            // The error rollout carries the NoDataError text. The normal rollout has empty text
            // and normal state, so switching to it removes the hint.
            this.m_ErrorRolloutInfo = new RolloutInfo(TcGatewayUiResources.NoDataError, Siemens.Automation.Basics.DataBinding.ErrorState.Error);
            this.m_NormalRollOutInfo = new RolloutInfo(string.Empty, Siemens.Automation.Basics.DataBinding.ErrorState.Normal);
        }

        private void DisableSearchDialogButtons()
        {
            // Open and checkout stay disabled until an openable dataset row is selected; Reset and
            // Search stay disabled until the query boxes or the grid have content.
            this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
            this.m_ResetButton.Enabled = false;
            this.m_SearchButton.Enabled = false;
        }

        private void SubscribeToTextBoxTextChangedEvent()
        {
            // Item id, item name and TIA name are the mandatory boxes that control Search and the
            // rollouts. Revision only affects Reset.
            this.m_ItemIdTextBox.TextChanged += this.OnMandatoryTextBoxTextChanged;
            this.m_ItemNameTextBox.TextChanged += this.OnMandatoryTextBoxTextChanged;
            this.m_TiaNameTextBox.TextChanged += this.OnMandatoryTextBoxTextChanged;
            this.m_RevisionTextBox.TextChanged += this.OnRevisionTextChange;
        }

        private void SetErrorRollOutTip()
        {
            ErrorProvider.SetErrorInfo(this.m_ItemIdTextBox, this.m_ErrorRolloutInfo);
            ErrorProvider.SetErrorInfo(this.m_ItemNameTextBox, this.m_ErrorRolloutInfo);
            ErrorProvider.SetErrorInfo(this.m_TiaNameTextBox, this.m_ErrorRolloutInfo);
        }

        private void SetNormalRollOutTip()
        {
            ErrorProvider.SetErrorInfo(this.m_ItemIdTextBox, this.m_NormalRollOutInfo);
            ErrorProvider.SetErrorInfo(this.m_ItemNameTextBox, this.m_NormalRollOutInfo);
            ErrorProvider.SetErrorInfo(this.m_TiaNameTextBox, this.m_NormalRollOutInfo);
        }

        private void OnRevisionTextChange(object sender, EventArgs e)
        {
            // Revision text alone can enable Reset but never Search.
            this.m_ResetButton.Enabled = this.AreAnyQueryTextBoxesOrSearchGridPopulated();
        }

        private bool AreAnyQueryTextBoxesOrSearchGridPopulated()
        {
            // True when any of the four query boxes holds non-whitespace text or the search grid
            // has at least one row. A box holding only spaces counts as empty because of Trim.
            // Example: revision A typed, every other box empty and the grid empty: returns true.
            return !string.IsNullOrEmpty(this.m_RevisionTextBox.Text.Trim()) ||
                            !string.IsNullOrEmpty(this.m_TiaNameTextBox.Text.Trim()) ||
                            !string.IsNullOrEmpty(this.m_ItemIdTextBox.Text.Trim()) ||
                            !string.IsNullOrEmpty(this.m_ItemNameTextBox.Text.Trim()) ||
                            this.m_SearchGrid.Body.GridData.GetRowCount() != 0;
        }

        private bool AreAllMandatoryQueryTextBoxesEmpty()
        {
            // True only when all three mandatory boxes are empty after trimming; the revision box
            // is ignored. Example: a single space in the item id box and nothing elsewhere returns
            // true, so Search stays disabled.
            return string.IsNullOrEmpty(this.m_TiaNameTextBox.Text.Trim()) &&
                             string.IsNullOrEmpty(this.m_ItemIdTextBox.Text.Trim()) &&
                             string.IsNullOrEmpty(this.m_ItemNameTextBox.Text.Trim());
        }

        private void OnMandatoryTextBoxTextChanged(object sender, EventArgs e)
        {
            // Example: typing P1 into the TIA name box enables Reset and Search and replaces the
            // error rollouts with normal ones. Clearing it again disables Search and brings back
            // the error rollouts, while Reset stays enabled if the grid still has rows.
            this.m_ResetButton.Enabled = this.AreAnyQueryTextBoxesOrSearchGridPopulated();
            this.m_SearchButton.Enabled = !this.AreAllMandatoryQueryTextBoxesEmpty();
            this.SetRollOutTips();
        }

        private void SetRollOutTips()
        {
            // One non-blank mandatory box clears the hint on all three boxes at once; when all
            // three are blank, all three show it.
            if (!this.AreAllMandatoryQueryTextBoxesEmpty())
            {
                this.SetNormalRollOutTip();
            }
            else
            {
                this.SetErrorRollOutTip();
            }
        }

        /// <summary>
        /// On search grid object selection populate properites grid with the object properties
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSearchGridSelection(object sender, SelectEventArgs e)
        {
            // Get current selection
            Siemens.Automation.UI.Controls.Grid.Selection selection = this.m_SearchGrid.Body.SelectionManager.Selection;

            // A null selection is handled like a row without a gateway object: Open and checkout
            // are disabled and every detail tab shows its no-selection text.
            if (selection != null)
            {
                // Get selected object
                ITcGatewayBrowsable selectedBrowsable = (selection.SelectionAreaList[0] as SelectionDescription).RowIdentifiers[0] as ITcGatewayBrowsable;

                // A row with an object first makes all three detail grids visible; the populate
                // calls below may hide them again with explanatory text.
                if (selectedBrowsable.TcGatewayObject != null)
                {
                    this.DisplayLinkInfoGrid();
                    this.DisplayPropertiesGrid();
                    this.DisplayAdditionalPropertiesGrid();
                    // An empty Name marks the empty placeholder row, which cannot be opened.
                    if (string.IsNullOrEmpty(selectedBrowsable.TcGatewayObject.Name))
                    {
                        this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
                    }
                    else
                    {
                        // Enable open button for the selected row
                        this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = selectedBrowsable.GetType() == typeof(TcGatewayBrowsableDataset);
                        this.m_LinkInfoGrid.Visible = true;
                    }
                    // PopulatePropertiesGrid returns false when the revision or item properties
                    // command fails. In that case custom properties and link info are not
                    // requested, because the failing path has already emptied those grids.
                    var revisionPropertyPopulated = this.PopulatePropertiesGrid(selectedBrowsable);
                    if (revisionPropertyPopulated)
                    {
                        this.PopulateCustomPropertyProperties(selectedBrowsable);
                    }
                    // Populate link information grid
                    if (revisionPropertyPopulated && this.m_ObjectType == VersionedObjectType.Project)
                    {
                        // Link information is requested only for projects.
                        this.PopulateLinkInfoGrid(selectedBrowsable);
                    }
                }
                else
                {
                    // A row without a gateway object disables opening and resets the detail tabs.
                    this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
                    this.PopulateDetailsTabWhenNoObjectSelected();
                }
            }
            else
            {
                this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
                this.PopulateDetailsTabWhenNoObjectSelected();
            }
        }

        /// <summary>
        /// Initialize generic browser with search grid browser id.
        /// </summary>
        /// <param name="workingContext"></param>
        private void InitializeGenericBrowser(IWorkingContext workingContext)
        {
            {
                // The search grid's browser is initialised with the search view id.
                // GetEmptyGridSupportFactory and both result providers reuse this same instance.
                this.m_GenericBrowser = (IGenericBrowser)(workingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser"));
                this.m_GenericBrowser.InitBrowser("Siemens.Automation.TcGateway.Ui.TcGatewaySearchDlc");
            }
        }

        /// <summary>
        /// Get empty grid support factory
        /// </summary>
        /// <param name="workingContext"></param>
        /// <returns></returns>
        private AbstractSupportCreatorProvider GetEmptyGridSupportFactory(IWorkingContext workingContext)
        {
            {
                // Builds the same empty-named placeholder as CreateEmptyGatewayBrowsable but wraps
                // it in a tree-structured search provider. Reset uses this to empty the search
                // grid.
                ITcGatewayObject emptyTcGatewayObject = new TcGatewayObject();
                emptyTcGatewayObject.Name = string.Empty;

                BrowsableCollection browsables = new BrowsableCollection();
                ITcGatewayBrowsable emptyBrowsable = new TcGatewayBrowsableObject(workingContext, emptyTcGatewayObject,
                                                                                  browsables, string.Empty, string.Empty);
                this.m_GridSupportFactory = new SearchGridSupportProvider(this.m_GenericBrowser, emptyBrowsable, ViewDataStructure.Tree);

                return this.m_GridSupportFactory;
            }
        }

        /// <summary>
        /// On search button trigger the search dataset operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSearchButtonClick(object sender, EventArgs e)
        {
            // The progress indicator is a non-cancelable marquee. Disposing the handle returned by
            // BeginProgress ends it when the using block exits, also when the search throws.
            IProgressService progressService = ProgressServiceAccess.GetFromWorkingContext(this.m_WorkingContext);
            BeginProgressParameters beginProgressParameters = new BeginProgressParameters()
                {
                    Cancelable = false,
                    Caption =
                        (MultilingualText)TcGatewayUiResources.SearchProgressTitle,
                    Steps = 100,
                    ProgressType = ProgressType.Marquee,
                    Text =
                        (MultilingualText)TcGatewayUiResources.SearchProgressTitle,
                    DetailedText =
                        (MultilingualText)TcGatewayUiResources.SearchProgressDetailedText
                };

            using (progressService.BeginProgress(beginProgressParameters))
            {
                CommandResult result = this.ExecuteTcGatewaySeach();
                if (result.ReturnCode != CommandReturnCodes.Error)
                {
                    // On success the return value is taken as the list of matching objects. A
                    // fresh root is built for every search, so earlier results are discarded.
                    var searchedObjects = (List<ITcGatewayObject>)result.ReturnValue;

                    ITcGatewayBrowsable rootBrowsable = this.CreateRootBrowsableObject();

                    this.PopulateSearchGrid(searchedObjects, rootBrowsable);
                }
                else
                {
                    // Failures, including a failed type lookup returned by ExecuteTcGatewaySeach,
                    // are shown with the open-operation caption.
                    this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService, this.m_CommandProcessor,
                                                                 result.Exception, this.OpenOperationCaption);
                }
            }
        }

        private ITcGatewayBrowsable CreateRootBrowsableObject()
        {
            // Roots are empty-named objects created without a child collection; callers assign
            // Children afterwards.
            ITcGatewayObject rootTcGatewayObject = new TcGatewayObject();
            rootTcGatewayObject.Name = string.Empty;
            ITcGatewayBrowsable rootBrowsable = new TcGatewayBrowsableObject(this.m_WorkingContext, rootTcGatewayObject, string.Empty, string.Empty);
            return rootBrowsable;
        }

        private CommandResult ExecuteTcGatewaySeach()
        {
            // Create search parameters
            m_SearchParams = new TcGatewaySearchParams();
            // The item id is passed as typed, while item name, TIA name and revision lose only
            // trailing whitespace; leading spaces stay. Example: a TIA name of two spaces, P1 and
            // a space is sent as the two spaces followed by P1.
            this.m_SearchParams.ItemId = this.m_ItemIdTextBox.Text;
            this.m_SearchParams.ItemName = this.m_ItemNameTextBox.Text.TrimEnd();
            this.m_SearchParams.TiaName = this.m_TiaNameTextBox.Text.TrimEnd();
            this.m_SearchParams.Type = this.m_ObjectType;
            // Only the keys of the type-and-subtype dictionary are sent as the type filter.
            this.m_SearchParams.TeamcenterTypes = new List<string>();
            // A failed type lookup is returned as the search's result, so its error is shown.
            Dictionary<string, string> teamcenterTypeAndSubTypes = this.GetTeamCenterTypeAndSubTypes(this.m_ObjectType, out CommandResult typeLookupResult);
            if (typeLookupResult.ReturnCode == CommandReturnCodes.Error)
            {
                return typeLookupResult;
            }
            // The dictionary values are not used by the search.
            this.m_SearchParams.TeamcenterTypes.AddRange(teamcenterTypeAndSubTypes.Keys);
            this.m_SearchParams.RevisionId = this.m_RevisionTextBox.Text.TrimEnd();
            Siemens.Automation.Basics.NameObjectCollection parameterSetCollection = new Siemens.Automation.Basics.NameObjectCollection();
            parameterSetCollection.Add("SearchParams", this.m_SearchParams);
            // The parameters are passed under the key SearchParams. m_SearchParams is also kept on
            // the instance because CreateGridSupportFactoryWithSearchResults later reads its
            // RevisionId.
            return m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                              "TcGateway.BL.GetSearchResult",
                                              null, parameterSetCollection, true);
        }

        private Dictionary<string, string> GetTeamCenterTypeAndSubTypes(VersionedObjectType curreVersionedObjectType, out CommandResult commandResult)
        {
            // get the teamcenter types
            Siemens.Automation.Basics.NameObjectCollection parameterSetCollection =
                new Siemens.Automation.Basics.NameObjectCollection();
            // The lookup is keyed by the versioned object type of this control.
            parameterSetCollection.Add("Type", curreVersionedObjectType);

            // This command runs through m_CommandProcessor, while the search itself runs through
            // the working context overload.
            commandResult = m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor,
                                "TcGateway.Bl.GetTypeAndSubTypes",
                                null, parameterSetCollection, true);

            // The as-cast yields null when the command returns something else; the caller checks
            // the return code before using the dictionary.
            Dictionary<string, string> teamcenterTypeAndSubTypes =
                commandResult.ReturnValue as Dictionary<string, string>;

            return teamcenterTypeAndSubTypes;
        }

        
        private void PopulateSearchGrid(List<ITcGatewayObject> searchedObjects, ITcGatewayBrowsable rootBrowsable)
        {
            // The factory is rebuilt first and then applied to the existing search grid, so the
            // grid control itself is reused.
            this.CreateGridSupportFactory(searchedObjects, rootBrowsable);
            this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_SearchGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
        }

        private void CreateGridSupportFactory(List<ITcGatewayObject> searchedObjects, ITcGatewayBrowsable rootBrowsable)
        {
            // An empty result list produces a single message row instead of an empty grid.
            if (searchedObjects.Count != 0)
            {
                this.CreateGridSupportFactoryWithSearchResults(searchedObjects, rootBrowsable);
            }
            else
            {
                this.CreateGridSupportFactoryWithNoResults(rootBrowsable);
            }
        }

        private void CreateGridSupportFactoryWithSearchResults(List<ITcGatewayObject> searchedObjects, ITcGatewayBrowsable rootBrowsable)
        {
            BrowsableCollection browsables = new BrowsableCollection();
            foreach (ITcGatewayObject dataset in searchedObjects)
            {
                // Each row's display text joins item id and name with a hyphen: ItemId 000123 and
                // Name Motor give 000123-Motor. Every row gets the revision id typed in the query,
                // which may be empty.
                string itemIdAndItemName = dataset.ItemId + "-" + dataset.Name;
                browsables.Add(new TcGatewayBrowsableObject(this.m_WorkingContext, dataset,
                                                                     itemIdAndItemName,
                                                                     this.m_SearchParams.RevisionId));
            }
            rootBrowsable.Children = browsables;
            // Results use a tree structure; the no-result case below uses a flat one.
            this.m_GridSupportFactory = new SearchGridSupportProvider(this.m_GenericBrowser, rootBrowsable, ViewDataStructure.Tree);
        }

        private void CreateGridSupportFactoryWithNoResults(ITcGatewayBrowsable rootBrowsable)
        {
            BrowsableCollection browsables = new BrowsableCollection();
            var messageText = TcGatewayUiResources.SearchGridDisplayWhenNoResultsFound;
            // The message row is a TcGatewayEmptyBrowsable carrying the localized no-results text.
            browsables.Add(new TcGatewayEmptyBrowsable(this.m_WorkingContext, null, messageText, string.Empty));
            rootBrowsable.Children = browsables;
            this.m_GridSupportFactory = new SearchGridSupportProvider(this.m_GenericBrowser, rootBrowsable, ViewDataStructure.Flat);
        }

        /// <summary>
        /// Reset button click event to reset all the text boxes and search grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResetButtonClick(object sender, EventArgs e)
        {
            // Clearing a non-empty box raises its TextChanged handler, which can re-enable Reset
            // while the old rows are still in the grid. The explicit assignment at the end
            // disables Reset after the grid is emptied.
            this.m_TiaNameTextBox.ResetText();
            this.m_ItemNameTextBox.ResetText();
            this.m_RevisionTextBox.ResetText();
            this.m_ItemIdTextBox.ResetText();
            // The grid is emptied by swapping in the placeholder provider; afterwards the detail
            // tabs return to their no-selection state.
            this.m_GridSupportFactory = this.GetEmptyGridSupportFactory(this.m_WorkingContext);
            this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_SearchGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
            this.PopulateDetailsTabWhenNoObjectSelected();
            this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
            this.m_ResetButton.Enabled = false;
        }

        private string OpenOperationCaption
        {
            get
            {
                // Any type other than Library gets the project caption.
                return (this.m_ObjectType != VersionedObjectType.Library)
                    ? TcGatewayUiResources.OpenProjectObjectTitle
                    : TcGatewayUiResources.OpenObjectTitle;
            }
        }

        #region Open button event

        /// <summary>
        /// Works out how the object will be opened. With the checkout box unchecked the result is
        /// read mode and no error. With it checked a checkout is attempted: success gives
        /// read-write, a lock held by another user gives read mode, and any other failure sets the
        /// error flag so the caller aborts.
        /// </summary>
        private void GetOpeningMode(ITcGatewayObject tcGatewayObject, out bool isErrorOcuuredOnCheckOut,out bool isOpenedInReadMode)
        {
            isErrorOcuuredOnCheckOut = false;
            // Read mode is the default and is changed only after a successful checkout.
            isOpenedInReadMode = true;
            if (this.m_CheckOutCheckBox.Checked)
            {
                var isCheckedOutByAnotherUser = false;
                if (!this.CheckoutProjectOrLibrary(tcGatewayObject, ref isCheckedOutByAnotherUser))
                {
                    if (isCheckedOutByAnotherUser)
                    {
                        isOpenedInReadMode = true;
                        return;
                    }
                    else
                    {
                        isErrorOcuuredOnCheckOut = true;
                        return;
                    }
               }
               isOpenedInReadMode = false;
          }
        }

        /// <summary>
        /// On Open button click event, opens the selected item from the search grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenButtonClick(object sender, EventArgs e)
        {
            // Open acts on the first selected row; the button is enabled only while a dataset row
            // is selected.
            var selectedDataset = (this.m_SearchGrid.Body.SelectionManager.Selection.
                                                SelectionAreaList[0] as SelectionDescription).RowIdentifiers[0] as ITcGatewayBrowsable;

            var tcGatewayObject = selectedDataset.TcGatewayObject;

            // A blank cache setting stops the open before any checkout is attempted.
            if (!this.ValidateTcCachePath(tcGatewayObject))
            {
                return;
            }
            // Cleared here so that a checkout made by an earlier click is not cancelled by this
            // one.
            this.m_CheckOutHappend = false;
            // Libraries are checked against already open libraries; projects are checked against
            // the current project and are followed by their linked libraries.
            if (tcGatewayObject.Type == VersionedObjectType.Library)
                {
                    this.OpenLibraryOnOpenButtonClick(tcGatewayObject);
                }
            else
                {
                    this.OpenProjectOnOpenButtonClick(tcGatewayObject);
                }
        }

        private void OpenLibraryOnOpenButtonClick(ITcGatewayObject tcGatewayObject)
        {
            bool isErrorOcuuredOnCheckOut, isOpenedInReadMode;
            // A checkout error aborts; CheckoutProjectOrLibrary has already shown its message.
            this.GetOpeningMode(tcGatewayObject, out isErrorOcuuredOnCheckOut, out isOpenedInReadMode);
            if (isErrorOcuuredOnCheckOut)
            {
                return;
            }
            // isOpenedInReadMode is true unless a checkout succeeded.
            this.OpenLibrary(tcGatewayObject, isOpenedInReadMode);
        }

        private void OpenProjectOnOpenButtonClick(ITcGatewayObject tcGatewayObject)
        {
            bool isErrorOcuuredOnCheckOut, isOpenedInReadMode;
            this.GetOpeningMode(tcGatewayObject, out isErrorOcuuredOnCheckOut, out isOpenedInReadMode);
            if (isErrorOcuuredOnCheckOut)
            {
                return;
            }

            var isOpenedProjectOpenedFromTc = false;
            // The current project decides the path: with none open, the object is opened at once;
            // otherwise the current project is closed, refreshed or left as it is.
            var projectManager = ((IPlatformServiceContainer)this.m_WorkingContext).GetService("Siemens.Automation.CommonServices.ProjectManager") as IProjectManager;

            var project = projectManager.CurrentProject;

            if (project == null)
            {
                // commandObject is passed as it stands; it is assigned only in the branch below.
                isOpenedProjectOpenedFromTc = this.Open(tcGatewayObject, this.commandObject, false, isOpenedInReadMode);
            }
            else
            {
                // The environment root of the open project is the object that
                // CheckMultiuserServeView inspects and CloseOpnenedProject closes.
                this.commandObject = projectManager.CurrentProject.ProjectContext.EnvironmentRootObject;

                // When the open project uses a server persistence context, the flow is refused and
                // this click's checkout is cancelled.
                if (this.CheckMultiuserServeView())
                {
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                    return;
                }

                // A different project is closed first. If the close is refused, the checkout is
                // cancelled and nothing is opened; a successful close also closes the search
                // dialog's form.
                if (this.CheckIfOpenedObjectIsDiffernt(project, tcGatewayObject))
                {
                    if (!this.CloseOpnenedProject(this.commandObject))
                    {
                        this.RollbackIfCheckoutHappened(tcGatewayObject);
                        return;
                    }

                    isOpenedProjectOpenedFromTc = this.Open(tcGatewayObject, this.commandObject, false, isOpenedInReadMode);
                }
                else if (project.IsModified)
                {
                    // Same project with unsaved changes: the checkout is cancelled and the open is
                    // refused with an information message.
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                    this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                 this.OpenOperationCaption,
                                                                 "OpenSameProjectInfo",
                                                                 null);
                    return;
                }
                else
                {
                    // Same project, unmodified: Open is told it is the same object, so it can
                    // close and refresh it or report that it is already current.
                    isOpenedProjectOpenedFromTc = this.Open(tcGatewayObject, this.commandObject, true, isOpenedInReadMode);
                }
            }

            // After a successful project open, its linked libraries are fetched and opened
            // read-only. A null or empty list, which includes a failed lookup, ends the flow here.
            if (isOpenedProjectOpenedFromTc)
            {
                var linkLibraries = this.GetLinkedLibraryInfo(tcGatewayObject);

                if (linkLibraries == null || linkLibraries.Count == 0)
                {
                    return;
                }

                // Non-linked libraries are closed only if the user cancelled none of the linked
                // library prompts.
                if (this.OpenLinkLibraries(linkLibraries))
                {
                    this.CloseNonLinkedLibraries(linkLibraries);
                }
            }
        }

        private bool CheckMultiuserServeView()
        {
            // Uses the working context of commandObject, which must have been set from the current
            // project before this call.
            if (EditorUtilitiesFactory.IsServerProjectPersistenceContext((this.commandObject as IWorkingContextProvider).WorkingContext))
            {
                // Logged as growl or modal under the gateway category; returning true tells the
                // caller to stop.
                this.m_FeedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", "NoCommonFlowMuTc", DisplayStrategy.GrowlOrModal, new MessageCellParameters(null));
                return true;
            }
            return false;
        }

        private bool ValidateTcCachePath(ITcGatewayObject tcGatewayObject)
        {
            // The cache manager reads the configured cache folder. A null, empty or
            // whitespace-only value is rejected with a message naming it, under a library or
            // project caption depending on the object's type.
            IGatewayTcCacheManager tcCacheManager = new TcGatewayCacheManager(this.m_WorkingContext);
            if (string.IsNullOrWhiteSpace(tcCacheManager.TcCache))
            {
                var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                    ? TcGatewayUiResources.OpenObjectTitle
                    : TcGatewayUiResources.OpenProjectObjectTitle;
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                     openOperationProgressCaption,
                                                                     "InvalidTcGatewayCachePath",
                                                                     new MessageCellParameters(null, tcCacheManager.TcCache));
                return false;
            }
            return true;
        }

        private void CloseNonLinkedLibraries(IList<ITcGatewayObject> linkLibraries)
        {
            // Compares every open user library with the cache paths of the linked libraries. A
            // library whose ProjectPath matches none of them keeps isLinkedLibrary true and is
            // collected for closing; a match sets the flag false and keeps that library open.
            var openedLibraries = this.GetOpenedGlobalReadWriteUserLibraries();
            IList<IGlobalLibrary> globalLibrariesToBeClosed = new List<IGlobalLibrary>();

            foreach (var library in openedLibraries)
            {
                var propertyContainer = this.ServiceProviderHelperWrapper.AccessService<IPropertyContainer>(library.EnvironmentRootObject);

                var property = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.ProjectPath"];
                var isModifiedProperty = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.IsModified"];

                // Libraries that lack either property are left open.
                if (property != null && isModifiedProperty != null)
                {
                    bool isLinkedLibrary = true;
                    foreach (var tcLibrary in linkLibraries)
                    {
                        var itemLocalPath = this.GetTcCacheFullPathForVersionObject(tcLibrary);
                        // A linked library's cache path is
                        // <cache>\TC\<ItemId>\<RevisionId>\<Name>, the folder that Open unpacks
                        // into.
                        var itemObjectLocalPath = Path.Combine(itemLocalPath, tcLibrary.Name);

                        if (property.PropertyValue.Equals(itemObjectLocalPath))
                        {
                            isLinkedLibrary = false;
                            break;
                        }
                    }
                    if (isLinkedLibrary)
                    {
                        // A collected library with unsaved changes aborts the whole step before
                        // anything is closed: a message is shown and the list gathered so far is
                        // dropped.
                        if (Convert.ToBoolean(isModifiedProperty.PropertyValue))
                        {
                            this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService, TcGatewayUiResources.CloseNonLinkedLibrariesTitle, "CloseNonLinkedLibraries", null);
                            return;
                        }
                        globalLibrariesToBeClosed.Add(library);
                    }
                }
            }
            // Closing waits until the scan is finished, so either none or all of the collected
            // libraries are closed.
            bool isAnyLibraryClosed = false;
            foreach (var library in globalLibrariesToBeClosed)
            {
                isAnyLibraryClosed = true;
                library.Close();
            }

            // Once at least one library was closed, the search dialog's top-level form is closed
            // as well.
            if (isAnyLibraryClosed)
            {
                (this.TopLevelControl as Siemens.Automation.UI.Controls.Form).Close();
            }
        }

        private bool OpenLinkLibraries(IList<ITcGatewayObject> linkLibraries)
        {
            // Each linked library is opened read-only with isOpeningLinkLibrary set, which
            // suppresses checkout rollbacks. The cancel flag is cleared first; the first cancel in
            // Open's prompt stops the loop and makes the method return false. A library that fails
            // for another reason does not stop the loop.
            bool returnValue = true;
            this.m_IsCancelledPressed = false;

            foreach (var tcLibrary in linkLibraries)
            {
                this.OpenLibrary(tcLibrary, true, true);
                if (this.m_IsCancelledPressed)
                {
                    returnValue = false;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Opens a library from its cache folder after checking whether a library at that path is
        /// already open.
        /// </summary>
        private bool OpenLibrary(ITcGatewayObject tcGatewayObject, bool isReadMode, bool isOpeningLinkLibrary = false)
        {
            var returnValue = true;
            var openedLibraries = this.GetOpenedGlobalReadWriteUserLibraries();
            var tcLibraryToBeOpened = new List<IGlobalLibrary>();

            var itemLocalPath = this.GetTcCacheFullPathForVersionObject(tcGatewayObject);
            var itemObjectLocalPath = Path.Combine(itemLocalPath, tcGatewayObject.Name);

            // An open library whose ProjectPath equals this object's cache path is either
            // reported, when modified, or collected so that Open treats the request as the same
            // object.
            foreach (var library in openedLibraries)
            {
                var propertyContainer = this.ServiceProviderHelperWrapper.AccessService<IPropertyContainer>(library.EnvironmentRootObject);

                var property = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.ProjectPath"];
                var isModifiedProperty = propertyContainer["Siemens.Automation.CommonServices.ProjectManagement.IProject.IsModified"];

                if (property != null && isModifiedProperty != null)
                {
                    if (property.PropertyValue.Equals(itemObjectLocalPath))
                    {
                        // A modified open copy is never replaced. For a linked library the method
                        // returns true silently; for a direct open it cancels this click's
                        // checkout, shows the same-library message and also returns true.
                        if (Convert.ToBoolean(isModifiedProperty.PropertyValue))
                        {
                            if(isOpeningLinkLibrary)
                            {
                                return true;
                            }
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                            this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                         this.OpenOperationCaption,
                                                                         "OpenSameLibraryInfo",
                                                                         null);
                            return true;
                        }
                        tcLibraryToBeOpened.Add(library);
                    }
                }
            }

            // With no matching open library, Open gets no object and isSameObject false. Otherwise
            // it gets the list of matching libraries, which CloseGlobalLibraries closes before a
            // refresh.
            if (tcLibraryToBeOpened.Count == 0)
            {
                returnValue = this.Open(tcGatewayObject, null, false, isReadMode,isOpeningLinkLibrary);
            }
            else
            {
                returnValue = this.Open(tcGatewayObject, tcLibraryToBeOpened.ToList(), true, isReadMode,isOpeningLinkLibrary);
            }
            return returnValue;
        }

        private IEnumerable<IGlobalLibrary> GetOpenedGlobalReadWriteUserLibraries()
        {
            // Loads the global library manager and keeps only libraries of type
            // UserAndProjectLibrary; the filter is applied again each time the sequence is
            // enumerated.
            return this.GlobalLibraryManagerAccessWrapper.LoadFromWorkingContext(this.m_WorkingContext).AvailableLibraries.Where(this.IsUserLibraryOpenedInReadWriteMode);
        }

        private bool IsUserLibraryOpenedInReadWriteMode(IGlobalLibrary userLib)
        {
            // Only the library type is checked.
            return userLib.LibraryType == GlobalLibraryType.UserAndProjectLibrary;
        }

        /// <summary>
        /// Reuses or refreshes the local cache copy and opens it. Every failure returns false and,
        /// unless a linked library is being opened, cancels this click's checkout. There are three
        /// cases: a cached copy marked modified, where the user chooses; an unmodified cached copy,
        /// compared with the latest dataset version; and no cached copy, where the folder is
        /// created and the dataset fetched.
        /// </summary>
        private bool Open(ITcGatewayObject tcGatewayObject, object projectOrLibraryObject, bool isSameObject, bool isReadMode, bool isOpeningLinkLibrary = false)
        {
            VersionInfoManager versionInfoManager = new VersionInfoManager();
            // itemLocalPath is <cache>\TC\<ItemId>\<RevisionId>. The object lives in its Name
            // subfolder, and VersionInfo.xml beside it records IsModified and DatasetVersionId.
            // Example: cache D:\Cache, item 000123, revision A and name Line1 give
            // D:\Cache\TC\000123\A\Line1.
            var itemLocalPath = this.GetTcCacheFullPathForVersionObject(tcGatewayObject);
            string latestDatasetVersionId;
            var versionInformationFilePath = Path.Combine(itemLocalPath, "VersionInfo.xml");

            var itemObjectLocalPath = Path.Combine(itemLocalPath, tcGatewayObject.Name);

            // The path length check runs before any prompt or download.
            if (!this.ValidatePath(itemObjectLocalPath))
            {
                if (!isOpeningLinkLibrary)
                {
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                }
                return false;
            }

            // The cached branches need both the object folder and VersionInfo.xml; if either is
            // absent, control falls through to the fresh-download path further down.
            if (Directory.Exists(Path.Combine(itemLocalPath, tcGatewayObject.Name)) && File.Exists(versionInformationFilePath))
            {
                // IsModified is stored as text and converted; only a value that Convert.ToBoolean
                // reads as true leads to the prompt.
                if (Convert.ToBoolean(versionInfoManager.ReadFromElement(versionInformationFilePath, "IsModified")))
                {
                    // The prompt names the object as library or project with its revision. The
                    // offered action text becomes NoFurtherAction when this object is already
                    // open.
                    var tcObjectName = TcGatewayUiResources.GlobalLibrary + " " + tcGatewayObject.Name + ", Revision: " + tcGatewayObject.RevisionId;
                    var tcObjectAction = TcGatewayUiResources.OpenLocalCopy;
                    if (isSameObject)
                    {
                        tcObjectAction = TcGatewayUiResources.NoFurtherAction;
                    }
                    if (tcGatewayObject.Type == VersionedObjectType.Project)
                    {
                        tcObjectName = TcGatewayUiResources.Project + " " + tcGatewayObject.Name + ", Revision: " + tcGatewayObject.RevisionId;
                    }
                    ConfirmationResult result = this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                                         this.OpenOperationCaption,
                                                                                         "OpenObjectWarningInfo",
                                                                                         new MessageCellParameters(null, tcObjectName, tcObjectAction));
                    // Cancel sets m_IsCancelledPressed, which OpenLinkLibraries uses to stop
                    // opening further linked libraries.
                    if (result == ConfirmationResult.Cancel)
                    {
                        if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                        this.m_IsCancelledPressed = true;
                        return false;
                    }
                    // Custom1 keeps the local copy. For an object that is already open the dialog
                    // is closed and false returned; otherwise the cached folder is opened
                    // unchanged.
                    if (result == ConfirmationResult.Custom1)
                    {
                        if (isSameObject)
                        {
                            // If this is the same object that is opened then just show the local copy.
                            if (isOpeningLinkLibrary)
                            {
                                return true;
                            }
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                            (this.TopLevelControl as Siemens.Automation.UI.Controls.Form).Close();
                            return false; //Return false since it is the same file name.Since it says file exist, datachanged api will not work so passed false from here.
                        }
                        else
                        {
                            var programPath = Path.Combine(itemLocalPath, tcGatewayObject.Name);
                            return this.OpenObjectFromObjectPath(programPath, isReadMode, tcGatewayObject, isOpeningLinkLibrary);
                        }
                    }
                    else
                    {
                        // Any other answer discards the local changes: the latest version id is
                        // fetched, an open project or matching libraries are closed, and the
                        // dataset is downloaded over the cache.
                        latestDatasetVersionId = this.GetLatestDatasetVersionId(tcGatewayObject);

                        // An empty id means the lookup failed and its message was already shown.
                        if (string.IsNullOrEmpty(latestDatasetVersionId))
                        {if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                            return false;
                        }

                        // For the same project, the current project is closed first; a refused
                        // close cancels the checkout and stops.
                        if (isSameObject && tcGatewayObject.Type == VersionedObjectType.Project)
                        {
                            if (!this.CloseOpnenedProject(projectOrLibraryObject))
                            {
                                this.RollbackIfCheckoutHappened(tcGatewayObject);
                                return false;
                            }
                        }

                        // For the same library, projectOrLibraryObject is the list built by
                        // OpenLibrary, and every entry in it is closed.
                        if (isSameObject && tcGatewayObject.Type == VersionedObjectType.Library)
                        {
                            this.CloseGlobalLibraries(projectOrLibraryObject);
                        }

                        if (!this.FetchLatestDatasetAndUpdateTcCache(tcGatewayObject, versionInfoManager, latestDatasetVersionId, itemLocalPath))
                        {
                            if (!isOpeningLinkLibrary)
                            {
                                this.RollbackIfCheckoutHappened(tcGatewayObject);
                            }
                            return false;
                        }

                        var programPath = Path.Combine(itemLocalPath, tcGatewayObject.Name);

                        // When the refreshed object was already open, the user chose Custom2, the
                        // mode is read-write and checkout is requested, the checkout is repeated.
                        // m_CheckOutHappend is saved and restored around it, so this call does not
                        // change what a later rollback cancels. A lock held by another user falls
                        // back to read mode; any other failure returns false.
                        if (isSameObject && result == ConfirmationResult.Custom2 && !isReadMode && this.m_CheckOutCheckBox.Checked)
                        {
                            var isCheckedOutByAnotherUser = false;
                            var tempVal = this.m_CheckOutHappend;
                            var isCheckOut = this.CheckoutProjectOrLibrary(tcGatewayObject, ref isCheckedOutByAnotherUser);
                            this.m_CheckOutHappend = tempVal;
                            if (!isCheckOut)
                            {
                                if (isCheckedOutByAnotherUser)
                                {
                                    isReadMode = true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                isReadMode = false;
                            }
                        }

                        return this.OpenObjectFromObjectPath(programPath, isReadMode, tcGatewayObject, isOpeningLinkLibrary);
                    }
                }
                else
                {
                    // Unmodified cache: the latest version id from the server is compared with
                    // DatasetVersionId in VersionInfo.xml.
                    latestDatasetVersionId = this.GetLatestDatasetVersionId(tcGatewayObject);

                    if (string.IsNullOrEmpty(latestDatasetVersionId))
                    {
                        if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                        return false;
                    }

                    // Equal ids mean the cache is current. A new open uses the cache directly,
                    // while an object that is already open only gets the same-library or
                    // same-project message, and false is returned.
                    if (versionInfoManager.ReadFromElement(Path.Combine(itemLocalPath, "VersionInfo.xml"),
                        "DatasetVersionId").Equals(Convert.ToString(latestDatasetVersionId)))
                    {
                        if (isSameObject)
                        {
                            if (tcGatewayObject.Type == VersionedObjectType.Library)
                            {
                                if(isOpeningLinkLibrary)
                                {
                                    return true;
                                }
                                this.RollbackIfCheckoutHappened(tcGatewayObject);
                                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.OpenOperationCaption,
                                                             "OpenSameLibraryInfo",
                                                             null);
                            }
                            else
                            {
                                if (isOpeningLinkLibrary)
                                {
                                    return true;
                                }
                                this.RollbackIfCheckoutHappened(tcGatewayObject);
                                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.OpenOperationCaption,
                                                             "OpenSameProjectInfo",
                                                             null);
                            }
                            return false;
                        }
                        var programPath = Path.Combine(itemLocalPath, tcGatewayObject.Name);
                        return this.OpenObjectFromObjectPath(programPath, isReadMode, tcGatewayObject, isOpeningLinkLibrary);
                    }

                    // Different ids: the open object is closed as in the modified branch, then the
                    // cache is refreshed and opened.
                    if (isSameObject && tcGatewayObject.Type == VersionedObjectType.Project)
                    {
                        if (!this.CloseOpnenedProject(projectOrLibraryObject))
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                            return false;
                        }
                    }

                    if (isSameObject && tcGatewayObject.Type == VersionedObjectType.Library)
                    {
                        this.CloseGlobalLibraries(projectOrLibraryObject);
                    }

                    if (!this.FetchLatestDatasetAndUpdateTcCache(tcGatewayObject, versionInfoManager, latestDatasetVersionId, itemLocalPath))
                    {
                        if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                        return false;
                    }

                    return this.OpenObjectFromObjectPath(Path.Combine(itemLocalPath, tcGatewayObject.Name), isReadMode, tcGatewayObject, isOpeningLinkLibrary);
                }
            }

                // No cached copy exists yet. The item and revision folder is created here. A
                // permission or IO failure ends the open and undoes the checkout, but not for a
                // linked library.
                if (!Directory.Exists(itemLocalPath))
                {
                    // Both exception types show the same FolderUseError message with the folder
                    // path.
                    try
                    {
                        Directory.CreateDirectory(itemLocalPath);
                    }
                    catch(UnauthorizedAccessException)
                    {
                        var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                               ? TcGatewayUiResources.OpenObjectTitle
                                                               : TcGatewayUiResources.OpenProjectObjectTitle;
                        this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                             openOperationProgressCaption,
                                                                             "FolderUseError",
                                                                             new MessageCellParameters(null, itemLocalPath));
                        if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                        return false;
                    }
                    catch (IOException)
                    {
                        var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                               ? TcGatewayUiResources.OpenObjectTitle
                                                               : TcGatewayUiResources.OpenProjectObjectTitle;
                        this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                             openOperationProgressCaption,
                                                                             "FolderUseError",
                                                                             new MessageCellParameters(null, itemLocalPath));
                        if (!isOpeningLinkLibrary)
                        {
                            this.RollbackIfCheckoutHappened(tcGatewayObject);
                        }
                        return false;
                    }
                }

            // A fresh cache still needs the latest id, so that VersionInfo.xml can be created
            // after the download.
            latestDatasetVersionId = this.GetLatestDatasetVersionId(tcGatewayObject);

            if (string.IsNullOrEmpty(latestDatasetVersionId))
            {
                if (!isOpeningLinkLibrary)
                {
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                }
                return false;
            }

            if (!this.FetchLatestDatasetAndUpdateTcCache(tcGatewayObject, versionInfoManager, latestDatasetVersionId, itemLocalPath))
            {
                if (!isOpeningLinkLibrary)
                {
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                }
                return false;
            }

            return OpenObjectFromObjectPath(Path.Combine(itemLocalPath, tcGatewayObject.Name), isReadMode, tcGatewayObject,isOpeningLinkLibrary);
        }

        private bool ValidatePath(string projectlocalPath)
        {
            // Both limits are tested, and the 131-character limit is the tighter one, so it
            // decides the result. A path of 131 characters passes; one of 132 is logged as too
            // long with its length and the limit.
            const int MaxPathLengthWithFileExtension = 259;
            const int MaxPathLengthWithoutFileExtension = 131;

            if ((projectlocalPath.Length < MaxPathLengthWithFileExtension) && (projectlocalPath.Length <= MaxPathLengthWithoutFileExtension))
            {
                return true;
            }
            else
            {
                this.m_FeedbackService.DefaultContext.Log("Siemens.Automation.TcGateway", "ProjectPathTooLong", DisplayStrategy.GrowlOrModal,
                    new MessageCellParameters(null, projectlocalPath, projectlocalPath.Length, MaxPathLengthWithoutFileExtension));
                return false;
            }
        }

        private void CloseGlobalLibraries(object globalLbraryList)
        {
            // The object must be a List<IGlobalLibrary>, as OpenLibrary passes it; each library is
            // closed in list order.
            foreach (var globalLibrary in (List<IGlobalLibrary>)globalLbraryList)
            {
                globalLibrary.Close();
            }
        }

        private string GetTcCacheFullPathForVersionObject(ITcGatewayObject tcGatewayObject)
        {
            // Builds <cache>\TC\<ItemId>\<RevisionId> with Path.Combine; a new cache manager reads
            // the cache setting on each call.
            IGatewayTcCacheManager tcCacheManager = new TcGatewayCacheManager(this.m_WorkingContext);
            var tcCachePath = Path.Combine(tcCacheManager.TcCache, "TC");
            var itemId = tcGatewayObject.ItemId;
            return Path.Combine(tcCachePath, itemId, tcGatewayObject.RevisionId);
        }

        private bool CheckIfOpenedObjectIsDiffernt(ICorePersistence currentProject, ITcGatewayObject tcGatewayObject)
        {
            // The open project's ProjectPath is compared with
            // <cache>\TC\<ItemId>\<RevisionId>\<Name>\System\PEData, and true is returned when
            // they differ.
            var projectPath = currentProject.ProjectPath;

            var itemLocalPath = this.GetTcCacheFullPathForVersionObject(tcGatewayObject);
            var openedProjectPath = Path.Combine(itemLocalPath, tcGatewayObject.Name, "System", "PEData");

            if (!projectPath.Equals(openedProjectPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the lock-manager validation command for the object. On error, an AdapterWarning
        /// means another user holds the lock: the message parameter is extended with a read-mode
        /// notice when there is exactly one, and isCheckedOutByAnotherUser is set. Every error
        /// shows the exception's message and returns false.
        /// </summary>
        private bool CheckoutProjectOrLibrary(ITcGatewayObject tcGatewayObject, ref bool isCheckedOutByAnotherUser)
        {
            // Checkout the project or library

            Siemens.Automation.Basics.NameObjectCollection parameterSetCollection =
                new Siemens.Automation.Basics.NameObjectCollection(1);
            parameterSetCollection.Add("TcGatewayObject", tcGatewayObject);
            CommandResult commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                      "TcGateway.BL.BlValidateOpenObjectLockManager", null,
                                                                      parameterSetCollection, true);
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                if ((commandResult.Exception as UserException).MessageId == "AdapterWarning")
                {
                    var messageText = TcGatewayUiResources.ProjectToBeOpenInReadMode;
                    if (tcGatewayObject.Type == VersionedObjectType.Library)
                    {
                        messageText = TcGatewayUiResources.LibraryToBeOpenInReadMode;
                    }
                    var messageParameters = (commandResult.Exception as IAdapterExceptionHandler).CustomMessageParameters();
                    if (messageParameters.Length == 1)
                    {
                        // Example: a single parameter T becomes T, a space, and the project or
                        // library read-mode notice.
                        messageParameters[0] += " " + messageText;
                    }

                    isCheckedOutByAnotherUser = true;
                }
                    this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                 this.m_CommandProcessor,
                                                                 commandResult.Exception,
                                                                 this.OpenOperationCaption);
                    return false;
                }

            // A passed command returns a boolean. True means a checkout was made that must be
            // cancelled if the open later fails; false means the lock check passed without a new
            // checkout.
            if ((bool)commandResult.ReturnValue)
            {
                this.m_CheckOutHappend = true;
            }
            return true;
        }

        private string GetLatestDatasetVersionId(ITcGatewayObject tcGatewayObject)
        {
            // Returns the latest dataset id as text. On error the message is shown and an empty
            // string returned, which every caller treats as failure; a null return value also
            // becomes empty through Convert.ToString.
            NameObjectCollection parameterSetCollection = new NameObjectCollection(1);
            parameterSetCollection.Add("TcGatewayObject", tcGatewayObject);
            CommandResult commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                      "TcGateway.BL.BlGetLatestDatasetId", null,
                                                                      parameterSetCollection, true);
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             commandResult.Exception,
                                                             this.OpenOperationCaption);
                return string.Empty;
            }

            return Convert.ToString(commandResult.ReturnValue);
        }

        private bool CloseOpnenedProject(object coreObject)
        {
            // Closes the project through the open-close manager. On success the search dialog's
            // form is closed too, so this call ends the dialog even when an open follows.
            bool isClosed = this.m_OpenCloseManager.Close(coreObject, VersionedObjectType.Project,
                                                                  false);

            if (isClosed)
                {
                    (this.TopLevelControl as Siemens.Automation.UI.Controls.Form).Close();
                }

            return isClosed;
        }

        /// <summary>
        /// Fetch the latest dataset, unzip it into the local cache and update the version information
        /// </summary>
        /// <returns></returns>
        private bool FetchLatestDatasetAndUpdateTcCache(ITcGatewayObject tcGatewayObject, VersionInfoManager versionInfoManager, string datasetId,
            string objectTcCachePath)
        {
            // Before downloading, a starter file already in the cache folder is tested for a lock.
            // A locked file stops the refresh with a FileLockError message naming the object kind
            // and the path.
            var starterFile = this.GetStarterFileObject(Path.Combine(objectTcCachePath, tcGatewayObject.Name));
            if (starterFile != null && File.Exists(starterFile.StarterFilePath))
            {
                if (CheckIfFileIsLocked(starterFile.StarterFilePath, FileAccess.ReadWrite))
                {
                    var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                        ? TcGatewayUiResources.OpenObjectTitle
                        : TcGatewayUiResources.OpenProjectObjectTitle;
                    var objectType = tcGatewayObject.Type == VersionedObjectType.Library ? "global library" : "project";
                    this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService, openOperationProgressCaption,
                                                                 "FileLockError",
                                                                 new MessageCellParameters(null, objectType + " " + starterFile.StarterFilePath));
                    return false;
                }
            }

            // The archive is downloaded as <Name>.zip in the temp location given by the utility
            // class. Any old file there is deleted first, and ArchiveFilePath on the object is set
            // to that folder before the object is passed to the Fetch command.
            string datasetFileName = tcGatewayObject.Name + ".zip";
            string latestDatasetFilePath = this.m_TcGatewayCommonUtils.GetTempFilePath(datasetFileName);
            this.m_TcGatewayCommonUtils.DeleteFile(latestDatasetFilePath);

            tcGatewayObject.ArchiveFilePath = Path.GetDirectoryName(latestDatasetFilePath);

            NameObjectCollection parameterSetDictionary = new NameObjectCollection(1);
            parameterSetDictionary.Add("TcGatewayObject", tcGatewayObject);
            CommandResult result = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext, "TcGateway.BL.Fetch",
                                                                  null, parameterSetDictionary,
                                                                  true);
            // A failed download leaves the cache folder untouched.
            if (result.ReturnCode == CommandReturnCodes.Error)
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             result.Exception,
                                                             this.OpenOperationCaption);
                return false;
            }

            // The existing cache folder is renamed to a sibling named by a random number from 0 to
            // 999, so it can be restored if unpacking fails. Example: ...\A\Line1 becomes
            // ...\A\417.
            Random randomNumber = new Random();

            var localPath = Path.Combine(objectTcCachePath, tcGatewayObject.Name);
            var localRenamePath = Path.Combine(objectTcCachePath, randomNumber.Next(1000).ToString());
            // A folder that cannot be moved ends the refresh with FolderUseError before anything
            // is unpacked.
            try
            {
                if (Directory.Exists(localPath))
                {
                    Directory.Move(localPath, localRenamePath);
                }
            }
            catch(UnauthorizedAccessException)
            {
                var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                       ? TcGatewayUiResources.OpenObjectTitle
                                                       : TcGatewayUiResources.OpenProjectObjectTitle;
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                     openOperationProgressCaption,
                                                                     "FolderUseError",
                                                                     new MessageCellParameters(null, localPath));
                return false;
            }
            catch(IOException)
            {
                var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                       ? TcGatewayUiResources.OpenObjectTitle
                                                       : TcGatewayUiResources.OpenProjectObjectTitle;
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                     openOperationProgressCaption,
                                                                     "FolderUseError",
                                                                     new MessageCellParameters(null, localPath));
                return false;
            }
            // An empty folder is created at the original path and used as the unpack destination.
            Directory.CreateDirectory(localPath);
            string unzipPath = localPath;

            NameObjectCollection parameterSetCollection = new NameObjectCollection(2);
            parameterSetCollection.Add("TcGatewayObject", tcGatewayObject);
            parameterSetCollection.Add("UnzipDestinationPath", unzipPath);
            // The archive file name comes from the version information returned by the Fetch
            // command.
            parameterSetCollection.Add("ArchivedFileNameWithExtn",
                                       ((IVersionInformation)result.ReturnValue).DataSetFileName);
            CommandResult commandResult =
                this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_CommandProcessor, "TcGateway.BL.BlUnzipArchivedVersion", null, parameterSetCollection, true);

            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                //Rollback to previous state
                var localTempRenamePath = Path.Combine(objectTcCachePath, randomNumber.Next(1000).ToString());
                if (Directory.Exists(localPath))
                {
                    Directory.Move(localPath, localTempRenamePath);
                    Directory.Move(Directory.Exists(localRenamePath) ? localRenamePath : localTempRenamePath, localPath);
                    if (Directory.Exists(localTempRenamePath))
                    {
                        this.m_TcGatewayCommonUtils.DeleteFile(localTempRenamePath);
                    }
                }
                if (Directory.Exists(localRenamePath))
                {
                    Directory.Move(localRenamePath, localPath);
                }
                var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                       ? TcGatewayUiResources.OpenObjectTitle
                                                       : TcGatewayUiResources.OpenProjectObjectTitle;
                
				// Only the exact TcGatewayRecoverableException type gets the gateway error
				// display; every other failure is reported as a folder-use problem.
				if (commandResult.Exception?.GetType() == typeof(TcGatewayRecoverableException))
                {
                    this.m_TcGatewayFeebackMessagesHelper.DisplayGatewayErrorMessage(commandResult, this.m_FeedbackService);
                }
                else
                {
                    this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                        openOperationProgressCaption,
                        "FolderUseError",
                        new MessageCellParameters(null, localPath));
                }
                return false;
                    
            }

            // After a successful unpack the renamed backup folder and the downloaded archive are
            // deleted.
            if (Directory.Exists(localRenamePath))
                {
                    this.m_TcGatewayCommonUtils.DeleteLibraryDirectory(localRenamePath);
                }

            this.m_TcGatewayCommonUtils.DeleteFile(Path.Combine(tcGatewayObject.ArchiveFilePath,
                                                    ((IVersionInformation)result.ReturnValue).DataSetFileName));

            //save the dataset version
            var versionInformationFilePath = Path.Combine(objectTcCachePath, "VersionInfo.xml");

            // VersionInfo.xml sits beside the object folder. It is created or updated so that
            // IsModified is False and DatasetVersionId holds the id just fetched, which the next
            // open compares with the server.
            if (!File.Exists(versionInformationFilePath))
            {
                versionInfoManager.Create(objectTcCachePath, datasetId, false.ToString());
            }
            else
            {
                versionInfoManager.WriteToElement(versionInformationFilePath, "IsModified", false.ToString());
                versionInfoManager.WriteToElement(versionInformationFilePath, "DatasetVersionId", datasetId);
            }

            return true;
        }

        private bool OpenObjectFromObjectPath(string objectPath, bool isReadMode, ITcGatewayObject tcGatewayObject, bool isOpeningLinkLibrary)
        {
            // The storage settings path is cached for this object type before opening and restored
            // on both the failure path and the normal path.
            IStorageSettingManager storageSettingManager = new StorageSettingsManager(this.m_SettingsService);
            storageSettingManager.CacheStorageSettingsPath(tcGatewayObject.Type);
            // The starter file is looked up without throwing. Null means no starter file in the
            // folder, and this is reported as an invalid cache path naming the folder.
            var starterFile = this.GetStarterFileObject(objectPath);
            if(starterFile ==null)
                    {
                var openOperationProgressCaption = tcGatewayObject.Type == VersionedObjectType.Library
                                                       ? TcGatewayUiResources.OpenObjectTitle
                                                       : TcGatewayUiResources.OpenProjectObjectTitle;
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                     openOperationProgressCaption,
                                                                     "InvalidTcGatewayCachePath",
                                                                     new MessageCellParameters(null, objectPath));
                storageSettingManager.RestoreStorageSettingsPath(tcGatewayObject.Type);
                if (!isOpeningLinkLibrary)
                {
                    this.RollbackIfCheckoutHappened(tcGatewayObject);
                }
                return false;
                    }
            // A null result from the open-close manager means the open failed.
            var tcObject = this.m_OpenCloseManager.Open(starterFile.StarterFilePath, isReadMode, tcGatewayObject.Type,
                                              false);
            var isTcObjectOpened = tcObject != null;
            storageSettingManager.RestoreStorageSettingsPath(tcGatewayObject.Type);

            if(isTcObjectOpened)
            {
                ICoreObjectUtil coreObjectUtil = new CoreObjectUtil();
                // The ItemId expando attribute of the opened object is compared with the searched
                // item id. A mismatch only shows an information message; the open still counts as
                // successful and the dialog is closed.
                string itemId = coreObjectUtil.GetExpandoAttributeValue(tcObject, "ItemId");
                if(tcGatewayObject.ItemId != itemId)
                {
                        var objectType = TcGatewayUiResources.GlobalLibrary;
                        if (tcGatewayObject.Type == VersionedObjectType.Project)
                        {
                            objectType = TcGatewayUiResources.Project;
                        }
                        this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                                     this.OpenOperationCaption,
                                                                     "ItemIdMismatchInfo",
                                                                     new MessageCellParameters(null, objectType, tcGatewayObject.Name, objectType));
                    }
                (this.TopLevelControl as Siemens.Automation.UI.Controls.Form).Close();
            }
            // A failed direct open cancels the checkout; a linked library never does.
            if(!isOpeningLinkLibrary && !isTcObjectOpened)
            {
                this.RollbackIfCheckoutHappened(tcGatewayObject);
            }
            return isTcObjectOpened;
        }

        private IStarterFileInfo GetStarterFileObject(string objectPath)
        {
            // Reuses the single starterFileInfoParam instance, overwriting DirectoryPath on each
            // call. ThrowException is false so that a missing starter file yields null.
            this.starterFileInfoParam.DirectoryPath = objectPath;
            this.starterFileInfoParam.ThrowException = false;
            return StarterFileInfo.FromDirectoryPath(this.starterFileInfoParam);
        }
        #endregion

        #region Populate details tabs

        private void PopulateLinkInfoGrid(ITcGatewayBrowsable browsableProject)
        {
            // if nothing is selected then do not populate the grid
            if (browsableProject == null)
            {
                return;
            }

            // Only dataset browsables have linked libraries. For them a non-empty result builds a
            // flat link provider, while null from a failed command or an empty list shows an empty
            // grid with the no-linked-libraries text. Other browsables get an empty provider and
            // the same text, and the grid below is still updated with it.
            if (browsableProject is ITcGatewayBrowsableDataset)
            {
                IList<ITcGatewayObject> linkedLibararies = this.GetLinkedLibraryInfo(browsableProject.TcGatewayObject);
                if (linkedLibararies != null && linkedLibararies.Count > 0)
                {
                    this.SetLinkInfoGridSupportFactory(linkedLibararies);
                }
                else
                {
                    this.UpdateLinkInfoGridWithEmptyData();
                    this.DisplayNoLinkInfoText(TcGatewayUiResources.NoLinkInfoNoLinkedLibrariesInfo);
                    return;
                }
            }
            else
            {
                this.ShowPropertiesGridWIthEmptyBrowsables(LinkGridView);
                this.DisplayNoLinkInfoText(TcGatewayUiResources.NoLinkInfoNoLinkedLibrariesInfo);
            }

            this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_LinkInfoGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
        }

        private void PopulateDetailsTabWhenNoObjectSelected()
        {
            // Resets all three detail tabs to their no-selection texts and hides their grids.
            this.DisplayNoPropertiesText(TcGatewayUiResources.NoPropertiesNoObjectSelected);
            this.DisplayNoLinkInfoText(TcGatewayUiResources.NoLinkNoObjectSelected);
            this.DisplayNoAdditionalPropertiesText(TcGatewayUiResources.NoAdditionalPropertiesNoObjectSelected);
        }

        private void DisplayNoPropertiesText(string textResourceId)
        {
            this.m_PropertiesGrid.Visible = false;
            this.m_NoPropertiesText.Visible = true;
            this.m_NoPropertiesHeader.Visible = true;
            // The parameter holds text that is already localized, not a resource id.
            this.m_NoPropertiesText.Text = textResourceId;
        }

        private void DisplayNoAdditionalPropertiesText(string textResourceId)
        {
            this.m_AdditionalPropertiesGrid.Visible = false;
            m_NoAdditionalPropertiesText.Visible = true;
            m_NoAdditionalPropertiesHeader.Visible = true;
            m_NoAdditionalPropertiesText.Text = textResourceId;
        }


        private void DisplayNoLinkInfoText(string textResourceId)
        {
            this.m_LinkInfoGrid.Visible = false;
            this.m_NoLinkInfoHeader.Visible = this.m_NoLinkInfoText.Visible = true;
            this.m_NoLinkInfoText.Text = textResourceId;
        }

        private IList<ITcGatewayObject> GetLinkedLibraryInfo(ITcGatewayObject tcGatewayObject)
        {
            // Runs GetLinkInformation for the object. On error the message is shown with the
            // generic error caption and null returned; a return value that is not such a list also
            // yields null through the as-cast.
            Siemens.Automation.Basics.NameObjectCollection parameterSetCollection = new Siemens.Automation.Basics.NameObjectCollection() { { "TcGatewayObject", tcGatewayObject } };
            CommandResult commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                      "TcGateway.BL.GetLinkInformation",
                                                                      null, parameterSetCollection,
                                                                      true);
            if (commandResult.ReturnCode == CommandReturnCodes.Error)
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             commandResult.Exception,
                                                             TcGatewayUiResources.MsgBoxCaptionError);
                return null;
            }
            return commandResult.ReturnValue as IList<ITcGatewayObject>;
        }

        private void SetLinkInfoGridSupportFactory(IEnumerable<ITcGatewayObject> linkedLibraries)
        {
            // Wraps each linked library in a TcGatewayLinkInfoBrowsable under a fresh root and
            // stores a flat provider for the link view in m_GridSupportFactory; the caller applies
            // it with UpdateGrid.
            ITcGatewayBrowsable rootBrowsable = CreateRootBrowsableObject();
            rootBrowsable.Children = this.GetLinkInfoBrowsableCollection(linkedLibraries);
            this.SetFlatGridSupportFactory(rootBrowsable, LinkGridView);
        }

        /// <summary>
        /// Populate properties grid with the object selected in the search grid
        /// </summary>
        /// <param name="selectedBrowsable"></param>
        private bool PopulatePropertiesGrid(ITcGatewayBrowsable selectedBrowsable)
        {
            // Uses the revision view when the selected object has a revision id and the item view
            // otherwise; the return value reports whether the chosen command succeeded.
            if (selectedBrowsable == null)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(selectedBrowsable.TcGatewayObject.RevisionId))
            {
                return this.PopulateRevisionProperties(selectedBrowsable);
            }

            return this.PopulateItemProperties(selectedBrowsable);
        }

        private void PopulateCustomPropertiesGrid(List<ITcAdditionalProperties> additionalPropertieses)
        {
            // A null or empty list shows the no-additional-properties text instead of a grid.
            if (additionalPropertieses == null || !additionalPropertieses.Any())
            {
                this.DisplayNoAdditionalPropertiesText(TcGatewayUiResources.NoAdditionalPropertiesForSelected);
                return;
            }
            // A new grid control is built from the values and assigned to
            // m_AdditionalPropertiesGrid, replacing the reference to the previous grid.
            m_AdditionalPropertiesGrid = m_CustomPropertyGridDataUserControl.CreateGridUserControl(additionalPropertieses, this.m_WorkingContext, false, null);
            m_AdditionalPropertiesGrid.Visible = true;
        }

        private void UpdateAdditionalPropertiesGridWithEmptyData()
        {
            // Replaces the additional-properties grid reference with a newly built grid that holds
            // no values.
            m_AdditionalPropertiesGrid = m_CustomPropertyGridDataUserControl.CreateGridUserControl(null, this.m_WorkingContext, false, null, true);
        }

        private void UpdatePropertiesGridWithEmptyData()
        {
            // Builds a placeholder provider for the revision view and applies it to the existing
            // properties grid control.
            this.ShowPropertiesGridWIthEmptyBrowsables(RevisionPropertiesGridView);
            this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_PropertiesGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.DefaultGridPresentation);
        }

        private void UpdateLinkInfoGridWithEmptyData()
        {
            this.ShowPropertiesGridWIthEmptyBrowsables(LinkGridView);
            this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_LinkInfoGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.FilterableGridPresentation);
        }

        private void PopulateCustomPropertyProperties(ITcGatewayBrowsable selectedBrowsable)
        {
            if (selectedBrowsable == null)
            {
                return;
            }

            // Requests the values of mapped properties, passing the object both as command target
            // and under the TcGatewayObject key. Success fills the grid; failure shows the
            // message, disables Open and checkout, and empties the grid.
            var commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                                    "TcGateway.Bl.GetValuesOfMappedProperties",
                                                                                    new[]
                                                                                        {
                                                                                            selectedBrowsable.
                                                                                                TcGatewayObject
                                                                                        },
                                                      new Siemens.Automation.Basics.NameObjectCollection { { "TcGatewayObject", selectedBrowsable.TcGatewayObject } },
                                                      true);

            if (commandResult.ReturnCode == CommandReturnCodes.Passed)
        {
                this.PopulateCustomPropertiesGrid(commandResult.ReturnValue as List<ITcAdditionalProperties>);
            }
            else
            {
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             commandResult.Exception,
                                                             TcGatewayUiResources.GetPropertiesMessageTopic);
                this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
                this.UpdateAdditionalPropertiesGridWithEmptyData();
            }
        }

        private bool PopulateRevisionProperties(ITcGatewayBrowsable selectedBrowsable)
        {
            if (selectedBrowsable == null)
            {
                return false;
            }

            var revisionPropertiesPopulated = true;
            NameObjectCollection parameterSetCollection = new NameObjectCollection() { { "TcGatewayObject", selectedBrowsable.TcGatewayObject } };
            CommandResult commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                      "TcGateway.Bl.BlGetRevisionAndDatasetObjectProperties",
                                                                      new[] { selectedBrowsable.TcGatewayObject },
                                                                      parameterSetCollection,
                                                                      true);

            if (commandResult.ReturnCode != CommandReturnCodes.Error)
            {
                // The passed result is cast to a list of property sets, and each set is sorted by
                // IsDataset; when several sets of one kind exist, the last one wins.
                IList<ITcGatewayObjectProperties> properties = (IList<ITcGatewayObjectProperties>)commandResult.ReturnValue;

                ITcGatewayBrowsable rootBrowsable = this.CreateRootBrowsableObject();
                ITcGatewayObjectProperties datasetProperties = null;
                ITcGatewayObjectProperties revisionProps = null;
                // Both a dataset entry and a revision entry are needed to build the side-by-side
                // rows. When either is missing, the grid is updated with an empty properties view.
                this.ShowPropertiesGridWIthEmptyBrowsables(RevisionPropertiesGridView);
                if (properties != null && properties.Count > 0)
                {
                    foreach (var property in properties)
                    {
                        if (property.IsDataset)
                            datasetProperties = property;
                        else
                            revisionProps = property;
                    }

                    if (datasetProperties != null && revisionProps != null)
                    {
                        this.ShowPropertiesGridWithRevisionBrowsables(selectedBrowsable, revisionProps, datasetProperties, rootBrowsable);
                    }
                }

                // The grid is updated with whichever provider is current: the revision rows or the
                // empty placeholder.
                this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_PropertiesGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.DefaultGridPresentation);
            }
            else
            {
                // On error all three detail grids are emptied and Open is disabled; returning
                // false keeps the caller from requesting custom properties and link info.
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             commandResult.Exception,
                                                             TcGatewayUiResources.GetPropertiesMessageTopic);
                this.m_OpenButton.Enabled = this.m_CheckOutCheckBox.Enabled = false;
                this.UpdatePropertiesGridWithEmptyData();
                this.UpdateAdditionalPropertiesGridWithEmptyData();
                this.UpdateLinkInfoGridWithEmptyData();
                revisionPropertiesPopulated = false;
            }
            return revisionPropertiesPopulated;
        }

        private bool PopulateItemProperties(ITcGatewayBrowsable selectedBrowsable)
        {
            var itemPropertiesPopulated = true;
            if (selectedBrowsable == null)
            {
                return false;
            }

            NameObjectCollection parameterSetCollection = new NameObjectCollection() { { "TcGatewayObject", selectedBrowsable.TcGatewayObject } };
            CommandResult commandResult = this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext,
                                                                      "TcGateway.Bl.BlGetItemProperties",
                                                                      new[] { selectedBrowsable.TcGatewayObject },
                                                                      parameterSetCollection,
                                                                      true);

            if (commandResult.ReturnCode != CommandReturnCodes.Error)
            {
                // An item has a single property set; when it is null the properties grid keeps its
                // previous content.
                ITcGatewayObjectProperties itemProperties = (ITcGatewayObjectProperties)commandResult.ReturnValue;
                ITcGatewayBrowsable rootBrowsable = this.CreateRootBrowsableObject();
                if (itemProperties != null)
                {
                    this.ShowPropertiesGridWithItemBrowsables(selectedBrowsable, itemProperties, rootBrowsable);
                    this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_PropertiesGrid, this.m_WorkingContext, this.m_GridSupportFactory, Supports.DefaultGridPresentation);
                }
        }
            else
            {
                // On error the three detail grids are emptied and false is returned.
                this.m_TcGatewayFeebackMessagesHelper.DisplayMessageBox(this.m_FeedbackService,
                                                             this.m_CommandProcessor,
                                                             commandResult.Exception,
                                                             TcGatewayUiResources.GetPropertiesMessageTopic);
                this.UpdatePropertiesGridWithEmptyData();
                this.UpdateAdditionalPropertiesGridWithEmptyData();
                this.UpdateLinkInfoGridWithEmptyData();
                itemPropertiesPopulated = false;
            }
            return itemPropertiesPopulated;
        }

        private void ShowPropertiesGridWithRevisionBrowsables(ITcGatewayBrowsable selectedBrowsable, ITcGatewayObjectProperties revisionValueProperties, ITcGatewayObjectProperties datasetProperties, ITcGatewayBrowsable rootBrowsable)
        {
            // Builds the six revision rows under the root and stores a flat revision-view
            // provider.
            BrowsableCollection properties = this.RevisionPropertiesBrowsableCollection(selectedBrowsable, revisionValueProperties, datasetProperties);
            rootBrowsable.Children = properties;
            this.SetFlatGridSupportFactory(rootBrowsable, RevisionPropertiesGridView);
        }

        private void SetFlatGridSupportFactory(ITcGatewayBrowsable rootBrowsable, string viewName)
        {
            // Loads a generic browser, initialises it with the given view id and stores a flat
            // provider over the root in m_GridSupportFactory; nothing changes on screen until
            // UpdateGrid is called.
            IGenericBrowser genericBrowser = (IGenericBrowser)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser"));
            genericBrowser.InitBrowser(viewName);
            this.m_GridSupportFactory = new PropertiesGridSupportProvider(genericBrowser, rootBrowsable, ViewDataStructure.Flat);
        }

        private void ShowPropertiesGridWithItemBrowsables(ITcGatewayBrowsable selectedBrowsable, ITcGatewayObjectProperties itemProperties, ITcGatewayBrowsable rootBrowsable)
            {
            BrowsableCollection properties = this.ItemPropertiesBrowsableCollection(selectedBrowsable, itemProperties);
                rootBrowsable.Children = properties;
            this.SetFlatGridSupportFactory(rootBrowsable, PropertiesGridView);
            }

        /// <summary>
        /// Creates a root with one empty placeholder row for the given view, so the grid shows the
        /// view's columns without data.
        /// </summary>
        private void ShowPropertiesGridWIthEmptyBrowsables(string genericBrowsableViewId)
        {
            ITcGatewayBrowsable rootBrowsable = this.CreateRootBrowsableObject();

            BrowsableCollection emptyPropertiesCollection = new BrowsableCollection();
            emptyPropertiesCollection.Add(new TcGatewayEmptyBrowsable(this.m_WorkingContext, null, string.Empty, string.Empty)); ;
            rootBrowsable.Children = emptyPropertiesCollection;
            IGenericBrowser genericBrowser = (IGenericBrowser)(this.m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser"));
            genericBrowser.InitBrowser(genericBrowsableViewId);
            this.m_GridSupportFactory = new PropertiesGridSupportProvider(genericBrowser, rootBrowsable, ViewDataStructure.Flat);
        }

        private BrowsableCollection ItemPropertiesBrowsableCollection(ITcGatewayBrowsable selectedBrowsable, ITcGatewayObjectProperties itemProperties)
        {
            // Six rows in fixed order: type, owner, access, last modified, status, description.
            // Each row pairs a localized label with the item value.
            BrowsableCollection collection = new BrowsableCollection();
            TcGatewayItemPropertiesBrowsable typeProperty = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.TypeProperty, itemProperties.DisplayName);
            TcGatewayItemPropertiesBrowsable ownerProperty = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.OwnerProperty, itemProperties.OwningUser);
            TcGatewayItemPropertiesBrowsable accessProperty = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.AccessProperty, this.TcReadWriteAccessEnumLocalizedStringLookUp(itemProperties.ReadWriteAccess));
            TcGatewayItemPropertiesBrowsable lastModifiedProperty = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.LastModifiedProperty, itemProperties.LastModified);
            string statusProperty = this.GetPropertyStatus(itemProperties);
            TcGatewayItemPropertiesBrowsable status = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.StatusProperty, statusProperty);
            TcGatewayItemPropertiesBrowsable descriptionProperty = new TcGatewayItemPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.DescriptionProperty, itemProperties.Description);
            collection.Add(typeProperty);
            collection.Add(ownerProperty);
            collection.Add(accessProperty);
            collection.Add(lastModifiedProperty);
            collection.Add(status);
            collection.Add(descriptionProperty);
            return collection;
        }

        /// <summary>
        /// Write and Read map to localized texts; any other value gives an empty cell.
        /// </summary>
        private string TcReadWriteAccessEnumLocalizedStringLookUp(TcReadWriteAccess readWriteAccessEnum)
        {
            switch (readWriteAccessEnum)
            {
                case TcReadWriteAccess.Write:
                    return TcGatewayUiResources.WriteAccess;
                case TcReadWriteAccess.Read:
                    return TcGatewayUiResources.ReadAccess;
                default:
                    return "";
            }
        }

        private string GetPropertyStatus(ITcGatewayObjectProperties properties)
        {
            string propertyStatus;
            // None and Released map to their localized texts. Any other status is appended to the
            // CheckedOutBy text: a status S gives CheckedOutBy followed by S.
            switch (properties.Status)
            {
                case "None":
                    propertyStatus = TcGatewayUiResources.NoneStatus;
                    break;
                case "Released":
                    propertyStatus = TcGatewayUiResources.ReleasedStatus;
                    break;
                default:
                    propertyStatus = TcGatewayUiResources.CheckedOutBy + properties.Status;
                    break;
            }
            return propertyStatus;
        }

        private BrowsableCollection RevisionPropertiesBrowsableCollection(ITcGatewayBrowsable selectedBrowsable, ITcGatewayObjectProperties revisionProps, ITcGatewayObjectProperties datasetProperties)
        {
            BrowsableCollection collection = new BrowsableCollection();
            // The same six rows as the item view, each with a revision value and a dataset value.
            // The description row carries only the revision value and an empty dataset cell.
            TcGatewayRevsionPropertiesBrowsable typeProperty = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.TypeProperty, revisionProps.DisplayName, datasetProperties.DisplayName);
            TcGatewayRevsionPropertiesBrowsable ownerProperty = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.OwnerProperty, revisionProps.OwningUser, datasetProperties.OwningUser);
            TcGatewayRevsionPropertiesBrowsable accessProperty = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.AccessProperty, this.TcReadWriteAccessEnumLocalizedStringLookUp(revisionProps.ReadWriteAccess), TcReadWriteAccessEnumLocalizedStringLookUp(datasetProperties.ReadWriteAccess));
            TcGatewayRevsionPropertiesBrowsable lastModifiedProperty = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.LastModifiedProperty, revisionProps.LastModified, datasetProperties.LastModified);

            string dataSetStatusProperty = this.GetPropertyStatus(datasetProperties);
            string revisionStatusProperty = this.GetPropertyStatus(revisionProps);
            TcGatewayRevsionPropertiesBrowsable status = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.StatusProperty, revisionStatusProperty, dataSetStatusProperty);
            TcGatewayRevsionPropertiesBrowsable descriptionProperty = new TcGatewayRevsionPropertiesBrowsable(this.m_WorkingContext, selectedBrowsable.TcGatewayObject, TcGatewayUiResources.DescriptionProperty, revisionProps.Description, string.Empty);

            collection.Add(typeProperty);
            collection.Add(ownerProperty);
            collection.Add(accessProperty);
            collection.Add(lastModifiedProperty);
            collection.Add(status);
            collection.Add(descriptionProperty);
            return collection;
        }

        #endregion

        #region Link Info Seleciton 

        private BrowsableCollection GetLinkInfoBrowsableCollection(IEnumerable<ITcGatewayObject> linkedLibraries)
        {
            // One link-info row per linked library, in the order the command returned them.
            BrowsableCollection linkInfBrowsables = new BrowsableCollection();
            foreach (var linkedLibrary in linkedLibraries)
        {
                TcGatewayLinkInfoBrowsable tcGatewayLinkInfoBrowsable = new TcGatewayLinkInfoBrowsable(linkedLibrary);
                linkInfBrowsables.Add(tcGatewayLinkInfoBrowsable);
        }
            return linkInfBrowsables;
    }

        #endregion
        /// <summary>
        /// Tries to open the file with the requested access while letting others only read. An
        /// IOException, such as a sharing violation, counts as locked; other exceptions are not
        /// caught, and a stream that did open is closed at once.
        /// </summary>
        private bool CheckIfFileIsLocked(string path, FileAccess fileAccess)
        {
            var isFileLocked = false;
            FileStream streamToLockCheck = null;
            try
            {
                streamToLockCheck = new FileStream(path, FileMode.Open, fileAccess, FileShare.Read);
            }
            catch (IOException)
            { 
                isFileLocked = true;
            }
            finally
            {
                if (streamToLockCheck != null)
                {
                    streamToLockCheck.Close();
                }
            }
            return isFileLocked;
        }

        private void SetSplitterMessage()
        {
            // Projects and libraries get different texts for the splitter's maximum-position
            // label.
            this.m_SpeedySplitter.MaximumPositionLabel = this.m_ObjectType == VersionedObjectType.Project
                    ? TcGatewayUiResources.SearchProjectSplitterText
                    : TcGatewayUiResources.SearchLibrarySplitterText;
        }

        /// <summary>
        /// Cancels the checkout through BlCancelCheckOut only when this click made one; otherwise
        /// it does nothing.
        /// </summary>
        private void RollbackIfCheckoutHappened(ITcGatewayObject tcGatewayObject)
        {
            if (this.m_CheckOutHappend)
            {
                var parameterSet = new NameObjectCollection(1) {{"TcGatewayObject", tcGatewayObject}};
                this.m_TcGatewayCommonUtils.CreateAndExecuteCommand(this.m_WorkingContext, "TcGateway.BL.BlCancelCheckOut",
                                                                      null, parameterSet,
                                                                                  true);
            }
        }
        #endregion
#region Dispose

/// <summary>
/// The error provider is disposed only when disposing and components is not null. The custom
/// property user control is disposed whenever disposing is true, before the base class dispose
/// runs.
/// </summary>
protected override void Dispose(bool disposing)
{
if (disposing && (components != null))
{

if (this.m_ErrorProvider != null)
{
    this.m_ErrorProvider.Dispose();
    this.m_ErrorProvider = null;
}
components.Dispose();
}
if (disposing && m_CustomPropertyGridDataUserControl != null)
    {
            m_CustomPropertyGridDataUserControl.Dispose();
    }
base.Dispose(disposing);
}

#endregion
}
}

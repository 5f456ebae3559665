/*
 * Builds and refreshes the grid that shows Teamcenter additional properties, and reads the edited
 * values back out. CreateGridUserControl copies at most one property set per mapping level. It
 * turns these into a flat collection of a header row followed by property rows for each set. It
 * then creates the grid on the first call and updates the same grid on later calls.
 * GetCustomPropertyGridData depends on that flat header-then-properties order to copy row values
 * back onto the copied properties. Edits to required values raise
 * AllRequiredCustomPropertiesValued once no required non-boolean property is left blank.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    #region using declarations

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.TcGateway.Basic;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;

    #endregion

    internal class CustomPropertyUserControlGrid : IDisposable
    {
        #region private fields

        private Grid m_PropertiesGrid;
        private BrowsableCollection m_BrowsablePropertyContainerCollection;
        private List<ITcAdditionalProperties> m_AdditionalProperties;
        private bool m_IsGridEditable;
        /// <summary>
        /// Round-trip date format: date, a literal T, 24-hour time and the UTC offset with a colon,
        /// always written with the invariant culture.
        /// </summary>
        private const string YyyyMmDdthhMmSszzz = "yyyy-MM-ddTHH:mm:sszzz";
        private const string CustompropertiesViewName = "Siemens.Automation.TcGateway.Ui.CustomPropertiesView";

        #endregion private fields

        #region ctor

        public CustomPropertyUserControlGrid()
        {
            this.m_AdditionalProperties = new List<ITcAdditionalProperties>();
        }

        #endregion ctor

        #region properties

        private IBrowsableGridCreatorWrapper m_BrowsableGridCreatorWrapper;

        /// <summary>
        /// Creates the wrapper lazily on first use. That single wrapper then both creates and
        /// updates m_PropertiesGrid.
        /// </summary>
        private IBrowsableGridCreatorWrapper BrowsableGridCreatorWrapper
        {
            get
            {
                return this.m_BrowsableGridCreatorWrapper ??
                       (this.m_BrowsableGridCreatorWrapper = new BrowsableGridCreatorWrapper());
            }
        }

        private ITcGatewayCommonUtils TcGatewayCommonUtils { get; set; }

        #endregion properties

        #region public methods

        /// <summary>
        /// Rebuilds the row data from additionalProperties. With showEmptyGrid true, or with no
        /// input, the grid gets a single placeholder row instead. Repeated calls reuse the same
        /// Grid instance, so callers get the same control back each time.
        /// </summary>
        public Grid CreateGridUserControl(List<ITcAdditionalProperties> additionalProperties,
                              IWorkingContext workingContext, bool isGridEditable, ITcGatewayCommonUtils tcGatewayCommonUtils, bool showEmptyGrid = false)
        {
            this.m_IsGridEditable = isGridEditable;
            this.TcGatewayCommonUtils = tcGatewayCommonUtils;
            this.m_AdditionalProperties = new List<ITcAdditionalProperties>();

            // Only the first set found for each level is copied, in the order None, Root, Workset,
            // Compound. That order is the section order in the grid. Any further sets with the
            // same level are dropped.
            if (additionalProperties != null && additionalProperties.Any() && !showEmptyGrid)
            {
                this.CloneTcAdditionalProperties(
                    additionalProperties.FirstOrDefault(s => s.PropertyMappingLevel == TcPropertyMappingLevel.None));
                this.CloneTcAdditionalProperties(
                    additionalProperties.FirstOrDefault(s => s.PropertyMappingLevel == TcPropertyMappingLevel.Root));
                this.CloneTcAdditionalProperties(
                    additionalProperties.FirstOrDefault(s => s.PropertyMappingLevel == TcPropertyMappingLevel.Workset));
                this.CloneTcAdditionalProperties(
                    additionalProperties.FirstOrDefault(s => s.PropertyMappingLevel == TcPropertyMappingLevel.Compound));
            }
            else
            {
                // The placeholder row has blank text for an intentionally empty grid, or a no-data
                // message otherwise. m_AdditionalProperties stays empty here, so
                // CreateBrowsablePropertyContainerCollection returns this one-row collection.
                var propertyContainer = new CustomAttributesBrowsablePropertyContainer(showEmptyGrid ? string.Empty : TcGatewayUiResources.TcItemTab_AdditionalProperties_NoDataGrid);
                this.m_BrowsablePropertyContainerCollection = new BrowsableCollection
                                                              {
                                                                  propertyContainer
                                                              };
            }

            var creatorProvider = this.CreateGridSupportFactory(workingContext,
                                                                this.CreateBrowsablePropertyContainerCollection(
                                                                    this.m_AdditionalProperties, workingContext));
            // The grid is created only once. Later calls pass the new creator provider to
            // UpdateGrid, so the control the caller already holds stays the same.
            if (this.m_PropertiesGrid == null)
            {
                this.m_PropertiesGrid = this.BrowsableGridCreatorWrapper.CreateGrid(workingContext, creatorProvider,
                                                  Supports.InitializationSupport
                                                   | Supports.BrowsingSupport
                                                   | Supports.EditionSupport
                                                   | Supports.RowHeaderColumnSupport);
            }
            else
            {
                this.BrowsableGridCreatorWrapper.UpdateGrid(this.m_PropertiesGrid, workingContext, creatorProvider,
                                                  Supports.InitializationSupport
                                                   | Supports.BrowsingSupport
                                                   | Supports.EditionSupport
                                                   | Supports.RowHeaderColumnSupport);
            }
            this.SetCategoryRowSettings();
            return this.m_PropertiesGrid;
        }

        /// <summary>
        /// Copies the current cell values back onto the copied properties and returns that same
        /// list, not a new one. For dates and lists of values it also converts the displayed value
        /// into its stored form.
        /// </summary>
        public List<ITcAdditionalProperties> GetCustomPropertyGridData()
        {
            if (this.m_AdditionalProperties == null)
            {
                return null; 
            }

            // index walks the flat container collection, which has a header row before each
            // section's property rows. Example: two sections with 2 and 1 properties give [H, P,
            // P, H, P]. The outer increment skips each header, so values are read from positions
            // 1, 2 and then 4.
            int index = 0;
            foreach (var additionalProperty in this.m_AdditionalProperties)
            {
                index++;
                foreach (var property in additionalProperty.MappedPropertiesList)
                {
                    // The hard cast assumes every row at these positions is a
                    // CustomAttributesBrowsablePropertyContainer holding a value cell under this
                    // name.
                    property.Value = (this.m_BrowsablePropertyContainerCollection[index] as CustomAttributesBrowsablePropertyContainer)[
                        "CustomPropertyPropertyValue"].PropertyValue;

                    if (property.PropertyType == TcMappedAttributeType.DateType && property.Value != null)
                    {
                        // DateEntryControl.MinDateTime is treated as "no date" and stored as null.
                        // Any other date is written as text in the round-trip format.
                        if ((DateTime) property.Value != DateEntryControl.MinDateTime)
                        {
                            property.Value =
                                ((DateTime) property.Value).ToString(YyyyMmDdthhMmSszzz, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            property.Value = null;
                        }
                    }
                    else if (property.PropertyType == TcMappedAttributeType.VariantListType &&
                             property.Value != null && property.LovAttributeValue != null)
                    {
                        // Only single-value and multi-value lists map a display text to a stored
                        // value. Other kinds of list keep the text as entered.
                        if (property.LovAttributeValue.LOVUsage == ListofValuesUsage.OneValue ||
                            property.LovAttributeValue.LOVUsage == ListofValuesUsage.ManyValues)
                        {
                            // The position in the display list picks the stored value at the same
                            // position. For example, displays ["Red", "Blue"] with values ["R",
                            // "B"] turn "Blue" into "B". An unknown text or a null display list
                            // gives -1 and leaves the value unchanged.
                            var selectedIndex = property.LovAttributeValue.ListOfDisplayValues?.IndexOf(property.Value.ToString()) ?? -1;
                            if (selectedIndex >= 0)
                            {
                                property.Value =
                                    property.LovAttributeValue.ListOfValues[selectedIndex];
                            }
                        }
                    }
                    // Moves to the next property row. After a section's last property, this leaves
                    // index on the next section's header.
                    index++;
                }
            }

            return this.m_AdditionalProperties;
        }

        /// <summary>
        /// Runs after each required value edit. Because it goes through GetCustomPropertyGridData,
        /// it also writes every current cell value back into m_AdditionalProperties.
        /// </summary>
        private void OnRequiredValuePropertyChanged(object sender, EventArgs eventArgs)
        {
            // The event fires only when no required property has a null or whitespace value.
            // Boolean properties are exempt, so they never block it.
            if (!this.GetCustomPropertyGridData().Any(s => s.MappedPropertiesList.Any(m => m.IsRequired && ((m.PropertyType != TcMappedAttributeType.BooleanType) && string.IsNullOrWhiteSpace(m.Value?.ToString())))))
            {
                this.AllRequiredCustomPropertiesValued?.Invoke(sender, eventArgs);
            }
        }

        #endregion public methods

        #region event handling

        public event EventHandler AllRequiredCustomPropertiesValued;
        #endregion event handling

        #region private methods

        /// <summary>
        /// A null set (no match for that level) is skipped. The grid works on the results of each
        /// property's Clone, held in a new TcAdditionalProperties, so the caller's list itself is
        /// not changed.
        /// </summary>
        private void CloneTcAdditionalProperties(ITcAdditionalProperties tcAdditionalPropertiese)
        {
            if (tcAdditionalPropertiese != null)
            {
                var properlist =
                    tcAdditionalPropertiese.MappedPropertiesList.Select(
                        iproperty => iproperty.Clone() as ITcProperty).ToList();

                var ainfo = new TcAdditionalProperties {MappedPropertiesList = properlist};
                ainfo.Name = tcAdditionalPropertiese.Name;
                ainfo.DisplayName = tcAdditionalPropertiese.DisplayName;
                ainfo.PropertyMappingLevel = tcAdditionalPropertiese.PropertyMappingLevel;

                this.m_AdditionalProperties.Add(ainfo);
            }
        }

        /// <summary>
        /// The disposal work and the finalizer share one guard, so the grid and the collection are
        /// disposed at most once.
        /// </summary>
        public void Dispose()
        {
            this.DisposeAndClearGridData();
            GC.SuppressFinalize(this);
        }

        private bool m_IsDisposed;

        private void DisposeAndClearGridData()
        {
            if (!this.m_IsDisposed)
            {
                this.m_PropertiesGrid?.Dispose();
                this.m_BrowsablePropertyContainerCollection?.Dispose();
                this.m_IsDisposed = true;
            }
        }
        ~CustomPropertyUserControlGrid()
        {
            this.DisposeAndClearGridData();
        }
        

        /// <summary>
        /// Wraps the container collection in the root browsable for the grid. If the generic
        /// browser cannot be loaded as IGenericBrowser, it stays null: InitBrowser is skipped and
        /// null goes to the provider.
        /// </summary>
        private AbstractSupportCreatorProvider CreateGridSupportFactory(IWorkingContext workingContext, IBrowsableCollection browsablePropertyContainerCollection)
        {
            IBrowsable rootObjectsParent =
                new CustomPropertiesGridRootBrowsable(browsablePropertyContainerCollection);

            var genericBrowser =
                workingContext.DlcManager.Load("Siemens.Automation.CommonServices.GenericBrowser") as
                    Siemens.Automation.CommonServices.IGenericBrowser;
            genericBrowser?.InitBrowser(CustompropertiesViewName);


            return new CustomPropertyGridStandardSupportCreatorProvider(genericBrowser,
                                                                       rootObjectsParent,
                                                                       ViewDataStructure.ViewDataFactory,
                                                                       browsablePropertyContainerCollection,
                                                                       this.m_IsGridEditable);
        }

        /// <summary>
        /// With no sections, the current collection is returned unchanged. After
        /// CreateGridUserControl's empty branch, that is the placeholder collection.
        /// </summary>
        private BrowsableCollection CreateBrowsablePropertyContainerCollection(
            List<ITcAdditionalProperties> additionalProperties, IWorkingContext workingContext)
        {
            if (additionalProperties == null || !additionalProperties.Any())
            {
                return this.m_BrowsablePropertyContainerCollection;
            }

            // A new collection replaces the field. Header and property rows are added in section
            // order, and GetCustomPropertyGridData's index walk relies on that order.
            this.m_BrowsablePropertyContainerCollection = new BrowsableCollection();

            foreach (var tcAdditionalProperties in additionalProperties)
            {
                this.AddSectionHeaderRowToContainer(tcAdditionalProperties);
                foreach (var mappedPropertiesList in tcAdditionalProperties.MappedPropertiesList)
                {
                    this.AddSectionPropertyRowToContainer(mappedPropertiesList, workingContext, tcAdditionalProperties.Name);
                }
            }
            return this.m_BrowsablePropertyContainerCollection;
        }

        private void AddSectionPropertyRowToContainer(ITcProperty tcProperty,
                                                      IWorkingContext workingContext, 
                                                      string teamcenterObjectType)
        {
            var propertyContainer = new CustomAttributesBrowsablePropertyContainer(tcProperty,
                                                                                   this.m_IsGridEditable,
                                                                                   workingContext, this.TcGatewayCommonUtils, teamcenterObjectType);
            // Each property row reports changes to required values here. This is how
            // AllRequiredCustomPropertiesValued can fire while the user edits.
            propertyContainer.RequiredValuePropertyChanged += this.OnRequiredValuePropertyChanged;
            this.m_BrowsablePropertyContainerCollection.Add(propertyContainer);
        }

        /// <summary>
        /// A header row is a container built from the display name alone. This is the same
        /// constructor the placeholder row uses.
        /// </summary>
        private void AddSectionHeaderRowToContainer(ITcAdditionalProperties tcAdditionalProperties)
        {
            this.m_BrowsablePropertyContainerCollection.Add(
                new CustomAttributesBrowsablePropertyContainer(
                    tcAdditionalProperties.DisplayName));
        }

        /// <summary>
        /// Runs after the grid is created or updated. After DoOperation it sets the display
        /// hierarchy again, on the property name column, and turns indentation back on.
        /// </summary>
        private void SetCategoryRowSettings()
        {
            if (this.m_PropertiesGrid == null)
            {
                return;
            }

            this.m_PropertiesGrid.DoOperation();
            this.m_PropertiesGrid.Body.SetDisplayHierarchy("CustomPropertyPropertyName");
            // Indentation is set here only when Body is itself a Grid. Otherwise the call is
            // skipped.
            var grid = this.m_PropertiesGrid.Body as Grid;
            if (grid != null)
            {
                grid.DisplayIndentations = true;
            }
        }
        #endregion private methods
    }
}

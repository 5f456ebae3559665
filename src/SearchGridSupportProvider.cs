/*
 * Builds the search grid's support objects by overriding the standard creator's factory methods.
 * Column support, browsing support and tooltip support are replaced with the search-grid classes
 * defined alongside. The browsing support wraps a SearchGridBrowsableProvider created from the
 * constructor's browser and view data structure.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Automation.TcGateway.Ui
{
  internal class SearchGridSupportProvider : StandardSupportCreatorProvider
  {
    /// <summary>
    /// Kept so that OnCreateBrowsingSupport can build the browsable provider from the same browser
    /// and view data structure that were passed to the constructor.
    /// </summary>
    private readonly IGenericBrowser m_GenericBrowser;
    private readonly ViewDataStructure m_ViewDataStructure;

    internal SearchGridSupportProvider(IGenericBrowser genericBrowser, IBrowsable rootObjectsParent, ViewDataStructure viewDataStructure) : base(genericBrowser, rootObjectsParent, viewDataStructure)
    {
      m_GenericBrowser = genericBrowser;
      m_ViewDataStructure = viewDataStructure;
    }

    protected override IColumnSupport OnCreateColumnSupport()
    {
      // Uses the base class's RootObjectsParent and GenericBrowser properties rather than the
      // stored field.
      return new SearchGridColumnSupport(RootObjectsParent, GenericBrowser);
    }

    protected override IBrowsingSupport OnCreateBrowsingSupport()
    {
      StandardBrowsableProvider browsableProvider = new SearchGridBrowsableProvider(m_GenericBrowser, BrowsableCollectionBehavior.AvailableNow);
      return new StandardBrowsingSupport(RootObjectsParent, browsableProvider, m_ViewDataStructure);
    }

    protected override IToolTipSupport OnCreateToolTipSupport()
    {
      return new SearchGridToolTipSupport();
    }
  }
}

/*
 * Supplies the browsable grid framework with the custom parts of the property grid. These are
 * column support, view data support, initialization (layout) support and tool tip support. The
 * browser, root parent and view data structure go to the base class. The property container
 * collection and the editable flag are kept here and passed on only to the view data support. That
 * view data support then builds the grid rows from them.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    #region using declarations

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;

    #endregion using declarations

    internal class CustomPropertyGridStandardSupportCreatorProvider : StandardSupportCreatorProvider
    {
        #region private fields

        private readonly IBrowsableCollection m_BrowsablePropertyContainerCollection;
        private readonly bool m_IsGridEditable;

        #endregion private fields

        #region ctor

        /// <summary>
        /// The rootObjectsParent given here is what OnCreateColumnSupport later reads back through
        /// RootObjectsParent. The same goes for genericBrowser and GenericBrowser.
        /// </summary>
        public CustomPropertyGridStandardSupportCreatorProvider(IGenericBrowser genericBrowser,
                                                          IBrowsable rootObjectsParent,
                                                          ViewDataStructure viewDataStructure,
                                                          IBrowsableCollection browsablePropertyContainerCollection,bool isGridEditable)
            : base(genericBrowser, rootObjectsParent, viewDataStructure)
        {
            this.m_BrowsablePropertyContainerCollection = browsablePropertyContainerCollection;
            this.m_IsGridEditable = isGridEditable;
        }

        #endregion ctor
        
        #region methods

        protected override IColumnSupport OnCreateColumnSupport()
        {
            return new CustomPropertiesGridColumnSupport(this.RootObjectsParent, this.GenericBrowser);
        }

        /// <summary>
        /// Each call makes a new view data support over the same collection and editable flag. A
        /// grid that is rebuilt therefore shows the collection that was passed to this provider.
        /// </summary>
        protected override ICustomViewDataSupport OnCreateCustomViewDataSupport()
        {
            return new CustomPropertyCustomViewDataSupport(this.m_BrowsablePropertyContainerCollection,
                                                      this.m_IsGridEditable);
        }

        protected override IInitializationSupport OnCreateInitializationSupport()
        {
            return new CustomPropertyGridInitializationSupport();
        }

        protected override IToolTipSupport OnCreateToolTipSupport()
        {
            return new CustomPropertiesStandardToolTipSupport();
        }

        #endregion methods
    }
}

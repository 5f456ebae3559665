/*
 * Sets up a read-only grid of multi-line text for showing browsable properties. The support
 * provider is the entry point: the grid framework asks it for column, browsing and initialization
 * supports, and it returns the three custom classes below. The column support makes every column
 * resizable, draws cells as multi-line strings and creates no cell editors. The initialization
 * support switches the grid body to multi-line layout, and the browsing support loads rows through
 * a browsable provider set to return revised objects.
 */
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
    #region Properites ColumnSupport
    class PropertiesGridColumnSupport : StandardColumnSupport
    {
        public PropertiesGridColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser)
            : base(rootObjectsParent, genericBrowser)
        {

        }

        /// <summary>
        /// Takes the columns built by the base class, changes each one in place and returns that
        /// same list, so base columns are kept and only their look changes.
        /// </summary>
        protected override IList<BrowsableGridColumnInfo> OnCreateColumnInfos()
        {
            IList<BrowsableGridColumnInfo> columns = base.OnCreateColumnInfos();

            foreach (BrowsableGridColumnInfo columnInfo in columns)
            {
                columnInfo.AllowResize = true;
                // Each column gets its own painter instance with multi-line enabled, so long
                // property values wrap instead of being clipped.
                columnInfo.CellPainter = new StringCellPainter()
                {
                    MultiLine = Enabled.Enabled
                };
            }

            return columns;
        }

        protected override CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo)
        {
            // No column gets an editor from this override, which keeps the grid view-only.
            return null;
        }
    }
    #endregion
    #region PropertiesGridInitializationSupport
    class PropertiesGridInitializationSupport : AbstractInitializationSupport
    {
        protected override void OnSetLayout(Grid grid)
        {
            // A null grid throws before any layout is touched.
            if (grid == null)
                throw new System.ArgumentNullException("grid");

            grid.Body.GridLayout.MultiLine = true;
        }
    }
    #endregion
    #region PropertiesGridSupportProvider
    class PropertiesGridSupportProvider : StandardSupportCreatorProvider
    {
        /// <summary>
        /// These hold the same browser and view data structure that were passed to the base
        /// constructor, so OnCreateBrowsingSupport can build its own provider from them.
        /// </summary>
        IGenericBrowser m_GenericBrowser;
        ViewDataStructure m_ViewDataStructure;

        internal PropertiesGridSupportProvider(IGenericBrowser genericBrowser, IBrowsable rootObjectsParent, ViewDataStructure viewDataStructure)
            : base(genericBrowser, rootObjectsParent, viewDataStructure)
        {
            m_GenericBrowser = genericBrowser;
            m_ViewDataStructure = viewDataStructure;
        }

        protected override IColumnSupport OnCreateColumnSupport()
        {
            return new PropertiesGridColumnSupport(this.RootObjectsParent, this.GenericBrowser);
        }

        protected override IBrowsingSupport OnCreateBrowsingSupport()
        {
            // ReturnRevisedObjects is the collection behavior handed to the provider used for
            // every row this grid loads.
            StandardBrowsableProvider provider = new StandardBrowsableProvider(m_GenericBrowser, BrowsableCollectionBehavior.ReturnRevisedObjects);
            return new StandardBrowsingSupport(this.RootObjectsParent, provider, m_ViewDataStructure);
        }

        protected override IInitializationSupport OnCreateInitializationSupport()
        {
            return new PropertiesGridInitializationSupport();
        }
    }
    #endregion
}

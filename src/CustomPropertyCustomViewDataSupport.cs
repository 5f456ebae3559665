/*
 * Builds the view data for the custom property grid when the grid framework asks for it. Each
 * Create call returns a new CategoryRowViewData over the same stored property container collection
 * and editable flag.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.FrameApplication.BrowsableGridSupport;
    using Siemens.Automation.UI.Controls.Grid;

    internal class CustomPropertyCustomViewDataSupport: ICustomViewDataSupport
    {
        private readonly IBrowsableCollection m_BrowsablePropertyContainerCollection;
        private readonly bool m_IsGridEditable;

        public CustomPropertyCustomViewDataSupport(IBrowsableCollection browsablePropertyContainerCollection, bool isGridEditable)
        {
            this.m_BrowsablePropertyContainerCollection = browsablePropertyContainerCollection;
            this.m_IsGridEditable = isGridEditable;
        }

        public IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport)
        {
            // The column and browsing supports passed in are not used. The rows come only from the
            // collection given at construction.
            return new CategoryRowViewData(this.m_BrowsablePropertyContainerCollection,this.m_IsGridEditable);
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool TakeOwnership  => true;
    }
}

// Stand-in for the host application's generic browser and browsable-grid support: grid views (the
// columns registered under a view ID), and the creator that builds a grid from a provider of
// column, browsing, view-data, initialization and tooltip supports (not the real framework).
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.CommonServices
{
    /// <summary>A column of a grid view: the attribute it shows, its header text and width.</summary>
    public class GridViewColumn
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public int Width { get; set; }
    }

    /// <summary>Browses objects in the layout of a registered grid view.</summary>
    public interface IGenericBrowser
    {
        void InitBrowser(string viewId);
        IList<GridViewColumn> Columns { get; }
    }

    /// <summary>The generic browser; every Load gives a new one, so each grid keeps its own view.</summary>
    public class GenericBrowserDlc : IGenericBrowser
    {
        private readonly IDictionary<string, List<GridViewColumn>> m_Views;
        private List<GridViewColumn> m_Columns = new List<GridViewColumn>();

        public GenericBrowserDlc(IDictionary<string, List<GridViewColumn>> views) { m_Views = views; }

        public IList<GridViewColumn> Columns { get { return m_Columns; } }

        public void InitBrowser(string viewId)
        {
            if (!m_Views.TryGetValue(viewId, out m_Columns))
            {
                throw new InvalidOperationException("No grid view registered with the ID " + viewId);
            }
        }
    }
}

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport
{
    [Flags]
    public enum Supports
    {
        InitializationSupport = 1,
        BrowsingSupport = 2,
        EditionSupport = 4,
        RowHeaderColumnSupport = 8,
        FilterSupport = 16,
        DefaultGridPresentation = InitializationSupport | BrowsingSupport | RowHeaderColumnSupport,
        FilterableGridPresentation = DefaultGridPresentation | FilterSupport
    }

    /// <summary>Flat: the root's children only; Tree: rows expand to their related objects; ViewDataFactory: a custom view data makes the rows.</summary>
    public enum ViewDataStructure { Flat, Tree, ViewDataFactory }

    [Flags]
    public enum GridParts { Body = 1, ColumnHeader = 2, RowHeader = 4, All = Body | ColumnHeader | RowHeader }

    public class BrowsableGridColumnInfo
    {
        public BrowsableGridColumnInfo(string columnName) { ColumnName = columnName; }

        public string ColumnName { get; private set; }
        public string Text { get; set; }
        public int Width { get; set; }
        public bool DisplaysHierarchy { get; set; }
        public bool AllowResize { get; set; }
        public CellPainter CellPainter { get; set; }
        public CellEditor CellEditor { get; set; }
        public object CellDescriptionFactory { get; set; }
    }

    public interface IColumnSupport
    {
        IList<GridColumn> CreateColumns();
    }

    /// <summary>The columns of the generic browser's view, each with a painter and an editor.</summary>
    public class StandardColumnSupport : IColumnSupport
    {
        private readonly IGenericBrowser m_GenericBrowser;

        public StandardColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser)
        {
            m_GenericBrowser = genericBrowser;
        }

        protected virtual IList<BrowsableGridColumnInfo> OnCreateColumnInfos()
        {
            return m_GenericBrowser.Columns.Select(c => new BrowsableGridColumnInfo(c.Name) { Text = c.Text, Width = c.Width }).ToList();
        }

        protected virtual CellPainter OnCreatePainter(BrowsableGridColumnInfo columnInfo) { return new StringCellPainter(); }

        protected virtual CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo) { return null; }

        public IList<GridColumn> CreateColumns()
        {
            var columns = new List<GridColumn>();
            foreach (BrowsableGridColumnInfo info in OnCreateColumnInfos())
            {
                columns.Add(new GridColumn(info.ColumnName)
                {
                    Caption = info.Text ?? info.ColumnName,
                    Width = info.Width > 0 ? info.Width : 120,
                    AllowResize = info.AllowResize,
                    DisplaysHierarchy = info.DisplaysHierarchy,
                    Painter = info.CellPainter ?? OnCreatePainter(info),
                    Editor = info.CellEditor ?? OnCreateEditor(info)
                });
            }
            return columns;
        }
    }

    public interface IBrowsingSupport
    {
        IViewData CreateViewData(IEnumerable<string> columnIdentifiers);
    }

    /// <summary>Rows of the root's related objects; in a tree each row expands to its own.</summary>
    public class StandardBrowsingSupport : IBrowsingSupport
    {
        private readonly IBrowsable m_RootObjectsParent;
        private readonly StandardBrowsableProvider m_Provider;
        private readonly ViewDataStructure m_Structure;

        public StandardBrowsingSupport(IBrowsable rootObjectsParent, StandardBrowsableProvider browsableProvider, ViewDataStructure viewDataStructure)
        {
            m_RootObjectsParent = rootObjectsParent;
            m_Provider = browsableProvider;
            m_Structure = viewDataStructure;
        }

        public IViewData CreateViewData(IEnumerable<string> columnIdentifiers)
        {
            return new BrowsableViewData(m_RootObjectsParent, m_Provider, m_Structure == ViewDataStructure.Tree, columnIdentifiers);
        }
    }

    /// <summary>Makes the view data itself instead of the browsing support.</summary>
    public interface ICustomViewDataSupport
    {
        IViewData Create(IColumnSupport columnSupport, IBrowsingSupport browsingSupport);
    }

    public interface IInitializationSupport
    {
        void SetLayout(Grid grid);
    }

    public abstract class AbstractInitializationSupport : IInitializationSupport
    {
        protected abstract void OnSetLayout(Grid grid);

        public void SetLayout(Grid grid) { OnSetLayout(grid); }
    }

    public interface IToolTipSupport
    {
        UI.Controls.ToolTipInfo CreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e);
    }

    public class StandardToolTipSupport : IToolTipSupport
    {
        protected virtual GridParts OnRequiredForGridParts { get { return GridParts.All; } }

        protected virtual UI.Controls.ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e) { return null; }

        public UI.Controls.ToolTipInfo CreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
        {
            return (OnRequiredForGridParts & GridParts.Body) != 0 ? OnCreateBodyToolTipInfo(body, e) : null;
        }
    }

    /// <summary>Hands the grid creator its supports (IColumnSupport, IBrowsingSupport, ...) as services.</summary>
    public abstract class AbstractSupportCreatorProvider : IServiceProvider
    {
        protected virtual IColumnSupport OnCreateColumnSupport() { return null; }
        protected virtual IBrowsingSupport OnCreateBrowsingSupport() { return null; }
        protected virtual ICustomViewDataSupport OnCreateCustomViewDataSupport() { return null; }
        protected virtual IInitializationSupport OnCreateInitializationSupport() { return null; }
        protected virtual IToolTipSupport OnCreateToolTipSupport() { return null; }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IColumnSupport)) return OnCreateColumnSupport();
            if (serviceType == typeof(IBrowsingSupport)) return OnCreateBrowsingSupport();
            if (serviceType == typeof(ICustomViewDataSupport)) return OnCreateCustomViewDataSupport();
            if (serviceType == typeof(IInitializationSupport)) return OnCreateInitializationSupport();
            if (serviceType == typeof(IToolTipSupport)) return OnCreateToolTipSupport();
            return null;
        }
    }

    /// <summary>The standard supports over a generic browser and the parent of the root objects.</summary>
    public class StandardSupportCreatorProvider : AbstractSupportCreatorProvider
    {
        private readonly ViewDataStructure m_ViewDataStructure;

        public StandardSupportCreatorProvider(IGenericBrowser genericBrowser, IBrowsable rootObjectsParent, ViewDataStructure viewDataStructure)
        {
            GenericBrowser = genericBrowser;
            RootObjectsParent = rootObjectsParent;
            m_ViewDataStructure = viewDataStructure;
        }

        protected IGenericBrowser GenericBrowser { get; private set; }
        protected IBrowsable RootObjectsParent { get; private set; }

        protected override IColumnSupport OnCreateColumnSupport() { return new StandardColumnSupport(RootObjectsParent, GenericBrowser); }

        protected override IBrowsingSupport OnCreateBrowsingSupport()
        {
            return new StandardBrowsingSupport(RootObjectsParent, new StandardBrowsableProvider(GenericBrowser, BrowsableCollectionBehavior.AvailableNow), m_ViewDataStructure);
        }

        protected override IToolTipSupport OnCreateToolTipSupport() { return new StandardToolTipSupport(); }
    }

    /// <summary>Builds a grid from a provider of supports, or fills an existing one again.</summary>
    public static class BrowsableGridCreator
    {
        public static Grid CreateGrid(Basics.IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports)
        {
            var grid = new Grid();
            UpdateGrid(grid, workingContext, supportCreationServiceProvider, requiredSupports);
            return grid;
        }

        public static void UpdateGrid(Grid grid, Basics.IWorkingContext workingContext, IServiceProvider supportCreationServiceProvider, Supports requiredSupports)
        {
            var columnSupport = supportCreationServiceProvider.GetService(typeof(IColumnSupport)) as IColumnSupport;
            var browsingSupport = supportCreationServiceProvider.GetService(typeof(IBrowsingSupport)) as IBrowsingSupport;
            var customViewData = supportCreationServiceProvider.GetService(typeof(ICustomViewDataSupport)) as ICustomViewDataSupport;
            var toolTips = supportCreationServiceProvider.GetService(typeof(IToolTipSupport)) as IToolTipSupport;
            IList<GridColumn> columns = columnSupport?.CreateColumns() ?? new List<GridColumn>();
            IViewData data = customViewData != null
                ? customViewData.Create(columnSupport, browsingSupport)
                : browsingSupport?.CreateViewData(columns.Select(c => c.Identifier));
            Func<GridCell, string> toolTip = null;
            if (toolTips != null) toolTip = cell => toolTips.CreateBodyToolTipInfo(grid.Body, new GridToolTipInfoEventArgs(cell))?.Text?.ToString();
            grid.Setup(columns, data, toolTip, (requiredSupports & Supports.EditionSupport) != 0, (requiredSupports & Supports.FilterSupport) != 0);
            (supportCreationServiceProvider.GetService(typeof(IInitializationSupport)) as IInitializationSupport)?.SetLayout(grid);
            grid.DoOperation();
        }
    }

    /// <summary>The rows of a browsable grid: the root's related objects, each cell an adapter of the row's property container.</summary>
    internal class BrowsableViewData : UI.Controls.Grid.ViewData
    {
        private readonly StandardBrowsableProvider m_Provider;
        private readonly bool m_IsTree;
        private readonly HashSet<object> m_Expanded = new HashSet<object>();

        public BrowsableViewData(IBrowsable root, StandardBrowsableProvider provider, bool isTree, IEnumerable<string> columnIdentifiers)
        {
            m_Provider = provider;
            m_IsTree = isTree;
            ContainsHierarchyData = isTree;
            foreach (string column in columnIdentifiers) AddColumn(column, column);
            if (root != null) Insert(AreaDescription.TopRow, m_Provider.GetChildren(root), 0);
        }

        internal override ObjectAttribute CreateAttribute(object rowIdent, string columnIdentifier)
        {
            var container = (rowIdent as IServiceProvider)?.GetService(typeof(IPropertyContainer)) as IPropertyContainer ?? rowIdent as IPropertyContainer;
            return new ObjectAttribute { ReferringObject = rowIdent, MemberName = columnIdentifier, PropertyAdapter = container?[columnIdentifier] };
        }

        public override bool HasChildRow(object rowIdent) { return m_IsTree && m_Provider.HasChildren((IBrowsable)rowIdent); }

        public override bool IsRowExpanded(object rowIdent) { return m_Expanded.Contains(rowIdent); }

        public override int ExpandRow(object rowIdent)
        {
            if (!m_Expanded.Add(rowIdent)) return 0;
            int before = GetRowCount();
            Insert(rowIdent, m_Provider.GetChildren((IBrowsable)rowIdent), GetHierarchyLevel(rowIdent) + 1);
            return GetRowCount() - before;
        }

        public override int CollapseRow(object rowIdent)
        {
            if (!m_Expanded.Remove(rowIdent)) return 0;
            int level = GetHierarchyLevel(rowIdent);
            int index = Rows.IndexOf(rowIdent) + 1;
            var descendants = new List<object>();
            while (index + descendants.Count < Rows.Count && GetHierarchyLevel(Rows[index + descendants.Count]) > level) descendants.Add(Rows[index + descendants.Count]);
            foreach (object descendant in descendants) m_Expanded.Remove(descendant);
            DeleteRows(descendants.ToArray());
            return descendants.Count;
        }

        private void Insert(object after, IBrowsableCollection children, int level)
        {
            if (children == null) return;
            foreach (IBrowsable child in children)
            {
                InsertRow(after, true, child, null);
                HierarchyAssociation[child] = level;
                after = child;
            }
        }
    }
}

namespace Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData
{
    /// <summary>Gives the children of a browsable (its related objects) and tells whether it has any.</summary>
    public class StandardBrowsableProvider
    {
        private readonly BrowsableCollectionBehavior m_ChildCollectionBehavior;

        public StandardBrowsableProvider(IGenericBrowser genericBrowser, BrowsableCollectionBehavior childCollectionBehavior)
        {
            m_ChildCollectionBehavior = childCollectionBehavior;
        }

        protected virtual IBrowsableCollection OnGetChildren(IBrowsable parent)
        {
            return parent.GetRelatedObjects(null, null, null, null, m_ChildCollectionBehavior);
        }

        protected virtual bool OnHasChildren(IBrowsable parent)
        {
            IBrowsableCollection children = OnGetChildren(parent);
            return children != null && children.Count > 0;
        }

        internal IBrowsableCollection GetChildren(IBrowsable parent) { return OnGetChildren(parent); }

        internal bool HasChildren(IBrowsable parent) { return OnHasChildren(parent); }
    }
}

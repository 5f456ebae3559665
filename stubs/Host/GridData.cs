// Stand-in for the host application's grid data model: the view data (rows, columns, hierarchy,
// categories) a grid shows, cell descriptions, object attributes, areas and selections (not the real control library).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.UI.Controls.Grid
{
    /// <summary>A switch of a painter; the names of one state share one value.</summary>
    public enum Enabled { False = 0, True = 1, Enabled = True }

    /// <summary>Whether a cell only shows its value or also takes input.</summary>
    public enum Editable { CanReadAndInputProperty, CanReadInfoProperty }

    public enum CellRestrictions { None, Static, ReadonlyCheckbox }

    public enum Alignment { Left, Middle, Right }

    public enum SelectionMode { Row, Object }

    public enum ViewMode { Presentation, MultiColumn }

    public enum ScrollMode { Auto, Constant }

    public class ItemHashtable : Hashtable { }

    /// <summary>
    /// One attribute of a row object: through the property adapter when there is one, else the
    /// public property named MemberName of ReferringObject.
    /// </summary>
    public class ObjectAttribute
    {
        public object ReferringObject { get; set; }
        public string MemberName { get; set; }
        public IPropertyAdapter PropertyAdapter { get; set; }

        private PropertyInfo Property
        {
            get { return ReferringObject == null || MemberName == null ? null : ReferringObject.GetType().GetProperty(MemberName, BindingFlags.Public | BindingFlags.Instance); }
        }

        internal bool IsReadOnly
        {
            get { return PropertyAdapter != null ? PropertyAdapter.ReadOnly : Property == null || !Property.CanWrite; }
        }

        internal Type ValueType
        {
            get { return PropertyAdapter != null ? PropertyAdapter.PropertyType : Property?.PropertyType; }
        }

        public object ReadAttribute()
        {
            if (PropertyAdapter != null) return PropertyAdapter.PropertyValue;
            PropertyInfo property = Property;
            return property == null ? null : property.GetValue(ReferringObject, null);
        }

        public void WriteAttribute(object value)
        {
            if (PropertyAdapter != null)
            {
                PropertyAdapter.PropertyValue = value;
                return;
            }
            PropertyInfo property = Property;
            if (property != null && property.CanWrite) property.SetValue(ReferringObject, value, null);
        }
    }

    /// <summary>How one cell shows and edits its content.</summary>
    public class CellDescription
    {
        public CellDescription(ObjectAttribute content) { Content = content ?? new ObjectAttribute(); }

        public ObjectAttribute Content { get; private set; }
        public CellPainter CellPainter { get; set; }
        public CellEditor CellEditor { get; set; }
        public CellRestrictions CellRestriction { get; set; }
    }

    /// <summary>A cell as the grid shows it: its row and column, description, painter and editor.</summary>
    public class GridCell
    {
        internal GridCell(object rowIdentifier, string columnIdentifier, CellDescription cellData, CellPainter painter, CellEditor editor)
        {
            RowIdentifier = rowIdentifier;
            ColumnIdentifier = columnIdentifier;
            CellData = cellData;
            Painter = painter;
            Editor = editor;
        }

        public object RowIdentifier { get; private set; }
        public string ColumnIdentifier { get; private set; }
        public CellDescription CellData { get; private set; }
        public CellPainter Painter { get; private set; }
        internal CellEditor Editor { get; private set; }
    }

    public class AreaDescription
    {
        /// <summary>Inserting at TopRow puts the row first.</summary>
        public static readonly object TopRow = new object();
        public static readonly string[] AllColumns = new string[0];

        public AreaDescription(string[] columnIdentifiers, object[] rowIdentifiers)
        {
            RowIdentifiers = rowIdentifiers;
        }

        public object[] RowIdentifiers { get; private set; }
    }

    public interface IAreaData
    {
        AreaDescription ContainedArea { get; }
    }

    internal class AreaData : IAreaData
    {
        public AreaData(AreaDescription area) { ContainedArea = area; }
        public AreaDescription ContainedArea { get; private set; }
    }

    /// <summary>The object a row header shows.</summary>
    public class RowHeaderObject
    {
        public RowHeaderObject(string rowCaption) { RowCaption = rowCaption; }
        public string RowCaption { get; private set; }
    }

    public interface IViewData
    {
        int GetRowCount();
    }

    /// <summary>
    /// The rows of a grid in display order. A row is an identifier object; its cells are the
    /// members (column member names) of the objects in RowCellAssoc[row], else of the row itself.
    /// Rows may carry a hierarchy level (HierarchyAssociation) and may be category rows that span
    /// the grid. Subclasses add rows with InsertRow and decide how rows expand and collapse.
    /// </summary>
    public class ViewData : IViewData
    {
        private readonly List<object> m_Rows = new List<object>();
        private readonly List<KeyValuePair<string, string>> m_Columns = new List<KeyValuePair<string, string>>();
        private readonly HashSet<object> m_Categories = new HashSet<object>();

        protected Hashtable RowCellAssoc { get; } = new Hashtable();
        protected Hashtable HierarchyAssociation { get; } = new Hashtable();
        protected bool ContainsHierarchyData { get; set; }

        internal IList<object> Rows { get { return m_Rows; } }

        public int GetRowCount() { return m_Rows.Count; }

        /// <summary>Registers a column: its identifier and the member its cells show.</summary>
        protected void AddColumn(string columnIdentifier, string memberName, object defaultValue = null, int kind = 0)
        {
            m_Columns.Add(new KeyValuePair<string, string>(columnIdentifier, memberName));
        }

        /// <summary>Inserts a row below the starting row (directionFlag true) or above it; at TopRow it comes first.</summary>
        public virtual IAreaData InsertRow(object startingRowIdent, bool directionFlag, object newRowIdent, IList unaffectedColumns)
        {
            int index = m_Rows.IndexOf(startingRowIdent);
            index = index < 0 ? 0 : (directionFlag ? index + 1 : index);
            m_Rows.Insert(index, newRowIdent);
            if (!RowCellAssoc.ContainsKey(newRowIdent)) RowCellAssoc[newRowIdent] = new ArrayList();
            return new AreaData(new AreaDescription(AreaDescription.AllColumns, new[] { newRowIdent }));
        }

        /// <summary>Inserts a category row: it spans the grid and shows its category member.</summary>
        protected IAreaData InsertCategory(object startingRowIdent, bool directionFlag, object category, IList unaffectedColumns)
        {
            m_Categories.Add(category);
            return InsertRow(startingRowIdent, directionFlag, category, unaffectedColumns);
        }

        /// <summary>Inserts a child row directly below its parent.</summary>
        protected void InsertChild(object parentRowIdent, object childRowIdent, out IAreaData childArea, IAreaData parentArea)
        {
            childArea = InsertRow(parentRowIdent, true, childRowIdent, null);
        }

        protected IAreaData RetrieveAreaData(AreaDescription area) { return new AreaData(area); }

        protected void DeleteRows(object[] rowIdentifiers)
        {
            foreach (object row in rowIdentifiers) m_Rows.Remove(row);
        }

        public virtual CellDescription CellDescriptionFactory(ObjectAttribute objAttribute, ItemHashtable itemHash, string colIdent, object rowIdent)
        {
            return new CellDescription(objAttribute);
        }

        public virtual int ExpandRow(object rowIdent) { return 0; }

        public virtual int CollapseRow(object rowIdentifier) { return 0; }

        public virtual bool HasChildRow(object rowIdent) { return false; }

        public virtual int GetHierarchyLevel(object rowIdent)
        {
            object level = rowIdent == null ? null : HierarchyAssociation[rowIdent];
            return level is int ? (int)level : 0;
        }

        public virtual bool IsRowCollapsed(object rowIdent) { return false; }

        public virtual bool IsRowExpanded(object rowIdent) { return false; }

        internal bool IsCategory(object rowIdent) { return m_Categories.Contains(rowIdent); }

        internal string MemberOf(string columnIdentifier)
        {
            foreach (KeyValuePair<string, string> column in m_Columns)
            {
                if (column.Key == columnIdentifier) return column.Value;
            }
            return columnIdentifier;
        }

        /// <summary>The column whose member a category row has (its name).</summary>
        internal string CategoryColumn(object category)
        {
            foreach (KeyValuePair<string, string> column in m_Columns)
            {
                if (category.GetType().GetProperty(column.Value) != null) return column.Key;
            }
            return null;
        }

        /// <summary>The attribute of a row shown in a column.</summary>
        internal virtual ObjectAttribute CreateAttribute(object rowIdent, string columnIdentifier)
        {
            string member = MemberOf(columnIdentifier);
            object owner = rowIdent;
            var objects = RowCellAssoc[rowIdent] as IList;
            if (objects != null)
            {
                foreach (object candidate in objects)
                {
                    if (candidate != null && candidate.GetType().GetProperty(member) != null)
                    {
                        owner = candidate;
                        break;
                    }
                }
            }
            return new ObjectAttribute { ReferringObject = owner, MemberName = member };
        }
    }

    public class SelectionDescription
    {
        public SelectionDescription(object[] rowIdentifiers) { RowIdentifiers = rowIdentifiers; }
        public object[] RowIdentifiers { get; private set; }
    }

    public class Selection
    {
        public Selection(SelectionDescription area) { SelectionAreaList = new ArrayList { area }; }
        public IList SelectionAreaList { get; private set; }
    }

    public class SelectEventArgs : EventArgs
    {
        public SelectEventArgs(Selection selection) { Selection = selection; }
        public Selection Selection { get; private set; }
    }

    /// <summary>The selected row of a grid; Select is raised when it changes.</summary>
    public class SelectionManager
    {
        public event EventHandler<SelectEventArgs> Select;

        public SelectionMode SelectionMode { get; set; }

        /// <summary>Null while nothing is selected.</summary>
        public Selection Selection { get; private set; }

        internal object SelectedRow
        {
            get { return Selection == null ? null : ((SelectionDescription)Selection.SelectionAreaList[0]).RowIdentifiers[0]; }
        }

        internal void SetSelection(object row)
        {
            if (row == SelectedRow) return;
            Selection = row == null ? null : new Selection(new SelectionDescription(new[] { row }));
            Select?.Invoke(this, new SelectEventArgs(Selection));
        }
    }

    public class EditorEventArgs : EventArgs
    {
        public EditorEventArgs(object rowIdentifier, string columnIdentifier)
        {
            RowIdentifier = rowIdentifier;
            ColumnIdentifier = columnIdentifier;
        }

        public object RowIdentifier { get; private set; }
        public string ColumnIdentifier { get; private set; }
    }

    public class GridToolTipInfoEventArgs : EventArgs
    {
        public GridToolTipInfoEventArgs(GridCell cell) { Cell = cell; }
        public GridCell Cell { get; private set; }
    }

    public class GridLayout
    {
        /// <summary>Rows grow to show wrapped multi-line cells in full.</summary>
        public bool MultiLine { get; set; }
        public bool GridBorder { get; set; }
        /// <summary>The last column fills the width that is left.</summary>
        public bool WholeHorizontalRoom { get; set; } = true;
        public bool WholeVerticalRoom { get; set; } = true;
    }

    public class GridColumn
    {
        public GridColumn(string identifier)
        {
            Identifier = identifier;
            Caption = identifier;
        }

        public string Identifier { get; private set; }
        public string Caption { get; set; }
        public int Width { get; set; } = 120;
        public bool Visible { get; set; } = true;
        public bool AllowResize { get; set; } = true;
        public bool DisplaysHierarchy { get; set; }
        public CellPainter Painter { get; set; }
        public CellEditor Editor { get; set; }
    }

    public class CaptionItem
    {
        internal CaptionItem(GridColumn column) { Content = new ObjectAttribute { ReferringObject = column, MemberName = "Caption" }; }
        public ObjectAttribute Content { get; private set; }
    }

    public class CaptionItems
    {
        private readonly IGrid m_Body;

        internal CaptionItems(IGrid body) { m_Body = body; }

        /// <summary>The caption of a column (the header has one caption row, 0).</summary>
        public CaptionItem this[string columnIdentifier, int row]
        {
            get
            {
                foreach (GridColumn column in m_Body.Columns)
                {
                    if (column.Identifier == columnIdentifier) return new CaptionItem(column);
                }
                return null;
            }
        }
    }

    public class ColumnHeader
    {
        internal ColumnHeader(IGrid body) { CaptionItems = new CaptionItems(body); }
        public CaptionItems CaptionItems { get; private set; }
    }

    public class RowHeader
    {
        public bool ShowRowHeaderColumnData { get; set; }
        public bool RowHeaderVisible { get; set; }
    }

    /// <summary>The body of a grid: its columns, data, selection and layout.</summary>
    public interface IGrid
    {
        SelectionManager SelectionManager { get; }
        IViewData GridData { get; set; }
        ViewMode GridViewMode { get; set; }
        bool DisplayIndentations { get; set; }
        GridLayout GridLayout { get; }
        IList<GridColumn> Columns { get; }
        GridColumn AddColumn(string columnIdentifier);
        /// <summary>The column that shows the hierarchy (indentation and expand marks).</summary>
        void SetDisplayHierarchy(string columnIdentifier);
        /// <summary>Raised when a check box cell is clicked, before its value changes.</summary>
        event EventHandler<EditorEventArgs> ButtonClicked;
    }
}

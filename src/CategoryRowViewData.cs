/*
 * Shows a flat collection of custom attribute property containers as a two-level grid. Each
 * section-header container becomes a grey category row at level 1, and the non-header containers
 * after it become level-2 child rows under that category. The constructor registers the four
 * columns. AddDataToGrid then inserts the rows and fills HierarchyAssociation and m_IsExpanded,
 * which HasChildRow, GetHierarchyLevel and the expand/collapse overrides read later.
 * CellDescriptionFactory picks a painter, editor and restriction for each cell from its column,
 * the kind of row and whether the grid is editable. ExpandRow re-inserts a category's children
 * from m_PropertyContainerCollection and CollapseRow deletes them, while a one-element input
 * switches to a no-data mode in which most overrides defer to the base ViewData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This class is responsible for displaying data in the required grid and provides methods to expand/collapse,
    /// change grid cell painters, etc.
    /// </summary>
    internal sealed class CategoryRowViewData : ViewData
    {
        #region Fields

        /// <summary>
        /// Every input container in input order, headers included. It stays null when the input
        /// holds exactly one element, and ExpandRow rebuilds a category's children from it.
        /// </summary>
        private List<CustomAttributesBrowsablePropertyContainer> m_PropertyContainerCollection;
        /// <summary>
        /// Expanded state keyed by the Category or container object, holding boxed bools. Every
        /// inserted row starts at true, and afterwards CollapseRow and ExpandRow change only the
        /// category entries.
        /// </summary>
        private readonly Hashtable m_IsExpanded = new Hashtable();
        /// <summary>
        /// True when the input had exactly one element. That single row is then painted as plain
        /// multi-line text, and the hierarchy overrides fall back to the base class.
        /// </summary>
        private bool m_NoData;
        /// <summary>
        /// Chooses between the editable and read-only painters for the value column, and makes the
        /// name and type cells of read-only properties static.
        /// </summary>
        private readonly bool m_IsGridEditable;
        private const string CustomPropertyPropertyName = "CustomPropertyPropertyName";
        private const string Custompropertypropertytype = "CustomPropertyPropertyType";
        /// <summary>
        /// Also used as the indexer key that fetches a container's value property adapter, both for
        /// the cell content and for the InputCorrection editor.
        /// </summary>
        private const string CustomPropertyPropertyValue = "CustomPropertyPropertyValue";
        /// <summary>
        /// Identifier of the column that shows category names; cells in this column get the grey
        /// category painter unless the view is in no-data mode.
        /// </summary>
        private const string CategoryColumnIdentifier = "_categorycolumn_";
        #endregion


        #region Constructor

        /// <summary>
        /// Columns are registered first so that the rows inserted by AddDataToGrid have columns to
        /// fill, and ContainsHierarchyData is turned on before any row is added.
        /// </summary>
        public CategoryRowViewData(IBrowsableCollection customAttributePropertyContainerCollection, bool isGridEditable)
        {
            AddColumnsToHashTable();
            ContainsHierarchyData = true;
            AddDataToGrid(customAttributePropertyContainerCollection);
            m_IsGridEditable = isGridEditable;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Throws ArgumentNullException for a null attribute. No-data mode is checked first, then
        /// any non-value column (the category column or name/type), then the value column. In the
        /// value column a Category row gets the category look, and a container row gets the
        /// editable or read-only value cell depending on m_IsGridEditable.
        /// </summary>
        public override CellDescription CellDescriptionFactory(ObjectAttribute objAttribute, ItemHashtable itemHash, string colIdent, object rowIdent)
        {
            if (objAttribute == null)
            {
                throw new ArgumentNullException("objAttribute");
            }
            CellDescription cellDescription = new CellDescription(objAttribute);
            if (m_NoData)
            {
                // In no-data mode every cell, whatever its column, is a multi-line string painter
                // with no editor.
                cellDescription.CellPainter = new StringCellPainter
                {
                    MultiLine = Enabled.True
                };
                cellDescription.CellEditor = null;
                return cellDescription;
            }
            if (objAttribute.MemberName != CustomPropertyPropertyValue)
            {
                return colIdent == CategoryColumnIdentifier
                    ? GetCellDescriptionForCategoryCell(cellDescription)
                    : SetCellDescriptionFactoryForNameAndTypeColumn(rowIdent, cellDescription);
            }

            //Check For Category Row
            if (rowIdent is Category)
            {
                return GetCellDescriptionForCategoryCell(cellDescription);
            }
            // If the row is not a container this gives null, and both value-column helpers then
            // return the description unchanged.
            var customAttribProperty = rowIdent as CustomAttributesBrowsablePropertyContainer;
            return m_IsGridEditable
                ? GetTypeSpecificCellDescriptionForValueColumn(customAttribProperty, cellDescription)
                : GetCellDescriptionFactoryReadOnlyGridForValueColumn(customAttribProperty, cellDescription);
        }

        /// <summary>
        /// Category cells get a light grey background (RGB 225, 225, 225), info-only editing and a
        /// static restriction.
        /// </summary>
        private CellDescription GetCellDescriptionForCategoryCell(CellDescription cellDescription)
        {
            cellDescription.CellPainter = new StringCellPainter
            {
                Editable = Editable.CanReadInfoProperty,
                BackColor = System.Drawing.Color.FromArgb(alpha: 255, red: 225, green: 225, blue: 225)
            };
            cellDescription.CellRestriction = CellRestrictions.Static;
            return cellDescription;
        }

        /// <summary>
        /// Name and type cells never get an editor. In an editable grid, the name and type cells of
        /// a read-only property are also made static and info-only. In a read-only grid, or when
        /// TcProperty is null, only the plain string painter is set.
        /// </summary>
        private CellDescription SetCellDescriptionFactoryForNameAndTypeColumn(object rowIdent, CellDescription cellDescription)
        {
            var customAttribProperty = rowIdent as CustomAttributesBrowsablePropertyContainer;
            cellDescription.CellPainter = new StringCellPainter();
            if (customAttribProperty?.TcProperty != null && customAttribProperty.TcProperty.IsReadOnly && !m_NoData && m_IsGridEditable)
            {
                cellDescription.CellRestriction = CellRestrictions.Static;
                cellDescription.CellPainter.Editable = Editable.CanReadInfoProperty;
            }
            cellDescription.CellEditor = null;
            return cellDescription;
        }

        /// <summary>
        /// Value cells in a read-only grid. A LOGICAL property with no list of values that is not a
        /// header shows as a read-only check box, and everything else shows as text. A STRING
        /// property without a list of values is also made multi-line. For container rows the editor
        /// is cleared, so these value cells offer no editing.
        /// </summary>
        private CellDescription GetCellDescriptionFactoryReadOnlyGridForValueColumn(object rowIdent,CellDescription cellDescription)
        {
            var customAttribProperty = rowIdent as CustomAttributesBrowsablePropertyContainer;
            if (customAttribProperty != null)
            {
                if (customAttribProperty.DataType== TcMappedAttributeType.LOGICAL && customAttribProperty.TcProperty?.LovAttributeValue == null && !customAttribProperty.IsSectionHeaderRow)
                {
                    cellDescription.CellPainter = new CheckBoxCellPainter();
                    cellDescription.CellRestriction = CellRestrictions.ReadonlyCheckbox;
                    cellDescription.CellPainter.Editable = Editable.CanReadInfoProperty;
                }
                else
                {
                    cellDescription.CellPainter = new StringCellPainter();
                }
                if (customAttribProperty.DataType == TcMappedAttributeType.STRING &&
                    customAttribProperty.TcProperty?.LovAttributeValue == null)
                {
                    cellDescription.CellPainter.MultiLine = Enabled.True;
                }
                cellDescription.CellEditor = null;
            }
            return cellDescription;
        }
        /// <summary>
        /// Registers the name, type and value columns under their own identifiers, and the category
        /// column under "CategoryName". CellDescriptionFactory recognises the category column by
        /// its identifier.
        /// </summary>
        private void AddColumnsToHashTable()
        {
            AddColumn(CustomPropertyPropertyName, CustomPropertyPropertyName, null, 0);
            AddColumn(Custompropertypropertytype, Custompropertypropertytype, null, 0);
            AddColumn(CustomPropertyPropertyValue, CustomPropertyPropertyValue, null, 0);
            AddColumn(CategoryColumnIdentifier, "CategoryName",null,0);
        }

        /// <summary>
        /// Acts only on a Category whose m_IsExpanded entry is true. It marks the category
        /// collapsed and deletes every container in HierarchyAssociation whose Parent is that
        /// category. Child rows keep their own m_IsExpanded entries.
        /// </summary>
        public override int CollapseRow(object rowIdentifier)
        {
            int result = 0;
            // Every category has an entry here, because AddCategoryRow adds one set to true.
            if (rowIdentifier is Category && (bool)m_IsExpanded[rowIdentifier])
            {
                m_IsExpanded[rowIdentifier] = false;
                IDictionaryEnumerator objectEnumerator = HierarchyAssociation.GetEnumerator();
                while (objectEnumerator.MoveNext())
                {
                    if (objectEnumerator.Key is CustomAttributesBrowsablePropertyContainer child && child.Parent == (Category)rowIdentifier)
                    {
                        result++;
                        DeleteRows(new Object[] { child }); //Remove the child rows
                    }
                }
            }
                // Counts the row itself, and since it sits outside the if it is added on every
                // call. For example, collapsing a category with 3 children returns 4, while
                // collapsing it again or collapsing a child row returns 1.
                result++;
            return result;
        }

        /// <summary>
        /// Acts only on a Category currently marked collapsed. It marks the category expanded,
        /// collects every non-header container in m_PropertyContainerCollection whose Parent is
        /// that category, and inserts them as children. It returns the number of children inserted,
        /// or 0 for a non-category or an already expanded category. The collection is null only in
        /// no-data mode, where no Category exists, so the loop never reads a null list.
        /// </summary>
        public override int ExpandRow(object rowIdent)
        {
            int result = 0;
            List<ChildElement> childRows = new List<ChildElement>();
            if (rowIdent is Category && !(bool)m_IsExpanded[rowIdent])
            {
                m_IsExpanded[rowIdent] = true;
                // Also check to see if the Item is already expanded
                foreach (var row in m_PropertyContainerCollection)
                {
                    if (!row.IsSectionHeaderRow)
                    {
                        var childRow = row;
                        if (childRow.Parent == (Category)rowIdent)
                        {
                            result++;
                            // Area data for the category row across all columns, taken before any
                            // insertion, so every child is inserted with the same anchor data.
                            var areaData = RetrieveAreaData(new AreaDescription(AreaDescription.AllColumns, new[] { childRow.Parent }));
                            var childElement = new ChildElement() { ChildRow = childRow, AreaData = areaData };
                            childRows.Add(childElement);
                        }
                    }
                }
            }

            if (childRows.Any())
            {
                // Like the direction flag in AddDataToGrid, the reversal keeps the children in
                // collection order. For children p1, p2 and p3, the inserts run p3, p2, p1 against
                // the same category row.
                childRows.Reverse();
                foreach (var child in childRows)
                {
                    InsertChild(child.ChildRow.Parent, child.ChildRow, out _, child.AreaData);
                }
            }
            return result;
        }
        /// <summary>
        /// Pairs a child row with the category area data captured during the scan, so that
        /// insertion can happen after the scan ends.
        /// </summary>
        private struct ChildElement
        {
            public CustomAttributesBrowsablePropertyContainer ChildRow;
            public IAreaData AreaData;
        }
        /// <summary>
        /// Value cells in an editable grid. A row without a list of values gets the data-type
        /// painter and editor. With a list of values, InputRestricted gives a combo box,
        /// InputCorrection gives a text editor bound to the row's value property, and
        /// DivergingValueDefinition falls back to the data-type choice; any other usage leaves the
        /// painter and editor as they were. TcProperty is used here without a null check, so
        /// container rows reaching this method must have one.
        /// </summary>
        private CellDescription GetTypeSpecificCellDescriptionForValueColumn(object rowIdent, CellDescription cellDescription)
        {
            var customAttribProperty = rowIdent as CustomAttributesBrowsablePropertyContainer;
            if (customAttribProperty != null)
            {
                if (customAttribProperty.TcProperty.LovAttributeValue == null)
                {
                    SetDataTypeSpecificCellPainterAndCellEditor(customAttribProperty, cellDescription);
                }
                else
                {
                    var lovUsage = customAttribProperty.TcProperty.LovAttributeValue.LOVUsage;
                    switch (lovUsage)
                    {
                        case ListofValuesUsage.InputRestricted:
                            cellDescription.CellPainter = new ComboBoxCellPainter();
                            cellDescription.CellEditor = new ComboBoxCellEditor();
                            break;
                        case ListofValuesUsage.InputCorrection:
                            cellDescription.CellPainter = new StringCellPainter();
                            var cellEditor = new StringCellEditor();
                            // A freshly created StringCellEditor may have no ObjectAttribute yet,
                            // so one is created before its PropertyAdapter is set.
                            if (cellEditor.ObjectAttribute == null)
                            {
                                cellEditor.ObjectAttribute = new ObjectAttribute();
                            }

                            cellEditor.ObjectAttribute.PropertyAdapter = customAttribProperty[CustomPropertyPropertyValue];
                            cellDescription.CellEditor = cellEditor;
                            break;
                        case ListofValuesUsage.DivergingValueDefinition:
                            SetDataTypeSpecificCellPainterAndCellEditor(customAttribProperty, cellDescription);
                            break;
                    }
                }

                // Binds the cell content to the container's value property for every container
                // row, whichever painter was chosen above.
                cellDescription.Content.PropertyAdapter = customAttribProperty[CustomPropertyPropertyValue];

                if (customAttribProperty.TcProperty.IsReadOnly)
                {
                    // Read-only DATE and LOGICAL cells keep whatever editor they had but are made
                    // static and info-only, while other types lose their editor. In both cases the
                    // prompt text is hidden.
                    if (customAttribProperty.DataType != TcMappedAttributeType.DATE &&
                        customAttribProperty.DataType != TcMappedAttributeType.LOGICAL)
                    {
                        cellDescription.CellEditor = null;
                    }
                    else
                    {
                        cellDescription.CellRestriction = CellRestrictions.Static;
                        cellDescription.CellPainter.Editable = Editable.CanReadInfoProperty;
                    }
                    cellDescription.CellPainter.ShowPromptText = false;
                }
                else
                {
                    // Writable properties get full read-and-input editing.
                    cellDescription.CellPainter.Editable = Editable.CanReadAndInputProperty;
                }
            }

            return cellDescription;
        }

        /// <summary>
        /// A collection with exactly one element switches to no-data mode. That element is inserted
        /// at the top row with no parent category, and m_PropertyContainerCollection stays null.
        /// Otherwise every container is recorded, headers become categories, and non-headers become
        /// children of the latest category. Non-headers that come before the first header are
        /// recorded but not inserted, and an empty collection inserts nothing.
        /// </summary>
        private void AddDataToGrid(IBrowsableCollection customAttributePropertyContainerCollection)
        {
            // The insertion cursor. It starts at the top row and then follows the first row of the
            // most recently inserted area.
            object rowIdent = AreaDescription.TopRow;
            Category parentChildCategory = null;
            IAreaData areaData = null;
            if (customAttributePropertyContainerCollection.Count == 1)
            {
                m_NoData = true;
                AddChildRowToCategory(true, null, customAttributePropertyContainerCollection[0] as CustomAttributesBrowsablePropertyContainer, rowIdent);
            }
            else
            {
                m_NoData = false;
                m_PropertyContainerCollection = new List<CustomAttributesBrowsablePropertyContainer>(customAttributePropertyContainerCollection.Count);
                foreach (CustomAttributesBrowsablePropertyContainer customAttributePropertyContainerObject in customAttributePropertyContainerCollection)
                {
                    m_PropertyContainerCollection.Add(customAttributePropertyContainerObject);
                    if (customAttributePropertyContainerObject.IsSectionHeaderRow)
                    {
                        // A header opens a new category after the cursor. areaData then points at
                        // the category row, so the children that follow anchor on it.
                        parentChildCategory = AddCategoryRow(rowIdent, true, customAttributePropertyContainerObject.SectionHeading, out areaData);
                    }
                    else if (areaData != null && parentChildCategory != null)
                    {
                        // The parameter is true here because rows are inserted at the top of the previous one in data grid, 
                        // but we need to maintain the manually added order.
                        // So a true here will result in a flip of the order and the original order will be maintained
                        areaData = AddChildRowToCategory(true, parentChildCategory, customAttributePropertyContainerObject, areaData.ContainedArea.RowIdentifiers[0]);
                    }
                    // Moves the cursor to the row just inserted. For example, with H1 followed by
                    // p1 and p2: H1 goes in at the top row, p1 anchors on H1 and p2 on p1, and
                    // both get H1 as Parent. If nothing has been inserted yet, the cursor becomes
                    // null.
                    rowIdent = (areaData != null) ? areaData.ContainedArea.RowIdentifiers[0] : null;
                }
            }
        }

        /// <summary>
        /// Sets appropriate cell painters and cell editors depending upon the type of property
        /// </summary>
        /// <param name="row"></param>
        /// <param name="cellDescription"></param>
        private void SetDataTypeSpecificCellPainterAndCellEditor(CustomAttributesBrowsablePropertyContainer row, CellDescription cellDescription)
        {
            // A DataType without a value, or with a type not listed, leaves the description
            // unchanged. LOGICAL sets only the check box painter and keeps any existing editor.
            // DATE uses a date editor with a long date, short time format and a no-date button.
            // STRING uses a multi-line painter and editor, and the other listed types use a
            // single-line string painter and editor.
            var type = row.DataType;
            if (type.HasValue)
            {
                switch (type.Value)
                {
                    case TcMappedAttributeType.INTEGER:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new StringCellEditor();
                        break;
                    case TcMappedAttributeType.DATE:
                        cellDescription.CellPainter = new DateEntryCellPainter();
                        cellDescription.CellEditor = new DateEntryCellEditor
                        {
                            FormatString = DateEntryControlFormatPattern.LongDateShortTime,
                            EnableNoDateButton = true
                        };
                        break;
                    case TcMappedAttributeType.TYPED_REFERENCE:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new StringCellEditor();
                        break;
                    case TcMappedAttributeType.DOUBLE:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new StringCellEditor();
                        break;
                    case TcMappedAttributeType.RELATION:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new StringCellEditor();
                        break;
                    case TcMappedAttributeType.LOGICAL:
                        cellDescription.CellPainter = new CheckBoxCellPainter();
                        break;
                    case TcMappedAttributeType.IMAN_REFERENCE:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new StringCellEditor();
                        break;
                    case TcMappedAttributeType.STRING:
                        cellDescription.CellPainter = new StringCellPainter();
                        cellDescription.CellEditor = new MultiLineCellEditor();
                        cellDescription.CellPainter.MultiLine = Enabled.True;
                        break;
                }
            }
        }

        /// <summary>
        /// Creates a Category for the heading, inserts it next to the given row, registers it at
        /// hierarchy level 1 and starts it expanded. Later children point to the returned category
        /// through their Parent.
        /// </summary>
        private Category AddCategoryRow(object startingCategoryIdent, bool directionFlag, String categoryName,
            out IAreaData categoryAreaData)
        {
            Category category = new Category(categoryName);
            categoryAreaData = InsertCategory(startingCategoryIdent, directionFlag, category, null);
            ((ArrayList)RowCellAssoc[category]).Add(category); // Add the category to the rac table
            HierarchyAssociation.Add(category, 1);
            //Hierarchy level 1 
            m_IsExpanded.Add(category,true);
            return category;
        }

        /// <summary>
        /// Inserts a container row next to rowIdent, sets its Parent (null in no-data mode), and
        /// registers it at level 2 as expanded. Hashtable.Add throws ArgumentException if the same
        /// container object is added twice, so each container may appear only once in the input.
        /// </summary>
        private IAreaData AddChildRowToCategory(bool directionFlag, Category parentCategory,
            CustomAttributesBrowsablePropertyContainer customAttributesBrowsable, object rowIdent)
        {
            var retVal = InsertRow(rowIdent, directionFlag, customAttributesBrowsable, null);
            ((ArrayList)RowCellAssoc[customAttributesBrowsable]).Add(customAttributesBrowsable);
            customAttributesBrowsable.Parent = parentCategory; // Assign parent category for each child row
            HierarchyAssociation.Add(customAttributesBrowsable, 2); //Hierarchy level 2
            m_IsExpanded.Add(customAttributesBrowsable, true);
            return retVal;
        }

        /// <summary>
        /// Outside no-data mode only level-1 rows, the categories, report a child, whether or not
        /// any container was placed under them. Level-2 rows never do.
        /// </summary>
        public override bool HasChildRow(object rowIdent)
        {
            if (m_NoData)
            {
                return base.HasChildRow(rowIdent);
            }
            var hasChild = (int)HierarchyAssociation[rowIdent] == 1;
            return hasChild;
        }
        /// <summary>
        /// Outside no-data mode this returns 1 for categories, 2 for container rows and 0 for a
        /// null row.
        /// </summary>
        public override int GetHierarchyLevel(object rowIdent)
        {
            if (m_NoData)
            {
                return base.GetHierarchyLevel(rowIdent);
            }
            var hierarchyLevel = 0;
            if (rowIdent != null)
            {
                hierarchyLevel = (int) HierarchyAssociation[rowIdent];
            }
            return hierarchyLevel;
        }

        /// <summary>
        /// Determines whether the a row is collapsed or not
        /// This function has been overridden to prevent showing of '+/-' nmemonics
        /// </summary>
        public override bool IsRowCollapsed(object rowIdent)
        {
            if (m_NoData)
            {
                return base.IsRowCollapsed(rowIdent);
            }
            // Child rows are stored as expanded and never changed, so they are never reported as
            // collapsed.
            var isRowCollapsed = !(bool)m_IsExpanded[rowIdent];
            return isRowCollapsed;
        }

        /// <summary>
        /// Determines whether the a row is expanded or not
        /// This function has been overridden to prevent showing of '+/-' nmemonics
        /// </summary>
        public override bool IsRowExpanded(object rowIdent)
        {
            if (m_NoData)
            {
                return base.IsRowExpanded(rowIdent);
            }
            // Reads the same table as IsRowCollapsed, so outside no-data mode the two always give
            // opposite answers.
            var result = (bool)m_IsExpanded[rowIdent];
            return result;
        }

        #endregion
    }
}

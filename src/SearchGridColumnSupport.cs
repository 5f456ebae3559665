/*
 * Configures the search grid's columns on top of the standard column support. Every column becomes
 * resizable. The column named "Name" carries the tree hierarchy and is drawn by a string painter
 * with icons, while all other columns get an image painter. No editor is created for any column.
 */
using System;

using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
  internal class SearchGridColumnSupport : StandardColumnSupport
  {
    public SearchGridColumnSupport(IBrowsable rootObjectsParent, IGenericBrowser genericBrowser) : base(rootObjectsParent, genericBrowser)
    {
    }

    protected override IList<BrowsableGridColumnInfo> OnCreateColumnInfos()
    {
      IList<BrowsableGridColumnInfo> allColumns = base.OnCreateColumnInfos();

      foreach (BrowsableGridColumnInfo columnInfo in allColumns)
      {
        // The comparison is exact and case-sensitive, so only a column named exactly "Name"
        // displays the hierarchy.
        if (columnInfo.ColumnName == "Name")
        {
          columnInfo.DisplaysHierarchy = true;
        }

        columnInfo.AllowResize = true;
      }
      return allColumns;
    }

    protected override CellPainter OnCreatePainter(BrowsableGridColumnInfo columnInfo)
    {
      if (columnInfo == null)
      {
        throw new ArgumentNullException(nameof(columnInfo));
      }

      if (columnInfo.ColumnName == "Name")
      {
        return new SearchGridStringCellPainter();
      }
      else
      {
        return new SearchGridImageCellPainter();
      }
    }

    protected override CellEditor OnCreateEditor(BrowsableGridColumnInfo columnInfo)
    {
      return null;
    }
  }
}

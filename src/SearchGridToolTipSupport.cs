/*
 * Supplies tooltips for the search grid body. For rows whose identifier is a dataset, the two
 * status columns and the cache column get a text looked up from the row's status values. Every
 * other cell gets no tooltip. Status values that are not mapped produce an empty text.
 */
using System;

using Siemens.Automation.Basics;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
  internal class SearchGridToolTipSupport : StandardToolTipSupport
  {
    protected override ToolTipInfo OnCreateBodyToolTipInfo(IGrid body, GridToolTipInfoEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException(nameof(e));
      }

      // A null return means no tooltip for the cell; both non-dataset rows and unlisted columns
      // take this path.
      ITcGatewayBrowsableDataset data = e.Cell.RowIdentifier as ITcGatewayBrowsableDataset;
      if (data == null)
      {
        return null;
      }
      switch (e.Cell.ColumnIdentifier)
      {
        case "DatasetStatus":
          // DatasetStatus and ItemRevisionStatus share one mapping, so, for example, Released on
          // either column yields the same released text.
          return new ToolTipInfo((MultiLanguageString)GetTeamcenterStatusTooltip(data.DatasetStatus));

        case "ItemRevisionStatus":
          return new ToolTipInfo((MultiLanguageString)GetTeamcenterStatusTooltip(data.ItemRevisionStatus));

        case "Cache":
          return new ToolTipInfo((MultiLanguageString)GetCacheStatusTooltip(data.CacheStatus));
      }

      return null;
    }

    /// <summary>
    /// Reports GridParts.All as the parts of the grid this tooltip support applies to.
    /// </summary>
    protected override GridParts OnRequiredForGridParts
    {
      get
      {
        return GridParts.All;
      }
    }

    private string GetTeamcenterStatusTooltip(TeamcenterStatus status)
    {
      switch (status)
      {
        case TeamcenterStatus.Released:
          return TcGatewayUiResources.ToolTipTextTcmReleased;
        case TeamcenterStatus.CheckedOutByCurrentUser:
          return TcGatewayUiResources.ToolTipTextCheckedOutByCurrentUser;
        case TeamcenterStatus.CheckedOut:
          return TcGatewayUiResources.ToolTipTextCheckedOutByOtherUser;
        default:
          // Any status not listed here maps to an empty string, which still yields a ToolTipInfo
          // rather than null.
          return string.Empty;
      }
    }

    private string GetCacheStatusTooltip(TcDatasetCacheStatus cacheStatus)
    {
      switch (cacheStatus)
      {
        case TcDatasetCacheStatus.InSync:
          return TcGatewayUiResources.ToolTipTextInSync;
        case TcDatasetCacheStatus.OutOfDate:
          return TcGatewayUiResources.ToolTipTextStale;
        case TcDatasetCacheStatus.Changed:
          return TcGatewayUiResources.ToolTipTextLocallyModified;
        default:
          return string.Empty;
      }
    }
  }
}

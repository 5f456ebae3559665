/*
 * An image cell painter that turns on the center area and centers its icon before the base draws
 * it.
 */
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
  class SearchGridImageCellPainter : ImageCellPainter
  {
    protected override void DrawCenterArea()
    {
      this.ShowCenterArea = true;
      this.IconAlignment = Alignment.Middle;
      base.DrawCenterArea();
    }
  }
}

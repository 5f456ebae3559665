/*
 * Paints name cells with a left-side icon chosen from the row's gateway object. Projects get the
 * project icon, other objects get the library icon, and rows with no object get no icon.
 */
using Siemens.Automation.TcGateway.Basic;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Automation.TcGateway.Ui
{
  class SearchGridStringCellPainter : StringCellPainter
  {
    /// <summary>
    /// Created on the first draw and then reused for every later cell this painter instance draws.
    /// </summary>
    private ITcGatewayIconHelper iconHelper;

    protected override void DrawLeftSideArea()
    {
      // The referring object is cast directly, so each row painted in this column is expected to
      // implement ITcGatewayBrowsable.
      ITcGatewayBrowsable tcObj = (ITcGatewayBrowsable)AssociatedCell.CellData.Content.ReferringObject;

      if ( iconHelper == null )
      {
        iconHelper = new TcGatewayIconHelper();
      }

      if ( null != tcObj.TcGatewayObject )
      {
        if ( VersionedObjectType.Project == tcObj.TcGatewayObject.Type )
        {
          this.ShowLeftArea = true;
          this.LeftSideImage = iconHelper.GetImageBitmap( "ICO_PE_TeamC_Project", "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources", "Siemens.Automation.TcGateway.Ui" );
        }
        else
        {
        // all elements, which have a tcObj, but are not projects, get a library icon
          this.ShowLeftArea = true;
          this.LeftSideImage = iconHelper.GetImageBitmap( "ICO_PE_TeamC_Library", "Siemens.Automation.TcGateway.Ui.TcGatewayUiResources", "Siemens.Automation.TcGateway.Ui" );
        }
      }
      else
      {
      // all other elements don't show any icons
        this.ShowLeftArea = false;
      }

      base.DrawLeftSideArea();
    }
  }
}

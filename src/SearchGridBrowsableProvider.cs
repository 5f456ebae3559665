/*
 * Supplies the search grid's browsable provider. It keeps the base child lookup and reports
 * children for every parent except TcGatewayBrowsableDataset instances, so dataset rows show as
 * leaves while other rows can be expanded.
 */
using System;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.ViewData;

namespace Siemens.Automation.TcGateway.Ui
{
  internal class SearchGridBrowsableProvider : StandardBrowsableProvider
  {
    internal SearchGridBrowsableProvider(IGenericBrowser genericBrowser, BrowsableCollectionBehavior childCollectionBehavior)
      :base(genericBrowser, childCollectionBehavior)
    {
    }

    protected override IBrowsableCollection OnGetChildren(IBrowsable parent)
    {
      IBrowsableCollection children = base.OnGetChildren(parent);
      if (children == null)
      {
        return null;
      }

      return children;
    }

    protected override bool OnHasChildren(IBrowsable parent)
    {
      if (parent == null)
      {
        throw new ArgumentNullException(nameof(parent));
      }

      // The exact runtime type is compared, so a subclass of TcGatewayBrowsableDataset would still
      // report children.
      if (parent.GetType() != typeof(TcGatewayBrowsableDataset))
      {
        return true;
      }
      return false;
    }
  }
}

/*
 * Subclasses TcGatewayBrowsableObject without adding any members; both constructors pass their
 * arguments straight to the base, so it browses, shows its Name property and loads children
 * exactly as its base does.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.TcGateway.Basic;

    internal class TcGatewayEmptyBrowsable : TcGatewayBrowsableObject
    {
        public TcGatewayEmptyBrowsable(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, string displayName, string revisionParam) 
            : base(workingContext, tcGatewayObject, displayName, revisionParam)
        {
        }

        /// <summary>
        /// With this overload, the preset children are listed only when the wrapped object's name
        /// is empty.
        /// </summary>
        public TcGatewayEmptyBrowsable(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, BrowsableCollection browsableChildren, string displayName, string revisionParam) 
            : base (workingContext, tcGatewayObject, browsableChildren, displayName, revisionParam)
        {
        }


    }
}

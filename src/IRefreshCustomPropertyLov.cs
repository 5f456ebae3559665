using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This interface defines a method to refresh the
    /// list of values of a custom property. Custom property 
    /// is a property whose values can be mapped with the values of
    /// LOV associated with an item attribute.
    /// </summary>
    internal interface IRefreshCustomPropertyLov
    {
        /// <summary>
        /// This refreshes the list of values for one mapped property of the given server object
        /// type, using the supplied data type.
        /// </summary>
        void RefreshLovList(ITcPropertyListOfValues lovData, ICommandProcessor commandProcessor, IWorkingContext workingContext, string teamcenterObjectType, string propertyName,ITcGatewayCommonUtils tcGatewayCommonUtils, TcMappedAttributeType dataType);
    }
}

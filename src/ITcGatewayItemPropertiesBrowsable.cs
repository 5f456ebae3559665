using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Interface for TcGatewayItemProperties
    /// </summary>
    internal interface ITcGatewayItemPropertiesBrowsable: IBrowsable, System.ICloneable
    {
        /// <summary>
        /// Gets and sets the property
        /// </summary>
        string Property { get; set; }
 
        /// <summary>
        /// Gets and sets the value of the property
        /// </summary>
        string Value { get; set; }
    }
}

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Browsable interface for revision version
    /// </summary>
    internal interface ITcGatewayRevisionPropertiesBrowsable:IBrowsable, System.ICloneable
    {
        /// <summary>
        /// Gets and sets the property
        /// </summary>
        string Property { get; set; }
        
        /// <summary>
        /// Gets and sets the value of the ItemRevision
        /// </summary>
        string ValueOfItemRevision { get; set; }

        /// <summary>
        /// Gets and sets the value of Dataset
        /// </summary>
        string ValueOfDataset { get; set; }
    }
}

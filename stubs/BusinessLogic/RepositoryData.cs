// Part of the repository stand-in: the data the search commands hand back.
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.BusinessLogic
{
    /// <summary>One revision found by a search, with the states of the revision and its dataset.</summary>
    internal class TcGatewaySearchObject : ITcGatewaySearchObject
    {
        public ITcGatewayObject TcGatewayObject { get; set; }

        public TeamcenterStatus DatasetStatus { get; set; }

        public TeamcenterStatus ItemRevisionStatus { get; set; }
    }

    /// <summary>Properties of an item, revision or dataset shown in the search dialog.</summary>
    internal class TcGatewayObjectProperties : ITcGatewayObjectProperties
    {
        public bool IsDataset { get; set; }

        public string DisplayName { get; set; }

        public string OwningUser { get; set; }

        public string Description { get; set; }

        public string LastModified { get; set; }

        public string Status { get; set; }

        public TcReadWriteAccess ReadWriteAccess { get; set; }
    }
}

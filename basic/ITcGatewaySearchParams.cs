using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>What a repository search looks for; '*' is a wildcard in the texts.</summary>
    public interface ITcGatewaySearchParams
    {
        string ItemId { get; set; }

        string ItemName { get; set; }

        /// <summary>Name of the project or library.</summary>
        string TiaName { get; set; }

        string RevisionId { get; set; }

        VersionedObjectType Type { get; set; }

        /// <summary>Type keys of the items searched among.</summary>
        List<string> TeamcenterTypes { get; set; }
    }
}

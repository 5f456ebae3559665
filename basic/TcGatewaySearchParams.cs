using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>What a repository search looks for.</summary>
    public class TcGatewaySearchParams : ITcGatewaySearchParams
    {
        public string ItemId { get; set; }

        public string ItemName { get; set; }

        public string TiaName { get; set; }

        public string RevisionId { get; set; }

        /// <summary>
        /// Type is Project (0) unless set. TeamcenterTypes stays null until set.
        /// </summary>
        public VersionedObjectType Type { get; set; }

        public List<string> TeamcenterTypes { get; set; }
    }
}

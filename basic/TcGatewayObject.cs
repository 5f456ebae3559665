using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A project or library as the repository knows it.</summary>
    public class TcGatewayObject : ITcGatewayObject
    {
        public VersionedObjectType Type { get; set; }

        public string Name { get; set; }

        public string ItemId { get; set; }

        public string RevisionId { get; set; }

        public string ItemName { get; set; }

        public string Comment { get; set; }

        public string NewRevisionId { get; set; }

        public string ArchiveFilePath { get; set; }

        public List<ITcAdditionalProperties> AdditionalProperties { get; set; }

        public string FolderId { get; set; }

        public Dictionary<string, string> Project { get; set; }

        /// <summary>Copies the object; the copy has its own list of additional properties.</summary>
        public object Clone()
        {
            // MemberwiseClone is shallow: the Project dictionary and the additional-property
            // groups in the new list stay shared with the original.
            var copy = (TcGatewayObject)MemberwiseClone();
            if (AdditionalProperties != null)
            {
                copy.AdditionalProperties = new List<ITcAdditionalProperties>(AdditionalProperties);
            }
            return copy;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A project or library as the repository knows it: item, revision and their data.</summary>
    public interface ITcGatewayObject : ICloneable
    {
        /// <summary>Whether the object is a project or a library.</summary>
        VersionedObjectType Type { get; set; }

        /// <summary>Name of the project or library.</summary>
        string Name { get; set; }

        string ItemId { get; set; }

        string RevisionId { get; set; }

        /// <summary>Name of the repository item.</summary>
        string ItemName { get; set; }

        /// <summary>Comment of a new revision.</summary>
        string Comment { get; set; }

        /// <summary>Revision ID asked for when a revision is created.</summary>
        string NewRevisionId { get; set; }

        /// <summary>Folder the dataset archive is fetched into.</summary>
        string ArchiveFilePath { get; set; }

        /// <summary>Additional properties entered by the user.</summary>
        List<ITcAdditionalProperties> AdditionalProperties { get; set; }

        /// <summary>Repository folder a new item is filed in; empty when none was chosen.</summary>
        string FolderId { get; set; }

        /// <summary>Repository projects chosen for a new item, key → name.</summary>
        Dictionary<string, string> Project { get; set; }
    }
}

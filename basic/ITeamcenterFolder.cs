using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A repository folder and, once loaded, its subfolders.</summary>
    public interface ITeamcenterFolder
    {
        string FolderName { get; }

        string FolderUniqueId { get; }

        /// <summary>The subfolders, or null when they were not loaded.</summary>
        List<ITeamcenterFolder> Children { get; }
    }
}

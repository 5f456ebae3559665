using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A repository folder and, once loaded, its subfolders.</summary>
    public class TeamcenterFolder : ITeamcenterFolder
    {
        public string FolderName { get; set; }

        public string FolderUniqueId { get; set; }

        public List<ITeamcenterFolder> Children { get; set; }
    }
}

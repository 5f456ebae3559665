using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Gets latest values available to display in UI dialogs.
    /// </summary>
    internal static class TcItemValues
    {
        /// <summary>
        /// Item name
        /// </summary>
        internal static string ItemName;

        /// <summary>
        /// Revision id
        /// </summary>
        internal static string RevisionId;

        /// <summary>
        /// Item id
        /// </summary>
        internal static string ItemId;

        /// <summary>
        /// Project name with id
        /// </summary>
        internal static Dictionary<string, string> Projects;

        /// <summary>
        /// Folder path
        /// </summary>
        internal static string Folderpath;

        /// <summary>
        /// Folder id
        /// </summary>
        internal static string Folderid;

        /// <summary>
        /// Comments entered by user
        /// </summary>
        internal static string Comments;
    }
}

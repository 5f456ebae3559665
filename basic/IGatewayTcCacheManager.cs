using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// The local cache of repository objects. A revision lives in
    /// &lt;TcCache&gt;\TC\&lt;ItemId&gt;\&lt;RevisionId&gt;, which holds the version info file and
    /// the object's folder &lt;Name&gt;.
    /// </summary>
    public interface IGatewayTcCacheManager
    {
        /// <summary>The cache folder chosen in the settings, else the default project folder.</summary>
        string TcCache { get; }

        /// <summary>
        /// Path of the starter file the object gets in the cache as the revision given by the
        /// keys "ItemId", "RevisionId" and "Name". Adds the keys "GetRevisionFolderPath" (the
        /// revision folder), "LibraryRootFolder" (the item folder) and "OriginalPath" (the
        /// object's starter file). Throws <see cref="AmbiguousStarterFileException"/> when the
        /// object's folder does not hold exactly one starter file.
        /// </summary>
        string GetTcCacheFullPathForVersionedObject(NameObjectCollection versioningObjectProperties, ICoreObject coreObject);

        /// <summary>The revision folder of the repository object in the cache.</summary>
        string GetTcCacheFullPathForVersionedObject(ITcGatewayObject tcGatewayObject);

        /// <summary>True if the repository holds a newer dataset than the one in the version info file.</summary>
        bool IsCacheDatasetVersionStale(ITcGatewayObject tcGatewayObject, string versionInfoPath);
    }
}

using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The local cache of repository objects, as set up in a working context.</summary>
    public class TcGatewayCacheManager : IGatewayTcCacheManager
    {
        private const string TcCacheSetting = "TcGatwaySettings/TcCachePathTextBox";
        private const string DefaultProjectDirectorySetting = "_PREDEFINED/PATH/DEFAULT_PROJECT_DIRECTORY";
        private const string TcCacheSubFolder = "TC";

        private readonly IWorkingContext m_WorkingContext;
        private readonly ITcGatewayCommonUtils m_TcGatewayCommonUtils = new TcGatewayCommonUtils();
        private readonly IVersionInfoManager m_VersionInfoManager = new VersionInfoManager();

        public TcGatewayCacheManager(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }
            m_WorkingContext = workingContext;
        }

        public string TcCache
        {
            get
            {
                // A missing settings service gives null here, and the Path.Combine calls below
                // then throw ArgumentNullException.
                var settingsService = m_WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.SettingsService") as ISettingsService;
                if (settingsService == null)
                {
                    return null;
                }
                string tcCache = settingsService.GetValue<string>(TcCacheSetting);
                // An empty cache setting falls back to the default project directory, so the cache
                // then sits under <default project directory>\TC.
                return string.IsNullOrEmpty(tcCache) ? settingsService.GetValue<string>(DefaultProjectDirectorySetting) : tcCache;
            }
        }

        public string GetTcCacheFullPathForVersionedObject(NameObjectCollection versioningObjectProperties, ICoreObject coreObject)
        {
            if (versioningObjectProperties == null)
            {
                throw new ArgumentNullException("versioningObjectProperties");
            }
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            string originalPath = coreObject.Persistence.ProjectPath;
            IStarterFileInfo originalStarterFile = StarterFileInfo.FromDirectoryPath(
                new StarterFileInfoParam { DirectoryPath = Path.GetDirectoryName(originalPath), ThrowException = true });

            // Convert.ToString gives an empty string for a missing key, and Path.Combine skips
            // empty parts, so a missing ItemId puts the revision folder straight under TC.
            string itemId = Convert.ToString(versioningObjectProperties["ItemId"]);
            string revisionId = Convert.ToString(versioningObjectProperties["RevisionId"]);
            string name = Convert.ToString(versioningObjectProperties["Name"]);
            if (string.IsNullOrEmpty(name))
            {
                name = coreObject.Name;
            }
            // For example, cache D:\Cache, ItemId 000012 and RevisionId A give
            // D:\Cache\TC\000012\A. The other overload must build the same layout.
            string itemFolder = Path.Combine(TcCache, TcCacheSubFolder, itemId);
            string revisionFolder = Path.Combine(itemFolder, revisionId);

            // The caller's collection is changed: these three keys are added or overwritten.
            versioningObjectProperties["GetRevisionFolderPath"] = revisionFolder;
            versioningObjectProperties["LibraryRootFolder"] = itemFolder;
            versioningObjectProperties["OriginalPath"] = originalPath;

            // The copy keeps the kind of starter file and is named after the object:
            // <revision folder>\<Name>\<Name><extension>.
            return Path.Combine(revisionFolder, name, name + Path.GetExtension(originalStarterFile.StarterFilePath));
        }

        public string GetTcCacheFullPathForVersionedObject(ITcGatewayObject tcGatewayObject)
        {
            if (tcGatewayObject == null)
            {
                throw new ArgumentNullException("tcGatewayObject");
            }
            return Path.Combine(TcCache, TcCacheSubFolder, tcGatewayObject.ItemId, tcGatewayObject.RevisionId);
        }

        /// <summary>
        /// Stale means only that the IDs differ as ordinal text, so "7" and "07" differ. A missing
        /// version info file or element counts as an empty ID, which is stale whenever the latest
        /// ID is not empty.
        /// </summary>
        public bool IsCacheDatasetVersionStale(ITcGatewayObject tcGatewayObject, string versionInfoPath)
        {
            var arguments = new NameObjectCollection { { "TcGatewayObject", tcGatewayObject } };
            // Passing true makes the processor return at the end and leave any failure in the
            // result.
            CommandResult result = m_TcGatewayCommonUtils.CreateAndExecuteCommand(m_WorkingContext, "TcGateway.BL.BlGetLatestDatasetId", null, arguments, true);
            if (result.ReturnCode != CommandReturnCodes.Success)
            {
                // Without the latest ID nothing is known to be newer.
                return false;
            }
            string latestDatasetVersionId = Convert.ToString(result.ReturnValue);
            string cachedDatasetVersionId = m_VersionInfoManager.ReadFromElement(versionInfoPath, "DatasetVersionId") ?? string.Empty;
            return !string.Equals(latestDatasetVersionId, cachedDatasetVersionId, StringComparison.Ordinal);
        }
    }
}

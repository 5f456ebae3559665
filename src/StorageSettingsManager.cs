using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Class that contains logic to set and restore to default storage settings
    /// </summary>
    internal class StorageSettingsManager: IStorageSettingManager
    {
        #region Private Fields
        /// <summary>
        /// One pair of fields serves both types, so a cache and its restore must use the same
        /// VersionedObjectType, with no other cache call in between.
        /// </summary>
        private string m_PredefinedDefaultPath;
        private string m_LastUsedPath;
        private ISettingsService m_SettingsService;
        #endregion

        #region Constructors
        /// <summary>
        /// Create storage settings manager object which is used to set and restore default storage settings paths
        /// </summary>
        /// <param name="settingsService">Service instance used to perform setting operations</param>
        internal StorageSettingsManager(ISettingsService settingsService)
        {
            m_SettingsService = settingsService;
        }
        #endregion

        #region IStorageSettingManager Members

        /// <summary>
        /// A type that is neither project nor library leaves the cached values unchanged.
        /// </summary>
        void IStorageSettingManager.CacheStorageSettingsPath(VersionedObjectType curreVersionedObjectType)
        {
            // Cache default storage settings path for project and library
            if (curreVersionedObjectType == VersionedObjectType.Project)
            {
                m_PredefinedDefaultPath = m_SettingsService.GetValue<string>("General/Application/DefaultProjectStorageLocation");
                m_LastUsedPath = m_SettingsService.GetValue<string>("General/Application/LRUProjectStorageLocation");
            }
            if (curreVersionedObjectType == VersionedObjectType.GlobalLibrary)
            {
                m_PredefinedDefaultPath = m_SettingsService.GetValue<string>("General/Application/DefaultLibraryStorageLocation");
                m_LastUsedPath = m_SettingsService.GetValue<string>("General/Application/LRULibraryStorageLocation");
            }
        }

        /// <summary>
        /// Restoring before any cache writes null values into the settings.
        /// </summary>
        void IStorageSettingManager.RestoreStorageSettingsPath(VersionedObjectType curreVersionedObjectType)
        {
            // Restore the default project and library storage settings path to the path cached before opening project or library
            if (curreVersionedObjectType == VersionedObjectType.GlobalLibrary)
            {
                m_SettingsService.SetValue("General/Application/DefaultLibraryStorageLocation", m_PredefinedDefaultPath);
                m_SettingsService.SetValue("General/Application/LRULibraryStorageLocation", m_LastUsedPath);
            }

            if (curreVersionedObjectType == VersionedObjectType.Project)
            {
                m_SettingsService.SetValue("General/Application/DefaultProjectStorageLocation", m_PredefinedDefaultPath);
                m_SettingsService.SetValue("General/Application/LRUProjectStorageLocation", m_LastUsedPath);
            }
        }

        #endregion
    }
}

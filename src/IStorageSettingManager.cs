using Siemens.Automation.TcGateway.Basic;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// This inteface defines method for manging project or library storage settings.
    /// </summary>
    internal interface IStorageSettingManager
    {
        /// <summary>
        /// This method is responsible for caching current storage settings of project or library object.
        /// </summary>
        /// <param name="curreVersionedObjectType"></param>
        void CacheStorageSettingsPath(VersionedObjectType curreVersionedObjectType);

        /// <summary>
        /// This method us responsible for restoring back to original settings of project or library object.
        /// </summary>
        /// <param name="curreVersionedObjectType"></param>
        void RestoreStorageSettingsPath(VersionedObjectType curreVersionedObjectType);
    }
}

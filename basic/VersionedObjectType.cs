namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// Kind of a versioned object. The plug-in names one kind in several ways; the names of one
    /// kind share one value.
    /// </summary>
    public enum VersionedObjectType
    {
        /// <summary>A project.</summary>
        Project = 0,
        TiaProject = Project,
        ProjectVersion = Project,
        EngineeringData = Project,
        VersionedTeamCenterProject = Project,

        /// <summary>A global library.</summary>
        Library = 1,
        GlobalLibrary = Library,
        ProjectLibrary = Library,
        LibraryVersion = Library,
        LibraryData = Library,
        VersionedLibrary = Library
    }
}

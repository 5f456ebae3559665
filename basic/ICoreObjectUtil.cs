using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reads and changes the repository data of an open project or library.</summary>
    public interface ICoreObjectUtil
    {
        /// <summary>True if the object is linked to a repository item (its "ItemId" expando attribute is set).</summary>
        bool IsVersioned(ICoreObject coreObject);

        /// <summary>Path of the version info file of the object: in the parent of its starter file's folder.</summary>
        string GetVersionInfoXmlPath(ICoreObject coreObject);

        /// <summary>Path of the version info file of the project or library in the folder: in the folder's parent.</summary>
        string GetVersionInfoXmlPath(string directoryPath);

        /// <summary>Project for a project, GlobalLibrary for anything else.</summary>
        VersionedObjectType CurrentVersionedObjectType(ICoreObject coreObject);

        /// <summary>Type name of the object, such as "Siemens.Automation.DomainModel.ProjectData".</summary>
        string GetTiaType(ICoreObject coreObject);

        /// <summary>The name shown for a browsable object; null for null.</summary>
        string GetDisplayName(object browsable);

        /// <summary>The expando attribute as text, or null when it is not set.</summary>
        string GetExpandoAttributeValue(ICoreObject coreObject, string attributeName);

        /// <summary>The core object a command object is or provides, or null.</summary>
        ICoreObject GetCoreObject(object commandObject);

        /// <summary>True if the primary project is open as a reference project.</summary>
        bool IsPrimaryProjectOpenedAsReferenceProject(IWorkingContext workingContext);

        /// <summary>The object's repository data under the keys "Type", "Name", "ItemId" and "RevisionId".</summary>
        NameObjectCollection CreateVersioningNameObjCollection(ICoreObject coreObject);

        /// <summary>Saves the project or library of the working context ("Common.SaveProject").</summary>
        void SaveProjectOrLibrary(IWorkingContext workingContext);

        /// <summary>Unlinks the object from the repository: removes its repository attributes and version info file.</summary>
        void RemoveExternalIdentificationData(ICoreObject coreObject);
    }
}

using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reads and changes the repository data of an open project or library.</summary>
    public class CoreObjectUtil : ICoreObjectUtil
    {
        /// <summary>
        /// Only this type counts as a project; every other type is treated as a global library.
        /// </summary>
        private const string ProjectTypeName = "Siemens.Automation.DomainModel.ProjectData";

        /// <summary>The expando attributes that link an object to a repository item revision.</summary>
        private static readonly string[] s_ExternalIdentificationAttributes = { "ItemId", "RevisionId" };

        /// <summary>
        /// Each instance has its own helper for running commands and deleting files.
        /// </summary>
        private readonly ITcGatewayCommonUtils m_TcGatewayCommonUtils = new TcGatewayCommonUtils();

        public bool IsVersioned(ICoreObject coreObject)
        {
            // Only ItemId is checked: with an empty ItemId the object counts as not versioned,
            // even if RevisionId is set.
            return coreObject != null && !string.IsNullOrEmpty(GetExpandoAttributeValue(coreObject, "ItemId"));
        }

        public string GetVersionInfoXmlPath(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // ProjectPath is the starter file; its folder is the object's folder, whose parent is
            // the revision folder. A null ProjectPath gives a null folder and throws below.
            return GetVersionInfoXmlPath(Path.GetDirectoryName(coreObject.Persistence.ProjectPath));
        }

        public string GetVersionInfoXmlPath(string directoryPath)
        {
            if (string.IsNullOrEmpty(directoryPath))
            {
                throw new ArgumentNullException("directoryPath");
            }
            // A cached object lives in <revision folder>\<Name>\; its version info file lies in
            // the revision folder.
            string fullPath = Path.GetFullPath(directoryPath);
            DirectoryInfo revisionFolder = new DirectoryInfo(fullPath).Parent;
            // A root folder has no parent, so the file goes into the folder itself. For example,
            // C:\Cache\Rev\Proj gives the file in C:\Cache\Rev.
            return Path.Combine(revisionFolder != null ? revisionFolder.FullName : fullPath, VersionInfoManager.VersionInfoFileName);
        }

        public VersionedObjectType CurrentVersionedObjectType(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // Types that are neither a project nor a library are also reported as GlobalLibrary.
            return coreObject.IsTypeOf(ProjectTypeName) ? VersionedObjectType.Project : VersionedObjectType.GlobalLibrary;
        }

        public string GetTiaType(ICoreObject coreObject)
        {
            return coreObject == null ? null : coreObject.TypeName;
        }

        public string GetDisplayName(object browsable)
        {
            if (browsable == null)
            {
                return null;
            }
            ICoreObject coreObject = ServiceProviderHelper.AccessService<ICoreObject>(browsable);
            // An object that neither is nor provides a core object is named by its ToString text.
            return coreObject != null ? coreObject.Name : browsable.ToString();
        }

        public string GetExpandoAttributeValue(ICoreObject coreObject, string attributeName)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            object value = coreObject.GetExpandoAttribute(attributeName);
            // An attribute that is not text is converted with ToString; an unset attribute gives
            // null.
            return value == null ? null : value.ToString();
        }

        public ICoreObject GetCoreObject(object commandObject)
        {
            return ServiceProviderHelper.AccessService<ICoreObject>(commandObject);
        }

        public bool IsPrimaryProjectOpenedAsReferenceProject(IWorkingContext workingContext)
        {
            // The host opens no reference projects, so the primary project is never one.
            return false;
        }

        public NameObjectCollection CreateVersioningNameObjCollection(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // For an object that is not versioned, ItemId and RevisionId are null.
            return new NameObjectCollection
            {
                { "Type", CurrentVersionedObjectType(coreObject) },
                { "Name", GetDisplayName(coreObject) },
                { "ItemId", GetExpandoAttributeValue(coreObject, "ItemId") },
                { "RevisionId", GetExpandoAttributeValue(coreObject, "RevisionId") }
            };
        }

        public void SaveProjectOrLibrary(IWorkingContext workingContext)
        {
            // Exceptions are not handled by the caller, so the command processor reports a failure
            // itself.
            m_TcGatewayCommonUtils.CreateAndExecuteCommand(workingContext, "Common.SaveProject");
        }

        public void RemoveExternalIdentificationData(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            // The path is resolved first, so an object without a project path throws before any
            // attribute is removed.
            string versionInfoXmlPath = GetVersionInfoXmlPath(coreObject);
            foreach (string attributeName in s_ExternalIdentificationAttributes)
            {
                coreObject.RemoveExpandoAttribute(attributeName);
            }
            // The attributes are gone before the file is deleted; a missing file is skipped.
            m_TcGatewayCommonUtils.DeleteFile(versionInfoXmlPath);
        }
    }
}

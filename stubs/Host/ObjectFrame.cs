// Stand-in for the host application's object model: core objects, their persistence, projects,
// global libraries and the commands that open, save and close them (not the real framework).
using System;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The root object of an open project or global library.</summary>
    public interface ICoreObject : IServiceProvider
    {
        string Name { get; }
        ICorePersistence Persistence { get; }
        bool IsReadOnly { get; }
        bool IsTypeOf(string typeName);
        string TypeName { get; }
        object GetAttributeSet(Type attributeSetType);
        /// <summary>Expando attributes: named values stored with the object.</summary>
        object GetExpandoAttribute(string name);
        void SetExpandoAttribute(string name, object value);
        void RemoveExpandoAttribute(string name);
    }

    public interface ITransaction
    {
        void Commit();
        void Rollback();
    }

    public interface IPersistenceContext
    {
        ICoreObject EnvironmentRootObject { get; }
    }

    /// <summary>The storage of an open project or library.</summary>
    public interface ICorePersistence
    {
        string ProjectPath { get; }
        bool IsModified { get; }
        bool IsReadOnly { get; }
        bool IsOpen { get; }
        IPersistenceContext ProjectContext { get; }
        IPersistenceContext LibraryContext { get; }
        ITransaction BeginTransaction();
    }

    public static class CoreObjectExtensions
    {
        public static T GetService<T>(this ICoreObject coreObject) where T : class
        {
            return coreObject?.GetService(typeof(T)) as T;
        }
    }

}

namespace Siemens.Automation.DomainModel
{
    public interface ILibraryProtectionInfo
    {
        bool IsLibraryContentWriteProtected { get; }
    }
}

namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.ObjectFrame;

    /// <summary>Raised by the core context handler of a project or library.</summary>
    public interface ICoreContextHandler
    {
        ICorePersistence CorePersistence { get; }
        event EventHandler Saved;
        event EventHandler PreSaveAs;
        event EventHandler Closing;
    }

    public enum UpgradeDecision { Ask, Yes, No }

    public interface IProjectManager
    {
        ICorePersistence CurrentProject { get; }
        void SaveProject(ICorePersistence persistence);
    }
}

namespace Siemens.Automation.ProjectManager
{
    using Siemens.Automation.ObjectFrame;

    public class CloseProjectParams
    {
        public bool Silent { get; set; }
    }

    /// <summary>An open project or global library as the application sees it.</summary>
    public interface ITiaProject
    {
        IWorkingContext WorkingContext { get; }
        string StarterFilePath { get; }
        string DirectoryPath { get; }
        bool IsReadOnly { get; }
        bool IsLibrary { get; }
        event EventHandler SavedAs;
        bool Close(CloseProjectParams closeParams);
    }


    [Flags]
    public enum OpenFlags { Auto = 0, ReadWrite = 1 }
}

namespace Siemens.Automation.UserProjectManagement.BL.GlobalLibrary
{
    public enum UpgradeDecision { Ask, Yes, No }

    /// <summary>Libraries are opened as Project and looked for as UserLibrary or UserAndProjectLibrary.</summary>
    public enum GlobalLibraryType { Project = 0, UserLibrary = Project, UserAndProjectLibrary = Project, System = 1 }

    public interface IGlobalLibrary
    {
        object EnvironmentRootObject { get; }
        bool IsOpened { get; }
        string LibraryFullPath { get; }
        GlobalLibraryType LibraryType { get; }
        bool Close();
    }

    public interface IGlobalLibraryManager
    {
        System.Collections.Generic.IEnumerable<IGlobalLibrary> AvailableLibraries { get; }
    }

    public static class GlobalLibraryManagerAccess
    {
        public static IGlobalLibraryManager LoadFromWorkingContext(IWorkingContext workingContext)
        {
            return workingContext?.DlcManager.Load("Siemens.Automation.UserProjectManagement.GlobalLibraryManager") as IGlobalLibraryManager;
        }
    }
}

namespace Siemens.Automation.Multiuser.UI.EditorUtilities
{
    /// <summary>Multiuser projects are not part of the stand-in: none is ever open.</summary>
    public static class EditorUtilitiesFactory
    {
        public static bool IsMultiuserProjectOpened(IWorkingContext workingContext) { return false; }
        public static bool IsServerProjectPersistenceContext(IWorkingContext workingContext) { return false; }
    }
}

namespace Siemens.Automation.Basics.Licensing
{
    using System.Globalization;

    public enum LicenseGrantModes { GrantIfExpFloatNotGranted }

    public interface ILicenseManager
    {
        int GrantLicense(CultureInfo culture, string licenseKey, string version, string a, string b, string c, string d, LicenseGrantModes mode, out byte isMissingLicense);
        int FreeLicense(CultureInfo culture, string licenseKey, string version, out byte count);
        void ShowLicenseFeedback(string productName, int errorCode);
        void ShowMissingLicenseFeedback(string productName);
    }
}

namespace Siemens.Automation.ComponentContracts
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class InternalUseAttribute : Attribute { }
}

namespace Siemens.Automation.Basics
{

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ConnectableLibraryClassAttribute : Attribute
    {
        public ConnectableLibraryClassAttribute(Type connectedType) { ConnectedType = connectedType; }
        public Type ConnectedType { get; private set; }
    }
}

// Stand-in for the host application's projects and global libraries. A project or library is a
// folder holding one starter file (.hprj / .hlib, plain XML) with the name, the format version,
// the expando attributes and a text the user edits in the main window (not the real framework).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ProjectManager;
using Siemens.Automation.UserProjectManagement.BL.GlobalLibrary;

namespace Siemens.Automation.ProjectManager
{
    /// <summary>An open project or global library: its persistence, core context and root object.</summary>
    public class HostProject : ITiaProject, IGlobalLibrary, ICorePersistence, ICoreContextHandler, IPersistenceContext, ILibraryProtectionInfo
    {
        public const int CurrentFormatVersion = 2;
        public const string ProjectExtension = ".hprj";
        public const string LibraryExtension = ".hlib";
        public const string ProjectTypeName = "Siemens.Automation.DomainModel.ProjectData";
        public const string LibraryTypeName = "Siemens.Automation.DomainModel.LibraryData.GlobalLib";

        private readonly CoreObject m_Root;
        private bool m_IsModified;

        internal HostProject(WorkingContext context, string starterFilePath, bool isLibrary, bool isReadOnly)
        {
            Context = context;
            StarterFilePath = Path.GetFullPath(starterFilePath);
            IsLibrary = isLibrary;
            IsReadOnly = isReadOnly;
            m_Root = new CoreObject(this);
            XElement file = XElement.Load(StarterFilePath);
            FormatVersion = (int?)file.Attribute("FormatVersion") ?? 1;
            IsLibraryContentWriteProtected = (bool?)file.Attribute("WriteProtected") ?? false;
            m_Root.Load(file);
        }

        public event EventHandler SavedAs;
        public event EventHandler Saved;
        public event EventHandler PreSaveAs;
        public event EventHandler Closing;
        public event EventHandler Changed;

        public WorkingContext Context { get; private set; }
        public IWorkingContext WorkingContext { get { return Context; } }
        public string StarterFilePath { get; private set; }
        public string DirectoryPath { get { return Path.GetDirectoryName(StarterFilePath); } }
        public bool IsReadOnly { get; private set; }
        public bool IsLibrary { get; private set; }
        public int FormatVersion { get; private set; }
        public bool IsLibraryContentWriteProtected { get; private set; }
        public CoreObject Root { get { return m_Root; } }

        public bool IsModified
        {
            get { return m_IsModified; }
            internal set
            {
                m_IsModified = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsOpen { get; private set; } = true;
        public string ProjectPath { get { return StarterFilePath; } }
        public IPersistenceContext ProjectContext { get { return this; } }
        public IPersistenceContext LibraryContext { get { return this; } }
        public ICoreObject EnvironmentRootObject { get { return m_Root; } }
        object IGlobalLibrary.EnvironmentRootObject { get { return m_Root; } }
        public ICorePersistence CorePersistence { get { return this; } }
        public bool IsOpened { get { return IsOpen; } }
        public string LibraryFullPath { get { return StarterFilePath; } }
        public GlobalLibraryType LibraryType { get { return GlobalLibraryType.Project; } }

        /// <summary>Creates a new project or library folder with its starter file.</summary>
        public static string Create(string directory, string name, bool isLibrary, int formatVersion = CurrentFormatVersion)
        {
            string folder = Path.Combine(directory, name);
            Directory.CreateDirectory(folder);
            string starterFile = Path.Combine(folder, name + (isLibrary ? LibraryExtension : ProjectExtension));
            new XElement("StarterFile", new XAttribute("Name", name), new XAttribute("FormatVersion", formatVersion),
                new XElement("Attributes"), new XElement("Text")).Save(starterFile);
            return starterFile;
        }

        public static string FindStarterFile(string directory, bool isLibrary)
        {
            return Directory.GetFiles(directory, "*" + (isLibrary ? LibraryExtension : ProjectExtension)).FirstOrDefault();
        }

        public ITransaction BeginTransaction() { return new Transaction(this); }

        public void Save()
        {
            // A read-only copy has nothing to save: the plug-in saves such copies before it replaces them.
            if (IsReadOnly)
            {
                return;
            }
            Write(StarterFilePath, CurrentFormatVersion);
            IsModified = false;
            Saved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Saves a copy at the given starter-file path, which becomes this object's place.</summary>
        public void SaveAs(string newStarterFilePath)
        {
            PreSaveAs?.Invoke(this, EventArgs.Empty);
            string newDirectory = Path.GetDirectoryName(Path.GetFullPath(newStarterFilePath));
            Directory.CreateDirectory(newDirectory);
            foreach (string file in Directory.Exists(DirectoryPath) ? Directory.GetFiles(DirectoryPath) : new string[0])
            {
                if (!string.Equals(file, StarterFilePath, StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(file, Path.Combine(newDirectory, Path.GetFileName(file)), true);
                }
            }
            m_Root.Name = Path.GetFileNameWithoutExtension(newStarterFilePath);
            StarterFilePath = Path.GetFullPath(newStarterFilePath);
            IsReadOnly = false;
            Write(StarterFilePath, CurrentFormatVersion);
            FormatVersion = CurrentFormatVersion;
            IsModified = false;
            SavedAs?.Invoke(this, EventArgs.Empty);
        }

        public bool Close(CloseProjectParams closeParams)
        {
            return HostProjects.Instance.Close(this);
        }

        bool IGlobalLibrary.Close() { return Close(null); }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, EventArgs.Empty);
            IsOpen = false;
        }

        private void Write(string path, int formatVersion)
        {
            XElement file = m_Root.ToXml();
            file.SetAttributeValue("FormatVersion", formatVersion);
            if (IsLibraryContentWriteProtected) file.SetAttributeValue("WriteProtected", true);
            file.Save(path);
        }

        private sealed class Transaction : ITransaction
        {
            private readonly HostProject m_Project;
            private readonly XElement m_Before;

            public Transaction(HostProject project)
            {
                m_Project = project;
                m_Before = project.m_Root.ToXml();
            }

            public void Commit() { m_Project.IsModified = true; }

            public void Rollback() { m_Project.m_Root.Load(m_Before); }
        }
    }

    /// <summary>The root object of a project or library.</summary>
    public partial class CoreObject : ICoreObject, IWorkingContextProvider
    {
        private readonly HostProject m_Project;
        private readonly Dictionary<string, object> m_Attributes = new Dictionary<string, object>();
        private string m_Text = string.Empty;

        internal CoreObject(HostProject project) { m_Project = project; }

        public string Name { get; internal set; }
        public HostProject Project { get { return m_Project; } }
        public ICorePersistence Persistence { get { return m_Project; } }
        public bool IsReadOnly { get { return m_Project.IsReadOnly; } }
        public string TypeName { get { return m_Project.IsLibrary ? HostProject.LibraryTypeName : HostProject.ProjectTypeName; } }
        public IWorkingContext WorkingContext { get { return m_Project.Context; } }

        /// <summary>The text the user edits; a change makes the object modified.</summary>
        public string Text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? string.Empty;
                m_Project.IsModified = true;
            }
        }

        public bool IsTypeOf(string typeName) { return TypeName == typeName; }

        public object GetAttributeSet(Type attributeSetType)
        {
            return m_Project.IsLibrary && attributeSetType.IsInstanceOfType(m_Project) ? m_Project : null;
        }

        public object GetExpandoAttribute(string name)
        {
            object value;
            return m_Attributes.TryGetValue(name, out value) ? value : null;
        }

        public void SetExpandoAttribute(string name, object value)
        {
            m_Attributes[name] = value;
            m_Project.IsModified = true;
        }

        public void RemoveExpandoAttribute(string name)
        {
            if (m_Attributes.Remove(name)) m_Project.IsModified = true;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType.IsInstanceOfType(this)) return this;
            if (serviceType.IsInstanceOfType(m_Project)) return m_Project;
            return null;
        }

        public override string ToString() { return Name; }

        internal void Load(XElement file)
        {
            Name = (string)file.Attribute("Name");
            m_Attributes.Clear();
            foreach (XElement attribute in file.Element("Attributes")?.Elements("Attribute") ?? Enumerable.Empty<XElement>())
            {
                m_Attributes[(string)attribute.Attribute("Name")] = attribute.Value;
            }
            m_Text = (string)file.Element("Text") ?? string.Empty;
        }

        internal XElement ToXml()
        {
            return new XElement("StarterFile", new XAttribute("Name", Name),
                new XElement("Attributes", m_Attributes.Select(a => new XElement("Attribute", new XAttribute("Name", a.Key), Convert.ToString(a.Value)))),
                new XElement("Text", m_Text));
        }
    }
}

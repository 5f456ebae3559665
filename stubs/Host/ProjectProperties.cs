// Stand-in for the host application's project objects as the plug-in reads them: the root object
// of a project or library is browsable and offers the project's folder and modified state as properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.ProjectManager
{
    /// <summary>
    /// The root object of a project or library is browsable, as every object of the host (it has
    /// no related objects here), and offers the project's properties: its folder and whether it is modified.
    /// </summary>
    public partial class CoreObject : IBrowsable, IPropertyContainer
    {
        private const string ProjectPathProperty = "Siemens.Automation.CommonServices.ProjectManagement.IProject.ProjectPath";
        private const string IsModifiedProperty = "Siemens.Automation.CommonServices.ProjectManagement.IProject.IsModified";

        bool IBrowsable.IsDeleted { get { return !m_Project.IsOpen; } }
        bool IBrowsable.IsLink { get { return false; } }
        bool IBrowsable.SupportsMultiRelationQuery { get { return false; } }
        IBrowsableTypeInfo IBrowsable.GetBrowsableType() { return null; }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            return new BrowsableCollection();
        }

        IList<string> IPropertyContainer.Properties { get { return new List<string> { ProjectPathProperty, IsModifiedProperty }; } }

        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get
            {
                switch (name)
                {
                    case ProjectPathProperty: return new ReadOnlyAdapter(this, name, () => m_Project.DirectoryPath);
                    case IsModifiedProperty: return new ReadOnlyAdapter(this, name, () => m_Project.IsModified);
                    default: return null;
                }
            }
        }

        event EventHandler IPropertyContainer.ObjectChanged { add { } remove { } }

        /// <summary>A property of the object that is read, never written.</summary>
        private sealed class ReadOnlyAdapter : IPropertyAdapter
        {
            private readonly Func<object> m_Value;

            public ReadOnlyAdapter(object owner, string name, Func<object> value)
            {
                PropertyOwner = owner;
                PropertyName = name;
                m_Value = value;
            }

            public object PropertyValue
            {
                get { return m_Value(); }
                set { throw new NotSupportedException(PropertyName + " is read-only."); }
            }

            public void SetValueWithoutCommand(object value) { PropertyValue = value; }
            public TypeConverter TypeConverter { get { return null; } }
            public object TypeEditor { get { return null; } }
            public bool ReadOnly { get { return true; } }
            public bool Browsable { get { return true; } }
            public bool Enable { get { return true; } }
            public string PropertyName { get; private set; }
            public object PropertyOwner { get; private set; }
            public Type PropertyType { get { return m_Value()?.GetType() ?? typeof(object); } }
            public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged { add { } remove { } }
            public object GetService(Type serviceType) { return null; }
        }
    }
}

/*
 * Wraps a TcGateway object as a node in a browsable tree and shows a single "Name" property, whose
 * value is the display name given at construction. A node's children either come from a preset
 * collection, used when the wrapped object has an empty name, or are fetched on each request by
 * running the "TcGateway.BL.GetSearchResultDetails" command, with each search result wrapped as a
 * dataset node. The grid reaches the properties through GetService, then the property list, then
 * the indexer; the adapters come from a shared read-only string adapter base. The utilities, the
 * property list and the adapter map are all created lazily on first use and then cached.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Globalization;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.TcGateway.Basic;

    /// <summary>
    /// Serves as both a search result node and a grouping node; which role it plays depends on the
    /// wrapped object's name and on whether Children was set.
    /// </summary>
    [InternalUse]
    public class TcGatewayBrowsableObject : IServiceProvider, IPropertyContainer, ITcGatewayBrowsable
    {
        /// <summary>
        /// Built on the first read of Properties and returned as the same list after that.
        /// </summary>
        IList<string> m_PropertyNames;
        /// <summary>
        /// Built on the first indexer lookup with a non-null name; it holds a single "Name" entry.
        /// </summary>
        IDictionary<string, IPropertyAdapter> m_PropertyAdapters = null;
        IWorkingContext m_WorkingContext = null;
        ITcGatewayObject m_TcGatewayObject = null;
        ITcGatewayCommonUtils m_TcGatewayCommonUtils = null;
        /// <summary>
        /// The utilities are created only when children are first fetched through the command.
        /// </summary>
        private ITcGatewayCommonUtils CommonUtils
        {
            get
            {
                if (m_TcGatewayCommonUtils == null)
                {
                    m_TcGatewayCommonUtils = new TcGatewayCommonUtils();
                }
                return m_TcGatewayCommonUtils;
            }
        }

        /// <summary>
        /// Passed to the search command under the key "RevisionParam", next to the wrapped object.
        /// </summary>
        string m_RevisionSearchParam;
        /// <summary>
        /// Children stays null here, so GetRelatedObjects always runs the search command for nodes
        /// built this way.
        /// </summary>
        public TcGatewayBrowsableObject(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, string displayName, string relatedObjectSearchParam)
        {
            m_WorkingContext = workingContext;
            m_TcGatewayObject = tcGatewayObject;
            DisplayName = displayName;
            m_RevisionSearchParam = relatedObjectSearchParam;
        }

        /// <summary>
        /// Sets the preset children after the basic constructor has run; they are used only while
        /// the wrapped object's name is null or empty.
        /// </summary>
        public TcGatewayBrowsableObject(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, BrowsableCollection browsableChildren, string displayName, string relatedObjectSearchParam)
            : this(workingContext, tcGatewayObject, displayName, relatedObjectSearchParam)
        {
            Children = browsableChildren;
        }
        #region IBrowsable Members

        bool IBrowsable.IsDeleted
        {
            get { return false; }
        }

        bool IBrowsable.IsLink
        {
            get { return false; }
        }

        bool IBrowsable.SupportsMultiRelationQuery
        {
            get { return false; }
        }

        /// <summary>
        /// The returned type info reports the full name of TcGatewayBrowsableObject and "Name" as
        /// its name attribute.
        /// </summary>
        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            return new TcGatewayBrowsableObjectTypeInfo(typeof(TcGatewayBrowsableObject));
        }

        /// <summary>
        /// Every argument is ignored; the result depends only on the wrapped object's name, on
        /// Children and on the command result.
        /// </summary>
        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            BrowsableCollection browsableCollection = new BrowsableCollection();
            // Both conditions must hold: for example, an object with Name "" and preset Children
            // returns that collection itself, while an object named "X" runs the command even if
            // Children is set.
            if (string.IsNullOrEmpty(m_TcGatewayObject.Name) && Children != null)
            {
                browsableCollection = Children;
            }
            else
            {
                // The command reads its inputs from these two named entries.
                NameObjectCollection nameObjectCollection = new NameObjectCollection
                {
                    {"TcGatewayObject", m_TcGatewayObject},
                    { "RevisionParam", m_RevisionSearchParam}
                };

                // The command runs again on every call, because nothing caches its result.
                CommandResult result = CommonUtils.CreateAndExecuteCommand(m_WorkingContext, "TcGateway.BL.GetSearchResultDetails", null, nameObjectCollection, false);
                // Any return code other than Failed counts as success, and the return value must
                // then be a List<ITcGatewaySearchObject> for the cast.
                if (result.ReturnCode != CommandReturnCodes.Failed)
                {
                    foreach (ITcGatewaySearchObject searchObject in (List<ITcGatewaySearchObject>)result.ReturnValue)
                    {
                        ITcGatewayObject tcGatewayObject = searchObject.TcGatewayObject;
                        // Each child keeps the dataset status and item revision status from its
                        // search result.
                        browsableCollection.Add(new TcGatewayBrowsableDataset(m_WorkingContext, tcGatewayObject, searchObject.DatasetStatus, searchObject.ItemRevisionStatus));
                    }
                }
            }

            // When the command fails, the caller gets an empty collection, not null.
            return browsableCollection;
        }
        #endregion

        #region IServiceProvider Members

        /// <summary>
        /// Only a request for IPropertyContainer is answered, and it returns this node; any other
        /// service type yields null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyContainer))
            {
                return this;
            }
            return null;
        }

        #endregion

        #region IPropertyContainer Members

        event EventHandler IPropertyContainer.ObjectChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }

        /// <summary>
        /// The list holds exactly one name, "Name", which matches the single key in the adapter
        /// map.
        /// </summary>
        IList<string> IPropertyContainer.Properties
        {
            get
            {
                if (m_PropertyNames == null)
                {
                    m_PropertyNames = new List<string>();

                    m_PropertyNames.Add("Name");
                }
                return m_PropertyNames;
            }
        }

        /// <summary>
        /// The "Name" adapter copies DisplayName when the map is built, so if DisplayName is "A" at
        /// the first lookup and is then set to "B", the grid still shows "A"; a null or unknown
        /// name returns null.
        /// </summary>
        IPropertyAdapter IPropertyContainer.this[string name]
        {
            get
            {
                IPropertyAdapter propertyAdapter = null;

                if (name != null)
                {
                    if (m_PropertyAdapters == null)
                    {
                        m_PropertyAdapters = new Dictionary<string, IPropertyAdapter>();

                        m_PropertyAdapters["Name"] = new NameProperyAdapter(this, "Name");
                    }

                    m_PropertyAdapters.TryGetValue(name, out propertyAdapter);
                }

                return propertyAdapter;
            }
        }
        #endregion

        #region ITcGatewayBrowsable Members

        ITcGatewayObject ITcGatewayBrowsable.TcGatewayObject
        {
            get { return m_TcGatewayObject; }
        }

        /// <summary>
        /// Settable after construction, but GetRelatedObjects only uses it while the wrapped
        /// object's name is empty.
        /// </summary>
        public BrowsableCollection Children { get; set; }

        /// <summary>
        /// Read once by NameProperyAdapter when the adapter map is first built.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Preset children are passed to the copy, so a cloned grouping node lists the same children.
        /// </summary>
        public object Clone()
        {
            // The copy wraps a clone of the object and shares the working context and revision
            // parameter; if the clone is not an ITcGatewayObject, the `as` cast leaves it null.
            ITcGatewayObject tcGatewayObject = m_TcGatewayObject.Clone() as ITcGatewayObject;
            return new TcGatewayBrowsableObject(m_WorkingContext, tcGatewayObject, Children, DisplayName, m_RevisionSearchParam);
        }
        #endregion
    }
    #region TcGatewayBrowsableObject

    #region PropertyAdapters
    /// <summary>
    /// Holds the node's display name as it was when the adapter was created.
    /// </summary>
    class NameProperyAdapter : VersioningBrowsableObjectPropertyAdapter
    {
        string m_VersioningBrowsableObjectName;

        internal NameProperyAdapter(ITcGatewayBrowsable tcGatewayBrowsableObject, string name)
            : base(name)
        {
            m_VersioningBrowsableObjectName = tcGatewayBrowsableObject.DisplayName;
        }

        protected override object GetPropertyValue()
        {
            return m_VersioningBrowsableObjectName;
        }
    }

    /// <summary>
    /// Base for read-only string properties: subclasses only supply the value, and the base reports
    /// the property as visible, enabled, read-only and of type string.
    /// </summary>
    abstract class VersioningBrowsableObjectPropertyAdapter : IPropertyAdapter, IServiceProvider, IPropertyValidateValue
    {
        string m_PropertyName;
        TypeConverter m_TypeConverter;
        object m_TypeEditor;

        /// <summary>
        /// Called again on every read of PropertyValue.
        /// </summary>
        protected abstract object GetPropertyValue();

        internal VersioningBrowsableObjectPropertyAdapter(string name)
        {
            m_PropertyName = name;
        }

        #region IPropertyAdapter Members

        bool IPropertyAdapter.Browsable
        {
            get { return true; }
        }

        bool IPropertyAdapter.Enable
        {
            get { return true; }
        }

        /// <summary>
        /// Adding or removing a handler does nothing, so no change is ever reported and values stay
        /// as they were captured.
        /// </summary>
        event EventHandler<PropertyAdapterUpdateEventArgs> IPropertyAdapter.PropertyChanged
        {
            add { }
            remove { }
        }

        string IPropertyAdapter.PropertyName
        {
            get { return m_PropertyName; }
        }

        object IPropertyAdapter.PropertyOwner
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reported as string for every subclass, whatever GetPropertyValue returns.
        /// </summary>
        Type IPropertyAdapter.PropertyType
        {
            get { return typeof(string); }
        }

        object IPropertyAdapter.PropertyValue
        {
            get
            {
                return GetPropertyValue();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        bool IPropertyAdapter.ReadOnly
        {
            get { return true; }
        }

        void IPropertyAdapter.SetValueWithoutCommand(object value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Looked up once and then cached for later reads.
        /// </summary>
        TypeConverter IPropertyAdapter.TypeConverter
        {
            get
            {
                if (m_TypeConverter == null)
                {
                    m_TypeConverter = TypeDescriptor.GetConverter(typeof(string));
                }
                return m_TypeConverter;
            }
        }

        /// <summary>
        /// The editor for string is looked up once; if the lookup returns null, the field stays
        /// null and the lookup runs again on the next read.
        /// </summary>
        object IPropertyAdapter.TypeEditor
        {
            get
            {
                if (m_TypeEditor == null)
                {
                    Type editorType = typeof(string);

                    if (editorType != null)
                    {
                        m_TypeEditor = TypeDescriptor.GetEditor(editorType, typeof(UITypeEditor));
                    }
                }
                return m_TypeEditor;
            }
        }

        #endregion

        #region IServiceProvider Members
        /// <summary>
        /// Answers only IPropertyValidateValue, with the adapter itself, which leads the caller to
        /// ValidateValue.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }
            return null;
        }

        #endregion
        #region IPropertyValidateValue Members

        /// <summary>
        /// Every input passes validation.
        /// </summary>
        bool IPropertyValidateValue.ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Holds the dataset status icon as it was when the adapter was created.
    /// </summary>
    class DatasetStatusIconProperyAdapter : VersioningBrowsableObjectPropertyAdapter
    {
        readonly object m_DatasetStatus;

        internal DatasetStatusIconProperyAdapter(ITcGatewayBrowsableDataset tcGatewayBrowsableObject, string name)
            : base(name)
        {
            m_DatasetStatus = tcGatewayBrowsableObject.DatasetStatusIcon;
        }

        protected override object GetPropertyValue()
        {
            return m_DatasetStatus;
        }
    }
    #endregion

    #region TcGatewayBrowsableObjectTypeInfo
    /// <summary>
    /// Describes a browsable type through its CLR Type; the type name is that type's full name.
    /// </summary>
    class TcGatewayBrowsableObjectTypeInfo : IBrowsableTypeInfo
    {
        Type m_TcGatewayBrowsableObjectType;

        internal TcGatewayBrowsableObjectTypeInfo(Type type)
        {
            m_TcGatewayBrowsableObjectType = type;
        }

        #region IBrowsableTypeInfo Members

        string IBrowsableTypeInfo.TypeName
        {
            get { return m_TcGatewayBrowsableObjectType.FullName; }
        }

        IBrowsableTypeInfo[] IBrowsableTypeInfo.GetBaseTypes()
        {
            // Null here means the type reports no base types.
            return null;
        }

        string IBrowsableTypeInfo.GetNameOfNameAttribute()
        {
            // Matches the "Name" property that TcGatewayBrowsableObject exposes.
            return "Name";
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedTypeName(bool plural)
        {
            throw new NotImplementedException();
        }

        MultiLanguageString IBrowsableTypeInfo.GetLocalizedAttributeName(string attributeName)
        {
            throw new NotImplementedException();
        }

        ImageResource IBrowsableTypeInfo.GetIcon()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
    #endregion
    #endregion
}

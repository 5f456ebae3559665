/*
 * Shows one row of an item's property list as a leaf browsable: a property label and its value
 * string, exposed as "TypeOfProperty" and "Value". It has no children, and GetService returns the
 * row itself only when asked for IPropertyContainer. The adapters are built on the first indexer
 * lookup and copy Property and Value at that moment. The working context and wrapped object are
 * used only by Clone.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.CommonServices;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.TcGateway.Basic;

    [InternalUse]
    public class TcGatewayItemPropertiesBrowsable : IServiceProvider, IPropertyContainer, ITcGatewayItemPropertiesBrowsable
    {
        IList<string> m_PropertyNames;
        IDictionary<string, IPropertyAdapter> m_PropertyAdapters = null;
        IWorkingContext m_WorkingContext = null;
        ITcGatewayObject m_TcGatewayObject = null;
        ITcGatewayCommonUtils m_TcGatewayCommonUtils = null;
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
        /// The property name becomes Property and the description becomes Value, which are the two
        /// strings the grid shows.
        /// </summary>
        public TcGatewayItemPropertiesBrowsable(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, string propertyName, string description)
        {
            m_WorkingContext = workingContext;
            m_TcGatewayObject = tcGatewayObject;
            Property = propertyName;
            Value = description;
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

        IBrowsableTypeInfo IBrowsable.GetBrowsableType()
        {
            // Reports the type info of TcGatewayBrowsableObject, so its type name and name
            // attribute match that class.
            return new TcGatewayBrowsableObjectTypeInfo(typeof(TcGatewayBrowsableObject));
        }

        IBrowsableCollection IBrowsable.GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Null marks the row as a leaf with no related objects.
            return null;
        }
        #endregion

        #region IServiceProvider Members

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
        /// Built once, with two names in a fixed order; these names are the keys used by the
        /// indexer.
        /// </summary>
        IList<string> IPropertyContainer.Properties
        {
            get
            {
                if (m_PropertyNames == null)
                {
                    m_PropertyNames = new List<string>();

                    m_PropertyNames.Add("TypeOfProperty");
                    m_PropertyNames.Add("Value");
                }
                return m_PropertyNames;
            }
        }

        /// <summary>
        /// The adapters copy Property and Value when first built, so changing either property after
        /// the first lookup does not change what the grid shows; a null or unknown name returns
        /// null.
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

                        m_PropertyAdapters["TypeOfProperty"] = new StringPropertyAdapter("TypeOfProperty", Property);
                        m_PropertyAdapters["Value"] = new StringPropertyAdapter("TypeOfProperty", Value);
                    }

                    m_PropertyAdapters.TryGetValue(name, out propertyAdapter);
                }

                return propertyAdapter;
            }
        }
        #endregion

        #region ITcGatewayBrowsable Members

        public string Property { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Clones the wrapped object, and the copy gets the current Property and Value strings.
        /// </summary>
        public object Clone()
        {
            ITcGatewayObject tcGatewayObject = m_TcGatewayObject.Clone() as ITcGatewayObject;
            return new TcGatewayItemPropertiesBrowsable(m_WorkingContext, tcGatewayObject, Property, Value);
        }
        #endregion
    }
}

/*
 * Shows one row of a comparison between an item revision and a dataset: a property label, the
 * revision's value and the dataset's value, exposed as "TypeOfProperty", "ValueOfItemRevision" and
 * "ValueOfDataset". It is a leaf with no children, and GetService returns the row itself only for
 * IPropertyContainer. The adapters are built on the first indexer lookup and copy the three
 * strings at that moment. The working context and wrapped object are kept only so that Clone can
 * copy them.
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
    public class TcGatewayRevsionPropertiesBrowsable : IServiceProvider, IPropertyContainer, ITcGatewayRevisionPropertiesBrowsable
    {
        IList<string> m_PropertyNames;
        IDictionary<string, IPropertyAdapter> m_PropertyAdapters = null;
        IWorkingContext m_WorkingContext = null;
        /// <summary>
        /// Cloned by Clone; no other member reads it.
        /// </summary>
        ITcGatewayObject m_TcGatewayObject = null;

        /// <summary>
        /// The property name becomes Property, and the two values become ValueOfItemRevision and
        /// ValueOfDataset, in that order.
        /// </summary>
        public TcGatewayRevsionPropertiesBrowsable(IWorkingContext workingContext, ITcGatewayObject tcGatewayObject, string propertyName, string valueOfRevision, string valueOfDataset)
        {
            m_WorkingContext = workingContext;
            m_TcGatewayObject = tcGatewayObject;
            Property = propertyName;
            ValueOfItemRevision = valueOfRevision;
            ValueOfDataset = valueOfDataset;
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
        /// Built once, with three names in a fixed order that matches the indexer's keys.
        /// </summary>
        IList<string> IPropertyContainer.Properties
        {
            get
            {
                if (m_PropertyNames == null)
                {
                    m_PropertyNames = new List<string>();

                    m_PropertyNames.Add("TypeOfProperty");
                    m_PropertyNames.Add("ValueOfItemRevision");
                    m_PropertyNames.Add("ValueOfDataset");
                }
                return m_PropertyNames;
            }
        }

        /// <summary>
        /// The adapters copy the three strings when first built, so if ValueOfDataset is "1" at the
        /// first lookup and is then set to "2", the grid keeps showing "1"; a null or unknown name
        /// returns null.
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
                        m_PropertyAdapters["ValueOfItemRevision"] = new StringPropertyAdapter("ValueOfItemRevision", ValueOfItemRevision);
                        m_PropertyAdapters["ValueOfDataset"] = new StringPropertyAdapter("ValueOfDataset", ValueOfDataset);
                    }

                    m_PropertyAdapters.TryGetValue(name, out propertyAdapter);
                }

                return propertyAdapter;
            }
        }
        #endregion

        #region ITcGatewayBrowsable Members

        public string Property { get; set; }

        public string ValueOfItemRevision { get; set; }

        public string ValueOfDataset { get; set; }

        /// <summary>
        /// Clones the wrapped object, and the copy gets the current label and both value strings.
        /// </summary>
        public object Clone()
        {
            ITcGatewayObject tcGatewayObject = m_TcGatewayObject.Clone() as ITcGatewayObject;
            return new TcGatewayRevsionPropertiesBrowsable(m_WorkingContext, tcGatewayObject, Property, ValueOfItemRevision, ValueOfDataset);
        }
        #endregion
    }
}

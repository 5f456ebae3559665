/*
 * Presents the link information of a TcGateway object as a leaf row with four string properties:
 * item id, revision id, library name and item name. The constructor copies these values from the
 * object into settable properties, and the property adapters, built on the first indexer lookup,
 * copy those properties in turn. Its browsing, service and indexer members are public rather than
 * explicit, and its type info reports this class itself. It has no children.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.TcGateway.Basic;

    internal class TcGatewayLinkInfoBrowsable : IServiceProvider, IPropertyContainer, ITcGatewayLinkInfoBrowsable, ITcGatewayLinkInfo
    {
        /// <summary>
        /// Kept so that Clone can rebuild the row from the same source object.
        /// </summary>
        ITcGatewayObject m_LinkInfo = null;
        IList<string> m_PropertyNames;
        IDictionary<string, IPropertyAdapter> m_PropertyAdapters = null;

        /// <summary>
        /// The link info must not be null, because its values are read right away; later changes to
        /// that object are not reflected in this row.
        /// </summary>
        public TcGatewayLinkInfoBrowsable(ITcGatewayObject linkInfo)
        {
            m_LinkInfo = linkInfo;

            ItemId = m_LinkInfo.ItemId;
            RevisionId = m_LinkInfo.RevisionId;
            // The library name is taken from the object's Name.
            LibraryName = m_LinkInfo.Name;
            ItemName = m_LinkInfo.ItemName;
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

        public IBrowsableTypeInfo GetBrowsableType()
        {
            return new TcGatewayBrowsableObjectTypeInfo(typeof(TcGatewayLinkInfoBrowsable));
        }

        public IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // Null marks the row as a leaf.
            return null;
        }
        #endregion

        #region IServiceProvider Members

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyContainer))
            {
                return this;
            }
            return null;
        }

        #endregion

        #region IPropertyContainer Members

        /// <summary>
        /// The four names match the adapter keys in the indexer and are built once.
        /// </summary>
        IList<string> IPropertyContainer.Properties
        {
            get
            {
                if (m_PropertyNames == null)
                {
                    m_PropertyNames = new List<string>();

                    m_PropertyNames.Add("LinkInfoItemId");
                    m_PropertyNames.Add("LinkInfoRevisionId");
                    m_PropertyNames.Add("LinkInfoLibraryName");
                    m_PropertyNames.Add("LinkInfoItemName");
                }

                return m_PropertyNames;
            }
        }

        event EventHandler IPropertyContainer.ObjectChanged
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
        #endregion

        #region IPropertyContainer Members.this[string name]
        /// <summary>
        /// A null or unknown name returns null; the first lookup with any other name builds all
        /// four adapters from the current property values, and later changes to those properties
        /// are not shown.
        /// </summary>
        public IPropertyAdapter this[string name]
        {
            get
            {
                IPropertyAdapter propertyAdapter = null;

                if (name != null)
                {
                    if (m_PropertyAdapters == null)
                    {
                        m_PropertyAdapters = new Dictionary<string, IPropertyAdapter>();

                        m_PropertyAdapters["LinkInfoItemId"] = new StringPropertyAdapter("LinkInfoItemId", ItemId);
                        m_PropertyAdapters["LinkInfoRevisionId"] = new StringPropertyAdapter("LinkInfoRevisionId", RevisionId);
                        m_PropertyAdapters["LinkInfoLibraryName"] = new StringPropertyAdapter("LinkInfoLibraryName", LibraryName);
                        m_PropertyAdapters["LinkInfoItemName"] = new StringPropertyAdapter("LinkInfoItemName", ItemName);
                    }

                    m_PropertyAdapters.TryGetValue(name, out propertyAdapter);
                }

                return propertyAdapter;
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The clone is rebuilt from the stored link info, not from the current properties, so a
        /// value such as ItemId set to "X" after construction reverts to the link info's own ItemId
        /// in the copy; the link info object itself is shared, not cloned.
        /// </summary>
        public object Clone()
        {
            return new TcGatewayLinkInfoBrowsable(m_LinkInfo);
        }
        #endregion

        #region ITcGatewayLinkInfo Members

        /// <summary>
        /// These setters change the values only until the adapters are built, because the adapters
        /// copy them at that point.
        /// </summary>
        public string ItemId { get;set; }

        public string RevisionId { get;set; }

        public string LibraryName { get;set; }

        public string ItemName { get;set; }
        #endregion
    }
}

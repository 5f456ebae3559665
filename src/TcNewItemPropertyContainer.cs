using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Fixed property set for the new-item dialog: Name, ItemId, RevisionId and FullPath, each an
    /// empty-string validator owned by this container.
    /// </summary>
    internal class TcNewItemPropertyContainer : IPropertyContainer
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TcNewItemPropertyContainer"/> class.
        /// </summary>
        public TcNewItemPropertyContainer()
        {
            // Keys must match the names TcCreationViewPropertyValidator checks, or validation
            // falls through to always true.
            m_Properties = new Dictionary<string, IPropertyAdapter>();
            m_Properties.Add("Name", new TcCreationViewPropertyValidator("Name", "", this));
            m_Properties.Add("ItemId", new TcCreationViewPropertyValidator("ItemId", "", this));
            m_Properties.Add("RevisionId", new TcCreationViewPropertyValidator("RevisionId", "", this));
            m_Properties.Add("FullPath", new TcCreationViewPropertyValidator("FullPath", "", this));
        }
        #endregion Constructor
        #region IList<string> Related
        /// <summary>
        /// Gets the <see cref="IPropertyAdapter"/> with the specified name.
        /// </summary>
        /// <value>
        /// The <see cref="IPropertyAdapter"/>.
        /// </value>
        /// <param name="name">The name.</param>
        public IPropertyAdapter this[string name]
        {
            // Unknown names return null instead of throwing.
            get
            {
                IPropertyAdapter value = null;
                m_Properties.TryGetValue(name, out value);
                return value;
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        public IList<string> Properties
        {
            get {
                // Returns a new copy each call, so callers cannot change the key set.
                return m_Properties.Keys.ToList<string>();
            }
        }

        /// <summary>
        /// Called when [object changed].
        /// </summary>
        event EventHandler IPropertyContainer.ObjectChanged
        {
            // Subscriptions are accepted and dropped; this container never raises ObjectChanged.
            add { 
            }
            remove { 
            }
        }
        #endregion
        #region Private Members
        private Dictionary<string, IPropertyAdapter> m_Properties;
        #endregion
    }
}

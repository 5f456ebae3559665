using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Holds the two bindable revision fields, "RevisionId" and "Comment", both starting as empty
    /// strings; the set of keys is fixed at construction.
    /// </summary>
    class TcRevisionPropertyContainer : IPropertyContainer
    {
        #region Private Attributes

        private readonly Dictionary<string, IPropertyAdapter> m_Properties;

        #endregion Private Attributes

        #region Properties

        /// <summary>
        /// Returns property with specified name
        /// </summary>
        /// <param name="name">Property name to search</param>
        /// <returns>Property with specified name, null if specified property is not found</returns>
        public IPropertyAdapter this[string name]
        {
            get
            {
                // TryGetValue leaves result null for an unknown name, so callers get null instead
                // of KeyNotFoundException.
                m_Properties.TryGetValue(name, out var result);
                return result;
            }
        }

        /// <summary>
        /// Returns all properties of PropertyContainer
        /// </summary>
        public IList<string> Properties => m_Properties.Keys.ToList();

        #endregion Properties

        #region Constructor(s)

        public TcRevisionPropertyContainer()
        {
            m_Properties = new Dictionary<string, IPropertyAdapter>
            {
                {
                    "RevisionId", new TcCreationViewPropertyValidator("RevisionId", string.Empty,
                                                          this)
                },
                {
                    "Comment",
                    new TcCreationViewPropertyValidator("Comment", string.Empty, this)
                }
            };
        }

        #endregion Constructor(s)

        #region Events

        /// <summary>
        /// Fires when a property is changed
        /// </summary>
        public event EventHandler ObjectChanged
        {
            // Subscriptions are ignored, so ObjectChanged never fires; listeners must track
            // changes through the individual adapters.
            add { }
            remove { }
        }

        #endregion Events
    }
}

/*
 * Property adapter for one suggestion's "SuggestedValue" cell: a writable, browsable string
 * property that holds the suggestion value and also supplies tooltip text for it. GetService
 * returns the adapter itself for both the property-adapter and tooltip services, and null for
 * anything else.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

namespace Siemens.Automation.TcGateway.Ui
{
    internal class LovAutoCompletionSolutionPropertyAdapter : IPropertyAdapter, IServiceProvider, IToolTipServiceProvider
    {
        private object m_PropertyValue;
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyAdapter))
                return this;
            if (serviceType == typeof(IToolTipServiceProvider))
                return this;
            return default;
        }

        /// <summary>
        /// The getter-only properties in this class are never assigned, so they keep null or their
        /// type's default value.
        /// </summary>
        public TypeConverter TypeConverter { get; }

        public object TypeEditor { get; }

        public object PropertyValue
        {
            get { return m_PropertyValue; }
            // Setting through this property raises PropertyChanged, while SetValueWithoutCommand
            // stores the same field without raising it.
            set { m_PropertyValue = value;
               PropertyChanged?.Invoke(this, new PropertyAdapterUpdateEventArgs());

            }
        }

        public string TooltipText
        {
          get;set;
        }

        public void SetValueWithoutCommand(object value)
        {
            m_PropertyValue = value;
        }

        public bool ReadOnly
        {
            get { return false; }
        }

        public bool Browsable
        {
            get { return true; }
        }

        public bool Enable
        {
            get { return true; }
        }

        public string PropertyName
        {
            get { return "SuggestedValue"; }
        }
        
        public object PropertyOwner { get; }

        public Type PropertyType
        {
            get { return typeof(string); }
        }
        
        #region IToolTipServiceProvider 
        public MultiLanguageString MultiLanguageToolTipText
        {
            // Converted from the plain TooltipText through MultiLanguageString's explicit cast on
            // every read.
            get { return (MultiLanguageString)TooltipText; }
        }

        public MultiLanguageString MultiLanguageCascadedInfo { get; }


        public Dictionary<string, Stream> ImageStreams
        {
            // Returns a new empty dictionary on every read, so no images are supplied.
            get { return new Dictionary<string, Stream>(); }
        }

        public int ToolTipWidth { get; }

        public ToolTipStyle Style { get; }
        #endregion
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
    }

}

using System;
using System.IO;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Utils;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Adapter for the single cache-path setting: holds the current value, writes accepted changes
    /// to the settings service, and acts as its own validator through GetService.
    /// </summary>
    internal class TcGatewaySettingPropertyValidator : IPropertyAdapter, IServiceProvider, IPropertyValidateValue
    {
        private string m_PropertyValue;
        private readonly string m_PropertyName;
        private readonly IPropertyContainer m_PropertyContainer;
        private readonly ISettingsService m_SettingsService;
        private readonly PropertyAdapterUpdateEventArgs m_Args;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcGatewaySettingPropertyValidator"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="propertyContainer">The property container.</param>
        /// <param name="settingsService">The settings service.</param>
        public TcGatewaySettingPropertyValidator(string propertyName, string propertyValue, IPropertyContainer propertyContainer, ISettingsService settingsService)
        {
            m_PropertyContainer = propertyContainer;
            m_PropertyName = propertyName;
            m_PropertyValue = propertyValue;
            m_SettingsService = settingsService;
            // One shared event args instance is reused for every PropertyChanged notification.
            m_Args = new PropertyAdapterUpdateEventArgs(false, false);
        }

        #region TcCachePathProperties

        /// <summary>
        /// Gets or sets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public object PropertyValue
        {
            get
            {
                return m_PropertyValue;
            }

            set
            {
                // Empty or whitespace input is ignored silently, so the stored path can never be
                // cleared through this setter.
                if (string.IsNullOrWhiteSpace((string)value))
                {
                    return;
                }
                // The value is normalised to a full path before comparing, so a relative or
                // differently written path that resolves to the current folder counts as
                // unchanged.
                string newPath = Path.GetFullPath((string)value);
                // Comparison ignores case because Windows paths are case-insensitive; an unchanged
                // value neither writes settings nor raises PropertyChanged.
                if (m_PropertyValue.Equals(newPath, StringComparison.InvariantCultureIgnoreCase))
                {
                    return;
                }
                m_PropertyValue = newPath;
                // The setting is persisted before listeners run, so a handler that reverts the
                // value writes the old path back through this same setter.
                m_SettingsService.SetValue(PropertyName, PropertyValue);
                this.PropertyChanged?.Invoke(this, m_Args);
            }
        }

        /// <summary>
        /// Setting the value without command is not supported.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValueWithoutCommand(object value)
        {
            // Changes must go through the PropertyValue setter so they are persisted and
            // announced.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the type converter.
        /// </summary>
        /// <value>
        /// The type converter.
        /// </value>
        public System.ComponentModel.TypeConverter TypeConverter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the type editor.
        /// </summary>
        /// <value>
        /// The type editor.
        /// </value>
        public object TypeEditor
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is browsable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is browsable; otherwise, <c>false</c>.
        /// </value>
        public bool Browsable
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TcGatewaySettingPropertyValidator"/> is enable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enable; otherwise, <c>false</c>.
        /// </value>
        public bool Enable
        {
            get { return true; }
        }
        #endregion TcCachePathProperties


        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>
        /// The name of the property.
        /// </value>
        public string PropertyName
        {
            get { return m_PropertyName; }
        }

        /// <summary>
        /// Gets the property owner.
        /// </summary>
        /// <value>
        /// The property owner.
        /// </value>
        public object PropertyOwner
        {
            get { return m_PropertyContainer; }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>
        /// The type of the property.
        /// </value>
        public Type PropertyType
        {
            get
            {
                return typeof(string);
            }
        }

        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        #region Validate Property

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type <paramref name="serviceType" />.
        /// -or-
        /// null if there is no service object of type <paramref name="serviceType" />.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Only IPropertyValidateValue is served, and it is this instance, which lets callers
            // cast the adapter to the validator.
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <param name="typeContext">The type context.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="errorInfo">The error information.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">errorInfo</exception>
        public bool ValidateValue(object inputValue, System.ComponentModel.ITypeDescriptorContext typeContext, System.Globalization.CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // The error state is reset first so a previous failure does not stick when the new
            // value is valid.
            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            errorInfo.ErrorState = ErrorState.None;

            string path = Convert.ToString(inputValue, System.Globalization.CultureInfo.InvariantCulture);

            // A path is accepted only if the folder exists and is already in full form; for
            // example a relative "cache" is rejected even when that folder exists, because
            // GetFullPath changes it.
            if (Directory.Exists(path) && path == Path.GetFullPath(path))
            {
                return true;
            }

            // The invalid path is passed as the argument for the "InvalidPath" message text.
            errorInfo.ErrorState = ErrorState.Error;
            errorInfo.ErrorDescription = new MultiLanguageString(
                  "InvalidPath", typeof(TcGatewayUiResources), path);
            return false;
        }
        #endregion
    }
}

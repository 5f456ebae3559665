/*
 * Adapts one string property for data binding and validates edits made to it. The setter stores
 * the new value as an invariant-culture string and raises PropertyChanged, except when both the
 * old and new values are null or empty. ValidateValue dispatches on the property name: "Name" goes
 * through ValidateName, while "ItemId" and "RevisionId" get character checks and, for RevisionId,
 * a length check. Both paths end in ValidateFullPath, and any other property name is accepted
 * unchecked. Results are reported through the caller's IErrorInfo, which is reset to None before
 * checking, and GetService hands out the instance itself as IPropertyValidateValue.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
namespace Siemens.Automation.TcGateway.Ui
{
    internal class TcCreationViewPropertyValidator : IPropertyAdapter, IServiceProvider, IPropertyValidateValue
    {
        /// <summary>
        /// Current value as text; whatever is assigned is converted with the invariant culture
        /// before it is stored here.
        /// </summary>
        private string m_PropertyValue;
        /// <summary>
        /// Selects the validation rules in ValidateValue; only "Name", "ItemId" and "RevisionId"
        /// have any, and the comparisons are case-sensitive.
        /// </summary>
        private string m_PropertyName;
        /// <summary>
        /// Only exposed back through PropertyOwner; it is not read anywhere else in this class.
        /// </summary>
        private IPropertyContainer m_PropertyContainer;

        public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;

        public TcCreationViewPropertyValidator(string propertyName, string propertyValue, IPropertyContainer propertyContainer)
        {
            m_PropertyContainer = propertyContainer;
            m_PropertyName = propertyName;
            m_PropertyValue = propertyValue;
        }

        public object PropertyValue
        {
            get
            {
                return m_PropertyValue;
            }
            set
            {
                // Skips storing and notifying when both the incoming and stored values are null or
                // empty, so clearing an already empty field raises no change event. The cast
                // requires value to be a string or null.
                if (!string.IsNullOrEmpty((string)value) || !string.IsNullOrEmpty(m_PropertyValue))
                {
                    m_PropertyValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                    PropertyAdapterUpdateEventArgs e = new PropertyAdapterUpdateEventArgs(false, false);
                    PropertyChanged?.Invoke(this, e);
                }
            }
        }

        public void SetValueWithoutCommand(object value)
        {
        }

        #region IPropertyAdapter, IPropertyValidateValue Members
        /// <summary>
        /// Gets the type converter for the current property.
        /// </summary>
        public System.ComponentModel.TypeConverter TypeConverter
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the type editor ui.
        /// </summary>
        public object TypeEditor
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TcCreationViewPropertyValidator"/> is ReadOnly.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TcCreationViewPropertyValidator"/> is Browsable.
        /// </summary>
        public bool Browsable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TcCreationViewPropertyValidator"/> is Enable.
        /// </summary>
        public bool Enable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the name of the current attribute.
        /// </summary>
        public string PropertyName
        {
            get
            {
                return m_PropertyName;
            }
        }

        /// <summary>
        /// Gets the owner container of the current attribute.
        /// </summary>
        public object PropertyOwner
        {
            get
            {
                return m_PropertyContainer;
            }
        }

        /// <summary>
        /// Always string, matching the stored field, so the value is handled as text.
        /// </summary>
        public Type PropertyType
        {
            get
            {
                return typeof(string);
            }
        }

        /// <summary>
        /// Called when [value validation].
        /// </summary>
        /// <param name="inputValue">The input value.</param>
        /// <param name="typeContext">The type context.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="errorInfo">The error information.</param>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // A case-sensitive match, so for example "name" gets no rules and falls through to
            // return true.
            if (m_PropertyName == "Name")
            {
                return ValidateName(inputValue, errorInfo);
            }
            if (m_PropertyName == "ItemId" || m_PropertyName == "RevisionId")
            {
                // With no error sink the value is rejected outright instead of being checked.
                if (errorInfo == null)
                {
                    return false;
                }
                // Resetting first lets an error reported for an earlier value clear once this
                // value passes.
                errorInfo.ErrorState = ErrorState.None;
                // Convert.ToString turns null into an empty string, and an empty ItemId or
                // RevisionId passes every check below because ValidateFullPath skips empty input.
                string newValue = Convert.ToString(inputValue, CultureInfo.InvariantCulture).Trim();
                // Rejects any character the operating system forbids in a file name, such as a
                // slash or a colon on Windows.
                if (newValue.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                {
                    errorInfo.ErrorState = ErrorState.Error;
                    errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.InvalidCharacters).ToString();
                    return false;
                }
                // Measured after trimming: a 33-character revision id fails and a 32-character one
                // passes. ItemId has no length cap here.
                if (m_PropertyName == "RevisionId" && newValue.Length > 32)
                {
                    errorInfo.ErrorState = ErrorState.Error;
                    errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.InvalidRevisionIdLength).ToString();
                    return false;
                }
                // Passes the untrimmed input; ValidateFullPath trims it again itself.
                return ValidateFullPath(inputValue, errorInfo);
            }
            return true;
        }

        /// <summary>
        /// Unlike ItemId and RevisionId, a name must be non-empty and is capped at 256 characters
        /// before the same character and path checks run.
        /// </summary>
        private bool ValidateName(object inputValue, IErrorInfo errorInfo)
        {
            if (errorInfo == null)
            {
                return false;
            }
            errorInfo.ErrorState = ErrorState.None;
            string newValue = Convert.ToString(inputValue, CultureInfo.InvariantCulture).Trim();
            // Whitespace-only input trims to empty and is reported as no input.
            if (string.IsNullOrEmpty(newValue))
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.NoInput).ToString();
                return false;
            }
            // Example: a 257-character name after trimming fails with the too-long message, while
            // 256 characters pass.
            if (newValue.Length > 256)
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.PathTooLong).ToString();
                return false;
            }
            if (newValue.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
            {
                errorInfo.ErrorState = ErrorState.Error;
                errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.InvalidCharacters).ToString();
                return false;
            }
            return ValidateFullPath(inputValue, errorInfo);
        }

        /// <summary>
        /// Uses Path.GetFullPath only as a parser. Its result is discarded, and only an
        /// ArgumentException it throws becomes a validation error; any other exception propagates
        /// to the caller. Empty input is accepted.
        /// </summary>
        private bool ValidateFullPath(object inputValue, IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.None;
            string newValue = Convert.ToString(inputValue, CultureInfo.InvariantCulture).Trim();
            if (!string.IsNullOrEmpty(newValue))
            {
                try
                {
                    Path.GetFullPath(newValue);
                    // A semicolon is not among the invalid file-name characters, so the earlier
                    // checks let it through; this step rejects it explicitly.
                    if (newValue.Contains(";"))
                    {
                        errorInfo.ErrorState = ErrorState.Error;
                        errorInfo.ErrorDescription = new MultiLanguageString(TcGatewayUiResources.InvalidCharacters).ToString();
                        return false;
                    }
                }
                catch (ArgumentException ex)
                {
                    errorInfo.ErrorState = ErrorState.Error;
                    // The exception text is appended directly after the resource text, with no
                    // separator.
                    errorInfo.ErrorDescription = new MultiLanguageString(((TcGatewayUiResources.InvalidCharacters+ex.Message))).ToString();
                    return false;
                }
            }
            return true;
        }
        #endregion  IPropertyAdapter, IPropertyValidateValue Members
        #region IServiceProvider Members

        /// <summary>
        /// Only IPropertyValidateValue is served; every other service type yields null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this;
            }
            return null;
        }
        #endregion IServiceProvider Members
    }
}

using System;
using System.ComponentModel;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Manages the attributes of a Custom property. This is the Model
	/// </summary>
	internal class CustomPropertyPropertyAdapter : IPropertyAdapter, IServiceProvider
	{
		/// <summary>
		/// Holds the value already converted to the CLR type given by the mapped attribute type.
		/// The setters store whatever they are given, unconverted.
		/// </summary>
		private object m_PropertyValue;
		private readonly string m_PropertyName;
		private readonly IPropertyContainer m_PropertyContainer;
		private readonly bool m_ReadOnly;
		private readonly Type m_PropertyType;
		private readonly TypeConverter m_ProperTypeConverter;
		private readonly IPropertyValidateValue m_PropertyValidator;

		/// <summary>
		/// The Replacement Text Provider. This helps to display the required message on the control if the value is null
		/// </summary>
		private readonly IPromptTextServiceProvider m_ReplacementTextServiceProvider;
		/// <summary>
		/// Whether Prompt is displayed or not. The prompt defines the actual text that is displayed on the control if the value is null
		/// </summary>
		private readonly bool m_IsPromptTextDisplayed;
		/// <summary>
		/// Whether the autocompletion needs to be enabled or not
		/// </summary>
		private readonly bool m_IsAutoCompletionSupported;

		private IAutoCompletionSolutionProvider AutoCompletionSolutionProvider { get; }

		/// <summary>
		/// Initializes a new instance of the CustomPropertyPropertyAdapter class.
		/// </summary>
		/// <param name="propertyName">Actual display name of this property.</param>
		/// <param name="propertyValue">The property value of this property.</param>
		/// <param name="propertyContainer">The property container.</param>
		/// <param name="readOnly">If true, user cannot change the value of this property.</param>
		/// <param name="properType">The type of the value of this property.</param>
		/// <param name="properTypeConverter">The TypeConverter class to convert the property value.</param>
		/// <param name="propertyValidator">The property value validator. Make sure that the property value is valid and then allow to apply the change; if validator object is null, never validates the input.</param>
		/// <param name="tcMappedAttributeType">The DotNet type mapped to Teamcenter Attribute type</param>
		/// <param name="isPromptDisplayed">Whether the prompt text is displayed for an empty value.</param>
		public CustomPropertyPropertyAdapter(string propertyName, object propertyValue,
			IPropertyContainer propertyContainer, bool readOnly,
			Type properType, TypeConverter properTypeConverter,
			IPropertyValidateValue propertyValidator, TcMappedAttributeType? tcMappedAttributeType, bool isPromptDisplayed = false)
		{
			m_PropertyContainer = propertyContainer;
			m_PropertyName = propertyName;
			// The initial value is converted before validators see it. A string that does not
			// parse for the mapped type throws here in the constructor.
			m_PropertyValue = ConvertToType(propertyValue, tcMappedAttributeType);
			m_ReadOnly = readOnly;
			m_PropertyType = properType;
			m_ProperTypeConverter = properTypeConverter;
			m_PropertyValidator = propertyValidator;
			// Both constructors create a prompt provider, but GetService returns it only when the
			// prompt is enabled.
			m_ReplacementTextServiceProvider = new CustomPropertyPromptTextServiceProvider();
			m_IsPromptTextDisplayed = isPromptDisplayed;
		}

		/// <summary>
		/// Initializes a new instance of the CustomPropertyPropertyAdapter class.
		/// </summary>
		/// <param name="propertyName">Actual display name of this property.</param>
		/// <param name="propertyValue">The property value of this property.</param>
		/// <param name="propertyContainer">The property container.</param>
		/// <param name="readOnly">If true, user cannot change the value of this property.</param>
		/// <param name="properType">The type of the value of this property.</param>
		/// <param name="properTypeConverter">The TypeConverter class to convert the property value.</param>
		/// <param name="propertyValidator">The property value validator. Make sure that the property value is valid and then allow to apply the change; if validator object is null, never validates the input.</param>
		/// <param name="autoCompletionSolutionProvider">The auto completion Solution Provider</param>
		/// <param name="tcMappedAttributeType">The DotNet type mapped to Teamcenter Attribute type</param>
		/// <param name="isPromptDisplayed">Whether the prompt text is displayed for an empty value.</param>
		public CustomPropertyPropertyAdapter(string propertyName, object propertyValue,
			IPropertyContainer propertyContainer, bool readOnly,
			Type properType, TypeConverter properTypeConverter,
			IPropertyValidateValue propertyValidator, bool isPromptDisplayed, 
			IAutoCompletionSolutionProvider autoCompletionSolutionProvider, TcMappedAttributeType? tcMappedAttributeType)
		{
			m_PropertyContainer = propertyContainer;
			m_PropertyName = propertyName;
			m_PropertyValue = ConvertToType(propertyValue, tcMappedAttributeType);
			m_ReadOnly = readOnly;
			m_PropertyType = properType;
			m_ProperTypeConverter = properTypeConverter;
			m_PropertyValidator = propertyValidator;
			m_ReplacementTextServiceProvider = new CustomPropertyPromptTextServiceProvider();
			AutoCompletionSolutionProvider = autoCompletionSolutionProvider;

			// Auto completion is offered only when a provider was passed in, so a null provider is
			// never handed out.
			if (autoCompletionSolutionProvider != null)
			{
				m_IsAutoCompletionSupported = true;
			}
			m_IsPromptTextDisplayed = isPromptDisplayed;
		}

		/// <summary>
		/// Based on the enum values convert the input into to relevent datatypes
		/// To make the required data validators to govern the input
		/// </summary>
		/// <param name="propertObject">The value to convert.</param>
		/// <param name="type">The mapped attribute type.</param>
		/// <returns>The converted value.</returns>
		private object ConvertToType(object propertObject, TcMappedAttributeType? type)
		{
			if (propertObject == null)
			{
				return null;
			}
			string propertyValue = propertObject.ToString();
			switch (type)
			{
				case TcMappedAttributeType.charType:
					// char.Parse needs exactly one character, so "ab" or "" throws
					// FormatException.
					return char.Parse(propertyValue);
				case TcMappedAttributeType.dateType:
					// A date value is unboxed, not parsed. It must already be a DateTime, and a
					// date given as a string throws InvalidCastException.
					return (DateTime)propertObject;
				case TcMappedAttributeType.doubleType:
					// The numeric and logical parses use the current culture; for example "1,5"
					// parses as 1.5 only under a comma-decimal culture.
					return double.Parse(propertyValue);
				case TcMappedAttributeType.floatType:
					return float.Parse(propertyValue);
				case TcMappedAttributeType.intType:
					return int.Parse(propertyValue);
				case TcMappedAttributeType.logicalType:
					return bool.Parse(propertyValue);
				case TcMappedAttributeType.shortType:
					return short.Parse(propertyValue);
				default:
					return propertyValue;
			}
		}

		#region IServiceProvider Interface Implementation

		/// <summary>
		/// Gets the service provided by this object
		/// </summary>
		/// <param name="serviceType">Type of the service requested..</param>
		/// <returns>The requested service or null.</returns>
		public object GetService(Type serviceType)
		{
			if (typeof(IAutoCompletionSolutionProvider) == serviceType && m_IsAutoCompletionSupported)
			{
				return AutoCompletionSolutionProvider;
			}
			// The validator is returned even when it is null, and a null validator means the input
			// is never validated.
			if (typeof(IPropertyValidateValue) == serviceType)
			{
				return m_PropertyValidator;
			}
			// The prompt is offered only when it is enabled, the value is null or empty, and the
			// property is editable. It is checked on every call, so typing a value hides it.
			if (typeof(IPromptTextServiceProvider) == serviceType && m_IsPromptTextDisplayed)
			{
				if (m_PropertyValue == null || string.IsNullOrEmpty(m_PropertyValue.ToString()))
				{
					if (!m_ReadOnly)
						return m_ReplacementTextServiceProvider;
				}
			}
			return null;
		}

		#endregion

		#region IPropertyAdapter Interface Implementation

		/// <summary>
		/// Gets or sets the value of property. Update the new value here
		/// </summary>
		/// <value></value>
		public object PropertyValue
		{
			get => m_PropertyValue;
			// Setting the value raises PropertyChanged with both update flags false.
			// SetValueWithoutCommand stores the value with no notification.
			set
			{
				m_PropertyValue = value;
				var eventArgs = new PropertyAdapterUpdateEventArgs(false, false);
				PropertyChanged?.Invoke(this, eventArgs);
			}
		}

		/// <summary>
		/// Sets the value of the property without raising a change notification
		/// </summary>
		/// <param name="value">The new value.</param>
		public void SetValueWithoutCommand(object value)
		{
			// No event is raised here, so bound controls do not refresh until they read the value
			// again.
			m_PropertyValue = value;
		}
		
		/// <summary>
		/// Gets TypeConverter. or sets the value of property. Update the new value here
		/// </summary>
		/// <value>.
		/// The type converter.
		/// </value>
		public TypeConverter TypeConverter
		{
			get
			{
				return m_ProperTypeConverter;
			}
		}

		/// <summary>
		/// Gets TypeEditor. Attribute collection
		/// </summary>
		/// <value>The type editor.</value>
		public object TypeEditor
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets if the user is allowed to change the value of this property
		/// </summary>
		/// <value><c>true</c> if [true; if read-only value is true, user cannot change the value of this property.]; otherwise, <c>false</c>.</value>
		public bool ReadOnly
		{
			get
			{
				return m_ReadOnly;
			}
		}

		/// <summary>
		/// Gets if the property is visible.
		/// </summary>
		/// <value><c>true</c> always browsable.</value>
		public bool Browsable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets Enable
		/// </summary>
		/// <value>
		///   <c>true</c> always enabled.
		/// </value>
		public bool Enable
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the Name of this property
		/// </summary>
		/// <value>Actual name of this property.</value>
		public string PropertyName
		{
			get
			{
				return m_PropertyName;
			}
		}

		/// <summary>
		/// Gets the owner of this property
		/// </summary>
		/// <value>Property container.</value>
		public object PropertyOwner
		{
			get
			{
				return m_PropertyContainer;
			}
		}

		/// <summary>
		/// Gets the property type.
		/// </summary>
		/// <value>The property type</value> 
		Type IPropertyAdapter.PropertyType
		{
			get
			{
				return m_PropertyType;
			}
		}

		/// <summary>
		/// Notification about this property was changed by source (Property provides-binding source)
		/// </summary>
		public event EventHandler<PropertyAdapterUpdateEventArgs> PropertyChanged;
		#endregion
	}
}

/*
 * Checks that input text can be read as the data type given at construction, with no limits or
 * presence checks. The state is reset to OK first, each case may raise it to Warning, and one
 * check at the end decides the result and adds the conversion-failed description. Null input is
 * accepted, and types with no case here, such as logical, pass unchecked.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.TcGateway.Basic;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the type based validation for all kind of custom properties
	/// </summary>
	internal class CustomPropertyTypeValidator : IPropertyValidateValue
	{
		private TcMappedAttributeType DataType { get; }

		public CustomPropertyTypeValidator(TcMappedAttributeType dataType)
		{
			DataType = dataType;
		}
		public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			if (errorInfo == null)
			{
				throw new ArgumentNullException("errorInfo");
			}
			// Resetting first clears a state left by an earlier call, so the final Warning check
			// reflects only this input.
			errorInfo.ErrorState = ErrorState.OK;
			if (inputValue == null)
			{
				return true;
			}
			switch (DataType)
			{
				case TcMappedAttributeType.charType:
					// A char value must be exactly one character and printable ASCII; "ab" and a
					// tab both warn.
					if (!char.TryParse(inputValue.ToString(), out char charValue))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					else if (charValue < ' ' || charValue > '~')
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
				case TcMappedAttributeType.dateType:
					if (!(DateTime.TryParse(inputValue.ToString(), out DateTime dateTimeValue)))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
				case TcMappedAttributeType.doubleType:
					if (!(double.TryParse(inputValue.ToString(), out double doubleValue)))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
				case TcMappedAttributeType.floatType:
					if (!(float.TryParse(inputValue.ToString(), out float floatValue)))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
				case TcMappedAttributeType.intType:
					if (!(int.TryParse(inputValue.ToString(), out int intValue)))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
				case TcMappedAttributeType.shortType:
					// Short parsing applies the short range, so "40000" warns.
					if (!(short.TryParse(inputValue.ToString(), out short shortValue)))
					{
						errorInfo.ErrorState = ErrorState.Warning;
					}
					break;
			}
			if (errorInfo.ErrorState != ErrorState.Warning)
			{
				return true;
			}

			errorInfo.ErrorDescription = TcGatewayUiResources.TypeConversionFailed;
			return false;
		}
	}
}

/*
 * Checks only that a value is present and, for a char, printable; it applies no range or type
 * limits. Missing values set an Error with the mandatory text, a non-printable char sets a
 * Warning, and anything else sets OK.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the basic validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyRequiredFieldValidator : IPropertyValidateValue
	{
		public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			if (errorInfo == null)
			{
				throw new ArgumentNullException("errorInfo");
			}

			// Dates are recognised by runtime type name and treated as empty when equal to
			// DateEntryControl.MinDateTime.
			if (string.IsNullOrWhiteSpace(inputValue?.ToString()) || (inputValue != null && inputValue.GetType().Name == "DateTime" && Convert.ToDateTime(inputValue) == DateEntryControl.MinDateTime))
			{
				errorInfo.ErrorState = ErrorState.Error;
				errorInfo.ErrorDescription = TcGatewayUiResources.MandatoryFieldText;
				return false;
			}

			if (inputValue is char ch)
			{
				// Accepted chars run from space to tilde, the printable ASCII range; a tab, for
				// example, fails.
				if (ch < ' ' || ch > '~')
				{
					errorInfo.ErrorState = ErrorState.Warning;
					errorInfo.ErrorDescription = TcGatewayUiResources.TypeConversionFailed;
					return false;
				}
			}


			errorInfo.ErrorState = ErrorState.OK;

			return true;
		}
	}
}

/*
 * Validates date custom property input against optional lower and upper limits, which may arrive
 * as strings and are turned into DateTime values on first use. DateEntryControl.MinDateTime stands
 * for an empty entry: the range check lets it through, while the mandatory check rejects it. Range
 * failures are reported as warnings that list the limits in the format below.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.UI.Controls;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the date based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyDateValidator : CustomPropertyValidator
	{
		/// <summary>
		/// Month/day/year with a twelve-hour time and AM/PM designator, used only when limits are
		/// written into range messages.
		/// </summary>
		private const string DateFormat = "MM/dd/yyyy hh:mm tt";
		public CustomPropertyDateValidator(object upperLimit, object lowerLimit, bool isRequired)
			: base(upperLimit, lowerLimit, isRequired)
		{
		}

		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (DateTime.TryParse(inputValue.ToString(), out var currentValue))
			{
				currentValue = (DateTime)inputValue;
				// The empty-date marker is accepted here so an unset optional date does not fail
				// the range check; ValidateForMandatoryField handles it separately.
				if (currentValue == DateEntryControl.MinDateTime)
				{
					return true;
				}
				// A string limit is replaced by its parsed DateTime and kept, so later calls and
				// SetRangeErrorDescription can cast the limit directly.
				if (LowerLimit is string)
				{
					LowerLimit = DateTime.Parse(LowerLimit.ToString());
				}
				if (UpperLimit is string)
				{
					UpperLimit = DateTime.Parse(UpperLimit.ToString());
				}
				if ((LowerLimit != null && currentValue < (DateTime)LowerLimit) || (UpperLimit != null && currentValue > (DateTime)UpperLimit))
				{
					SetRangeErrorDescription(errorInfo);
					return false;
				}
			}
			else
			{
				SetTypeConversionErrorDescription(errorInfo);
				return false;
			}

			return true;
		}

		public override bool ValidateForMandatoryField(object inputValue, IErrorInfo errorInfo)
		{
			// Null, whitespace text or the empty-date marker all count as missing and give an
			// Error, whereas range problems are only warnings.
			if (string.IsNullOrWhiteSpace(inputValue?.ToString()) || DateEntryControl.MinDateTime == (DateTime)inputValue)
			{
				errorInfo.ErrorState = ErrorState.Error;
				errorInfo.ErrorDescription = TcGatewayUiResources.MandatoryFieldText;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Sets the range error description for date values
		/// </summary>
		/// <param name="errorInfo">Receives the error state and description.</param>
		public override void SetRangeErrorDescription(IErrorInfo errorInfo)
		{
			errorInfo.ErrorState = ErrorState.Warning;
			// With neither limit set no description is written, only the warning state.
			if (LowerLimit != null && UpperLimit != null)
			{
				errorInfo.ErrorDescription = TcGatewayUiResources.RangeText + " : " + ((DateTime)LowerLimit).ToString(DateFormat) + " - " +
				                             ((DateTime)UpperLimit).ToString(DateFormat);
			}
			else if (LowerLimit == null && UpperLimit != null)
			{
				errorInfo.ErrorDescription = TcGatewayUiResources.UpperLimitText + " : " + ((DateTime)UpperLimit).ToString(DateFormat);
			}
			else if (LowerLimit != null && UpperLimit == null)
			{
				errorInfo.ErrorDescription = TcGatewayUiResources.LowerLimitText + " : " + ((DateTime)LowerLimit).ToString(DateFormat);
			}
		}
	}
}

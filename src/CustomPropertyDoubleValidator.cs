/*
 * Validates double input: text that double.TryParse rejects is a type conversion error, otherwise
 * the value is compared against whichever limits are set, each parsed from its string form on
 * every call.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the Double based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyDoubleValidator : CustomPropertyValidator
	{
		public CustomPropertyDoubleValidator(object upperLimit, object lowerLimit, bool isRequired)
		: base( upperLimit,  lowerLimit, isRequired)
		{
		}

		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (double.TryParse(inputValue.ToString(), out var currentValue))
			{
					// Bounds are inclusive: with LowerLimit "1.5", input 1.5 passes and 1.4
					// triggers the range description.
					if ((LowerLimit != null && currentValue < double.Parse(LowerLimit.ToString())) || (UpperLimit != null && currentValue > double.Parse(UpperLimit.ToString())))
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
	}
}

/*
 * Validates integer input: text int.TryParse cannot read, including decimals such as "2.5", is a
 * type conversion error; otherwise the value is checked inclusively against whichever limits are
 * set.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the Integer based validation for all kind of custom properties
	/// </summary>
	internal class CustomPropertyIntegerValidator : CustomPropertyValidator
	{
		public CustomPropertyIntegerValidator(object upperLimit, object lowerLimit, bool isRequired)
			: base(upperLimit, lowerLimit, isRequired)
		{
		}
		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (int.TryParse(inputValue.ToString(), out var currentValue))
			{
					// Limits are parsed again with int.Parse from their string form on every call.
					if ((LowerLimit != null && currentValue < int.Parse(LowerLimit.ToString()))|| (UpperLimit != null && currentValue > int.Parse(UpperLimit.ToString())))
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

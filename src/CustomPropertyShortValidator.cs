/*
 * Validates short-typed input using int parsing for both the value and the limits, then applies
 * the same inclusive lower and upper checks as the integer validator; unparsable text is a type
 * conversion error.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the Short based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyShortValidator : CustomPropertyValidator
	{
		public CustomPropertyShortValidator(object upperLimit, object lowerLimit, bool isRequired)
			: base(upperLimit, lowerLimit, isRequired)
		{
		}

		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (int.TryParse(inputValue.ToString(), out var currentValue))
			{
					// With LowerLimit "0" and UpperLimit "100", both 101 and -1 report the range
					// description.
					if ((LowerLimit != null && currentValue < int.Parse(LowerLimit.ToString())) || (UpperLimit != null && currentValue > int.Parse(UpperLimit.ToString())))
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

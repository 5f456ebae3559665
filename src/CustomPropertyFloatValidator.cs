/*
 * Same flow as the double validator but with float parsing, so input and limits are compared at
 * single precision.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the float based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyFloatValidator : CustomPropertyValidator
	{
		public CustomPropertyFloatValidator(object upperLimit, object lowerLimit, bool isRequired)
			: base(upperLimit, lowerLimit, isRequired)
		{
		}

		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (float.TryParse(inputValue.ToString(), out var currentValue))
			{
					// A null limit leaves that side open; with only UpperLimit "10", input -1000
					// passes and 10.5 fails with the range description.
					if ((LowerLimit != null && currentValue < float.Parse(LowerLimit.ToString()))|| (UpperLimit != null && currentValue > float.Parse(UpperLimit.ToString())))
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

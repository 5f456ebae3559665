using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the char based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyCharValidator : CustomPropertyValidator
	{
		public CustomPropertyCharValidator(object upperLimit, object lowerLimit, bool isRequired)
			: base(upperLimit, lowerLimit, isRequired)
		{
		}
		/// <summary>
		/// Validates the input as a printable char within the lower and upper limit
		/// </summary>
		/// <param name="inputValue">The value to validate.</param>
		/// <param name="errorInfo">Receives the error state and description.</param>
		/// <returns>true if the value is valid; otherwise false.</returns>
		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			if (char.TryParse(inputValue.ToString(), out var currentValue))
			{
				if (currentValue < ' ' || currentValue > '~')
				{
					SetTypeConversionErrorDescription(errorInfo);
					return false;
				}

				// Limits are parsed as single characters, so a limit longer than one character
				// throws instead of failing validation.
				if ((LowerLimit != null && currentValue < char.Parse(LowerLimit.ToString())) || (UpperLimit != null && currentValue > char.Parse(UpperLimit.ToString())))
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

/*
 * Validates string input only by length, passing null limits to the base because text has no value
 * range.
 */
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
	/// <summary>
	/// Provides the string based validation for all kind of custom values
	/// </summary>
	internal class CustomPropertyStringValidator : CustomPropertyValidator
	{
		private readonly int m_MaxFieldLength;
		public CustomPropertyStringValidator(bool isRequired, int maxFieldLength) : base(null, null, isRequired)
		{
			m_MaxFieldLength = maxFieldLength;
		}

		public override bool ValidateForRange(object inputValue, IErrorInfo errorInfo)
		{
			// A maximum of 0 turns the check off; with maximum 5, "abcdef" (length 6) gives a
			// warning whose text ends in " :5".
			if (m_MaxFieldLength != 0 && inputValue.ToString().Length > m_MaxFieldLength)
			{
				errorInfo.ErrorState = ErrorState.Warning;
				errorInfo.ErrorDescription = TcGatewayUiResources.MaxCharactersText + " :" + m_MaxFieldLength;
				return false;
			}
			return true;
		}
	}
}

/*
 * Base validator for a custom property value with optional limits and a required flag.
 * ValidateValue resets the error state to OK, then runs the mandatory check when IsRequired, then
 * passes any non-null value to the subclass's ValidateForRange. The helper methods write a fixed
 * error state and description into the supplied IErrorInfo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Automation.TcGateway.Ui
{
    abstract class CustomPropertyValidator : ICustomPropertyValidator
    {
        public object LowerLimit { get; set; }
        public object UpperLimit { get; set; }
        public bool IsRequired { get; set; }

        /// <summary>
        /// The argument order is upper limit first, then lower limit.
        /// </summary>
        protected CustomPropertyValidator(object upperLimit, object lowerLimit, bool isRequired)
        {
            this.LowerLimit = lowerLimit;
            this.UpperLimit = upperLimit;
            this.IsRequired = isRequired;
        }

        public virtual bool ValidateForMandatoryField(object inputValue, IErrorInfo errorInfo)
        {
            // The value's text form decides: null, "" and "   " all fail with a HardError.
            if (string.IsNullOrWhiteSpace(inputValue?.ToString()))
            {
                errorInfo.ErrorState = ErrorState.HardError;
                errorInfo.ErrorDescription = TcGatewayUiResources.MandatoryFieldText;
                return false;
            }

            return true;
        }

        public abstract bool ValidateForRange(object inputValue, IErrorInfo errorInfo);

        public virtual bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            errorInfo.ErrorState = ErrorState.OK;
            if (this.IsRequired)
            {
                if (!this.ValidateForMandatoryField(inputValue, errorInfo))
                {
                    return false;
                }
            }

            // A null value passes when the field is not required, because the range check is
            // skipped. Example: IsRequired false and input null returns true with ErrorState.OK.
            return inputValue == null || this.ValidateForRange(inputValue, errorInfo);
        }

        public virtual void SetRangeErrorDescription(IErrorInfo errorInfo)
        {
            // Sets SoftError even when neither limit is set; in that case the description is left
            // unchanged. Example: limits 1 and 10 give RangeText + " : 1 - 10".
            errorInfo.ErrorState = ErrorState.SoftError;
            if (this.LowerLimit != null && this.UpperLimit != null)
            {
                errorInfo.ErrorDescription = TcGatewayUiResources.RangeText + " : " + LowerLimit + " - " + UpperLimit;
            }
            else if (this.LowerLimit == null && this.UpperLimit != null)
            {
                errorInfo.ErrorDescription = TcGatewayUiResources.UpperLimitText + " : " + UpperLimit;
            }
            else if (this.LowerLimit != null && this.UpperLimit == null)
            {
                errorInfo.ErrorDescription = TcGatewayUiResources.LowerLimitText + " : " + LowerLimit;
            }
        }

        public void SetTypeConversionErrorDescription(IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.SoftError;
            errorInfo.ErrorDescription = TcGatewayUiResources.TypeConversionFailed;
        }
    }
}

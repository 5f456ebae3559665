using Siemens.Automation.Basics.DataBinding;
namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Defines how the properties created in Create item dialog are validated
    /// </summary>
    internal interface ICustomPropertyValidator : IPropertyValidateValue
    {
        /// <summary>
        /// Gets or sets the lower limit of the integer property.
        /// </summary>
        object LowerLimit { get; set; }
        /// <summary>
        /// Gets or sets the upper limit of the integer property
        /// </summary>
        object UpperLimit { get; set; }
        /// <summary>
        /// Gets or sets the IsRequired boolean. 
        /// </summary>
        bool IsRequired { get; set; }
        /// <summary>
        /// Method validates the property value for mandatory field.
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        bool ValidateForMandatoryField(object inputValue, IErrorInfo errorInfo);
        /// <summary>
        /// Creates Range error description
        /// </summary>
        /// <param name="errorInfo"></param>
        void SetRangeErrorDescription(IErrorInfo errorInfo);
        /// <summary>
        /// Creates Type conversion error description
        /// </summary>
        /// <param name="errorInfo"></param>
        void SetTypeConversionErrorDescription(IErrorInfo errorInfo);
        /// <summary>
        /// Validates property value for range error
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        bool ValidateForRange(object inputValue, IErrorInfo errorInfo);
    }
}

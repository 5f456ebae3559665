using System;
using System.Globalization;
using System.Reflection;
using Siemens.Automation.Basics.DataBinding;
using Xunit;

namespace TcGateway.Tests
{
    /// <summary>The rules of the create-item dialog's validators, through the plug-in's own classes.</summary>
    public class ValidatorTests
    {
        /// <summary>
        /// Captures the state and text a validator writes. Nothing else in the interface is used.
        /// </summary>
        private sealed class ErrorInfo : IErrorInfo
        {
            public ErrorState ErrorState { get; set; }
            public string ErrorDescription { get; set; }
        }

        /// <summary>
        /// The validators are looked up by name in the UI assembly. GetType is asked to throw, so a
        /// renamed type fails at lookup.
        /// </summary>
        private static readonly Assembly s_Ui = Assembly.Load("Siemens.Automation.TcGateway.Ui");

        private static IPropertyValidateValue Create(string typeName, params object[] arguments)
        {
            // Non-public constructors are allowed. The arguments must fit one constructor, or
            // CreateInstance throws.
            return (IPropertyValidateValue)Activator.CreateInstance(s_Ui.GetType("Siemens.Automation.TcGateway.Ui." + typeName, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
        }

        private static ErrorState Validate(IPropertyValidateValue validator, object value)
        {
            // Starts at Warning, so a pass is seen only if the validator itself sets None.
            var errorInfo = new ErrorInfo { ErrorState = ErrorState.Warning };
            bool valid = validator.ValidateValue(value, null, CultureInfo.InvariantCulture, errorInfo);
            // The result and the state must agree: true exactly when the state is None.
            Assert.Equal(valid, errorInfo.ErrorState == ErrorState.None);
            return errorInfo.ErrorState;
        }

        [Theory]
        [InlineData("Plant", ErrorState.None)]
        [InlineData("  ", ErrorState.Error)]
        [InlineData("bad;name", ErrorState.Error)]
        [InlineData("bad/name", ErrorState.Error)]
        public void TheNameMustBeAFolderName(string name, ErrorState expected)
        {
            Assert.Equal(expected, Validate(Create("TcCreationViewPropertyValidator", "Name", "", null), name));
        }

        [Fact]
        public void ARevisionIdIsAtMost32CharactersAndMayBeEmpty()
        {
            IPropertyValidateValue validator = Create("TcCreationViewPropertyValidator", "RevisionId", "", null);
            Assert.Equal(ErrorState.None, Validate(validator, ""));
            // 33 characters is the first length past the 32 allowed.
            Assert.Equal(ErrorState.Error, Validate(validator, new string('A', 33)));
        }

        [Fact]
        public void AnIntegerMustParseAndLieWithinItsBounds()
        {
            IPropertyValidateValue validator = Create("CustomPropertyIntegerValidator", 64, 1, true);
            Assert.Equal(ErrorState.None, Validate(validator, "12"));
            // Text out of range and text that doesn't parse give only a Warning, while empty text
            // gives an Error.
            Assert.Equal(ErrorState.Warning, Validate(validator, "65"));
            Assert.Equal(ErrorState.Warning, Validate(validator, "twelve"));
            Assert.Equal(ErrorState.Error, Validate(validator, ""));
        }

        [Fact]
        public void ARequiredValueMustNotBeBlank()
        {
            IPropertyValidateValue validator = Create("CustomPropertyRequiredFieldValidator");
            Assert.Equal(ErrorState.None, Validate(validator, "Acme"));
            // Whitespace alone counts as blank.
            Assert.Equal(ErrorState.Error, Validate(validator, " "));
        }
    }
}

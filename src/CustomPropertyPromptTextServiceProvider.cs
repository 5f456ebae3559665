/*
 * Gives every property in the grid a prompt text. The same resource string is returned, wrapped as
 * a MultiLanguageString, whatever the descriptor context or culture.
 */
namespace Siemens.Automation.TcGateway.Ui
{
    #region using declarations

    using System.ComponentModel;
    using System.Globalization;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.DataBinding;

    #endregion using declarations

    internal class CustomPropertyPromptTextServiceProvider : IPromptTextServiceProvider
    {
        /// <summary>
        /// Returns true for any context, so the prompt text applies to every cell.
        /// </summary>
        public bool IsPromptText(ITypeDescriptorContext typdeDescriptorContext)
        {
            return true;
        }

        public object GetPromptText(ITypeDescriptorContext typdeDescriptorContext, CultureInfo cultureInfo)
        {
            return new MultiLanguageString(TcGatewayUiResources.EnterValuePromtText);
        }
    }
}

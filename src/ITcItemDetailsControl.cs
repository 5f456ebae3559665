using Siemens.Automation.TcGateway.Basic;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// An interface for Item details control
    /// </summary>
    public interface ITcItemDetailsControl
    {
        /// <summary>
        /// An method for populating the payload with user given data
        /// </summary>
        /// <param name="userDefinedAdditionalProperties">User defined additional properties collection</param>
        void PopulatePayloadWithUserInputData(List<ITcAdditionalProperties> userDefinedAdditionalProperties);

        /// <summary>
        /// Getter method for getting property grid data
        /// </summary>
        /// <returns>A collection containing property grid data </returns>
        List<ITcAdditionalProperties> GetCustomPropertyGridData();
    }
}

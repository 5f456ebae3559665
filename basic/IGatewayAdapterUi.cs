using System.Collections.Generic;
using System.Security;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The login dialog of a repository adapter.</summary>
    public interface IGatewayAdapterUi
    {
        /// <summary>
        /// Asks the user for the connection values; null or empty when the user cancels. The
        /// password is handed back separately.
        /// </summary>
        Dictionary<string, string> GetConnectionString(out SecureString securePassword);

        /// <summary>Remembers the values of the last login for the next one, after it connected.</summary>
        void PersistSuccessfulConnectionString();
    }
}

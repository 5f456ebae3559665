using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// The list of values of a property: stored values, display values and descriptions at
    /// matching indexes.
    /// </summary>
    public interface ITcPropertyListOfValues
    {
        ListofValuesUsage LOVUsage { get; }

        /// <summary>Upper limit of a range list, or null.</summary>
        object UpperLimit { get; }

        /// <summary>Lower limit of a range list, or null.</summary>
        object LowerLimit { get; }

        /// <summary>The stored values; a List&lt;object&gt;.</summary>
        IList ListOfValues { get; }

        List<string> ListOfDisplayValues { get; }

        List<string> ListOfDescriptions { get; }
    }
}

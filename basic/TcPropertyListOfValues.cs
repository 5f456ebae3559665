using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>The list of values of a property.</summary>
    public class TcPropertyListOfValues : ITcPropertyListOfValues
    {
        public ListofValuesUsage LOVUsage { get; set; }

        public object UpperLimit { get; set; }

        public object LowerLimit { get; set; }

        /// <summary>The stored values.</summary>
        public List<object> ListOfValues { get; set; } = new List<object>();

        /// <summary>
        /// Returns the same list, so changes through the interface change ListOfValues. It gives
        /// null after ListOfValues is set to null.
        /// </summary>
        IList ITcPropertyListOfValues.ListOfValues
        {
            get { return ListOfValues; }
        }

        public List<string> ListOfDisplayValues { get; set; } = new List<string>();

        public List<string> ListOfDescriptions { get; set; } = new List<string>();

        /// <summary>Copies the list of values with lists of its own.</summary>
        internal TcPropertyListOfValues Copy()
        {
            var copy = (TcPropertyListOfValues)MemberwiseClone();
            // The setters accept null, so each list is checked. The limits and the list elements
            // stay shared with the original.
            copy.ListOfValues = ListOfValues == null ? null : new List<object>(ListOfValues);
            copy.ListOfDisplayValues = ListOfDisplayValues == null ? null : new List<string>(ListOfDisplayValues);
            copy.ListOfDescriptions = ListOfDescriptions == null ? null : new List<string>(ListOfDescriptions);
            return copy;
        }
    }
}

using System;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>One additional property: its type, value, limits and list of values.</summary>
    public interface ITcProperty : ICloneable
    {
        string Name { get; }

        string DisplayName { get; }

        TcMappedAttributeType PropertyType { get; }

        object Value { get; set; }

        bool IsReadOnly { get; }

        bool IsRequired { get; }

        /// <summary>Upper limit of the value, or null.</summary>
        object UpperBound { get; }

        /// <summary>Lower limit of the value, or null.</summary>
        object LowerBound { get; }

        /// <summary>Maximum length of a text value; 0 means no limit.</summary>
        int MaxFieldLength { get; }

        /// <summary>The list of values, or null when the property has none.</summary>
        ITcPropertyListOfValues LovAttributeValue { get; }
    }
}

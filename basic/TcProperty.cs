namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>One additional property: its type, value, limits and list of values.</summary>
    public class TcProperty : ITcProperty
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public TcMappedAttributeType PropertyType { get; set; }

        public object Value { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsRequired { get; set; }

        public object UpperBound { get; set; }

        public object LowerBound { get; set; }

        public int MaxFieldLength { get; set; }

        public ITcPropertyListOfValues LovAttributeValue { get; set; }

        /// <summary>Copies the property; the copy has its own list of values.</summary>
        public object Clone()
        {
            var copy = (TcProperty)MemberwiseClone();
            copy.LovAttributeValue = (LovAttributeValue as TcPropertyListOfValues)?.Copy() ?? LovAttributeValue;
            return copy;
        }
    }
}

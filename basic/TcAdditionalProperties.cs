using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A group of additional properties of one repository type at one mapping level.</summary>
    public class TcAdditionalProperties : ITcAdditionalProperties
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public TcPropertyMappingLevel PropertyMappingLevel { get; set; }

        public List<ITcProperty> MappedPropertiesList { get; set; } = new List<ITcProperty>();
    }
}

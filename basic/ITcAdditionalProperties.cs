using System.Collections.Generic;

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>A group of additional properties of one repository type at one mapping level.</summary>
    public interface ITcAdditionalProperties
    {
        /// <summary>Type key of the group, sent as TeamcenterType when lists of values are fetched.</summary>
        string Name { get; set; }

        string DisplayName { get; set; }

        TcPropertyMappingLevel PropertyMappingLevel { get; set; }

        List<ITcProperty> MappedPropertiesList { get; set; }
    }
}

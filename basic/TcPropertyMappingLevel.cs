namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Level an additional-property group is mapped to.</summary>
    public enum TcPropertyMappingLevel
    {
        None = 0,
        Root = 1,
        Workset = 2,
        Compound = 3
    }
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>One revision found by a search, with the states of the revision and its dataset.</summary>
    public interface ITcGatewaySearchObject
    {
        ITcGatewayObject TcGatewayObject { get; }

        TeamcenterStatus DatasetStatus { get; }

        TeamcenterStatus ItemRevisionStatus { get; }
    }
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>What the repository tells about an item revision and its dataset.</summary>
    public class VersionInformation : IVersionInformation
    {
        public string ItemId { get; set; }

        public string UniqueRevisionId { get; set; }

        public string DatasetVersionId { get; set; }

        public string TeamcenterType { get; set; }

        public string TeamcenterRevisionType { get; set; }

        public string Comments { get; set; }

        public string DataSetFileName { get; set; }
    }
}

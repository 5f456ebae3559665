namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>What the repository tells about an item revision and its dataset.</summary>
    public interface IVersionInformation
    {
        string ItemId { get; set; }

        /// <summary>Revision ID, unique within the item.</summary>
        string UniqueRevisionId { get; set; }

        /// <summary>Version ID of the dataset holding the project or library.</summary>
        string DatasetVersionId { get; set; }

        /// <summary>Type key of the item.</summary>
        string TeamcenterType { get; set; }

        /// <summary>Display name of the revision type.</summary>
        string TeamcenterRevisionType { get; set; }

        string Comments { get; set; }

        /// <summary>File name of the fetched dataset archive, with extension.</summary>
        string DataSetFileName { get; set; }
    }
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Properties of an item, revision or dataset shown in the search dialog.</summary>
    public interface ITcGatewayObjectProperties
    {
        /// <summary>True for the dataset's properties, false for the item's or revision's.</summary>
        bool IsDataset { get; }

        /// <summary>Display name of the repository type.</summary>
        string DisplayName { get; }

        string OwningUser { get; }

        string Description { get; }

        string LastModified { get; }

        /// <summary>"None", "Released" or the name of the user who checked the object out.</summary>
        string Status { get; }

        TcReadWriteAccess ReadWriteAccess { get; }
    }
}

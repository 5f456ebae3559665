namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Interface for Teamcenter Gateway Link Information 
    /// </summary>
    internal interface ITcGatewayLinkInfo
    {
        /// <summary>
        /// Item ID of library linked to the project
        /// </summary>
        string ItemId { get; set; }

        /// <summary>
        /// Revision ID of library linked to the project
        /// </summary>
        string RevisionId { get; set; }

        /// <summary>
        /// Library name which is linked to the project
        /// </summary>
        string LibraryName { get; set; }

        /// <summary>
        /// Library item name which is linked to the project
        /// </summary>
        string ItemName { get; set; }
    }

    internal interface ITcGatewayLinkInfoBrowsable : Siemens.Automation.Basics.Browsing.IBrowsable { }
}

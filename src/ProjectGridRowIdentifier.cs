namespace Siemens.Automation.TcGateway.Ui
{
    /// <summary>
    /// Structure for identifying rows in the gridview, to use in many of the functions
    /// </summary>
    [ComponentContracts.InternalUse]
    internal struct ProjectGridRowIdentifier
    {
        /// <summary>
        /// Is the project/library selection previously selected
        /// </summary>
        internal bool IsPreviouslySelected;

        /// <summary>
        /// Display name
        /// </summary>
        internal string DisplayName;
    }
}

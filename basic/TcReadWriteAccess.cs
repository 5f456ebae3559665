namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Access the logged-in user has to a repository object.</summary>
    public enum TcReadWriteAccess
    {
        Read = 0,
        Write = 1
    }
}

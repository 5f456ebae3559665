namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// State of the local cache copy of a dataset; the names of one state share one value.
    /// </summary>
    public enum TcDatasetCacheStatus
    {
        /// <summary>No copy in the cache.</summary>
        NotInCache = 0,

        /// <summary>The copy holds the latest dataset version.</summary>
        UpToDate = 1,
        InSync = UpToDate,

        /// <summary>The repository holds a newer dataset version.</summary>
        Stale = 2,
        OutOfDate = Stale,

        /// <summary>The copy was changed locally.</summary>
        LocallyModified = 3,
        Changed = LocallyModified
    }
}

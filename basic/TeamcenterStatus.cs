namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>
    /// Lock state of a revision or dataset in the repository; the names of one state share one
    /// value.
    /// </summary>
    public enum TeamcenterStatus
    {
        /// <summary>No state known.</summary>
        Unknown = 0,

        /// <summary>Checked in (released).</summary>
        CheckIn = 1,
        Released = CheckIn,

        /// <summary>Checked out by the logged-in user.</summary>
        UserCheckOut = 2,
        CheckedOutByCurrentUser = UserCheckOut,

        /// <summary>Checked out by another user, so locked for this one.</summary>
        UserCheckOutLocked = 3,
        CheckedOut = UserCheckOutLocked
    }
}

namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>An exception of the repository adapter that names the message to show for it.</summary>
    public interface IAdapterExceptionHandler
    {
        /// <summary>Service ID of the message.</summary>
        string CustomServiceId { get; }

        /// <summary>Message ID of the message.</summary>
        string CustomMessageId { get; }

        /// <summary>The message parameters; the same array on each call, so changes to it stay.</summary>
        object[] CustomMessageParameters();
    }
}

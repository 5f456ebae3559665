namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reaches a service of an object, as an instance so that callers can replace it.</summary>
    public interface IServiceProviderHelperWrapper
    {
        /// <summary>The object itself if it is a T, else the T it provides as a service provider, else null.</summary>
        T AccessService<T>(object serviceProvider) where T : class;
    }
}

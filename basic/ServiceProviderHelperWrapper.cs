namespace Siemens.Automation.TcGateway.Basic
{
    /// <summary>Reaches a service of an object through <see cref="ServiceProviderHelper"/>.</summary>
    public class ServiceProviderHelperWrapper : IServiceProviderHelperWrapper
    {
        public T AccessService<T>(object serviceProvider) where T : class
        {
            return ServiceProviderHelper.AccessService<T>(serviceProvider);
        }
    }
}

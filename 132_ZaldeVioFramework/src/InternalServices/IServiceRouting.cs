/*
 * Returns a service of the same type T for a node, a topology logical name or an instance name; T
 * must be a class implementing IService.
 */
namespace ZaldeVio.Framework.InternalServices
{
    using ServiceContracts;

    public interface IServiceRouting
    {
        T OnNode<T>(T service, string node)
            where T : class, IService;

        T OnTopologyService<T>(T service, string node, string logicalName)
            where T : class, IService;

        T OnInstance<T>(T service, string instanceName, string node = null, string logicalName = null)
            where T : class, IService;
    }
}

/*
 * Tells whether the code runs as a service and the service's name.
 */
namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IServiceInformation
    {
        bool IsService { get; }
        string ServiceName { get; }
    }
}

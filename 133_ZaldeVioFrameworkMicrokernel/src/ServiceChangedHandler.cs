/*
 * Delegate signature used by IServiceManager's ServiceChanged event.
 */
namespace ZaldeVio.Framework.Microkernel
{
    public delegate void ServiceChangedHandler(object sender, ServiceChangedEventArgs args);
}

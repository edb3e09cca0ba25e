/*
 * Gives access to the local-machine registry root through a mockable key.
 */
namespace ZaldeVio.Plugin.WebBrowser.Registry
{
    public interface IRegistry
    {
        IRegistryKey LocalMachine { get; }
        
    }
}

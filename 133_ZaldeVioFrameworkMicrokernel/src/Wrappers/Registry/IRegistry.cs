/*
 * Exposes the local machine registry root as a wrapped key.
 */
using Microsoft.Win32;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Registry
{
    public interface IRegistry
    {
        IRegistryKey LocalMachine { get; }
    }
}

/*
 * Exported through MEF as the IRegistry implementation, wrapping the HKEY_LOCAL_MACHINE root once
 * at construction.
 */
using System.ComponentModel.Composition;
using Microsoft.Win32;

namespace ZaldeVio.Plugin.WebBrowser.Registry
{
    [Export(typeof(IRegistry))]
    public class RegistryWrapper : IRegistry
    {
        public RegistryWrapper()
        {
            LocalMachine = new RegistryKeyWrapper(Microsoft.Win32.Registry.LocalMachine);
        }

        public IRegistryKey LocalMachine { get; private set; }
    }
}

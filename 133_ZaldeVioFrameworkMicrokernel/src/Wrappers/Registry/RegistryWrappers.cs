using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Registry
{
    /// <summary>The machine's registry (on Mono, its registry emulation) behind <see cref="IRegistry"/>.</summary>
    [Export(typeof(IRegistry))]
    public class RegistryWrapper : IRegistry
    {
        public IRegistryKey LocalMachine => new RegistryKeyWrapper(Microsoft.Win32.Registry.LocalMachine);
    }

    public class RegistryKeyWrapper : IRegistryKey
    {
        private readonly Microsoft.Win32.RegistryKey _key;

        public RegistryKeyWrapper(Microsoft.Win32.RegistryKey key)
        {
            _key = key;
        }

        /// <summary>Null when the sub key does not exist.</summary>
        public IRegistryKey OpenSubKey(string name)
        {
            var subKey = _key.OpenSubKey(name);
            return subKey == null ? null : new RegistryKeyWrapper(subKey);
        }

        public IDictionary<string, object> GetValues()
        {
            return _key.GetValueNames().ToDictionary(name => name, name => _key.GetValue(name));
        }

        public void Dispose()
        {
            _key.Dispose();
        }
    }

    /// <summary>A registry without keys: every sub key is missing.</summary>
    public class EmptyRegistry : IRegistry, IRegistryKey
    {
        public static readonly EmptyRegistry Instance = new EmptyRegistry();

        public IRegistryKey LocalMachine => this;

        public IRegistryKey OpenSubKey(string name) => null;

        public IDictionary<string, object> GetValues() => new Dictionary<string, object>();

        public void Dispose()
        {
        }
    }
}

/*
 * Passes each IRegistryKey call through to one RegistryKey that it owns. OpenSubKey returns a new
 * wrapper that the caller must dispose.
 */
using Microsoft.Win32;

namespace ZaldeVio.Plugin.WebBrowser.Registry
{
    public class RegistryKeyWrapper : IRegistryKey
    {
        readonly RegistryKey _registryKey;

        public RegistryKeyWrapper(RegistryKey registryKey)
        {
            _registryKey = registryKey;
        }

        public IRegistryKey OpenSubKey(string name)
        {
            // Opens the subkey with write access. A missing subkey gives null, so callers must
            // check the result before use.
            var registryKey = _registryKey.OpenSubKey(name, true);
            return registryKey == null ? null : new RegistryKeyWrapper(registryKey);
        }

        public void CreateSubKey(string name)
        {
            _registryKey.CreateSubKey(name);
        }

        public void SetValue(string name, object value, RegistryValueKind valueKind)
        {
            _registryKey.SetValue(name, value, valueKind);
        }

        public object GetValue(string name)
        {
            return _registryKey.GetValue(name);
        }

        public void Dispose()
        {
            // Disposes the wrapped key, so the wrapper must not be used afterwards.
            _registryKey.Dispose();
        }
    }
}

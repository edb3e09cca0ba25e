/*
 * Mockable registry key with the operations the plugin uses. Callers dispose each key they open.
 */
using System;
using Microsoft.Win32;

namespace ZaldeVio.Plugin.WebBrowser.Registry
{
    public interface IRegistryKey : IDisposable
    {
        IRegistryKey OpenSubKey(string name);
        void CreateSubKey(string name);
        void SetValue(string name, object value, RegistryValueKind valueKind);
        object GetValue(string name);
    }
}

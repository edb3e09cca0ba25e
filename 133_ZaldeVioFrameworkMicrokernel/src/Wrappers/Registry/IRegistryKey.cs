/*
 * A disposable registry key that opens subkeys by name and returns its values by name.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Registry
{
    public interface IRegistryKey : IDisposable
    {
        IRegistryKey OpenSubKey(string name);
        IDictionary<string, object> GetValues();
    }
}

/*
 * A disposable WMI object whose properties are read by name.
 */
using System;

namespace ZaldeVio.Framework.Microkernel.Wrappers.WMI
{
    public interface IManagementObject : IDisposable
    {
        object this[string propertyName] { get; }
    }
}

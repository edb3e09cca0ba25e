/*
 * A disposable WMI searcher that returns its matching objects.
 */
using System;
using System.Collections.Generic;

namespace ZaldeVio.Framework.Microkernel.Wrappers.WMI
{
    public interface IManagementObjectSearcher : IDisposable
    {
        IEnumerable<IManagementObject> Get();
    }
}

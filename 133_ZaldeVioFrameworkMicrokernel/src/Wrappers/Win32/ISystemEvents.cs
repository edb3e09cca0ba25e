/*
 * Wraps the system TimeChanged event as a plain EventHandler.
 */
using System;
using Microsoft.Win32;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Win32
{
    public interface ISystemEvents
    {
        event EventHandler TimeChanged;
    }
}

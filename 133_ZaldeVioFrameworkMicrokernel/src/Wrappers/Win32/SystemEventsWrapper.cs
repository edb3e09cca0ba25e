using System;
using System.ComponentModel.Composition;
using Microsoft.Win32;

namespace ZaldeVio.Framework.Microkernel.Wrappers.Win32
{
    /// <summary>
    /// Forwards subscriptions to the static SystemEvents class.
    /// </summary>
    [Export(typeof(ISystemEvents))]
    public class SystemEventsWrapper : ISystemEvents
    {
        public event EventHandler TimeChanged
        {
            add { SystemEvents.TimeChanged += value; }
            remove { SystemEvents.TimeChanged -= value; }
        }
    }
}

/*
 * Groups processes under one integer Id with a cancellation token source, so they can be tracked
 * and cancelled together.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace ZaldeVio.Plugin.Np6Integrator.ServerCentricServices
{
    public class NpAppProcessesGroup
    {
        public CancellationTokenSource CancelationTokenSource { get; set; }

        public int Id { get; internal set; }

        public IEnumerable<Process> Processes { get; set; }
    }
}

using System;
using System.Threading;

namespace ZaldeVio.Framework.Microkernel
{
    public static class ThreadPoolConfigurator
    {
        private const int MinThreads = 800;
        private const int MaxThreads = 1000;

        /// <summary>
        /// How many receives a WCF or web host keeps waiting at once. Mono's WCF blocks a pool thread on each
        /// waiting receive and opens receives up to the host's throttle (a web host up to MaxConcurrentRequests),
        /// so an unbounded throttle took every thread the pool added and left none for the plugins' starts.
        /// </summary>
        public static int MaxWaitingReceives => Type.GetType("Mono.Runtime") != null ? 2 : int.MaxValue;
        
        /// <summary>
        /// The pool limits are only ever raised, never lowered. Max is applied before min, because
        /// SetMinThreads fails when min would exceed the current max.
        /// </summary>
        public static void Configure(int minimumWorkerThreads = MinThreads, int maximumWorkerThreads = MaxThreads)
        {
            //Setting maximum available threads (1000 worker threads) in Thread Pool
            int workerThreads, completionPortThreads;
            ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
            // For example, a default worker max of 32767 stays as is, while a lower max is lifted
            // to 1000.
            workerThreads = Math.Max(workerThreads, maximumWorkerThreads);
            completionPortThreads = Math.Max(completionPortThreads, MaxThreads);
            ThreadPool.SetMaxThreads(workerThreads, completionPortThreads);
            ThreadPool.GetMinThreads(out workerThreads, out completionPortThreads);
            workerThreads = Math.Max(workerThreads, minimumWorkerThreads);
            completionPortThreads = Math.Max(completionPortThreads, MinThreads);
            ThreadPool.SetMinThreads(workerThreads, completionPortThreads);
        }
    }
}

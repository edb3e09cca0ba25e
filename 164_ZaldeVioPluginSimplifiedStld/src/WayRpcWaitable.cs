/*
 * Polls an XML-RPC job until its response carries a payload. WaitForCompletation fixes a deadline,
 * then repeatedly checks it, sleeps the configured interval and queries the job. It returns the
 * first response whose payload is non-null, and throws TimeoutException once the deadline has
 * passed.
 */
using System;
using System.Threading;
using CookComputing.XmlRpc;
using ZaldeVio.Contracts.SimplifiedStld;

namespace ZaldeVio.Plugin.SimplifiedStld
{
    public class WayRpcWaitable : IWayRpcWaitable
    {
        private readonly IWayRPC _rpc;
        private readonly int _sleep;

        public WayRpcWaitable(IWayRPC rpc, int sleep)
        {
            if (rpc == null) throw new System.ArgumentNullException("rpc");
            _rpc = rpc;
            _sleep = sleep;
        }

        public JobResponse WaitForCompletation(int jobId, long timeout = 15000)
        {
            var dtTimeout = DateTime.Now.AddMilliseconds(timeout);

            JobResponse job;
            do
            {
                // The deadline is checked before each sleep, so the final query can run up to one
                // interval past it. With a 60000 ms timeout and a 2000 ms sleep, that allows about
                // 30 queries.
                if (DateTime.Now > dtTimeout)
                    throw new TimeoutException("Timed out while waiting for job response");

                Thread.Sleep(_sleep);

                job = _rpc.Query(jobId);

            } while (job.payload == null);

            return job;
        }
    }
}

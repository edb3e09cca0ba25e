/*
 * Declares waiting on a job by its id, with a timeout that defaults to 15000, and returns that
 * job's JobResponse.
 */
using System;
using CookComputing.XmlRpc;
using ZaldeVio;

namespace ZaldeVio.Plugin.SimplifiedStld
{
	public interface IWayRpcWaitable
	{
		JobResponse WaitForCompletation(int jobId, Int64 timeout = 15000);
	}
}

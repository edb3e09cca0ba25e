/*
 * Defines the XML-RPC proxy contract for a job-based server and a poller that waits on submitted
 * jobs. Calls such as DataRequest return a JobResponse carrying a job id; WaitForCompletation then
 * calls Query with that id at a fixed interval until the reply signals completion or the deadline
 * passes. Several methods are overloads mapped to the same remote method name with different
 * argument counts.
 */
using System;
using System.Threading;
using CookComputing.XmlRpc;

namespace ZaldeVio.Plugin.StldConsumer
{
    public interface IWayRPC : IXmlRpcProxy
    {
        [XmlRpcMethod("datarequest")]
        JobResponse DataRequest(string dataType, string businessDay = "", string servicesList = "",
                                string checkpoint = "", string pIIHandlingType = "", string iCypherKey = "",
                                string pIIHandlingID = "", string recordId = "");

        [XmlRpcMethod("datarequest")]
        JobResponse DataRequest(string dataType, string businessDay = "", string servicesList = "",
                                string checkpoint = "", string pIIHandlingType = "", string iCypherKey = "",
                                string pIIHandlingID = "", string recordId = "", string maxEvents = "");

        [XmlRpcMethod("Query")]
        JobResponse Query(int jobId);

        [XmlRpcMethod("upload")]
        JobResponse Upload(string CommandCode, string Scope, byte[] Payload, string timeout = "");

        [XmlRpcMethod("upload")]
        JobResponse Upload(string CommandCode, string Scope, byte[] Payload);

        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow(string WorkflowName);

        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow(string WorkflowName, string paramName, string paramValue);

        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow(string WorkflowName, string paramName, int paramValue);
    }

    /// <summary>
    /// Fields absent from a reply are ignored and keep their defaults of 0 or null; a zero id is
    /// what RequestWay treats as a failed submission.
    /// </summary>
    public struct JobResponse
    {
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public int id;
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public byte[] payload;
        [XmlRpcMissingMapping(MappingAction.Ignore)]
        public int faultCode;
    }

    public interface IWayRpcWaitable
    {
        JobResponse WaitForCompletation(int jobId, long timeout = 480000);
    }

    public class WayRpcWaitable : IWayRpcWaitable
    {
        private readonly IWayRPC _rpc;
        private readonly int _sleep;

        public WayRpcWaitable(IWayRPC rpc, int sleep)
        {
            if (rpc == null)
            {
                throw new ArgumentNullException("rpc");
            }

            _rpc = rpc;
            _sleep = sleep;
        }

        /// <summary>
        /// The deadline is checked before each sleep and query, so a call can overrun by up to one
        /// sleep plus one Query; with the default 480000 ms and the plugin's 2000 ms sleep that
        /// allows about 240 polls.
        /// </summary>
        public JobResponse WaitForCompletation(int jobId, long timeout = 480000)
        {
            var currentTime = DateTime.Now;            
            var timeLimit = currentTime.AddMilliseconds(timeout);
            while (true)
            {
                if (DateTime.Now > timeLimit)
                {
                    throw new TimeoutException("Timed out while waiting for job response");
                }
                Thread.Sleep(_sleep);
                var returnValue = _rpc.Query(jobId);
                // A faultCode of 99 keeps polling; 97, 98 or any code from 100 up returns at once,
                // and any other code returns only when the reply's id matches the requested job.
                if (returnValue.faultCode != 99)
                {
                    if ((returnValue.faultCode >= 100) || (returnValue.faultCode == 97) || (returnValue.faultCode == 98))
                    {
                        return returnValue;
                    }
                    else if (returnValue.id == jobId)
                    {
                        return returnValue;
                    }
                }
            }
        }
    }
}

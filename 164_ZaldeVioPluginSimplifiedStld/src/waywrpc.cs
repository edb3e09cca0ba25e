/*
 * Describes an XML-RPC client proxy whose calls each return a JobResponse carrying a job id and an
 * optional byte payload; Query takes such an id.
 */
using System;
using System.Security.Cryptography;
using CookComputing.XmlRpc;
using ZaldeVio;

namespace ZaldeVio.Plugin.SimplifiedStld
{
    public interface IWayRPC : IXmlRpcProxy
    {
        [XmlRpcMethod("datarequest")]
        JobResponse DataRequest (string dataType, string businessDay = "", string servicesList = "", string checkpoint = "", string pIIHandlingType = "", string iCypherKey = "", string pIIHandlingID = "", string recordId = "");
        [XmlRpcMethod("Query")]
        JobResponse Query(int jobId);
        [XmlRpcMethod("upload")]
        JobResponse Upload(string CommandCode, string Scope, byte[] Payload, string timeout="");
        /// <summary>
        /// Shares the remote name upload with the overload above but omits timeout, so the request
        /// sends three parameters instead of four.
        /// </summary>
        [XmlRpcMethod("upload")]
        JobResponse Upload(string CommandCode, string Scope, byte[] Payload);
        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow (string WorkflowName);
        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow (string WorkflowName, string paramName, string paramValue);
        /// <summary>
        /// The int overload sends paramValue as an XML-RPC integer rather than a string.
        /// </summary>
        [XmlRpcMethod("ExecuteWorkflow")]
        JobResponse ExecuteWorkflow (string WorkflowName, string paramName, int paramValue);
    }

    public struct JobResponse
    {
        /// <summary>
        /// With Ignore, a response lacking id or payload still deserializes, leaving the field at 0
        /// or null.
        /// </summary>
        [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
        public int id;
        [CookComputing.XmlRpc.XmlRpcMissingMapping(CookComputing.XmlRpc.MappingAction.Ignore)]
        public Byte[] payload;
    }
}

/*
 * Sends queue requests to the workflow HTTP bridge and unwraps the reply. Callers pass a queue
 * type, method and parameters. The helper builds a payload tagged with a context index, serializes
 * it to JSON, sends it, and deserializes the reply into a success flag and a result string. A
 * failed reply raises an exception. Each failure is logged with the node, queue and parameters and
 * then rethrown. The node name and the debug flag are read lazily on first use, because the
 * imported properties are only assigned after construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using Newtonsoft.Json;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Lib.NP6HttpBridge;
using ZaldeVio.Plugin.BusinessComponents.Model;

namespace ZaldeVio.Plugin.BusinessComponents.Helpers
{
    [Export(typeof(IHttpCommunicatorHelper))]
    public class HttpCommunicatorHelper : IHttpCommunicatorHelper
    {
        /// <summary>
        /// Computed once on first access, when PluginContext has been imported.
        /// </summary>
        private readonly Lazy<string> _nodeName;

        public string NodeName { get { return _nodeName.Value; } }

        private readonly Lazy<bool> _isDebug;
        private bool IsDebug { get { return _isDebug.Value; } }

        private readonly JsonSerializerSettings _jsonSettings;
        
        [Import]
        public IPluginContext PluginContext;

        [Import]
        public IWorkflowHttpCommunicator WorkflowHttpCommunicator { get; set; }

        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        public HttpCommunicatorHelper()
        {
            // The "Debug" system property is read on the first request and cached. It defaults to
            // false.
            _isDebug = new Lazy<bool>(() => SystemProperties.Get("Debug", false));
            _nodeName = new Lazy<string>(GetNodeName);
            _jsonSettings = new JsonSerializerSettings { Formatting = Formatting.None };
            // Gives logging a target until an imported logger replaces it.
            Logger = EmptyLogger.Instance;
        }

        private string GetNodeName()
        {
            // A blank node name becomes empty, and any other name is lowercased invariantly, so
            // "NodeA" becomes "nodea".
            return string.IsNullOrWhiteSpace(PluginContext.NodeName) ? 
                string.Empty : PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture);
        }

        public string SendRequest(string queueType, string method, params object[] parameters)
        {
            var np6QueueElementPayload = CreatePayload(queueType, method, parameters);
            return SendRequest(np6QueueElementPayload, queueType, method);
        }

        public string SendRequest(int np61ContextId, string queueType, string method, params object[] parameters)
        {
            var np6QueueElementPayload = CreatePayload(queueType, method, parameters);
            // A context id of 0 means no explicit context, so the payload keeps the
            // WorkflowsContext.Index set by CreatePayload.
            if (np61ContextId != default(int))
                np6QueueElementPayload.ContextIndex = np61ContextId;

            return SendRequest(np6QueueElementPayload, queueType, method);
        }

        private string SendRequest(Np6QueueElementPayload np6QueueElementPayload, string queueType, string method)
        {
            try
            {
                // The payload JSON is sent, then the reply is checked and unwrapped. The debug
                // entry includes the sent JSON and the unwrapped result.
                var objString = JsonConvert.SerializeObject(np6QueueElementPayload, _jsonSettings);
                var result = WorkflowHttpCommunicator.SendRequest(objString);
                var response = GetNp6Result(queueType, result);
                if (IsDebug)
                {
                    Logger.WriteDebug(DebugLogs.RequestExecutedSuccessfully.Fmt(
                        NodeName, queueType, method, WorkflowHttpCommunicator.HttpPrefix,
                        WorkflowHttpCommunicator.ServerPort, objString, response));
                }

                return response;   
            }
            catch (Exception)
            {
                // Null-conditional access lets the failure be logged even when no communicator was
                // imported. The parameters are joined with ", ", and the original exception is
                // rethrown unchanged.
                Logger.Write(Logs.ErrorProcessingRequest,
                    NodeName, queueType, method, WorkflowHttpCommunicator?.HttpPrefix,
                    WorkflowHttpCommunicator?.ServerPort, String.Join(", ", np6QueueElementPayload.Parameters));
                
                throw;
            }
        }

        private string GetNp6Result(string queueType, string result)
        {
            // Three cases throw different exceptions: a null reply, a reply that cannot be
            // deserialized, and a reply that reports failure. The caller logs each one and
            // rethrows it.
            if (result == null)
                throw new ArgumentNullException(nameof(result),
                    string.Format("There was an error with the '{0}' request execution in NP6.", queueType)); 
            
            Np6MessagingResponse np6MessagingResponse;
            // Both response properties are required, so JSON missing either one fails here.
            if(!JsonConvertHelper.TryDeserializeObject(result, _jsonSettings, out np6MessagingResponse))
                throw new InvalidCastException(string.Format("There was an error converting queue element json response to response class. Response value: '{0}'.", result));
                
            if (!np6MessagingResponse.SuccessfulExecution)
                    throw new ArgumentException(
                        string.Format("There was an error executing the queue element '{0}' in NP61.", queueType),
                        nameof(queueType));
                
            return np6MessagingResponse.Result;
        }

        /// <summary>
        /// Each new payload takes WorkflowsContext.Index at the moment it is built.
        /// </summary>
        public static Np6QueueElementPayload CreatePayload(string queueType, string method, params object[] args)
        {
            return new Np6QueueElementPayload
            {
                QueueType = queueType,
                Method = method,
                Parameters = args,
                ContextIndex = WorkflowsContext.Index
            };
        }
    }
}

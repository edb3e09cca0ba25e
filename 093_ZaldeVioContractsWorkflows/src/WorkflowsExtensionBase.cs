/*
 * Base for workflow extensions that call business components over HTTP. Its dependencies arrive by
 * MEF import after construction, so the constructor only sets up Lazy factories. Node name, port,
 * prefix, debug flag and communicator are resolved on first use, with port and prefix read from
 * the node's Workflows configuration section. CallBc wraps a name and parameters in a "bc"
 * payload, sends it as compact JSON and turns the reply into a bool.
 */
using Newtonsoft.Json;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Lib.NP6HttpBridge;
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;

namespace ZaldeVio.Contracts.Workflows
{
    public abstract class WorkflowsExtensionBase : IWorkflowsExtension
    {
        /// <summary>
        /// Produces compact JSON; these settings are used both to serialize payloads and to parse
        /// BC replies.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSettings;

        /// <summary>
        /// Each Lazy runs its factory once and caches the value. A factory-based Lazy also caches a
        /// thrown exception, so a missing config parameter makes every later read fail the same
        /// way.
        /// </summary>
        private readonly Lazy<bool> _isDebugLazy;

        private readonly Lazy<string> _serverPortLazy;
        private readonly Lazy<string> _httpPrefixLazy;
        private readonly Lazy<string> _nodeNameLazy;

        private bool IsDebug
        {
            get { return _isDebugLazy.Value; }
        }

        public string ServerPort
        {
            get { return _serverPortLazy.Value; }
        }

        public string HttpPrefix
        {
            get { return _httpPrefixLazy.Value; }
        }

        public string NodeName
        {
            get { return _nodeNameLazy.Value; }
        }

        public Lazy<IWorkflowHttpCommunicator> Np6WorkflowCommunicatorLazy { get; }

        public IWorkflowHttpCommunicator WorkflowCommunicator => Np6WorkflowCommunicatorLazy.Value;

        [Import]
        public ISystemProperties SystemProperties { get; set; }

        [Import]
        public IConfigurationManager ConfigurationManager { get; set; }

        [Import]
        public IWorkflowHttpCommunicatorFactory WorkflowHttpCommunicatorFactory { get; set; }

        [Import]
        public IPluginContext PluginContext;

        [Import]
        public ILogger Logger;

        protected WorkflowsExtensionBase()
        {
            _isDebugLazy = new Lazy<bool>(() => SystemProperties.Get("Debug", false));
            _nodeNameLazy = new Lazy<string>(GetNodeName);
            _serverPortLazy = new Lazy<string>(GetServerPort);
            _httpPrefixLazy = new Lazy<string>(GetHttpPrefix);
            // The first use of the communicator resolves ServerPort and HttpPrefix, and each of
            // those resolves NodeName.
            Np6WorkflowCommunicatorLazy = new Lazy<IWorkflowHttpCommunicator>(() => WorkflowHttpCommunicatorFactory.CreateNew(ServerPort, HttpPrefix));
            
            _jsonSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.None
            };
        }

        /// <summary>
        /// Returns the BC's boolean result. Any failure along the way, including an empty,
        /// malformed or unsuccessful reply, is logged as ErrorProcessingBc with node, name, prefix,
        /// port and parameters, then rethrown unchanged.
        /// </summary>
        public bool CallBc(string name, params object[] bcParameters)
        {
            try
            {
                var payload = CreatePayload(name, bcParameters);
                var serializedPayload = JsonConvert.SerializeObject(payload, _jsonSettings);
                var response = WorkflowCommunicator.SendRequest(serializedPayload);
                var result = GetBcResult(name, response);

                // The Debug flag is read only once, so changing it later has no effect on this
                // instance.
                if (IsDebug)
                {
                    Logger.WriteDebug("Node: {0}. BC '{1}' executed successfully. Server Prefix: [{2}]. Server Port: [{3}] Parameters: [{4}]. BC Result: [{5}].".Fmt(NodeName, name, WorkflowCommunicator.HttpPrefix, WorkflowCommunicator.ServerPort, string.Join(", ", bcParameters), result));
                }

                return result;
            }
            catch (Exception)
            {
                Logger.Write(Logs.ErrorProcessingBc, NodeName, name, WorkflowCommunicator?.HttpPrefix, WorkflowCommunicator?.ServerPort, string.Join(", ", bcParameters));
                throw;
            }
        }

        public virtual bool ShouldRun()
        {
            return true;
        }

        private string GetNodeName()
        {
            // For example, "Node01" becomes "node01". A null or whitespace name yields an empty
            // string, which is then used for the configuration lookups.
            if (!string.IsNullOrWhiteSpace(PluginContext.NodeName))
            {
                return PluginContext.NodeName.ToLower(CultureInfo.InvariantCulture);
            }

            return string.Empty;
        }

        private string GetServerPort()
        {
            var nodeSection = ConfigurationManager.ReadNodeSection("Workflows", NodeName);
            // First throws InvalidOperationException when no parameter has exactly this
            // case-sensitive name.
            var portParameterValue = nodeSection.Parameters.First(i => i.Name == "WorkflowHttpPort").ValueString;
            
            Logger.WriteDebug($"WorkflowHttpPort parameter value for node {NodeName} is: {portParameterValue}");
            
            return portParameterValue;
        }

        private string GetHttpPrefix()
        {
            // Same lookup as GetServerPort but for WorkflowHttpPrefix, and it fails the same way
            // when the parameter is absent.
            var nodeSection = ConfigurationManager.ReadNodeSection("Workflows", NodeName);
            var prefixParameterValue = nodeSection.Parameters.First(i => i.Name == "WorkflowHttpPrefix").ValueString;
            
            Logger.WriteDebug($"WorkflowHttpPrefix parameter value for node {NodeName} is: {prefixParameterValue}");

            return prefixParameterValue;
        }

        private Np6QueueElementPayload CreatePayload(string name, object[] bcParameters)
        {
            // ContextIndex is read from WorkflowsContext.Index at the moment of each call.
            return new Np6QueueElementPayload
            {
                QueueType = "bc",
                Method = name,
                Parameters = bcParameters,
                ContextIndex = WorkflowsContext.Index
            };
        }

        /// <summary>
        /// Checks run in order. An empty reply throws ArgumentNullException, and unparsable or null
        /// JSON, or a missing or null property, throws InvalidCastException. A reply whose
        /// SuccessfulExecution is false throws ArgumentException.
        /// </summary>
        private bool GetBcResult(string bcName, string result)
        {
            if (string.IsNullOrWhiteSpace(result))
            {
                throw new ArgumentNullException(nameof(result), $"There was an error with the BC '{bcName}' execution in NP6.");
            }

            BusinessComponentResponse response;
            if (!JsonConvertHelper.TryDeserializeObject(result, _jsonSettings, out response))
            {
                throw new InvalidCastException($"There was an error converting BC json response to bc response class. Response value: '{result}'.");
            }

            if (!response.SuccessfulExecution)
            {
                throw new ArgumentException($"There was an error executing the BC '{bcName}' in NP6.", nameof(bcName));
            }

            // This is an exact, case-sensitive match: "true" gives true, while "True" or "1" gives
            // false.
            return response.Result == "true";
        }
    }
}

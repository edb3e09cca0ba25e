/*
 * Writes one trace line per workflow request, holding the workflow name, the pos id and the
 * parameters serialized as compact JSON.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZaldeVio.Framework.Tracing;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZaldeVio.Plugin.Workflows.Helper
{
    [Export(typeof (ITraceHelper))]
    public class TraceHelper : ITraceHelper
    {
        private readonly JsonSerializerSettings _jsonSettings;

        [Import]
        public ITrace Trace { get; set; }

        public TraceHelper()
        {
            _jsonSettings = new JsonSerializerSettings {Formatting = Formatting.None};
            // Enums serialize as their names rather than numbers.
            _jsonSettings.Converters.Add(new StringEnumConverter());
        }

        public void Write(string workflowName, string posId, Dictionary<string, string> parameters)
        {
            // Checking first skips the JSON serialization when tracing is off.
            if (!Trace.IsEnabled)
            {
                return;
            }

            // For example a dictionary with a="1" comes out as {"a":"1"} on one line; a null
            // dictionary serializes as null.
            var serializedParameters = JsonConvert.SerializeObject(parameters, _jsonSettings);
            var message = string.Format(
                "Workflow Name: {0}, Pos Id: {1}, Parameters: {2}",
                workflowName, posId, serializedParameters);

            Trace.Write(message);
        }
    }
}

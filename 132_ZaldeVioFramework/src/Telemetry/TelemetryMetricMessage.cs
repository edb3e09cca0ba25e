/*
 * Pub-sub message carrying a batch of telemetry metrics, always published under the fixed
 * "TelemetryMetric" topic.
 */
using System.Collections.Generic;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Framework.Telemetry
{
    public class TelemetryMetricMessage : MessageBase
    {
        public const string Topic = "TelemetryMetric";

        public TelemetryMetricMessage()
            : base(Topic)
        {
        }

        public IEnumerable<TelemetryMetric> Metrics
        {
            get;
            set;
        }
    }
}

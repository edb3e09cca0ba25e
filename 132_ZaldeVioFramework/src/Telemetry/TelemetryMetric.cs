/*
 * A named metric value together with the instance, component, node and logical names that identify
 * it, plus a unit. ToString builds a key from these parts in a fixed order: instance, component,
 * node, logical name, name, unit, then optionally the value. Null parts are dropped, and the
 * remaining ones are passed to Join with "-". The implicit string conversion uses that form with
 * the value.
 */
using System.Globalization;
using System.Linq;

namespace ZaldeVio.Framework.Telemetry
{
    [System.Serializable]
    public class TelemetryMetric
    {
        public string InstanceName
        {
            get;
            set;
        }

        public string ComponentName
        {
            get;
            set;
        }

        public string NodeName
        {
            get;
            set;
        }

        public string LogicalName
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public double Value
        {
            get;
            set;
        }

        public string Unit
        {
            get;
            set;
        }

        public override string ToString()
        {
            return ToString(true);
        }

        public string ToString(bool withValue)
        {
            return
                new[]
                {
                    InstanceName,
                    ComponentName,
                    NodeName,
                    LogicalName,
                    Name,
                    Unit,
                    withValue ? Value.ToString(CultureInfo.InvariantCulture) : null
                }
                .Where(a => a != null)
                .Join("-");
        }

        public static implicit operator string(TelemetryMetric o)
        {
            // Converting a null TelemetryMetric to string throws NullReferenceException.
            return o.ToString();
        }
    }
}

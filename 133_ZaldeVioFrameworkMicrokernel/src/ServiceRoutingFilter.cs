/*
 * Holds the three routing criteria and renders the non-blank ones as readable text.
 */
using System.Linq;
using ZaldeVio.Framework.Extensions;

namespace ZaldeVio.Framework.Microkernel
{
    [System.Serializable]
    public class ServiceRoutingFilter
    {
        public string InstanceName { get; set; }
        public string NodeName { get; set; }
        public string ServiceLogicalName { get; set; }

        public override string ToString()
        {
            // Example: InstanceName "A", NodeName blank, ServiceLogicalName "S" gives "Instance
            // Name: A, Service Logical Name: S". Blank values are dropped entirely.
            var result = new[]
            {
                InstanceName.IsNotNullOrWhiteSpace() ? $"Instance Name: {InstanceName}" : null,
                NodeName.IsNotNullOrWhiteSpace() ? $"Node Name: {NodeName}" : null,
                ServiceLogicalName.IsNotNullOrWhiteSpace() ? $"Service Logical Name: {ServiceLogicalName}" : null
            }.Where(a => a != null).Join(", ");

            // When no field is set, the text is "Empty" rather than an empty string.
            return result == string.Empty ? "Empty" : result;
        }
    }
}

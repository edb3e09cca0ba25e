using System;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Driver.HttpDrivers.Model
{
    /// <summary>
    /// Class for the device Request
    /// </summary>
    /// <seealso cref="ZaldeVio.Framework.InternalServices.PubSub.RequestBase" />
    public class DeviceRequestMessage : RequestBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRequestMessage"/> class.
        /// </summary>
        /// <param name="topic">The topic.</param>
        /// <exception cref="System.ArgumentException">
        /// </exception>
        protected DeviceRequestMessage(string topic, string api, string nodeName, string logicalName = null) : base(topic, api)
        {
            // These checks run after the base constructor has already received topic and api.
            if (string.IsNullOrWhiteSpace(topic))
            {
                throw new ArgumentException($"Parameter [{nameof(topic)}] must be specified.", nameof(topic));
            }

            if (string.IsNullOrWhiteSpace(api))
            {
                throw new ArgumentException($"Parameter [{nameof(api)}] must be specified.", nameof(api));
            }

            // Node name is required; logical name may be null.
            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException($"Parameter [{nameof(nodeName)}] must be specified.", nameof(nodeName));
            }

            NodeName = nodeName;
            LogicalName = logicalName;
        }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        /// <value>
        /// The name of the node.
        /// </value>
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the logical.
        /// </summary>
        /// <value>
        /// The name of the logical.
        /// </value>
        public string LogicalName { get; set; }

        /// <summary>
        /// Gets or sets the data associated to the device operation.
        /// </summary>
        /// <value>
        /// The data associated to the device operation.
        /// </value>
        public byte[] Data { get; set; }
    }
}

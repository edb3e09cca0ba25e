namespace ZaldeVio.Driver.HttpDrivers
{
    /// <summary>
    /// Per-device record for one node/logical name pair, holding the last status logged and how
    /// many identical reports arrived since that log entry.
    /// </summary>
    public class DeviceInMemoryData<T>
    {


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
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public T Status { get; set; }

        /// <summary>
        /// Gets or sets the calls.
        /// </summary>
        /// <value>
        /// The calls.
        /// </value>
        public int Calls { get; set; }
    }
}

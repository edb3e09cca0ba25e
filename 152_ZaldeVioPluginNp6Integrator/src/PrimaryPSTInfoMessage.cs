namespace ZaldeVio.Plugin.Np6Integrator
{
    using System;
    using ZaldeVio.Framework.InternalServices.PubSub;

    /// <summary>
    /// Message to update the primary PST
    /// </summary>
    public class PrimaryPSTInfoMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the PrimaryPSTInfoMessage class.
        /// </summary>
        public PrimaryPSTInfoMessage()
            : base(PrimaryPSTInfoMessage.DefaultTopic)
        {
        }

        /// <summary>
        /// Default message topic.
        /// </summary>
        public static String DefaultTopic = "PrimaryPSTInfo";

        /// <summary>
        /// Gets or sets the PST descriptor.
        /// </summary>
        public String PSTDescriptor { get; set; }

        /// <summary>
        /// Instance Name
        /// </summary>
        public string InstanceName { get; set; }
    }
}

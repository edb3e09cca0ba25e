using System;

using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.Printer.Messages
{
    /// <summary>
    /// Message base class for printer service.
    /// </summary>
    public class PrinterMessageBase : MessageBase
    {
        /// <summary>
        /// Printer topic.
        /// </summary>
        public const string PrinterTopic = "Printer";

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterMessageBase"/> class.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="subTopic">The sub topic.</param>
        /// <param name="logicalName">Name of the logical.</param>
        /// <exception cref="System.ArgumentException">
        /// The parameter subTopic must be specified.;subTopic
        /// or
        /// The parameter nodeName must be specified.;nodeName
        /// </exception>
        protected PrinterMessageBase(string nodeName, string subTopic, string logicalName = null)
            : base(PrinterTopic)
        {
            // Base has already been built with the "Printer" topic before these checks run, so a
            // throw here discards a partly built message.
            if (string.IsNullOrWhiteSpace(subTopic))
                throw new ArgumentException("The parameter subTopic must be specified.", "subTopic");

            // subTopic is checked before nodeName, so when both are blank the exception names
            // subTopic.
            if (string.IsNullOrWhiteSpace(nodeName))
                throw new ArgumentException("The parameter nodeName must be specified.", "nodeName");

            // Empty, null and whitespace-only values never reach these fields through the
            // constructor, though the public setters can still assign them later.
            NodeName = nodeName;
            SubTopic = subTopic;
            // LogicalName may stay null; it is optional and never validated.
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
        /// Gets or sets the name of the sub topic.
        /// </summary>
        /// <value>
        /// The name of the sub topic.
        /// </value>
        public string SubTopic { get; set; }
    }
}

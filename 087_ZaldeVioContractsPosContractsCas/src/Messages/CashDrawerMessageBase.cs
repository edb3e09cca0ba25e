namespace ZaldeVio.Contracts.PosContracts.CashDrawer.Messages
{
    using System;
    using Framework.InternalServices.PubSub;

    /// <summary>
    /// This MessageBase type is used to publish messages having to do with cash drawer device events.
    /// </summary>
    public abstract class CashDrawerMessageBase : MessageBase
    {
        /// <summary>
        /// Topic name for all Cash Drawer Messages
        /// </summary>
        public const string CashDrawerTopic = "CashDrawer";

        /// <summary>
        /// Cash Drawer message base constructor.
        /// </summary>
        protected CashDrawerMessageBase(string nodeName, string subTopic, string logicalName = null) : base(CashDrawerTopic)
        {
            // subTopic is checked first, so when both arguments are blank the exception names
            // subTopic.
            if (string.IsNullOrWhiteSpace(subTopic))
            {
                throw new ArgumentException("The parameter subTopic must be specified.", "subTopic");
            }

            if (string.IsNullOrWhiteSpace(nodeName))
            {
                throw new ArgumentException("The parameter nodeName must be specified.", "nodeName");
            }

            NodeName = nodeName;
            SubTopic = subTopic;
            // logicalName may stay null, meaning the message does not name a specific device
            // instance.
            LogicalName = logicalName;
        }

        /// <summary>
        /// The name of the node that sent the message.
        /// </summary>
        public String NodeName { get; set; }

        /// <summary>
        /// The <codeInline>LogicalName</codeInline> of the sending device.  This is used to
        /// identify the instance of the device that generated the message.
        /// </summary>
        public string LogicalName { get; set; }

        /// <summary>
        /// Specifies the type of event.
        /// </summary>
        public string SubTopic { get; set; }
    }
}

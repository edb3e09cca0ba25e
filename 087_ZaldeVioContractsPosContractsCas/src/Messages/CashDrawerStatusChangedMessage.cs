namespace ZaldeVio.Contracts.PosContracts.CashDrawer.Messages
{
    using Models;

    /// <summary>
    /// This message is used to publish changed cash drawer status messages.
    /// </summary>
    public class CashDrawerStatusChangedMessage : CashDrawerMessageBase
    {
        /// <summary>
        /// Passed to the base constructor, which rejects a blank subtopic, so this value must stay
        /// non-empty.
        /// </summary>
        public const string Subtopic = "CashDrawerStatusChanged";

        /// <summary>
        /// Constructor for CashDrawerStatusChangedMessage.  Sets the message subtopic.
        /// </summary>
        public CashDrawerStatusChangedMessage(string nodeName, string logicalName = null) : base(nodeName, Subtopic, logicalName)
        {
            
        }

        /// <summary>
        /// Not set by the constructor; publishers assign it after construction.
        /// </summary>
        public CashDrawerStatus Status { get; set;  }
    }
}

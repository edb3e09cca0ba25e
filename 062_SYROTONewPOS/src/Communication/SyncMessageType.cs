namespace SYROTO.NewPOS.Communication
{
    /// <summary>
    /// Lists all of the possible sync message types
    /// </summary>
    public enum SyncMessageType
    {
        /// <summary>
        /// Simple message type
        /// </summary>
        Simple,

        /// <summary>
        /// Yes or No Selection
        /// </summary>
        YesNo,

        /// <summary>
        /// Numeric selection from range
        /// </summary>
        PromptNumber,

        /// <summary>
        /// Numeric Pick list
        /// </summary>
        PickList,

        /// <summary>
        /// Pick List image
        /// </summary>
        PickImage,

        /// <summary>
        /// Waiting for something
        /// </summary>
        WaitingFor,

        /// <summary>
        /// The CSO needs to insert their customer card
        /// </summary>
        InsertCard,

        /// <summary>
        /// The CSO needs to re-insert their card
        /// </summary>
        ReinsertCard,

        /// <summary>
        /// The CSO needs to remove their customer card
        /// </summary>
        RemoveCard,

        /// <summary>
        /// A UI Control event triggered from the BNR
        /// </summary>
        ExecuteClick
    }
}

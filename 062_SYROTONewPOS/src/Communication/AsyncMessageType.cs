namespace SYROTO.NewPOS.Communication
{
    /// <summary>
    /// The type of the asynchronous message
    /// </summary>
    internal enum AsyncMessageType
    {
        /// <summary>
        /// The UI is blocked
        /// </summary>
        UIBlock,

        /// <summary>
        /// The UI is not blocked
        /// </summary>
        UIUnBlock,

        /// <summary>
        /// Shuts the WF down
        /// </summary>
        Shutdown,

        /// <summary>
        /// Generic Info message
        /// </summary>
        Info,

        /// <summary>
        /// Plays an audio file
        /// </summary>
        PlaySound,

        /// <summary>
        /// The Workflow is starting up
        /// </summary>
        Start,

        /// <summary>
        /// Workflow is Stopping
        /// </summary>
        Stop,

        /// <summary>
        /// Display a screen... Force a screen change.
        /// </summary>
        ShowScreen,

        /// <summary>
        /// Message from the card reader
        /// </summary>
        CardReader,

        /// <summary>
        /// Message received from the scanner device
        /// </summary>
        ScanCoupon,

        /// <summary>
        /// Unsolicited daypart change event
        /// </summary>
        DayPart
    }
}

namespace ZaldeVio.Contracts.Pos.UI.Messages.ScreenMessages.ScreenNumpad
{
    /// <summary>
    /// Numpad state for a screen, carrying four corner display texts and a currency symbol.
    /// </summary>
    [System.Serializable]
    public class UiScreenNumpadMessage : UiMessageBase
    {
        public const string SubTopic = "ScreenNumpad";

        public UiScreenNumpadMessage(string nodeName, int posId) : base(SubTopic, nodeName, posId)
        {
        }


        /// <summary>
        /// Sent to the front end as a flag. This class does not act on it.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// gets or sets the display text for top left column
        /// </summary>
        /// <remarks>This field depends on configuratin wheather the value is shown</remarks>
        public string TopLeftDisplay { get; set; }

        /// <summary>
        /// gets or sets the display text for top right column
        /// </summary>
        /// <remarks>This field depends on configuratin wheather the value is shown</remarks>
        public string TopRightDisplay { get; set; }

        /// <summary>
        /// gets or sets the display text for bottom left column
        /// </summary>
        /// <remarks>This field depends on configuratin wheather the value is shown</remarks>
        public string BottomLeftDisplay { get; set; }

        /// <summary>
        /// gets or sets the display text for bottom right column
        /// </summary>
        /// <remarks>This field depends on configuratin wheather the value is shown</remarks>
        public string BottomRightDisplay { get; set; }

        /// <summary>
        /// gets or sets the language specific representation of the currency
        /// </summary>
        public string CurrencySymbol { get; set; }
    }
}

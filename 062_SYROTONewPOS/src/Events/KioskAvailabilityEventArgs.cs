namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs which describe the availability of the kiosk. A kiosk is available if all ethernet connections are up, and not EFT is needed for an action.
    /// </summary>
    public class KioskAvailabilityEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the kiosk is available for ordering customers. 
        /// </summary>
        /// <value>
        /// <c>true</c> if kiosk is available; otherwise, <c>false</c>.
        /// </value>
        public bool Available { get; set; }
        /// <summary>
        /// Gets or sets the internal message explaining what is wrong with the kiosk. This can be sent to an operator. 
        /// </summary>
        public string InternalMessage { get; set; }
    }

}

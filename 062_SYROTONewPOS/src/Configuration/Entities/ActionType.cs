namespace SYROTO.NewPOS.Configuration.Entities
{
    /// <summary>
    /// The moment at which a screen action is executed
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Value used when the XML gives no type attribute.
        /// </summary>
        None,

        OnLoad,

        OnClick,

        OnActivate,

        OnComplete
    }
}

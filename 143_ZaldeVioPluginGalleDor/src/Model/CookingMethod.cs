namespace ZaldeVio.Plugin.GalleDor.Model
{
    /// <summary>
    /// Represents a representation of a cooking method.
    /// </summary>
    public enum CookingMethod
    {
        /// <summary>
        /// Traditional cooking method by using cook and release times
        /// </summary>
        Traditional,

        /// <summary>
        /// Clamshell cooking method by using cook and dwell times
        /// </summary>
        Clamshell,

        /// <summary>
        /// Fryer cooking method; its proteins may be placed while still blocked
        /// </summary>
        Fryer
    }
}

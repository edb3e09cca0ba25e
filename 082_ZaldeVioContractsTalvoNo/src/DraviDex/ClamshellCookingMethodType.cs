namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
    /// <summary>
    /// Cooking method type.
    /// </summary>
    public enum ClamshellCookingMethodType
    {
        /// <summary>
        /// The traditional method; items are cooked on the top or bottom of the grill spanning one or more cook cots.
        /// </summary>
        Traditional,

        /// <summary>
        /// The clamshell method; items are cooked between the top and bottom of the grill spanning both cook cots.
        /// </summary>
        Clamshell,
    }

}

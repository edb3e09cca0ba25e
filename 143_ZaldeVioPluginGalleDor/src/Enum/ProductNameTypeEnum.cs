namespace ZaldeVio.Plugin.GalleDor.Enum
{
    /// <summary>
    /// ProductNameType enum.
    /// </summary>
    public enum ProductNameTypeEnum
    {
        /// <summary>DTName.</summary>
        DTName = 0,

        /// <summary>ShortName.</summary>
        ShortName = 1,

        /// <summary>LongName.</summary>
        LongName = 2
    }
}

namespace ZaldeVio.Extension.Multichannel.Vallero.OffersService.Data
{
    /// <summary>
    /// Documentation holder class. Not used in code.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This namespace provides support for data structures only used by the Conexxus OffersService,
    /// defined in the Conexxus Electronic Coupon Processing Implementation Guide. Enums and O-O versions
    /// of the data structures usually used during the operation processing are shared with other NGR PEI 
    /// components.
    /// </para>
    /// </remarks>
    internal class NamespaceDoc
    {
    }
}

using static SYROTO.Common.Constants;
namespace SYROTO.NewPOS.Events
{
    /// <summary>
    /// EventArgs for screens which need to know what the current sale type is, and change the screen design or wording
    /// depending on the type.
    /// </summary>
    public class SaleTypeEventArgs : KioskEventArgs
    {
        /// <summary>
        /// Sale type that decides the design and wording of the screen.
        /// </summary>
        public PriceType CurrentSaleType { get; set; }
    }
}
